/*
 * Saves edited average-template measurements for an ECG report and limits what can be typed into
 * the input boxes. Every text change rebuilds the template's PR, QRS and QT/QTc texts from the
 * four boxes. Save compares the template with the report; if they differ, the current verified
 * diagnosis row is unflagged and a flagged copy is inserted with the new values and marker
 * positions. The report then takes the template's values, so saving again with no further edits
 * does nothing.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Utilities;

namespace Ecg.Report
{
    public partial class AverageTemplate : BaseDialogForm
    {
        #region UI

        // 关闭
        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            propertyGrid.SelectedObject = FunctionExtensions.SyncLangs(_templateInfo);
            // Moving a selected child item up to its parent keeps the grid on a top-level row
            // after the selected object is replaced.
            if (propertyGrid.SelectedGridItem != null && propertyGrid.SelectedGridItem.Parent != null &&
                propertyGrid.SelectedGridItem.Parent.GridItemType != GridItemType.Root)
                propertyGrid.SelectedGridItem = propertyGrid.SelectedGridItem.Parent;

            // Nothing is saved when the seven compared texts all match the report.
            if (string.Equals(_reportInfo.P, _templateInfo.P) && string.Equals(_templateInfo.HR, _reportInfo.HR) &&
                string.Equals(_templateInfo.PR, _reportInfo.PR) && string.Equals(_templateInfo.QRS, _reportInfo.QRS) &&
                string.Equals(_templateInfo.QtqtcRatio, _reportInfo.QtqtcRatio) &&
                string.Equals(_templateInfo.PqrstRatio, _reportInfo.PqrstRatio) &&
                string.Equals(_templateInfo.Rv5sv1Ratio, _reportInfo.Rv5sv1Ratio))
                return;

            CommonFuns.GetIntValueFromPropertyText(_templateInfo.P, 0);
            var p = getInputValue(tbxPr.Text);
            var qrs = getInputValue(tbxQrs.Text);
            var qt = getInputValue(tbxQt.Text);
            int? qtc = getInputValue(tbxQtc.Text);
            // Used below to turn marker pixel positions into sample positions.
            var sampleSpeed = speed / _reportInfo.EcgFileInfo.SamplingRate;

            var oldModel = _MyEntities.EcgDiagnosis
                .Where(x => x.recordId == _reportInfo.Id && x.verify == 1)
                .FirstOrDefault();
            // With no verified diagnosis for this record there is nothing to supersede, so the
            // edits are not stored.
            if (oldModel == null)
                return;

            // The old row stays but loses its verified flag; the single SaveChanges below writes
            // this change together with the new row.
            oldModel.verify = 0;
            var newModel = PubFuns.CloneObject<ecgdiagnosis>(oldModel);
            // Resetting the key to 0 lets the database assign a new id, so the clone is inserted
            // rather than overwriting the old row.
            newModel.id = 0L;
            newModel.pWaveDuration = PubFuns.ParseInt(_templateInfo.P);
            newModel.heartRate = PubFuns.ParseInt(_templateInfo.HR);
            newModel.pAxis = CommonFuns.GetIntValueFromPropertyText(_templateInfo.PqrstRatio, 0);
            newModel.qrsAxis = CommonFuns.GetIntValueFromPropertyText(_templateInfo.PqrstRatio, 1);
            newModel.tAxis = CommonFuns.GetIntValueFromPropertyText(_templateInfo.PqrstRatio, 2);
            newModel.rv5 = CommonFuns.GetDoubleValueFromPropertyText(_templateInfo.Rv5sv1Ratio, 0);
            newModel.sv1 = CommonFuns.GetDoubleValueFromPropertyText(_templateInfo.Rv5sv1Ratio, 1);
            newModel.prInterval = p;
            newModel.qrs = qrs;
            newModel.qtInterval = qt;
            newModel.qtcInterval = qtc;
            // Each marker X loses a 5 * pixScale left offset and is divided by sampleSpeed *
            // pixScale. For example, with pixScale 2, sampleSpeed 0.5 and p1X 110: (110 - 10) /
            // (0.5 * 2) = 100.
            newModel.pBegin = (int?)((p1X - 5 * pixScale) / (sampleSpeed * pixScale));
            newModel.pEnd = (int?)((p2X - 5 * pixScale) / (sampleSpeed * pixScale));
            newModel.qBegin = (int?)((qX - 5 * pixScale) / (sampleSpeed * pixScale));
            newModel.sEnd = (int?)((sX - 5 * pixScale) / (sampleSpeed * pixScale));
            newModel.tBegin = (int?)((t1X - 5 * pixScale) / (sampleSpeed * pixScale));
            newModel.tEnd = (int?)((t2X - 5 * pixScale) / (sampleSpeed * pixScale));
            newModel.verify = 1;

            _MyEntities.EcgDiagnosis.Add(newModel);
            _MyEntities.SaveChanges();

            #region 刷新数据

            // Copying the saved values back makes the early equality check return on the next
            // click until something is edited again.
            _reportInfo.P = _templateInfo.P;
            _reportInfo.HR = _templateInfo.HR;
            _reportInfo.PR = _templateInfo.PR;
            _reportInfo.QRS = _templateInfo.QRS;
            _reportInfo.QtqtcRatio = _templateInfo.QtqtcRatio;
            _reportInfo.PqrstRatio = _templateInfo.PqrstRatio;
            _reportInfo.Rv5sv1Ratio = _templateInfo.Rv5sv1Ratio;
            _reportInfo.PqrstRatio = _templateInfo.PqrstRatio;

            #endregion

            OnMeasurementModified(_reportInfo, newModel);

            CommonFuns.PromptMessage("单个均值模板已更改" + Environment.NewLine + "是否立即重新计算？", 0,
                MessageBoxButtons.OKCancel);
        }

        private void valueInput_OnPasteOccurred(object sender, CancelEventArgs e)
        {
            // Pasting is blocked, so text only arrives through keystrokes that KeyPress filters.
            e.Cancel = true;
        }

        private void valueInput_KeyPress(object sender, KeyPressEventArgs e)
        {
            var tbxPropertyInput = sender as TextBox;

            // When the caret is inside non-empty text, a box holding just "/" or any "ms" text
            // accepts only backspace (8). Otherwise it accepts digits and backspace. For example,
            // in "120" with the caret after "1", typing "/" is rejected.
            if (tbxPropertyInput.Text.Length != 0 &&
                tbxPropertyInput.SelectionStart != tbxPropertyInput.Text.Length)
            {
                if (tbxPropertyInput.Text == "/" || tbxPropertyInput.Text.Contains("ms"))
                {
                    if (e.KeyChar != 8)
                        e.Handled = true;
                    return;
                }

                if (!char.IsDigit(e.KeyChar) && e.KeyChar != 8)
                    e.Handled = true;
                return;
            }

            // At the end of the text, or in an empty box, digits, "/", space and backspace are
            // accepted; any other key is suppressed.
            if (char.IsDigit(e.KeyChar) || e.KeyChar == '/' || e.KeyChar == ' ' || e.KeyChar == 8)
                return;
            e.Handled = true;
        }

        private void valueInput_TextChanged(object sender, EventArgs e)
        {
            int input;
            int? prInput = null;
            int? qtInput, qtcInput, qrsInput = null;

            // A box that does not parse as an int yields null for that value rather than a number.
            if (int.TryParse(tbxPr.Text, out input))
                prInput = input;
            _templateInfo.PR = CommonFuns.GetTextForMeasureValue(prInput, false) + "ms" + _langs["/min"];

            if (int.TryParse(tbxQrs.Text, out input))
                qrsInput = input;
            _templateInfo.QRS = CommonFuns.GetTextForMeasureValue(qrsInput, false) + "ms" + _langs["/min"];

            var qtValueValid = int.TryParse(tbxQt.Text, out input);
            if (qtValueValid)
                qtInput = input;
            else
                qtInput = null;

            var qtcValueValid = int.TryParse(tbxQtc.Text, out input);
            if (qtcValueValid) qtcInput = input;
            else qtcInput = null;

            // QT and QTc share one text, joined by "/". For example, "400" and "abc" give the QT
            // text, then "/", then the formatted null.
            _templateInfo.QtqtcRatio =
                CommonFuns.GetTextForMeasureValue(qtInput, false) + "/" +
                CommonFuns.GetTextForMeasureValue(qtcInput, false) + "ms" + _langs["/min"];
        }

        #endregion
    }
}
