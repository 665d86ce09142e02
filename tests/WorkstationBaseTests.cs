/*
 * Covers the settings, recording and export logic of Workstation.Base against real files. It reads
 * the shipped ApplicationSettings.xml and restores it after writing to it. It runs the three
 * analysis wrappers on a synthetic recording from TestData and checks the JSON each writes.
 * Settings live in static CommonValues, so a test that needs them loads them first.
 */
using System.IO;
using Fennemex.Common;
using Workstation.Base;
using Xunit;

namespace Workstation.Tests
{
    /// <summary>
    /// 005's services: the shipped settings, the analysis wrappers, reading a recording, and the export file name.
    /// </summary>
    public class WorkstationBaseTests
    {
        [Fact]
        public void SettingsAreReadAndAnUpdateIsReadBack()
        {
            string file = Path.Combine(TestData.BaseDir, "Config", "ApplicationSettings.xml");
            // The update below rewrites the shipped file, so its text is saved here and written
            // back in finally.
            string shipped = File.ReadAllText(file);
            try
            {
                AppCode.InitializeSystemSettings(true);
                Assert.Equal(115200, CommonValues.CommBaudRate);
                Assert.True(CommonValues.IsPreviewBeforePrint);
                Assert.False(CommonValues.IsUploadEnabled);
                Assert.Equal("127.0.0.1", CommonValues.EcgSettings.ImacIPAddress);
                Assert.Equal("男", CommonValues.Langs["GENDER_MALE"]);
                // A key missing from the language table comes back as the key itself.
                Assert.Equal("NO_SUCH_KEY", CommonValues.Langs["NO_SUCH_KEY"]);
                Assert.Equal("心率", CommonValues.Langs["ReportDraw_drawStdImage_9"]);
                Assert.Equal(1, EcgSample.GetSampleSetting().LeadMode);

                AppCode.UpdateSystemSetting("CommBaudRate", "9600");
                // Loading again shows the update was written to the file, not just changed in
                // memory.
                AppCode.InitializeSystemSettings(true);
                Assert.Equal(9600, CommonValues.CommBaudRate);
            }
            finally
            {
                File.WriteAllText(file, shipped);
            }
        }

        [Fact]
        public void AnalysisWrappersWriteTheJsonTheReportsRead()
        {
            // an R peak every 800 ms
            string ecg = TestData.WriteRecording(TestData.NewFolder(), "P20240009", "x");
            // All three wrappers write this same file, so each read sees only the output of the
            // wrapper just called.
            string json = Path.ChangeExtension(ecg, ".json");
            Assert.Equal(1, Workstation.Base.ecg_algorithm.ECG_vcg.zq_vcg_file_to_json(ecg, json));
            // One beat every 800 ms gives 60000 / 800 = 75 beats per minute.
            Assert.Equal(75, Newtonsoft.Json.JsonConvert.DeserializeObject<Ecg.Report.VcgJson>(File.ReadAllText(json)).hr);
            Assert.Equal(1, Workstation.Base.ecg_algorithm.ECG_qtd.zq_qtd_file_to_json(ecg, json));
            Assert.Equal(800, Newtonsoft.Json.JsonConvert.DeserializeObject<Ecg.Report.QtdJson>(File.ReadAllText(json)).RR);
            Assert.Equal(1, Workstation.Base.ecg_algorithm.ECG_hrv.zq_hrv_file_to_json(ecg, json));
            var hrv = Newtonsoft.Json.JsonConvert.DeserializeObject<Ecg.Report.HrvJson>(File.ReadAllText(json));
            Assert.Equal(800, hrv.ARR);
            // the 10 s recording's length in ms, as the HRV report divides it
            Assert.Equal(10000, hrv.totalTime);
        }

        [Fact]
        public void RecordingIsRead()
        {
            string path = TestData.WriteRecording(TestData.NewFolder(), "P20240002", "李四", seconds: 2);
            // The recording is 2 s at 1000 Hz, so 2000 samples per lead are expected.
            EcgFileInfo info = AppCode.ReadEcgFile(path, true);
            Assert.Equal(1000, info.SamplingRate);
            Assert.Equal(2000, info.AcquisitionDuration);
            Assert.Equal("2026-03-04 05:06:07", info.FileTime);
            // The thirteenth, zero-filled slot in the written data is expected not to appear as a
            // lead.
            Assert.Equal(12, info.Waveform.Count);
            Assert.Equal(2000, info.Waveform[11].Length);
            // Sample 20 is phase 20 of the first beat, the triangle's peak of 1000.
            Assert.Equal(1000, info.Waveform[0][20].Val);
            // A missing file yields null rather than an exception.
            Assert.Null(AppCode.ReadEcgFile(path + ".missing", true));
        }

        [Fact]
        public void ExportFileNameFollowsTheNamingRule()
        {
            // Settings are loaded only when no earlier test in the run has loaded them already.
            if (CommonValues.EcgSettings == null)
                AppCode.InitializeSystemSettings(true);
            ReportContent content = new ReportContent
            {
                baseInfo = new baseInfo { checkTime = "2026-03-04 05:06:07" },
                patientInfo = new patientInfo { pid = "P-01", name = "王五" }
            };
            // The expected name is the pid with its hyphen removed, followed by the check time's
            // digits in year, month, day, hour, minute, second order.
            Assert.Equal("P0120260304050607", AppCode.GetExportFileName(content));
        }
    }
}
