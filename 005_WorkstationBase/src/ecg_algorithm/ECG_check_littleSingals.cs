/*
 * Watches incoming ECG frames for small signals and raises the low-pass filter level when the
 * native LOWSIGNALFILTER monitor reports it. CheckLittleSingals walks each frame and reads a
 * lead-off flag for each lead from the frame's status word, using the decoder that matches the
 * device type. It passes each lead sample to the native per-lead monitor, then queries the
 * monitor's overall status. The chosen low-pass level is kept in a static field, so the
 * preprocessing filter is reconfigured only when that level changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

using Fennemex.Common;

namespace Workstation.Base.ecg_algorithm
{
    public class ECG_check_littleSingals
    {
        /// <summary>
        /// Low-pass level last pushed to the preprocessor, shared by every call in the process; -1
        /// means nothing has been applied yet, so the first frame processed always configures the
        /// filter.
        /// </summary>
        private static int g_last_filter_lpass = -1;
        #region DLLIMPORT

        [DllImport("lib\\unmanaged\\LOWSIGNALFILTER.dll", EntryPoint = "adjust_measurement_monitor_init", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern void Init(int fs,int real_lead_num);

        [DllImport("lib\\unmanaged\\LOWSIGNALFILTER.dll", EntryPoint = "set_adjust_measurement_pp_thre", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern int SetPPthreshold(ushort pp_value);

        [DllImport("lib\\unmanaged\\LOWSIGNALFILTER.dll", EntryPoint = "set_adjust_measurement_duration_thre", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern int SetDurationThreshold(ushort time_ms);

        /// <summary>
        /// Feeds one sample of one lead (0 to 7) to the native monitor, with 1 or 0 marking whether
        /// that lead is off in the same frame.
        /// </summary>
        [DllImport("lib\\unmanaged\\LOWSIGNALFILTER.dll", EntryPoint = "adjust_measurement_monitor_single_lead", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern void MeasureLeadData(int in_val,byte lead_num, int is_current_leadoff);

        /// <summary>
        /// Queried once per frame after all eight leads are fed; a return of 1 is taken as the
        /// request to switch the low-pass level to 20.
        /// </summary>
        [DllImport("lib\\unmanaged\\LOWSIGNALFILTER.dll", EntryPoint = "adjust_measurement_monitor_total_lead", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern int AdjustmentCheckStatus();
        #endregion

        /// <summary>
        /// Expects each frame to hold the status word at index 0 followed by eight lead samples at
        /// indices 1 to 8. Does nothing unless both EcgFrequency and EcgEMG are zero.
        /// </summary>
        public static void CheckLittleSingals(EcgSettings settings, List<int[]> framesData, EcgDeviceType deviceType) 
        {
            if (settings.EcgFrequency == 0 && settings.EcgEMG == 0)
            {
                for (int i = 0; i < framesData.Count; i++)
                {
                    // Each frame starts at the configured level, which is 0 inside this branch, so
                    // a frame whose status is not 1 brings the filter back to 0 even after an
                    // earlier frame raised it to 20.
                    int filter_lpass = settings.EcgEMG;
                    int rawDataStatu = framesData[i][0];

                    // j is both the lead index handed to the native monitor and the offset into
                    // the frame, where the sample for lead j sits at index j + 1.
                    for (byte j = 0; j <= 7; j++)
                    {
                        int isCurLeadOff = 0;

                        switch (j)
                        {
                            case 0:
                                // iMAC frames use the ECG status-bit decoder; every other device
                                // type uses the ECG_bluetooth one.
                                isCurLeadOff = (deviceType == EcgDeviceType.Device_iMAC ? ECG.CHECK_STATU_I_OFF(rawDataStatu) : ECG_bluetooth.CHECK_STATU_I_OFF(rawDataStatu)) ? 1 : 0; break;
                            case 1:
                                isCurLeadOff = (deviceType == EcgDeviceType.Device_iMAC ? ECG.CHECK_STATU_II_OFF(rawDataStatu) : ECG_bluetooth.CHECK_STATU_II_OFF(rawDataStatu)) ? 1 : 0; break;
                            case 2:
                                isCurLeadOff = (deviceType == EcgDeviceType.Device_iMAC ? ECG.CHECK_STATU_C1_OFF(rawDataStatu) : ECG_bluetooth.CHECK_STATU_C1_OFF(rawDataStatu)) ? 1 : 0; break;
                            case 3:
                                isCurLeadOff = (deviceType == EcgDeviceType.Device_iMAC ? ECG.CHECK_STATU_C2_OFF(rawDataStatu) : ECG_bluetooth.CHECK_STATU_C2_OFF(rawDataStatu)) ? 1 : 0; break;
                            case 4:
                                isCurLeadOff = (deviceType == EcgDeviceType.Device_iMAC ? ECG.CHECK_STATU_C3_OFF(rawDataStatu) : ECG_bluetooth.CHECK_STATU_C3_OFF(rawDataStatu)) ? 1 : 0; break;
                            case 5:
                                isCurLeadOff = (deviceType == EcgDeviceType.Device_iMAC ? ECG.CHECK_STATU_C4_OFF(rawDataStatu) : ECG_bluetooth.CHECK_STATU_C4_OFF(rawDataStatu)) ? 1 : 0; break;
                            case 6:
                                isCurLeadOff = (deviceType == EcgDeviceType.Device_iMAC ? ECG.CHECK_STATU_C5_OFF(rawDataStatu) : ECG_bluetooth.CHECK_STATU_C5_OFF(rawDataStatu)) ? 1 : 0; break;
                            case 7:
                                isCurLeadOff = (deviceType == EcgDeviceType.Device_iMAC ? ECG.CHECK_STATU_C6_OFF(rawDataStatu) : ECG_bluetooth.CHECK_STATU_C6_OFF(rawDataStatu)) ? 1 : 0; break;
                        }

                        MeasureLeadData(framesData[i][j + 1], j, isCurLeadOff);
                    }

                    if (1 == AdjustmentCheckStatus())
                    {
                        filter_lpass = 20;
                    }

                    //设置心电数据滤波等级
                    if (g_last_filter_lpass == -1 || g_last_filter_lpass != filter_lpass)
                    {
                        // Reapplies the baseline-drift and frequency settings together with the
                        // new level, then reads the active settings back for the console log.
                        ECG_preprocess.ecgPreprocessSetFilter(CommonFuns.ConvertParaValue(settings.EcgBaselineDrift),
                                                              CommonFuns.ConvertParaValue(settings.EcgFrequency),
                                                              CommonFuns.ConvertParaValue(filter_lpass));
                        StringBuilder builder_baselinedrift = new StringBuilder(64);
                        StringBuilder builder_notchfilter = new StringBuilder(64);
                        StringBuilder builder_lpass = new StringBuilder(64);
                        ECG_preprocess.getCurFilterSetting(builder_baselinedrift, builder_notchfilter, builder_lpass);
                        Console.WriteLine(@"当前心电数据滤波等级：baselinedrift【" + builder_baselinedrift.ToString() + @"】 notch_filter【" + builder_notchfilter.ToString() + @"】 lpass【" + builder_lpass.ToString());
                        // Stored only after reconfiguring, so levels of 0, 20, 20, 0 over four
                        // frames reconfigure the filter on the first, second and fourth frames.
                        g_last_filter_lpass = filter_lpass;
                    }
                }
            }
        }
    }
}
