/*
 * Prints an ECG report from a list of images grouped in pairs, one image of each pair drawn for
 * landscape output and the other for portrait. Assigning the image list pairs the images into a
 * page dictionary. PreparePrint settles the printer settings, optionally through a print dialog,
 * and checks through WMI and the print queue whether the chosen printer is offline. Print runs the
 * PrintDocument, whose PrintPage handler walks the dictionary with a one-based page counter; it
 * then optionally disposes the images, logs the event and resets the shared export size to A4.
 * Calling PreparePrint before Print is what applies dialog-chosen settings to the document.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Management;
using System.Printing;
using System.Windows.Forms;
using Fennemex;
using Fennemex.Common;
using Fennemex.DAL;

namespace Ecg.Report
{
    public class ReportPrint
    {
        PrintDocument printDoc;
        /// <summary>
        /// Counts the pages already handed to PrintPage; page n draws dictionary entry n-1.
        /// </summary>
        int printPageIndex;
        string _patientId;
        List<Image> _imageList;

        public List<Image> ImageList
        {
            get { return _imageList; }
            set
            {
                _imageList = value;
                if (_imageList != null)
                {
                    // Pairs images by position: with 5 images, key 0 gets images 0 and 1, key 1
                    // gets images 2 and 3, and image 4 is left out. Entries are written by key,
                    // and the dictionary is not cleared first.
                    for (int i = 0; i < _imageList.Count / 2; i++)
                    {
                        dicImgs[i] = new Image[] {_imageList[2*i], _imageList[2*i + 1]};
                    }
                }
            }
        }

        public PrinterSettings PrintSettings;

        /// <summary>
        /// Maps each page slot to its pair of images: index 0 is drawn for landscape output, index
        /// 1 for portrait output.
        /// </summary>
        Dictionary<int, Image[]> dicImgs;
        PageSettings _previewSettings;
        bool _isClearImage;
        public ReportPrint(string pid, List<Image> images, PageSettings previewSettings = null, bool isAdv = true, bool isClearImage = true)
        {
            printDoc = new PrintDocument();
            PrintSettings = new PrinterSettings();
            // dicImgs has to exist before ImageList is assigned below, since the setter writes
            // into it.
            dicImgs = new Dictionary<int, Image[]>();
            _isClearImage = true;
            _patientId = pid;
            _isClearImage = isClearImage;
            ImageList = images;

            // isAdv forces landscape; otherwise a Direction setting of 0 selects landscape and any
            // other value selects portrait.
            if (isAdv)
            {
                printDoc.DefaultPageSettings.Landscape = true;
            }
            else
            {
                printDoc.DefaultPageSettings.Landscape = CommonValues.EcgSettings.Direction == 0 ? true : false;
            }
            if (previewSettings != null)
            {
                _previewSettings = previewSettings;
            }

            printDoc.PrintPage += new PrintPageEventHandler(this.PrintDoc_PrintPage);
        }

        private void PrintDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            int pageCount = dicImgs.Count;

            printPageIndex++;
            // Traced with 3 pairs: the calls with index 1 and 2 ask for more pages and index 3 is
            // the last. With an empty dictionary the first call reaches index 1 > 0, resets the
            // counter and draws nothing.
            if (printPageIndex < pageCount)
            {
                e.HasMorePages = true;
            }
            else if (printPageIndex == pageCount)
            {
                e.HasMorePages = false;
            }
            else
            {
                e.HasMorePages = false;
                printPageIndex = 0;
                return;
            }

            SizeF pageSize;

            var area = e.PageSettings.PrintableArea;
            // Mono never fills PrintableArea (it stays empty); the paper stands in for it there.
            if (area.IsEmpty) area = new RectangleF(0, 0, e.PageSettings.PaperSize.Width, e.PageSettings.PaperSize.Height);
            // Mono's printer Graphics draws in points, not hundredths of an inch: scale the page to match.
            if (Type.GetType("Mono.Runtime") != null) e.Graphics.ScaleTransform(72f / 100f, 72f / 100f);
            // In the Mono case the original PrintableArea is empty, so its Left and Top are 0 and
            // these sizes equal the paper size.
            float width = area.Right - e.PageSettings.PrintableArea.Left;
            float height = area.Bottom - e.PageSettings.PrintableArea.Top;
            // The page orientation decides which image of the pair is printed; the landscape
            // destination swaps height and width.
            if (e.PageSettings.Landscape)
            {
                pageSize = new SizeF(height, width);

                // 打印第一个A5图像
                Image img = dicImgs[printPageIndex - 1][0];
                // A missing image leaves the page blank; HasMorePages has already been set, so
                // later pages still print.
                if (img == null)
                {
                    return;
                }
                // The source rectangle is the top-left EXPORT_SIZE pixels of the image, stretched
                // to fill the destination.
                e.Graphics.DrawImage(img, new RectangleF(new PointF(0, 0), pageSize), new Rectangle(new Point(0, 0), SysConstants.EXPORT_SIZE), GraphicsUnit.Pixel);
            }
            else
            {
                pageSize = new SizeF(width, height);

                // 打印第二个A5图像
                Image img = dicImgs[printPageIndex - 1][1];
                if (img == null)
                {
                    return;
                }
                // The portrait source uses EXPORT_SIZE with its width and height swapped.
                e.Graphics.DrawImage(img, new RectangleF(new PointF(0, 0), pageSize), new Rectangle(new Point(0, 0), new Size(SysConstants.EXPORT_SIZE.Height, SysConstants.EXPORT_SIZE.Width)), GraphicsUnit.Pixel);
            }
        }

        public bool PreparePrint(IWin32Window owner = null)
        {
            bool canPrint = false;
            try
            {
                // Without the dialog only the orientation is copied into PrintSettings; printDoc
                // keeps its own printer settings.
                if (!Fennemex.Common.CommonValues.IsShowParamBeforePrint)
                {
                    PrintSettings.DefaultPageSettings.Landscape = printDoc.DefaultPageSettings.Landscape;
                }
                else
                {
                    using (PrintDialog printDialog = new PrintDialog())
                    {
                        // With preview settings the dialog is seeded with their orientation, paper
                        // size and margins, and page ranges are allowed.
                        if (_previewSettings == null)
                        {
                            printDialog.PrinterSettings.DefaultPageSettings.Landscape = printDoc.DefaultPageSettings.Landscape;
                        }
                        else
                        {
                            printDialog.AllowSomePages = true;
                            printDialog.PrinterSettings.DefaultPageSettings.Landscape = _previewSettings.Landscape;
                            printDialog.PrinterSettings.DefaultPageSettings.PaperSize = _previewSettings.PaperSize;
                            printDialog.PrinterSettings.DefaultPageSettings.Margins = _previewSettings.Margins;
                        }

                        // Cancelling returns false without the offline check; on OK the dialog's
                        // settings become both the document's settings and PrintSettings.
                        if (printDialog.ShowDialog() != DialogResult.OK)
                        {
                            return false;
                        }
                        printDoc.PrinterSettings = printDialog.PrinterSettings;
                        PrintSettings = printDialog.PrinterSettings;
                    }
                }

                // An offline printer shows the localized no-usable-printer error and yields false.
                if (CheckPrinterIsOffline(printDoc.PrinterSettings.PrinterName))
                {
                    CommonFuns.PromptError(Fennemex.Common.CommonValues.Langs["GLOB_NOUSABLEPRINTER"], "", false);
                    canPrint = false;
                }
                else
                {
                    canPrint = true;
                }
            }
            catch (Exception exc)
            {
                // These two HResult values are taken as "cannot print" and return false; any other
                // exception is logged with its code and rethrown.
                if (exc.HResult == 0x64CE073E || exc.HResult == -2147467259)
                {
                    canPrint = false;
                }
                else
                {
                    Logger.CreateLog("尝试打印遇到的问题,错误代码" + exc.HResult.ToString(), "使用本软件的提醒");
                    throw;
                }
            }

            return canPrint;
        }

        public bool Print(IWin32Window owner = null)
        {
            Stopwatch sw = Stopwatch.StartNew();
            bool printed = false;
            try
            {
                // Reset so that a repeated Print starts at page one rather than continuing the
                // previous run's count.
                printPageIndex = 0;
                printDoc.Print();

                // The images are disposed only after printDoc.Print returns, once its pages have
                // been drawn.
                if (_isClearImage)
                {
                    int count = ImageList.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (ImageList[i] != null)
                        {
                            ImageList[i].Dispose();
                        }
                    }

                    ImageList.Clear();
                }

                // Brings the owner window back to the front when it is a Form; other window kinds
                // are ignored.
                if (owner != null)
                {
                    var win = owner as Form;
                    if (win != null)
                    {
                        win.Activate();
                    }
                }

                var langs = Fennemex.Common.CommonValues.Langs;

                // The event log entry names the patient id and records the milliseconds elapsed
                // since the stopwatch started, which covers both printing and image disposal.
                log.logParam(string.Concat(new string[]
                {
                    langs["PRINT_EVENTLOG_OBJ"],
                    " ",
                    langs["EVENTLOG_EVENTSUCCESS"],
                    langs["PARAM_PATIENT_ID"],
                    ":",
                    _patientId
                }),
                    "",
                    "",
                    sw.Elapsed.TotalMilliseconds,
                    user.Loginer.username,
                    langs["EVENTLOG_LASTINGTIME"],
                    "",
                    "Print",
                    "Operation");

                printed = true;
            }
            catch (Exception exp)
            {
                if (exp.HResult == 0x64CE073E || exp.HResult == -2147467259)
                {
                    printed = false;
                }
                else
                {
                    Logger.CreateLog("尝试打印遇到的问题,错误代码" + exp.HResult.ToString(), "使用本软件的提醒");
                    throw;
                }
            }
            finally
            {
                // EXPORT_SIZE is shared static state; it is restored to the A4 size whether
                // printing succeeded, failed or threw.
                SysConstants.EXPORT_SIZE = SysConstants.EXPORT_SIZE_A4;
            }
            return printed;
        }
        
        /// <summary>
        /// Returns true only when a matching printer reports an offline queue or a WMI status of
        /// "unknown". Any exception, including a WMI failure, yields false, so the printer is then
        /// treated as usable.
        /// </summary>
        private bool CheckPrinterIsOffline(string printerName)
        {
            bool isOffline = false;
            try
            {
                ManagementScope scope = new ManagementScope(@"\root\CIMV2");
                scope.Connect();

                var searcher = new ManagementObjectSearcher("Select * From Win32_Printer");
                using (var moc = searcher.Get().GetEnumerator())
                {
                    while (moc.MoveNext())
                    {
                        ManagementObject mo = (ManagementObject) moc.Current;
                        // The match is a case-insensitive substring test: any printer whose name
                        // contains printerName counts, so several WMI entries can match, and each
                        // is checked until one is found offline.
                        if (mo["Name"].ToString().ToLower().IndexOf(printerName.ToLower()) > -1)
                        {
                            // SystemName is reduced to a bare host name by trimming its leading
                            // backslashes, then prefixed with two backslashes to form the print
                            // server path.
                            using (PrintServer printServer =
                                new PrintServer(@"\\" + mo["SystemName"].ToString().TrimStart(new char[] {'\\'})))
                            {
                                PrintQueue pq = printServer.GetPrintQueue(printerName);
                                if ((pq.QueueStatus & PrintQueueStatus.Offline) == PrintQueueStatus.Offline)
                                {
                                    isOffline = true;
                                    break;
                                }
                            }

                            if (mo["Status"].ToString().ToLower().Equals("unknown"))
                            {
                                isOffline = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return isOffline;
        }
    }
}
