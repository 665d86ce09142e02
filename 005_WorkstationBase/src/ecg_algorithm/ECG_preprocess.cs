/*
 * Wraps a native ECG preprocessing library. Init fills a configuration struct with fixed sampling,
 * pacing and lead values plus callback delegates and passes it to the library, then applies filter
 * choices from the settings and reads back the total delay. processRawData sends sample frames
 * through the library and clamps the results, but only while IsReady is set. Init sets IsReady
 * when the library's init returns 0, and Deinit clears it. Heart rate is not returned by any call
 * here; it arrives through a callback that the library invokes. All state is static and shared by
 * every caller.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Fennemex.Common;
using static Fennemex.Common.ECG;

namespace Workstation.Base.ecg_algorithm
{
    public partial class ECG_preprocess
    {
        /// <summary>
        /// Last heart rate reported by the library through callback f4; it keeps its previous value
        /// until the library reports again.
        /// </summary>
        public static int HeartRate;
        /// <summary>
        /// Processing delay read from the library at the end of Init; it stays 0 when Init throws
        /// before reaching that read.
        /// </summary>
        public static int TotalDelayNum = 0;
        /// <summary>
        /// True only after ecgPreprocessInit returned 0 and until Deinit; while false,
        /// processRawData returns all-zero output.
        /// </summary>
        public static bool IsReady { get; private set; }
        private static EcgPreprocessCallback callbacks;
        /// <summary>
        /// Lets the catch below handle corrupted-state exceptions such as access violations raised
        /// inside the native calls, on runtimes that honour this attribute, instead of the process
        /// ending.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static void Init(EcgSettings settings)
        {

            try
            {
                TotalDelayNum = 0;
                EcgPreprocessConf conf = new EcgPreprocessConf();
                // fs and lsbMv are fixed here rather than taken from settings, as are the pace and
                // QRS fields below.
                conf.fs = 1000;
                conf.lsbMv = 1000;
                
                conf.paceFilter = 1;
                conf.paceInhib = 0;
                conf.paceRemoveMs = 20;
                conf.qrsMethod = 0;
                
                conf.dataType = "ADC";             //Gain  Voltage ADC
                
                conf.wireType = "12LEAD";
                conf.hrLead = "LEAD_AUTO";
                conf.respLead = "LEAD_UNKNOWN";
                
                EcgPreprocessCallback cb = new EcgPreprocessCallback();
                // The callback delegates are stored in conf, which is passed to native code. The
                // library may call them after Init returns, so they are also kept referenced in a
                // static field after that point.
                cb.f1 = delegate (string base_, string line, string emg)
                {
                    return 0;
                };
                cb.f2 = delegate (string o) { return 0; };//leadchange
                cb.f3 = () => 0; //心跳触发
                cb.f4 = hr => { HeartRate = hr; return 0; }; //心率触发
                cb.f5 = (int o) => 0; //呼吸心律
                cb.f6 = o => 0;//质量变化
                cb.f7 = (a, b) => 0;//状态改变
                conf.cb = cb;
                callbacks = cb;

                // The trailing backslash is trimmed before appending, so a base directory of
                // C:\App\ becomes C:\App\ecg_algorithm rather than C:\App\\ecg_algorithm.
                conf.debugCfgFile = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\') + "\\ecg_algorithm";
                
                
                conf.printFunc = null;
                Console.WriteLine("ECG" + DateTime.Now.ToString("HH:mm:ss fff") + "init");
                var ret = ecgPreprocessInit(ref conf);
                // Filter and QRS mode are applied even when init returned nonzero; only IsReady
                // depends on ret.
                ecgPreprocessSetFilter(CommonFuns.ConvertParaValue(settings.EcgBaselineDrift), CommonFuns.ConvertParaValue(settings.EcgFrequency), CommonFuns.ConvertParaValue(settings.EcgEMG));
                ecgPreprocessSetQrsMode("QRSMODE_NORMAL");
                if (ret == 0)
                {
                    IsReady = true;
                }
                // Read after filters are set, so the delay reflects the filter configuration
                // chosen just above.
                TotalDelayNum = getCurTotalDelay();
            }
            catch (Exception ex)
            {
                // A failure is only logged. IsReady keeps its previous value, so a first failed
                // Init leaves processing disabled.
                Logger.CreateLog(ex, "ECG.log", false);
            }
        }
        public static void Deinit()
        {
            Console.WriteLine(string.Format("ECGdenit{0}", DateTime.Now.ToString("HH:mm:ss fff")));
            // Not wrapped in try/catch: if the native call throws, the exception propagates and
            // IsReady is not cleared.
            ecgPreprocessDenit();
            IsReady = false;
        }
        public static void Test()
        {
            // Builds a 15-value step input, with 50 at indexes 0 to 4 and 100 from index 5 on. It
            // runs it through the pointer overload with a frame count of 40, then reads 19 ints
            // back from an unmanaged buffer.
            int[] temp = new int[15];
            var sz = Marshal.SizeOf(typeof(int)) * 19;
            var ptrIn = Marshal.AllocHGlobal(sz);
            for (int i = 0; i < temp.Length; i++)
            {
                temp[i] = 50;
                if (i >= 5) temp[i] = 100;
            }
            // The array is pinned so its address stays valid while native code reads it; the
            // handle is freed after the copy-out.
            GCHandle gcHandle = GCHandle.Alloc(temp, GCHandleType.Pinned);
            IntPtr inPtr = gcHandle.AddrOfPinnedObject();
            ecgPreprocessDoPreprocess(40, inPtr, ptrIn);
            int[] o = new int[19];
            Marshal.Copy(ptrIn, o, 0, o.Length);
            gcHandle.Free();
            Marshal.FreeHGlobal(ptrIn);
        }

        [HandleProcessCorruptedStateExceptions]
        public static int[] processRawData(int[] rawData, int frameCount, bool isRealData = true)
        {
            try
            {

                // Output has four more slots than the input. The same size is used for every
                // return path, so callers always get rawData.Length + 4 values.
                int[] output = new int[rawData.Length + 4];
                if (!IsReady)
                    return output;
                if (isRealData)
                {
                    // An int[] is blittable, so the marshaller pins both arrays for the call and
                    // the library writes straight into output.
                    ecgPreprocessDoPreprocess(frameCount, rawData, output);
                    int[] t = new int[output.Length];
                    for (int x = 0; x < output.Length; x++)
                    {
                        // Slot 0 is clamped to 0..65535 and every other slot to -32768..32767. For
                        // example, slot 0 at -5 becomes 0, and slot 3 at 40000 becomes 32767.
                        int min = x == 0 ? 0 : -32768;
                        int max = x == 0 ? 65535 : 32767;
                        if (output[x] < min)
                            t[x] = min;
                        else if (output[x] > max)
                            t[x] = max;
                        else
                            t[x] = output[x];
                    }
                    return t;
                }
                else
                {
                    // Frames that are not real data still pass through the library, but the caller
                    // receives zeros of the same length instead of the processed values.
                    ecgPreprocessDoPreprocess(frameCount, rawData, output);
                    return new int[output.Length];
                }
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, "ECG.log", false);
            }
            // Reached only after an exception; returns zeros sized like the normal output.
            return new int[rawData.Length + 4];
        }


        /// <summary>
        /// Every import loads the same library file by relative path and uses Cdecl. Here conf is
        /// passed by reference, so the library reads the caller's struct, including its callback
        /// delegates.
        /// </summary>
        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessInit(ref EcgPreprocessConf conf);

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessDenit();

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessSetConf(EcgPreprocessConf conf);

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessSetDataType(string dataType, int fs, int lsbMv);

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessSetWireType(string wireType);

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessSetFilterMode(string mode);

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessSetQrsMode(string mode);

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessSetHrLead(string lead);

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessResetHr();

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessSetRespLead(string lead);

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessSetPaceFilter(int swit);

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessSetPaceInhib(int swit);

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessSetFilter(string @base, string line, string emg);

        /// <summary>
        /// The caller must give each StringBuilder enough capacity for the text the library writes
        /// into it.
        /// </summary>
        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void getCurFilterSetting(StringBuilder @base, StringBuilder line, StringBuilder emg);

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getCurTotalDelay();

        /// <summary>
        /// A string return is marshalled from the native pointer the library hands back.
        /// </summary>
        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern string getCurHrLead();

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getCurHeartRate();

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getCurRespRate();

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern string getCurQuality();

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern string getCurStatu(string key);

        /// <summary>
        /// Pointer overload for buffers that the caller allocates, pins and frees itself, as Test
        /// does.
        /// </summary>
        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessDoPreprocess(int frameCount, IntPtr input, IntPtr output);

        /// <summary>
        /// Array overload used by processRawData; the arrays must be large enough for what the
        /// library reads and writes for frameCount.
        /// </summary>
        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessDoPreprocess(int frameCount, [MarshalAs(UnmanagedType.LPArray)]int[] input, [MarshalAs(UnmanagedType.LPArray)]int[] output);

        [DllImport(@"lib\unmanaged\libpreprocess_external_release.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ecgPreprocessSetPaceRemoveMs(int ms);

        /// <summary>
        /// Uses C#'s default sequential layout, so field order and types must match the library's
        /// structure exactly; reordering fields would shift every value after the change.
        /// </summary>
        public struct EcgPreprocessConf
        {
            public int fs;
            public int lsbMv;
            public int paceFilter;
            public int paceInhib;
            public int paceRemoveMs;
            public string wireType;
            public string dataType;
            public string hrLead;
            public string respLead;
            public string debugCfgFile;
            /// <summary>
            /// Set to null in Init, so no print function reaches the library from there.
            /// </summary>
            public fnCallBackFunc printFunc;
            public EcgPreprocessCallback cb;
            public int qrsMethod;
        }

        /// <summary>
        /// Each delegate is marshalled as a function pointer in this order. f4 is the only one with
        /// an effect here; it stores the heart rate, and the rest return 0.
        /// </summary>
        public struct EcgPreprocessCallback
        {
            public onFilterchange f1;
            public onHrLeadChange f2;
            public onHeartBeat f3;
            public onHeartRate f4;
            public onRespBeat f5;
            public onQualityChange f6;
            public onStatuChange f7;
        }

        private static int user_print_func(ref string str)
        {
            Console.WriteLine(str);
            return 0;
        }
    }
}
