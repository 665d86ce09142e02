/*
 * Handles the report grid's selection and mouse events on the main form. A selection change loads
 * waveform data for the selected reports, replaces the waveforms of unselected reports with empty
 * dictionaries, and shows the first selected report in the property grid and result box. A
 * right-click on a selected row opens the context menu, and a double-click opens the browse form
 * after a dongle check. Cell formatting trims the Age column's text and blanks AgeAndUnit for a
 * missing or non-positive age.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Common;
using Workstation.Base;
using Fennemex.DAL;
using Fennemex.Utilities;
using Ecg.Sample;
using Newtonsoft.Json;

namespace Workstation.Core
{
    public partial class MainForm : BaseForm
    {

        private void dgvReport_SelectionChanged(object sender, EventArgs e)
        {
            // An empty selection clears the display even when the grid lacks focus.
            if (dgvReport.SelectedRows.Count == 0)
            {
                propertyGrid.SelectedObject = null;
                txtResult.Text = string.Empty;
                return;
            }

            // While the grid lacks focus, selection changes, such as ones set from code, leave the
            // current display unchanged and load no waveforms.
            if (!dgvReport.Focused)
            {
                return;
            }

            try
            {
                // This is always true here, because an empty selection has already returned.
                bool select = dgvReport.SelectedRows.Count > 0;
                if (select)
                {
                    PropertyReportInfo curReport = null;
                    EcgFileInfo ecgFile = null;
                    //读取选中行的波形数据，释放未选中行的波形数据
                    foreach (DataGridViewRow row in dgvReport.Rows)
                    {
                        PropertyReportInfo report = (PropertyReportInfo)row.DataBoundItem;
                        if (row.Selected)
                        {
                            readECGFile(report, false);
                            // The first selected row in grid order becomes the displayed report,
                            // and its file info feeds the duration check below.
                            if (curReport == null)
                            {
                                curReport = report;
                                ecgFile = (EcgFileInfo)GetEcgFileInfo(report);
                            }
                        }
                        else if (GetEcgFileInfo(report) != null && ((EcgFileInfo)GetEcgFileInfo(report)).Waveform != null)
                        {
                            ((EcgFileInfo)GetEcgFileInfo(report)).Waveform = new Dictionary<int, PointD[]>();
                        }
                    }

                    bool showMeasure;
                    // Only the 检查报告 and 导入诊断文件 categories can show measurement items. For example,
                    // an imported file lasting 45000 ms shows them, and one lasting 90000 ms hides
                    // them.
                    if (curReport.ExaminationCategory == EnumExamCategory.检查报告)
                    {
                        showMeasure = true;
                    }
                    else if (curReport.ExaminationCategory == EnumExamCategory.导入诊断文件)
                    {
                        // Imported diagnosis files show measurement items only when the wave
                        // duration is at most 60000 ms.
                        showMeasure = GetAcquisitionDuration(ecgFile) <= 60000;
                    }
                    else
                    {
                        showMeasure = false;
                    }

                    SetMeasureItemVisible(curReport, showMeasure);

                    //将报告对象加入到propertyGrid中进行显示
                    propertyGrid.SelectedObject = SyncLangs(curReport);
                    txtResult.Text = curReport.DiagnosticResult;
                }
            }
            catch (Exception ex)
            {
                // On an exception, the error is logged and whatever the property grid already
                // showed stays in place.
                CreateExceptionLog(ex, nameof(dgvReport_SelectionChanged), false);
            }
        }

        private void dgvReport_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            bool rightClick = e.Button == MouseButtons.Right && dgvReport.SelectedRows.Count > 0;
            if (!rightClick)
            {
                return;
            }

            // withRow is true only when two or more rows are selected.
            bool withRow = dgvReport.SelectedRows.Count > 1;
            foreach (ToolStripItem item in contextMenuStrip.Items)
            {
                // toolConvert and toolDelete keep their current visibility, so they stay offered
                // for multi-row selections. Every other item is shown only for a single selection.
                if (item == toolConvert)
                {
                    continue;
                }
                if (item == toolDelete)
                {
                    continue;
                }
                item.Visible = !withRow;
            }

            // With one selected row, the menu opens only when the click lands on that row. A
            // right-click on any other row shows nothing.
            bool oneRowContext = !withRow && e.RowIndex == dgvReport.SelectedRows[0].Index;
            if (oneRowContext)
            {
                contextMenuStrip.Show(System.Windows.Forms.Control.MousePosition.X, Control.MousePosition.Y);

                return;
            }

            if (withRow)
            {

                // With several rows selected, the menu opens only when the clicked row is one of
                // them.
                foreach (DataGridViewRow row in dgvReport.SelectedRows)
                {
                    if (e.RowIndex == row.Index)
                    {
                        contextMenuStrip.Show(Control.MousePosition.X, Control.MousePosition.Y);
                        return;
                    }
                }
            }
        }

        private void dgvReport_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A failed dongle check sets dongleStatus to 1 and closes the form before the click is
            // handled.
            if (!AppCode.CheckUsbDogStatus(this))
            {
                dongleStatus = 1;
                base.Close();
                return;
            }
            // A RowIndex of -1 is the header row, so double-clicking the header opens nothing.
            bool doubleClick = e.Button == MouseButtons.Left && e.RowIndex >= 0;
            if (doubleClick)
            {
                openBrowseForm();
            }           
        }

        private void dgvReport_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            //处理年龄为0时显示的问题

            bool isJson = dgvReport.Columns[e.ColumnIndex].Name.Equals("Age");

            if (isJson && e.Value != null)
            {
                // This changes only the displayed value, not the bound data.
                e.Value = e.Value.ToString().Replace("\"\"{","");
            }

            DataGridViewRow row = dgvReport.Rows[e.RowIndex];

            PropertyReportInfo data = row.DataBoundItem as PropertyReportInfo; 

            // This writes to the bound report object itself, not just to the formatted cell.
            if (data.Age <= 0 || data.Age == null)
            {
                data.AgeAndUnit = string.Empty;
            }
        }
    }
}
