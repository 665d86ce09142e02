/*
 * Converts a heart-rate-variability result file into report text and draws RR-interval charts with
 * GDI+. SetReportInfo runs an external conversion that writes a JSON file, reads that file back,
 * and fills an HrvReportInfo with unit-suffixed strings, returning 1 on success and 0 otherwise.
 * Each chart method receives a Graphics, a target rectangle, a size scale, a font and a data array
 * as plain objects and casts them. Each one insets the rectangle by a scaled padding, draws its
 * axes through ReportHandler, plots the data, and then places a centred title above the plot with
 * drawChartTitle. The difference charts first turn RR intervals into successive differences with
 * getRRdiffs, and the class keeps no state between calls.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Common;
using Newtonsoft.Json;
using System.Drawing;
using System.IO;
using Fennemex.Utilities;
using System.Windows.Forms.DataVisualization.Charting;

namespace Ecg.Report
{
  internal class ReportDraw_HRV
  {
    #region 数据转换

    /// <summary>
    /// Returns one fewer element than the input, each being next minus current; for example, [800,
    /// 820, 790] gives [20, -30].
    /// </summary>
    static int[] getRRdiffs(object dataList)
    {
      var diffs = new int[(dataList as int[]).Length - 1];

      for (var i = 0; i < (dataList as int[]).Length - 1; i++)
      {
        diffs[i] = (dataList as int[])[i + 1] - (dataList as int[])[i];
      }

      return diffs;
    }

    /// <summary>
    /// 处理结果数据
    /// </summary>
    /// <returns></returns>
    public static int SetReportInfo(object hrvReportInfo, object tortefenFile)
    {
      var langDic = CommonValues.Langs;

      var ret = 0;

      string jsonFile;

      // Each run uses this same fixed output path, so the JSON read back is whatever the
      // conversion call just wrote there.
      jsonFile = Fennemex.Utilities.PubFuns.GetAbsolutePath("sys/test.json", true, false);

      int callRet;

      // On a 32-bit OS the conversion library is called directly; on a 64-bit OS the same source
      // and target paths go through ExecuteAdvFeatureCall instead.
      if (!Environment.Is64BitOperatingSystem)
      {
        callRet = Workstation.Base.ecg_algorithm.ECG_hrv.zq_hrv_file_to_json(tortefenFile as string, jsonFile);
      }
      else
      {
        callRet = CommonFuns.ExecuteAdvFeatureCall(tortefenFile as string, jsonFile, 6);
      }

      if (1 != callRet)
      {
        return ret;
      }


      if (!File.Exists(jsonFile))
      {
        return ret;
      }

      var resJson = JsonConvert.DeserializeObject<HrvJson>(File.ReadAllText(jsonFile));


      var info = hrvReportInfo as HrvReportInfo;

      // Divides by 1000 and then by 60, so a totalTime of 3,600,000 is shown as 60 followed by the
      // minutes label.
      info.TotalTime = ((resJson.totalTime / 1000 / 60).ToString()) + langDic["report_min"];

      // The unit label depends on the count: above 1 it takes one language entry, and 1 or less
      // takes the other.
      info.TotalBeat = resJson.totalBeat + (resJson.totalBeat > 1 ? langDic["report_paragraph"] : langDic["report_ros_tongdao5"]);


      info.SDANN = resJson.SDANN + langDic["report_rot_unit1"];

      info.SDNN = resJson.SDNN + langDic["report_rot_unit1"];
      info.rMSSD = resJson.rMSSD + langDic["report_rot_unit1"];

      info.SDSD = resJson.SDSD + langDic["report_rot_unit1"];
      
      info.pNN10 = resJson.pNN10.ToReportText(2, langDic["report_persent_unit"]);

      info.pNN20 = resJson.pNN20.ToReportText(2, langDic["report_persent_unit"]);

      info.pNN30 = resJson.pNN30.ToReportText(2, langDic["report_persent_unit"]);
      info.pNN40 = resJson.pNN40.ToReportText(2, langDic["report_persent_unit"]);
      info.pNN50 = resJson.pNN50.ToReportText(2, langDic["report_persent_unit"]);
      info.pNN60 = resJson.pNN60.ToReportText(2, langDic["report_persent_unit"]);
      info.pNN70 = resJson.pNN70.ToReportText(2, langDic["report_persent_unit"]);

      info.TP = resJson.TP.ToReportText(2, langDic["report_power_unit"]);

      info.VLF = resJson.VLF.ToReportText(2, langDic["report_power_unit"]);

      info.LF = resJson.LF.ToReportText(2, langDic["report_power_unit"]);

      info.LFnorm = resJson.LFnorm.ToReportText(2, langDic["report_power_unit"]);

      info.HF = resJson.HF.ToReportText(2, langDic["report_power_unit"]);

      info.HFnorm = resJson.HFnorm.ToReportText(2, langDic["report_power_unit"]);

      // The LF/HF ratio is computed here from the two powers, not read from the JSON, and it
      // carries no unit suffix.
      info.LFHF_Ratio = (resJson.LF / resJson.HF).ToReportText(2, "");

      info.ARR = resJson.ARR + langDic["report_rot_unit1"];




      // Keeps the whole deserialized result so that later code can reach values that have no text
      // field.
      info.DataInfo = resJson;

      ret = 1;


      return ret;
    }

    #endregion

    #region 各项结果展示

    #region RR直方图

    public static void drawRR_hist(object g, Rectangle rect, float sizeScale, object infoFont, object dataList)
    {
      var rightPadding = (int)(60 * sizeScale);
      // Padding is taken only from the left and top, and width and height shrink by the same
      // amount, so the right and bottom edges stay those of rect.
      var chartRect = new Rectangle(rect.Left + rightPadding, rect.Top + rightPadding, rect.Width - rightPadding, rect.Height - rightPadding);

      var axisFont_1 = (int)(25 * sizeScale);

      using var chartBK_YX = new Pen(Color.Black, 3 * sizeScale);

      // draw x axis.

      var xInfoA = ReportHandler.DrawAxisX(g as Graphics, new PointF(chartRect.Left, chartRect.Bottom), new PointF(chartRect.Right, chartRect.Bottom), chartBK_YX, axisFont_1, infoFont as Font, 0, 2000, 250, true, CommonValues.Langs["小于毫秒"], "");

      var dataLen = (dataList as int[]).Length;

      // The Y axis runs up to the number of intervals, so a bar covering the full axis would mean
      // every interval fell in one bin.
      var yInfoA = ReportHandler.DrawAxisY(g as Graphics, new PointF(chartRect.Left, chartRect.Bottom), new PointF(chartRect.Left, chartRect.Top), chartBK_YX, axisFont_1, infoFont as Font, 0, dataLen, 50, true, CommonValues.Langs["次"], "");

      //分段统计RR间期的数量
      for (var i = 0; i < xInfoA.MinorMarkerNum; i++)
      {
        // Bin i covers [50·i, 50·i+50) and is drawn at minor tick i, so each minor gap stands for
        // 50 ms; values beyond the last minor tick get no bar.
        var curVal = 50 * i;

        var count = (dataList as int[]).Count(x => x >= curVal && x < curVal + 50);

        if (count > 0)
        {
          // Height is the bin's share of all intervals times the axis length; for example, 200 of
          // 1000 intervals in one bin gives a bar 0.2 of the axis tall.
          var height1 = ((float)count / dataLen) * yInfoA.Length;

          var rect1 = new RectangleF(chartRect.Left + xInfoA.MinorGap * i, chartRect.Bottom - height1, xInfoA.MinorGap, height1);

          (g as Graphics).FillRectangle(Brushes.Black, rect1);
        }
      }

      var axisTitle = CommonValues.Langs["伸缩RR间期"];

      drawChartTitle(g, axisTitle, chartRect, infoFont);

      return;
    }


    #endregion


    #region RR差值直方图

    /// <summary>
    /// R2R横坐标单位一致
    /// </summary>
    /// <param name="g"></param>
    /// <param name="rect"></param>
    /// <param name="sizeScale"></param>
    /// <param name="infoFont"></param>
    /// <param name="dataList"></param>
    public static void drawRR_diff(object g, Rectangle rect, float sizeScale, object infoFont, object dataList)
    {
      var rightPadding2 = (int)(50 * sizeScale);

      var chartRect = new Rectangle(rect.Left + rightPadding2, rect.Top + rightPadding2, rect.Width - rightPadding2, rect.Height - rightPadding2);

      var intervalValX = 0.0f;

      // Needs at least two RR values, because Min and Max on an empty difference array throw.
      var datas_int = (int[])getRRdiffs(dataList);

      var axisFont2 = (int)(25 * sizeScale);

      var minX = datas_int.Min();
      var maxX = datas_int.Max();

      using var chartBK_YX = new Pen(Color.Black, 3 * sizeScale);

      // Major ticks sit at half the range; for example, differences from -40 to 60 give a step of
      // 50.
      intervalValX = (maxX - minX) / 2f;

      var xInfoA2 = ReportHandler.DrawAxisX(g as Graphics, new PointF(chartRect.Left, chartRect.Bottom), new PointF(chartRect.Right, chartRect.Bottom), chartBK_YX, axisFont2, infoFont as Font, minX, maxX, intervalValX, true, CommonValues.Langs["毫秒"], "");

      var yInfoA2 = ReportHandler.DrawAxisY(g as Graphics, new PointF(chartRect.Left, chartRect.Bottom), new PointF(chartRect.Left, chartRect.Top), chartBK_YX, axisFont2, infoFont as Font, 0, datas_int.Length, 50, true, CommonValues.Langs["次"], "");

      var lenDiffX = xInfoA2.MinorGap / 3f;

      var dataLen = datas_int.Length;

      //分段统计RR间期差值的数量
      for (var i = 0; i < xInfoA2.MinorMarkerNum; i++)
      {
        // Bins are a fifth of the major step, so with -40 to 60 each bin is 10 wide and bin 0
        // covers [-40, -30); if all differences are equal the width is 0 and no bar is drawn.
        var curVal = minX + intervalValX / 5f * i;

        var count = datas_int.Count(x => x >= curVal && x < curVal + intervalValX / 5f);

        if (count > 0)
        {
          var height1 = ((float)count / dataLen) * yInfoA2.Length;

          // Bars are a third of a minor gap wide and shifted right by a third, which leaves them
          // centred in their gap.
          var rect1 = new RectangleF(chartRect.Left + xInfoA2.MinorGap * i + lenDiffX, chartRect.Bottom - height1, lenDiffX, height1);

          (g as Graphics).FillRectangle(Brushes.Black, rect1);
        }

      }

      var axisTitle = CommonValues.Langs["相邻RRN差值表"];

      drawChartTitle(g, axisTitle, chartRect, infoFont);

      return;
    }

    #endregion


    #region 散点图

    /// <summary>
    ///RR间期散点图
    /// </summary>
    /// <param name="g"></param>
    /// <param name="rect"></param>
    /// <param name="sizeScale"></param>
    /// <param name="infoFont"></param>
    /// <param name="dataList"></param>
    public static void drawRR_scatter(object g, Rectangle rect, float sizeScale, object infoFont, object dataList)
    {
      var padding2 = (int)(60 * sizeScale);

      var chartRect = new Rectangle(rect.Left + padding2, rect.Top + padding2, rect.Width - padding2, rect.Height - padding2);

      var axisFont1 = (int)(25 * sizeScale);

      // Both axes use 250 ms major steps over the same 0 to 2000 range, so the plot is square in
      // milliseconds.
      var origX = 250f;

      var origY = 250f;

      var axisBottom1 = chartRect.Bottom;

      using var chartBK_YX = new Pen(Color.Black, 3 * sizeScale);

      var xMax1 = 2000f;

      // draw x axis.
      ReportHandler.DrawAxisX(g as Graphics, new PointF(chartRect.Left, chartRect.Bottom), new PointF(chartRect.Right, chartRect.Bottom), chartBK_YX, axisFont1, infoFont as Font, 0, xMax1, origX, true, CommonValues.Langs["毫秒"], "");

      ReportHandler.DrawAxisY(g as Graphics, new PointF(chartRect.Left, chartRect.Bottom), new PointF(chartRect.Left, chartRect.Top), chartBK_YX, axisFont1, infoFont as Font, 0, xMax1, origY, true, CommonValues.Langs["毫秒"], "");

      // Pixels per millisecond; a 1000-pixel-wide chart gives 0.5.
      var scaleX = chartRect.Width / (xMax1 - 0);

      var scaleY = chartRect.Height / (xMax1 - 0);

      // Each point pairs an interval with the next one; with 0.5 px/ms, 800 then 820 lands 400 px
      // right of Left and 410 px above Bottom.
      for (var i = 0; i < (dataList as int[]).Length - 1; i++)
      {
        var x1 = chartRect.Left + (dataList as int[])[i] * scaleX;
        var y1 = axisBottom1 - ((dataList as int[])[i + 1] * scaleY);

        // The marker's top-left corner sits on the point, so each square extends right and down
        // from the exact position.
        var siz = 9.375f * sizeScale;
        (g as Graphics).FillRectangle(Brushes.Black, x1, y1, siz, siz);
      }

      var axisTitle = CommonValues.Langs["RRN时域散点图"];

      drawChartTitle(g, axisTitle, chartRect, infoFont);

      return;
    }



    /// <summary>
    /// R2R差值散点图
    /// </summary>
    /// <param name="g"></param>
    /// <param name="rect"></param>
    /// <param name="sizeScale"></param>
    /// <param name="infoFont"></param>
    /// <param name="dataList"></param>
    public static void drawRR_diff_scatter(object g, Rectangle rect, float sizeScale, object infoFont, object dataList)
    {
      //RR differences
      var datas_int = (int[])getRRdiffs(dataList);

      var padding2 = (int)(50 * sizeScale);

      var chartRect = new Rectangle(rect.Left + padding2, rect.Top + padding2, rect.Width - padding2, rect.Height - padding2);

      var axisFont2 = (int)(25 * sizeScale);

      var xMin2 = datas_int.Min();
      var xMax2 = datas_int.Max();

      // Both axes share the min-to-max range of the differences, split into quarters, so the
      // diagonal stands for equal successive differences.
      var xInterval2 = (xMax2 - xMin2) / 4f;

      var yInterval2 = xInterval2;

      var axisBottom2 = chartRect.Bottom;

      using var chartBK_YX = new Pen(Color.Black, 3 * sizeScale);

      ReportHandler.DrawAxisX(g as Graphics, new PointF(chartRect.Left, chartRect.Bottom), new PointF(chartRect.Right, chartRect.Bottom), chartBK_YX, axisFont2, infoFont as Font, xMin2, xMax2, xInterval2, true, CommonValues.Langs["毫秒"], "");

      ReportHandler.DrawAxisY(g as Graphics, new PointF(chartRect.Left, chartRect.Bottom), new PointF(chartRect.Left, chartRect.Top), chartBK_YX, axisFont2, infoFont as Font, xMin2, xMax2, yInterval2, true, CommonValues.Langs["毫秒"], "");

      var scaleX2 = (float)chartRect.Width / (xMax2 - xMin2);

      var scaleY2 = (float)chartRect.Height / (xMax2 - xMin2);

      for (var i = 0; i < datas_int.Length - 1; i++)
      {
        // Values are offset by the minimum before scaling, so the smallest difference sits on the
        // left edge and on the bottom axis.
        var x1 = chartRect.Left + (datas_int[i] - xMin2) * scaleX2;
        var y1 = axisBottom2 - ((datas_int[i + 1] - xMin2) * scaleY2);

        var siz = 9.375f * sizeScale;

        (g as Graphics).FillRectangle(Brushes.Black, x1, y1, siz,
          y1 < axisBottom2 ? 9.375f * sizeScale : 0f);
      }

      var axisTitle = CommonValues.Langs["RRN差值散点图"];

      drawChartTitle(g, axisTitle, chartRect, infoFont);

      return;
    }

    #endregion


    #region AR

    public static void drawRR_AR(object g, Rectangle rect, float sizeScale, object infoFont, object dataList)
    {
      // The input is read as interleaved x,y pairs; with an odd length the last value has no
      // partner and is dropped.
      var axisX = new double[(dataList as double[]).Length / 2];
      var axisY = new double[(dataList as double[]).Length / 2];

      for (var i = 0; i < (dataList as double[]).Length - 1; i += 2)
      {
        axisX[i / 2] = (dataList as double[])[i];
        axisY[i / 2] = (dataList as double[])[i + 1];
      }

      var rightPadding3 = (int)(50 * sizeScale);

      var chartRect = new Rectangle(rect.Left + rightPadding3, rect.Top + rightPadding3, rect.Width - rightPadding3, rect.Height - rightPadding3);

      var axisFont3 = (int)(25 * sizeScale);

      var xMin3 = (float)axisX.Min();
      var xMax3 = (float)axisX.Max();

      var yMin3 = (float)axisY.Min();
      var yMax3 = (float)axisY.Max();

      var xInterval3 = (xMax3 - xMin3) / 7;
      // The X range is cut into seven intervals and the Y range into six.
      var yInterval3 = (yMax3 - yMin3) / 6;

      var axisBottom3 = chartRect.Bottom;

      using var chartBK_YX = new Pen(Color.Black, 3 * sizeScale);

      ReportHandler.DrawAxisX(g as Graphics, new PointF(chartRect.Left, chartRect.Bottom), new PointF(chartRect.Right, chartRect.Bottom), chartBK_YX, axisFont3, infoFont as Font, xMin3, xMax3, xInterval3, true, CommonValues.Langs["毫秒"], " ");

      // The Y axis starts one interval below the lowest value, so the curve's minimum sits above
      // the X axis; for example, Y from 10 to 70 gives an interval of 10 and an axis from 0 to 70.
      ReportHandler.DrawAxisY(g as Graphics, new PointF(chartRect.Left, chartRect.Bottom), new PointF(chartRect.Left, chartRect.Top), chartBK_YX, axisFont3, infoFont as Font, yMin3 - yInterval3, yMax3, yInterval3, true, CommonValues.Langs["毫秒"], " ");

      var scaleX3 = chartRect.Width / (xMax3 - xMin3);
      // Divides by the widened Y range, matching the axis drawn above, so the points line up with
      // its labels.
      var scaleY3 = chartRect.Height / (yMax3 - (yMin3 - yInterval3));

      var points3 = new PointF[axisX.Length];

      for (var i = 0; i < axisX.Length; i++)
      {
        var x1 = chartRect.Left + (float)(axisX[i] - xMin3) * scaleX3;
        var y1 = axisBottom3 - (float)((axisY[i] - (yMin3 - yInterval3)) * scaleY3);

        points3[i] = new PointF(x1, y1);
      }
      (g as Graphics).DrawLines(chartBK_YX, points3);

      var axisTitle = CommonValues.Langs["RR Poincare散点图"];

      drawChartTitle(g, axisTitle, chartRect, infoFont);

      return;

    }


    #endregion



    #region TREND


    public static void drawRR_trend(object g, Rectangle rect, float sizeScale, object infoFont, object dataList)
    {
      var rightPadding4 = (int)(50 * sizeScale);

      var chartRect = new Rectangle(rect.Left + rightPadding4, rect.Top + rightPadding4, rect.Width - rightPadding4, rect.Height - rightPadding4);

      var axisFont = (int)(25 * sizeScale);

      var minX = 0;

      // The X axis counts beats, from 0 up to the number of intervals.
      var maxX = ((int[])dataList).Length;

      var yMin = 0;
      var yMax = 2000;

      // Seven X intervals over the beat count, and five Y intervals of 400 ms over the fixed 0 to
      // 2000 range.
      var intervalMarker = ((float)maxX - minX) / 7;

      var intervalMajor = (2000 - 0) / 5f;

      var axisBottom = chartRect.Bottom;

      using var chartBK_YX = new Pen(Color.Black, 3 * sizeScale);

      ReportHandler.DrawAxisX(g as Graphics, new PointF(chartRect.Left, chartRect.Bottom), new PointF(chartRect.Right, chartRect.Bottom), chartBK_YX, axisFont, infoFont as Font, minX, maxX, intervalMarker, true, CommonValues.Langs["次"], "间");

      ReportHandler.DrawAxisY(g as Graphics, new PointF(chartRect.Left, chartRect.Bottom), new PointF(chartRect.Left, chartRect.Top), chartBK_YX, axisFont, infoFont as Font, 0, 2000, intervalMajor, true, CommonValues.Langs["小于毫秒"], "间");

      var intervalScaleX = (float)chartRect.Width / (maxX - minX);

      var intervalScale = (float)chartRect.Height / (yMax - yMin);

      var points = new PointF[((int[])dataList).Length];

      for (var i = 0; i < ((int[])dataList).Length; i++)
      {
        // Point i sits at i/n of the width, so the last point falls one step short of the right
        // edge.
        var x1 = chartRect.Left + (float)i * intervalScaleX;
        // minX is 0 here, the same as yMin, so the subtraction leaves the RR value unchanged
        // before scaling.
        var y1 = axisBottom - (((int[])dataList)[i] - minX) * intervalScale;

        points[i] = new PointF(x1, y1);
      }
      (g as Graphics).DrawLines(chartBK_YX, points);

      var axisTitle = CommonValues.Langs["RR间期"];

      drawChartTitle(g, axisTitle, chartRect, infoFont);

      return;
    }


    #endregion

    #endregion

    #region 内部函数

    /// <summary>
    /// The title is as tall as the measured text and sits directly above chartRect, inside the top
    /// padding that the callers left.
    /// </summary>
    static void drawChartTitle(object g, object chartTitle, RectangleF chartRect, object titleFont)
    {
      var titleSize = (g as Graphics).MeasureString(chartTitle as string, titleFont as Font);

      var titleRect = new RectangleF(chartRect.Left, chartRect.Top - titleSize.Height, chartRect.Width, titleSize.Height);

      // NoWrap and NoClip keep a long title on one line and let it run past the rectangle instead
      // of being cut off.
      using var strFormat = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);

      // Horizontal centring uses the full chart width, so the title is centred over the plot area
      // and not over the padding.
      strFormat.Alignment = StringAlignment.Center;

      strFormat.Trimming = StringTrimming.None;

      (g as Graphics).DrawString(chartTitle as string, titleFont as Font, Brushes.Black, titleRect, strFormat);

      return;
    }
    #endregion
  }
}
