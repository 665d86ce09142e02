namespace Fennemex.Common
{
    /// <summary>
    /// ECG设备类型
    /// </summary>
    public enum EcgDeviceType
    {
        /// <summary>
        /// Minus one marks an unknown device so that zero stays the iMAC interface; later members
        /// count up implicitly from zero.
        /// </summary>
        Device_unknow = -1,
        Device_iMAC = 0,            /*iMac 设备接口*/
        Device_collectBox,            /*单导联采集盒*/
        Device_zqSeries,            /*串口设备系列*/
        Device_wifiDaq,             /*WIFI无线耳机式24小时采集器*/
        Device_zqDaq,               /*数据采集仪器-有线，USB线直连*/
        Device_bluetoothDaq,        /*数据采集仪器 - 蓝牙方式连接 */
    }
}
