/*
 * Declares three entry points of the native libqtd.dll. The first converts an ECG file to JSON by
 * path, and the third does the same from waveform data at an unmanaged address. The second takes
 * byte-encoded file names with two unmanaged position arrays and a flag, and writes a JSON result.
 */
using System.Runtime.CompilerServices;

namespace Workstation.Base.ecg_algorithm
{
    public class ECG_qtd
    {
        #region DllLink

        [System.Runtime.InteropServices.DllImport(@"lib\unmanaged\libqtd.dll", EntryPoint = "zq_qtd_file_to_json@8", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int zq_qtd_file_to_json(string pEcgName, string pJsonName);

        [System.Runtime.InteropServices.DllImport(@"lib\unmanaged\libqtd.dll", EntryPoint = "zq_qtd_remeasure_result_to_json@28", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int zq_qtd_remeasure_result_to_json(byte[] pEcgName, byte[] pJsonName, nint qPos, int qPosNum, nint tPos, int tPosNum, int fileFlag);

        /// <summary>
        /// The waveform goes in as an unmanaged address, so the caller allocates it and keeps it
        /// alive for the call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"lib\unmanaged\libqtd.dll", EntryPoint = "zq_qtd_data_to_json@20", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int zq_qtd_data_to_json(nint pWaveData, int waveDataSize, int ecgType, int leadNumber, byte[] pJsonName);

        #endregion
    }
}
