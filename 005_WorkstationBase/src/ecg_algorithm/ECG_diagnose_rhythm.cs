/*
 * Wraps the native rhythm-analysis library librhy.dll. Init builds a fixed configuration (1000 Hz
 * sampling and a config file under the application base directory) and passes it to the native
 * initialiser. Deinit calls the release entry point. Diagnose runs one analysis on a single lead:
 * it copies that lead's samples from the managed dictionary into an unmanaged int32 buffer,
 * allocates a second unmanaged buffer for the RR array, and passes both through the input and
 * output structs by reference. The sample buffer is freed before Diagnose returns, while the RR
 * buffer stays allocated and is reachable through the returned output struct.
 */
using System;
using System.Collections.Generic;
using Fennemex.Common;
using static Fennemex.Common.ECG;

namespace Workstation.Base.ecg_algorithm
{
    /// <summary>
    /// 节律诊断
    /// </summary>
    public class ECG_diagnose_rhythm
    {
        #region DLL LINK

        [System.Runtime.InteropServices.DllImport(@"lib\unmanaged\librhy.dll", EntryPoint = "ecgRhythmAnalysisVersion", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern string ecgRhythmAnalysisVersion();

        /// <summary>
        /// Receives the configuration by reference; Init calls this and returns its status
        /// unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"lib\unmanaged\librhy.dll", EntryPoint = "ecgRhythmAnalysisInit", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int ecgRhythmAnalysisInit(ref ecgRhythmAnalysisConf conf);

        [System.Runtime.InteropServices.DllImport(@"lib\unmanaged\librhy.dll", EntryPoint = "ecgRhythmAnalysisDeinit", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int ecgRhythmAnalysisDeinit();

        /// <summary>
        /// Both structs go by reference: the native side gets the sample pointer and length from
        /// the input, and the output arrives with rr and rrCount already set by Diagnose.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"lib\unmanaged\librhy.dll", EntryPoint = "doRhythmAnalysis", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int doRhythmAnalysis(ref TorteFenRhythmAnalysisInput @in, ref TorteFenRhythmAnalysisOutput @out);

        #endregion

        /// <summary>
        /// Input for doRhythmAnalysis; Diagnose stores the lead index in type and points data at an
        /// unmanaged copy of that lead's samples.
        /// </summary>
        public struct TorteFenRhythmAnalysisInput
        {
            public short type;
            /// <summary>
            /// 指向波形数据的指针,int32型数据，单位uV,一个点占用4个字节
            /// </summary>
            public nint data;
            /// <summary>
            /// 波形数据长度,采样点个数
            /// </summary>
            public int dataLen;
        }

        /// <summary>
        /// Passed to doRhythmAnalysis with rr and rrCount set beforehand, so rr is a
        /// caller-allocated buffer of rrCount int32 slots.
        /// </summary>
        public struct TorteFenRhythmAnalysisOutput
        {
            /// <summary>
            /// 心率hr 实数
            /// </summary>
            public int hr;
            /// <summary>
            /// 最大RR 单位：ms
            /// </summary>
            public int maxRR;
            /// <summary>
            /// 最小RR 单位：ms
            /// </summary>
            public int minRR;
            /// <summary>
            /// 平均RR 单位：ms
            /// </summary>
            public int avgRR;
            /// <summary>
            /// RR间期标准差 单位：ms
            /// </summary>
            public float stdRR;
            /// <summary>
            /// RR变异出现的概率，计算公式为：（首先计算相邻RR间期差值，然后求所有差值 >50ms的计数NN50），变异率=NN50/difference count
            /// </summary>
            public float variation;
            /// <summary>
            /// RR数组
            /// </summary>
            public nint rr;
            /// <summary>
            /// RR数组内容长度,与ECG数据长度相关
            /// </summary>
            public int rrCount;
        }

        public struct ecgRhythmAnalysisConf
        {
            /// <summary>
            /// 日志打印函数
            /// </summary>
            public ECG.fnCallBackFunc printFunc;

            /// <summary>
            /// 调试配置文件路径
            /// </summary>
            public string debugCfgFile;

            /// <summary>
            /// 采样频率, 例如:1000
            /// </summary>
            public int fs;

            /// <summary>
            /// 幅值,单位mv,例如:1000
            /// </summary>
            public int lsbMv;
        }

        public static int Init(EcgSettings settings)
        {
            // All values are fixed here, and printFunc is null so no log callback is passed. The
            // path trims a trailing backslash before appending, so "C:\app\" gives
            // "C:\app\config\falgorithmconf.ini".
            ecgRhythmAnalysisConf ecgSettings = new ecgRhythmAnalysisConf
            {
                printFunc = null,
                debugCfgFile = $"{AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\') + @"\config\falgorithmconf.ini"}",
                fs = 1000,
                lsbMv = 1000
            };

            return ecgRhythmAnalysisInit(ref ecgSettings);
        }

        /// <summary>
        /// 释放节律算法
        /// </summary>
        public static void Deinit()
        {
            // The native status code is discarded.
            ecgRhythmAnalysisDeinit();
        }

        /// <summary>
        /// 节律诊断
        /// </summary>
        /// <param name="leadIndex">导联</param>
        /// <param name="waveData">各导联波形数据</param>
        /// <param name="diagInfo">节律诊断结果</param>
        /// <returns></returns>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public static int Diagnose(short leadIndex, Dictionary<int, int[]> waveData, out TorteFenRhythmAnalysisOutput diagInfo)
        {
            // Stays -1 when an exception is caught, so callers see the failure through the return
            // value.
            int ret = -1;
            // Starts zeroed so that diagInfo is assigned on every path, including the exception
            // path.
            diagInfo = new TorteFenRhythmAnalysisOutput();

            TorteFenRhythmAnalysisInput input = new TorteFenRhythmAnalysisInput();
            input.type = leadIndex;

            // Throws KeyNotFoundException when the lead is absent; this happens before the try
            // block, so the exception propagates to the caller instead of being logged.
            int[] data = waveData[leadIndex];
            // Four bytes per sample, e.g. 10000 samples need 40000 bytes; allocating before try
            // lets finally always free it.
            nint ecgData = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)) * data.Length);
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(data, 0, ecgData, data.Length); ;
                input.data = ecgData;
                input.dataLen = data.Length;

                // Integer division by 1000 treats the length as seconds at the fixed 1000 Hz rate:
                // 12500 samples give 12 * 5 = 60 slots, and fewer than 1000 samples give 0.
                diagInfo.rrCount = input.dataLen / 1000 * 5;//假定每秒最多5个RR间期
                // This buffer is not released in finally, so diagInfo.rr stays valid after return
                // and belongs to whoever reads the result.
                diagInfo.rr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)) * diagInfo.rrCount);

                // The native status becomes the method's return value.
                ret = doRhythmAnalysis(ref input, ref diagInfo);
            }
            catch (Exception ex)
            {
                // Logs the exception; ret keeps its -1.
                Logger.CreateLog(ex, $"{nameof(ECG_diagnose_rhythm)}-Diagnose", false);
            }
            finally
            {
                // Frees only the copied samples, so input.data is no longer valid once Diagnose
                // returns.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ecgData);
            }

            return ret;
        }
    }
}
