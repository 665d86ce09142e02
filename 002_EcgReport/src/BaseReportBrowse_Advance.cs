/*
 * Gives the advanced report browsers a shared layout: after the base report browser builds its
 * form, the constructor moves picBoard out of its table cell into a new panel1, adds a top-docked
 * pnlToolbar for subclass tools, and puts panel1 back into the same cell. Subclasses draw their
 * own charts, so drawWaveData draws nothing. setBackground rebuilds a white background bitmap,
 * gridded if asked, the size of picBoard, and records in _gridRect the area that charts should
 * use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fennemex.Common;
using Workstation.Base;

namespace Ecg.Report
{
    /// <summary>
    /// 高级报告（FCG/HRV/QTD/TVCG/VLP）浏览窗体的基类：在报告浏览窗体上，
    /// 把波形图放进 panel1，其上方为各窗体自己的工具栏 pnlToolbar
    /// </summary>
    public class BaseReportBrowse_Advance : BaseReportBrowse
    {
        /// <summary>
        /// 工具栏面板（panel1 内，停靠在上方）
        /// </summary>
        protected Panel pnlToolbar;
        /// <summary>
        /// 波形区面板，内含 pnlToolbar 和 picBoard
        /// </summary>
        protected Panel panel1;
        /// <summary>
        /// 当前报告（各高级报告窗体换成自己的报告信息类）
        /// </summary>
        protected new BasicReportInfo curReportInfo;
        /// <summary>
        /// 波形显示的起始采样点
        /// </summary>
        protected int _startPosition;
        /// <summary>
        /// 背景网格的实际区域
        /// </summary>
        protected Rectangle _gridRect;

        /// <summary>
        /// This constructor builds no panels, so panel1 and pnlToolbar stay null.
        /// </summary>
        public BaseReportBrowse_Advance()
        {
        }

        public BaseReportBrowse_Advance(PropertyReportInfo propertyReportInfo,
            string diagnosticResult,
            Dictionary<int, PointD[]> ecgData,
            SampleSettings SampleSettingInfo)
            : base(propertyReportInfo, diagnosticResult, ecgData, SampleSettingInfo)
        {
            // The field hides the base one, so both refer to the same report object only from this
            // copy on; a later assignment to either is not seen through the other.
            curReportInfo = base.curReportInfo;

            panel1 = new Panel();
            panel1.Name = nameof(panel1);
            panel1.Dock = DockStyle.Fill;
            pnlToolbar = new Panel();
            pnlToolbar.Name = nameof(pnlToolbar);
            pnlToolbar.Dock = DockStyle.Top;
            pnlToolbar.AutoSize = true;

            // panel1 takes picBoard's place in the layout
            TableLayoutPanelCellPosition cell = tableLayoutPanel1.GetCellPosition(picBoard);
            // The cell is read before removal, because a control removed from the table no longer
            // has a cell position.
            tableLayoutPanel1.Controls.Remove(picBoard);
            panel1.Controls.Add(picBoard);
            // WinForms lays out docked controls from the last added backwards, so pnlToolbar,
            // added after picBoard, takes its top strip first and picBoard is docked in what is
            // left.
            panel1.Controls.Add(pnlToolbar);
            tableLayoutPanel1.Controls.Add(panel1, cell.Column, cell.Row);
        }

        /// <summary>
        /// 报告内容（打印、导出用）
        /// </summary>
        public ReportContent ReportContent
        {
            get { return reportContent; }
            set { reportContent = value; }
        }

        /// <summary>
        /// 按图框大小重画背景（可带网格），并记下网格区域
        /// </summary>
        protected void setBackground(bool showGrid)
        {
            // Bitmap rejects a zero width or height, so a collapsed picBoard still gets a 1×1
            // image.
            Bitmap bmp = new Bitmap(Math.Max(1, picBoard.Width), Math.Max(1, picBoard.Height));
            // Without a grid, _gridRect stays the whole bitmap.
            _gridRect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                if (showGrid)
                {
                    RectangleF realGridRect;
                    ReportHandler.DrawGridLines(g, _gridRect, CommonValues.ReportGridColor5, out realGridRect);
                    // DrawGridLines reports the area the grid actually covers, which is rounded to
                    // whole pixels here.
                    _gridRect = Rectangle.Round(realGridRect);
                }
            }
            picBoard.BackgroundImage = bmp;
            // The new bitmap is shown before the previous one is disposed, so picBoard never holds
            // a disposed image; _backGridImage owns the current bitmap.
            if (_backGridImage != null)
                _backGridImage.Dispose();
            _backGridImage = bmp;
        }

        /// <summary>
        /// 高级报告窗体自己画报告图，不画基类的标准导联波形
        /// </summary>
        protected override void drawWaveData(Dictionary<int, PointD[]> waveData)
        {
        }
    }
}
