/*
 * Paints ToolStrip item backgrounds. On an extended strip, button and drop-down button backgrounds
 * are skipped entirely for items whose names are in its disabled set. Otherwise they are filled
 * with a colour derived from the item's back colour when selected and under the mouse, and left to
 * the professional renderer in other cases. Menu item backgrounds are always filled with one of
 * two fixed brushes.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Component.Controls;
using Fennemex.Utilities;

namespace Fennemex.Component
{
    // 这个类用来获取渲染ToolStrip的渲染器
    public class ToolStripBackcolorRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            var rect = new Rectangle(Point.Empty, e.Item.Size);
            // For a disabled item nothing is painted, neither the highlight nor the default
            // background.
            if (e.ToolStrip is ToolStripEx toolstrip)
            {
                if (toolstrip.DisabledItems.Count > 0)
                {
                    if (toolstrip.DisabledItems.Contains(e.Item.Name))
                    {
                        return;
                    }
                }
            }

            // 当鼠标在选中的item上，背景色调整30,30,30，否则使用默认渲染
            Point currentPos = e.ToolStrip.PointToClient(Control.MousePosition);
            if (e.Item.Bounds.Contains(currentPos) && e.Item.Selected)
            {
                var brush = new SolidBrush(PubFuns.GetColorPlus(e.Item.BackColor, 0, 30, 30, 30));
                try
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
                finally
                {
                    brush?.Dispose();
                }
                return;
            }

            // Reached when the item is not hovered or not selected.
            base.OnRenderButtonBackground(e);
        }

        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            var toolstrip = e.ToolStrip as ToolStripEx;
            if (toolstrip != null)
            {
                if (toolstrip.DisabledItems.Count > 0)
                {
                    if (toolstrip.DisabledItems.Contains(e.Item.Name))
                    {
                        return;
                    }
                }
            }

            var rect = new Rectangle(Point.Empty, e.Item.Size);
            var currentPos = e.ToolStrip.PointToClient(Control.MousePosition);
            SolidBrush brush;
            // A selected or pressed drop-down never reaches the base renderer: under the mouse it
            // gets the 30 variant, otherwise the 15 variant, for example when it stays pressed
            // after the pointer leaves.
            if (e.Item.Selected || e.Item.Pressed)
            {
                if (e.Item.Bounds.Contains(currentPos))
                {
                    brush = new SolidBrush(PubFuns.GetColorPlus(e.Item.BackColor, 0, 30, 30, 30));
                    try
                    {
                        e.Graphics.FillRectangle(brush, rect);
                    }
                    finally
                    {
                        brush?.Dispose();
                    }
                    return;
                }
                brush = new SolidBrush(PubFuns.GetColorPlus(e.Item.BackColor, 0, 15, 15, 15));
                try
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
                finally
                {
                    brush?.Dispose();
                }

                return;
            }

            base.OnRenderDropDownButtonBackground(e);
        }

        /// <summary>
        /// Menu items never use the base renderer and the disabled list is not checked here;
        /// selection alone picks the colour, with no mouse position test.
        /// </summary>
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            if (e.Item.Selected)
            {
                var rect = new Rectangle(Point.Empty, e.Item.Size);
                e.Graphics.FillRectangle(Brushes.ForestGreen, rect);
            }
            else
            {
                var rect = new Rectangle(Point.Empty, e.Item.Size);
                e.Graphics.FillRectangle(Brushes.LightSteelBlue, rect);
            }
        }
    }
}
