/*
 * Keeps one process-wide dongle wrapper and callback delegate in static fields, registers the
 * callback, starts checking and can wait briefly for a first usable status. Callbacks land in
 * getDogStatus, which publishes the status to the shared CommonValues flags and collects each
 * distinct status it sees. The first time status 2 is present, it writes a marker to the record
 * file if status 0 was also seen by then.
 */
using System;
using System.Diagnostics;
using Fennemex.Utilities;
using Fennemex.DAL;
using System.IO;

namespace Workstation.Base.softdog
{
    /// <summary>
    /// 软件狗管理类
    /// </summary>
    public partial class FennemexDogHandler
    {
        private static FennemexDog _usbDog = null;
        /// <summary>
        /// Held in a static field so the delegate handed to native code stays reachable.
        /// </summary>
        private static FennemexDog.fnCallBackFunc _fnCallBackFunc = null;
        /// <summary>
        /// Set to false after the first runRecord call and never reset, so runRecord runs at most
        /// once per process.
        /// </summary>
        static bool _isFirst = true;  // 是否为失败后的第一此检查
        static System.Collections.Generic.List<int> _statusList = null;    // 记录已显示的狗状态，防止重复提示

        private static string _softStatusFile = string.Empty;   // 记录软件狗被插入的时机

        /// <summary>
        /// 初始化软件狗
        /// </summary>
        /// <param name="recordFile"></param>
        /// <param name="initSystemVariables"></param>
        /// <param name="waitforConnection"></param>
        public static void Init(string recordFile, bool initSystemVariables = false, bool waitforConnection = false)
        {
            _softStatusFile = recordFile;
            //创建狗对象
            _usbDog = new FennemexDog();
            _fnCallBackFunc = new FennemexDog.fnCallBackFunc(getDogStatus);
            if (initSystemVariables)    // 初始化系统变量
            {
                Fennemex.Common.CommonValues.SoftRunStatus = true;
                Fennemex.Common.CommonValues.SoftDogStatus = -1;
                // Only the status list is reset; _isFirst keeps its value across Init calls.
                _statusList = null;
            }
            _usbDog.GetSoftDogStatus(_fnCallBackFunc);
            _usbDog.startCheckStatus();
            Fennemex.Common.CommonValues.SoftDogInitialized = true;
            if (waitforConnection)
            {
                // Polls every 1 ms. It stops once SoftRunStatus is true and a callback has stored
                // a status of 0 or more, or after 1000 ms. Init does not report which case
                // happened, and without initSystemVariables an earlier status of 0 or more ends
                // the loop at once.
                Stopwatch sw = Stopwatch.StartNew();
                while (true)
                {
                    // 系统运行且状态初始化完成时停止循环
                    if (Fennemex.Common.CommonValues.SoftRunStatus && Fennemex.Common.CommonValues.SoftDogStatus >= 0)
                    {
                        break;
                    }
                    // 循环检查1000ms，如果还未成功获取连接立即退出，不在等待软件狗
                    if (sw.ElapsedMilliseconds >= 1000)
                        break;
                    System.Threading.Thread.Sleep(1);
                }
            }

        }


        private static void getDogStatus(int status)
        {
            // Any non-zero VerificationMode ignores the driver value: the status is forced to 2
            // and the list is seeded with {0, 2}. With status 5, for example, the list becomes {0,
            // 2, 5}, and the first such callback calls runRecord(true).
            if (Fennemex.Common.CommonValues.VerificationMode != 0)
            {
                Fennemex.Common.CommonValues.SoftRunStatus = true;
                Fennemex.Common.CommonValues.SoftDogStatus = 2;
                _statusList = new System.Collections.Generic.List<int>() { 0, 2 };
            }
            else
            {
                // 设置软件狗状态
                Fennemex.Common.CommonValues.SoftDogStatus = status;
            }

            if (_statusList == null)
            {
                _statusList = new System.Collections.Generic.List<int>();
            }
            if (!_statusList.Contains(status))
            {
                _statusList.Add(status);
            }

            // Order matters. Callbacks 0 then 2 give {0, 2} and runRecord(true). Callbacks 2 then
            // 0 give {2} at the first check and runRecord(false), and the later 0 is ignored.
            if (!_isFirst)
                return;
            if (!_statusList.Contains(2))
                return;

            if (_statusList.Contains(0))
            {
                runRecord(true);
            }
            else
            {
                runRecord(false);
            }
            _isFirst = false;
        }

        /// <summary>
        /// 插入或拔出启动软件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void wavesGUI_ReturnStatus(object sender, EventArgs e)
        {
            // Creates the wrapper or delegate only if missing, then re-registers and restarts
            // checking. A bool sender becomes the new SoftRunStatus, and any other sender leaves
            // it unchanged. Exceptions are swallowed.
            try
            {
                if (_usbDog == null)
                {
                    _usbDog = new FennemexDog();
                }
                if (_fnCallBackFunc == null)
                {
                    _fnCallBackFunc = new FennemexDog.fnCallBackFunc(getDogStatus);
                }
                _usbDog.GetSoftDogStatus(_fnCallBackFunc);
                _usbDog.startCheckStatus();
                if (sender is bool)
                {
                    Fennemex.Common.CommonValues.SoftRunStatus = (bool)sender;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Same sequence as wavesGUI_ReturnStatus.
        /// </summary>
        static void wincore_ReturnStatus(object sender, EventArgs e)
        {
            try
            {
                if (_usbDog == null)
                {
                    _usbDog = new FennemexDog();
                }
                if (_fnCallBackFunc == null)
                {
                    _fnCallBackFunc = new FennemexDog.fnCallBackFunc(getDogStatus);
                }
                _usbDog.GetSoftDogStatus(_fnCallBackFunc);
                _usbDog.startCheckStatus();
                if (sender is bool)
                {
                    Fennemex.Common.CommonValues.SoftRunStatus = (bool)sender;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 记录本次运行的狗状态：先报告过驱动错误(0)后才连上(2)，即软件狗是运行中插入的，写入记录文件
        /// </summary>
        private static void runRecord(bool insertedAfterFailure)
        {
            // A false argument writes nothing.
            if (insertedAfterFailure)
            {
                modStatusFile();
            }
        }

        private static void modStatusFile()
        {
            try
            {
                // Writes only if the record file already exists; otherwise, or on any exception,
                // nothing changes.
                if (File.Exists(_softStatusFile))
                {
                    INIFile writeINI = new INIFile(_softStatusFile);
                    string _softDogCodeString = "60CA7A672322415D9B19063411D332EE";
                    // Stores the AES-encrypted fixed code string under key CodeString in section
                    // USBDog.
                    writeINI.IniWriteValue("USBDog", "CodeString", Fennemex.Common.ClientKey.AESEncrypt(_softDogCodeString));
                }
            }
            catch
            {

            }
            
        }
    }
}
