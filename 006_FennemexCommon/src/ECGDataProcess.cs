/*
 * Finds R peaks in one lead of ECG samples and, for the beat at the second peak, the sample
 * indices where P, QRS and T begin and end. get_r_wave_position feeds each sample through Auto_3,
 * Deri_vative and Mov_Win_Int, whose buffers are fields kept from call to call, then thresholds
 * that envelope and moves each hit onto a raw maximum. getPointsPosition then calls the rest in a
 * fixed order: qrs_xt sets the QRS type flags read by get_medq_begin and get_meds_end, p_av_xt
 * sets the P flags read by get_medp_begin and get_medp_end, and t_av_xt sets the T flags read by
 * get_medt_begin and get_medt_end.
 */
using System;
using System.Collections.Generic;

namespace Fennemex.Common
{
    public class ECGDataProcess
    {
        #region 成员变量

        //定义变量

        float[] Auto_3_x = new float[33];
        /// <summary>
        /// Auto_3_x above holds the last 33 inputs of Auto_3 and Auto_3_y its last three unscaled
        /// outputs; index 0 is the newest in both.
        /// </summary>
        float[] Auto_3_y = new float[3];
        /// <summary>
        /// Four previous inputs to Deri_vative, oldest at index 0 and newest at index 3.
        /// </summary>
        float[] Deri_vativeX_derv = new float[4];
        /// <summary>
        /// Ring buffer of the last 32 squared derivatives that Mov_Win_Int averages.
        /// </summary>
        float[] Mov_Win_x = new float[32];
        /// <summary>
        /// Four previous integer inputs to Deri_med_vative, in the same order as Deri_vativeX_derv;
        /// qrs_xt fills it.
        /// </summary>
        int[] x_derv = new int[4];

        /// <summary>
        /// Slot last written in Mov_Win_x; Mov_Win_Int advances it before writing, so the first
        /// write lands in slot 1.
        /// </summary>
        int Mov_Win_ptr = 0;//初始化
        /// <summary>
        /// Running total of all 32 slots of Mov_Win_x, kept up to date by subtracting the evicted
        /// slot and adding the new value instead of summing the buffer each time.
        /// </summary>
        float Mov_Win_sum = 0;



        /// <summary>
        /// These flags and positions are fields. getPointsPosition clears them at its start, and the
        /// other methods only ever set them to 1, so the later checks read what earlier steps of
        /// the same pass left.
        /// </summary>
        int qR, Rs, QS, Qr, rS, RsR, qrs_begin, p_va_z, p_va_f, p_va_zf, t_va_z, t_va_f, t_va_zf;

        #endregion

        #region public Function

        /// <summary>
        /// Returns the gaps between successive R peaks, the heart rate as 60000 divided by their
        /// mean, and that mean. Peaks at 100, 900 and 1700 give gaps 800 and 800, a mean of 800 and
        /// a rate of 75.
        /// </summary>
        public Tuple<List<int>, int, int> get_r_r_pos_array(int[] oneLeadData)
        {
            // If fewer than two R peaks are found, this is null and an empty result is returned.
            int[] r_pos_array = get_r_wave_position(oneLeadData, oneLeadData.Length);
            if (r_pos_array == null)
            {
                return new Tuple<List<int>, int, int>(new List<int>(), 0, 0);
            }

            List<int> rr_time_array = new List<int>();
            int temp = 0;
            // qq is the number of gaps, one fewer than the peaks; get_r_wave_position returns at
            // least two peaks or null, so qq is never 0 here.
            int qq = r_pos_array.Length - 1;
            for (int i = 0; i < r_pos_array.Length - 1; i++)
            {
                int rr_time = r_pos_array[i + 1] - r_pos_array[i];
                rr_time_array.Add(rr_time);
                temp = temp + rr_time;
            }
            // temp / qq is an integer division, so a total of 1601 over 2 gaps gives 800, not
            // 800.5; Convert.ToInt32 receives the already truncated int.
            int rr_average_time = Convert.ToInt32(temp / qq);
            int heart_rate = Convert.ToInt32(60000 / rr_average_time);
            return new Tuple<List<int>, int, int>(rr_time_array, heart_rate, rr_average_time);
        }


