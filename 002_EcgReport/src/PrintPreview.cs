/*
 * Shows a print preview of an ECG report whose pages arrive as pairs of pre-rendered images, and
 * prints a freshly rendered copy. The constructor pairs the incoming list into dicImgs.
 * printDocument_PrintPage reads dicImgs page by page: it takes the first image of a pair in
 * landscape and the last in portrait, and scales it onto the paper size that GetPrintSize returns.
 * Toolbar handlers drive zoom, orientation, page setup, navigation and page layout of
 * printPreviewControl. Each re-render resets pageIndex to 0 before the preview is invalidated, so
 * the next PrintPage pass starts again at page one. Printing goes through ReportHandler and
 * FileExporting, which render a new image in the orientation the print handler reports.
 */
using Ecg.Report.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Ecg.Report
{
    public class PrintPreview : BaseDialogForm
    {
        /// <summary>
        /// UpdateImageZoom fits in one of two ways: FullPage takes the smaller of the width and
        /// height ratios so the whole page is visible, while PageWidth uses the width ratio alone.
        /// </summary>
        enum ZoomMode
        {
            FullPage,
            PageWidth
        }

        /// <summary>
        /// Zoom factor where 1.0 means 100%; each zoom handler writes it to
        /// printPreviewControl.Zoom and, except for typed input, to the percent text as well.
        /// </summary>
        private double _zoom;

        /// <summary>
        /// Number of image pairs, which is images.Count / 2 with integer division; 5 images give 2
        /// pages, and the fifth image is never shown.
        /// </summary>
        private int pageCnt;
        /// <summary>
        /// One-based count of pages already drawn in the current PrintPage pass; it must be 0
        /// before a new pass, so handlers that re-render set it back to 0.
        /// </summary>
        private int pageIndex;
        private List<Image> imgList;
        /// <summary>
        /// Zero-based page number mapped to a two-element array: element 0 is drawn in landscape
        /// and element 1 in portrait.
        /// </summary>
        private Dictionary<int, Image[]> dicImgs;
        private bool isLandScape;
        /// <summary>
        /// Starts as zero margins; the Load handler applies it, and page setup replaces it only
        /// when the dialog returns different margins.
        /// </summary>
        private Margins pageSetMargin = new Margins(0, 0, 0, 0);
        /// <summary>
        /// Read from the printDocument defaults in the constructor; GetPrintSize swaps its sides
        /// for landscape.
        /// </summary>
        private PaperSize paperSize;

        private string _pid;
        private bool _isAdv;
        /// <summary>
        /// FileExporting, ReportInfo and ExportInfo are dereferenced in btnPrint_Click; if any of
        /// them is null there, the exception is caught and shown as an error.
        /// </summary>
        private FileExport rc;

        public FileExport FileExporting
        {
            get { return rc; }
            set { rc = value; }
        }

        private ReportContent rd;

        public ReportContent ExportInfo
        {
            get { return rd; }
            set { rd = value; }
        }

        private PropertyReportInfo re;

        public PropertyReportInfo ReportInfo
        {
            get { return re; }
            set { re = value; }
        }


        /// <summary>
        /// Expects images ordered as landscape and portrait pairs, so pair i is images[2i] and
        /// images[2i+1]. InitializeComponent has to run first because printDocument and the buttons
        /// are created there. Advanced mode forces landscape and disables the portrait button;
        /// otherwise a Direction setting of 0 selects landscape.
        /// </summary>
        public PrintPreview(List<Image> images, string pid, bool isAdv = true)
        {
            imgList = new List<Image>();
            dicImgs = new Dictionary<int, Image[]>();

            InitializeComponent();

            imgList = images;
            // With 4 images the pages are 0 → images 0 and 1, and 1 → images 2 and 3.
            for (int i = 0; i < images.Count / 2; i++)
            {
                dicImgs[i] = new Image[] { imgList[2 * i], imgList[2 * i + 1] };
            }
            pageCnt = dicImgs.Count;

            _pid = pid;
            _isAdv = isAdv;

            paperSize = printDocument.DefaultPageSettings.PaperSize;

            if (isAdv)
            {
                btnPortrait.Enabled = false;
                isLandScape = true;
            }
            else
            {
                isLandScape = CommonValues.EcgSettings.Direction == 0;
            }

            if (isLandScape)
            {
                printDocument.DefaultPageSettings.Landscape = true;
            }
        }

        /// <summary>
        /// Called once per page during both preview and printing. pageIndex counts calls within the
        /// pass and is turned into a zero-based dicImgs key. Example with AllPages and pageCnt 3:
        /// calls 1 and 2 set HasMorePages, call 3 clears it, and keys 0, 1 and 2 are drawn. A count
        /// past the end wraps to 1 and reports more pages.
        /// </summary>
        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            Size printSize = GetPrintSize();

            pageIndex++;

            int imageIndex;

            if (e.PageSettings.PrinterSettings.PrintRange == PrintRange.AllPages)
            {
                if (pageIndex < pageCnt)
                {
                    e.HasMorePages = true;
                }
                else if (pageIndex == pageCnt)
                {
                    e.HasMorePages = false;
                }
                else
                {
                    e.HasMorePages = true;
                    pageIndex = 1;
                }

                imageIndex = pageIndex - 1;
            }
            else if (e.PageSettings.PrinterSettings.PrintRange == PrintRange.SomePages)
            {
                // Example with FromPage 2 and ToPage 3: the pass is 2 pages long; call 1 gives key
                // 2 + 1 - 2 = 1 and call 2 gives key 2, after which HasMorePages is false.
                int fromPage = e.PageSettings.PrinterSettings.FromPage;
                int toPage = e.PageSettings.PrinterSettings.ToPage;

                if (pageIndex < toPage - fromPage + 1)
                {
                    e.HasMorePages = true;
                }
                else if (pageIndex == toPage - fromPage + 1)
                {
                    e.HasMorePages = false;
                }
                else
                {
                    e.HasMorePages = true;
                    pageIndex = 1;
                }

                imageIndex = fromPage + pageIndex - 2;
            }
            else
            {
                // Any other range draws nothing and leaves HasMorePages at its default of false,
                // which ends the pass.
                return;
            }

            // The source rectangle is the export size, with sides swapped for portrait, so the
            // whole image is scaled from the origin onto a rectangle the size of the paper.
            if (isLandScape)
            {
                e.Graphics.DrawImage(
                    dicImgs[imageIndex].First(),
                    new Rectangle(new Point(0, 0), printSize),
                    new Rectangle(new Point(0, 0), SysConstants.EXPORT_SIZE),
                    GraphicsUnit.Pixel);
            }
            else
            {
                e.Graphics.DrawImage(
                    dicImgs[imageIndex].Last(),
                    new Rectangle(new Point(0, 0), printSize),
                    new Rectangle(new Point(0, 0), new Size(SysConstants.EXPORT_SIZE.Height, SysConstants.EXPORT_SIZE.Width)),
                    GraphicsUnit.Pixel);
            }
        }

        private void PrintPreview_Load(object sender, EventArgs e)
        {
            // The designer sets Zoom to 1, so this normally shows "100%"; rounding to three
            // decimals matches the other zoom handlers.
            _zoom = Math.Round(printPreviewControl.Zoom, 3, MidpointRounding.AwayFromZero);

            cbxPercent.Text = (_zoom * 100).ToString() + "%";

            printDocument.DefaultPageSettings.Margins = pageSetMargin;

            labTotal.Text = "/" + pageCnt;
        }

        private void PrintPreview_FormClosed(object sender, FormClosedEventArgs e)
        {
            GC.Collect();
        }


        #region Zoom

        /// <summary>
        /// Switches to single-page view first so one page fills the control, then computes the zoom
        /// from page 0. This needs at least one page in dicImgs.
        /// </summary>
        private void btnFitWidth_Click(object sender, EventArgs e)
        {
            btnSinglePage.PerformClick();

            if (isLandScape)
            {
                UpdateImageZoom(dicImgs[0].First(), ZoomMode.PageWidth);
            }
            else
            {
                UpdateImageZoom(dicImgs[0].Last(), ZoomMode.PageWidth);
            }

            printPreviewControl.Zoom = _zoom;

            cbxPercent.Text = ((_zoom * 100).ToString() + "%");
        }

        /// <summary>
        /// Same steps as fit-width, but FullPage mode keeps the whole page visible.
        /// </summary>
        private void btnFitPage_Click(object sender, EventArgs e)
        {
            btnSinglePage.PerformClick();

            if (isLandScape)
            {
                UpdateImageZoom(dicImgs[0].First(), ZoomMode.FullPage);
            }
            else
            {
                UpdateImageZoom(dicImgs[0].Last(), ZoomMode.FullPage);
            }

            printPreviewControl.Zoom = _zoom;

            cbxPercent.Text = (double)(_zoom * 100) + "%";
        }

        /// <summary>
        /// Lets through digits, backspace (char 8), '%', and one '.' once some text exists; every
        /// other key is suppressed by setting Handled.
        /// </summary>
        private void cbxPercent_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar >= '0' && e.KeyChar <= '9')
                || e.KeyChar == (char)8)
            {
                return;
            }
            if ((e.KeyChar == '.')
                && (cbxPercent.Text.Length != 0))
            {
                // The string does not contain '.'
                if (cbxPercent.Text.IndexOf('.') == -1)
                {
                    return;
                }
            }

            if (e.KeyChar == '%')
            {
                return;
            }

            e.Handled = true;
        }

        /// <summary>
        /// On Enter, cuts the text at the first '%', or appends '%' to the box when none was typed,
        /// and then parses what remains. "150%" becomes 150, giving a zoom of 1.5; text that fails
        /// to parse, or a value of zero or less, leaves the zoom unchanged.
        /// </summary>
        private void cbxPercent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                string temp = cbxPercent.Text.Trim();

                if (temp.IndexOf("%") >= 0)
                {
                    // If user input '%', remove it
                    temp = temp.Substring(0, temp.IndexOf("%"));
                }
                else
                {
                    cbxPercent.Text = temp + "%";
                }

                double percent;
                if (!double.TryParse(temp, out percent) || percent <= 0)
                {
                    return;
                }

                _zoom = percent / 100;

                printPreviewControl.Zoom = _zoom;
            }
        }

        /// <summary>
        /// Runs when a list entry is picked; every entry ends in '%', so "75%" yields 75 and a zoom
        /// of 0.75.
        /// </summary>
        private void cbxPercent_SelectedIndexChanged(object sender, EventArgs e)
        {
            string temp = cbxPercent.Text.Trim();

            if (string.IsNullOrEmpty(temp))
            {
                return;
            }

            temp = temp.Substring(0, temp.IndexOf("%"));

            _zoom = double.Parse(temp) / 100;

            printPreviewControl.Zoom = _zoom;
        }

        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            // Grows the zoom by 10% and rounds to three decimals: 1.0 becomes 1.1, then 1.21.
            _zoom = Math.Round(_zoom * 1.1, 3, MidpointRounding.AwayFromZero);

            printPreviewControl.Zoom = _zoom;

            cbxPercent.Text = (_zoom * 100).ToString() + "%";
        }

        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            // 0.909 is close to 1 / 1.1, so zooming out undoes zooming in after rounding: 1.1 ×
            // 0.909 = 0.9999, which rounds to 1.0, and 1.21 gives 1.1.
            _zoom = Math.Round(_zoom * 0.909, 3, MidpointRounding.AwayFromZero);

            printPreviewControl.Zoom = _zoom;

            cbxPercent.Text = (_zoom * 100).ToString() + "%";
        }

        /// <summary>
        /// Drops the fractional part of PhysicalDimension in both directions.
        /// </summary>
        private Size GetImageSizeInPixels(Image img)
        {
            Size size = Size.Truncate(img.PhysicalDimension);

            return size;
        }

        /// <summary>
        /// Compares the form's client area (held in imageSize) with the paper size from
        /// GetPrintSize, in hundredths of an inch. Example with a 1184×761 client area and A4
        /// portrait at 827×1169: the width ratio is 1.432 and the height ratio is 0.651, so
        /// FullPage gives 0.651 and PageWidth gives 1.432. A paper side of zero yields a ratio of
        /// 0.
        /// </summary>
        private void UpdateImageZoom(Image img, ZoomMode mode)
        {
            Size printSize = GetPrintSize();

            Rectangle previewRect = new Rectangle(0, 0, printSize.Width, printSize.Height);

            Rectangle imageSize = ClientRectangle;

            double widthZoom = 0;
            double heigthZoom = 0;

            if (mode == ZoomMode.FullPage)
            {
                widthZoom =
                    previewRect.Width > 0 ?
                    (double)imageSize.Width / (double)previewRect.Width : 0;
                heigthZoom =
                    previewRect.Height > 0 ?
                    (double)imageSize.Height / (double)previewRect.Height : 0;

                _zoom = Math.Min(widthZoom, heigthZoom);
            }

            if (mode == ZoomMode.PageWidth)
            {
                _zoom =
                    previewRect.Width > 0 ?
                    (double)imageSize.Width / (double)previewRect.Width : 0;
            }

            _zoom = Math.Round(_zoom, 3, MidpointRounding.AwayFromZero);
        }

        #endregion

        #region Page Set

        /// <summary>
        /// Margins count as equal only when all four sides match.
        /// </summary>
        bool IsSameMargin(Margins m1, Margins m2)
        {
            return m1.Left.Equals(m2.Left)
                && m1.Top.Equals(m2.Top)
                && m1.Right.Equals(m2.Right)
                && m1.Bottom.Equals(m2.Bottom);
        }

        /// <summary>
        /// Opens the dialog on a fresh PrintDocument seeded with the current paper, margins and
        /// orientation. On OK, orientation goes through the direction handlers, which act only on a
        /// real change. The new margins are stored for btnPrint_Click, the new paper size is pushed
        /// to printDocument, and the preview is invalidated.
        /// </summary>
        private void btnPageSetup_Click(object sender, EventArgs e)
        {
            using (PageSetupDialog pageSetupDialog = new PageSetupDialog())
            {
                pageSetupDialog.Document = new PrintDocument();

                pageSetupDialog.PageSettings.PaperSize = paperSize;

                pageSetupDialog.PageSettings.Margins = pageSetMargin;

                pageSetupDialog.PageSettings.Landscape = isLandScape;

                pageSetupDialog.EnableMetric = true;

                if (pageSetupDialog.ShowDialog(this) == DialogResult.OK)
                {
                    if (pageSetupDialog.PageSettings.Landscape)
                    {
                        btnLandscape_Click(null, null);
                    }
                    else
                    {
                        btnPortrait_Click(null, null);
                    }

                    // Reset before InvalidatePreview so the re-render starts at page one.
                    pageIndex = 0;

                    if (!IsSameMargin(
                        pageSetMargin,
                        pageSetupDialog.PageSettings.Margins))
                    {
                        pageSetMargin = pageSetupDialog.PageSettings.Margins;
                    }

                    paperSize = pageSetupDialog.PageSettings.PaperSize;

                    printDocument.DefaultPageSettings.PaperSize = paperSize;

                    printPreviewControl.InvalidatePreview();
                }
            }
        }

        /// <summary>
        /// Builds PageSettings from the current margins, orientation and paper and asks
        /// ReportHandler for a print handler; a null handler ends the call after resetting
        /// pageIndex. Errors are logged and shown to the user, and imgs is disposed in every case.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            List<Image> imgs = new List<Image>();
            try
            {

                PageSettings pageSettings = new PageSettings();
                pageSettings.Margins = pageSetMargin;
                pageSettings.Landscape = isLandScape;
                pageSettings.PaperSize = paperSize;

                ReportPrint rp = ReportHandler.GetPrintHandler(this, _pid, imgList, pageSettings, _isAdv);
                if (rp == null)
                {
                    pageIndex = 0;
                    return;
                }

                // Renders one new image at the export size, swapped for portrait, and places it in
                // slot 0 for landscape or slot 1 for portrait with null in the other slot,
                // matching the pair layout that PrintPage reads.
                if (rp.PrintSettings.DefaultPageSettings.Landscape)
                {
                    Bitmap img = FileExporting.GetExportImage(SysConstants.EXPORT_SIZE, ReportInfo, ExportInfo, ReportInfo.EcgFileInfo.Waveform, false);
                    imgs.Add(img);
                    imgs.Add(null);
                }
                else
                {
                    Bitmap img = FileExporting.GetExportImage(
                        new Size(SysConstants.EXPORT_SIZE.Height, SysConstants.EXPORT_SIZE.Width),
                        ReportInfo,
                        ExportInfo,
                        ReportInfo.EcgFileInfo.Waveform,
                        false);

                    imgs.Add(null);
                    imgs.Add(img);
                }

                rp.ImageList = imgs;

                if (!rp.Print(this))
                {
                    return;
                }

                pageIndex = 0;
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, "打印", false);
                CommonFuns.PromptError(this, ex.Message);
            }
            finally
            {
                imgs.Dispose();
            }
        }

        #endregion

        #region Direction

        /// <summary>
        /// Acts only when the orientation actually changes, so a repeated click causes no
        /// re-render.
        /// </summary>
        private void btnPortrait_Click(object sender, EventArgs e)
        {
            if (isLandScape)
            {
                isLandScape = false;

                printDocument.DefaultPageSettings.Landscape = false;

                printPreviewControl.InvalidatePreview();

                pageIndex = 0;
            }
        }

        private void btnLandscape_Click(object sender, EventArgs e)
        {
            if (!isLandScape)
            {
                isLandScape = true;

                printDocument.DefaultPageSettings.Landscape = true;

                printPreviewControl.InvalidatePreview();

                pageIndex = 0;
            }
        }

        #endregion

        #region Page Navigate

        /// <summary>
        /// Accepts only digits and backspace in the page box.
        /// </summary>
        private void txtPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 8)
            {
                return;
            }

            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                e.Handled = true;
                return;
            }
        }

        private void txtPage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // An empty box counts as page 1.
                if (string.IsNullOrEmpty(txtPage.Text.Trim()))
                {
                    txtPage.Text = "1";
                }

                // The KeyPress filter allows only digits and backspace; text that still does not
                // parse (too long, or pasted) shows the current page again. A number is clamped to
                // 1..pageCnt before becoming a zero-based StartPage.
                int page;
                if (!int.TryParse(txtPage.Text.Trim(), out page))
                {
                    updatePageText();
                    return;
                }

                // Example with pageCnt 4: typing 9 shows "4", and typing 0 shows "1".
                if (page > pageCnt)
                {
                    txtPage.Text = pageCnt.ToString();
                }
                if (page < 1)
                {
                    txtPage.Text = "1";
                }

                printPreviewControl.StartPage = int.Parse(txtPage.Text) - 1;
            }
        }

        private void btnFirstPage_Click(object sender, EventArgs e)
        {
            printPreviewControl.StartPage = 0;

            updatePageText();
        }

        /// <summary>
        /// Steps back one page and stops at the first page.
        /// </summary>
        private void btnLastPage_Click(object sender, EventArgs e)
        {
            if (printPreviewControl.StartPage > 0)
            {
                printPreviewControl.StartPage--;
                updatePageText();
            }
        }

        private void btnNextPage_Click(object sender, EventArgs e)
        {
            printPreviewControl.StartPage++;
            updatePageText();
        }

        private void btnEndPage_Click(object sender, EventArgs e)
        {
            // StartPage is zero-based, so the last page is pageCnt - 1.
            printPreviewControl.StartPage = pageCnt - 1;

            updatePageText();
        }

        /// <summary>
        /// Turns the zero-based StartPage into the one-based number shown in the box.
        /// </summary>
        private void updatePageText()
        {
            int pageNumber = 1;
            pageNumber += printPreviewControl.StartPage;
            txtPage.Text = pageNumber.ToString();
        }

        #endregion

        #region View

        private void btnSinglePage_Click(object sender, EventArgs e)
        {
            printPreviewControl.Columns = 1;
            printPreviewControl.Rows = 1;
        }

        private void btnFacingPage_Click(object sender, EventArgs e)
        {
            printPreviewControl.Columns = 2;

            // Two columns with the row count rounded up: 5 pages give 3 rows.
            printPreviewControl.Rows =
                (pageCnt % 2 == 0 ? (pageCnt / 2) : (pageCnt / 2 + 1));
        }

        private void btnAllPage_Click(object sender, EventArgs e)
        {
            int colCount = 4;

            printPreviewControl.Columns = colCount;

            // Four columns with the row count rounded up: 9 pages give 3 rows.
            printPreviewControl.Rows =
                (pageCnt % colCount == 0 ? (pageCnt / colCount) : (pageCnt / colCount + 1));
        }
        #endregion

        private void printDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {

        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// PaperSize gives portrait width and height in hundredths of an inch; landscape swaps
        /// them, so A4 at 827×1169 becomes 1169×827.
        /// </summary>
        private Size GetPrintSize()
        {
            Size size;

            if (isLandScape)
            {
                size = new Size(paperSize.Height, paperSize.Width);
            }
            else
            {
                size = new Size(paperSize.Width, paperSize.Height);
            }

            return size;
        }

        #region Designer

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private ToolStrip toolStrip;
        private ToolStripButton btnFitWidth;
        private ToolStripButton btnFitPage;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripComboBox cbxPercent;
        private ToolStripButton btnZoomOut;
        private ToolStripButton btnZoomIn;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnPortrait;
        private ToolStripButton btnLandscape;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnFirstPage;
        private ToolStripButton btnLastPage;
        private ToolStripTextBox txtPage;
        private ToolStripLabel labTotal;
        private ToolStripButton btnNextPage;
        private ToolStripButton btnEndPage;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton btnSinglePage;
        private ToolStripButton btnFacingPage;
        private ToolStripButton btnAllPage;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton btnPageSetup;
        private ToolStripButton btnPrint;
        private PrintPreviewControl printPreviewControl;
        private PrintDocument printDocument;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton btnExit;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the toolbar above printPreviewControl and wires every handler.
        /// printPreviewControl is bound to printDocument with AutoZoom off, so its zoom changes
        /// only through the zoom handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = Properties.Resources.ResourceManager;
            tableLayoutPanel1 = new TableLayoutPanel();
            toolStrip = new ToolStrip();
            btnFitWidth = new ToolStripButton();
            btnFitPage = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            cbxPercent = new ToolStripComboBox();
            btnZoomOut = new ToolStripButton();
            btnZoomIn = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            btnPortrait = new ToolStripButton();
            btnLandscape = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            btnFirstPage = new ToolStripButton();
            btnLastPage = new ToolStripButton();
            txtPage = new ToolStripTextBox();
            labTotal = new ToolStripLabel();
            btnNextPage = new ToolStripButton();
            btnEndPage = new ToolStripButton();
            toolStripSeparator4 = new ToolStripSeparator();
            btnSinglePage = new ToolStripButton();
            btnFacingPage = new ToolStripButton();
            btnAllPage = new ToolStripButton();
            toolStripSeparator5 = new ToolStripSeparator();
            btnPageSetup = new ToolStripButton();
            btnPrint = new ToolStripButton();
            toolStripSeparator6 = new ToolStripSeparator();
            btnExit = new ToolStripButton();
            printPreviewControl = new PrintPreviewControl();
            printDocument = new PrintDocument();
            tableLayoutPanel1.SuspendLayout();
            toolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(toolStrip, 0, 0);
            tableLayoutPanel1.Controls.Add(printPreviewControl, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(1, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(1182, 759);
            tableLayoutPanel1.TabIndex = 15;
            // 
            // toolStrip
            // 
            toolStrip.Dock = DockStyle.Fill;
            toolStrip.Items.AddRange(new ToolStripItem[] {
                btnFitWidth,
                btnFitPage,
                toolStripSeparator1,
                cbxPercent,
                btnZoomOut,
                btnZoomIn,
                toolStripSeparator2,
                btnPortrait,
                btnLandscape,
                toolStripSeparator3,
                btnFirstPage,
                btnLastPage,
                txtPage,
                labTotal,
                btnNextPage,
                btnEndPage,
                toolStripSeparator4,
                btnSinglePage,
                btnFacingPage,
                btnAllPage,
                toolStripSeparator5,
                btnPageSetup,
                btnPrint,
                toolStripSeparator6,
                btnExit});
            toolStrip.Location = new Point(0, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new Size(1182, 40);
            toolStrip.TabIndex = 0;
            toolStrip.Text = "toolStrip";
            // 
            // btnFitWidth
            // 
            btnFitWidth.BackColor = Color.FromArgb(11, 113, 191);
            btnFitWidth.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnFitWidth.Image = (Image)resources.GetObject("btnFitWidth.Image");
            btnFitWidth.ImageScaling = ToolStripItemImageScaling.None;
            btnFitWidth.ImageTransparentColor = Color.Magenta;
            btnFitWidth.Name = "btnFitWidth";
            btnFitWidth.Size = new Size(28, 37);
            btnFitWidth.Text = "Fit Width";
            btnFitWidth.Click += new EventHandler(btnFitWidth_Click);
            // 
            // btnFitPage
            // 
            btnFitPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnFitPage.Image = (Image)resources.GetObject("btnFitPage.Image");
            btnFitPage.ImageScaling = ToolStripItemImageScaling.None;
            btnFitPage.ImageTransparentColor = Color.Magenta;
            btnFitPage.Name = "btnFitPage";
            btnFitPage.Size = new Size(28, 37);
            btnFitPage.Text = "Fit Page";
            btnFitPage.Click += new EventHandler(btnFitPage_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 40);
            // 
            // cbxPercent
            // 
            cbxPercent.Items.AddRange(new object[] {
                "10%",
                "25%",
                "50%",
                "75%",
                "100%",
                "125%",
                "150%",
                "200%",
                "300%"});
            cbxPercent.Name = "cbxPercent";
            cbxPercent.Size = new Size(121, 40);
            cbxPercent.SelectedIndexChanged += new EventHandler(cbxPercent_SelectedIndexChanged);
            cbxPercent.KeyDown += new KeyEventHandler(cbxPercent_KeyDown);
            cbxPercent.KeyPress += new KeyPressEventHandler(cbxPercent_KeyPress);
            // 
            // btnZoomOut
            // 
            btnZoomOut.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnZoomOut.Image = (Image)resources.GetObject("btnZoomOut.Image");
            btnZoomOut.ImageScaling = ToolStripItemImageScaling.None;
            btnZoomOut.ImageTransparentColor = Color.Magenta;
            btnZoomOut.Name = "btnZoomOut";
            btnZoomOut.Size = new Size(26, 37);
            btnZoomOut.Text = "Zoom Out";
            btnZoomOut.Click += new EventHandler(btnZoomOut_Click);
            // 
            // btnZoomIn
            // 
            btnZoomIn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnZoomIn.Image = (Image)resources.GetObject("btnZoomIn.Image");
            btnZoomIn.ImageScaling = ToolStripItemImageScaling.None;
            btnZoomIn.ImageTransparentColor = Color.Magenta;
            btnZoomIn.Name = "btnZoomIn";
            btnZoomIn.Size = new Size(26, 37);
            btnZoomIn.Text = "Zoom In";
            btnZoomIn.Click += new EventHandler(btnZoomIn_Click);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 40);
            // 
            // btnPortrait
            // 
            btnPortrait.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPortrait.Image = (Image)resources.GetObject("btnPortrait.Image");
            btnPortrait.ImageScaling = ToolStripItemImageScaling.None;
            btnPortrait.ImageTransparentColor = Color.Magenta;
            btnPortrait.Name = "btnPortrait";
            btnPortrait.Size = new Size(28, 37);
            btnPortrait.Text = "Portrait";
            btnPortrait.Click += new EventHandler(btnPortrait_Click);
            // 
            // btnLandscape
            // 
            btnLandscape.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnLandscape.Image = (Image)resources.GetObject("btnLandscape.Image");
            btnLandscape.ImageScaling = ToolStripItemImageScaling.None;
            btnLandscape.ImageTransparentColor = Color.Magenta;
            btnLandscape.Name = "btnLandscape";
            btnLandscape.Size = new Size(28, 37);
            btnLandscape.Text = "Landscape";
            btnLandscape.Click += new EventHandler(btnLandscape_Click);
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(6, 40);
            // 
            // btnFirstPage
            // 
            btnFirstPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnFirstPage.Image = (Image)resources.GetObject("btnFirstPage.Image");
            btnFirstPage.ImageScaling = ToolStripItemImageScaling.None;
            btnFirstPage.ImageTransparentColor = Color.Magenta;
            btnFirstPage.Name = "btnFirstPage";
            btnFirstPage.Size = new Size(28, 37);
            btnFirstPage.Text = "First Page";
            btnFirstPage.Click += new EventHandler(btnFirstPage_Click);
            // 
            // btnLastPage
            // 
            btnLastPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnLastPage.Image = (Image)resources.GetObject("btnLastPage.Image");
            btnLastPage.ImageScaling = ToolStripItemImageScaling.None;
            btnLastPage.ImageTransparentColor = Color.Magenta;
            btnLastPage.Name = "btnLastPage";
            btnLastPage.Size = new Size(28, 37);
            btnLastPage.Text = "Previous Page";
            btnLastPage.Click += new EventHandler(btnLastPage_Click);
            // 
            // txtPage
            // 
            txtPage.Name = "txtPage";
            txtPage.Size = new Size(100, 40);
            txtPage.Text = "1";
            txtPage.KeyDown += new KeyEventHandler(txtPage_KeyDown);
            txtPage.KeyPress += new KeyPressEventHandler(txtPage_KeyPress);
            // 
            // labTotal
            // 
            labTotal.Name = "labTotal";
            labTotal.Size = new Size(20, 37);
            labTotal.Text = "/1";
            // 
            // btnNextPage
            // 
            btnNextPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnNextPage.Image = (Image)resources.GetObject("btnNextPage.Image");
            btnNextPage.ImageScaling = ToolStripItemImageScaling.None;
            btnNextPage.ImageTransparentColor = Color.Magenta;
            btnNextPage.Name = "btnNextPage";
            btnNextPage.Size = new Size(28, 37);
            btnNextPage.Text = "Next Page";
            btnNextPage.Click += new EventHandler(btnNextPage_Click);
            // 
            // btnEndPage
            // 
            btnEndPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnEndPage.Image = (Image)resources.GetObject("btnEndPage.Image");
            btnEndPage.ImageScaling = ToolStripItemImageScaling.None;
            btnEndPage.ImageTransparentColor = Color.Magenta;
            btnEndPage.Name = "btnEndPage";
            btnEndPage.Size = new Size(28, 37);
            btnEndPage.Text = "Last Page";
            btnEndPage.Click += new EventHandler(btnEndPage_Click);
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(6, 40);
            // 
            // btnSinglePage
            // 
            btnSinglePage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSinglePage.Image = (Image)resources.GetObject("btnSinglePage.Image");
            btnSinglePage.ImageScaling = ToolStripItemImageScaling.None;
            btnSinglePage.ImageTransparentColor = Color.Magenta;
            btnSinglePage.Name = "btnSinglePage";
            btnSinglePage.Size = new Size(28, 37);
            btnSinglePage.Text = "Single Page";
            btnSinglePage.Click += new EventHandler(btnSinglePage_Click);
            // 
            // btnFacingPage
            // 
            btnFacingPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnFacingPage.Image = (Image)resources.GetObject("btnFacingPage.Image");
            btnFacingPage.ImageScaling = ToolStripItemImageScaling.None;
            btnFacingPage.ImageTransparentColor = Color.Magenta;
            btnFacingPage.Name = "btnFacingPage";
            btnFacingPage.Size = new Size(26, 37);
            btnFacingPage.Text = "Facing Pages";
            btnFacingPage.Click += new EventHandler(btnFacingPage_Click);
            // 
            // btnAllPage
            // 
            btnAllPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnAllPage.Image = (Image)resources.GetObject("btnAllPage.Image");
            btnAllPage.ImageScaling = ToolStripItemImageScaling.None;
            btnAllPage.ImageTransparentColor = Color.Magenta;
            btnAllPage.Name = "btnAllPage";
            btnAllPage.Size = new Size(28, 37);
            btnAllPage.Text = "All Pages";
            btnAllPage.Click += new EventHandler(btnAllPage_Click);
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new Size(6, 40);
            // 
            // btnPageSetup
            // 
            btnPageSetup.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPageSetup.Image = (Image)resources.GetObject("btnPageSetup.Image");
            btnPageSetup.ImageScaling = ToolStripItemImageScaling.None;
            btnPageSetup.ImageTransparentColor = Color.Magenta;
            btnPageSetup.Name = "btnPageSetup";
            btnPageSetup.Size = new Size(28, 37);
            btnPageSetup.Text = "Page Setup";
            btnPageSetup.Click += new EventHandler(btnPageSetup_Click);
            // 
            // btnPrint
            // 
            btnPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPrint.Image = (Image)resources.GetObject("btnPrint.Image");
            btnPrint.ImageScaling = ToolStripItemImageScaling.None;
            btnPrint.ImageTransparentColor = Color.Magenta;
            btnPrint.Name = "btnPrint";
            btnPrint.Size = new Size(28, 37);
            btnPrint.Text = "Print";
            btnPrint.Click += new EventHandler(btnPrint_Click);
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new Size(6, 40);
            // 
            // btnExit
            // 
            btnExit.AutoSize = false;
            btnExit.BackColor = SystemColors.Control;
            btnExit.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnExit.Image = Properties.Resources.exit;
            btnExit.ImageTransparentColor = Color.Magenta;
            btnExit.Name = "btnExit";
            btnExit.Size = new Size(24, 24);
            btnExit.Text = "Exit";
            btnExit.Click += new EventHandler(btnExit_Click);
            // 
            // printPreviewControl
            // 
            printPreviewControl.AutoZoom = false;
            printPreviewControl.Dock = DockStyle.Fill;
            printPreviewControl.Document = printDocument;
            printPreviewControl.Location = new Point(3, 43);
            printPreviewControl.Name = "printPreviewControl";
            printPreviewControl.Size = new Size(1176, 713);
            printPreviewControl.TabIndex = 1;
            printPreviewControl.Zoom = 1D;
            // 
            // printDocument
            // 
            printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
            printDocument.QueryPageSettings += new QueryPageSettingsEventHandler(printDocument_QueryPageSettings);
            // 
            // PrintPreview
            // 
            AutoScaleDimensions = new SizeF(10F, 21F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1184, 761);
            Controls.Add(tableLayoutPanel1);
            DoubleBuffered = true;
            Name = "PrintPreview";
            Text = "Print Preview";
            WindowState = FormWindowState.Maximized;
            FormClosed += new FormClosedEventHandler(PrintPreview_FormClosed);
            Load += new EventHandler(PrintPreview_Load);
            Controls.SetChildIndex(tableLayoutPanel1, 0);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
