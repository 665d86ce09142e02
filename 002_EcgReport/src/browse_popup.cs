/*
 * A resizable dialog that shows one lead's wave data as a horizontally scrollable strip, drawn
 * over a grid or over a blank background. Load sets up the scrollbar and builds a background image
 * and an EcgCanvas sized to the picture box, and Shown moves the scrollbar to PointOffset and
 * renders. Each change of the scrollbar value is snapped to a multiple of SmallChange and sets a
 * flag. The Scroll handler then renders the samples from that index onward into the shared canvas,
 * and the Paint handler copies the canvas to the screen. A resize disposes and rebuilds the image
 * and the canvas.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

using Workstation.Base;
using Fennemex.Common;

namespace Ecg.Report
{
    public partial class browse_popup : BaseDialogForm
    {
        #region fields

        // pics
        private readonly PointD[] _waveData;
        /// <summary>
        /// Scale factor used for the grid lines, the row width in initGraphics and the Render call
        /// in drawWave.
        /// </summary>
        private readonly float _pixScale = 18.8975f;

        // Global settings
        private int _leadIndex;
        private SampleSettings _sampleSets;
        private WaveSettings _waveSets;

        // Current graphics info
        private GraphicsInfo _graphicsInfo;
        private Image _backGridImage;

        // Other
        private bool _scrollValueChanged = false;

        // Mouse move
        private bool isMouseDown = false;
        /// <summary>
        /// The mouse handlers set these while the left button is held over picBoard.
        /// </summary>
        private Point mouseDownPos = Point.Empty, curMousePos = Point.Empty;


        #endregion

        /// <summary>
        /// This is the sample index the scrollbar is moved to when the form is shown. ValueChanged
        /// then rounds it up to a multiple of SmallChange.
        /// </summary>
        public int PointOffset { get; set; }

        /// <summary>
        /// When this is true, initGraphics uses a blank bitmap of the same size instead of the grid
        /// image.
        /// </summary>
        public bool HideGrid { get; set; }

        /// <summary>
        /// This rate is passed to both CalculateRenderLimit and Render in drawWave.
        /// </summary>
        public int SamplingRate { get; set; } = 1000;

        #region constructor - groups initialization



        public browse_popup(int leadIndex, SampleSettings sampleSets, WaveSettings waveSets, PointD[] waveData)
            : base(true)
        {
            InitializeComponent();

            // This keeps a maximized window inside the primary screen's working area.
            this.MaximizedBounds = Screen.PrimaryScreen.WorkingArea;
            _sampleSets = sampleSets;
            _leadIndex = leadIndex;
            _waveData = waveData;
            _waveSets = waveSets;

        }


        #endregion

        #region form event handlers

        #region form-level events

        private void browse_popup_Load(object sender, EventArgs e)
        {
            // init UI
            this.initUI();

            initGraphics();

            // set Title of the window
            var leadName = _sampleSets.RelatedLeads.First(o => o.Index == _leadIndex).RealName;
            // First throws when no related lead has this index. initGraphics makes the same
            // lookup.
            this.Text = this.Text + "    Lead: " + leadName;

            // Mouse event
            this.SizeChanged += new EventHandler(browse_popup_SizeChanged);
            // These handlers are attached after initGraphics, so a resize can never run before the
            // first canvas exists.
            this.Shown += new EventHandler(browse_popup_Shown);
            
            this.picBoard.MouseDown += new MouseEventHandler(picBoard_MouseDown);
            this.picBoard.MouseUp += new MouseEventHandler(picBoard_MouseUp);
            this.picBoard.MouseMove += new MouseEventHandler(picBoard_MouseMove);
        }

        private void browse_popup_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The canvas and the grid image are rebuilt on every resize, which disposes the
            // earlier ones; the last ones are disposed here.
            _graphicsInfo.Canvas?.Dispose();
            _backGridImage?.Dispose();
        }

        private void browse_popup_Shown(object sender, EventArgs e)
        {
            // Refresh the Wave scrollbar to show the data where lastly watched
            this.hScrollBar.Value = this.PointOffset;

            // drawWave reads hScrollBar.Value after any snapping done by ValueChanged.
            drawWave();
        }

        private void browse_popup_SizeChanged(object sender, EventArgs e)
        {
            // A minimized window can leave the picture box with no area, and a Bitmap cannot be
            // created with a zero size, so rebuilding is skipped.
            if (this.picBoard.Width <= 0 || this.picBoard.Height <= 0)
                return;
            _graphicsInfo.Canvas?.Dispose();
            _backGridImage?.Dispose();
            this.initGraphics();
            this.drawWave();
        }

        #endregion

        #region scrollbar event

        private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Redraw only after the value of the scrollbar has really changed,
            // then reset the flag.
            if (!_scrollValueChanged)
                return;

            // Refresh repaints at once, so the new wave is visible while the scroll thumb is still
            // being dragged.
            this.drawWave();
            this.picBoard.Refresh();
            _scrollValueChanged = false;
        }

        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Snap the value up to a multiple of SmallChange
            int r = this.hScrollBar.Value % this.hScrollBar.SmallChange;
            // Example with SmallChange 100: a value of 250 gives r = 50 and becomes 300. Setting
            // it raises ValueChanged again, and that time r = 0. A value of 1234 with Maximum 1234
            // gives min(1300, 1234) = 1234, so the value stays at Maximum.
            if (r > 0)
                this.hScrollBar.Value = Math.Min((this.hScrollBar.Value / this.hScrollBar.SmallChange) * this.hScrollBar.SmallChange + this.hScrollBar.SmallChange, this.hScrollBar.Maximum);

            // The flag tells the Scroll handler that a redraw is due. labBegin shows Value /
            // Maximum × SamplingDuration rounded to one decimal, for example 300 of 10000 over 10
            // s gives 0.3.
            _scrollValueChanged = true;

            // Refresh the content of 'begin' label about the starting second
            this.labBegin.Text = (Math.Round((double)this.hScrollBar.Value / (double)this.hScrollBar.Maximum * (double)this._sampleSets.SamplingDuration, 1, MidpointRounding.AwayFromZero)).ToString();
            this.labBegin.Refresh();
        }

        #endregion

        #region smart frame event

        private void picBoard_MouseDown(object sender, MouseEventArgs e)
        {
            isMouseDown = true;
            mouseDownPos = e.Location;
        }

        private void picBoard_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isMouseDown) return;

            this.curMousePos = e.Location;
            // Invalidate makes picBoard_Paint draw the canvas that was last rendered.
            this.picBoard.Invalidate();
        }

        private void picBoard_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDownPos = Point.Empty;
            isMouseDown = false;
        }


        #endregion

        #endregion

        #region custom functions

        /// <summary>
        ///  Init Wave UI
        /// </summary>
        private void initUI()
        {
            // The range is counted in samples, so Value is the index of the first sample that is
            // drawn.
            this.hScrollBar.Maximum = this._waveData.Length;
            this.hScrollBar.Minimum = 0;
            // This step is also the grid that ValueChanged snaps values to.
            this.hScrollBar.SmallChange = 100;


            // Init to the beginning of the form
            this.hScrollBar.Value = 0;
            this.labBegin.Text = "0";
            // The end label shows the total duration followed by the localized "second" text.
            this.labEnd.Text = this._sampleSets.SamplingDuration + this._langs["second"];
        }

        private void initGraphics()
        {

            Lead lead = _sampleSets.RelatedLeads.First(o => o.Index == this._leadIndex);



            var rect = new Rectangle(0, 0, this.picBoard.Width, this.picBoard.Height);

            // Create background grids
            if (this.HideGrid)
            {
                // The blank bitmap keeps the same size as the box, so the canvas layout is the
                // same with or without a grid.
                _backGridImage = new Bitmap(this.picBoard.Width, this.picBoard.Height);
            }
            else
            {
                _backGridImage = EcgCanvas.DrawGridLines(this.picBoard.Width, this.picBoard.Height, this._pixScale);
            }

            this.picBoard.BackgroundImage = _backGridImage;

            // Example: ChannelWidth 1 × Gain 10 × 18.8975 = 188.975, which rounds to 189 pixels.
            int rowWidth = Convert.ToInt32(_waveSets.ChannelWidth * _waveSets.Gain * _pixScale);
            // Create canvas to draw waves
            GraphicsInfo graph = new GraphicsInfo()
            {
                LeadIndex = this._leadIndex,
                RowIndex = 0,
                ColIndex = 0,

                Rect = rect,
                Canvas = new EcgCanvas(lead, rect.Width, rect.Height, rowWidth, rect.Location)
                {
                    BackColor = this.picBoard.BackColor,
                    IsPaceOn = this._sampleSets.PaceOn == 1
                }
            };

            // The new GraphicsInfo has no CurrentRenderInfo, so Paint draws nothing until drawWave
            // runs.
            _graphicsInfo = graph;
        }

        /// <summary>
        ///  Draw wave with waveData
        /// </summary>
        // 画出当前绘制好的波形图
        private void picBoard_Paint(object sender, PaintEventArgs e)
        {
            // This check skips painting before the first render, for example during Load.
            if (_graphicsInfo != null && _graphicsInfo.CurrentRenderInfo != null)
                _graphicsInfo.Canvas.PaintTo(e.Graphics, _graphicsInfo.Rect.Location);
        }

        private void drawWave()
        {
            // With no data there is nothing to render, and the copy below needs a valid length.
            if (_waveData == null)
                return;
            if (_waveData.Length == 0)
                return;

            int startIndex = this.hScrollBar.Value;


            int renderWidth = EcgCanvas.CalculateRenderLimit(
                this._graphicsInfo.Rect,
                _waveSets.ScanSpeed,
                this.SamplingRate,
                SysConstants.PIX_SCALE
            );

            double samplingDuration = 8d;
            // renderWidth / 100 × 100 equals renderWidth, so a page is one eighth of it. For
            // example, 1600 gives 200, and the cast drops any fraction.
            this.hScrollBar.LargeChange = (int)(renderWidth / 100d * 100d / samplingDuration);

            // Waving
            PointD[] renderPoints = new PointD[_waveData.Length - startIndex];

            // The copy runs from the scroll position to the end of the data. When Value equals
            // Maximum, which is the data length, the copy is empty.
            Array.Copy(_waveData, startIndex, renderPoints, 0, renderPoints.Length);

            var canvas = (EcgCanvas)this._graphicsInfo.Canvas;
            bool eof = false;
            // Render draws into the shared canvas. Its result is stored so that Paint knows a
            // frame is ready.
            RenderUnitInfo renderRes = canvas.Render(renderPoints, this._waveSets.Gain, this._waveSets.ScanSpeed, out eof,
                this.SamplingRate, this._pixScale, true);
            this._graphicsInfo.CurrentRenderInfo = renderRes;
            this.picBoard.Invalidate();
        }

        #endregion

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // The designer components are disposed only on an explicit Dispose and not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tlpScroller = new System.Windows.Forms.TableLayoutPanel();
            this.labBegin = new System.Windows.Forms.Label();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.labEnd = new System.Windows.Forms.Label();
            this.picBoard = new System.Windows.Forms.PictureBox();
            this.tlpScroller.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoard)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpScroller
            // 
            this.tlpScroller.ColumnCount = 2;
            this.tlpScroller.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpScroller.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpScroller.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpScroller.Controls.Add(this.labBegin, 0, 1);
            this.tlpScroller.Controls.Add(this.hScrollBar, 0, 0);
            this.tlpScroller.Controls.Add(this.labEnd, 1, 1);
            this.tlpScroller.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tlpScroller.Location = new System.Drawing.Point(1, 527);
            this.tlpScroller.Name = "tlpScroller";
            this.tlpScroller.RowCount = 2;
            this.tlpScroller.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpScroller.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 17F));
            this.tlpScroller.Size = new System.Drawing.Size(1348, 33);
            this.tlpScroller.TabIndex = 25;
            // 
            // labBegin
            // 
            this.labBegin.AutoSize = true;
            this.labBegin.ForeColor = System.Drawing.Color.White;
            this.labBegin.Location = new System.Drawing.Point(3, 16);
            this.labBegin.Name = "labBegin";
            this.labBegin.Size = new System.Drawing.Size(0, 17);
            this.labBegin.TabIndex = 23;
            // 
            // hScrollBar
            // 
            this.hScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpScroller.SetColumnSpan(this.hScrollBar, 2);
            this.hScrollBar.Location = new System.Drawing.Point(0, 0);
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(1348, 16);
            this.hScrollBar.TabIndex = 22;
            this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            // 
            // labEnd
            // 
            this.labEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labEnd.AutoSize = true;
            this.labEnd.ForeColor = System.Drawing.Color.White;
            this.labEnd.Location = new System.Drawing.Point(1345, 16);
            this.labEnd.Name = "labEnd";
            this.labEnd.Size = new System.Drawing.Size(0, 17);
            this.labEnd.TabIndex = 24;
            // 
            // picBoard
            // 
            this.picBoard.BackColor = System.Drawing.Color.White;
            this.picBoard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picBoard.Location = new System.Drawing.Point(1, 1);
            this.picBoard.Name = "picBoard";
            this.picBoard.Size = new System.Drawing.Size(1348, 526);
            this.picBoard.TabIndex = 26;
            this.picBoard.TabStop = false;
            this.picBoard.Paint += new System.Windows.Forms.PaintEventHandler(this.picBoard_Paint);
            // 
            // browse_popup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1350, 561);
            this.Controls.Add(this.picBoard);
            this.Controls.Add(this.tlpScroller);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "browse_popup";
            this.Text = "browse_popup";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.browse_popup_FormClosed);
            this.Load += new System.EventHandler(this.browse_popup_Load);
            this.Controls.SetChildIndex(this.tlpScroller, 0);
            this.Controls.SetChildIndex(this.picBoard, 0);
            this.tlpScroller.ResumeLayout(false);
            this.tlpScroller.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoard)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tlpScroller;
        private System.Windows.Forms.Label labBegin;
        private System.Windows.Forms.Label labEnd;
        private System.Windows.Forms.PictureBox picBoard;
        private System.Windows.Forms.HScrollBar hScrollBar;
    }
}
