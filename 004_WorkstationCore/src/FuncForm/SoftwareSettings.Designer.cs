using System;
using System.Drawing;
using System.Windows.Forms;
using Fennemex.Component;
using Fennemex.Component.Controls;

namespace Workstation.Core.FuncForm
{
    public partial class SoftwareSettings
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SoftwareSettings()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tlpController = new TableLayoutPanel();
            this.tabControl = new TabControl();
            this.tabPageAdvacedFeature = new TabPage();
            this.tabPageLogView = new TabPage();
            this.tabPageSystemSetting = new TabPage();
            this.btnActivate = new RoundButton(this.components);
            this.btnDeactivate = new RoundButton(this.components);
            this.btnSave = new RoundButton(this.components);
            this.tlpAdvanceFunc = new TableLayoutPanel();
            this.chkBoxVCG = new CheckBox();
            this.chkBoxFCG = new CheckBox();
            this.chkBoxTVCG = new CheckBox();
            this.chkBoxHRV = new CheckBox();
            this.chkBoxVLP = new CheckBox();
            this.chkBoxQTD = new CheckBox();
            this.chkBoxRhythmAnalysis = new CheckBox();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.labOperateDate = new Label();
            this.dtpStart = new DateTimePicker();
            this.label1 = new Label();
            this.dtpEnd = new DateTimePicker();
            this.btnSearch = new RoundButton(this.components);
            this.btnExport = new RoundButton(this.components);
            this.dgvLog = new DataGridViewEx();
            this.fennemexPage = new FennemexPage();
            this.tableLayoutPanel7 = new TableLayoutPanel();
            this.groupBox1 = new GroupBox();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.chkShowParamBeforePrint = new CheckBox();
            this.chkSaveErrorLog = new CheckBox();
            this.chkSaveOperateLog = new CheckBox();
            this.chkDeleteFile = new CheckBox();
            this.chkAutoExport = new CheckBox();
            this.chkUpload = new CheckBox();
            this.chkExportAllWave = new CheckBox();
            this.chkPreviewBeforePrint = new CheckBox();
            this.chkSaveToHIS = new CheckBox();
            this.chkRetainData = new CheckBox();
            this.groupBox2 = new GroupBox();
            this.tableLayoutPanel6 = new TableLayoutPanel();
            this.label3 = new Label();
            this.pic1 = new PictureBox();
            this.label4 = new Label();
            this.pic5 = new PictureBox();
            this.label5 = new Label();
            this.picBackground = new PictureBox();
            this.label6 = new Label();
            this.picWave = new PictureBox();
            this.label2 = new Label();
            this.cbxSignaturePos = new ComboBox();
            this.chkUseSolidLines = new CheckBox();
            this.panel1 = new Panel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label7 = new Label();
            this.picLogo = new PictureBox();
            this.btnBrowseLogo = new RoundButton(this.components);
            this.btnClearLogo = new RoundButton(this.components);
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.label8 = new Label();
            this.tbxDirForRefresh = new TextBox();
            this.btnBrowseRefresh = new RoundButton(this.components);
            this.chkAutoRefresh = new CheckBox();
            this.SuspendLayout();
            // 
            // tlpController: 选项卡 | 激活、取消激活、保存按钮 | （分页）
            // 
            this.tlpController.ColumnCount = 4;
            this.tlpController.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            this.tlpController.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            this.tlpController.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpController.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            this.tlpController.RowCount = 3;
            this.tlpController.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpController.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            this.tlpController.RowStyles.Add(new RowStyle(SizeType.Absolute, 0F));
            this.tlpController.Controls.Add(this.tabControl, 0, 0);
            this.tlpController.SetColumnSpan(this.tabControl, 4);
            this.tlpController.Controls.Add(this.btnActivate, 0, 1);
            this.tlpController.Controls.Add(this.btnDeactivate, 1, 1);
            this.tlpController.Controls.Add(this.btnSave, 3, 1);
            this.tlpController.Dock = DockStyle.Fill;
            this.tlpController.Name = "tlpController";
            setButton(this.btnActivate, "btnActivate", "一键激活", this.btnActivate_Click);
            setButton(this.btnDeactivate, "btnDeactivate", "取消激活", this.btnDeactivate_Click);
            setButton(this.btnSave, "btnSave", "保存", this.btnSave_Click);
            this.btnSave.Visible = false;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageAdvacedFeature);
            this.tabControl.Controls.Add(this.tabPageLogView);
            this.tabControl.Controls.Add(this.tabPageSystemSetting);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndexChanged += new EventHandler(this.tabControl_SelectedIndexChanged);
            this.tabPageAdvacedFeature.Name = "tabPageAdvacedFeature";
            this.tabPageAdvacedFeature.Text = "高级功能";
            this.tabPageLogView.Name = "tabPageLogView";
            this.tabPageLogView.Text = "日志查看";
            this.tabPageSystemSetting.Name = "tabPageSystemSetting";
            this.tabPageSystemSetting.Text = "系统设置";
            // 
            // tlpAdvanceFunc: 高级功能复选框（名称去掉前 6 个字符即功能键）
            // 
            this.tlpAdvanceFunc.ColumnCount = 1;
            this.tlpAdvanceFunc.Dock = DockStyle.Fill;
            this.tlpAdvanceFunc.Name = "tlpAdvanceFunc";
            addCheckBox(this.tlpAdvanceFunc, this.chkBoxVCG, "chkBoxVCG", "心向量");
            addCheckBox(this.tlpAdvanceFunc, this.chkBoxFCG, "chkBoxFCG", "频谱心电");
            addCheckBox(this.tlpAdvanceFunc, this.chkBoxTVCG, "chkBoxTVCG", "时间心向量");
            addCheckBox(this.tlpAdvanceFunc, this.chkBoxHRV, "chkBoxHRV", "心率变异");
            addCheckBox(this.tlpAdvanceFunc, this.chkBoxVLP, "chkBoxVLP", "心室晚电位");
            addCheckBox(this.tlpAdvanceFunc, this.chkBoxQTD, "chkBoxQTD", "QT离散度");
            addCheckBox(this.tlpAdvanceFunc, this.chkBoxRhythmAnalysis, "chkBoxRhythmAnalysis", "心律分析");
            this.tabPageAdvacedFeature.Controls.Add(this.tlpAdvanceFunc);
            // 
            // 日志查看：日期范围、查询、导出 | 日志列表 | 分页
            // 
            this.tableLayoutPanel3.ColumnCount = 6;
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.Dock = DockStyle.Top;
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.labOperateDate.Text = "操作日期";
            this.labOperateDate.AutoSize = true;
            this.labOperateDate.Anchor = AnchorStyles.Left;
            this.dtpStart.Format = DateTimePickerFormat.Short;
            this.dtpStart.Name = "dtpStart";
            this.label1.Text = "至";
            this.label1.AutoSize = true;
            this.label1.Anchor = AnchorStyles.Left;
            this.dtpEnd.Format = DateTimePickerFormat.Short;
            this.dtpEnd.Name = "dtpEnd";
            setButton(this.btnSearch, "btnSearch", "查询", this.btnSearch_Click);
            setButton(this.btnExport, "btnExport", "导出", this.btnExport_Click);
            this.tableLayoutPanel3.Controls.AddRange(new Control[] { this.labOperateDate, this.dtpStart, this.label1, this.dtpEnd, this.btnSearch, this.btnExport });
            this.dgvLog.AllowUserToAddRows = false;
            this.dgvLog.ReadOnly = true;
            this.dgvLog.RowHeadersVisible = false;
            this.dgvLog.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvLog.BackgroundColor = Color.White;
            this.dgvLog.Dock = DockStyle.Fill;
            this.dgvLog.Name = "dgvLog";
            this.fennemexPage.Dock = DockStyle.Bottom;
            this.fennemexPage.Name = "fennemexPage";
            this.tabPageLogView.Controls.Add(this.dgvLog);
            this.tabPageLogView.Controls.Add(this.fennemexPage);
            this.tabPageLogView.Controls.Add(this.tableLayoutPanel3);
            // 
            // 系统设置：选项 | 报告颜色与签名位置 | 报告LOGO | 刷新目录
            // 
            this.tableLayoutPanel7.ColumnCount = 1;
            this.tableLayoutPanel7.Dock = DockStyle.Fill;
            this.tableLayoutPanel7.AutoScroll = true;
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.Controls.AddRange(new Control[] { this.groupBox1, this.groupBox2, this.panel1, this.tableLayoutPanel4 });
            this.tabPageSystemSetting.Controls.Add(this.tableLayoutPanel7);
            this.groupBox1.Text = "选项";
            this.groupBox1.Size = new Size(840, 150);
            this.groupBox1.Controls.Add(this.tableLayoutPanel2);
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            addCheckBox(this.tableLayoutPanel2, this.chkShowParamBeforePrint, "chkShowParamBeforePrint", "打印前显示参数");
            addCheckBox(this.tableLayoutPanel2, this.chkPreviewBeforePrint, "chkPreviewBeforePrint", "打印前预览");
            addCheckBox(this.tableLayoutPanel2, this.chkSaveErrorLog, "chkSaveErrorLog", "保存错误日志");
            addCheckBox(this.tableLayoutPanel2, this.chkSaveOperateLog, "chkSaveOperateLog", "保存操作日志");
            addCheckBox(this.tableLayoutPanel2, this.chkDeleteFile, "chkDeleteFile", "删除报告时删除文件");
            addCheckBox(this.tableLayoutPanel2, this.chkAutoExport, "chkAutoExport", "自动导出");
            addCheckBox(this.tableLayoutPanel2, this.chkExportAllWave, "chkExportAllWave", "导出全部波形");
            addCheckBox(this.tableLayoutPanel2, this.chkUpload, "chkUpload", "上传");
            addCheckBox(this.tableLayoutPanel2, this.chkSaveToHIS, "chkSaveToHIS", "保存到HIS");
            addCheckBox(this.tableLayoutPanel2, this.chkRetainData, "chkRetainData", "停止时保留数据");
            this.groupBox2.Text = "报告";
            this.groupBox2.Size = new Size(840, 110);
            this.groupBox2.Controls.Add(this.tableLayoutPanel6);
            this.tableLayoutPanel6.ColumnCount = 8;
            this.tableLayoutPanel6.Dock = DockStyle.Fill;
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            setColorBox(this.label3, "1mm网格", this.pic1, "pic1");
            setColorBox(this.label4, "5mm网格", this.pic5, "pic5");
            setColorBox(this.label5, "背景", this.picBackground, "picBackground");
            setColorBox(this.label6, "波形", this.picWave, "picWave");
            this.label2.Text = "签名位置";
            this.label2.AutoSize = true;
            this.label2.Anchor = AnchorStyles.Left;
            this.cbxSignaturePos.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxSignaturePos.Name = "cbxSignaturePos";
            this.chkUseSolidLines.Name = "chkUseSolidLines";
            this.chkUseSolidLines.Text = "实线网格";
            this.chkUseSolidLines.AutoSize = true;
            this.tableLayoutPanel6.Controls.AddRange(new Control[] { this.label3, this.pic1, this.label4, this.pic5, this.label5, this.picBackground,
                this.label6, this.picWave, this.label2, this.cbxSignaturePos, this.chkUseSolidLines });
            this.panel1.Size = new Size(840, 90);
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.label7.Text = "报告LOGO";
            this.label7.AutoSize = true;
            this.label7.Anchor = AnchorStyles.Left;
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new Size(160, 80);
            this.picLogo.SizeMode = PictureBoxSizeMode.Zoom;
            this.picLogo.BorderStyle = BorderStyle.FixedSingle;
            setButton(this.btnBrowseLogo, "btnBrowseLogo", "浏览", null);
            setButton(this.btnClearLogo, "btnClearLogo", "清除", null);
            this.tableLayoutPanel1.Controls.AddRange(new Control[] { this.label7, this.picLogo, this.btnBrowseLogo, this.btnClearLogo });
            this.tableLayoutPanel4.ColumnCount = 4;
            this.tableLayoutPanel4.Size = new Size(840, 40);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.label8.Text = "刷新目录";
            this.label8.AutoSize = true;
            this.label8.Anchor = AnchorStyles.Left;
            this.tbxDirForRefresh.Name = "tbxDirForRefresh";
            this.tbxDirForRefresh.Width = 400;
            setButton(this.btnBrowseRefresh, "btnBrowseRefresh", "浏览", null);
            this.chkAutoRefresh.Name = "chkAutoRefresh";
            this.chkAutoRefresh.Text = "自动刷新";
            this.chkAutoRefresh.AutoSize = true;
            this.tableLayoutPanel4.Controls.AddRange(new Control[] { this.label8, this.tbxDirForRefresh, this.btnBrowseRefresh, this.chkAutoRefresh });
            // 
            // SoftwareSettings
            // 
            this.ClientSize = new Size(900, 640);
            this.Controls.Add(this.tlpController);
            this.Name = "SoftwareSettings";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "软件设置";
            this.Load += new EventHandler(this.SoftwareSettings_Load);
            this.FormClosing += new FormClosingEventHandler(this.SoftwareSettings_FormClosing);
            this.ResumeLayout(false);
        }

        private static void setButton(RoundButton button, string name, string text, EventHandler click)
        {
            button.Name = name;
            button.Text = text;
            button.Size = new Size(140, 40);
            button.BackColor = Color.FromArgb(11, 113, 191);
            button.BaseColor = Color.FromArgb(30, 60, 90);
            button.ForeColor = Color.White;
            button.IsHighlight = true;
            button.Anchor = AnchorStyles.None;
            if (click != null)
                button.Click += click;
        }

        private static void addCheckBox(TableLayoutPanel panel, CheckBox checkBox, string name, string text)
        {
            checkBox.Name = name;
            checkBox.Text = text;
            checkBox.AutoSize = true;
            panel.Controls.Add(checkBox);
        }

        private static void setColorBox(Label label, string text, PictureBox picture, string name)
        {
            label.Text = text;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            picture.Name = name;
            picture.Size = new Size(40, 24);
            picture.BorderStyle = BorderStyle.FixedSingle;
        }
    }
}
