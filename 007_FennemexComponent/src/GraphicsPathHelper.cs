/*
 * Builds a closed GraphicsPath outlining a rectangle with the chosen corners rounded, for callers
 * to fill or draw. Each rounded corner is a quarter arc in a radius-by-radius box inside the
 * rectangle. GraphicsPath joins consecutive segments of a figure with straight lines, so the edges
 * between arcs come for free. CloseFigure then seals the outline.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Fennemex.Component
{
    public class GraphicsPathHelper
    {
        /// <summary>
        /// radius is the width and height of each arc's bounding box, so the visible corner radius
        /// is half of it. correctionVal pulls the right and bottom edges inward: rect (0,0,100,50),
        /// radius 20 and correction 1 put the top-right arc box at x = 100 - 20 - 1 = 79.
        /// </summary>
        public static GraphicsPath CreatePath(Rectangle rect, int radius, RoundStyle style, int correctionVal = 0)
        {
            var path = new GraphicsPath();

            switch (style)
            {
                case RoundStyle.All:
                    // Arcs run clockwise from the top-left corner (180° to 270°), so each arc ends
                    // where the line to the next one begins.
                    path.AddArc(rect.X, rect.Y, radius, radius, 180, 90);
                    path.AddArc(rect.Right - radius - correctionVal, rect.Y, radius, radius, 270, 90);
                    path.AddArc(rect.Right - radius - correctionVal, rect.Bottom - radius - correctionVal, radius, radius, 0, 90);
                    path.AddArc(rect.X, rect.Bottom - radius - correctionVal, radius, radius, 90, 90);
                    break;
                case RoundStyle.None:                                  
                    path.AddRectangle(rect);
                    break;
                case RoundStyle.Bottom:
                    path.AddArc(rect.Right - radius - correctionVal, rect.Bottom - radius - correctionVal, radius, radius, 0, 90);
                    path.AddArc(rect.X, rect.Bottom - radius - correctionVal, radius, radius, 90, 90);
                    path.AddLine(rect.X, rect.Y, rect.Right - correctionVal, rect.Y);
                    break;
                case RoundStyle.Top:
                    path.AddArc(rect.X, rect.Y, radius, radius, 180, 90);
                    path.AddArc(rect.Right - radius - correctionVal, rect.Y, radius, radius, 270, 90);
                    // Only the top corners are rounded here. The bottom edge is one line drawn
                    // right to left, so it continues the path from the top-right arc.
                    path.AddLine(rect.Right - correctionVal, rect.Bottom - correctionVal, rect.X, rect.Bottom - correctionVal);
                    break;
                case RoundStyle.Left:
                    path.AddArc(rect.X, rect.Y, radius, radius, 180, 90);
                    path.AddLine(rect.Right - correctionVal, rect.Y, rect.Right - correctionVal, rect.Bottom - correctionVal);
                    path.AddArc(rect.X, rect.Bottom - radius - correctionVal, radius, radius, 90, 90);
                    break;

                case RoundStyle.Right:
                    path.AddArc(rect.Right - radius - correctionVal, rect.Y, radius, radius, 270, 90);
                    path.AddArc(rect.Right - radius - correctionVal, rect.Bottom - radius - correctionVal, radius, radius, 0, 90);
                    path.AddLine(rect.X, rect.Bottom - correctionVal, rect.X, rect.Y);
                    break;
                // Any other style value leaves the path with no figure.
                default:
                    break;
            }

            path.CloseFigure();
            return path;
        }
    }
}
