namespace Ecg.Report
{
    partial class browse_vlp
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

		#region Windows 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnPrint = new Fennemex.Component.Controls.RoundButton(this.components);
			this.btnBeat = new Fennemex.Component.Controls.RoundButton(this.components);
			this.btnAnalysis = new Fennemex.Component.Controls.RoundButton(this.components);
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.btnNext = new Fennemex.Component.Controls.RoundButton(this.components);
			this.btnPrevious = new Fennemex.Component.Controls.RoundButton(this.components);
			((System.ComponentModel.ISupportInitialize) (this.picBoard)).BeginInit();
			this.pnlToolbar.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// picBoard
			// 
			this.picBoard.Size = new System.Drawing.Size(879, 734);
			this.picBoard.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// pnlToolbar
			// 
			this.pnlToolbar.Controls.Add(this.tableLayoutPanel1);
			this.pnlToolbar.Location = new System.Drawing.Point(0, 734);
			this.pnlToolbar.Size = new System.Drawing.Size(879, 42);
			// 
			// panel1
			// 
			this.panel1.Size = new System.Drawing.Size(879, 776);
			// 
			// btnPrint
			// 
			this.btnPrint.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btnPrint.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (11)))), ((int) (((byte) (113)))), ((int) (((byte) (191)))));
			this.btnPrint.BaseColor = System.Drawing.Color.FromArgb(((int) (((byte) (30)))), ((int) (((byte) (60)))), ((int) (((byte) (90)))));
			this.btnPrint.DataFlag = null;
			this.btnPrint.ForeColor = System.Drawing.Color.White;
			this.btnPrint.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnPrint.IsHighlight = true;
			this.btnPrint.Location = new System.Drawing.Point(224, 6);
			this.btnPrint.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.RoundStyle = Fennemex.Component.RoundStyle.Right;
			this.btnPrint.Size = new System.Drawing.Size(87, 30);
			this.btnPrint.TabIndex = 52;
			this.btnPrint.Text = "Print";
			this.btnPrint.UseVisualStyleBackColor = false;
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 6;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.btnAnalysis, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnBeat, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnNext, 5, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnPrevious, 4, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnPrint, 2, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(879, 42);
			this.tableLayoutPanel1.TabIndex = 55;
			// 
			// btnAnalysis
			// 
			this.btnAnalysis.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btnAnalysis.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (11)))), ((int) (((byte) (113)))), ((int) (((byte) (191)))));
			this.btnAnalysis.BaseColor = System.Drawing.Color.FromArgb(((int) (((byte) (30)))), ((int) (((byte) (60)))), ((int) (((byte) (90)))));
			this.btnAnalysis.DataFlag = null;
			this.btnAnalysis.ForeColor = System.Drawing.Color.White;
			this.btnAnalysis.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnAnalysis.IsHighlight = true;
			this.btnAnalysis.Location = new System.Drawing.Point(10, 6);
			this.btnAnalysis.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
			this.btnAnalysis.Name = "btnAnalysis";
			this.btnAnalysis.RoundStyle = Fennemex.Component.RoundStyle.Right;
			this.btnAnalysis.Size = new System.Drawing.Size(87, 30);
			this.btnAnalysis.TabIndex = 54;
			this.btnAnalysis.Text = "Diagnosis";
			this.btnAnalysis.UseVisualStyleBackColor = false;
			this.btnAnalysis.Click += new System.EventHandler(this.btnAnalysis_Click);
			// 
			// btnBeat
			// 
			this.btnBeat.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btnBeat.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (11)))), ((int) (((byte) (113)))), ((int) (((byte) (191)))));
			this.btnBeat.BaseColor = System.Drawing.Color.FromArgb(((int) (((byte) (30)))), ((int) (((byte) (60)))), ((int) (((byte) (90)))));
			this.btnBeat.DataFlag = null;
			this.btnBeat.ForeColor = System.Drawing.Color.White;
			this.btnBeat.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnBeat.IsHighlight = true;
			this.btnBeat.Location = new System.Drawing.Point(117, 6);
			this.btnBeat.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
			this.btnBeat.Name = "btnBeat";
			this.btnBeat.RoundStyle = Fennemex.Component.RoundStyle.Right;
			this.btnBeat.Size = new System.Drawing.Size(87, 30);
			this.btnBeat.TabIndex = 53;
			this.btnBeat.Text = "My Case";
			this.btnBeat.UseVisualStyleBackColor = false;
			this.btnBeat.Click += new System.EventHandler(this.btnBeat_Click);
			// 
			// btnNext
			// 
			this.btnNext.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btnNext.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (11)))), ((int) (((byte) (113)))), ((int) (((byte) (191)))));
			this.btnNext.BaseColor = System.Drawing.Color.FromArgb(((int) (((byte) (30)))), ((int) (((byte) (60)))), ((int) (((byte) (90)))));
			this.btnNext.DataFlag = null;
			this.btnNext.ForeColor = System.Drawing.Color.White;
			this.btnNext.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnNext.IsHighlight = true;
			this.btnNext.Location = new System.Drawing.Point(782, 6);
			this.btnNext.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
			this.btnNext.Name = "btnNext";
			this.btnNext.RoundStyle = Fennemex.Component.RoundStyle.Right;
			this.btnNext.Size = new System.Drawing.Size(87, 30);
			this.btnNext.TabIndex = 56;
			this.btnNext.Text = "Next Page";
			this.btnNext.UseVisualStyleBackColor = false;
			this.btnNext.Visible = false;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnPrevious
			// 
			this.btnPrevious.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btnPrevious.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (11)))), ((int) (((byte) (113)))), ((int) (((byte) (191)))));
			this.btnPrevious.BaseColor = System.Drawing.Color.FromArgb(((int) (((byte) (30)))), ((int) (((byte) (60)))), ((int) (((byte) (90)))));
			this.btnPrevious.DataFlag = null;
			this.btnPrevious.Enabled = false;
			this.btnPrevious.ForeColor = System.Drawing.Color.White;
			this.btnPrevious.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnPrevious.IsHighlight = true;
			this.btnPrevious.Location = new System.Drawing.Point(675, 6);
			this.btnPrevious.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.RoundStyle = Fennemex.Component.RoundStyle.Right;
			this.btnPrevious.Size = new System.Drawing.Size(87, 30);
			this.btnPrevious.TabIndex = 55;
			this.btnPrevious.Text = "Previous";
			this.btnPrevious.UseVisualStyleBackColor = false;
			this.btnPrevious.Visible = false;
			this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
			// 
			// browse_vlp
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 21F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1231, 778);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "browse_vlp";
			this.Text = "Title";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.browse_vlp_FormClosing);
			this.Load += new System.EventHandler(this.browse_vlp_Load);
			((System.ComponentModel.ISupportInitialize) (this.picBoard)).EndInit();
			this.pnlToolbar.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

        }
		#endregion

		private Fennemex.Component.Controls.RoundButton btnPrint;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private Fennemex.Component.Controls.RoundButton btnAnalysis;
		private Fennemex.Component.Controls.RoundButton btnBeat;
		private Fennemex.Component.Controls.RoundButton btnNext;
		private Fennemex.Component.Controls.RoundButton btnPrevious;
	}
}
