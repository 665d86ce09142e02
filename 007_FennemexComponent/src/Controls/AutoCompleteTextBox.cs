/*
 * Wraps a borderless TextBoxEx and a small PictureBox button in a two-column table to form a
 * bordered search box with a drop-down list. The public properties pass through to the inner text
 * box, and its item-selected and key-press events are raised again from this control. setSize
 * derives the height limits and the drop-down position from the text box height. It runs once
 * after InitializeComponent and again whenever the text box is resized. Clicking the button
 * toggles the full list, with picDown.Tag holding the toggle state between clicks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Fennemex.Utilities;

namespace Fennemex.Component.Controls
{
    /// <summary>
    /// 自定义查询输入框
    /// </summary>
    public class AutoCompleteTextBox : UserControl, ITextInputBox
    {
        private IContainer components = null;
        private TextBoxEx textBoxEx1;
        private TableLayoutPanel tableLayoutPanel1;
        private PictureBox picDown;

        /// <summary>
        /// 文本输入框
        /// </summary>
        [Description("文本输入框")]
        [Category("自定义属性")]
        public TextBoxEx InputBox
        {
            get
            {
                return this.textBoxEx1;
            }
        }

        /// <summary>
        /// 获取文本内容信息
        /// </summary>
        [Browsable(false)]
        public string InputText => InputBox.Text;

        /// <summary>
        /// 设置文本框占位符文本
        /// </summary>
        [Description("文本输入框内容描述占位符")]
        [Category("自定义属性")]
        public string PlaceHolderStr
        {
            get
            {
                return this.textBoxEx1.PlaceHolderStr;
            }
            set
            {
                this.textBoxEx1.PlaceHolderStr = value;
            }
        }

        /// <summary>
        /// 设置是否支持自定义输入
        /// </summary>
        [Description("是否启用自定义输入提示")]
        [DefaultValue(false)]
        [Category("自定义属性")]
        public bool EnableCustomAutoComplete
        {
            get
            {
                return this.textBoxEx1.EnableCustomAutoComplete;
            }
            set
            {
                this.textBoxEx1.EnableCustomAutoComplete = value;
                if (value)
                {
                    // Column 1 is sized in absolute pixels, so a width of 16 shows the picDown
                    // button and a width of 0 hides it.
                    this.tableLayoutPanel1.ColumnStyles[1].Width = 16f;
                }
                else
                {
                    this.tableLayoutPanel1.ColumnStyles[1].Width = 0f;
                }
            }
        }

        /// <summary>
        /// 获取当前选中项信息
        /// </summary>
        [Browsable(false)]
        public ListBoxItem SelectedItem
        {
            get
            {
                return this.InputBox.SelectedItem;
            }
        }

        /// <summary>
        /// 自定义查询数据选择项
        /// </summary>
        public event ItemSelectedEventHandler OnItemSelected;

        /// <summary>
        /// 输入框按键
        /// </summary>
        public event KeyPressEventHandler TextBoxKeyPress;

        /// <summary>
        /// A static constructor runs before any instance constructor, so Startup.Strings is
        /// initialized before the Lookup calls in InitializeComponent.
        /// </summary>
        static AutoCompleteTextBox()
        {
            Startup.Strings.Initialize();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public AutoCompleteTextBox()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because setSize reads textBoxEx1 and
            // tableLayoutPanel1, which are null until then.
            this.setSize();
        }

        private void AutoCompleteTextBox_Load(object sender, EventArgs e)
        {
            this.textBoxEx1.SizeChanged += delegate (object o, EventArgs arg)
            {
                this.setSize();
            };

            this.textBoxEx1.OnItemSelected += delegate (object o, ItemSelectedEventArgs arg)
            {
                // Copying the handler to a local means the null check and the call use the same
                // delegate. The sender passed on is the inner text box, not this control.
                ItemSelectedEventHandler handler = this.OnItemSelected;

                if (null != handler)
                {
                    handler(o, arg);
                }
            };

        }

        private void AutoCompleteTextBox_Paint(object sender, PaintEventArgs e)
        {
            Rectangle clientRectangle = this.ClientRectangle;

            // The border is drawn in HotTrack while the pointer is inside the control and in
            // SlateGray otherwise, using the cursor position at paint time.
            if (clientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, SystemColors.HotTrack, ButtonBorderStyle.Solid);
            }
            else
            {
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, Color.SlateGray, ButtonBorderStyle.Solid);
            }
        }

        private void AutoCompleteTextBox_EnabledChanged(object sender, EventArgs e)
        {
            // Both the panel and the text box change together, so the whole inner area greys out
            // as one surface.
            if (this.Enabled)
            {
                this.textBoxEx1.BackColor = Color.White;
                this.tableLayoutPanel1.BackColor = Color.White;
            }
            else
            {
                this.textBoxEx1.BackColor = SystemColors.ControlLight;
                this.tableLayoutPanel1.BackColor = SystemColors.ControlLight;
            }
        }

        private void textBoxEx1_KeyPress(object sender, KeyPressEventArgs e)
        {
            KeyPressEventHandler handler = this.TextBoxKeyPress;
            if (null != handler)
            {
                handler(sender, e);
            }
        }

        private void picDown_MouseEnter(object sender, EventArgs e)
        {
            // Invalidate triggers picDown_Paint, which draws the focus rectangle on enter and
            // leaves it out after leave.
            this.picDown.Invalidate();
        }

        private void picDown_MouseLeave(object sender, EventArgs e)
        {
            this.picDown.Invalidate();
        }

        private void picDown_MouseUp(object sender, MouseEventArgs e)
        {
            bool showAllSourceItems;

            // If the list was last hidden through some other handle, it is shown and Tag becomes
            // "Hide". If it was hidden through this button, a Tag of "Hide" hides the list and
            // replaces the Tag with another string. A null or other Tag shows the list again.
            if (this.InputBox.HiddenInvoker != this.picDown.Handle)
            {
                showAllSourceItems = true;
                this.picDown.Tag = "Hide";
            }
            else if (null != this.picDown.Tag && this.picDown.Tag.ToString().Equals("Hide"))
            {
                showAllSourceItems = false;
                this.picDown.Tag = Startup.Strings.Lookup(1578);
            }
            else
            {
                showAllSourceItems = true;
                this.picDown.Tag = "Hide";
            }

            this.textBoxEx1.ShowAllSourceItems(showAllSourceItems);

            // Focus goes back to the text box, so typing can continue after a click.
            this.textBoxEx1.Focus();
        }

        private void picDown_Paint(object sender, PaintEventArgs e)
        {
            Rectangle clientRectangle = this.picDown.ClientRectangle;

            if (clientRectangle.Contains(this.picDown.PointToClient(Cursor.Position)))
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, this.picDown.ClientRectangle);
            }
        }

        private void setSize()
        {
            // For example, a text box height of 19, padding 1 and 1, and Border3DSize height 2
            // give k = 19 + 1 + 1 + 4 = 25.
            int k = this.textBoxEx1.Height + this.Padding.Top + this.Padding.Bottom + SystemInformation.Border3DSize.Height * 2;

            this.MinimumSize = new Size(0, k);

            // The width is capped at 1920, and the height may grow at most 6 pixels beyond the
            // minimum.
            this.MaximumSize = new Size(1920, k + 6);

            // The x offset cancels the text box's left margin, so the list lines up with the
            // control's edge. With height 19, control Height 33, Bottom 25 and border 2, y = 19 +
            // 33 - 25 - 2 = 25.
            this.textBoxEx1.DropdownPosition = new Point(0 - this.textBoxEx1.Margin.Left, this.textBoxEx1.Height + this.Height - this.textBoxEx1.Bottom - SystemInformation.Border3DSize.Height);

            // This keeps the button column at least 12 pixels wide while custom auto-complete is
            // enabled, without shrinking the 16 set by the property.
            if (this.EnableCustomAutoComplete && this.tableLayoutPanel1.ColumnStyles[1].Width < 12f)
            {
                this.tableLayoutPanel1.ColumnStyles[1].Width = 12f;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The button column starts at width 0, so the button stays hidden until
        /// EnableCustomAutoComplete is set. The control's Padding of 1 leaves the ring where the
        /// Paint handler draws the border.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxEx1 = new TextBoxEx();
            this.picDown = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDown)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.Controls.Add(this.textBoxEx1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.picDown, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Font = new System.Drawing.Font(Startup.Strings.Lookup(1108), 10.5F);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(1, 1);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(181, 31);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // textBoxEx1
            // 
            this.textBoxEx1.AlphaBackColor = System.Drawing.Color.FromArgb(80, 255, 255, 255);
            this.textBoxEx1.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxEx1.AutoCompleteDataSource = null;
            this.textBoxEx1.BackColor = System.Drawing.Color.White;
            this.textBoxEx1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxEx1.DropdownPosition = new System.Drawing.Point(0, 21);
            this.textBoxEx1.Font = new System.Drawing.Font(Startup.Strings.Lookup(1108), 10.5F);
            this.textBoxEx1.Location = new System.Drawing.Point(3, 6);
            this.textBoxEx1.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.textBoxEx1.Name = "textBoxEx1";
            this.textBoxEx1.PlaceHolderStr = "";
            this.textBoxEx1.Size = new System.Drawing.Size(178, 19);
            this.textBoxEx1.TabIndex = 0;
            this.textBoxEx1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxEx1_KeyPress);
            // 
            // picDown
            // 
            this.picDown.BackColor = System.Drawing.Color.White;
            this.picDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picDown.Image = Properties.Resources.tr;
            this.picDown.Location = new System.Drawing.Point(181, 0);
            this.picDown.Margin = new System.Windows.Forms.Padding(0);
            this.picDown.Name = "picDown";
            this.picDown.Size = new System.Drawing.Size(1, 31);
            this.picDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picDown.TabIndex = 1;
            this.picDown.TabStop = false;
            this.picDown.Paint += new System.Windows.Forms.PaintEventHandler(this.picDown_Paint);
            this.picDown.MouseEnter += new System.EventHandler(this.picDown_MouseEnter);
            this.picDown.MouseLeave += new System.EventHandler(this.picDown_MouseLeave);
            this.picDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picDown_MouseUp);
            // 
            // AutoCompleteTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font(Startup.Strings.Lookup(1108), 10.5F);
            this.Name = "AutoCompleteTextBox";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(183, 33);
            this.Load += new System.EventHandler(this.AutoCompleteTextBox_Load);
            this.EnabledChanged += new System.EventHandler(this.AutoCompleteTextBox_EnabledChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AutoCompleteTextBox_Paint);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
