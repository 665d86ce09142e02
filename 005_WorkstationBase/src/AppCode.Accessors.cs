/*
 * Gives the rest of AppCode a set of static, untyped adapters. Each method takes its operands as
 * object, casts them to one concrete type and performs a single field access or library call, so
 * callers can carry values as object and still reach report, settings, XML, JSON, PDF and DICOM
 * members. No method keeps state between calls; the shared values read are static ones such as the
 * login user, the entities instance and the encodings. A wrong runtime type fails at the cast with
 * InvalidCastException, while a null reference passes the cast and only fails where a member is
 * used on it. Value-typed operands are declared with their real types, so they are not boxed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Utilities;
using Microsoft.Win32;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using static Fennemex.Common.TORTEFENParseUtils;
namespace Workstation.Base
{
    public partial class AppCode
    {
        /// <summary>
        /// Path.GetDirectoryName returns null for a null path or for a root such as "C:\", so
        /// callers get null rather than an empty string there; "C:\data\a.ecg" gives "C:\data".
        /// </summary>
        internal static object GetDirectoryName(object a)
        {
            return Path.GetDirectoryName((string)a);
        }

        /// <summary>
        /// Each report setter assigns through a cast: a non-string value throws
        /// InvalidCastException before the field changes, while null is stored as is.
        /// </summary>
        internal static void SetReportPid(object a, object b)
        {
            ((ecgreport)a).pid = (string)b;
        }

        internal static void SetReportName(object a, object b)
        {
            ((ecgreport)a).name = (string)b;
        }

        internal static void SetReportGender(object a, object b)
        {
            ((ecgreport)a).gender = (string)b;
        }

        internal static void SetReportAgeUnit(object a, object b)
        {
            ((ecgreport)a).ageUnit = (string)b;
        }

        internal static void SetReportExaminationDept(object a, object b)
        {
            ((ecgreport)a).examinationDept = (string)b;
        }

        internal static void SetReportRace(object a, object b)
        {
            ((ecgreport)a).race = (string)b;
        }

        internal static void SetReportFilePath(object a, object b)
        {
            ((ecgreport)a).filePath = (string)b;
        }

        /// <summary>
        /// Reads the static user.Loginer at call time, so the result is whatever was last assigned
        /// there.
        /// </summary>
        internal static object GetLoginUser()
        {
            return user.Loginer;
        }

        internal static object GetUserName(object a)
        {
            return ((user)a).username;
        }

        /// <summary>
        /// Trim removes only leading and trailing white space, so "  12 " becomes "12"; a null
        /// argument casts to null and then throws NullReferenceException.
        /// </summary>
        internal static object TrimString(object a)
        {
            return ((string)a).Trim();
        }

        internal static void SetDiagnosisMinnesotaCode(object a, object b)
        {
            ((ecgdiagnosis)a).minnesotaCode = (string)b;
        }

        internal static void SetDiagnosisDoctor(object a, object b)
        {
            ((ecgdiagnosis)a).diagnosticDoctor = (string)b;
        }

        internal static void SetDiagnosisLoginUser(object a, object b)
        {
            ((ecgdiagnosis)a).loginUser = (string)b;
        }

        /// <summary>
        /// The lead system arrives typed as Tissues, so only the target object is cast.
        /// </summary>
        internal static void SetFileInfoLeadSystem(object a, Tissues b)
        {
            ((EcgFileInfo)a).LeadSystem = b;
        }

        internal static void SetFileInfoFileTime(object a, object b)
        {
            ((EcgFileInfo)a).FileTime = (string)b;
        }

        /// <summary>
        /// Integer and floating parameters in these setters are typed, so a caller holding a boxed
        /// value must unbox it to exactly that type first, e.g. a boxed long cannot be unboxed as
        /// int.
        /// </summary>
        internal static void SetFileInfoMachineType(object a, int b)
        {
            ((EcgFileInfo)a).MachineType = b;
        }

        internal static void SetFileInfoDeviceSN(object a, object b)
        {
            ((EcgFileInfo)a).DeviceSN = (string)b;
        }

        internal static void SetFileInfoDeviceTypeName(object a, object b)
        {
            ((EcgFileInfo)a).DeviceTypeName = (string)b;
        }

        internal static void SetFileInfoAcquisitionDuration(object a, int b)
        {
            ((EcgFileInfo)a).AcquisitionDuration = b;
        }

        /// <summary>
        /// The third argument decides ties: with 0 digits, 2.5 becomes 2 under ToEven and 3 under
        /// AwayFromZero. Doubles such as 2.675 are not stored exactly, so a value that looks like a
        /// midpoint may not round as one.
        /// </summary>
        internal static double RoundValue(double a, int b, MidpointRounding c)
        {
            return Math.Round(a, b, c);
        }

        internal static void SetFileInfoBaseLine(object a, double b)
        {
            ((EcgFileInfo)a).BaseLine = b;
        }

        internal static void SetFileInfoMyoelect(object a, int b)
        {
            ((EcgFileInfo)a).Myoelect = b;
        }

        internal static void SetFileInfoSamplingRate(object a, int b)
        {
            ((EcgFileInfo)a).SamplingRate = b;
        }

        internal static void SetFileInfoRhyIndex(object a, int b)
        {
            ((EcgFileInfo)a).RhyIndex = b;
        }

        /// <summary>
        /// A non-array second argument throws InvalidCastException here, before
        /// TORTEFENParseUtils.GetOpt is reached.
        /// </summary>
        internal static object GetEcgOption(object a, object b)
        {
            return TORTEFENParseUtils.GetOpt((string)a, (byte[])b);
        }

        internal static void SetFileInfoSingleRhythm(object a, int b)
        {
            ((EcgFileInfo)a).SingleRhythm = b;
        }

        internal static void SetFileInfoThreeRhythm2(object a, int b)
        {
            ((EcgFileInfo)a).ThreeRhythm2 = b;
        }

        internal static void SetFileInfoThreeRhythm3(object a, int b)
        {
            ((EcgFileInfo)a).ThreeRhythm3 = b;
        }

        internal static void SetFileInfoGain(object a, float b)
        {
            ((EcgFileInfo)a).Gain = b;
        }

        internal static void SetFileInfoPaperSpeed(object a, float b)
        {
            ((EcgFileInfo)a).PaperSpeed = b;
        }

        internal static void SetFileInfoLayoutIndex(object a, int b)
        {
            ((EcgFileInfo)a).layoutIndex = b;
        }

        /// <summary>
        /// The byte array is handed to TORTEFENParseUtils.AddTagData as the same reference; nothing
        /// is copied in this wrapper.
        /// </summary>
        internal static void AddEcgTagData(object a, object b, object c)
        {
            TORTEFENParseUtils.AddTagData((TORTEFENFileInfo)a, (string)b, (byte[])c);
        }

        internal static object GetSampleOutputPath(object a)
        {
            return ((SampleSettings)a).OutputPath;
        }

        /// <summary>
        /// Directory.Exists returns false instead of throwing for null, empty or malformed paths
        /// and for paths the process cannot read, so false does not prove the directory is absent.
        /// </summary>
        internal static bool DirectoryExists(object a)
        {
            return Directory.Exists((string)a);
        }

        internal static object GetInvariantCulture()
        {
            return CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// With the culture from GetInvariantCulture the parse does not depend on the machine's
        /// regional settings; unreadable text throws FormatException and null throws
        /// ArgumentNullException.
        /// </summary>
        internal static DateTime ParseDateTime(object a, object b)
        {
            return DateTime.Parse((string)a, (IFormatProvider)b);
        }

        internal static int GetSettingsEmg(object a)
        {
            return ((EcgSettings)a).EcgEMG;
        }

        internal static int GetSettingsFrequency(object a)
        {
            return ((EcgSettings)a).EcgFrequency;
        }

        /// <summary>
        /// C# picks the SetOpt overload from the static type of the value at compile time, so these
        /// four wrappers plus SetEcgOptionBytes each fix one type (string, int, DateTime, float,
        /// byte array). The same key can therefore be written in a different representation
        /// depending on which wrapper the caller picks.
        /// </summary>
        internal static void SetEcgOptionString(object a, object b, object c)
        {
            TORTEFENParseUtils.SetOpt((TORTEFENFileInfo)a, (string)b, (string)c);
        }

        internal static void SetEcgOptionInt(object a, object b, int c)
        {
            TORTEFENParseUtils.SetOpt((TORTEFENFileInfo)a, (string)b, c);
        }

        internal static void SetEcgOptionDateTime(object a, object b, DateTime c)
        {
            TORTEFENParseUtils.SetOpt((TORTEFENFileInfo)a, (string)b, c);
        }

        internal static void SetEcgOptionFloat(object a, object b, float c)
        {
            TORTEFENParseUtils.SetOpt((TORTEFENFileInfo)a, (string)b, c);
        }

        internal static float GetWaveScanSpeed(object a)
        {
            return ((WaveSettings)a).ScanSpeed;
        }

        internal static object GetSampleWaveSettingInfo(object a)
        {
            return ((SampleSettings)a).WaveSettingInfo;
        }

        internal static int GetSampleLeadMode(object a)
        {
            return ((SampleSettings)a).LeadMode;
        }

        /// <summary>
        /// Null and "" both count as empty here, but a string of spaces does not.
        /// </summary>
        internal static bool IsNullOrEmptyString(object a)
        {
            return string.IsNullOrEmpty((string)a);
        }

        internal static int GetSampleSingleRhythm(object a)
        {
            return ((SampleSettings)a).SingleRhythm;
        }

        internal static int GetSampleThreeRhythm2(object a)
        {
            return ((SampleSettings)a).ThreeRhythm2;
        }

        internal static int GetSampleThreeRhythm3(object a)
        {
            return ((SampleSettings)a).ThreeRhythm3;
        }

        internal static int GetSamplePaceOn(object a)
        {
            return ((SampleSettings)a).PaceOn;
        }

        /// <summary>
        /// ProductVersion comes from the entry assembly's version information, and ExecutablePath
        /// is the full path including the file name, so GetDirectoryName turns it into the program
        /// folder.
        /// </summary>
        internal static object GetProductVersion()
        {
            return Application.ProductVersion;
        }

        internal static object GetExecutablePath()
        {
            return Application.ExecutablePath;
        }

        internal static EcgDeviceType GetSettingsDeviceType(object a)
        {
            return ((EcgSettings)a).DeviceType;
        }

        internal static object GetSettingsBluetoothSN(object a)
        {
            return ((EcgSettings)a).BluetoothSN;
        }

        internal static object GetSettingsImacSN(object a)
        {
            return ((EcgSettings)a).ImacSN;
        }

        internal static object GetReportName(object a)
        {
            return ((ecgreport)a).name;
        }

        internal static object GetReportBirthdate(object a)
        {
            return ((ecgreport)a).birthdate;
        }

        internal static int GetSampleSamplingDuration(object a)
        {
            return ((SampleSettings)a).SamplingDuration;
        }

        /// <summary>
        /// The cast happens before ConvertECGFileDataToBytes is called, so a wrong argument type
        /// fails here rather than inside the conversion.
        /// </summary>
        internal static object ConvertFileDataToBytes(object a)
        {
            return ConvertECGFileDataToBytes((TORTEFENFileInfo)a);
        }

        /// <summary>
        /// Writes d bytes starting at offset c of the array; c + d beyond the array length throws
        /// ArgumentException, and buffered streams may hold the data until FlushStream or disposal.
        /// </summary>
        internal static void WriteStream(object a, object b, int c, int d)
        {
            ((Stream)a).Write((byte[])b, c, d);
        }

        internal static void FlushStream(object a)
        {
            ((Stream)a).Flush();
        }

        internal static void CreateLog(object a, object b, bool c)
        {
            Logger.CreateLog((Exception)a, (string)b, c);
        }

        internal static void SetUploadFileName(object a, object b)
        {
            ((Fennemex.Utilities.UploadFile)a).Name = (string)b;
        }

        internal static void SetUploadFileContentType(object a, object b)
        {
            ((Fennemex.Utilities.UploadFile)a).ContentType = (string)b;
        }

        /// <summary>
        /// File.Open returns an open FileStream that is not disposed here, so the caller owns it;
        /// FileShare decides what other handles may do while it stays open.
        /// </summary>
        internal static object OpenFile(object a, FileMode b, FileAccess c, FileShare d)
        {
            return File.Open((string)a, b, c, d);
        }

        /// <summary>
        /// The stream reference itself is stored, so disposing it elsewhere also closes the upload
        /// object's Stream.
        /// </summary>
        internal static void SetUploadFileStream(object a, object b)
        {
            ((Fennemex.Utilities.UploadFile)a).Stream = (Stream)b;
        }

        /// <summary>
        /// Without a target type, DeserializeObject returns a JObject for a JSON object, a JArray
        /// for an array and a JValue for a scalar; GetJObjectValue's cast succeeds only in the
        /// first case.
        /// </summary>
        internal static object DeserializeJson(object a)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject((string)a);
        }

        /// <summary>
        /// The JObject indexer returns null for a missing property rather than throwing, and the
        /// JToken it returns still needs converting.
        /// </summary>
        internal static object GetJObjectValue(object a, object b)
        {
            return ((Newtonsoft.Json.Linq.JObject)a)[(string)b];
        }

        internal static object GetDataContent(object a)
        {
            return ((ECGData)a).Content;
        }

        internal static int GetContentSize(object a)
        {
            return ((ECGContent)a).Size;
        }

        internal static object GetFileInfoMarks(object a)
        {
            return ((TORTEFENFileInfo)a).Marks;
        }

        internal static void SetMarksCatalogCount(object a, int b)
        {
            ((ECGMarks)a).Catalog_count = b;
        }

        internal static object GetDataCatalog(object a)
        {
            return ((ECGData)a).Catalog;
        }

        internal static void SetCatalogPages(object a, int b)
        {
            ((ECGCatalog)a).Pages = b;
        }

        internal static int GetCatalogChapter(object a)
        {
            return ((ECGCatalog)a).Chapter;
        }

        internal static object IntToBytes(int a)
        {
            return ByteUtils.IntToBytes(a);
        }

        /// <summary>
        /// Copies e elements from index b of a into c from index d. Overlapping ranges in the same
        /// array are copied correctly, and element types that cannot be converted throw
        /// ArrayTypeMismatchException; CopyArrayLong does the same with 64-bit indices.
        /// </summary>
        internal static void CopyArray(object a, int b, object c, int d, int e)
        {
            Array.Copy((Array)a, b, (Array)c, d, e);
        }

        internal static int GetCatalogPages(object a)
        {
            return ((ECGCatalog)a).Pages;
        }

        internal static object GetContentData(object a)
        {
            return ((ECGContent)a).Data;
        }

        internal static void CopyArrayLong(object a, long b, object c, long d, long e)
        {
            Array.Copy((Array)a, b, (Array)c, d, e);
        }

        /// <summary>
        /// Each call creates a new MD5 instance; it is IDisposable and not disposed here, so the
        /// caller must release it.
        /// </summary>
        internal static object CreateMd5()
        {
            return System.Security.Cryptography.MD5.Create();
        }

        /// <summary>
        /// Hashes the whole array in one call; an MD5 digest is always 16 bytes, whatever the input
        /// length.
        /// </summary>
        internal static object ComputeHash(object a, object b)
        {
            return ((System.Security.Cryptography.HashAlgorithm)a).ComputeHash((byte[])b);
        }

        /// <summary>
        /// An index below 0 or at or beyond Length throws IndexOutOfRangeException.
        /// </summary>
        internal static char GetCharAt(object a, int b)
        {
            return ((string)a)[b];
        }

        internal static void SetMarksMd5(object a, object b)
        {
            ((ECGMarks)a).Md5 = (string)b;
        }

        internal static object GetMarksMarks(object a)
        {
            return ((ECGMarks)a).Marks;
        }

        /// <summary>
        /// Encoding.UTF8 turns "é" into two bytes, and its GetBytes adds no byte order mark, so
        /// GetEncodingBytes returns only the text's bytes.
        /// </summary>
        internal static object GetUtf8Encoding()
        {
            return System.Text.Encoding.UTF8;
        }

        internal static object GetMarksMd5(object a)
        {
            return ((ECGMarks)a).Md5;
        }

        internal static object GetEncodingBytes(object a, object b)
        {
            return ((System.Text.Encoding)a).GetBytes((string)b);
        }

        internal static void SetEcgOptionBytes(object a, object b, object c)
        {
            TORTEFENParseUtils.SetOpt((TORTEFENFileInfo)a, (string)b, (byte[])c);
        }

        /// <summary>
        /// Evaluates an XPath expression relative to the node and returns the first match, or null
        /// when nothing matches; an invalid expression throws XPathException.
        /// </summary>
        internal static object SelectSingleNode(object a, object b)
        {
            return ((XmlNode)a).SelectSingleNode((string)b);
        }

        internal static XmlNodeType GetNodeType(object a)
        {
            return ((XmlNode)a).NodeType;
        }

        internal static uint GetStringHash(object a)
        {
            return StringHashHelper.ComputeStringHash((string)a);
        }

        /// <summary>
        /// InnerText joins the text of the node and all its descendants, whereas GetNodeValue
        /// returns Value, which is null for element and document nodes.
        /// </summary>
        internal static object GetInnerText(object a)
        {
            return ((XmlNode)a).InnerText;
        }

        /// <summary>
        /// string.Equals compares ordinally and case-sensitively; a null first argument throws
        /// NullReferenceException, while a null second one yields false.
        /// </summary>
        internal static bool StringEquals(object a, object b)
        {
            return ((string)a).Equals((string)b);
        }

        /// <summary>
        /// Convert.ToInt32(string) returns 0 for null but throws FormatException for "" or "1x",
        /// and OverflowException outside the Int32 range; surrounding white space is accepted.
        /// </summary>
        internal static int ToInt32(object a)
        {
            return Convert.ToInt32((string)a);
        }

        /// <summary>
        /// FromHtml accepts "#RRGGBB" such as "#FF0000" for red, the three-digit "#RGB" form and
        /// named colors; an empty string yields Color.Empty.
        /// </summary>
        internal static Color ColorFromHtml(object a)
        {
            return ColorTranslator.FromHtml((string)a);
        }

        internal static void SetLeadModeInfoLeadMode(object a, int b)
        {
            ((LeadModeInfo)a).LeadMode = b;
        }

        internal static void SetLeadModeInfoLayoutIndex(object a, int b)
        {
            ((LeadModeInfo)a).LayoutIndex = b;
        }

        /// <summary>
        /// The array reference replaces the whole LeadModesInfo, so later edits to that array show
        /// through the settings.
        /// </summary>
        internal static void SetSettingsLeadModesInfo(object a, object b)
        {
            ((EcgSettings)a).LeadModesInfo = (LeadModeInfo[])b;
        }

        internal static object GetAbsolutePath(object a, bool b, bool c)
        {
            return PubFuns.GetAbsolutePath((string)a, b, c);
        }

        /// <summary>
        /// Reads the whole file into memory, honoring a UTF-8, UTF-16 or UTF-32 byte order mark and
        /// otherwise decoding as UTF-8.
        /// </summary>
        internal static object ReadAllText(object a)
        {
            return File.ReadAllText((string)a);
        }

        internal static object GetSettingsExportPath(object a)
        {
            return ((EcgSettings)a).ExportPath;
        }

        internal static object GetSettingsHisExportPath(object a)
        {
            return ((EcgSettings)a).HisExportPath;
        }

        internal static object GetEntitiesInstance()
        {
            return FennemexEntities.Instance;
        }

        /// <summary>
        /// DateTime.Now is local time, so values taken from it shift with the machine's time zone
        /// and daylight saving.
        /// </summary>
        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }

        internal static void SetReportContentCreateTime(object a, object b)
        {
            ((ReportContent)a).createTime = (string)b;
        }

        internal static object GetReportContentFilterInfo(object a)
        {
            return ((ReportContent)a).filterInfo;
        }

        internal static object GetReportContentDiagnosisInfo(object a)
        {
            return ((ReportContent)a).diagnosisInfo;
        }

        /// <summary>
        /// AppendLine, AppendFormat and AppendEmptyLine return the same StringBuilder so calls can
        /// be chained, and each line ends with Environment.NewLine.
        /// </summary>
        internal static object AppendLine(object a, object b)
        {
            return ((StringBuilder)a).AppendLine((string)b);
        }

        internal static object GetReportContentCreateTime(object a)
        {
            return ((ReportContent)a).createTime;
        }

        /// <summary>
        /// Because c is typed object, the AppendFormat(string, object) overload is chosen even when
        /// c is an object array. The array then fills {0} as a single value, and a "{1}" in the
        /// format throws FormatException.
        /// </summary>
        internal static object AppendFormat(object a, object b, object c)
        {
            return ((StringBuilder)a).AppendFormat((string)b, c);
        }

        internal static object AppendEmptyLine(object a)
        {
            return ((StringBuilder)a).AppendLine();
        }

        internal static object GetBaseInfoDeviceId(object a)
        {
            return ((baseInfo)a).deviceId;
        }

        internal static int GetBaseInfoEcgLead(object a)
        {
            return ((baseInfo)a).ecgLead;
        }

        internal static int GetBaseInfoSample(object a)
        {
            return ((baseInfo)a).sample;
        }

        internal static int GetBaseInfoSecond(object a)
        {
            return ((baseInfo)a).second;
        }

        internal static object GetPatientAgeUnit(object a)
        {
            return ((patientInfo)a).ageUnit;
        }

        internal static object GetPatientGender(object a)
        {
            return ((patientInfo)a).gender;
        }

        internal static object GetPatientBedNo(object a)
        {
            return ((patientInfo)a).bedNo;
        }

        internal static double GetFilterBaseline(object a)
        {
            return ((filterInfo)a).baseline;
        }

        /// <summary>
        /// Replace throws ArgumentException for an empty search string and ArgumentNullException
        /// for null, while a null replacement removes each occurrence.
        /// </summary>
        internal static object ReplaceString(object a, object b, object c)
        {
            return ((string)a).Replace((string)b, (string)c);
        }

        internal static void WriteLine(object a, object b)
        {
            ((TextWriter)a).WriteLine((string)b);
        }

        internal static void SetWaveformSize(object a, int value)
        {
            ((waveformInfo)a).size = value;
        }

        /// <summary>
        /// Base64 turns every 3 bytes into 4 characters, padding with '=', so 10 bytes become 16
        /// characters.
        /// </summary>
        internal static object ToBase64String(object a)
        {
            return Convert.ToBase64String((byte[])a);
        }

        internal static void SetWaveformData(object a, object b)
        {
            ((waveformInfo)a).data = (string)b;
        }

        internal static void SetReportContentWaveformInfo(object a, object b)
        {
            ((ReportContent)a).waveformInfo = (waveformInfo)b;
        }

        /// <summary>
        /// Adding an empty prefix with an empty namespace is the usual way to stop XmlSerializer
        /// from writing xsi and xsd declarations; the collection passed to SerializeXml decides
        /// which prefixes appear.
        /// </summary>
        internal static void AddXmlNamespace(object a, object b, object c)
        {
            ((System.Xml.Serialization.XmlSerializerNamespaces)a).Add((string)b, (string)c);
        }

        /// <summary>
        /// Serialize writes into the TextWriter but leaves it open; CloseWriter closes it, which
        /// for file-backed writers also flushes the pending text.
        /// </summary>
        internal static void SerializeXml(object a, object b, object c, object d)
        {
            ((System.Xml.Serialization.XmlSerializer)a).Serialize((TextWriter)b, c, (System.Xml.Serialization.XmlSerializerNamespaces)d);
        }

        internal static void CloseWriter(object a)
        {
            ((TextWriter)a).Close();
        }

        /// <summary>
        /// Formatting.Indented puts each property on its own line, while Formatting.None writes
        /// compact JSON on a single line.
        /// </summary>
        internal static object SerializeJson(object a, Newtonsoft.Json.Formatting b)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(a, b);
        }

        /// <summary>
        /// The writer has to be attached with GetInstance before OpenDocument, because iTextSharp
        /// writes only through the listeners that are present when the document opens.
        /// </summary>
        internal static object GetPdfWriter(object a, object b)
        {
            return iTextSharp.text.pdf.PdfWriter.GetInstance((iTextSharp.text.Document)a, (Stream)b);
        }

        internal static void OpenDocument(object a)
        {
            ((iTextSharp.text.Document)a).Open();
        }

        internal static object GetBmpFormat()
        {
            return System.Drawing.Imaging.ImageFormat.Bmp;
        }

        /// <summary>
        /// Re-encodes the image in memory in the given format, e.g. GetBmpFormat, and lets
        /// iTextSharp read those bytes as a PDF image.
        /// </summary>
        internal static object GetPdfImage(object a, object b)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ((Image)a).Save(ms, (System.Drawing.Imaging.ImageFormat)b);
                // ToArray copies the bytes out, so the iTextSharp image stays valid after the
                // using block disposes the stream, even though the return sits inside it.
                return iTextSharp.text.Image.GetInstance(ms.ToArray());
            }
        }

        internal static float GetRectangleWidth(object a)
        {
            return ((iTextSharp.text.Rectangle)a).Width;
        }

        internal static float GetRectangleHeight(object a)
        {
            return ((iTextSharp.text.Rectangle)a).Height;
        }

        /// <summary>
        /// ScaleToFit keeps the aspect ratio: a 1000 by 500 image fitted into 500 by 500 becomes
        /// 500 by 250.
        /// </summary>
        internal static void ScaleImageToFit(object a, float b, float c)
        {
            ((iTextSharp.text.Image)a).ScaleToFit(b, c);
        }

        /// <summary>
        /// SetPageSize applies from the next page on, so it must come before NewDocumentPage for
        /// that page to get the size; NewPage returns false and adds nothing while the current page
        /// is still empty.
        /// </summary>
        internal static bool SetDocumentPageSize(object a, object b)
        {
            return ((iTextSharp.text.Document)a).SetPageSize((iTextSharp.text.Rectangle)b);
        }

        internal static bool NewDocumentPage(object a)
        {
            return ((iTextSharp.text.Document)a).NewPage();
        }

        internal static void DisposeWriter(object a)
        {
            ((iTextSharp.text.DocWriter)a).Dispose();
        }

        internal static int GetFilterMyoelectricity(object a)
        {
            return ((filterInfo)a).myoelectricity;
        }

        internal static int GetFilterFrequency(object a)
        {
            return ((filterInfo)a).frequency;
        }

        /// <summary>
        /// string.Concat over an object array writes null elements as empty and others through
        /// ToString, so { "a", null, 3 } becomes "a3".
        /// </summary>
        internal static object ConcatObjects(object a)
        {
            return string.Concat((object[])a);
        }

        /// <summary>
        /// Takes c characters starting at index b, so "abcdef" with 2 and 3 gives "cde"; b + c
        /// beyond Length throws ArgumentOutOfRangeException.
        /// </summary>
        internal static object SubstringRange(object a, int b, int c)
        {
            return ((string)a).Substring(b, c);
        }

        /// <summary>
        /// As with AppendFormat, b is passed as a single object, so only {0} can be filled.
        /// </summary>
        internal static object FormatString(object a, object b)
        {
            return string.Format((string)a, b);
        }

        /// <summary>
        /// Encoding.Default depends on the runtime; on .NET Framework it is the system's active
        /// code page, so its bytes for non-ASCII text can differ from UTF8 for the same string.
        /// </summary>
        internal static object GetDefaultEncoding()
        {
            return System.Text.Encoding.Default;
        }

        internal static object GetPatientBirthdate(object a)
        {
            return ((patientInfo)a).birthdate;
        }

        /// <summary>
        /// Builds a UID under the 2.25 root from a freshly generated UUID, so each call yields a
        /// different value.
        /// </summary>
        internal static object GenerateDicomUid()
        {
            return Dicom.DicomUIDGenerator.GenerateDerivedFromUUID();
        }

        internal static object GetPatientDepartment(object a)
        {
            return ((patientInfo)a).department;
        }

        /// <summary>
        /// Add takes the items as an array and returns the same dataset, which allows chained
        /// additions.
        /// </summary>
        internal static object AddDicomItems(object a, object b)
        {
            return ((Dicom.DicomDataset)a).Add((Dicom.DicomItem[])b);
        }

        internal static void SetCodeSchemeDesignator(object a, object b)
        {
            ((CodeSequence)a).codeSchemeDesignator = (string)b;
        }

        internal static void SetCodeSchemeVersion(object a, object b)
        {
            ((CodeSequence)a).codeSchemeVersion = (string)b;
        }

        internal static void SetMeasure1Unit(object a, object b)
        {
            ((EcgMeasure1)a).measureUnit = (CodeSequence)b;
        }

        internal static void SetMeasure1ConceptName(object a, object b)
        {
            ((EcgMeasure1)a).conceptName = (CodeSequence)b;
        }

        /// <summary>
        /// The ushort array is stored by reference, and GetMeasure1Channels returns that same
        /// array, so editing it later changes the measurement.
        /// </summary>
        internal static void SetMeasure1Channels(object a, object b)
        {
            ((EcgMeasure1)a).referencedWaveformChannels = (ushort[])b;
        }

        internal static object GetMeasure1Channels(object a)
        {
            return ((EcgMeasure1)a).referencedWaveformChannels;
        }

        internal static void SetMeasure1AnnotationGroupNumber(object a, ushort value)
        {
            ((EcgMeasure1)a).annotationGroupNumber = value;
        }

        internal static object GetMeasure1Unit(object a)
        {
            return ((EcgMeasure1)a).measureUnit;
        }

        internal static void SetCodeMeaning(object a, object b)
        {
            ((CodeSequence)a).codeMeaning = (string)b;
        }

        internal static void SetCodeValue(object a, object b)
        {
            ((CodeSequence)a).codeValue = (string)b;
        }

        internal static object GetMeasure1ConceptName(object a)
        {
            return ((EcgMeasure1)a).conceptName;
        }

        internal static void SetMeasure1NumericValue(object a, object b)
        {
            ((EcgMeasure1)a).numericValue = (string)b;
        }

        /// <summary>
        /// string.Concat(object, object) treats null as empty, so ("QT", null) gives "QT" and (1,
        /// 2) gives "12".
        /// </summary>
        internal static object ConcatTwo(object a, object b)
        {
            return string.Concat(a, b);
        }

        internal static void SetMeasure2ConceptName(object a, object b)
        {
            ((EcgMeasure2)a).conceptName = (CodeSequence)b;
        }

        internal static void SetMeasure2Channels(object a, object b)
        {
            ((EcgMeasure2)a).referencedWaveformChannels = (ushort[])b;
        }

        internal static object GetMeasure2Channels(object a)
        {
            return ((EcgMeasure2)a).referencedWaveformChannels;
        }

        internal static void SetMeasure2TemporalRangeType(object a, object b)
        {
            ((EcgMeasure2)a).temporalRangeType = (string)b;
        }

        internal static void SetMeasure2SamplePositions(object a, object b)
        {
            ((EcgMeasure2)a).referencedSamplePositions = (string)b;
        }

        internal static object GetMeasure2ConceptName(object a)
        {
            return ((EcgMeasure2)a).conceptName;
        }

        /// <summary>
        /// The cast to EcgMeasure1 runs first, so a wrong argument fails here before
        /// writeEcgMeasure1 starts.
        /// </summary>
        internal static object WriteMeasure1(object a)
        {
            return writeEcgMeasure1((EcgMeasure1)a);
        }

        /// <summary>
        /// ToArray copies the list into a new array, so items added to the list afterwards do not
        /// appear in it.
        /// </summary>
        internal static object DatasetListToArray(object a)
        {
            return ((System.Collections.Generic.List<Dicom.DicomDataset>)a).ToArray();
        }

        internal static object GetDiagnosisText(object a)
        {
            return ((diagnosisInfo)a).diagnosis;
        }

        internal static void SetWaveformSource(object a, object b)
        {
            ((EcgWaveform)a).source = (CodeSequence)b;
        }

        internal static void SetWaveformSensitivityUnits(object a, object b)
        {
            ((EcgWaveform)a).sensitivityUnits = (CodeSequence)b;
        }

        internal static void SetWaveformSensitivity(object a, object b)
        {
            ((EcgWaveform)a).sensitivity = (string)b;
        }

        internal static void SetWaveformCorrectionFactor(object a, object b)
        {
            ((EcgWaveform)a).sensitivityCorrectionFactor = (string)b;
        }

        internal static void SetWaveformBitsStored(object a, object b)
        {
            ((EcgWaveform)a).bitsStored = (string)b;
        }

        internal static object GetWaveformSource(object a)
        {
            return ((EcgWaveform)a).source;
        }

        /// <summary>
        /// Both arguments are cast before writeEcgOriginalInfo runs, in the order waveform, then
        /// report content.
        /// </summary>
        internal static object WriteOriginalInfo(object a, object b)
        {
            return writeEcgOriginalInfo((EcgWaveform)a, (ReportContent)b);
        }

        internal static object UShortListToArray(object a)
        {
            return ((System.Collections.Generic.List<ushort>)a).ToArray();
        }

        internal static void SaveDicomFile(object a, object b, object c)
        {
            ((Dicom.DicomFile)a).Save((string)b, (Dicom.IO.Writer.DicomWriteOptions)c);
        }

        internal static object GetCodeValue(object a)
        {
            return ((CodeSequence)a).codeValue;
        }

        internal static object GetCodeSchemeDesignator(object a)
        {
            return ((CodeSequence)a).codeSchemeDesignator;
        }

        internal static object GetCodeSchemeVersion(object a)
        {
            return ((CodeSequence)a).codeSchemeVersion;
        }

        internal static object GetCodeMeaning(object a)
        {
            return ((CodeSequence)a).codeMeaning;
        }

        internal static object GetWaveformSensitivityUnits(object a)
        {
            return ((EcgWaveform)a).sensitivityUnits;
        }

        internal static object GetWaveformSensitivity(object a)
        {
            return ((EcgWaveform)a).sensitivity;
        }

        internal static object GetWaveformCorrectionFactor(object a)
        {
            return ((EcgWaveform)a).sensitivityCorrectionFactor;
        }

        internal static object GetWaveformSampleSkew(object a)
        {
            return ((EcgWaveform)a).sampleSkew;
        }

        internal static object GetWaveformBitsStored(object a)
        {
            return ((EcgWaveform)a).bitsStored;
        }

        internal static object GetMeasure1NumericValue(object a)
        {
            return ((EcgMeasure1)a).numericValue;
        }

        internal static object GetMeasure2TemporalRangeType(object a)
        {
            return ((EcgMeasure2)a).temporalRangeType;
        }

        internal static object GetMeasure2SamplePositions(object a)
        {
            return ((EcgMeasure2)a).referencedSamplePositions;
        }

        internal static ushort GetMeasure2AnnotationGroupNumber(object a)
        {
            return ((EcgMeasure2)a).annotationGroupNumber;
        }

        internal static object ParseSchemaMt()
        {
            return SchemaMtParse();
        }

        /// <summary>
        /// FirstChild is null for a node without children; when a document starts with an XML
        /// declaration, its first child is that declaration, not the root element.
        /// </summary>
        internal static object GetFirstChild(object a)
        {
            return ((XmlNode)a).FirstChild;
        }

        internal static void SetXmlDeclaration(object a, object b)
        {
            EcgToHL7.SetXmlDeclaration((XmlNode)a, (SchemaMT)b);
        }

        /// <summary>
        /// DocumentElement is the root element, or null while the document has none.
        /// </summary>
        internal static object GetDocumentElement(object a)
        {
            return ((XmlDocument)a).DocumentElement;
        }

        /// <summary>
        /// Attributes is null for nodes other than elements, so GetAttribute on its result throws
        /// NullReferenceException; for elements the indexer returns null for a missing name.
        /// </summary>
        internal static object GetAttributes(object a)
        {
            return ((XmlNode)a).Attributes;
        }

        internal static object GetAttribute(object a, object b)
        {
            return ((XmlAttributeCollection)a)[(string)b];
        }

        /// <summary>
        /// Compares with the current culture and returns -1 when b is absent; for "ns:Name" and ":"
        /// the result is 2, and SubstringFrom at 3 then gives "Name".
        /// </summary>
        internal static int LastIndexOfString(object a, object b)
        {
            return ((string)a).LastIndexOf((string)b);
        }

        /// <summary>
        /// An index equal to Length returns "", while a negative or larger index throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static object SubstringFrom(object a, int b)
        {
            return ((string)a).Substring(b);
        }

        internal static object GetNodeValue(object a)
        {
            return ((XmlNode)a).Value;
        }

        /// <summary>
        /// Clear empties the list but keeps the same instance and capacity, so every holder of the
        /// reference sees it empty.
        /// </summary>
        internal static void ClearStringList(object a)
        {
            ((System.Collections.Generic.List<string>)a).Clear();
        }

        internal static void SetSchemaRootName(object a, object b)
        {
            ((SchemaMT)a).RootName = (string)b;
        }

        internal static void ParseComplexType(object a, object b, object c)
        {
            MtComplexTypeParse((XmlDocument)a, (SchemaMT)b, (XmlNode)c);
        }

        /// <summary>
        /// CreateElement only creates the node; it is not part of the tree until it is appended to
        /// a parent.
        /// </summary>
        internal static object CreateElement(object a, object b)
        {
            return ((XmlDocument)a).CreateElement((string)b);
        }

        internal static object GetSchemaRootType(object a)
        {
            return ((SchemaMT)a).RootType;
        }

        /// <summary>
        /// SetAttribute adds the attribute, or overwrites the value of one that already has that
        /// name.
        /// </summary>
        internal static void SetElementAttribute(object a, object b, object c)
        {
            ((XmlElement)a).SetAttribute((string)b, (string)c);
        }
    }
}
