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
        private static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (f != null) return f.GetValue(o);
            }
            return null;
        }

        private static void Call(object o, string handler, params object[] args) =>
            o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        [Fact]
        public void UnreachableDeviceGivesTheConnectMessageAndClosesTheAcquisition()
        {
            TestData.EnsureDatabase();
            Assert.True(user.Login("doctor", ClientKey.GetMD5("123456"), out _));
            // Nothing listens on this loopback address.
            CommonValues.EcgSettings = new EcgSettings { DeviceType = EcgDeviceType.Device_iMAC, ImacIPAddress = "127.0.0.2" };
            FennemexApp.FennemexIMAC = null;
            var shown = new List<string>();
            var answer = new Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Namespace == "System.Windows.Forms").ToList())
                {
                    shown.Add((string)Field(box, "msgbox_text"));
                    box.Close();
                }
            };
            answer.Start();
            // Opened as the main window opens it: modal.
            var form = new Ecg.Sample.FormAcquisition();
            form.ShowDialog();
            answer.Dispose();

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
            // Two patients, two recordings; the newer one comes first in the list.
            for (int i = 0; i < 2; i++)
            {
                string pid = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
                string file = TestData.WriteRecording(folder, pid, "患者" + i);
                db.EcgReport.Add(new ecgreport { pid = pid, name = "患者" + i, gender = "F", age = 30 + i, ageUnit = "Year", examinationCategory = 0,
                    examinationItem = 1, examinationTime = "3000-01-01 00:00:0" + i, isDeleted = 0, filePath = folder, fileName = Path.GetFileName(file) });
            }
            db.SaveChanges();
            Assert.True(user.Login("doctor", ClientKey.GetMD5("123456"), out _));
            var main = new MainForm();
            main.Show();
            Application.DoEvents();
            var grid = (DataGridView)Field(main, "dgvReport");
            grid.ClearSelection();
            grid.Rows[0].Selected = true;

            int leadsShown = -1;
            string popupLead = null, result = null;
            List<string> phrases = null, sent = null;
            string his = TestData.NewFolder();
            CommonValues.IsSaveToHIS = true;
            CommonValues.EcgSettings.HisExportPath = his;
            var driver = new Timer { Interval = 300 };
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
                    phrases = list.Items.Cast<string>().ToList();
                    list.SelectedIndex = 0;
                    Call(cases, "lstCase_DoubleClick", list, EventArgs.Empty);
                    Call(cases, "btnOK_Click", null, EventArgs.Empty);
                    result = ((Control)Field(browse, "txtResult")).Text;
                }
                else if (browse != null && leadsShown < 0)
                {
                    leadsShown = ((System.Collections.IDictionary)Field(browse, "_graphicsInfo")).Count;
                    // A double click on the first lead (the board's own events) opens it alone.
                    var board = (Control)Field(browse, "picBoard");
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
                else if (Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Namespace == "System.Windows.Forms") is Form box)
                {
                    sent.Add((string)Field(box, "msgbox_text"));
                    box.Close();
                }
                else if (browse != null)
                {
                    browse.Close();
                }
            };
            driver.Start();
            Call(main, "btnBrowse_Click", null, EventArgs.Empty);
            CommonValues.IsSaveToHIS = false;
            driver.Dispose();
            main.Dispose();

            Assert.Equal(12, leadsShown);
            Assert.EndsWith("Lead: Ⅰ", popupLead);
            Assert.Equal(new[] { "窦性心律", "正常心电图" }, phrases);
            Assert.Equal("窦性心律", result);
            Assert.Equal(new[] { "导出成功" }, sent);
            Assert.Single(Directory.GetFiles(his));
        }
    }
}
