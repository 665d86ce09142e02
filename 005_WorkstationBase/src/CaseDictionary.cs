/*
 * A dialog for building a diagnostic conclusion from dictionary entries. The caller sets
 * `resultInfo` before showing it. Load copies that text into the box and lists each entry's
 * explanation for the current language. A double-click appends the selected entry, and OK raises
 * UpdateDiagResult with the edited text before closing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.DAL;

namespace Workstation.Base
{
    /// <summary>
    /// 诊断词库：从病例词典（ZqQuery.GetCaseDictionary）中选择词条加入诊断结论
    /// </summary>
    public class CaseDictionary : BaseDialogForm
    {
        /// <summary>
        /// 打开时的诊断结论
        /// </summary>
        public string resultInfo;

        /// <summary>
        /// 确定后返回修改后的诊断结论
        /// </summary>
        public event Action<string> UpdateDiagResult;

        private ListBox lstCase;
        private TextBox txtResult;
        private Button btnOK;
        private Button btnCancel;

        public CaseDictionary()
        {
            InitializeComponent();
        }

        private void CaseDictionary_Load(object sender, EventArgs e)
        {
            txtResult.Text = resultInfo;
            List<caseEntry> entries = ZqQuery.GetCaseDictionary(CommonValues.LanguageID);
            // A null list leaves the list box empty, but the existing conclusion is still shown.
            if (entries != null)
            {
                foreach (caseEntry entry in entries)
                {
                    lstCase.Items.Add(entry.explain);
                }
            }
        }

        // 双击词条加入结论（每条一行）
        private void lstCase_DoubleClick(object sender, EventArgs e)
        {
            if (lstCase.SelectedItem == null)
                return;
            string text = lstCase.SelectedItem.ToString();
            // An empty box takes the entry as it is. Otherwise the entry goes on a new line, so
            // "A" then "B" gives two lines.
            txtResult.Text = string.IsNullOrEmpty(txtResult.Text) ? text : txtResult.Text + Environment.NewLine + text;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // This is raised before Close, so subscribers read the text while the form is still
            // open. Cancel never raises it.
            UpdateDiagResult?.Invoke(txtResult.Text);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.lstCase = new ListBox();
            this.txtResult = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lstCase.Location = new System.Drawing.Point(12, 12);
            this.lstCase.Size = new System.Drawing.Size(300, 340);
            this.lstCase.DoubleClick += new EventHandler(this.lstCase_DoubleClick);
            this.txtResult.Location = new System.Drawing.Point(324, 12);
            this.txtResult.Multiline = true;
            this.txtResult.ScrollBars = ScrollBars.Vertical;
            this.txtResult.Size = new System.Drawing.Size(360, 300);
            this.btnOK.Location = new System.Drawing.Point(484, 322);
            this.btnOK.Size = new System.Drawing.Size(95, 30);
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Location = new System.Drawing.Point(589, 322);
            this.btnCancel.Size = new System.Drawing.Size(95, 30);
            this.btnCancel.Text = "取消";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.ClientSize = new System.Drawing.Size(696, 364);
            this.Controls.Add(this.lstCase);
            this.Controls.Add(this.txtResult);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "CaseDictionary";
            this.Text = "诊断词库";
            this.Load += new EventHandler(this.CaseDictionary_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
