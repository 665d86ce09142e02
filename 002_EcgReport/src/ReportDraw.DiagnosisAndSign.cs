/*
 * Draws the diagnosis text, the signature block and one page of standard ECG waveform onto a
 * Graphics surface for a report. drawStdImage runs the page. When pointOffset is zero it is a
 * first page, and unless only the wave is wanted or a PDF export of ECG type 0 is made, it draws
 * patient info, diagnosis, signature and a measurement list before the waveform. DrawDiagnosisInfo
 * and DrawSignInfo both size the signature through ReportHandler.GetSignContentHeight, so with
 * signature position 0 the fitted diagnosis rows stop short of it. The ref pointOffset carries the
 * sample position from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Fennemex.Common;
using Workstation.Base;
using Fennemex.DAL;
using System.Linq;
using System.Drawing.Imaging;

namespace Ecg.Report
{
    public partial class ReportDraw
    {
        /// <summary>
        /// Draws the title row first, even for empty diagnosis text, then the text below it; the
        /// measured title height becomes the height of each fitted row rectangle.
        /// </summary>
        public void DrawDiagnosisInfo(Graphics graphics, string diagResult)
        {
            RectangleF titleRect = new RectangleF(DiagRect.X, DiagRect.Y, DiagRect.Width, _lineHeight);
            float titleHeight = _lineHeight;
            StringFormat titleFormat = new StringFormat();
            try
            {
                string title = _langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(DrawDiagnosisInfo) + SysConstants.Sep1 + 1] + _langs[SysConstants.Sep2];
                graphics.DrawString(title, _infoFont, Brushes.Black, titleRect, titleFormat);
                // LineLimit is set only after the title is drawn, so it affects just the
                // measurement, which passes width 0 and so sets no wrapping width.
                titleFormat.FormatFlags = StringFormatFlags.LineLimit;
                SizeF titleSize = graphics.MeasureString(title, _infoFont, 0, titleFormat);
                titleHeight = titleSize.Height;
            }
            finally
            {
                if (titleFormat != null)
                    titleFormat.Dispose();
            }
            if (string.IsNullOrEmpty(diagResult))
                return;
            // Semicolon2 is replaced before Sep3, so both end up as Semicolon and later joins use
            // a single separator throughout.
            string diagText = diagResult.Replace(SysConstants.Semicolon2, SysConstants.Semicolon).Replace(SysConstants.Sep3, SysConstants.Semicolon);
            using (StringFormat lineFormat = new StringFormat())
            {
                lineFormat.Alignment = StringAlignment.Near;
                lineFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
                // With vertical basic info the whole text goes into one rectangle below the title;
                // NoWrap is dropped here so it wraps instead of being fitted row by row.
                if (_verticalBasicInfo)
                {
                    RectangleF fullRect = new RectangleF(DiagRect.X, DiagRect.Y + _lineHeight, DiagRect.Width, DiagRect.Height - _lineHeight);
                    lineFormat.FormatFlags = StringFormatFlags.NoClip;
                    graphics.DrawString(diagText, _infoFont, Brushes.Black, fullRect, lineFormat);
                    return;
                }
                string[] lines = diagText.Split('\n');
                float usedHeight = 0.0f;
                int lineIndex = 0;
                string restText = string.Empty;
                // Only signature position 0 fits rows against the signature; for any other
                // position lineIndex and usedHeight stay 0, so all lines are joined and drawn in
                // one block below the title.
                if (CommonValues.SignaturePosition == 0)
                {
                    int contentWidth;
                    int contentHeight;
                    int availableHeight = ReportHandler.GetSignContentHeight(graphics, _langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(DrawSignInfo) + SysConstants.Sep1 + 3] + _langs[SysConstants.Sep2], _infoFont, SignRect, _eSignatureHeight, out contentWidth, out contentHeight, SignatureFile, false);
                    RectangleF lineRect = new RectangleF(DiagRect.X, DiagRect.Y + _lineHeight, DiagRect.Width, titleHeight);
                    // The floor of one line height lets at least the first row draw. Example: a
                    // result of 100 with contentHeight 40 leaves 60, so with _lineHeight 20 three
                    // rows fit.
                    availableHeight = Math.Max((int)_lineHeight, availableHeight - contentHeight);
                    float textWidth = 0.0f;
                    while (lineIndex < lines.Length && usedHeight < availableHeight)
                    {
                        // The returned count is used as the length of the leading part of the line
                        // that fits in DiagRect; textWidth is not read afterwards.
                        int firstLength = CommonFuns.GetMaxLengthOfTextArea(graphics, lines[lineIndex], _infoFont, DiagRect, lineFormat, out textWidth);
                        graphics.DrawString(lines[lineIndex].Substring(0, firstLength), _infoFont, Brushes.Black, lineRect, lineFormat);
                        lineRect.Offset(0.0f, _lineHeight);
                        usedHeight += _lineHeight;
                        // Characters of this line still undrawn after the first row; each pass of
                        // the inner loop draws one more row of them.
                        int rest = lines[lineIndex].Length - firstLength;
                        string remainder = string.Empty;
                        while (rest > 0)
                        {
                            // The tail is taken before the height check, so when space runs out
                            // remainder still holds exactly the undrawn part of the line.
                            remainder = lines[lineIndex].Substring(lines[lineIndex].Length - rest);
                            if (usedHeight >= availableHeight)
                                break;
                            int length = CommonFuns.GetMaxLengthOfTextArea(graphics, remainder, _infoFont, DiagRect, lineFormat, out textWidth);
                            graphics.DrawString(remainder.Substring(0, length), _infoFont, Brushes.Black, lineRect, lineFormat);
                            rest = remainder.Length - length;
                            lineRect.Offset(0.0f, _lineHeight);
                            usedHeight += _lineHeight;
                        }
                        // The index advances even for a cut-off line, so its tail reaches the
                        // overflow block only through restText and is not drawn twice via
                        // lines.Skip.
                        ++lineIndex;
                        if (rest > 0)
                        {
                            // The semicolon joins the cut tail to any following lines; if it was
                            // the last line, the text ends with a trailing semicolon.
                            restText = remainder + SysConstants.Semicolon;
                            break;
                        }
                    }
                }
                lineFormat.Trimming = StringTrimming.None;
                lineFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoClip;
                // The lines not yet drawn are joined with semicolons into one flowing string
                // instead of keeping their breaks.
                restText += string.Join(SysConstants.Semicolon, lines.Skip(lineIndex));
                // This block starts below the title and every fitted row and extends from
                // DiagRect's left edge to GraphicsRect's right edge, so overflow may run wider
                // than DiagRect.
                RectangleF layoutRectangle = new RectangleF(DiagRect.X, DiagRect.Y + _lineHeight + usedHeight, GraphicsRect.Right - DiagRect.Left, DiagRect.Height - _lineHeight - usedHeight);
                // Drawn even when restText is empty, which then draws nothing visible.
                graphics.DrawString(restText, _infoFont, Brushes.Black, layoutRectangle, lineFormat);
            }
        }

        /// <summary>
        /// Draws the signature label in SignRect, then, if a signature file is set, the image
        /// scaled to _eSignatureHeight: below the label at contentHeight for position 0, to its
        /// right at contentWidth for position 1, and not at all for other positions.
        /// </summary>
        public void DrawSignInfo(Graphics g)
        {
            string format = _langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(DrawSignInfo) + SysConstants.Sep1 + 3] + _langs[SysConstants.Sep2];
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Near;
                using (Brush brush = new SolidBrush(Color.Black))
                    g.DrawString(format, _infoFont, brush, (RectangleF)new Rectangle(SignRect.X, SignRect.Y, SignRect.Width, SignRect.Height), sf);
            }
            if (string.IsNullOrEmpty(SignatureFile))
                return;
            int contentWidth;
            int contentHeight;
            // The returned height is not used here; only the out label sizes matter for placing
            // the image.
            ReportHandler.GetSignContentHeight(g, format, _infoFont, SignRect, _eSignatureHeight, out contentWidth, out contentHeight, SignatureFile, false);
            using (Bitmap signatureImage = (Bitmap)CommonFuns.GetFittedImage(SignatureFile, 0, _eSignatureHeight))
            {
                switch (CommonValues.SignaturePosition)
                {
                    case 0:
                        g.DrawImage(signatureImage, SignRect.X, SignRect.Y + contentHeight);
                        break;
                    case 1:
                        g.DrawImage(signatureImage, SignRect.X + contentWidth, SignRect.Y);
                        break;
                }
            }
        }

        /// <summary>
        /// A pointOffset of zero marks a first page; a positive value continues the waveform from
        /// that sample in WaveOnlyRect with no header blocks.
        /// </summary>
        private void drawStdImage(
          Graphics graphics,
          ReportContent exportInfo,
          Dictionary<int, PointD[]> ecgData,
          int layoutIndex,
          ref int pointOffset,
          bool drawWaveOnly = false)
        {
            float pixScale = SysConstants.PIX_SCALE;
            // A positive font scale switches the pixel scale to the export value, which also
            // scales the time label offsets below.
            if (_fontScale > 0.0f)
                pixScale = ReportHandler.GetPixScaleForExport();
            Rectangle graphicsRect = GraphicsRect;
            if (drawWaveOnly || pointOffset > 0)
                graphicsRect = WaveOnlyRect;
            if (pointOffset == 0)
            {
                // For a PDF export with ECG type 0 the header blocks are left out here.
                bool bExport = IsExportAsPDF && _ecgType == 0;
                if (!drawWaveOnly && !bExport)
                {
                    diagnosisInfo diagnosisInfo = exportInfo.diagnosisInfo;
                    DrawPatientInfo(graphics, exportInfo.patientInfo);
                    DrawDiagnosisInfo(graphics, diagnosisInfo.diagnosis);
                    DrawSignInfo(graphics);
                    List<Tuple<string, string>> tupleList = new List<Tuple<string, string>>();
                    // Each tuple is a localized label and a value text; QT is formatted together
                    // with QTc, and the three axes are passed with the true flag and Sep3.
                    tupleList.Add(new Tuple<string, string>(_langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(drawStdImage) + SysConstants.Sep1 + 9], CommonFuns.GetTextForMeasureValue(false, _langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(drawStdImage) + SysConstants.Sep1 + 10], diagnosisInfo.hr)));
                    tupleList.Add(new Tuple<string, string>(_langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(drawStdImage) + SysConstants.Sep1 + 17], CommonFuns.GetTextForMeasureValue(false, _langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(drawStdImage) + SysConstants.Sep1 + 5], diagnosisInfo.pr)));
                    tupleList.Add(new Tuple<string, string>(_langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(drawStdImage) + SysConstants.Sep1 + 21], CommonFuns.GetTextForMeasureValue(false, _langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(drawStdImage) + SysConstants.Sep1 + 5], diagnosisInfo.qrs)));
                    tupleList.Add(new Tuple<string, string>(_langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(drawStdImage) + SysConstants.Sep1 + 25], CommonFuns.GetTextForMeasureValue(false, _langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(drawStdImage) + SysConstants.Sep1 + 5], diagnosisInfo.qt, diagnosisInfo.qtc)));
                    tupleList.Add(new Tuple<string, string>(_langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(drawStdImage) + SysConstants.Sep1 + 29], CommonFuns.GetTextForMeasureValue(true, SysConstants.Sep3, diagnosisInfo.pAxis, diagnosisInfo.qrsAxis, diagnosisInfo.tAxis)));
                    string rv5Sv;
                    string sv1Ryt;
                    // RV5 and SV1 give two strings that fill two separate list rows.
                    CommonFuns.GetTextForRv5Sv1(diagnosisInfo.rv5, diagnosisInfo.sv1, out rv5Sv, out sv1Ryt, true);
                    tupleList.Add(new Tuple<string, string>(_langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(drawStdImage) + SysConstants.Sep1 + 37], rv5Sv));
                    tupleList.Add(new Tuple<string, string>(_langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(drawStdImage) + SysConstants.Sep1 + 39], sv1Ryt));
                    tupleList.Add(new Tuple<string, string>(_langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(drawStdImage) + SysConstants.Sep1 + 41], diagnosisInfo.minnesotaCode));
                    DrawMeasureList(graphics, MeasureRect, tupleList, _infoFont);
                }
            }
            // A first page starts at StartPosition; later pages resume where the previous
            // DrawWaveform call stopped.
            int position = StartPosition;
            if (pointOffset > 0)
                position = pointOffset;
            if (Pager.PageCount > 0)
            {
                using (Font font = new Font(_infoFontName, SysConstants.ParaFontSize * _fontScale))
                {
                    // The time label shows the start position in seconds, e.g. position 5000 at
                    // 500 Hz gives 10, placed near the bottom-left of the pager's render area.
                    float seconds = position / (float)SamplingRate;
                    float textX = Pager.RenderRectangle.X + 15f * pixScale;
                    float textY = Pager.RenderRectangle.Bottom - 7f * pixScale;
                    graphics.DrawString(seconds.ToString(SysConstants.Sep8) + _langs[nameof(ReportDraw) + SysConstants.Sep1 + nameof(drawStdImage) + SysConstants.Sep1 + 61], font, Brushes.Black, textX, textY);
                }
            }
            // The leads drawn depend on the lead mode, lead system, layout index and rhythm lead
            // choices in SampleSets.
            List<Lead> leads = CommonFuns.GetRelatedLeads(SampleSets.LeadMode, SampleSets.LeadSystem, layoutIndex, SampleSets.SingleRhythm, SampleSets.ThreeRhythm1, SampleSets.ThreeRhythm2, SampleSets.ThreeRhythm3, false, false);
            using (Font font = new Font(_infoFontName, (SysConstants.ContentFontSize - 1.5f) * _fontScale))
            {
                ReportHandler.DrawWaveform(graphics, graphicsRect, layoutIndex, leads, ecgData, font, WaveSets.Gain, WaveSets.ScanSpeed, SamplingRate, ref position, pixScale, IsShowGrid, IsPrint, SampleSets.PaceOn, Pager.PageSizes[Pager.PageIndex]);
                // DrawWaveform advances position by reference; storing it in pointOffset lets the
                // next call draw the following page from there.
                pointOffset = position;
            }
        }
    }
}
