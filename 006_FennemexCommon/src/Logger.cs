/*
 * Appends timestamped lines to per-module, per-day text files in the configured log folder, but
 * only when logging is enabled. Both CreateLog overloads build the file name from the module and
 * today's date, then pass the text to WriteLogFile. The exception overload can include the full
 * inner-exception chain through getErrors.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;


namespace Fennemex.Common
{
    public abstract class Logger
    {
        /// <summary>
        /// Returns without writing when logging is off or no log path is set. The folder is created
        /// on demand, and any failure while opening or writing the file is swallowed.
        /// </summary>
        public static void WriteLogFile(string msg, string filename)
        {
            string s;
            if (!CommonValues.IsWriteLog)
                return;
            s = CommonValues.LogPath;
            if (string.IsNullOrEmpty(s))
                return;
            if (!Directory.Exists(s))
                Directory.CreateDirectory(s);
            try
            {
                StreamWriter streamWriter = File.AppendText(Path.Combine(s, filename + ".txt"));
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(streamWriter, ref lockTaken);
                    // Each entry is an invariant-culture timestamp, then " : ", then the message.
                    // Close flushes and releases the file before the lock is exited.
                    streamWriter.WriteLine(DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss", CultureInfo.InvariantCulture) + " : " + msg);
                    streamWriter.Close();
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(streamWriter);
                }
            }
            catch
            {
            }
        }

        public static void CreateLog(string msg, string module = nameof(Logger))
        {
            // Module "Logger" writes to "Logger, yyyy-MM-dd.txt" with today's date filled in, so
            // each module gets one file per day.
            Logger.WriteLogFile(msg, module + ", " + DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        public static void CreateLog(Exception ex, string module, bool checkInnerException = false)
        {
            string msg;
            // A null exception still writes a line, with an empty message.
            if (ex == null)
            {
                msg = string.Empty;
            }
            else
            {
                if (checkInnerException)
                    msg = Logger.getErrors(ex);
                else
                    msg = ex.Message + Environment.NewLine + ex.StackTrace;
            }
            Logger.WriteLogFile(msg, module + ", " + DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        private static string getErrors(object ex)
        {
            Exception exception = (Exception)ex;
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(exception.Message + Environment.NewLine + exception.StackTrace);
            exception = exception.InnerException;
            while (exception != null)
            {
                // Each inner exception, walked outward to inward, adds its message and stack trace
                // prefixed with "Error : ".
                stringBuilder.AppendLine("Error : " + exception.Message + Environment.NewLine + exception.StackTrace);
                exception = exception.InnerException;
            }
            return stringBuilder.ToString();
        }
    }
}
