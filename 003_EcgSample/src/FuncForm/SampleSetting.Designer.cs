namespace Ecg.Sample.FuncForm
{
    partial class SampleSetting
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tabControl1 = new Fennemex.Component.Controls.HeaderlessTabControl();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.tlpSample = new System.Windows.Forms.TableLayoutPanel();
            this.cbxLeadMode = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.label17 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxAutoDiag = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.tbxSavePath = new Fennemex.Component.Controls.TextBoxEx();
            this.btnBrowse = new Fennemex.Component.Controls.RoundButton(this.components);
            this.cbxDuration = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.cbxPace = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.chkDerivate18 = new System.Windows.Forms.CheckBox();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tlpLeads = new System.Windows.Forms.TableLayoutPanel();
            this.lblLead18 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead17 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead16 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead15 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead14 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead13 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead12 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead11 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead10 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead9 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead8 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead7 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead6 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead5 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead4 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead3 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead2 = new Fennemex.Component.Controls.TextBoxEx();
            this.lblLead1 = new Fennemex.Component.Controls.TextBoxEx();
            this.cbxLeadSystem = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.cbxThreeRhythm3 = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.cbxSingleRhythm = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.cbxThreeRhythm2 = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.cbxThreeRhythm1 = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.tlpTabHeader = new System.Windows.Forms.TableLayoutPanel();
            this.btnSample = new Fennemex.Component.Controls.RoundButton(this.components);
            this.btnLeadSystem = new Fennemex.Component.Controls.RoundButton(this.components);
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.btnOK = new Fennemex.Component.Controls.RoundButton(this.components);
            this.btnCancel = new Fennemex.Component.Controls.RoundButton(this.components);
            this.btnApply = new Fennemex.Component.Controls.RoundButton(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbxPaceLead = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.cbxCommType = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tlpSample.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tlpLeads.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tlpTabHeader.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 71.38728F));
            this.tableLayoutPanel1.Controls.Add(this.tabControl1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tlpTabHeader, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(684, 369);
            this.tableLayoutPanel1.TabIndex = 20;
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabControl1.ApplyHeaderlessStyle = true;
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage7);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl1.ItemSize = new System.Drawing.Size(100, 20);
            this.tabControl1.Location = new System.Drawing.Point(177, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(504, 363);
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl1.TabIndex = 1;
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.tabPage5.Controls.Add(this.tlpSample);
            this.tabPage5.Location = new System.Drawing.Point(4, 24);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(496, 335);
            this.tabPage5.TabIndex = 1;
            this.tabPage5.Text = "tabPage5";
            // 
            // tlpSample
            // 
            this.tlpSample.ColumnCount = 3;
            this.tlpSample.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSample.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSample.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpSample.Controls.Add(this.cbxLeadMode, 1, 1);
            this.tlpSample.Controls.Add(this.label17, 0, 0);
            this.tlpSample.Controls.Add(this.label14, 0, 3);
            this.tlpSample.Controls.Add(this.label3, 0, 1);
            this.tlpSample.Controls.Add(this.label15, 0, 2);
            this.tlpSample.Controls.Add(this.label1, 0, 6);
            this.tlpSample.Controls.Add(this.cbxAutoDiag, 1, 6);
            this.tlpSample.Controls.Add(this.tbxSavePath, 1, 0);
            this.tlpSample.Controls.Add(this.btnBrowse, 2, 0);
            this.tlpSample.Controls.Add(this.cbxDuration, 1, 2);
            this.tlpSample.Controls.Add(this.cbxPace, 1, 3);
            this.tlpSample.Controls.Add(this.chkDerivate18, 1, 7);
            this.tlpSample.Controls.Add(this.label5, 0, 4);
            this.tlpSample.Controls.Add(this.label6, 0, 5);
            this.tlpSample.Controls.Add(this.cbxPaceLead, 1, 4);
            this.tlpSample.Controls.Add(this.cbxCommType, 1, 5);
            this.tlpSample.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSample.Location = new System.Drawing.Point(0, 0);
            this.tlpSample.Name = "tlpSample";
            this.tlpSample.Padding = new System.Windows.Forms.Padding(10, 10, 0, 0);
            this.tlpSample.RowCount = 8;
            this.tlpSample.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSample.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSample.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSample.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSample.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSample.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSample.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSample.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSample.Size = new System.Drawing.Size(496, 335);
            this.tlpSample.TabIndex = 4;
            // 
            // cbxLeadMode
            // 
            this.cbxLeadMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxLeadMode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.cbxLeadMode.CheckedListBox = null;
            this.cbxLeadMode.Control = null;
            this.cbxLeadMode.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.ComboBox;
            this.cbxLeadMode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxLeadMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLeadMode.ForeColor = System.Drawing.Color.White;
            this.cbxLeadMode.FormattingEnabled = true;
            this.cbxLeadMode.Location = new System.Drawing.Point(125, 48);
            this.cbxLeadMode.Name = "cbxLeadMode";
            this.cbxLeadMode.PlaceHolderStr = null;
            this.cbxLeadMode.Size = new System.Drawing.Size(318, 30);
            this.cbxLeadMode.TabIndex = 28;
            this.cbxLeadMode.TreeView = null;
            // 
            // label17
            // 
            this.label17.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label17.AutoSize = true;
            this.label17.ForeColor = System.Drawing.Color.White;
            this.label17.Location = new System.Drawing.Point(45, 17);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(74, 21);
            this.label17.TabIndex = 0;
            this.label17.Text = "数据来源(&S):";
            // 
            // label14
            // 
            this.label14.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label14.AutoSize = true;
            this.label14.ForeColor = System.Drawing.Color.White;
            this.label14.Location = new System.Drawing.Point(45, 124);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(74, 21);
            this.label14.TabIndex = 3;
            this.label14.Text = "起搏导联(&A):";
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(45, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 21);
            this.label3.TabIndex = 3;
            this.label3.Text = "导联时间(&D):";
            // 
            // label15
            // 
            this.label15.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label15.AutoSize = true;
            this.label15.ForeColor = System.Drawing.Color.White;
            this.label15.Location = new System.Drawing.Point(45, 88);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(74, 21);
            this.label15.TabIndex = 2;
            this.label15.Text = "  起搏测试导联(&L):";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(45, 232);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 21);
            this.label1.TabIndex = 4;
            this.label1.Text = "存储路径(&L):";
            // 
            // cbxAutoDiag
            // 
            this.cbxAutoDiag.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxAutoDiag.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.cbxAutoDiag.CheckedListBox = null;
            this.cbxAutoDiag.Control = null;
            this.cbxAutoDiag.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.ComboBox;
            this.cbxAutoDiag.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxAutoDiag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAutoDiag.ForeColor = System.Drawing.Color.White;
            this.cbxAutoDiag.FormattingEnabled = true;
            this.cbxAutoDiag.Location = new System.Drawing.Point(125, 228);
            this.cbxAutoDiag.Name = "cbxAutoDiag";
            this.cbxAutoDiag.PlaceHolderStr = null;
            this.cbxAutoDiag.Size = new System.Drawing.Size(318, 30);
            this.cbxAutoDiag.TabIndex = 25;
            this.cbxAutoDiag.TreeView = null;
            // 
            // tbxSavePath
            // 
            this.tbxSavePath.AlphaBackColor = System.Drawing.Color.Empty;
            this.tbxSavePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxSavePath.AutoCompleteDataSource = null;
            this.tbxSavePath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxSavePath.DropdownPosition = new System.Drawing.Point(0, 21);
            this.tbxSavePath.Location = new System.Drawing.Point(125, 13);
            this.tbxSavePath.Name = "tbxSavePath";
            this.tbxSavePath.PlaceHolderStr = null;
            this.tbxSavePath.ReadOnly = true;
            this.tbxSavePath.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.tbxSavePath.Size = new System.Drawing.Size(318, 29);
            this.tbxSavePath.TabIndex = 26;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnBrowse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.btnBrowse.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(60)))), ((int)(((byte)(90)))));
            this.btnBrowse.DataFlag = null;
            this.btnBrowse.ForeColor = System.Drawing.Color.White;
            this.btnBrowse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnBrowse.IsHighlight = true;
            this.btnBrowse.Location = new System.Drawing.Point(449, 14);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.btnBrowse.Size = new System.Drawing.Size(37, 26);
            this.btnBrowse.TabIndex = 27;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = false;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // cbxDuration
            // 
            this.cbxDuration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxDuration.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.cbxDuration.CheckedListBox = null;
            this.cbxDuration.Control = null;
            this.cbxDuration.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.ComboBox;
            this.cbxDuration.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxDuration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDuration.ForeColor = System.Drawing.Color.White;
            this.cbxDuration.FormattingEnabled = true;
            this.cbxDuration.Location = new System.Drawing.Point(125, 84);
            this.cbxDuration.Name = "cbxDuration";
            this.cbxDuration.PlaceHolderStr = null;
            this.cbxDuration.Size = new System.Drawing.Size(318, 30);
            this.cbxDuration.TabIndex = 29;
            this.cbxDuration.TreeView = null;
            // 
            // cbxPace
            // 
            this.cbxPace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxPace.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.cbxPace.CheckedListBox = null;
            this.cbxPace.Control = null;
            this.cbxPace.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.ComboBox;
            this.cbxPace.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxPace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPace.ForeColor = System.Drawing.Color.White;
            this.cbxPace.FormattingEnabled = true;
            this.cbxPace.Location = new System.Drawing.Point(125, 120);
            this.cbxPace.Name = "cbxPace";
            this.cbxPace.PlaceHolderStr = null;
            this.cbxPace.Size = new System.Drawing.Size(318, 30);
            this.cbxPace.TabIndex = 30;
            this.cbxPace.TreeView = null;
            // 
            // chkDerivate18
            // 
            this.chkDerivate18.AutoSize = true;
            this.chkDerivate18.ForeColor = System.Drawing.Color.White;
            this.chkDerivate18.Location = new System.Drawing.Point(125, 264);
            this.chkDerivate18.Name = "chkDerivate18";
            this.chkDerivate18.Size = new System.Drawing.Size(95, 25);
            this.chkDerivate18.TabIndex = 32;
            this.chkDerivate18.Text = "chkDerivate18";
            this.chkDerivate18.UseVisualStyleBackColor = true;
            this.chkDerivate18.Visible = false;
            // 
            // tabPage7
            // 
            this.tabPage7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.tabPage7.Controls.Add(this.tableLayoutPanel4);
            this.tabPage7.Location = new System.Drawing.Point(4, 24);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Size = new System.Drawing.Size(496, 335);
            this.tabPage7.TabIndex = 3;
            this.tabPage7.Text = "tabPage7";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.label23, 0, 4);
            this.tableLayoutPanel4.Controls.Add(this.label24, 0, 5);
            this.tableLayoutPanel4.Controls.Add(this.label4, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.tlpLeads, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.cbxLeadSystem, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel5, 1, 4);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.Padding = new System.Windows.Forms.Padding(10, 10, 0, 0);
            this.tableLayoutPanel4.RowCount = 7;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(496, 335);
            this.tableLayoutPanel4.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(13, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 21);
            this.label2.TabIndex = 0;
            this.label2.Text = "通道设置模式(&X):";
            // 
            // label23
            // 
            this.label23.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label23.AutoSize = true;
            this.label23.ForeColor = System.Drawing.Color.White;
            this.label23.Location = new System.Drawing.Point(29, 163);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(58, 21);
            this.label23.TabIndex = 45;
            this.label23.Text = "电极组(&E):";
            // 
            // label24
            // 
            this.label24.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label24.AutoSize = true;
            this.label24.ForeColor = System.Drawing.Color.White;
            this.label24.Location = new System.Drawing.Point(29, 202);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(58, 21);
            this.label24.TabIndex = 46;
            this.label24.Text = "  PM连接方式(&P):";
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(13, 58);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(74, 21);
            this.label4.TabIndex = 54;
            this.label4.Text = "label4";
            // 
            // tlpLeads
            // 
            this.tlpLeads.AutoSize = true;
            this.tlpLeads.ColumnCount = 6;
            this.tlpLeads.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tlpLeads.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tlpLeads.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tlpLeads.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tlpLeads.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tlpLeads.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tlpLeads.Controls.Add(this.lblLead18, 5, 2);
            this.tlpLeads.Controls.Add(this.lblLead17, 4, 2);
            this.tlpLeads.Controls.Add(this.lblLead16, 3, 2);
            this.tlpLeads.Controls.Add(this.lblLead15, 2, 2);
            this.tlpLeads.Controls.Add(this.lblLead14, 1, 2);
            this.tlpLeads.Controls.Add(this.lblLead13, 0, 2);
            this.tlpLeads.Controls.Add(this.lblLead12, 5, 1);
            this.tlpLeads.Controls.Add(this.lblLead11, 4, 1);
            this.tlpLeads.Controls.Add(this.lblLead10, 3, 1);
            this.tlpLeads.Controls.Add(this.lblLead9, 2, 1);
            this.tlpLeads.Controls.Add(this.lblLead8, 1, 1);
            this.tlpLeads.Controls.Add(this.lblLead7, 0, 1);
            this.tlpLeads.Controls.Add(this.lblLead6, 5, 0);
            this.tlpLeads.Controls.Add(this.lblLead5, 4, 0);
            this.tlpLeads.Controls.Add(this.lblLead4, 3, 0);
            this.tlpLeads.Controls.Add(this.lblLead3, 2, 0);
            this.tlpLeads.Controls.Add(this.lblLead2, 1, 0);
            this.tlpLeads.Controls.Add(this.lblLead1, 0, 0);
            this.tlpLeads.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpLeads.Location = new System.Drawing.Point(90, 49);
            this.tlpLeads.Margin = new System.Windows.Forms.Padding(0);
            this.tlpLeads.Name = "tlpLeads";
            this.tlpLeads.RowCount = 3;
            this.tableLayoutPanel4.SetRowSpan(this.tlpLeads, 3);
            this.tlpLeads.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLeads.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLeads.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLeads.Size = new System.Drawing.Size(285, 105);
            this.tlpLeads.TabIndex = 55;
            // 
            // lblLead18
            // 
            this.lblLead18.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead18.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead18.AutoCompleteDataSource = null;
            this.lblLead18.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead18.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead18.Location = new System.Drawing.Point(240, 73);
            this.lblLead18.Name = "lblLead18";
            this.lblLead18.PlaceHolderStr = null;
            this.lblLead18.ReadOnly = true;
            this.lblLead18.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead18.Size = new System.Drawing.Size(40, 29);
            this.lblLead18.TabIndex = 41;
            this.lblLead18.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead17
            // 
            this.lblLead17.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead17.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead17.AutoCompleteDataSource = null;
            this.lblLead17.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead17.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead17.Location = new System.Drawing.Point(191, 73);
            this.lblLead17.Name = "lblLead17";
            this.lblLead17.PlaceHolderStr = null;
            this.lblLead17.ReadOnly = true;
            this.lblLead17.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead17.Size = new System.Drawing.Size(40, 29);
            this.lblLead17.TabIndex = 40;
            this.lblLead17.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead16
            // 
            this.lblLead16.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead16.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead16.AutoCompleteDataSource = null;
            this.lblLead16.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead16.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead16.Location = new System.Drawing.Point(144, 73);
            this.lblLead16.Name = "lblLead16";
            this.lblLead16.PlaceHolderStr = null;
            this.lblLead16.ReadOnly = true;
            this.lblLead16.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead16.Size = new System.Drawing.Size(40, 29);
            this.lblLead16.TabIndex = 39;
            this.lblLead16.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead15
            // 
            this.lblLead15.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead15.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead15.AutoCompleteDataSource = null;
            this.lblLead15.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead15.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead15.Location = new System.Drawing.Point(97, 73);
            this.lblLead15.Name = "lblLead15";
            this.lblLead15.PlaceHolderStr = null;
            this.lblLead15.ReadOnly = true;
            this.lblLead15.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead15.Size = new System.Drawing.Size(40, 29);
            this.lblLead15.TabIndex = 38;
            this.lblLead15.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead14
            // 
            this.lblLead14.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead14.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead14.AutoCompleteDataSource = null;
            this.lblLead14.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead14.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead14.Location = new System.Drawing.Point(50, 73);
            this.lblLead14.Name = "lblLead14";
            this.lblLead14.PlaceHolderStr = null;
            this.lblLead14.ReadOnly = true;
            this.lblLead14.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead14.Size = new System.Drawing.Size(40, 29);
            this.lblLead14.TabIndex = 37;
            this.lblLead14.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead13
            // 
            this.lblLead13.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead13.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead13.AutoCompleteDataSource = null;
            this.lblLead13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead13.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead13.Location = new System.Drawing.Point(3, 73);
            this.lblLead13.Name = "lblLead13";
            this.lblLead13.PlaceHolderStr = null;
            this.lblLead13.ReadOnly = true;
            this.lblLead13.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead13.Size = new System.Drawing.Size(40, 29);
            this.lblLead13.TabIndex = 36;
            this.lblLead13.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead12
            // 
            this.lblLead12.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead12.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead12.AutoCompleteDataSource = null;
            this.lblLead12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead12.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead12.Location = new System.Drawing.Point(240, 38);
            this.lblLead12.Name = "lblLead12";
            this.lblLead12.PlaceHolderStr = null;
            this.lblLead12.ReadOnly = true;
            this.lblLead12.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead12.Size = new System.Drawing.Size(40, 29);
            this.lblLead12.TabIndex = 35;
            this.lblLead12.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead11
            // 
            this.lblLead11.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead11.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead11.AutoCompleteDataSource = null;
            this.lblLead11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead11.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead11.Location = new System.Drawing.Point(191, 38);
            this.lblLead11.Name = "lblLead11";
            this.lblLead11.PlaceHolderStr = null;
            this.lblLead11.ReadOnly = true;
            this.lblLead11.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead11.Size = new System.Drawing.Size(40, 29);
            this.lblLead11.TabIndex = 34;
            this.lblLead11.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead10
            // 
            this.lblLead10.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead10.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead10.AutoCompleteDataSource = null;
            this.lblLead10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead10.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead10.Location = new System.Drawing.Point(144, 38);
            this.lblLead10.Name = "lblLead10";
            this.lblLead10.PlaceHolderStr = null;
            this.lblLead10.ReadOnly = true;
            this.lblLead10.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead10.Size = new System.Drawing.Size(40, 29);
            this.lblLead10.TabIndex = 33;
            this.lblLead10.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead9
            // 
            this.lblLead9.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead9.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead9.AutoCompleteDataSource = null;
            this.lblLead9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead9.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead9.Location = new System.Drawing.Point(97, 38);
            this.lblLead9.Name = "lblLead9";
            this.lblLead9.PlaceHolderStr = null;
            this.lblLead9.ReadOnly = true;
            this.lblLead9.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead9.Size = new System.Drawing.Size(40, 29);
            this.lblLead9.TabIndex = 32;
            this.lblLead9.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead8
            // 
            this.lblLead8.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead8.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead8.AutoCompleteDataSource = null;
            this.lblLead8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead8.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead8.Location = new System.Drawing.Point(50, 38);
            this.lblLead8.Name = "lblLead8";
            this.lblLead8.PlaceHolderStr = null;
            this.lblLead8.ReadOnly = true;
            this.lblLead8.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead8.Size = new System.Drawing.Size(40, 29);
            this.lblLead8.TabIndex = 31;
            this.lblLead8.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead7
            // 
            this.lblLead7.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead7.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead7.AutoCompleteDataSource = null;
            this.lblLead7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead7.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead7.Location = new System.Drawing.Point(3, 38);
            this.lblLead7.Name = "lblLead7";
            this.lblLead7.PlaceHolderStr = null;
            this.lblLead7.ReadOnly = true;
            this.lblLead7.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead7.Size = new System.Drawing.Size(40, 29);
            this.lblLead7.TabIndex = 30;
            this.lblLead7.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead6
            // 
            this.lblLead6.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead6.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead6.AutoCompleteDataSource = null;
            this.lblLead6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead6.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead6.Location = new System.Drawing.Point(240, 3);
            this.lblLead6.Name = "lblLead6";
            this.lblLead6.PlaceHolderStr = null;
            this.lblLead6.ReadOnly = true;
            this.lblLead6.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead6.Size = new System.Drawing.Size(40, 29);
            this.lblLead6.TabIndex = 29;
            this.lblLead6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead5
            // 
            this.lblLead5.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead5.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead5.AutoCompleteDataSource = null;
            this.lblLead5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead5.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead5.Location = new System.Drawing.Point(191, 3);
            this.lblLead5.Name = "lblLead5";
            this.lblLead5.PlaceHolderStr = null;
            this.lblLead5.ReadOnly = true;
            this.lblLead5.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead5.Size = new System.Drawing.Size(40, 29);
            this.lblLead5.TabIndex = 28;
            this.lblLead5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead4
            // 
            this.lblLead4.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead4.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead4.AutoCompleteDataSource = null;
            this.lblLead4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead4.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead4.Location = new System.Drawing.Point(144, 3);
            this.lblLead4.Name = "lblLead4";
            this.lblLead4.PlaceHolderStr = null;
            this.lblLead4.ReadOnly = true;
            this.lblLead4.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead4.Size = new System.Drawing.Size(40, 29);
            this.lblLead4.TabIndex = 27;
            this.lblLead4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead3
            // 
            this.lblLead3.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead3.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead3.AutoCompleteDataSource = null;
            this.lblLead3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead3.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead3.Location = new System.Drawing.Point(97, 3);
            this.lblLead3.Name = "lblLead3";
            this.lblLead3.PlaceHolderStr = null;
            this.lblLead3.ReadOnly = true;
            this.lblLead3.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead3.Size = new System.Drawing.Size(40, 29);
            this.lblLead3.TabIndex = 26;
            this.lblLead3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead2
            // 
            this.lblLead2.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead2.AutoCompleteDataSource = null;
            this.lblLead2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead2.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead2.Location = new System.Drawing.Point(50, 3);
            this.lblLead2.Name = "lblLead2";
            this.lblLead2.PlaceHolderStr = null;
            this.lblLead2.ReadOnly = true;
            this.lblLead2.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead2.Size = new System.Drawing.Size(40, 29);
            this.lblLead2.TabIndex = 25;
            this.lblLead2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLead1
            // 
            this.lblLead1.AlphaBackColor = System.Drawing.Color.Empty;
            this.lblLead1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLead1.AutoCompleteDataSource = null;
            this.lblLead1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLead1.DropdownPosition = new System.Drawing.Point(0, 21);
            this.lblLead1.Location = new System.Drawing.Point(3, 3);
            this.lblLead1.Name = "lblLead1";
            this.lblLead1.PlaceHolderStr = null;
            this.lblLead1.ReadOnly = true;
            this.lblLead1.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.lblLead1.Size = new System.Drawing.Size(40, 29);
            this.lblLead1.TabIndex = 24;
            this.lblLead1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // cbxLeadSystem
            // 
            this.cbxLeadSystem.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbxLeadSystem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.cbxLeadSystem.CheckedListBox = null;
            this.cbxLeadSystem.Control = null;
            this.cbxLeadSystem.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.ComboBox;
            this.cbxLeadSystem.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxLeadSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLeadSystem.ForeColor = System.Drawing.Color.White;
            this.cbxLeadSystem.FormattingEnabled = true;
            this.cbxLeadSystem.Location = new System.Drawing.Point(93, 18);
            this.cbxLeadSystem.Name = "cbxLeadSystem";
            this.cbxLeadSystem.PlaceHolderStr = null;
            this.cbxLeadSystem.Size = new System.Drawing.Size(279, 30);
            this.cbxLeadSystem.TabIndex = 53;
            this.cbxLeadSystem.TreeView = null;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.AutoSize = true;
            this.tableLayoutPanel5.ColumnCount = 3;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 93F));
            this.tableLayoutPanel5.Controls.Add(this.cbxThreeRhythm3, 2, 1);
            this.tableLayoutPanel5.Controls.Add(this.cbxSingleRhythm, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.cbxThreeRhythm2, 1, 1);
            this.tableLayoutPanel5.Controls.Add(this.cbxThreeRhythm1, 0, 1);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(90, 154);
            this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 2;
            this.tableLayoutPanel4.SetRowSpan(this.tableLayoutPanel5, 2);
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(285, 78);
            this.tableLayoutPanel5.TabIndex = 56;
            // 
            // cbxThreeRhythm3
            // 
            this.cbxThreeRhythm3.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbxThreeRhythm3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.cbxThreeRhythm3.CheckedListBox = null;
            this.cbxThreeRhythm3.Control = null;
            this.cbxThreeRhythm3.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.ComboBox;
            this.cbxThreeRhythm3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxThreeRhythm3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxThreeRhythm3.ForeColor = System.Drawing.Color.White;
            this.cbxThreeRhythm3.FormattingEnabled = true;
            this.cbxThreeRhythm3.Location = new System.Drawing.Point(195, 47);
            this.cbxThreeRhythm3.Name = "cbxThreeRhythm3";
            this.cbxThreeRhythm3.PlaceHolderStr = null;
            this.cbxThreeRhythm3.Size = new System.Drawing.Size(87, 30);
            this.cbxThreeRhythm3.TabIndex = 37;
            this.cbxThreeRhythm3.TreeView = null;
            // 
            // cbxSingleRhythm
            // 
            this.cbxSingleRhythm.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbxSingleRhythm.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.cbxSingleRhythm.CheckedListBox = null;
            this.cbxSingleRhythm.Control = null;
            this.cbxSingleRhythm.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.ComboBox;
            this.cbxSingleRhythm.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxSingleRhythm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSingleRhythm.ForeColor = System.Drawing.Color.White;
            this.cbxSingleRhythm.FormattingEnabled = true;
            this.cbxSingleRhythm.Location = new System.Drawing.Point(5, 8);
            this.cbxSingleRhythm.Name = "cbxSingleRhythm";
            this.cbxSingleRhythm.PlaceHolderStr = null;
            this.cbxSingleRhythm.Size = new System.Drawing.Size(85, 30);
            this.cbxSingleRhythm.TabIndex = 36;
            this.cbxSingleRhythm.TreeView = null;
            // 
            // cbxThreeRhythm2
            // 
            this.cbxThreeRhythm2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbxThreeRhythm2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.cbxThreeRhythm2.CheckedListBox = null;
            this.cbxThreeRhythm2.Control = null;
            this.cbxThreeRhythm2.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.ComboBox;
            this.cbxThreeRhythm2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxThreeRhythm2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxThreeRhythm2.ForeColor = System.Drawing.Color.White;
            this.cbxThreeRhythm2.FormattingEnabled = true;
            this.cbxThreeRhythm2.Location = new System.Drawing.Point(101, 47);
            this.cbxThreeRhythm2.Name = "cbxThreeRhythm2";
            this.cbxThreeRhythm2.PlaceHolderStr = null;
            this.cbxThreeRhythm2.Size = new System.Drawing.Size(85, 30);
            this.cbxThreeRhythm2.TabIndex = 36;
            this.cbxThreeRhythm2.TreeView = null;
            // 
            // cbxThreeRhythm1
            // 
            this.cbxThreeRhythm1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbxThreeRhythm1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.cbxThreeRhythm1.CheckedListBox = null;
            this.cbxThreeRhythm1.Control = null;
            this.cbxThreeRhythm1.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.ComboBox;
            this.cbxThreeRhythm1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxThreeRhythm1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxThreeRhythm1.ForeColor = System.Drawing.Color.White;
            this.cbxThreeRhythm1.FormattingEnabled = true;
            this.cbxThreeRhythm1.Location = new System.Drawing.Point(5, 47);
            this.cbxThreeRhythm1.Name = "cbxThreeRhythm1";
            this.cbxThreeRhythm1.PlaceHolderStr = null;
            this.cbxThreeRhythm1.Size = new System.Drawing.Size(85, 30);
            this.cbxThreeRhythm1.TabIndex = 35;
            this.cbxThreeRhythm1.TreeView = null;
            // 
            // tlpTabHeader
            // 
            this.tlpTabHeader.AutoSize = true;
            this.tlpTabHeader.ColumnCount = 1;
            this.tlpTabHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTabHeader.Controls.Add(this.btnSample, 0, 0);
            this.tlpTabHeader.Controls.Add(this.btnLeadSystem, 0, 1);
            this.tlpTabHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTabHeader.Location = new System.Drawing.Point(3, 3);
            this.tlpTabHeader.Name = "tlpTabHeader";
            this.tlpTabHeader.RowCount = 5;
            this.tlpTabHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpTabHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpTabHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpTabHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpTabHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTabHeader.Size = new System.Drawing.Size(168, 363);
            this.tlpTabHeader.TabIndex = 0;
            // 
            // btnSample
            // 
            this.btnSample.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnSample.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.btnSample.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(60)))), ((int)(((byte)(90)))));
            this.btnSample.DataFlag = null;
            this.btnSample.ForeColor = System.Drawing.Color.White;
            this.btnSample.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSample.IsHighlight = true;
            this.btnSample.Location = new System.Drawing.Point(3, 4);
            this.btnSample.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.btnSample.Name = "btnSample";
            this.btnSample.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.btnSample.Size = new System.Drawing.Size(155, 32);
            this.btnSample.TabIndex = 19;
            this.btnSample.Text = "基本参数";
            this.btnSample.UseVisualStyleBackColor = false;
            // 
            // btnLeadSystem
            // 
            this.btnLeadSystem.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnLeadSystem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.btnLeadSystem.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(60)))), ((int)(((byte)(90)))));
            this.btnLeadSystem.DataFlag = null;
            this.btnLeadSystem.ForeColor = System.Drawing.Color.White;
            this.btnLeadSystem.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnLeadSystem.IsHighlight = true;
            this.btnLeadSystem.Location = new System.Drawing.Point(3, 44);
            this.btnLeadSystem.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.btnLeadSystem.Name = "btnLeadSystem";
            this.btnLeadSystem.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.btnLeadSystem.Size = new System.Drawing.Size(155, 32);
            this.btnLeadSystem.TabIndex = 21;
            this.btnLeadSystem.Text = "电极组";
            this.btnLeadSystem.UseVisualStyleBackColor = false;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 4;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.btnOK, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.btnCancel, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.btnApply, 3, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(1, 370);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(684, 49);
            this.tableLayoutPanel3.TabIndex = 21;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.btnOK.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(60)))), ((int)(((byte)(90)))));
            this.btnOK.DataFlag = null;
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOK.IsHighlight = true;
            this.btnOK.Location = new System.Drawing.Point(342, 8);
            this.btnOK.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.btnOK.Size = new System.Drawing.Size(102, 32);
            this.btnOK.TabIndex = 23;
            this.btnOK.Text = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.btnCancel.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(60)))), ((int)(((byte)(90)))));
            this.btnCancel.DataFlag = null;
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.IsHighlight = true;
            this.btnCancel.Location = new System.Drawing.Point(457, 8);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.btnCancel.Size = new System.Drawing.Size(102, 32);
            this.btnCancel.TabIndex = 24;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnApply.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.btnApply.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(60)))), ((int)(((byte)(90)))));
            this.btnApply.DataFlag = null;
            this.btnApply.ForeColor = System.Drawing.Color.White;
            this.btnApply.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnApply.IsHighlight = true;
            this.btnApply.Location = new System.Drawing.Point(572, 8);
            this.btnApply.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.btnApply.Name = "btnApply";
            this.btnApply.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.btnApply.Size = new System.Drawing.Size(102, 32);
            this.btnApply.TabIndex = 25;
            this.btnApply.Text = "应用 (&A)";
            this.btnApply.UseVisualStyleBackColor = false;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(13, 160);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(106, 21);
            this.label5.TabIndex = 33;
            this.label5.Text = "label5";
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(13, 196);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(106, 21);
            this.label6.TabIndex = 34;
            this.label6.Text = "label6";
            // 
            // cbxPaceLead
            // 
            this.cbxPaceLead.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxPaceLead.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.cbxPaceLead.CheckedListBox = null;
            this.cbxPaceLead.Control = null;
            this.cbxPaceLead.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.ComboBox;
            this.cbxPaceLead.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxPaceLead.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPaceLead.ForeColor = System.Drawing.Color.White;
            this.cbxPaceLead.FormattingEnabled = true;
            this.cbxPaceLead.Location = new System.Drawing.Point(125, 156);
            this.cbxPaceLead.Name = "cbxPaceLead";
            this.cbxPaceLead.PlaceHolderStr = null;
            this.cbxPaceLead.Size = new System.Drawing.Size(318, 30);
            this.cbxPaceLead.TabIndex = 35;
            this.cbxPaceLead.TreeView = null;
            // 
            // cbxCommType
            // 
            this.cbxCommType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxCommType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.cbxCommType.CheckedListBox = null;
            this.cbxCommType.Control = null;
            this.cbxCommType.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.ComboBox;
            this.cbxCommType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxCommType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCommType.ForeColor = System.Drawing.Color.White;
            this.cbxCommType.FormattingEnabled = true;
            this.cbxCommType.Location = new System.Drawing.Point(125, 192);
            this.cbxCommType.Name = "cbxCommType";
            this.cbxCommType.PlaceHolderStr = null;
            this.cbxCommType.Size = new System.Drawing.Size(318, 30);
            this.cbxCommType.TabIndex = 36;
            this.cbxCommType.TreeView = null;
            // 
            // SampleSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(686, 420);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.tableLayoutPanel3);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.Name = "SampleSetting";
            this.ShowInTaskbar = false;
            this.Text = "设置";
            this.Load += new System.EventHandler(this.EcgSettings_Load);
            this.Controls.SetChildIndex(this.tableLayoutPanel3, 0);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tlpSample.ResumeLayout(false);
            this.tlpSample.PerformLayout();
            this.tabPage7.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tlpLeads.ResumeLayout(false);
            this.tlpLeads.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tlpTabHeader.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Fennemex.Component.Controls.HeaderlessTabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.TableLayoutPanel tlpTabHeader;
        private System.Windows.Forms.TableLayoutPanel tlpSample;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.TableLayoutPanel tlpLeads;
        private Fennemex.Component.Controls.RoundButton btnSample;
        private Fennemex.Component.Controls.RoundButton btnLeadSystem;
        private Fennemex.Component.Controls.RoundButton btnBrowse;
        private Fennemex.Component.Controls.RoundButton btnOK;
        private Fennemex.Component.Controls.RoundButton btnCancel;
        private Fennemex.Component.Controls.RoundButton btnApply;
        private Fennemex.Component.Controls.TextBoxEx tbxSavePath;
        private Fennemex.Component.Controls.TextBoxEx lblLead1;
        private Fennemex.Component.Controls.TextBoxEx lblLead7;
        private Fennemex.Component.Controls.TextBoxEx lblLead13;
        private Fennemex.Component.Controls.TextBoxEx lblLead6;
        private Fennemex.Component.Controls.TextBoxEx lblLead12;
        private Fennemex.Component.Controls.TextBoxEx lblLead11;
        private Fennemex.Component.Controls.TextBoxEx lblLead5;
        private Fennemex.Component.Controls.TextBoxEx lblLead2;
        private Fennemex.Component.Controls.TextBoxEx lblLead4;
        private Fennemex.Component.Controls.TextBoxEx lblLead3;
        private Fennemex.Component.Controls.TextBoxEx lblLead9;
        private Fennemex.Component.Controls.TextBoxEx lblLead8;
        private Fennemex.Component.Controls.TextBoxEx lblLead15;
        private Fennemex.Component.Controls.TextBoxEx lblLead14;
        private Fennemex.Component.Controls.TextBoxEx lblLead16;
        private Fennemex.Component.Controls.TextBoxEx lblLead10;
        private Fennemex.Component.Controls.TextBoxEx lblLead18;
        private Fennemex.Component.Controls.TextBoxEx lblLead17;
        private Fennemex.Component.Controls.FennemexComboBox cbxPace;
        private Fennemex.Component.Controls.FennemexComboBox cbxPaceLead;
        private Fennemex.Component.Controls.FennemexComboBox cbxAutoDiag;
        private Fennemex.Component.Controls.FennemexComboBox cbxDuration;
        private Fennemex.Component.Controls.FennemexComboBox cbxLeadSystem;
        private Fennemex.Component.Controls.FennemexComboBox cbxThreeRhythm1;
        private Fennemex.Component.Controls.FennemexComboBox cbxThreeRhythm2;
        private Fennemex.Component.Controls.FennemexComboBox cbxThreeRhythm3;
        private Fennemex.Component.Controls.FennemexComboBox cbxSingleRhythm;
        private Fennemex.Component.Controls.FennemexComboBox cbxLeadMode;
        private Fennemex.Component.Controls.FennemexComboBox cbxCommType;
        private System.Windows.Forms.CheckBox chkDerivate18;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label23;
    }
}
