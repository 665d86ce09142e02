/*
 * Same lead-name drawing as FennemexPicturebox: white text 3 px inside the canvas corner, skipped
 * when the canvas has no lead or the repaint rectangle misses the measured text box.
 */
using System.Drawing;
using System.Windows.Forms;
using Fennemex.Common;

namespace Fennemex.Component.Controls
{
    public partial class FennemexWaveBox
    {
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
