/*
 * Wraps a native model that derives three ECG lead values from five measured ones.
 * ProcessData_8To15 copies five samples into unmanaged float buffers and runs the native convert.
 * It then writes the three rounded outputs back into the same array. ProcessData_10To18 returns
 * its input as is.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Workstation.Base.ecg_algorithm
{
    public class ECG_derivation 
    {
        #region DLLIMPORT

        [DllImport("lib\\unmanaged\\libmodel.dll", EntryPoint = "get_version", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern string get_version();

        /// <summary>
        /// Loads the model from the given file path, marshalled as an ANSI string.
        /// </summary>
        [DllImport("lib\\unmanaged\\libmodel.dll", EntryPoint = "model_init", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int init(string file);

        [DllImport("lib\\unmanaged\\libmodel.dll", EntryPoint = "model_deinit", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern int deinit();

        [DllImport("lib\\unmanaged\\libmodel.dll", EntryPoint = "convert", CallingConvention = CallingConvention.Cdecl)]
        public static extern int convert(IntPtr input, IntPtr output);
        #endregion

        /// <summary>
        /// Reads indices 1, 2, 3, 5 and 7 and overwrites indices 4, 6 and 8, so rawData needs at
        /// least nine elements; the returned array is rawData itself, changed in place.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static int[] ProcessData_8To15(int[] rawData)
        {
            float[] src = new float[] { rawData[1], rawData[2], rawData[3], rawData[5], rawData[7] }; ;
            // Both buffers are freed in the finally block, so they are released whether or not the
            // native call succeeds.
            IntPtr pSrc = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(float)) * src.Length);
            float[] dst = new float[3];
            IntPtr pDst = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(float)) * dst.Length);
            int[] result = rawData;
            try
            {
                Marshal.Copy(src, 0, pSrc, src.Length);
                convert(pSrc, pDst);
                Marshal.Copy(pDst, dst, 0, 3);
                // Convert.ToInt32 rounds a float to the nearest integer with ties going to the
                // even value, so 2.5 becomes 2 and 3.5 becomes 4.
                rawData[4] = Convert.ToInt32(dst[0]);
                rawData[6] = Convert.ToInt32(dst[1]);
                rawData[8] = Convert.ToInt32(dst[2]);
            }
            catch (Exception)
            {
            }
            finally
            {
                Marshal.FreeHGlobal(pSrc);
                if (pDst != null)
                {
                    Marshal.FreeHGlobal(pDst);
                }
            }

            return result;
        }


        [HandleProcessCorruptedStateExceptions]
        public static int[] ProcessData_10To18(int[] srcData)
        {
           // Hands back the same array with no conversion.
           return srcData;
        }
    }
}
