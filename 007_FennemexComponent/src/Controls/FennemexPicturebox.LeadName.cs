/*
 * Sets up the picture box's render list and reusable pens, and draws each canvas's lead name.
 * drawLeadName measures the name with the control's Font and draws it only when the repaint
 * rectangle overlaps that box; it does nothing when the canvas has no lead.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fennemex.Common;

namespace Fennemex.Component.Controls
{
    public partial class FennemexPicturebox
    {
        public FennemexPicturebox()
        {
            InitializeComponent();

            _renderInfo = new List<RenderUnitInfo>();
            _solidPen = new Pen(SysConstants.SAMPLE_GRID_COLOR);
            // GDI+ scales DashPattern entries by the pen width, here 0.5.
            _dashPen = new Pen(SysConstants.SAMPLE_GRID_COLOR, 0.5f) { DashPattern = new[] { 1f, 2.7795f, 1f, 2.7795f } };
            _pointPen = new Pen(Color.LimeGreen, 1.5f);
        }

        /// <summary>
        /// 在画布左上角写导联名；局部重绘时只在重绘区域盖到导联名时才重写
        /// </summary>
        private void drawLeadName(Graphics g, EcgCanvas canvas, Rectangle rect)
        {
            if (canvas.CurLead == null) return;
            Point pos = new Point(canvas.Location.X + 3, canvas.Location.Y + 3);
            if (rect.IntersectsWith(new Rectangle(pos, TextRenderer.MeasureText(canvas.CurLead.RealName, Font))))
                g.DrawString(canvas.CurLead.RealName, Font, Brushes.White, pos);
        }
    }
}
