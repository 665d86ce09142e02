/*
 * Imports chosen .dat report files and refreshes the source list. All files go through one
 * database transaction. Each file is read and parsed into a report, then checked against existing
 * non-deleted reports with the same pid and examination time. A new report is copied into the
 * report folder and saved with its diagnosis. Duplicates are gathered and listed after commit, and
 * any exception rolls everything back. Added entities are detached at the end so the shared
 * context stops tracking them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.DAL;
using Fennemex.Utilities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using EntityState = Microsoft.EntityFrameworkCore.EntityState;

namespace Workstation.Core
{
    public partial class MainForm : BaseForm
    {
        private void btnOpen_Click(object sender, EventArgs e)
        {
            using (var ofd = new OpenFileDialog())
            {
                ofd.Multiselect = true;
                ofd.Filter = _langs[Strings.AllReports] + "|*.dat";
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The target folder is resolved once for the whole batch, and every copied
                    // file and report.filePath use it.
                    var folder = (string)GetAbsolutePath(ResolveServiceObject(2634), true, true);
                    var sw = new Stopwatch();
                    sw.Start();
                    StringBuilder sb = new StringBuilder();
                    var files = ofd.FileNames;

                    using (var tran = _MyEntities.Database.BeginTransaction())
                    {
                        List<Fennemex.DAL.ecgreport> addReportList = new List<Fennemex.DAL.ecgreport>();
                        List<ecgdiagnosis> addDiagList = new List<ecgdiagnosis>();
                        try
                        {
                            foreach (string file in files)
                            {
                                var fn = Path.GetFileName(file);
                                byte[] bytes;
                                using (FileStream fs = new FileStream(file, FileMode.Open))
                                {
                                    bytes = new byte[fs.Length];
                                    fs.Read(bytes, 0, (int)fs.Length);
                                }

                                var cfn = Path.Combine(folder, fn);
                                var report = AppCode.GetEcgReport(bytes, cfn);
                                report.filePath = folder;
                                // Matches only rows whose isDeleted is 0 or null. Each new report
                                // is saved before the next file is read, so when two files in one
                                // batch share a pid and examination time, the second counts as a
                                // duplicate.
                                if (_MyEntities.EcgReport.AsNoTracking().Any(x => x.pid == report.pid && x.examinationTime == report.examinationTime && (x.isDeleted == 0 || x.isDeleted == null))) //Exists.
                                {
                                    sb.AppendLine(fn);
                                }
                                else
                                {
                                    // The copy overwrites any file of the same name, and a later
                                    // transaction rollback does not undo it.
                                    File.Copy(file, cfn, true);
                                    _MyEntities.EcgReport.Add(report);
                                    addReportList.Add(report);
                                    // Saving here gives the report its id, which GetReportId reads
                                    // so the diagnosis can be linked before it is added.
                                    _MyEntities.SaveChanges();
                                    var diagnoses = (ecgdiagnosis)GetEcgDiagnosisResult(bytes);
                                    SetDiagnosisRid(diagnoses, (int)GetReportId(report));
                                    _MyEntities.EcgDiagnosis.Add(diagnoses);
                                    addDiagList.Add(diagnoses);
                                }
                            }

                            // Writes the diagnoses still pending. saved counts only this call, so
                            // it is above zero exactly when at least one file was imported.
                            int saved = _MyEntities.SaveChanges();
                            tran.Commit();
                            // Duplicates are reported only after commit, so the other files in the
                            // batch stay imported.
                            if (!string.IsNullOrEmpty(sb.ToString()))
                            {
                                sb.Insert(0, ResolveServiceObject(2560));
                                PromptErrorWithOwner(this, _langs[(string)ResolveServiceObject(2680)] + sb.ToString(), "", true);
                            }

                            if (saved > 0)
                            {
                                PromptMessage(ResolveServiceObject(2694), 0, MessageBoxButtons.OKCancel, Array.Empty<object>());
                                refreshReportList(1);
                                var imported = ResolveServiceObject(2706) + string.Join((string)ResolveServiceObject(2722), files);
                                LogParameters(_langs[Strings.Operation], imported, "", sw.Elapsed.TotalMilliseconds, GetUsername(GetLoginer()), _langs[Strings.Options], "", Strings.ImportData, "");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Rollback removes the report and diagnosis rows of the whole batch,
                            // including those already saved inside the loop.
                            tran.Rollback();
                            CreateLogMessage((string)ResolveServiceObject(2776) + string.Join((string)ResolveServiceObject(2722), files) + ResolveServiceObject(2560) + ex.ToString(), ResolveServiceObject(2348));
                            PromptErrorWithOwner(this, ResolveServiceObject(2790), "", true);
                        }
                        finally
                        {
                            // Runs after success and failure alike, so no added entity stays
                            // tracked in the long-lived context after this batch.
                            int d_i;
                            for (d_i = 0; d_i < addReportList.Count; d_i++)
                            {
                                _MyEntities.Entry(addReportList[d_i]).State = EntityState.Detached;
                            }

                            for (d_i = 0; d_i < addDiagList.Count; d_i++)
                            {
                                _MyEntities.Entry(addDiagList[d_i]).State = EntityState.Detached;
                            }
                        }
                    }
                }
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Passes no file list, unlike the watcher path, which passes the one new file.
            refreshSourceData(null, true, false);
        }
    }
}
