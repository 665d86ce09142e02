/*
 * Regenerates XML files for the reports selected in the report grid and tells the user how it
 * went. The click handler packs the selected rows, the ECG settings and empty result holders into
 * an ExportState, then hands that object's ExportReportsAsync to AppCode.ShowProcessing. After
 * that call returns, it reads the state's export count, failure map and operation text. It then
 * shows a full-success, partial or failure message and logs the elapsed time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Fennemex.Component.Controls;
using Fennemex.Common;
using Fennemex.DAL;
using Workstation.Base;

namespace Workstation.Core
{
    public partial class MainForm : BaseForm
    {
        /// <summary>
        /// Runs the whole conversion for the current grid selection; any exception ends in the
        /// catch below rather than reaching the caller.
        /// </summary>
        private void btnConvert_Click(object sender, EventArgs e)
        {
            try
            {
                // Converting needs at least one selected row, so an empty selection stops here
                // with an error prompt.
                var hasSelection = dgvReport.SelectedRows.Count > 0;
                if (!hasSelection)
                {
                    CommonFuns.PromptError(this, _langs["noExportIfConvert"], "", true);
                    return;
                }
                var p = new ExportState();
                p.owner = this;
                p.reportInfoList = new List<PropertyReportInfo>();
                foreach (DataGridViewRow row in dgvReport.SelectedRows)
                {
                    // Each row is cast to PropertyReportInfo, so the grid must be bound to that
                    // type for the cast to succeed.
                    var item = (PropertyReportInfo)row.DataBoundItem;
                    p.reportInfoList.Add(item);
                }
                p.settings = CommonValues.EcgSettings;
                string basePath;
                // An empty ExportPath setting falls back to the "Regional" path from
                // GetAbsolutePath.
                if (string.IsNullOrEmpty(p.settings.ExportPath))
                {
                    basePath = (string)GetAbsolutePath("Regional", true, true);
                }
                else
                {
                    basePath = p.settings.ExportPath;
                }
                // "XML" is appended with no separator, so a base of "D:\Export\" gives
                // "D:\Export\XML" only because the base already ends in a separator.
                var exportPath = string.Concat(basePath, "XML");
                if (Directory.Exists(exportPath) == false) Directory.CreateDirectory(exportPath);
                p.exportCnt = 0;
                p.operationInfo = new StringBuilder(_langs["begin"]);
                p.dictFailed = new Dictionary<string, string>();
                var sw = Stopwatch.StartNew();
                Func<object, Task> task = p.ExportReportsAsync;
                AppCode.ShowProcessing("", this, task, null);
                // Trims the final character of the accumulated operation text before it is logged.
                if (p.operationInfo.Length > 0)
                {
                    p.operationInfo.Remove(p.operationInfo.Length - 1, 1);
                }
                // Full success means every selected report was counted; for example, 5 selected
                // with 5 exported takes this branch.
                var allConverted = p.exportCnt == p.reportInfoList.Count;
                if (allConverted)
                {
                    PromptMessage(_langs["allconv"], 0, MessageBoxButtons.OKCancel, Array.Empty<object>());
                    LogParameters(_langs["Re-generate XML file"], p.operationInfo.ToString(), "", sw.Elapsed.TotalMilliseconds, GetUsername(GetLoginer()), _langs["spent2"], "", _langs["minutes"], _langs["seconds"]);
                    return;
                }

                var sb = new StringBuilder();
                foreach (var k in p.dictFailed.Keys)
                {
                    sb.AppendLine(string.Concat(new[] { _langs["reportNo"], _langs["orderNo"], k, _langs["failReason"], p.dictFailed[k] }));
                }
                // With some but not all exported, the prompt shows the failed count; 5 selected
                // and 3 exported reports 2 failed.
                if (p.exportCnt > 0)
                {
                    CommonFuns.PromptError(this, string.Concat(new object[] { _langs["partconv"], Environment.NewLine, _langs["failed"], p.reportInfoList.Count - p.exportCnt, Environment.NewLine, sb.ToString() }), "", true);
                }
                else
                {
                    var converted = string.Empty;
                    // For a single report, only the first failure reason is shown after the order
                    // label; the key is not used.
                    if (p.reportInfoList.Count == 1)
                    {
                        converted = p.dictFailed.Count > 0 ? string.Concat(_langs["orderNo"], p.dictFailed.ElementAt(0).Value) : "";
                    }
                    else
                    {
                        converted = string.Concat(Environment.NewLine, sb.ToString());
                    }
                    CommonFuns.PromptError(this, string.Concat(_langs["generate"], converted), "", false);
                }
                LogParameters(_langs["Re-generate XML file"], p.operationInfo.ToString(), "", sw.Elapsed.TotalMilliseconds, GetUsername(GetLoginer()), "", "", _langs["minutes"], _langs["seconds"]);
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, nameof(btnConvert_Click), false);
                // The inner exception's message is preferred because it usually names the
                // underlying cause.
                CommonFuns.PromptError(this, (ex.InnerException ?? ex).Message, "", false);
            }
        }
    }
}
