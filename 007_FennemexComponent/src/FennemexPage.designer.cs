using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Fennemex.Component
{
    public partial class FennemexPage
    {
        private IContainer components = null;

        private TableLayoutPanel tlpPaging;

        private Label label1;//文本:"页"
        private Label lblTotalPages;//文本:共页数
        private Label lblTotal;//文本:"共"
        private Label lblTotalRecords;//文本:总记录条数
        private Label lblRecord;

        private Fennemex.Component.Controls.RoundButton btnFirst;
        private Fennemex.Component.Controls.RoundButton btnLast;
        private Fennemex.Component.Controls.RoundButton btnNext;
        private Fennemex.Component.Controls.RoundButton btnPrevious;

        private Fennemex.Component.Controls.FennemexComboBox cbxPageSize;
        private Fennemex.Component.Controls.TextBoxEx tbxPageIndex;//跳转页码

        [Description("更改页面索引事件"),
        Category("自定义事件")]
        public EventHandler PageIndexChanged;

        object bn;//数据对象


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tlpPaging = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.lblTotalPages = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.lblTotalRecords = new System.Windows.Forms.Label();
            this.lblRecord = new System.Windows.Forms.Label();
            this.btnFirst = new Fennemex.Component.Controls.RoundButton(this.components);
            this.btnLast = new Fennemex.Component.Controls.RoundButton(this.components);
            this.btnNext = new Fennemex.Component.Controls.RoundButton(this.components);
            this.btnPrevious = new Fennemex.Component.Controls.RoundButton(this.components);
            this.cbxPageSize = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.tbxPageIndex = new Fennemex.Component.Controls.TextBoxEx();
            this.tlpPaging.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpPaging
            // 
            this.tlpPaging.ColumnCount = 12;
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPaging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPaging.Controls.Add(this.btnLast, 7, 0);
            this.tlpPaging.Controls.Add(this.btnNext, 6, 0);
            this.tlpPaging.Controls.Add(this.btnPrevious, 2, 0);
            this.tlpPaging.Controls.Add(this.label1, 4, 0);
            this.tlpPaging.Controls.Add(this.lblTotalPages, 5, 0);
            this.tlpPaging.Controls.Add(this.lblTotal, 9, 0);
            this.tlpPaging.Controls.Add(this.lblTotalRecords, 10, 0);
            this.tlpPaging.Controls.Add(this.lblRecord, 11, 0);
            this.tlpPaging.Controls.Add(this.btnFirst, 1, 0);
            this.tlpPaging.Controls.Add(this.cbxPageSize, 0, 0);
            this.tlpPaging.Controls.Add(this.tbxPageIndex, 3, 0);
            this.tlpPaging.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPaging.ForeColor = System.Drawing.Color.White;
            this.tlpPaging.Location = new System.Drawing.Point(0, 0);
            this.tlpPaging.Name = "tlpPaging";
            this.tlpPaging.RowCount = 1;
            this.tlpPaging.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpPaging.Size = new System.Drawing.Size(970, 36);
            this.tlpPaging.TabIndex = 31;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(308, 8);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(15, 20);
            this.label1.TabIndex = 39;
            this.label1.Text = "页";
            // 
            // lblTotalPages
            // 
            this.lblTotalPages.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblTotalPages.Location = new System.Drawing.Point(326, 8);
            this.lblTotalPages.Name = "lblTotalPages";
            this.lblTotalPages.Size = new System.Drawing.Size(49, 20);
            this.lblTotalPages.TabIndex = 40;
            this.lblTotalPages.Text = "1";
            this.lblTotalPages.AutoSize = true;
            // 
            // lblTotal
            // 
            this.lblTotal.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblTotal.AutoSize = true;
            this.lblTotal.Location = new System.Drawing.Point(851, 8);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(23, 20);
            this.lblTotal.TabIndex = 41;
            this.lblTotal.Text = "共";
            // 
            // lblTotalRecords
            // 
            this.lblTotalRecords.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblTotalRecords.AutoSize = true;
            this.lblTotalRecords.Location = new System.Drawing.Point(880, 8);
            this.lblTotalRecords.Name = "lblTotalRecords";
            this.lblTotalRecords.Size = new System.Drawing.Size(58, 20);
            this.lblTotalRecords.TabIndex = 42;
            this.lblTotalRecords.Text = "20";
            // 
            // lblRecord
            // 
            this.lblRecord.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblRecord.AutoSize = true;
            this.lblRecord.Location = new System.Drawing.Point(944, 8);
            this.lblRecord.Name = "lblRecord";
            this.lblRecord.Size = new System.Drawing.Size(23, 20);
            this.lblRecord.TabIndex = 43;
            this.lblRecord.Text = "条";
            // 
            // btnFirst
            // 
            this.btnFirst.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnFirst.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.btnFirst.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(60)))), ((int)(((byte)(90)))));
            this.btnFirst.DataFlag = null;
            this.btnFirst.IsHighlight = true;
            this.btnFirst.Location = new System.Drawing.Point(128, 5);
            this.btnFirst.Margin = new System.Windows.Forms.Padding(15, 3, 3, 3);
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.RoundStyle = RoundStyle.All;
            this.btnFirst.Size = new System.Drawing.Size(50, 26);
            this.btnFirst.TabIndex = 44;
            this.btnFirst.Text = "首页";
            this.btnFirst.UseVisualStyleBackColor = false;
            this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
            // 
            // btnLast
            // 
            this.btnLast.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnLast.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.btnLast.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(60)))), ((int)(((byte)(90)))));
            this.btnLast.DataFlag = null;
            this.btnLast.IsHighlight = true;
            this.btnLast.Location = new System.Drawing.Point(451, 5);
            this.btnLast.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.btnLast.Name = "btnLast";
            this.btnLast.RoundStyle = RoundStyle.All;
            this.btnLast.Size = new System.Drawing.Size(50, 26);
            this.btnLast.TabIndex = 47;
            this.btnLast.Text = "末页";
            this.btnLast.UseVisualStyleBackColor = false;
            this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnNext.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.btnNext.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(60)))), ((int)(((byte)(90)))));
            this.btnNext.DataFlag = null;
            this.btnNext.IsHighlight = true;
            this.btnNext.Location = new System.Drawing.Point(388, 5);
            this.btnNext.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.btnNext.Name = "btnNext";
            this.btnNext.RoundStyle = RoundStyle.All;
            this.btnNext.Size = new System.Drawing.Size(50, 26);
            this.btnNext.TabIndex = 46;
            this.btnNext.Text = "下页";
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPrevious
            // 
            this.btnPrevious.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnPrevious.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.btnPrevious.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(60)))), ((int)(((byte)(90)))));
            this.btnPrevious.DataFlag = null;
            this.btnPrevious.IsHighlight = true;
            this.btnPrevious.Location = new System.Drawing.Point(191, 5);
            this.btnPrevious.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.RoundStyle = RoundStyle.All;
            this.btnPrevious.Size = new System.Drawing.Size(50, 26);
            this.btnPrevious.TabIndex = 45;
            this.btnPrevious.Text = "上页";
            this.btnPrevious.UseVisualStyleBackColor = false;
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            //
            // cbxPageSize
            //
            this.cbxPageSize.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbxPageSize.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.cbxPageSize.CheckedListBox = null;
            this.cbxPageSize.Control = null;
            this.cbxPageSize.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.CustomIcon;
            this.cbxPageSize.DrawMode = DrawMode.OwnerDrawVariable;
            this.cbxPageSize.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxPageSize.FlatStyle = FlatStyle.Flat;
            this.cbxPageSize.ForeColor = System.Drawing.Color.White;
            this.cbxPageSize.FormattingEnabled = true;
            this.cbxPageSize.Items.AddRange(new object[] {
            "10",
            "20",
            "50",
            "100"});
            this.cbxPageSize.Location = new System.Drawing.Point(3, 7);
            this.cbxPageSize.Name = "cbxPageSize";
            this.cbxPageSize.PlaceHolderStr = null;
            this.cbxPageSize.Size = new System.Drawing.Size(107, 27);
            this.cbxPageSize.TabIndex = 48;
            this.cbxPageSize.TreeView = null;
            this.cbxPageSize.SelectedIndexChanged += new System.EventHandler(this.cbxPageSize_SelectedIndexChanged);
            // 
            // tbxPageIndex
            // 
            this.tbxPageIndex.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.tbxPageIndex.AlphaBackColor = System.Drawing.Color.Empty;
            this.tbxPageIndex.AutoCompleteDataSource = null;
            this.tbxPageIndex.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxPageIndex.DropdownPosition = new Point(0, 21);
            this.tbxPageIndex.Location = new Point(254, 5);
            this.tbxPageIndex.MinimumSize = new System.Drawing.Size(32, 0);
            this.tbxPageIndex.Name = "tbxPageIndex";
            this.tbxPageIndex.PlaceHolderStr = null;
            this.tbxPageIndex.RoundStyle = RoundStyle.All;
            this.tbxPageIndex.Size = new System.Drawing.Size(51, 26);
            this.tbxPageIndex.TabIndex = 49;
            this.tbxPageIndex.Text = "IDs_InputIndex";
            this.tbxPageIndex.TextAlign = HorizontalAlignment.Right;
            this.tbxPageIndex.KeyPress += new KeyPressEventHandler(this.tbxPageIndex_KeyPress);
            this.tbxPageIndex.KeyDown += new KeyEventHandler(this.tbxPageIndex_KeyDown);
            // 
            // FennemexPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
            this.Controls.Add(this.tlpPaging);
            this.Font = new System.Drawing.Font("宋体", 10.5F);
            this.Name = "FennemexPage";
            this.Size = new System.Drawing.Size(970, 36);
            this.Load += new System.EventHandler(this.FennemexPage_Load);
            this.tlpPaging.ResumeLayout(false);
            this.tlpPaging.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
