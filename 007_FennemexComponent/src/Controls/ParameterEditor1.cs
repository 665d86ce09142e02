/*
 * Provides a small editor with a text box and a unit label that shows itself when the box gains
 * focus and hides when focus leaves or Enter is pressed. Key presses are filtered by unit: for the
 * unit equal to lookup 1706, a leading minus and one decimal point are also accepted; otherwise
 * only digits, backspace and '/' are accepted. Text changes are cut back to the first line and
 * reported through ValueChanged, whose handlers are attached in Load. Value and GetValue read the
 * text back as a parsed number joined to lookup 1714 and the unit.
 */
using Fennemex.Common;

using System;
using System.Windows.Forms;
using System.Drawing;

namespace Fennemex.Component.Controls
{
    /// <summary>
    /// 测量属性编辑菜单。
    /// </summary>
    public class ParameterEditor1 : UserControl
    {
        /// <summary>
        /// 设置或获取编辑后的属性值。
        /// </summary>
        public string Value
        {
            // Returns the formatted result of GetValue, so reading after a set gives the number
            // plus separator and unit, not the raw text that was set.
            get
            {
                return GetValue();
            }
            set
            {
                txtMeasure.Text = value;
            }
        }

        public TextBox EditingTextBox
        { get { return txtMeasure; } }

        /// <summary>
        /// True until the first GotFocus, which moves the caret to the end of any preset text once
        /// and then clears the flag.
        /// </summary>
        bool _isFirstShow;

        /// <summary>
        /// 构造测量属性编辑菜单。
        /// </summary>
        /// <param name="unitText">设置单位。</param>
        public ParameterEditor1(string unitText)
        {
            InitializeComponent();
            _isFirstShow = true;
            labUnit.Text = unitText;
            // Multiline lets line breaks reach the text, and txtMeasure_TextChanged cuts them back
            // to the first line.
            txtMeasure.Multiline = true;
        }

        private void MeasureEditor_Load(object sender, EventArgs e)
        {
            // These handlers are attached at Load, so text set before Load raises no ValueChanged.
            txtMeasure.LostFocus += new EventHandler(txtMeasure_LostFocus);
            txtMeasure.GotFocus += new EventHandler(txtMeasure_GotFocus);
            txtMeasure.TextChanged += new EventHandler(txtMeasure_TextChanged);
        }

        private void txtMeasure_GotFocus(object sender, EventArgs e)
        {
            // Showing on focus pairs with hiding on LostFocus and Enter, so the editor is visible
            // only while it is being edited.
            if (!Visible)
            {
                this.Show();
                this.BringToFront();
            }
            if (_isFirstShow)
            {
                txtMeasure.SelectionStart = txtMeasure.Text.Length;
                _isFirstShow = false;
            }
        }

        private void txtMeasure_LostFocus(object sender, EventArgs e)
        {
            this.Hide();
        }

		/// <summary>
		/// 只允许输入数字、退格和“/”；特定单位下还允许输入一个负号“-”和一个小数分隔符“.”，负号只能在最前面。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void txtMeasure_KeyPress(object sender, KeyPressEventArgs e)
        {
			if (e.KeyChar == (char)Keys.Return)
			{
				Hide();
				e.Handled = true;
				return;
			}

			// True when the selection covers the whole text, which includes an empty box; a '-'
			// typed then replaces everything and is allowed.
			bool b = txtMeasure.SelectionLength == txtMeasure.Text.Length;

			// Units other than lookup 1706 accept only whole-number input plus '/'.
			if (labUnit.Text != Startup.Strings.Lookup(1706))
			{
				//只允许输入数字键、退格键和“/”
				if (e.KeyChar != 0x08 && e.KeyChar != '/' && !char.IsDigit(e.KeyChar))
					e.Handled = true;
				return;
			}

			if (e.KeyChar != 0x08 && e.KeyChar != '/' && e.KeyChar != '.' && e.KeyChar != '-' && !char.IsDigit(e.KeyChar))
			{
				e.Handled = true;
				return;
			}

			if (e.KeyChar == '.')//只允许输入一个小数分隔符“.”
			{
				if (txtMeasure.SelectionStart == 0)//第一位不能是小数分隔符“.”
				{
					e.Handled = true;
					return;
				}

				if (b)
					return;

				// k is the end of the selection, and a new dot is refused when the existing dot at
				// j lies outside it. For example, with text "12.5" and the caret at 4, k=4 and
				// j=2<4, so the dot is refused. Selecting "2.5" (start 1, length 3) gives k=4 with
				// j=2 inside the selection, so the dot is allowed because the old one is replaced.
				int k = txtMeasure.SelectionStart + txtMeasure.SelectionLength;
				int j = txtMeasure.Text.IndexOf('.');
				if (j > 0 && (j >= k || j < txtMeasure.SelectionStart))
					e.Handled = true;
				return;
			}

			if (e.KeyChar == '-')//负号只能在最前面，且只能有一个
			{
				if (b)
					return;

				// Refused unless the caret is at the start and no '-' exists yet; for example,
				// "-5" with the caret at 0 is refused.
				if (txtMeasure.SelectionStart > 0 || txtMeasure.Text.IndexOf('-') >= 0)
					e.Handled = true;
			}
        }
		
