/*
 * Turns a late-potential analysis of a recorded file into report text and GDI+ drawings.
 * SetReportInfo runs an external analysis that writes a JSON file, then copies its measures, with
 * localized unit labels appended, into a VlpReportInfo. drawMeasureInfo passes those stored
 * strings to ReportDraw as label/value pairs. The other methods plot sample arrays as polylines
 * scaled by gain and paper speed, with drawFreq3D stacking FFT spectra of short windows taken
 * before sEnd. Each parameter typed object is cast to its concrete type inside, so callers must
 * pass the expected types.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Ecg.Report
{
    /// <summary>
    /// Has only static methods and keeps no state between calls.
    /// </summary>
    class ReportDraw_VLP
    {
        /// <summary>
        /// Fills a VlpReportInfo from the analysis of tortefenFile and returns 1 on success or 0 on
        /// failure.
        /// </summary>
        public static int SetReportInfo(object vlpReportInfo, object tortefenFile)
        {
            // Labels and unit suffixes come from this shared language table, looked up by the
            // source-language text.
            PersistDictionary<string> langs = CommonValues.Langs;

            // status stays 0 on every early return and becomes 1 only after all fields are
            // assigned.
            int status = 0;
            // The analysis output goes to one fixed path, so each call overwrites the file left by
            // the previous call.
            string jsonPath = PubFuns.GetAbsolutePath("lead/vlp.json", true, false);
            int ret;
            // On a 64-bit OS the analysis runs through ExecuteAdvFeatureCall with the argument 3;
            // otherwise the in-process routine writes the JSON. Either result must be 1 to
            // continue.
            if (Environment.Is64BitOperatingSystem)
                ret = CommonFuns.ExecuteAdvFeatureCall((string)tortefenFile, jsonPath, 3);
            else
                ret = Workstation.Base.ecg_algorithm.ECG_vlp.zq_vlp_file_to_json((string)tortefenFile, jsonPath);
            // Any other return leaves vlpReportInfo unchanged and yields 0.
            if (ret != 1)
                return status;

            if (!System.IO.File.Exists(jsonPath))
                return status;

            string txt = System.IO.File.ReadAllText(jsonPath);
            // Counts become plain strings, while times and levels get a localized unit appended.
            // The sEnd amplitude and duration are computed by ReportHandler from the superimposed
            // wave and sEnd. DataInfo keeps the whole parsed object for the drawing methods.
            VlpJson vlpJson = Newtonsoft.Json.JsonConvert.DeserializeObject<VlpJson>(txt);
            ((VlpReportInfo)vlpReportInfo).usedBeatCount = vlpJson.usedBeatCount.ToString();
            ((VlpReportInfo)vlpReportInfo).beatCount = vlpJson.beatCount.ToString();
            ((VlpReportInfo)vlpReportInfo).filterQrsTime = vlpJson.filterQrsTime + langs[(string)"毫秒"];
            ((VlpReportInfo)vlpReportInfo).amp_sEnd = ReportHandler.GetMaxAmpOfsEnd_VLP(vlpJson.superimpose, vlpJson.sEnd).ToString() + langs[(string)"µV"];
            ((VlpReportInfo)vlpReportInfo).dur_sEnd = ReportHandler.GetContinuesOfsEnd_VLP(vlpJson.superimpose, vlpJson.sEnd).ToString() + langs[(string)"毫秒"];
            ((VlpReportInfo)vlpReportInfo).qrsTime = vlpJson.qrsTime + langs[(string)"毫秒"];
            ((VlpReportInfo)vlpReportInfo).noiseLevel = vlpJson.noiseLevel + langs[(string)"µV"];
            ((VlpReportInfo)vlpReportInfo).DataInfo = vlpJson;
            status = 1;
            return status;
        }

        /// <summary>
        /// Builds seven label/value pairs in a fixed order, with labels translated and values taken
        /// as already formatted, and leaves the layout to DrawMeasureList.
        /// </summary>
        public static void drawMeasureInfo(object drawer, object g, Rectangle rect, object rptInfo, object infoFont)
        {
            PersistDictionary<string> langs = CommonValues.Langs;

            List<Tuple<string, string>> info1 = new List<Tuple<string, string>>
            {
                new Tuple<string, string>(langs[(string)"总搏数"], ((VlpReportInfo)rptInfo).beatCount),
                new Tuple<string, string>(langs[(string)"叠加搏数"], ((VlpReportInfo)rptInfo).usedBeatCount),
                new Tuple<string, string>(langs[(string)"QRS时间"], ((VlpReportInfo)rptInfo).qrsTime),
                new Tuple<string, string>(langs[(string)"过滤后时间"], ((VlpReportInfo)rptInfo).filterQrsTime),
                new Tuple<string, string>(langs[(string)"S晚电位振幅"], ((VlpReportInfo)rptInfo).amp_sEnd),
                new Tuple<string, string>(langs[(string)"S晚电位时长"], ((VlpReportInfo)rptInfo).dur_sEnd),
                new Tuple<string, string>(langs[(string)"噪声电平"], ((VlpReportInfo)rptInfo).noiseLevel)
            };

            ((ReportDraw)drawer).DrawMeasureList((Graphics)g, rect, info1, (Font)infoFont);
        }

        /// <summary>
        /// Draws a vertical bar over the middle 70% of rect (15% margin at top and bottom), the
        /// lead name above it, then the wave.
        /// </summary>
        public static void drawSingleBeatWave(object g, object leadName, Rectangle rect, float sizeScale, float pixScale, object infoFont, float waveSpeed, float gain, int samplingRate, object dataList)
        {
            // A sample of zero plots on this vertical centre line.
            int baseLine = rect.Top + rect.Height / 2;
            Pen pen = new Pen(Color.Black, 3 * sizeScale);
            try
            {
                ((Graphics)g).DrawLine(pen, rect.Left, rect.Top + rect.Height * 15 / 100, rect.Left, rect.Bottom - rect.Height * 15 / 100);

                // The name sits two text heights above the top of the bar, shifted right by the
                // pen width.
                SizeF leadNameSize = ((Graphics)g).MeasureString((string)leadName, (Font)infoFont);
                ((Graphics)g).DrawString((string)leadName, (Font)infoFont, System.Drawing.Brushes.Black, rect.Left + pen.Width, rect.Top + rect.Height * 15 / 100 - leadNameSize.Height * 2);

                // Horizontal pixels per sample: for example, waveSpeed 25 at 1000 Hz with pixScale
                // 4 gives 0.025 * 4 = 0.1 px per sample.
                float interWidth = waveSpeed / samplingRate * pixScale;
                PointF[] points = new PointF[((int[])dataList).Length];
                for (int i = 0; i < ((int[])dataList).Length; ++i)
                {
                    points[i].X = rect.Left + i * interWidth;
                    // Samples are divided by 1000, then scaled by gain and pixScale. Because Y
                    // grows downward, positive values rise: 500 with gain 10 and pixScale 4 plots
                    // 20 px above baseLine.
                    points[i].Y = baseLine - ((int[])dataList)[i] / 1000.0f * gain * pixScale;
                }
                ((Graphics)g).DrawLines(pen, points);
            }
            finally
            {
                // The pen is released even when a drawing call throws.
                pen?.Dispose();
            }
        }

        public static void drawTimeDomain(object g, Rectangle rect, int baseLine, float sizeScale, float pixScale, object infoFont, float waveSpeed, float gain, int samplingRate, object dataList, int sEnd)
        {
            PersistDictionary<string> langs = CommonValues.Langs;

            // The filled area covers samples e through b, 40 samples wide and ending 82 samples
            // before sEnd. For example, sEnd 300 gives b = 218 and e = 178.
            int b = sEnd - 82;
            int e = b - 40;

            float minV = baseLine;

            // Polygon outline: starts at sample e on the baseline, follows samples e+1 to b-1, and
            // closes at sample b on the baseline.
            List<PointF> aniRegion = new List<PointF>();
            Pen pen = new Pen(Color.Black, 3 * sizeScale);
            try
            {
                // Same time and amplitude scaling as drawSingleBeatWave, but with double samples.
                float interWidth = waveSpeed / samplingRate * pixScale;
                PointF[] points = new PointF[((double[])dataList).Length];
                for (int i = 0; i < ((double[])dataList).Length; ++i)
                {
                    points[i].X = rect.Left + i * interWidth;
                    points[i].Y = (float)(baseLine - ((double[])dataList)[i] / 1000.0 * gain * pixScale);

                    if (points[i].Y < minV)
                        minV = points[i].Y;

                    // The two end points are pinned to baseLine so that the filled shape closes
                    // along the baseline instead of cutting across the wave.
                    if (i == e)
                        aniRegion.Add(new PointF(points[i].X, baseLine));
                    else if (i > e && i < b)
                        aniRegion.Add(points[i]);
                    if (i == b)
                        aniRegion.Add(new PointF(points[i].X, baseLine));
                }
                ((Graphics)g).DrawLines(pen, points);

                ((Graphics)g).FillPolygon(Brushes.Black, aniRegion.ToArray());

                string yPosUnit = langs[(string)"µV"];
                string yPosValue = langs[(string)"滤波平面"];
                SizeF sizeSubBaselineLength = ((Graphics)g).MeasureString(yPosValue, (Font)infoFont);

                // Both scale ticks are 8 * pixScale wide and end where the label column begins;
                // the column width is measured from yPosValue so that both labels line up.
                float xPos = rect.Right - 8.0f * pixScale - sizeSubBaselineLength.Width;
                ((Graphics)g).DrawLine(pen, xPos, baseLine, xPos + 8.0f * pixScale, baseLine);
                ((Graphics)g).DrawString(yPosUnit, (Font)infoFont, System.Drawing.Brushes.Black, rect.Right - sizeSubBaselineLength.Width, baseLine - (sizeSubBaselineLength.Height / 2));

                // A height of 0.04 * gain * pixScale matches where a sample of 40 would plot,
                // since 40 / 1000 * gain * pixScale is the same value. With gain 10 and pixScale 4
                // that is 1.6 px.
                float yPos = 0.04f * gain * pixScale;
                ((Graphics)g).DrawLine(pen, xPos, baseLine - yPos, xPos + 8.0f * pixScale, baseLine - yPos);
                ((Graphics)g).DrawString(yPosValue, (Font)infoFont, System.Drawing.Brushes.Black, rect.Right - sizeSubBaselineLength.Width, baseLine - yPos - (sizeSubBaselineLength.Height / 2));
            }
            finally
            {
                pen?.Dispose();
            }

            // The caption is centred horizontally and needs no pen, so it is drawn after the pen
            // is released.
            string highLine = langs[(string)"滤波平面"];
            SizeF sizeHighLine = ((Graphics)g).MeasureString(highLine, (Font)infoFont);
            ((Graphics)g).DrawString(highLine, (Font)infoFont, Brushes.Black, rect.Left + (rect.Width - sizeHighLine.Width) / (float)2.0, Math.Max(baseLine, minV) + sizeHighLine.Height);
        }

        public static void drawFreq3D(object g, object leadName, Rectangle rect, float sizeScale, object infoFont, object dataList, int sEnd)
        {
            PersistDictionary<string> langs = CommonValues.Langs;

            // For a 600 x 400 rect the plot starts 50 px right and 50 px down, with a size of 400
            // x 300.
            int vPixInter = (int)(15.6f * sizeScale);
            int plotWidth = rect.Width * 4 / 6;
            int plotHeight = rect.Height * 6 / 8;
            Rectangle plotRegion = new Rectangle(rect.Left + rect.Width / 6 / 2, rect.Top + rect.Height / 8, plotWidth, plotHeight);

            // 250 frequency bins span the plot width and 450 value units span its height, matching
            // the axis labels 0 to 250 and 0 to 450.
            float timePixInter = plotRegion.Width / 250.0f;
            float valPixInter = plotHeight / 450.0f;
            int axisBottom = plotRegion.Bottom;
            // The depth axis runs diagonally up and to the right, half the plot height in both
            // directions.
            int depthWidth = plotRegion.Height / 2;
            int depthHeight = plotRegion.Height / 2;

            Pen pen = new Pen(Color.Black, 3 * sizeScale);
            try
            {
                ((Graphics)g).DrawLine(pen, plotRegion.Left, axisBottom, plotRegion.Right, axisBottom);

                // x
                for (int xTick = 0; xTick <= 5; xTick++)
                {
                    // Integer division of the width can leave the last tick a few pixels short of
                    // plotRegion.Right.
                    int tickX = plotRegion.Left + plotRegion.Width / 5 * xTick;
                    ((Graphics)g).DrawLine(pen, tickX, axisBottom, tickX, axisBottom + vPixInter);
                    string freqStr = (xTick * 50).ToString();
                    SizeF freqSize = ((Graphics)g).MeasureString(freqStr, (Font)infoFont);
                    ((Graphics)g).DrawString(freqStr + (xTick < 5 ? "" : langs[(string)"Hz"]), (Font)infoFont, Brushes.Black, tickX - freqSize.Width / 2, plotRegion.Bottom + vPixInter * 1.6f);
                }

                // y
                int yTickCount = 9;
                ((Graphics)g).DrawLine(pen, plotRegion.Left, plotRegion.Bottom, plotRegion.Left, plotRegion.Top);
                for (int yTick = 0; yTick <= yTickCount; yTick++)
                {
                    // Ten ticks from 0 to 9 are labelled 0 to 450 in steps of 50.
                    int tickY = plotRegion.Bottom - plotRegion.Height / yTickCount * yTick;
                    ((Graphics)g).DrawLine(pen, plotRegion.Left, tickY, plotRegion.Left - vPixInter, tickY);
                    string valStr = (yTick * 50).ToString();
                    SizeF valSize = ((Graphics)g).MeasureString(valStr, (Font)infoFont);
                    ((Graphics)g).DrawString(valStr, (Font)infoFont, Brushes.Black, plotRegion.Left - vPixInter * 1.5f - valSize.Width, tickY - valSize.Height / 2);
                }

                // z
                ((Graphics)g).DrawLine(pen, plotRegion.Left, plotRegion.Bottom, plotRegion.Left + depthWidth, plotRegion.Bottom - depthHeight);
                ((Graphics)g).DrawLine(pen, plotRegion.Right, plotRegion.Bottom, plotRegion.Right + depthWidth, plotRegion.Bottom - depthHeight);
                for (int zTick = 0; zTick <= 5; zTick++)
                {
                    // zStep serves as both the x and y step, which holds only because depthWidth
                    // equals depthHeight.
                    int zStep = depthHeight / 5;
                    int zTickX = plotRegion.Right + zStep * zTick;
                    ((Graphics)g).DrawLine(pen, zTickX, axisBottom - zStep * zTick, zTickX, axisBottom - zStep * zTick + vPixInter);
                    // The labels count down 50, 40, … 0 from the front of the depth axis to the
                    // back, and the last one gets a unit appended.
                    string timeStr = ((5 - zTick) * 10).ToString();
                    SizeF timeSize = ((Graphics)g).MeasureString(timeStr, (Font)infoFont);
                    ((Graphics)g).DrawString(timeStr + (zTick < 5 ? "" : langs[(string)"过"]), (Font)infoFont, System.Drawing.Brushes.Black, zTickX + vPixInter * 1.5f, axisBottom - zStep * zTick + vPixInter - timeSize.Height / 2);
                }

                int sliceCount = 25;
                float slicePixX = (float)depthWidth / sliceCount;
                float slicePixY = (float)depthHeight / sliceCount;
                List<PointF[]> plotList = new List<PointF[]>();
                // dataStartId runs from sEnd down to sEnd - 48 in steps of 2, which gives 25
                // windows, matching sliceCount.
                for (int dataStartId = sEnd; dataStartId > sEnd - 50; dataStartId -= 2)
                {
                    // The 64 samples from dataStartId - 32 to dataStartId + 31 sit at indices 480
                    // to 543 of a zero-filled 1024 buffer. Across all windows this reads dataList
                    // from sEnd - 80 to sEnd + 31.
                    double[] data = new double[1024];
                    for (int counter = 480; counter < 544; counter++)
                        data[counter] = ((int[])dataList)[dataStartId - 32 + (counter - 480)];

                    Fennemex.Utilities.Complex[] complexTable = new Complex[data.Length];
                    for (int f = 0; f < complexTable.Length; f++)
                        complexTable[f] = new Complex(data[f], (double)0.0);

                    // Only the first 250 entries of the transformed table are plotted.
                    complexTable = FFT_JS.FFT_ZQ(complexTable, false);

                    // Slice 0 is the window ending at sEnd and is drawn in front. Each earlier
                    // window moves back and up by one slice step.
                    int sliceIndex = (sEnd - dataStartId) / 2;
                    float offsetX = slicePixX * sliceIndex;
                    float offsetY = slicePixY * sliceIndex;
                    PointF[] points = new PointF[250];
                    for (int freq = 0; freq < points.Length; freq++)
                    {
                        points[freq].X = plotRegion.Left + offsetX + freq * timePixInter;
                        // The modulus is divided by 10 before scaling, so a modulus of 4500
                        // reaches the top of the value axis at 450.
                        double amplitude = complexTable[freq].ToModul() / 10.0;
                        points[freq].Y = (float)(plotRegion.Bottom - offsetY - amplitude * valPixInter);
                        // plotList grows only during the first slice, ending with 250 arrays of 25
                        // points. Each array gathers one frequency bin across all slices to draw
                        // the depth lines.
                        if (plotList.Count < freq + 1)
                            plotList.Add(new PointF[sliceCount]);
                        plotList[freq][sliceIndex] = points[freq];
                    }
                    ((Graphics)g).DrawLines(pen, points);
                }

                // Depth lines are drawn for every second bin (0, 2, … 248). When i reaches the
                // count of 250, the last bin, 249, is drawn as well.
                for (int i = 0; i <= plotList.Count; i += 2)
                {
                    if (i < plotList.Count)
                        ((Graphics)g).DrawLines(pen, plotList[i]);
                    if (i == plotList.Count)
                        ((Graphics)g).DrawLines(pen, plotList[plotList.Count - 1]);
                }
            }
            finally
            {
                pen?.Dispose();
            }

            // The title is looked up by the lead name joined with a fixed frequency range. It is
            // drawn into a rectangle so that it wraps between textLeft and rect.Right.
            string topText = langs[(string)leadName + (string)" 13.56Hz - 221.25Hz"];
            SizeF topTextSize = ((Graphics)g).MeasureString(topText, (Font)infoFont);
            int textLeft = plotRegion.Left + rect.Width / 5;
            RectangleF topTextRegion = new RectangleF(textLeft, plotRegion.Top - topTextSize.Height, rect.Right - textLeft, plotHeight);
            ((Graphics)g).DrawString(topText, (Font)infoFont, Brushes.Black, topTextRegion);
        }
    }
}
