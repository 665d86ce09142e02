using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Ecg.Report;
using Fennemex.Common;
using Workstation.Base;
using Xunit;

namespace Workstation.Tests
{
    /// <summary>
    /// 002's report export: a standard report through FileExport.DoExport.
    /// </summary>
    public class ReportTests
    {
        [Fact]
        public void StandardReportIsExportedAsPdfAndImages()
        {
            TestData.EnsureDatabase();
            AppCode.InitializeSystemSettings(true);
            string folder = TestData.NewFolder();
            string path = TestData.WriteRecording(folder, "P20240010", "赵六", seconds: 10);
            PropertyReportInfo report = new PropertyReportInfo
            {
                PId = "P20240010", Name = "赵六", Gender = "F", AgeUnit = "Year", Age = 52,
                ExaminationItem = 1, FilePath = path, EcgFileInfo = AppCode.ReadEcgFile(path, true)
            };
            ReportContent content = AppCode.GetExportContent(report);
            EcgSettings settings = CommonValues.EcgSettings;
            settings.ExportPath = folder;
            settings.Scale = 20;
            settings.FileFormats = new[] { EcgFormat.EcgFormat_PDF, EcgFormat.EcgFormat_PNG, EcgFormat.EcgFormat_JPG, EcgFormat.EcgFormat_BMP, EcgFormat.EcgFormat_GIF };
            FileExport export = new FileExport(AppCode.GetSampleSets(report, report.EcgFileInfo, true), CommonFuns.GetWaveSettingInfo(null)) { FontName = "WenQuanYi Micro Hei" };

            Assert.True(export.DoExport(report, content, report.EcgFileInfo.Waveform));

            string file = Path.Combine(folder, AppCode.GetExportFileName(content));
            Assert.Contains("赵六", Run("pdftotext", "\"" + file + ".pdf\" -"));
            Run("pdftoppm", "-r 20 -png -f 1 -l 1 \"" + file + ".pdf\" \"" + file + "\"");
            Assert.NotEmpty(Directory.GetFiles(folder, "*-1.png"));

            Size size = new Size(SysConstants.EXPORT_SIZE.Width * 20 / 100, SysConstants.EXPORT_SIZE.Height * 20 / 100);
            AssertImage(file + ".png", ImageFormat.Png, size);
            AssertImage(file + ".jpg", ImageFormat.Jpeg, size);
            AssertImage(file + ".bmp", ImageFormat.Bmp, size);
            AssertImage(file + ".gif", ImageFormat.Gif, size);
        }

        private static void AssertImage(string file, ImageFormat format, Size size)
        {
            using (Image image = Image.FromFile(file))
            {
                Assert.Equal(format.Guid, image.RawFormat.Guid);
                // The page is fitted into the asked size keeping its aspect ratio (one pixel of rounding).
                Assert.InRange(image.Width, size.Width - 1, size.Width);
                Assert.InRange(image.Height, size.Height - 1, size.Height);
            }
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
