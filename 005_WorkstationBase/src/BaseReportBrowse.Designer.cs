namespace Workstation.Base
{
    partial class BaseReportBrowse
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new Fennemex.Component.Controls.ToolStripEx();
            this.btnPaper = new Fennemex.Component.CustomToolStripDropdownButton();
            this.btnGain = new Fennemex.Component.CustomToolStripDropdownButton();
            this.btnLayout = new Fennemex.Component.CustomToolStripDropdownButton();
            this.btnGrid = new Fennemex.Component.CustomToolStripButton();
            this.btnRuler = new Fennemex.Component.CustomToolStripButton();
            this.btnProperty = new Fennemex.Component.CustomToolStripButton();
            this.btnPrint = new Fennemex.Component.CustomToolStripButton();
            this.btnExit = new Fennemex.Component.CustomToolStripButton();
            this.btnSendToHis = new Fennemex.Component.CustomToolStripButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.picBoard = new System.Windows.Forms.PictureBox();
            this.tlpScroller = new System.Windows.Forms.TableLayoutPanel();
            this.labBegin = new System.Windows.Forms.Label();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.labEnd = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelECGInfo = new System.Windows.Forms.Label();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.labResult = new System.Windows.Forms.Label();
            this.txtResult = new Fennemex.Component.Controls.TextBoxEx();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.btnModify = new Fennemex.Component.Controls.RoundButton(this.components);
            this.btnReDiagnosis = new Fennemex.Component.Controls.RoundButton(this.components);
            this.btnSave = new Fennemex.Component.Controls.RoundButton(this.components);
            this.toolStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoard)).BeginInit();
            this.tlpScroller.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1 (按钮名去掉前三个字符即 Resources 下的图标名)
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPaper,
            this.btnGain,
            this.btnLayout,
            this.btnGrid,
            this.btnRuler,
            this.btnProperty,
            this.btnPrint,
            new Fennemex.Component.CustomToolStripButton() { Name = "tsmiExportPdf", Text = "导出PDF" },
            this.btnExit,
            this.btnSendToHis});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            this.btnPaper.Name = "btnPaper";
            this.btnPaper.Text = "走纸速度";
            this.btnGain.Name = "btnGain";
            this.btnGain.Text = "增益";
            this.btnLayout.Name = "btnLayout";
            this.btnLayout.Text = "布局";
            // 网格开关：名称为 toolStrip1_ItemClicked 所判断的名称
            this.btnGrid.Name = "tsmiPropartyGrid";
            this.btnGrid.Text = "网格";
            this.btnRuler.Name = "btnMeasure";
            this.btnRuler.Text = "标尺";
            // 属性面板开关
            this.btnProperty.Name = "tsmiAddSv1Height";
            this.btnProperty.Text = "属性";
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Text = "打印";
            this.btnExit.Name = "btnExit";
            this.btnExit.Text = "退出";
            this.btnSendToHis.Name = "btnSendToHis";
            this.btnSendToHis.Text = "发送到HIS";
            // 
            // tableLayoutPanel1: 左侧波形板与滚动条，右侧属性面板
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 320F));
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Controls.Add(this.picBoard, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tlpScroller, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 0);
            this.tableLayoutPanel1.SetRowSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // picBoard
            // 
            this.picBoard.BackColor = System.Drawing.Color.White;
            this.picBoard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picBoard.Margin = new System.Windows.Forms.Padding(0);
            this.picBoard.Name = "picBoard";
            this.picBoard.TabStop = false;
            // 
            // tlpScroller
            // 
            this.tlpScroller.ColumnCount = 3;
            this.tlpScroller.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tlpScroller.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpScroller.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tlpScroller.RowCount = 1;
            this.tlpScroller.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpScroller.Controls.Add(this.labBegin, 0, 0);
            this.tlpScroller.Controls.Add(this.hScrollBar, 1, 0);
            this.tlpScroller.Controls.Add(this.labEnd, 2, 0);
            this.tlpScroller.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpScroller.Margin = new System.Windows.Forms.Padding(0);
            this.tlpScroller.Name = "tlpScroller";
            this.labBegin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labBegin.ForeColor = System.Drawing.Color.White;
            this.labBegin.Name = "labBegin";
            this.labBegin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.SmallChange = 10;
            this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            this.labEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labEnd.ForeColor = System.Drawing.Color.White;
            this.labEnd.Name = "labEnd";
            this.labEnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel2: 心电信息、属性表、诊断结果与按钮
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowCount = 5;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tableLayoutPanel2.Controls.Add(this.labelECGInfo, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.propertyGrid, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.labResult, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.txtResult, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 4);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.labelECGInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelECGInfo.ForeColor = System.Drawing.Color.White;
            this.labelECGInfo.Name = "labelECGInfo";
            this.labelECGInfo.Text = "心电信息";
            this.labelECGInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.ToolbarVisible = false;
            this.labResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labResult.ForeColor = System.Drawing.Color.White;
            this.labResult.Name = "labResult";
            this.labResult.Text = "诊断结果";
            this.labResult.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtResult.Multiline = true;
            this.txtResult.Name = "txtResult";
            this.txtResult.TextChanged += new System.EventHandler(this.txtResult_TextChanged);
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.4F));
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.btnModify, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.btnReDiagnosis, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.btnSave, 2, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.btnModify.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnModify.Name = "btnModify";
            this.btnModify.Text = "修改";
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            this.btnReDiagnosis.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnReDiagnosis.Name = "btnReDiagnosis";
            this.btnReDiagnosis.Text = "重新分析";
            this.btnReDiagnosis.Click += new System.EventHandler(this.btnReDiagnosis_Click);
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSave.Name = "btnSave";
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // BaseReportBrowse
            // 
            this.ClientSize = new System.Drawing.Size(1184, 761);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "BaseReportBrowse";
            this.Text = "BaseReportBrowse";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseReportBrowse_FormClosing);
            this.Load += new System.EventHandler(this.BaseReportBrowse_Load);
            this.Shown += new System.EventHandler(this.BaseReportBrowse_Shown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoard)).EndInit();
            this.tlpScroller.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
