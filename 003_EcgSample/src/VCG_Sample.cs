/*
 * Runs a Frank-lead vector ECG acquisition window. A device reader pushes data packets, and
 * processWaveData draws them lead by lead onto per-lead canvases over a pre-drawn grid. A
 * one-second timer watches the link and counts down the sampling duration. Once enough data is
 * held, the timer diagnoses it, saves it to the database and a file, and opens the report view.
 * The toolbar switches between idle and acquiring through startAcquisition and stopAcquisition,
 * which share the _shouldAcquire flag, the acquired-data buffer and _actualDuration with the
 * timer. Load must create the timer before init starts the reader, and settings must be loaded
 * before refreshUI builds the lead layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Threading;
using Newtonsoft.Json;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.DAL;
using Fennemex.Utilities;
using Workstation.Base;
using Workstation.Base.ecg_algorithm;
using Workstation.Base.comm;
using Ecg.Report;
using System.Linq;
using Ecg.Sample.FuncForm;

namespace Ecg.Sample
{
    [ECG_SAMPLEING(true)]
    public class VCG_Sample : BaseDataSample_Frank
    {
        /// <summary>
        /// Holds the grid bitmap that serves as the board background, with lead names drawn into
        /// it; setCanvas replaces it and disposes the previous image.
        /// </summary>
        private BackgroundGrid _backGridInfo;
        /// <summary>
        /// Created once from the board in Load; processWaveData paints wave segments through it
        /// directly rather than in a Paint handler, and the closing handler disposes it.
        /// </summary>
        private Graphics _graphics;
        /// <summary>
        /// One entry per lead in SysConstants.LeadAlias_ADV, rebuilt by setLeadDataInfo; the list
        /// index equals the lead key that processWaveData looks up in each packet.
        /// </summary>
        private List<GraphicsInfoAdv> _graphicsInfo = new List<GraphicsInfoAdv>();
        /// <summary>
        /// Record for the acquisition under way; startAcquisition replaces it with a clone of
        /// _patientInfo_setup or a fresh record with a timestamp pid.
        /// </summary>
        private ecgreport _patientInfo;
        /// <summary>
        /// Patient entered through the register dialog, kept so each new acquisition starts from a
        /// clone of it.
        /// </summary>
        private ecgreport _patientInfo_setup;
        /// <summary>
        /// Counts consecutive ticks with the reader disconnected or no data; any good tick resets
        /// it, and reaching 10 closes the form.
        /// </summary>
        private int _commTrialTimes;
        private System.Threading.Timer _timer;
        /// <summary>
        /// Whole seconds of data kept after a toolbar Stop; when above zero the timer saves that
        /// length instead of the full countdown.
        /// </summary>
        private int _actualDuration;
        /// <summary>
        /// Invoked after a finished acquisition's report closes, and after a failed file save.
        /// </summary>
        public Action Callback;
        private IContainer components;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public VCG_Sample()
        {
            InitializeComponent();
            // Replaces the designer title with the localized module name.
            this.Text = CommonValues.Langs[ModuleName.VCG_Sample];
        }

        #region Form Events
        private void VCG_Sample_Load(object sender, EventArgs e)
        {
            try
            {
                // Created paused with an Infinite due time; init starts it only when the link is
                // ready, so it must exist before init runs.
                this._timer = new System.Threading.Timer(new TimerCallback(timer_callback), null, Timeout.Infinite, 1000);
                init();
                // Settings must be loaded before refreshUI, which reads the sampling duration and
                // wave settings to build the layout.
                loadEcgSettings();
                this.lblDuration.Tag = this._sampleSettings.SamplingDuration;
                this.refreshUI(true);

                _graphics = this.picBoard.CreateGraphics();
                // These quality settings apply to every segment processWaveData paints through
                // this Graphics.
                this._graphics.SmoothingMode = SmoothingMode.AntiAlias;
                this._graphics.CompositingQuality = CompositingQuality.HighQuality;
                this._graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                this.Resize += new EventHandler(this.VCG_Sample_Resize);
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, this.Text, false);
            }
        }

        private void VCG_Sample_Resize(object sender, EventArgs e)
        {
            // Canvases are only flagged for reset when the window is maximized; the reset itself
            // happens when the next data arrives.
            if (this.WindowState != FormWindowState.Maximized)
                return;

            this.resetPicboard();
        }

        private void VCG_Sample_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pausing the timer stops further ticks from firing against a closing form.
            if (this._timer != null)
                this._timer.Change(Timeout.Infinite, 1000);

            Task.Run(() =>
            {
                // Cleanup runs on a pool thread after a 50 ms pause, then releases the per-lead
                // graphics info, the grid bitmap and the board Graphics.
                Thread.Sleep(50);

                CommonFuns.DeinitGraphicsInfo(this._graphicsInfo);
                var bmp = this._backGridInfo;
                if (bmp != null)
                    ((Image)bmp.GridImage)?.Dispose();

                if (this._graphics is null)
                    return;

                this._graphics.Dispose();
            });
        }

        /// <summary>
        /// 通信器相关
        /// </summary>
        /// <param name="state"></param>
        private void timer_callback(object state)
        {
            // A tick with the reader disconnected or _receivesInInterval at zero counts one failed
            // trial. A good tick clears the count, so the error needs 10 bad ticks in a row, about
            // ten seconds at the one-second period.
            if (this._rdc.IsDisconnected || this._receivesInInterval == 0)
                this._commTrialTimes++;
            else
                this._commTrialTimes = 0;

            CommonFuns.InvokeIfRequired(this, delegate
            {
                // The check is for exactly 10, so it fires once. The message depends on the device
                // type and is empty for any other type; the form then closes.
                if (this._commTrialTimes == 10)
                {
                    var hint = string.Empty;
                    if (CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_iMAC)
                    {
                        hint = this._langs[ModuleName.EcgCommErr];
                        hint = string.Concat(hint, Environment.NewLine, "1. ", this._langs[ModuleName.EcgCommHint1]);
                        hint = string.Concat(hint, Environment.NewLine, "2. ", this._langs[ModuleName.EcgCommHint2]);
                    }
                    else if (CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_bluetoothDaq)
                    {
                        hint = this._langs[ModuleName.EcgCommErr2];
                        hint = string.Concat(hint, Environment.NewLine, "1. ", this._langs[ModuleName.EcgCommHint3]);
                        hint = string.Concat(hint, Environment.NewLine, "2. ", this._langs[ModuleName.EcgCommHint4]);
                    }

                    CommonFuns.PromptError(this, hint, this.Text, true);
                    this.Close();
                }

                int heartRate;
                // The heart icon toggles each second only while the HR label parses as a positive
                // integer, so a failure text stops the blinking.
                if (int.TryParse(this.lblHR.Text, out heartRate) && heartRate > 0)
                    this.picHeart.Visible = !this.picHeart.Visible;
            });

            if (this._shouldAcquire)
            {
                // timerIsStopped and tortefenSaved start as "not stopped" and "not saved"; the
                // finally block restarts the timer only when this tick stopped it and the save
                // returned non-zero, so an early return or an exception before the save leaves the
                // timer as it was.
                bool timerIsStopped = false;
                int tortefenSaved = -1;

                CommonFuns.InvokeIfRequired(this, delegate
                {
                    // Tag holds the seconds left and drops by one only on ticks that received
                    // data, so gaps in data pause the countdown. A 30 second setting needs 30
                    // ticks with data to reach zero.
                    var remaining = Convert.ToInt32(this.lblDuration.Tag);
                    if (this._receivesInInterval > 0 && remaining > 0)
                    {
                        remaining = remaining - 1;
                        this.lblDuration.Tag = remaining;
                        this.lblDuration.Text = string.Format("{0} {1}", this._langs[ModuleName.Duration], remaining);
                    }

                    try
                    {
                        if (this._rdc.IsDisconnected)
                            return;

                        if (this._receivesInInterval <= 0)
                            return;

                        var duration = 0;
                        var estimated_Bytes = 0;
                        // At zero the full setting is used: 30 s needs 30*1000*19 = 570000 ints.
                        // If the buffer is still short, the receive counter is cleared and a later
                        // tick tries again. With time still left, only a Stop that kept data
                        // (_actualDuration above zero) leads to a save.
                        if (remaining == 0)
                        {
                            duration = this._sampleSettings.SamplingDuration;
                            estimated_Bytes = duration * 1000 * 19;
                            if (this._acquiredData.Count < estimated_Bytes)
                            {
                                this._receivesInInterval = 0;
                                return;
                            }
                        }
                        else if (this._actualDuration > 0)
                        {
                            duration = this._actualDuration;
                            estimated_Bytes = duration * 1000 * 19;
                        }

                        // Zero here means time remains and Stop kept nothing, so this tick saves
                        // nothing.
                        if (duration <= 0)
                            return;

                        // Copies exactly the expected count from the start of the buffer, dropping
                        // any extra values. stopAcquisition(true) then clears _shouldAcquire so
                        // later ticks skip this block.
                        var data = new int[estimated_Bytes];
                        this._acquiredData.CopyTo(0, data, 0, data.Length);
                        this.stopAcquisition(true);

                        var relatedLeads = this._sampleSettings.RelatedRawLeads.ToArray();

                        var tortefenBytes = new short[estimated_Bytes];
                        // tortefenBytes has the same length as the copied data and is later passed
                        // to SaveToTortefen; the returned waveData feeds diagnosis and the report.
                        var waveData = TORTEFENParseUtils.GetLeadWaveData(data, tortefenBytes, relatedLeads, true);
                        // Change returns whether the timer was updated, and the finally block
                        // relies on that value.
                        timerIsStopped = this._timer.Change(Timeout.Infinite, 1000);

                        this._patientInfo.id = 0;
                        var diagnoseResult = default(ECG_diagnose.DiagResultInfo);
                        EcgSample.DoDiagnosis(this._patientInfo, this._sampleSettings, waveData, out diagnoseResult, duration);

                        // The saved diagnosis record supplies the result text shown in the report
                        // and is also passed to the file save.
                        var diagnoseInfo = (ecgdiagnosis)EcgSample.SaveSampleInfoToDB(this._patientInfo, this._sampleSettings, this._waveSettings, diagnoseResult);

                        tortefenSaved = AppCode.SaveToTortefen(this._sampleSettings, this._patientInfo, diagnoseInfo, tortefenBytes, duration);

                        // Any non-zero result counts as failure. A new timestamp pid is issued and
                        // _shouldAcquire is set again, and the finally block restarts the timer.
                        if (tortefenSaved != 0)
                        {
                            CommonFuns.PromptError(this, "Failed to save the ECG data.", this.Text, true);
                            this._patientInfo.pid = DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                            this._shouldAcquire = true;
                            this.Callback?.Invoke();
                            return;
                        }

                        var viewInfo = (PropertyReportInfo)AppCode.GetPropertyInfo(this._patientInfo, diagnoseInfo);
                        viewInfo.ExaminationCategory = 1;
                        viewInfo.ExaminationCategoryStr = SysConstants.EcgTypes[viewInfo.ExaminationCategory];
                        viewInfo.ExaminationItem = this._patientInfo.examinationItem.Value;
                        viewInfo.LeadSystem = SysConstants.LeadSystems[Tissues.FRANK];
                        viewInfo.AcquisitionDurationVal = duration;
                        // Each filter setting shows the localized Unknown when zero, otherwise the
                        // value followed by the localized Hz unit.
                        viewInfo.Frequency = CommonValues.EcgSettings.EcgFrequency == 0
                            ? this._langs[ModuleName.Unknown]
                            : string.Concat(
                                CommonValues.EcgSettings.EcgFrequency, " ", this._langs[ModuleName.Hz]);

                        viewInfo.BaseLine = CommonValues.EcgSettings.EcgBaselineDrift == 0f
                            ? this._langs[ModuleName.Unknown]
                            : string.Concat(CommonValues.EcgSettings.EcgBaselineDrift, " ", this._langs[ModuleName.Hz]);

                        viewInfo.Myoelect = CommonValues.EcgSettings.EcgEMG == 0
                            ? this._langs[ModuleName.Unknown]
                            : string.Concat(CommonValues.EcgSettings.EcgEMG, " ", this._langs[ModuleName.Hz]);

                        ((BasicReportInfo)viewInfo).EcgFileInfo.Waveform = waveData;

                        // The report view receives the waveform and the diagnosis text; ExportInfo
                        // is built from the same view info and duration.
                        var reportRawView = new browse_vcg(viewInfo, diagnoseInfo.diagnosticResult, waveData, this._sampleSettings);
                        reportRawView.ExportInfo = EcgSample.GetExportReport(viewInfo, diagnoseInfo, this._patientInfo.examinationTime, duration);

                        // The log payload records the pid, lead mode, lead system and the saved
                        // file's full path; the duration is passed in milliseconds, so 30 s
                        // becomes 30000.
                        var logContent = JsonConvert.SerializeObject(new
                        {
                            Pid = this._patientInfo.pid,
                            LeadMode = SysConstants.LeadModes[this._sampleSettings.LeadMode],
                            LeadSystem = SysConstants.LeadSystems[Tissues.FRANK],
                            FilePath = Path.Combine(this._patientInfo.filePath, this._patientInfo.fileName)
                        });

                        log.logParam(
                            string.Concat(new string[]
                            {
                                this._langs[ModuleName.VCG_Sample], ": ", this._langs[ModuleName.Sampling],
                                this._langs[ModuleName.Finished], " ", this._patientInfo.pid
                            }),
                            logContent, "", (double)(duration * 1000), user.Loginer.username,
                            this._langs[ModuleName.SampleRecord], "", "Info", "VCG");

                        // The form hides and closes before the report opens modally under the
                        // owner. Because the save returned zero, the finally block leaves the
                        // timer stopped.
                        this.Hide();
                        this.Close();
                        reportRawView.ShowDialogEx(this.Owner, false, false);
                        this.Callback?.Invoke();
                    }
                    catch (Exception ex)
                    {
                        // Failures anywhere in the save and report path are only logged; the
                        // finally block may still restart the timer.
                        Logger.CreateLog(ex, this.Text, false);
                    }
                    finally
                    {
                        if (timerIsStopped && tortefenSaved != 0)
                            this._timer.Change(0, 1000);
                    }
                });
            }

            // Cleared at the end of every tick, so the next tick judges only what arrives after
            // this point.
            this._receivesInInterval = 0;
        }
        #endregion

        #region private Methods
        private void init()
        {
            // Starts a fresh lead list, which setLeadDataInfo fills later.
            this._graphicsInfo = new List<GraphicsInfoAdv>();

            // Placeholder patient whose pid is the local time formatted as yyyyMMddHHmmss with
            // invariant culture.
            this._patientInfo = new ecgreport
            {
                pid = DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture),
                gender = EcgConstants.GENDER_EMPTY_CODE, //* used to control the display of gender option
                ageUnit = EcgConstants.AGEUNIT_EMPTY_CODE,
                race = EcgConstants.RACE_EMPTY_CODE,
                examinationCategory = 1,
            };

            // The drop-down is keyed btnSetting, which resetWaveUI looks up to fill in the
            // duration choices.
            CustomToolStripDropdownButton btnSetting = (CustomToolStripDropdownButton)this.createToolStripDropdownButton(
                "btnSetting", _langs[ModuleName.Setting], 3);

            // Reader setup comes before the handlers; the _isCommReady check below decides whether
            // data flow and the timer start.
            this.initCOMM();

            this.toolStrip1.ItemClicked += new ToolStripItemClickedEventHandler(toolStrip1_ItemClicked);
            btnPaper.DropDownItemClicked += new ToolStripItemClickedEventHandler(delegate(Object o, ToolStripItemClickedEventArgs e)
             {
                 // The clicked item's Tag carries the speed. After checking it, all canvases are
                 // flagged for reset so the next packets redraw at the new scale, and the settings
                 // label is rewritten.
                 this._waveSettings.ScanSpeed = Convert.ToSingle(e.ClickedItem.Tag);

                 foreach (ToolStripItem item in btnPaper.DropDownItems)
                     item.Image = null;

                 e.ClickedItem.Image = this._checkImage;

                 this.resetPicboard();

                 lblSettingInfo.Text = SysConstants.PaperSpeeds[this._waveSettings.ScanSpeed] + this._langs[ModuleName.MmPerSeconds]
                     + SysConstants.Gains[this._waveSettings.Gain];
             });

            btnGain.DropDownItemClicked += new ToolStripItemClickedEventHandler(delegate(Object o, ToolStripItemClickedEventArgs e)
            {
                // Same pattern as speed: the Tag value becomes the gain, canvases are flagged for
                // reset, and the label is refreshed.
                this._waveSettings.Gain = Convert.ToSingle(e.ClickedItem.Tag);

                foreach (ToolStripItem item in btnGain.DropDownItems)
                    item.Image = null;

                e.ClickedItem.Image = this._checkImage;

                this.resetPicboard();

                this.lblSettingInfo.Text = SysConstants.PaperSpeeds[this._waveSettings.ScanSpeed] + this._langs[ModuleName.MmPerSeconds]
                    + SysConstants.Gains[this._waveSettings.Gain];
            });

            btnSetting.DropDownItemClicked += new ToolStripItemClickedEventHandler(delegate(Object o, ToolStripItemClickedEventArgs e)
            {
                // Only the stored duration changes here; the countdown label picks it up at the
                // next startAcquisition.
                this._sampleSettings.SamplingDuration = Convert.ToInt32(e.ClickedItem.Tag);

                foreach (var obj in btnSetting.DropDownItems)
                {
                    var item = (ToolStripItem)obj;
                    item.Image = null;
                }

                e.ClickedItem.Image = this._checkImage;
            });

            // Without a ready link nothing subscribes and the timer stays paused, so neither the
            // watchdog nor acquisition runs.
            if (!this._isCommReady)
                return;

            // Every packet from the reader goes to processWaveData; the status handler is empty.
            _rdc.DataOutput += new Action<EcgDataElement>(processWaveData);
            _rdc.OutputStatusChanged += new Action<bool>(delegate(Boolean isReady)
            {
            });

            // The timer starts before the reader; the short sleep and DoEvents let pending UI
            // messages run before Start.
            this._timer.Change(0, 1000);
            Thread.Sleep(50);
            Application.DoEvents();
            this._rdc.Start();
        }

        protected override void loadEcgSettings()
        {
            // Fixed defaults: lead mode 1, Frank system, 30 seconds, with output under an EcgData
            // folder resolved to an absolute path.
            this._sampleSettings = new SampleSettings
            {
                LeadMode = 1,
                LeadSystem = Tissues.FRANK,
                OutputPath = PubFuns.GetAbsolutePath("EcgData", true, true),
                SamplingDuration = 30,
            };

            // Existing wave settings on the new object are reused. Otherwise a WaveSettings with
            // Layout_12 = 12 is created and the same instance is stored in both places, so speed
            // and gain changes made through _waveSettings are also seen by _sampleSettings.
            if (this._sampleSettings.WaveSettingInfo != null)
            {
                this._waveSettings = this._sampleSettings.WaveSettingInfo;
                return;
            }

            var wavesettings = new WaveSettings();
            wavesettings.Layout_12 = 12;
            this._sampleSettings.WaveSettingInfo = wavesettings;
            this._waveSettings = wavesettings;
        }

        private void refreshUI(bool resetData = false)
        {
            // Resets the countdown to the full duration, then rebuilds menus, recreates per-lead
            // rectangles and canvases, and repaints.
            this.lblDuration.Text = string.Format("{0} {1}", _langs[ModuleName.Duration], this._sampleSettings.SamplingDuration);
            this.lblDuration.Tag = this._sampleSettings.SamplingDuration;
            resetWaveUI(resetData);

            this.setLeadDataInfo();
            this.picBoard.Refresh();
        }

        protected override void resetWaveUI(bool resetAll = false)
        {
            // A full reset rebuilds the duration menu from ADV_SAMPLE_DURATION, tagging each item
            // with its seconds and checking the one equal to the current duration. The speed and
            // gain label is refreshed either way.
            if (resetAll)
            {
                base.resetWaveUI(resetAll);

                var btnSetting = this.toolStrip1.Items["btnSetting"] as CustomToolStripDropdownButton;
                btnSetting.DropDownItems.Clear();
                foreach (int item in SysConstants.ADV_SAMPLE_DURATION.Keys)
                {
                    ToolStripItem tsi = btnSetting.DropDownItems.Add(SysConstants.ADV_SAMPLE_DURATION[item]);
                    tsi.Tag = item;
                    tsi.ImageScaling = ToolStripItemImageScaling.SizeToFit;

                    if (this._sampleSettings.SamplingDuration == item)
                        tsi.Image = this._checkImage;
                }
            }

            lblSettingInfo.Text = SysConstants.PaperSpeeds[this._waveSettings.ScanSpeed] + this._langs[ModuleName.MmPerSeconds]
                + SysConstants.Gains[this._waveSettings.Gain];
        }

        private void setLeadDataInfo()
        {
            int rows; int cols; int blankRows;
            // Child controls and prior canvas data are cleared before the list is refilled.
            this.picBoard.Controls.Clear();
            CommonFuns.DeinitGraphicsInfo(this._graphicsInfo);

            var layout = this._waveSettings.GetLayoutIndex(_sampleSettings.LeadMode);
            var tuple = CommonFuns.GetLayoutTuple(layout);

            rows = tuple.Item1; cols = tuple.Item2; blankRows = tuple.Item3;

            // Cells divide the board by columns and by data rows plus blank rows. For example, a
            // 1000x600 board with 3 rows, 2 columns and 1 blank row gives 500x150 cells.
            int width = this.picBoard.Width / cols;
            //* 整个picBoard高度
            int height = this.picBoard.Height / (rows + blankRows);
            int row = 0, col = 0;
            // Leads fill column by column. With 3 rows and 2 columns, leads 0-2 go down column 0
            // and 3-5 down column 1. The row index then passes the grid, and each later lead gets
            // a full-width row of its own, starting at row 3.
            for (int i = 0; i < SysConstants.LeadAlias_ADV.Length; i++)
            {
                var inGrid = row < rows;
                var info = new GraphicsInfoAdv { LeadIndex = i };
                info.Rect = new Rectangle(col * width, row * height, inGrid ? width : this.picBoard.Width, height);
                this._graphicsInfo.Add(info);

                if (!inGrid)
                {
                    col = 0;
                    row++;
                }
                else if (row < rows - 1)
                {
                    row++;
                }
                else if (col >= cols - 1)
                {
                    row++;
                    col = 0;
                }
                else
                {
                    col++;
                    row = 0;
                }
            }

            this.setCanvas();
        }

        private void setCanvas()
        {
            // With no leads there is nothing to draw, and the old grid is kept.
            if (this._graphicsInfo.Count <= 0)
                return;

            if (this._backGridInfo != null)
                this._backGridInfo.GridImage?.Dispose();

            List<GridMark> lstXGrid = null, lstYGrid = null;
            // The grid bitmap matches the board size; the mark lists are only needed while
            // building and are cleared at the end.
            var bmp = EcgCanvas.DrawGridLines(this.picBoard.Width, this.picBoard.Height, out lstXGrid, out lstYGrid, false);
            this._backGridInfo = new BackgroundGrid { GridImage = bmp, XMarkList = lstXGrid, YMarkList = lstYGrid };
            // Scale is channel width times gain times PIX_SCALE, rounded to the nearest integer
            // and shared by all canvases.
            var scale = Convert.ToInt32(this._waveSettings.ChannelWidth * this._waveSettings.Gain * SysConstants.PIX_SCALE);

            foreach (var item in this._graphicsInfo)
            {
                var rf = item.Rect;
                var lead = new Lead(item.LeadIndex, SysConstants.LeadAlias_ADV[item.LeadIndex]);

                // Each canvas takes its cell's size and top-left point.
                item.Canvas = new EcgCanvasAdv(lead, rf.Width, rf.Height, scale, rf.Location);
            }

            this.drawLeadNames();

            lstXGrid.Clear();
            lstYGrid.Clear();
        }

        private void drawLeadNames()
        {
            // Names are drawn into the grid bitmap itself, so they sit behind the waves once the
            // bitmap becomes the board background.
            using (var g = Graphics.FromImage(this._backGridInfo.GridImage))
            {
                foreach (var item in this._graphicsInfo)
                {
                    var leadName = SysConstants.LeadAlias_ADV[item.LeadIndex];

                    var font = this.Font;
                    var x = item.Rect.X + 3;
                    // The label sits 15% down the cell, less 10 px, but never above the cell top.
                    // A cell at Y=100 of height 200 gives 120; one of height 40 gives 96, which is
                    // clamped to 100.
                    var y = Math.Max(item.Rect.Top, (int)(item.Rect.Y + item.Rect.Height * .15 - 10));
                    g.DrawString(leadName, font, Brushes.White, new PointF(x, y));
                }
            }

            this.picBoard.BackgroundImage = this._backGridInfo.GridImage;
        }

        private void processWaveData(EcgDataElement dataInfo)
        {
            try
            {
                // Drawing runs on the UI thread under _lockObj and stops once the form is
                // disposing or has no handle.
                CommonFuns.InvokeIfRequired(this, delegate
                {
                    object synObj = _lockObj;
                    bool lockTaken = false;

                    try
                    {
                        Monitor.Enter(synObj, ref lockTaken);

                        for (var i = 0; i < this._graphicsInfo.Count; i++)
                        {
                            if (this._isDisposing || this.Disposing || this.IsDisposed)
                                return;

                            if (!this.IsHandleCreated)
                                return;

                            // The list index is the lead key; a lead missing from the packet is
                            // skipped.
                            if (!dataInfo.LeadData.ContainsKey(i))
                                continue;

                            RenderUnitInfoAdv renderInfo = null;
                            var graphicsInfo = this._graphicsInfo[i];
                            var canvas = graphicsInfo.Canvas;

                            var frankData = new List<PointD>();
                            var pulseData = new List<PointF>();
                            // Indices 0 to 2 come from GetFrankData as double-precision points,
                            // higher indices from GetFrankData2 as float points; an empty result
                            // skips the lead.
                            if (i > 2)
                                pulseData = CommonFuns.GetFrankData2(i, dataInfo.LeadData);
                            else
                                frankData = CommonFuns.GetFrankData(i, dataInfo.LeadData); //* 当前展示波形

                            if (frankData.Count <= 0 && pulseData.Count <= 0)
                                continue;

                            // A flagged canvas is reset, the reader's buffered output cleared and
                            // its cell invalidated. The rest of the packet is then dropped,
                            // including the heart-rate update, and other flagged canvases wait for
                            // later packets.
                            if (canvas.NeedReset)
                            {
                                canvas.NeedReset = false;
                                canvas.Reset();
                                this._rdc.ClearDataOutput();
                                this.picBoard.Invalidate(graphicsInfo.Rect);
                                return;
                            }

                            bool needClear = false;
                            if (i > 2)
                                renderInfo = canvas.Render(pulseData, _waveSettings.Gain, _waveSettings.ScanSpeed, out needClear, 1000, SysConstants.PIX_SCALE, false);
                            else
                                renderInfo = canvas.Render(frankData, _waveSettings.Gain, _waveSettings.ScanSpeed, out needClear, 1000, SysConstants.PIX_SCALE, false);

                            // When Render reports needClear, the reader's buffered output is
                            // dropped.
                            if (needClear)
                                this._rdc.ClearDataOutput();

                            // A null render result resets every canvas and invalidates the whole
                            // board, ending this packet.
                            if (renderInfo == null)
                            {
                                this.picBoard.Invalidate();
                                foreach (var item in this._graphicsInfo)
                                    item.Canvas.Reset();

                                return;
                            }

                            var clientRect = renderInfo.ClientRect;
                            // The destination adds the cell's top Y to the rendered area's Y, so
                            // the segment lands in its row on the board.
                            var destRect = new RectangleF(new PointF(clientRect.X, graphicsInfo.Rect.Location.Y + clientRect.Y), clientRect.Size);
                            canvas.PaintTo(this._graphics, destRect, clientRect);
                        }
                    }
                    finally
                    {
                        if (lockTaken) Monitor.Exit(synObj);
                    }

                    // A heart rate of zero or below shows the localized failure text instead of a
                    // number.
                    if (dataInfo.HR <= 0)
                        this.lblHR.Text = this._langs[ModuleName.CalculateFail];
                    else
                        this.lblHR.Text = dataInfo.HR.ToString();
                });
            }
            catch (Exception)
            {
            }
        }

        private void startAcquisition()
        {
            // Clears the buffer and any kept Stop duration, so the timer counts a fresh full run.
            this._acquiredData.Clear();
            this._shouldAcquire = true;
            this._actualDuration = 0;
            this.toolStrip1.DisabledItems.Clear();

            // During acquisition every toolbar item except btnStop is disabled.
            foreach (ToolStripItem item in this.toolStrip1.Items)
            {
                if (!item.Name.Equals("btnStop"))
                    this.toolStrip1.DisabledItems.Add(item.Name);
            }

            if (this._patientInfo_setup != null)
            {
                // A clone is used, so changes made during a run do not alter the registered
                // patient.
                this._patientInfo = PubFuns.CloneObject(this._patientInfo_setup);
            }
            else
            {
                this._patientInfo = new ecgreport
                {
                    pid = DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture),
                    gender = EcgConstants.GENDER_EMPTY_CODE,
                    ageUnit = EcgConstants.AGEUNIT_EMPTY_CODE,
                    race = EcgConstants.RACE_EMPTY_CODE,
                    examinationCategory = 1
                };
            }

            // The record is published as the last sampling record before it is displayed.
            FennemexApp.LastSamplingRecord = this._patientInfo;

            showPatientInfo(this._patientInfo);

            // The countdown restarts from the full duration, and the label becomes visible.
            lblDuration.Text = string.Format("{0} {1}", _langs[ModuleName.Duration], this._sampleSettings.SamplingDuration);
            lblDuration.Tag = this._sampleSettings.SamplingDuration;
            lblDuration.Visible = true;
        }

        private void stopAcquisition(bool isAbort = true)
        {
            // Clearing the flag stops the timer's save path. The UI returns to having only btnStop
            // disabled, with the patient and duration labels hidden.
            this._shouldAcquire = false;

            CommonFuns.InvokeIfRequired(this, delegate
            {
                this.toolStrip1.DisabledItems.Clear();
                this.toolStrip1.DisabledItems.Add("btnStop");

                this.lblPID.Visible = false;
                this.lblDuration.Visible = false;
            });

            // Abort discards the data. A toolbar Stop keeps it only with at least 190000 values
            // and IsReserveDataWhenStop set. The kept length is whole seconds: 250000 / 19000 =
            // 13, and setting _shouldAcquire again lets the next tick save 13 s, that is 247000
            // values.
            if (isAbort)
                return;

            var minBytes = 190000;
            if (this._acquiredData.Count < minBytes)
                return;

            if (!Fennemex.Common.CommonValues.IsReserveDataWhenStop)
                return;

            this._actualDuration = this._acquiredData.Count / 19000;
            this._shouldAcquire = true;
        }

        private void showPatientInfo(ecgreport patInfo)
        {
            string ageUnits;

            // The age text is the number plus its units, or empty when age is null, which leaves a
            // double space between pid and name.
            ageUnits = patInfo.age.HasValue ? patInfo.age + CommonFuns.GetAgeUnits(patInfo.ageUnit, patInfo.age.ToString()) : string.Empty;
            lblPID.Text = string.Join(" ", new[] { patInfo.pid, ageUnits, patInfo.name });

            this.lblPID.Visible = true;
        }

        /// <summary>
        /// 重置波形显示
        /// </summary>
        private void resetPicboard()
        {
            // Only flags the canvases; processWaveData performs each reset when the next data for
            // that lead arrives.
            foreach (var item in _graphicsInfo)
            {
                item.Canvas.NeedReset = true;
            }
        }
        #endregion

        #region Form Researched Morphology

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only designer components are released here; the Graphics and grid image are
                // freed by the closing handler.
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Window Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VCG_Sample
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1122, 714);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "VCG_Sample";
            this.Text = "X12心电表面电位标测";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(VCG_Sample_FormClosing);
            this.Load += new System.EventHandler(this.VCG_Sample_Load);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                var itemName = e.ClickedItem.Name;
                // Dispatch is by item name, and unknown names do nothing.
                switch (itemName)
                {
                    case "btnPatient":
                        FuncForm.PatientRegister dlgRegister = new FuncForm.PatientRegister();
                        dlgRegister.ShowDialogEx(this, false, false);
                        // Only an OK result updates the setup patient, forced to category 1, which
                        // the next start clones.
                        if (dlgRegister.DialogResult == DialogResult.OK)
                        {
                            this._patientInfo_setup = dlgRegister.PatientInfo;
                            this._patientInfo_setup.examinationCategory = 1;
                            this.showPatientInfo(this._patientInfo_setup);
                        }

                        break;

                    case "btnAcquisition":
                        this.startAcquisition();
                        break;

                    case "btnStop":
                        // Passing false lets stopAcquisition keep the data for saving when the
                        // conditions allow.
                        this.stopAcquisition(false);
                        break;

                    case "btnExit":
                        this.Close();
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the exception message is shown to the user.
                Logger.CreateLog(ex, this.Text, false);
                CommonFuns.PromptError(this, ex.Message, "", false);
            }
        }
    }
}
