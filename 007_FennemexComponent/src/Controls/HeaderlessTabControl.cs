/*
 * Hides a WinForms TabControl's tab headers and paints its own background. The constructor turns
 * on user painting and owner-drawn tabs. The ApplyHeaderlessStyle setter either reapplies those
 * styles with flat, fixed-size, near-zero tabs or turns user painting off. OnPaintBackground reads
 * the flag on each paint.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fennemex.Component.Controls
{
    /// <summary>
    /// 隐藏了Tab标签的通用TabControl
    /// </summary>
    public class HeaderlessTabControl : TabControl
    {
        /// <summary>
        /// Backing flag for ApplyHeaderlessStyle; the constructor sets it to true.
        /// </summary>
        private bool _tabHeaderless;
        /// <summary>
        /// 获取或设置是否启用了Tab标签头隐藏模式
        /// </summary>
        [DefaultValue(true)]
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("是否应用Tab标签头隐藏模式")]
        public bool ApplyHeaderlessStyle
        {
            get
            {
                return _tabHeaderless;
            }
            set
            {
                _tabHeaderless = value;
                // Turning the flag off only clears UserPaint; the other styles and tab settings
                // set below stay in place.
                if(_tabHeaderless)
                {
                    this.SetStyle(ControlStyles.UserPaint
                        | ControlStyles.AllPaintingInWmPaint
                        | ControlStyles.DoubleBuffer, true);
                    this.DrawMode = TabDrawMode.OwnerDrawFixed;
                    this.Appearance = TabAppearance.FlatButtons;
                    this.SizeMode = TabSizeMode.Fixed;
                    // A zero-width, one-pixel-high item size, with fixed sizing and flat buttons,
                    // shrinks the tab strip to almost nothing.
                    this.ItemSize = new Size(0, 1);
                }
                else
                    this.SetStyle(ControlStyles.UserPaint, false);
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public HeaderlessTabControl()
            : base()
        {
            _tabHeaderless = true;
            this.SetStyle(ControlStyles.UserPaint
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.DoubleBuffer, true);
            this.DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            if (_tabHeaderless)
            {
                // The outline is 3 pixels smaller than the control, so a 200x100 control gets a
                // 197x97 border from the origin.
                var tp = new Rectangle(0, 0, this.Width - 3, this.Height - 3);
                var g = pevent.Graphics;
                // FindForm returns null when the control is not yet on a form, so the control's
                // own BackColor is used in that case.
                Form form = this.FindForm();
                using (SolidBrush Bkbrush = new SolidBrush(form != null ? form.BackColor : this.BackColor))
                {
                    // Fills the whole control, covering what the base background painted.
                    g.FillRectangle(Bkbrush, 0, 0, this.Size.Width, this.Size.Height);
                }
                g.DrawRectangle(Pens.WhiteSmoke, tp);
            }
        }
    }
}
