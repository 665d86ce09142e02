namespace Fennemex.Common
{
	partial class MeasureEditor2
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region 组件设计器生成的代码

		/// <summary> 
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.txtMeasure1 = new System.Windows.Forms.TextBox();
            this.txtMeasure2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labUnit = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtMeasure1
            // 
            this.txtMeasure1.Location = new System.Drawing.Point(3, 0);
            this.txtMeasure1.Margin = new System.Windows.Forms.Padding(0);
            this.txtMeasure1.Name = "txtMeasure1";
            this.txtMeasure1.Size = new System.Drawing.Size(80, 21);
            this.txtMeasure1.TabIndex = 0;
            this.txtMeasure1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMeasure_KeyPress);
            // 
            // txtMeasure2
            // 
            this.txtMeasure2.Location = new System.Drawing.Point(94, 0);
            this.txtMeasure2.Margin = new System.Windows.Forms.Padding(0);
            this.txtMeasure2.Name = "txtMeasure2";
            this.txtMeasure2.Size = new System.Drawing.Size(80, 21);
            this.txtMeasure2.TabIndex = 1;
            this.txtMeasure2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMeasure_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(82, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(11, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "/";
            // 
            // labUnit
            // 
            this.labUnit.AutoSize = true;
            this.labUnit.Location = new System.Drawing.Point(174, 3);
            this.labUnit.Name = "labUnit";
            this.labUnit.Size = new System.Drawing.Size(0, 12);
            this.labUnit.TabIndex = 3;
            // 
            // MeasureEditor2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.txtMeasure2);
            this.Controls.Add(this.txtMeasure1);
            this.Controls.Add(this.labUnit);
            this.Controls.Add(this.label1);
            this.Name = "MeasureEditor2";
            this.Size = new System.Drawing.Size(178, 21);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox txtMeasure1;
		private System.Windows.Forms.TextBox txtMeasure2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labUnit;
    }
}
