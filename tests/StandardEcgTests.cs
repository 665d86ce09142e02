/*
 * UI tests for the standard viewer and the acquisition window. Each test seeds the database, opens
 * windows the way the main window does, and drives them from a WinForms timer whose Tick handler
 * inspects Application.OpenForms. The windows open modally, so all interaction happens inside
 * those ticks, and clicks that open further windows are posted with BeginInvoke so the tick
 * returns first. Private fields and handlers are reached by reflection through Field and Call.
 * BrowseReportWithDiagnosis is the shared harness for the viewer tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ecg.Report;
using Fennemex.Common;
using Fennemex.DAL;
using Workstation.Base;
using Workstation.Core;
using Xunit;

namespace Workstation.Tests
{
    /// <summary>
    /// The standard viewer browse_std, opened from the main list behind the licence check (user.Login as doctor).
    /// </summary>
    public class StandardEcgTests
    {
        /// <summary>
        /// Walks from the runtime type up through its base types, because GetField does not return
        /// private fields declared on a base class. Returns null when no type in the chain declares
        /// the name.
        /// </summary>
        private static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (f != null) return f.GetValue(o);
            }
            return null;
        }

        /// <summary>
        /// Looks up a non-public instance method on the runtime type only and invokes it with args,
        /// as the control's own event would.
        /// </summary>
        private static void Call(object o, string handler, params object[] args) =>
            o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        /// <summary>Shows the main window as the doctor sees it, with the report of pid selected in the list.</summary>
        private static MainForm ListSelecting(string pid)
        {
            // Login comes before MainForm is built, since the list is shown as the doctor sees it.
            Assert.True(user.Login("doctor", ClientKey.GetMD5("123456"), out _));
            var main = new MainForm();
            main.Show();
            // One DoEvents lets the form load and bind its grid before the rows are searched.
            Application.DoEvents();
            var grid = (DataGridView)Field(main, "dgvReport");
            grid.ClearSelection();
            // Selection is cleared first so only the pid's row is selected; First throws if the
            // pid is not listed.
            grid.Rows.Cast<DataGridViewRow>().First(r => ((PropertyReportInfo)r.DataBoundItem).PId == pid).Selected = true;
            return main;
        }

        [Fact]
        public void UnreachableDeviceGivesTheConnectMessageAndClosesTheAcquisition()
        {
            TestData.EnsureDatabase();
            Assert.True(user.Login("doctor", ClientKey.GetMD5("123456"), out _));
            // No device stand-in is started, so nothing listens at the settings' address.
            AppCode.InitializeSystemSettings(true);
            CommonValues.EcgSettings.DeviceType = EcgDeviceType.Device_iMAC;
            // The static is reset so this test does not reuse a value left by an earlier test.
            FennemexApp.FennemexIMAC = null;
            var shown = new List<string>();
            var answer = new Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                // Message boxes are recognised by their type's namespace, and their text is read
                // from the private msgbox_text field before closing.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Namespace == "System.Windows.Forms" && f.Visible).ToList())
                {
                    shown.Add((string)Field(box, "msgbox_text"));
                    box.Close();
                }
            };
            answer.Start();
            // Opened as the main window opens it: modal.
            var form = new Ecg.Sample.FormAcquisition();
            // ShowDialog runs its own modal loop, and the timer keeps ticking inside it until the
            // window closes.
            form.ShowDialog();
            answer.Dispose();

            // Exactly one message was shown, the connect-failure text in the current language.
            Assert.Equal(new[] { CommonValues.Langs[LangConstants.MSG_CONNECT_SERVER_FAILED].ToString() }, shown);
            // ShowDialog returned: the window closed itself.
            Assert.False(form.Visible);
        }

        [Fact]
        public void BrowseFromTheListShowsTheLeadsAndOpensOneLead()
        {
            TestData.EnsureDatabase();
            AppCode.InitializeSystemSettings(true);
            string folder = TestData.NewFolder();
            var db = FennemexEntities.Instance;
            // Two patients, two recordings; the newer one is opened.
            string pid = null;
            // With i equal to 0 then 1, the times end in :00 and :01. The second recording is the
            // newer one, and pid holds its id after the loop.
            for (int i = 0; i < 2; i++)
            {
                pid = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
                string file = TestData.WriteRecording(folder, pid, "患者" + i);
                db.EcgReport.Add(new ecgreport { pid = pid, name = "患者" + i, gender = "F", age = 30 + i, ageUnit = "Year", examinationCategory = 0,
                    examinationItem = 1, examinationTime = "3000-01-01 00:00:0" + i, isDeleted = 0, filePath = folder, fileName = Path.GetFileName(file) });
            }
            db.SaveChanges();
            var main = ListSelecting(pid);

            // -1 means the leads are not yet counted, so that branch runs only on the first visit
            // to the viewer.
            int leadsShown = -1;
            string popupLead = null, result = null;
            List<string> phrases = null, sent = null;
            string his = TestData.NewFolder();
            // HIS saving goes to a fresh folder so exactly one file can be counted; the flag is
            // switched off once the viewer has closed.
            CommonValues.IsSaveToHIS = true;
            CommonValues.EcgSettings.HisExportPath = his;
            var driver = new Timer { Interval = 300 };
            // Each tick takes one branch, checked in order: lead popup, case dictionary, first
            // viewer visit, send to HIS, message box, then closing the viewer. Which branch runs
            // depends on the windows that are open and the results already set.
            driver.Tick += (s, e) =>
            {
                var popup = Application.OpenForms.OfType<browse_popup>().FirstOrDefault();
                var cases = Application.OpenForms.OfType<CaseDictionary>().FirstOrDefault();
                var browse = Application.OpenForms.OfType<browse_std>().FirstOrDefault();
                if (popup != null)
                {
                    popupLead = popup.Text;
                    popup.Close();
                    // Modify: the conclusion is picked from the case dictionary.
                    browse.BeginInvoke((Action)(() => ((Button)Field(browse, "btnModify")).PerformClick()));
                }
                else if (cases != null)
                {
                    var list = (ListBox)Field(cases, "lstCase");
                    // The phrases are recorded before the first one is picked.
                    phrases = list.Items.Cast<string>().ToList();
                    list.SelectedIndex = 0;
                    // A double click on the phrase, then OK, as a user would choose it; the
                    // viewer's result box is read afterwards.
                    Call(cases, "lstCase_DoubleClick", list, EventArgs.Empty);
                    Call(cases, "btnOK_Click", null, EventArgs.Empty);
                    result = ((Control)Field(browse, "txtResult")).Text;
                }
                else if (browse != null && leadsShown < 0)
                {
                    leadsShown = ((System.Collections.IDictionary)Field(browse, "_graphicsInfo")).Count;
                    // A double click on the first lead (the board's own events) opens it alone.
                    var board = (Control)Field(browse, "picBoard");
                    // A left press with click count 2 at (20, 20) lands on the first lead before
                    // the double click is raised.
                    Call(board, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 2, 20, 20, 0));
                    browse.BeginInvoke((Action)(() => Call(board, "OnDoubleClick", EventArgs.Empty)));
                }
                else if (browse != null && result != null && sent == null)
                {
                    // Send to HIS writes the report into the HIS folder and says so.
                    sent = new List<string>();
                    var toHis = ((ToolStrip)Field(browse, "toolStrip1")).Items["btnSendToHis"];
                    browse.BeginInvoke((Action)(() => toHis.PerformClick()));
                }
                else if (Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Namespace == "System.Windows.Forms" && f.Visible) is Form box)
                {
                    sent.Add((string)Field(box, "msgbox_text"));
                    box.Close();
                }
                else if (browse != null)
                {
                    // Once nothing else is pending the viewer is closed, which lets
                    // btnBrowse_Click return.
                    browse.Close();
                }
            };
            driver.Start();
            // Returns only after the driver has closed the viewer, so every value is set before
            // the asserts.
            Call(main, "btnBrowse_Click", null, EventArgs.Empty);
            CommonValues.IsSaveToHIS = false;
            driver.Dispose();
            main.Dispose();

            // 12 leads drawn; the popup title ends with lead I; two case phrases listed, the first
            // one chosen; one export message and one file in the HIS folder.
            Assert.Equal(12, leadsShown);
            Assert.EndsWith("Lead: Ⅰ", popupLead);
            Assert.Equal(new[] { "窦性心律", "正常心电图" }, phrases);
            Assert.Equal("窦性心律", result);
            Assert.Equal(new[] { "导出成功" }, sent);
            Assert.Single(Directory.GetFiles(his));
        }

        /// <summary>
        /// Lists a recording with one verified diagnosis and opens it in browse_std from the main list; step
        /// drives the open windows (message boxes are closed and their texts kept) until it closes the viewer.
        /// </summary>
        private static long BrowseReportWithDiagnosis(Action<MainForm, browse_std> step, List<string> prompts)
        {
            TestData.EnsureDatabase();
            AppCode.InitializeSystemSettings(true);
            // The 'A' prefix plus 8 hex digits gives a pid unique to this run.
            string folder = TestData.NewFolder(), pid = "A" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var db = FennemexEntities.Instance;
            var report = new ecgreport { pid = pid, name = "平均", gender = "M", age = 50, ageUnit = "Year", examinationCategory = 0, examinationItem = 1,
                examinationTime = "2999-12-31 00:00:00", isDeleted = 0, filePath = folder, fileName = Path.GetFileName(TestData.WriteRecording(folder, pid, "平均")) };
            db.EcgReport.Add(report);
            db.SaveChanges();
            // The diagnosis is added after the first SaveChanges because report.id is only
            // assigned once the report is saved.
            db.EcgDiagnosis.Add(new ecgdiagnosis { recordId = report.id, verify = 1, heartRate = 60, pWaveDuration = 100, prInterval = 150, qrs = 90, qtInterval = 360, qtcInterval = 400 });
            db.SaveChanges();
            var main = ListSelecting(pid);
            var driver = new Timer { Interval = 300 };
            driver.Tick += (s, e) =>
            {
                // Message boxes are handled before step, so step never runs while a box is open.
                if (Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Namespace == "System.Windows.Forms" && f.Visible) is Form box)
                {
                    prompts.Add((string)Field(box, "msgbox_text"));
                    box.Close();
                }
                else if (Application.OpenForms.OfType<browse_std>().FirstOrDefault() is browse_std browse)
                    step(main, browse);
            };
            driver.Start();
            Call(main, "btnBrowse_Click", null, EventArgs.Empty);
            driver.Dispose();
            main.Dispose();
            return report.id;
        }

        /// <summary>
        /// Reads through a new context instead of the shared Instance, ordered by id: index 0 is
        /// the seeded row and 1 any row saved later.
        /// </summary>
        private static List<ecgdiagnosis> Diagnoses(long rid) =>
            new FennemexEntities().EcgDiagnosis.Where(d => d.recordId == rid).OrderBy(d => d.id).ToList();

        [Fact]
        public void MeasurementSavedInTheAverageTemplateBecomesTheVerifiedDiagnosis()
        {
            var prompts = new List<string>();
            string shownPR = null, dragged = null;
            bool saved = false;
            // Ticks go in order: click measure until the template opens, drag and type into it,
            // then save, close it, and finally read PR and close the viewer.
            long rid = BrowseReportWithDiagnosis((main, browse) =>
            {
                var template = Application.OpenForms.OfType<AverageTemplate>().FirstOrDefault();
                if (template != null && !saved)
                {
                    // Dragging the T end marker of the first lead's beat measures QT and QTc into the template's QT/QTc text.
                    var tabs = (TabControl)Field(template, "tabControl");
                    // The second tab holds the board with the T-end marker.
                    tabs.SelectedIndex = 1;
                    var board = (PictureBox)tabs.SelectedTab.Controls[0];
                    board.Refresh();
                    var t2 = (System.Drawing.Rectangle)Field(template, "rectT2");
                    // The press lands at the marker's x position and the vertical middle of its
                    // rectangle.
                    var down = new MouseEventArgs(MouseButtons.Left, 1, (int)Field(template, "t2X"), t2.Top + t2.Height / 2, 0);
                    Call(template, "picbox_MouseDown", null, down);
                    // A 5-pixel drag to the left with the button held re-measures QT and QTc.
                    Call(template, "picbox_MouseMove", board, new MouseEventArgs(MouseButtons.Left, 0, down.X - 5, down.Y, 0));
                    object info = Field(template, "_templateInfo");
                    dragged = (string)info.GetType().GetProperty("QtqtcRatio").GetValue(info);
                    Call(template, "picbox_MouseUp", null, down);
                    // The four boxes beside the average beat are typed in, then saved.
                    saved = true;
                    // These values are checked against row 1 after the save.
                    foreach (var (box, value) in new[] { ("tbxPr", "160"), ("tbxQrs", "96"), ("tbxQt", "380"), ("tbxQtc", "410") })
                        ((TextBox)Field(template, box)).Text = value;
                    template.BeginInvoke((Action)(() => ((Button)Field(template, "btnSave")).PerformClick()));
                }
                else if (template != null)
                    template.Close();
                else if (!saved)
                {
                    var ruler = ((ToolStrip)Field(browse, "toolStrip1")).Items["btnMeasure"];
                    browse.BeginInvoke((Action)(() => ruler.PerformClick()));
                }
                else
                {
                    shownPR = ((PropertyReportInfo)Field(browse, "curReportInfo")).PR;
                    browse.Close();
                }
            }, prompts);

            var rows = Diagnoses(rid);
            // The seeded row is left with verify 0 and the saved measurement is added as a new row
            // with verify 1.
            Assert.Equal(new int?[] { 0, 1 }, rows.Select(d => d.verify));
            Assert.Equal(new int?[] { 160, 96, 380, 410 }, new[] { rows[1].prInterval, rows[1].qrs, rows[1].qtInterval, rows[1].qtcInterval });
            Assert.StartsWith("160", shownPR);
            Assert.Contains("ms (Qt)/", dragged);
            Assert.DoesNotContain("MiniGECG", dragged);
            // Exactly one prompt appeared, the notice that the average template was changed.
            Assert.StartsWith("单个均值模板已更改", Assert.Single(prompts));
        }

        [Fact]
        public void SaveKeepsTheReanalysedAndModifiedReportAndUpdatesTheList()
        {
            int stage = 0;
            // -1 means not yet read; it becomes null if the grid's edit box field is null.
            int? nameLimit = -1;
            string listed = null, exports = TestData.NewFolder();
            long rid = BrowseReportWithDiagnosis((main, browse) =>
            {
                // Set on every tick, so auto export to PDF is active when save runs.
                CommonValues.IsAutoExport = true;
                CommonValues.EcgSettings.ExportPath = exports;
                CommonValues.EcgSettings.FileFormats = new[] { EcgFormat.EcgFormat_PDF };
                var cases = Application.OpenForms.OfType<CaseDictionary>().FirstOrDefault();
                if (cases != null)
                {
                    var list = (ListBox)Field(cases, "lstCase");
                    list.SelectedIndex = 0;
                    Call(cases, "lstCase_DoubleClick", list, EventArgs.Empty);
                    Call(cases, "btnOK_Click", null, EventArgs.Empty);
                }
                else if (nameLimit == -1)
                {
                    // The grid's edit box of the patient's name takes the language's length limit (32 in Chinese).
                    var grid = (PropertyGrid)Field(browse, "propertyGrid");
                    GridItem root = grid.SelectedGridItem;
                    while (root.Parent != null) root = root.Parent;
                    // Walks up to the root, then searches the items under each category for the
                    // Name property.
                    grid.SelectedGridItem = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).First(i => i.PropertyDescriptor?.Name == "Name");
                    nameLimit = ((TextBox)Field(browse, "_PropertyGridTextBox"))?.MaxLength;
                }
                else if (stage < 3)
                {
                    // re-diagnosis, then a conclusion from the case dictionary, then save
                    var button = (Button)Field(browse, new[] { "btnReDiagnosis", "btnModify", "btnSave" }[stage++]);
                    browse.BeginInvoke((Action)(() => button.PerformClick()));
                }
                else if (Directory.GetFiles(exports).Length > 0 || ++stage > 40)
                {
                    var grid = (DataGridView)Field(main, "dgvReport");
                    // The listed row is matched to the viewer's report by id, and its conclusion
                    // is read.
                    listed = grid.Rows.Cast<DataGridViewRow>().Select(r => (PropertyReportInfo)r.DataBoundItem).Single(r => r.Id == ((PropertyReportInfo)Field(browse, "_reportInfo")).Id).DiagnosticResult;
                    browse.Close();
                }
            }, new List<string>());
            CommonValues.IsAutoExport = false;

            var rows = Diagnoses(rid);
            Assert.Equal(new int?[] { 0, 1 }, rows.Select(d => d.verify));
            Assert.Equal("窦性心律", rows[1].diagnosticResult);
            // measured again from the recording (an R peak every 800 ms), not the 60 it was saved with
            Assert.Equal(75, rows[1].heartRate);
            Assert.Equal("窦性心律", listed);
            // The name's edit box took the 32-character limit.
            Assert.Equal(32, nameLimit);
            // auto export writes the saved report again
            Assert.Single(Directory.GetFiles(exports, "*.pdf"));
        }
    }
}
