/*
 * Serves requests from another process through a named 4096-byte shared memory block, taking turns
 * with it through a named mutex that the other process must already have created. Init creates the
 * map and opens the mutex, and must succeed before RunBackendProcess runs. The loop never ends:
 * while holding the mutex, it reads a length-prefixed string, zeroes the whole block, and, if the
 * string was non-empty, writes DataHandler.ProcessMessage's reply back at offset 0.
 */
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Threading;

namespace Ecg.AdvFeatureCall
{
    public class AnalysisService
    {
        /// <summary>
        /// Kept referenced for the service's lifetime so the named map stays alive while the loop
        /// reopens it by name on every pass.
        /// </summary>
        private MemoryMappedFile mmFile;
        private Mutex lockMutex;

        public bool Init()
        {
            mmFile = MemoryMappedFile.CreateNew("GmAdvFeatureFunc_AdvCall", 4096);
            // Returns false and leaves lockMutex null when the partner has not created the mutex;
            // Program then skips the loop.
            return Mutex.TryOpenExisting("GmAdvFeatureFunc_ReportMaker", out lockMutex);
        }
        public void RunBackendProcess()
        {
            while (true) {
                lockMutex.WaitOne();
                try {
                    using (var m = MemoryMappedFile.OpenExisting("GmAdvFeatureFunc_AdvCall")) {
                        string msg = string.Empty;
                        using (var s = m.CreateViewStream()) {
                            using (var r = new BinaryReader(s)) {
                                msg = r.ReadString();
                            }
                        }
                        // clear the memory-mapped file
                        using (var accessor = m.CreateViewAccessor()) {
                            // After zeroing, the next read sees a length prefix of 0 and returns
                            // an empty string, so the same request is never processed twice.
                            accessor.WriteArray(0, new byte[accessor.Capacity], 0, (int)accessor.Capacity);
                        }
                        if (!string.IsNullOrEmpty(msg)) {
                            using (var s = m.CreateViewStream()) {
                                using (var w = new BinaryWriter(s)) {
                                    string result  = DataHandler.ProcessMessage(msg);
                                    w.Write(result);
                                }
                            }
                        }
                    }
                }
                finally {
                    // The mutex is held 10 ms longer on every pass, including passes where reading
                    // or processing threw.
                    Thread.Sleep(10);
                    lockMutex.ReleaseMutex();
                }
            }
        }

        public void Dispose()
        {
            lockMutex?.ReleaseMutex();
            mmFile.Dispose();
        }
    }
}
