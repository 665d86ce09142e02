/*
 * Fills a frequency-domain ECG report and draws its curves. SetReportInfo runs the analysis on an
 * ECG file, which writes its result to a fixed JSON file, and then deserializes that file into the
 * report's DataInfo. DrawCurves later takes that data, splits the given rectangle into three rows
 * and two columns, and hands each cell to drawCurve. drawCurve scales every curve to its own
 * largest magnitude, so curves compare by shape, not by height.
 */
using System;
using System.Drawing;
using System.IO;
using Fennemex.Common;
using Newtonsoft.Json;

namespace Ecg.Report
{
    /// <summary>
    /// 频域心电（FCG）报告：分析结果的读取与曲线绘制
    /// </summary>
    internal class ReportDraw_FCG
    {
        /// <summary>
        /// 分析心电文件（类型 4），读取结果 JSON 填入报告信息；成功返回 1
        /// </summary>
        public static int SetReportInfo(FcgReportInfo fcgReportInfo, string tortefenFile)
        {
            // The result path is fixed, so every call writes and reads the same fcg.json.
            string jsonFile = Fennemex.Utilities.PubFuns.GetAbsolutePath("fcg/fcg.json", true, false);

            int callRet;
            // 32 位系统直接调用分析库，64 位系统经由分析服务
            if (!Environment.Is64BitOperatingSystem)
            {
                callRet = Workstation.Base.ecg_algorithm.ECG_fcg.zq_fcg_file_to_json(tortefenFile, jsonFile);
            }
            else
            {
                callRet = CommonFuns.ExecuteAdvFeatureCall(tortefenFile, jsonFile, 4);
            }

            // Both the return code and the file are checked; a success code without the file still
            // yields 0.
            if (callRet != 1 || !File.Exists(jsonFile))
            {
                return 0;
            }

            // Malformed JSON makes JsonConvert throw, and nothing here catches it, so the
            // exception reaches the caller.
            fcgReportInfo.DataInfo = JsonConvert.DeserializeObject<FcgJson>(File.ReadAllText(jsonFile));
            return 1;
        }

        /// <summary>
        /// 在区域内按三行两列画六条曲线：II、V5 导联幅度谱，RF，Qxy，Vxy，PIH
        /// </summary>
        public static void DrawCurves(Graphics g, Rectangle rect, float sizeScale, Font infoFont, FcgJson data)
        {
            // The two time resolutions are cast to double so all six tuples share one type, which
            // the implicitly typed array requires.
            var curves = new[]
            {
                Tuple.Create("II APS", data.IIAPS, data.IIAPSFrequencyResolution, "Hz"),
                Tuple.Create("V5 APS", data.V5APS, data.V5APSFrequencyResolution, "Hz"),
                Tuple.Create("RF", data.RF, data.RFFrequencyResolution, "Hz"),
                Tuple.Create("Qxy", data.Qxy, data.QxyFrequencyResolution, "Hz"),
                Tuple.Create("Vxy", data.Vxy, (double)data.VxyTimeResolution, "ms"),
                Tuple.Create("PIH", data.PIH, (double)data.PIHTimeResolution, "ms"),
            };
            // Integer division drops any remainder pixels at the right and bottom edges.
            int w = rect.Width / 2, h = rect.Height / 3;
            for (int i = 0; i < curves.Length; i++)
            {
                // Cell i sits in column i % 2 and row i / 2: i = 3 (Qxy) is column 1, row 1; i = 4
                // (Vxy) is column 0, row 2.
                Rectangle cell = new Rectangle(rect.X + (i % 2) * w, rect.Y + (i / 2) * h, w, h);
                drawCurve(g, cell, sizeScale, infoFont, curves[i].Item1, curves[i].Item2, curves[i].Item3, curves[i].Item4);
            }
        }

        // 一条曲线：标题、坐标轴（横轴为 点序号 × 分辨率）和折线，纵轴按最大值缩放
        private static void drawCurve(Graphics g, Rectangle cell, float sizeScale, Font infoFont, string title, double[] values, double resolution, string unit)
        {
            // With sizeScale 1 the padding is 50 px, so a 400×300 cell leaves a 300×200 plot; a
            // cell too small for the padding draws nothing, not even the title.
            int padding = (int)(40 * sizeScale) + 10;
            Rectangle plot = new Rectangle(cell.X + padding, cell.Y + padding, cell.Width - padding * 2, cell.Height - padding * 2);
            if (plot.Width <= 0 || plot.Height <= 0)
                return;
            using (Pen axisPen = new Pen(Color.Black, Math.Max(1f, 2 * sizeScale)))
            using (Pen linePen = new Pen(Color.Blue, Math.Max(1f, 1.5f * sizeScale)))
            {
                g.DrawString(title, infoFont, Brushes.Black, cell.X + padding, cell.Y + 2);
                g.DrawLine(axisPen, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
                g.DrawLine(axisPen, plot.Left, plot.Top, plot.Left, plot.Bottom);
                // The title and axes still show when there are fewer than two values.
                if (values == null || values.Length < 2)
                    return;
                double max = 0;
                foreach (double v in values)
                    max = Math.Max(max, Math.Abs(v));
                // An all-zero curve would divide by zero, so max becomes 1 and the curve lies on
                // the x-axis.
                if (max == 0)
                    max = 1;
                PointF[] points = new PointF[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    // Values are measured up from plot.Bottom, so a negative value falls below the
                    // x-axis.
                    points[i] = new PointF(plot.Left + plot.Width * i / (float)(values.Length - 1),
                        (float)(plot.Bottom - plot.Height * values[i] / max));
                }
                g.DrawLines(linePen, points);
                g.DrawString("0", infoFont, Brushes.Black, plot.Left, plot.Bottom + 2);
                // The end label is the x value of the last point: resolution 0.5 with 257 values
                // gives "128Hz".
                string end = (resolution * (values.Length - 1)).ToString("0.##") + unit;
                SizeF sz = g.MeasureString(end, infoFont);
                g.DrawString(end, infoFont, Brushes.Black, plot.Right - sz.Width, plot.Bottom + 2);
                // The y label shows the magnitude that maps to plot.Top.
                g.DrawString(max.ToString("0.###"), infoFont, Brushes.Black, cell.X + 2, plot.Top);
            }
        }
    }
}
