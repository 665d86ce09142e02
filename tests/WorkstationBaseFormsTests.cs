/*
 * Tests two services that depend on the outside world: live frames from the external device
 * program through ImacClient into the preprocessor, and the USB dongle check when no dongle
 * library is present. ClosingMessageBoxes runs an action while a WinForms timer closes any window
 * it opens, so a modal prompt cannot stall the run. The timer fires only while the action pumps
 * messages, for example inside a modal loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Fennemex.Common;
using Workstation.Base;
using Workstation.Base.comm;
using Workstation.Base.ecg_algorithm;
using Workstation.Base.softdog;
using Xunit;

namespace Workstation.Tests
{
    public class WorkstationBaseFormsTests
    {
        /// <summary>Runs action while a UI timer closes every message box it opens; returns their titles.</summary>
        private static List<string> ClosingMessageBoxes(Action action)
        {
            var shown = new List<string>();
            // Forms already open are excluded, so only windows opened during the action are
            // recorded and closed.
            var before = Application.OpenForms.Cast<Form>().ToArray();
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Except(before).ToArray())
                    {
                        shown.Add(f.Text);
                        f.Close();
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        [Fact]
        public void ImacClientDeliversDeviceFramesThroughThePreprocessor()
        {
            var device = TestData.StartDevice(30);
            try
            {
                AppCode.InitializeSystemSettings(true);
                // The preprocessor reads the settings loaded on the line above, so this order is
                // required.
                ECG_preprocess.Init(CommonValues.EcgSettings);
                Assert.True(ECG_preprocess.IsReady);
                var imac = new ImacClient();
                var frames = new List<int[]>();
                // Frames arrive off the test thread, so the list is only touched under its lock.
                imac.DataReceived = f => { lock (frames) frames.Add(f); };
                Assert.Equal(1, imac.Connect(CommonValues.EcgSettings.ImacIPAddress));
                imac.DataOutputControl(0);
                var sw = Stopwatch.StartNew();
                while (sw.ElapsedMilliseconds < 5000 && frames.Count < 500)
                    Thread.Sleep(20);
                // The client is disposed before the frames are checked, which ends delivery.
                imac.Dispose();
                lock (frames)
                {
                    Assert.True(frames.Count >= 500, "frames: " + frames.Count);
                    Assert.All(frames, f => Assert.Equal(19, f.Length));
                    Assert.Equal(0, frames[0][0]);
                    // lead II carries the generated beats (R about 1.2 mV)
                    Assert.InRange(frames.Max(f => f[2]), 800, 1600);
                }
            }
            finally
            {
                if (!device.HasExited) device.Kill();
                // Deinit runs even after a failure, so the next test does not find the
                // preprocessor still initialised.
                ECG_preprocess.Deinit();
            }
        }

        [Fact]
        public void UsbDogCheckRefusesWithoutADongle()
        {
            // The DLL path points into a freshly made, empty folder, so the file does not exist.
            FennemexDogHandler.Init(Path.Combine(TestData.NewFolder(), "fennemex.dll"), true, true);
            // Starting at true means a false result can only come from the check itself.
            bool passed = true;
            var prompts = ClosingMessageBoxes(() => passed = AppCode.CheckUsbDogStatus());
            Assert.False(passed);
            Assert.Equal(-1, CommonValues.SoftDogStatus);
            Assert.Single(prompts);
        }
    }
}
