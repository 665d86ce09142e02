/*
 * Merges edited report data back into the loaded report list, and imports report archives into the
 * database. refreshReport finds the grid row whose report id matches and copies patient and
 * measurement fields into it, the property grid, the result box and the export entry for that id.
 * refreshSourceData gathers archives, either the given files or every *.json in a configured
 * folder. Each archive is unpacked and its XML read into a report and diagnosis pair, and the
 * pairs are saved before the report list is reloaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Workstation.Base;
using DAL = Fennemex.DAL;
using Common = Fennemex.Common;
using Fennemex.Common;
using Ecg;
using Fennemex.Utilities;
using Fennemex.Component.Controls;


namespace Workstation.Core
{
    public partial class MainForm : BaseForm
    {
        #region 方法部分

        #region 刷新报告

        /// <summary>
        /// 刷新报告
        /// </summary>
        /// <param name="reportInfo">报告信息</param>
        /// <param name="resultInfo">诊断结论</param>
        /// <param name="diagData">诊断数据</param>
        private void refreshReport(BasicReportInfo reportInfo,string resultInfo, DAL.ecgdiagnosis diagData)
        {
            // A null report leaves the grid, the editors and the export data untouched.
            if (reportInfo == null) return;
            long rid = reportInfo.Id;

            foreach (DataGridViewRow item in dgvReport.Rows)
            {
                // Each grid row is assumed to be bound to a PropertyReportInfo, and rows are
                // matched by report id.
                var rptInfo = item.DataBoundItem as PropertyReportInfo;
                if (rptInfo.Id == rid)
                {
                    rptInfo.PId = reportInfo.PId;
                    rptInfo.Name = reportInfo.Name;
                    rptInfo.Gender = reportInfo.Gender;
                    rptInfo.AgeStr = reportInfo.AgeStr;
                    // The display age joins the age text and unit with a space, so "45" and "Y"
                    // give "45 Y".
                    rptInfo.AgeAndUnit = reportInfo.AgeStr + " " + reportInfo.AgeUnitStr;
                    rptInfo.DiagnosticResult = resultInfo;
                    rptInfo.AgeUnitStr = reportInfo.AgeUnitStr;
                    rptInfo.Age = reportInfo.Age;
                    rptInfo.AgeUnit = reportInfo.AgeUnit;
                    rptInfo.Department = reportInfo.Department;
                    rptInfo.BedNo = reportInfo.BedNo;
                    rptInfo.RaceStr = reportInfo.RaceStr;

                    // Measurement fields are copied only when the source is a PropertyReportInfo;
                    // otherwise the row keeps its old measurements.
                    var srcInfo = reportInfo as PropertyReportInfo;
                    if (srcInfo != null)
                    {
                        rptInfo.P = srcInfo.P;
                        rptInfo.HR = srcInfo.HR;
                        rptInfo.PR = srcInfo.PR;
                        rptInfo.QRS = srcInfo.QRS;
                        rptInfo.QtqtcRatio = srcInfo.QtqtcRatio;
                        rptInfo.PqrstRatio = srcInfo.PqrstRatio;
                        rptInfo.Rv5sv1Ratio = srcInfo.Rv5sv1Ratio;
                        rptInfo.Rv5sv1Plus = srcInfo.Rv5sv1Plus;
                    }

                    propertyGrid.SelectedObject = SyncLangs(reportInfo);
                    txtResult.Text = resultInfo;
                    // Invalidating the row repaints it with the changed bound values.
                    dgvReport.InvalidateRow(item.Index);

                    // The export entry for this report id must already exist in dicExportInfo; its
                    // patient fields mirror the grid row.
                    dicExportInfo[rid].patientInfo.pid = reportInfo.PId;
                    dicExportInfo[rid].patientInfo.name = reportInfo.Name;
                    dicExportInfo[rid].patientInfo.gender = reportInfo.GenderStr;
                    dicExportInfo[rid].patientInfo.age = reportInfo.Age;
                    dicExportInfo[rid].patientInfo.ageUnit = reportInfo.AgeUnit;
                    dicExportInfo[rid].patientInfo.department = reportInfo.Department;
                    dicExportInfo[rid].patientInfo.bedNo = reportInfo.BedNo;
                    dicExportInfo[rid].diagnosisData = diagData;

                    // Measurements for export come from the stored diagnosis with verify == 1, not
                    // from diagData. If there is no such row, diagnosisInfo keeps its earlier
                    // values while diagnosisData is still replaced.
                    DAL.ecgdiagnosis sourceDiag = _MyEntities.EcgDiagnosis.Where(e => e.recordId == reportInfo.Id && e.verify == 1).FirstOrDefault();
                    if (sourceDiag != null)
                    {
                        dicExportInfo[rid].diagnosisInfo.hr = Common.CommonFuns.ConvertInvalidValue(sourceDiag.heartRate);
                        dicExportInfo[rid].diagnosisInfo.p = Common.CommonFuns.ConvertInvalidValue(sourceDiag.pWaveDuration);
                        dicExportInfo[rid].diagnosisInfo.rr = Common.CommonFuns.ConvertInvalidValue(sourceDiag.rrInterval);
                        dicExportInfo[rid].diagnosisInfo.pr = Common.CommonFuns.ConvertInvalidValue(sourceDiag.prInterval);
                        dicExportInfo[rid].diagnosisInfo.qrs = Common.CommonFuns.ConvertInvalidValue(sourceDiag.qrs);
                        dicExportInfo[rid].diagnosisInfo.qt = Common.CommonFuns.ConvertInvalidValue(sourceDiag.qtInterval);
                        dicExportInfo[rid].diagnosisInfo.qtc = Common.CommonFuns.ConvertInvalidValue(sourceDiag.qtcInterval);
                        dicExportInfo[rid].diagnosisInfo.pAxis = Common.CommonFuns.ConvertInvalidValue(sourceDiag.pAxis);
                        dicExportInfo[rid].diagnosisInfo.qrsAxis = Common.CommonFuns.ConvertInvalidValue(sourceDiag.qrsAxis);
                        dicExportInfo[rid].diagnosisInfo.tAxis = Common.CommonFuns.ConvertInvalidValue(sourceDiag.tAxis);
                        dicExportInfo[rid].diagnosisInfo.rv5 = Common.CommonFuns.ConvertInvalidValue(sourceDiag.rv5);
                        dicExportInfo[rid].diagnosisInfo.sv1 = Common.CommonFuns.ConvertInvalidValue(sourceDiag.sv1);
                        dicExportInfo[rid].diagnosisInfo.minnesotaCode = sourceDiag.minnesotaCode;
                        dicExportInfo[rid].diagnosisInfo.diagnosis = sourceDiag.diagnosticResult;
                    }
                    // Only the first matching row is updated.
                    break;
                }
            }
        }

        #endregion

        #region 重新刷新数据

        /// <summary>
        /// 重新刷新数据
        /// </summary>
        /// <param name="srcFiles">数据文件信息</param>
        /// <param name="isManualRefresh">是否为手动刷新</param>
        /// <param name="isFirstRefresh">是否为首次刷新</param>
        private void refreshSourceData(FileInfo[] srcFiles, bool isManualRefresh = false, bool isFirstRefresh = false)
        {
            // Reports and diagnoses are collected in matching positions, so tmpDiag[i] belongs to
            // tmpReports[i].
            List<DAL.ecgreport> tmpReports = new List<DAL.ecgreport>();
            List<DAL.ecgdiagnosis> tmpDiag = new List<DAL.ecgdiagnosis>();
            Stopwatch sw = Stopwatch.StartNew();

            string importPath = PubFuns.GetAbsolutePath(FilePath.REPORT_DATA_IMPORT, true, true);
            string curfileName = string.Empty;
            try
            {
                // A null file list means an automatic scan, and only scanned files are copied into
                // the import folder.
                bool isNotRefreshed = srcFiles == null;
                if (isNotRefreshed)
                {
                    string v_path = Common.CommonValues.DirectoryToRefresh;
                    // A blank or whitespace refresh directory falls back to the output path from
                    // the sample settings.
                    if (string.IsNullOrWhiteSpace(v_path))
                    {
                        SampleSettings dest = (SampleSettings)GetSampleSetting();
                        v_path = dest.OutputPath;
                    }
                    DirectoryInfo info = new System.IO.DirectoryInfo(v_path);
                    srcFiles = info.GetFiles("*.json");
                }
                // With no files there is nothing to import, and the report list is not reloaded.
                bool isNoFiles = srcFiles == null || srcFiles.Length == 0;
                if (isNoFiles)
                {
                    return;
                }
                // The processing title is shown only on the first refresh; later refreshes pass an
                // empty title.
                string title = isFirstRefresh ? _langs["处理中..."] : "";
                AppCode.ShowProcessing(title, this, async (e) =>
                {
                    for (int i = 0; i < srcFiles.Length; i++)
                    {
                        var f_info = srcFiles[i];
                        if (isNotRefreshed)
                        {
                            // The copy overwrites any file of the same name in the import folder.
                            f_info.CopyTo(importPath + f_info.Name, true);
                        }
                        // The output folder is the archive name without its last extension, so
                        // "a.json" unpacks into importPath + "a". Files found by the *.json search
                        // always contain a dot.
                        var outFolder = importPath + f_info.Name.Substring(0, f_info.Name.LastIndexOf('.') );
                        // curfileName holds the archive path here, then the unpacked file's path
                        // from the next step.
                        curfileName = f_info.FullName;
                        // An archive unpacked by an earlier refresh is unpacked afresh in its place.
                        if (Directory.Exists(outFolder)) Directory.Delete(outFolder, true);
                        // The .json file is read as a zip archive, and it is unpacked from its
                        // original location, not from the copy.
                        System.IO.Compression.ZipFile.ExtractToDirectory(f_info.FullName, outFolder);
                        // Only the first file in the unpacked folder is read.
                        var src = new DirectoryInfo(outFolder).GetFiles().FirstOrDefault();
                        curfileName = src.FullName;
                        if (src.Exists)
                        {
                            // The unpacked file is deserialized as XML into the entity that holds
                            // both the report and the diagnosis.
                            DEntity sourceData = PubFuns.DeserializeXMLFile<DEntity>(src.FullName);
                            DAL.ecgreport rpt = sourceData.report.Sample2Report();
                            tmpReports.Add(rpt);
                            // The lists stay aligned by index; the diagnosis gets the report's id
                            // once the report is saved below.
                            tmpDiag.Add(sourceData.diagnosis.Sample2Diagnosis(rpt.id));
                        }
                    }
                }, null);

                // 保存刷新得到的报告与诊断
                for (int i = 0; i < tmpReports.Count; i++)
                {
                    // Saving each report on its own lets the store assign its id before the
                    // matching diagnosis is linked to it.
                    _MyEntities.EcgReport.Add(tmpReports[i]);
                    _MyEntities.SaveChanges();
                    tmpDiag[i].recordId = tmpReports[i].id;
                    // Diagnoses are queued here and written together by the final SaveChanges.
                    _MyEntities.EcgDiagnosis.Add(tmpDiag[i]);
                }
                _MyEntities.SaveChanges();
                // The list is reloaded only when at least one report was imported.
                if (tmpReports.Count > 0)
                    refreshReportList(1);
            }
            catch (Exception ex)
            {
                // A failure is logged and shown to the user. Reports already saved by an earlier
                // SaveChanges stay in the database.
                Logger.CreateLog(ex.Message);
                CommonFuns.PromptError(this, ex.Message);
            }
        }
        #endregion
        #endregion
    }
}
