/*
 * Draws ECG waveform samples onto an off-screen, transparent 32-bit bitmap owned by each
 * EcgCanvas, and draws millimetre-style background grids for screen, report and print. Render maps
 * a whole batch to points starting at x = 0 and, when drawInMemory is set, redraws the bitmap from
 * scratch. RenderNext continues from the previous call: it holds back the samples of the last,
 * unfinished pixel column in _restPoints/_restPointDs and puts them in front of the next batch, so
 * batches join at whole-pixel columns and only the touched rectangle is repainted. Every render
 * path uses x += speed / samplingRate * pixScale per sample and y = BaseLineY - value / 1000 *
 * gain * pixScale; the RenderNext variants fix the rate at 1000 and the scale at
 * SysConstants.PIX_SCALE. A batch that would reach Width reports arrivedMax. PaintTo copies the
 * bitmap onto another Graphics, and Dispose releases the Graphics, the bitmap and BaseGridImage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using Fennemex.Utilities;

namespace Fennemex.Common
{
    public partial class EcgCanvas : IDisposable
    {
        #region properies

        private Lead _curLead;
        /// <summary>
        /// 多导联中，当前正在阅读的导联
        /// </summary>
        public Lead CurLead
        {
            get { return _curLead; }
            set
            {
                _curLead = value;
            }
        }

        private bool _curLeadStatus;
        /// <summary>
        /// 当前的导联在通道上是否是正常的
        /// </summary>
        /// <example>掉线，则该标致为false</example>
        public bool CurLeadStatus
        {
            get { return _curLeadStatus; }
            set
            {
                _curLeadStatus = value;
            }
        }

        private bool _leadStatusChanged;
        /// <summary>
        /// 表示当前通道的状态是否已经改变
        /// </summary>
        public bool LeadStatusChanged
        {
            get { return _leadStatusChanged; }
            set
            {
                _leadStatusChanged = value;
            }
        }

        private int _width;
        /// <summary>
        /// 画布宽度
        /// </summary>
        public int Width
        {
            get { return _width; }
            set
            {
                _width = value;
            }
        }

        private int _height;
        /// <summary>
        /// 画布高度
        /// </summary>
        public int Height
        {
            get { return _height; }
            set
            {
                _height = value;
            }
        }

        private int _channelWidth;
        /// <summary>
        /// 心电图通道宽度
        /// </summary>
        public int ChannelWidth
        {
            get { return _channelWidth; }
            set
            {
                _channelWidth = value;
            }
        }

        private Color _backColor;
        /// <summary>
        /// 心电网格背景颜色
        /// </summary>
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                _backColor = value;
            }
        }

        /// <summary>
        /// Set only in the constructor and nulled by Dispose. The PaintTo methods check for that
        /// null.
        /// </summary>
        private Bitmap _image;
        /// <summary>
        /// 画布位图结构
        /// </summary>
        public Bitmap Image
        {
            get { return _image; }
            private set
            {
                _image = value;
            }
        }

        private Bitmap _baseGridImage;
        /// <summary>
        /// 心电图底图. 网格背景（用于重置图片）
        /// </summary>
        public Bitmap BaseGridImage
        {
            get { return _baseGridImage; }
            set
            {
                _baseGridImage = value;
            }
        }

        /// <summary>
        /// 已经生成过的所有点信息
        /// </summary>
        public List<PointF> AllPoints { get; private set; }

        private BackgroundGrid _baseGridInfo;
        /// <summary>
        /// 心电网格背景信息
        /// </summary>
        public BackgroundGrid BaseGridInfo
        {
            get { return _baseGridInfo; }
            set
            {
                _baseGridInfo = value;
            }
        }

        private EcgDeviceType _deviceType = EcgDeviceType.Device_unknow;
        /// <summary>
        /// 心电机设备类型
        /// </summary>
        public EcgDeviceType DeviceType
        {
            get { return _deviceType; }
            set
            {
                _deviceType = value;
            }
        }

        /// <summary>
        /// Read by Render(PointD[]) and RenderNext to decide whether pacing spikes are boosted and
        /// marker positions are kept. drawPointLines reads it to decide whether markers are drawn.
        /// </summary>
        private bool _isPaceOn;
        /// <summary>
        /// 窦性起搏器是否打开，如果是，记录并绘制起搏标记
        /// </summary>
        public bool IsPaceOn
        {
            get { return _isPaceOn; }
            set
            {
                _isPaceOn = value;
            }
        }

        /// <summary>
        /// 是否使用常规分析
        /// </summary>
        public bool UseNormalAnalyze { get; set; }

        private bool _needReset;
        /// <summary>
        /// 是否需要强制重置画布
        /// </summary>
        public bool NeedReset
        {
            get { return _needReset; }
            set
            {
                _needReset = value;
            }
        }

        private Point _location;
        /// <summary>
        /// 画布相对于父容器的位置
        /// </summary>
        public Point Location
        {
            get { return _location; }
            set
            {
                _location = value;
            }
        }

        /// <summary>
        /// Uses integer division, so a height of 101 puts the zero line at y = 50. Larger sample
        /// values plot higher because their y is smaller.
        /// </summary>
        public int BaseLineY { get { return Height / 2; } }
        #endregion

        /// <summary>
        /// 构造函数，初始化一个背景网络画布
        /// </summary>
        /// <param name="lead">导联</param>
        /// <param name="width">画布宽度，网格宽度= width/(3.7795*5)</param>
        /// <param name="height">画布高度</param>
        /// <param name="basePoint">画布相对于父容器的位置</param>
        public EcgCanvas(Lead lead, int width, int height, int channelWidth, Point basePoint)
        {
            CurLead = lead;
            Width = width; 
            Height = height;
            // The premultiplied ARGB bitmap is cleared to transparent, so every pixel the waveform
            // does not touch stays transparent. _graphic stays bound to this bitmap for the
            // canvas's lifetime, and all in-memory drawing goes through it.
            Image = new Bitmap(Width, Height, PixelFormat.Format32bppPArgb);
            _graphic = Graphics.FromImage(Image);
            _graphic.SmoothingMode = SmoothingMode.AntiAlias;
            _graphic.PixelOffsetMode = PixelOffsetMode.HighQuality;
            _graphic.Clear(Color.Transparent);
            AllPoints = new List<PointF>();
            // ChannelWidth never exceeds the canvas height. For example, height 200 with
            // channelWidth 300 stores 200.
            ChannelWidth = Math.Min(channelWidth, height);
            Location = basePoint;
        }

        /// <summary>
        /// Wipes the bitmap to transparent. With drawGrid, the standard grid is painted back at
        /// full canvas size. The RenderNext carry-over is not touched; Reset clears that.
        /// </summary>
        public void Init(bool drawGrid = false)
        {
            _graphic.Clear(Color.Transparent);

            if (drawGrid)
                drawGridLines();
        }

        private void drawGridLines()
        {
            // DrawGridLines returns a new bitmap, so it is disposed as soon as it has been copied
            // onto the canvas.
            using (Bitmap grid = DrawGridLines(Width, Height))
            {
                _graphic.DrawImage(grid, 0, 0);
            }
        }

        /// <summary>
        /// 重置画布到初始状态
        /// </summary>
        public void Reset()
        {
            // Only the RenderNext carry-over lists are dropped. The bitmap keeps what was drawn,
            // and the next RenderNext starts again at x = 0 because it finds no carried points.
            if (_restPoints != null)
            {
                _restPoints.Clear();
            }
            if (_restPointDs != null)
            {
                _restPointDs.Clear();
            }
            _restPoints = null;
            _restPointDs = null;
        }

        /// <summary>
        /// Dispose objects
        /// </summary>
        public void Dispose()
        {
            // All the releasing is done on the managed path of Dispose(bool).
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 将画布中的图形绘制到指定的GDI中（这个函数放在Print打印函数中）
        /// </summary>
        /// <param name="g">要绘制到的GDI</param>
        /// <param name="dest">目标区域</param>
        /// <param name="src">源区域</param>
        public void PaintTo(Graphics g, RectangleF dest, RectangleF src)
        {
            // After Dispose, Image is null, so this call does nothing on a disposed canvas.
            if (Image == null)
                return;
            // src is given in bitmap pixels and is stretched to fill dest, so a dest of a
            // different size scales the waveform.
            g.DrawImage(Image, dest, src, GraphicsUnit.Pixel);
        }
        
        /// <summary>
        /// 将图形绘制到指定的GDI的指定位置
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pos"></param>
        public void PaintTo(Graphics g, Point pos)
        {
            if (Image == null)
                return;
            // Draws the whole bitmap at its natural size with its top-left corner at pos.
            g.DrawImageUnscaled(Image, pos);
        }

        public void PaintTo(Graphics g, Rectangle dest, Rectangle src)
        {
            if (Image == null)
                return;

            // A temporary bitmap the size of src receives the cropped region. It and its Graphics
            // are disposed in finally blocks even if drawing throws.
            System.Drawing.Bitmap img = new Bitmap(src.Width, src.Height);
            try
            {
                System.Drawing.Graphics gt = Graphics.FromImage(img);
                try
                {
                    gt.DrawImage(Image, 0, 0, src, GraphicsUnit.Pixel);
                }
                finally
                {
                    if (gt != null)
                        gt.Dispose();
                }

                // DrawImageUnscaled uses only dest's location. The crop keeps the size of src
                // whatever dest's width and height are.
                g.DrawImageUnscaled(img, dest);
            }
            finally
            {
                if (img != null)
                    img.Dispose();
            }
        }

        /// <summary>
        /// 在画布上绘制一段数据
        /// </summary>
        /// <param name="points">数据</param>
        /// <returns>返回绘制的图形的信息</returns>
        public RenderUnitInfo Render(short[] points, float gain, float speed, out bool arrivedMax,
            int samplingRate = 1000, float pixScale = SysConstants.PIX_SCALE, bool drawInMemory = true)
        {
            arrivedMax = false;
            var info = (RenderUnitInfo)null;
            // An empty array returns null and leaves arrivedMax false.
            if (points.Length == 0)
                return info;

            float baseX = 0;
            List<PointF> renderPoints = new List<PointF>();
            // The per-sample step in pixels is speed / samplingRate * pixScale. With speed 25,
            // samplingRate 100 and pixScale 2, each sample moves x by 0.5, so the first sample
            // sits at x = 0.5 rather than 0.
            float samplingGap = speed / samplingRate; // 采样间隔距离（10mm/秒）
            float speedPixGap;
            for (var i = 0; i <= points.Length - 1; i++)
            {
                speedPixGap = samplingGap * pixScale;
                baseX += speedPixGap;
                // The point that would reach Width is dropped and the loop stops. With step 0.5
                // and Width 100, 199 points are kept and the 200th, at x = 100, sets arrivedMax.
                // The part that fits is still returned and drawn, and the RenderNext carry-over is
                // discarded.
                if (baseX >= Width)
                {
                    _restPoints = null;
                    arrivedMax = true;
                    break;
                }
                // The value is scaled by 1/1000, gain and pixScale, then subtracted from the
                // baseline.
                var y = BaseLineY - points[i] / 1000f * gain * pixScale;

                renderPoints.Add(new PointF(baseX, y));
            }

            if (renderPoints.Count > 0)
            {
                // Despite their names, rectL and rectR hold the smallest and largest Y. PointRect
                // therefore spans from the first X to the last X and covers the waveform's full
                // vertical extent.
                float rectL = renderPoints.Select(o => o.Y).Min();
                float rectR = renderPoints.Select(o => o.Y).Max();
                info = new RenderUnitInfo(this){ClientRect = new Rectangle(0, 0, Width, Height)};
                info.PointRect = new RectangleF(renderPoints[0].X, rectL,
                    renderPoints[renderPoints.Count - 1].X - renderPoints[0].X, rectR - rectL);
                info.Points = renderPoints;
                if (drawInMemory)
                {
                    // The whole bitmap is cleared first, grid included, so each in-memory Render
                    // replaces all earlier content with this batch in the report colours.
                    _graphic.Clear(Color.Transparent);
                    drawPointLines(_graphic, renderPoints, null, 0f, gain, true);
                }
            }
            return info;
        }

        public RenderUnitInfo Render(PointD[] points, float gain, float speed, out bool arrivedMax,
            int samplingRate = 1000, float pixScale = SysConstants.PIX_SCALE, bool drawInMemory = true, int amountLimit = -1)
        {
            arrivedMax = false;
            RenderUnitInfo info = null;
            if (points.Length == 0)
                return info;

            float baseX = 0;
            List<PointF> renderPoints = new List<PointF>();
            // Collects the X of each sample flagged IsPacing, whether or not IsPaceOn is set.
            List<float> txList = new List<float>();
            float samplingGap = speed / samplingRate; // 采样间隔距离（10mm/秒）
            for (var i = 0; i <= points.Length - 1; i++)
            {
                float speedPixGap = samplingGap * pixScale;
                baseX += speedPixGap;
                if (baseX >= Width)
                {
                    _restPoints = null;
                    arrivedMax = true;
                    break;
                }

                short val = points[i].Val;
                // With IsPaceOn, a pacing sample whose value lies within ±199 of zero is replaced
                // by PaceBoostHeight * 100, keeping the sample's sign, so a small spike is drawn
                // tall. Larger values stay as they are, and 0 counts as positive.
                if (points[i].IsPacing)
                {
                    txList.Add(baseX);
                    if (IsPaceOn)
                    {
                        if (val >= 0 && val < 200)
                            val = (short)(CommonValues.PaceBoostHeight * 100f);
                        else if (val < 0 && val > -200)
                            val = (short)(CommonValues.PaceBoostHeight * -100f);
                    }
                }
                var y = BaseLineY - val / 1000f * gain * pixScale;

                renderPoints.Add(new PointF(baseX, y));
                // The check runs after the point is added, so amountLimit 100 stops the loop with
                // 101 points. A limit of 0 or -1 means there is no cap.
                if (amountLimit > 0 && renderPoints.Count > amountLimit)
                    break;
            }

            if (renderPoints.Count > 0)
            {
                float rectL = renderPoints.Min(o => o.Y);
                float rectR = renderPoints.Max(o => o.Y);
                info = new RenderUnitInfo(this);
                info.ClientRect = new Rectangle(0, 0, Width, Height);
                info.PointRect = new RectangleF(renderPoints[0].X, rectL,
                    renderPoints[renderPoints.Count - 1].X - renderPoints[0].X, rectR - rectL);
                info.Points = renderPoints;
                // Pacing positions reach the result and the drawing only when IsPaceOn is set;
                // otherwise the result's list is emptied.
                if (IsPaceOn)
                    info.PacePositions = txList;
                else
                    info.PacePositions.Clear();

                if (drawInMemory)
                {
                    _graphic.Clear(Color.Transparent);
                    drawPointLines(_graphic, renderPoints, info.PacePositions, 0f, gain, true);
                }
            }

            return info;
        }

        /// <summary>
        /// Carry-over between RenderNext calls. _restPoints holds the scaled points of the last
        /// unfinished pixel column, with the interpolated joining point first. _restPointDs holds
        /// the matching samples, which are read here only for their IsPacing flags. Reset clears
        /// both.
        /// </summary>
        private List<PointD> _restPointDs { get; set; }
        private List<PointF> _restPoints { get; set; }
        /// <summary>
        /// Incremental renderer for a sweep across the canvas. Each call continues x from where the
        /// carried points ended, draws up to the last whole pixel column reached, and keeps the
        /// samples beyond it for the next call. Unlike the List-based overloads, it does not take
        /// _lockObj.
        /// </summary>
        public RenderUnitInfo RenderNext(PointD[] points, float gain, float speed, out bool arrivedMax, bool leadOff = false,
            bool drawInMemory = false)
        {
            arrivedMax = false;
            RenderUnitInfo info = null;
            if (points.Length == 0)
                return info;

            int index;
            int restCount = _restPoints != null ? _restPoints.Count : 0;
            float baseX = 0;
            List<PointF> renderPoints = new List<PointF>();
            List<float> txList = new List<float>();
            // Carried points are copied in front of the new ones, and x resumes at the last
            // carried point's X. Pacing flags for carried points come from _restPointDs at the
            // same index. Reset then nulls both lists, because they are rebuilt at the end of the
            // call.
            if (restCount > 0)
            {
                var lastPoint = _restPoints[_restPoints.Count - 1];
                baseX = lastPoint.X;
                for (int r = 0; r < _restPoints.Count; r++)
                {
                    if (_restPointDs[r].IsPacing)
                        txList.Add(_restPoints[r].X);
                    renderPoints.Add(_restPoints[r]);
                }
                Reset();
            }
            int lastEnd = 0;

            int startIndex = 0;
            float speedPixGap, speedInMMPerSec;
            // The step is speed / 1000 * PIX_SCALE, which fixes the sampling rate at 1000 for this
            // method.
            speedInMMPerSec = speed / 1000;
            for (index = 0; index <= points.Length - 1; index++)
            {
                speedPixGap = speedInMMPerSec * SysConstants.PIX_SCALE;
                baseX += speedPixGap;
                // Unlike Render, reaching Width throws away the whole batch, carried points
                // included. The method returns null and clears the carry-over, so the next call
                // starts a new sweep at x = 0; the bitmap itself is left as it was.
                if (baseX >= Width)
                {
                    arrivedMax = true;
                    Reset();
                    return null;
                }
                // lastEnd is the highest whole column reached, and startIndex is the first point
                // in that column. Example with step 0.3 from x = 0: x = 0.3, 0.6, 0.9, 1.2, 1.5
                // fall in columns 0, 0, 0, 1, 1, giving lastEnd = 1 and startIndex = 3. Because
                // lastEnd starts at 0, points in column 0 never move startIndex.
                int x = (int) baseX;
                if (x > lastEnd)
                {
                    lastEnd = x;
                    startIndex = renderPoints.Count;
                }
                short val = points[index].Val;
                // When leadOff is set, pacing is ignored for these samples: no marker positions
                // are kept and no spike is boosted.
                if (!leadOff && points[index].IsPacing)
                {
                    txList.Add(baseX);
                    if (IsPaceOn)
                    {
                        if (val >= 0 && val < 200)
                            val = (short)(CommonValues.PaceBoostHeight * 100f);
                        else if (val < 0 && val > -200)
                            val = (short)(CommonValues.PaceBoostHeight * -100f);
                    }
                }

                var y = BaseLineY - val / 1000f * gain * SysConstants.PIX_SCALE;
                renderPoints.Add(new PointF(baseX, y));
            }

            // The points from startIndex onward (1.2 and 1.5 in the example) move to pl for the
            // next call, and renderPoints keeps 0.3 to 0.9.
            var pl = new List<PointF>();
            var plDs = new List<PointD>();
            for (int i = startIndex; i < renderPoints.Count; i++)
            {
                pl.Add(renderPoints[i]);
                plDs.Add(points[i - restCount]);
            }
            renderPoints.RemoveRange(startIndex, renderPoints.Count - startIndex);

            // A point exactly at x = lastEnd is interpolated on the line from the last kept point
            // to the first held-back point, and added to both lists. This call's stroke then ends
            // where the next call's stroke begins. In the example it lies one third of the way
            // from the 0.9 point to the 1.2 point. It is skipped when either list is empty, for
            // instance when every point falls in one column.
            if (pl.Count > 0 && renderPoints.Count > 0)
            {
                var slopY = pl[0].Y - renderPoints[renderPoints.Count - 1].Y;
                var slopX = pl[0].X - renderPoints[renderPoints.Count - 1].X;
                var slop = slopY / slopX;
                var baseP = new PointF(x: lastEnd, y: pl[0].Y - slop * (pl[0].X - lastEnd));
                renderPoints.Add(baseP);
                pl.Insert(0, baseP);
                plDs.Insert(0, new PointD(plDs[0].Val, 0));
            }

            if (renderPoints.Count > 0)
            {
                var rectLeft = (int)renderPoints[0].X;
                var rectTop = renderPoints.Min(o => o.Y);
                var rectWidth = lastEnd;
                var rectHeight = renderPoints.Max(o => o.Y) - rectTop;
                // ClientRect runs from the first point's truncated X to lastEnd at full height; it
                // is the only area cleared and redrawn. LeadStatus stores the leadOff flag.
                info = new RenderUnitInfo(this){ClientRect = new Rectangle(rectLeft, 0, rectWidth - rectLeft, Height), LeadStatus = leadOff};
                info.PointRect = new RectangleF(rectLeft, rectTop,
                    renderPoints[renderPoints.Count - 1].X - renderPoints[0].X, rectHeight);
                info.Points = renderPoints;
                if (IsPaceOn)
                    info.PacePositions = txList;
                else
                    info.PacePositions.Clear();

                if (drawInMemory)
                {
                    // SourceCopy makes the transparent fill replace pixels instead of blending
                    // with them, which clears just this rectangle. SourceOver is restored so the
                    // waveform, drawn in screen colours, blends normally with antialiasing.
                    _graphic.CompositingMode = CompositingMode.SourceCopy;
                    _graphic.FillRectangle(Brushes.Transparent, info.ClientRect); //清空画布
                    _graphic.CompositingMode = CompositingMode.SourceOver;
                    drawPointLines(_graphic, renderPoints, info.PacePositions, 0f, gain);
                }
            }

            // The held-back points become the new carry-over. When pl is empty, both fields become
            // empty but non-null lists.
            _restPoints = pl;
            _restPointDs = plDs;
            return info;
        }

        /// <summary>
        /// List&lt;short&gt; version of the same column-carrying method, without pacing, leadOff or
        /// drawing; it only builds the result. The static _lockObj serializes it with RenderNext2
        /// across every EcgCanvas instance.
        /// </summary>
        [Obsolete]
        public RenderUnitInfo RenderNext(List<short> points, float gain, float speed, out bool arrivedMax)
        {
            lock (_lockObj)
            {
                arrivedMax = false;
                RenderUnitInfo info = null;
                if (points.Count > 0)
                {
                    float baseX = 0;
                    List<PointF> renderPoints = new List<PointF>();
                    // Carried points are placed in front and x resumes at the last of them. Here
                    // only _restPoints is read and cleared.
                    if (_restPoints != null && _restPoints.Count > 0)
                    {
                        var lastPoint = _restPoints[_restPoints.Count - 1];
                        baseX = lastPoint.X;
                        renderPoints.AddRange(_restPoints);
                        _restPoints = null;
                    }
                    int end = 0;
                    int startIndex = 0;
                    float speedPixGap, speedInMMPerSec;
                    speedInMMPerSec = speed / 1000; // 采样间隔距离（10mm/秒）
                    for (var i = 0; i <= points.Count - 1; i++)
                    {
                        speedPixGap = speedInMMPerSec * SysConstants.PIX_SCALE;
                        baseX += speedPixGap;
                        // Reaching Width drops the batch and the carry-over and returns null.
                        if (baseX >= Width)
                        {
                            _restPoints = null;
                            arrivedMax = true;
                            return null;
                        }
                        int x = (int)baseX;
                        if (x > end)
                        {
                            end = x;
                            startIndex = renderPoints.Count;
                        }
                        var y = BaseLineY - points[i] / 1000f * gain * SysConstants.PIX_SCALE;
                        renderPoints.Add(new PointF(baseX, y));
                    }

                    var pl = new List<PointF>();
                    for (int i = startIndex; i < renderPoints.Count; i++)
                    {
                        pl.Add(renderPoints[i]);
                    }
                    renderPoints.RemoveRange(startIndex, renderPoints.Count - startIndex);

                    // Adds the same interpolated joining point at x = end as the PointD overload.
                    if (pl.Count > 0 && renderPoints.Count > 0)
                    {
                        var slopY = pl[0].Y - renderPoints[renderPoints.Count - 1].Y;
                        var slopX = pl[0].X - renderPoints[renderPoints.Count - 1].X;
                        var slop = slopY / slopX;
                        var baseP = new PointF(x: end, y: pl[0].Y - slop * (pl[0].X - end));
                        renderPoints.Add(baseP);
                        pl.Insert(0, baseP);
                    }

                    //填充只在可视范围的图片上
                    if (renderPoints.Count > 0)
                    {
                        var rectLeft = (int)renderPoints[0].X;
                        var rectTop = renderPoints.Min(o => o.Y);
                        var rectWidth = end;
                        var rectHeight = renderPoints.Max(o => o.Y) - rectTop;
                        info = new RenderUnitInfo(this){ClientRect = new Rectangle(rectLeft, 0, rectWidth - rectLeft, Height)};
                        info.PointRect = new RectangleF(rectLeft, rectTop, renderPoints[renderPoints.Count - 1].X - renderPoints[0].X, rectHeight);
                        info.Points = renderPoints;
                    }

                    _restPoints = pl;
                }

                return info;
            }
        }

        /// <summary>
        /// Generic version for a List of short or PointD. It uses the same stepping, column
        /// carry-over and joining point as RenderNext, and does no drawing.
        /// </summary>
        public RenderUnitInfo RenderNext2<T>(List<T> points, float gain, float speed, out bool arrivedMax)
        {
            lock (_lockObj)
            {
                arrivedMax = false;
                RenderUnitInfo info = null;
                if (points.Count > 0)
                {
                    float baseX = 0;
                    List<PointF> renderPoints = new List<PointF>();
                    List<float> txList = new List<float>();
                    if (_restPoints != null && _restPoints.Count > 0)
                    {
                        var lastPoint = _restPoints[_restPoints.Count - 1];
                        baseX = lastPoint.X;
                        renderPoints.AddRange(_restPoints);
                        _restPoints = null;
                    }
                    int end = 0;
                    int startIndex = 0;
                    float speedPixGap, speedInMMPerSec;
                    speedInMMPerSec = speed / 1000; // 采样间隔距离（10mm/秒）
                    for (var i = 0; i <= points.Count - 1; i++)
                    {
                        speedPixGap = speedInMMPerSec * SysConstants.PIX_SCALE;
                        baseX += speedPixGap;
                        if (baseX >= Width)
                        {
                            arrivedMax = true;
                            _restPoints = null;
                            return null;
                        }
                        int x = (int)baseX;
                        if (x > end)
                        {
                            end = x;
                            startIndex = renderPoints.Count;
                        }

                        // short elements go through Convert.ToInt16, and PointD elements
                        // contribute their Val. Any other T leaves val at 0, so the sample plots
                        // on the baseline.
                        short val = 0;
                        if (typeof(T) == typeof(short))
                        {
                            val = Convert.ToInt16(points[i]);
                        }
                        else if (typeof(T) == typeof(PointD))
                        {
                            val = ((PointD)Convert.ChangeType(points[i], typeof(PointD))).Val;
                        }

                        var y = BaseLineY - val/ 1000f * gain * SysConstants.PIX_SCALE;

                        renderPoints.Add(new PointF(baseX, y));
                    }

                    var pl = new List<PointF>();
                    for (int i = startIndex; i < renderPoints.Count; i++)
                    {
                        pl.Add(renderPoints[i]);
                    }
                    renderPoints.RemoveRange(startIndex, renderPoints.Count - startIndex);

                    if (pl.Count > 0 && renderPoints.Count > 0)
                    {
                        var slopY = pl[0].Y - renderPoints[renderPoints.Count - 1].Y;
                        var slopX = pl[0].X - renderPoints[renderPoints.Count - 1].X;
                        var slop = slopY / slopX;
                        var baseP = new PointF(x: end, y: pl[0].Y - slop * (pl[0].X - end));
                        renderPoints.Add(baseP);
                        pl.Insert(0, baseP);
                    }

                    //填充只在可视范围的图片上
                    if (renderPoints.Count > 0)
                    {
                        var rectLeft = (int)renderPoints[0].X;
                        var rectTop = renderPoints.Min(o => o.Y);
                        var rectWidth = end;
                        var rectHeight = renderPoints.Max(o => o.Y) - rectTop;
                        info = new RenderUnitInfo(this){ClientRect = new Rectangle(rectLeft, 0, rectWidth - rectLeft, Height)};
                        info.PointRect = new RectangleF(rectLeft, rectTop, renderPoints[renderPoints.Count - 1].X - renderPoints[0].X, rectHeight);
                        info.Points = renderPoints;
                        // Nothing in this method adds to txList, so PacePositions is always empty
                        // here.
                        info.PacePositions = txList;
                    }

                    _restPoints = pl;
                }

                return info;
            }
        }
        #region static

        /// <summary>
        /// 计算网格布局的矩形
        /// </summary>
        /// <param name="gridRect">用于绘制网格的矩形区域</param>
        /// <returns>真正应该用于绘制网格的矩形区域</returns>
        /// <remarks>
        /// 网格布局需要绘制到禅城的矩形中，但是规格要求只能是整数个大格
        /// </remarks>
        public static Rectangle CalculateRenderRectangle(Rectangle gridRect, float gap = SysConstants.PIX_SCALE, float sizeScale = 1)
        {
            // Counts how many whole big squares (5 gaps each) fit in each direction; the width is
            // centred and the top stays at gridRect.Top. With gap 4, a 1010 x 305 area gives 50 x
            // 15 squares: a 1000 x 300 rectangle shifted 5 px right. sizeScale does not affect the
            // result.
            float realW, realH;
            int horCount = 0, verCount = 0;
            horCount = (int)(gridRect.Width / (gap * 5));
            verCount = (int)(gridRect.Height / (gap * 5));
            realW = horCount * gap * 5;
            realH = verCount * gap * 5;
            return Rectangle.Truncate(new RectangleF(gridRect.Left + (gridRect.Width - realW) / 2, gridRect.Top, realW,
                realH));
        }

        /// <summary>
        /// 计算绘制限制,移动x单位,然后一次只绘制限制个数的数据(经过实际测试,此公式没有误差)
        /// </summary>
        /// <param name="rect">要绘制的矩形</param>
        /// <param name="speed">走纸速度</param>
        /// <param name="samplingRate">采样率</param>
        /// <param name="pixScale">过小的缩放可能效果不好,请采用默认缩放</param>
        /// <returns></returns>
        public static int CalculateRenderLimit(Rectangle rect, float speed, int samplingRate = 1000,
            float pixScale = SysConstants.PIX_SCALE)
        {
            // Divides rect.Width by the per-sample step that Render uses and truncates the result.
            // Speed 25, samplingRate 100 and pixScale 2 give 0.5 px per sample, so a width of 800
            // yields 1600.
            var speedPerGap = speed / samplingRate * pixScale;
            return Convert.ToInt32((int) (rect.Width / speedPerGap));
        }
        #endregion

        #region 生成底图(支持背景网格)
        /// <summary>
        /// 生成指定大小的图片
        /// </summary>
        /// <remarks>这是一个底图，只包含背景网格，如果需要定制背景样式，需要修改函数体内容</remarks>
        /// <param name="allW">庄农的图片的宽度</param>
        /// <param name="allH">生成的图片的高度</param>
        /// <param name="pixScale">单位缩放比例（1mm缩放为多少像素）</param>
        /// <returns></returns>
        public static Bitmap DrawGridLines(int allW, int allH, float pixScale = SysConstants.PIX_SCALE)
        {
            // The caller owns the returned bitmap and must dispose it. Pixels not drawn on stay
            // transparent.
            var img = new Bitmap(allW, allH);
            int markIndex = 0;
            var vLines = new List<float>();
            var gridLineColor5 = CommonValues.ReportGridColor5; //网格大格的线条颜色
            var gridLineColor1 = CommonValues.ReportGridColor1; //网格小格的点颜色
            using (Graphics graphic = Graphics.FromImage(img))
            {
                graphic.SmoothingMode = SmoothingMode.AntiAlias;
                graphic.PixelOffsetMode = PixelOffsetMode.HighQuality;
                using (var pen = new Pen(gridLineColor5, 1)) //实线
                {
                    //画垂直线，记录小格的位置
                    for (float i = 0; i < allW; i += pixScale, markIndex++)
                    {
                        if (markIndex % 5 == 0)
                        {
                            graphic.DrawLine(pen, i, 0, i, allH);
                            markIndex = 0;
                        }
                        else
                        {
                            vLines.Add(i);
                        }
                    }

                    markIndex = 0;
                    using (var m = new SolidBrush(gridLineColor1)) //创建画刷对象
                    {
                        //画水平线，小格处画点
                        for (float i = 0; i < allH; i += pixScale, markIndex++)
                        {
                            if (markIndex % 5 == 0)
                            {
                                graphic.DrawLine(pen, 0, i, allW, i);
                                markIndex = 0;
                                continue;
                            }
                            foreach (var x in vLines)
                            {
                                graphic.FillEllipse(m, x - 1, i - 1, 2, 2);
                            }
                        }
                    }
                }
            }
            return img;
        }

        /// <summary>
        /// 绘制采集用的背景网格，并返回大格线的位置（供 FennemexPicturebox 局部重绘网格）
        /// </summary>
        /// <param name="smallGridMarks">为 true 时小格位置也作为虚线标记返回</param>
        public static Bitmap DrawGridLines(int allW, int allH, out List<GridMark> xMarkList, out List<GridMark> yMarkList, bool smallGridMarks, float pixScale = SysConstants.PIX_SCALE)
        {
            // Marks are collected with the same pixScale stepping as the drawing, first for x and
            // then for y. The second constructor argument is true for positions that are not a
            // multiple of five steps, and Index is the mark's position in its list. Without
            // smallGridMarks, only big-grid positions are listed; with pixScale 4 and width 50,
            // the x marks are at 0, 20 and 40.
            xMarkList = new List<GridMark>();
            yMarkList = new List<GridMark>();
            var lists = new[] { xMarkList, yMarkList };
            var sizes = new[] { allW, allH };
            for (int n = 0; n < 2; n++)
            {
                int markIndex = 0;
                for (float i = 0; i < sizes[n]; i += pixScale, markIndex++)
                {
                    if (markIndex % 5 == 0 || smallGridMarks)
                    {
                        lists[n].Add(new GridMark(i, markIndex % 5 != 0) { Index = lists[n].Count });
                    }
                }
            }
            // The image itself comes from the plain overload.
            return DrawGridLines(allW, allH, pixScale);
        }

        /// <summary>
        /// 绘制报表和打印用的网格
        /// </summary>
        /// <param name="g">要绘制网格的GDI</param>
        /// <param name="gridRect">用于绘制网格的矩形区域</param>
        /// <param name="realGridRect">地质真正用于绘制网格的矩形</param>
        /// <param name="gap">毫米与像素缩放</param>
        /// <param name="sizeScale">线条粗细的缩放比例</param>
        /// <param name="isPrint">是否是打印用</param>
        public static void DrawGridForReport(Graphics g, Rectangle gridRect, out Rectangle realGridRect, float gap = SysConstants.PIX_SCALE, float sizeScale = 1,bool isPrint = false)
        {
            var c = CommonValues.ReportGridColor5; //网格大格的线条颜色
            var bc = CommonValues.ReportGridColor1; //网格小格的点颜色
            // For print with ReportGridStyle 1, drawing goes to DrawGridLinesForReport, which
            // draws full lines instead of dots and also sets realGridRect.
            if (isPrint && CommonValues.ReportGridStyle == 1)
            {
                DrawGridLinesForReport(g, gridRect, c, out realGridRect, gap, sizeScale);
                return;
            }
            //根据要绘制网格的区域与目标网格尺寸，算出真正的网格比例
            var verCount = (int) (gridRect.Height/(gap*5)); //大格子
            var horCount = (int) (gridRect.Width/(gap*5));
            var realW = horCount*gap*5;
            var realH = verCount*gap*5;
            //真正的区域：相对依赖左上角为(0,0)坐标
            var realRect = new RectangleF(gridRect.Left + (gridRect.Width - realW)/2,
                                          gridRect.Top,
                                          realW,realH);
            // Positions are accumulated in decimal, so repeatedly adding gap does not pile up
            // binary rounding error across many squares.
            var beginY = Convert.ToDecimal(realRect.Top);
            var beginX = Convert.ToDecimal(realRect.Left);
            var gapsInMarkGap = Convert.ToDecimal(gap*5); //一个大格子里面小格子间隔
            var gapsInGap = Convert.ToDecimal(gap); //小格子间隔
            
            //大格线条粗细与小格点的大小
            var outLineWidth = Math.Max(3f*sizeScale,1f);
            var dotSize = Math.Max(3f*sizeScale,1f);
            
            using (var mBrush = new SolidBrush(bc)) //创建画刷对象
            {
                using (var pen = new Pen(c, outLineWidth)) //实线
                {
                    //大格垂直线
                    for (var x = beginX; x < Convert.ToDecimal(realRect.Right + gap / 2); x += gapsInMarkGap)
                    {
                        g.DrawLine(pen, (float)x, realRect.Top, (float)x, realRect.Bottom);
                    }

                    int mark = 0;
                    // Rows step by one small gap. Every fifth row from the top is a big-grid line;
                    // every other row gets dots.
                    for (var y = beginY; y < Convert.ToDecimal(realRect.Bottom + gap / 2); y += gapsInGap, mark++)
                    {
                        if (mark % 5 == 0)
                        {
                            //大格水平线
                            g.DrawLine(pen, realRect.Left, (float)y, realRect.Right, (float)y);
                            mark = 0;
                            continue;
                        }
                        //小格处画点
                        for (var x = beginX; x + gapsInMarkGap < Convert.ToDecimal(realRect.Right + gap / 2); x += gapsInMarkGap)
                        {
                            for (int i = 1; i < 5; i++)
                            {
                                g.FillEllipse(mBrush, (float)(x + i * gapsInGap) - dotSize / 2, (float)y - dotSize / 2, dotSize, dotSize);
                            }
                        }
                    }
                }
            }
            // Returns the fitted area, truncated to whole pixels.
            realGridRect = Rectangle.Truncate(realRect);
        }


        /// <summary>
        /// 绘制网格线（背景为白色的网格图）
        /// </summary>
        /// <param name="g">要绘制网格的GDI</param>
        /// <param name="gridRect">用于绘制的矩形区域</param>
        /// <param name="gridColor">网格颜色</param>
        /// <param name="realGridRect">地质真正用于绘制网格的矩形</param>
        /// <param name="gap">毫米与像素缩放</param>
        /// <param name="sizeScale">线条粗细的缩放比例</param>
        public static void DrawGridLinesForReport(Graphics g, Rectangle gridRect,Color gridColor, out Rectangle realGridRect,
            float gap = SysConstants.PIX_SCALE, float sizeScale = 1)
        {
            //根据要绘制网格的区域与目标网格尺寸，算出真正的网格比例
            var verCount = (int)(gridRect.Height / (gap * 5)); //大格子
            var horCount = (int)(gridRect.Width / (gap * 5));
            var realW = horCount * gap * 5;
            var realH = verCount * gap * 5;
            //真正的区域：相对依赖左上角为(0,0)坐标
            var realRect = new RectangleF(gridRect.Left + (gridRect.Width - realW) / 2,
                                          gridRect.Top,
                                          realW, realH);
            var beginY = Convert.ToDecimal(realRect.Top);
            var beginX = Convert.ToDecimal(realRect.Left);
            // The incoming colour is passed through PubFuns.GetColorPlus before both pens are made
            // from it.
            gridColor = PubFuns.GetColorPlus(gridColor, 0, -30, -30, -30);

            var gapsInGap = Convert.ToDecimal(gap); //小格子间隔
            //线条粗细，主方格线粗，方格子真细
            var outLineWidth = Math.Max(3f * sizeScale, 1f);
            var pldLineWidth = Math.Max(1f * sizeScale, 1f);

            int mark = 0;
            using (var thinPen = new Pen(gridColor, pldLineWidth)) //实线
            {
                using (var pen = new Pen(gridColor, outLineWidth))
                {
                    // Every small gap gets a full-length line. mark restarts at each multiple of
                    // five, so the thick pen lands on every fifth line counted from the left edge.
                    // The half-gap margin includes the closing edge line.
                    for (var x = beginX; x < Convert.ToDecimal(realRect.Right + gap / 2); x += gapsInGap, mark++)
                    {
                        if (mark % 5 == 0)
                        {
                            g.DrawLine(pen, (float)x, realRect.Top, (float)x, realRect.Bottom);
                            mark = 0;
                        }
                        else
                        {
                            g.DrawLine(thinPen, (float)x, realRect.Top, (float)x, realRect.Bottom);
                        }
                    }

                    // mark restarts here, so rows are counted from the top edge independently of
                    // the column count.
                    mark = 0;
                    for (var y = beginY; y < Convert.ToDecimal(realRect.Bottom + gap / 2); y += gapsInGap, mark++)
                    {
                        if (mark % 5 == 0)
                        {
                            g.DrawLine(pen, realRect.Left, (float)y, realRect.Right, (float)y);
                            mark = 0;
                        }
                        else
                        {
                            g.DrawLine(thinPen, realRect.Left, (float)y, realRect.Right, (float)y);
                        }
                    }
                }
            }
            realGridRect = Rectangle.Truncate(realRect);
        }
        #endregion

        #region private functions

        /// <summary>
        /// Strokes the points as one polyline and, when pacing display is on, draws a vertical
        /// marker at each pacing X. On screen the line is lime green with white markers; forReport
        /// switches both to CommonValues.ReportWaveColor. Fewer than two points draws nothing,
        /// markers included. Every call in this file passes offsetX 0.
        /// </summary>
        private void drawPointLines(Graphics g, List<PointF> points, List<float> pacePos, float offsetX, float gain, bool forReport = false)
        {
            var lineColor = Color.LimeGreen; //无论如何都是绿色
            var txLineColor = Color.White; //起搏线颜色
            if (forReport)
            {
                lineColor = CommonValues.ReportWaveColor;
                txLineColor = lineColor;
            }
            if (points.Count > 1)
            {
                using (var d = new Pen(lineColor, 1.5f))
                {
                    // Each point goes through Offset(offsetX, 0) into an array so one DrawLines
                    // call draws the whole line. The markers add the same offsetX to their X.
                    PointF[] plist = new PointF[points.Count];
                    for (int p = 0; p < points.Count; p++)
                    {
                        PointF pl = points[p].Offset(offsetX, 0);
                        plist[p] = pl;
                    }
                    g.DrawLines(d, plist);
                }
                if (_isPaceOn && pacePos != null)
                {
                    using (Pen txpen = new Pen(txLineColor))
                    {
                        // Markers run from y = 3 downward by PaceBoostHeight * PIX_SCALE. This
                        // always uses PIX_SCALE, not the pixScale passed to Render.
                        var basey = 3f;
                        float boostHeight = CommonValues.PaceBoostHeight * SysConstants.PIX_SCALE;

                        foreach (float f in pacePos)
                            g.DrawLine(txpen, offsetX + f, basey, offsetX + f, basey + boostHeight);
                    }
                }

            }
        }

        #region IDisposable Members
        /// <summary>
        /// With isDisposing false, nothing is released. Otherwise the Graphics is disposed before
        /// the bitmap it draws on, and then BaseGridImage; each field is nulled, so a second call
        /// does nothing. BaseGridImage is disposed even though it is assigned from outside, so any
        /// bitmap stored there belongs to the canvas.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!isDisposing)
                return;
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
            //需要将将回收的网格图片也释放掉
            if (BaseGridImage != null)
            {
                BaseGridImage.Dispose();
                BaseGridImage = null;
            }
            return;
        }
        #endregion
        #endregion

        #region 构造函数
        static EcgCanvas()
        {
            // Creates the single lock object shared by all instances.
            _lockObj = new object();
        }
        #endregion

        #region 字段
        /// <summary>
        /// Created in the constructor from Image and used by Init, Render and RenderNext. It is
        /// null after Dispose.
        /// </summary>
        private Graphics _graphic;
        /// <summary>
        /// Because it is static, the lock in the List-based RenderNext overloads serializes calls
        /// across every EcgCanvas rather than per canvas.
        /// </summary>
        static object _lockObj;
        #endregion

        #region DLL Import
        /// <summary>
        /// P/Invoke binding for the gdi32 BitBlt function, which copies a rectangle of pixels from
        /// one device context to another.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "BitBlt")]
        static extern bool BitBlt(
            IntPtr hdcDest,    // handle to destination DC
            int nXDest,    // x-coord of destination upper-left corner
            int nYDest,    // y-coord of destination upper-left corner
            int nWidth,    // width of destination rectangle
            int nHeight,    // height of destination rectangle
            IntPtr hdcSrc,    // handle to source DC
            int nXSrc,    // x-coordinate of source upper-left corner
            int nYSrc,    // y-coordinate of source upper-left corner
            int dwRop    // source copy-mode
            );
        #endregion
    }
}
