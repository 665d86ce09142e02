/*
 * Fills a rhythm report's RR-interval statistics from ECG samples and draws RR histograms and
 * trend charts onto a Graphics surface. SetReportInfo converts the lead data to shorts and, for
 * recordings over 60 in duration, runs the native rhythm analysis between its Init and Deinit
 * calls, copying the results into the report object as localized text plus a managed RR list.
 * Every drawing method takes such an RR list in milliseconds and divides each value by 1000 to
 * plot seconds. The "0" variants build a charting control, render it to a bitmap and stamp it into
 * the rectangle; the other two draw axes, ticks, labels and bars or lines directly with pens
 * scaled by sizeScale.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using Workstation.Base;
using Workstation.Base.ecg_algorithm;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.Utilities;

namespace Ecg.Report
{
    public class ReportDraw_Rhythm
    {
        /// <summary>
        /// Returns 1 when statistics were filled or when the short-recording path was taken, and 0
        /// only when Diagnose reports a non-zero status, leaving rhythmPropInfo untouched.
        /// </summary>
        public static int SetReportInfo(RhythmReportInfo rhythmPropInfo,
            Dictionary<int, PointD[]> ecgData,int leadIndex, int sampleDuration)
        {
            // Stays 0 unless a branch below sets it, so a failed diagnosis falls through to the 0
            // return.
            int ret = 0;

            PersistDictionary<string> Langs = CommonValues.Langs;

            Dictionary<int, int[]> tempData = new Dictionary<int, int[]>();
            var ecgShortData = TORTEFENParseUtils.ConvertEcgDataToShort(ecgData, false);
            var samplingRate = rhythmPropInfo.EcgFileInfo.SamplingRate;
            // A duration of exactly 60 takes the else branch, so no statistics or RR list are
            // produced for it.
            if (sampleDuration > 60)
            {
                // Init must run before Diagnose, and Deinit is paired with it below, inside this
                // branch only.
                ECG_diagnose_rhythm.Init(CommonValues.EcgSettings);
                tempData = EcgSample.GetDataForDiagnosis(ecgShortData, false, 0, true, 10, samplingRate);
                ECG_diagnose_rhythm.TorteFenRhythmAnalysisOutput bfData = new ECG_diagnose_rhythm.TorteFenRhythmAnalysisOutput();
                // Only a zero status from Diagnose counts as success; any other value skips every
                // assignment below.
                if (ECG_diagnose_rhythm.Diagnose((short)leadIndex, tempData, out bfData) == 0)
                {
                    rhythmPropInfo.RRCount = bfData.rrCount.ToString();
                    rhythmPropInfo.HR = bfData.hr + Langs["BPM"];
                    rhythmPropInfo.MaxRR = bfData.maxRR.ToString() + Langs["MS"];
                    rhythmPropInfo.MinRR = bfData.minRR.ToString() + Langs["MS"];
                    // Both spread figures are rounded to three places with midpoints away from
                    // zero, e.g. 12.34567 becomes 12.346 and prints as "12.346".
                    double stdRR = Math.Round(bfData.stdRR, 3, MidpointRounding.AwayFromZero);
                    double variation = Math.Round(bfData.variation, 3, MidpointRounding.AwayFromZero);
                    // An exact zero after rounding is shown as "--" instead of "0.000".
                    rhythmPropInfo.SD = stdRR == 0 ? "--" : stdRR.ToString("F3");
                    // The percent sign is appended in both cases, so a zero variation prints as
                    // "--%".
                    rhythmPropInfo.CV = (variation == 0 ? "--" : variation.ToString("F3")) + "%";
                    rhythmPropInfo.AvgRR = bfData.avgRR + Langs["MS"];

                    // Copies rrCount integers out of the unmanaged buffer at bfData.rr; the
                    // managed list is filled before Deinit is called.
                    List<int> RRList = new List<int>();
                    for (int i = 0; i < bfData.rrCount; i++)
                    {
                        // Byte offset is index times the size of an int, so with 4-byte ints entry
                        // 3 is read at offset 12.
                        int r = System.Runtime.InteropServices.Marshal.ReadInt32(bfData.rr, i * System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)));
                        RRList.Add(r);
                    }
                    rhythmPropInfo.RRList = RRList;
                    ret = 1;
                }
                ECG_diagnose_rhythm.Deinit();
            }
            else
            {
                // The prepared data here is not passed on, and ret is set to 1 without any
                // statistics.
                tempData = EcgSample.GetDataForDiagnosis(ecgShortData, true, 0, false, 10, samplingRate);
                ret = 1;
            }

            return ret;
        }

        /// <summary>
        /// Plots raw counts of RR intervals in ten 0.2 s bins that start at the shortest interval;
        /// dataList must be non-empty because Min throws on an empty sequence.
        /// </summary>
        public static void DrawHistogram0(Graphics g, Rectangle rect, Font infoFont, List<int> dataList)
        {
            // The lower edge of the first bin, in seconds.
            float min = dataList.Min() / 1000f;
            float max = dataList.Max() / 1000f;

            Chart chart = new Chart();
            chart.Size = rect.Size;

            ChartArea chartArea = chart.ChartAreas.Add("d");
            chartArea.AxisX.MinorTickMark.Enabled = true;
            chartArea.AxisX.MajorTickMark.Size = 3f;
            chartArea.AxisX.MajorGrid.Enabled = false;
            chartArea.AxisX.LabelStyle.Format = "F2";
            // The X axis is fixed at 0 to 2 s with major ticks each second and minor ticks every
            // 0.2 s, independent of where the bins fall.
            chartArea.AxisX.Minimum = 0;
            chartArea.AxisX.Maximum = 2;
            chartArea.AxisX.Interval = 1f;
            chartArea.AxisX.MinorTickMark.Interval = chartArea.AxisX.Interval / 5;

            // The Y axis holds raw counts up to 100, not percentages, with labels every 50 and
            // minor ticks every 20.
            chartArea.AxisY.Interval = 50;
            chartArea.AxisY.Maximum = 100;
            chartArea.AxisY.MinorTickMark.Enabled = true;
            chartArea.AxisY.MinorTickMark.Interval = 20;
            chartArea.AxisY.MajorGrid.Enabled = false;

            Title title1 = new Title("%", Docking.Top, infoFont, Color.Black);
            title1.Alignment = ContentAlignment.MiddleLeft;
            title1.Position.X = chartArea.InnerPlotPosition.X;
            title1.Position.Y = 0;
            Title title2 = new Title("s", Docking.Bottom, infoFont, Color.Black);
            title2.Alignment = ContentAlignment.MiddleRight;
            title2.Position.Y = chartArea.InnerPlotPosition.Y + chartArea.InnerPlotPosition.Height;

            chart.Titles.Add(title1);
            chart.Titles.Add(title2);

            // Bin width in seconds; PointWidth is set to half of it, 0.1.
            float tolerance = 0.2f;
            Series series = new Series("ddd");
            series.ChartType = SeriesChartType.Column;
            series.ChartArea = "d";
            series.CustomProperties = string.Format("PointWidth={0}", tolerance / 2f);
            series.Color = PubFuns.GetColorPlus(Color.Black, 0, 60, 60, 60);
            float[] xList = new float[10];
            int[] yList = new int[10];
            // Worked example: with min 0.6 s, bin 0 covers [0.6, 0.8) and its column sits at 0.7;
            // bin 9 covers [2.4, 2.6) at 2.5.
            for (int i = 0; i < xList.Length; i++)
            {
                float smallVal = min + tolerance * i;
                float largeVal = min + tolerance * (i + 1);
                xList[i] = smallVal + (largeVal - smallVal) / 2;
                // The lower edge is inclusive and the upper exclusive, so an interval lands in
                // exactly one bin or, if at or beyond min plus 2 s, in none.
                yList[i] = dataList.Count(o => o / 1000f >= smallVal && o / 1000f < largeVal);
                series.Points.AddXY(xList[i], yList[i]);
            }
            chart.Series.Add(series);

            // The chart is rendered into an in-memory BMP and decoded back so it can be drawn with
            // the caller's Graphics.
            using (MemoryStream ms = new MemoryStream())
            {
                chart.SaveImage(ms, ChartImageFormat.Bmp);
                using (Bitmap bmp = new Bitmap(ms))
                {
                    // White pixels become transparent so the chart background does not cover what
                    // is already drawn under rect.
                    bmp.MakeTransparent(Color.White);
                    g.DrawImageUnscaled(bmp, rect);
                }
            }
        }

        /// <summary>
        /// Plots each RR interval in seconds against its list index; dataList must be non-empty
        /// because Max throws on an empty sequence.
        /// </summary>
        public static void DrawTrend0(Graphics g, Rectangle rect, Font infoFont, List<int> dataList)
        {
            float min = dataList.Min() / 1000f;
            float max = dataList.Max() / 1000f;

            Chart chart = new Chart();
            chart.Size = rect.Size;

            ChartArea chartArea = chart.ChartAreas.Add("d");
            chartArea.AxisX.MinorTickMark.Enabled = true;
            chartArea.AxisX.MajorTickMark.Size = 3f;
            chartArea.AxisX.MajorGrid.Enabled = false;
            chartArea.AxisX.Minimum = 1;
            chartArea.AxisX.Maximum = dataList.Count;
            // Integer division: 7 intervals give a major tick interval of 3 and a minor interval
            // of 0.6.
            chartArea.AxisX.Interval = dataList.Count / 2;
            chartArea.AxisX.MinorTickMark.Interval = chartArea.AxisX.Interval / 5;

            chartArea.AxisY.Minimum = 0;
            // The Y range runs from 0 to the longest interval, so the tallest point touches the
            // top and major ticks fall at half of it.
            chartArea.AxisY.Maximum = max;
            chartArea.AxisY.Interval = max / 2;
            chartArea.AxisY.MinorTickMark.Enabled = true;
            chartArea.AxisY.MinorTickMark.Interval = chartArea.AxisY.Interval / 5;
            chartArea.AxisY.LabelStyle.Format = "F2";
            chartArea.AxisY.MajorGrid.Enabled = false;

            Title title1 = new Title("s", Docking.Top, infoFont, Color.Black);
            title1.Alignment = ContentAlignment.MiddleLeft;
            title1.Position.X = chartArea.InnerPlotPosition.X;
            title1.Position.Y = 0;

            chart.Titles.Add(title1);

            Series series = new Series("ddd");
            series.ChartType = SeriesChartType.Line;
            series.ChartArea = "d";
            series.Color = PubFuns.GetColorPlus(Color.Black, 0, 60, 60, 60);

            // Plotting starts at index 1, so the first list entry is not drawn, and X equals the
            // list index.
            for (int i = 1; i < dataList.Count; i++)
            {
                series.Points.AddXY(i, dataList[i] / 1000f);
            }
            chart.Series.Add(series);

            using (MemoryStream ms = new MemoryStream())
            {
                chart.SaveImage(ms, ChartImageFormat.Bmp);
                using (Bitmap bmp = new Bitmap(ms))
                {
                    bmp.MakeTransparent(Color.White);
                    g.DrawImageUnscaled(bmp, rect);
                }
            }
        }

        /// <summary>
        /// Draws the histogram by hand: ten 0.2 s bins from 0 to 2 s, each bar's height being its
        /// share of all intervals, on a 0 to 100% axis.
        /// </summary>
        public static void DrawHistogram(Graphics g, float sizeScale, Rectangle rect, Font infoFont, List<int> dataList)
        {
            float toleranceX = 0.2f;

            PersistDictionary<string> Langs = CommonValues.Langs;

            // Base tick length; major ticks use the full length, minor ticks half, and label gaps
            // are 0.6 of it.
            int tall = (int)(25 * sizeScale);

            // The plot occupies 80% of rect in each direction, offset by an eighth of the width
            // and a tenth of the height to leave room for labels.
            int width = rect.Width * 8 / 10;
            int height = rect.Height * 8 / 10;

            Rectangle chartRect = new Rectangle(rect.Left + rect.Width / 8,
                rect.Top + rect.Height / 10, width, height);

            float itemX = chartRect.Width / 10f;
            float itemY = height / 10f;

            int baseY = chartRect.Bottom;

            using (Pen pen = new Pen(Color.Black, 3.125f * sizeScale))
            {
                g.DrawLine(pen, chartRect.Left, baseY, chartRect.Right, baseY);
                for (int i = 0; i <= 10; i++)
                {
                    float valX = chartRect.Left + itemX * i;
                    // Labels appear at ticks 1, 5 and 10, reading 0.20, 1.00 and 2.00 seconds; the
                    // unit text follows the last one.
                    if (i == 1 || (i > 0 && i % 5 == 0))
                    {
                        string xText = (i * toleranceX).ToString("F2");
                        SizeF xTextSize = g.MeasureString(xText, infoFont);
                        g.DrawString(xText, infoFont, Brushes.Black, valX - xTextSize.Width / 2f, chartRect.Bottom + tall * 0.6f);
                        if (i == 10)
                        {
                            g.DrawString(Langs["S"], infoFont, Brushes.Black, valX + xTextSize.Width, chartRect.Bottom + tall * 0.6f);
                        }
                    }

                    if (i % 5 == 0)
                    {
                        g.DrawLine(pen, valX, baseY, valX, baseY + tall);
                    }
                    else
                    {
                        g.DrawLine(pen, valX, baseY, valX, baseY + tall / 2);
                    }
                }

                g.DrawLine(pen, chartRect.Left, chartRect.Bottom, chartRect.Left, chartRect.Top);
                for (int i = 0; i <= 10; i++)
                {
                    // Each of the ten vertical steps is 10% of the plot height, so tick 5 is 50%
                    // and tick 10 is 100%.
                    float valY = chartRect.Bottom - itemY * i;
                    if (i % 5 == 0)
                    {
                        // The bottom tick reads "0" without a percent sign; ticks 5 and 10 read
                        // "50%" and "100%".
                        string text = "0";
                        if (i > 0)
                        {
                            text = (i * 10) + "%";
                        }
                        SizeF size = g.MeasureString(text, infoFont);
                        g.DrawString(text, infoFont, Brushes.Black, chartRect.Left - size.Width - tall * 0.6f, valY - size.Height / 2);
                    }
                    if (i % 5 == 0)
                    {
                        g.DrawLine(pen, chartRect.Left, valY, chartRect.Left - tall, valY);
                    }
                    else
                    {
                        g.DrawLine(pen, chartRect.Left, valY, chartRect.Left - tall / 2, valY);
                    }
                }

                if (dataList != null)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        float curVal = toleranceX * i;
                        // Bins run from 0 s, not from the minimum; intervals of 2 s or more, or
                        // below 0, fall in no bin and draw nothing.
                        int count = dataList.Count(o => o / 1000f >= curVal && o / 1000f < (curVal + toleranceX));
                        if (count > 0)
                        {
                            // Example: 25 of 100 intervals in a bin give a bar a quarter of the
                            // plot height, matching the 25% position on the axis.
                            float barHeight = (float)count / (float)dataList.Count * chartRect.Height;
                            // A bar is a third of the bin width and starts one third in, so it
                            // sits centred in its bin.
                            float barWidth = itemX / 3;
                            RectangleF barRect = new RectangleF(chartRect.Left + itemX * i + barWidth,
                                chartRect.Bottom - barHeight, barWidth, barHeight);
                            g.FillRectangle(Brushes.Black, barRect);
                        }
                    }
                }


            }
            // Caption drawn above the plot, outside the pen's using block since it needs no pen.
            string text1 = Langs["IPAFNDC"];
            SizeF size1 = g.MeasureString(text1, infoFont);
            g.DrawString(text1, infoFont, Brushes.Black, chartRect.Left + tall, chartRect.Top - tall - size1.Height);
        }

        /// <summary>
        /// Draws the RR trend by hand: X spans the interval count in 20 ticks, Y spans 0 to 2 s,
        /// and the intervals are joined as a polyline.
        /// </summary>
        public static void DrawTrend(Graphics g, float sizeScale, Rectangle rect, Font infoFont, List<int> dataList)
        {
            PersistDictionary<string> Langs = CommonValues.Langs;

            int width = rect.Width * 8 / 10;
            int height = rect.Height * 8 / 10;

            Rectangle chartRect = new Rectangle(rect.Left + rect.Width / 8,
                rect.Top + rect.Height / 10, width, height);

            int tall = (int)(25 * sizeScale);

            int minX = 0;
            int maxX = dataList.Count;
            float minY = 0f;
            float maxY = 2.000f;

            // Horizontal spacing per interval, so the last point sits one step short of the right
            // edge.
            float itemX = (float)chartRect.Width / dataList.Count;

            // Half the plot height per second, so 2 s reaches the top; e.g. an 800 ms interval
            // plots 0.4 of the height above the bottom.
            float chartY = height / 2f;

            int baseY = chartRect.Bottom;

            // Despite the names, yStep is the X label step in intervals (count / 20) and xStep is
            // the Y label step of 0.2 s.
            float yStep = (maxX - minX) / 20f;
            float xStep = (maxY - minY) / 10f;

            using (Pen pen = new Pen(Color.Black, 3 * sizeScale))
            {
                g.DrawLine(pen, chartRect.Left, baseY, chartRect.Right, baseY);
                for (int i = 1; i <= 20; i++)
                {
                    float valX = chartRect.Left + chartRect.Width / 20f * (i - 1);
                    // Labels appear at ticks 1, 10 and 20; with 100 intervals they read 0, 50 and
                    // 100, while tick i sits at (i-1)/20 of the width.
                    if (i == 1 || i % 10 == 0)
                    {
                        string xText = (i == 1 ? "0" : (i * yStep).ToString("F0"));
                        SizeF xTextSize = g.MeasureString(xText, infoFont);
                        g.DrawString(xText, infoFont, Brushes.Black, valX - xTextSize.Width / 2f, chartRect.Bottom + tall * 0.6f);
                    }

                    g.DrawLine(pen, valX, baseY, valX, baseY + tall / 2);
                }

                g.DrawLine(pen, chartRect.Left, chartRect.Bottom, chartRect.Left, chartRect.Top);
                for (int i = 0; i <= 10; i++)
                {
                    float valY = chartRect.Bottom - chartRect.Height / 10f * i;
                    if (i == 1 || (i > 0 && i % 5 == 0))
                    {
                        // Y labels at ticks 1, 5 and 10 read 0.200, 1.000 and 2.000 seconds.
                        string text = (i * xStep).ToString("F3");
                        SizeF size = g.MeasureString(text, infoFont);
                        g.DrawString(text, infoFont, Brushes.Black, chartRect.Left - size.Width - tall * 0.6f, valY - size.Height / 2);
                        if (i == 10)
                        {
                            g.DrawString(Langs["S"], infoFont, Brushes.Black, chartRect.Left + tall * 0.6f, valY - size.Height / 2);
                        }
                    }
                    if (i % 5 == 0)
                    {
                        g.DrawLine(pen, chartRect.Left, valY, chartRect.Left - tall, valY);
                    }
                    else
                    {
                        g.DrawLine(pen, chartRect.Left, valY, chartRect.Left - tall / 2, valY);
                    }
                }

                if (dataList != null)
                {
                    PointF[] points = new PointF[dataList.Count];
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        float valX = chartRect.Left + i * itemX;
                        // The Y value is scaled by chartY, so the curve matches the 0 to 2 s
                        // labels.
                        float valY = (chartRect.Bottom - dataList[i] / 1000f * chartY);
                        points[i] = new PointF(valX, valY);

                    }
                    g.DrawLines(pen, points);
                }


            }

            // Caption placed like the histogram's, one tick length right of the plot's left edge
            // and above its top.
            string text1 = Langs["FPTM"];
            SizeF size1 = g.MeasureString(text1, infoFont);
            g.DrawString(text1, infoFont, Brushes.Black, chartRect.Left + tall, chartRect.Top - tall - size1.Height);
        }
    }
}
