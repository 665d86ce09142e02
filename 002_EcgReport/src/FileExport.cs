/*
 * Writes one ECG report to disk in every format listed in EcgSettings.FileFormats, or in the
 * upper-computer format when that list is empty. DoExport picks the output folder and a base file
 * name, then walks the formats. Page-image formats render pages into memory streams through
 * fillMemoryStreamList, which builds a ReportDraw with getImageDrawer, and then rescale and write
 * them with Magick.NET. Data formats are handed to Workstation.Base.AppCode exporters. The page
 * streams are kept across formats so JPG/PNG and BMP/GIF each render only once, and getImageDrawer
 * can change the shared sample and wave settings, which later calls then see.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using ImageMagick;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Ecg.Report
{
    /// <summary>
    /// 二代报告的报告文件导出类
    /// </summary>
    public class FileExport
    {
        /// <summary>
        /// 样本设置
        /// </summary>
        private SampleSettings _sampleSettings;

        /// <summary>
        /// 波形设置
        /// </summary>
        private WaveSettings _waveSettings;

        /// <summary>
        /// 语言字典
        /// </summary>
        private PersistDictionary<string> _langs;

        /// <summary>
        /// 要导出的报告模板类型，为null时使用波形设置中当前导联模式所对应的模板类型
        /// </summary>
        public int? LayoutIndex { get; set; }

        /// <summary>
        /// 字体名称
        /// </summary>
        public string FontName { get; set; } = "微软雅黑";

        /// <summary>
        /// 字体缩放比例，为1则按默认的大小
        /// </summary>
        public float FontScale { get; set; } = 1f;

        /// <summary>
        /// 指定某模板导出长数据窗口的位置
        /// </summary>
        public int StartPosition { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sampleSettingInfo">样本设置</param>
        /// <param name="waveSettingInfo">波形设置</param>
        public FileExport(SampleSettings sampleSettingInfo, WaveSettings waveSettingInfo)
        {
            // The language dictionary and both settings objects are held by reference;
            // getImageDrawer later writes to the two settings objects, so the caller's instances
            // change too.
            _langs = CommonValues.Langs;
            _waveSettings = waveSettingInfo;
            _sampleSettings = sampleSettingInfo;
        }

        /// <summary>
        /// 导出报告至文件
        /// </summary>
        /// <param name="reportInfo">报告信息</param>
        /// <param name="exportInfo">报告内容结构</param>
        /// <param name="ecgData">波形数据</param>
        /// <param name="sendToHis">直接发送至HIS</param>
        /// <returns>返回false时导出失败</returns>
        public bool DoExport(PropertyReportInfo reportInfo, Workstation.Base.ReportContent exportInfo, Dictionary<int, PointD[]> ecgData, bool sendToHis = false)
        {
            // 取得标准单页的报告图片大小
            Size standardImgSize;
            // Direction 0 keeps EXPORT_SIZE as width by height; any other value swaps the two, so
            // the page is drawn in the other orientation.
            if (CommonValues.EcgSettings.Direction == 0)
            {
                standardImgSize = new Size(SysConstants.EXPORT_SIZE.Width, SysConstants.EXPORT_SIZE.Height);
            }
            else
            {
                standardImgSize = new Size(SysConstants.EXPORT_SIZE.Height, SysConstants.EXPORT_SIZE.Width);
            }

            // Counts formats actually written; formats skipped with continue do not add to it, and
            // the return value depends on it.
            int successCount = 0;
            EcgSettings ecgSettings = CommonValues.EcgSettings;
            // Three stream lists: PDF pages, full report pages shared by JPG and PNG, and
            // wave-only pages shared by BMP and GIF. All are disposed in the finally block.
            List<MemoryStream> pdfStreams = new List<MemoryStream>();
            List<MemoryStream> picStreams = new List<MemoryStream>();
            List<MemoryStream> bigPicStreams = new List<MemoryStream>();
            // Scale is a percentage applied to the rendered page. Multiplying before dividing
            // keeps integer precision, e.g. a width of 1001 at Scale 50 gives 50050 / 100 = 500.
            Size tagImgSize = new Size(standardImgSize.Width * ecgSettings.Scale.Value / 100, standardImgSize.Height * ecgSettings.Scale.Value / 100);
            string filepath = ecgSettings.ExportPath;
            // Normal export uses ExportPath and falls back to the data folder when it is empty.
            // HIS export uses HisExportPath and falls back to data\draft\ecgViewCopy.
            if (!sendToHis)
            {
                if (string.IsNullOrEmpty(ecgSettings.ExportPath))
                {
                    filepath = PubFuns.GetAbsolutePath(@"data", true, true);
                }
            }
            else
            {
                filepath = string.IsNullOrEmpty(ecgSettings.HisExportPath) ? PubFuns.GetAbsolutePath(@"data\draft\ecgViewCopy", true, true) : ecgSettings.HisExportPath;
            }

            // Any exception from any format stops the loop and returns false, even if earlier
            // formats already produced files. The finally block still releases the streams.
            try
            {
                // 检查导出路径是否存在
                if (!Directory.Exists(filepath))
                {
                    // Creates the folder on demand, including missing parent folders, so a
                    // configured path that does not exist yet still works.
                    Directory.CreateDirectory(filepath);
                }

                // 导出的文件名
                string fileName = Path.Combine(filepath, Workstation.Base.AppCode.GetExportFileName(exportInfo));

                // 依次输出各格式的导出文件
                foreach (EcgFormat fileFmt in ecgSettings.FileFormats)
                {
                    // Each case writes its file, stamps it with releaseFile, and counts one
                    // success. The order of FileFormats only decides which format renders the
                    // shared streams first.
                    switch (fileFmt)
                    {
                        case EcgFormat.EcgFormat_PDF:
                            // PDF renders its own pages with exportAsPDF set and keeps the
                            // returned drawer, because the category-0 PDF creator needs both the
                            // drawer and the page size.
                            ReportDraw report = fillMemoryStreamList(pdfStreams, standardImgSize, reportInfo, exportInfo, ecgData, false, true);
                            // Standard 12-lead reports go through ReportPdfCreator. Every other
                            // category just packs the rendered page streams into a PDF.
                            if (reportInfo.ExaminationCategory == 0)
                            {
                                ReportPdfCreator pdfReport = new ReportPdfCreator(standardImgSize, report, pdfStreams);
                                // Path.GetExtension keeps only the part of the FormatExtension
                                // constant from its last dot onward, and that part is appended to
                                // the base name.
                                pdfReport.Export(fileName + Path.GetExtension(FormatExtension.PDFType));
                            }
                            else
                            {
                                Workstation.Base.AppCode.ExportToPDF(fileName + Path.GetExtension(FormatExtension.PDFType), pdfStreams);
                            }

                            releaseFile(fileName + Path.GetExtension(FormatExtension.PDFType));
                            successCount++;
                            break;

                        case EcgFormat.EcgFormat_JPG:
                            // Renders the full report pages only if PNG has not already filled
                            // picStreams, so both formats share one rendering.
                            if (picStreams.Count <= 0)
                            {
                                fillMemoryStreamList(picStreams, standardImgSize, reportInfo, exportInfo, ecgData, false, false);
                            }

                            // 长报告导出多个文件时使用
                            if (picStreams.Count > 1)
                            {
                                if (!Directory.Exists(fileName))
                                {
                                    Directory.CreateDirectory(fileName);
                                }

                                deleteDirectoryContents(fileName, FormatExtension.JPGType);
                            }

                            for (int i = 0; i < picStreams.Count; i++)
                            {
                                // Rewinds the stream before decoding; it was left at its end after
                                // drawing and may already have been read by the other image
                                // format.
                                picStreams[i].Position = 0;
                                using (MagickImage image = new MagickImage(picStreams[i]))
                                {
                                    // JPG and BMP force true-colour output before writing; PNG and
                                    // GIF keep whatever colour type the decoded page has.
                                    image.ColorType = ColorType.TrueColor;
                                    // Magick.NET's Resize fits the page into tagImgSize, so the
                                    // written size follows the Scale percentage.
                                    image.Resize(tagImgSize.Width, tagImgSize.Height);
                                    string file = fileName + Path.GetExtension(FormatExtension.JPGType);
                                    if (picStreams.Count > 1)
                                    {
                                        // Page index i is zero-based, so the first page becomes
                                        // Page1 with the format's extension inside the folder
                                        // named after the report.
                                        file = Path.Combine(fileName, $"Page{i + 1}{Path.GetExtension(FormatExtension.JPGType)}");
                                    }

                                    image.Write(file, MagickFormat.Jpeg);
                                    releaseFile(file);
                                }

                                // Waits 50 ms after each written page before the next one.
                                System.Threading.Thread.Sleep(50);
                            }

                            successCount++;
                            break;

                        case EcgFormat.EcgFormat_PNG:
                            // Same flow as JPG, reusing picStreams rendered by either branch.
                            if (picStreams.Count <= 0)
                            {
                                fillMemoryStreamList(picStreams, standardImgSize, reportInfo, exportInfo, ecgData, false, false);
                            }

                            // 长报告导出多个文件时使用
                            if (picStreams.Count > 1)
                            {
                                if (!Directory.Exists(fileName))
                                {
                                    Directory.CreateDirectory(fileName);
                                }

                                deleteDirectoryContents(fileName, FormatExtension.PNGType);
                            }

                            for (int i = 0; i < picStreams.Count; i++)
                            {
                                picStreams[i].Position = 0;
                                using (MagickImage image = new MagickImage(picStreams[i]))
                                {
                                    // No colour-type change here, unlike JPG and BMP.
                                    image.Resize(tagImgSize.Width, tagImgSize.Height);

                                    string file = fileName + Path.GetExtension(FormatExtension.PNGType);
                                    if (picStreams.Count > 1)
                                    {
                                        file = Path.Combine(fileName, $"Page{i + 1}{Path.GetExtension(FormatExtension.PNGType)}");
                                    }

                                    image.Write(file, MagickFormat.Png);
                                    releaseFile(file);
                                }

                                System.Threading.Thread.Sleep(50);
                            }

                            successCount++;
                            break;

                        case EcgFormat.EcgFormat_XML:
                            // XML and every format below it are written only for category 0. Other
                            // categories skip to the next format without counting a success.
                            if (reportInfo.ExaminationCategory != 0)
                            {
                                continue;
                            }

                            // The FDA-extension XML is produced by the HL7 exporter with the
                            // report's own file path as its source.
                            Workstation.Base.AppCode.ExportToHL7(fileName + Path.GetExtension(FormatExtension.FDAType), exportInfo, reportInfo.FilePath);
                            releaseFile(fileName + Path.GetExtension(FormatExtension.FDAType));
                            successCount++;
                            break;

                        case EcgFormat.EcgFormat_HL7:
                            if (reportInfo.ExaminationCategory != 0)
                            {
                                continue;
                            }

                            Workstation.Base.AppCode.ExportToHL7(fileName + Path.GetExtension(FormatExtension.HL7Type), exportInfo, reportInfo.FilePath);
                            releaseFile(fileName + Path.GetExtension(FormatExtension.HL7Type));
                            successCount++;
                            break;

                        case EcgFormat.EcgFormat_DICOM:
                            if (reportInfo.ExaminationCategory != 0)
                            {
                                continue;
                            }

                            Workstation.Base.AppCode.ExportToDicom(fileName + Path.GetExtension(FormatExtension.DICOMType), exportInfo, reportInfo.FilePath);
                            releaseFile(fileName + Path.GetExtension(FormatExtension.DICOMType));
                            successCount++;
                            break;

                        case EcgFormat.EcgFormat_BMP:
                            if (reportInfo.ExaminationCategory != 0)
                            {
                                continue;
                            }

                            // BMP and GIF use wave-only pages (drawWaveOnly true), rendered once
                            // into bigPicStreams and shared by both formats.
                            if (bigPicStreams.Count <= 0)
                            {
                                // The render call is made once and its page count reused, so BMP
                                // and GIF always produce the same number of files.
                                fillMemoryStreamList(bigPicStreams, standardImgSize, reportInfo, exportInfo, ecgData, true, false);
                            }

                            // 长报告导出多个文件时使用
                            if (bigPicStreams.Count > 1)
                            {
                                if (!Directory.Exists(fileName))
                                {
                                    Directory.CreateDirectory(fileName);
                                }

                                deleteDirectoryContents(fileName, FormatExtension.BMPType);
                            }

                            for (int i = 0; i < bigPicStreams.Count; i++)
                            {
                                // Rewound for the same reason as the JPG branch: the stream may
                                // have been drawn into or read already.
                                bigPicStreams[i].Position = 0;
                                using (MagickImage image = new MagickImage(bigPicStreams[i]))
                                {
                                    image.ColorType = ColorType.TrueColor;
                                    image.Resize(tagImgSize.Width, tagImgSize.Height);
                                    string file = fileName + Path.GetExtension(FormatExtension.BMPType);
                                    if (bigPicStreams.Count > 1)
                                    {
                                        file = Path.Combine(fileName, $"Page{i + 1}{Path.GetExtension(FormatExtension.BMPType)}");
                                    }

                                    image.Write(file, MagickFormat.Bmp);
                                    releaseFile(file);
                                }

                                System.Threading.Thread.Sleep(50);
                            }

                            successCount++;
                            break;

                        case EcgFormat.EcgFormat_GIF:
                            if (reportInfo.ExaminationCategory != 0)
                            {
                                continue;
                            }

                            // Shares the wave-only pages with BMP; if BMP already ran, no
                            // rendering happens here.
                            if (bigPicStreams.Count <= 0)
                            {
                                fillMemoryStreamList(bigPicStreams, standardImgSize, reportInfo, exportInfo, ecgData, true, false);
                            }

                            // 长报告导出多个文件时使用
                            if (bigPicStreams.Count > 1)
                            {
                                if (!Directory.Exists(fileName))
                                {
                                    Directory.CreateDirectory(fileName);
                                }

                                deleteDirectoryContents(fileName, FormatExtension.GIFType);
                            }

                            for (int i = 0; i < bigPicStreams.Count; i++)
                            {
                                bigPicStreams[i].Position = 0;
                                using (MagickImage image = new MagickImage(bigPicStreams[i]))
                                {
                                    // GIF keeps the decoded colour type, like PNG.
                                    image.Resize(tagImgSize.Width, tagImgSize.Height);
                                    string file = fileName + Path.GetExtension(FormatExtension.GIFType);
                                    if (bigPicStreams.Count > 1)
                                    {
                                        file = Path.Combine(fileName, $"Page{i + 1}{Path.GetExtension(FormatExtension.GIFType)}");
                                    }

                                    image.Write(file, MagickFormat.Gif);
                                    releaseFile(file);
                                }

                                System.Threading.Thread.Sleep(50);
                            }

                            successCount++;
                            break;

                        case EcgFormat.EcgFormat_INI:
                            if (reportInfo.ExaminationCategory != 0)
                            {
                                continue;
                            }

                            // INI output is built from the report content structure alone; no
                            // source file path is passed.
                            Workstation.Base.AppCode.ExportToIni(fileName + Path.GetExtension(FormatExtension.IniType), exportInfo);
                            releaseFile(fileName + Path.GetExtension(FormatExtension.IniType));
                            successCount++;
                            break;

                        case EcgFormat.EcgFormat_JSON:
                        {
                            if (reportInfo.ExaminationCategory != 0)
                            {
                                continue;
                            }

                            // The report content is wrapped in a jsonFennemex object before
                            // serialising, so it sits under that wrapper's fennemex member.
                            Workstation.Base.jsonFennemex jsonFennemex = new Workstation.Base.jsonFennemex();
                            jsonFennemex.fennemex = exportInfo;
                            Workstation.Base.AppCode.ExportToJson(fileName + Path.GetExtension(FormatExtension.JsonType), jsonFennemex);
                            releaseFile(fileName + Path.GetExtension(FormatExtension.JsonType));
                            successCount++;
                            break;
                        }

                        case EcgFormat.EcgFormat_XML_NW:
                            if (reportInfo.ExaminationCategory != 0)
                            {
                                continue;
                            }

                            // SCP writes an ".xml" file through the HL7 aECG XML exporter with an empty
                            // source path, in contrast to the FDA branch, which passes the report
                            // file path.
                            Workstation.Base.AppCode.ExportToHL7(fileName + ".xml", exportInfo, "");
                            // The timestamp is set on the literal ".xml" name, matching the file
                            // written just above.
                            releaseFile(fileName + ".xml");
                            successCount++;
                            break;
                    }
                }

                // 输出上位机格式
                if (ecgSettings.FileFormats.Length == 0)
                {
                    // The TORTEFEN constant is appended as it stands, without Path.GetExtension,
                    // and the export reads from the report's file path.
                    Workstation.Base.AppCode.ExportToTortefen(fileName + FormatExtension.TORTEFENType, reportInfo.FilePath);
                    releaseFile(fileName + FormatExtension.TORTEFENType);
                    successCount++;
                }

                // True when at least one format or the fallback format was written.
                return successCount > 0;
            }
            catch (Exception ex)
            {
                // Failures are logged and reported through the return value, not rethrown.
                Logger.CreateLog(ex, "导出报告失败", false);
                return false;
            }
            finally
            {
                // The caller never sees these streams; fillMemoryStreamList creates them and only
                // this block disposes them, on both success and failure.
                foreach (MemoryStream ms in pdfStreams)
                {
                    ms.Dispose();
                }

                foreach (MemoryStream ms in picStreams)
                {
                    ms.Dispose();
                }

                foreach (MemoryStream ms in bigPicStreams)
                {
                    ms.Dispose();
                }

                // Forces a collection after large page images and streams were released.
                GC.Collect();
            }
        }

        /// <summary>
        /// 获取报告图像
        /// </summary>
        /// <param name="bmpSize">图像大小</param>
        /// <param name="reportInfo">报告信息</param>
        /// <param name="exportInfo">导出内容结构</param>
        /// <param name="ecgData">波形数据</param>
        /// <param name="notPrint">重新生成</param>
        /// <returns>报告图像</returns>
        public Bitmap GetExportImage(Size bmpSize, PropertyReportInfo reportInfo, Workstation.Base.ReportContent exportInfo, Dictionary<int, PointD[]> ecgData, bool notPrint = false)
        {
            // Uses the explicit LayoutIndex when set, otherwise the layout the wave settings map
            // to the current lead mode.
            int layoutIndex = LayoutIndex ?? _waveSettings.GetLayoutIndex(_sampleSettings.LeadMode);
            // Passes isPrint true, so the grid flag from EcgSettings is not applied and ReportDraw
            // keeps its own setting. Only one image is drawn, starting at StartPosition, and the
            // Bitmap is returned to the caller.
            ReportDraw report = getImageDrawer(bmpSize, reportInfo, exportInfo, ecgData, layoutIndex, true);
            report.StartPosition = StartPosition;
            return report.CreateReportImage();
        }

        /// <summary>
        /// 填充报告图片流
        /// </summary>
        /// <param name="msList">报告图片流</param>
        /// <param name="bmpSize">图像大小</param>
        /// <param name="reportInfo">报告信息</param>
        /// <param name="exportInfo">报告内容结构</param>
        /// <param name="ecgData">波形数据</param>
        /// <param name="drawWaveOnly">波形页无报告头</param>
        /// <param name="exportAsPDF">导出PDF时使用</param>
        /// <returns>报告图像绘制对象</returns>
        private ReportDraw fillMemoryStreamList(List<MemoryStream> msList, Size bmpSize, PropertyReportInfo reportInfo, Workstation.Base.ReportContent exportInfo, Dictionary<int, PointD[]> ecgData, bool drawWaveOnly, bool exportAsPDF = false)
        {
            // Same layout choice as GetExportImage. It is read before getImageDrawer runs, so
            // settings changed inside that call only affect later exports.
            int layoutIndex = 0;
            if (LayoutIndex.HasValue)
            {
                layoutIndex = LayoutIndex.Value;
            }
            else
            {
                layoutIndex = _waveSettings.GetLayoutIndex(_sampleSettings.LeadMode);
            }

            // isPrint false here, so the grid visibility follows EcgSettings.ShowGrid.
            ReportDraw report = getImageDrawer(bmpSize, reportInfo, exportInfo, ecgData, layoutIndex, false, exportAsPDF);

            // Diagnosis information is loaded before any page is drawn so every page can show it.
            report.RetrieveDiagInfo();
            report.StartPosition = StartPosition;

            // waveIndex is passed by reference so each page continues the waveform where the
            // previous page stopped. reportTime is taken once so all pages carry the same time.
            int waveIndex = 0;
            DateTime reportTime = DateTime.Now;
            // Multiple pages are produced only when IsExportAllWaves is on and the report is
            // standard 12-lead. The page count comes from CalculatePageCount for the chosen layout
            // and header mode.
            if (CommonValues.IsExportAllWaves && reportInfo.ExaminationCategory == 0) // 长导则创建所有页
            {
                report.CalculatePageCount(layoutIndex, drawWaveOnly);
            }
            else
            {
                // Every other case renders exactly one page.
                report.Pager.PageCount = 1; // 未启用长导则导出单页
            }

            for (int i = 0; i < report.Pager.PageCount; i++)
            {
                report.Pager.PageIndex = i;
                // Each page stream is appended to the caller's list in page order. The caller
                // reads them later from position zero and disposes them.
                MemoryStream ms = report.CreateReportImageStream(ref waveIndex, layoutIndex, reportTime, drawWaveOnly);
                msList.Add(ms);
            }

            // Returned so the PDF branch can pass the same drawer, including its pager state, to
            // ReportPdfCreator.
            return report;
        }

        /// <summary>
        /// 获取图像绘图类变量
        /// </summary>
        /// <param name="bmpSize">打印页面尺寸</param>
        /// <param name="reportInfo">报告信息数据</param>
        /// <param name="exportInfo">打印模式的组织信息数据</param>
        /// <param name="ecgData">波形数据</param>
        /// <param name="layoutIndex">报告模板样式索引</param>
        /// <param name="isPrint">是否打印，如果为否，则根据波形格子设置来确定是否绘画背景网格</param>
        /// <param name="isExportAsPDF">导出PDF报告时使用</param>
        /// <returns>图像绘图类变量</returns>
        private ReportDraw getImageDrawer(Size bmpSize, PropertyReportInfo reportInfo, Workstation.Base.ReportContent exportInfo, Dictionary<int, PointD[]> ecgData, int layoutIndex, bool isPrint = true, bool isExportAsPDF = false)
        {
            // Long-report mode: for non-zero categories it is on only for category 5, and for
            // category 0 only when layoutIndex is 5. For example, category 0 with layout 3 gives
            // false, and category 5 gives true for any layout.
            bool isLongRpt = true;
            if (reportInfo.ExaminationCategory != 0)
            {
                isLongRpt = reportInfo.ExaminationCategory == 5;
            }
            else
            {
                if (layoutIndex != 5)
                {
                    isLongRpt = false;
                }
            }

            // The second argument is an empty string and the ECG type comes from the export
            // structure's base info.
            ReportDraw report = new ReportDraw(bmpSize, "", exportInfo.baseInfo.ecgTypeVal, ecgData, FontName, FontScale, isLongRpt);
            // Set first as the default. Categories 1, 3, 4, 5 and 6 replace it below with their
            // own info object, and category 7 does so only for reports longer than 60 seconds.
            report.ReportInfo = reportInfo;
            report.ExportInfo = exportInfo;
            report.IsPrint = isPrint;
            report.IsExportAsPDF = isExportAsPDF;
            // For printing, the grid flag is left untouched; for export it follows ShowGrid, where
            // only the value 1 turns it on.
            if (!isPrint)
            {
                report.IsShowGrid = CommonValues.EcgSettings.ShowGrid == 1;
            }

            // The category decides the title key looked up in the language dictionary and which
            // extra report data is loaded from reportInfo.FilePath.
            switch (reportInfo.ExaminationCategory)
            {
                case 0:
                    report.RptTitle = CommonValues.Langs["标准12导"];
                    break;

                case 1:
                    report.RptTitle = CommonValues.Langs["VCG"];
                    VcgReportInfo vcgReportInfo = new VcgReportInfo();
                    ReportDraw_VCG.SetReportInfo(vcgReportInfo, reportInfo.FilePath);
                    report.ReportInfo = vcgReportInfo;
                    break;

                case 2:
                    // T-VCG: the waveform is converted to short samples, then turned into per-key
                    // point lists that the drawer receives through WaveDataAdv.
                    report.RptTitle = CommonValues.Langs["T-VCG"];

                    // 取得TVCG波形数据点
                    Dictionary<int, List<PointF>> tvcgData = ReportHandler.GetTvcgWaveData(TORTEFENParseUtils.ConvertEcgDataToShort(ecgData, false));

                    // 设置导联模式
                    _sampleSettings.LeadMode = (int)LeadMode.LM12;

                    // LeadMode was just set to LM12 on the shared sample settings. That change
                    // outlives this call and alters the layout chosen by later exports that rely
                    // on GetLayoutIndex.
                    report.WaveDataAdv = tvcgData;
                    break;

                case 3:
                    report.RptTitle = CommonValues.Langs["VLP"];
                    VlpReportInfo vlpReportInfo = new VlpReportInfo();
                    // The category-specific info object is filled from the report file and
                    // replaces the generic report info.
                    ReportDraw_VLP.SetReportInfo(vlpReportInfo, reportInfo.FilePath);
                    report.ReportInfo = vlpReportInfo;
                    break;

                case 4:
                    report.RptTitle = CommonValues.Langs["FCG"];
                    FcgReportInfo fcgReportInfo = new FcgReportInfo();
                    ReportDraw_FCG.SetReportInfo(fcgReportInfo, reportInfo.FilePath);
                    report.ReportInfo = fcgReportInfo;
                    break;

                case 5:
                    report.RptTitle = CommonValues.Langs["QTd"];
                    QtdReportInfo qtdReportInfo = new QtdReportInfo();
                    ReportHandler.SetQTReportInfo(qtdReportInfo, reportInfo.FilePath);
                    report.ReportInfo = qtdReportInfo;
                    // The shared wave settings are changed to map LM3 to the QT-dispersion layout.
                    // Like the lead-mode change for category 2, this persists after the export.
                    _waveSettings.SetLayoutIndex((int)LeadMode.LM3, (int)WaveRunMode.QtDispersion);
                    break;

                case 6:
                    report.RptTitle = CommonValues.Langs["HRV"];
                    HrvReportInfo hrvReportInfo = new HrvReportInfo();
                    ReportDraw_HRV.SetReportInfo(hrvReportInfo, reportInfo.FilePath);
                    report.ReportInfo = hrvReportInfo;
                    break;

                case 7:
                    report.RptTitle = CommonValues.Langs["节律报告"];
                    int rhyValue = exportInfo.baseInfo.rhyIndex;
                    // rhyIndex serves both as the lead number and as the index into LeadAlias, so
                    // it must be a valid index into that table.
                    Fennemex.Common.Lead lead = new Fennemex.Common.Lead(rhyValue, SysConstants.LeadAlias[rhyValue]);
                    report.SingleLead = lead;
                    // The recorded length is in milliseconds and is truncated to whole seconds,
                    // e.g. 90500 gives 90.
                    int second = exportInfo.baseInfo.second / 1000;
                    RhythmReportInfo rhythmReportInfo = new RhythmReportInfo();
                    // The title key is built from whole minutes by integer division, e.g. 90 s
                    // looks up the "1分钟节律报告" key and 180 s the "3分钟节律报告" key.
                    rhythmReportInfo.TotalTime = _langs[second / 60 + "分钟节律报告"];
                    ReportDraw_Rhythm.SetReportInfo(rhythmReportInfo, ecgData, rhyValue, second);
                    // The rhythm info replaces the generic report info only for recordings longer
                    // than 60 seconds; at 60 seconds or less the original report info stays.
                    if (second > 60)
                    {
                        report.ReportInfo = rhythmReportInfo;
                    }

                    break;
            }

            // Attached after the switch so the drawer sees any lead-mode or layout changes made
            // above.
            report.SampleSets = _sampleSettings;
            report.WaveSets = _waveSettings;
            return report;
        }

        /// <summary>
        /// 调整文件的创建时间和修改时间
        /// </summary>
        /// <param name="fileName">要调整的文件名</param>
        private void releaseFile(string fileName)
        {
            // A format whose exporter wrote no file is silently ignored here.
            if (!File.Exists(fileName))
            {
                return;
            }

            // Stamps the file with the current time as both its creation time and its last-write
            // time.
            File.SetCreationTime(fileName, DateTime.Now);
            File.SetLastWriteTimeUtc(fileName, DateTime.Now);
        }

        /// <summary>
        /// 删除目标文件夹下的内容
        /// </summary>
        /// <param name="folderPath">目标文件夹路径</param>
        /// <param name="pattern">匹配文件名的正则表达式，为空时不限制</param>
        private void deleteDirectoryContents(string folderPath, string pattern = "")
        {
            // Only direct files are tested. The pattern is a regular expression matched anywhere
            // in the bare file name, not the full path, and an empty pattern deletes every file.
            string[] imgFiles = Directory.GetFiles(folderPath);
            for (int i = 0; i < imgFiles.Length; i++)
            {
                string fileName = imgFiles[i];
                string curFile = Path.GetFileName(fileName);
                if (!string.IsNullOrEmpty(pattern))
                {
                    if (!Regex.IsMatch(curFile, pattern))
                    {
                        continue;
                    }
                }

                File.Delete(fileName);
            }

            // Subfolders are removed recursively whatever the pattern, so the page folder ends up
            // holding only files that did not match.
            imgFiles = Directory.GetDirectories(folderPath);
            for (int i = 0; i < imgFiles.Length; i++)
            {
                Directory.Delete(imgFiles[i], true);
            }
        }

        /// <summary>
        /// 调整图像的大小
        /// </summary>
        /// <param name="originalImage">要调整大小的图像</param>
        /// <param name="newWidth">新的宽度</param>
        /// <param name="newHeight">新的高度</param>
        /// <returns>调整大小后的图像</returns>
        private Bitmap resizeImageWithOriginalFormat(Bitmap originalImage, int newWidth, int newHeight)
        {
            // Create a new bitmap with the desired size
            Bitmap resizedImage;

            // The output keeps the source pixel format, so raw bytes can be copied pixel by pixel
            // without conversion.
            resizedImage = new Bitmap(newWidth, newHeight, originalImage.PixelFormat);
            Rectangle rect = new Rectangle(0, 0, newWidth, newHeight);

            // Get the bitmap data of the original and resized images
            var originalData = originalImage.LockBits(new Rectangle(0, 0, originalImage.Width, originalImage.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, originalImage.PixelFormat);
            // Both bitmaps stay locked for the whole copy; the finally block unlocks them even if
            // a copy throws.
            var resizedData = resizedImage.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, resizedImage.PixelFormat);

            try
            {
                // Get the pixel format size
                int bpp = Image.GetPixelFormatSize(originalImage.PixelFormat) / 8;

                // Calculate the horizontal and vertical scaling factors
                float xScale = (float)originalImage.Width / newWidth;
                // Nearest-neighbour scaling: each output pixel takes the source pixel at its
                // coordinate times the ratio, truncated. For a 2000 px source shrunk to 1000 px,
                // xScale is 2 and output x = 3 reads source x = 6.
                float yScale = (float)originalImage.Height / newHeight;

                // Iterate over the pixels of the resized image
                for (int y = 0; y < newHeight; y++)
                {
                    for (int x = 0; x < newWidth; x++)
                    {
                        // Calculate the source pixel coordinates
                        int sourceX = (int)(x * xScale);
                        // Truncation keeps the source coordinates below the original width and
                        // height, because x and y stay under the new size.
                        int sourceY = (int)(y * yScale);

                        // Calculate the pointer to the source pixel
                        IntPtr sourcePtr = originalData.Scan0 + (sourceY * originalData.Stride) + (sourceX * bpp);

                        // Calculate the pointer to the resized pixel
                        IntPtr resizedPtr = resizedData.Scan0 + (y * resizedData.Stride) + (x * bpp);

                        // Copy the pixel from the source to the resized image
                        byte[] pixel = new byte[bpp];
                        // Each pixel is copied through a small managed buffer of bpp bytes, from
                        // the source row into the matching spot in the output row.
                        System.Runtime.InteropServices.Marshal.Copy(sourcePtr, pixel, 0, bpp);
                        System.Runtime.InteropServices.Marshal.Copy(pixel, 0, resizedPtr, bpp);
                    }
                }
            }
            finally
            {
                // Unlock the bitmap data
                originalImage.UnlockBits(originalData);
                resizedImage.UnlockBits(resizedData);
            }

            // The new bitmap is returned unlocked and owned by the caller; the original is left
            // unchanged.
            return resizedImage;
        }
    }
}
