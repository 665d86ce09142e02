using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.Component.Controls;
using Workstation.Base;

namespace Workstation.Core
{
    public partial class MainForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new ToolStripEx();
            this.btnOpen = new CustomToolStripButton();
            this.btnRefresh = new CustomToolStripButton();
            this.btnPrintPreview = new CustomToolStripButton();
            this.btnPrint = new CustomToolStripButton();
            this.btnBrowse = new CustomToolStripButton();
            this.btnConvert = new CustomToolStripButton();
            this.btnDelete = new CustomToolStripButton();
            this.btnAcquisition = new CustomToolStripButton();
            this.btnSetting = new CustomToolStripButton();
            this.btnAdvanceFeature = new CustomToolStripDropdownButton();
            this.btnUpload = new CustomToolStripButton();
            this.btnExit = new CustomToolStripButton();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.cbxSearchCondition = new FennemexComboBox(this.components);
            this.txtSearchCondition = new TextBoxEx();
            this.dtpStart = new DateTimePicker();
            this.labTo = new Label();
            this.dtpEnd = new DateTimePicker();
            this.btnSearch = new RoundButton(this.components);
            this.dgvReport = new DataGridViewEx();
            this.fennemexPage = new FennemexPage();
            this.labelECGInfo = new Label();
            this.propertyGrid = new PropertyGrid();
            this.labResult = new Label();
            this.txtResult = new TextBoxEx();
            this.statusStrip1 = new StatusStrip();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.toolPrintPreview = new ToolStripMenuItem();
            this.toolPrint = new ToolStripMenuItem();
            this.toolBrowse = new ToolStripMenuItem();
            this.toolConvert = new ToolStripMenuItem();
            this.toolDelete = new ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvReport)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.btnOpen, this.btnRefresh, this.btnPrintPreview, this.btnPrint, this.btnBrowse, this.btnConvert,
            this.btnDelete, this.btnAcquisition, this.btnSetting, this.btnAdvanceFeature, this.btnUpload, this.btnExit});
            this.toolStrip1.Dock = DockStyle.Top;
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.ItemClicked += new ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            setToolButton(this.btnOpen, "btnOpen", "导入", this.btnOpen_Click);
            setToolButton(this.btnRefresh, "btnRefresh", "刷新", this.btnRefresh_Click);
            setToolButton(this.btnPrintPreview, "btnPrintPreview", "打印预览", this.btnPrintPreview_Click);
            setToolButton(this.btnPrint, "btnPrint", "打印", this.btnPrint_Click);
            setToolButton(this.btnBrowse, "btnBrowse", "浏览", this.btnBrowse_Click);
            setToolButton(this.btnConvert, "btnConvert", "导出", this.btnConvert_Click);
            setToolButton(this.btnDelete, "btnDelete", "删除", this.btnDelete_Click);
            setToolButton(this.btnAcquisition, "btnAcquisition", "采集", this.btnAcquisition_Click);
            setToolButton(this.btnSetting, "btnSetting", "设置", this.btnSetting_Click);
            setToolButton(this.btnAdvanceFeature, "btnAdvanceFeature", "高级功能", null);
            setToolButton(this.btnUpload, "btnUpload", "上传", this.btnUpload_Click);
            setToolButton(this.btnExit, "btnExit", "退出", this.btnExit_Click);
            this.btnSetting.MouseEnter += new EventHandler(this.btnSetting_MouseEnter);
            this.btnAdvanceFeature.Visible = false;
            this.btnUpload.Visible = false;
            // 
            // tableLayoutPanel1: 查询栏、报告列表、分页 | 报告属性、诊断结论
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelECGInfo, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.dgvReport, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.fennemexPage, 0, 2);
            this.tableLayoutPanel1.SetRowSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel3: 查询条件、查询内容（或日期范围）、查询按钮
            // 
            this.tableLayoutPanel3.ColumnCount = 6;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 0F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 0F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 0F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.cbxSearchCondition, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.txtSearchCondition, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.dtpStart, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.labTo, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this.dtpEnd, 4, 0);
            this.tableLayoutPanel3.Controls.Add(this.btnSearch, 5, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Margin = new Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.cbxSearchCondition.Dock = DockStyle.Fill;
            this.cbxSearchCondition.CtlType = FennemexComboBox.TypeC.ComboBox;
            this.cbxSearchCondition.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxSearchCondition.Name = "cbxSearchCondition";
            this.cbxSearchCondition.SelectedIndexChanged += new EventHandler(this.cbxSearchCondition_SelectedIndexChanged);
            this.txtSearchCondition.Dock = DockStyle.Fill;
            this.txtSearchCondition.Name = "txtSearchCondition";
            this.txtSearchCondition.KeyDown += new KeyEventHandler(this.txtSearchCondition_KeyDown);
            this.dtpStart.Dock = DockStyle.Fill;
            this.dtpStart.Format = DateTimePickerFormat.Short;
            this.dtpStart.Name = "dtpStart";
            this.labTo.AutoSize = true;
            this.labTo.Anchor = AnchorStyles.Left;
            this.labTo.ForeColor = Color.White;
            this.labTo.Name = "labTo";
            this.labTo.Text = "至";
            this.dtpEnd.Dock = DockStyle.Fill;
            this.dtpEnd.Format = DateTimePickerFormat.Short;
            this.dtpEnd.Name = "dtpEnd";
            this.btnSearch.Dock = DockStyle.Fill;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Text = "查询";
            this.btnSearch.BackColor = Color.FromArgb(11, 113, 191);
            this.btnSearch.BaseColor = Color.FromArgb(30, 60, 90);
            this.btnSearch.ForeColor = Color.White;
            this.btnSearch.IsHighlight = true;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // dgvReport
            // 
            this.dgvReport.AllowUserToAddRows = false;
            this.dgvReport.AllowUserToDeleteRows = false;
            this.dgvReport.AllowUserToResizeRows = false;
            this.dgvReport.AutoGenerateColumns = false;
            this.dgvReport.BackgroundColor = Color.White;
            this.dgvReport.Dock = DockStyle.Fill;
            this.dgvReport.Name = "dgvReport";
            this.dgvReport.ReadOnly = true;
            this.dgvReport.RowHeadersVisible = false;
            this.dgvReport.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvReport.SelectionChanged += new EventHandler(this.dgvReport_SelectionChanged);
            this.dgvReport.CellMouseUp += new DataGridViewCellMouseEventHandler(this.dgvReport_CellMouseUp);
            this.dgvReport.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dgvReport_CellMouseDoubleClick);
            this.dgvReport.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgvReport_CellFormatting);
            // 
            // fennemexPage
            // 
            this.fennemexPage.Dock = DockStyle.Fill;
            this.fennemexPage.Name = "fennemexPage";
            // 
            // labelECGInfo
            // 
            this.labelECGInfo.Dock = DockStyle.Fill;
            this.labelECGInfo.ForeColor = Color.White;
            this.labelECGInfo.Name = "labelECGInfo";
            this.labelECGInfo.Text = "报告信息";
            this.labelECGInfo.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel2: 报告属性、诊断结论
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 120F));
            this.tableLayoutPanel2.Controls.Add(this.propertyGrid, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.labResult, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.txtResult, 0, 2);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Margin = new Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.Name = "propertyGrid";
            this.labResult.Dock = DockStyle.Fill;
            this.labResult.ForeColor = Color.White;
            this.labResult.Name = "labResult";
            this.labResult.Text = "诊断结论";
            this.labResult.TextAlign = ContentAlignment.MiddleLeft;
            this.txtResult.Dock = DockStyle.Fill;
            this.txtResult.Multiline = true;
            this.txtResult.ReadOnly = true;
            this.txtResult.Name = "txtResult";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.toolPrintPreview, this.toolPrint, this.toolBrowse, this.toolConvert, this.toolDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuStrip_ItemClicked);
            setToolButton(this.toolPrintPreview, "toolPrintPreview", "打印预览", this.toolPrintPreview_Click);
            setToolButton(this.toolPrint, "toolPrint", "打印", this.toolPrint_Click);
            setToolButton(this.toolBrowse, "toolBrowse", "浏览", this.toolBrowse_Click);
            setToolButton(this.toolConvert, "toolConvert", "导出", this.toolConvert_Click);
            setToolButton(this.toolDelete, "toolDelete", "删除", this.toolDelete_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Name = "statusStrip1";
            // 
            // MainForm
            // 
            this.ClientSize = new Size(1280, 760);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "心电工作站";
            this.Load += new EventHandler(this.MainForm_Load);
            this.Shown += new EventHandler(this.MainForm_Shown);
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.MainForm_FormClosed);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvReport)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private static void setToolButton(ToolStripItem item, string name, string text, EventHandler click)
        {
            item.Name = name;
            item.Text = text;
            item.DisplayStyle = ToolStripItemDisplayStyle.Text;
            if (click != null)
                item.Click += click;
        }

        /// <summary>
        /// 按查询条件刷新报告列表：未删除的匹配报告，按检查时间倒序分页
        /// </summary>
        /// <param name="pageIndex">指定页号。小于等于0时刷新当前页</param>
        private void refreshReportList(int pageIndex = -1)
        {
            if (pageIndex <= 0)
                pageIndex = fennemexPage.PageIndex <= 0 ? 1 : fennemexPage.PageIndex;
            else
                fennemexPage.PageIndex = pageIndex;

            var query = _MyEntities.EcgReport.Where(r => r.isDeleted != 1);
            var field = Convert.ToString(cbxSearchCondition.SelectedValue);
            var text = txtSearchCondition.Text.Trim();
            if (field == VersionInformation.CONDITION)
            {
                var dtStart = dtpStart.Value.ToString("yyyy-MM-dd 00:00:00");
                var dtEnd = dtpEnd.Value.ToString("yyyy-MM-dd 23:59:59");
                query = query.Where(r => string.Compare(r.examinationTime, dtStart) >= 0 && string.Compare(r.examinationTime, dtEnd) <= 0);
            }
            else if (text.Length > 0)
            {
                int age;
                if (field == VersionInformation.ID)
                    query = query.Where(r => r.pid.Contains(text));
                else if (field == VersionInformation.NAME)
                    query = query.Where(r => r.name.Contains(text));
                else if (field == VersionInformation.SAMPLENUMBER && int.TryParse(text, out age))
                    query = query.Where(r => r.age == age);
            }

            fennemexPage.RecordCount = query.Count();
            var pageSize = fennemexPage.PageSize;
            var reports = query.OrderByDescending(r => r.examinationTime).ThenByDescending(r => r.id)
                .Skip(pageSize * (pageIndex - 1)).Take(pageSize).ToList();

            var list = new System.ComponentModel.BindingList<PropertyReportInfo>();
            foreach (var r in reports)
            {
                var d = _MyEntities.EcgDiagnosis.Where(e => e.recordId == r.id).OrderByDescending(e => e.verify).FirstOrDefault()
                    ?? new Fennemex.DAL.ecgdiagnosis();
                var info = AppCode.GetPropertyInfo(r, d);
                info.PId = r.pid;
                info.FilePath = System.IO.Path.Combine(r.filePath ?? string.Empty, r.fileName ?? string.Empty);
                info.AgeAndUnit = r.age > 0 ? r.age + " " + r.ageUnit : string.Empty;
                info.ExaminationTimeStr = r.examinationTime;
                info.DiagnosticResult = d.diagnosticResult;
                list.Add(info);
            }
            dgvReport.DataSource = list;
        }
    }
}
