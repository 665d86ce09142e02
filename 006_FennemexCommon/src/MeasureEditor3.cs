/*
 * Edits a value made of three slash-separated integers and a unit, shown as three text boxes with
 * a unit label after them. The constructor splits the incoming string into the boxes and the
 * label. GetValue joins them back into the same shape. All three boxes share one KeyPress handler,
 * which lets through only digits, backspace and a leading minus sign.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;

namespace Fennemex.Common
{
    public class MeasureEditor3 : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtMeasure1;
        private System.Windows.Forms.TextBox txtMeasure2;
        private System.Windows.Forms.TextBox txtMeasure3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labUnit;

        /// <summary>
        /// Expects originVal as three slash-separated numbers, a space, then the unit, e.g.
        /// "120/80/5 S". Input that does not split into exactly two space-separated parts, or
        /// whose numbers are fewer than three, leaves the fields at their designer defaults.
        /// </summary>
        public MeasureEditor3(string originVal)
        {
            InitializeComponent();
            string[] tmp = originVal.Split(' ');
            if (tmp.Length != 2)
                return;
            string[] tmpVal = tmp[0].Split('/');
            if (tmpVal.Length < 3)
                return;
            // Only the first three numbers are used, so "1/2/3/4 S" fills the boxes with 1, 2 and
            // 3 and drops the 4.
            this.txtMeasure1.Text = tmpVal[0];
            this.txtMeasure2.Text = tmpVal[1];
            this.txtMeasure3.Text = tmpVal[2];
            this.labUnit.Text = tmp[1];
        }

        /// <summary>
        /// int.TryParse leaves 0 when text is empty or not a number, so boxes holding "12", "" and
        /// "-3" with unit "S" give "12/0/-3 S". The unit label text is appended unchanged.
        /// </summary>
        public string GetValue()
        {
            int s1 = 0;
            int s2 = 0;
            int s3 = 0;
            int.TryParse(this.txtMeasure1.Text, out s1);
            int.TryParse(this.txtMeasure2.Text, out s2);
            int.TryParse(this.txtMeasure3.Text, out s3);
            return "" + s1 + "/" + s2 + "/" + s3 + " " + this.labUnit.Text;
        }

        //输入整数
        private void txtMeasure_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            TextBox tmp = sender as TextBox;
            // Trimmed length is compared, so a selection covering all text except surrounding
            // spaces still counts as fully selected.
            bool isAllSelected = tmp.SelectionLength == ((string)tmp.Text.Trim()).Length;
            if (isAllSelected && e.KeyChar == '-')
            {
                // With everything selected, a typed minus replaces the selection. It is refused
                // only when the text already has a minus after its first character.
                e.Handled = tmp.Text.IndexOf('-') > 0;
                return;
            }
            if (e.KeyChar == 8)
            {
                //退格键
                e.Handled = false;
            }
            else if (e.KeyChar == '-')//开头添加负号
            {
                // A minus is considered only when the text has none, or has one at the very start.
                if (tmp.Text.IndexOf('-') <= 0)
                {
                    e.Handled = false;
                    // The caret must be at the start, so typing '-' after "12" is refused.
                    if (tmp.SelectionStart > 0)
                        e.Handled = true;
                }
                else
                {
                    e.Handled = true;
                }
            }
            else if (!System.Char.IsDigit(e.KeyChar))
            {
                //非数字键
                e.Handled = true;
            }
        }

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child text boxes and labels are disposed by the base Control disposal, so only the
			// components container is handled here.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.txtMeasure1 = new System.Windows.Forms.TextBox();
			this.txtMeasure2 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtMeasure3 = new System.Windows.Forms.TextBox();
			this.labUnit = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtMeasure1
			// 
			this.txtMeasure1.Location = new System.Drawing.Point(3, 0);
			this.txtMeasure1.Name = "txtMeasure1";
			this.txtMeasure1.Size = new System.Drawing.Size(50, 21);
			this.txtMeasure1.TabIndex = 0;
			this.txtMeasure1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMeasure_KeyPress);
			// 
			// txtMeasure2
			// 
			this.txtMeasure2.Location = new System.Drawing.Point(64, 0);
			this.txtMeasure2.Name = "txtMeasure2";
			this.txtMeasure2.Size = new System.Drawing.Size(50, 21);
			this.txtMeasure2.TabIndex = 1;
			this.txtMeasure2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMeasure_KeyPress);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(53, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(11, 12);
			this.label1.TabIndex = 3;
			this.label1.Text = "/";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(114, 4);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(11, 12);
			this.label2.TabIndex = 4;
			this.label2.Text = "/";
			// 
			// txtMeasure3
			// 
			this.txtMeasure3.Location = new System.Drawing.Point(126, 0);
			this.txtMeasure3.Name = "txtMeasure3";
			this.txtMeasure3.Size = new System.Drawing.Size(50, 21);
			this.txtMeasure3.TabIndex = 2;
			this.txtMeasure3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMeasure_KeyPress);
			// 
			// labUnit
			// 
			this.labUnit.AutoSize = true;
			this.labUnit.Location = new System.Drawing.Point(176, 0);
			this.labUnit.Name = "labUnit";
			this.labUnit.Size = new System.Drawing.Size(11, 12);
			this.labUnit.TabIndex = 5;
			this.labUnit.Text = "S";
			// 
			// MeasureEditor3
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.labUnit);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtMeasure3);
			this.Controls.Add(this.txtMeasure2);
			this.Controls.Add(this.txtMeasure1);
			this.Name = "MeasureEditor3";
			this.Size = new System.Drawing.Size(189, 21);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

    }
}