        private void txtMeasure_TextChanged(object sender, EventArgs e)
        {

            string[] strValues = txtMeasure.Lines;
            // Assigning Text re-enters this handler with a single line, so ValueChanged fires
            // there and again below for the same edit.
            if (strValues.Length > 1)
            {
                string strValue = strValues[0];
                txtMeasure.Text = strValue;
                txtMeasure.SelectionStart = strValue.Length;
            }
			
            //数据值发生改变，触发对应的事件
            if (_valueChanged != null)
                _valueChanged(this, EventArgs.Empty);
        }

        private EventHandler _valueChanged;
        public event EventHandler ValueChanged
        {
            add
            {
                EventHandler preConnectedHandler;
                EventHandler connectedHandler = this._valueChanged;
                // Combines with the last seen delegate and stores the result only if the field
                // still holds that delegate. If another thread changed it meanwhile,
                // CompareExchange returns the newer value and the loop retries with it.
                do
                {
                    preConnectedHandler = connectedHandler;

                    EventHandler widerControlState = (EventHandler)Delegate.Combine(preConnectedHandler, value);

                    connectedHandler = System.Threading.Interlocked.CompareExchange(ref this._valueChanged, widerControlState, preConnectedHandler);
                } while (connectedHandler != preConnectedHandler);
            }

            remove
            {
                EventHandler preConnectedHandler;
                EventHandler connectedHandler = this._valueChanged;
                do
                {
                    preConnectedHandler = connectedHandler;

                    // Same retry loop as add; removing a handler that is not in the list leaves
                    // the delegate unchanged.
                    EventHandler widerControlState = (EventHandler)Delegate.Remove(preConnectedHandler, value);

                    connectedHandler = System.Threading.Interlocked.CompareExchange(ref this._valueChanged, widerControlState, preConnectedHandler);
                } while (connectedHandler != preConnectedHandler);

            }
        }

        /// <summary>
        /// 将编辑后的属性值转换成string并返回。
        /// </summary>
        /// <returns>属性值并补全单位；无法解析时以默认空值代替数字。</returns>
        public string GetValue()
        {
            // Lookup 1706 parses as float, other units as int. For example, " 120 " gives "120"
            // followed by lookup 1714 and the unit, while "120/80", which KeyPress allows, fails
            // int parsing and yields DefaultEmptyValueText instead.
            if (labUnit.Text == Startup.Strings.Lookup(1706))
            {
                float val;
                // Parsing and ToString use the current culture and reformat the number, so
                // "012.50" comes back as "12.5" where '.' is the decimal separator.
                if (float.TryParse(txtMeasure.Text.Trim(), out val))
                    return val.ToString() + Startup.Strings.Lookup(1714) + labUnit.Text;
                else
                    return CommonValues.DefaultEmptyValueText + Startup.Strings.Lookup(1714) + labUnit.Text;
            }
            else
            {
                int value;
                if (int.TryParse(txtMeasure.Text.Trim(), out value))
                    return value.ToString() + Startup.Strings.Lookup(1714) + labUnit.Text;
                else
                    return CommonValues.DefaultEmptyValueText + Startup.Strings.Lookup(1714) + labUnit.Text;
            }
        }

        /// <summary>
        /// 析构方法。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null here and only the
            // base disposal of the child controls runs.
            if (disposing && (components != null))
                //释放所占资源
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化界面组件。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labUnit = new System.Windows.Forms.Label();
            this.txtMeasure = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.labUnit, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtMeasure, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(174, 26);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // labUnit
            // 
            this.labUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.labUnit.AutoSize = true;
            this.labUnit.Location = new System.Drawing.Point(138, 4);
            this.labUnit.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.labUnit.Name = "labUnit";
            this.labUnit.Size = new System.Drawing.Size(26, 17);
            this.labUnit.TabIndex = 1;
            this.labUnit.Text = "mmHg";
            this.labUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMeasure
            // 
            this.txtMeasure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMeasure.Font = new System.Drawing.Font("宋体", 10F);
            this.txtMeasure.Location = new System.Drawing.Point(0, 1);
            this.txtMeasure.Margin = new System.Windows.Forms.Padding(0);
            this.txtMeasure.Name = "txtMeasure";
            this.txtMeasure.Size = new System.Drawing.Size(138, 23);
            this.txtMeasure.TabIndex = 0;
            this.txtMeasure.WordWrap = false;
            this.txtMeasure.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMeasure_KeyPress);
            // 
            // ParameterEditor1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("宋体", 10.5F);
            this.Load += new System.EventHandler(this.MeasureEditor_Load);
            this.Name = "ParameterEditor1";
            this.Size = new System.Drawing.Size(174, 26);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// 设置一个容器。
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// 设置单位的标签。
        /// </summary>
        private System.Windows.Forms.Label labUnit;
        /// <summary>
        /// 设置数字显示的文本框
        /// </summary>
        private System.Windows.Forms.TextBox txtMeasure;
        /// <summary>
        /// 初始化资源。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
