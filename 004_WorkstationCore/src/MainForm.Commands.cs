/*
 * Handles the main window's command controls. The upload button sends report files listed in
 * dgvReport to an upload server, or opens an upload settings dialog if the click lands on its
 * arrow. Toolbar and context-menu clicks recheck the USB dongle and close the form when the check
 * fails. Some toolbar items forward to the matching button handlers. Other handlers draw an arrow
 * on the ExportAll item, keep focus off read-only property-grid rows, search on Enter, and reload
 * the report list when the pager changes page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.DAL;

namespace Workstation.Core
{
    public partial class MainForm : BaseForm
    {
        private void btnUpload_Click(object sender, EventArgs e)
        {
            var uploadWorker = new UploadWorker();
            Rectangle rect = this.btnUpload.Bounds;
            // The arrow zone is the 16x16 square at the button's top-right corner. For example,
            // bounds with Right 200 and Top 0 give X 184 to 200 and Y 0 to 16. The button's bounds
            // are relative to toolStrip1, so the mouse position is converted to that strip's
            // client coordinates before the hit test.
            Rectangle arrowRect = new Rectangle(rect.Right - 16, rect.Top, 16, 16);
            if (arrowRect.Contains(this.toolStrip1.PointToClient(Control.MousePosition)))
            {
                var frm = new Workstation.Core.FuncForm.EcgFileUploadSetting();
                frm.ShowDialogEx(this, false, false);
                return;
            }

            // No upload is tried without a configured server address; the user is asked to contact
            // technical service to set one up.
            if (string.IsNullOrEmpty(Fennemex.Common.CommonValues.UploadServerAddress))
            {
                CommonFuns.PromptError("请联系技术服务人员配置服务器！", "", true);
                return;
            }

            if (this.dgvReport.Rows.Count <= 0)
            {
                CommonFuns.PromptError(this, "没有可以上传的心电图", "", true);
                return;
            }

            ///未上传
            uploadWorker.rptInfoList = new List<Fennemex.Common.PropertyReportInfo>();
            StringBuilder sbInvalidRow = new StringBuilder();
            // Each grid row is checked for a file path that is set and points to an existing file.
            // Rows that fail add their PId to a list, and the rest are queued for upload.
            foreach (DataGridViewRow row in this.dgvReport.Rows)
            {
                PropertyReportInfo reportInfo = (PropertyReportInfo)row.DataBoundItem;
                if (string.IsNullOrEmpty(reportInfo.FilePath) || !File.Exists(reportInfo.FilePath))
                {
                    ///无效数据
                    sbInvalidRow.AppendLine(reportInfo.PId);
                }
                else
                {
                    ///未上传
                    uploadWorker.rptInfoList.Add(reportInfo);
                }
            }
            // A single bad row cancels the whole upload. The message lists every bad PId on its
            // own line, so either all listed reports are queued or none are sent.
            if (sbInvalidRow.Length > 0)
            {
                CommonFuns.PromptError(string.Concat(_langs[ResourceStrings.Bootstrap.L3hoFlcqP6(2822)], ResourceStrings.Bootstrap.L3hoFlcqP6(2560), sbInvalidRow.ToString()), "", false);
                return;
            }

            if (uploadWorker.rptInfoList.Count == 0)
            {
                return;
            }

            // The counter and the not-uploaded buffer are reset before the worker runs. Right
            // after ShowProcessing the code reads uploadedNum and sbUnupload, so it depends on
            // that call returning only once the worker has filled them.
            uploadWorker.uploadedNum = 0;
            var stopwatch = Stopwatch.StartNew();
            uploadWorker.sbUnupload = new StringBuilder();
            AppCode.ShowProcessing("", this, uploadWorker.UploadReportsAsync, null);
            var logmsg = string.Concat(ResourceStrings.Bootstrap.L3hoFlcqP6(3352), string.Join(",", uploadWorker.rptInfoList.Select(r => r.PId)));
            // At least one uploaded report counts as success. The log entry records the PIds that
            // were tried and the elapsed milliseconds. Reports left in sbUnupload are added to the
            // success message.
            if (uploadWorker.uploadedNum > 0)
            {
                log.logParam(_langs[ResourceStrings.Bootstrap.L3hoFlcqP6(3364)], logmsg, "", stopwatch.Elapsed.TotalMilliseconds, user.Loginer.username, _langs[ResourceStrings.Bootstrap.L3hoFlcqP6(2744)], "", ResourceStrings.Bootstrap.L3hoFlcqP6(2752), ResourceStrings.Bootstrap.L3hoFlcqP6(2764));
                string resultMsg = _langs[ResourceStrings.Bootstrap.L3hoFlcqP6(3380)];
                bool hasUnuploaded = uploadWorker.sbUnupload.Length > 0;
                if (hasUnuploaded)
                {
                    resultMsg = string.Concat(resultMsg, ResourceStrings.Bootstrap.L3hoFlcqP6(3400), _langs[ResourceStrings.Bootstrap.L3hoFlcqP6(3408)], ResourceStrings.Bootstrap.L3hoFlcqP6(3432), uploadWorker.sbUnupload.ToString());
                }
                CommonFuns.PromptMessage(resultMsg, 0, MessageBoxButtons.OKCancel);
            }
            else
            {
                // Zero uploads logs a different result text and shows an error instead of the
                // summary.
                log.logParam(_langs[ResourceStrings.Bootstrap.L3hoFlcqP6(3364)], logmsg, "", stopwatch.Elapsed.TotalMilliseconds, user.Loginer.username, _langs[ResourceStrings.Bootstrap.L3hoFlcqP6(3442)], "", ResourceStrings.Bootstrap.L3hoFlcqP6(2752), ResourceStrings.Bootstrap.L3hoFlcqP6(2764));
                CommonFuns.PromptError(ResourceStrings.Bootstrap.L3hoFlcqP6(3450), "", false);
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void toolPrint_Click(object sender, EventArgs e)
        {
            // Both arguments are null, so the button handler gets no sender or event data.
            this.btnPrint_Click(null, null);
        }

        private void toolPrintPreview_Click(object sender, EventArgs e)
        {
            this.btnPrintPreview_Click(null, null);
        }

        private void toolBrowse_Click(object sender, EventArgs e)
        {
            this.openBrowseForm();
        }

        private void toolDelete_Click(object sender, EventArgs e)
        {
            this.btnDelete_Click(null, null);
        }

        private void toolConvert_Click(object sender, EventArgs e)
        {
            this.btnConvert_Click(null, null);
        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // Every toolbar item except ExportCurrentPage triggers the dongle check. A failed
                // check sets dongleStatus to 1 and then closes the form.
                bool flag2 = e.ClickedItem.Name != "ExportCurrentPage";
                if (flag2)
                {
                    bool flag3 = !AppCode.CheckUsbDogStatus(this);
                    if (flag3)
                    {
                        this.dongleStatus = 1;
                        this.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                CommonFuns.PromptError(this, exc.Message, "", false);
                CreateExceptionLog(exc, "DeviceSettingForm", false);
            }
        }

        private void toolStrip1_RenderItemBackground(object sender, ToolStripItemRenderEventArgs e)
        {
            if (e.Item.Name == "ExportCurrentPage")
            {
                return;
            }

            // The 16x16 arrow image is drawn at the visible ExportAll item's right edge, using
            // coordinates relative to the item. For example, a width of 80 draws it at x 64, y 0.
            if (e.Item.Name == "ExportAll" && e.Item.Visible)
            {
                Rectangle rectangle = e.Item.Bounds;
                Bitmap bitmap = (System.Drawing.Bitmap)Properties.Resources.ResourceManager.GetObject("cgs50_downlable_btn_down");
                e.Graphics.DrawImage(bitmap, rectangle.Width - 16, 0, 16, 16);
            }
        }

        private void contextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // Every context-menu item runs the same dongle check as the toolbar, with no
                // exceptions.
                bool flag = !AppCode.CheckUsbDogStatus(this);
                if (flag)
                {
                    this.dongleStatus = 1;
                    this.Close();
                }
            }
            catch (Exception exc)
            {
                CommonFuns.PromptError(this, exc.Message, "", false);
                CreateExceptionLog(exc, "DeviceSettingForm", false);
            }
        }

        private void PropertyGrid_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            // The check runs only while the grid has focus. It finds the selected property's
            // descriptor on the first row's bound report and reads ReadOnlyAttribute's private
            // isReadOnly field through reflection. If that field is true, focus moves to txtResult
            // so it does not stay on a read-only entry.
            if (this.propertyGrid.ContainsFocus)
            {
                PropertyReportInfo reportInfo = (PropertyReportInfo)dgvReport.Rows[0].DataBoundItem;
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(reportInfo);
                AttributeCollection attributes = properties[e.NewSelection.PropertyDescriptor.Name].Attributes;
                FieldInfo memberchecktype = typeof(ReadOnlyAttribute).GetField("isReadOnly", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.CreateInstance);
                if (memberchecktype != null && Convert.ToBoolean(memberchecktype.GetValue(attributes[typeof(ReadOnlyAttribute)])))
                {
                    ((Control)txtResult).Focus();
                }
            }
        }

        private void txtSearchCondition_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.btnSearch_Click(null, null);
            }
        }

        private void FennemexPage_PageIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Export data cached for the previous page is dropped before the new page index is
                // loaded. Failures here are only logged and are not shown to the user.
                this.dicExportInfo = new Dictionary<long, Workstation.Base.ReportContent>();
                {
                    this.refreshReportList(this.fennemexPage.PageIndex);
                }
            }
            catch (Exception exc)
            {
                CreateExceptionLog(exc, "DeviceSettingForm", false);
            }
        }
    }
}
