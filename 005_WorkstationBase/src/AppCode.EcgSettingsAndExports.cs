/*
 * Reads ECG settings from a JSON file and falls back to built-in defaults, loads feature flags
 * from the database, and writes reports as INI-style text, indented JSON or image-only PDFs. The
 * two loaders publish their results into shared static state in CommonValues, which other code
 * reads later. Both report exporters run ExportReport.Apply with the current timestamp before
 * writing, so the exported data includes whatever Apply sets. The PDF exporters make one page per
 * image, and each page has exactly that image's width and height.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Utilities;

namespace Workstation.Base
{
    public partial class AppCode
    {
        /// <summary>
        /// Builds a default EcgSettings, replaces it with the file's contents when the file exists,
        /// and then fills in empty export folders. A file that exists replaces the whole object,
        /// LeadModesInfo included, so properties missing from the JSON keep their type defaults and
        /// do not take the values in es.
        /// </summary>
        private static void LoadEcgSettings()
        {
            EcgSettings es = new EcgSettings();
            // Default lead mode to layout mapping, so lead mode 1 maps to layout index 3 and lead
            // mode 3 to index 6.
            es.LeadModesInfo = new LeadModeInfo[]
            {
               new LeadModeInfo{ LeadMode=0, LayoutIndex=12 },
               new LeadModeInfo{ LeadMode=1, LayoutIndex=3 },
               new LeadModeInfo{ LeadMode=2, LayoutIndex=10 },
               new LeadModeInfo{ LeadMode=3, LayoutIndex=6 }
            };
            var ecgSettings = es;

            var ecgSettingsFilePath = PubFuns.GetAbsolutePath("EcgSettings.json", false, false);
            if (File.Exists(ecgSettingsFilePath))
            {
                // A file whose JSON is the literal null deserializes to null, and the ?? then
                // falls back to the defaults; malformed JSON makes JsonConvert throw instead.
                ecgSettings = JsonConvert.DeserializeObject<EcgSettings>(File.ReadAllText(ecgSettingsFilePath)) ?? es;
            }

            // A null or empty path from the file is treated as unset and replaced by a folder
            // resolved through PubFuns, and the same rule applies to HisExportPath.
            if (string.IsNullOrEmpty(ecgSettings.ExportPath))
            {
                ecgSettings.ExportPath = PubFuns.GetAbsolutePath("TempForSend", true, true);
            }
            if (string.IsNullOrEmpty(ecgSettings.HisExportPath))
            {
                ecgSettings.HisExportPath = PubFuns.GetAbsolutePath("TempForHis", true, true);
            }
            // Publishing happens only after both paths are filled, so readers of
            // CommonValues.EcgSettings never see an empty export path.
            CommonValues.EcgSettings = ecgSettings;
        }

        /// <summary>
        /// Copies every AdvanceFeature row into the shared dictionary by name. Only isEnable == 1
        /// counts as enabled, so 0, 2 or any other value stores false. If two rows share a name the
        /// later row wins, and dictionary entries whose names are not in the table are left as they
        /// were.
        /// </summary>
        public static void LoadAdvanceFeature()
        {
            var context = new FennemexEntities();
            foreach (var features in context.AdvanceFeature.ToList())
            {
                CommonValues.AdvancedFeatureSettings[features.name] = features.isEnable == 1;
            }
        }

        /// <summary>
        /// Writes the report as sections of Key=Value lines after stamping it through
        /// ExportReport.Apply. FileMode.Create overwrites any existing file.
        /// </summary>
        public static void ExportToIni(string fileName, ReportContent fennemex)
        {
            ExportReport.Apply(fennemex, DateTime.Now.ToString(ConfigIni.TimeFormatyyyyMMddHHmm, CultureInfo.InvariantCulture));

            patientInfo patient = fennemex.patientInfo;
            filterInfo filter = fennemex.filterInfo;
            diagnosisInfo diagnosis = fennemex.diagnosisInfo;
            baseInfo bInfo = fennemex.baseInfo;

            // The finally block closes the stream even when the StreamWriter or a report field
            // throws before the using block completes.
            Stream stream = new FileStream(fileName, FileMode.Create);
            try
            {
                using (StreamWriter sw = new StreamWriter(stream))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("[系统信息]");
                    sb.AppendFormat("File={0}", Path.GetFileNameWithoutExtension(fileName)).AppendLine();
                    sb.AppendLine();
                    sb.AppendLine("[基础信息]");
                    sb.AppendFormat("Version={0}", bInfo.version).AppendLine();
                    sb.AppendFormat("Computer={0}", Environment.MachineName).AppendLine();
                    sb.AppendFormat("CheckTime={0}", bInfo.checkTime).AppendLine();
                    sb.AppendFormat("EcgType={0}", bInfo.ecgType).AppendLine();
                    // A missing diagnosisData writes an empty EcgId rather than throwing.
                    sb.AppendFormat("EcgId={0}", fennemex.diagnosisData?.recordId).AppendLine();
                    // Only the exact string "M" yields True, so "m", "F" or null all give False.
                    sb.AppendFormat("IsMale={0}", patient.gender == "M").AppendLine();
                    sb.AppendFormat("Duration={0}", bInfo.second).AppendLine();
                    sb.AppendLine();
                    sb.AppendLine("[基本信息]");
                    sb.AppendFormat("Number={0}", patient.pid).AppendLine();
                    sb.AppendFormat("Name={0}", patient.name).AppendLine();
                    sb.AppendFormat("Age={0}", patient.age).AppendLine();
                    sb.AppendFormat("Sex={0}", patient.sex()).AppendLine();
                    sb.AppendFormat("Overread={0}", patient.overread()).AppendLine();
                    sb.AppendFormat("Department={0}", patient.department).AppendLine();
                    sb.AppendFormat("AgeU={0}", patient.ageU()).AppendLine();
                    sb.AppendFormat("Height={0}", patient.height).AppendLine();
                    sb.AppendFormat("Weight={0}", patient.weight).AppendLine();
                    sb.AppendLine();
                    sb.AppendLine("[滤波信息]");
                    sb.AppendFormat("Frequency={0}", filter.frequency).AppendLine();
                    sb.AppendFormat("ACFilter={0}", filter.aCFilter()).AppendLine();
                    sb.AppendFormat("Myoelectricity={0}", filter.myoelectricity).AppendLine();
                    sb.AppendLine();
                    sb.AppendLine("[心电参数]");
                    // Measurements go through the same formatting helper: interval values pass
                    // false, the three axes pass true, and RV5 and SV1 use the overload that also
                    // takes 3.
                    sb.AppendFormat("HR={0}", CommonFuns.GetTextForMeasureValue(diagnosis.hr, false)).AppendLine();
                    sb.AppendFormat("P={0}", CommonFuns.GetTextForMeasureValue(diagnosis.p, false)).AppendLine();
                    sb.AppendFormat("RR={0}", CommonFuns.GetTextForMeasureValue(diagnosis.rr, false)).AppendLine();
                    sb.AppendFormat("PR={0}", CommonFuns.GetTextForMeasureValue(diagnosis.pr, false)).AppendLine();
                    sb.AppendFormat("QRS={0}", CommonFuns.GetTextForMeasureValue(diagnosis.qrs, false)).AppendLine();
                    sb.AppendFormat("QT={0}", CommonFuns.GetTextForMeasureValue(diagnosis.qt, false)).AppendLine();
                    sb.AppendFormat("QTc={0}", CommonFuns.GetTextForMeasureValue(diagnosis.qtc, false)).AppendLine();
                    sb.AppendFormat("PAxis={0}", CommonFuns.GetTextForMeasureValue(diagnosis.pAxis, true)).AppendLine();
                    sb.AppendFormat("QRSAxis={0}", CommonFuns.GetTextForMeasureValue(diagnosis.qrsAxis, true)).AppendLine();
                    sb.AppendFormat("TAxis={0}", CommonFuns.GetTextForMeasureValue(diagnosis.tAxis, true)).AppendLine();
                    sb.AppendFormat("RV5={0}", CommonFuns.GetTextForMeasureValue(diagnosis.rv5, 3, true)).AppendLine();
                    sb.AppendFormat("SV1={0}", CommonFuns.GetTextForMeasureValue(diagnosis.sv1, 3, true)).AppendLine();
                    sb.AppendFormat("MinnesotaCode={0}", diagnosis.minnesotaCode).AppendLine();
                    // Each line break in the diagnosis text gets a FENNEMEX marker before it so
                    // the multi-line value can be told apart from the next key; a null diagnosis
                    // writes an empty value.
                    sb.AppendFormat("Diagnosis={0}", diagnosis.diagnosis?.Replace("\r\n", "FENNEMEX\r\n")).AppendLine();
                    sw.Write(sb.ToString());
                    sw.Close();
                }
            }
            finally
            {
                stream?.Close();
            }
        }

        /// <summary>
        /// Stamps the inner report, then serializes the whole wrapper with indentation and
        /// overwrites fileName with the result.
        /// </summary>
        public static void ExportToJson(string fileName, jsonFennemex jfennemex)
        {
            ExportReport.Apply(jfennemex.fennemex, DateTime.Now.ToString(ConfigIni.TimeFormatyyyyMMddHHmm, CultureInfo.InvariantCulture));
            var json = JsonConvert.SerializeObject(jfennemex, Formatting.Indented);

            Stream stream = new FileStream(fileName, FileMode.Create);
            try
            {
                using (StreamWriter sw = new StreamWriter(stream))
                {
                    sw.Write(json);
                    sw.Flush();
                }
            }
            finally
            {
                stream?.Close();
            }
        }

        /// <summary>
        /// Produces a one-page PDF holding srcImage. The document starts with a zero-size page and
        /// zero margins, and the real page size is set once the image dimensions are known.
        /// </summary>
        public static void ExportToPDF(string fileName, System.Drawing.Image srcImage)
        {
            PdfWriter writer = null;
            using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
            {
                using (var doc = new Document(new iTextSharp.text.Rectangle(0, 0), 0, 0, 0, 0))
                {
                    writer = PdfWriter.GetInstance(doc, fileStream);
                    doc.Open();

                    // The image reaches iText as PNG bytes from ToPngBytes, and its Width and
                    // Height become the page's dimensions in points.
                    var img = iTextSharp.text.Image.GetInstance(ToPngBytes(srcImage));
                    img.ScaleAbsolute(img.Width, img.Height);
                    // In iText a new page size applies only from the next page, so SetPageSize
                    // must come before NewPage. With zero margins, the image then fills the page
                    // exactly.
                    doc.SetPageSize(new iTextSharp.text.Rectangle(0, 0, img.Width, img.Height));
                    doc.NewPage();
                    doc.Add(img);
                }
            }
            // Runs after the using blocks, so the document has already been closed and the file
            // written when the writer is disposed.
            writer?.Dispose();
        }

        /// <summary>
        /// Writes one page per stream, in list order, and each page takes the size of its own
        /// image. This method does not dispose the MemoryStreams, so the caller still owns them.
        /// </summary>
        public static void ExportToPDF(string fileName, List<MemoryStream> streamList)
        {
            PdfWriter writer;
            using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
            using (var doc = new Document(new iTextSharp.text.Rectangle(0, 0), 0, 0, 0, 0))
            {
                writer = PdfWriter.GetInstance(doc, fileStream);
                doc.Open();
                foreach (MemoryStream stream in streamList)
                {
                    // Each System.Drawing image is disposed once its PNG bytes are taken, while
                    // the MemoryStream it was read from stays open.
                    using (System.Drawing.Image img = System.Drawing.Image.FromStream(stream))
                    {
                        var iimg = iTextSharp.text.Image.GetInstance(ToPngBytes(img));
                        // The page size is set again for every image, so pages in one file can
                        // each have a different size.
                        doc.SetPageSize(new iTextSharp.text.Rectangle(0, 0, iimg.Width, iimg.Height));
                        doc.NewPage();
                        doc.Add(iimg);
                    }
                }
            }
            writer?.Dispose();
        }
    }
}
