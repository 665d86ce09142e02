/*
 * Builds a modal dialog in code for entering a registration code. Enter runs the check and Esc
 * closes with Cancel. Only a code accepted for this machine closes it with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fennemex.Common;
using Workstation.Base;

namespace Workstation.Core
{
    /// <summary>
    /// 工作站注册：输入注册码，经 AppCode.CheckActivationStatus 校验通过才返回 OK
    /// </summary>
    public class RegisterForm : BaseDialogForm
    {
        private Label labRegisterCode;
        private TextBox tbxRegisterCode;
        private Button btnOK;
        private Button btnCancel;

        public RegisterForm()
        {
            this.labRegisterCode = new Label() { Text = "注册码", Location = new Point(12, 20), AutoSize = true, ForeColor = Color.White };
            this.tbxRegisterCode = new TextBox() { Name = "tbxRegisterCode", Location = new Point(80, 16), Width = 248 };
            this.btnOK = new Button() { Name = "btnOK", Text = "确定", Location = new Point(160, 56), Size = new Size(85, 30) };
            // Cancel needs no handler, because its DialogResult closes the modal dialog with
            // Cancel.
            this.btnCancel = new Button() { Name = "btnCancel", Text = "取消", Location = new Point(260, 56), Size = new Size(85, 30), DialogResult = DialogResult.Cancel };
            this.btnOK.Click += btnOK_Click;
            this.Controls.AddRange(new Control[] { labRegisterCode, tbxRegisterCode, btnOK, btnCancel });
            // Enter pressed in the text box runs btnOK_Click.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            // BaseForm scales the form to 0.8 of this below 1536x832 (client 342x91 under Mono) but keeps the
            // controls' places, so they sit within that area.
            this.ClientSize = new Size(430, 120);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "RegisterForm";
            this.Text = "注册";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Surrounding spaces are trimmed, and the code is checked together with
            // Environment.MachineName, so it is validated against this computer's name.
            if (AppCode.CheckActivationStatus(tbxRegisterCode.Text.Trim(), Environment.MachineName))
            {
                DialogResult = DialogResult.OK;
                return;
            }
            // No DialogResult is set on failure, so the dialog stays open for another try.
            CommonFuns.PromptError(this, "注册码无效", "", true);
        }
    }
}
