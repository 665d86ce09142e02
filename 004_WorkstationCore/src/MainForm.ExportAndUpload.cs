/*
 * Builds the hover effect for the settings button on the tool strip, and holds worker objects for
 * exporting and uploading ECG reports. ExportState walks its report list, records a localized
 * failure reason per PId in dictFailed, and exports the rest through the owning form's handlers.
 * UploadWorker sends each report to the configured upload server, counts successes and lists the
 * PIds that failed. Both workers do all their work synchronously and return an already completed
 * Task, so callers must set their list, dictionary and StringBuilder fields before calling them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Fennemex.Common;
using Workstation.Base;
using Fennemex.Utilities;
using System.Linq;
using System.Text;

namespace Workstation.Core
{
    public partial class MainForm : Workstation.Base.BaseForm
    {
        private void btnSetting_MouseEnter(object sender, EventArgs e)
        {
            // The bounds are captured once, when the mouse enters. ToolStripItem.Bounds is
            // relative to the owning strip, so the handler below tests the cursor in toolStrip1's
            // client coordinates.
            var rectSetting = btnSetting.Bounds;
            btnSetting.MouseMove += (o, args) =>
            {

                // Cursor.Position is in screen coordinates, so it is converted to match
                // rectSetting before the containment test.
                var cursorPoint = toolStrip1.PointToClient(Cursor.Position);

                if (rectSetting.Contains(cursorPoint))
                {
                    toolStrip1.Cursor = Cursors.Hand;
                    var color = PubFuns.GetColorPlus(toolStrip1.BackColor, 0, -30, -30, -30);
                    // The colour is the strip background shifted by -30 on each channel.
                    btnSetting.BackColor = color;

                }
                else
                {
                    // Outside the rectangle, the cursor and background are reset to the strip's
                    // own, so the button stops standing out.
                    toolStrip1.Cursor = Cursors.Default;
                    btnSetting.BackColor = toolStrip1.BackColor;
                }
            };
        }

        /// <summary>
        /// 按导出设置导出心电图，并记录失败原因
        /// </summary>
        private sealed class ExportState
        {
            public List<PropertyReportInfo> reportInfoList;
            public Dictionary<string, string> dictFailed;
            public EcgSettings settings;
            public int exportCnt;
            public StringBuilder operationInfo;
            public MainForm owner;

            /// <summary>
            /// Reports are handled in list order. A PId that appears twice keeps only the last
            /// failure reason written. Only successful exports raise exportCnt and are appended to
            /// operationInfo.
            /// </summary>
            internal Task ExportReportsAsync(object para)
            {
                foreach (PropertyReportInfo info in reportInfoList)
                {
                    if (string.IsNullOrEmpty(info.FilePath) || !File.Exists(info.FilePath))
                    {
                        dictFailed[info.PId] = owner._langs["找不到心电图文件"];
                        continue;
                    }

                    // For example, ExaminationCategory 2 with FileFormats {1, 4} fails, because 4
                    // lies outside 1–3. A category of 0 or an empty format list skips this check.
                    bool unsupported = info.ExaminationCategory > 0
                        && settings.FileFormats.Length != 0
                        && settings.FileFormats.Any(format => (int)format != 1 && (int)format != 2 && (int)format != 3);
                    if (unsupported)
                    {
                        dictFailed[info.PId] = owner._langs["失败"];
                        continue;
                    }

                    // readECGFile runs first, then the content is built, and then the handler
                    // receives info.EcgFileInfo.Waveform.
                    owner.readECGFile(info, true);
                    var content = owner.getReportContent(info);
                    var handler = owner.getExportHandler(info, content, true);
                    if (!handler.DoExport(info, content, info.EcgFileInfo.Waveform, false))
                    {
                        dictFailed[info.PId] = owner._langs["导出失败"];
                        continue;
                    }

                    exportCnt++;
                    operationInfo.Append(info.PId).Append("完成上传操作。");
                }
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// 上传心电图，统计成功个数并记录未上传的报告
        /// </summary>
        private sealed class UploadWorker
        {
            public List<PropertyReportInfo> rptInfoList;
            public int uploadedNum;
            public StringBuilder sbUnupload;

            internal Task UploadReportsAsync(object para)
            {
                string message = null;
                foreach (PropertyReportInfo info in rptInfoList)
                {
                    // Only a return value of 1 counts as uploaded. Any other value puts the PId on
                    // its own line in sbUnupload and logs the message under "UploadFile".
                    int result = AppCode.UploadTortefen(CommonValues.UploadServerAddress, info, out message);
                    if (result == 1)
                    {
                        uploadedNum++;
                    }
                    else
                    {
                        sbUnupload.AppendLine(info.PId);
                        Logger.CreateLog(message, "UploadFile");
                    }
                }
                return Task.CompletedTask;
            }
        }

        private sealed partial class ContextHolder
        {
            public string name;
            public MainForm Owner;
        }
    }
}
