using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Component.Controls;

namespace SystemSettings
{
    partial class EcgSetting
    {
        public EcgSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 选项卡按钮：切换到对应的页
        /// </summary>
        private void tabButton_Click(object sender, EventArgs e)
        {
            resetTabPages(_tabMapping.Keys.ToList(), (RoundButton)sender);
        }

        /// <summary>
        /// 把一行（标签、控件、可选的按钮）放进表格
        /// </summary>
        private static void addRow(TableLayoutPanel tlp, int row, Label label, string text, Control ctrl, Control extra = null)
        {
            label.Text = text;
            label.Anchor = AnchorStyles.Right;
            label.AutoSize = true;
            ctrl.Dock = DockStyle.Fill;
            tlp.Controls.Add(label, 0, row);
            tlp.Controls.Add(ctrl, 1, row);
            if (extra != null)
            {
                tlp.Controls.Add(extra, 2, row);
            }
        }

        private static TableLayoutPanel newTable(int rows)
        {
            var tlp = new TableLayoutPanel();
            tlp.Dock = DockStyle.Fill;
            tlp.ColumnCount = 3;
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 70F));
            tlp.RowCount = rows + 1;
            for (int i = 0; i < rows; i++)
            {
                tlp.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            }
            tlp.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            return tlp;
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tlpTabHeader = new TableLayoutPanel();
            this.btnSample = new RoundButton(this.components);
            this.btnFilter = new RoundButton(this.components);
            this.btnExport = new RoundButton(this.components);
            this.btnAbout = new RoundButton(this.components);
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.btnOK = new RoundButton(this.components);
            this.btnCancel = new RoundButton(this.components);
            this.btnApply = new RoundButton(this.components);
            this.tabControl1 = new HeaderlessTabControl();
            this.tabPage5 = new TabPage();
            this.tabPage6 = new TabPage();
            this.tabPage7 = new TabPage();
            this.tabPage8 = new TabPage();
            this.tlpSample = newTable(5);
            this.tableLayoutPanel8 = newTable(3);
            this.tlpExport = newTable(17);
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.label8 = new Label();
            this.label9 = new Label();
            this.label10 = new Label();
            this.label11 = new Label();
            this.label12 = new Label();
            this.label13 = new Label();
            this.label14 = new Label();
            this.label15 = new Label();
            this.label16 = new Label();
            this.label18 = new Label();
            this.label20 = new Label();
            this.label21 = new Label();
            this.label22 = new Label();
            this.label23 = new Label();
            this.label25 = new Label();
            this.label26 = new Label();
            this.label27 = new Label();
            this.label28 = new Label();
            this.label29 = new Label();
            this.cbxDeviceType = new FennemexComboBox(this.components);
            this.tbxDeviceSN = new TextBoxEx();
            this.tbxImacIP = new TextBoxEx();
            this.btnImacScan = new RoundButton(this.components);
            this.tbxImacPort = new TextBoxEx();
            this.tbxCommPort = new FennemexComboBox(this.components);
            this.cbxAC = new FennemexComboBox(this.components);
            this.cbxBaselineDrift = new FennemexComboBox(this.components);
            this.cbxEMG = new FennemexComboBox(this.components);
            this.tbxOrg = new TextBoxEx();
            this.tbxExportPath = new TextBoxEx();
            this.btnBrowse = new RoundButton(this.components);
            this.tbxHisDir = new TextBoxEx();
            this.btnBrowseHIS = new RoundButton(this.components);
            this.cbxEcgType = new FennemexComboBox(this.components);
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.rBtnSync = new RadioButton();
            this.rBtnSequence = new RadioButton();
            this.cbxFileFormat = new FennemexComboBox(this.components);
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.tbxScale = new TextBoxEx();
            this.lblExportSize = new Label();
            this.cbxFileNamed = new FennemexComboBox(this.components);
            this.cbxDirection = new FennemexComboBox(this.components);
            this.cbxLeadMode = new FennemexComboBox(this.components);
            this.cbxLeadSystem = new FennemexComboBox(this.components);
            this.cbxLayout = new FennemexComboBox(this.components);
            this.cbxSingleRhythm = new FennemexComboBox(this.components);
            this.tableLayoutPanel6 = new TableLayoutPanel();
            this.cbxThreeRhythm1 = new FennemexComboBox(this.components);
            this.cbxThreeRhythm2 = new FennemexComboBox(this.components);
            this.cbxThreeRhythm3 = new FennemexComboBox(this.components);
            this.cbxPaperSpeed = new FennemexComboBox(this.components);
            this.cbxGain = new FennemexComboBox(this.components);
            this.cbxGrid = new FennemexComboBox(this.components);
            this.fileNameFormatSet = new SimplePopup();
            this.tplFileNameParts = new TableLayoutPanel();
            this.FileNamePart1Combo = new ComboBox();
            this.FileNamePart2Combo = new ComboBox();
            this.FileNamePart3Combo = new ComboBox();
            this.FileNamePart4Combo = new ComboBox();
            this.FileNamePart5Combo = new ComboBox();
            this.SuspendLayout();
            //
            // tableLayoutPanel1：选项卡按钮、选项卡、确定/取消/应用
            //
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            this.tableLayoutPanel1.Controls.Add(this.tlpTabHeader, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tabControl1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // tlpTabHeader
            //
            this.tlpTabHeader.Dock = DockStyle.Fill;
            this.tlpTabHeader.ColumnCount = 5;
            this.tlpTabHeader.RowCount = 1;
            this.tlpTabHeader.Name = "tlpTabHeader";
            int col = 0;
            foreach (var tab in new[] { new { Btn = this.btnSample, Name = "btnSample", Text = "采样" },
                new { Btn = this.btnFilter, Name = "btnFilter", Text = "滤波" },
                new { Btn = this.btnExport, Name = "btnExport", Text = "导出" },
                new { Btn = this.btnAbout, Name = "btnAbout", Text = "关于" } })
            {
                this.tlpTabHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
                tab.Btn.Name = tab.Name;
                tab.Btn.Text = tab.Text;
                tab.Btn.Size = new Size(94, 32);
                tab.Btn.ForeColor = Color.White;
                tab.Btn.Click += new EventHandler(this.tabButton_Click);
                this.tlpTabHeader.Controls.Add(tab.Btn, col++, 0);
            }
            this.tlpTabHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            //
            // tableLayoutPanel3
            //
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.ColumnCount = 4;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            col = 1;
            foreach (var cmd in new[] { new { Btn = this.btnOK, Name = "btnOK", Text = "确定", Click = new EventHandler(this.btnOK_Click) },
                new { Btn = this.btnCancel, Name = "btnCancel", Text = "取消", Click = new EventHandler(this.btnCancel_Click) },
                new { Btn = this.btnApply, Name = "btnApply", Text = "应用", Click = new EventHandler(this.btnApply_Click) } })
            {
                this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
                cmd.Btn.Name = cmd.Name;
                cmd.Btn.Text = cmd.Text;
                cmd.Btn.Size = new Size(90, 32);
                cmd.Btn.ForeColor = Color.White;
                cmd.Btn.Click += cmd.Click;
                this.tableLayoutPanel3.Controls.Add(cmd.Btn, col++, 0);
            }
            //
            // tabControl1：页的顺序与_tabMapping一致（采样、滤波、导出、关于）
            //
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage6);
            this.tabControl1.Controls.Add(this.tabPage7);
            this.tabControl1.Controls.Add(this.tabPage8);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Text = "采样";
            this.tabPage5.Controls.Add(this.tlpSample);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Text = "滤波";
            this.tabPage6.Controls.Add(this.tableLayoutPanel8);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Text = "导出";
            this.tabPage7.AutoScroll = true;
            this.tabPage7.Controls.Add(this.tlpExport);
            this.tabPage8.Name = "tabPage8";
            this.tabPage8.Text = "关于";
            this.tabPage8.Controls.Add(this.label26);
            //
            // tlpSample：第1行为设备序列号（未开启上传时隐藏）
            //
            this.tlpSample.Name = "tlpSample";
            addRow(this.tlpSample, 0, this.label1, "设备类型(&D):", this.cbxDeviceType);
            addRow(this.tlpSample, 1, this.label18, "设备序列号(&N):", this.tbxDeviceSN);
            addRow(this.tlpSample, 2, this.label14, "iMac IP(&I):", this.tbxImacIP, this.btnImacScan);
            addRow(this.tlpSample, 3, this.label15, "iMac端口(&P):", this.tbxImacPort);
            addRow(this.tlpSample, 4, this.label16, "串口(&C):", this.tbxCommPort);
            this.btnImacScan.Name = "btnImacScan";
            this.btnImacScan.Text = "扫描";
            this.btnImacScan.ForeColor = Color.White;
            this.btnImacScan.Size = new Size(64, 26);
            this.btnImacScan.Click += new EventHandler(this.btnImacScan_Click);
            this.tbxDeviceSN.Name = "tbxDeviceSN";
            this.tbxImacIP.Name = "tbxImacIP";
            this.tbxImacPort.Name = "tbxImacPort";
            //
            // tableLayoutPanel8：滤波
            //
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            addRow(this.tableLayoutPanel8, 0, this.label25, "工频滤波(&A):", this.cbxAC);
            addRow(this.tableLayoutPanel8, 1, this.label27, "基线漂移(&B):", this.cbxBaselineDrift);
            addRow(this.tableLayoutPanel8, 2, this.label28, "肌电滤波(&E):", this.cbxEMG);
            //
            // tlpExport：第2行为HIS目录，第4行为显示模式
            //
            this.tlpExport.Name = "tlpExport";
            this.tlpExport.Dock = DockStyle.Top;
            this.tlpExport.Height = 17 * 30 + 6;
            addRow(this.tlpExport, 0, this.label2, "机构名称(&O):", this.tbxOrg);
            addRow(this.tlpExport, 1, this.label3, "导出目录(&X):", this.tbxExportPath, this.btnBrowse);
            addRow(this.tlpExport, 2, this.label29, "HIS目录(&H):", this.tbxHisDir, this.btnBrowseHIS);
            addRow(this.tlpExport, 3, this.label4, "心电类型(&T):", this.cbxEcgType);
            addRow(this.tlpExport, 4, this.label20, "显示模式(&M):", this.tableLayoutPanel2);
            addRow(this.tlpExport, 5, this.label5, "导出格式(&F):", this.cbxFileFormat);
            addRow(this.tlpExport, 6, this.label6, "缩放比例(%):", this.tableLayoutPanel5);
            addRow(this.tlpExport, 7, this.label9, "文件命名(&N):", this.cbxFileNamed);
            addRow(this.tlpExport, 8, this.label10, "方向(&R):", this.cbxDirection);
            addRow(this.tlpExport, 9, this.label7, "导联模式(&L):", this.cbxLeadMode);
            addRow(this.tlpExport, 10, this.label8, "导联系统(&S):", this.cbxLeadSystem);
            addRow(this.tlpExport, 11, this.label11, "布局(&Y):", this.cbxLayout);
            addRow(this.tlpExport, 12, this.label12, "单节律导联:", this.cbxSingleRhythm);
            addRow(this.tlpExport, 13, this.label13, "三节律导联:", this.tableLayoutPanel6);
            addRow(this.tlpExport, 14, this.label21, "走纸速度(&V):", this.cbxPaperSpeed);
            addRow(this.tlpExport, 15, this.label22, "增益(&G):", this.cbxGain);
            addRow(this.tlpExport, 16, this.label23, "网格(&W):", this.cbxGrid);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Text = "...";
            this.btnBrowse.Size = new Size(40, 26);
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.btnBrowseHIS.Name = "btnBrowseHIS";
            this.btnBrowseHIS.Text = "...";
            this.btnBrowseHIS.Size = new Size(40, 26);
            this.btnBrowseHIS.Click += new EventHandler(this.btnBrowseHIS_Click);
            this.tbxOrg.Name = "tbxOrg";
            this.tbxExportPath.Name = "tbxExportPath";
            this.tbxHisDir.Name = "tbxHisDir";
            this.cbxFileFormat.Name = "cbxFileFormat";
            this.cbxFileFormat.CtlType = FennemexComboBox.TypeC.CheckedListBox;
            //
            // tableLayoutPanel2：同步/实时
            //
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.Controls.Add(this.rBtnSync, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.rBtnSequence, 1, 0);
            this.rBtnSync.Name = "rBtnSync";
            this.rBtnSync.Text = "同步";
            this.rBtnSequence.Name = "rBtnSequence";
            this.rBtnSequence.Text = "实时";
            //
            // tableLayoutPanel5：缩放比例与导出尺寸
            //
            this.tableLayoutPanel5.ColumnCount = 2;
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.Controls.Add(this.tbxScale, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.lblExportSize, 1, 0);
            this.tbxScale.Name = "tbxScale";
            this.tbxScale.TextChanged += new EventHandler(this.tbxScale_TextChanged);
            this.tbxScale.KeyPress += new KeyPressEventHandler(this.tbxScale_KeyPress);
            this.lblExportSize.Name = "lblExportSize";
            this.lblExportSize.AutoSize = true;
            this.lblExportSize.Anchor = AnchorStyles.Left;
            //
            // tableLayoutPanel6：三个节律导联
            //
            this.tableLayoutPanel6.ColumnCount = 3;
            this.tableLayoutPanel6.RowCount = 1;
            this.tableLayoutPanel6.Controls.Add(this.cbxThreeRhythm1, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.cbxThreeRhythm2, 1, 0);
            this.tableLayoutPanel6.Controls.Add(this.cbxThreeRhythm3, 2, 0);
            //
            // label26：关于
            //
            this.label26.Name = "label26";
            this.label26.Dock = DockStyle.Fill;
            //
            // fileNameFormatSet：自定义文件名的各部分
            //
            this.fileNameFormatSet.Name = "fileNameFormatSet";
            this.fileNameFormatSet.Visible = false;
            this.fileNameFormatSet.Size = new Size(400, 60);
            this.fileNameFormatSet.Controls.Add(this.tplFileNameParts);
            this.tplFileNameParts.Dock = DockStyle.Bottom;
            this.tplFileNameParts.Height = 30;
            this.tplFileNameParts.RowCount = 1;
            this.tplFileNameParts.ColumnCount = 5;
            col = 0;
            foreach (var part in new[] { this.FileNamePart1Combo, this.FileNamePart2Combo, this.FileNamePart3Combo, this.FileNamePart4Combo, this.FileNamePart5Combo })
            {
                this.tplFileNameParts.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
                part.Dock = DockStyle.Fill;
                this.tplFileNameParts.Controls.Add(part, col++, 0);
            }
            //
            // EcgSetting
            //
            this.ClientSize = new Size(640, 660);
            this.Controls.Add(this.fileNameFormatSet);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "EcgSetting";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "心电设置";
            this.Load += new EventHandler(this.EcgSetting_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
