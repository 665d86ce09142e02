/*
 * Wraps three stdcall entry points of the native dongle library: registering a status callback,
 * starting the status check and stopping it. Each public method calls one entry point. It returns
 * 0 if that call returned without throwing, or -1 after logging the exception to the Dongle log.
 * wincore registers the callback before starting and keeps the delegate referenced until it stops.
 */
using System;
using System.Runtime.InteropServices;
using Fennemex.Common;

namespace Workstation.Base.softdog
{
    public partial class wincorelib
    {
        // 狗状态回调 (status from the driver)
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void fnCallBackFunc(int status);

        /// <summary>
        /// The library path is relative. A missing or unloadable DLL shows up as an exception on
        /// the first call, which the calling wrapper method catches and logs.
        /// </summary>
        [DllImport(@"lib\dongle\wincorelib.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "usb_startCheckStatus")]
        private extern static void usb_startCheckStatus();

        /// <summary>
        /// The entry point name must match the library's export exactly as spelled here.
        /// </summary>
        [DllImport(@"lib\dongle\wincorelib.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "usb_stopCheckStaus")]
        private extern static void usb_stopCheckStaus();

        /// <summary>
        /// The marshalled function pointer stays valid only while the managed delegate passed in
        /// remains reachable.
        /// </summary>
        [DllImport(@"lib\dongle\wincorelib.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "usb_registerCallback")]
        private extern static void usb_registerCallback(fnCallBackFunc _fnCallBackFunc);

        /// <summary>
        /// 开始检查
        /// </summary>
        /// <returns></returns>
        public int StartWinCore()
        {
            // Starts at -1 and becomes 0 only if the native call returns normally. All three
            // methods use the same pattern.
            int isStart = -1;
            try
            {
                wincorelib.usb_startCheckStatus();
                isStart = 0;
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex.StackTrace + "异常信息：" + ex.Message, "Dongle");
            }
            return isStart;
        }

        /// <summary>
        /// 停止检查
        /// </summary>
        /// <returns></returns>
        public int EndWinCore()
        {
            int isStart = -1;
            try
            {
                wincorelib.usb_stopCheckStaus();
                isStart = 0;
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex.StackTrace + "异常信息：" + ex.Message, "Dongle");
            }
            return isStart;
        }

        /// <summary>
        /// 注册回调函数
        /// </summary>
        /// <param name="_fnCallBackFunc"></param>
        /// <returns></returns>
        public int CallBackWinCore(fnCallBackFunc _fnCallBackFunc)
        {
            int isStart = -1;
            try
            {
                wincorelib.usb_registerCallback(_fnCallBackFunc);
                isStart = 0;
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex.StackTrace + "异常信息：" + ex.Message, "Dongle");
            }
            return isStart;
        }
    }
}
