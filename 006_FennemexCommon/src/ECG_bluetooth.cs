/*
 * Reads bits of an integer status word through static boolean checks that report whether each
 * named signal is off. The L, F, R and N checks each test one mask. The combined checks chain
 * those single checks, and the C1 through C5r checks test their own bit first and otherwise fall
 * back to the shared C check. The N part of every combined check comes from the static NLeadStatus
 * field, not from the status word, so that field must be set for those checks to reflect it.
 */
using Newtonsoft.Json;
using System.IO.Ports;

namespace Fennemex.Common
{
    public class ECG_bluetooth
    {

        #region     Status
        public static bool CHECK_STATU_L_OFF(int statu) => (0x01 & statu) != 0;

        public static bool CHECK_STATU_F_OFF(int statu) => (0x02 & statu) != 0;

        public static bool CHECK_STATU_R_OFF(int statu) => (0x2000 & statu) != 0;

        /// <summary>
        /// Parameterless overload that returns NLeadStatus; every combined check below calls this
        /// one, not the 0x1000 overload that follows.
        /// </summary>
        public static bool CHECK_STATU_N_OFF() => NLeadStatus;

        public static bool CHECK_STATU_N_OFF(int statu) => (0x1000 & statu) != 0;


        /// <summary>
        /// True when NLeadStatus is set or any of the R, L or F bits is set, since F_OFF is reached
        /// only once the other three are clear. Example: with NLeadStatus false, statu 0x0 gives
        /// false and statu 0x02 gives true.
        /// </summary>
        public static bool CHECK_STATU_C_OFF(int statu)
        {
            if (!CHECK_STATU_N_OFF() && !CHECK_STATU_R_OFF(statu) && !CHECK_STATU_L_OFF(statu))
            {
                return CHECK_STATU_F_OFF(statu);
            }
            return true;
        }

        /// <summary>
        /// Leaves out the F bit: statu 0x02 with NLeadStatus false returns false here, while II_OFF
        /// returns true for the same word.
        /// </summary>
        public static bool CHECK_STATU_I_OFF(int statu)
        {
            if (!CHECK_STATU_N_OFF() && !CHECK_STATU_R_OFF(statu))
            {
                return CHECK_STATU_L_OFF(statu);
            }
            return true;
        }

        /// <summary>
        /// Same shape as I_OFF with F in place of L, so the L bit 0x01 alone does not make this
        /// check report off.
        /// </summary>
        public static bool CHECK_STATU_II_OFF(int statu)
        {
            if (!CHECK_STATU_N_OFF() && !CHECK_STATU_R_OFF(statu))
            {
                return CHECK_STATU_F_OFF(statu);
            }
            return true;
        }

        /// <summary>
        /// Same conditions and result as C_OFF; AVR, AVL and AVF repeat that body too.
        /// </summary>
        public static bool CHECK_STATU_III_OFF(int statu)
        {
            if (!CHECK_STATU_N_OFF() && !CHECK_STATU_R_OFF(statu) && !CHECK_STATU_L_OFF(statu))
            {
                return CHECK_STATU_F_OFF(statu);
            }
            return true;
        }

        public static bool CHECK_STATU_AVR_OFF(int statu)
        {
            if (!CHECK_STATU_N_OFF() && !CHECK_STATU_R_OFF(statu) && !CHECK_STATU_L_OFF(statu))
            {
                return CHECK_STATU_F_OFF(statu);
            }
            return true;
        }

        public static bool CHECK_STATU_AVL_OFF(int statu)
        {
            if (!CHECK_STATU_N_OFF() && !CHECK_STATU_R_OFF(statu) && !CHECK_STATU_L_OFF(statu))
            {
                return CHECK_STATU_F_OFF(statu);
            }
            return true;
        }

        public static bool CHECK_STATU_AVF_OFF(int statu)
        {
            if (!CHECK_STATU_N_OFF() && !CHECK_STATU_R_OFF(statu) && !CHECK_STATU_L_OFF(statu))
            {
                return CHECK_STATU_F_OFF(statu);
            }
            return true;
        }

        /// <summary>
        /// A set 0x04 bit means off at once; otherwise the result is C_OFF. So statu 0x08 with
        /// NLeadStatus false returns false here while C2 reports off. C2 through C5r follow this
        /// pattern with their own masks.
        /// </summary>
        public static bool CHECK_STATU_C1_OFF(int statu)
        {
            if ((0x04 & statu) == 0)
            {
                return CHECK_STATU_C_OFF(statu);
            }
            return true;
        }

        public static bool CHECK_STATU_C2_OFF(int statu)
        {
            if ((0x08 & statu) == 0)
            {
                return CHECK_STATU_C_OFF(statu);
            }
            return true;
        }

        public static bool CHECK_STATU_C3_OFF(int statu)
        {
            if ((0x10 & statu) == 0)
            {
                return CHECK_STATU_C_OFF(statu);
            }
            return true;
        }

        public static bool CHECK_STATU_C4_OFF(int statu)
        {
            if ((0x20 & statu) == 0)
            {
                return CHECK_STATU_C_OFF(statu);
            }
            return true;
        }

        public static bool CHECK_STATU_C5_OFF(int statu)
        {
            if ((0x40 & statu) == 0)
            {
                return CHECK_STATU_C_OFF(statu);
            }
            return true;
        }

        public static bool CHECK_STATU_C6_OFF(int statu)
        {
            if ((0x80 & statu) == 0)
            {
                return CHECK_STATU_C_OFF(statu);
            }
            return true;
        }

        public static bool CHECK_STATU_C7_OFF(int statu)
        {
            if ((0x100 & statu) == 0)
            {
                return CHECK_STATU_C_OFF(statu);
            }
            return true;
        }

        public static bool CHECK_STATU_C8_OFF(int statu)
        {
            if ((0x200 & statu) == 0)
            {
                return CHECK_STATU_C_OFF(statu);
            }
            return true;
        }



        public static bool CHECK_STATU_C9_OFF(int statu)
        {
            if ((0x400 & statu) == 0)
            {
                return CHECK_STATU_C_OFF(statu);
            }
            return true;
        }

        public static bool CHECK_STATU_C3r_OFF(int statu)
        {
            if ((0x800 & statu) == 0)
            {
                return CHECK_STATU_C_OFF(statu);
            }
            return true;
        }

        /// <summary>
        /// Its mask 0x1000 is the same one the int overload of CHECK_STATU_N_OFF tests, and C5r's
        /// 0x2000 is the R mask, so setting 0x2000 makes C5r and every R-dependent check report
        /// off.
        /// </summary>
        public static bool CHECK_STATU_C4r_OFF(int statu)
        {
            if ((0x1000 & statu) == 0)
            {
                return CHECK_STATU_C_OFF(statu);
            }
            return true;
        }

        public static bool CHECK_STATU_C5r_OFF(int statu)
        {
            if ((0x2000 & statu) == 0)
            {
                return CHECK_STATU_C_OFF(statu);
            }
            return true;
        }

        /// <summary>
        /// 起搏状态
        /// </summary>
        public static bool CHECK_STATU_PACE(int statu)
        {
            // Tests bit 0x40000 alone and does not depend on NLeadStatus or any off bit.
            return (0x40000 & statu) != 0;
        }
        /// <summary>
        /// OFF N导联状态
        /// </summary>
        public static bool NLeadStatus = false;
        #endregion
    }
}
