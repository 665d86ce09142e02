/*
 * Runs a USB dongle status check through the native wrapper and turns the status codes it reports
 * into one pass or fail result. RunWinCore creates the wrapper once, registers GetWinCore as the
 * native callback, then starts checking. Each callback adds its code to a shared list of seen
 * codes and bumps a shared counter. When both 90 and 60 have been seen, or after ten callbacks
 * without that pair, changeStatus stops the check, drops the wrapper, raises ReturnStatus and
 * writes the result into env\config.ini.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Workstation.Base.softdog
{
    public class wincore
    {
        /// <summary>
        /// Null until the first RunWinCore and again after changeStatus, so a later RunWinCore
        /// registers a fresh callback.
        /// </summary>
        private static wincorelib _wincorelib;

        // 定义回调函数
        private static wincorelib.fnCallBackFunc _fnCallBackFunc;

        /// <summary>
        /// 标识
        /// </summary>
        private static List<int> lstStatus;

        /// <summary>
        /// 统计
        /// </summary>
        private static int Count;

        public static void RunWinCore()
        {
            try
            {
                if (_wincorelib == null)
                {
                    _wincorelib = new wincorelib();
                    _fnCallBackFunc = GetWinCore;
                    _wincorelib.CallBackWinCore(_fnCallBackFunc);
                }
                // Called on every RunWinCore, whether or not the wrapper was just created.
                wincore._wincorelib.StartWinCore();
            }
            catch (Exception ex)
            {
                Fennemex.Common.Logger.CreateLog(ex.StackTrace + "异常信息：" + ex.Message, "DogError");
            }
        }

        /// <summary>
        /// Raised once per finished check, with the boolean result boxed as the sender and null
        /// event args.
        /// </summary>
        public static event EventHandler ReturnStatus;

        /// <summary>
        /// 输出回调值方法
        /// </summary>
        /// <param name="status"></param>
        private static void GetWinCore(int status)
        {
            try
            {
                if (lstStatus == null)
                    lstStatus = new List<int>();

                // 记录新的状态值
                if (lstStatus.Contains(status) == false)
                {
                    lstStatus.Add(status);
                }

                // Success needs both 90 and 60 among the seen codes, in any order and across any
                // number of callbacks. For example, callbacks 60, 10, 90 succeed on the third.
                if (lstStatus.Contains(90))
                {
                    if (lstStatus.Contains(60))
                    {
                        changeStatus(true);
                        return;
                    }
                }

                // Each callback that does not complete the pair adds one. The tenth such call
                // reports failure and resets the counter to zero.
                Count++;

                if (Count >= 10)
                {
                    Count = 0;
                    changeStatus(false);
                }
            }
            catch (Exception ex)
            {
                Fennemex.Common.Logger.CreateLog(ex.StackTrace + "异常信息：" + ex.Message, "DogError");
            }
        }

        /// <summary>
        /// 修改状态事件
        /// </summary>
        /// <param name="status"></param>
        private static void changeStatus(bool status)
        {
            try
            {
                //最后释放回调函数
                if (wincore._wincorelib != null)
                {
                    // Native checking stops before the references are dropped. This happens only
                    // while a wrapper exists, so a result arriving after cleanup changes nothing.
                    wincore._wincorelib.EndWinCore();
                    _fnCallBackFunc = null;
                    _wincorelib = null;

                    if (ReturnStatus != null)
                    {
                        //输出状态
                        ReturnStatus(status, null);
                    }

                    modSysConfigsFile(status);
                }
            }
            catch (Exception ex)
            {
                Fennemex.Common.Logger.CreateLog(ex.StackTrace + "异常信息：" + ex.Message, "DogError");
            }
        }

        #region 修改系统配置文件信息

        /// <summary>
        /// 修改系统配置文件信息
        /// </summary>
        private static void modSysConfigsFile(bool status)
        {
            try
            {
                string file = Fennemex.Utilities.PubFuns.GetBaseDirectory() + @"\env\config.ini";
                if (System.IO.File.Exists(file))
                {
                    Fennemex.Utilities.INIFile iniFile = new Fennemex.Utilities.INIFile(file);
                    // sys_time is stored encrypted. If decrypting or parsing it fails, the catch
                    // below logs the error and neither value is written.
                    DateTime time = Convert.ToDateTime(Fennemex.Common.ClientKey.AESDecrypt(iniFile.IniReadValue("System", "sys_time")));
                    DateTime now = DateTime.Now;
                    var timespan = now.Subtract(time);
                    // Whole elapsed days are divided by 30 with integer division, so 75 days gives
                    // 2.
                    var month = timespan.Days / 30;
                    string timer = "";
                    if (status)
                    {
                        timer = "True";
                    }
                    else
                    {
                        timer = "False";
                    }
                    // Both values are written encrypted, using the same helper that decrypted
                    // sys_time.
                    iniFile.IniWriteValue("System", "Month", Fennemex.Common.ClientKey.AESEncrypt(month.ToString()));
                    iniFile.IniWriteValue("System", "Status", Fennemex.Common.ClientKey.AESEncrypt(timer));
                }
            }
            catch (Exception ex)
            {
                Fennemex.Common.Logger.CreateLog(ex.StackTrace + "异常信息：" + ex.Message, "DogError");
            }
        }

        #endregion
    }
}
