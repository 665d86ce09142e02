/*
 * Runs the main window's toolbar actions on the report grid: deleting selected reports, opening
 * the acquisition, settings and upload dialogs, and reloading the list. Deletion first collects
 * the selected rows and asks for confirmation. It then marks each report deleted and resets
 * verification on its diagnosis rows, all in one database transaction. Raw files are removed only
 * after the commit, and each file failure is logged without undoing the database change. Deletion,
 * search and the acquisition callback all lead to a reload of the report list, and every handler
 * except upload logs exceptions and shows their message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Utilities;
using Ecg.Sample;
using Newtonsoft.Json;
using Ecg.Report;
using SystemSettings;
using Workstation.Base;
using Fennemex.Component.Controls;
using Workstation.Core.FuncForm;
using System.Text;
using System.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace Workstation.Core
{
    public partial class MainForm : BaseForm
    {
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // With nothing selected the handler stops here, before any confirmation or database
            // work.
            if (dgvReport.SelectedRows.Count <= 0)
            {
                CommonFuns.PromptError(this, "Please select a report.", "", true);
                return;
            }

            // The PId lines only feed the confirmation text, while the list keeps the bound
            // objects that the transaction loop works on.
            StringBuilder sbReports = new StringBuilder();
            List<PropertyReportInfo> reports = new List<PropertyReportInfo>();
            foreach (DataGridViewRow row in dgvReport.SelectedRows)
            {
                PropertyReportInfo report = (PropertyReportInfo)(row.DataBoundItem);
                sbReports.AppendLine(report.PId);
                reports.Add(report);
            }

            // Cancelling leaves the database and the files untouched, because the transaction
            // starts only after the user confirms.
            if (CommonFuns.PromptMessage(CommonValues.Langs["Str_ConfirmDeleteFollow"] + "：\r\n" + sbReports, 1, MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                return;
            }

            // One transaction covers every selected report, so an exception on any of them rolls
            // back the flags set for all of them.
            using (IDbContextTransaction transaction = _MyEntities.Database.BeginTransaction())
            {
                try
                {
                    // The elapsed milliseconds measured from here go into the log entry written
                    // after the refresh.
                    Stopwatch sw = Stopwatch.StartNew();
                    List<patientInfo> patients = new List<patientInfo>();
                    List<string> filesToDelete = new List<string>();
                    foreach (PropertyReportInfo report in reports)
                    {
                        // The id is copied to a local so that both query lambdas capture a plain
                        // value.
                        var reportId = report.Id;

                        //标记删除
                        ecgreport ecgrep = _MyEntities.EcgReport.First(s => s.id == reportId);

                        if (ecgrep != null)
                        {
                            // Records are only flagged, not removed, and nothing reaches the
                            // database until SaveChanges.
                            ecgrep.isDeleted = 1;

                            //获取诊断数据记录
                            List<ecgdiagnosis> ecgdias = _MyEntities.EcgDiagnosis.Where(s => s.recordId == reportId).ToList();
                            // Each diagnosis row of the report gets verify set to 0; a report with
                            // no diagnosis rows gives an empty list and no change.
                            ecgdias.ForEach(d => d.verify = 0);

                            // Raw files are only collected here and removed after the commit
                            // succeeds.
                            if (CommonValues.IsDeleteFile)
                            {
                                //保存原始文件地址
                                var path = report.FilePath;

                                //删除原始文件
                                filesToDelete.Add(path);
                            }

                            // Only reports that were found are added, and this list becomes the
                            // JSON in the log entry.
                            patients.Add(new patientInfo { pid = report.PId, name = report.Name });
                        }
                    }

                    //保存到数据库
                    _MyEntities.SaveChanges();

                    // The commit comes before any file is touched, so a failed save or commit
                    // deletes no raw file.
                    transaction.Commit();
                    foreach (string path in filesToDelete)
                    {
                        // A file that cannot be deleted is logged and skipped, and the loop goes
                        // on with the next one.
                        try
                        {
                            if (File.Exists(path)) File.Delete(path);
                        }
                        catch (Exception fileEx)
                        {
                            Fennemex.Common.Logger.CreateLog(fileEx, "诊断", false);
                        }
                    }
                    // The grid reloads only after the commit, so it reads the committed state.
                    refreshReportList(1);

                    //记录日志
                    string patientJson = JsonConvert.SerializeObject(patients.Select(p => new { p.pid, p.name }));
                    // The log entry records the pid/name pairs of the deleted reports, the elapsed
                    // time and the logged-in user.
                    log.logParam(_langs["62002"], patientJson, "", sw.Elapsed.TotalMilliseconds, user.Loginer.username, _langs["200001"], "", "EcgManage", "MainForm");
                }
                catch (Exception ex)
                {
                    // Rollback undoes the isDeleted flags and verification resets; raw files are
                    // only deleted after a successful commit.
                    transaction.Rollback();
                    // The exception is logged and shown only after the rollback.
                    Fennemex.Common.Logger.CreateLog(ex, "诊断", false);
                    CommonFuns.PromptError(this, ex.Message, "", false);
                }
            }
        }

        private void btnAcquisition_Click(object sender, EventArgs e)
        {
            try
            {
                FormAcquisition frmAcq = new FormAcquisition();
                // The dialog can ask for a report list reload through RefreshReportsOnce while it
                // is in use.
                frmAcq.Callback += RefreshReportsOnce;
                frmAcq.ShowDialogEx(this, false, false);
                // The dialog is disposed once the modal call returns, and then the main window is
                // brought forward.
                frmAcq.Dispose();
                BringToFront();
            }
            catch (Exception ex)
            {
                Fennemex.Common.Logger.CreateLog(ex, "诊断", false);
                CommonFuns.PromptError(this, ex.Message, "", false);
            }
        }

        private void btnSetting_Click(object sender, EventArgs e)
        {
            try
            {
                EcgSetting frmSetting = new EcgSetting();
                // The settings dialog is shown modally, and any exception is handled like in the
                // other handlers.
                frmSetting.ShowDialogEx(this, false, false);
            }
            catch (Exception ex)
            {
                Fennemex.Common.Logger.CreateLog(ex, "诊断", false);
                CommonFuns.PromptError(this, ex.Message, "", false);
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // Search uses the same reload call and argument as the one made after a deletion.
                refreshReportList(1);
            }
            catch (Exception ex)
            {
                Fennemex.Common.Logger.CreateLog(ex, "诊断", false);
                CommonFuns.PromptError(this, ex.Message, "", false);
            }
        }


        private void btnUpload_Click0(object sender, EventArgs e)
        {
            EcgFileUpload frmEcgFile;
            // The two flags split on the selection count: no row gives message 1129, two or more
            // give 1126, and exactly one row goes on.
            bool isReportExsit = dgvReport.SelectedRows.Count > 0 ? true : false;
            bool isReportMutiSelect = dgvReport.SelectedRows.Count > 1 ? true : false;
            bool isFileMissing;
            PropertyReportInfo report;

            if (isReportExsit)
            {
                if (!isReportMutiSelect)
                {
                    report = (PropertyReportInfo)dgvReport.SelectedRows[0].DataBoundItem;

                    // A blank path and a path to a file that does not exist both count as missing,
                    // and either shows message 1128 instead of opening the upload dialog.
                    isFileMissing = string.IsNullOrWhiteSpace(report.FilePath) || !File.Exists(report.FilePath);

                    if (!isFileMissing)
                    {
                        frmEcgFile = new Workstation.Core.FuncForm.EcgFileUpload(report);
                        // The device serial number comes from the report's file info and is set
                        // before the dialog is shown.
                        frmEcgFile.SN = report.EcgFileInfo.DeviceSN;
                        frmEcgFile.ShowDialogEx(this, false, false);
                    }
                    else
                    {
                        CommonFuns.PromptError(CommonValues.Langs["1128"], "", false);
                    }
                }
                else
                {
                    CommonFuns.PromptError(this, CommonValues.Langs["1126"], "", true);
                }
            }
            else
            {
                CommonFuns.PromptError(this, CommonValues.Langs["1129"], "", true);
            }
        }
    }
}
