/*
 * Shows a small dialog describing one report and uploads it to the configured server. The label is
 * filled on Load from the report's PId and Name, SN and the server address. The upload button
 * passes the address and the report to AppCode.UploadTortefen and treats a return of 1 as success.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fennemex.Common;
using Workstation.Base;

namespace Workstation.Core.FuncForm
{
    /// <summary>
    /// 上传一份心电报告到 CommonValues.UploadServerAddress
    /// </summary>
    public class EcgFileUpload : BaseDialogForm
    {
        private readonly PropertyReportInfo _report;
        private Label labInfo;
        private Button btnUpload;

        /// <summary>
        /// 采集设备序列号
        /// </summary>
        public string SN { get; set; }

        public EcgFileUpload(PropertyReportInfo report)
        {
            _report = report;
            this.labInfo = new Label() { Location = new Point(20, 20), Size = new Size(380, 60), ForeColor = Color.White };
            this.btnUpload = new Button() { Name = "btnUpload", Text = "上传", Location = new Point(315, 90), Size = new Size(85, 30) };
            this.btnUpload.Click += btnUpload_Click;
            this.Controls.AddRange(new Control[] { labInfo, btnUpload });
            this.ClientSize = new Size(430, 135);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "EcgFileUpload";
            this.Text = "上传";
            // Built on Load rather than in the constructor, so SN must be set after construction
            // and before the dialog is shown for it to appear.
            this.Load += (s, e) => labInfo.Text = _report.PId + " " + _report.Name + Environment.NewLine + SN + Environment.NewLine + CommonValues.UploadServerAddress;
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(CommonValues.UploadServerAddress))
            {
                CommonFuns.PromptError(this, "请联系技术服务人员配置服务器！", "", true);
                return;
            }
            string message;
            if (AppCode.UploadTortefen(CommonValues.UploadServerAddress, _report, out message) == 1)
            {
                // Setting DialogResult closes a modal dialog and tells the caller the upload
                // succeeded; any other result is logged under UploadFile and shown, and the dialog
                // stays open.
                DialogResult = DialogResult.OK;
                return;
            }
            Logger.CreateLog(message, "UploadFile");
            CommonFuns.PromptError(this, message, "", false);
        }
    }
}
