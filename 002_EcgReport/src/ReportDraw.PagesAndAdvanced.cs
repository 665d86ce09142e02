/*
 * Lays out and renders export pages of a report. setContentRectangles divides the image into
 * title, patient, measurement, diagnosis, signature, graphics, wave-only and footer areas from
 * margins and font line height; the other methods read these rectangles, so it has to run first
 * for their results to be meaningful. CalculatePageCount turns the graphics width into samples per
 * page and fills Pager; CreateReportImageStream draws one page, cropped for PDF, into a PNG
 * stream; the Draw*Image methods split the graphics area into a grid of cells and hand each cell
 * to the chart drawer for HRV, VLP, FCG or rhythm reports.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Fennemex.Common;
using Workstation.Base;

namespace Ecg.Report
{
    public partial class ReportDraw
    {
        /// <summary>
        /// 按图像尺寸与字体排列各内容区域：标题在上，页脚在下；
        /// 中间上部从左到右为患者信息、测量值、诊断（右侧为签名），其下为波形区
        /// </summary>
        private void setContentRectangles()
        {
            // 未给出图像尺寸（浏览界面自行设置 GraphicsRect）时不排版
            if (_imgSize.Width <= 0 || _imgSize.Height <= 0)
                return;

            // Margins grow with _sizeScale: a scale of 2 gives 60 px on the left and 40 px on top.
            _marginLeft = (int)(30f * _sizeScale);
            _marginTop = (int)(20f * _sizeScale);
            // A 1×1 bitmap exists only to give a Graphics for measuring the font height; a missing
            // font name falls back to the system default, and a non-positive _fontScale counts as
            // 1.
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font(_infoFontName ?? SystemFonts.DefaultFont.Name, SysConstants.ContentFontSize * (_fontScale > 0 ? _fontScale : 1f)))
            {
                // The per-language ratio stretches the font height into a line height, so
                // languages with taller glyphs get more spacing.
                _lineHeight = font.GetHeight(g) * CommonValues.LangsSettings[CommonValues.LanguageID].LineHeightRatio;
            }

            // Rounding up keeps stacked rows from overlapping. Example: image 1000×800, margins
            // 30/20, line height 20 gives contentWidth 940, TitleRect (30, 20, 940, 40) and
            // ParaRect at y = 800 − 20 − 60 = 720 with height 60.
            int lineHeight = (int)Math.Ceiling(_lineHeight);
            int contentWidth = _imgSize.Width - _marginLeft * 2;
            TitleRect = new Rectangle(_marginLeft, _marginTop, contentWidth, lineHeight * 2);
            ParaRect = new Rectangle(_marginLeft, _imgSize.Height - _marginTop - lineHeight * 3, contentWidth, lineHeight * 3);

            // 信息区行数：患者信息 6 行，测量值按报告的参数个数
            int rows = 6;
            if (_rptInfo != null)
                rows = Math.Max(rows, ReportHandler.GetMeasureParasCount(_rptInfo));
            // The side-by-side block is one line taller than its row count: 6 rows at 20 px gives
            // 140 px.
            int infoHeight = lineHeight * (rows + 1);
            int infoTop = TitleRect.Bottom;
            if (_verticalBasicInfo)
            {
                // 纵向排列：患者信息、测量值、诊断依次向下
                PatientRect = new Rectangle(_marginLeft, infoTop, contentWidth, lineHeight * 6);
                MeasureRect = new Rectangle(_marginLeft, PatientRect.Bottom, contentWidth, lineHeight * rows);
                // In the vertical layout the diagnosis takes three quarters of the width, four
                // lines high, and the signature sits beside it in the last quarter.
                DiagRect = new Rectangle(_marginLeft, MeasureRect.Bottom, contentWidth * 3 / 4, lineHeight * 4);
                SignRect = new Rectangle(DiagRect.Right, DiagRect.Y, contentWidth - DiagRect.Width, DiagRect.Height);
            }
            else
            {
                PatientRect = new Rectangle(_marginLeft, infoTop, contentWidth / 4, infoHeight);
                MeasureRect = new Rectangle(PatientRect.Right, infoTop, contentWidth / 4, infoHeight);
                DiagRect = new Rectangle(MeasureRect.Right, infoTop, contentWidth * 3 / 10, infoHeight);
                // The signature width is the remainder rather than a fraction, so integer division
                // loses no pixels: for 940 the columns are 235, 235, 282 and 188.
                SignRect = new Rectangle(DiagRect.Right, infoTop, _marginLeft + contentWidth - DiagRect.Right, infoHeight);
            }
            // The graphics area starts below the taller of diagnosis and signature and ends at the
            // footer.
            int graphicsTop = Math.Max(DiagRect.Bottom, SignRect.Bottom);
            GraphicsRect = new Rectangle(_marginLeft, graphicsTop, contentWidth, ParaRect.Top - graphicsTop);
            // Continuation pages have no info block, so this rectangle starts right under the
            // title and reaches the footer.
            WaveOnlyRect = new Rectangle(_marginLeft, infoTop, contentWidth, ParaRect.Top - infoTop);
            _eSignatureHeight = lineHeight * 2;
        }

        /// <summary>
        /// 取得本报告的诊断数据，并按诊断医生找到其电子签名文件
        /// </summary>
        public void RetrieveDiagInfo()
        {
            // With no ExportInfo or no info font the method returns early and SignatureFile keeps
            // whatever value it already had.
            _diagInfo = (ExportInfo != null) ? ExportInfo.diagnosisData : null;
            if (_diagInfo == null || _infoFont == null)
                return;
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                int textWidth, textHeight;
                string signFile;
                // SignRect and _eSignatureHeight come from setContentRectangles; only the
                // signature file is used from this call, the measured text size is discarded.
                ReportHandler.GetSignContentHeight(g, string.Empty, _infoFont, _diagInfo, SignRect, _eSignatureHeight,
                    out textWidth, out textHeight, out signFile);
                // An empty file name becomes null, so callers test one case for "no signature".
                SignatureFile = string.IsNullOrEmpty(signFile) ? null : signFile;
            }
        }

        /// <summary>
        /// 计算波形需要的页数：每页显示的采样点数由波形区宽度、走纸速度和采样率决定
        /// </summary>
        public void CalculatePageCount(int layoutIndex, bool drawWaveOnly)
        {
            // These defaults, one page with size -1, are what Pager keeps when there is no data,
            // no report or no usable page width.
            Pager.PageCount = 1;
            Pager.PageSizes = new int[] { -1 };
            if (_ecgData == null || _ecgData.Count == 0 || _rptInfo == null)
                return;

            // A positive _fontScale selects the export pixel scale; otherwise the screen scale is
            // used.
            float pixScale = (_fontScale > 0) ? ReportHandler.GetPixScaleForExport() : SysConstants.PIX_SCALE;
            int cols = CommonFuns.GetLayoutTuple(layoutIndex).Item2;
            // The page count follows the length of the first lead in the data.
            int totalPoints = _ecgData.Values.First().Length;

            // 首页在信息区下方，其后各页只画波形
            int firstPage = pagePoints(drawWaveOnly ? WaveOnlyRect : GraphicsRect, pixScale, cols);
            int nextPage = pagePoints(WaveOnlyRect, pixScale, cols);
            // A zero or negative page size would leave the loop below subtracting nothing and
            // never ending, so such layouts keep the defaults.
            if (firstPage <= 0 || nextPage <= 0)
                return;

            List<int> sizes = new List<int>() { firstPage };
            int rest = totalPoints - firstPage;
            // Example: 7000 samples, first page 2500, later pages 3000: rest goes 4500, 1500,
            // −1500, giving sizes [2500, 3000, 3000] and 3 pages; the last size is the full page
            // width even though fewer samples remain.
            while (rest > 0)
            {
                sizes.Add(nextPage);
                rest -= nextPage;
            }
            Pager.PageSizes = sizes.ToArray();
            Pager.PageCount = sizes.Count;
        }

        // 一页中每个导联的采样点数（同步显示时各列接续）
        private int pagePoints(Rectangle rect, float pixScale, int cols)
        {
            // 15 × pixScale pixels are reserved, the same width DrawRhythmImage leaves for the
            // lead label; dividing by pixScale gives millimetres. Example: 1000 px at pixScale 4
            // is 235 mm; at 25 mm/s that is 9.4 s, and at 500 Hz 4700 samples.
            float mm = (rect.Width - 15 * pixScale) / pixScale;
            return (int)(mm / WaveSets.ScanSpeed * SamplingRate);
        }

        /// <summary>
        /// 生成当前页（Pager.PageIndex）的报告图像，以 PNG 写入内存流；
        /// 常规心电从 waveIndex 处接着画波形，并把下一页的起点写回
        /// </summary>
        public MemoryStream CreateReportImageStream(ref int waveIndex, int layoutIndex, DateTime reportTime, bool drawWaveOnly)
        {
            Bitmap bmp;
            // PDF 的标题、信息和页脚由 ReportPdfCreator 写出，图像只取波形区
            Rectangle pdfRect = (drawWaveOnly || waveIndex > 0) ? WaveOnlyRect : GraphicsRect;
            // Type 0 is drawn here page by page; every other type comes whole from
            // CreateReportImage.
            if (_ecgType == 0)
            {
                bmp = new Bitmap(_imgSize.Width, _imgSize.Height, PixelFormat.Format24bppRgb);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.PixelOffsetMode = PixelOffsetMode.Half;
                    g.Clear(SysConstants.ColorBkg);
                    // For PDF the title, info and footer are written by the PDF creator, so the
                    // image skips header and footer text.
                    if (!IsExportAsPDF)
                    {
                        using (Font boldFont = new Font(_infoFontName, SysConstants.TitleFontSize * _fontScale))
                        using (Font font = new Font(_infoFontName, (SysConstants.ContentFontSize - 1.5f) * _fontScale))
                        {
                            DrawTop(g, boldFont, _langs[ReportParaKey.PrintDate] + _langs[ReportParaKey.LabPrinted] + reportTime.ToString("yyyy-MM-dd"), font);
                        }
                    }
                    // drawStdImage moves waveIndex forward by ref, which is how the caller learns
                    // where the next page starts.
                    drawStdImage(g, ExportInfo, _ecgData, layoutIndex, ref waveIndex, drawWaveOnly);
                    if (ExportInfo != null && !IsExportAsPDF)
                    {
                        using (Font fs = new Font(_infoFontName, SysConstants.ParaFontSize * _fontScale))
                        {
                            DrawBottom(g, ExportInfo.filterInfo, ExportInfo.baseInfo, fs);
                        }
                    }
                }
            }
            else
            {
                bmp = CreateReportImage();
            }
            // Only standard pages are cropped; other report types go into the PDF as the full
            // image.
            if (IsExportAsPDF && _ecgType == 0)
            {
                Bitmap page = bmp;
                // The crop is a new bitmap, so the full page is disposed here and only the crop is
                // kept.
                bmp = page.Clone(pdfRect, page.PixelFormat);
                page.Dispose();
            }
            MemoryStream ms = new MemoryStream();
            // The bitmap is disposed after saving; the stream stays open and belongs to the
            // caller.
            using (bmp)
            {
                bmp.Save(ms, ImageFormat.Png);
            }
            // Rewound so the caller reads the PNG from its first byte.
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// 心率变异报告：RR 直方图、差值直方图、散点图、差值散点图、频谱和趋势图，三行两列
        /// </summary>
        public void DrawHrvImage(Graphics g, string fontName, ReportContent exportInfo, HrvReportInfo hrvInfo)
        {
            // drawAdvanceInfo draws patient, diagnosis and signature only when exporting, and in
            // both cases gives back GraphicsRect.
            Rectangle rect = drawAdvanceInfo(g, exportInfo);
            if (hrvInfo == null || hrvInfo.DataInfo == null)
                return;
            HrvJson data = hrvInfo.DataInfo;
            // Cells are numbered row by row: 0 and 1 are the top row, 4 and 5 the bottom one.
            Rectangle[] cells = splitRect(rect, 3, 2);
            // The font scale is floored at 0.5 so charts on small images keep readable labels.
            using (Font font = new Font(fontName, SysConstants.ParaFontSize * Math.Max(_sizeScale, 0.5f)))
            {
                ReportDraw_HRV.drawRR_hist(g, cells[0], _sizeScale, font, data.RInternal);
                ReportDraw_HRV.drawRR_diff(g, cells[1], _sizeScale, font, data.RInternal);
                ReportDraw_HRV.drawRR_scatter(g, cells[2], _sizeScale, font, data.RInternal);
                ReportDraw_HRV.drawRR_diff_scatter(g, cells[3], _sizeScale, font, data.RInternal);
                ReportDraw_HRV.drawRR_AR(g, cells[4], _sizeScale, font, data.ARP);
                ReportDraw_HRV.drawRR_trend(g, cells[5], _sizeScale, font, data.RInternal);
            }
        }

        /// <summary>
        /// 心室晚电位报告：测量值、X/Y/Z 平均心搏、叠加时域波形和频谱
        /// </summary>
        public void DrawVlpImage(Graphics g, string fontName, ReportContent exportInfo, VlpReportInfo vlpInfo)
        {
            Rectangle rect = drawAdvanceInfo(g, exportInfo);
            if (vlpInfo == null || vlpInfo.DataInfo == null)
                return;
            VlpJson data = vlpInfo.DataInfo;
            int samplingRate = vlpInfo.EcgFileInfo.SamplingRate;
            float pixScale = (_fontScale > 0) ? ReportHandler.GetPixScaleForExport() : SysConstants.PIX_SCALE;
            // Two rows of three: measurement info, X and Y on top; Z, the superimposed time domain
            // and the spectrum below.
            Rectangle[] cells = splitRect(rect, 2, 3);
            using (Font font = new Font(fontName, SysConstants.ParaFontSize * Math.Max(_sizeScale, 0.5f)))
            {
                if (exportInfo == null)
                    ReportDraw_VLP.drawMeasureInfo(this, g, cells[0], vlpInfo, font);
                ReportDraw_VLP.drawSingleBeatWave(g, "X", cells[1], _sizeScale, pixScale, font, WaveSets.ScanSpeed, WaveSets.Gain, samplingRate, data.averageBeatX);
                ReportDraw_VLP.drawSingleBeatWave(g, "Y", cells[2], _sizeScale, pixScale, font, WaveSets.ScanSpeed, WaveSets.Gain, samplingRate, data.averageBeatY);
                ReportDraw_VLP.drawSingleBeatWave(g, "Z", cells[3], _sizeScale, pixScale, font, WaveSets.ScanSpeed, WaveSets.Gain, samplingRate, data.averageBeatZ);
                // The time-domain baseline lies three quarters down the cell: top 400 and height
                // 200 give 550.
                ReportDraw_VLP.drawTimeDomain(g, cells[4], cells[4].Top + cells[4].Height * 3 / 4, _sizeScale, pixScale, font, WaveSets.ScanSpeed, WaveSets.Gain, samplingRate, data.superimpose, data.sEnd);
                // Only the X lead spectrum is drawn.
                ReportDraw_VLP.drawFreq3D(g, "X", cells[5], _sizeScale, font, data.vcgX, data.sEnd);
            }
        }

        /// <summary>
        /// 频域心电报告：六条频谱/时域曲线，三行两列
        /// </summary>
        public void DrawFcgImage(Graphics g, string fontName, ReportContent exportInfo, FcgReportInfo fcgInfo)
        {
            Rectangle rect = drawAdvanceInfo(g, exportInfo);
            if (fcgInfo == null || fcgInfo.DataInfo == null)
                return;
            using (Font font = new Font(fontName, SysConstants.ParaFontSize * Math.Max(_sizeScale, 0.5f)))
            {
                ReportDraw_FCG.DrawCurves(g, rect, _sizeScale, font, fcgInfo.DataInfo);
            }
        }

        /// <summary>
        /// 节律报告：节律导联波形，有 RR 间期时再画 RR 直方图和 RR 趋势图
        /// </summary>
        public void DrawRhythmImage(Graphics g, ReportContent exportInfo, RhythmReportInfo rhythmInfo, PropertyReportInfo rptInfo)
        {
            Rectangle rect = drawAdvanceInfo(g, exportInfo);
            // The report info passed in wins over the rhythm info; the cast lets ?? combine the
            // two types.
            BasicReportInfo info = (BasicReportInfo)rptInfo ?? rhythmInfo;
            bool hasRR = rhythmInfo != null && rhythmInfo.RRList != null && rhythmInfo.RRList.Count > 0;
            // Without RR data the waveform fills the whole area; with it the area becomes three
            // stacked rows, waveform on top.
            Rectangle[] cells = splitRect(rect, hasRR ? 3 : 1, 1);
            Font font = _infoFont ?? SystemFonts.DefaultFont;
            // When no ECG data was loaded, the waveform stored with the report's file is drawn
            // instead.
            Dictionary<int, PointD[]> waveform = _ecgData ?? info?.EcgFileInfo?.Waveform;
            if (waveform != null && waveform.Count > 0)
            {
                // 节律导联不在数据里时（长时记录只存一个导联）画数据中的那个导联
                int index = (SingleLead != null && waveform.ContainsKey(SingleLead.Index % 100)) ? SingleLead.Index % 100 : waveform.Keys.First();
                float pixScale = (_fontScale > 0) ? ReportHandler.GetPixScaleForExport() : SysConstants.PIX_SCALE;
                int subtitleWidth = (int)(15 * pixScale);
                Rectangle waveRect = new Rectangle(cells[0].X + subtitleWidth, cells[0].Y, cells[0].Width - subtitleWidth, cells[0].Height);
                ReportHandler.DrawWaveform_OneLead(g, waveRect, new Lead(index, SysConstants.LeadAlias[index]), waveform[index], font,
                    WaveSets.Gain, WaveSets.ScanSpeed, info?.EcgFileInfo?.SamplingRate ?? 1000, pixScale, _sizeScale);
            }
            if (!hasRR)
                return;
            // cells[1] and cells[2] exist only when hasRR is true, which the return above
            // guarantees.
            ReportDraw_Rhythm.DrawHistogram(g, _sizeScale, cells[1], font, rhythmInfo.RRList);
            ReportDraw_Rhythm.DrawTrend(g, _sizeScale, cells[2], font, rhythmInfo.RRList);
        }

        // 导出时画患者、诊断和签名信息，返回余下的绘图区
        private Rectangle drawAdvanceInfo(Graphics g, ReportContent exportInfo)
        {
            // Without export content nothing is drawn and the graphics area is returned as it is.
            if (exportInfo == null)
                return GraphicsRect;
            DrawPatientInfo(g, exportInfo.patientInfo);
            DrawDiagnosisInfo(g, exportInfo.diagnosisInfo.diagnosis);
            DrawSignInfo(g);
            return GraphicsRect;
        }

        // 把区域等分为 rows 行 cols 列，按行依次返回
        private static Rectangle[] splitRect(Rectangle rect, int rows, int cols)
        {
            Rectangle[] cells = new Rectangle[rows * cols];
            // Integer division leaves the remainder unused at the right and bottom: 1000 px over 3
            // columns gives 333 px each and 1 px spare.
            int w = rect.Width / cols, h = rect.Height / rows;
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                    cells[r * cols + c] = new Rectangle(rect.X + c * w, rect.Y + r * h, w, h);
            return cells;
        }
    }
}
