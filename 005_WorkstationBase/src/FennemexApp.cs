/*
 * Keeps shared state in public static fields: an ImacClient, the last IMAC host name, the socket
 * port, a Bluetooth client and the latest ecgreport. Any code can read or replace them.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace Workstation.Base
{
    public class FennemexApp
    {
        /// <summary>
        /// IMAC抓取信息的公共变量
        /// </summary>
        public static Workstation.Base.comm.ImacClient FennemexIMAC;
        /// <summary>
        /// 最近的一次主机名称
        /// </summary>
        public static string LastImacHost;
        /// <summary>
        /// Socket的端口号
        /// </summary>
        public static int SocketLocalPort;
        /// <summary>
        /// 蓝牙接收外部的传输数据通信
        /// </summary>
        public static Workstation.Base.comm.BluetoothClient FennemexBluetooth;

        /// <summary>
        /// 最近的心电检测记录
        /// </summary>
        public static Fennemex.DAL.ecgreport LastSamplingRecord;

        /// <summary>
        /// Runs once, before the first use of any static member, so callers always see port 15555
        /// and a null record unless they overwrite them.
        /// </summary>
        static FennemexApp()
        {
            //最近的心电检测记录
            FennemexApp.LastSamplingRecord = null;
            //Socket的端口号
            SocketLocalPort = 15555;

            Fennemex.Common.Logger.CreateLog("load：FennemexApp");
        }

        /// <summary>
        /// Instances hold no state; creating one only writes another log entry.
        /// </summary>
        public FennemexApp()
        {
            Fennemex.Common.Logger.CreateLog("load:FennemexApp");
        }
    }
}
