/*
 * Renders three report pages onto a Graphics surface as part of ReportDraw: vectorcardiogram
 * rings, a QT dispersion page and a vector waveform page. DrawVcgRings cuts a flat per-sample
 * float list for each of three planes into whole-beat, QRS and T point arrays and passes each one
 * to ReportDraw_VCG.drawVectorLoop inside a grid of dashed dividers. DrawQtdImage and
 * drawTvcgImage follow the same order: choose the pixel scale, get the layout and leads from
 * SampleSets, and draw the waveform area with a temporary font. They then draw the patient,
 * diagnosis and signature blocks, and finally a label/value measurement table in MeasureRect.
 */
using Workstation.Base;
using Fennemex.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Component;

namespace Ecg.Report
{
    public partial class ReportDraw
    {
        /// <summary>
        /// 绘制 向量环图
        /// </summary>
        private void DrawVcgRings(
            Graphics g,
            Rectangle rectRings,
            VcgJson dataInfo,
            float pixScale,
            int vectorH,
            int pW,
            int pH,
            Font annotationFont)
        {
            // Lays out one row per plane, each vectorH tall: a square whole-beat loop on the left,
            // and to its right a pW by pH QRS box above a T box of the same size, with the plane
            // title rotated along the left margin.
            var lang = Fennemex.Common.CommonValues.Langs;//多语言
            g.FillRectangle(Brushes.White, rectRings);
            var dataList = new List<dynamic>();
            dataList.Add(new { Title = lang[VectorLooperConstants.Xy], DataList = dataInfo.plans.XY });
            dataList.Add(new { Title = lang[VectorLooperConstants.Xz], DataList = dataInfo.plans.XZ });
            dataList.Add(new { Title = lang[VectorLooperConstants.Zy], DataList = dataInfo.plans.ZY });
            // The as-cast turns each dynamic DataList into a List<float>. The slicing below reads
            // that list as five floats per sample, with X at offset 0 and Y at offset 1.
            var plans = dataList.Select(p => new { p.Title, DataList = p.DataList as List<float> }).ToList();

            // scale is the longer of the QRS span (q_begin to s_end) and the T span (t_begin to
            // t_end), in samples. The QRS and T loops each divide their own span by it, so the
            // longer span gets the full 0.1 factor.
            var scale = (float)Math.Max(dataInfo.s_end - dataInfo.q_begin, dataInfo.t_end - dataInfo.t_begin);

            // The dash spacing is half a pixel-scale unit, or a whole unit when _sizeScale is
            // below 1.
            var thick = pixScale / 2;

            if (_sizeScale < 1)
                thick = pixScale;

            var phase = thick;

            Pen pen = null;

            try
            {
                pen = new Pen(SysConstants.PRINT_GRID_COLOR, 2 * _sizeScale);

                // Each pen-width mark is followed by a gap of phase minus the pen width, so a mark
                // and its gap together repeat every phase units.
                pen.DashPattern = new[] { pen.Width, phase - pen.Width, pen.Width, phase - pen.Width };

                var rcRing = new Rectangle();

                var aryXYZ = plans;

                for (var j = 0; j < aryXYZ.Count; j++)
                {
                    //点位信息转换
                    var data = aryXYZ[j].DataList;

                    // Rows stack downward: plane j fills a vectorH square that starts j * vectorH
                    // below the top of rectRings.
                    rcRing = new Rectangle(rectRings.Left, rectRings.Top + j * vectorH, vectorH, vectorH);

                    // Takes samples q_begin through t_end inclusive by skipping q_begin*5 floats
                    // and taking (t_end - q_begin + 1)*5. For example, q_begin 100 and t_end 400
                    // skip 500 floats and take 1505, which gives 301 points.
                    var pArray = data.Skip(dataInfo.q_begin * 5).Take(dataInfo.t_end * 5 - dataInfo.q_begin * 5 + 5).ToList();
                    var p = new Point[pArray.Count / 5];
                    // Steps forward one sample (five floats) at a time and keeps only the first
                    // two values, truncated to int, as the point's X and Y.
                    for (int i = 0; i < pArray.Count; i = i + 5)
                    {
                        p[i / 5].X = (int)pArray[i];
                        p[i / 5].Y = (int)pArray[i + 1];
                    }

                    // The whole-beat loop uses the localized "P" label and a fixed 0.8f scale,
                    // unlike the span-based scales of the QRS and T loops.
                    ReportDraw_VCG.drawVectorLoop(g, _langs["P"], 60f, rcRing, _sizeScale, pixScale, annotationFont, p, 0.8f);

                    // Vertical divider between the whole-beat square and the column of QRS and T
                    // boxes.
                    g.DrawLine(pen, rcRing.Right, rcRing.Top, rcRing.Right, rcRing.Bottom);

                    // The QRS box is anchored at the ring's top-right corner.
                    var rcAnno = new Rectangle(rcRing.Right, rcRing.Top, pW, pH);

                    // Same slicing as the whole beat, limited to the QRS segment: samples q_begin
                    // through s_end inclusive.
                    var qrsArray =
                        data.Skip(dataInfo.q_begin * 5).Take(dataInfo.s_end * 5 - dataInfo.q_begin * 5 + 5).ToList();
                    var qrs = new Point[qrsArray.Count / 5];
                    for (int i = 0; i < qrsArray.Count; i = i + 5)
                    {
                        qrs[i / 5].X = (int)qrsArray[i];
                        qrs[i / 5].Y = (int)qrsArray[i + 1];
                    }

                    // QRS loop drawn to the right of the plane's loop, with scale 0.1 * (s_end -
                    // q_begin) / scale. For example, a QRS span of 40 and a T span of 200 give 0.1
                    // * 40 / 200 = 0.02.
                    ReportDraw_VCG.drawVectorLoop(g, "QRS", 80f, rcAnno, _sizeScale, pixScale, annotationFont, qrs, 0.1f * (dataInfo.s_end - dataInfo.q_begin) / scale);

                    // Divider along the bottom of the QRS box, which separates it from the T box
                    // drawn directly below.
                    g.DrawLine(pen, rcAnno.Left, rcAnno.Bottom, rcAnno.Right, rcAnno.Bottom);

                    var rcAnno2 = new Rectangle(rcAnno.Left, rcAnno.Bottom, pW, pH);

                    // The T points run from s_end through t_end inclusive, while the scale in the
                    // next call is based on t_end - t_begin.
                    var vcgArray = data.Skip(dataInfo.s_end * 5).Take(dataInfo.t_end * 5 - dataInfo.s_end * 5 + 5).ToList();
                    var vcg = new Point[vcgArray.Count / 5];
                    for (int i = 0; i < vcgArray.Count; i = i + 5)
                    {
                        vcg[i / 5].X = (int)vcgArray[i];
                        vcg[i / 5].Y = (int)vcgArray[i + 1];
                    }

                    ReportDraw_VCG.drawVectorLoop(g, "T", 80f, rcAnno2, _sizeScale, pixScale, annotationFont, vcg, 0.1f * (dataInfo.t_end - dataInfo.t_begin) / scale);

                    // The title is rotated 270 degrees, so it reads from bottom to top. Its anchor
                    // sits 1.2 text heights left of the ring, and Y is the lower end of the text's
                    // vertically centered span, where rotated text starts. For example, a 300-high
                    // ring and 60-wide text give top + 120 + 60 = top + 180.
                    SizeF sz = g.MeasureString(plans[j].Title, annotationFont);
                    var pTitle = new Point(rcRing.Left - (int)(sz.Height * 1.2),
                        (int)(rcRing.Top + (rcRing.Height - sz.Width) / 2f + sz.Width));
                    ReportHandler.DrawRotatedText(g, plans[j].Title, pTitle, annotationFont, Brushes.Black, 270f);

                    // The horizontal separator spans the full width of rectRings and is skipped
                    // after the last plane, where the outer border closes the block.
                    if (j < aryXYZ.Count - 1)
                        g.DrawLine(pen, rcRing.Left, rcRing.Bottom, rectRings.Right, rcRing.Bottom);
                }

                // The outer border is drawn after all the rows, so it lies over the ends of the
                // row dividers.
                g.DrawRectangle(pen, rectRings);
            }
            finally
            {
                // Disposing the pen in finally releases it even if drawing a loop throws.
                if (pen != null)
                    pen.Dispose();
            }
        }
        public void DrawQtdImage(Graphics graphics, ReportContent exportInfo, QtdReportInfo qtdExportInfo, Dictionary<int, short[]> waveData)
        {
            // The default pixel scale is used unless _fontScale is above zero, in which case
            // ReportHandler's export scale replaces it.
            float pixScale = SysConstants.PIX_SCALE;
            if (_fontScale > 0)
            {
                pixScale = ReportHandler.GetPixScaleForExport();
            }

            //波形布局下标
            int layoutIndex = WaveSets.GetLayoutIndex(SampleSets.LeadMode);

            //相关导联
            var leads = CommonFuns.GetRelatedLeads(
                            SampleSets.LeadMode,
                            SampleSets.LeadSystem,
                            layoutIndex,
                            SampleSets.SingleRhythm,
                            SampleSets.ThreeRhythm1,
                            SampleSets.ThreeRhythm2,
                            SampleSets.ThreeRhythm3,
                            false,
                            false);

            // The waveform font is created on each call, sized 1.5 below the content font size and
            // multiplied by _fontScale, and is disposed once the waveform area is drawn.
            using (var wavefont = new Font(_infoFontName, (SysConstants.ContentFontSize - 1.5f) * _fontScale))
            {
                // The duration is set before DrawQTDWaveform receives qtdExportInfo, so the value
                // is already in place for the drawing.
                qtdExportInfo.EcgFileInfo.AcquisitionDuration = exportInfo.baseInfo.second; //绘图使用
                ReportHandler.DrawQTDWaveform(
                    graphics,
                    GraphicsRect,
                    qtdExportInfo,
                    layoutIndex,
                    leads,
                    waveData,
                    wavefont,
                    WaveSets.Gain,
                    WaveSets.ScanSpeed,
                    StartPosition,
                    pixScale,
                    IsShowGrid, IsPrint);
            }

            //绘制基础信息
            DrawPatientInfo(graphics, exportInfo.patientInfo);
            // Diagnosis text comes from exportInfo.diagnosisInfo.diagnosis; the signature block is
            // drawn without any report data.
            DrawDiagnosisInfo(graphics, exportInfo.diagnosisInfo.diagnosis);
            DrawSignInfo(graphics);

            // Thirteen label/value rows. The labels are localized through _langs, and the values
            // are the strings already held on qtdExportInfo. The table shows them in this order.
            var measureList = new List<Tuple<string, string>>()
            {
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_RR}"], qtdExportInfo.RR),    //RR
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_QTMAX}"], qtdExportInfo.QTmax),//QT_max
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_QTMIN}"], qtdExportInfo.QTmin),//QT_min
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_QTD}"], qtdExportInfo.QTd),//QTd
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_QTCMAX}"], qtdExportInfo.QTcmax),
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_QTCMIN}"], qtdExportInfo.QTcmin),
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_QTCD}"], qtdExportInfo.QTcd),
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_QTDR}"], qtdExportInfo.QTdr),
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_ANDQTD}"], qtdExportInfo.AdQTd),
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_SDQT}"], qtdExportInfo.SDQT),//SDQT
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_CQTD}"], qtdExportInfo.CQTd),//CQT
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_SDQTC}"], qtdExportInfo.SDQTc),
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_CQTCD}"], qtdExportInfo.CQTcd),
            };
            DrawMeasureList(graphics, MeasureRect, measureList, _infoFont);
        }
        //绘制心电向量波形图像
        private void drawTvcgImage(Graphics graphics, ReportContent exportInfo, Dictionary<int, List<PointF>> Waveform)
        {
            // Same pixel-scale choice as DrawQtdImage.
            float pixScale = SysConstants.PIX_SCALE;
            if (_fontScale > 0)
            {
                pixScale = ReportHandler.GetPixScaleForExport();
            }

            //波形布局下标
            int layoutIndex = WaveSets.GetLayoutIndex(SampleSets.LeadMode);

            //相关导联
            var leads = Fennemex.Common.CommonFuns.GetVectorLeads(SampleSets.LeadMode);

            //波形区域 绘制波形相关信息
            using (var wavefont = new Font(_infoFontName, (SysConstants.ContentFontSize - 1.5f) * _fontScale))
            {
                // Unlike the QTd page, this waveform takes ready PointF lists keyed by int
                // together with the sampling rate, and its leads come from GetVectorLeads.
                ReportHandler.DrawTvcgWaveform(
                    graphics,
                    GraphicsRect,
                    layoutIndex,
                    leads,
                    Waveform,
                    wavefont,
                    WaveSets.Gain,
                    WaveSets.ScanSpeed,
                    StartPosition,
                    SamplingRate,
                    pixScale,
                    IsShowGrid,
                    IsPrint);
            }

            //绘制基础信息
            DrawPatientInfo(graphics, exportInfo.patientInfo);
            DrawDiagnosisInfo(graphics, exportInfo.diagnosisInfo.diagnosis);
            DrawSignInfo(graphics);

            diagnosisInfo measureinfo = exportInfo.diagnosisInfo;

            // The first five rows format numbers with GetTextForMeasureValue. The QT row combines
            // qt with qtc, and the axis row combines the P, QRS and T axes into one value.
            var measureList = new List<Tuple<string, string>>()
            {
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_HR}"], CommonFuns.GetTextForMeasureValue(false, _langs[$"{LangConstant.ECG_SINGLE_TEXT3}"], measureinfo.hr)),
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_PR}"],CommonFuns.GetTextForMeasureValue(false, _langs[$"{LangConstant.ECG_SINGLE_TEXT2}"], measureinfo.pr)),
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_QRS}"],CommonFuns.GetTextForMeasureValue(false, _langs[$"{LangConstant.ECG_SINGLE_TEXT2}"], measureinfo.qrs)),
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_QT}"],CommonFuns.GetTextForMeasureValue(false, _langs[$"{LangConstant.ECG_SINGLE_TEXT2}"], measureinfo.qt,measureinfo.qtc)),
                new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_AXIS}"],CommonFuns.GetTextForMeasureValue(true, LangConstant.ECG_SINGLE_TEXT15, measureinfo.pAxis,measureinfo.qrsAxis,measureinfo.tAxis)),
            };

            string sv1;
            string rv5;
            // Both strings are filled through out parameters. The inputs are passed as rv5 then
            // sv1, while the outputs come back as sv1 then rv5.
            CommonFuns.GetTextForRv5Sv1(measureinfo.rv5, measureinfo.sv1, out sv1, out rv5, true);

            // SV1, RV5 and the Minnesota code are appended after the formatted rows, so they are
            // the last entries in the table.
            measureList.Add(new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_SV1}"], sv1));
            measureList.Add(new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_RV5}"], rv5));
            measureList.Add(new Tuple<string, string>(_langs[$"{LangConstant.ECG_SINGLE_MINNESOTA_CODE_VERSION}"], measureinfo.minnesotaCode));

            DrawMeasureList(graphics, MeasureRect, measureList, _infoFont);
        }
    }
}
