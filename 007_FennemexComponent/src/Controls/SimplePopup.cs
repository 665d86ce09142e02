/*
 * A GroupBox-based popup with two 16x16 image buttons in its top-right corner, one for confirm and
 * one for cancel. Clicking either button stores a DialogResult, passes it to an optional callback,
 * then hides the popup. Render places the popup just below a target control and lifts it above its
 * siblings. CtrlSize keeps a control inside its parent's client area, but SizeSet applies that
 * limit only at the moment it is assigned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Fennemex.Component.Controls
{
    /// <summary>
    /// 简单弹出框
    /// </summary>
    public class SimplePopup : GroupBox
    {
        #region 属性

        #region WinResult(窗口返回值)
        /// <summary>
        /// 窗口返回值
        /// </summary>
        private DialogResult _WinResult;
        /// <summary>
        /// Keeps the result of the last button click. It stays DialogResult.None, the enum's
        /// default value, until a button is clicked.
        /// </summary>
        [Browsable(false)]//不让其显示属性设置界面中
        public DialogResult WinResult
        {
            get
            {
                return _WinResult;
            }
            set
            {
                _WinResult = value;
            }
        }
        #endregion
        #region OpCallBack(执行操作后回调方法)
        /// <summary>
        ///  执行操作后回调方法
        /// </summary>
        public Action<DialogResult> OpCallBack;
        #endregion

        #endregion

        /// <summary>
        /// 位置约束：弹出框须留在所属窗体内
        /// </summary>
        public CtrlSize SizeSet
        {
            get { return _sizeSet; }
            set
            {
                _sizeSet = value;
                // The limit runs only on assignment. Assigning null stores it without applying
                // anything, and later moves made by Render are not limited again.
                _sizeSet?.Apply();
            }
        }
        private CtrlSize _sizeSet;

        /// <summary>
        /// 在目标控件正下方显示，置于最上层
        /// </summary>
        public void Render(Control target)
        {
            if (this.Parent != null)
            {
                // The target's bottom-left corner (0, Height) is converted to screen coordinates
                // and then into the parent's client coordinates. This lines the popup's top edge
                // up with the target's bottom edge even when the two controls sit in different
                // containers. Without a Parent the location stays as it is.
                this.Location = this.Parent.PointToClient(target.PointToScreen(new Point(0, target.Height)));
            }
            this.BringToFront();
        }

        #region 构造函数

        public SimplePopup()
        {
            this.InitializeComponent();
        }

        #endregion

        #region 窗口绘制

        /// <summary>
        /// 重写绘制事件
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }
        #endregion

        #region 事件处理

        #region 控件创建完毕事件

        /// <summary>
        /// 控件创建完毕事件
        /// </summary>
        protected override void OnCreateControl()
        {
            // The buttons are built here rather than in the constructor, so each is placed against
            // the Width the popup has when it is created. For a Width of 200, cancel goes to x=184
            // and ok goes to 184-16-4=164. Neither button is anchored, so resizing the popup later
            // does not move them.
            base.OnCreateControl();
            //初始化ok按钮
            PictureBox pictureBox1 = new PictureBox();
            pictureBox1.Image = Fennemex.Component.Properties.Resources.ok16;
            pictureBox1.Width = 16;
            pictureBox1.Height = 16;
            //初始化cancel按钮
            PictureBox pictureBox2 = new PictureBox();
            pictureBox2.Image = Fennemex.Component.Properties.Resources.cancel16;
            pictureBox2.Width = 16;
            pictureBox2.Height = 16;
            this.Controls.Add(pictureBox1);
            this.Controls.Add(pictureBox2);
            pictureBox2.Location = new Point(this.Width - pictureBox2.Width, 0);
            // Both buttons sit at y=0 in the GroupBox's own coordinates, on the same row as its
            // caption.
            pictureBox1.Location = new Point(pictureBox2.Left - pictureBox1.Width - 4, 0);
            pictureBox1.Click += new EventHandler(pictureBox1_Click);
            pictureBox2.Click += new EventHandler(pictureBox2_Click);
            pictureBox1.Paint += new PaintEventHandler(PictureBox_Paint);
            pictureBox2.Paint += new PaintEventHandler(PictureBox_Paint);
            pictureBox1.MouseEnter += new EventHandler(PictureBox_MouseEnter);
            pictureBox2.MouseEnter += new EventHandler(PictureBox_MouseEnter);
            pictureBox1.MouseLeave += new EventHandler(PictureBox_MouseLeave);
            pictureBox2.MouseLeave += new EventHandler(PictureBox_MouseLeave);
        }

        #endregion

        #region Picbox创建辅助模块
        /// <summary>
        /// 鼠标指向带picture上方使picture变色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PictureBox_MouseEnter(object sender, System.EventArgs e)
        {
            (sender as PictureBox).BackColor = SystemColors.ScrollBar;
        }
        /// <summary>
        /// 鼠标离开带picture上方使picture恢复
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PictureBox_MouseLeave(object sender, System.EventArgs e)
        {
            (sender as PictureBox).BackColor = SystemColors.Control;
        }

        private void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(Color.DarkGray, 1))
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                // DrawRectangle covers width+1 by height+1 pixels, so subtracting 1 keeps the
                // right and bottom dashed edges inside the clip area.
                e.Graphics.DrawRectangle(pen, 0, 0, e.ClipRectangle.Width - 1, e.ClipRectangle.Height - 1);
            }
        }
        #endregion

        #region 按钮单击事件
        /// <summary>
        /// 保存操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // The result is set before the callback runs, so the callback's argument matches
            // WinResult. Hide comes last, so the callback still runs while the popup is visible.
            WinResult = (DialogResult.OK);
            OpCallBack?.Invoke(WinResult);
            this.Hide();
        }

        /// <summary>
        /// 取消操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            // Works the same way as the ok handler, but records Cancel.
            WinResult = (DialogResult.Cancel);
            OpCallBack?.Invoke(WinResult);
            this.Hide();
        }
        #endregion

        /// <summary>
        /// 对象资源释放
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The container comes from InitializeComponent, and nothing is added to it in this
            // class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 控件注册
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// 组件清单
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

    }

    /// <summary>
    /// 控件位置约束：ctrl距其父控件右边、下边至少留出marginX、marginY（refCtrl为参照控件）
    /// </summary>
    public class CtrlSize
    {
        /// <summary>
        /// The control to move, a reference control that is stored but never read, and the smallest
        /// gaps to leave from the parent's right and bottom edges.
        /// </summary>
        private readonly Control _ctrl;
        private readonly Control _refCtrl;
        private readonly int _marginX;
        private readonly int _marginY;

        public CtrlSize(Control ctrl, Control refCtrl, int marginX, int marginY)
        {
            _ctrl = ctrl;
            _refCtrl = refCtrl;
            _marginX = marginX;
            _marginY = marginY;
        }

        public void Apply()
        {
            var parent = _ctrl.Parent;
            // A control that has no parent yet is left where it is, so the limit has no effect
            // before the control is added to a container.
            if (parent == null)
            {
                return;
            }
            // Math.Min only pulls the control left or up. For a client width of 300, a control
            // width of 100, a marginX of 10 and a Left of 250, x becomes min(250, 190), which is
            // 190.
            int x = Math.Min(_ctrl.Left, parent.ClientSize.Width - _ctrl.Width - _marginX);
            int y = Math.Min(_ctrl.Top, parent.ClientSize.Height - _ctrl.Height - _marginY);
            // When the control plus its margin is wider or taller than the parent, Max(0, …) pins
            // it to the left or top edge, and the margin is then not kept.
            _ctrl.Location = new Point(Math.Max(0, x), Math.Max(0, y));
        }
    }
}
