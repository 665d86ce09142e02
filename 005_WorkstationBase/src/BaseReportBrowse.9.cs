using System.Drawing;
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
            if (reportContent?.diagnosisInfo != null)
            {
                PubFuns.CopyPropertyValues(diagResult, reportContent.diagnosisInfo);
                reportContent.diagnosisInfo.diagnosis = diagResult.diagnosticResult;
            }
            return diagResult.diagnosticResult;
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
            using (SaveFileDialog dlg = new SaveFileDialog { Filter = "PDF|*.pdf", FileName = curReportInfo.Name + ".pdf" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                using (Bitmap bmp = new Bitmap(picBoard.Width, picBoard.Height))
                {
                    picBoard.DrawToBitmap(bmp, picBoard.ClientRectangle);
                    AppCode.ExportToPDF(dlg.FileName, bmp);
                }
            }
        }
    }
}
