/*
 * Lets the user edit the upload server address. The text box starts with the current
 * CommonValues.UploadServerAddress. Saving trims the text, stores it back in memory and persists
 * it as a system setting, so EcgFileUpload reads the new address straight away.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fennemex.Common;
using Workstation.Base;

namespace Workstation.Core.FuncForm
{
    /// <summary>
    /// 上传服务器设置（UploadServerAddress）
    /// </summary>
    public class EcgFileUploadSetting : BaseDialogForm
    {
        private Label labServer;
        private TextBox tbxServer;
        private Button btnSave;

        public EcgFileUploadSetting()
        {
            this.labServer = new Label() { Text = "服务器地址", Location = new Point(12, 20), AutoSize = true, ForeColor = Color.White };
            this.tbxServer = new TextBox() { Name = "tbxServer", Location = new Point(100, 16), Width = 228, Text = CommonValues.UploadServerAddress };
            this.btnSave = new Button() { Name = "btnSave", Text = "保存", Location = new Point(260, 56), Size = new Size(85, 30) };
            this.btnSave.Click += btnSave_Click;
            this.Controls.AddRange(new Control[] { labServer, tbxServer, btnSave });
            // BaseForm scales the form to 0.8 of this below 1536x832 (client 342x91 under Mono) but keeps the
            // controls' places, so they sit within that area.
            this.ClientSize = new Size(430, 120);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "EcgFileUploadSetting";
            this.Text = "上传设置";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The in-memory value is set first so the trimmed text is what gets persisted under
            // the key UploadServerAddress; an empty box saves an empty address, after which
            // EcgFileUpload asks for the server to be configured.
            CommonValues.UploadServerAddress = tbxServer.Text.Trim();
            AppCode.UpdateSystemSetting(nameof(CommonValues.UploadServerAddress), CommonValues.UploadServerAddress);
            DialogResult = DialogResult.OK;
        }
    }
}
