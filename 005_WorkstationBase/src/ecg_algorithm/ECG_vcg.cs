/*
 * Declares two overloads bound to the same export of the native libvcg.dll, both converting an ECG
 * file to a JSON file. One overload passes the names as ANSI strings, and the other passes them as
 * bytes the caller has already encoded.
 */
using System.Runtime.CompilerServices;

namespace Workstation.Base.ecg_algorithm
{
    public class ECG_vcg
    {
        #region DllLink

        [System.Runtime.InteropServices.DllImport(@"lib\unmanaged\libvcg.dll", EntryPoint = "zq_vcg_file_to_json@8", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int zq_vcg_file_to_json(string pEcgName, string pJsonName);

        /// <summary>
        /// Binds the same export as the string overload; CharSet.Unicode has no effect on byte[]
        /// arguments, so the bytes reach the native function exactly as the caller encoded them.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"lib\unmanaged\libvcg.dll", EntryPoint = "zq_vcg_file_to_json@8", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int zq_vcg_file_to_json(byte[] pEcgName, byte[] pJsonName);

        #endregion
    }
}
