/*
 * Holds one render unit's drawing state: a client and a point rectangle, a cached image, a point
 * list, the canvas it belongs to, an on/off lead status and a color that defaults to lime green.
 * Reset clears the geometry and points and disposes the image so the object can be reused. Dispose
 * releases only the image and leaves the points, canvas and other values as they were.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Fennemex.Common
{
    public class RenderUnitInfoAdv : IDisposable
    {
        System.Drawing.RectangleF _clientRect;
        public System.Drawing.RectangleF ClientRect { get { return _clientRect; } set { _clientRect = value; } }

        System.Drawing.RectangleF _pointRect;
        public System.Drawing.RectangleF PointRect { get { return _pointRect; } set { _pointRect = value; } }

        System.Drawing.Image _pointImage;
        public System.Drawing.Image PointImage { get { return _pointImage; } set { _pointImage = value; } }

        List<PointF> _points;
        public List<PointF> Points { get { return _points; } set { _points = value; } }

        EcgCanvasAdv _baseCanvas;
        public EcgCanvasAdv BaseCanvas { get { return _baseCanvas; } set { _baseCanvas = value; } }

        bool _leadStatus;
        public bool LeadStatus { get { return _leadStatus; } set { _leadStatus = value; } }

        Color _leadColor;
        public Color LeadColor { get { return _leadColor; } set { _leadColor = value; } }

        public RenderUnitInfoAdv(EcgCanvasAdv canvas)
        {
            _points = new List<PointF>();
            _leadColor = System.Drawing.Color.LimeGreen;

            BaseCanvas = canvas;
        }

        /// <summary>
        /// Reset keeps the same Points list object, so callers holding a reference see it emptied;
        /// LeadStatus, LeadColor and BaseCanvas are not changed.
        /// </summary>
        public void Reset()
        {
            ClientRect = System.Drawing.Rectangle.Empty;
            PointRect = System.Drawing.Rectangle.Empty;
            Points.Clear();
            if (PointImage != null)
                PointImage.Dispose();
            PointImage = null;
        }


        #region 实现IDisposable接口

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            // Within this class only Dispose() calls this method, always with true; the false path
            // returns without disposing the image.
            if (!isDisposing)
                return;

            if(this.PointImage != null)
                this.PointImage.Dispose();

            this.PointImage = null;
        }

        #endregion
    }
}
