/*
 * Tests of the advanced features as a doctor reaches them from the main window. OpenMainForm
 * switches every feature on in the database before building MainForm, so every feature item is
 * present in the drop-down. ClickFeature clicks one item and polls a callback on a 200 ms UI timer
 * until it succeeds or times out, then closes every other form. The first theory uses that
 * callback to start and stop acquisition from a simulated device process, wait for the viewer, and
 * count its traced pixels. It then checks the newest report row and its file. The second theory
 * inserts a report and opens it from the report list, recording which viewer type appears.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ecg.Report;
using Ecg.Sample;
using Fennemex.Common;
using Fennemex.DAL;
using Workstation.Base;
using Workstation.Core;
using Xunit;

namespace Workstation.Tests
{
    /// <summary>
    /// The advanced features, from the main window's drop-down as a doctor opens them behind the
    /// licence check.
    /// </summary>
    public class AdvancedFeatureTests
    {
        /// <summary>Logs in as the doctor with every feature switched on and shows the main window.</summary>
        private static MainForm OpenMainForm()
        {
            TestData.EnsureDatabase();
            AppCode.InitializeSystemSettings(true);
            // The flags go to the database before MainForm is created, so the drop-down it builds
            // contains every feature.
            foreach (var f in FennemexEntities.Instance.AdvanceFeature.ToList()) f.isEnable = 1;
            FennemexEntities.Instance.SaveChanges();
            Assert.True(user.Login("doctor", ClientKey.GetMD5("123456"), out _));
            var main = new MainForm();
            main.Show();
            Application.DoEvents();
            return main;
        }

        /// <summary>Clicks the feature's drop-down item and runs the UI until act has seen what it waits for.</summary>
        private static void ClickFeature(MainForm main, string key, Func<bool> act, int seconds)
        {
            // Public is included in the flags, so the field is found whatever its access.
            var menu = (ToolStripDropDownItem)typeof(MainForm).GetField("btnAdvanceFeature", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(main);
            // Single throws if the item "btnAdvanceFeature" + key is absent or appears twice.
            var item = menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Name == "btnAdvanceFeature" + key);
            var sw = Stopwatch.StartNew();
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Polling ends when act returns true or after the given number of seconds. Either
                // way, every form but the main one is closed, which ends the wait below.
                if (act() || sw.Elapsed.TotalSeconds > seconds)
                {
                    timer.Stop();
                    Application.OpenForms.OfType<Form>().Where(f => f != main).ToList().ForEach(f => f.Close());
                }
            };
            timer.Start();
            item.PerformClick();
            // Keeps pumping messages for at least one second from the start, and while an
            // AdvancedInputDialog is open, so timer ticks still arrive after the click returns.
            while (Application.OpenForms.OfType<AdvancedInputDialog>().Any() || sw.Elapsed.TotalSeconds < 1) { Application.DoEvents(); Thread.Sleep(10); }
            timer.Dispose();
        }

        [Theory]
        // VCG's viewer converts through the 001 service, which cannot answer under Mono (README): it opens on the code's error
        [InlineData("VCG", typeof(browse_vcg), 1, 40, 0)]
        [InlineData("FCG", typeof(browse_fcg), 4, 10, 0)]
        [InlineData("VLP", typeof(browse_vlp), 3, 30, 0)]
        // HRV records 300 s; stopped after 15 s it keeps what it has (IsReserveDataWhenStop)
        [InlineData("HRV", typeof(browse_hrv), 6, 40, 0, 15)]
        [InlineData("RhythmAnalysis", typeof(browse_Rhythm), 7, 70, 300)]
        public void SampleFormRecordsFromTheDeviceSavesItsCategoryAndOpensItsViewer(string key, Type viewerType, int category, int seconds, int minTraced, int stopAfter = 0)
        {
            MainForm main = OpenMainForm();
            // Only the HRV case keeps data on stop. The flag is reset after the run, so later
            // tests record normally.
            CommonValues.IsReserveDataWhenStop = stopAfter > 0;
            int traced = -1;
            // The device runs 20 s longer than the timeout and is killed once polling ends.
            using (Process device = TestData.StartDevice(seconds + 20))
            {
                bool started = false, stopped = false;
                var sw = Stopwatch.StartNew();
                var recording = new Stopwatch();
                ClickFeature(main, key, () =>
                {
                    var sample = Application.OpenForms.OfType<BaseDataSample>().FirstOrDefault();
                    // the toolbar takes its images once the form is up
                    if (sample == null)
                        sw.Restart();
                    else if (!started && sw.Elapsed.TotalSeconds > 2)
                    {
                        var ts = (ToolStrip)sample.Controls.Find("toolStrip1", true).Single();
                        // Invoking the protected OnItemClicked raises ItemClicked as a user click
                        // would, so the form's handler receives btnAcquisition.
                        typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(ts, new object[] { new ToolStripItemClickedEventArgs(ts.Items["btnAcquisition"]) });
                        started = true;
                        recording.Start();
                    }
                    else if (started && !stopped && stopAfter > 0 && recording.Elapsed.TotalSeconds > stopAfter)
                    {
                        var ts = (ToolStrip)sample.Controls.Find("toolStrip1", true).Single();
                        typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(ts, new object[] { new ToolStripItemClickedEventArgs(ts.Items["btnStop"]) });
                        stopped = true;
                    }
                    // the viewer's analysis prompt (64-bit conversion through the service) is closed with the viewer
                    var viewer = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType() == viewerType);
                    // Polling continues until a visible form of exactly the expected viewer type
                    // exists.
                    if (viewer == null || !viewer.Visible)
                        return false;
                    sw.Restart();
                    // Two seconds of message pumping give the viewer time to draw before it is
                    // captured.
                    while (sw.Elapsed.TotalSeconds < 2) { Application.DoEvents(); Thread.Sleep(10); }
                    var board = viewer.Controls.Find("picBoard", true).Single();
                    using (var image = new Bitmap(board.Width, board.Height))
                    {
                        board.DrawToBitmap(image, new Rectangle(Point.Empty, board.Size));
                        // the traces are black or green; the grid is red and the paper white
                        traced = Enumerable.Range(0, image.Width * image.Height).Count(i => image.GetPixel(i % image.Width, i / image.Width).R < 128);
                    }
                    // Returning true ends the polling, and ClickFeature then closes the viewer.
                    return true;
                }, seconds + 30);
                device.Kill();
            }
            main.Dispose();
            CommonValues.IsReserveDataWhenStop = false;
            Assert.True(traced >= minTraced, "traced pixels: " + traced);
            // The row with the highest id is taken as the report this recording saved.
            ecgreport row = FennemexEntities.Instance.EcgReport.OrderByDescending(r => r.id).First();
            Assert.Equal(category, row.examinationCategory);
            string file = System.IO.Path.Combine(row.filePath, row.fileName);
            Assert.True(System.IO.File.Exists(file));
            if (key == "HRV")
            {
                // the analysis reads the recording by its header: the whole length, and the device's 75 bpm (R-R 800 ms)
                Assert.Equal(1, Workstation.Base.ecg_algorithm.ECG_hrv.zq_hrv_file_to_json(file, file + ".json"));
                var hrv = Newtonsoft.Json.JsonConvert.DeserializeObject<HrvJson>(System.IO.File.ReadAllText(file + ".json"));
                // The total time in the JSON must equal the duration in the file's own header,
                // even though the HRV recording was stopped early.
                Assert.Equal(AppCode.ReadEcgFile(file, false).AcquisitionDuration, hrv.totalTime);
                Assert.Equal(800, hrv.ARR);
            }
        }

        [Theory]
        [InlineData(1, typeof(browse_vcg))]
        [InlineData(2, typeof(browse_tvcg))]
        [InlineData(3, typeof(browse_vlp))]
        [InlineData(4, typeof(browse_fcg))]
        [InlineData(5, typeof(browse_qtd))]
        [InlineData(6, typeof(browse_hrv))]
        [InlineData(7, typeof(browse_Rhythm))]
        public void ListOpensTheViewerOfTheReportType(int category, Type viewerType)
        {
            MainForm main = OpenMainForm();
            // A random eight-character pid makes the inserted report easy to find in the grid.
            string folder = TestData.NewFolder(), pid = "V" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var report = new ecgreport { pid = pid, name = "类型", gender = "F", age = 30, ageUnit = "Year", examinationCategory = category, examinationItem = 1,
                examinationTime = "2999-12-30 00:00:00", isDeleted = 0, filePath = folder, fileName = System.IO.Path.GetFileName(TestData.WriteRecording(folder, pid, "类型")) };
            FennemexEntities.Instance.EcgReport.Add(report);
            FennemexEntities.Instance.SaveChanges();
            // Reloads the report list by reflection with argument 1, so the new row is bound to
            // the grid.
            typeof(MainForm).GetMethod("refreshReportList", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { 1 });
            var grid = (DataGridView)main.Controls.Find("dgvReport", true).Single();
            grid.ClearSelection();
            // First throws if the inserted report is not in the grid.
            grid.Rows.Cast<DataGridViewRow>().First(r => ((PropertyReportInfo)r.DataBoundItem).PId == pid).Selected = true;
            Type seen = null;
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                // Only the first browse_ form seen is kept; the ?? operator keeps it after that
                // form is closed.
                seen = seen ?? Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.StartsWith("browse_"))?.GetType();
                // the viewer and the prompts it raises (conversion through the service, README) are closed
                Application.OpenForms.Cast<Form>().Where(f => f != main).ToList().ForEach(f => f.Close());
            };
            timer.Start();
            // The handler is called directly with a null sender. It opens whatever row is
            // selected.
            typeof(MainForm).GetMethod("btnBrowse_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, EventArgs.Empty });
            timer.Dispose();
            main.Dispose();
            Assert.Equal(viewerType, seen);
        }
    }
}
