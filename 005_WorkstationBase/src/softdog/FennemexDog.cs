/*
 * Wraps three stdcall entry points of a native dongle driver DLL, found under lib\dongle, behind
 * instance methods that log any thrown exception as ERROR and return -1, or return 0 otherwise.
 * Callers register a status callback through GetSoftDogStatus, then start checking with
 * startCheckStatus; the driver reports status through that delegate until stopCheckStaus ends
 * checking.
 */
using System;
using System.Runtime.InteropServices;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Workstation.Base.softdog
{
    public partial class FennemexDog
    {
        // 狗状态回调 (status from the driver)
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void fnCallBackFunc(int status);

        [DllImport("lib\\dongle\\FenneMex.DogDriver.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void usb_startCheckStatus();

        [DllImport("lib\\dongle\\FenneMex.DogDriver.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void usb_stopCheckStaus();

        /// <summary>
        /// The driver receives only a native function pointer, so the caller must keep the managed
        /// delegate referenced; otherwise the garbage collector can collect it while native code
        /// may still call it.
        /// </summary>
        [DllImport("lib\\dongle\\FenneMex.DogDriver.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void usb_registerCallback(fnCallBackFunc _fnCallBackFunc);

        /// <summary>
        /// 软件狗检查状态初始化
        /// </summary>
        /// <returns></returns>
        public int startCheckStatus()
        {
            int returnVal = 0;
            try
            {
                usb_startCheckStatus();
            }
            catch (Exception e1)
            {
                // A missing DLL or entry point surfaces as an exception (DllNotFoundException or
                // EntryPointNotFoundException), which is logged here instead of being propagated.
                Logger.CreateLog(e1.StackTrace + "\r\n" + e1.Message,
                    @"ERROR");
                returnVal = -1;
            }
            // A result of 0 only means no exception was thrown, because the native routine returns
            // nothing to check.
            return returnVal;
        }

        /// <summary>
        /// 软件狗检查状态停止
        /// </summary>
        /// <returns></returns>
        public int stopCheckStaus()
        {
            int returnVal = 0;
            try
            {
                usb_stopCheckStaus();
            }
            catch (Exception e1)
            {
                Logger.CreateLog(e1.StackTrace + "\r\n" + e1.Message,
                    @"ERROR");
                returnVal = -1;
            }
            return returnVal;
        }

        /// <summary>
        /// 查询软件狗状态
        /// </summary>
        /// <param name="_fnCallBackFunc"></param>
        public int GetSoftDogStatus(fnCallBackFunc _fnCallBackFunc)
        {
            int returnVal = 0;
            try
            {
                usb_registerCallback(_fnCallBackFunc);
            }
            catch (Exception e2)
            {
                Logger.CreateLog(e2.StackTrace + "\r\n" + e2.Message,
                    @"ERROR");
                returnVal = -1;
            }
            return returnVal;
        }
    }
}
