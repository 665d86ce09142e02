/*
 * Extends the WinForms ComboBox so that CtlType picks one of several behaviours. These are a plain
 * list, a resizable pop-up panel holding a CheckedListBox, TreeView or other control, a
 * placeholder mode with a clickable clear icon, and owner-drawn list modes. For pop-up types,
 * OnMouseClick wraps the shared panel in a ToolStripDropDown. Picks made in the hosted control go
 * through showText, which replaces Items with one display string. After the base WndProc paints,
 * custom modes draw the edit area again straight onto the window DC. That drawing and the
 * clear-icon hit tests both use the rectDown/rectIcon geometry that OnClientSizeChanged computes.
 */
using System;

using System.Collections.Generic;

using System.ComponentModel;


using System.Drawing;

using System.Drawing.Drawing2D;

using System.Drawing.Text;

using System.Runtime.InteropServices;

using System.Windows.Forms;



namespace Fennemex.Component.Controls

{
    /// <summary>
    /// FennemexComboBox
    /// </summary>

    public class FennemexComboBox : System.Windows.Forms.ComboBox

    {

        /// <summary>
        /// Pop-up container built once by drawPanel. It holds the drop-down control, is resized by
        /// dragging its corner label, and is hosted anew on each pop-up click.
        /// </summary>
        private Panel panel;

        /// <summary>
        /// Screen position of the last drag step on the corner label; each MouseMove grows the
        /// panel by the distance from this point and then resets it.
        /// </summary>
        private Point pPoint;

        /// <summary>
        /// Screen position read on each corner-label MouseMove, compared against pPoint.
        /// </summary>
        private Point cPoint;

        /// <summary>
        /// True from a MouseDown on the corner label until the cursor leaves it; moves resize the
        /// panel only while this is set and the left button is held.
        /// </summary>
        private bool isMouseDown;

        /// <summary>
        /// Set when the pop-up closes with the cursor over the combo, so the next click is taken as
        /// the one that closed it rather than a request to reopen.
        /// </summary>
        private bool isCursorOnComboBox;

        /// <summary>
        /// Right-hand button strip, recomputed on every client size change and kept out of the text
        /// area when drawing.
        /// </summary>
        private Rectangle rectDown;

        /// <summary>
        /// Square icon centred in rectDown; both drawing and the clear-icon hit tests use it.
        /// </summary>
        private Rectangle rectIcon;

        /// <summary>
        /// Cached drop-down width; the value 1 means not yet measured, so items are measured only
        /// on the first drop-down.
        /// </summary>
        private int dropDownWidth = 1;

        /// <summary>
        /// DropDownHeight saved at the last client size change, used to restore the list after
        /// placeholder mode collapses it to 1.
        /// </summary>
        private int dropDownHeight = 1;

        private TypeC _CtlType;

        private string placeHolderStr;

        private System.ComponentModel.IContainer components;

        #region public property

        /// <summary>
        /// Control currently hosted in the pop-up panel; SetDropDown disposes the previous one
        /// before replacing it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]

        public Control Control { get; set; }



        [System.ComponentModel.Browsable(false)]

        public CheckedListBox CheckedListBox { get; set; }



        [System.ComponentModel.Browsable(false)]

        public TreeView TreeView { get; set; }







        /// <summary>
        /// Every branch ends in DropDownList style. Pop-up types call drawPanel before SetDropDown,
        /// because SetDropDown parents the new control to panel. TypeC.Control falls to the default
        /// branch and gets an empty Panel. Setting a pop-up type again reuses the existing panel
        /// but disposes and replaces the hosted control.
        /// </summary>
        [DefaultValue(0), Description("设置下拉框类型")]

        public TypeC CtlType

