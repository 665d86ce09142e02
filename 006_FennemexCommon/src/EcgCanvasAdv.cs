/*
 * Keeps an off-screen bitmap on which waveform samples are drawn as a green polyline, one chunk
 * per call, so a caller can later copy it out with PaintTo. Each render call turns samples into
 * pixel points around BaseLineY, using speed, sampling rate, gain and pixScale. It draws them
 * through the one Graphics made in the constructor and returns a RenderUnitInfoAdv describing the
 * area it touched. The Render overloads carry LastPoint and LastBaseX from call to call so that
 * consecutive chunks join up, and they wipe the bitmap when the trace reaches Width. The RenderRpt
 * overloads start at x = 0 on every call, and Dispose releases the Graphics and both bitmaps.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Linq;

namespace Fennemex.Common
{
    public class EcgCanvasAdv : IDisposable
    {
        /// <summary>
        /// Static, so every instance shares it: render calls on different canvases wait for each
        /// other, not only calls on the same canvas.
        /// </summary>
        private static readonly object _lockObj = new object();

        #region 属性
        private int width;
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        private int height;
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        private int channelWidth;
        public int ChannelWidth
        {
            get
            {
                return channelWidth;
            }
            set
            {
                channelWidth = value;
            }
        }

        private Color backColor;
        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
            }
        }

        /// <summary>
        /// Target of all drawing. It is created in the constructor at Width x Height and set to
        /// null by Dispose, after which both PaintTo overloads return without drawing.
        /// </summary>
        private Bitmap image;
        public Bitmap Image
        {
            get
            {
                return image;
            }
            private set
            {
                image = value;
            }
        }

        /// <summary>
        /// Disposed together with this canvas, so a bitmap assigned here is owned by it from then
        /// on.
        /// </summary>
        private Bitmap baseGridImage;
        public Bitmap BaseGridImage
        {
            get
            {
                return baseGridImage;
            }
            set
            {
                baseGridImage = value;
            }
        }

        private List<PointF> allPoints;
        public List<PointF> AllPoints
        {
            get
            {
                return allPoints;
            }
            private set
            {
                allPoints = value;
            }
        }

        private BackgroundGrid baseGridInfo;
        public BackgroundGrid BaseGridInfo
        {
            get
            {
                return baseGridInfo;
            }
            set
            {
                baseGridInfo = value;
            }
        }

        /// <summary>
        /// End of the polyline last drawn by a Render overload. Its X seeds the next chunk, and the
        /// point itself is prepended so the new segment connects. An X of 0, as after Reset or a
        /// wrap, means the next chunk starts fresh at the left edge.
        /// </summary>
        private PointF lastPoint;
        public PointF LastPoint
        {
            get
            {
                return lastPoint;
            }
            set
            {
                lastPoint = value;
            }
        }

        /// <summary>
        /// Time-axis position reached by the vector Render overload, kept apart from LastPoint
        /// because in that mode the drawn x also includes each point's own X offset.
        /// </summary>
        private float lastBaseX;
        public float LastBaseX
        {
            get
            {
                return lastBaseX;
            }
            set
            {
                lastBaseX = value;
            }
        }

        private bool needReset;
        public bool NeedReset
        {
            get
            {
                return needReset;
            }
            set
            {
                needReset = value;
            }
        }

        /// <summary>
        /// Zero level of the trace, found by integer division, so a Height of 301 gives 150.
        /// Positive values are drawn above it because the render methods subtract y from it.
        /// </summary>
        public int BaseLineY
        {
            get
            {
                return Height / 2;
            }
        }

        private Point location;
        public Point Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }
        #endregion

        #region 构造函数

        public EcgCanvasAdv(Lead lead, int width, int height, int channelWidth, Point basePoint)
        {
            this.Width = width;
            this.Height = height;
            // A channel cannot be taller than the canvas: channelWidth 400 with height 300 stores
            // 300.
            this.ChannelWidth = Math.Min(channelWidth, height);
            this.Location = basePoint;

            // Premultiplied ARGB, so transparent areas stay see-through when PaintTo draws the
            // bitmap over other content.
            Image = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            // The single Graphics used for all drawing; it lives until Dispose, so render calls do
            // not create one each time.
            _graphic = Graphics.FromImage(Image);

            _graphic.SmoothingMode = SmoothingMode.AntiAlias;
            _graphic.PixelOffsetMode = PixelOffsetMode.HighQuality;

            // Starts fully transparent so that only the trace covers whatever the bitmap is later
            // drawn onto.
            _graphic.Clear(Color.Transparent);

            AllPoints = new List<PointF>();
        }
        #endregion

        #region 主要方法

        /// <summary>
        /// 清空画布
        /// </summary>
        /// <param name="drawGrid"></param>
        public void Init(bool drawGrid = false)
        {
            // Only clears the pixels; LastPoint and LastBaseX keep their values, unlike Reset.
            _graphic.Clear(Color.Transparent);
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Both positions go back to zero so the next Render starts at the left edge with no
            // joining segment, and then the bitmap is wiped.
            this.LastBaseX = 0;

            this.LastPoint = Point.Empty;
            this.ClearRender();
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        public void PaintTo(Graphics g, RectangleF dest, RectangleF src)
        {
            if (this.Image == null) return;

            // src is taken in bitmap pixels and scaled to fill dest.
            g.DrawImage(this.Image, dest, src, GraphicsUnit.Pixel);
        }

        public void PaintTo(Graphics g, Point pos)
        {
            if (this.Image == null) return;

            // Copies the whole bitmap at its own pixel size with its top-left corner at pos.
            g.DrawImageUnscaled(this.Image, pos);
        }

        #endregion

        #region 播放方式

        /// <summary>
        /// 依次进入原型绘制
        /// </summary>
        /// <param name="points"></param>
        /// <param name="gain"></param>
        /// <param name="speed"></param>
        /// <param name="arrivedMax"></param>
        /// <param name="pixScale"></param>
        /// <returns></returns>
        public RenderUnitInfoAdv Render(List<PointD> points, float gain, float speed, out bool arrivedMax, int samplingRate = 1000, float pixScale = SysConstants.PIX_SCALE, bool isBrowse = false)
        {
            lock (_lockObj)
            {
                arrivedMax = false;
                var info = (RenderUnitInfoAdv)null;

                if (points != null && points.Count > 0)
                {
                    var renderPoints = new List<PointF>();

                    // Continues from where the previous chunk ended; after a wrap or Reset this is
                    // 0.
                    var x = this.LastPoint.X;
                    var y = 0F;
                    // Pixels per sample equal speed / samplingRate * pixScale. For example, speed
                    // 25, samplingRate 1000 and pixScale 4 give 0.1 pixel per sample, so 1000
                    // samples span 100 pixels.
                    var sX = speed / samplingRate;

                    // Prepending the previous end point makes DrawLines join this chunk to the
                    // last one; at X 0 there is nothing to join.
                    if (LastPoint.X > 0.0F)
                        renderPoints.Add(LastPoint);

                    for (int i = 0; i < points.Count; i++)
                    {
                        x += sX * pixScale;
                        // For example, Val 1000, gain 10 and pixScale 4 give 1000 * 10 * 4 / 1000
                        // = 40 pixels above the baseline.
                        y = points[i].Val * gain * pixScale / 1000f;

                        // Reaching the right edge ends the call; samples after this one are
                        // dropped, not carried over, and arrivedMax tells the caller.
                        if (x >= this.Width)
                        {
                            arrivedMax = true;

                            // Cleared so the next call starts at x = 0.
                            this.LastPoint = PointF.Empty;

                            // In browse mode the points gathered so far are kept and drawn, and
                            // the code below then sets LastPoint to the last of them again.
                            if (isBrowse)
                                break;

                            // Otherwise the chunk is discarded and the bitmap wiped, so this call
                            // draws nothing and returns null, and the sweep restarts on the next
                            // call.
                            renderPoints.Clear();

                            _graphic.Clear(Color.Transparent);
                            break;
                        }

                        renderPoints.Add(new PointF(x, this.BaseLineY - y));
                    }

                    if( renderPoints.Count > 0 )
                    {
                        // The first point is the prepended LastPoint when there is one, so the
                        // rectangles also cover the joining segment.
                        var leftX = renderPoints[0].X;
                        var rightX = renderPoints.Max(_ => _.X);

                        var topY = renderPoints.Min(_ => _.Y);
                        var bottomY = renderPoints.Max(_ => _.Y);

                        // ClientRect is a full-height strip from the leftmost to the rightmost x,
                        // the column band that this call changed.
                        info = new RenderUnitInfoAdv(this)
                        {
                            ClientRect = new RectangleF(leftX, 0, rightX - leftX, this.Height)
                        };

                        // PointRect bounds the trace itself: first-to-last x and the vertical
                        // spread of the points.
                        info.PointRect = new RectangleF(leftX, topY, renderPoints[renderPoints.Count - 1].X - renderPoints[0].X, bottomY - topY);
                        info.Points = renderPoints;

                        this.drawPointLines(_graphic, renderPoints, 0);

                        // Stored only after drawing, so the next call joins to this end point.
                        LastPoint = renderPoints[renderPoints.Count - 1];
                    }
                }

                return info;
            }
        }

        /// <summary>
        /// Draws one chunk from x = 0 and never reads or changes LastPoint. It also does not clear
        /// the bitmap, so earlier drawing stays underneath.
        /// </summary>
        public RenderUnitInfoAdv RenderRpt(List<PointD> points, float gain, float speed, out bool arrivedMax, int samplingRate = 1000, float pixScale = SysConstants.PIX_SCALE, bool isBrowse = false)
        {
            lock (_lockObj)
            {
                arrivedMax = false;
                var info = (RenderUnitInfoAdv)null;

                if (points != null && points.Count > 0)
                {
                    var renderPoints = new List<PointF>();

                    var x = 0F;
                    var y = 0F;
                    var sX = speed / samplingRate;

                    for (int i = 0; i < points.Count; i++)
                    {
                        x += sX * pixScale;
                        y = points[i].Val * gain * pixScale / 1000f;

                        if (x >= this.Width)
                        {
                            arrivedMax = true;

                            // Unlike Render, the points gathered before the edge are kept and
                            // drawn; the remaining samples are dropped.
                            break;
                        }

                        renderPoints.Add(new PointF(x, this.BaseLineY - y));
                    }

                    if (renderPoints.Count > 0)
                    {
                        var leftX = renderPoints[0].X;
                        var rightX = renderPoints.Max(_ => _.X);

                        var topY = renderPoints.Min(_ => _.Y);
                        var bottomY = renderPoints.Max(_ => _.Y);

                        info = new RenderUnitInfoAdv(this)
                        {
                            ClientRect = new RectangleF(leftX, 0, rightX - leftX, this.Height)
                        };

                        info.PointRect = new RectangleF(leftX, topY, renderPoints[renderPoints.Count - 1].X - renderPoints[0].X, bottomY - topY);
                        info.Points = renderPoints;

                        this.drawPointLines(_graphic, renderPoints, 0);
                    }
                }

                return info;
            }
        }

        /// <summary>
        /// 向量模式进入绘制
        /// </summary>
        /// <param name="points"></param>
        /// <param name="gain"></param>
        /// <param name="speed"></param>
        /// <param name="arrivedMax"></param>
        /// <param name="pixScale"></param>
        /// <returns></returns>
        public RenderUnitInfoAdv Render(List<PointF> points, float gain, float speed, out bool arrivedMax, int samplingRate = 1000, float pixScale = SysConstants.PIX_SCALE, bool isBrowse = false)
        {
            lock (_lockObj)
            {
                arrivedMax = false;
                var info = (RenderUnitInfoAdv)null;

                // A fixed multiplier of 1, so only gain and pixScale scale the vectors.
                var gain_scale = 1f;

                if (points != null && points.Count > 0)
                {
                    var renderPoints = new List<PointF>();

                    var x = 0F;

                    var yTmp = 0F;
                    var sX = speed / samplingRate;

                    if (LastPoint.X > 0.0F)
                        renderPoints.Add(LastPoint);

                    // x0 is the time axis, resumed from LastBaseX, and each drawn x adds the
                    // point's own X on top of it.
                    var x0 = LastBaseX;

                    for (int i = 0; i < points.Count; i++)
                    {
                        x0 += sX * pixScale;

                        // Each PointF is a vector: X shifts the point sideways from x0 and Y lifts
                        // it, both by gain * pixScale / 1000. For example, x0 50, X 100, gain 10
                        // and pixScale 4 give x = 50 + 4 = 54.
                        x = x0 + gain_scale * points[i].X * gain * pixScale / 1000f;

                        // The edge test uses x0, not x, so a large X offset can place a point past
                        // Width or left of 0 without a wrap.
                        if (x0 >= this.Width)
                        {
                            arrivedMax = true;

                            this.LastPoint = PointF.Empty;
                            LastBaseX = 0;

                            if (isBrowse)
                                break;

                            renderPoints.Clear();

                            _graphic.Clear(Color.Transparent);

                            break;
                        }

                        yTmp = gain_scale * points[i].Y * gain * pixScale / 1000f;

                        renderPoints.Add(new PointF(x, this.BaseLineY - yTmp));
                    }

                    if(renderPoints.Count > 0)
                    {
                        // Min rather than the first point, because X offsets can place points left
                        // of where the chunk starts.
                        var leftX = renderPoints.Min(_ => _.X);
                        var rightX = renderPoints.Max(_ => _.X);

                        var topY = renderPoints.Min(_ => _.Y);
                        var bottomY = renderPoints.Max(_ => _.Y);

                        info = new RenderUnitInfoAdv(this)
                        {
                            ClientRect = new RectangleF(leftX, 0, rightX - leftX, this.Height)
                        };

                        // Unlike ClientRect, the width here is last x minus first x, which can be
                        // smaller, or even negative, when X offsets move the end point left.
                        info.PointRect = new RectangleF(leftX, topY, renderPoints[renderPoints.Count - 1].X - renderPoints[0].X, bottomY - topY);
                        info.Points = renderPoints;

                        this.drawPointLines(_graphic, renderPoints, 0);

                        LastPoint = renderPoints[renderPoints.Count - 1];
                        // The stored value is x0 after the last loop step; after a browse-mode
                        // wrap that kept points, it is the value at or past Width.
                        LastBaseX = x0;
                    }
                }

                return info;
            }
        }

        /// <summary>
        /// 向量模式进入绘制，复述使用
        /// </summary>
        /// <param name="points"></param>
        /// <param name="gain"></param>
        /// <param name="speed"></param>
        /// <param name="arrivedMax"></param>
        /// <param name="pixScale"></param>
        /// <returns></returns>
        public RenderUnitInfoAdv RenderRpt(List<PointF> points, float gain, float speed, out bool arrivedMax, int samplingRate = 1000, float pixScale = SysConstants.PIX_SCALE, bool isBrowse = false)
        {
            lock (_lockObj)
            {
                arrivedMax = false;
                var info = (RenderUnitInfoAdv)null;

                var gain_scale = 1f;

                if (points != null && points.Count > 0)
                {
                    var renderPoints = new List<PointF>();

                    var x = 0F;

                    var yTmp = 0F;
                    var sX = speed / samplingRate;

                    // The time axis starts at 0 on each call; LastBaseX is not read.
                    var x0 = x;

                    for (int i = 0; i < points.Count; i++)
                    {
                        x0 += sX * pixScale;

                        x = x0 + gain_scale * points[i].X * gain * pixScale / 1000f;

                        // Points whose drawn x falls outside the bitmap are skipped, but x0 has
                        // already advanced, so later points keep their timing. A skipped point
                        // also bypasses the edge test below.
                        if (x < 0 || x > this.Width)
                            continue;

                        if (x0 >= this.Width)
                        {
                            arrivedMax = true;

                            // Although this overload never reads them, a wrap still resets
                            // LastPoint and LastBaseX, so a Render call after it starts at the
                            // left edge.
                            this.LastPoint = PointF.Empty;
                            LastBaseX = 0;

                            if (isBrowse)
                                break;

                            renderPoints.Clear();

                            // Outside browse mode the chunk is discarded and the bitmap wiped, so
                            // this call returns null.
                            _graphic.Clear(Color.Transparent);

                            break;
                        }

                        yTmp = gain_scale * points[i].Y * gain * pixScale / 1000f;

                        renderPoints.Add(new PointF(x, this.BaseLineY - yTmp));
                    }

                    if (renderPoints.Count > 0)
                    {
                        var leftX = renderPoints.Min(_ => _.X);
                        var rightX = renderPoints.Max(_ => _.X);

                        var topY = renderPoints.Min(_ => _.Y);
                        var bottomY = renderPoints.Max(_ => _.Y);

                        info = new RenderUnitInfoAdv(this)
                        {
                            ClientRect = new RectangleF(leftX, 0, rightX - leftX, this.Height)
                        };

                        info.PointRect = new RectangleF(leftX, topY, renderPoints[renderPoints.Count - 1].X - renderPoints[0].X, bottomY - topY);
                        info.Points = renderPoints;

                        this.drawPointLines(_graphic, renderPoints, 0);
                    }
                }

                return info;
            }
        }

        #endregion

        #region 刷新处理

        /// <summary>
        /// Wipes the pixels without touching LastPoint or LastBaseX; Reset calls it after zeroing
        /// those.
        /// </summary>
        public void ClearRender()
        {
            _graphic.Clear(Color.Transparent);
        }

        #endregion

        #region 画图
        /// <summary>
        /// DrawLines needs at least two points, so a chunk with a single point draws nothing; the
        /// pen is created and disposed on every call.
        /// </summary>
        private void drawPointLines(Graphics g, List<PointF> points, float offsetX)
        {
            if (points.Count > 1)
            {
                using (var pen = new Pen(Color.LimeGreen, 1F))
                {
                    g.DrawLines(pen, points.ToArray());
                }
            }
        }
        #endregion
        #region 私有
        private Graphics _graphic;
        #endregion

        /// <summary>
        /// Only the isDisposing path releases anything. Each reference is set to null, so a
        /// repeated Dispose skips objects already released.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_graphic != null)
                {
                    _graphic.Dispose();

                    _graphic = null;
                }

                if (Image != null)
                {
                    Image.Dispose();

                    Image = null;
                }

                if (BaseGridImage != null)
                {
                    BaseGridImage.Dispose();

                    BaseGridImage = null;
                }
            }
        }
    }
}
