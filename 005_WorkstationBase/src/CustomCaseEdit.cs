/*
 * A dialog for adding or editing one user-defined case: a case text and, when its box is enabled,
 * a search code made only of letters. On load it fills the fields from caseEntry if one is set.
 * The Add button runs checkInput, then inserts a new row or updates the existing one by id. The
 * dialog closes with DialogResult.OK only if that database call succeeds. Cancel closes it without
 * setting a result.
 */
using System;
using System.Windows.Forms;

using Fennemex.Common;
using Fennemex.DAL;

namespace Workstation.Base
{
    public class CustomCaseEdit : BaseDialogForm
    {
        /// <summary>
        /// When null the dialog inserts a new case. Otherwise its explain, pinyin and id fill the
        /// fields and select the row to update.
        /// </summary>
        private caseEntry caseEntry;
        private System.ComponentModel.IContainer components;

        public CustomCaseEdit()
        {
            InitializeComponent();
        }

        private void CustomCaseEdit_Load(object sender, EventArgs e)
        {
            // The search code box starts disabled and is enabled only when the language ID is
            // 2052. checkInput requires the search code only while the box is enabled.
            if (CommonValues.LanguageID == 2052)
                this.txtSearchCode.Enabled = true;

            if (this.caseEntry != null)
            {
                this.txtCase.Text = this.caseEntry.explain;

                if(!string.IsNullOrEmpty(this.caseEntry.pinyin))
                    this.txtSearchCode.Text = this.caseEntry.pinyin;

                // In edit mode the Add button gets a different caption from the one
                // InitializeComponent sets.
                this.btnAdd.Text = _langs.GetText(11446, Name);
            }
            this.txtSearchCode.PlaceHolderStr = _langs.GetText(11670, Name);
            this.txtCase.PlaceHolderStr = _langs.GetText(11622, Name);
        }

        #region Events
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (!this.checkInput())
                return;

            if (this.caseEntry == null)
            {
                // Both values are trimmed before saving. If the call fails, a prompt is shown and
                // the dialog stays open, so the user can retry.
                bool result = DbFuns.AddUserDefineCase(CommonValues.LanguageID,this.txtCase.Text.Trim(),this.txtSearchCode.Text.Trim());

                if (!result)
                {
                    CommonFuns.PromptMessage(_langs.GetText(11634,Name), 0, MessageBoxButtons.OKCancel);
                    return;
                }
            }
            else
            {
                bool result = DbFuns.UpdateUserDefineCase(CommonValues.LanguageID, this.txtCase.Text.Trim(), this.txtSearchCode.Text.Trim(),this.caseEntry.id);

                if (!result)
                {
                    CommonFuns.PromptMessage(_langs.GetText(11634, Name), 0, MessageBoxButtons.OKCancel);
                    return;
                }
            }

