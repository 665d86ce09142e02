/*
 * Converts a VCG source file into report text and draws the VCG report panels with GDI+.
 * SetReportInfo has the file converted to JSON and deserializes it into VcgJson. It fills the
 * string fields of a VcgReportInfo and stores the parsed data in its DataInfo. The drawing methods
 * read that same VcgReportInfo, so SetReportInfo must first return 1. Plane data arrive as flat
 * lists holding five values per sample, and private helpers split them into per-sample R, angle
 * and area arrays. The JSON's p/q/s/t boundaries are used directly as sample indexes into those
 * arrays. Every public method takes loosely typed object arguments and casts them to the concrete
 * types on entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Workstation.Base;
using Workstation.Base.ecg_algorithm;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Utilities;

namespace Ecg.Report
{
    /// <summary>
    /// Stateless holder of static helpers. Nothing is cached between calls; each drawing call
    /// rebuilds the per-plane arrays from the VcgReportInfo passed in.
    /// </summary>
    internal class ReportDraw_VCG
    {
        /// <summary>
        /// Returns 1 once reportInfo has been filled. It returns 0, and leaves reportInfo
        /// untouched, when conversion fails or the JSON file is absent. vcgReportInfo must be a
        /// VcgReportInfo and tortefenFile a string path.
        /// </summary>
        public static int SetReportInfo(object vcgReportInfo, object tortefenFile)
        {
            int nRet = 0;
            var Langs = CommonValues.Langs;

            // Both conversion routes below write to this one fixed path, which is then read back.
            // The JSON therefore always comes from a file on disk rather than from memory.
            string jsonpath = Fennemex.Utilities.PubFuns.GetAbsolutePath(@".\ECG_VCG\Document\ecgfile.json", true, false);
            int ret;
            // On a 64-bit OS the conversion goes through CommonFuns.ExecuteAdvFeatureCall with
            // mode 1. Otherwise ECG_vcg.zq_vcg_file_to_json is called in-process.
            if (Environment.Is64BitOperatingSystem)
            {
                ret = CommonFuns.ExecuteAdvFeatureCall((string)tortefenFile, jsonpath, 1);
            }
            else
            {
                ret = ECG_vcg.zq_vcg_file_to_json((string)tortefenFile, jsonpath);
            }

            // Only a return value of exactly 1 counts as success. Any other code exits with nRet
            // still 0.
            if (ret != 1) return nRet;

            // A success code is not enough on its own; the JSON file must also exist before it is
            // parsed.
            if (!File.Exists(jsonpath)) return nRet;

            // Json.NET maps the JSON fields onto VcgJson. The sample indexes used below (p_begin,
            // q_begin, s_end, t_end) and the rate fs all come from this object.
            VcgJson vcgInfo = JsonConvert.DeserializeObject<VcgJson>(File.ReadAllText(jsonpath));
            VcgReportInfo reportInfo = (VcgReportInfo)vcgReportInfo;

            // space holds six values per sample, and only element 3 of each group is kept.
            // Example: 12 values give two entries, taken from positions 3 and 9. A trailing
            // partial group is dropped by the integer division.
            var qrstR = new List<int>();
            for (int i = 0; i < vcgInfo.space.Count / 6; i++)
            {
                qrstR.Add(vcgInfo.space[(6 * i) + 3]);
            }

            // Each field is the number followed by ": " and a localized unit string.
            reportInfo.HR = vcgInfo.hr + ": " + Langs[Strings.bpm];
            // Durations are converted from sample counts to milliseconds as (end - begin) * 1000 /
            // fs. Example: q_begin 400, p_begin 320, fs 500 gives 80 * 1000 / 500 = 160 ms.
            reportInfo.PR = (vcgInfo.q_begin - vcgInfo.p_begin) * 1000 / vcgInfo.fs + ": " +
                            Langs[Strings.milliseconds];
            reportInfo.QRS = (vcgInfo.s_end - vcgInfo.q_begin) * 1000 / vcgInfo.fs + ": " +
                             Langs[Strings.milliseconds];
            reportInfo.QT = (vcgInfo.t_end - vcgInfo.q_begin) * 1000 / vcgInfo.fs + ": " +
                            Langs[Strings.milliseconds];
            // QTC adds 1.75 * (hr - 60) to the QT milliseconds. Example: QT 400 and hr 80 give 400
            // + 35 = 435.
            reportInfo.QTC = (vcgInfo.t_end - vcgInfo.q_begin) * 1000 / vcgInfo.fs +
                             (1.75 * (vcgInfo.hr - 60)) + ": " +
                             Langs[Strings.milliseconds];
            // PRt measures the span from p_begin to p_end, while PR above runs from p_begin to
            // q_begin.
            reportInfo.PRt = (vcgInfo.p_end - vcgInfo.p_begin) * 1000 / vcgInfo.fs + ": " +
                             Langs[Strings.milliseconds];

            // The clone is sliced to samples [p_begin, p_end). Its peak is scaled by 0.001 and
            // handed to ToReportText with precision 3. Max throws on an empty slice, so p_end must
            // exceed p_begin.
            var qrstXMax = ToolExtensions.Clone(qrstR);
            qrstXMax = qrstXMax.GetRange(vcgInfo.p_begin, vcgInfo.p_end - vcgInfo.p_begin);
            reportInfo.PMaxA = ReportExtensions.ToReportText(qrstXMax.Max() * 0.001, 3, ": " + Langs[Strings.millivolt]);
            // QRSRt uses the same span and formula as QRS above.
            reportInfo.QRSRt = (vcgInfo.s_end - vcgInfo.q_begin) * 1000 / vcgInfo.fs + ": " +
                               Langs[Strings.milliseconds];

            var qrstYMax = ToolExtensions.Clone(qrstR);
            // Peak over samples [q_begin, s_end). The slice must be non-empty and must lie within
            // qrstR.
            qrstYMax = qrstYMax.GetRange(vcgInfo.q_begin, vcgInfo.s_end - vcgInfo.q_begin);
            reportInfo.QRSMaxA = ReportExtensions.ToReportText(qrstYMax.Max() * 0.001, 3, ": " + Langs[Strings.millivolt]);
            // Duration of the span from s_end to t_end, in milliseconds.
            reportInfo.STTRt = (vcgInfo.t_end - vcgInfo.s_end) * 1000 / vcgInfo.fs + ": " +
                               Langs[Strings.milliseconds];

            var qrstTMax = ToolExtensions.Clone(qrstR);
            // GetRange throws when the range runs past the list end. When t_end exceeds the sample
            // count, "--" is shown in place of an amplitude.
            if (vcgInfo.t_end > qrstTMax.Count)
            {
                reportInfo.STTMaxA = "--";
            }
            else
            {
                qrstTMax = qrstTMax.GetRange(vcgInfo.s_end, vcgInfo.t_end - vcgInfo.s_end);
                reportInfo.STTMaxA = ReportExtensions.ToReportText(qrstTMax.Max() * 0.001, 3, ": " + Langs[Strings.millivolt]);
            }

            // The parsed JSON is kept in DataInfo so that drawBottomParas and drawRightParas can
            // read plans, crosses and the boundaries later.
            reportInfo.DataInfo = vcgInfo;
            nRet = 1;
            return nRet;
        }

        /// <summary>
        /// VCG图
        /// </summary>
        /// <param name="g"></param>
        /// <param name="title"></param>
        /// <param name="gain"></param>
        /// <param name="rect"></param>
        /// <param name="sizeScale"></param>
        /// <param name="pixScale"></param>
        /// <param name="infoFont"></param>
        /// <param name="vectorData">坐标数据集</param>
        /// <param name="innerRectScale"></param>
        public static void drawVectorLoop(object g, object title, float gain, Rectangle rect, float sizeScale, float pixScale, object infoFont, object vectorData, float innerRectScale = 0.8f)
        {
            // g must be a Graphics and vectorData a Point[]. The point array must be non-empty, or
            // the Min/Max calls below throw.
            Graphics graphics = (Graphics)g; // 绘图图面
            Point[] points = (Point[])vectorData;

            // 坐标系内框长宽收敛比
            float rectWithScale = rect.Width * (1 - innerRectScale) / 2;
            float rectHeightScale = rect.Height * (1 - innerRectScale) / 2;
            // Each side of rect shrinks by half of (1 - innerRectScale) of its size. Example: a
            // 500x400 rect with 0.8 loses 50 px on the left and right and 40 px on the top and
            // bottom, leaving a 400x320 inner box.
            Rectangle innerRect = Rectangle.Inflate(rect, -(int)rectWithScale, -(int)rectHeightScale);
            // 获取极值
            int minX = points.Min(p => p.X);
            int maxX = points.Max(p => p.X);
            int minY = points.Min(p => p.Y);
            int maxY = points.Max(p => p.Y);
            float widScale, heiScale;
            // The smaller of the two scales is applied to both axes, so the loop fits both ways
            // without distortion. Example: inner 400x320 with spans 200 and 80 gives 2 and 4, and
            // both become 2.
            widScale = ((float)innerRect.Width) / (maxX - minX);
            heiScale = ((float)innerRect.Height) / (maxY - minY);
            if (widScale < heiScale)
            {
                heiScale = widScale;
            }
            else
            {
                widScale = heiScale;
            }

            // 坐标原点
            PointF PointInt = new PointF(innerRect.Left + (0 - minX) * widScale, innerRect.Top + (0 - minY) * heiScale);

            // The origin PointInt is where data (0,0) lands: inner left/top plus -min * scale.
            // Example: minX -100 at scale 2 puts it 200 px right of the inner left edge. Clipping
            // keeps the grid circles and rays, which reach far past the box, inside rect.
            graphics.SetClip(rect);

            // Dash unit of the grid and loop patterns: the full pixScale when sizeScale is below
            // 1, otherwise half of it.
            float linePenSize = 0;
            if (sizeScale < 1)
            {
                linePenSize = pixScale;
            }
            else
            {
                linePenSize = pixScale / 2;
            }

            // Rings start at 5 * pixScale and step by the same amount. longAng, twice the rect
            // diagonal, bounds both the ring radius and the ray length so they reach beyond every
            // corner of the box from an origin inside it.
            float subWidth = pixScale * 5;
            float longAng = (float)Math.Sqrt(Math.Pow(rect.Width, 2) + Math.Pow(rect.Height, 2)) * 2;

            // Grid pen width scales with sizeScale. Its colour is derived from PRINT_GRID_COLOR
            // through GetColorPlus.
            using (Pen dashPen =
                   new Pen(Fennemex.Utilities.PubFuns.GetColorPlus(SysConstants.PRINT_GRID_COLOR, 0, 60, 60, 60),
                       2 * sizeScale))
            {
                // The pattern alternates a dash equal to the pen width with a gap of linePenSize
                // minus that width. Example: width 2 and linePenSize 4 give 2 on, 2 off.
                dashPen.DashPattern = new float[]
                    { dashPen.Width, linePenSize - dashPen.Width, dashPen.Width, linePenSize - dashPen.Width };

                // Concentric circles are centred on the data origin, not on the rect centre.
                while (subWidth < longAng)
                {
                    RectangleF ptEllRect = new RectangleF(PointInt.X - subWidth, PointInt.Y - subWidth,
                        2 * subWidth, 2 * subWidth);
                    graphics.DrawEllipse(dashPen, ptEllRect);
                    subWidth += pixScale * 5;
                }

                double angle;
                // Twelve rays, one every 30 degrees. The Y term is subtracted because screen Y
                // grows downward, so increasing angles turn counterclockwise on the page.
                for (int i = 0; i < 360; i = i + 30)
                {
                    angle = i * Math.PI / 180;
                    PointF ptRel = new PointF(
                        (float)(PointInt.X + longAng * Math.Cos(angle)),
                        (float)(PointInt.Y - longAng * Math.Sin(angle)));
                    graphics.DrawLine(dashPen, PointInt, ptRel);
                }
            }

            // The clip is removed before the loop and labels are drawn, so they are not limited to
            // rect.
            graphics.ResetClip(); // 清除当前剪切区域

            using (Pen pen = new Pen(Color.Black, 3 * sizeScale))
            {
                // 坐标系内点：叠加偏移量，再根据坐标系尺度比例调整
                PointF[] pointFData = new PointF[points.Length];
                // Each point is mapped with the same origin and uniform scale as the grid. Y is
                // added without inversion, so a larger data Y lands lower on the page.
                for (int i = 0; i < points.Length; i++)
                {
                    pointFData[i].X = PointInt.X + (points[i].X - 0) * widScale;
                    pointFData[i].Y = PointInt.Y + (points[i].Y - 0) * heiScale;
                }

                //绘制环内线
                pen.DashPattern = new float[] { linePenSize, linePenSize, linePenSize, linePenSize };
                // DrawClosedCurve joins the last point back to the first with a smooth curve,
                // drawn with a dash pattern of equal on/off lengths.
                graphics.DrawClosedCurve(pen, pointFData);
            }

            // The title uses the default top-left placement in rect. The gain text uses Far/Far,
            // putting it at the bottom right.
            using (StringFormat stringFormat = new StringFormat())
            {
                stringFormat.Alignment = StringAlignment.Far;
                stringFormat.LineAlignment = StringAlignment.Far;
                graphics.DrawString((string)title, (Font)infoFont, Brushes.Black, rect);
                // The gain is formatted with "#,##0.0" and "mV" appended, and the result is used
                // as a Langs key. Example: gain 1 gives the key "1.0mV".
                graphics.DrawString(CommonValues.Langs[gain.ToString("#,##0.0") + "mV"], (Font)infoFont, Brushes.Black,
                    rect, stringFormat);
            }
        }

        /// <summary>
        /// Lays out a five-band table. Band 0 holds the loop names, band 1 the plane names, bands
        /// 2-3 the direction row and band 4 the max-vector row, across nine columns of three planes
        /// for each of three loops. vcgInfo must be a VcgReportInfo already filled by
        /// SetReportInfo.
        /// </summary>
        public static void drawBottomParas(object g, Rectangle rect, float sizeScale, float pixScale, object infoFont, object vcgInfo)
        {
            Graphics graphics = (Graphics)g;
            Font font = (Font)infoFont;

            // Rectangle is a struct passed by value, so the 5 * pixScale shift affects only this
            // method's copy.
            rect.Offset((int)(pixScale * 5), 0);
            var Langs = CommonValues.Langs;
            // Band height is a fifth of the area. Example: a height of 100 gives 20 px bands, with
            // the direction row at y + 40 and the vector row at y + 80.
            int nHeiFix = rect.Height / 5;

            using (Brush brush = new SolidBrush(Color.Black))
            {
                using (StringFormat stringFormat = new StringFormat())
                {
                    stringFormat.LineAlignment = StringAlignment.Center; // 垂直方向中央对齐

                    Point dirPt = new Point(rect.X, rect.Y + 2 * nHeiFix);
                    Point vectorPt = new Point(rect.X, rect.Y + 4 * nHeiFix);
                    string strDirection = Langs[Strings.runDirection] + Langs[Strings.colon];
                    string strMaxVector = Langs[Strings.maxVector] + Langs[Strings.colon];
                    // The label column is as wide as the longer of the two row labels, so both
                    // rows' values start at the same x.
                    float fStr1Wid = ReportHandler.GetMaxWidth(new[] { strDirection, strMaxVector }, graphics, font);
                    RectangleF rectDraw = new RectangleF(dirPt.X, dirPt.Y, fStr1Wid, 2 * nHeiFix);

                    float fStart = fStr1Wid + rect.Left;
                    // The space after the labels is split into three loop columns and nine plane
                    // columns. Example: width 900, Left 0 and a 180 px label give loop columns of
                    // 240 and plane columns of 80.
                    int nLoopWid = (int)((rect.Width - fStart) / 3);
                    int nWdiTmp = (int)((rect.Width - fStart) / 9);

                    // 环名称
                    Point Pt1 = new Point((int)(fStart + 3 * pixScale), rect.Y);
                    // Loop names sit nLoopWid apart, starting 3 * pixScale after the label column.
                    Point Pt2 = new Point(Pt1.X + nLoopWid, rect.Y);
                    Point Pt3 = new Point(Pt1.X + nLoopWid * 2, rect.Y);
                    graphics.DrawString(Langs[Strings.pLoop], font, brush, Pt1);
                    graphics.DrawString(Langs[Strings.qrsLoop], font, brush, Pt2);
                    graphics.DrawString(Langs[Strings.tLoop], font, brush, Pt3);

                    // 各环下的平面名称
                    string[] strMx = { Langs[Strings.frontalPlane], Langs[Strings.horizontalPlane], Langs[Strings.sagittalPlane] };
                    // posX holds the x of all nine plane columns, filled loop by loop at index
                    // loop * 3 + plane. Measure i from getBottomMeasures is drawn at posX[i].
                    int[] posX = new int[9];
                    for (int i = 0; i < 3; i++)
                    {
                        Point PtA = new Point((int)(fStart + 3 * pixScale + i * nLoopWid), Pt1.Y + nHeiFix);
                        Point PtB = new Point(PtA.X + nWdiTmp, Pt1.Y + nHeiFix);
                        Point PtC = new Point(PtA.X + nWdiTmp * 2, Pt1.Y + nHeiFix);
                        graphics.DrawString(strMx[0], font, brush, PtA);
                        graphics.DrawString(strMx[1], font, brush, PtB);
                        graphics.DrawString(strMx[2], font, brush, PtC);
                        posX[i * 3] = PtA.X;
                        posX[i * 3 + 1] = PtB.X;
                        posX[i * 3 + 2] = PtC.X;
                    }

                    graphics.DrawString(strDirection, font, brush, rectDraw, stringFormat);

                    List<Tuple<string, string>> Valuestr = getBottomMeasures(vcgInfo);
                    bool bRlt = false;
                    // Each direction text gets a two-band box one plane column wide and may wrap
                    // into two lines. bRlt is overwritten on every pass, so it ends up holding the
                    // result for the last measure.
                    for (int i = 0; i < Valuestr.Count; i++)
                    {
                        // Each access to StringFormat.GenericTypographic returns a new object, so
                        // changing and disposing it here does not affect other users.
                        using (StringFormat strformat = StringFormat.GenericTypographic)
                        {
                            strformat.FormatFlags = StringFormatFlags.NoWrap;
                            strformat.LineAlignment = StringAlignment.Center;
                            strformat.Trimming = StringTrimming.Word;
                            Rectangle textRect = new Rectangle(posX[i], dirPt.Y, nWdiTmp, nHeiFix * 2);
                            bRlt = ReportHandler.DrawTextInTwoLines(graphics, Valuestr[i].Item1, font, brush, textRect, 0.75f, strformat);
                        }
                    }

                    float fVectorY = vectorPt.Y;
                    // When DrawTextInTwoLines returned true, the max-vector row moves down by
                    // pixScale.
                    if (bRlt)
                    {
                        fVectorY = fVectorY + pixScale;
                    }

                    // The row label and each value share fVectorY. Values are placed at the same
                    // nine posX columns as the directions.
                    graphics.DrawString(strMaxVector, font, brush, rect.X, fVectorY);
                    for (int i = 0; i < Valuestr.Count; i++)
                    {
                        graphics.DrawString(Valuestr[i].Item2, font, brush, posX[i], fVectorY);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the right-hand panel. With exportInfo it places patient, result, measurement and
        /// diagnosis boxes, side by side when vertical and stacked otherwise. Without exportInfo
        /// only the result block is drawn, at the top of rect. vcgInfo must be a VcgReportInfo
        /// prepared by SetReportInfo.
        /// </summary>
        public static void drawRightParas(object g, Rectangle rect, float sizeScale, float pixScale, int lineHeight, object infoFont, object exportInfo, object vcgInfo, int eSignHeight, bool vertical = false)
        {
            Graphics graphics = (Graphics)g;
            Font font = (Font)infoFont;
            var Langs = CommonValues.Langs;
            Rectangle resultRect = Rectangle.Empty;

            if (exportInfo != null)
            {
                Rectangle patient = Rectangle.Empty;
                Rectangle measurePara = Rectangle.Empty;
                Rectangle diagDoctor = Rectangle.Empty;
                if (vertical)
                {
                    resultRect = new Rectangle(rect.X, rect.Y, rect.Width / 2, rect.Height);
                    patient = new Rectangle(rect.Left + rect.Width / 2, rect.Y, rect.Width / 2, lineHeight * 6);
                    measurePara = new Rectangle(patient.Left, patient.Bottom, rect.Width / 2, lineHeight * 6);
                    // Vertical example: rect (0,0,800,600) with lineHeight 20 gives results in the
                    // left half, patient (400,0,400,120), measures (400,120,400,120) and diagnosis
                    // (400,240,400,360).
                    diagDoctor = new Rectangle(patient.Left, measurePara.Bottom, rect.Width / 2, rect.Height - measurePara.Bottom);
                    // In the vertical layout the line height is recomputed so the result block's
                    // 15 lines fill the full height. Example: 600 / 15 = 40.
                    lineHeight = resultRect.Height / 15;

                    using (Pen dashPen = new Pen(Color.Black, 2 * sizeScale))
                    {
                        float linePenSize = sizeScale < 1 ? pixScale : pixScale / 2;
                        dashPen.DashPattern = new[] { dashPen.Width, linePenSize - dashPen.Width, dashPen.Width, linePenSize - dashPen.Width };
                        // A dashed divider is drawn at x = rect.Width / 2, ending half a line
                        // above the bottom of the result box.
                        graphics.DrawLine(dashPen, rect.Width / 2, resultRect.Top, rect.Width / 2, resultRect.Bottom - lineHeight / 2);
                    }
                }
                else
                {
                    patient = new Rectangle(rect.X, rect.Y, rect.Width, lineHeight * 6);
                    resultRect = new Rectangle(rect.X, patient.Bottom + lineHeight, rect.Width, lineHeight * 15);
                    measurePara = new Rectangle(rect.X, resultRect.Bottom + lineHeight, rect.Width, lineHeight * 5);
                    // Stacked example: rect (0,0,400,1000) with lineHeight 20 gives patient at
                    // 0-120, results at 140-440, measures at 460-560, and diagnosis from 580 with
                    // height 1000 - 560 - 20 = 420.
                    diagDoctor = new Rectangle(rect.X, measurePara.Bottom + lineHeight, rect.Width, rect.Bottom - measurePara.Bottom - lineHeight);
                }

                ReportContent content = (ReportContent)exportInfo;
                drawPatientInfo(g, infoFont, patient, content.patientInfo);

                // Ten name/value pairs are built here. drawMeasureInfo puts the first five in its
                // left column and the last five in its right.
                VcgReportInfo reportInfo = (VcgReportInfo)vcgInfo;
                List<Tuple<string, string>> mainPara = new List<Tuple<string, string>>();
                mainPara.Add(new Tuple<string, string>(Langs[Strings.hr], reportInfo.HR));
                mainPara.Add(new Tuple<string, string>(Langs[Strings.pr], reportInfo.PR));
                mainPara.Add(new Tuple<string, string>(Langs[Strings.qrs], reportInfo.QRS));
                // The QT entry joins the QT text, stripped of Strings.milliseconds and trimmed, to
                // the QTC text with "°" between them.
                mainPara.Add(new Tuple<string, string>(Langs[Strings.qt],
                    reportInfo.QT.Replace(Strings.milliseconds, "").Trim() + "°" + reportInfo.QTC));
                mainPara.Add(new Tuple<string, string>(Langs[Strings.pLoopDuration], reportInfo.PRt));
                mainPara.Add(new Tuple<string, string>(Langs[Strings.pLoopMaxAmplitude], reportInfo.PMaxA));
                mainPara.Add(new Tuple<string, string>(Langs[Strings.qrsLoopDuration], reportInfo.QRSRt));
                mainPara.Add(new Tuple<string, string>(Langs[Strings.qrsLoopMaxAmplitude], reportInfo.QRSMaxA));
                mainPara.Add(new Tuple<string, string>(Langs[Strings.stTLoopDuration], reportInfo.STTRt));
                mainPara.Add(new Tuple<string, string>(Langs[Strings.stTLoopMaxAmplitude], reportInfo.STTMaxA));

                drawMeasureInfo(g, infoFont, pixScale, measurePara, mainPara);

                // Diagnosis text and any signature go in the remaining box, and vertical sets
                // where the signature sits.
                drawDiagInfo(g, infoFont, diagDoctor, eSignHeight, content.diagnosisData, vertical);
            }
            else
            {
                resultRect = new Rectangle(rect.X, rect.Y, rect.Width, lineHeight * 15);
            }

            using (Brush brush = new SolidBrush(Color.Black))
            {
                // 环名称
                Point loopPt1 = new Point(resultRect.X, resultRect.Y + lineHeight);
                // Rows are counted in lineHeight steps from the top of resultRect. Row 0 is left
                // for the column titles and rows 1-3 carry the three loop labels.
                Point loopPt2 = new Point(resultRect.X, resultRect.Y + lineHeight * 2);
                Point loopPt3 = new Point(resultRect.X, resultRect.Y + lineHeight * 3);
                graphics.DrawString(Langs[Strings.pLoop], font, brush, loopPt1);
                graphics.DrawString(Langs[Strings.qrsLoop], font, brush, loopPt2);
                graphics.DrawString(Langs[Strings.tLoop], font, brush, loopPt3);
                float loopNameWid = ReportHandler.GetMaxWidth(
                    new[] { Langs[Strings.pLoop], Langs[Strings.qrsLoop], Langs[Strings.tLoop] }, graphics, font);

                // The three column titles: area percentages, QRS-T angle and QRS end vector.
                string[] titles =
                {
                    Langs[Strings.areaPercent] + Langs[Strings.colon],
                    Langs[Strings.qrsTAngle] + Langs[Strings.colon],
                    Langs[Strings.qrsEndVector] + Langs[Strings.colon]
                };
                // Value columns start a small gap to the right of the widest loop name.
                int space = (int)(pixScale * 4);
                int startX = (int)(resultRect.X + loopNameWid + space);

                Point[] titlePts = new Point[3];
                Rectangle[] titleRects = new Rectangle[3];
                using (StringFormat strFormat = StringFormat.GenericTypographic)
                {
                    strFormat.FormatFlags = StringFormatFlags.NoWrap;
                    strFormat.LineAlignment = StringAlignment.Far;
                    strFormat.Trimming = StringTrimming.Word;
                    // Each column is as wide as its title plus the gap, capped at a third of the
                    // width beside the loop names. Example: a title 100 px wide, space 8 and 180
                    // px available give 108. Each column starts one gap after the previous one.
                    for (int i = 0; i < titles.Length; i++)
                    {
                        SizeF size = graphics.MeasureString(titles[i], font, 0, strFormat);
                        int colWidth = (int)Math.Min(size.Width + space, (resultRect.Width - loopNameWid) / 3f);
                        int colX = i == 0 ? startX : titleRects[i - 1].Right + space;
                        titlePts[i] = new Point(colX, resultRect.Y);
                        // The title box starts one line above resultRect.Y and is two lines tall.
                        // With LineAlignment Far, single-line titles sit on row 0 and two-line
                        // titles rise above it.
                        titleRects[i] = new Rectangle(colX, resultRect.Y - lineHeight, colWidth, lineHeight * 2);
                        ReportHandler.DrawTextInTwoLines(graphics, titles[i], font, brush, titleRects[i], 0.75f, strFormat);
                    }
                }

                // Tuple i from getRightMeasuresPart1 goes under title column i. Its three items
                // are placed on the three loop rows below.
                List<Tuple<string, string, string>> part1 = getRightMeasuresPart1(vcgInfo);
                for (int i = 0; i < part1.Count; i++)
                {
                    graphics.DrawString(part1[i].Item1, font, brush, titlePts[i].X, titlePts[i].Y + lineHeight);
                    graphics.DrawString(part1[i].Item2, font, brush, titlePts[i].X, titlePts[i].Y + lineHeight * 2);
                    graphics.DrawString(part1[i].Item3, font, brush, titlePts[i].X, titlePts[i].Y + lineHeight * 3);
                }

                // QRS环瞬间向量
                Point qrsTitlePt = new Point(resultRect.X, (int)(loopPt3.Y + lineHeight * 1.5));
                // The QRS instant-vector section starts 1.5 lines below the third loop label.
                graphics.DrawString("[" + Langs[Strings.qrsInstantVector] + "]", font, brush, qrsTitlePt);
                Point qrsLoopPt1 = new Point(resultRect.X, qrsTitlePt.Y + lineHeight * 2);
                Point qrsLoopPt2 = new Point(resultRect.X, qrsTitlePt.Y + lineHeight * 3);
                Point qrsLoopPt3 = new Point(resultRect.X, qrsTitlePt.Y + lineHeight * 4);
                graphics.DrawString(Langs[Strings.pLoop], font, brush, qrsLoopPt1);
                graphics.DrawString(Langs[Strings.qrsLoop], font, brush, qrsLoopPt2);
                graphics.DrawString(Langs[Strings.tLoop], font, brush, qrsLoopPt3);

                // Four equal time columns span from the first title column to the right edge. A
                // negative width falls back to the small gap.
                int colWid = (resultRect.Right - titlePts[0].X) / 4;
                if (colWid < 0)
                {
                    colWid = space;
                }

                Point qrsStart = new Point(titlePts[0].X, qrsTitlePt.Y + lineHeight);
                Point[] qrsPts =
                {
                    qrsStart,
                    new Point(qrsStart.X + colWid, qrsStart.Y),
                    new Point(qrsStart.X + colWid * 2, qrsStart.Y),
                    new Point(qrsStart.X + colWid * 3, qrsStart.Y)
                };
                // The headers for the four QRS columns must stay in step with the 10 ms steps used
                // by getRightMeasuresPart2 type 0.
                graphics.DrawString(Langs[Strings.ms10], font, brush, qrsPts[0]);
                graphics.DrawString(Langs[Strings.ms20], font, brush, qrsPts[1]);
                graphics.DrawString(Langs[Strings.ms30], font, brush, qrsPts[2]);
                graphics.DrawString(Langs[Strings.ms40], font, brush, qrsPts[3]);

                // Four tuples come back, one per time step. Their items are the three plane
                // values, shown on the three rows below the header.
                List<Tuple<string, string, string>> qrsVectors = getRightMeasuresPart2(vcgInfo, 0);
                for (int i = 0; i < qrsVectors.Count; i++)
                {
                    graphics.DrawString(qrsVectors[i].Item1, font, brush, qrsPts[i].X, qrsPts[i].Y + lineHeight);
                    graphics.DrawString(qrsVectors[i].Item2, font, brush, qrsPts[i].X, qrsPts[i].Y + lineHeight * 2);
                    graphics.DrawString(qrsVectors[i].Item3, font, brush, qrsPts[i].X, qrsPts[i].Y + lineHeight * 3);
                }

                // ST-T环瞬间向量
                Point sttTitlePt = new Point(resultRect.X, (int)(qrsLoopPt3.Y + lineHeight * 1.5));
                // The ST-T section repeats the QRS layout directly below it, with 20 ms steps
                // after the QRS end.
                graphics.DrawString("[" + Langs[Strings.stTInstantVector] + "]", font, brush, sttTitlePt);
                Point sttLoopPt1 = new Point(resultRect.X, sttTitlePt.Y + lineHeight * 2);
                Point sttLoopPt2 = new Point(resultRect.X, sttTitlePt.Y + lineHeight * 3);
                Point sttLoopPt3 = new Point(resultRect.X, sttTitlePt.Y + lineHeight * 4);
                graphics.DrawString(Langs[Strings.pLoop], font, brush, sttLoopPt1);
                graphics.DrawString(Langs[Strings.qrsLoop], font, brush, sttLoopPt2);
                graphics.DrawString(Langs[Strings.tLoop], font, brush, sttLoopPt3);

                Point sttStart = new Point(titlePts[0].X, sttTitlePt.Y + lineHeight);
                Point[] sttPts =
                {
                    sttStart,
                    new Point(sttStart.X + colWid, sttStart.Y),
                    new Point(sttStart.X + colWid * 2, sttStart.Y),
                    new Point(sttStart.X + colWid * 3, sttStart.Y)
                };
                graphics.DrawString(Langs[Strings.ms20], font, brush, sttPts[0]);
                graphics.DrawString(Langs[Strings.ms40], font, brush, sttPts[1]);
                graphics.DrawString(Langs[Strings.ms60], font, brush, sttPts[2]);
                graphics.DrawString(Langs[Strings.ms80], font, brush, sttPts[3]);

                // Type 1 samples at 20, 40, 60 and 80 ms after s_end, matching the headers above.
                List<Tuple<string, string, string>> sttVectors = getRightMeasuresPart2(vcgInfo, 1);
                for (int i = 0; i < sttVectors.Count; i++)
                {
                    graphics.DrawString(sttVectors[i].Item1, font, brush, sttPts[i].X, sttPts[i].Y + lineHeight);
                    graphics.DrawString(sttVectors[i].Item2, font, brush, sttPts[i].X, sttPts[i].Y + lineHeight * 2);
                    graphics.DrawString(sttVectors[i].Item3, font, brush, sttPts[i].X, sttPts[i].Y + lineHeight * 3);
                }
            }
        }

        /// <summary>
        /// 绘制病人信息
        /// </summary>
        /// <param name="g"></param>
        /// <param name="infoFont"></param>
        /// <param name="patientRect"></param>
        /// <param name="patInfo"></param>
        private static void drawPatientInfo(object g, object infoFont, Rectangle patientRect, object patInfo)
        {
            // Six label rows and six value rows share one row height. Labels take a column as wide
            // as the widest label, and values fill the rest of the width.
            var Langs = CommonValues.Langs;
            patientInfo info = (patientInfo)patInfo;

            // 左边行字段对应信息
            string col1val1 = Langs[Strings.id];
            // Label order must match the value order in col2 below, because rows are paired by
            // index.
            string col1val2 = Langs[Strings.name];
            string col1val3 = Langs[Strings.sex];
            string col1val4 = Langs[Strings.age];
            string col1val5 = Langs[Strings.department];
            string col1val6 = Langs[Strings.number];
            string[] col1 = { col1val1, col1val2, col1val3, col1val4, col1val5, col1val6 };

            // 文字与参数值之间隔离
            float emptyLen = ReportHandler.GetMaxWidth(col1, (Graphics)g, (Font)infoFont);
            // The integer division happens before the float conversion. Example: a height of 125
            // gives 20 per row, not 20.8.
            float height = patientRect.Height / 6;

            using (StringFormat strFormat = new StringFormat())
            {
                strFormat.LineAlignment = StringAlignment.Center; // 垂直方向中央对齐
                strFormat.Alignment = StringAlignment.Near;

                using (Brush brush = new SolidBrush(Color.Black))
                {
                    for (int i = 0; i < col1.Length; i++)
                    {
                        RectangleF drawRect = new RectangleF(patientRect.X, patientRect.Y + height * i, emptyLen, height);
                        ((Graphics)g).DrawString(col1[i], (Font)infoFont, brush, drawRect, strFormat);
                    }
                }

                // 右边行
                string col2val1 = Langs[Strings.colon] + ": " + info.pid;
                // Every value is prefixed with the localized colon entry followed by ": ".
                string col2val2 = Langs[Strings.colon] + ": " + info.name;
                // info.gender is used directly as an index into SysConstants.Genders.
                string col2val3 = Langs[Strings.colon] + ": " + SysConstants.Genders[info.gender];
                string col2val4;
                // When LanguageID is 1049, the age unit comes from GetAgeUnits, which is also
                // given the age text. Otherwise it is looked up in SysConstants.AgeUnits by
                // ageUnit. An age of zero or less leaves only the prefix.
                if (CommonValues.LanguageID == 1049)
                {
                    col2val4 = Langs[Strings.colon] + ": " +
                               ((info.age > 0)
                                   ? info.age.ToString() + CommonFuns.GetAgeUnits(info.ageUnit, info.age.ToString())
                                   : string.Empty);
                }
                else
                {
                    col2val4 = Langs[Strings.colon] + ": " +
                               ((info.age > 0)
                                   ? info.age.ToString() + SysConstants.AgeUnits[info.ageUnit]
                                   : string.Empty);
                }

                string col2val5 = Langs[Strings.colon] + ": " + info.department; // 科别
                string col2val6 = Langs[Strings.colon] + ": " + info.bedNo; // 病案号
                string[] col2 = { col2val1, col2val2, col2val3, col2val4, col2val5, col2val6 };

                // The value column starts right after the label column and takes the remaining
                // width.
                float valueWidth = patientRect.Width - emptyLen;
                using (Brush brush = new SolidBrush(Color.Black))
                {
                    for (int i = 0; i < col2.Length; i++)
                    {
                        RectangleF drawRect = new RectangleF(patientRect.X + emptyLen, patientRect.Y + height * i, valueWidth, height);
                        ((Graphics)g).DrawString(col2[i], (Font)infoFont, brush, drawRect, strFormat);
                    }
                }
            }
        }

        /// <summary>
        /// 摆放测量值
        /// </summary>
        /// <param name="g"></param>
        /// <param name="infoFont"></param>
        /// <param name="pixScale"></param>
        /// <param name="measureRect"></param>
        /// <param name="measureList"></param>
        private static void drawMeasureInfo(object g, object infoFont, float pixScale, Rectangle measureRect,
            List<Tuple<string, string>> measureList)
        {
            // One header row plus the data rows, each Height / 6 tall. measureList must have an
            // even count: with 11 entries rowCount is 5, and index 10 would write rightNames[5]
            // past the array end.
            var langs = CommonValues.Langs;

            int lineHeight = measureRect.Height / 6;
            var columnGap = pixScale * 5;

            // The first half of the list goes to the left column and the second half to the right.
            // Example: 10 entries give 5 and 5.
            var rowCount = measureList.Count / 2;

            string[] leftNames = new string[rowCount];
            string[] leftValues = new string[rowCount];
            string[] rightNames = new string[rowCount];
            string[] rightValues = new string[rowCount];
            for (int i = 0; i < measureList.Count; i++)
            {
                if (i < rowCount)
                {
                    leftNames[i] = measureList[i].Item1;
                    leftValues[i] = measureList[i].Item2;
                    continue;
                }

                rightNames[i - rowCount] = measureList[i].Item1;
                rightValues[i - rowCount] = measureList[i].Item2;
            }

            // The left name column is one pixel wider than its widest name but capped at Width /
            // 3.5. Example: a width of 350 caps it at 100 px.
            var leftNameWidth = Math.Min(ReportHandler.GetMaxWidth(leftNames, (Graphics)g, (Font)infoFont) + 1, measureRect.Width / 3.5f);
            // The right block starts after the left names, the widest left value and a 5 *
            // pixScale gap. Long left values therefore push the right column over rather than
            // overlapping it.
            var rightNameWidth = ReportHandler.GetMaxWidth(rightNames, (Graphics)g, (Font)infoFont);
            var leftValueWidth = ReportHandler.GetMaxWidth(leftValues, (Graphics)g, (Font)infoFont);

            using (Brush brush = new SolidBrush(Color.Black))
            {
                using (StringFormat stringFormat = StringFormat.GenericTypographic)
                {
                    stringFormat.LineAlignment = StringAlignment.Near;
                    stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                    stringFormat.Trimming = StringTrimming.Word;

                    // The header is a literal Langs key wrapped in brackets, drawn at the top-left
                    // of the box.
                    var pointStart = new Point(measureRect.X, measureRect.Y);

                    ((Graphics)g).DrawString("[" + langs["测量值"] + "]", (Font)infoFont, brush,
                        pointStart);
                    // Left names may wrap to two lines inside a two-row box. The value starts at
                    // the capped name width, on the first line.
                    for (int i = 0; i < leftNames.Length; i++)
                    {
                        var leftLabelStart = new Point(measureRect.X, pointStart.Y + lineHeight * (i + 1));
                        var drawRect = new Rectangle(measureRect.X, leftLabelStart.Y, (int)leftNameWidth, lineHeight * 2);
                        ReportHandler.DrawTextInTwoLines((Graphics)g, leftNames[i], (Font)infoFont, brush, drawRect, 0.75f,
                            stringFormat);

                        var rightLabelStart = new Point(leftLabelStart.X + (int)leftNameWidth, leftLabelStart.Y);
                        ((Graphics)g).DrawString(leftValues[i], (Font)infoFont, brush, rightLabelStart);
                    }

                    for (int i = 0; i < rightNames.Length; i++)
                    {
                        // Right names are drawn on a single line and are not wrapped, unlike the
                        // left names.
                        var leftLabelStart = new Point((int)(measureRect.X + leftNameWidth + leftValueWidth + columnGap),
                            pointStart.Y + lineHeight * (i + 1));
                        ((Graphics)g).DrawString(rightNames[i], (Font)infoFont, brush, leftLabelStart);

                        var rightLabelStart = new Point(leftLabelStart.X + (int)rightNameWidth, leftLabelStart.Y);
                        ((Graphics)g).DrawString(rightValues[i], (Font)infoFont, brush, rightLabelStart);
                    }
                }
            }
        }

        /// <summary>
        /// 若vertical为true，签名区在右侧，否则签名区在底部
        /// </summary>
        /// <param name="g"></param>
        /// <param name="infoFont"></param>
        /// <param name="diagRect"></param>
        /// <param name="eSignatureHeight"></param>
        /// <param name="diagInfo"></param>
        /// <param name="vertical"></param>
        private static void drawDiagInfo(object g, object infoFont, Rectangle diagRect, int eSignatureHeight, object diagInfo, bool vertical)
        {
            // A bold font 1.1 times the given size is created here. It is disposed in the finally
            // block together with the brush.
            var Langs = CommonValues.Langs;
            Graphics graphics = (Graphics)g;

            //1.8中英文切换诊断样式英文下报告诊断样式有遮挡；需要把字体调大点解决
            Font infoFontNew = new Font(((Font)infoFont).FontFamily, ((Font)infoFont).Size * 1.1f, FontStyle.Bold);
            string signStr = Langs[Strings.firstDiagDoc] + Langs[Strings.colon];
            Brush brush = null;
            try
            {
                brush = new SolidBrush(Color.Black);
                int signZone = 0;
                // The signature area is drawn only when SignaturePosition is 0. Otherwise signZone
                // stays 0 and the diagnosis text gets the full remaining height.
                if (CommonValues.SignaturePosition == 0)
                {
                    // GetSignContentHeight returns the height reserved for the signature. It also
                    // returns, through out parameters, the label width and the path of a signature
                    // image, if there is one.
                    signZone = ReportHandler.GetSignContentHeight(graphics, signStr, infoFontNew,
                        (ecgdiagnosis)diagInfo, diagRect, eSignatureHeight, out int signWidth, out _, out string resultFilePath, true);

                    Rectangle eSignRect;
                    if (vertical)
                    {
                        // Vertical: the signature box is twice the label width and sits at the top
                        // right of diagRect. Otherwise it is a full-width strip along the bottom.
                        eSignRect = new Rectangle(diagRect.Right - (2 * signWidth), diagRect.Top, 2 * signWidth, signZone);
                    }
                    else
                    {
                        eSignRect = new Rectangle(diagRect.X, diagRect.Bottom - signZone, diagRect.Width, signZone);
                    }

                    using (StringFormat strformat = new StringFormat())
                    {
                        strformat.LineAlignment = StringAlignment.Center;
                        graphics.DrawString(signStr, infoFontNew, brush, eSignRect, strformat);
                    }

                    // The image is drawn only when a path came back. It is fitted to
                    // eSignatureHeight and placed one label width right of the box start.
                    if (!string.IsNullOrEmpty(resultFilePath))
                    {
                        using (var image = CommonFuns.GetFittedImage(resultFilePath, 0, eSignatureHeight))
                        {
                            graphics.DrawImage(image, eSignRect.X + signWidth, eSignRect.Y);
                        }
                    }
                }

                // The prompt line is drawn at the top-left, and its measured height pushes the
                // diagnosis text down.
                string diagMsg = Langs[Strings.kInputDiag];
                float diagMsgHeight = graphics.MeasureString(diagMsg, infoFontNew).Height;
                graphics.DrawString(diagMsg, infoFontNew, brush, (PointF)diagRect.Location);

                string resultStr = null;
                if (diagInfo != null)
                {
                    // "@BR@" markers in the stored result become line breaks. A null diagInfo or a
                    // null result leaves resultStr null.
                    resultStr = ((ecgdiagnosis)diagInfo).diagnosticResult?.Replace("@BR@", "\n");
                }

                // The diagnosis text box lies between the prompt and the signature zone. Example:
                // height 400, prompt 20 and signZone 60 leave 320.
                RectangleF diagRectNew = new RectangleF(diagRect.X, diagRect.Y + diagMsgHeight, diagRect.Width, diagRect.Height - diagMsgHeight - signZone);
                // NoClip with Trimming None lets long text run past the box instead of being cut
                // off.
                using (var strformat = new StringFormat(StringFormatFlags.NoClip))
                {
                    strformat.LineAlignment = StringAlignment.Near;
                    strformat.Alignment = StringAlignment.Near;
                    strformat.Trimming = StringTrimming.None;
                    graphics.DrawString(resultStr, (Font)infoFont, brush, diagRectNew, strformat);
                }
            }
            finally
            {
                if (brush != null)
                {
                    brush.Dispose();
                }

                infoFontNew.Dispose();
            }
        }

        /// <summary>
        /// Builds the three rows of the result block: area percentages, QRS-T angle and QRS end
        /// vector. Each row is a tuple of the Y, Z and X plane values, taken from plans.XY, XZ and
        /// ZY respectively.
        /// </summary>
        private static List<Tuple<string, string, string>> getRightMeasuresPart1(object vcgInfo)
        {
            var rows = new List<Tuple<string, string, string>>();

            var qBegin = ((VcgReportInfo)vcgInfo).DataInfo.q_begin;
            var sEnd = ((VcgReportInfo)vcgInfo).DataInfo.s_end;
            var tEnd = ((VcgReportInfo)vcgInfo).DataInfo.t_end;

            var YTheta = getPlanDataTheta(vcgInfo, 0);
            var YArea = getPlanDataArea(vcgInfo, 0);
            var YR = getPlanDataR(vcgInfo, 0);
            var ZTheta = getPlanDataTheta(vcgInfo, 1);
            var ZArea = getPlanDataArea(vcgInfo, 1);
            var ZR = getPlanDataR(vcgInfo, 1);
            var XTheta = getPlanDataTheta(vcgInfo, 2);
            var XArea = getPlanDataArea(vcgInfo, 2);
            var XR = getPlanDataR(vcgInfo, 2);

            // getAreaPercent rewrites negative angles in [qBegin, sEnd) to 0-359 inside the theta
            // arrays it is given. The getQrstAngel calls below therefore see those normalized
            // values.
            var QRSTDataY = getAreaPercent(YTheta, YArea, qBegin, sEnd);
            var QRSTDataZ = getAreaPercent(ZTheta, ZArea, qBegin, sEnd);
            var QRSTDataX = getAreaPercent(XTheta, XArea, qBegin, sEnd);

            var areaPercents = new Tuple<string, string, string>(QRSTDataY, QRSTDataZ, QRSTDataX);
            // The QRS-T angle is computed per plane from the peak vectors of the QRS and ST-T
            // spans.
            var QRSTLoopAngleY = getQrstAngel(YR, YTheta, qBegin, sEnd, tEnd);
            var QRSTLoopAngleZ = getQrstAngel(ZR, ZTheta, qBegin, sEnd, tEnd);
            var QRSTLoopAngleX = getQrstAngel(XR, XTheta, qBegin, sEnd, tEnd);
            var QRSTLoopAngleInfo =
                new Tuple<string, string, string>(QRSTLoopAngleY, QRSTLoopAngleZ, QRSTLoopAngleX);

            // The end vector is taken at sample sEnd: R / 1000, rounded to 3 places away from
            // zero, then "°", then the angle. Example: R 1234 with angle 45 gives "1.234°45".
            var endVectors = new Tuple<string, string, string>(Math.Round(YR[sEnd] / 1000d, 3, MidpointRounding.AwayFromZero) +
                                                                "°" + YTheta[sEnd],
                Math.Round(ZR[sEnd] / 1000d, 3, MidpointRounding.AwayFromZero) + "°" + ZTheta[sEnd],
                Math.Round(XR[sEnd] / 1000d, 3, MidpointRounding.AwayFromZero) + "°" + XTheta[sEnd]);

            rows.Add(areaPercents);
            rows.Add(QRSTLoopAngleInfo);
            rows.Add(endVectors);
            return rows;
        }

        /// <summary>
        /// Returns four tuples of Y, Z and X instant vectors. Type 0 samples 10, 20, 30 and 40 ms
        /// after qBegin; any other type samples 20, 40, 60 and 80 ms after sEnd.
        /// </summary>
        private static List<Tuple<string, string, string>> getRightMeasuresPart2(object vcgInfo, int type)
        {
            var freq = ((VcgReportInfo)vcgInfo).DataInfo.fs;
            var qBegin = ((VcgReportInfo)vcgInfo).DataInfo.q_begin;
            var sEnd = ((VcgReportInfo)vcgInfo).DataInfo.s_end;

            var YR = getPlanDataR(vcgInfo, 0);
            var YTheta = getPlanDataTheta(vcgInfo, 0);
            var ZR = getPlanDataR(vcgInfo, 1);
            var ZTheta = getPlanDataTheta(vcgInfo, 1);
            var XR = getPlanDataR(vcgInfo, 2);
            var XTheta = getPlanDataTheta(vcgInfo, 2);
            var vectors = new List<Tuple<string, string, string>>();
            if (type == 0)
            {
                for (int i = 1; i <= 4; i++)
                {
                    // The multiplication happens before the division to keep integer precision.
                    // Example: qBegin 400 and fs 500 give 405, 410, 415 and 420. Each index must
                    // stay inside the plane arrays.
                    var index = qBegin + 10 * i * freq / 1000;
                    // R is divided by 1000 and rounded to 3 decimals with midpoints away from
                    // zero. Example: 12345 gives 12.345.
                    var Yv = Math.Round(YR[index] / 1000d, 3, MidpointRounding.AwayFromZero);
                    var Zv = Math.Round(ZR[index] / 1000d, 3, MidpointRounding.AwayFromZero);
                    var Xv = Math.Round(XR[index] / 1000d, 3, MidpointRounding.AwayFromZero);
                    vectors.Add(new Tuple<string, string, string>(Yv + "°" + YTheta[index],
                        Zv + "°" + ZTheta[index],
                        Xv + "°" + XTheta[index]));
                }
            }
            else
            {
                for (int i = 1; i <= 4; i++)
                {
                    // Example: sEnd 450 and fs 500 give 460, 470, 480 and 490.
                    var index = sEnd + 20 * i * freq / 1000;
                    var Yv = Math.Round(YR[index] / 1000d, 3, MidpointRounding.AwayFromZero);
                    var Zv = Math.Round(ZR[index] / 1000d, 3, MidpointRounding.AwayFromZero);
                    var Xv = Math.Round(XR[index] / 1000d, 3, MidpointRounding.AwayFromZero);
                    vectors.Add(new Tuple<string, string, string>(Yv + "°" + YTheta[index],
                        Zv + "°" + ZTheta[index],
                        Xv + "°" + XTheta[index]));
                }
            }

            return vectors;
        }

        /// <summary>
        /// Returns nine direction/max-vector pairs, grouped by plane in the order Y, Z, X. Within
        /// each plane they run P, QRS and ST-T. Each plane's area, R and angle arrays are built
        /// once and shared across its three segments.
        /// </summary>
        private static List<Tuple<string, string>> getBottomMeasures(object vcgInfo)
        {
            var measures = new List<Tuple<string, string>>();
            var ppBegin = ((VcgReportInfo)vcgInfo).DataInfo.p_begin;
            var ppEnd = ((VcgReportInfo)vcgInfo).DataInfo.p_end;
            var qBegin = ((VcgReportInfo)vcgInfo).DataInfo.q_begin;
            var sEnd = ((VcgReportInfo)vcgInfo).DataInfo.s_end;
            var tEnd = ((VcgReportInfo)vcgInfo).DataInfo.t_end;

            var YArea = getPlanDataArea(vcgInfo, 0);
            var YR = getPlanDataR(vcgInfo, 0);
            var YTheta = getPlanDataTheta(vcgInfo, 0);

            var ZArea = getPlanDataArea(vcgInfo, 1);
            var ZR = getPlanDataR(vcgInfo, 1);
            var ZTheta = getPlanDataTheta(vcgInfo, 1);

            var XArea = getPlanDataArea(vcgInfo, 2);
            var XR = getPlanDataR(vcgInfo, 2);
            var XTheta = getPlanDataTheta(vcgInfo, 2);

            // Each plane has its own list of crossing indexes, which getDirection uses to detect a
            // figure-eight loop.
            var QrsLoopIndexesY = ((VcgReportInfo)vcgInfo).DataInfo.crosses.XY;

            var QrsLoopIndexesZ = ((VcgReportInfo)vcgInfo).DataInfo.crosses.XZ;

            var QrsLoopIndexesX = ((VcgReportInfo)vcgInfo).DataInfo.crosses.ZY;

            string pMaxVectorY = string.Empty;
            // The P segment covers [p_begin, p_end), QRS covers [q_begin, s_end) and ST-T covers
            // [s_end, t_end).
            var pDirectionY = getDirection(QrsLoopIndexesY, YArea, ppBegin, ppEnd);
            var pMaxY = getMaxVector(YR, YTheta, ppBegin, ppEnd);
            // Max-vector text is R / 1000 rounded to 3 places, "°", then the angle at the sample
            // where R peaks.
            pMaxVectorY = Math.Round(pMaxY.Item1 / 1000d, 3, MidpointRounding.AwayFromZero) + "°" + pMaxY.Item2;
            var pMeasureY = new Tuple<string, string>(pDirectionY, pMaxVectorY);
            measures.Add(pMeasureY);

            string qrsMaxVectorY = string.Empty;
            var qrsDirectionY = getDirection(QrsLoopIndexesY, YArea, qBegin, sEnd);
            var qrsMaxY = getMaxVector(YR, YTheta, qBegin, sEnd);
            qrsMaxVectorY = Math.Round(qrsMaxY.Item1 / 1000d, 3, MidpointRounding.AwayFromZero) + "°" + qrsMaxY.Item2;
            var qrsMeasureY = new Tuple<string, string>(qrsDirectionY, qrsMaxVectorY);
            measures.Add(qrsMeasureY);

            string sttMaxVectorY = string.Empty;
            var sttDirectionY = getDirection(QrsLoopIndexesY, YArea, sEnd, tEnd);
            var sttMaxY = getMaxVector(YR, YTheta, sEnd, tEnd);
            sttMaxVectorY = Math.Round(sttMaxY.Item1 / 1000d, 3, MidpointRounding.AwayFromZero) + "°" + sttMaxY.Item2;
            var sttMeasureY = new Tuple<string, string>(sttDirectionY, sttMaxVectorY);
            measures.Add(sttMeasureY);

            string pMaxVectorZ = string.Empty;
            var pDirectionZ = getDirection(QrsLoopIndexesZ, ZArea, ppBegin, ppEnd);
            var pMaxZ = getMaxVector(ZR, ZTheta, ppBegin, ppEnd);
            pMaxVectorZ = Math.Round(pMaxZ.Item1 / 1000d, 3, MidpointRounding.AwayFromZero) + "°" + pMaxZ.Item2;
            var pMeasureZ = new Tuple<string, string>(pDirectionZ, pMaxVectorZ);
            measures.Add(pMeasureZ);

            string qrsMaxVectorZ = string.Empty;
            var qrsDirectionZ = getDirection(QrsLoopIndexesZ, ZArea, qBegin, sEnd);
            var qrsMaxZ = getMaxVector(ZR, ZTheta, qBegin, sEnd);
            qrsMaxVectorZ = Math.Round(qrsMaxZ.Item1 / 1000d, 3, MidpointRounding.AwayFromZero) + "°" + qrsMaxZ.Item2;
            var qrsMeasureZ = new Tuple<string, string>(qrsDirectionZ, qrsMaxVectorZ);
            measures.Add(qrsMeasureZ);

            string sttMaxVectorZ = string.Empty;
            var sttDirectionZ = getDirection(QrsLoopIndexesZ, ZArea, sEnd, tEnd);
            var sttMaxZ = getMaxVector(ZR, ZTheta, sEnd, tEnd);
            sttMaxVectorZ = Math.Round(sttMaxZ.Item1 / 1000d, 3, MidpointRounding.AwayFromZero) + "°" + sttMaxZ.Item2;
            var sttMeasureZ = new Tuple<string, string>(sttDirectionZ, sttMaxVectorZ);
            measures.Add(sttMeasureZ);

            string pMaxVectorX = string.Empty;
            var pDirectionX = getDirection(QrsLoopIndexesX, XArea, ppBegin, ppEnd);
            var pMaxX = getMaxVector(XR, XTheta, ppBegin, ppEnd);
            pMaxVectorX = Math.Round(pMaxX.Item1 / 1000d, 3, MidpointRounding.AwayFromZero) + "°" + pMaxX.Item2;
            var pMeasureX = new Tuple<string, string>(pDirectionX, pMaxVectorX);
            measures.Add(pMeasureX);

            string qrsMaxVectorX = string.Empty;
            var qrsDirectionX = getDirection(QrsLoopIndexesX, XArea, qBegin, sEnd);
            var qrsMaxX = getMaxVector(XR, XTheta, qBegin, sEnd);
            qrsMaxVectorX = Math.Round(qrsMaxX.Item1 / 1000d, 3, MidpointRounding.AwayFromZero) + "°" + qrsMaxX.Item2;
            var qrsMeasureX = new Tuple<string, string>(qrsDirectionX, qrsMaxVectorX);
            measures.Add(qrsMeasureX);

            string sttMaxVectorX = string.Empty;
            var sttDirectionX = getDirection(QrsLoopIndexesX, XArea, sEnd, tEnd);
            var sttMaxX = getMaxVector(XR, XTheta, sEnd, tEnd);
            sttMaxVectorX = Math.Round(sttMaxX.Item1 / 1000d, 3, MidpointRounding.AwayFromZero) + "°" + sttMaxX.Item2;
            var sttMeasureX = new Tuple<string, string>(sttDirectionX, sttMaxVectorX);
            measures.Add(sttMeasureX);
            return measures;
        }

        /// <summary>
        /// 根据十字交叉点判断环方向
        /// </summary>
        /// <param name="crossData"></param>
        /// <param name="planDataArea"></param>
        /// <param name="minVal"></param>
        /// <param name="maxVal"></param>
        /// <returns></returns>
        private static string getDirection(List<int> crossData, object planDataArea, int minVal, int maxVal)
        {
            // The result is figure-eight when every crossing index lies inside [minVal, maxVal].
            // Otherwise the sign of the summed area over [minVal, maxVal) decides: positive means
            // cw, and zero or negative means ccw. Example: crossings {410, 425} within 400-450
            // give figure-eight. crossData must be non-empty, or Max throws.
            var langs = CommonValues.Langs;

            string direction;
            if (crossData.Max() <= maxVal && crossData.Min() >= minVal)
            {
                direction = langs[Strings.figureEight];
            }
            else
            {
                direction = ((float[])planDataArea).Skip(minVal).Take(maxVal - minVal).Sum() > 0 ? langs[Strings.cw] : langs[Strings.ccw];
            }

            return direction;
        }

        /// <summary>
        /// Splits the QRS span's signed areas into four 90-degree quadrants by angle. Each
        /// quadrant's share of the total is returned as a percentage rounded to 2 decimals.
        /// </summary>
        private static string getAreaPercent(object planDataTheta, object planDataArea, int qBegin, int sEnd)
        {
            int[] thetaData = (int[])planDataTheta;
            float[] areaData = (float[])planDataArea;
            float area1 = 0;
            float area2 = 0;
            float area3 = 0;
            float area4 = 0;
            double totalArea = 0;
            string separator = string.Empty;

            for (int i = qBegin; i < sEnd; i++)
            {
                // Negative angles are shifted into 0-359 in place. Example: -30 becomes 330 and
                // lands in quadrant 4. Angles of 360 or more match no branch and are left out of
                // every sum.
                if (thetaData[i] < 0)
                {
                    thetaData[i] = 360 + thetaData[i];
                }

                if (thetaData[i] >= 0 && thetaData[i] < 90)
                {
                    area1 = area1 + areaData[i];
                }
                else if (thetaData[i] >= 90 && thetaData[i] < 180)
                {
                    area2 = area2 + areaData[i];
                }
                else if (thetaData[i] >= 180 && thetaData[i] < 270)
                {
                    area3 = area3 + areaData[i];
                }
                else if (thetaData[i] >= 270 && thetaData[i] < 360)
                {
                    area4 = area4 + areaData[i];
                }
            }

            // Each quadrant sum is made absolute only after its signed values are added, so
            // opposite-signed samples cancel within a quadrant.
            area1 = Math.Abs(area1);
            area2 = Math.Abs(area2);
            area3 = Math.Abs(area3);
            area4 = Math.Abs(area4);

            totalArea = area1 + area2 + area3 + area4;

            // The four numbers are joined with "," when the current culture's decimal separator is
            // ",", and with nothing otherwise. Example: sums 10, 30, 0 and 10 give 20, 60, 0 and
            // 20. If all four sums are zero, each ratio is 0/0 and yields NaN.
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                separator = ",";
            else
                separator = "";

            return Math.Round((area1 / totalArea) * 100, 2, MidpointRounding.AwayFromZero) + separator +
                   Math.Round((area2 / totalArea) * 100, 2, MidpointRounding.AwayFromZero) + separator +
                   Math.Round((area3 / totalArea) * 100, 2, MidpointRounding.AwayFromZero) + separator +
                   Math.Round((area4 / totalArea) * 100, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Takes the QRS peak angle minus the ST-T peak angle and folds it into -180..180. Example:
        /// 60 and 300 give (60 + 360 - 300) % 360 = 120. 300 and 10 give 290, which becomes -70.
        /// </summary>
        private static string getQrstAngel(object planDataR, object planDataTheta, int qBegin, int sEnd, int tEnd)
        {
            var qrsMax = getMaxVector(planDataR, planDataTheta, qBegin, sEnd);
            var sttMax = getMaxVector(planDataR, planDataTheta, sEnd, tEnd);
            int angle = (qrsMax.Item2 + 360 - sttMax.Item2) % 360;
            if (angle > 180) angle = angle - 360;
            return angle.ToString();
        }

        /// <summary>
        /// The peak R is searched over [minVal, maxVal). The angle scan also accepts index maxVal,
        /// and the last matching index wins. Example: R values 5, 9, 9, 3 from index 400 give max 9
        /// with the angle at 402. An empty range makes Max throw.
        /// </summary>
        private static Tuple<int, int> getMaxVector(object planDataR, object planDataTheta, int minVal, int maxVal)
        {
            int[] rData = (int[])planDataR;
            int[] thetaData = (int[])planDataTheta;
            int max = rData.Skip(minVal).Take(maxVal - minVal).Max();
            int theta = 0;
            for (int i = 0; i < rData.Length; i++)
            {
                if (rData[i] == max && i >= minVal && i <= maxVal)
                {
                    theta = thetaData[i];
                }
            }

            return new Tuple<int, int>(max, theta);
        }

        /// <summary>
        /// 获取环数据
        /// </summary>
        /// <param name="vcgInfo"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static int[] getPlanDataR(object vcgInfo, int type)
        {
            // Each plane list holds five values per sample. R is element 2 of each group, and the
            // (int) cast drops any fractional part. Type 0 reads XY, 1 reads XZ, 2 reads ZY, and
            // any other type returns null. Example: 15 values give 3 samples, and sample 1's R
            // sits at position 7.
            var plans = ((VcgReportInfo)vcgInfo).DataInfo.plans;
            if (type == 0)
            {
                var count = plans.XY.Count / 5;
                int[] R = new int[count];
                for (int i = 0; i < count; i++)
                {
                    R[i] = (int)plans.XY[5 * i + 2];
                }

                return R;
            }
            else if (type == 1)
            {
                var count = plans.XZ.Count / 5;
                int[] R = new int[count];
                for (int i = 0; i < count; i++)
                {
                    R[i] = (int)plans.XZ[5 * i + 2];
                }

                return R;
            }
            else if (type == 2)
            {
                var count = plans.ZY.Count / 5;
                int[] R = new int[count];
                for (int i = 0; i < count; i++)
                {
                    R[i] = (int)plans.ZY[5 * i + 2];
                }

                return R;
            }

            return null;
        }

        private static int[] getPlanDataTheta(object vcgInfo, int type)
        {
            // The angle is element 3 of each five-value group, with any fraction dropped by the
            // cast. A fresh array is returned on each call, so callers can modify it.
            var plans = ((VcgReportInfo)vcgInfo).DataInfo.plans;
            if (type == 0)
            {
                var count = plans.XY.Count / 5;
                int[] Theta = new int[count];
                for (int i = 0; i < count; i++)
                {
                    Theta[i] = (int)plans.XY[5 * i + 3];
                }

                return Theta;
            }
            else if (type == 1)
            {
                var count = plans.XZ.Count / 5;
                int[] Theta = new int[count];
                for (int i = 0; i < count; i++)
                {
                    Theta[i] = (int)plans.XZ[5 * i + 3];
                }

                return Theta;
            }
            else if (type == 2)
            {
                var count = plans.ZY.Count / 5;
                int[] Theta = new int[count];
                for (int i = 0; i < count; i++)
                {
                    Theta[i] = (int)plans.ZY[5 * i + 3];
                }

                return Theta;
            }

            return null;
        }

        private static float[] getPlanDataArea(object vcgInfo, int type)
        {
            // The area is element 4 of each five-value group and is kept as float, so its sign
            // survives for the direction and quadrant sums.
            var plans = ((VcgReportInfo)vcgInfo).DataInfo.plans;
            if (type == 0)
            {
                var count = plans.XY.Count / 5;
                float[] Area = new float[count];
                for (int i = 0; i < count; i++)
                {
                    Area[i] = plans.XY[5 * i + 4];
                }

                return Area;
            }
            else if (type == 1)
            {
                var count = plans.XZ.Count / 5;
                float[] Area = new float[count];
                for (int i = 0; i < count; i++)
                {
                    Area[i] = plans.XZ[5 * i + 4];
                }

                return Area;
            }
            else if (type == 2)
            {
                var count = plans.ZY.Count / 5;
                float[] Area = new float[count];
                for (int i = 0; i < count; i++)
                {
                    Area[i] = plans.ZY[5 * i + 4];
                }

                return Area;
            }

            return null;
        }
    }
}
