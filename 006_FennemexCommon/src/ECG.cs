/*
 * Decodes a lead-status bit word into per-lead "off" flags and pacing or out-of-range states, and
 * declares the Cdecl callback signatures that native code can call back through. Limb checks
 * depend only on bit 0 (L) and bit 1 (F), and each chest-lead check also reports off whenever
 * either of those bits is set. It also maps a lead mode and lead system to a resolved
 * wiring-diagram path, and computes a population standard deviation rounded to three decimals. All
 * shown members are static and share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Management;
using Newtonsoft.Json;
using Fennemex.Utilities;

namespace Fennemex.Common
{
    public class ECG
    {
        // 算法库回调 (native callbacks of the preprocess/diagnosis libraries)
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate int fnCallBackFunc(ref string str);
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate int onFilterchange(string base_, string line, string emg);
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate int onHrLeadChange(string lead);
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate int onHeartBeat();
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate int onHeartRate(int hr);
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate int onRespBeat(int resp);
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate int onQualityChange(int quality);
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate int onStatuChange(int statu, int value);


        //断联判定
        public static bool CHECK_STATU_L_OFF(int statu)
        {
            // Bit 0 (0x0001) carries the L electrode state; for example statu 0x0001 gives L off
            // but not F off.
            return (statu & 0x0001) != 0;
        }

        public static bool CHECK_STATU_F_OFF(int statu)
        {
            // Bit 1 (0x0002) carries the F electrode state.
            return (statu & 0x0002) != 0;
        }

        public static bool CHECK_STATU_R_OFF(int statu)
        {
            // R reports off only when both bit 0 and bit 1 are set, so statu 0x0003 gives true but
            // 0x0001 gives false.
            return CHECK_STATU_L_OFF(statu) && CHECK_STATU_F_OFF(statu);
        }

        public static bool CHECK_STATU_N_OFF(int statu)
        {

            // N has no bit of its own and mirrors R exactly.
            return CHECK_STATU_R_OFF(statu);
        }

        public static bool CHECK_STATU_C_OFF(int statu)
        {
            // Since N and R need both L and F, this reduces to bit 0 or bit 1 being set; every C1
            // to C5r check builds on it.
            return CHECK_STATU_N_OFF(statu) || CHECK_STATU_R_OFF(statu) || CHECK_STATU_L_OFF(statu) || CHECK_STATU_F_OFF(statu);
        }
        public static bool CHECK_STATU_I_OFF(int statu)
        {
            // Reduces to bit 0 alone, because N and R both imply L; statu 0x0002 gives false here.
            return CHECK_STATU_N_OFF(statu) || CHECK_STATU_R_OFF(statu) || CHECK_STATU_L_OFF(statu);
        }

        public static bool CHECK_STATU_II_OFF(int statu)
        {
            // Reduces to bit 1 alone, for the same reason as lead I.
            return CHECK_STATU_N_OFF(statu) || CHECK_STATU_R_OFF(statu) || CHECK_STATU_F_OFF(statu);
        }

        public static bool CHECK_STATU_III_OFF(int statu)
        {
            // Same expression as the chest-electrode check, so it is true when bit 0 or bit 1 is
            // set; aVR, aVL and aVF below repeat it.
            return CHECK_STATU_N_OFF(statu) || CHECK_STATU_R_OFF(statu) || CHECK_STATU_L_OFF(statu) || CHECK_STATU_F_OFF(statu);
        }

        public static bool CHECK_STATU_AVR_OFF(int statu)
        {
            return CHECK_STATU_N_OFF(statu) || CHECK_STATU_R_OFF(statu) || CHECK_STATU_L_OFF(statu) || CHECK_STATU_F_OFF(statu);
        }

        public static bool CHECK_STATU_AVL_OFF(int statu)
        {
            return CHECK_STATU_N_OFF(statu) || CHECK_STATU_R_OFF(statu) || CHECK_STATU_L_OFF(statu) || CHECK_STATU_F_OFF(statu);
        }

        public static bool CHECK_STATU_AVF_OFF(int statu)
        {
            return CHECK_STATU_N_OFF(statu) || CHECK_STATU_R_OFF(statu) || CHECK_STATU_L_OFF(statu) || CHECK_STATU_F_OFF(statu);
        }



        //判断C1-C9导联断联
        public static bool CHECK_STATU_C1_OFF(int statu)
        {
            // Chest leads take bits 2 through 13 in order (C1 at bit 2 up to C9 at bit 10, then
            // C3r, C4r, C5r); statu 0x0004 gives C1 off alone, while statu 0x0001 gives C1 off
            // through the limb bit.
            return ((statu & (0x0001 << 2)) != 0 || CHECK_STATU_C_OFF(statu));
        }

        public static bool CHECK_STATU_C2_OFF(int statu)
        {
            return ((statu & (0x0001 << 3)) != 0 || CHECK_STATU_C_OFF(statu));
        }

        public static bool CHECK_STATU_C3_OFF(int statu)
        {
            return ((statu & (0x0001 << 4)) != 0 || CHECK_STATU_C_OFF(statu));
        }

        public static bool CHECK_STATU_C4_OFF(int statu)
        {
            return ((statu & (0x0001 << 5)) != 0 || CHECK_STATU_C_OFF(statu));
        }

        public static bool CHECK_STATU_C5_OFF(int statu)
        {
            return ((statu & (0x0001 << 6)) != 0 || CHECK_STATU_C_OFF(statu));
        }

        public static bool CHECK_STATU_C6_OFF(int statu)
        {
            return ((statu & (0x0001 << 7)) != 0 || CHECK_STATU_C_OFF(statu));
        }

        public static bool CHECK_STATU_C7_OFF(int statu)
        {
            return ((statu & (0x0001 << 8)) != 0 || CHECK_STATU_C_OFF(statu));
        }

        public static bool CHECK_STATU_C8_OFF(int statu)
        {
            return ((statu & (0x0001 << 9)) != 0 || CHECK_STATU_C_OFF(statu));
        }

        public static bool CHECK_STATU_C9_OFF(int statu)
        {
            return ((statu & (0x0001 << 10)) != 0 || CHECK_STATU_C_OFF(statu));
        }

        public static bool CHECK_STATU_C3r_OFF(int statu)
        {
            return ((statu & (0x0001 << 11)) != 0 || CHECK_STATU_C_OFF(statu));
        }

        public static bool CHECK_STATU_C4r_OFF(int statu)
        {
            // 4096 is 0x0001 << 12, the C4r bit, which sits between C3r at bit 11 and C5r at bit
            // 13.
            var s1 = (statu & 4096) != 0;
            var s2 = CHECK_STATU_C_OFF(statu);
            var res = s1 || s2;
            return res;
        }

        public static bool CHECK_STATU_C5r_OFF(int statu)
        {
            return ((statu & (0x0001 << 13)) != 0 || CHECK_STATU_C_OFF(statu));
        }

        //是否开搏判定
        public static bool CHECK_STATU_PACE(int statu)
        {
            // Bits 14 and 15 form a two-bit field; pacing is the pattern with bit 14 set and bit
            // 15 clear, so 0x4000 gives true and 0xC000 gives false.
            return ((0x0001 << 14) == (statu & ((0x0001 << 15) | (0x0001 << 14))));
        }

        //超范围判定
        public static bool CHECK_STATU_OUT_OF_RANGE(int statu)
        {
            // Out of range is the pattern with bit 15 set and bit 14 clear; with both bits set,
            // neither this check nor the pacing check is true.
            return (((((0x0001 << 15)))) == (statu & ((0x0001 << 15) | (0x0001 << 14))));
        }

        //获取导联接线示意图
        public static string GetLeadHintImage(int leadMode, Tissues leadSys)
        {

            string fileName = "";
            // Modes 0, 2 and 3 pick one diagram each; only mode 1 also depends on the lead system,
            // and any other mode leaves the name empty.
            switch (leadMode)
            {
                case 0:  //三导模式
                    fileName = Resources.JieXianTu3;
                    break;
                case 1:  //五导
                    switch (leadSys)
                    {
                        case Fennemex.Common.Tissues.STANDARD:
                            fileName = Resources.JieXianTu5;
                            break;
                        case Fennemex.Common.Tissues.PARIES_POSTERIOR:
                            fileName = Resources.JieXianTuC9;
                            break;
                        case Fennemex.Common.Tissues.RIGHT_THORAX:
                            fileName = Resources.JieXianTuV3R;
                            break;
                        case Fennemex.Common.Tissues.LEFT_THORAX:
                            fileName = Resources.JieXianTuV4R;
                            break;
                        // BETWEEN_RIB and NEXT_RIB share the same diagram.
                        case Fennemex.Common.Tissues.BETWEEN_RIB:
                            fileName = Resources.JieXianTuStd;
                            break;
                        case Fennemex.Common.Tissues.NEXT_RIB:
                            fileName = Resources.JieXianTuStd;

                            break;
                        case Fennemex.Common.Tissues.FRANK:
                            fileName = Resources.JieXianTuFrank;
                            break;
                        case Fennemex.Common.Tissues.CABRERA:
                            fileName = Resources.JieXianTuCABR;
                            break;
                        // A lead system not listed here leaves the name empty.
                        default:
                            break;
                    }
                    break;
                case 2:  //十导
                    fileName = Resources.JieXianTu10;
                    break;
                case 3:  //十二导
                    fileName = Resources.JieXianTu12;
                    break;
                default:
                    break;
            }

            // An empty name is returned as is, so callers receive an empty string rather than a
            // resolved path when no diagram matches.
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }
            // Resource names are turned into an absolute path only after a diagram is chosen.
            fileName = PubFuns.GetAbsolutePath(fileName, false, false);
            return fileName;
        }

        /// <summary>  
        /// 计算标准差  
        /// </summary>  
        /// <param name="values">要计算标准差的数组</param>  
        /// <returns>标准差</returns>  
        public static double CalculateStdDev(IEnumerable<int> values)
        {
            double ret = 0;
            // An empty sequence skips the whole calculation and yields 0; the sequence is
            // enumerated several times here, so a lazy source is evaluated again for each call.
            if (values.Count() > 0)
            {
                //  计算平均数   
                double avg = values.Average();
                //  计算各数值与平均数的差值的平方，然后求和  
                double sum = values.Sum(x => (x - avg) * (x - avg));
                //  除以数量，然后开方  
                if (sum != 0)
                {
                    // Divides by the count, not count minus one, so this is the population
                    // deviation; for 2,4,4,4,5,5,7,9 the mean is 5, the squared differences sum to
                    // 32, 32 / 8 = 4 and the result is 2.
                    ret = Math.Sqrt(sum / values.Count());
                }
            }
            // Rounds to three decimals with midpoint values rounded away from zero, so 1.2345
            // becomes 1.235.
            return Math.Round(ret, 3, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Every member shown is static, so an instance is not needed to use them.
        /// </summary>
        public ECG()
        {

        }

    }
}
