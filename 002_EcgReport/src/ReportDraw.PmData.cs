/*
 * Draws the sections of a vector-cardiogram report page: a parameter block above or beside the
 * rings, one single-beat waveform for each of the X, Y and Z axes, and the three plane rings with
 * their parameters below. Each step reads the drawing surface, font and report data through pi,
 * and reads its layout rectangles and marks from its own fields. The layout code must therefore
 * fill both of these, and marks, before any step runs. Which parameter block appears depends on
 * which of rectTopParas and rectRightParas is left empty.
 */
using System.Collections.Generic;
using System.Drawing;
using Workstation.Base;

namespace Ecg.Report
{
    public partial class ReportDraw
    {
        /// <summary>
        /// 向量图报告（DrawVCGImage/DrawVCGImage2）各绘制步骤共用的数据：
        /// 外层（pi）为绘图面、报告数据与字体，内层为各区域与标记
        /// </summary>
        private class PmData
        {
            /// <summary>
            /// Gives the steps access to the owning ReportDraw's _sizeScale, _eSignatureHeight and
            /// DrawVcgRings.
            /// </summary>
            private readonly ReportDraw owner;

            public PmData(ReportDraw owner)
            {
                this.owner = owner;
            }

            public Graphics g;
            public VcgReportInfo vcgInfo;
            public ReportContent exportInfo;
            public float pixScale;
            public Font annotationFont;
            public int lineHeight;

            public PmData pi;
            public Rectangle rectSingleBeatX;
            public Rectangle rectSingleBeatY;
            public Rectangle rectSingleBeatZ;
            public Rectangle rectBottomParas;
            public Rectangle rectRings;
            public Rectangle rectRightParas;
            public Rectangle rectTopParas;
            public int vectorH;
            public int pW;
            public int pH;
            public int samplingRate;
            /// <summary>
            /// 单心搏长度、QRS 起点、T 起点、S 终点、T 终点
            /// </summary>
            public int[] marks;

            // 纵向排版：参数区在标题下方
            public void DrawTopParas()
            {
                // Rectangle.IsEmpty is true only when position and size are all zero, so a layout
                // turns this block off by leaving the field at its default.
                if (rectTopParas.IsEmpty)
                    return;
                ReportDraw_VCG.drawRightParas(pi.g, rectTopParas, owner._sizeScale, pi.pixScale, pi.lineHeight, pi.annotationFont, pi.exportInfo, pi.vcgInfo, owner._eSignatureHeight, true);
            }

            public void DrawSingleBeatX()
            {
                // The three single-beat steps differ only in the rectangle, the label and which
                // axis list of the VCG data they pass.
                drawSingleBeat(rectSingleBeatX, "X", pi.vcgInfo.DataInfo.axises.X);
            }

            public void DrawSingleBeatY()
            {
                drawSingleBeat(rectSingleBeatY, "Y", pi.vcgInfo.DataInfo.axises.Y);
            }

            public void DrawSingleBeatZ()
            {
                drawSingleBeat(rectSingleBeatZ, "Z", pi.vcgInfo.DataInfo.axises.Z);
            }

            // 三个平面的向量环及其下方的环参数
            public void DrawRing()
            {
                // Rings are drawn first, then their parameters go into rectBottomParas; vectorH,
                // pW and pH are passed through unchanged.
                owner.DrawVcgRings(pi.g, rectRings, pi.vcgInfo.DataInfo, pi.pixScale, vectorH, pW, pH, pi.annotationFont);
                ReportDraw_VCG.drawBottomParas(pi.g, rectBottomParas, owner._sizeScale, pi.pixScale, pi.annotationFont, pi.vcgInfo);
            }

            // 横向排版：参数区在向量环右侧
            public void DrawRightParas()
            {
                if (rectRightParas.IsEmpty)
                    return;
                // This instance's lineHeight is used when positive; zero or less falls back to
                // pi.lineHeight, so a layout can change the line spacing of the right-hand block
                // alone.
                int lh = lineHeight > 0 ? lineHeight : pi.lineHeight;
                ReportDraw_VCG.drawRightParas(pi.g, rectRightParas, owner._sizeScale, pi.pixScale, lh, pi.annotationFont, pi.exportInfo, pi.vcgInfo, owner._eSignatureHeight);
            }

            // 一个导联的单心搏波形（uV），幅度按区域高度缩放，并以竖线标出 QRS 起点、T 起点、S 终点、T 终点
            private void drawSingleBeat(Rectangle rect, string name, List<int> data)
            {
                // Fewer than two samples cannot form a polyline for DrawLines, so nothing is
                // drawn, not even the label.
                if (data == null || data.Count < 2)
                    return;
                // Starting at 1 keeps the divisor non-zero for an all-zero beat.
                int max = 1;
                foreach (int v in data)
                    max = System.Math.Max(max, System.Math.Abs(v));
                float baseY = rect.Top + rect.Height / 2f;
                // yScale maps ±max to half the height: height 200 and peak 500 give 0.2 px per
                // unit, so 500 lands on rect.Top and -500 on rect.Bottom.
                float yScale = rect.Height / 2f / max;
                // Dividing by Count - 1 puts the first sample on rect.Left and the last on
                // rect.Right.
                float xScale = rect.Width / (float)(data.Count - 1);
                PointF[] points = new PointF[data.Count];
                for (int i = 0; i < data.Count; i++)
                    points[i] = new PointF(rect.Left + i * xScale, baseY - data[i] * yScale);
                using (Pen pen = new Pen(Color.Black, owner._sizeScale))
                using (Pen markPen = new Pen(Color.Red, owner._sizeScale))
                {
                    pi.g.DrawLines(pen, points);
                    // Index 0 holds the beat length, not a position, so the loop starts at 1; a
                    // mark of 0 or one outside the sample range is skipped.
                    for (int i = 1; i < marks.Length; i++)
                    {
                        if (marks[i] > 0 && marks[i] < data.Count)
                            pi.g.DrawLine(markPen, rect.Left + marks[i] * xScale, rect.Top, rect.Left + marks[i] * xScale, rect.Bottom);
                    }
                }
                // The axis name is right-aligned against the plot's left edge, with the top of the
                // text on the baseline.
                pi.g.DrawString(name, pi.annotationFont, Brushes.Black, rect.Left - pi.g.MeasureString(name, pi.annotationFont).Width, baseY);
            }
        }
    }
}
