/*
 * Draws sections of an ECG report onto a GDI+ Graphics surface as one part of the ReportDraw
 * class. Patient info, auto-interpretation and measurement sections are routed by header style or
 * ECG type to per-layout helpers. The rhythm morphology table, the per-lead single-beat waves, the
 * X/Y/Z vector waves, the RR histogram and the eight-point trend line are laid out here and handed
 * to the drawing helpers. All of them share the instance fonts (_infoFont, _infoBoldFont,
 * _annotationFont, _lineFont), the _sizeScale and pixScale factors, and the graph_Linear chart.
 * DrawTrend clears graph_Linear before each use. The text-measuring helpers at the end return
 * sizes that callers use to position wrapped text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using Fennemex.Common;
using Workstation.Base;
using Fennemex.Utilities;
using System.Drawing.Printing;
using Fennemex.Component;
using Fennemex.Component.Driver;
using System.Windows.Forms.DataVisualization.Charting;

namespace Ecg.Report
{
    public partial class ReportDraw
    {
        private void DrawPatientInfo(Graphics g, RectangleF rectInfo, int lineHeight, ReportContent exportInfo, HeaderStyle style)
        {
            // Missing content or missing patient data ends the call with nothing drawn, so the
            // header layouts below can read exportInfo.patientInfo without checking it again.
            if (exportInfo == null ||exportInfo.patientInfo == null) return;

            // Header1, Header2 and Header3 share one layout, and Header4 has its own. Any other
            // style draws no patient block.
            switch (style)
            {
                case HeaderStyle.Header1:
                case HeaderStyle.Header2:
                case HeaderStyle.Header3:
                    DrawPatientInfo_Header123(g, rectInfo, lineHeight, exportInfo, style);
                    break;
                case HeaderStyle.Header4:
                    DrawPatientInfo_Header4(g, rectInfo, lineHeight, exportInfo);
                    break;
                default:
                    break;
            }
        }

        private void DrawAutoInterpretation(Graphics g, Rectangle rectPatientInfo, Rectangle UprectNote, int lineHeight, ReportContent exportInfo)
        {
            // The layout comes from the first entry of infoList, not from a style argument.
            // UprectNote is passed on only for Header4, and styles outside Header1–Header4 draw
            // nothing.
            switch (exportInfo.infoList[0].Header)
            {
                case HeaderStyle.Header1:
                case HeaderStyle.Header3:
                case HeaderStyle.Header2:
                    DrawAutoInterpretation_Header123(g, rectPatientInfo, lineHeight, exportInfo);
                    break;
                case HeaderStyle.Header4:
                    DrawAutoInterpretation_Header4(g, rectPatientInfo, UprectNote, lineHeight, exportInfo);
                    break;
            }
        }

        private void DrawMeasureInfo(Graphics g, ReportContent exportInfo, Rectangle rect, HeaderStyle style, SizeF sizeScale)
        {
            if (g == null || exportInfo == null) return;
            // The report object returned here is used only as a gate. If no report can be built
            // for this content and style, no measurement section is drawn.
            BasicReportInfo ecg = ReportHandler.GetEcgReport(exportInfo, style);
            if (ecg == null) return;

            // Only HRV and VLP recordings have a measurement section. Every other ECG type falls
            // through to the default branch and draws nothing. The instance is passed in so the
            // helper can use this class's fonts and scale.
            switch (exportInfo.diagnosisInfo.ECGTypes)
            {
                case EcgTypes.Hrv:
                    ReportDraw_HRV.drawMeasureInfo(this, g, rect, exportInfo, sizeScale);
                    break;
                case EcgTypes.Vlp:
                    ReportDraw_VLP.drawMeasureInfo(this, g, rect, exportInfo, sizeScale);
                    break;
                default:
                    break;
            }
        }

        #region
        /// <summary>
        /// 绘制心率失常的形态学报告
        /// </summary>
        private void DrawRhythmMorphologyInfo(Graphics g, ReportContent exportInfo, RectangleF rect)
        {
            if (exportInfo.MeasureInfo == null) return;
            // Row pitch is 1.2 font heights plus 2 px. For example, a 15 px font gives 20 px rows,
            // and each column header sits 1.2 rows (24 px) above its first row.
            float lineHeight = 1.2f * this._infoFont.Height + 2;
            string str = null;
            PointF p = new PointF(rect.X + 40, rect.Y + 50);
            // Drawing happens while holding a lock on the Graphics object, so another thread that
            // also locks g cannot interleave DrawString calls on it.
            lock (g)
            {
                //绘制表头
                g.DrawString("形态参数", this._infoBoldFont, Brushes.Black, p);

                //绘制正常波群
                p.Y += 1.2f * lineHeight;
                // The left column lists the values returned for the normal-complex case
                // (norLocalSignal = true). Every row, including heart rate and ST, gets the " ms"
                // suffix.
                RhythmMorphologyInfo[] list = GetHarmoryMorphology(exportInfo.MeasureInfo as MainMeasureParas, true);
                if (list != null)
                    foreach (RhythmMorphologyInfo info in list)
                    {
                        // Names longer than five characters are cut to five and padded to six, and
                        // shorter names are padded to five. For example, "异位QRS波数(R-R)" becomes
                        // "异位QRS" followed by one space. The value is passed to Tools.PadRight
                        // with width 6.
                        if (info.PropertyName.Length > 5)
                            str = Convert.ToString(info.PropertyName).Substring(0, 5).PadRight(6) + ":" + Tools.PadRight(info.Value, 6) + " ms";
                        else
                            str = Convert.ToString(info.PropertyName).PadRight(5) + ":" + Tools.PadRight(info.Value, 6) + " ms";

                        g.DrawString(str.ToString(), this._infoFont, Brushes.Black, p);
                        p.Y += lineHeight;
                    }

                //绘制异常波群
                p.X += rect.Width / 2 - 80;
                // The right column starts near the horizontal middle of rect (width/2 − 80 to the
                // right of the left column). Its header is drawn 1.2 rows lower than the left
                // header, because Y is reset to the first-row position rather than to rect.Y + 50.
                p.Y = rect.Y + 50 + 1.2f * lineHeight;
                g.DrawString("时限参数", this._infoBoldFont, Brushes.Black, p);

                p.Y += 1.2f * lineHeight;

                // The right column lists the abnormal-complex values. Heart rate and rhythm rows
                // use a different format from the duration rows.
                list = GetHarmoryMorphology(exportInfo.MeasureInfo as MainMeasureParas, false);
                if (list != null)
                    foreach (RhythmMorphologyInfo info in list)
                    {

                        // Only rows named 心率 or 节律 skip the " ms" suffix. They are laid out with
                        // Tools.NewLineCount and GetStringRemainSpace, and they may draw a
                        // description.
                        if (info.PropertyName != "心率" && info.PropertyName != "节律")
                        {
                            if (info.PropertyName.Length > 5)
                                str = Convert.ToString(info.PropertyName).Substring(0, 5).PadRight(6) + ":" + Tools.PadRight(info.Value, 6) + " ms";
                            else
                                str = Convert.ToString(info.PropertyName).PadRight(5) + ":" + Tools.PadRight(info.Value, 6) + " ms";
                            g.DrawString(str.ToString(), this._infoFont, Brushes.Black, p);
                        }
                        else
                        {
                            string strName = Convert.ToString(info.PropertyName);
                            string strValue = Convert.ToString(info.Value);
                            string strDesc = info.PropertyDesc;

                            str = Tools.NewLineCount(strName, 3, 3)
                            + this.GetStringRemainSpace(Tools.NewLineCount(strName, 3, 3), 6)
                            + ":"
                            + Tools.NewLineCount(strValue, 3, 3)
                            + this.GetStringRemainSpace(Tools.NewLineCount(strValue, 3, 3));

                            g.DrawString(str.ToString(), this._infoFont, Brushes.Black, p);

                            // When a description is present, it is drawn on the same row, 100 px
                            // to the right of the row's start.
                            if (info.PropertyDesc != null)
                            {
                                PointF desc = new PointF(p.X + 100, p.Y);
                                g.DrawString(strDesc, this._infoFont, Brushes.Black, desc);
                            }

                        }
                        // The row advances for every entry, including rows that draw a
                        // description, so both kinds of row take exactly one line.
                        p.Y += lineHeight;
                    }
            }
        }

        #endregion
        /// <summary>
        /// These class-level values are shadowed by same-named local constants inside the drawing
        /// methods, which pass them to the wave helpers as parameters.
        /// </summary>
        const float singleLead = 50f;
        const float threeLead = 20f;
        /// <summary>
        /// Returns four sample offsets relative to MeasurePoint.SamplePoint, in the order QRS
        /// onset, R peak, T end, P peak. strMarkLeadName is set to an empty string here and no
        /// branch changes it.
        /// </summary>
        private int[] GetPointForSingleBeatWave(MeasureParas mParas, out string strMarkLeadName)
        {
            strMarkLeadName = string.Empty;
            // A null parameter set returns null marks, and the out name stays empty.
            if (mParas == null) return null;
            int[] array = new int[4];
            int origin = mParas.MeasurePoint.SamplePoint;

            // Each fiducial point becomes an offset from the sample origin. For example, QRSOn 480
            // with SamplePoint 500 gives −20. A point that is zero or negative is stored as offset
            // 0, so it falls on the origin.
            array[0] = mParas.MeasurePoint.QRSOn > 0 ? mParas.MeasurePoint.QRSOn - origin : 0;
            array[1] = mParas.MeasurePoint.RPeak > 0 ? mParas.MeasurePoint.RPeak - origin : 0;
            array[2] = mParas.MeasurePoint.TEnd > 0 ? mParas.MeasurePoint.TEnd - origin : 0;
            array[3] = mParas.MeasurePoint.PPeak > 0 ? mParas.MeasurePoint.PPeak - origin : 0;
            return array;
        }

        /// <summary>
        /// Draws one lead's averaged beat into rect together with its fiducial marks. The lead is
        /// chosen by leadNo 0–11.
        /// </summary>
        private void DrawSingleBeatWave(Graphics g, int leadNo, RectangleF rect, float sizeScale, float pixScale, Font annotationFont, MeasureParas mParas)
        {
            if (g == null || mParas == null) return;
            string strMarkLeadName;
            // marks can be null if mParas is null, but that case has already returned.
            int[] marks = GetPointForSingleBeatWave(mParas, out strMarkLeadName);
            const float singleLead = 50f;
            const float threeLead = 20f;
            Position p;
            PositionF pSignalName;
            // The size of "19.8" in the bold font gives the text height used to place the lead
            // label above the wave.
            GetPosition(g, null, "19.8", this._infoBoldFont, out SizeF sizeSignalName);
            // leadNo selects both the lead name and the matching SampleData row, in the order I,
            // II, III, aVR, aVL, aVF, V1–V6 for indices 0–11. Every branch uses the first
            // setting's single-channel sampling rate.
            switch (leadNo)
            {
                case 0:
                    ReportDraw_SIGNALDETAIL.drawSingleBeatWave(g, "I", rect, sizeScale, pixScale, annotationFont, singleLead, threeLead, mParas.Samples, mParas.SettingOn[0].SettingBase.SingleSamplingRate, mParas.MeasurePoint.SampleData[0].ToArray(), marks);
                    // The label anchor sits 5 px in from the left and 22 scaled units below the
                    // top. The name is drawn one scaled text height above it. For example, with
                    // sizeScale 2 and a 15 px text height, the anchor is at top + 44 and the name
                    // at top + 14.
                    p = new Position(rect.X + 5, rect.Y + 22f*sizeScale);
                    pSignalName = new PositionF(p.X, p.Y - sizeScale * sizeSignalName.Height);
                    break;
                case 1:
                    ReportDraw_SIGNALDETAIL.drawSingleBeatWave(g, "II", rect, sizeScale, pixScale, annotationFont, singleLead, threeLead, mParas.Samples, mParas.SettingOn[0].SettingBase.SingleSamplingRate, mParas.MeasurePoint.SampleData[1].ToArray(), marks);
                    p = new Position(rect.X + 5, rect.Y + 22f * sizeScale);
                    pSignalName = new PositionF(p.X, p.Y - sizeScale * sizeSignalName.Height);
                    break;
                case 2:
                    ReportDraw_SIGNALDETAIL.drawSingleBeatWave(g, "III", rect, sizeScale, pixScale, annotationFont, singleLead, threeLead, mParas.Samples, mParas.SettingOn[0].SettingBase.SingleSamplingRate, mParas.MeasurePoint.SampleData[2].ToArray(), marks);
                    p = new Position(rect.X + 5, rect.Y + 22f * sizeScale);
                    pSignalName = new PositionF(p.X, p.Y - sizeScale * sizeSignalName.Height);
                    break;
                case 3:
                    ReportDraw_SIGNALDETAIL.drawSingleBeatWave(g, "aVR", rect, sizeScale, pixScale, annotationFont, singleLead, threeLead, mParas.Samples, mParas.SettingOn[0].SettingBase.SingleSamplingRate, mParas.MeasurePoint.SampleData[3].ToArray(), marks);
                    p = new Position(rect.X + 5, rect.Y + 22f * sizeScale);
                    pSignalName = new PositionF(p.X, p.Y - sizeScale * sizeSignalName.Height);
                    break;
                case 4:
                    ReportDraw_SIGNALDETAIL.drawSingleBeatWave(g, "aVL", rect, sizeScale, pixScale, annotationFont, singleLead, threeLead, mParas.Samples, mParas.SettingOn[0].SettingBase.SingleSamplingRate, mParas.MeasurePoint.SampleData[4].ToArray(), marks);
                    p = new Position(rect.X + 5, rect.Y + 22f * sizeScale);
                    pSignalName = new PositionF(p.X, p.Y - sizeScale * sizeSignalName.Height);
                    break;
                case 5:
                    ReportDraw_SIGNALDETAIL.drawSingleBeatWave(g, "aVF", rect, sizeScale, pixScale, annotationFont, singleLead, threeLead, mParas.Samples, mParas.SettingOn[0].SettingBase.SingleSamplingRate, mParas.MeasurePoint.SampleData[5].ToArray(), marks);
                    p = new Position(rect.X + 5, rect.Y + 22f * sizeScale);
                    pSignalName = new PositionF(p.X, p.Y-sizeScale* sizeSignalName.Height);
                    break;
                case 6:
                    ReportDraw_SIGNALDETAIL.drawSingleBeatWave(g, "V1", rect, sizeScale, pixScale, annotationFont, singleLead, threeLead, mParas.Samples, mParas.SettingOn[0].SettingBase.SingleSamplingRate, mParas.MeasurePoint.SampleData[6].ToArray(), marks);
                    p = new Position(rect.X + 5, rect.Y + 22f * sizeScale);
                    pSignalName = new PositionF(p.X, p.Y - sizeScale * sizeSignalName.Height);
                    break;
                case 7:
                    ReportDraw_SIGNALDETAIL.drawSingleBeatWave(g, "V2", rect, sizeScale, pixScale, annotationFont, singleLead, threeLead, mParas.Samples, mParas.SettingOn[0].SettingBase.SingleSamplingRate, mParas.MeasurePoint.SampleData[7].ToArray(), marks);
                    p = new Position(rect.X + 5, rect.Y + 22f * sizeScale);
                    pSignalName = new PositionF(p.X, p.Y - sizeScale * sizeSignalName.Height);
                    break;
                case 8:
                    ReportDraw_SIGNALDETAIL.drawSingleBeatWave(g, "V3", rect, sizeScale, pixScale, annotationFont, singleLead, threeLead, mParas.Samples, mParas.SettingOn[0].SettingBase.SingleSamplingRate, mParas.MeasurePoint.SampleData[8].ToArray(), marks);
                    p = new Position(rect.X + 5, rect.Y + 22f * sizeScale);
                    pSignalName = new PositionF(p.X, p.Y - sizeScale * sizeSignalName.Height);
                    break;
                case 9:
                    ReportDraw_SIGNALDETAIL.drawSingleBeatWave(g, "V4", rect, sizeScale, pixScale, annotationFont, singleLead, threeLead, mParas.Samples, mParas.SettingOn[0].SettingBase.SingleSamplingRate, mParas.MeasurePoint.SampleData[9].ToArray(), marks);
                    p = new Position(rect.X + 5, rect.Y + 22f * sizeScale);
                    pSignalName = new PositionF(p.X, p.Y - sizeScale * sizeSignalName.Height);
                    break;
                case 10:
                    ReportDraw_SIGNALDETAIL.drawSingleBeatWave(g, "V5", rect, sizeScale, pixScale, annotationFont, singleLead, threeLead, mParas.Samples, mParas.SettingOn[0].SettingBase.SingleSamplingRate, mParas.MeasurePoint.SampleData[10].ToArray(), marks);
                    p = new Position(rect.X + 5, rect.Y + 22f * sizeScale);
                    pSignalName = new PositionF(p.X, p.Y - sizeScale * sizeSignalName.Height);
                    break;
                case 11:
                    ReportDraw_SIGNALDETAIL.drawSingleBeatWave(g, "V6", rect, sizeScale, pixScale, annotationFont, singleLead, threeLead, mParas.Samples, mParas.SettingOn[0].SettingBase.SingleSamplingRate, mParas.MeasurePoint.SampleData[11].ToArray(), marks);
                    p = new Position(rect.X + 5, rect.Y + 22f * sizeScale);
                    pSignalName = new PositionF(p.X, p.Y - sizeScale * sizeSignalName.Height);
                    break;
                // A leadNo outside 0–11 returns before anything is drawn, including the label.
                default:
                    return;
            }
            // This draws the name produced by GetPointForSingleBeatWave in the bold font at the
            // position the chosen branch computed.
            g.DrawString(strMarkLeadName, this._infoBoldFont, Brushes.Black, pSignalName);
        }
        #region 绘制基本信息 - 旋转波形图

        /// <summary>
        /// Draws the vector-ECG page parts from a DataInfo source in this order: X, Y and Z beat
        /// waves, bottom parameters, vector rings, then the parameter block drawn with false as its
        /// last flag.
        /// </summary>
        private void DrawSingleBeatWave(Graphics g, Rectangle rectSingleBeatX, Rectangle rectSingleBeatY, Rectangle rectSingleBeatZ
            , int samplingRate, int[] marks, int vectorH, int pW, int pH, Rectangle rectBottomParas, Rectangle rectRightParas, Rectangle rectRings
            , PaperType paperType, SampleSettings sampleSetting, int lineHeight, DataInfo dataInfo, ReportContent exportInfo)
        {
            const float singleLead = 50f;
            const float threeLead = 20f;
            // All three axis waves share the same sampling rate and mark offsets, so the marks
            // line up across X, Y and Z.
            ReportDraw_VCG.drawSingleBeatWave(g, "X", rectSingleBeatX, this._sizeScale, pixScale, this._annotationFont, singleLead, threeLead, samplingRate, dataInfo.axises.X.ToArray(), marks);

            ReportDraw_VCG.drawSingleBeatWave(g, "Y", rectSingleBeatY, this._sizeScale, pixScale, this._annotationFont, singleLead, threeLead, samplingRate, dataInfo.axises.Y.ToArray(), marks);

            ReportDraw_VCG.drawSingleBeatWave(g, "Z", rectSingleBeatZ, this._sizeScale, pixScale, this._annotationFont, singleLead, threeLead, samplingRate, dataInfo.axises.Z.ToArray(), marks);

            ReportDraw_VCG.drawBottomParas(g, rectBottomParas, this._sizeScale, pixScale, this._annotationFont, dataInfo);

            DrawVcgRings(g, rectRings, dataInfo, pixScale, vectorH, pW, pH, this._annotationFont);

            ReportDraw_VCG.drawRightParas(g, rectRightParas, this._sizeScale, pixScale, lineHeight, this._annotationFont, exportInfo, dataInfo, this._eSignatureHeight, false);
        }

        /// <summary>
        /// This is the same sequence as the DataInfo overload, but it reads a VcgJson source. The
        /// parameter block goes into rectTopParas and is drawn with true as its last flag.
        /// </summary>
        private void DrawSingleBeatWave(Graphics g, Rectangle rectSingleBeatX, Rectangle rectSingleBeatY, Rectangle rectSingleBeatZ
            , int samplingRate, int[] marks, int vectorH, int pW, int pH, Rectangle rectBottomParas, Rectangle rectTopParas, Rectangle rectRings
            , PaperType paperType, SampleSettings sampleSetting, int lineHeight, VcgJson dataInfo, ReportContent exportInfo)
        {
            const float singleLead = 50f;
            const float threeLead = 20f;
            ReportDraw_VCG.drawSingleBeatWave(g, "X", rectSingleBeatX, this._sizeScale, pixScale, this._annotationFont, singleLead, threeLead, samplingRate, dataInfo.axises.X.ToArray(), marks);
            ReportDraw_VCG.drawSingleBeatWave(g, "Y", rectSingleBeatY, this._sizeScale, pixScale, this._annotationFont, singleLead, threeLead, samplingRate, dataInfo.axises.Y.ToArray(), marks);
            ReportDraw_VCG.drawSingleBeatWave(g, "Z", rectSingleBeatZ, this._sizeScale, pixScale, this._annotationFont, singleLead, threeLead, samplingRate, dataInfo.axises.Z.ToArray(), marks);
            ReportDraw_VCG.drawBottomParas(g, rectBottomParas, this._sizeScale, pixScale, this._annotationFont, dataInfo);
            DrawVcgRings(g, rectRings, dataInfo, pixScale, vectorH, pW, pH, this._annotationFont);
            // The final argument true is the only flag difference from the DataInfo overload,
            // apart from which rectangle receives the parameter block.
            ReportDraw_VCG.drawRightParas(g, rectTopParas, this._sizeScale, pixScale, lineHeight, this._annotationFont, exportInfo, dataInfo, this._eSignatureHeight, true);
        }
        #endregion 绘制基本信息 - 旋转波形图

        #region 柱状图
        /// <summary>
        /// 导出报告 - 打印柱状图
        /// </summary>
        /// <param name="rhythmInfo">节律报告结果</param>
        private void DrawHistogram(Graphics g, Rectangle rect, RhythmReportInfo rhythmInfo)
        {
            if (g == null) return;
            // The histogram takes roughly the left half of rect. It is inset 70 px from the left
            // and 40 px from the top, and is 80 px narrower than half the width.
            Rectangle rectHist = new Rectangle(rect.X + 70, rect.Y + 40, rect.Width / 2 - 80, rect.Height - 40);

            // The bars come from the RR interval list of the rhythm result, drawn with the shared
            // info font and size scale.
            ReportDraw_Rhythm.DrawHistogram(g, _sizeScale, rectHist, this._infoFont, rhythmInfo.RRList);
        }

        #endregion 打印柱状图


        #region 绘制趋势图

        /// <summary>
        /// 绘制心律失常的趋势图
        /// </summary>
        /// <param name="pageRect">趋势图大小</param>
        /// <param name="measureParas">心律失常的测量参数</param>
        private void DrawTrend(Graphics g, RectangleF pageRect, SizeF singleSizeF, List<MeasureParas> measureParas)
        {
            if (g == null) return;
            // graph_Linear is shared instance state. Clearing it first keeps lines from earlier
            // calls off this trend.
            graph_Linear.Clear();
            Plot plot = graph_Linear.GetPlot(0);
            // The trend area is a quarter of the page width. It is offset 50 by 34 scaled units
            // from the page corner and is 50 scaled units shorter than the page.
            Rectangle rectTrend = new Rectangle((int)(pageRect.X + 50 * _sizeScale), (int)(pageRect.Y + 34 * _sizeScale), (int)(pageRect.Width * 0.25), (int)(pageRect.Height - 50 * _sizeScale));
            // The plotting axes are inset inside the trend area, 70 px on the left and 10 px on
            // top, and are 27 px smaller in width and height to leave room for tick labels.
            plot.AxesRect = new Rectangle(rectTrend.X + 70, rectTrend.Y + 10, rectTrend.Width - 27, rectTrend.Height - 27);
            List<RhythmResultType> list = new List<RhythmResultType>();
            // Eight slots are always plotted. Slots not filled from the samples keep the default
            // RhythmResultType.
            for (int i = 0; i < 8; i++)
            {
                list.Add(default(RhythmResultType));
            }

            RhythmResultType rrt;
            int index = -1;
            if (measureParas.Count > 0)
            {
                // Samples are taken at a fixed stride so that at most eight are visited. For
                // example, 20 parameter sets give step 3 and visit indices 0, 3, …, 18 (seven
                // slots). 64 sets give step 9 and visit eight. 8 sets give step 2 and fill only
                // slots 0–3.
                int step = measureParas.Count / 8 + 1;
                for (int i = 0; i < measureParas.Count; i += step)
                {
                    try
                    {
                        // The slot index advances before the null checks, so a skipped sample
                        // still uses up its slot and leaves that slot at its previous value.
                        index++;
                        if (measureParas[i] == null) continue;
                        if (measureParas[i].Classification == null) continue;
                        if (measureParas[i].Classification.RhythmProject == null) continue;
                        rrt = new RhythmResultType(measureParas[i].Classification);

                        if (index < 0 || index > 7)
                            index = 0;

                        // The sample point decides what goes into the slot. A positive point
                        // stores this sample's classification, zero repeats the previous slot's
                        // value, and a negative point leaves the slot unchanged.
                        if (measureParas[i].MeasurePoint.SamplePoint < 0)
                            list[index] = list[index];
                        else if (measureParas[i].MeasurePoint.SamplePoint == 0)
                            list[index] = list[index - 1];
                        else
                            list[index] = rrt;
                    }
                    catch { }
                }
            }
            const float YBase = 5f;
            List<float> listArrhythmiaIndex = new List<float>();
            for (int i = 0; i <= list.Count - 1; i++)
            {
                // Each slot's WaveForm is mapped to (WaveForm − 5) / 5. So 0 plots at −1, 5 plots
                // at 0, and 10 plots at 1.
                listArrhythmiaIndex.Add(-(YBase - Convert.ToInt32(list[i].WaveForm)) / YBase);
            }

            // These are the x positions for the eight slots. The first one is shifted to −0.5
            // instead of 0.
            float[] xx = new float[] { -0.5f, 1, 2, 3, 4, 5, 6, 7 };
            plot.AddLine("", listArrhythmiaIndex.ToArray(), xx, System.Drawing.Color.Black, 1, PlotStyle.Line);
            // The same eight values and the axes rectangle are then passed to the DrawTrend
            // overload, which draws onto g.
            if (listArrhythmiaIndex.Count > 0)
                DrawTrend(g, singleSizeF, plot.AxesRect, listArrhythmiaIndex.ToArray());
        }

        #endregion

        #region 计算高度和宽度
        private SizeF GetLeadSize(Graphics g, string str, float resolution)
        {
            if (g == null) return SizeF.Empty;
            // Minimum box sizes scale with the output resolution against a 360 base. At 360 dpi
            // the minimum is 22 × 32, and at 720 dpi it is 44 × 64.
            float drawLeadWidth = 22f * resolution / 360, drawLeadHeight = 32f * resolution / 360;
            switch (str)
            {
                // A few fixed labels override the minimum height. "25Hz"/"Hz25" need only 12
                // units, the "0.05Hz" pair keeps 32, and "0.64 grav" uses 5.2.
                case "Hz25":
                case "25Hz":
                    drawLeadHeight = 12 * resolution / 360;
                    break;
                case "0.05Hz":
                case "Hz0.05":
                    drawLeadHeight = 32 * resolution / 360;
                    break;
                case "0.64 grav":
                    drawLeadHeight = 5.2f * resolution / 360;
                    break;
            }
            SizeF sizeF;
            sizeF = g.MeasureString(str, this._lineFont);
            // The measured text size wins whenever it exceeds the minimum, so long labels are
            // never clipped by these floor values.
            if (sizeF.Width < drawLeadWidth)
                sizeF.Width = drawLeadWidth;
            if (sizeF.Height < drawLeadHeight)
                sizeF.Height = drawLeadHeight;
            return sizeF;

        }

        private float GetHeight(Graphics g, out float textWidth, string text, Font font, float width)
        {
            //測量字串寬度、高度
            textWidth = 0;
            if (g == null) return 0;
            // LineLimit makes the measurement count only whole lines that fit. Near alignment and
            // no trimming match how the text is drawn when wrapped at this width.
            StringFormat sf = new StringFormat(StringFormatFlags.LineLimit);

            sf.LineAlignment = StringAlignment.Near;
            sf.Alignment = StringAlignment.Near;
            sf.Trimming = StringTrimming.None;

            // The text wraps at the truncated integer width. textWidth returns the widest wrapped
            // line, and the return value is the total wrapped height.
            SizeF sizeF = g.MeasureString(text, font, (int)width, sf);
            textWidth = sizeF.Width;
            return sizeF.Height;
        }

        private float GetMaxHeight(Graphics g, string[] strs, Font font, float width)
        {
            // A null Graphics returns −1, while an empty array returns 0, so callers can tell the
            // two cases apart.
            if (g == null) return -1;
            float maxHeight = 0;
            SizeF sizeF;

            StringFormat sf = new StringFormat(StringFormatFlags.LineLimit);
            sf.LineAlignment = StringAlignment.Near;
            sf.Alignment = StringAlignment.Near;
            sf.Trimming = StringTrimming.None;

            // Every string is measured with the same wrap width and format, and only the tallest
            // height is kept. The width is not returned.
            foreach (string str in strs)
            {
                sizeF = g.MeasureString(str, font, (int)width, sf);
                if (sizeF.Height > maxHeight)
                    maxHeight = sizeF.Height;
            }
            return maxHeight;
        }

        #endregion 计算高度和宽度

        #region 形态学检查
        /// <summary>
        /// 读取波形形态学数据
        /// </summary>
        /// <param name="measureInfo">检测参数</param>
        /// <param name="norLocalSignal">True:正常波群  False:异常波群</param>
        private RhythmMorphologyInfo[] GetHarmoryMorphology(MainMeasureParas measureInfo, bool norLocalSignal)
        {
            // With no measurement data the caller draws no rows for this column.
            if (measureInfo == null) return null;

            List<RhythmMorphologyInfo> listRMInfo = new List<RhythmMorphologyInfo>();
            if (norLocalSignal)
            {
                // A P_Onset value below 3 shows the P duration and PR interval. Any higher value
                // shows "--" for both, keeping the row count fixed.
                if (measureInfo.Classification.RhythmProject.P_Onset < 3)
                {
                    listRMInfo.Add(new RhythmMorphologyInfo("P波时限", measureInfo.MeasureResult.P_Wave_Length.ToString()));
                    listRMInfo.Add(new RhythmMorphologyInfo("PR间期", measureInfo.MeasureResult.PR_Interval.ToString()));
                }
                else
                {
                    listRMInfo.Add(new RhythmMorphologyInfo("P波时限", "--"));
                    listRMInfo.Add(new RhythmMorphologyInfo("PR间期", "--"));

                }

                if (measureInfo.Classification.RhythmProject.QRS_Onset < 3)
                {
                    listRMInfo.Add(new RhythmMorphologyInfo("QRS时限", measureInfo.MeasureResult.QRS_Time.ToString()));
                }
                else
                {
                    listRMInfo.Add(new RhythmMorphologyInfo("QRS时限", "--"));
                }

                listRMInfo.Add(new RhythmMorphologyInfo("QT间期", measureInfo.MeasureResult.QT_Interval.ToString()));
                listRMInfo.Add(new RhythmMorphologyInfo("QTc", measureInfo.MeasureResult.QT_c.ToString()));
                // The heart-rate row is the only row here that carries a third value, a range
                // description from ReportName.GetHRScope using the rate truncated to an integer.
                listRMInfo.Add(new RhythmMorphologyInfo("心率", measureInfo.MeasureResult.HR.ToString(),ReportName.GetHRScope((int)measureInfo.MeasureResult.HR)));

                listRMInfo.Add(new RhythmMorphologyInfo("ST平移", measureInfo.MeasureResult.V_Rate.ToString()));

                // The f-wave row is a presence flag rather than a measurement. It shows "--" when
                // FibrillationWave is 0 and "√" otherwise.
                if (measureInfo.Classification.RhythmProject.FibrillationWave == 0)
                    listRMInfo.Add(new RhythmMorphologyInfo("f波", "--"));
                else
                    listRMInfo.Add(new RhythmMorphologyInfo("f波", "√"));
            }
            else
            {
                ArrhythmiaLables lable = rr.Classification.ArrhythmiaLables[0];

                // In the abnormal list each row is driven by the first arrhythmia label. The
                // duration rows show their values when the label field is below 3, or equal to 0
                // for QRS.
                listRMInfo.Add(new RhythmMorphologyInfo("P波时限", lable.P_Wve < 3 ? measureInfo.MeasureResult.P_Wave_Length.ToString() : "--"));
                listRMInfo.Add(new RhythmMorphologyInfo("PR间期", lable.PR_Interval < 3 ? measureInfo.MeasureResult.PR_Interval.ToString() : "--"));
                listRMInfo.Add(new RhythmMorphologyInfo("QRS时限", lable.QRS_T_Exception == 0 ? measureInfo.MeasureResult.QRS_Time.ToString() : "--"));
                listRMInfo.Add(new RhythmMorphologyInfo("QT间期", lable.QT_Interval < 3 ? measureInfo.MeasureResult.QT_Interval.ToString() : "--"));
                listRMInfo.Add(new RhythmMorphologyInfo("QTc", lable.QT_Interval < 3 ? measureInfo.MeasureResult.QT_c.ToString() : "--"));
                // The ectopic P and QRS rows are presence flags, showing "√" when the label field
                // is non-zero.
                listRMInfo.Add(new RhythmMorphologyInfo("异位P波个数", lable.AbNomal_p == 0 ? "--" : "√"));
                listRMInfo.Add(new RhythmMorphologyInfo("异位QRS波数(R-R)", lable.AbNomal_QRS == 0 ? "--" : "√"));
                // Heart rate and ST show their measured values only when the matching label field
                // is 0, and "--" otherwise. Unlike the normal list, no range description is
                // attached here.
                listRMInfo.Add(new RhythmMorphologyInfo("心率", lable.HeartRate == 0 ? measureInfo.MeasureResult.HR.ToString() : "--"));
                listRMInfo.Add(new RhythmMorphologyInfo("ST平移", lable.ST_Diff == 0 ? measureInfo.MeasureResult.V_Rate.ToString() : "--"));
                listRMInfo.Add(new RhythmMorphologyInfo("f波", lable.FibrillationWave == 0 ? "--" : "√"));
            }

            // The normal branch returns eight rows and the abnormal branch ten, in the fixed order
            // the drawing code lays them out.
            return listRMInfo.ToArray();
        }
        #endregion
    }
}
