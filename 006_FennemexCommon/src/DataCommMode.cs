namespace Fennemex.Common
{
    // 数据切换模式
    public enum DataCommMode
    {
        /// <summary>
        /// Numeric values are stored or sent as the mode, so keep them fixed.
        /// </summary>
        BLE = 0, /** 蓝牙模式 */
        WIRE = 1, /** wifi 或者有线 模式*/
    }
}
