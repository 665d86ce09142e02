/*
 * The report browser's save and export actions. btnSave_Click takes the report's verified
 * diagnosis row, marks it unverified and adds a verified copy that carries the `_stdDiagInfo`
 * measurements and the edited conclusion. After saving, it refreshes `reportContent`, resets
 * `_reportInfo` and `_diagnoseResult`, and raises OnReportModified and then AutoExport.
 * SetReportContentValues writes re-analysis results into `reportContent`. ExportPdf renders the
 * waveform board to an image for the PDF.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Utilities;
using static Workstation.Base.ecg_algorithm.ECG_diagnose;

namespace Workstation.Base
{
    public partial class BaseReportBrowse : BaseDialogForm
    {
        /// <summary>
        /// 按语言资源键提示
        /// </summary>
        protected void ShowWarningMessage(string msgKey, string caption, bool isWarning)
        {
            CommonFuns.PromptError(this, _langs[msgKey], caption, isWarning);
        }

        /// <summary>
        /// 把重新分析的结果写入报告内容，返回诊断结论
        /// </summary>
        private string SetReportContentValues(DiagResultInfo diagResult)
        {
            // If `reportContent` or its `diagnosisInfo` is null, nothing is copied, but the
            // conclusion is still returned, so the caller always gets the text.
            if (reportContent?.diagnosisInfo != null)
            {
                PubFuns.CopyPropertyValues(diagResult, reportContent.diagnosisInfo);
                // This is set after the property copy, so `diagnosis` always ends up equal to
                // `diagnosticResult`, whatever the copy wrote.
                reportContent.diagnosisInfo.diagnosis = diagResult.diagnosticResult;
            }
            return diagResult.diagnosticResult;
        }

        /// <summary>
        /// 保存修改或重新分析的结论和测量值：与平均模板相同，旧诊断记录改为未审核，新记录为已审核，并通知报告列表和自动导出
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            var rid = _reportInfo.Id;
            // Only a row with verify == 1 is used. If the report has none, nothing is saved and no
            // event is raised.
            var oldModel = _MyEntities.EcgDiagnosis.FirstOrDefault(x => x.recordId == rid && x.verify == 1);
            if (oldModel == null)
                return;
            // The clone is taken after this change, so it copies 0 and must be set back to 1. Its
            // id is cleared so that it is added as a new record.
            oldModel.verify = 0;
            var newModel = PubFuns.CloneObject<ecgdiagnosis>(oldModel);
            newModel.id = 0L;
            newModel.verify = 1;
            if (_stdDiagInfo != null)
            {
                // Same-named properties are copied first. The next lines then map the fields whose
                // names differ, e.g. `hr` to `heartRate` and `qtc` to `qtcInterval`.
                PubFuns.CopyPropertyValues(_stdDiagInfo, newModel);
                newModel.heartRate = _stdDiagInfo.hr;
                newModel.pWaveDuration = _stdDiagInfo.p;
                newModel.rrInterval = _stdDiagInfo.rr;
                newModel.prInterval = _stdDiagInfo.pr;
                newModel.qtInterval = _stdDiagInfo.qt;
                newModel.qtcInterval = _stdDiagInfo.qtc;
            }
            // The text box wins over any `diagnosticResult` copied from `_stdDiagInfo` above.
            newModel.diagnosticResult = txtResult.Text;
            _MyEntities.EcgDiagnosis.Add(newModel);
            _MyEntities.SaveChanges();

            // The saved state is stored in the form fields before the listeners run, so handlers
            // see the saved values.
            updateReportContent(reportContent, newModel);
            _reportInfo = PubFuns.CloneObject<PropertyReportInfo>(curReportInfo);
            _diagnoseResult = txtResult.Text;
            OnReportModified?.Invoke(_reportInfo, _diagnoseResult, newModel);
            // The saved report is exported again when the settings ask for auto export.
            AutoExport?.Invoke(newModel);
        }

        /// <summary>
        /// 诊断结论写入报告内容
        /// </summary>
        private void setCommentInfo(diagnosisInfo info, ecgdiagnosis diagData)
        {
            info.diagnosis = diagData.diagnosticResult;
        }

        /// <summary>
        /// 按 _hideGrid 重建画布背景（显示/隐藏网格）
        /// </summary>
        private void TogglePropertyGridView()
        {
            setCanvas();
        }

        /// <summary>
        /// 波形板导出为 PDF
        /// </summary>
        private void ExportPdf()
        {
            // The file name defaults to the report name plus ".pdf". Cancelling the dialog exports
            // nothing.
            using (SaveFileDialog dlg = new SaveFileDialog { Filter = "PDF|*.pdf", FileName = curReportInfo.Name + ".pdf" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                // The bitmap takes the picture box's size, so the PDF image matches the on-screen
                // pixels. The bitmap and the dialog are both disposed after the export.
                using (Bitmap bmp = new Bitmap(picBoard.Width, picBoard.Height))
                {
                    picBoard.DrawToBitmap(bmp, picBoard.ClientRectangle);
                    AppCode.ExportToPDF(dlg.FileName, bmp);
                }
            }
        }
    }
}
