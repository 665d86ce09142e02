/*
 * Lays out and draws a VCG report page. It sets the pixel scale and annotation font, resizes the
 * shared graphics and parameter rectangles, and can draw a grid. It then computes rectangles for
 * three stacked single-beat strips, a ring area and parameter blocks. A PmData holding the
 * graphics, font and report data is wrapped as pa.pi in a second PmData, which carries the layout
 * and marks. The drawing steps are passed in order to CommonFuns.ExecuteMethods. Portrait pages go
 * to DrawVCGImage2, which reserves a parameter band under the title.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Fennemex.Common;
using Workstation.Base;

namespace Ecg.Report
{
    public partial class ReportDraw
    {

        public void DrawVCGImage(Graphics g, string fontName, ReportContent exportInfo, VcgReportInfo vcgInfo)
        {
            PmData d = new PmData(this);
            d.g = g;
            d.vcgInfo = vcgInfo;
            d.exportInfo = exportInfo;
            // Portrait pages are handed off before any shared state changes here, so DrawVCGImage2
            // does all its own font, scale and rectangle setup.
            if (_imgSize.Width < _imgSize.Height)
            {
                DrawVCGImage2(d.g, fontName, d.exportInfo, d.vcgInfo);
                return;
            }
            // pixScale keeps the constant unless _fontScale is positive, in which case the export
            // scale replaces it.
            d.pixScale = SysConstants.PIX_SCALE;
            if (_fontScale > 0)
            {
                d.pixScale = ReportHandler.GetPixScaleForExport();
            }
            d.annotationFont = new Font(fontName, SysConstants.ParaFontSize - 1.5f);
            // _infoFont is set only while still null, so it keeps this first font even though
            // d.annotationFont is reassigned below.
            if (_infoFont == null)
            {
                _infoFont = d.annotationFont;
            }
            if (exportInfo != null)
            {
                d.annotationFont = new Font(fontName, SysConstants.ParaFontSize * _fontScale);
                // For export, the graphics area is stretched from the top of the patient area down
                // to where ParaRect starts, and ParaRect is then moved to sit directly under it.
                // Both are shared fields, so later drawing sees the new rectangles.
                GraphicsRect = new Rectangle(GraphicsRect.X, PatientRect.Y, GraphicsRect.Width, _imgSize.Height - PatientRect.Y - ParaRect.Height);
                ParaRect = new Rectangle(ParaRect.X, GraphicsRect.Bottom, ParaRect.Width, ParaRect.Height);
            }
            else
            {
                d.annotationFont = new Font(fontName, (SysConstants.ParaFontSize - 1.5f) * _sizeScale);
            }
            // gr defaults to the whole graphics area. When the grid is drawn, DrawGridForReport
            // replaces it through the out parameter.
            Rectangle gr = GraphicsRect;
            if (IsShowGrid)
            {
                EcgCanvas.DrawGridForReport(d.g, GraphicsRect, out gr, d.pixScale, _sizeScale, IsPrint);
            }
            VcgReportInfo pr = d.vcgInfo;
            VcgJson vcgJson = (pr != null) ? pr.DataInfo : null;
            // Without VCG data nothing beyond the grid is drawn, and the font is disposed before
            // returning.
            if (vcgJson == null)
            {
                d.annotationFont.Dispose(); return;
            }
            PmData pa = new PmData(this);
            pa.pi = d;
            // Worked numbers: with pixScale 4, imgWidth is 30, padding is 10 and markHeight is 40.
            // That makes para_x 30 + 40 + 20 = 90.
            int imgWidth = (int)(pa.pi.pixScale * 1.5 * 5);
            int padding = (int)(pa.pi.pixScale * 2.5);
            float markHeight = pa.pi.pixScale * 50f * 0.2f;
            Rectangle tr = new Rectangle(new Point(gr.X + imgWidth, gr.Y), new Size(gr.Width, (int)(gr.Height * 0.8)));
            ReportHandler.DrawStdVoltage(pa.pi.g, tr, imgWidth, 50, 20, pa.pi.pixScale, _sizeScale);
            int para_x = (int)(imgWidth + markHeight + pa.pi.pixScale * 5);
            int top = gr.Top + padding;
            int wp = gr.Width - para_x - imgWidth;
            int wk = gr.Height - padding * 2;
            // The strip column takes 20% of the width left after para_x and a right margin of
            // imgWidth. The three strips share 65% of the padded height, so wk 600 gives s = 390 /
            // 3 = 130 each, stacked with padding gaps.
            int wid = (int)(wp * 0.2);
            int s = (int)(wk * 0.65) / 3;
            pa.rectSingleBeatX = new Rectangle(gr.Left + para_x, gr.Top + padding, wid, s);
            pa.rectSingleBeatY = new Rectangle(gr.Left + para_x, pa.rectSingleBeatX.Bottom + padding, wid, s);
            pa.rectSingleBeatZ = new Rectangle(gr.Left + para_x, pa.rectSingleBeatY.Bottom + padding, wid, s);
            // lineHeight is the measured height of one localized text line in the annotation font.
            // It sizes the four-line bottom block.
            pa.lineHeight = (int)pa.pi.g.MeasureString(_langs["3236"], pa.pi.annotationFont).Height;
            pa.samplingRate = pa.pi.vcgInfo.EcgFileInfo.SamplingRate;
            // marks holds xyzEachLen, q_begin, t_begin, s_end and t_end, in the order this array
            // fixes.
            pa.marks = new int[]
            {
            vcgJson.xyzEachLen,
            vcgJson.q_begin,
            vcgJson.t_begin,
            vcgJson.s_end,
            vcgJson.t_end,
            };
            // The bottom block is four lines tall and sits above the bottom padding. For
            // LanguageID 2052 its width is cut to 90%.
            Rectangle tempRect2 = new Rectangle(gr.Left, gr.Bottom - 4 * pa.lineHeight - padding, (int)(gr.Width * (CommonValues.LanguageID == 2052 ? 0.9 : 1.0)), 4 * pa.lineHeight);
            pa.rectBottomParas = tempRect2;
            // vectorH is a third of the height between top and the bottom block, and pW and pH are
            // half of it. The ring area is vectorH + pW wide, so a height of 300 gives vectorH
            // 100, pW 50 and a ring width of 150.
            pa.vectorH = (pa.rectBottomParas.Top - padding - top) / 3;
            pa.pW = pa.vectorH / 2;
            pa.pH = pa.vectorH / 2;
            pa.rectRings = new Rectangle(pa.rectSingleBeatX.Right + imgWidth / 2, top, pa.vectorH + pa.pW, pa.rectBottomParas.Top - padding - top);
            // The right parameter area starts half an imgWidth past the rings and takes what
            // remains of wp after the strip and ring widths.
            pa.rectRightParas = new Rectangle(pa.rectRings.Right + imgWidth / 2, top, wp - pa.rectSingleBeatX.Width - pa.rectRings.Width, pa.rectRings.Height);
            // Each step reads the rectangles and marks set above on pa.
            CommonFuns.ExecuteMethods(new List<Action>
            {
                pa.DrawTopParas,
                pa.DrawSingleBeatX,
                pa.DrawSingleBeatY,
                pa.DrawSingleBeatZ,
                pa.DrawRing,
                pa.DrawRightParas
            }, $@"{nameof(ReportDraw)}:{nameof(DrawVCGImage)}");
            // The caption is drawn after the steps, at the top-left of the X strip.
            pa.pi.g.DrawString(_langs["3244"] + " " + _langs["3260"], pa.pi.annotationFont, Brushes.Black, pa.rectSingleBeatX.Left, top);
            // The signature is drawn only for exports with SignaturePosition 1.
            if (pa.pi.exportInfo != null && CommonValues.SignaturePosition == 1)
            {
                DrawSignInfo(pa.pi.g);
            }
            d.annotationFont.Dispose();
        }
        /// <summary>
        /// Portrait layout, which places the graphics area a fixed number of text lines below the
        /// title.
        /// </summary>
        public void DrawVCGImage2(Graphics g, string fontName, ReportContent exportInfo, VcgReportInfo vcgInfo)
        {
            PmData d = new PmData(this);
            d.g = g;
            d.vcgInfo = vcgInfo;
            d.exportInfo = exportInfo;
            d.annotationFont = new Font(fontName, SysConstants.ParaFontSize - 1.5f);
            if (_infoFont == null)
            {
                _infoFont = d.annotationFont;
            }
            // lineHeight is measured with the base font before the scaled font replaces it, so
            // paddingH (18 lines) follows the unscaled size.
            d.lineHeight = (int)d.g.MeasureString(_langs["3236"], d.annotationFont).Height;
            d.pixScale = SysConstants.PIX_SCALE;
            if (_fontScale > 0)
            {
                d.pixScale = ReportHandler.GetPixScaleForExport();
            }
            d.annotationFont = new Font(fontName, SysConstants.ParaFontSize * _fontScale);
            int paddingH = 18 * d.lineHeight;
            // The graphics area starts paddingH below the title and ends where ParaRect begins,
            // and ParaRect is then moved under it. This runs whether or not exportInfo is set.
            GraphicsRect = new Rectangle(GraphicsRect.X, TitleRect.Bottom + paddingH, GraphicsRect.Width, _imgSize.Height - TitleRect.Bottom - paddingH - ParaRect.Height);
            ParaRect = new Rectangle(ParaRect.X, GraphicsRect.Bottom, ParaRect.Width, ParaRect.Height);
            Rectangle gr = GraphicsRect;
            if (IsShowGrid)
            {
                EcgCanvas.DrawGridForReport(d.g, GraphicsRect, out gr, d.pixScale, _sizeScale, IsPrint);
            }
            VcgReportInfo pr = d.vcgInfo;
            VcgJson vcgJson = (pr != null) ? pr.DataInfo : null;
            if (vcgJson == null)
            {
                d.annotationFont.Dispose(); return;
            }
            PmData pa = new PmData(this);
            pa.pi = d;
            int imgWidth = (int)(pa.pi.pixScale * 1.5 * 5);
            // Padding here is pixScale * 5, twice the landscape value.
            int padding = (int)(pa.pi.pixScale * 5);
            float markHeight = pa.pi.pixScale * 50f * 0.2f;
            Rectangle tr = new Rectangle(new Point(gr.X + imgWidth, gr.Y), new Size(gr.Width, (int)(gr.Height * 0.8)));
            ReportHandler.DrawStdVoltage(pa.pi.g, tr, imgWidth, 50, 20, pa.pi.pixScale, _sizeScale);
            int para_x = (int)(imgWidth + markHeight + pa.pi.pixScale * 5);
            int top = gr.Top + padding;
            int wp = gr.Width - para_x - imgWidth;
            int wk = gr.Height - padding * 2;
            int wid = (int)(wp * 0.2);
            int s = (int)(wk * 0.65) / 3;
            pa.rectSingleBeatX = new Rectangle(gr.Left + para_x, gr.Top + padding, wid, s);
            pa.rectSingleBeatY = new Rectangle(gr.Left + para_x, pa.rectSingleBeatX.Bottom + padding, wid, s);
            pa.rectSingleBeatZ = new Rectangle(gr.Left + para_x, pa.rectSingleBeatY.Bottom + padding, wid, s);
            pa.samplingRate = pa.pi.vcgInfo.EcgFileInfo.SamplingRate;
            pa.marks = new int[]
            {
            vcgJson.xyzEachLen,
            vcgJson.q_begin,
            vcgJson.t_begin,
            vcgJson.s_end,
            vcgJson.t_end,
            };
            // This uses d's lineHeight, which was measured with the base font.
            pa.rectBottomParas = new Rectangle(gr.Left, gr.Bottom - 4 * pa.pi.lineHeight - padding, (int)(gr.Width * (CommonValues.LanguageID == 2052 ? 0.9 : 1.0)), 4 * pa.pi.lineHeight);
            pa.vectorH = (pa.rectBottomParas.Top - padding - top) / 3;
            pa.pW = pa.vectorH / 2;
            pa.pH = pa.vectorH / 2;
            // The rings sit four imgWidths to the right of the X strip.
            pa.rectRings = new Rectangle(pa.rectSingleBeatX.Right + 4 * imgWidth, top, pa.vectorH + pa.pW, pa.rectBottomParas.Top - padding - top);
            // rectTopParas is the paddingH band directly under the title, above the graphics area.
            pa.rectTopParas = new Rectangle(gr.Left, TitleRect.Bottom, gr.Width, paddingH);
            CommonFuns.ExecuteMethods(new List<Action>
            {
                pa.DrawTopParas,
                pa.DrawSingleBeatX,
                pa.DrawSingleBeatY,
                pa.DrawSingleBeatZ,
                pa.DrawRing,
                pa.DrawRightParas
            }, $@"{nameof(ReportDraw)}:{nameof(DrawVCGImage)}");
            pa.pi.g.DrawString(_langs["3244"] + " " + _langs["3260"], pa.pi.annotationFont, Brushes.Black, pa.rectSingleBeatX.Left, top);
            // No signature is drawn in this layout, and only the scaled annotation font is
            // disposed.
            d.annotationFont.Dispose();
        }
    }
}
