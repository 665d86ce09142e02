/*
 * Starts the service process: it points the logger at a log folder beside the executable, then
 * runs the request loop only if Init opens the partner mutex. When the mutex is missing, Main
 * simply returns. An exception escaping Init or the loop is logged under the module name and the
 * process ends.
 */
using System;
using System.Threading;
using System.IO;

namespace Ecg.AdvFeatureCall
{
    class Program
    {
        private static AnalysisService serviceProcessor = new AnalysisService();

        static void Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            Logger.LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");

            try
            {
                if (serviceProcessor.Init())
                    serviceProcessor.RunBackendProcess();
            }
            catch (System.Exception ex)
            {

                Logger.CreateLog(ex, "高级功能分析服务", false);
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Unsubscribing first keeps this handler from running a second time; it prints "0",
            // the same failure reply the other paths print.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;

            Console.WriteLine(0);
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Console.WriteLine(0);
        }
    }
}
