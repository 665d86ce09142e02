/*
 * Renders a complete report into a new 24-bit bitmap sized by _imgSize. CreateReportImage fills
 * the background, draws a header holding the print date, and passes the body to one drawing method
 * chosen by _ecgType. It then draws a footer of filter and sampling settings. Those settings come
 * from ExportInfo when present; otherwise they are rebuilt by parsing text fields of ReportInfo.
 * Fonts, the brush and the Graphics are disposed in finally blocks, while the returned bitmap
 * stays with the caller.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using Workstation.Base;
using Fennemex.Common;
using Point = System.Drawing.Point;

namespace Ecg.Report
{
    public partial class ReportDraw
    {
        /// <summary>
        /// Joined in front of the localized hertz unit text to form the substring removed from each
        /// filter setting before that setting is parsed as a number.
        /// </summary>
        private const string UnitPrefix = "";

        #region  成员方法


        /// <summary>
        /// 生成图像
        /// </summary>
        public Bitmap CreateReportImage()
        {
            RetrieveDiagInfo();

            // The 24bpp format has no alpha channel, so the whole canvas is painted with
            // SysConstants.ColorBkg below to give every pixel a known color before drawing.
            Bitmap backBmp = new Bitmap(_imgSize.Width, _imgSize.Height, PixelFormat.Format24bppRgb);

            Graphics g = Graphics.FromImage(backBmp);

            try
            {
                g.SmoothingMode = SmoothingMode.HighQuality; //使绘图质量最优

                int waveOffset = 0;

                g.PixelOffsetMode = PixelOffsetMode.Half;

                //创建画笔
                var brush = new SolidBrush(SysConstants.ColorBkg);
                try
                {
                    //设置图像背景
                    g.FillRectangle(brush, new Rectangle(0, 0, _imgSize.Width, _imgSize.Height));
                }
                finally
                {
                    if (brush != null) brush.Dispose();
                }

                var boldFont = new Font(_infoFontName, (SysConstants.TitleFontSize) * _fontScale);
                try
                {
                    // Content text is drawn 1.5 points smaller than ContentFontSize before
                    // scaling; for example, a size of 10 with _fontScale 2 gives (10 - 1.5) * 2 =
                    // 17.
                    var font = new Font(_infoFontName, (SysConstants.ContentFontSize - 1.5f) * _fontScale);
                    try
                    {
                        // The two labels are followed by today's date in year-month-day form, with
                        // the month and day zero-padded to two digits.
                        string timeStr = _langs[ReportParaKey.PrintDate] + _langs[ReportParaKey.LabPrinted] + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.CurrentCulture);
                        DrawTop(g, boldFont, timeStr, font);
                    }
                    finally
                    {
                        if (font != null) font.Dispose();
                    }
                }
                finally
                {
                    if (boldFont != null) boldFont.Dispose();
                }

                // Each value selects one body layout. Any unlisted value draws no body, but the
                // header and footer are still drawn.
                switch (_ecgType)
                {
                    case 0:
                        int vuno = 0;
                        // vuno starts at zero and is passed by reference; its value after the call
                        // is not used here.
                        drawStdImage(g, ExportInfo, _ecgData, WaveSets.GetLayoutIndex(SampleSets.LeadMode), ref vuno, false);
                        break;
                    case 7:
                        DrawRhythmImage(g, ExportInfo, ReportInfo as RhythmReportInfo, ReportInfo as PropertyReportInfo);
                        break;
                    case 5:
                        // DrawQtdImage takes short samples, so _ecgData is converted first.
                        var ecgdatas = TORTEFENParseUtils.ConvertEcgDataToShort(_ecgData, false);
                        DrawQtdImage(g, ExportInfo, ReportInfo as QtdReportInfo, ecgdatas);
                        break;
                    case 4:
                        DrawFcgImage(g, _infoFontName, ExportInfo, ReportInfo as FcgReportInfo);
                        break;
                    case 6:
                        DrawHrvImage(g, _infoFontName, ExportInfo, ReportInfo as HrvReportInfo);
                        break;
                    case 1:
                        DrawVCGImage(g, _infoFontName, ExportInfo, ReportInfo as VcgReportInfo);
                        break;
                    case 2:
                        drawTvcgImage(g, ExportInfo, WaveDataAdv);
                        break;
                    case 3:
                        DrawVlpImage(g, _infoFontName, ExportInfo, ReportInfo as VlpReportInfo);
                        break;
                    default:
                        break;
                }

                var fs = new Font(_infoFontName, SysConstants.ParaFontSize * _fontScale);
                try
                {
                    // Without ExportInfo, the footer falls back to ReportInfo; if both are null,
                    // no footer is drawn.
                    if (ExportInfo == null)
                    {
                        if (ReportInfo != null)
                        {
                            // ReportInfo must be a PropertyReportInfo here. Once the unit text is
                            // removed, BaseLine must parse as a double, and Frequency and Myoelect
                            // must be whole numbers, so a remainder like "0.5" makes
                            // Convert.ToInt32 throw FormatException.
                            var old = (PropertyReportInfo)(ReportInfo as PropertyReportInfo);
                            var filter = new filterInfo()
                            {
                                baseline =
                                    Convert.ToDouble(old.BaseLine.Replace(
                                        UnitPrefix + _langs[ReportParaKey.HertzW], "")),
                                frequency =
                                    Convert.ToInt32(old.Frequency.Replace(
                                        UnitPrefix + _langs[ReportParaKey.HertzW], "")),
                                myoelectricity =
                                    Convert.ToInt32(old.Myoelect.Replace(
                                        UnitPrefix + _langs[ReportParaKey.HertzW], ""))
                            };
                            var baseX = new baseInfo()
                            {
                                sample = SamplingRate,
                                ecgLead = Fennemex.Common.SysConstants.LeadModeMap[SampleSets.LeadMode]
                            };
                            DrawBottom(g, filter, baseX, fs);
                        }
                    }
                    else
                    {
                        DrawBottom(g, ExportInfo.filterInfo,
                            ExportInfo.baseInfo, fs);
                    }
                }
                finally
                {
                    if (fs != null) fs.Dispose();
                }
            }
            finally
            {
                // Disposing the Graphics releases only the drawing surface; backBmp stays usable,
                // and the caller must dispose it.
                if (g != null) ((IDisposable)g).Dispose();
            }

            return backBmp;
        }
        #endregion
    }
}