        /// <summary>
        /// 获得R波位置
        /// </summary>
        /// <param name="ecg_data"></param>
        /// <param name="data_len"></param>
        public int[] get_r_wave_position(int[] ecg_data, int data_len)
        {
            // Returns null for empty input; otherwise the result is null or holds at least two R
            // positions, as the check at the end enforces.
            if (data_len > 0)
            { }
            else
            {
                return null;
            }
            // Receives the filtered envelope; Mov_Win_Int caps each value at 32400.
            int[] temp_data = new int[data_len];//取模值

            float result = 0, deri_data = 0;

            int i;
            // Each sample passes through a smoother (Auto_3), a derivative (Deri_vative), squaring
            // and a 32-sample mean (Mov_Win_Int). The filters keep state from earlier samples and
            // from earlier calls, so the first values of a call also depend on the data of the
            // previous call.
            for (i = 0; i < data_len; i++)
            {
                result = Auto_3(ecg_data[i]);
                deri_data = Deri_vative(result);
                temp_data[i] = Mov_Win_Int(deri_data * deri_data);//Mov_Win_Int 返回值: [0~32400]
            }//对数据进行预处理

            int seg_value = 0;
            int[] seg_max = new int[6];
            int seg_count = 0;
            int seg_pos = 0;
            // Six windows of 1500 samples give one peak each: window i spans i*1500+20 to
            // (i+1)*1500, so window 0 is 20..1500 and window 5 is 7520..9000. GetMax_2 returns 0
            // for a window that ends at or past data_len, so for a shorter recording temp_data[0]
            // is tested in its place. Only window peaks of at least 10 are kept, so seg_count is 0
            // to 6.
            for (i = 0; i < 6; i++)
            {
                seg_pos = GetMax_2(temp_data, (int)(i * 1.5 * 1000d + 20d), (int)((i + 1) * 1.5 * 1000d), data_len);
                if (temp_data[seg_pos] > 0)
                {
                    seg_value = temp_data[seg_pos];
                    if (seg_value >= 10)
                    {
                        seg_max[seg_count++] = seg_value;
                    }
                }
            }

            int max_value = 0, min_value = 0;
            // With seg_count 0 the range 0..-1 is rejected, GetMax_2 returns 0 and max_value
            // becomes seg_max[0], which is 0; the check below then returns null. min_value ends as
            // the smallest kept window peak.
            max_value = seg_max[GetMax_2(seg_max, 0, seg_count - 1, seg_count)];
            min_value = max_value;
            for (i = 0; i < seg_count; i++)
            {
                if (seg_max[i] < min_value)
                {
                    min_value = seg_max[i];
                }
            }

            float thred = 0;
            if (max_value < 9)
            {
                return null;
            }
            // The threshold depends on how even the window peaks are. Four or fewer: 60% of the
            // highest. Otherwise, if window 0 or 1 lies a quarter or more below the highest, 60%
            // of the lowest; max 1000 with seg_max[0] 700 gives 300 >= 250 and picks this case.
            // Otherwise 50% of the highest.
            if (seg_count <= 4)
            {
                thred = max_value * 0.6f;
            }
            else if (max_value - seg_max[0] >= max_value / 4 || max_value - seg_max[1] >= max_value / 4)
            {
                thred = min_value * 0.6f;
            }
            else
            {
                thred = max_value * 0.5f;
            }

            int[] max_value_pos = new int[data_len / 2];
            int temp_s = 0;
            // Every index from 30 on whose envelope exceeds the threshold is recorded in ascending
            // order; the next loop collapses runs of them.
            for (i = 30; i < data_len; i++)
            {
                if (temp_data[i] > thred)
                {
                    max_value_pos[temp_s] = i;
                    temp_s = temp_s + 1;
                }
            }

            int peak_count = 0;
            int[] peak_pos = new int[data_len / 2];
            float min_interval = 150f;
            // Keeps the first index of each run: a candidate starts a new peak only if it lies
            // more than 150 samples after the previous candidate, not after the previous kept
            // peak. Candidates 400..430 and 1200..1240 give peaks 400 and 1200.
            for (i = 0; i < temp_s; i++)
            {
                if (i == 0)
                {
                    peak_pos[peak_count++] = max_value_pos[i];
                }
                else if (max_value_pos[i] - max_value_pos[i - 1] > min_interval)
                {
                    peak_pos[peak_count++] = max_value_pos[i];
                }
            }

            int[] r_pos_array = new int[peak_count];
            int left_len = 50, right_len = 50;
            int r_count = 0, left_max = 0, right_max = 0, min_pos = 0;
            // Each envelope peak is moved onto the raw signal: the lowest raw sample within 50
            // either side (only the left side near the end of the data), then the highest raw
            // sample between the window's left edge and that low and between the low and the right
            // edge. GetMin_2 returns the window start when every sample there is above 0.
            for (i = 0; i < peak_count; i++)
            {
                // Only the first peak can sit at index 150 or below, since every later one lies
                // more than 150 past a candidate at 30 or more; then left_max and right_max are
                // still 0 and neither branch below adds a position.
                if (peak_pos[i] > min_interval)
                {
                    if (peak_pos[i] + right_len < data_len)
                    {
                        min_pos = GetMin_2(ecg_data, peak_pos[i] - left_len, peak_pos[i] + right_len, data_len);
                    }
                    else
                    {
                        min_pos = GetMin_2(ecg_data, peak_pos[i] - left_len, peak_pos[i], data_len);
                    }
                    left_max = GetMax_2(ecg_data, peak_pos[i] - left_len, min_pos, data_len);
                    right_max = GetMax_2(ecg_data, min_pos, peak_pos[i] + right_len, data_len);
                }
                // The higher of the two maxima is taken and ties go to right_max; index 0,
                // GetMax_2's reject value, is never stored.
                if (ecg_data[left_max] > ecg_data[right_max])
                {
                    if (left_max != 0)
                    {
                        // The R peak must stand higher than the sample 30 later. Otherwise the
                        // other side's maximum is taken. When index + 30 lies past the data, in
                        // this check and the one below, the maximum is kept as it is.
                        if (left_max + 30 >= data_len || ecg_data[left_max] > ecg_data[left_max + 30])
                        {
                            r_pos_array[r_count++] = left_max;
                        }
                        else
                        {
                            r_pos_array[r_count++] = right_max;
                        }
                    }
                }
                else if (right_max != 0)
                {
                    if (right_max + 30 >= data_len || ecg_data[right_max] > ecg_data[right_max + 30])
                    {
                        r_pos_array[r_count++] = right_max;
                    }
                    else
                    {
                        r_pos_array[r_count++] = left_max;
                    }
                }
            }

            // get_r_r_pos_array and get_one_cardiac test for this null; Array.Resize drops the
            // unused slots.
            if (r_count < 2)
            {
                return null;
            }

            Array.Resize(ref r_pos_array, r_count);
            return r_pos_array;
        }

        /// <summary>
        /// 获取平均时间
        /// </summary>
        /// <param name="r_pos_array"></param>
        /// <returns></returns>
        public int get_rr_average(int[] r_pos_array)
        {
            // An empty array gives -1. Otherwise the result is the truncated mean gap between
            // neighbouring positions: 100, 900 and 1750 give gaps 800 and 850 and 1650 / 2 = 825.
            if (r_pos_array.Length == 0)
            {
                return -1;
            }
            int array_len = r_pos_array.Length - 1;
            int[] rr_array = new int[array_len];
            int temp = 0;
            for (int i = 0; i < array_len; i++)
            {
                rr_array[i] = r_pos_array[i + 1] - r_pos_array[i];
                temp += rr_array[i];
            }
            return temp / array_len;
        }

           



        /// <summary>
        /// 获取一个心拍
        /// </summary>
        /// <param name="oneLeadData">单个导联数据</param>
        /// <param name="peakIndex">波峰位置</param>
        /// <returns></returns>
        public int[] get_one_cardiac(int[] oneLeadData, int peakIndex)
        {
            // Detects the R peaks again, which advances the filter state once more, and returns
            // {start, end} for the beat at peakIndex: 40% of the mean RR before the peak and 60%
            // after. An R peak at 1000 with mean RR 800 gives {680, 1480}. peakIndex must be below
            // the number of peaks found.
            int[] r_pos_array = get_r_wave_position(oneLeadData, oneLeadData.Length);
            if (r_pos_array == null)
            {
                return null;
            }
            if (r_pos_array.Length == 0)
            {
                return null;
            }
            int rr_time = get_rr_average(r_pos_array);
            int start = r_pos_array[peakIndex] - (int)(rr_time * 0.4);
            int end = r_pos_array[peakIndex] + (int)(rr_time * 0.6);

            return new int[] { start, end };
        }


