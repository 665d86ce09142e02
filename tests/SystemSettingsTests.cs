/*
 * Exercises the ECG settings dialog and the device scan window through their private controls and
 * handlers, reached by reflection. The save test fills every field, clicks OK, and checks that
 * AppCode's LoadEcgSettings reads the same values back from EcgSettings.json; afterwards it
 * restores that file or deletes it. WaitFor pumps messages while the scan window fills its list
 * from a test device process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.DAL;
using SystemSettings;
using Workstation.Base;
using Xunit;

namespace Workstation.Tests
{
    // Shares EcgSettings.json and CommonValues.EcgSettings with WorkstationBaseTests.
    public class SystemSettingsTests
    {
        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static void LoadEcgSettings()
        {
            // Both Public and NonPublic flags are given, so the lookup works whatever the method's
            // access; it is static, so the target is null.
            typeof(AppCode).GetMethod("LoadEcgSettings", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, null);
        }

        /// <summary>
        /// Polls every 20 ms with DoEvents for up to 5 s and returns quietly on timeout, leaving
        /// the caller's next step to fail.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            var sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void DialogSavesWhatLoadEcgSettingsReadsBack()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EcgSettings.json");
            // A null here records that no file existed, so finally deletes the one the dialog
            // writes.
            var original = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                LoadEcgSettings();
                user.Loginer = new user { username = "tester" };
                var hisDir = Path.Combine(Path.GetTempPath(), "his");
                var dlg = new EcgSetting();
                dlg.Show();
                Application.DoEvents();
                Field<ComboBox>(dlg, "cbxDeviceType").SelectedValue = EcgDeviceType.Device_bluetoothDaq;
                Field<TextBox>(dlg, "tbxDeviceSN").Text = "BT-7";
                Field<TextBox>(dlg, "tbxImacIP").Text = "127.0.0.9";
                Field<ComboBox>(dlg, "tbxCommPort").Text = "COM3";
                Field<ComboBox>(dlg, "cbxAC").SelectedValue = 60;
                Field<ComboBox>(dlg, "cbxBaselineDrift").SelectedValue = 0.6f;
                Field<ComboBox>(dlg, "cbxEMG").SelectedValue = 150;
                Field<TextBox>(dlg, "tbxHisDir").Text = hisDir;
                // Index 1 in both lists is read back as FileNameType 1 and Direction 1.
                Field<ComboBox>(dlg, "cbxFileNamed").SelectedIndex = 1;
                Field<ComboBox>(dlg, "cbxDirection").SelectedIndex = 1;
                Field<ComboBox>(dlg, "cbxPaperSpeed").SelectedValue = 50f;
                // Sequence mode is read back as DisplayMode 1.
                Field<RadioButton>(dlg, "rBtnSequence").Checked = true;
                // A scale too long for an int counts as above 100.
                Field<TextBox>(dlg, "tbxScale").Text = "99999999999";
                Assert.Equal("100", Field<TextBox>(dlg, "tbxScale").Text);
                // The box is cleared after the clamp check, so the scale saved is empty.
                Field<TextBox>(dlg, "tbxScale").Text = "";
                var formats = Field<Fennemex.Component.Controls.FennemexComboBox>(dlg, "cbxFileFormat").CheckedListBox;
                // The XML-without-waves format is checked by its value, not by its position in the
                // list.
                formats.SetItemChecked(formats.Items.Cast<ListItem>().ToList().FindIndex(i => (EcgFormat)i.Value == EcgFormat.EcgFormat_XML_NW), true);
                // SCP (XML without waves) takes no scale; Mono raises no TextChanged when the box shows the checked formats, so the handler is run as that event would run it
                dlg.GetType().GetMethod("cbxFileFormat_TextChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dlg, new object[] { null, EventArgs.Empty });
                Assert.False(Field<TextBox>(dlg, "tbxScale").Enabled);
                Field<Button>(dlg, "btnOK").PerformClick();
                Assert.True(dlg.IsDisposed);
                // An empty scale box is stored as no scale, in the shared copy too.
                Assert.Null(CommonValues.EcgSettings.Scale);

                // Reading the file again replaces CommonValues.EcgSettings, so the comparison is
                // against what was stored.
                LoadEcgSettings();
                var es = CommonValues.EcgSettings;
                Assert.Equal(new object[] { EcgDeviceType.Device_bluetoothDaq, "BT-7", "127.0.0.9", "COM3", 60, 0.6f, 150, hisDir, 1, 1, 50f, 1 },
                    new object[] { es.DeviceType, es.BluetoothSN, es.ImacIPAddress, es.CommPort, es.EcgFrequency, es.EcgBaselineDrift, es.EcgEMG, es.HisExportPath, es.FileNameType, es.Direction, es.PaperSpeed, es.DisplayMode });
                Assert.Equal(new[] { EcgFormat.EcgFormat_XML_NW }, es.FileFormats);
            }
            finally
            {
                if (original != null) File.WriteAllText(path, original); else File.Delete(path);
            }
        }

        [Fact]
        public void TabButtonsSwitchPages()
        {
            LoadEcgSettings();
            using (var dlg = new EcgSetting())
            {
                dlg.Show();
                Application.DoEvents();
                var pages = Field<TabControl>(dlg, "tabControl1");
                // Select is lazy. ToArray at the assert clicks the buttons in order and reads each
                // page title right after its click.
                var shown = new[] { "btnSample", "btnFilter", "btnExport", "btnAbout" }
                    .Select(b => { Field<Button>(dlg, b).PerformClick(); return pages.SelectedTab.Text; });
                Assert.Equal(new[] { "采样", "滤波", "导出", "关于" }, shown.ToArray());
            }
        }

        [Fact]
        public void BackspaceThatLeavesNoIpIsRefused()
        {
            using (var dlg = new EcgSetting())
            {
                var ip = Field<TextBox>(dlg, "tbxImacIP");
                ip.Text = "1.";
                // The caret sits at the end of "1.". The handler is called directly with a Back
                // key and must set SuppressKeyPress.
                ip.SelectionStart = 2;
                var key = new KeyEventArgs(Keys.Back);
                typeof(EcgSetting).GetMethod("tbxImacIP_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dlg, new object[] { ip, key });
                Assert.True(key.SuppressKeyPress);
            }
        }

        [Fact]
        public void ScanListsTheDeviceAndHandsBackItsAddress()
        {
            // Starts from default settings rather than from what earlier tests stored.
            CommonValues.EcgSettings = new EcgSettings();
            using (var device = TestData.StartDevice(20))
            using (var scan = new FormImac())
            {
                try
                {
                    string chosen = null;
                    // The callback gets the serial and the address of the row chosen.
                    scan.SetupCallback = (sn, address) => chosen = sn + "@" + address;
                    scan.Show();
                    var grid = Field<DataGridView>(scan, "dgvDevices");
                    // Rows appear as the scan finds the device; the first row is then made
                    // current, and OK hands it to the callback.
                    WaitFor(() => grid.Rows.Count > 0);
                    grid.CurrentCell = grid.Rows[0].Cells[0];
                    Field<Button>(scan, "btnOK").PerformClick();
                    Assert.Equal("IMAC0001@127.0.0.1", chosen);
                }
                finally
                {
                    // The device process is killed if it is still running, even when an assertion
                    // has failed.
                    if (!device.HasExited) device.Kill();
                }
            }
        }
    }
}
