/*
 * Static GDI+ helpers that draw ECG report pages: grid paper, axes, time-scale ticks, the
 * rectangular calibration pulse, lead names and waveform traces, plus helpers that measure text
 * and signature blocks. The multi-lead waveform methods share one pattern. The optional grid snaps
 * the drawing area, a layout of rows, columns and extra full-width rows becomes one cell with its
 * own canvas per lead, and names are drawn. Each lead's samples are rendered into its cell and
 * joined with lines, then ticks and the pulse are added before the cell list goes to
 * DeinitGraphicsInfo. DrawWaveform passes pointOffset by reference to a sync or sequence renderer
 * that adds the samples it consumed, so calling it again with the same variable draws the next
 * page. SetQTReportInfo fills a QtdReportInfo from an external algorithm's JSON output; its QPos
 * and TPos arrays place the markers in DrawQTDWaveform, and GetPrintHandler changes the shared
 * SysConstants.EXPORT_SIZE as a side effect.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.DAL;
using Fennemex.Utilities;
using static System.Drawing.StringTrimming;
using static Workstation.Base.ecg_algorithm.ECG_qtd;

namespace Ecg.Report
{
    /// <summary>
    /// Every member is static; the class holds no state of its own, and the only shared value it
    /// writes is SysConstants.EXPORT_SIZE in GetPrintHandler.
    /// </summary>
    public class ReportHandler
    {
        /// <summary>
        /// Returns a new blank bitmap sized by GetSizeOfA4; the caller owns it and must dispose it.
        /// </summary>
        public static Bitmap GetImageOfA4(bool landscape = true)
        {
            var size = GetSizeOfA4(landscape);
            return new Bitmap(size.Width, size.Height);
        }

        /// <summary>
        /// The portrait size is the landscape size with width and height swapped.
        /// </summary>
        public static Size GetSizeOfA4(bool landscape = true)
        {
            return landscape ? new Size(1169, 827) : new Size(827, 1169);
        }

        /// <summary>
        /// Returns the widest measured string in the Graphics' current units; an empty array gives
        /// 0.
        /// </summary>
        public static float GetMaxWidth(string[] strVals, Graphics g, Font font)
        {
            var maxWidth = 0f;
            for (int i = 0; i < strVals.Length; i++)
            {
                var size = g.MeasureString(strVals[i], font);
                var width = size.Width;
                if (width > maxWidth)
                    maxWidth = width;
            }

            return maxWidth;
        }

        /// <summary>
        /// Keeps the largest value that GetMaxLengthOfTextArea reports through its out parameter,
        /// then rounds it up. Example: values 12.2 and 15.1 give 16. An empty array gives 0.
        /// </summary>
        public static int GetMaxWidthOfRectangle(string[] strVals, Graphics g, Font font, Rectangle rect, StringFormat sf)
        {
            var width = 0f;
            var height = 0f;

            for (int i = 0; i < strVals.Length; i++)
            {
                // The return value, the count of characters that fit, is discarded; only the out
                // value feeds the running maximum.
                CommonFuns.GetMaxLengthOfTextArea(g, strVals[i], font, rect, sf, out height);

                if (height > width)
                    width = height;
            }

            return (int)Math.Ceiling(width);
        }

        /// <summary>
        /// Reads MeasureInfoAttribute from the report info and returns its first Int32 constructor
        /// argument. Without the attribute, or without an Int32 argument, the count falls back to
        /// 8.
        /// </summary>
        public static int GetMeasureParasCount(BasicReportInfo rptInfo)
        {
            var attribute = PubFuns.GetAttribute<BasicReportInfo>(rptInfo, typeof(MeasureInfoAttribute));
            if (attribute != null)
            {
                foreach (var attr in attribute.ConstructorArguments)
                {
                    if (attr.Value.GetType().Equals(typeof(System.Int32)))
                        return Convert.ToInt32(attr.Value);
                }
            }

            return 8;
        }

        /// <summary>
        /// Draws grid paper at a pitch of gap, with every fifth line solid in gridColor and the
        /// others through a thin dotted pen. realGridRect is trimmed to whole blocks of 5 * gap
        /// from the top-left corner. Example: width 1020 and gap 10 give 20 blocks, so the grid is
        /// 1000 wide and the last 20 pixels stay empty.
        /// </summary>
        public static void DrawGridLines(Graphics g, Rectangle gridRect, Color gridColor, out RectangleF realGridRect, float gap = SysConstants.PIX_SCALE)
        {
            using (var pen = new Pen(gridColor))
            {
                // The minor-line pen is 0.5 wide, and its color comes from GetColorPlus applied to
                // gridColor.
                using (var lightPen = new Pen(PubFuns.GetColorPlus(gridColor, 0, 100, 100, 100), 0.5f))
                {
                    // A short dash and then a long gap per pitch turns each minor line into a row
                    // of dots rather than a continuous stroke.
                    lightPen.DashPattern = new float[] { 0.5f, gap - 0.5f, 0.5f, gap - 0.5f };

                    var count = 0;
                    float xPos = gridRect.Left;
                    float yPos = gridRect.Top;
                    // These count 5-gap blocks, not lines, so realGridRect always spans an exact
                    // number of major cells.
                    var xCount = (int)(gridRect.Width / (gap * 5));//纵向线数量
                    var yCount = (int)(gridRect.Height / (gap * 5));//横向线数量
                    realGridRect = new RectangleF(xPos, yPos, xCount * 5 * gap, yCount * 5 * gap);
                    // The loop continues until xPos passes the right edge. With 20 blocks and gap
                    // 10 it draws 101 vertical lines, and count 0, 5, … 100 (both edges included)
                    // use the solid pen.
                    while (true)
                    {
                        if (count % 5 == 0)
                        {
                            g.DrawLine(pen, xPos, realGridRect.Top, xPos, realGridRect.Bottom);
                        }
                        else
                        {
                            g.DrawLine(lightPen, xPos, realGridRect.Top, xPos, realGridRect.Bottom);
                        }

                        xPos += gap;
                        count++;

                        if (xPos > realGridRect.Right)
                            break;
                    }

                    // The counter is reset so the horizontal lines also start on a major line at
                    // the top edge; yPos has not moved yet.
                    count = 0;
                    while (true)
                    {
                        if (count % 5 == 0)
                        {
                            g.DrawLine(pen, realGridRect.Left, yPos, realGridRect.Right, yPos);
                        }
                        else
                        {
                            g.DrawLine(lightPen, realGridRect.Left, yPos, realGridRect.Right, yPos);
                        }

                        yPos += gap;
                        count++;

                        if (yPos > realGridRect.Bottom)
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// GetMaxLengthOfTextArea gives how many leading characters fit in rect. If the whole
        /// string fits, it is drawn once in rect with sf. Otherwise the fitting part and the rest
        /// are drawn as two lines starting at rect.X, placed by LineAlignment; horizontal Alignment
        /// does not apply there. Returns true only when the text was split.
        /// </summary>
        public static bool DrawTextInTwoLines(Graphics g, string content, Font textFont, Brush textBrush, Rectangle rect, float lineHeightRatio, StringFormat sf)
        {
            var charsFitted = CommonFuns.GetMaxLengthOfTextArea(g, content, textFont, rect, sf, out var textHeight);
            var firstLine = content.Substring(0, charsFitted);
            // The line pitch is the measured height of the whole string at width 0, scaled by
            // lineHeightRatio.
            var ySize = g.MeasureString(content, textFont, 0, sf).Height * lineHeightRatio;

            bool multiLine = false;

            if (firstLine.Length >= content.Length)
            {
                g.DrawString(firstLine, textFont, textBrush, rect, sf);
            }
            else
            {
                if (sf.LineAlignment == StringAlignment.Near)
                {
                    g.DrawString(firstLine, textFont, textBrush, rect.X, rect.Y);
                    // The second line is drawn from a point with no width limit, so it is not
                    // wrapped again however long it is.
                    g.DrawString(content.Substring(charsFitted), textFont, textBrush, rect.X, rect.Y + ySize);
                }
                else if (sf.LineAlignment == StringAlignment.Center)
                {
                    // Centers the two-line block. Example: Top 100, Height 60 and ySize 20 give
                    // nextY 110, so the lines sit at 110 and 130.
                    var nextY = rect.Top + (rect.Height - ySize * 2) / 2;

                    g.DrawString(firstLine, textFont, textBrush, rect.X, nextY);
                    g.DrawString(content.Substring(charsFitted), textFont, textBrush, rect.X, nextY + ySize);
                }
                else if (sf.LineAlignment == StringAlignment.Far)
                {
                    // Bottom-aligns the block. Example: Bottom 160 and ySize 20 put the lines at
                    // 120 and 140.
                    g.DrawString(firstLine, textFont, textBrush, rect.X, rect.Bottom - ySize * 2);
                    g.DrawString(content.Substring(charsFitted), textFont, textBrush, rect.X, rect.Bottom - ySize);
                }

                multiLine = true;
            }

            return multiLine;
        }

        /// <summary>
        /// Pairs graphicsInfo[i] with relatedLeads[i] by position, so graphicsInfo needs at least
        /// as many entries as relatedLeads. For each cell it draws a thick dotted bar at the left
        /// edge, centered on the cell and half its height, and writes the lead name at the
        /// top-left.
        /// </summary>
        public static void DrawLeadNames(Graphics g, List<GraphicsInfo> graphicsInfo, List<Lead> relatedLeads, float pixScale, Font leadFont)
        {
            for (int i = 0; i < relatedLeads.Count; i++)
            {
                var rect = graphicsInfo[i].Rect;
                var lead = relatedLeads[i];
                // A new pen is created and disposed for each lead.
                using (var pen = new Pen(Color.Black, 3f))
                {
                    pen.DashPattern = new float[] { 1.5f, 1.5f, 1.5f, 1.5f };

                    // The name is moved down 10 pixels except when pixScale equals
                    // SysConstants.PIX_SCALE.
                    var offset = 10 * (pixScale == SysConstants.PIX_SCALE ? 0 : 1);
                    var drawY = rect.Top + rect.Height / 2;
                    // Integer division on the cell height. Example: Top 0 and Height 80 give drawY
                    // 40 and sliceHalf 20, so the bar runs from 20 to 60.
                    var sliceHalf = rect.Height / 4;
                    g.DrawLine(pen, rect.Left, drawY - sliceHalf, rect.Left, drawY + sliceHalf);
                    g.DrawString(lead.RealName, leadFont, Brushes.Black, rect.Left, rect.Y + offset);
                }
            }
        }

        /// <summary>
        /// Same drawing as DrawLeadNames for GraphicsInfoAdv cells, except the bar covers two
        /// thirds of the cell. Example: Height 90 gives a bar from 15 to 75.
        /// </summary>
        public static void DrawLeadNamesAdv(Graphics g, List<GraphicsInfoAdv> graphicsInfo, List<Lead> relatedLeads, float pixScale, Font leadFont)
        {
            for (int i = 0; i < relatedLeads.Count; i++)
            {
                var rect = graphicsInfo[i].Rect;
                var lead = relatedLeads[i];
                using (var pen = new Pen(Color.Black, 3f))
                {
                    pen.DashPattern = new float[] { 1.5f, 1.5f, 1.5f, 1.5f };

                    var offset = 10 * (pixScale == SysConstants.PIX_SCALE ? 0 : 1);
                    var drawY = rect.Top + rect.Height / 2;
                    var sliceHalf = rect.Height / 3;
                    g.DrawLine(pen, rect.Left, drawY - sliceHalf, rect.Left, drawY + sliceHalf);
                    g.DrawString(lead.RealName, leadFont, Brushes.Black, rect.Left, rect.Y + offset);
                }
            }
        }

        /// <summary>
        /// Draws a horizontal axis from startP toward endP, with majorMarkerNums + 1 labelled ticks
        /// pointing up from the line and labels and title below it. It returns the lengths and
        /// counts in an AxisInfo. Tick positions add to startP.X, so endP is expected to lie to the
        /// right.
        /// </summary>
        public static AxisInfo DrawAxisX(Graphics g, PointF startP, PointF endP, Pen pen, float markerW, Font infoFont,
            float min, float max, float interval,
            bool drawMinorMarker = false, string title = "", string format = "")
        {
            var axis = new AxisInfo();

            axis.AxisType = AxisZQ.AxisX;
            axis.Length = Math.Abs(endP.X - startP.X);
            g.DrawLine(pen, startP, endP);

            // At least one major interval is used, even when the range is smaller than interval.
            var majorMarkerNums = Math.Max(1, (int)((max - min) / interval));
            axis.MajorMarkerNum = majorMarkerNums;

            // The remainder of the range that does not fill a whole interval is taken, in pixels,
            // out of the axis length before it is divided. Example: 0..10 with interval 3 gives 3
            // markers and a remainder of 1.
            var restedOffsetValue = (max - min) - interval * majorMarkerNums;
            // Continuing the example above on a 300-pixel axis, the remainder of 1 takes 30 pixels
            // away. majorGap is then 270 / 3 = 90, labels 0, 3, 6 and 9 fall at 0, 90, 180 and
            // 270, and the last 30 pixels stay unlabelled. When max is not above min, the raw
            // remainder is subtracted instead.
            var majorGap = (axis.Length - (max > min ? restedOffsetValue * axis.Length / (max - min) : restedOffsetValue)) / majorMarkerNums;
            axis.MajorGap = majorGap;

            // Each major interval holds five minor steps.
            var minorGap = majorGap / 5;
            axis.MinorGap = minorGap;

            // Counts minor steps over the full length, remainder included. Example: 300 / 18 gives
            // 16.
            axis.MinorMarkerNum = (int)(axis.Length / minorGap);
            for (int i = 0; i <= majorMarkerNums; i++)
            {
                // Labels step by interval from min, and the loop includes the end tick, so with
                // the example it writes 0, 3, 6 and 9.
                var val = min + i * interval;
                var valLabel = val.ToString(format);
                var x = startP.X + majorGap * i;
                // Draw major markers...
                g.DrawLine(pen, new PointF(x, startP.Y), new PointF(x, startP.Y - markerW));
                var labelSize = g.MeasureString(valLabel, infoFont);
                // Each label is centered on its tick and sits 0.6 of the tick length below the
                // axis line.
                g.DrawString(valLabel, infoFont, Brushes.Black, x - labelSize.Width / 2, startP.Y + markerW * 0.6f);

                if (drawMinorMarker)
                {
                    // Draw minor markers...
                    for (int j = 0; j < 5; j++)
                    {
                        var minorX = x + minorGap * j;
                        if (minorX < endP.X)
                        {
                            g.DrawLine(pen, new PointF(minorX, startP.Y), new PointF(minorX, startP.Y - markerW / 2));
                        }
                        else break;
                    }
                }

            }

            // The title box spans the axis length and sits one text height below the label row.
            // NoWrap and NoClip let a long title run past the box instead of wrapping.
            using (var sf = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip))
            {
                sf.Trimming = None;
                sf.Alignment = StringAlignment.Center;
                var sizeT = g.MeasureString(title, infoFont);
                g.DrawString(title, infoFont, Brushes.Black,
                    new RectangleF(startP.X, startP.Y + markerW * 0.6f + sizeT.Height, axis.Length, sizeT.Height),
                    sf);
            }

            return axis;
        }

        /// <summary>
        /// Draws a vertical axis that rises from startP, since tick y is startP.Y minus i gaps.
        /// Ticks point right, labels are right-aligned to the left of the line, and the title is
        /// rotated to the left of the widest label. endP is expected above startP.
        /// </summary>
        public static AxisInfo DrawAxisY(Graphics g, PointF startP, PointF endP, Pen pen, float markerW, Font infoFont,
            float min, float max, float interval, bool drawMinorMarker = false, string title = "", string format = "")
        {
            var axis = new AxisInfo();

            axis.AxisType = AxisZQ.AxisY;
            axis.Length = Math.Abs(endP.Y - startP.Y);
            g.DrawLine(pen, startP, endP);

            // Interval count, gaps and remainder follow the same arithmetic as DrawAxisX.
            int majorMarkerNums = Math.Max(1, (int)((max - min) / interval));
            axis.MajorMarkerNum = majorMarkerNums;

            float restedOffsetValue = (max - min) - interval * majorMarkerNums;
            float majorGap = (axis.Length - (max > min ? restedOffsetValue * axis.Length / (max - min) : restedOffsetValue)) / majorMarkerNums;
            axis.MajorGap = majorGap;

            float minorGap = majorGap / 5;
            axis.MinorGap = minorGap;

            axis.MinorMarkerNum = (int)(axis.Length / minorGap);
            // Despite its name, this keeps the widest label width, which later pushes the rotated
            // title clear of the labels.
            float subTitleHeight = 0f;
            SizeF fontSize;
            for (int i = 0; i <= majorMarkerNums; i++)
            {
                float value = min + i * interval;
                string valueText = value.ToString(format);
                float y = startP.Y - majorGap * i;
                // Draw major markers...
                g.DrawLine(pen, new PointF(startP.X, y), new PointF(startP.X + markerW, y));
                fontSize = g.MeasureString(valueText, infoFont);
                // The label's right edge ends 0.6 of the tick length left of the axis, and the
                // label is centered vertically on its tick.
                g.DrawString(valueText, infoFont, Brushes.Black, startP.X - fontSize.Width - markerW * 0.6f, y - fontSize.Height / 2);
                if (fontSize.Width > subTitleHeight)
                    subTitleHeight = fontSize.Width;

                // Draw minor markers...
                if (drawMinorMarker)
                {
                    float minY = y;
                    for (int j = 0; j < 5; j++)
                    {
                        // Minor ticks go upward from each major tick and stop at the first one at
                        // or above endP.Y.
                        minY = y - minorGap * j;
                        if (minY > endP.Y)
                        {
                            g.DrawLine(pen, new PointF(startP.X, minY), new PointF(startP.X + markerW / 2, minY));
                        }
                        else break;
                    }
                }
            }

            var sizeT = g.MeasureString(title, infoFont);
            // With a 270-degree turn the text reads bottom to top from the given point and its
            // height extends to the right, so subtracting sizeT.Height places it just left of the
            // labels. Example: axis length 400 and title width 100 start it 150 above startP.Y, so
            // it covers 150 to 250.
            DrawRotatedText(g, title, new PointF(startP.X - markerW * 0.6f - subTitleHeight - sizeT.Height, startP.Y - (axis.Length - sizeT.Width) / 2), infoFont, Brushes.Black, 270);

            return axis;
        }

        /// <summary>
        /// Draws time ticks up from rect's bottom edge, starting waveOffset to the right of rect.X
        /// and spaced waveSpeed * 0.1 * pixScale apart. Every tenth tick is 4 * pixScale tall,
        /// every fifth is 2 * pixScale, and the others are 1 * pixScale. Example: speed 25 and
        /// pixScale 4 give 10 pixels, so tall ticks fall every 100 pixels.
        /// </summary>
        public static void DrawScaleMarkers(Graphics g, Rectangle rect, float waveOffset, float waveSpeed, float pixScale, float sizeScale = 1f)
        {
            using (var pen = new Pen(Color.Black, 3f * sizeScale))
            {
                var offset = rect.X + waveOffset;
                var bottomY = rect.Bottom;
                var sep = waveSpeed * 0.1 * pixScale;
                // Counts how many steps fit from the start to the right edge; the loop includes
                // the end, so tick 0 is drawn even when none fit.
                var maxTimes = (int)((rect.X + rect.Width - offset) / sep);
                for (int i = 0; i <= maxTimes; i++)
                {
                    if (i % 10 == 0)
                    {
                        // Coordinates are truncated to int Points, so ticks land on whole pixels.
                        var topY = (int)(bottomY - 4 * pixScale);
                        g.DrawLine(pen, new Point((int)(offset + i * sep), bottomY), new Point((int)(offset + i * sep), topY));
                    }
                    else
                    {
                        int topY;
                        if (i % 5 == 0)
                        {
                            topY = (int)(bottomY - 2 * pixScale);
                        }
                        else
                        {
                            topY = (int)(bottomY - 1 * pixScale);
                        }

                        g.DrawLine(pen, new Point((int)(offset + i * sep), bottomY), new Point((int)(offset + i * sep), topY));
                    }
                }
            }
        }

        /// <summary>
        /// Draws a rectangular calibration pulse: a baseline stub, a rise of gain * pixScale, a
        /// flat top of speed * 0.2 * pixScale, a fall and another stub. It is centered vertically
        /// in rect and horizontally within the first waveOffset pixels. Example: waveOffset 60,
        /// pixScale 4, speed 25 and gain 10 give a 40-pixel rise, a top from X+20 to X+40 and stubs
        /// from X+10 to X+50, centered on X+30.
        /// </summary>
        public static void DrawStdVoltage(Graphics g, Rectangle rect, float waveOffset, float waveSpeed, float gain, float pixScale, float sizeScale = 1f)
        {
            var yStd = gain * pixScale;
            var pulseWidth = pixScale * waveSpeed * 0.2f;
            var yStd1 = rect.Y + rect.Height / 2 - yStd / 2;
            var yStd2 = rect.Y + rect.Height / 2 + yStd / 2;
            var xStdStart = rect.X + waveOffset / 2 - pulseWidth / 2 - 5 * pixScale / 2;
            var xStdBase = xStdStart + 5 * pixScale / 2;
            var xStd = xStdBase + pulseWidth;

            using (var pen = new Pen(Color.Black, 3f * sizeScale))
            {
                g.DrawLines(pen, new PointF[] {
                new PointF(xStdStart, yStd2),
                new PointF(xStdBase, yStd2),
                new PointF(xStdBase, yStd1),
                new PointF(xStd, yStd1),
                new PointF(xStd, yStd2),
                new PointF(xStd + 5 * pixScale / 2, yStd2) });
            }
        }

        /// <summary>
        /// Rotates the current transform about point, draws the text, then applies the opposite
        /// rotation about the same point, so later drawing keeps the earlier orientation. Transform
        /// returns a copy, which is why the changed matrix must be assigned back each time.
        /// </summary>
        public static void DrawRotatedText(Graphics g, string text, PointF point, Font font, Brush brush, float angle)
        {
            var gs = g.Transform;
            gs.RotateAt(angle, point);
            g.Transform = gs;

            g.DrawString(text, font, brush, point);

            gs.RotateAt(-angle, point);
            g.Transform = gs;
        }

        public static double GetMaxAmpOfsEnd_VLP(double[] superimpose, int sEndPos)
        {

            // Takes 40 samples starting 122 before sEndPos, so they end 82 before it, and rounds
            // the largest to 3 decimals. Example: sEndPos 500 uses indices 378 to 417. A negative
            // start is clamped to 0 by Skip; an empty window makes Max throw.
            return Math.Round(superimpose.Skip<double>(sEndPos - 82 - 40).Take<double>(40).Max(), 3);

        }

        /// <summary>
        /// Uses the same 40-sample window as GetMaxAmpOfsEnd_VLP. It counts how many values from
        /// its start stay below 40 after scaling by 1000 and stops at the first that does not,
        /// returning 0 to 40. Example: scaled values 10, 20, 50 give 2. The window must hold 40
        /// values, or the indexer throws.
        /// </summary>
        public static int GetContinuesOfsEnd_VLP(double[] superimpose, int sEndPos)
        {
            int i;
            List<double> list = superimpose.Skip<double>(sEndPos - 82 - 40).Take<double>(40).ToList<double>();
            int num1 = 0;
            int val1 = 0;
            for (i = 0; i < 40; i++)
            {
                if (!((list[i] * 1000.0) < 40.0))
                {
                    num1 = Math.Max(num1, val1);
                    val1 = 0;
                    break;
                }
                val1++;
            }
            return Math.Max(num1, val1);
        }

        #region TVCG相关

        /// <summary>
        /// 将各个导联的数据转为TVCG（Frank导联）的数据
        /// </summary>
        public static Dictionary<int, List<PointF>> GetTvcgWaveData(Dictionary<int, short[]> waveData)
        {
            var ret = new Dictionary<int, List<PointF>>();

            //这三个Frank导联的信号数据
            var y = CommonFuns.GetFrankData((int)RefrenceLeads.Frank_Y, waveData);
            var x = CommonFuns.GetFrankData((int)RefrenceLeads.Frank_X, waveData);
            var z = CommonFuns.GetFrankData((int)RefrenceLeads.Frank_Z, waveData);
            // The sample count comes from lead key 0, so that key must exist and the three Frank
            // arrays need at least that many values.
            var points = waveData[0].Length;

            // Builds six series keyed 0 to 5. Keys 0, 1 and 2 hold X, Y and Z alone in the point's
            // Y with X left at 0, because p starts empty and only its Y is set. Keys 3, 4 and 5
            // hold the planes X–Y, X–Z and Z–Y as full points.
            for (int i = 0; i < 6; i++)
            {
                var lineList = new List<PointF>();
                var p = PointF.Empty;
                for (int j = 0; j < points; j++)
                {
                    var xVal = x[j];
                    var yVal = y[j];
                    var zVal = z[j];
                    if (i == 0)
                    {
                        p.Y = xVal;
                    }
                    else if (i == 1)
                    {
                        p.Y = yVal;
                    }
                    else if (i == 2)
                    {
                        p.Y = zVal;
                    }
                    else if (i == 3)
                    {
                        p = new PointF(xVal, yVal);
                    }
                    else if (i == 4)
                    {
                        p = new PointF(xVal, zVal);
                    }
                    else if (i == 5)
                    {
                        p = new PointF(zVal, yVal);
                    }

                    lineList.Add(p);
                }

                ret[i] = lineList;
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// Runs the external QT algorithm on the given file so it writes qtd.json, using
        /// ExecuteAdvFeatureCall with code 5 on a 64-bit OS and a direct call to
        /// zq_qtd_file_to_json otherwise. Only when the call returns 1 and the file exists is the
        /// JSON read into qtdReportInfo. Returns 1 on success; on any other outcome it returns 0
        /// and leaves qtdReportInfo unchanged.
        /// </summary>
        public static int SetQTReportInfo(QtdReportInfo qtdReportInfo, string tortefenFile)
        {
            const int RESULT_OK = 1;
            const int RESULT_ERROR = 0;

            var langs = CommonValues.Langs;

            var result = RESULT_ERROR;
            var qtdJSONPath = PubFuns.GetAbsolutePath(@"Algorithms\qtd.json", true, false);

            int callResult;
            if (Environment.Is64BitOperatingSystem)//64位系统
            {
                callResult = CommonFuns.ExecuteAdvFeatureCall(tortefenFile, qtdJSONPath, 5);
            }
            else
            {
                callResult = Workstation.Base.ecg_algorithm.ECG_qtd.zq_qtd_file_to_json(tortefenFile, qtdJSONPath);
            }

            if (callResult == RESULT_OK && File.Exists(qtdJSONPath))
            {
                var qtdJson = JsonConvert.DeserializeObject<QtdJson>(File.ReadAllText(qtdJSONPath));

                // Each duration is the raw number followed by "ms" and the "s" entry of
                // CommonValues.Langs.
                qtdReportInfo.RR = (qtdJson.RR + "ms" + langs["s"]);

                qtdReportInfo.QTmax = (qtdJson.QTmax + "ms" + langs["s"]);
                qtdReportInfo.QTmin = (qtdJson.QTmin + "ms" + langs["s"]);
                qtdReportInfo.QTd = (qtdJson.QTd + "ms" + langs["s"]);
                qtdReportInfo.QTcmax = (qtdJson.QTcmax + "ms" + langs["s"]);
                qtdReportInfo.QTcmin = (qtdJson.QTcmin + "ms" + langs["s"]);
                qtdReportInfo.QTcd = (qtdJson.QTcd + "ms" + langs["s"]);

                // QTdr gets no "ms", only the language suffix, and neither do CQTd and CQTcd
                // below.
                qtdReportInfo.QTdr = (qtdJson.QTdr + langs["s"]);
                qtdReportInfo.AdQTd = (qtdJson.AdQTd + "ms" + langs["s"]);

                // The SD and C values are formatted through ToReportText with 2 and a suffix,
                // instead of plain concatenation.
                qtdReportInfo.SDQT = qtdJson.SDQT.ToReportText(2, "ms" + langs["s"]);
                qtdReportInfo.CQTd = qtdJson.CQTd.ToReportText(2, langs["s"]);
                qtdReportInfo.SDQTc = qtdJson.SDQTc.ToReportText(2, "ms" + langs["s"]);
                qtdReportInfo.CQTcd = qtdJson.CQTcd.ToReportText(2, langs["s"]);

                // These arrays are read per drawn lead in DrawQTDWaveform, one entry per lead in
                // drawing order.
                qtdReportInfo.QPos = qtdJson.qPos;
                qtdReportInfo.TPos = qtdJson.tPos;

                result = RESULT_OK;
            }

            return result;
        }
        #region 波形绘制方法
        /// <summary>
        /// Draws one page of leads and advances pointOffset by the samples shown, so repeated calls
        /// page through ecgData. The left 15 * pixScale of the area is kept for the calibration
        /// pulse. The layout tuple gives regular rows, columns and extra full-width rows, and
        /// DisplayMode picks the sync or sequence renderer.
        /// </summary>
        public static void DrawWaveform(Graphics g, Rectangle waveformRect,
            int layoutIndex, List<Lead> relatedLeads, Dictionary<int, PointD[]> ecgData, Font leadFont,
            float gain, float speed, int samplingRate, ref int pointOffset,
            float pixScale = SysConstants.PIX_SCALE, bool showGrid = true, bool isPrint = false, int paceFlag = 0, int pageSize = -1)
        {
            var realWaveRect = waveformRect;
            if (showGrid)
                EcgCanvas.DrawGridForReport(g, waveformRect, out realWaveRect, pixScale, 1f, isPrint);
            var subtitleWidth = 15 * pixScale;
            var layout = CommonFuns.GetLayoutTuple(layoutIndex);
            var graphicsInfo = new List<GraphicsInfo>();

            var rows = layout.Item1;
            var cols = layout.Item2;
            var addRows = layout.Item3;
            // Cell width is truncated to int, and cell height uses integer division of the snapped
            // height, so a few pixels can remain unused at the right and bottom.
            var singleColWidth = (int)((realWaveRect.Width - subtitleWidth) / cols);
            var singleRowHeight = realWaveRect.Height / (rows + addRows);
            var row = 0;
            var col = 0;
            // Leads fill the grid column by column. Example with 3 rows, 4 columns and 1 extra
            // row: leads 1–3 go down column 0, leads 4–6 down column 1, and so on. After lead 12
            // the position moves to row 3, column 0, so lead 13 gets a full-width strip.
            foreach (var lead in relatedLeads)
            {
                var isRegularRow = (row < rows);
                // Trace height comes from the global EcgSettings.Gain, not the gain argument, and
                // is capped at the cell height when the canvas is built.
                var leadHalfHeight = Convert.ToInt32(2f * CommonValues.EcgSettings.Gain * pixScale);
                // Extra rows below the regular grid take the full width beside the pulse strip.
                var itemWidth = isRegularRow ? singleColWidth : (int)(realWaveRect.Width - subtitleWidth);
                var gInfo = new GraphicsInfo
                {
                    LeadIndex = lead.Index,
                    RowIndex = row,
                    ColIndex = col
                };
                gInfo.Rect = new Rectangle((int)(col * singleColWidth + realWaveRect.Location.X + subtitleWidth),
                    row * singleRowHeight + realWaveRect.Location.Y, itemWidth, singleRowHeight);
                gInfo.Canvas = new EcgCanvas(lead, gInfo.Rect.Width, gInfo.Rect.Height, Math.Min(leadHalfHeight, gInfo.Rect.Height), gInfo.Rect.Location);
                // Pace marks are drawn only when paceFlag is exactly 1.
                gInfo.Canvas.IsPaceOn = paceFlag == 1;

                graphicsInfo.Add(gInfo);

                if (isRegularRow)
                {//行数未超出
                    if (row >= rows - 1)//达到最后一行
                    {
                        if (col < cols - 1)//列数未达到
                        {
                            col += 1;
                            row = 0;
                        }
                        else
                        {
                            row += 1;
                            col = 0;
                        }
                    }
                    else//行数未达到末尾，继续下一项
                    {
                        row += 1;
                    }
                }
                else
                {
                    col = 0;
                    row += 1;
                }
            }

            // Names are drawn before the traces, so waveforms paint over them where they overlap.
            DrawLeadNames(g, graphicsInfo, relatedLeads, pixScale, leadFont);

            // DisplayMode 0 draws all leads over the same time span; any other value gives later
            // columns later time segments.
            if (CommonValues.EcgSettings.DisplayMode == 0)
            {
                drawWaveform_Sync(g, relatedLeads, ecgData, graphicsInfo, gain, speed, samplingRate, pixScale, pageSize, ref pointOffset);
            }
            else
            {
                drawWaveform_Sequence(g, relatedLeads, ecgData, graphicsInfo, cols, gain, speed, samplingRate, pixScale, pageSize, ref pointOffset);
            }

            // Ticks start after the pulse strip, and the pulse is centered inside that strip.
            DrawScaleMarkers(g, realWaveRect, subtitleWidth, speed, pixScale);
            DrawStdVoltage(g, realWaveRect, subtitleWidth, speed, gain, pixScale);

            // This runs last because both renderers above still read each cell's canvas.
            CommonFuns.DeinitGraphicsInfo(graphicsInfo);
        }

        /// <summary>
        /// Uses the same cell layout as DrawWaveform, draws each lead from sample offset on, and
        /// then adds markers from reportInfo. Each TPos entry gives a short "T" line across its own
        /// lead. QPos entries give one long "P" line from the first drawn lead's top to the last
        /// lead's bottom.
        /// </summary>
        public static void DrawQTDWaveform(Graphics g, Rectangle waveformRect,
            QtdReportInfo reportInfo,
            int layoutIndex, List<Lead> relatedLeads, Dictionary<int, short[]> waveData, Font leadFont,
            float gain, float speed, int offset, float pixScale = SysConstants.PIX_SCALE, bool showGrid = true, bool isPrint = false)
        {
            var realWaveRect = waveformRect;
            if (showGrid)
                EcgCanvas.DrawGridForReport(g, waveformRect, out realWaveRect, pixScale, 1f, isPrint);
            var subtitleWidth = 15 * pixScale;
            var layout = CommonFuns.GetLayoutTuple(layoutIndex);
            var graphicsInfo = new List<GraphicsInfo>();

            var rows = layout.Item1;
            var cols = layout.Item2;
            var addRows = layout.Item3;
            var singleColWidth = (int)((realWaveRect.Width - subtitleWidth) / cols);
            var singleRowHeight = realWaveRect.Height / (rows + addRows);
            var row = 0;
            var col = 0;
            // Computed once from the global EcgSettings.Gain and reused for every cell.
            var leadHalfHeight = Convert.ToInt32(2f * CommonValues.EcgSettings.Gain * pixScale);
            foreach (var lead in relatedLeads)
            {
                var isRegularRow = (row < rows);
                var gInfo = new GraphicsInfo
                {
                    LeadIndex = lead.Index
                };
                gInfo.Rect = new Rectangle((int)(col * singleColWidth + realWaveRect.Location.X + subtitleWidth),
                    row * singleRowHeight + realWaveRect.Location.Y, isRegularRow ? singleColWidth : (int)(realWaveRect.Width - subtitleWidth), singleRowHeight);
                gInfo.Canvas = new EcgCanvas(lead, gInfo.Rect.Width, gInfo.Rect.Height, Math.Min(leadHalfHeight, gInfo.Rect.Height), gInfo.Rect.Location);

                graphicsInfo.Add(gInfo);

                if (isRegularRow)
                {//行数未超出
                    if (row >= rows - 1)//达到最后一行
                    {
                        if (col < cols - 1)//列数未达到
                        {
                            col += 1;
                            row = 0;
                        }
                        else
                        {
                            row += 1;
                            col = 0;
                        }
                    }
                    else//行数未达到末尾，继续下一项
                    {
                        row += 1;
                    }
                }
                else
                {
                    col = 0;
                    row += 1;
                }
            }

            DrawLeadNames(g, graphicsInfo, relatedLeads, pixScale, leadFont);

            PointF pTplusStart = PointF.Empty, pTplusEnd = PointF.Empty;
            int max = 0, octr = 0;
            var eclInfo = reportInfo.EcgFileInfo;
            // Pixels per sample. Example: speed 25, rate 500 and pixScale 4 give 0.2, so QPos 1500
            // with offset 1000 lands 100 pixels into the cell.
            var blockLen = speed / eclInfo.SamplingRate * pixScale;
            using (var pen = new Pen(CommonValues.ReportWaveColor, 3f))
            {
                using (var pen2 = new Pen(Color.Black, 3f))
                {
                    for (int i = 0; i < relatedLeads.Count; i++)
                    {
                        var lead = relatedLeads[i];
                        // Lead indices of 100 and above map to the same data key as their value
                        // modulo 100.
                        var leadIdx = lead.Index % 100;
                        if (waveData.ContainsKey(leadIdx))
                        {
                            // The same offset is subtracted from QPos and TPos below, which keeps
                            // the markers aligned with the shifted trace.
                            var leadBuf = waveData[leadIdx].Skip(offset).ToArray();
                            var canvas = graphicsInfo[i].Canvas;
                            var baseline = canvas.BaseLineY;
                            var points = canvas.Render(leadBuf, gain, speed, out bool isNewPack, eclInfo.SamplingRate, pixScale).Points;

                            if (points.Count > 1)
                            {
                                var pStart = points[0].Offset(canvas.Location);
                                for (int j = 1; j < points.Count; j++)
                                {
                                    var pEnd = points[j].Offset(canvas.Location);
                                    g.DrawLine(pen, pStart.X, pStart.Y, pEnd.X, pEnd.Y);
                                    pStart = pEnd;
                                }
                            }
                            var tMax = 0;
                            if (reportInfo.QPos != null)
                            {
                                // octr counts only leads that have data, so the position arrays
                                // are indexed by drawn lead, not by relatedLeads position.
                                max = (int)((reportInfo.QPos[octr] - offset) * blockLen);
                            }
                            if (reportInfo.TPos != null)
                            {
                                tMax = (int)((reportInfo.TPos[octr] - offset) * blockLen);
                            }

                            if (octr == 0)
                            {
                                pTplusStart = new PointF(max, (int)(baseline - canvas.Height / 4)).Offset(canvas.Location.X, canvas.Location.Y);
                            }
                            else if (octr == relatedLeads.Count - 1)
                            {
                                // The end point keeps the first cell's X origin and takes this
                                // lead's Y, so the line is straight down from the start. It is set
                                // only when every lead had data, since octr must reach Count - 1.
                                pTplusEnd = new PointF(max, (int)(baseline + canvas.Height / 4)).Offset(graphicsInfo[0].Canvas.Location.X, canvas.Location.Y);
                            }

                            var pQMarkStart = new PointF(tMax, (int)(baseline - canvas.Height / 4)).Offset(canvas.Location);
                            var pQMarkEnd = new PointF(tMax, (int)(baseline + canvas.Height / 4)).Offset(canvas.Location);
                            // A T line is drawn only for a positive position inside the snapped
                            // area, and its label is kept from rising above the area's top.
                            if (tMax > 0 && pQMarkStart.X <= realWaveRect.Right && pQMarkStart.X >= realWaveRect.Left)
                            {
                                g.DrawLine(pen2, pQMarkStart, pQMarkEnd);
                                var rectQTall = (int)g.MeasureString("T", leadFont).Height;
                                g.DrawString("T", leadFont, Brushes.Black, new PointF(pQMarkStart.X + 1f, Math.Max(pQMarkStart.Y - rectQTall, realWaveRect.Y)));
                            }

                            octr++;
                            // Each canvas is disposed as soon as its lead is drawn.
                            canvas.Dispose();
                        }
                    }

                    // The gate uses max from the last drawn lead, while the line's x comes from
                    // the first lead's QPos.
                    if (max > 0 && pTplusStart.X <= realWaveRect.Right && pTplusStart.X >= realWaveRect.Left)
                    {
                        g.DrawLine(pen2, pTplusStart, pTplusEnd);
                        var rect = (int)g.MeasureString("P", leadFont).Height;
                        g.DrawString("P", leadFont, Brushes.Black, new PointF(pTplusStart.X + 1f, Math.Max(pTplusStart.Y - rect, realWaveRect.Y)));
                    }
                }
            }

            DrawScaleMarkers(g, realWaveRect, subtitleWidth, speed, pixScale);
            DrawStdVoltage(g, realWaveRect, subtitleWidth, speed, gain, pixScale);

            CommonFuns.DeinitGraphicsInfo(graphicsInfo);
        }

        /// <summary>
        /// Uses a fixed 6-row, 1-column layout, one row per series from GetTvcgWaveData. waveData
        /// is indexed by loop position i, not by lead index, so relatedLeads must not exceed the
        /// keys 0 to 5 present.
        /// </summary>
        public static void DrawTvcgWaveform(Graphics g, Rectangle waveformRect,
            int layoutIndex, List<Lead> relatedLeads, Dictionary<int, List<PointF>> waveData, Font leadFont,
            float gain, float speed, int offset, int samplingRate, float pixScale = SysConstants.PIX_SCALE, bool showGrid = true, bool isPrint = false)
        {
            var realWaveRect = waveformRect;
            if (showGrid)
                EcgCanvas.DrawGridForReport(g, waveformRect, out realWaveRect, pixScale, 1f, isPrint);
            var subtitleWidth = 15 * pixScale;
            var layout = new Tuple<int, int, int>(6, 1, 0);
            var graphicsInfo = new List<GraphicsInfoAdv>();

            var rows = layout.Item1;
            var cols = layout.Item2;
            var addRows = layout.Item3;
            var singleColWidth = (int)((realWaveRect.Width - subtitleWidth) / cols);
            var singleRowHeight = realWaveRect.Height / (rows + addRows);
            var row = 0;
            var col = 0;
            foreach (var lead in relatedLeads)
            {
                var isRegularRow = (row < rows);
                var leadHalfHeight = Convert.ToInt32(2f * CommonValues.EcgSettings.Gain * pixScale);
                var itemWidth = isRegularRow ? singleColWidth : (int)(realWaveRect.Width - subtitleWidth);
                var gInfo = new GraphicsInfoAdv
                {
                    LeadIndex = lead.Index
                };
                gInfo.Rect = new Rectangle((int)(col * singleColWidth + realWaveRect.Location.X + subtitleWidth),
                    row * singleRowHeight + realWaveRect.Location.Y, itemWidth, singleRowHeight);
                gInfo.Canvas = new EcgCanvasAdv(lead, gInfo.Rect.Width, gInfo.Rect.Height, Math.Min(leadHalfHeight, gInfo.Rect.Height), gInfo.Rect.Location);

                graphicsInfo.Add(gInfo);

                if (isRegularRow)
                {//行数未超出
                    if (row >= rows - 1)//达到最后一行
                    {
                        if (col < cols - 1)//列数未达到
                        {
                            col += 1;
                            row = 0;
                        }
                        else
                        {
                            row += 1;
                            col = 0;
                        }
                    }
                    else//行数未达到末尾，继续下一项
                    {
                        row += 1;
                    }
                }
                else
                {
                    col = 0;
                    row += 1;
                }
            }

            DrawLeadNamesAdv(g, graphicsInfo, relatedLeads, pixScale, leadFont);
            using (var pen = new Pen(CommonValues.ReportWaveColor, 3f))
            {
                for (int i = 0; i < relatedLeads.Count; i++)
                {
                    // Drops the first offset points of every series, single-component and planar
                    // alike.
                    var points = waveData[i].Skip(offset).ToList();

                    var canvas = graphicsInfo[i].Canvas;

                    RenderUnitInfoAdv points2 = null;
                    // Rows 0 to 2 are single components: each Y is cast to short, dropping
                    // fractions, and rendered as an ordinary trace. Rows 3 to 5 keep both
                    // coordinates through RenderRpt.
                    if (i <= 2)
                    {
                        List<PointD> edGLeads = new List<PointD>();
                        for (int j = 0; j < points.Count; j++)
                            edGLeads.Add(new PointD((short)points[j].Y, 0));
                        points2 = canvas.Render(edGLeads, gain, speed, out _, samplingRate, pixScale, isBrowse: true);
                    }
                    else points2 = canvas.RenderRpt(points, gain, speed, out _, samplingRate, pixScale, isBrowse: true);
                    var iPoints = points2.Points;
                    if (iPoints.Count > 1)
                    {
                        var pStart = iPoints[0].Offset(canvas.Location);
                        for (int j = 1; j < iPoints.Count; j++)
                        {
                            var pEnd = iPoints[j].Offset(canvas.Location);
                            g.DrawLine(pen, pStart.X, pStart.Y, pEnd.X, pEnd.Y);
                            pStart = pEnd;
                        }
                    }

                    canvas.Dispose();
                }
            }
            DrawScaleMarkers(g, realWaveRect, subtitleWidth, speed, pixScale);
            DrawStdVoltage(g, realWaveRect, subtitleWidth, speed, gain, pixScale);

            CommonFuns.DeinitGraphicsInfo(graphicsInfo);
        }

        /// <summary>
        /// Draws one lead across as many stacked rows as fit, with the calibration pulse in a strip
        /// left of waveformRect and ticks along its bottom. Example: height 600, gain 10 and
        /// pixScale 4 give 80-pixel traces, 7 rows and a row height of 85.
        /// </summary>
        public static void DrawWaveform_OneLead(Graphics g, Rectangle waveformRect,
            Lead curLead, PointD[] leadData, Font leadFont,
            float gain, float speed, int samplingRate, float pixScale = SysConstants.PIX_SCALE,
            float sizeScale = 1f, int paceFlag = 0)
        {
            var graphicsInfo = new List<GraphicsInfo>();

            var leadHeight = Convert.ToInt32(2f * gain * pixScale);
            // At least one row is used even when waveformRect is shorter than one trace.
            var rows = Math.Max(1, waveformRect.Height / leadHeight);
            var cols = 1;
            var addRows = 0;
            var singleColWidth = waveformRect.Width / cols;
            var singleRowHeight = waveformRect.Height / (rows + addRows);//每行的高度
            for (int i = 0; i < rows; i += 1)
            {
                var lead = new GraphicsInfo { LeadIndex = curLead.Index % 100 };
                lead.Rect = new Rectangle(waveformRect.Location.X, waveformRect.Location.Y + i * singleRowHeight, singleColWidth, singleRowHeight);

                graphicsInfo.Add(lead);
            }

            var rect = graphicsInfo[0].Rect;
            var drawY = rect.Top + rect.Height / 2;

            // The name is written once, 3 pixels in and half a trace height above the first row's
            // middle.
            g.DrawString(curLead.RealName, leadFont, Brushes.Black, rect.Left + 3, drawY - leadHeight / 2);

            for (int i = 0; i < graphicsInfo.Count; i++)
            {
                var item = graphicsInfo[i];
                var itemRect = item.Rect;
                // Only the first row's canvas gets the lead; the following rows get null.
                item.Canvas = new EcgCanvas(i == 0 ? curLead : null, itemRect.Width, itemRect.Height, leadHeight, itemRect.Location);
                item.Canvas.IsPaceOn = paceFlag == 1;
            }

            using (var pen = new Pen(CommonValues.ReportWaveColor, 3 * sizeScale))
            {
                var rowIndex = 0;
                // Each pass renders from the remaining data and then removes as many samples as
                // points were returned. The row moves on only when Render reports a new pack, and
                // the loop ends when rows or data run out.
                while (rowIndex < graphicsInfo.Count && leadData.Length > 0)
                {
                    var realLead = graphicsInfo[rowIndex].Canvas;

                    var points = realLead.Render(leadData, gain, speed, out var isNewPack, samplingRate, pixScale, amountLimit: -1);
                    if (isNewPack)
                        rowIndex++;

                    if (points.Points.Count > 1)
                    {
                        var linePoints = new PointF[points.Points.Count];
                        for (int j = 0; j < linePoints.Length; j++)
                        {
                            linePoints[j] = points.Points[j].Offset(realLead.Location);
                        }

                        g.DrawLines(pen, linePoints);
                    }

                    if (realLead.IsPaceOn)
                    {
                        // Pace marks start 10 * sizeScale below the row top and are
                        // PaceBoostHeight * pixScale long.
                        var canvasTop = realLead.Location.Y + 10f * sizeScale;
                        var pacePosBoost = CommonValues.PaceBoostHeight * pixScale;
                        foreach (var pos in points.PacePositions)
                        {
                            g.DrawLine(pen, realLead.Location.X + pos, canvasTop, realLead.Location.X + pos, canvasTop + pacePosBoost);
                        }
                    }

                    leadData = leadData.Skip(points.Points.Count).ToArray();
                    realLead.Dispose();
                }
            }

            var subtitleWidth = (int)(15 * pixScale);
            // The pulse strip lies just outside waveformRect on the left, so the caller must leave
            // that space free.
            var stdRect = new Rectangle(waveformRect.Left - subtitleWidth, waveformRect.Top, subtitleWidth, waveformRect.Height);
            DrawStdVoltage(g, stdRect, subtitleWidth, speed, gain, pixScale, sizeScale);
            DrawScaleMarkers(g, waveformRect, 0, speed, pixScale, sizeScale);

            CommonFuns.DeinitGraphicsInfo(graphicsInfo);
        }
        #endregion

        /// <summary>
        /// Scales PIX_SCALE by the A4 export width over 1122.432. GetSizeScaleForA4 is the inverse
        /// ratio, so the two multiplied give PIX_SCALE.
        /// </summary>
        public static float GetPixScaleForExport()
        {
            return SysConstants.PIX_SCALE * (SysConstants.EXPORT_SIZE_A4.Width / 1122.432f);
        }

        public static float GetSizeScaleForA4()
        {
            return 1122.432f / SysConstants.EXPORT_SIZE_A4.Width;
        }

        /// <summary>
        /// Returns an empty string for null, empty or unparseable input. Otherwise it re-formats
        /// with TIME_FORMAT_REPORT_EXPORT under the invariant culture; parsing itself uses the
        /// current culture.
        /// </summary>
        public static string GetReportTimeString(string rawTimeString)
        {
            var timeValue = DateTime.MinValue;
            var timeString = "";
            if (!string.IsNullOrEmpty(rawTimeString))
            {
                if (DateTime.TryParse(rawTimeString, out timeValue))
                {
                    timeString = timeValue.ToString(SysConstants.TIME_FORMAT_REPORT_EXPORT, CultureInfo.InvariantCulture);
                }
            }

            return timeString;
        }

        /// <summary>
        /// Measures the label and, if the diagnosing doctor's user row names a signature file that
        /// exists on disk, returns that path in signFile. Heights are stacked, or the taller of the
        /// two is used when inline. Example: text 20 and signature 60 give 80 stacked or 60 inline.
        /// signRect.Height is only a starting value, since the text height replaces it.
        /// </summary>
        public static int GetSignContentHeight(Graphics g, string labelText, Font textFont, Fennemex.DAL.ecgdiagnosis diagInfo, Rectangle signRect,
            int eSignHeight, out int textWidth, out int textHeight, out string signFile, bool isInline = false)
        {
            textWidth = textHeight = 0;
            signFile = string.Empty;
            var result = signRect.Height;

            using (var sf = new StringFormat())
            {
                sf.LineAlignment = StringAlignment.Near;
                sf.Alignment = StringAlignment.Near;

                // Measured from a point, so the label is not wrapped; width and height are
                // truncated to int.
                var szs = g.MeasureString(labelText, textFont, signRect.Location, sf);
                textWidth = (int)szs.Width;
                result = textHeight = (int)szs.Height;
            }

            if (diagInfo != null && !string.IsNullOrEmpty(diagInfo.diagnosticDoctor))
            {
                // The first user whose username matches diagnosticDoctor supplies the signature.
                var userRow = FennemexEntities.Instance.User
                .FirstOrDefault(u => u.username == diagInfo.diagnosticDoctor);
                if (userRow != null && !string.IsNullOrEmpty(userRow.signature))
                {
                    var signFilePath = PubFuns.GetAbsolutePath(SysConstants.USER_SIGN_DATA_PATH + userRow.signature, false, false);
                    if (File.Exists(signFilePath))
                    {
                        signFile = signFilePath;
                        result += eSignHeight;
                    }
                }
            }

            if (isInline && !string.IsNullOrEmpty(signFile))
                result = Math.Max(textHeight, eSignHeight);

            return result;
        }

        /// <summary>
        /// Same measurement as the overload above, but with the signature path supplied directly.
        /// Any non-empty signFile adds eSignHeight without checking the file exists.
        /// </summary>
        public static int GetSignContentHeight(Graphics g, string labelText, Font textFont, Rectangle signRect,
          int eSignHeight, out int textWidth, out int textHeight, string signFile = "", bool isInline = false)
        {
            textWidth = textHeight = 0;
            var result = signRect.Height;
            using (var sf = new StringFormat())
            {
                sf.LineAlignment = StringAlignment.Near;
                sf.Alignment = StringAlignment.Near;

                var szs = g.MeasureString(labelText, textFont, signRect.Location, sf);
                textWidth = (int)szs.Width;

                result = textHeight = (int)szs.Height;
            }

            if (!string.IsNullOrEmpty(signFile))
            {
                result += eSignHeight;

                if (isInline)
                    result = Math.Max(textHeight, eSignHeight);
            }

            return result;
        }

        #region === 打印相关 ===
        /// <summary>
        /// Returns null when PreparePrint fails. Otherwise it converts the printer's hard margins
        /// from hundredths of an inch to 1/300-inch units and shrinks SysConstants.EXPORT_SIZE from
        /// the A4 size by twice each margin. Example: HardMarginX 25 gives 75 and a width 150
        /// smaller. The changed size stays in effect for later exports.
        /// </summary>
        public static ReportPrint GetPrintHandler(IWin32Window owner, string pid,
            List<Image> images, PageSettings previewSettings = null, bool isAdv = true, bool isClearImage = true)
        {
            var handler = new ReportPrint(pid, images, previewSettings, isAdv, isClearImage);

            if (handler.PreparePrint(owner))
            {
                var pageSettings = handler.PrintSettings.DefaultPageSettings;

                var marginX = (int)(pageSettings.HardMarginX / 100f * 300f);//X方向边距
                var marginY = (int)(pageSettings.HardMarginY / 100f * 300f);//Y方向边距

                SysConstants.EXPORT_SIZE = new Size(SysConstants.EXPORT_SIZE_A4.Width - marginX * 2, SysConstants.EXPORT_SIZE_A4.Height - marginY * 2);

                return handler;
            }

            return null;
        }

        #endregion
        #region === 专有方法 ===
        //同步模式下的绘图方式
        private static void drawWaveform_Sync(object g, List<Lead> relatedLeads, Dictionary<int, PointD[]> ecgData,
            List<GraphicsInfo> graphicsInfo, float gain, float speed, int samplingRate, float pixScale,
            int pageSize, ref int pointOffset)
        {
            using (var pen = new Pen(CommonValues.ReportWaveColor, 3f))
            {
                var maxCount = 0;
                for (int i = 0; i < relatedLeads.Count; i++)
                {
                    var lead = relatedLeads[i];
                    var leadIdx = lead.Index % 100;
                    if (ecgData.ContainsKey(leadIdx))
                    {
                        var graphInfo = graphicsInfo[i];
                        var leadBuf = ecgData[leadIdx].Skip(pointOffset).ToArray();
                        var canvas = graphInfo.Canvas;
                        var renderResult = canvas.Render(leadBuf, gain, speed, out bool isNewPack, samplingRate, pixScale, amountLimit: pageSize);
                        var points = renderResult.Points;
                        if (points.Count > 1)
                        {
                            var pStart = points[0].Offset(canvas.Location);
                            for (int j = 1; j < points.Count; j++)
                            {
                                var pEnd = points[j].Offset(canvas.Location);
                                ((Graphics)g).DrawLine(pen, pStart.X, pStart.Y, pEnd.X, pEnd.Y);
                                pStart = pEnd;
                            }
                        }

                        if (canvas.IsPaceOn)
                        {
                            var canvasTop = canvas.Location.Y;
                            var pacePosBoost = CommonValues.PaceBoostHeight * pixScale;
                            foreach (var pos in renderResult.PacePositions)
                            {
                                ((Graphics)g).DrawLine(pen, canvas.Location.X + pos, canvasTop, canvas.Location.X + pos, canvasTop + pacePosBoost);
                            }
                        }

                        // Only the first non-zero point count is kept, so pointOffset advances by
                        // that lead's count whatever later leads return.
                        if (maxCount <= 0)
                            maxCount = points.Count;
                    }
                }

                pointOffset += maxCount;
            }
        }

        //顺序显示模式下的绘图方式
        private static void drawWaveform_Sequence(object g, List<Lead> relatedLeads, Dictionary<int, PointD[]> ecgData,
            List<GraphicsInfo> graphicsInfo, int colCount, float gain, float speed, int samplingRate, float pixScale,
            int pageSize, ref int pointOffset)
        {
            // Samples that fit across all columns, from the first cell's width. Example: width
            // 250, 4 columns, speed 25, rate 500 and pixScale 4 give 0.2 pixels per sample and
            // 5000 samples.
            var maxPoints = (int)(graphicsInfo[0].Canvas.Width * colCount / (speed / samplingRate * pixScale));
            var maxCount = 0;
            using (var pen = new Pen(CommonValues.ReportWaveColor, 3f))
            {
                int[] colPoints = null;
                var isFullSpeed = false;
                var pageSizeValue = -1;
                for (int i = 0; i < relatedLeads.Count; i++)
                {
                    var lead = relatedLeads[i];
                    var leadIdx = lead.Index % 100;
                    if (ecgData.ContainsKey(leadIdx))
                    {
                        var graphInfo = graphicsInfo[i];
                        var leadBuf = ecgData[leadIdx].Skip(pointOffset).ToArray();
                        var canvas = graphInfo.Canvas;
                        var colIdx = graphInfo.ColIndex;
                        var retLen = leadBuf.Length;
                        // Leaves at the first lead whose remaining data is empty, without
                        // advancing pointOffset.
                        if (retLen <= 0)
                            return;

                        if (colPoints == null)
                        {
                            colPoints = new int[colCount];
                            // When less data remains than fits, it is split evenly and the split
                            // is fixed for the page. The first lead's column share then becomes
                            // the render limit for all column-split leads.
                            if (retLen < maxPoints)
                            {
                                isFullSpeed = true;

                                for (int j = 0; j < colPoints.Length; j++)
                                {
                                    // Integer shares drop the remainder. Example: 3001 samples
                                    // over 4 columns give 750 each, leaving 1 sample for the next
                                    // page.
                                    colPoints[j] = (int)(1f * retLen / colCount);
                                }

                                pageSizeValue = colPoints[colIdx];
                            }
                        }

                        RenderUnitInfo renderResult = null;
                        // Leads with Index 100 or above render from pointOffset with no column
                        // skip and leave colPoints unchanged.
                        var isIndependent = (lead.Index >= 100);
                        if (isIndependent)
                        {
                            renderResult = canvas.Render(leadBuf, gain, speed, out var isNewPack, samplingRate, pixScale, amountLimit: pageSize);
                        }
                        else
                        {
                            // Sums the counts of earlier columns. Example: counts [1250, 1250, 0,
                            // 0] at column 2 skip 2500 samples.
                            var skip = 0;
                            if (colIdx > 0)
                            {
                                for (int j = colIdx - 1; j >= 0; j--)
                                {
                                    skip += colPoints[j];
                                }
                            }

                            var cutLen = retLen - skip;
                            var reverseLeadData = new PointD[cutLen];
                            Array.Copy(leadBuf, skip, reverseLeadData, 0, reverseLeadData.Length);
                            renderResult = canvas.Render(reverseLeadData, gain, speed, out var rNewPack, samplingRate, pixScale, amountLimit: (pageSizeValue > 0) ? pageSizeValue : pageSize);

                            // Outside the even-split case, the rendered count becomes this
                            // column's share; a later lead in the same column overwrites it.
                            if (renderResult != null && !isFullSpeed)
                            {
                                colPoints[colIdx] = renderResult.Points.Count;
                            }
                        }

                        var points = renderResult.Points;
                        if (points.Count > 1)
                        {
                            var pStart = points[0].Offset(canvas.Location);
                            for (int j = 1; j < points.Count; j++)
                            {
                                var pEnd = points[j].Offset(canvas.Location);
                                ((Graphics)g).DrawLine(pen, pStart.X, pStart.Y, pEnd.X, pEnd.Y);
                                pStart = pEnd;
                            }
                        }

                        if (canvas.IsPaceOn)
                        {
                            var canvasTop = canvas.Location.Y;
                            var pacePosBoost = CommonValues.PaceBoostHeight * pixScale;
                            foreach (var pos in renderResult.PacePositions)
                            {
                                ((Graphics)g).DrawLine(pen, canvas.Location.X + pos, canvasTop, canvas.Location.X + pos, canvasTop + pacePosBoost);
                            }
                        }
                    }
                }

                // The page advances by the samples shown across all columns, which is what moves
                // pointOffset to the next page.
                maxCount = colPoints.Sum();
                pointOffset += maxCount;
            }
        }
        #endregion
    }
}
