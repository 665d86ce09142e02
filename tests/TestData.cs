/*
 * Gives the tests their shared fixtures. NewFolder makes a unique temp directory, StartDevice
 * launches the external device program, EnsureDatabase copies the seeded ATf.db3 once under a
 * lock, and WriteRecording builds a synthetic recording. The assembly attribute turns off parallel
 * test runs, because these fixtures and the settings the tests use are static and shared.
 */
using System;
using System.IO;
using Fennemex.Common;
using Fennemex.DAL;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Workstation.Tests
{
    /// <summary>
    /// Shared set-up of the tests: a copy of the seeded database, and ECG recordings written through
    /// the file format's own calls.
    /// </summary>
    public static class TestData
    {
        /// <summary>
        /// _lock and _dbReady together make EnsureDatabase do its copy at most once per process
        /// while a copy has succeeded.
        /// </summary>
        private static readonly object _lock = new object();
        private static bool _dbReady;

        public static string BaseDir => AppDomain.CurrentDomain.BaseDirectory;

        public static string NewFolder()
        {
            // The "N" format gives 32 hex digits with no hyphens, so every call makes a new, empty
            // folder. The folders are never deleted.
            string dir = Path.Combine(Path.GetTempPath(), "ws-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Starts the iMAC device stand-in and waits until it listens.</summary>
        public static System.Diagnostics.Process StartDevice(int seconds)
        {
            // The lifetime in seconds is the device program's only argument. Standard output is
            // redirected so its first line can be read.
            var device = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Path.Combine(BaseDir, "imac-device"), seconds.ToString()) { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the program prints a line, which is taken as the sign it is listening.
            // If the program exits without printing, ReadLine returns null and the method returns
            // anyway.
            device.StandardOutput.ReadLine();
            return device;
        }

        /// <summary>Opens a fresh copy of the seeded database once per test run.</summary>
        public static void EnsureDatabase()
        {
            lock (_lock)
            {
                if (_dbReady) return;
                string db = Path.Combine(NewFolder(), "ATf.db3");
                File.Copy(Path.Combine(BaseDir, "BaseData", "ATf.db3"), db);
                // If Init leaves Instance null, _dbReady stays false, and the next call copies the
                // database again into a new folder.
                FennemexEntities.Init(db);
                _dbReady = FennemexEntities.Instance != null;
            }
        }

        /// <summary>A 12-lead recording with an R peak every rrMs, written in the ECG file format.</summary>
        public static string WriteRecording(string folder, string patientId, string name, int seconds = 10, int rrMs = 800, int leads = 12)
        {
            const int rate = 1000;
            int count = seconds * rate;
            // Samples are stored sample by sample, with leads + 1 slots each. The last slot is
            // left zero. For 10 s at 1000 Hz with 12 leads, that is 10000 × 13 = 130000 values.
            short[] wave = new short[count * (leads + 1)];
            for (int i = 0; i < count; i++)
            {
                int phase = i % rrMs;
                // A 40-sample triangle starts each beat. It peaks at phase 20 with 1000, and falls
                // to 0 at phase 0 and 50 at phase 39. Every other sample is 0.
                short v = (short)(phase < 40 ? 1000 - Math.Abs(phase - 20) * 50 : 0);
                for (int k = 0; k < leads; k++)
                    wave[i * (leads + 1) + k] = v;
            }
            TORTEFENFileInfo info = new TORTEFENFileInfo();
            TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_PATIENT_ID, patientId);
            TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_PATIENT_NAME, name);
            TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_TYPE, 0);
            TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_LEAD, leads);
            TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_SECOND, seconds);
            TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_SAMPLE, rate);
            // A fixed acquisition time lets the tests compare the file time and export name
            // exactly.
            TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_TIME, new DateTime(2026, 3, 4, 5, 6, 7));
            TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_WAVEFORM_DATA, wave);
            // The file name comes only from patientId, so writing the same id into the same folder
            // overwrites the earlier recording.
            string path = Path.Combine(folder, patientId + ".tortefen");
            File.WriteAllBytes(path, TORTEFENParseUtils.ConvertECGFileDataToBytes(info));
            return path;
        }
    }
}
