/*
 * Edits a value of the form "a/b unit": the constructor splits the starting string into two text
 * boxes and a unit label, GetValue rebuilds the string, and one KeyPress handler filters typing in
 * both boxes. The unit "%HH:mm-HH:mm" switches both to decimal numbers; any other unit uses
 * integers.
 */
using System;
using System.Windows.Forms;

namespace Fennemex.Common
{
    public partial class MeasureEditor2 : UserControl
    {
		#region 构造、析构
		public MeasureEditor2(string originVal)
        {
            InitializeComponent();

			// For "3/4 kg" this gives "3/4" and "kg"; without exactly one space, both boxes and
			// the unit stay empty.
			string[] measureAndUnits = originVal.Split(' ');
			if (measureAndUnits.Length != 2) return;
			string[] measures = measureAndUnits[0].Split('/');
			txtMeasure1.Text = measures[0];
			if (measures.Length > 1) txtMeasure2.Text = measures[1];
			labUnit.Text = measureAndUnits[1];
		}
		#endregion

		#region 方法成员

		/// <summary>
		/// 获取数据
		/// </summary>
		/// <returns></returns>
		public string GetValue()
		{
			float m1 = 0;
			float m2 = 0;
			int u1 = 0;
			int u2 = 0;

			// A failed parse leaves 0, so boxes "abc" and "2" return "0/2" plus the unit.
			if (labUnit.Text == "%HH:mm-HH:mm")
			{
				float.TryParse(txtMeasure1.Text, out m1);
				float.TryParse(txtMeasure2.Text, out m2);
				return m1 + "/" + m2 + " " + labUnit.Text;
			}
			else
			{
				u1 = 0;
				u2 = 0;
				int.TryParse(txtMeasure1.Text, out u1);
				int.TryParse(txtMeasure2.Text, out u2);
				return u1 + "/" + u2 + " " + labUnit.Text;
			}
		}
		#endregion

		private void txtMeasure_KeyPress(object sender, KeyPressEventArgs e)
		{
			TextBox txt = sender as TextBox;

			//如果是负号，且内容体的长度为0或者原来的位置为0；那么就要加上负号，否则就去掉负号
			bool zerIndex = txt.SelectionLength == txt.Text.Length;
			// Other units accept only digits and backspace (8); setting Handled drops the key.
			if (labUnit.Text != "%HH:mm-HH:mm")
			{
				if (e.KeyChar == 8) return;
				if (char.IsDigit(e.KeyChar)) return;
				e.Handled = true;
				return;
			}
			else if (e.KeyChar == 8)
			{
				return;
			}
			else if (e.KeyChar == '.')
			{
				// A dot is refused in an empty or fully selected box, or when one is already
				// present.
				if (txt.Text.Length <= 0 || zerIndex)
				{
					e.Handled = true;
				}
				if (txt.Text.IndexOf('.') >= 0)
				{
					e.Handled = true;
				}
			}
			else if (e.KeyChar == '-')
			{
				// A minus is refused after the first position unless all text is selected.
				if (txt.SelectionStart > 0 && !zerIndex)
				{
					e.Handled = true;
				}
				if (txt.Text.IndexOf('-') > 0)
				{
					e.Handled = true;
				}
			}
			else if (!char.IsDigit(e.KeyChar))
			{
				e.Handled = true;
			}
		}
    }
}