        {

            get { return _CtlType; }

            set

            {

                _CtlType = value;

                switch (_CtlType)

                {

                    case TypeC.ComboBox:

                        DrawMode = System.Windows.Forms.DrawMode.Normal;

                        DropDownStyle = ComboBoxStyle.DropDownList;

                        break;

                    case TypeC.CheckedListBox:

                        DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;

                        drawPanel();

                        SetDropDown(new CheckedListBox());

                        DropDownStyle = ComboBoxStyle.DropDownList;

                        break;

                    case TypeC.TreeView:

                        DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;

                        drawPanel();

                        SetDropDown(new TreeView());

                        DropDownStyle = ComboBoxStyle.DropDownList;

                        break;

                    case TypeC.WithPlaceHolder:

                        DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;

                        SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);

                        DropDownStyle = ComboBoxStyle.DropDownList;

                        break;

                    case TypeC.SizeChangeable:

                        DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;

                        DropDownStyle = ComboBoxStyle.DropDownList;

                        break;

                    case TypeC.CustomIcon:

                        DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;

                        SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);

                        DropDownStyle = ComboBoxStyle.DropDownList;

                        break;

                    default:

                        DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;

                        drawPanel();

                        SetDropDown(new Panel());

                        DropDownStyle = ComboBoxStyle.DropDownList;

                        break;

                }

            }

        }



        /// <summary>
        /// Shown in gray by drawEditArea_ph when nothing is selected and Text is empty, and by
        /// showText when a pop-up pick yields empty text.
        /// </summary>
        [Browsable(true), Category("Data"), Description("未选择下拉列表项时控件显示区域的文本")]

        public string PlaceHolderStr

        {

            get { return placeHolderStr; }

            set { placeHolderStr = value; }

        }

        /// <summary>
        /// Both constructors create this list empty; the property has no setter, so the instance
        /// itself cannot be swapped.
        /// </summary>
        [Browsable(false), Category("Data"), Description("选定项的集合")]

        public List<object> SelectedItems { get; }

        #endregion



        /// <summary>
        /// Runs once before the type is first used, so Startup.Strings is initialized before
        /// OnDropDown calls Startup.Strings.Lookup.
        /// </summary>
        static FennemexComboBox()

        {

            Startup.Strings.Initialize();

        }



        /// <summary>
        /// 引发SelectionChangeCommitted事件，供代码清空选择后通知订阅者
        /// </summary>
        public void InvokeOnSelectionChangeCommitted(EventArgs e)
        {
            OnSelectionChangeCommitted(e);
        }

        public FennemexComboBox() : base()

        {

            SelectedItems = new List<object>();

            InitializeComponent();

        }



        /// <summary>
        /// Registers with the container so the control is disposed along with it; unlike the
        /// parameterless constructor, this one also turns on DoubleBuffered.
        /// </summary>
        public FennemexComboBox(System.ComponentModel.IContainer container) : base()

        {

            SelectedItems = new List<object>();

            //

            // Required for Windows.Forms Class Composition Designer support

            //

            container.Add(this);

            InitializeComponent();

            this.DoubleBuffered = true;

        }



        #region Overrid

        protected override void OnClientSizeChanged(EventArgs e)

        {

            base.OnClientSizeChanged(e);

            // Scales the button strip by primary-screen working width relative to 1920. At 1920
            // wide, xy is 18 and rectDown starts at Width-18 with width 17. The icon is 15 square;
            // for Height 24 it sits at x Width-17, y 1+(22-15)/2 = 4. At 2560 wide, xy becomes 24.
            var scaleWidth = Screen.PrimaryScreen.WorkingArea.Width / 1920f;

            int xy = Convert.ToInt32(18f * scaleWidth);//右侧宽度

            rectDown = new Rectangle(Width - xy, 1, xy - 1, this.Height - 2);

            int width = xy - 3;

            rectIcon = new Rectangle(rectDown.X + (rectDown.Width - width) / 2, rectDown.Y + (rectDown.Height - width) / 2, width, width);

            dropDownHeight = DropDownHeight;

        }



        protected override void OnSelectedIndexChanged(EventArgs e)

        {

            base.OnSelectedIndexChanged(e);

            // Repaints so the custom edit-area drawing shows the new selection's text.
            Invalidate();

        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Only placeholder mode with a selection shows the hover clear icon, so only then is
            // the button strip repainted when the cursor is over rectIcon.
            if (_CtlType != TypeC.WithPlaceHolder)
                return;
            if (SelectedItem == null)
                return;
            if (rectIcon.Contains(this.PointToClient(Cursor.Position)))
            {
                this.Invalidate(rectDown);
            }


        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Wheel input is swallowed while the control lacks focus, so scrolling past it does
            // not change the selection; the cast relies on WinForms passing HandledMouseEventArgs
            // here.
            if (!this.Focused)
            {
                ((HandledMouseEventArgs)e).Handled = true;
                return;
            }

            base.OnMouseWheel(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)

        {

            base.OnMouseClick(e);



            // Only pop-up types (Control, TreeView, CheckedListBox) open the panel on click.
            if (_CtlType != TypeC.Control && _CtlType != TypeC.TreeView && _CtlType != TypeC.CheckedListBox)

                return;



            // This click also closed the previous pop-up. Instead of reopening, the flag is
            // cleared and virtual key 13 (Enter) is pressed and released; flag 2 marks key-up.
            if (isCursorOnComboBox)

            {

                isCursorOnComboBox = false;

                keybd_event(13, 0, 0, 0);

                keybd_event(13, 0, 2, 0);

                return;

            }



            // A new host and drop-down are created on each click, wrapping the same panel, with
            // all margins and padding removed so the panel fills the drop-down.
            ToolStripControlHost host = new ToolStripControlHost(panel);

            HsToolStripDropDown dropForm = new HsToolStripDropDown();

            host.Margin = Padding.Empty;

            host.Padding = Padding.Empty;

            host.AutoSize = false;

            dropForm.Padding = Padding.Empty;



            dropForm.Items.Add(host);



            // Opens just below the control, in the control's own coordinates.
            dropForm.Show(this, 0, this.Height);

            // Keeps the panel at least as wide as the combo, matching the lower bound the corner
            // drag enforces.
            if (panel.Width < this.Width)

            {

                panel.Size = new Size(this.Width, panel.Height);

            }



            // On close, OnPopFormClosed records whether the cursor was over the combo; the next
            // OnMouseClick reads that flag.
            dropForm.Closed += new ToolStripDropDownClosedEventHandler(this.OnPopFormClosed);
            dropForm.Focus();

        }



        protected override void OnDropDown(EventArgs e)

        {

            base.OnDropDown(e);

            switch (_CtlType)

            {

                case TypeC.ComboBox:

                case TypeC.WithPlaceHolder:

                case TypeC.SizeChangeable:

                case TypeC.CustomIcon:

                    // For list-based types, item widths are measured only on the first drop-down,
                    // while dropDownWidth is still 1.
                    if (dropDownWidth <= 1)

                        resetDropDownWidth();

                    break;

            }



            // Placeholder mode: with a selection and the cursor on the icon, the drop-down is used
            // as a clear action. The list height collapses to 1 and the selection is cleared. The
            // string from Startup.Strings.Lookup(2128) is then sent as keystrokes.
            if (_CtlType != TypeC.WithPlaceHolder)

                return;



            if (SelectedItem != null)

            {

                if (rectIcon.Contains(this.PointToClient(Cursor.Position)) == false)

                    return;

                DropDownHeight = 1;

                SelectedItem = null;

                SendKeys.Send((string)Startup.Strings.Lookup(2128));

            }

            else if (DropDownHeight <= 1)

            {

                // The next drop-down with no selection restores the saved height, so the list
                // opens normally again after a clear.
                DropDownHeight = dropDownHeight;

            }

        }



        protected override void OnDrawItem(DrawItemEventArgs e)

        {

            // Only the three OwnerDrawVariable types draw items here; other types return without
            // drawing.
            if (_CtlType != TypeC.SizeChangeable && _CtlType != TypeC.WithPlaceHolder && _CtlType != TypeC.CustomIcon)

                return;

            // Index is negative when there is no item to draw.
            if (e.Index < 0)

                return;

            StringFormat sFormat = null;

            try

            {

                //设置文本格式

                sFormat = new StringFormat(StringFormatFlags.NoWrap)

                {

                    LineAlignment = StringAlignment.Center,

                };

                object item = this.Items[e.Index];

                string text = GetItemText(item);

                //获取显示item的颜色格式  

                if ((e.State & DrawItemState.Focus) == DrawItemState.Focus

                    || (e.State & DrawItemState.Selected) == DrawItemState.Selected)

                    e.Graphics.FillRectangle(Brushes.Green, e.Bounds);

                else

                    e.Graphics.FillRectangle(Brushes.CornflowerBlue, e.Bounds);

                // Item text is drawn one point smaller than the control font, on a green
                // background when focused or selected and cornflower blue otherwise.
                Font DropDownfont = new Font(e.Font.FontFamily, e.Font.Size - 1);

                e.Graphics.DrawString(text, DropDownfont, new SolidBrush(e.ForeColor),

                    e.Bounds, sFormat);

                e.DrawFocusRectangle();

            }

            finally

            {

                sFormat?.Dispose();

            }

        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);

            // Except in SizeChangeable mode, focus is taken off the control after the list closes,
            // so OnMouseWheel ignores the wheel until it is focused again.
            if (CtlType == TypeC.SizeChangeable)
                return;

            ((ContainerControl)FindForm()).ActiveControl = null;
        }
        #endregion



        /// <summary>
        /// ComboBox and Control use the default message handling. Other types draw the edit area
        /// themselves after the base handler processes message 15 (WM_PAINT) or 307
        /// (WM_CTLCOLOREDIT), so the custom drawing lands on top. UserPaint is set again on every
        /// message.
        /// </summary>
        protected override void WndProc(ref Message m)

        {

            switch (_CtlType)

            {

                case TypeC.ComboBox:

                case TypeC.Control:

                    base.WndProc(ref m);

                    return;



                case TypeC.WithPlaceHolder:

                    SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);

                    // A left-button press on the clear icon with an item selected clears the
                    // selection and repaints. It returns before base.WndProc, so the native list
                    // does not open.
                    if (m.Msg == 0x201) //left mouse down

                    {

                        if (this.SelectedItem != null)

                            if (rectIcon.Contains(this.PointToClient(Cursor.Position)))

                            {

                                this.SelectedItem = null;

                                this.drawEditArea_ph(m.HWnd);

                                return;

                            }

                    }



                    base.WndProc(ref m);



                    if (m.Msg == 15 || m.Msg == 307)

                        drawEditArea_ph(m.HWnd);

                    return;

                default:

                    SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);

                    base.WndProc(ref m);



                    // CheckedListBox, TreeView, SizeChangeable and CustomIcon all use this branch.
                    if (m.Msg == 15 || m.Msg == 307)

                        drawEditArea_custom(m.HWnd);

                    return;

            }

        }



        /// <summary>
        /// 绘制编辑区域
        /// </summary>

        /// <param name="hWnd"></param>

        private void drawEditArea_custom(IntPtr hWnd)
        {

            // GetWindowDC covers the whole window, including the non-client area; a zero handle
            // means it failed, so drawing stops before any Graphics is created.
            var refDc = GetWindowDC(hWnd);

            if (refDc.ToInt32() == 0) return; //如果为空返回



            //变量赋值

            Graphics g = Graphics.FromHdc(refDc);

            string txt = this.GetItemText(SelectedItem);

            Rectangle boundRect = this.DisplayRectangle;



            // The text rectangle stops at the button strip, so text never overlaps the icon.
            RectangleF txtRect = new RectangleF(1, 1, this.Width - rectDown.Width, Height - 2);



            //设置文本格式

            StringFormat sFormat = new StringFormat()

            {

                Alignment = StringAlignment.Near,

                LineAlignment = StringAlignment.Center,

                FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.MeasureTrailingSpaces

            };



            try

            {

                //双缓冲开始

                BufferedGraphics bg = BufferedGraphicsManager.Current.Allocate(g, boundRect);

                var gg = bg.Graphics;

                gg.SmoothingMode = SmoothingMode.HighQuality;

                gg.PixelOffsetMode = PixelOffsetMode.HighSpeed;

                gg.Clear(this.BackColor);



                //绘制边框

                Color colorBourder = Color.Empty;

                // Each border edge is 2 pixels, WhiteSmoke while the cursor is over the control
                // and White otherwise.
                if (this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))

                {

                    colorBourder = Color.WhiteSmoke;

                }

                else

                {

                    colorBourder = Color.White;

                }

                ControlPaint.DrawBorder(gg, boundRect,

                    colorBourder, 2,

                   ButtonBorderStyle.Solid,

                    colorBourder, 2,

                   ButtonBorderStyle.Solid,

                    colorBourder, 2,

                   ButtonBorderStyle.Solid,

                    colorBourder, 2,

                   ButtonBorderStyle.Solid);



                //绘文本

                gg.DrawString(txt, this.Font,

                    new SolidBrush(this.ForeColor),

                    txtRect, sFormat);



                //绘图标

                Image bmp = null;

                // The up or down arrow resource is chosen by whether the list is currently open.
                if (this.DroppedDown)

                    bmp = Fennemex.Component.Properties.Resources.ResourceManager.GetObject("ic_Up") as Image;

                else

                    bmp = Fennemex.Component.Properties.Resources.ResourceManager.GetObject("ic_Down") as Image;
                gg.DrawImage(bmp, rectIcon);



                //结束

                bg.Render(g);

                bg.Dispose();

            }

            finally

            {

                sFormat.Dispose();

                // Every GetWindowDC is paired with this ReleaseDC, even when drawing throws.
                ReleaseDC(hWnd, refDc);

            }

        }





        /// <summary>
        /// 绘制非编辑区域元素
        /// </summary>

        private void drawEditArea_ph(IntPtr hWnd)
        {

            var refDc = GetWindowDC(hWnd);

            if (refDc.ToInt32() == 0) return; //如果为空返回



            //变量赋值

            Graphics g = Graphics.FromHdc(refDc);

            // Text precedence is selected item text, then Text, then PlaceHolderStr; with no
            // selection and empty Text, the placeholder is shown.
            string txt = PlaceHolderStr;

            if (!string.IsNullOrEmpty(this.Text))

                txt = this.Text;

            if (SelectedItem != null)

                txt = this.GetItemText(SelectedItem);



            StringFormat sFormat = new StringFormat

            {

                Alignment = StringAlignment.Near,

                LineAlignment = StringAlignment.Center,

                FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.MeasureTrailingSpaces

            };

            Rectangle boundRect = this.DisplayRectangle;

            RectangleF txtRect = new RectangleF(1, 1, this.Width - rectDown.Width, Height - 2);



            try

            {

                //双缓冲开始

                BufferedGraphics bg = BufferedGraphicsManager.Current.Allocate(g, boundRect);

                var gg = bg.Graphics;

                gg.SmoothingMode = SmoothingMode.HighQuality;

                gg.PixelOffsetMode = PixelOffsetMode.HighSpeed;

                gg.Clear(this.BackColor);



                // The border uses HotTrack while hovered and SlateGray otherwise.
                if (this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))

                    ControlPaint.DrawBorder(gg, boundRect,

                        SystemColors.HotTrack, ButtonBorderStyle.Solid);

                else

                    ControlPaint.DrawBorder(gg, boundRect,

                    Color.SlateGray, ButtonBorderStyle.Solid);



                Image bmp = null;



                //绘文本

                if (SelectedItem is null)

                {

                    gg.DrawString(txt, this.Font,

                        new SolidBrush(Color.Gray),

                        txtRect, sFormat);

                    bmp = Component.Properties.Resources.ResourceManager.GetObject("ic_Kind") as Image;

                }

                else

                {

                    gg.DrawString(txt, this.Font,

                        new SolidBrush(this.ForeColor),

                        txtRect, sFormat);

                    if (rectIcon.Contains(this.PointToClient(Cursor.Position)))

                        bmp = Component.Properties.Resources.ResourceManager.GetObject("ic_Kill") as Image;

                    else

                        bmp = Component.Properties.Resources.ResourceManager.GetObject("ic_Kind1") as Image;

                }





                //绘图标 

                gg.DrawImage(bmp, rectIcon);

                bg.Render(g);

                bg.Dispose();

            }

            finally

            {

                sFormat.Dispose();

                ReleaseDC(hWnd, refDc);

            }

        }



        /// <summary>
        /// 绘制panel
        /// </summary>

        private void drawPanel()

        {

            // Builds the panel only once; later calls keep the existing panel and its hosted
            // control.
            if (panel != null) return;

            panel = new Panel();

            panel.Size = new Size(this.Width, 200);

            // The 13-pixel bottom padding leaves room below the docked control for the corner
            // resize label.
            panel.Padding = new Padding(1, 1, 1, 13);



            panel.BackColor = Color.Gainsboro;

            // Draws a 1-pixel dark gray border around the panel on each paint.
            panel.Paint += new PaintEventHandler((object sender, PaintEventArgs e) =>

            {

                var g = e.Graphics;

                var rect = panel.ClientRectangle;



                ControlPaint.DrawBorder(g, rect, Color.DarkGray, 1, ButtonBorderStyle.Solid,

                    Color.DarkGray, 1, ButtonBorderStyle.Solid,

                    Color.DarkGray, 1, ButtonBorderStyle.Solid,

                    Color.DarkGray, 1, ButtonBorderStyle.Solid);



            });



            Label label = new Label();



            label.Text = "↘";

            label.Font = new Font("Arial", 9f);



            label.Parent = panel;

            label.AutoSize = true;

            label.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);

            // Placed at the panel's bottom-right corner; the Right|Bottom anchor keeps it there as
            // the panel is resized.
            label.Location = new Point(panel.Location.X + panel.Size.Width - label.Width + 3, panel.Location.Y + panel.Size.Height - label.Height - 1);



            #region mouse event

            //拖动事件

            label.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e1) =>

            {

                // Starts a drag from the current screen position.
                pPoint = Cursor.Position;

                isMouseDown = true;

            });

            label.MouseLeave += new EventHandler((object sender, EventArgs e1) =>

            {

                isMouseDown = false;

            });

            label.MouseMove += new MouseEventHandler((object sender, MouseEventArgs e1) =>

            {

                cPoint = Cursor.Position;

                if (e1.Button == MouseButtons.Left && isMouseDown)

                {

                    // Adds the screen movement since the last step. Example: height 200 dragged
                    // down 30 becomes 230; dragged up 250 it is clamped to 23. Width never drops
                    // below the combo's width.
                    panel.Height = Math.Max(panel.Height + cPoint.Y - pPoint.Y, 23);  //高

                    panel.Width = Math.Max(panel.Width + cPoint.X - pPoint.X, Width);  //宽

                    // Resetting pPoint makes each move apply only its own step, not the whole
                    // distance since MouseDown.
                    pPoint = Cursor.Position;

                    return;

                }



                // The resize cursor is shown whenever the label is hovered without a drag in
                // progress.
                label.Cursor = Cursors.SizeNWSE;



            });

            #endregion

        }

        #region method

        /// <summary>
        /// 设置弹出框内容 Control
        /// </summary>

        /// <param name="control">Control</param>

        public void SetDropDown(Control control)

        {

            // Disposes the previous hosted control and docks the new one to fill panel.
            // DropDownHeight is set to 1 so the native list barely opens; the pop-up panel shows
            // the content instead.
            this.Control?.Dispose();

            this.Control = control;

            this.Control.Location = new Point(0, 0);

            this.Control.Dock = DockStyle.Fill;

            this.Control.Parent = panel;

            DropDownHeight = 1;

        }



        /// <summary>
        /// 设置弹出框内容 CheckedListBox
        /// </summary>

        /// <param name="checkedListBox"></param>

        public void SetDropDown(CheckedListBox checkedListBox)

        {

            // CheckOnClick makes one click toggle an item, and each toggle reaches
            // OnCheckedListItemCheck to rebuild the displayed text.
            checkedListBox.CheckOnClick = true;

            checkedListBox.BorderStyle = BorderStyle.None;

            checkedListBox.IntegralHeight = false;

            checkedListBox.ItemCheck += new ItemCheckEventHandler(OnCheckedListItemCheck);

            this.CheckedListBox = checkedListBox;

            SetDropDown(checkedListBox as Control);

        }



        /// <summary>
        /// 设置弹出框内容 TreeView
        /// </summary>

        /// <param name="treeView"></param>

        public void SetDropDown(TreeView treeView)

        {

            // Each node selection reaches OnTreeViewAfterSelect, which shows the node's text in
            // the combo.
            treeView.FullRowSelect = true;

            treeView.BorderStyle = BorderStyle.None;

            treeView.AfterSelect += new TreeViewEventHandler(OnTreeViewAfterSelect);

            TreeView = treeView;

            SetDropDown(treeView as Control);

        }



        /// <summary>
        /// 设置非编辑框文本
        /// </summary>

        /// <param name="text">文本</param>

        private void showText(string text)

        {

            // Items is replaced by a single entry and selected, so the closed combo shows it.
            // Empty text falls back to the placeholder when one is set. Setting SelectedIndex also
            // triggers the Invalidate in OnSelectedIndexChanged.
            if (string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(PlaceHolderStr))

                text = PlaceHolderStr;

            this.Items.Clear();

            this.Items.Add(text);

            this.SelectedIndex = 0;

        }



        /// <summary>
        /// 调整下拉宽度
        /// </summary>

        private void resetDropDownWidth()

        {

            // Caches the measured width so later drop-downs skip measuring.
            dropDownWidth = getMaxWidthOfComboxItems();

            this.DropDownWidth = dropDownWidth;

        }





        /// <summary>
        /// 计算下拉宽度
        /// </summary>

        /// <returns></returns>

        private int getMaxWidthOfComboxItems()

        {

            //获取组件长度  

            int width = this.Width;

            // Starts from the control's width, so the result is never narrower than the combo; an
            // empty list returns Width unchanged.
            if (this.Items.Count <= 0) return width;
            using (var graphics =  this.CreateGraphics())
            {
                graphics.PageUnit = GraphicsUnit.Pixel;
                for (int i = 0; i < this.Items.Count; i++)
                {
                    object item = this.Items[i];
                    var str = this.GetItemText(item);
                    // Widths are measured in pixels and rounded. Example: Width 120 with items
                    // measuring 95.4 and 140.6 yields 141.
                    int t1 = Convert.ToInt32(graphics.MeasureString(str, Font).Width);
                    if (t1 > width)
                    {
                        width = t1;
                    }
                }
            }

 

            //返回宽度  

            return width;

        }

        #endregion



        [DllImport("user32.dll", EntryPoint = "keybd_event")]

        static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, int dwExtraInfo);



        [DllImport("user32.dll", EntryPoint = "GetWindowDC")]

        static extern IntPtr GetWindowDC(IntPtr hWnd);



        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]

        static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);





        protected override void Dispose(bool disposing)

        {

            if (disposing)

            {

                if (components != null)

                {

                    components.Dispose();

                }

            }



            base.Dispose(disposing);

        }



        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>

        private void InitializeComponent()

        {

            this.components = new System.ComponentModel.Container();

        }

        #endregion



        private void OnPopFormClosed(object sender,

 ToolStripDropDownClosedEventArgs e1)
        {
            // Uses only the combo's own bounds, checked at the moment the pop-up closes.
            Rectangle controlRectAndDropDownRect = new Rectangle(0, 0,

             this.Width, this.Height);
            isCursorOnComboBox = controlRectAndDropDownRect.Contains(

             this.PointToClient(Cursor.Position));
        }





        /// <summary>
        /// Reads the node through the Control property, which SetDropDown(TreeView) set to this
        /// same tree.
        /// </summary>
        private void OnTreeViewAfterSelect(object sender, TreeViewEventArgs e) => showText((Control as TreeView).SelectedNode.Text);

        /// <summary>
        /// ItemCheck fires before the state changes, so GetItemChecked still returns the old value
        /// for e.Index; comparing it with (i == e.Index) flips just that item. Example: items A, B,
        /// C with A checked, and the user checks C, gives "A、C、", trimmed to "A、C". Unchecking the
        /// only checked item gives "", and showText then shows the placeholder.
        /// </summary>
        private void OnCheckedListItemCheck(object sender, ItemCheckEventArgs e)
        {
            string text = "";
            CheckedListBox chk = (Control as CheckedListBox);
            for (int i = 0; i < chk.Items.Count; i++)
                if ((i == e.Index) != chk.GetItemChecked(i))
                    text += chk.Items[i].ToString() + "、";
            // Removes the trailing separator; Math.Max keeps the length at 0 for empty text.
            text = text.Substring(0, Math.Max(text.Length - 1, 0));
            showText(text);

        }



        /// <summary>
        /// Control (99) has no case in the CtlType setter, so it takes the default branch with an
        /// empty Panel.
        /// </summary>
        public enum TypeC

        {

            ComboBox = 0,

            CheckedListBox = 1,

            TreeView = 2,

            WithPlaceHolder = 3,

            SizeChangeable = 4,

            CustomIcon = 5,

            Control = 99,

        }
    }

}
