/*
 * Declares two entry points of the native libhrv.dll. One turns an ECG file into a JSON file, both
 * named by string. The other reads waveform data from an unmanaged address, with its size, ECG
 * type and lead number, and writes JSON to a byte-encoded name.
 */
using System.Runtime.CompilerServices;

namespace Workstation.Base.ecg_algorithm
{
    public class ECG_hrv
    {
        #region DllLink

        [System.Runtime.InteropServices.DllImport(@"lib\unmanaged\libhrv.dll", EntryPoint = "zq_hrv_file_to_json@8", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int zq_hrv_file_to_json(string pEcgName, string pJsonName);

        [System.Runtime.InteropServices.DllImport(@"lib\unmanaged\libhrv.dll", EntryPoint = "zq_hrv_data_to_json@20", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int zq_hrv_data_to_json(nint pWaveData, int waveDataSize, int ecgType, int leadNumber, byte[] pJsonName);

        #endregion
    }
}
