/*
 * Gives each ComboBox nested in the container a tooltip with its current text, but only while that
 * text is too wide to be seen in full. setComboBoxTooltips is called from OnLoad; it also widens
 * each drop-down list to its widest item and hooks SelectedIndexChanged, so shouldShowTip is
 * checked again on each selection change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.Component.Controls;

namespace Workstation.Base
{
    /// <summary>
    /// 正常加载时，执行OnLoad方法；外层tab页先加载且显示时，如果有子menu未加载，会加载第一个tab页产生的数据。
    /// 加载完成后再切一次tab页执行OnVisibleChanged方法。tab页隐藏时执行，可能不用处理
    /// </summary>
    public partial class UnifiedContainer : UserControl
    {
        private void setComboBoxTooltips()
        {
            foreach (var cbx in Fennemex.Common.CommonFuns.RetriveSubControls<ComboBox>(this, false, false))
            {
                // FennemexComboBox is left out of the drop-down widening and keeps its own width;
                // the tooltip is still wired up.
                if (!(cbx is FennemexComboBox))
                {
                    cbx.DropDownWidth = CommonFuns.GetMaxWidthOfComboxItems(cbx, 0);
                }
                cbx.SelectedIndexChanged += new EventHandler(cbx_SelectedIndexChanged);
                // The handler is run once by hand so the tooltip already matches the initial
                // selection before any change event fires.
                cbx_SelectedIndexChanged(cbx, null);
            }
        }

        private void cbx_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            ComboBox cbx = sender as ComboBox;
            if (cbx.Enabled && this.shouldShowTip(cbx))
            {
                this.toolTip1.SetToolTip(cbx, cbx.Text);
            }
            else
            {
                // An empty string removes the tooltip.
                this.toolTip1.SetToolTip(cbx, "");
            }
        }

        private bool shouldShowTip(ComboBox cbx)
        {
            bool tooWide = false;
            using (Graphics g = cbx.CreateGraphics())
            {
                g.PageUnit = GraphicsUnit.Pixel;
                Size size = TextRenderer.MeasureText(g, cbx.Text, cbx.Font);
                // Non-Simple styles lose 16 px to the drop-down button and Simple loses 2 px of
                // border. For example, a 120 px DropDown box leaves 104 px, so text measuring 110
                // px gets a tooltip.
                int availableWidth = (cbx.DropDownStyle != ComboBoxStyle.Simple) ? (cbx.Width - 16) : (cbx.Width - 2);
                if (size.Width > availableWidth)
                {
                    tooWide = true;
                }
            }
            return tooWide;
        }
    }
}
