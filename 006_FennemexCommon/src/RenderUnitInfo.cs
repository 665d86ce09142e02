/*
 * Bundles the values used to draw a trace on an EcgCanvas: client and point rectangles, a cached
 * image, plotted points, pace positions, colour, scan speed and gain. Reset empties the rectangles
 * and point list and disposes and drops the image so the same object can be refilled. Dispose
 * follows the standard dispose pattern and releases only the image. Pace positions, colour, speed,
 * gain, status and canvas survive both calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Fennemex.Common
{
    public class RenderUnitInfo : System.IDisposable
    {
        private System.Drawing.Rectangle clientRect;
        public System.Drawing.Rectangle ClientRect
        {
            set { clientRect = value; }
            get { return clientRect; }
        }

        private System.Drawing.RectangleF pointRect;
        public System.Drawing.RectangleF PointRect
        {
            set { pointRect = value; }
            get { return pointRect; }
        }

        /// <summary>
        /// An image assigned here is disposed by Reset and by Dispose, so this object owns it from
        /// then on.
        /// </summary>
        private System.Drawing.Image pointImage;
        public System.Drawing.Image PointImage
        {
            set { pointImage = value; }
            get { return pointImage; }
        }

        /// <summary>
        /// The setter swaps the list reference. Reset clears whichever list is current at that
        /// time.
        /// </summary>
        private List<PointF> points = new List<PointF>();
        public List<PointF> Points
        {
            set { points = value; }
            get { return points; }
        }

        /// <summary>
        /// Reset does not clear this list, so earlier positions remain until the caller clears or
        /// replaces it.
        /// </summary>
        private List<float> pacePositions = new List<float>();
        public List<float> PacePositions
        {
            set { pacePositions = value; }
            get { return pacePositions; }
        }

        private EcgCanvas canvas = null;
        public EcgCanvas BaseCanvas
        {
            set { canvas = value; }
            get { return canvas; }
        }

        private bool lead_status = false;
        public bool LeadStatus
        {
            set { lead_status = value; }
            get { return lead_status; }
        }

        private System.Drawing.Color leadColor = System.Drawing.Color.LimeGreen;
        public System.Drawing.Color LeadColor
        {
            set { leadColor = value; }
            get { return leadColor; }
        }

        private float scanSpeed = 25;
        public float ScanSpeed
        {
            set { scanSpeed = value; }
            get { return scanSpeed; }
        }

        private float gain = 10;
        public float Gain
        {
            set { gain = value; }
            get { return gain; }
        }

        /// <summary>
        /// Only the canvas is set here. All other members keep their field initialisers.
        /// </summary>
        public RenderUnitInfo(EcgCanvas canvas)
        {
            BaseCanvas = canvas;
        }

        public void Reset()
        {
            ClientRect = System.Drawing.Rectangle.Empty;
            // Rectangle.Empty converts implicitly to RectangleF, giving a zero-sized rectangle at
            // the origin.
            PointRect = System.Drawing.Rectangle.Empty;
            Points.Clear();
            // The null check covers an image that was never assigned or was already released by an
            // earlier Reset or Dispose.
            if (PointImage != null)
                PointImage.Dispose();
            PointImage = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <param name="isDisposing">是否由成员函数通过程序调用此释放方法(true,可引用托管或非托管资源),否则由垃圾收集器释放(false, 只可引用非托管资源)</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Only the true path does any work; the false path releases nothing. Nulling the image
            // makes a second Dispose call harmless.
            if (isDisposing)
            {
                if (PointImage != null)
                {
                    PointImage.Dispose();
                    PointImage = null;
                }
            }
        }
    }
}
