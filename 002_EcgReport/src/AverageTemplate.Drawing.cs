/*
 * Builds the average-beat view of the dialog: a grid bitmap, the averaged waveform of one lead as
 * screen points, the dotted marker lines for P, QRS and T boundaries, and the labels and input
 * boxes for PR, QRS, QT and QTc. drawBackGrid and getDrawPoints both size their output from
 * picboxAll, so they depend on its current size. getDrawPoints also fills the marker x fields p1X
 * through t2X the first time it runs with data, and DrawLine later uses them as pixel columns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Fennemex.Common;
using Fennemex.Component.Controls;
using Fennemex.Utilities;
using Workstation.Base;
using static Workstation.Base.ecg_algorithm.ECG_diagnose;

namespace Ecg.Report
{
    public partial class AverageTemplate : BaseDialogForm
    {
        #region  callback

        /// <summary>
        /// Returns a new bitmap the size of picboxAll, which the caller then owns. Lines start at
        /// offset 5 and repeat every 5 × detY (about 18.9 px). Every fifth line uses the second
        /// pen, which is drawn in the background color, and the rest use the dashed pen.
        /// </summary>
        private Bitmap drawBackGrid()
        {
            //初始化画面
            var newImage = new Bitmap(picboxAll.Width, picboxAll.Height);
            Graphics g = null;

            try
            {
                g = Graphics.FromImage(newImage);
                g.SmoothingMode = SmoothingMode.HighQuality;

                float x = 5;
                float y = 5;
                float detY = (float)3.7795;//实线长度
                Pen linePenSolid = new Pen(Color.FromArgb(228, 228, 228), 1.5f);//实线笔刷
                Color reportBackColor = Color.FromArgb(231, 243, 244);//背景颜色
                try
                {
                    Pen redPen = new Pen(reportBackColor, 2f);
                    try
                    {
                        // Dash values are multiples of the pen width, so each period is one short
                        // dash followed by a gap.
                        linePenSolid.DashPattern = new float[] { 1, detY - 1, 1, detY - 1 };
                        for (int i = 0; x <= newImage.Width; i++)//水平方向上每规定单位距离实线与虚线交错排开
                        {
                            if (i % 5 != 0)
                                g.DrawLine(linePenSolid, x, 5, x, newImage.Height);
                            else
                                g.DrawLine(redPen, x, 5, x, newImage.Height);
                            x = x + detY * 5;
                        }

                        for (int i = 0; y <= newImage.Height; i++)//垂直方向上每规定单位距离实线与虚线交错排开。
                        {
                            if (i % 5 != 0)
                                g.DrawLine(linePenSolid, 5, y, newImage.Width, y);
                            else
                                g.DrawLine(redPen, 5, y, newImage.Width, y);


                            y = y + detY * 5;
                        }
                    }
                    finally
                    {
                        // The two pens and the Graphics are released in nested finally blocks, so
                        // each one is disposed even if drawing throws partway through.
                        if (redPen != null)
                            redPen.Dispose();
                    }
                }
                finally
                {
                    if (linePenSolid != null)
                        linePenSolid.Dispose();
                }
            }
            finally
            {
                if (g != null)
                    g.Dispose();
            }

            return newImage;
        }

        /// <summary>
        /// Converts the averaged beat of a lead into screen points. It returns an empty list if the
        /// lead has no data, and a partial list if an exception is logged partway through.
        /// </summary>
        private List<PointF> getDrawPoints(TorteFenLeadType leadType)
        {
            List<PointF> pointList = new List<PointF>();

            try
            {
                if (dicAvgBeatData.ContainsKey(leadType))
                {
                    List<short> data = dicAvgBeatData[leadType];
                    // The baseline is the vertical middle of the picture box, and positive samples
                    // are drawn above it.
                    float startY = picboxAll.Height / 2;

                    if (data.Count > 0)
                    {
                        float startX = 0;

                        float drawTimePointInterval = this.speed / _reportInfo.EcgFileInfo.SamplingRate;
                        for (int a = 0; a <= data.Count - 1; a++)
                        {
                            // x advances before the first point is added, so the first sample sits
                            // one interval in from 0, not at 0.
                            startX += drawTimePointInterval * pixScale;

                            // Example: height 400, sample 500, gain 10, pixScale 2 gives startY
                            // 200 and Y = 200 − 0.5 × 10 × 2 = 190.
                            float Y = startY - data[a] / 1000f * gain * pixScale;

                            pointList.Add(new PointF(startX, Y));
                        }

                        // Markers are recomputed only while any of them is still 0, so positions
                        // already set are kept. Each one is the sample index scaled like the
                        // waveform, plus 5 × pixScale to line up with the grid offset.
                        if (p1X == 0 || p2X == 0 || qX == 0 || sX == 0 || t1X == 0 || t2X == 0)
                        {
                            //p
                            p1X = (int)(p1Index * drawTimePointInterval * pixScale + 5 * pixScale);
                            p2X = (int)(p2Index * drawTimePointInterval * pixScale + 5 * pixScale);

                            //qrs
                            qX = (int)(qIndex * drawTimePointInterval * pixScale + 5 * pixScale);
                            sX = (int)(sIndex * drawTimePointInterval * pixScale + 5 * pixScale);

                            //t
                            t1X = (int)(t1Index * drawTimePointInterval * pixScale + 5 * pixScale);
                            t2X = (int)(t2Index * drawTimePointInterval * pixScale + 5 * pixScale);

                        }
                    }

                }

                return pointList;

            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex.ToString());
            }

            return pointList;
        }

        /// <summary>
        /// Draws a dotted vertical marker between lineTopY and lineBottomY, with its name at the
        /// top right. With isClear it paints the same shapes in white to erase an earlier marker.
        /// </summary>
        private void DrawLine(Graphics g, int pointX, string pointName, bool isClear = false)
        {
            Pen p = null;

            try
            {
                if (isClear) //清除
                    p = new Pen(Color.White, 2f);
                else
                    p = new Pen(Color.Red, 2f);
                p.DashStyle = DashStyle.Dot;    //使用虚线

                Point startPoint = new Point(pointX, lineTopY);
                Point endPoint = new Point(pointX, lineBottomY);
                g.DrawLine(p, startPoint, endPoint);

                g.DrawString(pointName, this.Font, isClear ? Brushes.White : Brushes.Red, new Point(pointX + 1, lineTopY + 1));

            }
            finally
            {
                if (p != null)
                    p.Dispose();
            }
        }

        /// <summary>
        /// Each call adds new controls to the form and creates new text boxes, so calling it twice
        /// duplicates them. All positions are fractions of picboxAll's size.
        /// </summary>
        private void AddParaInfoLabels()
        {
            //背景
            Label lblPPrompt = new Label();
            lblPPrompt.AutoSize = true;
            lblPPrompt.SetBounds((int)(picboxAll.Width * 0.6), (int)(picboxAll.Height * 0.6), 150, 30);
            lblPPrompt.ForeColor = (Color.White);
            Controls.Add(lblPPrompt);

            //增益
            int gainW = 30, gainH = 60;//gain，开始Y，高，与下一行间隔

            //间距
            int intervalY = 30;

            //x开始位置
            int startX = (int)(picboxAll.Width * 0.65);

            //y开始位置
            int startY = (int)(picboxAll.Height * 0.7);

            string yAxis = _langs["Mm"];
            string xAxis = _langs["S1"];
            string speedStr = _langs["Speed"];

            string gainStr = _langs["Gain"];

            // The caption combines the localized axis names with the current speed and gain
            // values.
            string drawStr = xAxis + "：" + speedStr + speed.ToString() + "、" + yAxis + "：" + gainStr + gain.ToString();

            lblPPrompt.Text = (drawStr);

            string[] strList = new string[] { _langs["Pr"], _langs["QRS"], _langs["Qt"], _langs["Qtc"] };
            // Each row pairs a name label at 65% of the width with a white value label at 90%.
            // Rows start at 70% of the height and are 30 px apart.
            for (int i = 0; i < 4; i++)
            {
                Label lblPrompt = new Label();
                lblPrompt.AutoSize = true;
                lblPrompt.SetBounds(startX, (int)(startY + i * intervalY), gainW, gainH);
                lblPrompt.ForeColor = (Color.White);

                Controls.Add(lblPrompt);

                Label lblValue = new Label();
                lblValue.AutoSize = true;
                lblValue.BackColor = (Color.White);
                lblValue.SetBounds((int)(picboxAll.Width * 0.9), (int)(startY + i * intervalY), gainW, gainH);
                lblValue.ForeColor = (Color.White);

                Controls.Add(lblValue);

                lblPrompt.Text = (strList[i]);

                lblValue.ForeColor = (Color.Black);

            }

            // The four input boxes sit at 81% of the width, on the same rows as the labels above.
            tbxPr = new TextBoxEx();
            initializeInputControl(tbxPr, new Point((int)(picboxAll.Width * 0.9 * 0.9), startY));

            tbxQrs = new TextBoxEx();
            initializeInputControl(tbxQrs, new Point((int)(picboxAll.Width * 0.9 * 0.9), startY + intervalY));

            tbxQt = new TextBoxEx();
            initializeInputControl(tbxQt, new Point((int)(picboxAll.Width * 0.9 * 0.9), startY + 2 * intervalY));

            tbxQtc = new TextBoxEx();
            initializeInputControl(tbxQtc, new Point((int)(picboxAll.Width * 0.9 * 0.9), startY + 3 * intervalY));


        }
        #endregion
    }

}
