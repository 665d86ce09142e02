/*
 * Draws waveform traces, grid lines and lead labels onto a panel in one of two modes. If a canvas
 * list has been supplied through ResetCanvases and the clip spans the whole width, each canvas
 * draws its own points and label. Otherwise the single RenderInfo unit is drawn: its grid, then
 * its points and label, shifted by the base canvas location. The _shouldPaintBackground flag lets
 * the background paint once and then skips it until Refresh or a full-width canvas paint turns it
 * back on. WndProc drops some window messages before they reach painting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Fennemex.Component.Controls
{
    public partial class FennemexWaveBox : Panel
    {
        /// <summary>
        /// Checked by OnPaintBackground, which clears it after one paint, so later paints draw over
        /// the existing pixels until something sets it again.
        /// </summary>
        private bool _shouldPaintBackground;
        /// <summary>
        /// Assigned only by ResetCanvases; while it is non-empty, full-width paints use it instead
        /// of RenderInfo.
        /// </summary>
        private List<EcgCanvas> _canvases;
        private readonly Pen _solidPen;
        private readonly Pen _dashPen;
        private readonly Pen _pointPen;
        private IContainer components;
        private BackgroundGrid _gridInfo;
        [Browsable(false)]
        public BackgroundGrid GridInfo
        {
            get { return _gridInfo; }
            set { _gridInfo = value; }
        }

        private RenderUnitInfo _renInfo;
        [Browsable(false)]
        public RenderUnitInfo RenderInfo
        {
            get { return _renInfo; }
            set { _renInfo = value; }
        }

        [Browsable(false)]
        public bool ShouldPaintBackground
        {
            get { return _shouldPaintBackground; }
            set { _shouldPaintBackground = value; }
        }

        private bool _isAbsent;
        [Browsable(false)]
        public bool IsAbsent
        {
            get { return _isAbsent; }
            set { _isAbsent = value; }
        }

        public event EventHandler ImageChanged;

        /// <summary>
        /// UserPaint with AllPaintingInWmPaint and double buffering routes all drawing through
        /// OnPaintBackground and OnPaint. The flag starts true so the first paint draws the
        /// background.
        /// </summary>
        public FennemexWaveBox()
        {
            InitializeComponent();

            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = true;
            _shouldPaintBackground = true;

            _solidPen = new Pen(SysConstants.SAMPLE_GRID_COLOR);
            // Thinner dashed pen for grid marks flagged DashedLine; the solid pen draws the rest.
            _dashPen = new Pen(SysConstants.SAMPLE_GRID_COLOR, 0.5f) { DashPattern = new[] { 1f, 2.7795f, 1f, 2.7795f } };
            _pointPen = new Pen(Color.LimeGreen, 1.5f);
        }

        /// <summary>
        /// The flag is set before base.Refresh so the repaint it triggers also clears the
        /// background. Every canvas is reset afterwards.
        /// </summary>
        public override void Refresh()
        {
            _shouldPaintBackground = true;
            base.Refresh();

            if (_canvases == null) return;

            if (_canvases.Count <= 0) return;

            foreach (var canvas in _canvases)
            {
                canvas.Reset();
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            try
            {
                if (!_shouldPaintBackground)
                    return;

                base.OnPaintBackground(pevent);
                _shouldPaintBackground = false;
            }
            catch (Exception)
            {

            }

        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                var g = pe.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.CompositingQuality = CompositingQuality.HighQuality;

                g.PixelOffsetMode = PixelOffsetMode.HighQuality;

                if (_canvases != null && _canvases.Count > 0)
                {
                    var clip = g.ClipBounds;

                    // Only a clip at least as wide as the control takes the canvas path. It
                    // re-arms the background flag so the next background paint clears the whole
                    // area again.
                    if (clip.Width >= Width)
                    {
                        _shouldPaintBackground = true;

                        foreach (var canvas in _canvases)
                        {
                            drawPoints(g, canvas.Location, canvas.AllPoints);

                            var pos = canvas.Location;
                            var rect = new Rectangle(pos.X, pos.Y, canvas.Width, canvas.Height);

                            drawLeadName(g, canvas, rect);
                        }

                        base.OnPaint(pe);
                        return;
                    }
                }

                if (RenderInfo == null)
                {
                    base.OnPaint(pe);
                    return;
                }

                var baseCanvas = RenderInfo.BaseCanvas;
                var canvasPos = baseCanvas.Location;
                var clientRect = RenderInfo.ClientRect;

                var pointRect = RenderInfo.PointRect;
                // The client and point rectangles start relative to the base canvas and are
                // shifted by its location. Grid lines and the lead label are then placed in
                // control coordinates.
                clientRect.Offset(canvasPos);
                pointRect.Offset((PointF)canvasPos);

                if (GridInfo != null)
                {
                    var xMarks = GridInfo.XMarkList;

                    // Starts at the first mark at or past the left edge and walks forward by Index
                    // + 1, so each mark's Index must match its list position. With marks at 0, 5,
                    // 10, 15 and a rectangle from 3 to 12, lines go at 5 and 10, then 15 ends the
                    // loop.
                    var xMark = xMarks.FirstOrDefault(o => o.Position >= clientRect.Left);

                    while (xMark != null && xMark.Position <= clientRect.Right)
                    {
                        if (xMark.DashedLine)
                            g.DrawLine(_dashPen, xMark.Position, clientRect.Top, xMark.Position, clientRect.Bottom);
                        else
                            g.DrawLine(_solidPen, xMark.Position, clientRect.Top, xMark.Position, clientRect.Bottom);

                        // Stops at the last mark so the Index + 1 lookup never goes past the end
                        // of the list.
                        if (xMark.Index >= xMarks.Count - 1)
                            break;

                        xMark = xMarks[xMark.Index + 1];
                    }

                    var y = GridInfo.YMarkList;

                    // Horizontal lines follow the same walk over YMarkList, bounded by the
                    // rectangle's top and bottom.
                    var yMark = y.FirstOrDefault(o => o.Position >= clientRect.Top);

                    while (yMark != null && yMark.Position <= clientRect.Bottom)
                    {
                        if (yMark.DashedLine)
                            g.DrawLine(_dashPen, clientRect.Left, yMark.Position, clientRect.Right, yMark.Position);
                        else
                            g.DrawLine(_solidPen, clientRect.Left, yMark.Position, clientRect.Right, yMark.Position);

                        if (yMark.Index >= y.Count - 1)
                            break;

                        yMark = y[yMark.Index + 1];
                    }
                }

                drawPoints(g, canvasPos, RenderInfo.Points);
                drawLeadName(g, baseCanvas, clientRect);

                base.OnPaint(pe);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ResetCanvases(List<EcgCanvas> canvasList)
        {
            _canvases = canvasList;
        }

        /// <summary>
        /// Needs at least two points, since DrawLines joins consecutive points. The pen colour
        /// comes from RenderInfo even on the canvas path, so RenderInfo must be set whenever points
        /// are drawn.
        /// </summary>
        private void drawPoints(Graphics g, Point canvasPos, List<PointF> points)
        {
            if (points.Count > 1)
            {
                _pointPen.Color = RenderInfo.LeadColor;
                var packLength = points.Count;

                var packPoints = new PointF[packLength];

                points[0].Offset(canvasPos);
                for (var i = 0; i < packLength; i++)
                {
                    // Each point is stored shifted by the canvas location, so the stored points
                    // stay in canvas coordinates.
                    var point = points[i].Offset(canvasPos);

                    packPoints[i] = point;
                }

                g.DrawLines(_pointPen, packPoints);

                // Pace markers are drawn only when pacing is on for the base canvas and LeadStatus
                // is false. Each is a white vertical line at the canvas X plus its position,
                // starting 3 pixels below the canvas top, with a height of PaceBoostHeight times
                // PIX_SCALE.
                if (RenderInfo.BaseCanvas.IsPaceOn && !RenderInfo.LeadStatus)
                {
                    var top = canvasPos.Y + 3;
                    var fullHeight = CommonValues.PaceBoostHeight * SysConstants.PIX_SCALE;

                    foreach (var pos in RenderInfo.PacePositions)
                    {
                        g.DrawLine(Pens.White, canvasPos.X + pos, top, canvasPos.X + pos, top + fullHeight);
                    }
                }
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (!DesignMode)
            {
                // A WM_PAINT that carries a non-zero LParam is dropped outside the designer, so
                // only plain paint requests reach OnPaint. Mono leaves a stale value in LParam of
                // every WM_PAINT, so there no paint is dropped.
                if (m.Msg == 0x0F && m.LParam != IntPtr.Zero && Type.GetType("Mono.Runtime") == null)
                {
                    return;
                }

                // Outside the designer, messages with this ID are swallowed before the base
                // handler.
                if (m.Msg == 0x0014)
                {
                    return;
                }
            }

            // Messages with this ID are swallowed in every mode, the designer included.
            if (m.Msg == 0x0128)
            {
                return;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Only the components container is disposed here before the base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