            // Setting DialogResult on a modal form closes it and reports success to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void txtSearchCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through only ASCII letters and backspace (code 8). Digits, spaces and all other
            // typed keys are swallowed.
            if ((e.KeyChar >= 'a') && (e.KeyChar <= 'z') || (e.KeyChar >= 'A') && (e.KeyChar <= 'Z') || (e.KeyChar == 8))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Rejects an empty case text, then an empty search code while that box is enabled, then a
        /// case text that ExistsUserDefineCase reports. It passes -1 as the id when adding and the
        /// entry's own id when editing.
        /// </summary>
        private bool checkInput()
        {
            if (string.IsNullOrEmpty(this.txtCase.Text.Trim()))
            {
                CommonFuns.PromptError(this,_langs.GetText(11634, Name), "", true);
                return false;
            }

            if (this.txtSearchCode.Enabled)
            {
                if (string.IsNullOrEmpty(this.txtSearchCode.Text.Trim()))
                {
                    CommonFuns.PromptError(this, _langs.GetText(11658,Name), "", true);
                    return false;
                }
            }

            int id = -1;
            if (this.caseEntry != null)
                id = this.caseEntry.id;
            if (DbFuns.ExistsUserDefineCase(CommonValues.LanguageID,this.txtCase.Text.Trim(),id))
            {
                CommonFuns.PromptError(this, _langs.GetText(11646,Name), "", true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The two round buttons are created with this container, so disposing it also disposes
        /// them before the base form is released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labCase = new System.Windows.Forms.Label();
            this.labSearchCode = new System.Windows.Forms.Label();
            this.txtCase = new Fennemex.Component.Controls.TextBoxEx();
            this.txtSearchCode = new Fennemex.Component.Controls.TextBoxEx();
            this.btnAdd = new Fennemex.Component.Controls.RoundButton(this.components);
            this.btnCancel = new Fennemex.Component.Controls.RoundButton(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();

            this.labCase.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labCase.AutoSize = true;
            this.labCase.Location = new System.Drawing.Point(35, 19);
            this.labCase.Name = "labCase";
            this.labCase.Size = new System.Drawing.Size(42, 21);
            this.labCase.TabIndex = 5;
            this.labCase.Text = _langs.GetText(1562, Name);
            this.labCase.ForeColor = System.Drawing.Color.White;

            this.labSearchCode.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labSearchCode.AutoSize = true;
            this.labSearchCode.Location = new System.Drawing.Point(19, 69);
            this.labSearchCode.Name = "labSearchCode";
            this.labSearchCode.Size = new System.Drawing.Size(58, 21);
            this.labSearchCode.TabIndex = 6;
            this.labSearchCode.Text = _langs.GetText(1564, Name);
            this.labSearchCode.ForeColor = System.Drawing.Color.White;

            this.txtCase.AlphaBackColor = System.Drawing.Color.Empty;
            this.txtCase.Location = new System.Drawing.Point(94, 15);
            this.txtCase.Size = new System.Drawing.Size(393, 29);
            this.txtCase.Name = "txtCase";
            this.txtCase.AutoCompleteDataSource = null;
            this.txtCase.Anchor = AnchorStyles.None;
            this.txtCase.DropdownPosition = new System.Drawing.Point(0, 21);
            this.txtCase.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.txtCase.TabIndex = 7;
            this.txtCase.MaxLength = 200;

            this.txtSearchCode.AlphaBackColor = System.Drawing.Color.Empty;
            this.txtSearchCode.BackColor = System.Drawing.SystemColors.Window;
            this.txtSearchCode.Enabled = false;
            this.txtSearchCode.Location = new System.Drawing.Point(94, 65);
            this.txtSearchCode.Size = new System.Drawing.Size(393, 29);
            this.txtSearchCode.Name = "txtSearchCode";
            this.txtSearchCode.AutoCompleteDataSource = null;
            this.txtSearchCode.Anchor = AnchorStyles.None;
            this.txtSearchCode.DropdownPosition = new System.Drawing.Point(0, 21);
            this.txtSearchCode.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.txtSearchCode.TabIndex = 8;
            this.txtSearchCode.MaxLength = 100;
            this.txtSearchCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSearchCode_KeyPress);

            this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnAdd.BaseColor = System.Drawing.Color.FromArgb(30, 60, 90);
            this.btnAdd.DataFlag = null;
            this.btnAdd.ForeColor = System.Drawing.Color.White;
            this.btnAdd.IsHighlight = true;
            this.btnAdd.Location = new System.Drawing.Point(311, 103);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.btnAdd.Size = new System.Drawing.Size(82, 23);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = _langs.GetText(1532, Name);
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);

            this.btnCancel.BaseColor = System.Drawing.Color.FromArgb(30, 60, 90);
            this.btnCancel.DataFlag = null;
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.IsHighlight = true;
            this.btnCancel.Location = new System.Drawing.Point(405, 103);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.btnCancel.Size = new System.Drawing.Size(82, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = _langs.GetText(1467, Name);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.Controls.Add(this.btnAdd, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.labCase, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labSearchCode, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtCase, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtSearchCode, 1, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(502, 189);
            this.tableLayoutPanel1.TabIndex = 18;
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.SetColumnSpan(this.txtCase, 3);
            this.tableLayoutPanel1.SetColumnSpan(this.txtSearchCode, 3);

            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(504, 191);
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "CustomCaseEdit";
            this.Text = _langs.GetText(11670, Name);
            this.Load += new System.EventHandler(this.CustomCaseEdit_Load);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// These controls are built in InitializeComponent and placed in a table of 3 rows and 4
        /// columns. Both text boxes span columns 1 to 3.
        /// </summary>
        private Fennemex.Component.Controls.RoundButton btnAdd;
        private Fennemex.Component.Controls.RoundButton btnCancel;
        private System.Windows.Forms.Label labCase;
        private System.Windows.Forms.Label labSearchCode;
        private Fennemex.Component.Controls.TextBoxEx txtCase;
        private Fennemex.Component.Controls.TextBoxEx txtSearchCode;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        #endregion
        #endregion
    }
}
