/*
 * Shows a dialog that can have a header bar, an optional corner grip and a dimmed snapshot laid
 * over its owner while it runs modally. ShowDialogEx is the entry point: it turns on a
 * UnifiedContainer owner's shadow layer, and FormClosing turns it off again, so the two calls pair
 * up. Load and every SizeChanged reapply disableMaxControlBox unless maximizing is allowed or the
 * form is borderless. Shown records the starting window state, which Activated restores, and
 * WndProc filters some messages while the form is maximized with a border.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Fennemex.Utilities;


namespace Workstation.Base
{
    public class BaseDialogForm : BaseForm
    {
        #region ----------变量定义----------

        /// <summary>
        /// When true, disableMaxControlBox and the WndProc filters both leave the form alone.
        /// </summary>
        private bool _allowMaxsize;
        /// <summary>
        /// Set by ShowDialogEx and read in FormClosing to switch the owner's shadow layer off.
        /// </summary>
        private IWin32Window _owner;
        /// <summary>
        /// Window state captured in Shown; Activated restores it if it was Maximized.
        /// </summary>
        private FormWindowState _originalState;
        /// <summary>
        /// Stays false until Shown runs, so Activated ignores activations before the first display.
        /// </summary>
        private bool _isShown;
        #endregion
        
        #region ----------构造方法----------
        /// <summary>
        /// A call with no arguments binds here rather than to the optional-parameter overload; a
        /// zero-height header leaves the designer's hidden bar taking no space.
        /// </summary>
        public BaseDialogForm()
        {
            InitializeComponent();
            _allowMaxsize = false;
            tlpTop.Height = 0;
        }

        public BaseDialogForm(bool allowMaxsize = false)
        {
            InitializeComponent();
            _allowMaxsize = allowMaxsize;
            tlpTop.Height = 0;
        }

        /// <summary>
        /// Makes the form borderless with a visible 45-pixel header. Because the form is
        /// borderless, disableMaxControlBox returns early for it.
        /// </summary>
        public BaseDialogForm(string tip, string title, bool allowMaxsize = false)
        {
            InitializeComponent();
            _allowMaxsize = allowMaxsize;
            lblTip.Text = tip;
            lblTitle.Text = title;
            FormBorderStyle = FormBorderStyle.None;
            tlpTop.Visible = true;
            tlpTop.Height = 45;
        }
        #endregion

        #region 处理自定义对话框的特殊绘制  +DialogResult ShowDialogEx(IWin32Window owner, bool canResize = false, bool showLayer = false)
        /// <summary>
        /// 处理自定义对话框的特殊绘制
        /// </summary>
        public DialogResult ShowDialogEx(IWin32Window owner, bool canResize = false, bool showLayer = false)
        {
            Form ownerForm;
            PictureBox pb = null;
            Bitmap bmp = null;
            // Kept so FormClosing can reach the same owner when the dialog closes.
            _owner = owner;
            DialogResult result = DialogResult.None;

            if (owner != null)
            {
                if (owner is UnifiedContainer)
                {
                    (owner as UnifiedContainer).DisplayShadowLayer?.Invoke(true);
                }
            }

            if (canResize)
            {
                picBox.Visible = true;
            }

            // An owner that is not a Form falls through to the ownerless ShowDialog at the end.
            ownerForm = owner as Form;
            if (ownerForm != null)
            {
                result = DialogResult.None;
                // Returns DialogResult.None without showing the dialog when the owner form has no
                // window handle yet.
                if (!ownerForm.IsHandleCreated)
                {
                    return result;
                }

                if (showLayer)
                {
                    pb = new PictureBox();
                    var size = ownerForm.ClientSize;
                    // The snapshot is drawn into the owner's client-sized bitmap, and
                    // PubFuns.GetTransparentImage gets it with 0.4; its result covers the owner's
                    // client area, on top, for as long as the modal call blocks.
                    bmp = new Bitmap(size.Width, ownerForm.ClientSize.Height);
                    try
                    {
                        ownerForm.DrawToBitmap(bmp, new Rectangle(0, 0, ownerForm.Width, ownerForm.Height));
                        var image = PubFuns.GetTransparentImage(bmp, .4F);
                        ownerForm.Controls.Add(pb);
                        pb.Size = ownerForm.ClientSize;
                        pb.Image = image;
                        pb.Visible = true;
                        pb.BringToFront();
                        result = this.ShowDialog(owner);
                        // Runs only after ShowDialog returns, so the overlay stays for exactly the
                        // dialog's lifetime.
                        ownerForm.Controls.Remove(pb);
                    }
                    finally
                    {
                        // Only the snapshot bitmap is disposed here; the image built from it is
                        // left on the picture box.
                        if (bmp != null)
                        {
                            bmp.Dispose();
                        }
                    }
                }
                else
                {
                    result = this.ShowDialog(owner);
                }

                // Gives focus back to the owner after the modal loop ends.
                ownerForm.Activate();
                return result;
            }
            return this.ShowDialog();
        }
        #endregion

        #region 窗体对象正在载入  #BaseDialogForm_Load(object sender, EventArgs e)

        private void BaseDialogForm_Load(object sender, EventArgs e)
        {
            this.DoubleBuffered = true;//设置本窗体

            // Pressing on either label gets the same handling as pressing on the header panel
            // around them.
            lblTip.MouseDown += tlpTop_MouseDown;
            lblTitle.MouseDown += tlpTop_MouseDown;
            
            // Reading Handle inside this call creates the native window if it does not exist yet.
            this.disableMaxControlBox();
        }
        #endregion

        #region 窗体对象正在关闭前发生  +BaseDialogForm_FormClosing(object sender, FormClosingEventArgs e)
        /// <summary>
        /// 发生在窗体关闭前的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseDialogForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Nothing to undo when ShowDialogEx was never called or ran without an owner.
            if (_owner == null) return;
            if (_owner is UnifiedContainer)
            {
                (_owner as UnifiedContainer).DisplayShadowLayer?.Invoke(false);
                return;
            }
        }
        #endregion

        #region 窗体对象已经激活  +BaseDialogForm_Activated(object sender, EventArgs e)
        /// <summary>
        /// 窗体对象已经激活
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseDialogForm_Activated(object sender, EventArgs e)
        {
            //当first show窗体的时候，也会触发这个事件，所以要排除这种情况
            if (_isShown
                && _originalState == FormWindowState.Maximized
                && WindowState == FormWindowState.Normal)
            {
                // Example: shown maximized, then restored to Normal by some other path; the next
                // activation sets Maximized again.
                WindowState = _originalState;
            }
        }
        #endregion

        #region 窗体对象正在绘图  +BaseDialogForm_Paint(object sender, PaintEventArgs e)

        private void BaseDialogForm_Paint(object sender, PaintEventArgs e)
        {
            // One pixel is taken off the width and height because DrawRectangle's outline covers
            // width+1 pixels; at 876x575 the outline ends on x=875, y=574. The Padding of 1 keeps
            // child controls off this line.
            e.Graphics.DrawRectangle(Pens.Silver
                , new Rectangle(this.ClientRectangle.Location.X
                    , this.ClientRectangle.Location.Y
                    , this.ClientRectangle.Width - 1
                    , this.ClientRectangle.Height - 1));
        }
        #endregion

        #region 窗体对象大小已经改变 +BaseDialogForm_SizeChanged(object sender, EventArgs e)
        private void BaseDialogForm_SizeChanged(object sender, EventArgs e)
        {
            disableMaxControlBox();

            // Keeps the grip in the bottom-right corner inside the padding: 876 - 1 - 6 = 869 and
            // 575 - 1 - 6 = 568, matching the designer location.
            picBox.Left = this.ClientSize.Width - this.Padding.Right - picBox.Width;
            picBox.Top = this.ClientSize.Height - this.Padding.Bottom - picBox.Height;
            // The border outline depends on the client size, so the whole form is repainted.
            this.Invalidate();
        }
        #endregion

        #region 窗体对象已经加载
        private void BaseDialogForm_Shown(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                // Puts the grip above the docked header and other controls; its MouseDown is
                // hooked here instead of in the designer.
                picBox.BringToFront();
                picBox.MouseDown += picBox_MouseDown;

                _originalState = this.WindowState;
                _isShown = true;
            }
        }
        #endregion

        #region 图片框被首次按下 +picBox_MouseDown(object sender, MouseEventArgs e)
        private void picBox_MouseDown(object sender, MouseEventArgs e)
        {
            (sender as Control).Capture = false;
            // 0x112 is the same value WndProc names WM_SYSCOMMAND; the message goes straight to
            // the base window procedure, skipping this class's WndProc filter.
            Message msg = Message.Create(Handle, 0x112, (IntPtr)0xF008, IntPtr.Zero);
            base.WndProc(ref msg);
        }
        #endregion

        #region 图片框正在重绘
        private void picBox_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // The brush is disposed in the finally block even if the fill throws.
            Brush brush = new SolidBrush(Color.Black);
            try
            {
                Point p1 = new Point(picBox.ClientSize.Width, 0);
                Point p2 = new Point(0, picBox.ClientSize.Height);
                Point p3 = new Point(picBox.ClientSize.Width, picBox.ClientSize.Height);
                // Points at top-right, bottom-left and bottom-right fill the lower-right half of
                // the grip, a black triangle.
                g.FillPolygon(brush, new Point[] { p1, p2, p3 });
            }
            finally
            {
                if (brush != null)
                {
                    brush.Dispose();
                }
            }
        }
        #endregion

        #region 对话框的顶部菜单鼠标被按下 +tlpTop_MouseDown(object sender, MouseEventArgs e)
        private void tlpTop_MouseDown(object sender, MouseEventArgs e)
        {
            // Passed to base.WndProc after capture is released, the same pattern as
            // picBox_MouseDown, so this class's WndProc filter is bypassed.
            Message msg = Message.Create(Handle, 0xA1, (IntPtr)2, IntPtr.Zero);
            (sender as Control).Capture = false;
            base.WndProc(ref msg);
        }
        #endregion

        #region ----------方法定义----------
        
        /// <summary>
        /// 禁用窗体状态栏的最大化控制菜单
        /// </summary>
        private void disableMaxControlBox()
        {
            if (this.DesignMode)
            {
                return;
            }
            if (_allowMaxsize)
            {
                return;
            }
            if (this.FormBorderStyle == System.Windows.Forms.FormBorderStyle.None)//只有在窗体边框类型不是无边框的情况下才这样处理
            {
                return;
            }
            // MaximizeBox is set back to true on every call, before the native style bits 0x30000
            // are cleared from the value read at index -16.
            MaximizeBox = true;
            MinimizeBox = false;
            int wnd_style = GetWindowLong(Handle, -16);
            wnd_style &= ~0x30000;
            SetWindowLong(Handle, -16, wnd_style);
            // Position and size are passed as zero, and only the given flags govern the call, made
            // after the style change.
            SetWindowPos(Handle, IntPtr.Zero, 0, 0, 0, 0, 0x0001 | 0x0002 | 0x0020);
        }

        protected override void WndProc(ref Message m)
        {
            int wParam;
            const int WM_NCLBUTTONDBLCLK = 0x00A3;
            const int WM_SYSCOMMAND = 0x0112;
            const int WM_UPDATEUISTATE = 0x0128;
            const int SC_MOVE = 0xF010;
            const int SC_DRAGMOVE = 0xF012;

            // Filtering applies only at run time to a maximized form that still has a border.
            if (!this.DesignMode
                && this.WindowState == FormWindowState.Maximized
                && this.FormBorderStyle != FormBorderStyle.None)
            {
                switch (m.Msg)
                {
                    // This message is swallowed and never reaches the base procedure.
                    case WM_UPDATEUISTATE:
                        return;
                    case WM_SYSCOMMAND:
                        wParam = (int)m.WParam;
                        if (wParam == SC_MOVE || wParam == SC_DRAGMOVE)
                        {
                            if (!_allowMaxsize)
                            {
                                // Zeroing WParam means the base procedure no longer receives
                                // SC_MOVE or SC_DRAGMOVE as the command.
                                m.WParam = IntPtr.Zero;
                            }
                        }
                        break;
                    case WM_NCLBUTTONDBLCLK:
                        if (!_allowMaxsize)
                        {
                            m.WParam = IntPtr.Zero;
                        }
                        break;
                }
            }
            base.WndProc(ref m);
        }
        #endregion

        #region 清理所有正在使用的资源

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 设计器生成的代码

        #region 组件设计器生成的代码

        /// <summary>
        /// Designer layout and event wiring; the constructors change tlpTop's height and visibility
        /// after this runs, so their values win.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.picBox = new System.Windows.Forms.PictureBox();
            this.tlpTop = new System.Windows.Forms.TableLayoutPanel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblTip = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
            this.tlpTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 50;
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 50;
            this.toolTip1.ReshowDelay = 10;
            // 
            // picBox
            // 
            this.picBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.picBox.BackColor = System.Drawing.Color.Transparent;
            this.picBox.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.picBox.Location = new System.Drawing.Point(869, 568);
            this.picBox.Name = "picBox";
            this.picBox.Size = new System.Drawing.Size(6, 6);
            this.picBox.TabIndex = 14;
            this.picBox.TabStop = false;
            this.picBox.Visible = false;
            this.picBox.Paint += new System.Windows.Forms.PaintEventHandler(this.picBox_Paint);
            // 
            // tlpTop
            // 
            this.tlpTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(45)))), ((int)(((byte)(90)))));
            this.tlpTop.ColumnCount = 3;
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTop.Controls.Add(this.lblTitle, 1, 0);
            this.tlpTop.Controls.Add(this.lblTip, 0, 0);
            this.tlpTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpTop.Location = new System.Drawing.Point(1, 1);
            this.tlpTop.Name = "tlpTop";
            this.tlpTop.RowCount = 1;
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTop.Size = new System.Drawing.Size(874, 45);
            this.tlpTop.TabIndex = 17;
            this.tlpTop.Visible = false;
            this.tlpTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tlpTop_MouseDown);
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblTitle.AutoSize = true;
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(424, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(25, 21);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "标题";
            // 
            // lblTip
            // 
            this.lblTip.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblTip.AutoSize = true;
            this.lblTip.ForeColor = System.Drawing.Color.White;
            this.lblTip.Location = new System.Drawing.Point(3, 12);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(25, 21);
            this.lblTip.TabIndex = 0;
            this.lblTip.Text = "提示";
            // 
            // BaseDialogForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.ClientSize = new System.Drawing.Size(876, 575);
            this.Controls.Add(this.tlpTop);
            this.Controls.Add(this.picBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "BaseDialogForm";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Activated += new System.EventHandler(this.BaseDialogForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseDialogForm_FormClosing);
            this.Load += new System.EventHandler(this.BaseDialogForm_Load);
            this.Shown += new System.EventHandler(this.BaseDialogForm_Shown);
            this.SizeChanged += new System.EventHandler(this.BaseDialogForm_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.BaseDialogForm_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
            this.tlpTop.ResumeLayout(false);
            this.tlpTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
        private ToolTip toolTip1;
        private PictureBox picBox;
        private Label lblTip;
        private TableLayoutPanel tlpTop;
        private Label lblTitle;
        #endregion

        /// <summary>
        /// Declared public, so other code can reach these user32 entry points through this class.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        public static extern int GetWindowLong(IntPtr hwnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr hMenu, int nIndex, int dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        private static extern int SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

    }
}
