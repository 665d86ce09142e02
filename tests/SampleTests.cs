/*
 * Drives a full ECG acquisition from start to finish. RunAcquisition opens the acquisition window
 * on its own STA thread and pumps its message loop by hand, while a WinForms timer answers the
 * dialogs the run raises. The theory configures the settings and logs in, starts the device
 * process and runs the acquisition. A finally block then restores the settings file and the
 * reserve flag. Last, it loads the report row of the newest sampling record and its file, and
 * checks the stored patient data and the header fields parsed from the file bytes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ecg.Report;
using Ecg.Sample;
using Fennemex.Common;
using Fennemex.DAL;
using Workstation.Base;
using Workstation.Base.ecg_algorithm;
using Xunit;

namespace Workstation.Tests
{
    public class SampleTests
    {
        /// <summary>Runs the acquisition window on a UI thread, as the main window opens it, until it closes.</summary>
        internal static bool RunAcquisition(int seconds, string patientName, int stopAfter = 0)
        {
            // Set in the timer tick on the UI thread and read only after Join, so the caller sees
            // the final value.
            bool browsed = false;
            Exception failure = null;
            // The window gets its own thread and message loop. An exception there would not reach
            // xUnit, so it is caught into failure and asserted on the test thread after Join.
            var ui = new Thread(() =>
            {
                try
                {
                    var form = new FormAcquisition();
                    // The saved recording opens its report as a dialog; close it when it shows.
                    var closer = new System.Windows.Forms.Timer { Interval = 200 };
                    closer.Tick += (s, e) =>
                    {
                        Application.OpenForms.OfType<browse_std>().ToList().ForEach(f => { browsed = true; f.Close(); });
                        // A message box (no data from the device) would hold the loop below: it is closed.
                        Application.OpenForms.Cast<Form>().Where(f => f.GetType().Namespace == "System.Windows.Forms" && f.Visible).ToList().ForEach(f => f.Close());
                        // The patient registered before the start: name typed, OK pressed.
                        foreach (var reg in Application.OpenForms.OfType<Ecg.Sample.FuncForm.PatientRegister>().ToList())
                        {
                            ((TextBox)typeof(Ecg.Sample.FuncForm.PatientRegister).GetField("tbxName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reg)).Text = patientName;
                            ((Button)reg.AcceptButton).PerformClick();
                        }
                    };
                    closer.Start();
                    form.Show();
                    var sw = Stopwatch.StartNew();
                    // Two seconds of pumped events let the form finish loading before any toolbar
                    // item is clicked.
                    while (sw.Elapsed.TotalSeconds < 2) { Application.DoEvents(); Thread.Sleep(10); }
                    // A toolbar click reaches the form through ToolStrip.ItemClicked (mono's PerformClick does not raise it).
                    var click = typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance);
                    // Patient comes before acquisition: the tick handler fills in and accepts the
                    // registration dialog that the patient button opens.
                    click.Invoke(form.toolStrip1, new object[] { new ToolStripItemClickedEventArgs(form.btnPatient) });
                    click.Invoke(form.toolStrip1, new object[] { new ToolStripItemClickedEventArgs(form.btnAcquisition) });
                    sw.Restart();
                    // Ends at the first of three events: the form is disposed, a sampling record
                    // with a file name appears, or the time limit passes. With 50 seconds and a
                    // 30-second recording, 20 seconds are left to spare.
                    while (!form.IsDisposed && FennemexApp.LastSamplingRecord?.fileName == null && sw.Elapsed.TotalSeconds < seconds)
                    {
                        // With stopAfter 13, stop is clicked on each pass after 13 seconds while
                        // btnStop is enabled; stopAfter 0 never stops early.
                        if (stopAfter > 0 && sw.Elapsed.TotalSeconds > stopAfter && form.toolStrip1.Items["btnStop"] is ToolStripItem stop && !form.toolStrip1.DisabledItems.Contains("btnStop"))
                            click.Invoke(form.toolStrip1, new object[] { new ToolStripItemClickedEventArgs(stop) });
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                    // The form may already have closed itself after saving; Close is only called
                    // on a live form.
                    if (!form.IsDisposed) form.Close();
                    closer.Dispose();
                }
                catch (Exception ex) { failure = ex; }
            });
            // WinForms windows and their message loop require a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();
            Assert.Null(failure);
            return browsed;
        }

        [Theory]
        [InlineData(10, 0)]
        // stopped after 13 s of 30, with IsReserveDataWhenStop the whole seconds recorded so far are kept
        [InlineData(30, 13)]
        public void AcquisitionFromTheDeviceSavesARecording(int duration, int stopAfter)
        {
            TestData.EnsureDatabase();
            AppCode.InitializeSystemSettings(true);
            // Partial data is kept only for the run that stops early; the finally block resets
            // this shared flag.
            CommonValues.IsReserveDataWhenStop = stopAfter > 0;
            Assert.True(user.Login("doctor", ClientKey.GetMD5("123456"), out _));
            CommonValues.EcgSettings.DeviceType = EcgDeviceType.Device_iMAC;
            ECG_preprocess.Init(CommonValues.EcgSettings);
            string output = TestData.NewFolder();
            string settingsFile = Path.Combine(TestData.BaseDir, "Config", "sample_ecg.json");
            // The file's current text is kept so the finally block can write it back after the
            // sample settings below are saved.
            string shipped = File.ReadAllText(settingsFile);
            // Three-lead mode, the theory's duration, and a fresh output folder so this run's file
            // is the only new one.
            EcgSample.SaveSampleSetting(new SampleSettings { LeadMode = 3, SamplingDuration = duration, OutputPath = output });

            try
            {
                using (Process device = TestData.StartDevice(60))
                {
                    Assert.True(RunAcquisition(50, "李四", stopAfter));
                    // The device process is killed if it is still running, so it does not outlive
                    // the test.
                    if (!device.HasExited) device.Kill();
                }
            }
            finally
            {
                File.WriteAllText(settingsFile, shipped);
                CommonValues.IsReserveDataWhenStop = false;
            }

            string pid = FennemexApp.LastSamplingRecord.pid;
            // Single requires exactly one category-0 report for the sampled pid.
            ecgreport row = FennemexEntities.Instance.EcgReport.Single(r => r.pid == pid && r.examinationCategory == 0);
            byte[] bytes = File.ReadAllBytes(Path.Combine(row.filePath, row.fileName));
            Assert.Equal(new[] { "李四", "Year" }, new[] { row.name, row.ageUnit });
            Assert.True(FennemexEntities.Instance.EcgDiagnosis.Any(d => d.recordId == row.id));
            Assert.Equal(pid, TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_PATIENT_ID, bytes));
            // For (10, 0) the base seconds must be exactly 10. For (30, 13) they must lie between
            // 10 and 13, the whole seconds recorded before the stop.
            Assert.InRange(TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_SECOND, bytes) ?? 0, stopAfter > 0 ? 10 : duration, stopAfter > 0 ? stopAfter : duration);
            Assert.NotNull(TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_WAVEFORM_DATA, bytes));
        }
    }
}
