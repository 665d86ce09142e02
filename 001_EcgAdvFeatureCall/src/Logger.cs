/*
 * Appends timestamped lines to text files under LogPath, one file per module per day, and does
 * nothing while LogPath is null or empty. The CreateLog overloads build the file name as
 * module--yyyy-MM-dd and pass it to WriteLogFile. The exception overload can include the whole
 * InnerException chain through getErrors.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Ecg.AdvFeatureCall
{
    public static class Logger
    {
        /// <summary>
        /// Must be set before logging; Program points it at a log folder beside the executable.
        /// </summary>
        public static string LogPath;
        public static void WriteLogFile(string msg, string filename)
        {
            var logDir = LogPath;
            if (!string.IsNullOrEmpty(logDir))
            {
                if (!Directory.Exists(logDir))
                    Directory.CreateDirectory(logDir);
                // Errors while opening or writing the file are swallowed, but a failure to create
                // the directory above is outside this try and propagates.
                try
                {
                    var fileName = Path.Combine(logDir, filename + ".txt");
                    var str_file = System.IO.File.AppendText(fileName);
                    lock (str_file)
                    {
                        // Each line is the invariant-culture timestamp, four dashes, then the
                        // message.
                        str_file.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "----" + msg);
                        str_file.Close();
                    }
                }
                catch { }
            }
        }
        public static void CreateLog(string msg, string module)
        {
            WriteLogFile(msg, module + "--" + DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }
        public static void CreateLog(Exception ex, string module, bool checkInnerException = false)
        {
            // A null exception still writes a line, with an empty message.
            string msg = string.Empty;
            if (ex != null)
            {
                if (checkInnerException)
                    msg = getErrors(ex);
                else
                    msg = ex.Message + Environment.NewLine + ex.StackTrace;
            }
            WriteLogFile(msg, module + "--" + DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// 将内部异常信息也取出来
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        static string getErrors(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(ex.Message + Environment.NewLine + ex.StackTrace);
            var innerex = ex.InnerException;

            // Each nested exception is appended with a "---> " prefix, so the innermost comes
            // last.
            while (innerex != null)
            {
                sb.AppendLine("---> " + innerex.Message + Environment.NewLine + innerex.StackTrace);
                innerex = innerex.InnerException;
            }
            return sb.ToString();
        }
    }
}
