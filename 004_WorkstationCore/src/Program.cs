/*
 * Starts the workstation. It installs logging for unhandled exceptions, loads system settings and
 * applies their language id to the main thread. It then initializes the dog driver from a DLL in
 * the base directory and shows the login form.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.Utilities;
using Workstation.Base;
using Workstation.Base.softdog;

namespace Workstation.Core
{
    static class Program
    {
        /// <summary>
        /// 工作站入口
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Hooked first so that failures during settings load or driver init are still logged.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.ThreadException += Application_ThreadException;
            Application.EnableVisualStyles();

            // 系统配置、语言、心电设置
            AppCode.InitializeSystemSettings(true);

            // The formatting culture and the UI culture both take the same language id, applied
            // after settings initialization has run.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(CommonValues.LanguageID);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(CommonValues.LanguageID);

            // 软件狗驱动
            FennemexDogHandler.Init(Path.Combine(PubFuns.GetBaseDirectory(), "fennemex.dll"), true, true);

            Application.Run(new LoginForm());
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception, and in that case the as cast passes null
            // to the logger.
            Logger.CreateLog(e.ExceptionObject as Exception, "工作站", false);
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Logger.CreateLog(e.Exception, "工作站", false);
        }
    }
}
