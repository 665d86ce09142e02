// Stand-in for System.Printing (WPF print queues), which Mono does not have. 002
// ReportPrint.CheckPrinterIsOffline asks a print server for a queue's status; printing itself goes
// through System.Drawing.Printing (CUPS under Mono), which has no offline state to ask, so every
// queue here reports no status flags: it is never offline.
using System;

namespace System.Printing
{
    [Flags]
    public enum PrintQueueStatus
    {
        None = 0,
        Offline = 0x80
    }

    public class PrintServer : IDisposable
    {
        public PrintServer(string path)
        {
        }

        public PrintQueue GetPrintQueue(string printQueueName)
        {
            return new PrintQueue();
        }

        public void Dispose()
        {
        }
    }

    public class PrintQueue
    {
        public PrintQueueStatus QueueStatus
        {
            get { return PrintQueueStatus.None; }
        }
    }
}
