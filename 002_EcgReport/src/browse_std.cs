/*
 * Shows one ECG report as a form with a waveform board, a property grid and a toolbar for layout,
 * print, measurement and export. The base form supplies the settings, ECG data and graphics info;
 * this class draws lead labels over each lead, draws a measuring rectangle while the mouse is
 * dragged, and opens a single-lead popup on double-click. ExportInfo must be set before the form
 * loads, because Load copies it into reportContent, which printing, exporting and measurement
 * updates all read. Load also wires the toolbar buttons, the board events and the automatic export
 * hook, and closing the form locks the report fields again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Utilities;

namespace Ecg.Report
{
    public class browse_std : BaseReportBrowse
    {
        /// <summary>
        /// Drag state shared by the mouse handlers and Paint: mouseDownPos is the drag anchor and
        /// curMousePos the latest pointer position while a button is held.
        /// </summary>
        private bool isMouseDown;
        private Point mouseDownPos, curMousePos;
        /// <summary>
        /// Backing field for ExportInfo; Load copies it into the base reportContent once.
        /// </summary>
        private ReportContent rv;
        private IContainer components;
        public ReportContent ExportInfo
        {
            get
            {
                return rv;
            }
            set
            {
                rv = value;
            }
        }

        /// <summary>
        /// Both points start empty so Paint has defined values before the first drag.
        /// </summary>
        public browse_std(PropertyReportInfo propertyReportInfo, string diagnosticResult, Dictionary<int, PointD[]> waveData, SampleSettings SampleSettingInfo)
            : base(propertyReportInfo, diagnosticResult, waveData, SampleSettingInfo)
        {
            this.mouseDownPos = Point.Empty;
            this.curMousePos = Point.Empty;
            this.InitializeComponent();
            // Localized title lookup and the property-lock changes run only at run time, so the
            // designer can open the form.
            if (!this.DesignMode)
            {
                this.Text = CommonValues.Langs["EDT-1LeadView"];

                // Unlocks the patient fields for editing while this form is open; FormClosing
                // locks them again.
                this.setEditItemReadOnly(false);
            }

        }

        private void rpt_stdBrowse_Load(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }
            try
            {
                // init runs before the board handlers are wired, so the layout menu and toolbar
                // clicks exist before any paint or mouse event arrives.
                init();
                btnReDiagnosis.Visible = CommonValues.IsOutputDiagResult;

                this.picBoard.Paint += new PaintEventHandler(this.picBoard_Paint);
                this.picBoard.DoubleClick += new EventHandler(this.picBoard_DoubleClick);

                this.picBoard.MouseDown += new MouseEventHandler(this.picBoard_MouseDown);
                this.picBoard.MouseMove += new MouseEventHandler(this.picBoard_MouseMove);
                this.picBoard.MouseUp += new MouseEventHandler(this.picBoard_MouseUp);
                // A null ExportInfo at this point leaves reportContent null, and print, export and
                // measurement updates dereference it.
                reportContent = ExportInfo;

                // Lets the base form request an automatic export; exportReport returns false
                // unless auto-export is enabled.
                AutoExport += exportReport;
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, "SM006", false);
            }


        }

        /// <summary>
        /// Paints each lead's canvas and then draws on top of it: a dashed vertical bar one grid
        /// tall, centred in the lead's rectangle, and the lead name one third of the rectangle's
        /// height above that centre. While a drag is in progress it also draws the measuring
        /// rectangle with its amplitude in mV and its duration in ms.
        /// </summary>
        private void picBoard_Paint(object sender, PaintEventArgs e)
        {
            if (_graphicsInfo == null)
            {
                return;
            }
            // Pixel height of the dashed reference bar: the channel width scaled by gain and the
            // pixel scale, truncated to an int.
            int gridSize = Convert.ToInt32(_waveSettings.ChannelWidth * _waveSettings.Gain * SysConstants.PIX_SCALE);
            Color color = CommonValues.ReportWaveColor;
            Graphics graphics = e.Graphics;
            graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            using (Pen pen = new Pen(color, 1.5f))
            {
                pen.DashPattern = new float[] { 1.5f, 1.5f, 1.5f, 1.5f };
                using (SolidBrush brush = new SolidBrush(color))
                {
                    foreach (KeyValuePair<int, GraphicsInfo> graphItem in _graphicsInfo)
                    {
                        GraphicsInfo gd = graphItem.Value;
                        Rectangle graphRect = gd.Rect;
                        gd.Canvas.PaintTo(e.Graphics, graphRect.Location);
                        int gridPos = graphRect.Top + graphRect.Height / 2;

                        graphics.DrawLine(pen, graphRect.Left + 1, gridPos - gridSize / 2 + 3, graphRect.Left + 1, gridPos + gridSize / 2);
                        int space = graphRect.Height / 3;
                        // First throws if no related lead has this key, and the catch-less Paint
                        // will not absorb it, so every key in _graphicsInfo needs a matching lead.
                        var relatedLead = _sampleSettings.RelatedLeads.First(o => o.Index == graphItem.Key);
                        string leadName = relatedLead.RealName;
                        graphics.DrawString(leadName, this.Font, brush, graphRect.Left + 3, gridPos - space);
                    }
                }
            }

            if (!isMouseDown)
            {
                return;
            }

            // The drag may go in any direction, so the corner is the smaller of the two
            // coordinates on each axis; e.g. down (100,50) and current (60,80) give width -40 and
            // height 30, so the rectangle is x=60, y=50, 40 by 30.
            int width = curMousePos.X - mouseDownPos.X;
            int height = curMousePos.Y - mouseDownPos.Y;
            var x = 0;
            var y = 0;
            if (width > 0)
                x = mouseDownPos.X;
            else
                x = curMousePos.X;

            if (height > 0)
                y = mouseDownPos.Y;
            else
                y = curMousePos.Y;

            var width2 = Math.Abs(width);
            var height2 = Math.Abs(height);
            Rectangle rect = new Rectangle(x, y, width2, height2);

            graphics.DrawRectangle(Pens.MediumBlue, rect);

            using (Font unitFont = new Font(this.Font.FontFamily, 10.5f))
            {
                // Amplitude is the rectangle's pixel height divided by the pixel scale and the
                // gain; a height of exactly Gain times PIX_SCALE pixels reads 1.0mV.
                float GridValue = height2 / SysConstants.PIX_SCALE / _waveSettings.Gain;
                string sValue = GridValue.ToString("F1") + "mV";

                using (StringFormat unitFormat = new StringFormat())
                {
                    SizeF valSizeF = graphics.MeasureString(sValue, unitFont);
                    // The mV label goes to the left of the rectangle, right-aligned 3 px from its
                    // edge, when it fits between the board's left edge and the rectangle;
                    // otherwise it starts 3 px inside the left edge. In both cases it is
                    // vertically centred on the rectangle.
                    if (valSizeF.Width < x - 3)
                    {
                        unitFormat.Alignment = StringAlignment.Far;
                        graphics.DrawString(sValue, unitFont, Brushes.Black, x - 3, y + (height2 - valSizeF.Height) / 2, unitFormat);
                    }
                    else
                    {
                        unitFormat.Alignment = StringAlignment.Near;
                        graphics.DrawString(sValue, unitFont, Brushes.Black, x + 3, y + (height2 - valSizeF.Height) / 2, unitFormat);
                    }

                    // Duration is the pixel width divided by the pixel scale and the scan speed,
                    // times 1000 for milliseconds, rounded half away from zero; the label is
                    // centred 3 px below the rectangle.
                    string ms = Convert.ToInt32(Math.Round(width2 / SysConstants.PIX_SCALE / _waveSettings.ScanSpeed * 1000, MidpointRounding.AwayFromZero)) + "ms";
                    SizeF msSizeF = graphics.MeasureString(ms, unitFont);
                    graphics.DrawString(ms, unitFont, Brushes.Black, x + (width2 - msSizeF.Width) / 2, rect.Bottom + 3);
                }
            }
        }
        /// <summary>
        /// Finds the lead whose rectangle holds the second click's MouseDown position and opens a
        /// modal popup for it. WinForms raises DoubleClick before the following MouseUp clears that
        /// position.
        /// </summary>
        private void picBoard_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                foreach (KeyValuePair<int, GraphicsInfo> graphItem in _graphicsInfo)
                {
                    GraphicsInfo gd = graphItem.Value;
                    Rectangle graphRs = gd.Rect;
                    if (!graphRs.Contains(mouseDownPos))
                    {
                        continue;
                    }
                    int leadIndex = gd.LeadIndex;
                    // Lead indexes above 100 map back to their base channel in _ecgData; e.g. 105
                    // reads channel 5.
                    int realIndex = leadIndex % 100;
                    // The popup starts at the current scroll offset and with the same grid
                    // setting, so it shows the same stretch of waveform.
                    browse_popup browseWave = new browse_popup(leadIndex, _sampleSettings, _waveSettings, _ecgData[realIndex])
                    {
                        PointOffset = this.hScrollBar.Value,
                        HideGrid = _hideGrid,
                        SamplingRate = _reportInfo.EcgFileInfo.SamplingRate
                    };
                    browseWave.ShowDialog(this);
                    // Only the first rectangle containing the point is opened.
                    break;
                }
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, "SM006", false);
            }

        }
        /// <summary>
        /// Starts a drag; nothing is drawn until the first MouseMove sets curMousePos and
        /// invalidates the board.
        /// </summary>
        private void picBoard_MouseDown(object sender, MouseEventArgs e)
        {
            this.isMouseDown = true;
            this.mouseDownPos = e.Location;

        }

        /// <summary>
        /// Repaints only while a button is held, so plain hovering costs nothing.
        /// </summary>
        private void picBoard_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.isMouseDown)
            {
                this.curMousePos = e.Location;
                this.picBoard.Invalidate();
            }
        }
        /// <summary>
        /// Clearing isMouseDown stops Paint from drawing the rectangle on its next pass;
        /// curMousePos keeps its last value.
        /// </summary>
        private void picBoard_MouseUp(object sender, MouseEventArgs e)
        {
            this.isMouseDown = false;
            this.mouseDownPos = Point.Empty;
        }
        /// <summary>
        /// Prints either through the preview window, when preview-before-print is on, or straight
        /// through a print handler. The finally block disposes whatever images were built, on
        /// success or failure.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            List<Image> imgResult = new List<Image>();
            try
            {
                // reportFontName holds the patient id from reportContent and is passed on to the
                // preview and the print handler.
                string reportFontName = reportContent.patientInfo.pid;

                if (CommonValues.IsPreviewBeforePrint)
                {
                    imgResult = createReportImages();
                    FileExport imgExporter = new FileExport(_sampleSettings, _waveSettings)
                    {
                        FontName = Font.Name,
                        StartPosition = hScrollBar.Value
                    };
                    // The last argument is true only for an examination category above zero.
                    PrintPreview previewWin = new PrintPreview(imgResult, reportFontName, curReportInfo.ExaminationCategory > 0)
                    {
                        FileExporting = imgExporter,
                        ReportInfo = curReportInfo,
                        ExportInfo = reportContent
                    };
                    previewWin.ShowDialogEx(this, false, false);
                }
                else
                {
                    // A null handler means nothing is printed. Report images are built only if the
                    // list handed to the handler is still empty afterwards.
                    ReportPrint printHandler = ReportHandler.GetPrintHandler(this, reportFontName, imgResult, null, false, true);
                    if (printHandler != null)
                    {
                        if (imgResult == null || imgResult.Count == 0)
                        {
                            imgResult = createReportImages();
                        }
                        printHandler.ImageList = imgResult;
                        printHandler.Print(this);
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, "SM006", false);
                CommonFuns.PromptError(this, ex.Message, "");
            }
            finally
            {
                ToolExtensions.Dispose(imgResult);
            }
        }

        /// <summary>
        /// Opens the average-template measurement dialog, but only for a record that already has a
        /// diagnosis row with verify equal to 1; otherwise it shows an error and returns.
        /// </summary>
        private void btnRuler_Click(object sender, EventArgs e)
        {

            try
            {
                var data = _MyEntities.EcgDiagnosis.FirstOrDefault(o => o.recordId == _reportInfo.Id && o.verify == 1);

                if (data == null)
                {
                    CommonFuns.PromptError(this, CommonValues.Langs["Error"] + "\"" + CommonValues.Langs["EDT-42"] + "\"" + CommonValues.Langs["Must-Cerify"], "", true);
                    return;

                }

                // The dialog takes the ECG data as short arrays keyed by channel.
                Dictionary<int, short[]> shortData = TORTEFENParseUtils.ConvertEcgDataToShort(_ecgData, true);

                AverageTemplate averageTemplate = new AverageTemplate(curReportInfo, _diagnoseResult, shortData);

                averageTemplate.SampleSettings = _sampleSettings;
                averageTemplate.WaveOffset = hScrollBar.Value;
                // Edits made inside the dialog come back through
                // averageTemplate_MeasurementModified, which updates the report and reportContent.
                averageTemplate.OnMeasurementModified += averageTemplate_MeasurementModified;


                averageTemplate.ShowDialog(this);
                // Runs after the modal dialog closes, so the grid shows any measurements changed
                // in it.
                propertyGrid.SelectedObject = curReportInfo.SyncLangs();
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, "SM006", false);
                CommonFuns.PromptError(this, ex.Message, "", false);
            }

        }

        /// <summary>
        /// Exports the report through FileExport behind the processing indicator. Unlike
        /// exportReport, it passes true to DoExport.
        /// </summary>
        private void btnSendToHis_Click(object sender, EventArgs e)
        {
            var export = false;

            Workstation.Base.AppCode.ShowProcessing("", this, (para) => {
                // The sample settings are rebuilt from curReportInfo instead of reusing
                // _sampleSettings, and the wave settings come from GetWaveSettingInfo(null).
                var GenericExportForm = new FileExport(Workstation.Base.AppCode.GetSampleSets(curReportInfo, curReportInfo.EcgFileInfo, true), Fennemex.Common.CommonFuns.GetWaveSettingInfo(null));
                GenericExportForm.FontName = Font.Name;
                GenericExportForm.StartPosition = hScrollBar.Value;

                export = GenericExportForm.DoExport(curReportInfo, reportContent, _ecgData, true);
                return Task.CompletedTask;
            }, null);

            // Shows a message when DoExport reported success and an error prompt otherwise.
            if (export)
            {
                CommonFuns.PromptMessage("导出成功", 0, System.Windows.Forms.MessageBoxButtons.OKCancel);
            }
            else
            {
                CommonFuns.PromptError(this, "导出失败", "", false);
            }

        }

        /// <summary>
        /// Locks every editable report field again, including Pid, when the form closes.
        /// </summary>
        private void browse_std_FormClosing(object sender, FormClosingEventArgs e)
        {
            setEditItemReadOnly(true);
        }


        /// <summary>
        /// Rebuilds the layout drop-down with one item per layout for the current lead mode,
        /// tagging each item with its layout value and marking the active one with the check image.
        /// It also attaches the print, measure and send handlers to the toolbar buttons, looked up
        /// by name.
        /// </summary>
        private void init()
        {
            Image checkImg = CommonFuns.GetImageFromFile(PubFuns.GetBaseDirectory() + "images\\check.png", false, 32, 32);
            ToolStripDropDownButton btnLayout = toolStrip1.Items["btnLayout"] as ToolStripDropDownButton;
            // The items are cleared first, so a repeated call does not duplicate entries.
            btnLayout.DropDownItems.Clear();
            int layoutIndex = _waveSettings.GetLayoutIndex(_sampleSettings.LeadMode);

            foreach (ListItem lt in CommonFuns.GetLayouts(_sampleSettings.LeadMode))
            {
                ToolStripItem layoutItem;
                layoutItem = btnLayout.DropDownItems.Add(lt.Text);

                layoutItem.Tag = lt.Value;
                if (layoutIndex == (int)lt.Value)
                {
                    layoutItem.Image = checkImg;
                }
            }

            ((ToolStripItem)toolStrip1.Items["btnPrint"]).Click += new EventHandler(this.btnPrint_Click);
            ((ToolStripItem)toolStrip1.Items["btnMeasure"]).Click += new EventHandler(this.btnRuler_Click);
            ((ToolStripItem)toolStrip1.Items["btnSendToHis"]).Click += new EventHandler(this.btnSendToHis_Click);

            // Saves the chosen layout, moves the check mark to the clicked item, then rebuilds the
            // lead data before redrawing, so the redraw uses the new layout.
            btnLayout.DropDownItemClicked += (o, e) =>
            {
                _waveSettings.SetLayoutIndex(_sampleSettings.LeadMode, Convert.ToInt32(e.ClickedItem.Tag));
                foreach (var item in ((ToolStripDropDownItem)btnLayout).DropDownItems)
                {
                    ((ToolStripItem)item).Image = null;
                }
                ((ToolStripItem)e.ClickedItem).Image = checkImg;
                setLeadDataInfo();
                refreshWaveform(true);
            };
        }

        /// <summary>
        /// Sets the read-only flags through the report info's Type rather than on one object. Pid
        /// becomes editable only when unlocking and CommonValues.IsPidChangeable is set; the other
        /// thirteen fields follow readOnly directly.
        /// </summary>
        private void setEditItemReadOnly(bool readOnly)
        {
            Type type = _reportInfo.GetType();
            if (!readOnly && CommonValues.IsPidChangeable)
            {
                CommonFuns.SetPropertyReadOnly(type, "Pid", false);
            }
            else
            {
                CommonFuns.SetPropertyReadOnly(type, "Pid", true);
            }
            CommonFuns.SetPropertyReadOnly(type, "EcgID", readOnly);
            CommonFuns.SetPropertyReadOnly(type, "CheckCode", readOnly);
            CommonFuns.SetPropertyReadOnly(type, "Name", readOnly);
            CommonFuns.SetPropertyReadOnly(type, "Sex", readOnly);
            CommonFuns.SetPropertyReadOnly(type, "Age", readOnly);
            CommonFuns.SetPropertyReadOnly(type, "Height", readOnly);
            CommonFuns.SetPropertyReadOnly(type, "Weight", readOnly);
            CommonFuns.SetPropertyReadOnly(type, "BSA", readOnly);
            CommonFuns.SetPropertyReadOnly(type, "SendTime", readOnly);
            CommonFuns.SetPropertyReadOnly(type, "DiagnosisTime", readOnly);
            CommonFuns.SetPropertyReadOnly(type, "Machine", readOnly);
            CommonFuns.SetPropertyReadOnly(type, "Operator", readOnly);
            CommonFuns.SetPropertyReadOnly(type, "Diagnose", readOnly);
        }

        /// <summary>
        /// Builds two report images from the current settings and scroll position: one at
        /// EXPORT_SIZE and one with its width and height swapped. The caller owns the images and
        /// must dispose them.
        /// </summary>
        private List<Image> createReportImages()
        {
            float printScale = 1f;
            // Full-screen drawing is chosen when the stored layout index for this lead mode equals
            // 5.
            bool isFullScreen = _waveSettings.GetLayoutIndex(_sampleSettings.LeadMode) == 5;

            List<Image> imgResult = new List<Image>();
            Size[] targetSizes = new[]{
                SysConstants.EXPORT_SIZE,
                new Size(SysConstants.EXPORT_SIZE.Height,SysConstants.EXPORT_SIZE.Width)
            };
            for (int i = 0; i < 2; i++)
            {
                ReportDraw printImg = new ReportDraw(targetSizes[i], CommonValues.Langs["THER-SubHead"], 0, _ecgData, Font.Name, printScale, isFullScreen)
                {
                    ReportInfo = _reportInfo,
                    ExportInfo= reportContent,
                    SampleSets= _sampleSettings,
                    WaveSets = _waveSettings,
                    StartPosition = hScrollBar.Value
                };
                Image previewImg = printImg.CreateReportImage();
                imgResult.Add(previewImg);
            }
            return imgResult;
        }

        /// <summary>
        /// Handler for the base AutoExport hook. It returns false without exporting when
        /// auto-export is off, and also when the export throws, because the exception is logged and
        /// exported keeps its initial value.
        /// </summary>
        private async Task<bool> exportReport(ecgdiagnosis ecgDiag)
        {
            bool exported = false;

            if (CommonValues.IsAutoExport)
            {
                // The export runs on a thread-pool task and passes false to DoExport, so the
                // caller awaits the result without blocking the form.
                await Task.Run(() => {
                    try
                    {
                        var GenericExportForm = new FileExport(Workstation.Base.AppCode.GetSampleSets(curReportInfo, curReportInfo.EcgFileInfo, true), Fennemex.Common.CommonFuns.GetWaveSettingInfo(null));
                        GenericExportForm.FontName = Font.Name;
                        GenericExportForm.StartPosition = hScrollBar.Value;

                        exported = GenericExportForm.DoExport(curReportInfo, reportContent, _ecgData, false);
                    }
                    catch (Exception ex)
                    {
                        Logger.CreateLog(ex, "SM006", false);
                    }
                });
            }

            return exported;
        }

        /// <summary>
        /// Applies measurements edited in the average-template dialog to the report info and to
        /// reportContent.
        /// </summary>
        private void averageTemplate_MeasurementModified(PropertyReportInfo rptInfo, ecgdiagnosis diagInfo)
        {
            curReportInfo.P = rptInfo.P;
            curReportInfo.HR = rptInfo.HR;
            curReportInfo.PR = rptInfo.PR;
            curReportInfo.QRS = rptInfo.QRS;
            curReportInfo.QtqtcRatio = rptInfo.QtqtcRatio;
            curReportInfo.PqrstRatio = rptInfo.PqrstRatio;
            curReportInfo.Rv5sv1Ratio = rptInfo.Rv5sv1Ratio;
            curReportInfo.Rv5sv1Plus = rptInfo.Rv5sv1Plus;
            // _reportInfo is replaced with a CloneObject result of curReportInfo before the event
            // is raised, so listeners receive that object rather than curReportInfo.
            _reportInfo = PubFuns.CloneObject<PropertyReportInfo>(curReportInfo);
            // Raised before diagnosisInfo is updated below, so listeners see
            // reportContent.diagnosisInfo with its previous values.
            OnReportModified?.Invoke(_reportInfo, _diagnoseResult, reportContent.diagnosisData);

            // Copies the diagnosis measurements into reportContent, which printing and exporting
            // read.
            reportContent.diagnosisInfo.p = diagInfo.pWaveDuration;
            reportContent.diagnosisInfo.hr = diagInfo.heartRate;
            reportContent.diagnosisInfo.pAxis = diagInfo.pAxis;
            reportContent.diagnosisInfo.qrsAxis = diagInfo.qrsAxis;
            reportContent.diagnosisInfo.tAxis = diagInfo.tAxis;
            reportContent.diagnosisInfo.rv5 = diagInfo.rv5;
            reportContent.diagnosisInfo.sv1 = diagInfo.sv1;
            reportContent.diagnosisInfo.pr = diagInfo.prInterval;
            reportContent.diagnosisInfo.qrs = diagInfo.qrs;
            reportContent.diagnosisInfo.qt = diagInfo.qtInterval;
            reportContent.diagnosisInfo.qtc = diagInfo.qtcInterval;
            propertyGrid.SelectedObject = curReportInfo.SyncLangs();
        }

        /// <summary>
        /// Disposes the designer container when present, then lets the base form release its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: opens the form maximized and wires Load and FormClosing, where the rest
        /// of the form's setup and teardown happen.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1195, 777);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "browse_std";
            this.Text = "browse_std";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.browse_std_FormClosing);
            this.Load += new System.EventHandler(this.rpt_stdBrowse_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
