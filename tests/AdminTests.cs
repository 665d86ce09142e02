/*
 * Each test logs in a seeded user through user.Login, opens the form that user's sign selects, and
 * drives it through the form's private controls, read by field name through reflection. Dialogs
 * that the handlers open are answered from a UI timer in Answering, which also counts the message
 * boxes so a test can expect exactly one. Tests that change what other tests read, such as the
 * advance-feature flags or the settings XML, put it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.DAL;
using Workstation.Base;
using Workstation.Core;
using Workstation.Core.FuncForm;
using Xunit;

namespace Workstation.Tests
{
    /// <summary>
    /// The super admin's software settings and the admin's user management, behind the licence
    /// check: logged in through user.Login, driven through the forms' own handlers.
    /// </summary>
    public class AdminTests
    {
        /// <summary>
        /// Reads a private instance field by name; a wrong name makes GetField return null and the
        /// call throw, and a wrong T fails the cast.
        /// </summary>
        private static T F<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Controls other than buttons have no PerformClick, so their protected OnClick is invoked;
        /// the reflected call still dispatches to the control's own override, so a check box's
        /// click handling runs.
        /// </summary>
        private static void Click(Control c)
        {
            if (c is Button b) b.PerformClick();
            else typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        private static Form Open(string name, string password = "123456")
        {
            // The database comes first, then the settings, then the login, which reads the user
            // table.
            TestData.EnsureDatabase();
            AppCode.InitializeSystemSettings(true);
            Assert.True(user.Login(name, ClientKey.GetMD5(password), out string err), err);
            // sign 0 opens the software settings, sign 1 user management, and any other value the
            // main window; the tests use superadmin, admin1 and doctor for these.
            Form f = user.Loginer.sign == 0 ? new SoftwareSettings() : user.Loginer.sign == 1 ? (Form)new UserManagement() : new MainForm();
            f.Show();
            // Lets queued messages such as layout and painting run before the test reads controls.
            Application.DoEvents();
            return f;
        }

        /// <summary>Runs action while a UI timer answers what it opens: OK on message boxes, path in file dialogs. Returns the number of message boxes.</summary>
        private static int Answering(Action action, string path = null)
        {
            int boxes = 0;
            // A WinForms timer ticks through the message loop, and a modal dialog's own loop pumps
            // it, so ticks arrive while action is still blocked inside ShowDialog.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // Copied with ToArray because clicking OK closes forms and changes OpenForms
                    // while it is being walked.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        var all = Tree(f).ToList();
                        // The exact-type check leaves out ComboBox subclasses; a modal form with a
                        // plain editable combo box is treated as a file dialog and given path, any
                        // other form counts as a message box.
                        var name = all.FirstOrDefault(c => c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown);
                        // First throws when the modal form has no OK, Save or Open button, which
                        // fails the test from the timer.
                        var ok = all.OfType<Button>().First(b => b.Text == "OK" || b.Text == "Save" || b.Text == "Open");
                        if (name != null)
                        {
                            // Personal first: the file dialog opens in the folder Mono remembered from an earlier run, and refuses while that folder is gone
                            Click(all.First(c => c.Text == "Personal"));
                            name.Text = path;
                        }
                        else boxes++;
                        ok.PerformClick();
                    }
                };
                timer.Start();
                action();
            }
            // For example, a register click that shows one validation box returns 1.
            return boxes;
        }

        /// <summary>
        /// Depth-first list of every descendant, each control before its children.
        /// </summary>
        private static IEnumerable<Control> Tree(Control c) =>
            c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Tree(x)));

        /// <summary>
        /// A 16 by 16 PNG in a fresh folder, picked in the logo and signature file dialogs.
        /// </summary>
        private static string Image16()
        {
            string png = Path.Combine(TestData.NewFolder(), "sign.png");
            using (var bmp = new Bitmap(16, 16)) bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            return png;
        }

        [Fact]
        public void ActivatedFeaturesAreWhatTheMainWindowOffers()
        {
            // Clears isEnable on every advance-feature row and saves before reloading, so the
            // reload reads the cleared rows; it runs before and after the test.
            Action reset = () =>
            {
                TestData.EnsureDatabase();
                var db = new FennemexEntities();
                db.AdvanceFeature.ToList().ForEach(a => a.isEnable = 0);
                db.SaveChanges();
                AppCode.LoadAdvanceFeature();
            };
            reset();
            var form = Open("superadmin");
            try
            {
                Click(F<CheckBox>(form, "chkBoxVCG"));
                Click(F<CheckBox>(form, "chkBoxHRV"));
                // Activating two features together is expected to raise exactly one message box.
                Assert.Equal(1, Answering(() => Click(F<Button>(form, "btnActivate"))));
                // an active feature is picked for deactivation by a second click (unchecked, then picked)
                Click(F<CheckBox>(form, "chkBoxHRV"));
                Click(F<CheckBox>(form, "chkBoxHRV"));
                Answering(() => Click(F<Button>(form, "btnDeactivate")));
                form.Dispose();

                // doctor's sign opens the main window, whose advance-feature menu must list VCG
                // alone after HRV was deactivated.
                var main = Open("doctor");
                var items = F<ToolStripDropDownButton>(main, "btnAdvanceFeature").DropDownItems.Cast<ToolStripItem>().Select(i => i.Name);
                // items is evaluated lazily here, while the main window still exists.
                Assert.Equal(new[] { "btnAdvanceFeatureVCG" }, items);
                main.Dispose();
            }
            finally
            {
                reset();
            }
        }

        [Fact]
        public void LogTabPagesADateRangeAndExportsItToCsv()
        {
            TestData.EnsureDatabase();
            var db = FennemexEntities.Instance;
            var days = new[] { new DateTime(2020, 2, 29), new DateTime(2020, 3, 1), new DateTime(2020, 3, 2) };
            // T0 falls on 29 February, T1 to T4 on 1 March and T5 to T7 on 2 March, each at 9 + i
            // hours, so T7 is 2 March 16:00 and its parameters hold a comma.
            for (int i = 0; i < 8; i++)
                db.log.Add(new log { type = "info", title = "T" + i, parameters = i == 7 ? "p,7" : "p" + i, userId = "doctor", operate_date = days[i == 0 ? 0 : i < 5 ? 1 : 2].AddHours(9 + i) });
            db.SaveChanges();

            var form = Open("superadmin");
            F<TabControl>(form, "tabControl").SelectedIndex = 1;
            F<DateTimePicker>(form, "dtpStart").Value = days[1];
            // The end is 2 March at midnight, yet the expected count of 7 includes T5 to T7 later
            // that day, so the end picker has to cover the whole day.
            F<DateTimePicker>(form, "dtpEnd").Value = days[2];
            var pager = F<Fennemex.Component.FennemexPage>(form, "fennemexPage");
            pager.PageSize = 3;
            Click(F<Button>(form, "btnSearch"));
            // The pager's private handler is called with a null sender to move to page 2.
            pager.GetType().GetMethod("btnNext_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pager, new object[] { null, EventArgs.Empty });
            var grid = F<DataGridView>(form, "dgvLog");
            Assert.Equal(7, pager.RecordCount);
            // Newest first in pages of 3: T7, T6, T5 on page 1, then T4, T3, T2 on page 2.
            Assert.Equal(new[] { "T4", "T3", "T2" }, grid.Rows.Cast<DataGridViewRow>().Select(r => ((DisplayLog)r.DataBoundItem).title));

            string csv = Path.Combine(TestData.NewFolder(), "log.csv");
            // The save dialog is answered with the csv path.
            Answering(() => Click(F<Button>(form, "btnExport")), csv);
            form.Dispose();
            // After the first three lines come the 7 data lines, T7 first, with "p,7" quoted so
            // its comma is not read as a separator.
            var rows = File.ReadAllLines(csv).Skip(3).ToList();
            Assert.Equal(7, rows.Count);
            Assert.EndsWith(",2020-03-02 16:00:00,T7,\"p,7\",info,doctor", rows[0]);
        }

        [Fact]
        public void SystemSettingsAreReadBackAtTheNextStart()
        {
            // The settings XML is saved as text and written back in finally, then read in again,
            // so the changes made here do not stay.
            string xml = Path.Combine(TestData.BaseDir, "Config", "ApplicationSettings.xml");
            string saved = File.ReadAllText(xml);
            try
            {
                var form = Open("superadmin");
                F<TabControl>(form, "tabControl").SelectedIndex = 2;
                F<CheckBox>(form, "chkDeleteFile").Checked = !CommonValues.IsDeleteFile;
                F<PictureBox>(form, "picWave").BackColor = Color.FromArgb(0, 0, 255);
                F<ComboBox>(form, "cbxSignaturePos").SelectedIndex = 0;
                F<TextBox>(form, "tbxDirForRefresh").Text = "/tmp/refresh";
                // Taken now, since the next form must show the opposite of the value read before
                // the change.
                bool deleteFile = !CommonValues.IsDeleteFile;
                Answering(() => Click(F<Button>(form, "btnBrowseLogo")), Image16());
                Answering(() => Click(F<Button>(form, "btnSave")));
                form.Dispose();

                // A second login and form read the saved settings back.
                var next = Open("superadmin");
                Assert.Equal(deleteFile, F<CheckBox>(next, "chkDeleteFile").Checked);
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), F<PictureBox>(next, "picWave").BackColor.ToArgb());
                // The signature position is checked in CommonValues rather than on the combo box.
                Assert.Equal(0, CommonValues.SignaturePosition);
                Assert.Equal("/tmp/refresh", F<TextBox>(next, "tbxDirForRefresh").Text);
                Assert.NotNull(F<PictureBox>(next, "picLogo").Image);
                next.Dispose();
            }
            finally
            {
                File.WriteAllText(xml, saved);
                AppCode.InitializeSystemSettings(true);
            }
        }

        [Fact]
        public void AdminRegistersModifiesAndDisablesUsers()
        {
            var form = Open("admin1");
            var grid = F<DataGridView>(form, "dgvUser");
            // Clears the selection first so that only the named user's row is selected.
            Action<string> select = n => { grid.ClearSelection(); grid.Rows.Cast<DataGridViewRow>().First(r => ((user)r.DataBoundItem).username == n).Selected = true; };
            Action<string, string, string> register = (n, p, r) =>
            {
                F<TextBox>(form, "txtUserName").Text = n; F<TextBox>(form, "txtPassword").Text = p; F<TextBox>(form, "txtRealName").Text = r;
                // Each register attempt, accepted or rejected, is expected to show exactly one
                // message box.
                Assert.Equal(1, Answering(() => Click(F<Button>(form, "btnRegister"))));
            };
            int users = FennemexEntities.Instance.User.Count();
            grid.ClearSelection();
            // An empty name and the name "nurse" are both rejected, as the unchanged user count
            // shows.
            register("", "pass0001", "x");
            register("nurse", "pass0001", "x");
            Assert.Equal(users, FennemexEntities.Instance.User.Count());

            // The browsed image becomes the signature of the next registered user, nurse001.
            Answering(() => Click(F<Button>(form, "btnBrowse")), Image16());
            register("nurse001", "pass0001", "护士一");
            grid.ClearSelection();
            register("nurse002", "pass0002", "护士二");
            Assert.NotEmpty(new FennemexEntities().User.Single(u => u.username == "nurse001").signature);

            select("nurse001");
            F<TextBox>(form, "txtPassword").Text = "pass1111";
            F<TextBox>(form, "txtRealName").Text = "护士长";
            // The password and real name are changed on the selected nurse001.
            Answering(() => Click(F<Button>(form, "btnModify")));
            select("nurse002");
            // Deleting nurse002 disables the account, as the USER_DISABLED login error below
            // shows.
            Answering(() => Click(F<Button>(form, "btnDelete")));
            select("admin1");
            // The logged-in admin's own row cannot be deleted.
            Assert.False(F<Button>(form, "btnDelete").Enabled);
            form.Dispose();

            Assert.Equal("护士长", new FennemexEntities().User.Single(u => u.username == "nurse001").realname);
            Assert.True(user.Login("nurse001", ClientKey.GetMD5("pass1111"), out _));
            // A user registered here gets sign 2.
            Assert.Equal(2, user.Loginer.sign);
            Assert.False(user.Login("nurse002", ClientKey.GetMD5("pass0002"), out string err));
            Assert.Equal("USER_DISABLED", err);
        }
    }
}
