/*
 * A WinForms control that edits a two-part value as two text boxes separated by a "/" label,
 * followed by a unit label. The Value setter splits a string into the boxes and GetValue joins
 * them back as "first/second/unit". The unit text passed to the constructor decides both which
 * keys the boxes accept and how GetValue parses them. A unit of "---" allows decimals and a
 * leading minus sign, while any other unit allows digits only. Focus events show the control and
 * hide it once neither box has focus, and text edits raise ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Fennemex.Common;
namespace Fennemex.Component.Controls
{
    /// <summary>
    /// 混合（多）参数设置控件
    /// </summary>
    public partial class ParameterEditor2 : UserControl
    {
        /// <summary>
        /// 值
        /// </summary>
        public string Value
        {
            get
            {
                return GetValue();
            }
            set
            {
                int iIndex;
                iIndex = value.IndexOf('/');
                // A value that begins with '/' puts a literal "/" into the first box and splits at
                // the next slash instead. For "12/34/%" with unit "%", the first box gets "12" and
                // the second gets "34".
                if (iIndex == 0)
                {
                    txtMeasure1.Text = "/";
                    iIndex = value.IndexOf('/', iIndex + 1);
                }
                else
                {
                    txtMeasure1.Text = value.Substring(0, iIndex);
                }
                // The second box gets everything after the split point, including any further '/'
                // segments, except a trailing "/unit" as produced by GetValue.
                string strSecond = value.Substring(iIndex + 1);
                if (strSecond.EndsWith("/" + labUnit.Text, StringComparison.Ordinal))
                    strSecond = strSecond.Substring(0, strSecond.Length - labUnit.Text.Length - 1);
                txtMeasure2.Text = strSecond;
            }
        }

        /// <summary>
        /// 编辑框
        /// </summary>
        public TextBox EditingTextBox
        {
            // Only the first box is exposed here, even though the control has two boxes.
            get { return txtMeasure1; }
        }

        /// <summary>
        /// 值改变
        /// </summary>
        public event EventHandler ValueChanged;
        /// <summary>
        /// Set in the constructor and cleared by the first GotFocus, so the caret is moved to the
        /// end of the first box only once.
        /// </summary>
        private bool _isFirstShow;

        /// <summary>
        /// unitText becomes the unit label, which also selects the key filter and the number format
        /// used by GetValue.
        /// </summary>
        public ParameterEditor2(string unitText)
        {
            InitializeComponent();
            _isFirstShow = true;
            txtMeasure2.Multiline = true;
            txtMeasure1.Multiline = true;
            labUnit.Text = unitText;
        }

        /// <summary>
        /// TextChanged is only hooked up here, so a Value assigned before Load raises no
        /// ValueChanged. KeyPress is wired in InitializeComponent instead.
        /// </summary>
        private void ParameterEditor2_Load(object sender, EventArgs e)
        {
            txtMeasure1.TextChanged += new EventHandler(txtMeasure_TextChanged);
            txtMeasure2.TextChanged += new EventHandler(txtMeasure_TextChanged);


            txtMeasure1.LostFocus += new EventHandler(txtMeasure_LostFocus);
            txtMeasure1.GotFocus += new EventHandler(txtMeasure_GotFocus);
            txtMeasure2.LostFocus += new EventHandler(txtMeasure_LostFocus);
            txtMeasure2.GotFocus += new EventHandler(txtMeasure_GotFocus);
        }

        /// <summary>
        /// If the control is hidden when either box gains focus, it is brought to the front and
        /// shown again.
        /// </summary>
        private void txtMeasure_GotFocus(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                this.BringToFront();
                this.Show();
            }

            if (_isFirstShow)
            {
                this.txtMeasure1.SelectionStart = this.txtMeasure1.Text.Length;
                _isFirstShow = false;
            }
        }

        private void txtMeasure_LostFocus(object sender, EventArgs e)
        {
            //如果这时两个文本框都没有焦点，则隐藏该控件
            if (!txtMeasure1.Focused && !txtMeasure2.Focused)
                this.Hide();
        }

        /// <summary>
        /// Enter hides the control and is swallowed, so no line break is typed.
        /// </summary>
        private void txtMeasure_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.Hide();
                e.Handled = true;
                return;
            }

            TextBox txt = sender as TextBox;
            // This is also true for an empty box, since 0 equals 0.
            bool isSelecting = txt.SelectionLength == txt.Text.Length;

            if (labUnit.Text == "---")
            {
                if (e.KeyChar != 8 && e.KeyChar != '/' && e.KeyChar != '.' && e.KeyChar != '-' && !char.IsDigit(e.KeyChar))
                {
                    e.Handled = true;
                    return;
                }

                // A '.' is refused at position 0. It is also refused when a dot already sits
                // outside the selection, unless the whole text is selected. For "1.5" with the
                // caret at 3, the dot at index 1 is before the caret, so the key is rejected. If
                // the selection covers the dot, the key is allowed because the dot will be
                // replaced.
                if (e.KeyChar == '.')
                {
                    if (txt.SelectionStart == 0)
                    {
                        e.Handled = true;
                    }
                    else if (!isSelecting)
                    {
                        int selStart = txt.SelectionStart + txt.SelectionLength;
                        int index = txt.Text.IndexOf('.');
                        if (index > 0 && (index >= selStart || index < txt.SelectionStart))
                        {
                            e.Handled = true;
                        }
                    }
                }
                else if (e.KeyChar == '-')
                {
                    // A '-' is accepted only at position 0 and only when the text has no '-' yet,
                    // unless the whole text is selected.
                    if (!isSelecting)
                    {
                        if (txt.SelectionStart > 0)
                            e.Handled = true;
                        if (txt.Text.IndexOf('-') >= 0)
                            e.Handled = true;
                    }
                }
            }
            else
            {
                if (e.KeyChar == 8)
                    return;
                if (e.KeyChar == '/')
                    return;
                if (!char.IsDigit(e.KeyChar))
                    e.Handled = true;
            }
        }

        private void txtMeasure_TextChanged(object sender, EventArgs e)
        {
            TextBox txt = sender as TextBox;
            // If the text holds line breaks, only the first line is kept. Setting Text re-enters
            // this handler, so ValueChanged can fire twice for one edit.
            if (txt.Lines.Length > 1)
            {
                string strChar = txt.Lines[0];
                txt.Text = strChar;
                txt.SelectionStart = strChar.Length;
            }
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }


        /// <summary>
        /// 获取
        /// </summary>
        /// <returns></returns>
        public string GetValue()
        {
            // Both boxes are parsed as float and as int, and the unit decides which result is
            // used. A box that fails to parse becomes CommonValues.DefaultEmptyValueText. With
            // unit "%" and boxes "12" and "3.5", the int parse of "3.5" fails, so the second part
            // becomes the empty text.
            float value;
            bool valid = float.TryParse(txtMeasure1.Text, out value);

            float value2;
            bool valid2 = float.TryParse(txtMeasure2.Text, out value2);


            int value1;


            bool valid1 = int.TryParse(txtMeasure1.Text, out value1);
            int value3;
            bool valid3 = int.TryParse(txtMeasure2.Text, out value3);



            if (labUnit.Text == "---")
            {
                return
                    (valid ? value.ToString() : CommonValues.DefaultEmptyValueText) + '/' +
                    (valid2 ? value2.ToString() : CommonValues.DefaultEmptyValueText) + '/' +
                    labUnit.Text;
            }
            else
            {
                return
                    (valid1 ? value1.ToString() : CommonValues.DefaultEmptyValueText) + '/' +
                    (valid3 ? value3.ToString() : CommonValues.DefaultEmptyValueText) + '/' +
                    labUnit.Text;
            }

        }
    }
}
