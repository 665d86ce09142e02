/*
 * Open seeds two reports and opens the main window on them, and While pumps the dialogs a handler
 * opens from a UI timer, handing one chosen window type to a callback and pressing the first
 * button on message boxes. PrintedPdf waits for the file the CUPS PDF printer writes, and Run
 * calls pdfinfo, pdftoppm, pdftotext and dcmdump to read the printed or exported output. Dark and
 * LogoInHeader judge rendered pages by pixel counts. Settings that a test changes in files or the
 * upload address are put back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Ecg.Report;
using Fennemex.Common;
using Fennemex.DAL;
using Workstation.Base;
using Workstation.Core;
using Xunit;

namespace Workstation.Tests
{
    /// <summary>
    /// Print preview, print, export and upload of the main window's reports, each through the handler its
    /// button reaches, in a window opened behind the licence check (user.Login as doctor). Two reports are
    /// made for them, the first with a diagnosis. Printing goes to the machine's default CUPS printer
    /// (.ci/run sets up a PDF printer).
    /// </summary>
    public class PrintExportTests
    {
        /// <summary>
        /// Instance members of either visibility, used for the forms' handlers and fields.
        /// </summary>
        private static readonly BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>
        /// Invokes an event handler as a click would, with a null sender and empty arguments; a
        /// wrong name makes GetMethod return null and the call throw.
        /// </summary>
        private static object Call(object form, string handler) =>
            form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { null, EventArgs.Empty });

        private static T Field<T>(object form, string name) => (T)form.GetType().GetField(name, Any).GetValue(form);

        /// <summary>Seeds two reports with recordings, opens the main window listing them, all rows selected.</summary>
        private static MainForm Open(string pid, string folder, Action settings = null)
        {
            TestData.EnsureDatabase();
            AppCode.InitializeSystemSettings(true);
            // Runs after InitializeSystemSettings so its changes are in place when the reports and
            // the window are made.
            settings?.Invoke();
            CommonValues.IsSaveOperateLog = true;
            CommonValues.IsShowParamBeforePrint = false;
            var db = FennemexEntities.Instance;
            for (int i = 0; i < 2; i++)
            {
                // Reports pid + "0" and pid + "1", each with a 10-second recording in folder.
                string file = TestData.WriteRecording(folder, pid + i, "打印" + i, seconds: 10);
                var r = new ecgreport { pid = pid + i, name = "打印" + i, gender = "M", age = 40, ageUnit = "岁", examinationCategory = 0, examinationItem = 1,
                    examinationTime = "2026-03-04 05:06:0" + i, isDeleted = 0, filePath = folder, fileName = Path.GetFileName(file) };
                db.EcgReport.Add(r);
                // Saved inside the loop so r.id holds the new key before the first report's
                // diagnosis refers to it.
                db.SaveChanges();
                if (i == 0)
                    db.EcgDiagnosis.Add(new ecgdiagnosis { recordId = r.id, heartRate = 75, diagnosticResult = "窦性心律" });
            }
            db.SaveChanges();
            Assert.True(user.Login("doctor", ClientKey.GetMD5("123456"), out string err));
            var form = new MainForm();
            form.Show();
            Application.DoEvents();
            Field<TextBox>(form, "txtSearchCondition").Text = pid;
            // The search by pid lists just these two reports, all of which are then selected.
            Call(form, "btnSearch_Click");
            Field<DataGridView>(form, "dgvReport").SelectAll();
            return form;
        }

        /// <summary>Runs the action; each 200 ms the given window, once open, is handed to onOpen, and message boxes get OK.</summary>
        private static List<string> While(Action action, Action<Form> onOpen = null, Type window = null)
        {
            var shown = new List<string>();
            // Ticks every 200 ms on the UI thread, so they arrive while a handler waits in a modal
            // dialog.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        // The timer is stopped while onOpen runs, since onOpen can open dialogs
                        // and start a nested While, and a tick meanwhile would hand the same
                        // window in again; the window is closed after, then ticks resume.
                        if (window != null && f.GetType() == window && f.Visible) { timer.Stop(); onOpen(f); f.Close(); timer.Start(); }
                        else if (f.GetType().Namespace == "System.Windows.Forms" && f.Visible) { shown.Add(f.Text); f.Controls.OfType<Button>().First().PerformClick(); }
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        private static string Run(string exe, string args)
        {
            var p = Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true });
            // All output is read before WaitForExit, so a child that fills the pipe cannot stall
            // the wait.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        /// <summary>The PDF the CUPS PDF printer writes for the next job, waited for.</summary>
        private static string PrintedPdf(Action print)
        {
            // The folder under HOME where the PDF printer writes; files already there are left out
            // by the snapshot.
            string dir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            var before = Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
            print();
            // Up to 150 polls of 200 ms, about 30 seconds, before giving up.
            for (int i = 0; i < 150; i++)
            {
                var added = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.pdf").Except(before).ToArray() : new string[0];
                // A further 500 ms passes before the path is returned, since a file that has just
                // appeared may still be being written.
                if (added.Length > 0) { System.Threading.Thread.Sleep(500); return added[0]; }
                System.Threading.Thread.Sleep(200);
            }
            throw new Exception("nothing printed");
        }

        /// <summary>Whether the page holds drawing (dark pixels of leads or text).</summary>
        private static bool Dark(Bitmap page)
        {
            using (page)
                return Enumerable.Range(0, page.Width * page.Height).Count(i => page.GetPixel(i % page.Width, i / page.Width).GetBrightness() < 0.4f) > 100;
        }

        /// <summary>Whether the page's header (its top quarter) shows the blue logo that Logo chose.</summary>
        private static bool LogoInHeader(Bitmap page)
        {
            using (page)
                return Enumerable.Range(0, page.Width * page.Height / 4).Count(i => page.GetPixel(i % page.Width, i / page.Width) is Color c && c.B > 200 && c.R < 60 && c.G < 60) > 20;
        }

        /// <summary>A blue logo chosen as the software settings choose one: copied under App_Data\OrganizationLogoSetting, its name kept.</summary>
        private static void Logo()
        {
            string dir = Path.Combine(TestData.BaseDir, "App_Data", "OrganizationLogoSetting");
            // The logo is a 60 by 30 solid blue PNG, and only its file name goes into the setting.
            Directory.CreateDirectory(dir);
            using (var bmp = new Bitmap(60, 30))
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.Blue);
                bmp.Save(Path.Combine(dir, "LOGO_test.png"), ImageFormat.Png);
            }
            CommonValues.OrganizationLogo = "LOGO_test.png";
        }

        [Fact]
        public void PreviewShowsTheReportPagesAndPrintsThem()
        {
            string folder = TestData.NewFolder();
            var form = Open("V" + Guid.NewGuid().ToString("N").Substring(0, 8), folder);
            var grid = Field<DataGridView>(form, "dgvReport");
            grid.ClearSelection();
            // Only the second report is previewed.
            grid.Rows[1].Selected = true;
            PreviewPageInfo[] pages = null;
            string pageShown = null;
            string pdf = PrintedPdf(() => While(() => Call(form, "btnPrintPreview_Click"), preview =>
            {
                var document = Field<PrintDocument>(preview, "printDocument");
                var controller = new PreviewPrintController();
                // A PreviewPrintController renders the dialog's document into page images instead
                // of a printer, so the pages can be checked.
                document.PrintController = controller;
                document.Print();
                pages = controller.GetPreviewPageInfo();
                // Enter on a page number too long for an int shows the current page again.
                var page = Field<ToolStripTextBox>(preview, "txtPage");
                page.Text = "99999999999";
                try
                {
                    preview.GetType().GetMethod("txtPage_KeyDown", Any).Invoke(preview, new object[] { page, new KeyEventArgs(Keys.Return) });
                    pageShown = page.Text;
                }
                catch (Exception e) { pageShown = e.Message; }
                // The preview's print button then sends the job that PrintedPdf waits for.
                Call(preview, "btnPrint_Click");
            }, typeof(PrintPreview)));

            Assert.NotEmpty(pages);
            Assert.Equal("1", pageShown);
            Assert.True(Dark(new Bitmap(pages[0].Image)));
            // The job prints a landscape page of 841 by 595 points.
            Assert.Contains("841 x 595", Run("pdfinfo", "\"" + pdf + "\""));
            form.Dispose();
        }

        [Fact]
        public void ViewerPrintsTheReportFromItsPreview()
        {
            string folder = TestData.NewFolder();
            var form = Open("W" + Guid.NewGuid().ToString("N").Substring(0, 8), folder);
            var grid = Field<DataGridView>(form, "dgvReport");
            grid.ClearSelection();
            grid.Rows[1].Selected = true;
            // Printing from the viewer then goes through a PrintPreview, answered by the nested
            // While; the flag is cleared after.
            CommonValues.IsPreviewBeforePrint = true;
            bool previewed = false;

            string pdf = PrintedPdf(() => While(() => Call(form, "btnBrowse_Click"), viewer =>
                While(() => Call(viewer, "btnPrint_Click"), preview => { previewed = true; Call(preview, "btnPrint_Click"); }, typeof(PrintPreview)), typeof(browse_std)));

            CommonValues.IsPreviewBeforePrint = false;
            Assert.True(previewed);
            Assert.Contains("Pages:", Run("pdfinfo", "\"" + pdf + "\""));
            form.Dispose();
        }

        [Fact]
        public void PrintSendsTheSelectedReportToThePrinter()
        {
            string folder = TestData.NewFolder();
            // Logo runs as the settings step so the printed header carries the blue logo.
            var form = Open("P" + Guid.NewGuid().ToString("N").Substring(0, 8), folder, Logo);
            var grid = Field<DataGridView>(form, "dgvReport");
            grid.ClearSelection();
            grid.Rows[0].Selected = true;

            string pdf = PrintedPdf(() => While(() => Call(form, "btnPrint_Click")));

            // Page 1 at 72 dpi is written as one PNG named after "page", which the Single below
            // finds.
            Run("pdftoppm", "-r 72 -png -f 1 -l 1 \"" + pdf + "\" \"" + Path.Combine(folder, "page") + "\"");
            string page = Directory.GetFiles(folder, "page*.png").Single();
            Assert.True(Dark(new Bitmap(page)));
            Assert.True(LogoInHeader(new Bitmap(page)));
            form.Dispose();
        }

        [Fact]
        public void PatientBlockShowsAnEmptyFieldAsItsLabelAndColonAlone()
        {
            AppCode.InitializeSystemSettings(true);
            var draw = new ReportDraw(new Size(1123, 794), "", 0, null, "WenQuanYi Micro Hei");
            using (var page = new Bitmap(1123, 794))
            using (var g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                // Every field but gender is empty.
                draw.DrawPatientInfo(g, new patientInfo { pid = "", name = "", gender = "M", department = "", bedNo = "" });
                // the department and bed rows: nothing drawn in the block's right 40 %
                Rectangle r = draw.PatientRect;
                // The region checked runs from 3/5 of the block's width to its right edge and from
                // 4/6 of its height down a third of it; for a 500-pixel width that is x 300 to 799
                // on the page offset by r.X, with no pixel darker than brightness 0.5.
                Assert.DoesNotContain(Enumerable.Range(r.X + r.Width * 3 / 5, r.Width * 2 / 5).SelectMany(x =>
                    Enumerable.Range(r.Y + r.Height * 4 / 6, r.Height / 3).Select(y => page.GetPixel(x, y))), c => c.GetBrightness() < 0.5f);
            }
        }

        [Fact]
        public void ConvertExportsTheSelectedReportsInEachFormatAndLogsIt()
        {
            string folder = TestData.NewFolder(), pid = "E" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var form = Open(pid, folder, Logo);
            EcgSettings settings = CommonValues.EcgSettings;
            settings.ExportPath = Path.Combine(folder, "out") + Path.DirectorySeparatorChar;
            // Scale 20 means exported images are expected at 20 percent of the export size.
            settings.Scale = 20;
            // Every format but the raw TORTEFEN one is exported.
            settings.FileFormats = ((EcgFormat[])Enum.GetValues(typeof(EcgFormat))).Where(f => f != EcgFormat.EcgFormat_TORTEFEN).ToArray();

            var shown = While(() => Call(form, "btnConvert_Click"));

            // The whole conversion of both reports is expected to show one message box.
            Assert.Single(shown);
            // The base path without extension, shared by the report's files in every format.
            string file = Path.ChangeExtension(Directory.GetFiles(settings.ExportPath, pid + "0*.pdf").Single(), null);
            string text = Run("pdftotext", "-layout \"" + file + ".pdf\" -");
            Assert.Contains("打印0", text);
            // each value beside its caption alone
            Assert.Matches(@"病人编号\s+" + pid + "0", text);
            Assert.Matches(@"心率\s+--", text);
            Run("pdftoppm", "-r 72 -png -singlefile \"" + file + ".pdf\" \"" + file + "-page\"");
            Assert.True(LogoInHeader(new Bitmap(file + "-page.png")));
            // each image is the page fitted into the scaled export size, keeping its aspect ratio (one pixel of rounding)
            Size size = new Size(SysConstants.EXPORT_SIZE.Width * 20 / 100, SysConstants.EXPORT_SIZE.Height * 20 / 100);
            foreach (var image in new[] { (".png", ImageFormat.Png), (".jpg", ImageFormat.Jpeg), (".bmp", ImageFormat.Bmp), (".gif", ImageFormat.Gif) })
                using (Image i = Image.FromFile(file + image.Item1))
                {
                    Assert.Equal(image.Item2.Guid, i.RawFormat.Guid);
                    // One pixel under the scaled size is allowed for rounding.
                    Assert.InRange(i.Width, size.Width - 1, size.Width);
                    Assert.InRange(i.Height, size.Height - 1, size.Height);
                }
            string dicom = Run("dcmdump", "\"" + file + ".dcm\"");
            Assert.Contains(pid + "0", dicom);
            // The DICOM file is expected to hold 12 channels.
            Assert.Contains("(003a,0005) US 12", dicom);
            Assert.Contains("=GeneralECGWaveformStorage", dicom);
            Assert.Contains("[deg]", dicom);
            // 10 s at 1000 Hz: 10000 samples a channel, as the data holds them (12 channels of 2 bytes)
            Assert.Matches(@"UL 10000 +# +4, 1 NumberOfWaveformSamples", dicom);
            Assert.Contains("# 240000, 1 WaveformData", dicom);
            Assert.Contains("Number=" + pid + "0", File.ReadAllText(file + ".ini"));
            Assert.Contains("\"pid\": \"" + pid + "0\"", File.ReadAllText(file + ".json"));
            var aecg = new XmlDocument();
            aecg.Load(file + ".xml");
            Assert.Equal("AnnotatedECG", aecg.DocumentElement.Name);
            Assert.Equal("打印0", aecg.SelectSingleNode("//patientRole/patient/name").InnerText);
            // The AECG effective time must be 14 digits.
            Assert.Matches("^[0-9]{14}$", aecg.SelectSingleNode("/AnnotatedECG/effectiveTime/low/@value").Value);
            // a vocabulary entry with children of its own is expanded and renamed like a leaf
            var vocabulary = new XmlDocument();
            vocabulary.LoadXml("<v><PN><ST zid=\"given\"/></PN><ST/><item><PN zid=\"name\"/></item></v>");
            var dtVoc = new SchemaDtVoc();
            dtVoc.MDtVocMap["PN"] = (XmlElement)vocabulary.DocumentElement.ChildNodes[0];
            dtVoc.MDtVocMap["ST"] = (XmlElement)vocabulary.DocumentElement.ChildNodes[1];
            AppCode.DtVocTypeParse((XmlElement)vocabulary.DocumentElement.ChildNodes[2], dtVoc);
            Assert.Equal("<item><name><given /></name></item>", vocabulary.DocumentElement.ChildNodes[2].OuterXml);
            // Both selected reports got a PDF, and the log names the second one.
            Assert.Equal(2, Directory.GetFiles(settings.ExportPath, pid + "*.pdf").Length);
            Assert.Contains(FennemexEntities.Instance.log.ToList(), l => l.parameters != null && l.parameters.Contains(pid + "1"));

            settings.FileFormats = new EcgFormat[0];
            // With no formats chosen, the conversion is expected to copy the raw recording to a
            // .zfs file byte for byte.
            While(() => Call(form, "btnConvert_Click"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, pid + "1.tortefen")), File.ReadAllBytes(Directory.GetFiles(settings.ExportPath, pid + "1*.zfs").Single()));
            form.Dispose();
        }

        [Fact]
        public void AcquisitionExportsItsReportWhenAutoExportIsSet()
        {
            TestData.EnsureDatabase();
            AppCode.InitializeSystemSettings(true);
            Assert.True(user.Login("doctor", ClientKey.GetMD5("123456"), out _));
            string folder = TestData.NewFolder();
            CommonValues.IsAutoExport = true;
            // The device type and formats are set before the preprocessing is initialised with
            // these settings.
            CommonValues.EcgSettings.DeviceType = EcgDeviceType.Device_iMAC;
            CommonValues.EcgSettings.ExportPath = folder;
            CommonValues.EcgSettings.FileFormats = new[] { EcgFormat.EcgFormat_PDF };
            Workstation.Base.ecg_algorithm.ECG_preprocess.Init(CommonValues.EcgSettings);
            string settingsFile = Path.Combine(TestData.BaseDir, "Config", "sample_ecg.json");
            // The shipped sample settings file is kept and written back in finally.
            string shipped = File.ReadAllText(settingsFile);
            Workstation.Base.EcgSample.SaveSampleSetting(new SampleSettings { LeadMode = 3, SamplingDuration = 10, OutputPath = folder });
            try
            {
                // A device process with a 60 argument feeds the acquisition, and is killed if
                // still running after it.
                using (Process device = TestData.StartDevice(60))
                {
                    Assert.True(SampleTests.RunAcquisition(50, "自动"));
                    if (!device.HasExited) device.Kill();
                }
            }
            finally
            {
                CommonValues.IsAutoExport = false;
                File.WriteAllText(settingsFile, shipped);
            }
            // The auto export is found by the patient id of the last recording taken.
            string pdf = Directory.GetFiles(folder, FennemexApp.LastSamplingRecord.pid + "*.pdf").Single();
            Assert.Contains("自动", Run("pdftotext", "\"" + pdf + "\" -"));
        }

        [Fact]
        public void UploadGoesToTheServerTheUploadSettingsName()
        {
            string folder = TestData.NewFolder(), pid = "U" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var form = Open(pid, folder, () => CommonValues.IsUploadEnabled = true);
            string store = Path.Combine(folder, "uploads"), saved = CommonValues.UploadServerAddress;
            // Port 0 makes the system pick a free port, which is freed again for the upload server
            // to take.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string script = Path.Combine(TestData.BaseDir, "..", "..", "..", "stubs", "upload", "upload_server.py");
            using (var server = Process.Start(new ProcessStartInfo("python3", $"\"{script}\" {port} \"{store}\"") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // The server writes one line when it is listening, and the test waits for it.
                server.StandardOutput.ReadLine();
                try
                {
                    // The button's drop-down arrow (its right 16 pixels) opens the upload settings.
                    var strip = Field<ToolStrip>(form, "toolStrip1");
                    var bounds = Field<ToolStripItem>(form, "btnUpload").Bounds;
                    Assert.True(bounds.Width > 0);
                    Cursor.Position = strip.PointToScreen(new Point(bounds.Right - 8, bounds.Top + 8));
                    While(() => Call(form, "btnUpload_Click"), settings =>
                    {
                        // BaseForm's screen scaling shrinks the dialog; its controls stay within what is left.
                        Assert.All(settings.Controls.Cast<Control>().Where(c => c.Visible), c => Assert.True(settings.ClientRectangle.Contains(c.Bounds), c.Name));
                        // The saved address keeps its host and path, with the probed port put in.
                        settings.Controls.Find("tbxServer", false)[0].Text = new UriBuilder(saved) { Port = port }.Uri.ToString();
                        ((Button)settings.Controls.Find("btnSave", false)[0]).PerformClick();
                    }, typeof(Workstation.Core.FuncForm.EcgFileUploadSetting));
                    // The new address must reach the settings XML.
                    Assert.Contains($":{port}/upload", File.ReadAllText(Path.Combine(TestData.BaseDir, "Config", "ApplicationSettings.xml")));
                    // With the cursor away from the drop-down arrow, the button click uploads
                    // instead of opening the settings.
                    Cursor.Position = Point.Empty;
                    While(() => Call(form, "btnUpload_Click"));
                }
                finally
                {
                    server.Kill();
                    // The original upload address is restored even when an assert fails.
                    AppCode.UpdateSystemSetting(nameof(CommonValues.UploadServerAddress), saved);
                }
            }
            // The upload is expected to arrive unchanged, and the second report's file too.
            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, pid + "0.tortefen")), File.ReadAllBytes(Path.Combine(store, pid + "0.tortefen")));
            Assert.True(File.Exists(Path.Combine(store, pid + "1.tortefen")));
            form.Dispose();
        }
    }
}