        /// <summary>
        /// qrs_xt算法判断心电拍qrs波形类型
        /// </summary>
        /// <param name="sysdata">信号幅度数据值</param>
        /// <param name="data_len">心电数据长度</param>
        /// <returns>qrs波形类型</returns>
        public int qrs_xt(int[] sysdata, int data_len)
        {
            int i, j, k, p1, p2, min_para, max_para, qrs_type, count, deri;
            double d1;
            int[] d_square;
            int begin, base_line, left_count, right_count, found, search_begin;
            bool flat;

            p1 = 0;
            p2 = 0;
            min_para = 0;
            max_para = 0;
            deri = 0;
            qrs_type = 0;
            d1 = 0;
            count = 0;
            d_square = new int[2000];
            begin = 0;
            base_line = 0;
            left_count = 0;
            right_count = 0;
            found = 0;
            search_begin = 0;

            // Squared derivative of at most the first 2000 samples, the length of d_square.
            // Deri_med_vative keeps its history across calls, so the first values depend on the
            // last samples of the previous qrs_xt call.
            for (i = 0; i < data_len; i++)
            {
                if (i >= 2000)
                {
                    break;
                }
                deri = Deri_med_vative(sysdata[i], 0);
                d_square[i] = deri * deri;
            }

            // The QRS search starts at 20% of the data length. The index GetMax_2 returns is
            // compared with 2000 before d_square is read with it, because GetMax_2 skips indices
            // past the array and then returns its start index, which can be 2000 or more.
            begin = (int)(data_len * 0.2);
            if (GetMax_2(d_square, begin, data_len - 50, 10000) < 2000)
            {
                d1 = d_square[GetMax_2(d_square, begin, data_len - 50, 10000)] * 0.6;
                // Counts samples above 60% of the peak, not necessarily adjacent ones, and at the
                // third sets qrs_begin to i - 3: hits at 500, 501 and 502 give 499. With no third
                // hit qrs_begin keeps its value, 0 after getPointsPosition's reset.
                for (i = begin; i < data_len; i++)
                {
                    if (i < d_square.Length)
                    {
                        if (d_square[i] > d1)
                        {
                            count++;
                        }
                        if (count >= 3)
                        {
                            qrs_begin = i - count;
                            break;
                        }
                    }
                }
            }

            // Walks back from qrs_begin to the first k where d_square is at most 1 over all 12
            // samples k-11..k, a flat stretch, and takes sysdata[k] as baseline. k > 10 keeps k -
            // 11 at 0 or more.
            for (k = qrs_begin; k > 10; k--)
            {
                flat = true;
                for (j = 0; j <= 11; j++)
                {
                    if (d_square[k - j] > 1)
                    {
                        flat = false;
                        break;
                    }
                }
                if (flat)
                {
                    base_line = sysdata[k];
                    found++;
                    search_begin = k;
                    break;
                }
            }

            // No flat stretch found: the baseline is the mean of samples 5 to 9, and the search
            // starts 50 before qrs_begin but not before begin.
            if (found == 0)
            {
                base_line = (sysdata[5] + sysdata[6] + sysdata[7] + sysdata[8] + sysdata[9]) / 5;
                if (qrs_begin - 50 >= begin)
                {
                    search_begin = qrs_begin - 50;
                }
                else
                {
                    search_begin = begin;
                }
            }

            // min_para and max_para are the raw low and high within search_begin..qrs_begin+80.
            // Low before high: p1 is the peak before the low, p2 the high, and left_count counts
            // the samples among the 20 before p1 that are below it. Low after high: p1 is the
            // high, p2 the peak after the low, and right_count counts the samples among the 20
            // from p2 on that are below it. Equal indices, such as 0 from a rejected range, leave
            // p1 and p2 at 0.
            min_para = GetMin_2(sysdata, search_begin, qrs_begin + 80, 10000);
            max_para = GetMax_2(sysdata, search_begin, qrs_begin + 80, 10000);
            if (min_para < max_para)
            {
                p1 = GetMax_2(sysdata, search_begin, min_para, 10000);
                p2 = max_para;
                for (k = p1 - 20; k < p1; k++)
                {
                    if (k < 0)
                    {
                        break;
                    }
                    if (sysdata[k] < sysdata[p1])
                    {
                        left_count++;
                    }
                }
            }
            if (min_para > max_para)
            {
                p2 = GetMax_2(sysdata, min_para, qrs_begin + 80, 10000);
                p1 = max_para;
                for (k = p2; k < p2 + 20 && k < data_len; k++)
                {
                    if (sysdata[k] < sysdata[p2])
                    {
                        right_count++;
                    }
                }
            }

            // Two peaks each at least 30 above baseline and 30 to 100 samples apart mark RsR when
            // right_count reaches 15, or when left_count reaches 15 and p1 stands 20 above the
            // sample 20 before it and p2 20 above the sample 20 after it. For p1 400 and p2 460
            // the gap of 60 qualifies.
            if (sysdata[p1] - base_line >= 30 && sysdata[p2] - base_line >= 30)
            {
                if (p1 >= 20 && p2 - p1 >= 30 && p2 - p1 <= 100)
                {
                    if (right_count >= 15 || (left_count >= 15 && sysdata[p1] - sysdata[p1 - 20] >= 20 && sysdata[p2] - sysdata[p2 + 20] >= 20))
                    {
                        RsR = 1;
                    }
                }
            }
            else
            {
                // Otherwise the sign of max + min - 2*baseline, height above baseline minus depth
                // below it, picks the case: baseline 0, max 100 and min -150 give -50, so a high
                // before the low is rS and a high after the low is Qr; a sum of 0 or more gives Rs
                // or qR. One call can set several flags.
                if (max_para == p1 && sysdata[p1] - base_line >= 30)
                {
                    if (sysdata[max_para] + sysdata[min_para] - 2 * base_line < 0)
                    {
                        rS = 1;
                    }
                    else
                    {
                        Rs = 1;
                    }
                }
                if (max_para == p2 && sysdata[p2] - base_line >= 30)
                {
                    if (sysdata[max_para] + sysdata[min_para] - 2 * base_line < 0)
                    {
                        Qr = 1;
                    }
                    else
                    {
                        qR = 1;
                    }
                }
                // QS needs p1 under 50 and p2 under 30 above baseline and the low more than 60
                // below it.
                if (sysdata[p1] - base_line < 50 && sysdata[p2] - base_line < 30 && base_line - sysdata[min_para] > 60)
                {
                    QS = 1;
                }
            }

            // With no flag set, rS is the default.
            if (RsR == 0 && Rs == 0 && rS == 0 && qR == 0 && Qr == 0 && QS == 0)
            {
                rS = 1;
            }

            // Later checks overwrite qrs_type, so when several flags are set the last wins: QS 106
            // over Qr 105, qR 104, rS 103, Rs 102 and RsR 101.
            if (RsR == 1)
            {
                qrs_type = 101;
            }
            if (Rs == 1)
            {
                qrs_type = 102;
            }
            if (rS == 1)
            {
                qrs_type = 103;
            }
            if (qR == 1)
            {
                qrs_type = 104;
            }
            if (Qr == 1)
            {
                qrs_type = 105;
            }
            if (QS == 1)
            {
                qrs_type = 106;
            }
            return qrs_type;
        }

        /// <summary>
        /// 获取qrs开始位顺序点（一阶导数绝对值二阶导数绝对值均不大于2）
        /// </summary>
        /// <param name="r_position">R波位置</param>
        /// <param name="heart_rate">心率</param>
        /// <param name="sysdata">数组</param>
        /// <param name="isSize">最大检索范围</param>
        /// <returns></returns>
        public int get_medq_begin(int r_position, int heart_rate, int[] sysdata, int isSize)
        {
            // The backward search is limited to 9000 / heart_rate samples before R, 120 at a rate
            // of 75. A rate of 0 leaves rr_time at 0, so begin equals r_position.
            double rr_time = 0;
            int q_begin = 0, q_left = 0, q_right = 0, begin = 0, para = 0, i;

            if (heart_rate != 0)
            {
                rr_time = 9000d / heart_rate;
            }
            if (r_position >= rr_time)
            {
                begin = r_position - (int)rr_time;
            }
            // para, the mean of samples 5 to 9, is the baseline for the tests below; each backward
            // loop stops at the first i where two successive differences are at most 2 and its own
            // level test holds.
            para = (sysdata[5] + sysdata[6] + sysdata[7] + sysdata[8] + sysdata[9]) / 5;

            // RsR: q_right is the lowest point before R and q_left the lowest point before
            // q_right. The start is the first flat point behind q_left at least 60 from its level,
            // and no more than 100 samples before R.
            if (RsR == 1)
            {
                q_right = GetMin_2(sysdata, begin, r_position, 10000);
                q_left = GetMin_2(sysdata, begin, q_right, 10000);
                if (q_left >= 2)
                {
                    for (i = q_left; i > begin; i--)
                    {
                        if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 2 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 2 && Math.Abs(sysdata[q_left] - sysdata[i]) >= 60)
                        {
                            q_begin = i;
                            break;
                        }
                    }
                }
                if (r_position - q_begin >= 100)
                {
                    q_begin = r_position - 100;
                }
            }

