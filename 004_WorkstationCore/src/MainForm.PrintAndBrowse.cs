/*
 * Handles the report grid's print-preview, print and browse buttons. Both print paths accept
 * exactly one selected row whose report file exists, load its ECG data with readECGFile, build
 * content and an export handler, and render page bitmaps. Images are kept in a two-slot list:
 * index 0 holds the EXPORT_SIZE rendering used for landscape pages, and index 1 holds the
 * rendering with width and height swapped, used for portrait pages. Preview fills both slots;
 * print fills only the slot matching the printer's orientation. Every bitmap is disposed once the
 * dialog or print call returns.
 */
using Ecg.Report;
using Ecg.Sample;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.Component.Controls;
using Fennemex.Utilities;
using Workstation.Base;

namespace Workstation.Core
{
    public partial class MainForm : BaseForm
    {
        /// <summary>
        /// Renders both orientations up front so the preview dialog can offer either page layout.
        /// </summary>
        private void btnPrintPreview_Click(object sender, EventArgs e)
        {
            if (dgvReport.SelectedRows.Count <= 0)
            {
                CommonFuns.PromptError(this, "Err_NoSelection", "", true);
                return;
            }
            // Only one report can be previewed at a time, so a multi-row selection is rejected
            // before any file work.
            bool isMultiExport = dgvReport.SelectedRows.Count > 1;
            if (isMultiExport)
            {
                CommonFuns.PromptError(this, "Err_Condition", "", true);
                return;
            }
            var selectReports = (PropertyReportInfo)dgvReport.SelectedRows[0].DataBoundItem;
            bool isFileMissing;
            // An empty path and a path to a missing file get the same error, and the method
            // returns before loading anything.
            if (string.IsNullOrEmpty(selectReports.FilePath))
            {
                isFileMissing = true;
            }
            else
            {
                isFileMissing = !File.Exists(selectReports.FilePath);
            }
            if (isFileMissing)
            {
                CommonFuns.PromptError("Err_PrintErr", "", false);
                return;
            }
            try
            {
                var exportSize = SysConstants.EXPORT_SIZE;
                // Must run before the Waveform read on the next line, which takes the samples from
                // the EcgFileInfo this call fills in.
                readECGFile(selectReports, true);
                var waves = (selectReports.EcgFileInfo as EcgFileInfo).Waveform;
                var content = getReportContent(selectReports);
                var exportHandler = getExportHandler(selectReports, content, false);
                Bitmap image = exportHandler.GetExportImage(exportSize, selectReports, content, waves, false);
                try
                {
                    // Swaps the dimensions, so a W×H EXPORT_SIZE gives an H×W portrait page here.
                    Bitmap image2 = exportHandler.GetExportImage(new Size(exportSize.Height, exportSize.Width), selectReports, content, waves, false);
                    try
                    {
                        // Slot order matters: the landscape image goes at index 0 and the portrait
                        // image at index 1, the same layout the print path uses.
                        List<Image> imgs = new List<Image>()
                        {
                            image,
                            image2
                        };
                        PrintPreview printPreview = new PrintPreview(imgs, selectReports.Name, (selectReports.ExaminationCategory > 0));
                        printPreview.FileExporting = exportHandler;
                        printPreview.ReportInfo = selectReports;
                        printPreview.ExportInfo = content;
                        // The dialog is modal, so the finally blocks dispose the images only after
                        // the user closes it.
                        printPreview.ShowDialogEx(this, false, false);
                    }
                    finally
                    {
                        if (image2 != null)
                        {
                            image2.Dispose();
                        }
                    }
                }
                finally
                {
                    if (image != null)
                    {
                        image.Dispose();
                    }
                }
            }
            catch (Exception exception)
            {
                // The log records the report's PId and the full exception. The user sees only the
                // localized text plus the exception message.
                Logger.CreateLog("Err_PrintPreview_Filed" + selectReports.PId + "原因:" + exception.ToString(), "Error");
                CommonFuns.PromptError(this, _langs["err.export.filed"] + exception.Message, "", true);
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            if (dgvReport.SelectedRows.Count <= 0)
            {
                CommonFuns.PromptError(this, "Err_NoSelection", "", true);
                return;
            }
            // As with preview, printing is limited to a single report.
            bool isMultiPrint = dgvReport.SelectedRows.Count > 1;
            if (isMultiPrint)
            {
                CommonFuns.PromptError(this, "Err_Condition", "", true);
                return;
            }
            var selectReport = (PropertyReportInfo)dgvReport.SelectedRows[0].DataBoundItem;
            bool b;
            if (string.IsNullOrEmpty(selectReport.FilePath))
            {
                b = true;
            }
            else
            {
                b = !File.Exists(selectReport.FilePath);
            }

            if (b)
            {
                CommonFuns.PromptError("Err_PrintErr", "", false);
                return;
            }

            // Declared outside the try so the finally can dispose whatever bitmaps were added,
            // even when rendering or printing throws.
            List<Image> listImage = new List<Image>();
            try
            {
                try
                {
                    readECGFile(selectReport, true);
                    // The handler starts with an empty image list, which is replaced once the
                    // orientation is known. If it returns null, the method exits without printing,
                    // and the finally still runs.
                    ReportPrint printHandler = ReportHandler.GetPrintHandler(this, selectReport.Name, new List<Image>(), null, selectReport.ExaminationCategory > 0, true);
                    if (printHandler == null)
                    {
                        return;
                    }
                    Dictionary<int, PointD[]> waves = (selectReport.EcgFileInfo as EcgFileInfo).Waveform;
                    ReportContent content = getReportContent(selectReport);
                    FileExport exportHandler = getExportHandler(selectReport, content, false);
                    // The printer's default page orientation decides which single image is
                    // rendered, which saves rendering a page that won't print.
                    bool isLandscape = printHandler.PrintSettings.DefaultPageSettings.Landscape;
                    if (isLandscape)
                    {
                        Bitmap image = exportHandler.GetExportImage(SysConstants.EXPORT_SIZE, selectReport, content, waves, false);
                        listImage.Add(image);
                        // The null placeholder keeps the two-slot layout, leaving the landscape
                        // image at index 0.
                        listImage.Add(null);
                    }
                    else
                    {
                        Bitmap image2 = exportHandler.GetExportImage(new Size(SysConstants.EXPORT_SIZE.Height, SysConstants.EXPORT_SIZE.Width), selectReport, content, waves, false);
                        // Here the placeholder takes index 0 so the portrait image stays at index
                        // 1.
                        listImage.Add(null);
                        listImage.Add(image2);
                    }
                    printHandler.ImageList = listImage;
                    printHandler.Print(this);
                }
                catch (Exception exc)
                {
                    // This log identifies the report by Name, while the preview log uses PId.
                    Logger.CreateLog("Err_ReportPrint_Fileld" + selectReport.Name + "原因:" + exc.ToString(), "Error");
                    CommonFuns.PromptError(this, _langs["Err_ReportPrint_Fileld"] + exc.Message, "", true);
                }
            }
            finally
            {
                // Releases the collected images after printing, whether it succeeded or failed.
                ToolExtensions.Dispose(listImage);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Browsing needs no selection check here and hands off entirely to openBrowseForm.
            openBrowseForm();
        }

    }
}
