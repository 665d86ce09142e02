/*
 * Drives the workstation's main report window and login window through their private event
 * handlers and fields, reached by reflection, against a shared database. Seeded reports get ids
 * under a fresh random prefix, so a search for that prefix matches only them. Open logs in and
 * shows a MainForm. Search types a condition and Listed reads the grid's ids back in display
 * order. Answering runs a timer that clicks through any framework message or file box a handler
 * opens and returns the boxes' titles. Tests that change CommonValues switches set them back at
 * the end, and the language test restores the settings file in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.DAL;
using Workstation.Base;
using Workstation.Base.ecg_algorithm;
using Workstation.Core;
using Xunit;

namespace Workstation.Tests
{
    /// <summary>
    /// The main window's report list: search, pages, delete, import, refresh, exit; and the login
    /// window's language. Each job goes through the handler its button or key reaches after the
    /// licence check, in a window opened behind that check (user.Login as doctor).
    /// </summary>
    public class ReportListTests
    {
        /// <summary>
        /// Logs in as doctor with the MD5 of the password and fails the test at once if the login
        /// is refused, then builds and shows the main window.
        /// </summary>
        private static MainForm Open(Action settings = null)
        {
            TestData.EnsureDatabase();
            AppCode.InitializeSystemSettings(true);
            // The settings action runs after InitializeSystemSettings and before MainForm is
            // constructed, so the form is created under the values it sets.
            settings?.Invoke();
            Assert.True(user.Login("doctor", ClientKey.GetMD5("123456"), out string err));
            var form = new MainForm();
            form.Show();
            // DoEvents lets the shown form handle its pending messages before the test reads its
            // controls.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Invokes a private instance method by name. A mistyped name makes GetMethod return null
        /// and the call throw, and an exception inside the handler arrives wrapped in a
        /// TargetInvocationException.
        /// </summary>
        private static object Call(object form, string handler, params object[] args) =>
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);

        /// <summary>
        /// Reads a private instance field and casts it, so the name and type must match the form's
        /// field exactly.
        /// </summary>
        private static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        /// <summary>
        /// Ids of the grid's rows in display order, read from the bound PropertyReportInfo objects;
        /// the tests expect newest first.
        /// </summary>
        private static List<string> Listed(MainForm form) =>
            Field<DataGridView>(form, "dgvReport").Rows.Cast<DataGridViewRow>().Select(r => ((PropertyReportInfo)r.DataBoundItem).PId).ToList();

        /// <summary>
        /// Uses whatever search mode and date range the form's other controls currently hold; only
        /// the text box is set here.
        /// </summary>
        private static List<string> Search(MainForm form, string text)
        {
            Field<TextBox>(form, "txtSearchCondition").Text = text;
            Call(form, "btnSearch_Click", null, EventArgs.Empty);
            return Listed(form);
        }

        /// <summary>
        /// Depth first, each control before its children, so First finds the outermost match.
        /// </summary>
        private static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));

        /// <summary>Answers the boxes the action opens: OK on message boxes; the open dialog gets the given file names.</summary>
        private static List<string> Answering(string files, Action action)
        {
            var shown = new List<string>();
            // A WinForms timer ticks on the UI thread, so it still fires while the action runs a
            // modal box's message loop. It is disposed once the action returns, which stops any
            // further answers.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // Only visible forms from the System.Windows.Forms namespace, the framework's
                    // own boxes, are answered. ToArray copies OpenForms because clicking a button
                    // closes forms and changes that collection.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Namespace == "System.Windows.Forms" && f.Visible).ToArray())
                    {
                        // Titles are recorded in the order the boxes were answered, so a test can
                        // count the prompts.
                        shown.Add(f.Text);
                        // A box with an Open button is treated as a file dialog. Any other box
                        // must have an OK button, or First throws inside the tick.
                        var buttons = All(f).OfType<Button>().ToList();
                        var open = buttons.FirstOrDefault(b => b.Text == "Open");
                        if (open != null)
                        {
                            // Personal first: the file dialog opens in the folder Mono remembered from an earlier run, and refuses while that folder is gone
                            Call(All(f).First(c => c.Text == "Personal"), "OnClick", EventArgs.Empty);
                            // The file name box is the plain ComboBox (exact type, not a subclass)
                            // that is still empty. Several files go in as quoted names separated
                            // by spaces, as the import test passes them.
                            All(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = files;
                        }
                        (open ?? buttons.First(b => b.Text == "OK")).PerformClick();
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        /// <summary>
        /// Adds count reports with ids prefix00, prefix01 and so on, examined at 08:00 on days 1, 2
        /// and so on of one month, so higher indices are newer; the first deleted of them get
        /// isDeleted 1. For count 6 and deleted 1, prefix00 is deleted and prefix01 to prefix05 are
        /// listed.
        /// </summary>
        private static void SeedReports(string pid, int count, int deleted = 0)
        {
            var db = FennemexEntities.Instance;
            for (int i = 0; i < count; i++)
                db.EcgReport.Add(new ecgreport { pid = pid + i.ToString("00"), name = "列表" + i, gender = "M", age = 40, ageUnit = "岁", examinationCategory = 0,
                    examinationItem = 1, examinationTime = "2990-05-" + (i + 1).ToString("00") + " 08:00:00", isDeleted = i < deleted ? 1 : 0 });
            db.SaveChanges();
        }

        /// <summary>A transfer file: a zip holding one examination as DEntity XML.</summary>
        private static string WriteTransferFile(string folder, string fileName, string pid)
        {
            // A fresh folder holding only data.xml, so the archive has that one entry.
            string tmp = TestData.NewFolder();
            var entity = new DEntity
            {
                report = new DEntity.DReport { pid = pid, name = "刷新", gender = "F", age = 50, ageUnit = "岁", examinationCategory = 0, examinationItem = 1, examinationTime = "2990-06-01 09:00:00", isDeleted = 0 },
                diagnosis = new DEntity.DDiagnosis { heartRate = 72, diagnosticResult = "窦性心律" }
            };
            // The using block closes the XML file before the folder is zipped.
            using (var fs = File.Create(Path.Combine(tmp, "data.xml")))
                new XmlSerializer(typeof(DEntity)).Serialize(fs, entity);
            string path = Path.Combine(folder, fileName);
            // The archive is zipped under a .part name and then moved, so it appears under its
            // real name only when complete. The extension passed in, .json or .sav, doesn't change
            // the content, which is always a zip.
            ZipFile.CreateFromDirectory(tmp, path + ".part");
            File.Move(path + ".part", path);
            return path;
        }

        [Fact]
        public void SearchByTextEnterOrDateRange()
        {
            // The random prefix keeps these ids apart from rows left in the shared database by
            // other tests.
            string pid = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
            TestData.EnsureDatabase();
            SeedReports(pid, 6, deleted: 1);
            var form = Open();

            Field<TextBox>(form, "txtSearchCondition").Text = pid;
            // Return in the search box searches just as the button does.
            Call(form, "txtSearchCondition_KeyDown", null, new KeyEventArgs(Keys.Return));
            // prefix00 is deleted and hidden; the rest come newest first, 05 down to 01.
            Assert.Equal(new[] { pid + "05", pid + "04", pid + "03", pid + "02", pid + "01" }, Listed(form));
            Assert.Empty(Search(form, "nothing-" + pid));
            // An empty condition lists every report that isn't deleted, so the pager's RecordCount
            // equals that count over the whole database.
            Search(form, "");
            Assert.Equal(FennemexEntities.Instance.EcgReport.Count(r => r.isDeleted != 1), Field<FennemexPage>(form, "fennemexPage").RecordCount);

            // In date mode, days 1 to 3 give prefix02 (day 3 at 08:00, so the end day counts in
            // full) and prefix01. prefix00 on day 1 is deleted, and prefix03 on day 4 is past the
            // end.
            Field<ComboBox>(form, "cbxSearchCondition").SelectedValue = "ExaminationTime";
            Field<DateTimePicker>(form, "dtpStart").Value = new DateTime(2990, 5, 1);
            Field<DateTimePicker>(form, "dtpEnd").Value = new DateTime(2990, 5, 3);
            Assert.Equal(new[] { pid + "02", pid + "01" }, Search(form, ""));
            form.Dispose();
        }

        [Fact]
        public void PagerListsThePageAskedNewestFirst()
        {
            string pid = "G" + Guid.NewGuid().ToString("N").Substring(0, 8);
            TestData.EnsureDatabase();
            SeedReports(pid, 25);
            var form = Open();
            // With 25 seeded and 20 per page, page one holds 20 and PageCount is 2.
            Assert.Equal(20, Search(form, pid).Count);
            var pager = Field<FennemexPage>(form, "fennemexPage");
            Assert.Equal(2, pager.PageCount);

            pager.PageIndex = 2;
            // The handler is called directly after PageIndex is set, as the pager's event would
            // call it.
            Call(form, "FennemexPage_PageIndexChanged", pager, EventArgs.Empty);
            // Page 2 holds the five oldest, prefix04 down to prefix00.
            Assert.Equal(Enumerable.Range(0, 5).Reverse().Select(i => pid + i.ToString("00")), Listed(form));
            form.Dispose();
        }

        [Fact]
        public void DeleteMarksSelectedReportsDeletedAndRemovesTheirFiles()
        {
            string pid = "D" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string folder = TestData.NewFolder();
            TestData.EnsureDatabase();
            SeedReports(pid, 3);
            // Each report gets its own file in one folder, so the removal of files can be checked.
            foreach (var r in FennemexEntities.Instance.EcgReport.Where(r => r.pid.StartsWith(pid)).ToList())
            {
                r.filePath = folder;
                r.fileName = r.pid + ".dat";
                File.WriteAllText(Path.Combine(folder, r.fileName), "ecg");
            }
            FennemexEntities.Instance.SaveChanges();
            // With IsDeleteFile on, delete also removes the report files; the flag is reset at the
            // end of the test.
            var form = Open(() => CommonValues.IsDeleteFile = true);
            Search(form, pid);
            var grid = Field<DataGridView>(form, "dgvReport");
            grid.ClearSelection();
            // The list is newest first, so rows 0 and 1 are prefix02 and prefix01.
            grid.Rows[0].Selected = grid.Rows[1].Selected = true;

            Answering(null, () => Call(form, "btnDelete_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { pid + "00" }, Listed(form));
            // Only prefix00's file remains. The two deleted reports stay in the table, marked with
            // isDeleted 1.
            Assert.Equal(new[] { pid + "00.dat" }, Directory.GetFiles(folder).Select(Path.GetFileName));
            Assert.Equal(2, FennemexEntities.Instance.EcgReport.AsEnumerable().Count(r => r.pid.StartsWith(pid) && r.isDeleted == 1));
            form.Dispose();
            CommonValues.IsDeleteFile = false;
        }

        [Fact]
        public void ImportSavesEachRecordingOnceWithItsDiagnosis()
        {
            string pid = "I" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string folder = TestData.NewFolder();
            string a = Path.ChangeExtension(TestData.WriteRecording(folder, pid + "A", "甲"), ".dat");
            string b = Path.ChangeExtension(TestData.WriteRecording(folder, pid + "B", "乙"), ".dat");
            // The recordings are renamed from .tortefen to .dat; a and b hold the .dat paths.
            File.Move(Path.ChangeExtension(a, ".tortefen"), a);
            File.Move(Path.ChangeExtension(b, ".tortefen"), b);
            var form = Open();

            // Both files are imported through one open dialog.
            Answering("\"" + a + "\" \"" + b + "\"", () => Call(form, "btnOpen_Click", null, EventArgs.Empty));
            // the open dialog, then the box naming the file skipped
            Assert.Equal(2, Answering(a, () => Call(form, "btnOpen_Click", null, EventArgs.Empty)).Count);
            // Importing a again added nothing. Each id has one row, with the examination time
            // taken from its recording, an existing data file and exactly one diagnosis.
            var rows = FennemexEntities.Instance.EcgReport.Where(r => r.pid.StartsWith(pid)).ToList();
            Assert.Equal(new[] { pid + "A", pid + "B" }, rows.Select(r => r.pid).OrderBy(p => p));
            Assert.All(rows, r => Assert.Equal("2026-03-04 05:06:07", r.examinationTime));
            Assert.All(rows, r => Assert.True(File.Exists(Path.Combine(r.filePath, r.fileName))));
            Assert.All(rows, r => Assert.Single(FennemexEntities.Instance.EcgDiagnosis.Where(d => d.recordId == r.id)));
            Assert.Equal(new[] { pid + "B", pid + "A" }, Search(form, pid));
            form.Dispose();
        }

        [Fact]
        public void RefreshAndWatcherSaveTheReportsOfTheFolder()
        {
            string pid = "R" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string folder = TestData.NewFolder();
            WriteTransferFile(folder, pid + "1.json", pid + "1");
            // With auto-refresh on and the folder set before the form opens, the .json archive
            // already there is saved when the window starts.
            var form = Open(() => { CommonValues.IsAutoRefresh = true; CommonValues.DirectoryToRefresh = folder; });
            Assert.Equal(new[] { pid + "1" }, Search(form, pid));

            WriteTransferFile(folder, pid + "2.sav", pid + "2");
            var sw = Stopwatch.StartNew();
            // A file written after opening is picked up by the watcher. The loop pumps messages in
            // bursts of about 200 ms and searches again, for up to 10 s.
            while (sw.ElapsedMilliseconds < 10000 && Search(form, pid).Count < 2)
                for (int i = 0; i < 10; i++) { Application.DoEvents(); Thread.Sleep(20); }
            Assert.Equal(2, Search(form, pid).Count);

            // A second refresh of the folder, with a new archive added, saves that archive's report.
            WriteTransferFile(folder, pid + "3.json", pid + "3");
            // Refresh opens no box at all.
            Assert.Empty(Answering(null, () => Call(form, "btnRefresh_Click", null, EventArgs.Empty)));
            var reports = FennemexEntities.Instance.EcgReport.Where(r => r.pid.StartsWith(pid)).ToList();
            Assert.Contains(pid + "3", Search(form, pid));
            // Every saved report carries the diagnosis from its transfer file.
            Assert.All(reports, r => Assert.Equal("窦性心律", FennemexEntities.Instance.EcgDiagnosis.First(d => d.recordId == r.id).diagnosticResult));
            form.Dispose();
            CommonValues.IsAutoRefresh = false;
        }

        [Fact]
        public void ExitAsksThenStopsEnginesAndStartedProcesses()
        {
            var form = Open();
            // Opening the window has started the preprocessing engine.
            Assert.True(ECG_preprocess.IsReady);
            var helper = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false });
            // A long-running process registered in BackProcesses, so the test can check that exit
            // stops it.
            CommonValues.BackProcesses[helper.Id] = helper;

            var prompts = Answering(null, () => Call(form, "btnExit_Click", null, EventArgs.Empty));
            // Exactly one prompt, the exit question, is answered OK. After it the form is
            // disposed, the engine is stopped and the helper ends within 5 s.
            Assert.Single(prompts);
            Assert.True(form.IsDisposed);
            Assert.False(ECG_preprocess.IsReady);
            Assert.True(helper.WaitForExit(5000));
        }

        [Fact]
        public void LanguageChoiceIsSavedForTheNextStartAndRelabelsTheLogin()
        {
            string config = Path.Combine(TestData.BaseDir, "Config", "ApplicationSettings.xml");
            // The settings file is saved here and written back in finally, because choosing a
            // language stores the choice in it.
            string saved = File.ReadAllText(config);
            try
            {
                AppCode.InitializeSystemSettings(true);
                var login = new LoginForm();
                // What LoginForm_Load does first; the rest of Load opens the program's own database.
                Call(login, "fillLanguageCombobox");
                // Selecting 1033 relabels the open login form and loads the English texts into
                // CommonValues.Langs.
                Field<ComboBox>(login, "cbxLanguage").SelectedValue = 1033;
                Assert.Equal("Login", login.Text);
                Assert.Equal("Prompt", CommonValues.Langs["24"]);
                // The labels and buttons come from the en-US satellite, the list's texts from the English file.
                Assert.Equal("User name", Field<Label>(login, "labUserName").Text);
                Assert.Equal("Log in", Field<Control>(login, "btnLogin").Text);
                Assert.Equal("Select a report", CommonValues.Langs["Err_NoSelection"]);
                // a form's title is translated once, though its translation is a key too
                using (var sampling = new Form { Text = "采样" })
                {
                    Fennemex.Component.UIFuns.LoadControlText(sampling);
                    Assert.Equal("Sampling", sampling.Text);
                }

                // LanguageID is set to 2052 and the settings are reloaded from the file; reading
                // 1033 back shows the choice was stored.
                CommonValues.LanguageID = 2052;
                AppCode.InitializeSystemSettings(true);
                Assert.Equal(1033, CommonValues.LanguageID);
                login.Dispose();

                // In English a form hides while it is relabelled (BaseForm); the viewer still opens, draws its report and shows its toolbar in English.
                string folder = TestData.NewFolder(), pid = "L" + Guid.NewGuid().ToString("N").Substring(0, 8);
                TestData.EnsureDatabase();
                FennemexEntities.Instance.EcgReport.Add(new ecgreport { pid = pid, name = "English", gender = "M", age = 40, ageUnit = "Year", examinationCategory = 0,
                    examinationItem = 1, examinationTime = "2990-07-01 08:00:00", isDeleted = 0, filePath = folder, fileName = Path.GetFileName(TestData.WriteRecording(folder, pid, "English")) });
                FennemexEntities.Instance.SaveChanges();
                var main = Open();
                Search(main, pid);
                Field<DataGridView>(main, "dgvReport").Rows[0].Selected = true;
                int leads = -1;
                string paper = null;
                // Each tick, every 300 ms, closes any framework box. Once the viewer is visible,
                // it reads the viewer's lead count from _graphicsInfo and the paper button's text,
                // then closes the viewer.
                using (var timer = new System.Windows.Forms.Timer { Interval = 300 })
                {
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Namespace == "System.Windows.Forms" && f.Visible).ToArray())
                            f.Close();
                        var viewer = Application.OpenForms.OfType<Ecg.Report.browse_std>().FirstOrDefault();
                        if (viewer != null && viewer.Visible)
                        {
                            leads = ((System.Collections.IDictionary)typeof(BaseReportBrowse).GetField("_graphicsInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(viewer)).Count;
                            paper = ((ToolStripItem)typeof(BaseReportBrowse).GetField("btnPaper", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(viewer)).Text;
                            viewer.Close();
                        }
                    };
                    timer.Start();
                    Call(main, "btnBrowse_Click", null, EventArgs.Empty);
                }
                main.Dispose();
                // A 12-lead drawing and the English toolbar text.
                Assert.Equal(12, leads);
                Assert.Equal("Paper speed", paper);
            }
            finally
            {
                // Restores the file and reloads it, so later tests run with the original language.
                File.WriteAllText(config, saved);
                AppCode.InitializeSystemSettings(true);
            }
        }
    }
}
