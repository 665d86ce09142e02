/*
 * Collects the fixed names the report code looks up: language-resource keys, file-name patterns
 * for export types, the plane keys of vector loops, the Frank lead indices, lead and run modes,
 * and the relative path of the PDF font. Most key classes use nameof, so each value is exactly the
 * constant's own name; renaming a constant therefore renames the key, and the matching entry in
 * the language resources has to change with it. Enum members carry explicit values because code
 * stores or casts them as plain integers.
 */
namespace Ecg.Report
{
    /// <summary>
    /// 多语言资源的键名（向量图报告）；值即键名，在 CommonValues.Langs 中查找
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Every value here equals its name, so `Strings.hr` is the text "hr" and is used to index
        /// CommonValues.Langs.
        /// </summary>
        internal const string age = nameof(age);
        internal const string areaPercent = nameof(areaPercent);
        internal const string bpm = nameof(bpm);
        internal const string ccw = nameof(ccw);
        internal const string colon = nameof(colon);
        internal const string cw = nameof(cw);
        internal const string department = nameof(department);
        internal const string figureEight = nameof(figureEight);
        internal const string firstDiagDoc = nameof(firstDiagDoc);
        internal const string frontalPlane = nameof(frontalPlane);
        internal const string horizontalPlane = nameof(horizontalPlane);
        internal const string hr = nameof(hr);
        internal const string id = nameof(id);
        internal const string kInputDiag = nameof(kInputDiag);
        internal const string maxVector = nameof(maxVector);
        internal const string milliseconds = nameof(milliseconds);
        internal const string millivolt = nameof(millivolt);
        /// <summary>
        /// Each of these is a separate key, looked up like the others; the number in the name is
        /// part of the key text.
        /// </summary>
        internal const string ms10 = nameof(ms10);
        internal const string ms20 = nameof(ms20);
        internal const string ms30 = nameof(ms30);
        internal const string ms40 = nameof(ms40);
        internal const string ms60 = nameof(ms60);
        internal const string ms80 = nameof(ms80);
        internal const string name = nameof(name);
        internal const string number = nameof(number);
        internal const string pLoop = nameof(pLoop);
        internal const string pLoopDuration = nameof(pLoopDuration);
        internal const string pLoopMaxAmplitude = nameof(pLoopMaxAmplitude);
        internal const string pr = nameof(pr);
        internal const string qrs = nameof(qrs);
        internal const string qrsEndVector = nameof(qrsEndVector);
        internal const string qrsInstantVector = nameof(qrsInstantVector);
        internal const string qrsLoop = nameof(qrsLoop);
        internal const string qrsLoopDuration = nameof(qrsLoopDuration);
        internal const string qrsLoopMaxAmplitude = nameof(qrsLoopMaxAmplitude);
        internal const string qrsTAngle = nameof(qrsTAngle);
        internal const string qt = nameof(qt);
        internal const string runDirection = nameof(runDirection);
        internal const string sagittalPlane = nameof(sagittalPlane);
        internal const string sex = nameof(sex);
        internal const string stTInstantVector = nameof(stTInstantVector);
        internal const string stTLoopDuration = nameof(stTLoopDuration);
        internal const string stTLoopMaxAmplitude = nameof(stTLoopMaxAmplitude);
        internal const string tLoop = nameof(tLoop);
    }

    /// <summary>
    /// 多语言资源的键名（单项测量参数）；值即键名
    /// </summary>
    internal static class LangConstant
    {
        /// <summary>
        /// The constant names keep their upper-case form as the key, so the resource entries must
        /// use the same spelling and case.
        /// </summary>
        internal const string ECG_SINGLE_ANDQTD = nameof(ECG_SINGLE_ANDQTD);
        internal const string ECG_SINGLE_AXIS = nameof(ECG_SINGLE_AXIS);
        internal const string ECG_SINGLE_CQTCD = nameof(ECG_SINGLE_CQTCD);
        internal const string ECG_SINGLE_CQTD = nameof(ECG_SINGLE_CQTD);
        internal const string ECG_SINGLE_HR = nameof(ECG_SINGLE_HR);
        internal const string ECG_SINGLE_MINNESOTA_CODE_VERSION = nameof(ECG_SINGLE_MINNESOTA_CODE_VERSION);
        internal const string ECG_SINGLE_PR = nameof(ECG_SINGLE_PR);
        internal const string ECG_SINGLE_QRS = nameof(ECG_SINGLE_QRS);
        internal const string ECG_SINGLE_QT = nameof(ECG_SINGLE_QT);
        internal const string ECG_SINGLE_QTCD = nameof(ECG_SINGLE_QTCD);
        internal const string ECG_SINGLE_QTCMAX = nameof(ECG_SINGLE_QTCMAX);
        internal const string ECG_SINGLE_QTCMIN = nameof(ECG_SINGLE_QTCMIN);
        internal const string ECG_SINGLE_QTD = nameof(ECG_SINGLE_QTD);
        internal const string ECG_SINGLE_QTDR = nameof(ECG_SINGLE_QTDR);
        internal const string ECG_SINGLE_QTMAX = nameof(ECG_SINGLE_QTMAX);
        internal const string ECG_SINGLE_QTMIN = nameof(ECG_SINGLE_QTMIN);
        internal const string ECG_SINGLE_RR = nameof(ECG_SINGLE_RR);
        internal const string ECG_SINGLE_RV5 = nameof(ECG_SINGLE_RV5);
        internal const string ECG_SINGLE_SDQT = nameof(ECG_SINGLE_SDQT);
        internal const string ECG_SINGLE_SDQTC = nameof(ECG_SINGLE_SDQTC);
        internal const string ECG_SINGLE_SV1 = nameof(ECG_SINGLE_SV1);
        internal const string ECG_SINGLE_TEXT15 = nameof(ECG_SINGLE_TEXT15);
        internal const string ECG_SINGLE_TEXT2 = nameof(ECG_SINGLE_TEXT2);
        internal const string ECG_SINGLE_TEXT3 = nameof(ECG_SINGLE_TEXT3);
    }

    /// <summary>
    /// 导出文件的类型：文件名的匹配式（Regex），Path.GetExtension 取得其扩展名
    /// </summary>
    internal static class FormatExtension
    {
        /// <summary>
        /// Path.GetExtension applied to a pattern takes the text after the last separator and dot:
        /// for @".+\.pdf" that is ".pdf", the escaping backslash being treated as a separator.
        /// </summary>
        internal const string PDFType = @".+\.pdf";
        internal const string JPGType = @".+\.jpg";
        internal const string PNGType = @".+\.png";
        internal const string BMPType = @".+\.bmp";
        internal const string GIFType = @".+\.gif";
        internal const string DICOMType = @".+\.dcm";
        /// <summary>
        /// HL7Type and FDAType are the same pattern, so matching a file name against them cannot
        /// tell the two export formats apart.
        /// </summary>
        internal const string HL7Type = @".+\.xml";
        internal const string FDAType = @".+\.xml";
        internal const string IniType = @".+\.ini";
        internal const string JsonType = @".+\.json";
        /// <summary>
        /// 心电数据文件的扩展名（直接接在文件名后）
        /// </summary>
        internal const string TORTEFENType = ".zfs";
    }

    /// <summary>
    /// 多语言资源的键名（心室晚电位浏览）；值即键名
    /// </summary>
    internal static class Langs
    {
        /// <summary>
        /// These are keys like the others; their values are looked up in the language resources,
        /// not used as text themselves.
        /// </summary>
        internal const string FMT_ReportViewTitle = nameof(FMT_ReportViewTitle);
        internal const string FMT_ReportSubTitle = nameof(FMT_ReportSubTitle);
        internal const string FMT_ProgramRuningFailed = nameof(FMT_ProgramRuningFailed);
        internal const string AdvancedEditor = nameof(AdvancedEditor);
        internal const string LeadSystem = nameof(LeadSystem);
        internal const string V2 = nameof(V2);
        internal const string V4 = nameof(V4);
        internal const string V5 = nameof(V5);
    }

    /// <summary>
    /// 报告参数的多语言键名
    /// </summary>
    internal static class ReportParaKey
    {
        /// <summary>
        /// CreateReportImageStream joins the texts for PrintDate and LabPrinted, then appends the
        /// report date, to form the header line.
        /// </summary>
        internal const string PrintDate = nameof(PrintDate);
        internal const string LabPrinted = nameof(LabPrinted);
        internal const string HertzW = nameof(HertzW);
    }

    /// <summary>
    /// 向量环三个平面的名称（VcgJson.plans 的键）
    /// </summary>
    internal static class VectorLooperConstants
    {
        /// <summary>
        /// The values are compared as dictionary keys, so the exact text, letter order and hyphen
        /// included, must match the keys in the loop data.
        /// </summary>
        internal const string Xy = "X-Y";
        internal const string Xz = "X-Z";
        internal const string Zy = "Z-Y";
    }

    /// <summary>
    /// Frank 导联 X/Y/Z 的序号（CommonFuns.GetFrankData）
    /// </summary>
    internal enum RefrenceLeads
    {
        /// <summary>
        /// The explicit values let a member be cast to int and used as the X, Y or Z lead index;
        /// reordering the members would not change them.
        /// </summary>
        Frank_X = 0,
        Frank_Y = 1,
        Frank_Z = 2
    }

    /// <summary>
    /// 导联模式（SampleSettings.LeadMode 的值，见 SysConstants.LeadModeMap）
    /// </summary>
    internal enum LeadMode
    {
        /// <summary>
        /// Values are fixed because they are compared with the stored LeadMode integer; 0 and 1
        /// must keep meaning the same modes.
        /// </summary>
        LM3 = 0,
        LM12 = 1
    }

    /// <summary>
    /// 波形运行方式对应的布局序号
    /// </summary>
    internal enum WaveRunMode
    {
        /// <summary>
        /// Only this mode is named; its value is the layout index itself and is used as an int.
        /// </summary>
        QtDispersion = 3
    }

    /// <summary>
    /// PDF 页眉页脚字体文件（接在程序目录后）
    /// </summary>
    internal static class Resource
    {
        /// <summary>
        /// The path starts with a backslash so it can be concatenated straight onto the program
        /// directory; Path.Combine would treat the leading backslash as a rooted path and drop the
        /// directory.
        /// </summary>
        internal const string fzskjt_gb = @"\report\gkai00mp.ttf";
    }
}
