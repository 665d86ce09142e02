/*
 * Wraps three native dongle-library calls that start a status check, stop it and register a status
 * callback, and turns the callbacks into a one-off result. RunWinCore creates a single WavesGUILib
 * on its first call, registers GetWinCore as the callback and then starts checking. GetWinCore
 * gathers the distinct codes reported into a static list. Seeing both 408 and 404 reports true;
 * otherwise every tenth callback reports false. changeStatus stops checking, raises ReturnStatus
 * and writes encrypted values into SysConfig.ini.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Fennemex.Common;
using Fennemex.Utilities;
using System.IO;

namespace Workstation.Base.softdog
{
    public partial class WavesGUILib
    {
        // 狗状态回调 (status from the driver)
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void fnCallBackFunc(int status);

        /// <summary>
        /// Used to check the status of the dongle
        /// </summary>
        [DllImport("lib\\dongle\\WavesGUILib.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void usb_startCheckStatus();

        [DllImport("lib\\dongle\\WavesGUILib.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void usb_stopCheckStaus();

        [DllImport("lib\\dongle\\WavesGUILib.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void usb_registerCallback(fnCallBackFunc _fnCallBackFunc);

        /// <summary>
        /// Returns 0 once the native start call returns and -1 if it threw, for example when the
        /// DLL cannot be loaded; the exception is logged, not rethrown.
        /// </summary>
        public int StartWavesGUI()
        {
            int result = -1;
            try
            {
                usb_startCheckStatus();
                result = 0;
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex.StackTrace + ":" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Same 0 or -1 pattern as StartWavesGUI, around the native stop call.
        /// </summary>
        public int EndWavesGUI()
        {
            int result = -1;
            try
            {
                usb_stopCheckStaus();
                result = 0;
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex.StackTrace + ":" + ex.Message);
            }
            return result;
        }

        public int CallBackWavesGUI(fnCallBackFunc _fnCallBackFunc)
        {
            int result = -1;
            try
            {
                usb_registerCallback(_fnCallBackFunc);
                result = 0;
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex.StackTrace + ":" + ex.Message);
            }
            return result;
        }
    }

    public class wavesGUI
    {
        static WavesGUILib _wavesGUI;
        /// <summary>
        /// Kept in a static field so the delegate is not garbage-collected while the native library
        /// still holds its function pointer.
        /// </summary>
        static WavesGUILib.fnCallBackFunc _fnCallBackFunc;
        static List<int> lstStatus;
        static int Count;

        public static void RunWinCore()
        {
            try
            {
                // Only the first call creates the wrapper and registers the callback; later calls
                // just start checking again.
                if (_wavesGUI == null)
                {
                    _wavesGUI = new WavesGUILib();
                    _fnCallBackFunc = new WavesGUILib.fnCallBackFunc(GetWinCore);

                    _wavesGUI.CallBackWavesGUI(_fnCallBackFunc);
                }
                _wavesGUI.StartWavesGUI();
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex.StackTrace + ":" + ex.Message);
            }
        }

        public static event EventHandler ReturnStatus;

        private static void GetWinCore(int status)
        {
            try
            {
                if (lstStatus == null)
                {
                    lstStatus = new List<int>();
                }

                // Duplicate codes are ignored, and the list is never cleared, so codes seen
                // earlier still count in later callbacks.
                if (!lstStatus.Contains(status))
                    lstStatus.Add(status);

                // The two codes may arrive in either order and in separate callbacks; returning
                // here skips the counter.
                if (lstStatus.Contains(408))
                {
                    if (lstStatus.Contains(404))
                    {
                        changeStatus(true);
                        return;
                    }
                }

                // Starting from 0, callbacks one to nine only increment; the tenth makes Count 10,
                // resets it to 0 and reports false.
                Count++;
                if (Count >= 10)
                {
                    Count = 0;
                    changeStatus(false);
                }
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex.StackTrace + ":" + ex.Message);
            }
        }

        static void changeStatus(bool status)
        {
            try
            {
                // Does nothing if RunWinCore was never called.
                if (_wavesGUI != null)
                {
                    _wavesGUI.EndWavesGUI();
                    // Copying to a local keeps a subscriber that unsubscribes between the check
                    // and the call from causing a null invocation.
                    EventHandler handler = ReturnStatus;
                    if (handler != null)
                    {
                        // The bool result is passed boxed as the sender and the event args are
                        // null, so handlers must cast the sender.
                        handler(status, null);

                    }
                    modSysConfigsFile(status);
                }
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex.StackTrace + ":" + ex.Message);
            }
        }

        /// <summary>
        /// 本地目录：AESEncrypt，次数，时间：AESEncrypt
        /// </summary>
        /// <param name="status"></param>
        static void modSysConfigsFile(bool status)
        {
            try
            {
                string filePath = PubFuns.GetBaseDirectory() + @"\config\SysConfig.ini";
                INIFile ZCWorkstationIni = null;
                // If the file is missing, the wrapper stays null and nothing is written.
                if (File.Exists(filePath))
                    ZCWorkstationIni = new INIFile(filePath);

                string EName = "ZC-W109";

                int CInt;

                string CStr;

                DateTime BTimeDt;

                DateTime ETimeDt = DateTime.Now;
                TimeSpan TimeS;

                if (ZCWorkstationIni != null)
                {
                    // A stored value that fails to decrypt or parse throws, which the catch logs,
                    // leaving the file unchanged.
                    BTimeDt = Convert.ToDateTime(ClientKey.AESDecrypt(ZCWorkstationIni.IniReadValue(EName, "时间")));
                    TimeS = ETimeDt.Subtract(BTimeDt);

                    // Integer division of whole elapsed days, for example 400 days / 181 = 2.
                    CInt = TimeS.Days / 181;

                    if (status)
                    {
                        CStr = "正常";
                    }
                    else
                    {
                        CStr = "异常";
                    }
                    
                    // The stored value is the count computed above, not the previous value plus
                    // one.
                    ZCWorkstationIni.IniWriteValue(EName, "次数", ClientKey.AESEncrypt(CInt.ToString()));
                    ZCWorkstationIni.IniWriteValue(EName, "状态", ClientKey.AESEncrypt(CStr));
                }
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex.StackTrace + ":" + ex.Message);
            }
        }
    }
}
