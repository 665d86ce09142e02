/*
 * Declares two entry points of the native libvlp.dll. One converts an ECG file to a JSON file,
 * both named by string. The other takes waveform data at an unmanaged address, with size, ECG type
 * and lead number, and writes JSON to a name given as raw bytes.
 */
using System.Runtime.CompilerServices;

namespace Workstation.Base.ecg_algorithm
{
    public class ECG_vlp
    {
        #region DllLink

        [System.Runtime.InteropServices.DllImport(@"lib\unmanaged\libvlp.dll", EntryPoint = "zq_vlp_file_to_json@8", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int zq_vlp_file_to_json(string pEcgName, string pJsonName);

        [System.Runtime.InteropServices.DllImport(@"lib\unmanaged\libvlp.dll", EntryPoint = "zq_vlp_data_to_json@20", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int zq_vlp_data_to_json(nint pWaveData, int waveDataSize, int ecgType, int leadNumber, byte[] pJsonName);

        #endregion
    }
}
