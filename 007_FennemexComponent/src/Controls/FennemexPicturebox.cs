/*
 * Paints ECG lead traces, grid lines, lead names and pace marks over a PictureBox's image. Callers
 * hand over the canvas list through ResetCanvases and queue render units in RenderInfo. OnPaint
 * then chooses one of two paths. When the clip spans the whole control width, it redraws every
 * unit's full point set. Otherwise it draws the grid and the queued points inside each unit's
 * client rectangle, then empties the queue. The background is erased only while a shared flag is
 * set, and WndProc drops erase messages, so incremental paints draw on top of what is already on
 * screen.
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
    public partial class FennemexPicturebox : PictureBox
    {
        /// <summary>
        /// Lets the next OnPaintBackground erase the control. Refresh and a full-width paint set
        /// it, and the erase clears it, so each set allows exactly one erase.
        /// </summary>
        private bool _shouldPaintBackground;
        /// <summary>
        /// Canvases supplied by ResetCanvases. A null or empty list turns off the full-width
        /// repaint path and makes Refresh skip resetting canvases.
        /// </summary>
        private List<EcgCanvas> _canvases;
        private Pen _solidPen;
        private Pen _dashPen;
        /// <summary>
        /// Shared by every lead, so drawPoints sets its colour to the current unit's lead colour
        /// before each trace.
        /// </summary>
        private Pen _pointPen;
        private BackgroundGrid _backgroundGrid;
        /// <summary>
        /// Queue of render units that OnPaint consumes. The incremental path clears it after
        /// drawing, so each unit is painted once unless it is queued again.
        /// </summary>
        private List<RenderUnitInfo> _renderInfo;
        private bool _isValidating;
        private bool _isAbsent;
        private EventHandler _imageChanged;

        #region Property...
        /// <summary>
        /// Hides PictureBox.Image rather than overriding it. ImageChanged fires only when the image
        /// is set through a FennemexPicturebox reference, not through a PictureBox reference.
        /// </summary>
        public new Image Image
        {
            get { return base.Image; }
            set
            {
                base.Image = value;
                // Copies the delegate to a local first, so an unsubscribe on another thread
                // between the null check and the call cannot leave a null to invoke.
                EventHandler hander = _imageChanged;
                if (hander != null)
                {
                    hander(this, new EventArgs());
                }
            }
        }
        /// <summary>
        /// Hidden from the designer's property grid, like the other state properties below.
        /// </summary>
        [Browsable(false)]
        public BackgroundGrid GridInfo
        {
            get { return _backgroundGrid; }
            set { _backgroundGrid = value; }
        }
        [Browsable(false)]
        public List<RenderUnitInfo> RenderInfo
        {
            get { return _renderInfo; }
            set { _renderInfo = value; }
        }
        [Browsable(false)]
        public bool IsValidating
        {
            // When true, OnPaint returns at once and draws nothing, not even the base image
            // painting.
            get { return _isValidating;}
            set { _isValidating = value; }
        }
        [Browsable(false)]
        public bool ShouldPaintBackground
        {
            get { return _shouldPaintBackground;}
            set { _shouldPaintBackground = value;}
        }
        [Browsable(false)]
        public bool IsAbsent
        {
            get { return _isAbsent; }
            set { _isAbsent = value; }
        }
        #endregion

        #region Events...
        /// <summary>
        /// Add and remove update _imageChanged without a lock. Each one builds a new combined
        /// delegate and swaps it in with CompareExchange, retrying if another thread changed the
        /// field in the meantime.
        /// </summary>
        public event EventHandler ImageChanged
        {
            add
            {
                EventHandler baseHandler = _imageChanged;
                EventHandler Handler;
                do
                {
                    Handler = baseHandler;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(Handler, value);
                    baseHandler = System.Threading.Interlocked.CompareExchange(ref _imageChanged, newHandler, Handler);
                } while (baseHandler != Handler);
            }
            remove
            {
                EventHandler baseHandler = _imageChanged;
                EventHandler Handler;
                do
                {
                    Handler = baseHandler;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(Handler, value);
                    baseHandler = System.Threading.Interlocked.CompareExchange(ref _imageChanged, newHandler, Handler);
                } while (baseHandler != Handler);
            }
        }

        #endregion

        #region Inherit Members...
        public override void Refresh()
        {
            // Must be set before base.Refresh, because that call invalidates and paints
            // synchronously. Without the flag the erase would be skipped and old traces would stay
            // on screen.
            _shouldPaintBackground = true;
            base.Refresh();
            if (_canvases == null || _canvases.Count <= 0) return;
            // Canvases are reset only after the repaint has finished, so that paint still sees
            // their current state.
            foreach (EcgCanvas eachCanvas in _canvases)
            {
                eachCanvas.Reset();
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
                // Erases only on request and then consumes the request. Ordinary paints keep the
                // previous pixels, which lets traces build up incrementally.
                if (_shouldPaintBackground)
                {
                    base.OnPaintBackground(pevent);
                    _shouldPaintBackground = false;
                }
            }
            catch (Exception) { }
        }
        protected override void OnPaint(PaintEventArgs pe)
        {
            if (IsValidating) return;
            if (!Enabled) return;

            try
            {
                Graphics _g = pe.Graphics;
                _g.SmoothingMode = SmoothingMode.AntiAlias;
                _g.CompositingQuality = CompositingQuality.HighQuality;
                _g.PixelOffsetMode = PixelOffsetMode.HighQuality;

                if (_canvases != null && _canvases.Count > 0)
                {
                    RectangleF clipArea = _g.ClipBounds;
                    // A clip at least as wide as the control counts as a full repaint. Each unit's
                    // whole canvas history (AllPoints) and lead name is redrawn, no grid is drawn
                    // on this path, RenderInfo is left uncleared, and the flag is set again so the
                    // next background paint erases.
                    if (clipArea.Width >= Width)
                    {
                        _shouldPaintBackground = true;
                        foreach (RenderUnitInfo eachRenderInfo in RenderInfo)
                        {
                            EcgCanvas parentCanvas = eachRenderInfo.BaseCanvas;
                            drawPoints(_g, eachRenderInfo, parentCanvas.Location, parentCanvas.AllPoints);
                            Rectangle canvasRect = new Rectangle(parentCanvas.Location.X, parentCanvas.Location.Y, parentCanvas.Width, parentCanvas.Height);
                            drawLeadName(_g, parentCanvas, canvasRect);
                        }
                        base.OnPaint(pe);
                        return;
                    }
                }

                if (RenderInfo != null)
                {
                    foreach (RenderUnitInfo eachRenderInfo in RenderInfo)
                    {
                        EcgCanvas parentCanvas = eachRenderInfo.BaseCanvas;
                        Point conOffset = parentCanvas.Location;
                        Rectangle clientRect = eachRenderInfo.ClientRect;
                        RectangleF pointRect = eachRenderInfo.PointRect;
                        // Unit rectangles are relative to their canvas, so they are shifted by the
                        // canvas location into control coordinates before grid lines are clipped
                        // against them.
                        clientRect.Offset(conOffset);
                        pointRect.Offset(conOffset);
                        if (GridInfo != null)
                        {
                            List<GridMark> xMarkList = GridInfo.XMarkList;
                            // Walks the X marks from the first one at or past the left edge until
                            // one passes the right edge. It steps by each mark's Index, which
                            // assumes Index equals the list position and that positions ascend.
                            // For example, with Left 100, Right 300 and marks every 50, lines are
                            // drawn at 100, 150, …, 300 and the walk stops at 350.
                            GridMark firstXMark = xMarkList.FirstOrDefault(o => o.Position >= clientRect.Left);
                            while (firstXMark != null)
                            {
                                if (firstXMark.Position > clientRect.Right) break;
                                if (firstXMark.DashedLine)
                                {
                                    _g.DrawLine(_dashPen, firstXMark.Position, clientRect.Top, firstXMark.Position,
                                                clientRect.Bottom);
                                }
                                else
                                {
                                    _g.DrawLine(_solidPen, firstXMark.Position, clientRect.Top, firstXMark.Position,
                                                clientRect.Bottom);
                                }
                                // Stops at the last mark so that Index + 1 never runs past the
                                // list.
                                if (firstXMark.Index >= xMarkList.Count - 1) break;
                                firstXMark = xMarkList[firstXMark.Index + 1];
                            }

                            List<GridMark> yMarkList = GridInfo.YMarkList;
                            // Same walk vertically: from the first Y mark at or below Top to the
                            // last one not below Bottom.
                            GridMark firstYMark = yMarkList.FirstOrDefault(o => o.Position >= clientRect.Top);
                            while (firstYMark != null)
                            {
                                if (firstYMark.Position > clientRect.Bottom) break;
                                if (firstYMark.DashedLine)
                                {
                                    _g.DrawLine(_dashPen, clientRect.Left, firstYMark.Position, clientRect.Right, firstYMark.Position);
                                }
                                else
                                {
                                    _g.DrawLine(_solidPen, clientRect.Left, firstYMark.Position, clientRect.Right, firstYMark.Position);
                                }
                                if (firstYMark.Index >= yMarkList.Count - 1) break;
                                firstYMark = yMarkList[firstYMark.Index + 1];
                            }
                        }
                        //Paint point data on picturebox's background
                        drawPoints(_g, eachRenderInfo, conOffset, eachRenderInfo.Points);
                        drawLeadName(_g, parentCanvas, clientRect);
                    }
                    // Drops the drawn units so a later partial paint does not draw them again.
                    RenderInfo.Clear();
                }
                base.OnPaint(pe);
            }
            catch (Exception ex)
            {
                // Paint errors are written to the console and swallowed, so a bad render unit does
                // not throw out of the paint handler.
                System.Console.WriteLine(@"Graphics error：" + ex.Message);
            }
        }
        /// <summary>
        /// Reset all canvas
        /// </summary>
        public void ResetCanvases(List<EcgCanvas> canvasList)
        {
            // Only stores the list reference and resets nothing itself. Refresh is what calls
            // Reset on each canvas.
            _canvases = canvasList;
        }
        private void drawPoints(Graphics g,RenderUnitInfo renderInfo,Point canvasPos, List<PointF> points)
        {
            // DrawLines needs at least two points, so a trace of zero or one point draws nothing,
            // pace marks included.
            if (points.Count > 1)
            {
                _pointPen.Color = renderInfo.LeadColor;
                PointF[] linePoints = new PointF[points.Count];
                points[0].Offset(canvasPos);
                for (int ii = 0; ii < points.Count; ii++)
                {
                    // Each point is moved from canvas coordinates to control coordinates using the
                    // shifted value that Offset returns.
                    var pointF = points[ii].Offset(canvasPos);
                    linePoints[ii] = pointF;
                }
                g.DrawLines(_pointPen, linePoints);

                //Paint Pace boost on picturebox's background
                if (renderInfo.BaseCanvas.IsPaceOn && !renderInfo.LeadStatus)
                {
                    // Pace marks are white vertical ticks starting 3 pixels below the canvas top,
                    // PaceBoostHeight × PIX_SCALE tall. Each one sits at canvas X plus its pace
                    // position, and they are drawn only when pacing is on and LeadStatus is false.
                    float paceY = canvasPos.Y + 3;
                    float paceHeight = CommonValues.PaceBoostHeight * SysConstants.PIX_SCALE;
                    foreach (float dot in renderInfo.PacePositions)
                    {
                        g.DrawLine(Pens.White, canvasPos.X + dot, paceY, canvasPos.X + dot, paceY + paceHeight);
                    }
                }
            }
        }
        #endregion

        #region WndProc...
        protected override void WndProc(ref Message m)
        {
            // Outside design mode, background-erase messages are swallowed, and so are paint
            // messages carrying a non-zero LParam. Painting is driven by the background flag
            // instead, which avoids flicker from the default erase. Mono leaves a stale value in
            // LParam of every WM_PAINT, so there no paint is dropped.
            const int WM_ERASEBKGND = 0x14;
            const int WM_PAINT = 0xf;
            const int WM_UPDATEUISTATE = 0x128;
            if (!DesignMode)
            {
                if (m.Msg == WM_PAINT && m.LParam != IntPtr.Zero && Type.GetType("Mono.Runtime") == null) return;
                if (m.Msg == WM_ERASEBKGND) return;
            }
            // Dropped in design mode as well, unlike the two messages above.
            if (m.Msg == WM_UPDATEUISTATE) return;
            base.WndProc(ref m);
        }
        #endregion

        #region Dispose...
        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit Dispose, not from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        //Instance...
        private IContainer components = null;

        /// <summary>
        /// Creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