            // Rs or qR: after a dip at least 60 below baseline, search back from the dip,
            // otherwise from R, for a flat point within 20 of baseline; the start lies at most 60
            // before R.
            if (Rs == 1 || qR == 1)
            {
                q_right = GetMin_2(sysdata, begin, r_position, 10000);
                if (para - sysdata[q_right] >= 60 && q_right >= 2)
                {
                    for (i = q_right; i > begin; i--)
                    {
                        if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 2 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 2 && Math.Abs(sysdata[i] - para) <= 20)
                        {
                            q_begin = i;
                            break;
                        }
                    }
                }
                else if (r_position >= 2)
                {
                    for (i = r_position; i > begin; i--)
                    {
                        if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 2 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 2 && Math.Abs(sysdata[i] - para) <= 20)
                        {
                            q_begin = i;
                            break;
                        }
                    }
                }
                if (r_position - q_begin >= 60)
                {
                    q_begin = r_position - 60;
                }
            }

            // rS: the first flat point behind R that differs from R by 50 or more, at most 30
            // before R.
            if (rS == 1 && r_position >= 2)
            {
                for (i = r_position; i > begin; i--)
                {
                    if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 2 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 2 && Math.Abs(sysdata[r_position] - sysdata[i]) >= 50)
                    {
                        q_begin = i;
                        break;
                    }
                }
                if (r_position - q_begin >= 30)
                {
                    q_begin = r_position - 30;
                }
            }

            // Qr or QS: q_right is the lowest point up to 50 after R. If the low before it is
            // under baseline, the start is the first flat point behind q_right at least 100 from
            // its level; otherwise the first sample behind q_right back at baseline or above. The
            // start lies at most 80 before R. The branches run in turn, so with several flags a
            // later one can replace an earlier q_begin.
            if (Qr == 1 || QS == 1)
            {
                q_right = GetMin_2(sysdata, begin, r_position + 50, 10000);
                q_left = GetMin_2(sysdata, begin, q_right, 10000);
                if (sysdata[q_left] < para)
                {
                    if (q_right >= 2)
                    {
                        for (i = q_right; i > begin; i--)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 2 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 2 && Math.Abs(sysdata[i] - sysdata[q_right]) >= 100)
                            {
                                q_begin = i;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    for (i = q_right; i > begin; i--)
                    {
                        if (sysdata[i] >= para)
                        {
                            q_begin = i;
                            break;
                        }
                    }
                }
                if (r_position - q_begin >= 80)
                {
                    q_begin = r_position - 80;
                }
            }

            // No start found: 1800 / heart_rate before R, 24 samples at a rate of 75. A rate of 0
            // makes that limit infinite, so q_begin stays 0.
            if (r_position >= 1800d / heart_rate && q_begin == 0)
            {
                q_begin = (int)(r_position - 1800d / heart_rate);
            }

            return q_begin;
        }

        /// <summary>
        /// 获取p波中心位置
        /// </summary>
        /// <param name="sysdata"></param>
        /// <param name="med_qbegin"></param>
        /// <returns></returns>
        public int get_medp_position(int[] sysdata, int med_qbegin)
        {
            // Looks for the P wave 150 to 30 samples before the QRS start and returns 0 when that
            // window ends at or before index 0.
            int p_position = 0, p_left, p_right, max_p = 0, min_p = 0, pl, pr, temp1 = 0, temp2 = 0;

            p_left = med_qbegin - 150;
            p_right = med_qbegin - 30;
            if (p_right <= 0)
            {
                return 0;
            }
            min_p = GetMin_2(sysdata, p_left, p_right, 10000);
            max_p = GetMax_2(sysdata, p_left, p_right, 10000);
            // The reference level is the lower of two five-sample means, samples 5 to 9 and the
            // five from 9 to 5 before med_qbegin; with med_qbegin under 9, temp2 stays 0 and wins
            // whenever temp1 is positive.
            temp1 = (sysdata[5] + sysdata[6] + sysdata[7] + sysdata[8] + sysdata[9]) / 5;
            if (med_qbegin >= 9)
            {
                temp2 = (sysdata[med_qbegin - 5] + sysdata[med_qbegin - 6] + sysdata[med_qbegin - 7] + sysdata[med_qbegin - 8] + sysdata[med_qbegin - 9]) / 5;
            }
            if (temp2 < temp1)
            {
                temp1 = temp2;
            }
            // Picks whichever extreme lies further from that level: level 10, max 40 and min -5
            // give pl 30 and pr 15, so the max is the P position. If the min wins but is index 0,
            // GetMin_2's reject value, the max is used instead.
            pl = sysdata[max_p] - temp1;
            pr = temp1 - sysdata[min_p];
            if (pl < pr)
            {
                p_position = min_p;
            }
            else
            {
                p_position = max_p;
            }
            if (p_position == 0)
            {
                p_position = max_p;
            }
            return p_position;
        }
        /// <summary>
        /// 提取一个心电拍p波段
        /// </summary>
        /// <param name="sysdata"></param>
        /// <param name="p_pos"></param>
        public void p_av_xt(int[] sysdata, int p_pos)
        {
            int temp, min_p, max_p, k, m;

            // Classifies the P wave within 40 samples either side: upright when it is above
            // baseline and nothing there dips 20 below, inverted when it is below and nothing
            // rises 20 above, and biphasic (p_va_zf) when the other direction does reach 20 and
            // the P itself lies 20 or more from baseline. Positions under 40 set no flag, so
            // get_medp_begin and get_medp_end fall back to fixed offsets.
            if (p_pos < 40)
            {
                return;
            }
            k = p_pos - 40;
            m = p_pos + 40;
            temp = (sysdata[5] + sysdata[6] + sysdata[7] + sysdata[8] + sysdata[9]) / 5;
            if (sysdata[p_pos] > temp)
            {
                min_p = GetMin_2(sysdata, k, m, 10000);
                if (temp - sysdata[min_p] < 20)
                {
                    p_va_z = 1;
                }
                else if (sysdata[p_pos] - temp >= 20)
                {
                    p_va_zf = 1;
                }
            }
            else
            {
                max_p = GetMax_2(sysdata, k, m, 10000);
                if (sysdata[max_p] - temp < 20)
                {
                    p_va_f = 1;
                }
                else if (temp - sysdata[p_pos] >= 20)
                {
                    p_va_zf = 1;
                }
            }
        }

        /// <summary>
        /// 获取p波开始位置
        /// </summary>
        /// <param name="p_position"></param>
        /// <param name="heart_rate"></param>
        /// <param name="sysdata"></param>
        /// <param name="issize"></param>
        /// <returns></returns>
        public int get_medp_begin(int p_position, int heart_rate, int[] sysdata, int issize)
        {
            int begin = 0, para = 0, max_p = 0, min_p = 0, i;

            para = (sysdata[5] + sysdata[6] + sysdata[7] + sysdata[8] + sysdata[9]) / 5;

            // Upright P: the first point behind the P, at most 49 back, where two successive
            // differences are at most 1 and the level is within 10 of baseline. p_position >= 51
            // keeps i - 2 at 0 or more, since the lowest i is p_position - 49.
            if (p_va_z == 1 && p_position >= 51)
            {
                for (i = p_position - 1; i > p_position - 50; i--)
                {
                    if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[i] - para) <= 10)
                    {
                        begin = i;
                        break;
                    }
                }
            }
            // Inverted P applies the same test as the upright branch; only the flag differs.
            if (p_va_f == 1 && p_position >= 51)
            {
                for (i = p_position - 1; i > p_position - 50; i--)
                {
                    if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(para - sysdata[i]) <= 10)
                    {
                        begin = i;
                        break;
                    }
                }
            }
            // Biphasic P above baseline: the lowest point within 50 either side; if it lies before
            // the P, search back from it for a flat point 10 or more from its level, else search
            // back from the P for one 10 or more from the P. Below baseline mirrors this with the
            // highest point.
            if (p_va_zf == 1 && p_position >= 51)
            {
                if (sysdata[p_position] > para)
                {
                    min_p = GetMin_2(sysdata, p_position - 50, p_position + 50, 10000);
                    if (min_p < p_position && min_p >= 3)
                    {
                        for (i = min_p - 1; i > p_position - 50; i--)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[i] - sysdata[min_p]) >= 10)
                            {
                                begin = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (i = p_position - 1; i > p_position - 50; i--)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[i] - sysdata[p_position]) >= 10)
                            {
                                begin = i;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    max_p = GetMax_2(sysdata, p_position - 50, p_position + 50, 10000);
                    if (max_p < p_position && max_p >= 3)
                    {
                        for (i = max_p - 1; i > p_position - 50; i--)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[max_p] - sysdata[i]) >= 10)
                            {
                                begin = i;
                                break;
                            }
                        }
                    }
                    else if (p_position >= 3)
                    {
                        for (i = p_position - 1; i > p_position - 50; i--)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[i] - sysdata[p_position]) >= 10)
                            {
                                begin = i;
                                break;
                            }
                        }
                    }
                }
            }

            // No start found: 3600 / heart_rate before the P, 48 samples at a rate of 75.
            if (begin == 0 && p_position > 3600d / heart_rate)
            {
                begin = (int)(p_position - 3600d / heart_rate);
            }

            return begin;
        }
        /// <summary>
        /// 获取p波结束位置
        /// </summary>
        /// <param name="p_position"></param>
        /// <param name="heart_rate"></param>
        /// <param name="sysdata"></param>
        /// <param name="issize"></param>
        /// <returns></returns>
        public int get_medp_end(int p_position, int heart_rate, int[] sysdata, int issize)
        {
            int para = 0, max_p = 0, min_p = 0, i;
            int end = 0;

            para = (sysdata[5] + sysdata[6] + sysdata[7] + sysdata[8] + sysdata[9]) / 5;

            // Mirrors get_medp_begin forward: from p_position + 1 up to + 49, a point whose next
            // two differences are at most 1 and whose level is within 10 of baseline. It reads up
            // to p_position + 51, so the data must reach that far.
            if (p_va_z == 1)
            {
                for (i = p_position + 1; i < p_position + 50; i++)
                {
                    if (Math.Abs(sysdata[i + 1] - sysdata[i]) <= 1 && Math.Abs(sysdata[i + 1] - sysdata[i + 2]) <= 1 && Math.Abs(sysdata[i] - para) <= 10)
                    {
                        end = i;
                        break;
                    }
                }
            }
            if (p_va_f == 1)
            {
                for (i = p_position + 1; i < p_position + 50; i++)
                {
                    if (Math.Abs(sysdata[i] - sysdata[i + 1]) <= 1 && Math.Abs(sysdata[i + 1] - sysdata[i + 2]) <= 1 && Math.Abs(para - sysdata[i]) <= 10)
                    {
                        end = i;
                        break;
                    }
                }
            }
            // Biphasic P: when the extreme within 50 either side lies at or after the P, search on
            // from it for a flat point 10 or more from its level; otherwise search on from the P
            // for one 10 or more from the P.
            if (p_va_zf == 1 && p_position >= 50)
            {
                if (sysdata[p_position] > para)
                {
                    min_p = GetMin_2(sysdata, p_position - 50, p_position + 50, 10000);
                    if (min_p >= p_position)
                    {
                        for (i = min_p + 1; i < min_p + 50; i++)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i + 1]) <= 1 && Math.Abs(sysdata[i + 1] - sysdata[i + 2]) <= 1 && Math.Abs(sysdata[i] - sysdata[min_p]) >= 10)
                            {
                                end = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (i = p_position + 1; i < p_position + 50; i++)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i + 1]) <= 1 && Math.Abs(sysdata[i + 1] - sysdata[i + 2]) <= 1 && Math.Abs(sysdata[i] - sysdata[p_position]) >= 10)
                            {
                                end = i;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    max_p = GetMax_2(sysdata, p_position - 50, p_position + 50, 10000);
                    if (max_p >= p_position)
                    {
                        for (i = max_p + 1; i < max_p + 50; i++)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i + 1]) <= 1 && Math.Abs(sysdata[i + 1] - sysdata[i + 2]) <= 1 && Math.Abs(sysdata[max_p] - sysdata[i]) >= 10)
                            {
                                end = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (i = p_position + 1; i < p_position + 50; i++)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i + 1]) <= 1 && Math.Abs(sysdata[i + 1] - sysdata[i + 2]) <= 1 && Math.Abs(sysdata[i] - sysdata[p_position]) >= 10)
                            {
                                end = i;
                                break;
                            }
                        }
                    }
                }
            }

            // No end found: 3600 / heart_rate after the P, 48 samples at a rate of 75.
            if (end == 0)
            {
                end = (int)(p_position + 3600d / heart_rate);
            }
            return end;
        }
        /// <summary>
        /// 获取s波结束位置
        /// </summary>
        /// <param name="r_position"></param>
        /// <param name="q_begin"></param>
        /// <param name="heart_rate"></param>
        /// <param name="sysdata"></param>
        /// <returns></returns>
        public int get_meds_end(int r_position, int q_begin, int heart_rate, int[] sysdata)
        {
            int end = 0, min_s = 0, max_s = 0, t_begin = 0, para = 0, i;

            // para is the mean of the five samples ending at q_begin, or sysdata[q_begin] alone
            // when q_begin is under 4.
            if (q_begin < 4)
            {
                para = sysdata[q_begin];
            }
            else
            {
                para = (sysdata[q_begin - 4] + sysdata[q_begin - 3] + sysdata[q_begin - 2] + sysdata[q_begin - 1] + sysdata[q_begin]) / 5;
            }
            // The S end is searched from R to 9000 / heart_rate after it, 120 samples at a rate of
            // 75; min_s is the lowest point in that span. A flat point below has two backward
            // differences of at most 2.
            t_begin = (int)(r_position + 9000d / heart_rate);
            min_s = GetMin_2(sysdata, r_position, t_begin, 10000);

            // RsR: the highest point after min_s is taken as the second peak; the end is the first
            // flat point from 5 after it that is 60 or more from its level.
            if (RsR == 1)
            {
                max_s = GetMax_2(sysdata, min_s, t_begin, 10000);
                for (i = max_s + 5; i < t_begin; i++)
                {
                    if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 2 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 2 && Math.Abs(sysdata[max_s] - sysdata[i]) >= 60)
                    {
                        end = i;
                        break;
                    }
                }
            }
            // Qr: the first flat point from R + 5 that differs from R by 15 or more.
            if (Qr == 1)
            {
                for (i = r_position + 5; i < t_begin; i++)
                {
                    if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 2 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 2 && Math.Abs(sysdata[r_position] - sysdata[i]) >= 15)
                    {
                        end = i;
                        break;
                    }
                }
            }
            // QS or rS: if the signal climbs back to para after the low, the end is the first
            // sample from min_s + 1 at or above para; otherwise the first flat point from max_s +
            // 2 that is 50 or more from the low.
            if (QS == 1 || rS == 1)
            {
                max_s = GetMax_2(sysdata, min_s, t_begin, 10000);
                if (sysdata[max_s] >= para)
                {
                    for (i = min_s + 1; i < t_begin; i++)
                    {
                        if (sysdata[i] >= para)
                        {
                            end = i;
                            break;
                        }
                    }
                }
                else
                {
                    for (i = max_s + 2; i < t_begin; i++)
                    {
                        if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 2 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 2 && Math.Abs(sysdata[i] - sysdata[min_s]) >= 50)
                        {
                            end = i;
                            break;
                        }
                    }
                }
            }
            // Rs or qR: after a low 100 or more under para, the first flat point from min_s + 2
            // that is 40 or more from it; after a shallower low, simply the first flat point from
            // min_s + 2.
            if (Rs == 1 || qR == 1)
            {
                if (para - sysdata[min_s] >= 100)
                {
                    for (i = min_s + 2; i < t_begin; i++)
                    {
                        if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 2 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 2 && Math.Abs(sysdata[i] - sysdata[min_s]) >= 40)
                        {
                            end = i;
                            break;
                        }
                    }
                }
                else
                {
                    for (i = min_s + 2; i < t_begin; i++)
                    {
                        if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 2 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 2)
                        {
                            end = i;
                            break;
                        }
                    }
                }
            }

            // Nothing found: if sysdata[r_position] + sysdata[min_s] is negative, the first flat
            // point after the low, which can also leave 0; otherwise 3000 / heart_rate after R, 40
            // samples at a rate of 75.
            if (end == 0)
            {
                if (sysdata[r_position] + sysdata[min_s] < 0)
                {
                    for (i = min_s + 2; i < t_begin; i++)
                    {
                        if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 2 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 2)
                        {
                            end = i;
                            break;
                        }
                    }
                }
                else
                {
                    end = (int)(r_position + 3000d / heart_rate);
                }
            }

            return end;
        }

        /// <summary>
        /// 获取t波中心位置
        /// </summary>
        /// <param name="s_end"></param>
        /// <param name="heart_rate"></param>
        /// <param name="sysdata"></param>
        /// <param name="isize"></param>
        /// <returns></returns>
        public int get_medt_position(int s_end, int heart_rate, int[] sysdata, int isize)
        {
            int t_pos = 0;

            int begin = 0, end = 0;

            int max_t = 0, pl, pr, qq = 0;

            int temp = 0, min_t = 0, temp4 = 0;

            // A rate of 0 or less gives -1, which t_av_xt tests for.
            if (heart_rate <= 0)
            {
                return -1;
            }
            // The T search spans 600 / heart_rate to 24000 / heart_rate after the S end, 8 to 320
            // samples at 75. From a rate of 140 on, where 21000 / heart_rate is 150 or less, the
            // far end is fixed at s_end + 150; at 150 that is 150 instead of 160.
            begin = (int)(s_end + 600d / heart_rate);
            end = (int)(s_end + 24000d / heart_rate);
            if (21000d / heart_rate <= 150d)
            {
                end = s_end + 150;
            }
            // temp and temp4 sum the same five samples ending at end, so qq is their mean in
            // either branch; both stay 0 when end is under 4.
            if (end >= 4)
            {
                temp = (sysdata[end] + sysdata[end - 1] + sysdata[end - 2] + sysdata[end - 3] + sysdata[end - 4]) / 5;
                temp4 = (sysdata[end - 4] + sysdata[end - 3] + sysdata[end - 2] + sysdata[end - 1] + sysdata[end]) / 5;
            }
            if (temp > temp4)
            {
                qq = temp4;
            }
            else
            {
                qq = temp;
            }
            // The T centre is the max or min of the span, whichever lies further from qq. isize
            // bounds the span; a rejected span gives index 0, which is replaced by 12000 /
            // heart_rate after the S end, 160 samples at a rate of 75.
            max_t = GetMax_2(sysdata, begin, end, isize);
            pl = sysdata[max_t] - qq;
            min_t = GetMin_2(sysdata, begin, end, isize);
            pr = qq - sysdata[min_t];
            if (pl < pr)
            {
                t_pos = min_t;
            }
            else
            {
                t_pos = max_t;
            }
            if (t_pos == 0)
            {
                t_pos = (int)(s_end + 12000d / heart_rate);
            }
            return t_pos;
        }
        /// <summary>
        /// 提取一个心电拍t波
        /// </summary>
        /// <param name="sysdata"></param>
        /// <param name="t_pos"></param>
        /// <param name="r_pos"></param>
        /// <param name="data_lenth"></param>
        public void t_av_xt(int[] sysdata, int t_pos, int r_pos, int data_lenth)
        {
            int begin, end, min_p, max_p, target;

            // The reference level is the sample halfway between the T centre and the end of the
            // data, and the extremes come from the midpoint between R and T to the end. Upright:
            // nothing dips 50 below the reference. Inverted: nothing rises 50 above it. Biphasic:
            // the other direction reaches 50 and the T itself lies 50 or more away. A t_pos of -1
            // goes to the else branch, where it can set only t_va_f.
            begin = (r_pos + t_pos) / 2;
            end = data_lenth;
            target = sysdata[(t_pos + end) / 2];
            if (t_pos >= 0 && sysdata[t_pos] > target)
            {
                min_p = GetMin_2(sysdata, begin, end, 10000);
                if (target - sysdata[min_p] < 50)
                {
                    t_va_z = 1;
                }
                else if (sysdata[t_pos] - target >= 50)
                {
                    t_va_zf = 1;
                }
            }
            else
            {
                max_p = GetMax_2(sysdata, begin, end, 10000);
                if (sysdata[max_p] - target < 50)
                {
                    t_va_f = 1;
                }
                else if (t_pos >= 0 && target - sysdata[t_pos] >= 50)
                {
                    t_va_zf = 1;
                }
            }
        }

        /// <summary>
        /// 获取t波开始位置 
        /// </summary>
        /// <param name="data_lenth"></param>
        /// <param name="t_position"></param>
        /// <param name="r_pos"></param>
        /// <param name="heart_rate"></param>
        /// <param name="sysdata"></param>
        /// <param name="isize"></param>
        /// <returns></returns>
        public int get_medt_begin(int data_lenth, int t_position, int r_pos, int heart_rate, int[] sysdata, int isize)
        {
            int begin, i, temp, max_t = 0, min_t = 0;
            begin = 0;
            // temp is the same reference level t_av_xt uses.
            temp = sysdata[(t_position + data_lenth) / 2];

            // Upright T: search back from the T centre toward R for a point where two successive
            // differences are at most 1 and whose level is 40 or more from the T centre; the
            // inverted branch below applies the same test.
            if (t_va_z == 1 && t_position >= 3)
            {
                for (i = t_position - 1; i > r_pos; i--)
                {
                    if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[t_position] - sysdata[i]) >= 40)
                    {
                        begin = i;
                        break;
                    }
                }
            }
            if (t_va_f == 1 && t_position >= 3)
            {
                for (i = t_position - 1; i > r_pos; i--)
                {
                    if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[i] - sysdata[t_position]) >= 40)
                    {
                        begin = i;
                        break;
                    }
                }
            }
            // Biphasic T: takes the low (T above temp) or the high (T below) from the R–T midpoint
            // to the end of data; if it lies before the T, search back from it for a flat point 30
            // or more from its level, otherwise back from the T for one 30 or more from the T.
            if (t_va_zf == 1)
            {
                if (sysdata[t_position] > temp)
                {
                    min_t = GetMin_2(sysdata, (t_position + r_pos) / 2, data_lenth, 10000);
                    if (min_t < t_position && min_t >= 3)
                    {
                        for (i = min_t - 1; i > r_pos; i--)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[i] - sysdata[min_t]) >= 30)
                            {
                                begin = i;
                                break;
                            }
                        }
                    }
                    else if (t_position >= 3)
                    {
                        for (i = t_position - 1; i > r_pos; i--)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[t_position] - sysdata[i]) >= 30)
                            {
                                begin = i;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    max_t = GetMax_2(sysdata, (t_position + r_pos) / 2, data_lenth, 10000);
                    if (max_t < t_position && max_t >= 3)
                    {
                        for (i = max_t - 1; i > r_pos; i--)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[max_t] - sysdata[i]) >= 30)
                            {
                                begin = i;
                                break;
                            }
                        }
                    }
                    else if (t_position >= 3)
                    {
                        for (i = t_position - 1; i > r_pos; i--)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[i] - sysdata[t_position]) >= 30)
                            {
                                begin = i;
                                break;
                            }
                        }
                    }
                }
            }

            // No start found: 76 samples before the T centre, whatever the rate.
            if (begin == 0 && t_position > 76)
            {
                begin = t_position - 76;
            }
            return begin;
        }
        /// <summary>
        /// 获取t波结束位置
        /// </summary>
        /// <param name="data_lenth"></param>
        /// <param name="t_position"></param>
        /// <param name="r_pos"></param>
        /// <param name="heart_rate"></param>
        /// <param name="sysdata"></param>
        /// <param name="isize"></param>
        /// <returns></returns>
        public int get_medt_end(int data_lenth, int t_position, int r_pos, int heart_rate, int[] sysdata, int isize)
        {
            int end = 0, i, temp, max_t = 0, min_t = 0;

            temp = sysdata[(t_position + data_lenth) / 2];

            // Forward counterpart of get_medt_begin: from T + 2 to the end of data, the first
            // point with two flat backward differences whose level is 40 or more from the T
            // centre.
            if (t_va_z == 1)
            {
                for (i = t_position + 2; i < data_lenth; i++)
                {
                    if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[t_position] - sysdata[i]) >= 40)
                    {
                        end = i;
                        break;
                    }
                }
            }
            if (t_va_f == 1)
            {
                for (i = t_position + 2; i < data_lenth; i++)
                {
                    if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[i] - sysdata[t_position]) >= 40)
                    {
                        end = i;
                        break;
                    }
                }
            }
            // Biphasic T above temp: if the low lies before the T, search on from T + 2 for a flat
            // point 30 or more from the T; otherwise from just before the low for one 30 or more
            // from the low. Below temp, a high at or after the T starts the search at high + 2,
            // else at T + 2.
            if (t_va_zf == 1)
            {
                if (sysdata[t_position] > temp)
                {
                    min_t = GetMin_2(sysdata, (t_position + r_pos) / 2, data_lenth, 10000);
                    if (min_t < t_position)
                    {
                        for (i = t_position + 2; i < data_lenth; i++)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[t_position] - sysdata[i]) >= 30)
                            {
                                end = i;
                                break;
                            }
                        }
                    }
                    else if (min_t >= 3)
                    {
                        for (i = min_t - 1; i < data_lenth; i++)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[i] - sysdata[min_t]) >= 30)
                            {
                                end = i;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    max_t = GetMax_2(sysdata, (t_position + r_pos) / 2, data_lenth, 10000);
                    if (max_t >= t_position)
                    {
                        for (i = max_t + 2; i < data_lenth; i++)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[max_t] - sysdata[i]) >= 30)
                            {
                                end = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (i = t_position + 2; i < data_lenth; i++)
                        {
                            if (Math.Abs(sysdata[i] - sysdata[i - 1]) <= 1 && Math.Abs(sysdata[i - 1] - sysdata[i - 2]) <= 1 && Math.Abs(sysdata[i] - sysdata[t_position]) >= 30)
                            {
                                end = i;
                                break;
                            }
                        }
                    }
                }
            }

            // No end found: 76 samples after the T centre.
            if (end == 0)
            {
                end = t_position + 76;
            }
            return end;
        }

        /// <summary>
        /// 获取心拍结果的检索
        /// </summary>
        /// <param name="oneLeadData"></param>
        /// <returns></returns>
        public Dictionary<string, int> getPointsPosition(int[] oneLeadData)
        {
            // Entries are written only after every step has run, so any exception returns this
            // dictionary empty.
            Dictionary<string, int> cardBeat = new Dictionary<string, int>();
            qR = Rs = QS = Qr = rS = RsR = qrs_begin = p_va_z = p_va_f = p_va_zf = t_va_z = t_va_f = t_va_zf = 0;
            try
            {
                // The beat analysed is the one at the second R peak. When fewer than two peaks are
                // found _pos is null, _pos[1] throws, and the catch below logs it and returns the
                // empty dictionary.
                int[] _pos = get_r_wave_position(oneLeadData, oneLeadData.Length);//一次编辑取第二个R波
                int r_pos = _pos[1];
                int tt = get_rr_average(_pos);
                // Same rate as get_r_r_pos_array computes: a mean RR of 800 gives 75.
                int heart_rate = 60000 / tt;
                // ret is {start, end} of the beat at peak index 1, from a second R detection that
                // starts with the filter state the first detection left.
                int[] ret = get_one_cardiac(oneLeadData, 1);
                // Sets the QRS flags that get_medq_begin and get_meds_end branch on; it must run
                // before them.
                int temp = qrs_xt(oneLeadData, oneLeadData.Length);
                int q_begin = get_medq_begin(r_pos, heart_rate, oneLeadData, 10000);//获取q波初始点位置
                int _p_pos = get_medp_position(oneLeadData, q_begin);//获取p波中心点
                p_av_xt(oneLeadData, _p_pos);//判断p波极性

                int p_begin = get_medp_begin(_p_pos, heart_rate, oneLeadData, 10000);//获取p波起始点位置
                int p_end = get_medp_end(_p_pos, heart_rate, oneLeadData, 10000);//获取p波结束点位置
                int s_end = get_meds_end(r_pos, q_begin, heart_rate, oneLeadData);//获取s波结束点位置
                int _t_pos = get_medt_position(s_end, heart_rate, oneLeadData, 10000);//获取t波中心点
                t_av_xt(oneLeadData, _t_pos, r_pos, oneLeadData.Length);//判断t波极性

                int t_begin = get_medt_begin(oneLeadData.Length, _t_pos, r_pos, heart_rate, oneLeadData, 10000);
                int t_end = get_medt_end(oneLeadData.Length, _t_pos, r_pos, heart_rate, oneLeadData, 10000);
                // A T end past the beat's end is pulled back to 100 samples before that end:
                // ret[1] 1480 and t_end 1500 give 1380.
                if (t_end - ret[1] > 0)
                {
                    t_end = ret[1] - 100;//控制范围
                }
                cardBeat["P波开始点"] = p_begin;
                cardBeat["P波结束点"] = p_end;
                cardBeat["Q波开始点"] = q_begin;
                cardBeat["S波结束点"] = s_end;
                cardBeat["T波开始点"] = t_begin;
                cardBeat["T波结束点"] = t_end;
                cardBeat["T波中心点"] = _t_pos;
                cardBeat["R波结束点"] = r_pos;
                return cardBeat;
            }
            catch (Exception e)
            {
                Logger.CreateLog(e.ToString(), "cardBeatErr");
            }
            return cardBeat;
        }
        #endregion

        #region private Function

        float Auto_3(int inputData)
        {
            int i, j;
            // Shifts the input history one place, so indices 16 and 32 hold the inputs 16 and 32
            // samples back.
            for (i = 32; i > 0; i--)
            {
                Auto_3_x[i] = Auto_3_x[i - 1];
            }
            Auto_3_x[0] = inputData;
            for (j = 2; j > 0; j--)
            {
                Auto_3_y[j] = Auto_3_y[j - 1];
            }
            // y[n] = x[n] - 2x[n-16] + x[n-32] + 2y[n-1] - y[n-2]. An impulse of 1 into cleared
            // buffers gives 1, 2, ..., 16, 15, ..., 1 and then 0: a triangle 31 samples wide whose
            // values sum to 256, so dividing by 256 returns a steady input as the same steady
            // value. Only the returned value is scaled; Auto_3_y keeps the unscaled values the
            // recursion needs.
            Auto_3_y[0] = 1.0f * Auto_3_x[0] - 2.0f * Auto_3_x[16] + 1.0f * Auto_3_x[32] + 2.0f * Auto_3_y[1] - 1.0f * Auto_3_y[2];
            return (Auto_3_y[0] / 256.0f);
        }

        float Deri_vative(float inputData)
        {
            float value;
            int i;

            // value = (2x[n] - x[n-1] + x[n-3] - 2x[n-4]) / 8, with Deri_vativeX_derv[3] the
            // previous input and [0] the one four back. Inputs rising by 1 per sample give (2n -
            // (n-1) + (n-3) - 2(n-4)) / 8 = 0.75. The history shifts only after value is computed,
            // since value needs the old entries.
            value = 2.0f * inputData - 1.0f * Deri_vativeX_derv[3] + 1.0f * Deri_vativeX_derv[1] - Deri_vativeX_derv[0] * 2.0f;
            value /= 8f;

            for (i = 0; i < 3; i++)
            {
                Deri_vativeX_derv[i] = Deri_vativeX_derv[i + 1];
            }
            Deri_vativeX_derv[3] = inputData;

            return value;
        }


        int Mov_Win_Int(float inputData)
        {
            float vaule = 0.0f;

            if (++Mov_Win_ptr >= 32)
            {
                Mov_Win_ptr = 0;
            }

            // The slot about to be overwritten holds the input from 32 calls ago; subtracting it
            // before adding the new one keeps Mov_Win_sum the total of the last 32 inputs.
            Mov_Win_sum = Mov_Win_sum - Mov_Win_x[Mov_Win_ptr];
            Mov_Win_sum = Mov_Win_sum + inputData;
            Mov_Win_x[Mov_Win_ptr] = inputData;

            // Always divides by 32, so in the first 31 calls of a new object the unfilled slots
            // count as 0: a first input of 320 averages to 10.
            vaule = Mov_Win_sum / 32.0f;

            // Capped at 32400; below that, Convert.ToInt32 rounds to the nearest integer, halves
            // to even.
            if (vaule > 32400.0f)
            {
                return 32400;
            }
            else
            {
                return Convert.ToInt32(vaule);
            }
        }

        /// <summary>
        /// Returns the index of the largest value in Start_Point..End_Point, the last one on ties
        /// because of &gt;=. It returns 0 when either end is at or past isize or Start_Point
        /// exceeds End_Point, which callers cannot tell from a real maximum at index 0. The running
        /// maximum starts at 0, so when every value in range is negative the result is Start_Point.
        /// Indices at or past array.Length are skipped; Start_Point must be 0 or more.
        /// </summary>
        int GetMax_2(int[] array, int Start_Point, int End_Point, int isize)
        {
            int temp, i, temp_pos;

            temp_pos = Start_Point;
            temp = 0;

            if (End_Point >= isize)
            {
                return 0;
            }
            if (Start_Point > End_Point)
            {
                return 0;
            }
            if (Start_Point >= isize)
            {
                return 0;
            }
            for (i = Start_Point; i <= End_Point; i++)
            {
                if (i >= isize)
                {
                    break;
                }
                if (i < array.Length && array[i] >= temp)
                {
                    temp = array[i];
                    temp_pos = i;
                }
            }

            return temp_pos;
        }

        /// <summary>
        /// Returns the index of the smallest value in range, the last one on ties. It returns 0 for
        /// a negative Start_Point, for Start_Point past End_Point, or for either end at or past
        /// isize. The running minimum starts at 0, so when every value is above 0 the result is
        /// Start_Point. array[i] is read without a length check, so End_Point must lie inside the
        /// array.
        /// </summary>
        int GetMin_2(int[] array, int Start_Point, int End_Point, int isize)
        {
            int temp, i, min_t;

            min_t = Start_Point;
            temp = 0;

            if (Start_Point < 0)
            {
                return 0;
            }
            if (End_Point >= isize)
            {
                return 0;
            }
            if (Start_Point > End_Point)
            {
                return 0;
            }
            if (Start_Point >= isize)
            {
                return 0;
            }
            for (i = Start_Point; i <= End_Point; i++)
            {
                if (i >= isize)
                {
                    break;
                }
                if (array[i] <= temp)
                {
                    temp = array[i];
                    min_t = i;
                }
            }

            return min_t;
        }


        /// <summary>
        /// 对array进行求导
        /// </summary>
        /// <param name="data"></param>
        /// <param name="data_state"></param>
        /// <returns></returns>
        int Deri_med_vative(int data, int data_state)
        {
            int result;
            int i, n;

            // data_state 1 clears x_derv[0] to x_derv[2] and returns 0; qrs_xt passes 0, so the
            // history carries over between its calls.
            if (data_state == 1)
            {
                for (i = 0; i < 3; i++)
                {
                    x_derv[i] = 0;
                }
                return 0;
            }

            // Integer form of Deri_vative: (2x[n] - x[n-1] + x[n-3] - 2x[n-4]) / 8, truncated
            // toward zero, so a sum of -7 becomes 0.
            result = data * 2 - x_derv[3] + x_derv[1] - x_derv[0] * 2;
            result /= 8;

            for (n = 0; n < 3; n++)
            {
                x_derv[n] = x_derv[n + 1];
            }
            x_derv[3] = data;
            return result;
        }
        #endregion
    }
}
