using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using Fennemex.Common;
using Workstation.Base;
using Xunit;

namespace Workstation.Tests
{
    /// <summary>
    /// 005's services: the shipped settings, reading a recording, and the report exports.
    /// </summary>
    public class WorkstationBaseTests
    {
        [Fact]
        public void SettingsAreReadAndAnUpdateIsReadBack()
        {
            string file = Path.Combine(TestData.BaseDir, "Config", "ApplicationSettings.xml");
            string shipped = File.ReadAllText(file);
            try
            {
                AppCode.InitializeSystemSettings(true);
                Assert.Equal(115200, CommonValues.CommBaudRate);
                Assert.True(CommonValues.IsPreviewBeforePrint);
                Assert.False(CommonValues.IsUploadEnabled);
                Assert.Equal("127.0.0.1", CommonValues.EcgSettings.ImacIPAddress);
                Assert.Equal("男", CommonValues.Langs["GENDER_MALE"]);
                Assert.Equal("NO_SUCH_KEY", CommonValues.Langs["NO_SUCH_KEY"]);
                Assert.Equal("心率", CommonValues.Langs["ReportDraw_drawStdImage_9"]);
                Assert.Equal(1, EcgSample.GetSampleSetting().LeadMode);

                AppCode.UpdateSystemSetting("CommBaudRate", "9600");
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
            string json = Path.ChangeExtension(ecg, ".json");
            Assert.Equal(1, Workstation.Base.ecg_algorithm.ECG_vcg.zq_vcg_file_to_json(ecg, json));
            Assert.Equal(75, Newtonsoft.Json.JsonConvert.DeserializeObject<Ecg.Report.VcgJson>(File.ReadAllText(json)).hr);
            Assert.Equal(1, Workstation.Base.ecg_algorithm.ECG_qtd.zq_qtd_file_to_json(ecg, json));
            Assert.Equal(800, Newtonsoft.Json.JsonConvert.DeserializeObject<Ecg.Report.QtdJson>(File.ReadAllText(json)).RR);
            Assert.Equal(1, Workstation.Base.ecg_algorithm.ECG_hrv.zq_hrv_file_to_json(ecg, json));
            Assert.Equal(800, Newtonsoft.Json.JsonConvert.DeserializeObject<Ecg.Report.HrvJson>(File.ReadAllText(json)).ARR);
        }

        [Fact]
        public void RecordingIsRead()
        {
            string path = TestData.WriteRecording(TestData.NewFolder(), "P20240002", "李四", seconds: 2);
            EcgFileInfo info = AppCode.ReadEcgFile(path, true);
            Assert.Equal(1000, info.SamplingRate);
            Assert.Equal(2000, info.AcquisitionDuration);
            Assert.Equal("2026-03-04 05:06:07", info.FileTime);
            Assert.Equal(12, info.Waveform.Count);
            Assert.Equal(2000, info.Waveform[11].Length);
            Assert.Equal(1000, info.Waveform[0][20].Val);
            Assert.Null(AppCode.ReadEcgFile(path + ".missing", true));
        }

        [Fact]
        public void ReportIsExportedInEveryFormat()
        {
            TestData.EnsureDatabase();
            string folder = TestData.NewFolder();
            string path = TestData.WriteRecording(folder, "P20240003", "王五", seconds: 2);
            PropertyReportInfo report = new PropertyReportInfo
            {
                PId = "P20240003", Name = "王五", Gender = "M", AgeUnit = "Year", Age = 40,
                ExaminationItem = 1, FilePath = path, EcgFileInfo = AppCode.ReadEcgFile(path, true)
            };
            ReportContent content = AppCode.GetExportContent(report);

            string hl7 = Path.Combine(folder, "r.xml");
            AppCode.ExportToHL7(hl7, content, path);
            XmlDocument aecg = LoadXml(hl7);
            Assert.Equal("AnnotatedECG", aecg.DocumentElement.Name);
            Assert.Equal("王五", aecg.SelectSingleNode("//patientRole/patient/name").InnerText);
            Assert.Matches("^[0-9]{14}$", aecg.SelectSingleNode("/AnnotatedECG/effectiveTime/low/@value").Value);

            string ini = Path.Combine(folder, "r.ini");
            AppCode.ExportToIni(ini, content);
            Assert.Contains("Number=P20240003", File.ReadAllText(ini));

            string json = Path.Combine(folder, "r.json");
            AppCode.ExportToJson(json, new jsonFennemex { fennemex = content });
            Assert.Contains("\"pid\": \"P20240003\"", File.ReadAllText(json));

            string dcm = Path.Combine(folder, "r.dcm");
            AppCode.ExportToDicom(dcm, content, path);
            string dump = Run("dcmdump", dcm);
            Assert.Contains("P20240003", dump);
            Assert.Contains("(003a,0005) US 12", dump);
        }

        [Fact]
        public void ExportFileNameFollowsTheNamingRule()
        {
            if (CommonValues.EcgSettings == null)
                AppCode.InitializeSystemSettings(true);
            ReportContent content = new ReportContent
            {
                baseInfo = new baseInfo { checkTime = "2026-03-04 05:06:07" },
                patientInfo = new patientInfo { pid = "P-01", name = "王五" }
            };
            Assert.Equal("P0120260304050607", AppCode.GetExportFileName(content));
        }

        [Fact]
        public void RecordingIsUploaded()
        {
            string folder = TestData.NewFolder();
            string path = TestData.WriteRecording(folder, "P20240004", "赵六", seconds: 1);
            string store = Path.Combine(folder, "uploads");
            string script = Path.Combine(TestData.BaseDir, "..", "..", "..", "stubs", "upload", "upload_server.py");
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            ProcessStartInfo psi = new ProcessStartInfo("python3", $"\"{script}\" {port} \"{store}\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process server = Process.Start(psi))
            {
                try
                {
                    server.StandardOutput.ReadLine();
                    PropertyReportInfo report = new PropertyReportInfo { Id = 7, FilePath = path };
                    Assert.Equal(1, AppCode.UploadTortefen($"http://127.0.0.1:{port}/upload", report, out string message));
                    Assert.True(File.Exists(Path.Combine(store, "P20240004.tortefen")));
                }
                finally
                {
                    server.Kill();
                }
            }
        }

        private static XmlDocument LoadXml(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            return doc;
        }

        private static string Run(string exe, string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo(exe, args) { RedirectStandardOutput = true, UseShellExecute = false };
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }
    }
}
