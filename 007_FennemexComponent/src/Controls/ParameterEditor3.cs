/*
 * Edits a three-part value shown as three text boxes separated by slash labels, with a unit label
 * at the end. The Value setter splits a slash string into the boxes, and GetValue joins them back
 * as "a/b/c unit". GetValue parses floats when the unit is "K" and integers otherwise. KeyPress
 * filtering is attached in InitializeComponent; the TextChanged, GotFocus and LostFocus handlers
 * are attached at Load. TextChanged raises ValueChanged through the shared ch field. The control
 * hides itself when Enter is pressed or focus leaves all three boxes, and shows itself again when
 * a box gains focus while it is hidden.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Fennemex.Common;

namespace Fennemex.Component.Controls
{
    public class ParameterEditor3 : UserControl
    {
        /// <summary>
        /// Holds the ValueChanged handler chain. The event accessors replace it without a lock, and
        /// TextChanged reads it once before invoking it.
        /// </summary>
        private EventHandler ch;
        /// <summary>
        /// Stays true until the first GotFocus on any box, so the txtMeasure1 caret adjustment runs
        /// only once.
        /// </summary>
        private bool _isFirstShow;
        private System.ComponentModel.IContainer components;
        private TextBox txtMeasure1;
        private TextBox txtMeasure2;
        private TextBox txtMeasure3;
        private Label label1;
        private Label label2;
        private Label labUnit;
        private TableLayoutPanel tableLayoutPanel1;

        public string Value
        {
            get { return GetValue(); }
            set
            {
                // Splits "a/b/c" on slashes, e.g. "12/3/45" gives 12, 3 and 45. An empty part
                // gives its box "0".
                int startIndex = value.IndexOf('/');
                if (startIndex != 0)
                    this.txtMeasure1.Text = value.Substring(0, startIndex);
                else
                {
                    this.txtMeasure1.Text = "0";
                }
                // The search starts after the first slash, so it finds the second one; endIndex -
                // startIndex - 1 counts only the characters between the two slashes.
                int endIndex = value.IndexOf('/', startIndex + 1);
                if (endIndex != startIndex + 1)
                    this.txtMeasure2.Text = value.Substring(startIndex + 1, endIndex - startIndex - 1);
                else
                {
                    this.txtMeasure2.Text = "0";
                }
                // The third box takes everything after the second slash.
                this.txtMeasure3.Text = value.Substring(endIndex + 1);
            }
        }
        /// <summary>
        /// Exposes the first box, which has TabIndex 0.
        /// </summary>
        public TextBox EditingTextBox { get { return txtMeasure1; } }

        #region 值变化事件
        /// <summary>
        /// Each accessor reads the chain, builds the new one, and stores it only if the field still
        /// holds what was read. Otherwise it retries with the newer chain, so a concurrent add or
        /// remove is not lost.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add
            {
                EventHandler handler2;
                EventHandler ch = this.ch;
                do
                {
                    handler2 = ch;
                    EventHandler handler3 = (EventHandler)System.Delegate.Combine(handler2, value);
                    ch = Interlocked.CompareExchange<EventHandler>(ref this.ch, handler3, handler2);
                }
                while (!ReferenceEquals(ch, handler2));
            }
            remove
            {
                EventHandler handler2;
                EventHandler ch = this.ch;
                do
                {
                    handler2 = ch;
                    var handler3 = (EventHandler)System.Delegate.Remove(handler2, value);
                    ch = Interlocked.CompareExchange<EventHandler>(ref this.ch, handler3, handler2);
                }
                while (!ReferenceEquals(ch, handler2));
            }
        }
        #endregion

        /// <summary>
        /// The unit text also sets the parsing mode: "K" allows a decimal point in KeyPress and
        /// float parsing in GetValue. Multiline lets a box take line breaks, which TextChanged cuts
        /// back to the first line.
        /// </summary>
        public ParameterEditor3(string unitText)
        {
            InitializeComponent();
            _isFirstShow = true;
            this.labUnit.Text = unitText;
            this.txtMeasure1.Multiline = true;
            this.txtMeasure2.Multiline = true;
            this.txtMeasure3.Multiline = true;
        }

        /// <summary>
        /// These handlers are attached only here, so Value assignments made before Load do not
        /// raise ValueChanged.
        /// </summary>
        private void ParameterEditor3_Load(object sender, EventArgs e)
        {
            this.txtMeasure1.TextChanged += txtMeasure_TextChanged;
            this.txtMeasure2.TextChanged += txtMeasure_TextChanged;
            this.txtMeasure3.TextChanged += txtMeasure_TextChanged;

            this.txtMeasure1.GotFocus += txtMeasure_GotFocus;
            this.txtMeasure2.GotFocus += txtMeasure_GotFocus;
            this.txtMeasure3.GotFocus += txtMeasure_GotFocus;

            this.txtMeasure1.LostFocus += txtMeasure_LostFocus;
            this.txtMeasure2.LostFocus += txtMeasure_LostFocus;
            this.txtMeasure3.LostFocus += txtMeasure_LostFocus;
        }

        /// <summary>
        /// Shows the control if it is hidden and selects the whole text of the box that gained
        /// focus.
        /// </summary>
        private void txtMeasure_GotFocus(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                this.BringToFront();
                this.Show();
            }
            (sender as TextBox).SelectionStart = (sender as TextBox).Text.Length;
            (sender as TextBox).SelectAll();
            //防止文本框的初始为焦点时，SelectAll全选怪异的问题（全选将会首选txtmeasure1空值）
            if (_isFirstShow)
            {
                this.txtMeasure1.SelectionStart = this.txtMeasure1.Text.Length;
                _isFirstShow = false;
            }
        }

        /// <summary>
        /// Hides only when none of the three boxes has focus, so tabbing between boxes keeps the
        /// control visible.
        /// </summary>
        private void txtMeasure_LostFocus(object sender, EventArgs e)
        {
            if (!this.txtMeasure1.Focused && !this.txtMeasure2.Focused && !this.txtMeasure3.Focused)
                this.Hide();
        }

        private void txtMeasure_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.Hide();
                e.Handled = true;
                return;
            }
            TextBox textbox = sender as TextBox;
            // noSel is true when the selection covers the whole text, as it does right after
            // GotFocus calls SelectAll.
            bool noSel = textbox.SelectionLength == textbox.Text.Length;
            // With unit "K", a point is refused at position 0 and allowed when the whole text is
            // selected. Otherwise it is refused if an existing point past index 0 lies outside the
            // selection. For example, with "1.5" and the caret at 3, point 1 is less than 3, so
            // the key is refused.
            if (labUnit.Text == "K" && e.KeyChar == '.')
            {
                if (textbox.SelectionStart == 0)
                {
                    e.Handled = true;
                    return;
                }
                if (noSel)
                    return;
                int selEnd = textbox.SelectionStart + textbox.SelectionLength;
                int point = textbox.Text.IndexOf('.');
                if (point > 0 && (point >= selEnd || point < textbox.SelectionStart))
                    e.Handled = true;
                return;
            }
            // Only digits, backspace, '/' and '-' get past this check, so a '.' is refused when
            // the unit is not "K".
            if (e.KeyChar != (char)Keys.Back
                && e.KeyChar != '/'
                && e.KeyChar != '-'
                && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
                return;
            }
            // Unless the whole text is selected, a minus is accepted only at position 0 and only
            // when the text has none yet.
            if (e.KeyChar == '-' && !noSel)
            {
                if (textbox.SelectionStart > 0)
                    e.Handled = true;
                if (textbox.Text.IndexOf('-') >= 0)
                    e.Handled = true;
            }
        }

        private void txtMeasure_TextChanged(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Assigning Text re-enters this handler with the single remaining line.
            if (textBox.Lines.Length > 1)
            {
                var text = textBox.Lines[0];
                textBox.Text = text;
                textBox.SelectionStart = text.Length;
            }

            // Copying to a local means a handler removed between the null check and the call
            // cannot leave a null to invoke.
            var ch = this.ch;
            if (ch != null)
                ch(this, EventArgs.Empty);
        }

        /// <summary>
        /// Any box that fails to parse, including an empty one, contributes
        /// CommonValues.DefaultEmptyValueText. For example, "12", "x", "45" with unit "mm" gives
        /// "12/", the empty text, then "/45 mm".
        /// </summary>
        public string GetValue()
        {
            if (labUnit.Text == "K")
            {
                float value1 = 0f;
                float value2 = 0f;
                float value3 = 0f;
                bool hasValue1 = float.TryParse(txtMeasure1.Text, out value1);
                bool hasValue2 = float.TryParse(txtMeasure2.Text, out value2);
                bool hasValue3 = float.TryParse(txtMeasure3.Text, out value3);
                return string.Concat(new string[]
                {
                    hasValue1 ? value1.ToString() : CommonValues.DefaultEmptyValueText,
                    "/",
                    hasValue2 ? value2.ToString() : CommonValues.DefaultEmptyValueText,
                    "/",
                    hasValue3 ? value3.ToString() : CommonValues.DefaultEmptyValueText,
                    " ",
                    labUnit.Text
                });
            }

            int number1 = 0;
            int number2 = 0;
            int number3 = 0;
            bool hasNumber1 = int.TryParse(txtMeasure1.Text, out number1);
            bool hasNumber2 = int.TryParse(txtMeasure2.Text, out number2);
            bool hasNumber3 = int.TryParse(txtMeasure3.Text, out number3);
            return string.Concat(new string[]
            {
                hasNumber1 ? number1.ToString() : CommonValues.DefaultEmptyValueText,
                "/",
                hasNumber2 ? number2.ToString() : CommonValues.DefaultEmptyValueText,
                "/",
                hasNumber3 ? number3.ToString() : CommonValues.DefaultEmptyValueText,
                " ",
                labUnit.Text
            });
        }

        /// <summary>
        /// Disposes the components container only when disposing is true; the child controls are
        /// left to base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The six-column table puts the boxes in percent columns 0, 2 and 4, the slash labels in
        /// auto columns 1 and 3, and the unit in column 5. The default "K" here is replaced by the
        /// constructor's unitText.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtMeasure1 = new TextBox();
            this.txtMeasure2 = new TextBox();
            this.txtMeasure3 = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.labUnit = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtMeasure1
            // 
            this.txtMeasure1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtMeasure1.Font = new Font("Microsoft Sans Serif", 10f);
            this.txtMeasure1.Location = new Point(0, 0);
            this.txtMeasure1.Margin = new Padding(0);
            this.txtMeasure1.Name = "txtMeasure1";
            this.txtMeasure1.Size = new Size(50, 23);
            this.txtMeasure1.TabIndex = 0;
            this.txtMeasure1.WordWrap = false;
            this.txtMeasure1.KeyPress += new KeyPressEventHandler(this.txtMeasure_KeyPress);
            // 
            // txtMeasure2
            // 
            this.txtMeasure2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtMeasure2.Font = new Font("Microsoft Sans Serif", 10f);
            this.txtMeasure2.Location = new Point(62, 0);
            this.txtMeasure2.Margin = new Padding(0);
            this.txtMeasure2.Name = "txtMeasure2";
            this.txtMeasure2.Size = new Size(50, 23);
            this.txtMeasure2.TabIndex = 1;
            this.txtMeasure2.WordWrap = false;
            this.txtMeasure2.KeyPress += new KeyPressEventHandler(this.txtMeasure_KeyPress);
            // 
            // txtMeasure3
            // 
            this.txtMeasure3.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtMeasure3.Font = new Font("Microsoft Sans Serif", 10f);
            this.txtMeasure3.Location = new Point(124, 0);
            this.txtMeasure3.Margin = new Padding(0);
            this.txtMeasure3.Name = "txtMeasure3";
            this.txtMeasure3.Size = new Size(50, 23);
            this.txtMeasure3.TabIndex = 2;
            this.txtMeasure3.WordWrap = false;
            this.txtMeasure3.KeyPress += new KeyPressEventHandler(this.txtMeasure_KeyPress);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.None;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(50, 2);
            this.label1.Margin = new Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(12, 17);
            this.label1.TabIndex = 3;
            this.label1.Text = "/";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.None;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(112, 2);
            this.label2.Margin = new Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(12, 17);
            this.label2.TabIndex = 4;
            this.label2.Text = "/";
            // 
            // labUnit
            // 
            this.labUnit.Anchor = AnchorStyles.Left;
            this.labUnit.AutoSize = true;
            this.labUnit.Font = new Font("Microsoft Sans Serif", 10.5f);
            this.labUnit.Location = new Point(174, 2);
            this.labUnit.Margin = new Padding(0);
            this.labUnit.Name = "labUnit";
            this.labUnit.Size = new Size(14, 17);
            this.labUnit.TabIndex = 5;
            this.labUnit.Text = "K";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.txtMeasure1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labUnit, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtMeasure3, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtMeasure2, 2, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel1.Size = new Size(189, 21);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // ParameterEditor3
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new Font("Microsoft Sans Serif", 10.5f);
            this.Name = "ParameterEditor3";
            this.Size = new Size(189, 21);
            this.Load += new EventHandler(this.ParameterEditor3_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
