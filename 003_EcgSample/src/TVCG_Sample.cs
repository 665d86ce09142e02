/*
 * Runs a WinForms form that records a vector (Frank) ECG from the device connection in _rdc, draws
 * the live waveforms and saves a finished recording as a diagnosed report. Load creates a stopped
 * one-second System.Threading.Timer before init, because init starts that timer and, when the
 * connection is ready, subscribes processWaveData and starts _rdc. Each frame from _rdc is
 * marshalled to the UI thread and drawn by RenderWaveFrame onto one canvas per lead, stacked in
 * six rows on picBoard. Each timer tick counts seconds without data and, while _shouldAcquire is
 * set, calls timer_callback_SavingFinished. That method runs the countdown held in lblDuration.Tag
 * and, once enough values are in _acquiredData, diagnoses and saves them and opens the report.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Workstation.Base;
using Workstation.Base.ecg_algorithm;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.DAL;
using Fennemex.Utilities;
using Ecg.Report;
using Ecg.Sample.FuncForm;

namespace Ecg.Sample
{
    [ECG_SAMPLEING(true)]
    public partial class TVCG_Sample : BaseDataSample_Frank
    {
        /// <summary>
        /// Holds the grid bitmap and its axis marks; setCanvas disposes the previous bitmap before
        /// replacing it.
        /// </summary>
        private BackgroundGrid _backGridInfo = null;
        /// <summary>
        /// Drawing surface created from picBoard; RenderWaveFrame paints into it directly, so any
        /// invalidation of picBoard erases what was painted until new frames arrive.
        /// </summary>
        private Graphics _graphics;
        /// <summary>
        /// One entry per lead, in the order of tvcgLeads; RenderWaveFrame pairs entry index with
        /// lead index.
        /// </summary>
        private List<GraphicsInfoAdv> _graphicsInfo;
        private List<Lead> tvcgLeads;
        /// <summary>
        /// _patientInfo is the record the running acquisition saves to; _patientInfo_setup holds
        /// what the register dialog returned and is only cloned from, never saved directly.
        /// </summary>
        private ecgreport _patientInfo;
        private ecgreport _patientInfo_setup;
        /// <summary>
        /// Count of consecutive timer ticks with a disconnected link or no data received; reset to
        /// 0 by any tick that saw data.
        /// </summary>
        private int _commTrialTimes;
        private System.Threading.Timer _timer;
        /// <summary>
        /// Seconds of data kept after a manual stop; 0 means the full SamplingDuration is required
        /// before saving.
        /// </summary>
        private int _actualDuration;
        /// <summary>
        /// Invoked after each save attempt that reaches the end of timer_callback_SavingFinished,
        /// whether or not the file save succeeded.
        /// </summary>
        public Action Callback;

        public TVCG_Sample()
        {
            // The title names the configured device; the iMAC type is shown with a language entry
            // instead of its SampleDevices name.
            EcgDeviceType ecgDeviceType = CommonValues.EcgSettings.DeviceType;
            string deviceName = SysConstants.SampleDevices[ecgDeviceType];
            this.InitializeComponent();

            if (ecgDeviceType == EcgDeviceType.Device_iMAC)
            {
                deviceName = CommonValues.Langs["虚拟"];
            }

            // Overwrites the Text set in InitializeComponent.
            this.Text = CommonValues.Langs["采集"] + GetLangString(180) + deviceName;
        }

        private void TVCG_Sample_Load(object sender, EventArgs e)
        {
            try
            {
                // A due time of -1 (Timeout.Infinite) creates the timer stopped; it must exist
                // before init, which starts it with Change(0, 1000).
                this._timer = new System.Threading.Timer(new TimerCallback(timer_callback), (object)null, -1, 1000);
                this.init();
                this.loadEcgSettings();
                this.refreshUI(true);
                // Quality settings are applied once here and apply to every later RenderWaveFrame
                // paint on this surface.
                this._graphics = this.picBoard.CreateGraphics();
                this._graphics.SmoothingMode = SmoothingMode.AntiAlias;
                this._graphics.CompositingQuality = CompositingQuality.HighQuality;
                this._graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                this.lblDuration.Tag = (object)this._sampleSettings.SamplingDuration;
                // Resize is wired last, after setLeadDataInfo has built the canvases that
                // resetPicboard flags.
                this.Resize += new EventHandler(this.TVCG_Sample_Resize);
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, GetLangString(190), false);
            }
        }

        private void TVCG_Sample_Resize(object sender, EventArgs e)
        {
            // Only a change into the maximized state flags the canvases for reset; the lead
            // rectangles themselves are not recomputed here.
            if (this.WindowState != FormWindowState.Maximized)
                return;
            this.resetPicboard();
        }

        private void TVCG_Sample_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops the timer with Change(-1, …) before disposing the Graphics; the grid bitmap is
            // disposed separately because it is not part of _graphicsInfo.
            CommonFuns.DeinitGraphicsInfo(this._graphicsInfo);
            if (this._backGridInfo != null)
                this._backGridInfo.GridImage?.Dispose();
            if (this._timer != null)
                this._timer.Change(-1, 1000);
            if (this._graphics != null)
                this._graphics.Dispose();
            Thread.Sleep(50);
        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                string name = e.ClickedItem.Name;
                // Toolbar items are matched by Name against resource strings, so item names must
                // equal those strings exactly.
                if (name == GetLangString(308))
                {
                    this.stopAcquisition(false);
                }
                else if (name == GetLangString(206))
                {
                    // A cancelled dialog returns here and leaves any earlier _patientInfo_setup
                    // unchanged.
                    PatientRegister patientRegister = new PatientRegister();
                    if (patientRegister.ShowDialogEx(this, false, false) != DialogResult.OK)
                        return;
                    this._patientInfo_setup = patientRegister.PatientInfo;
                    // Category 2 is also forced in init, startAcquisition and the report, so every
                    // record from this form carries the same examination category.
                    this._patientInfo_setup.examinationCategory = new int?(2);

                    this.showPatientInfo(this._patientInfo_setup);
                }
                else if (name == GetLangString(276))
                {
                    this.startAcquisition();
                }
                else if (name == GetLangString(326))
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, GetLangString(190), false);
                CommonFuns.PromptError(this, ex.Message, "", false);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread each second, so all UI work is marshalled through
        /// InvokeIfRequired.
        /// </summary>
        private void timer_callback(object state)
        {
            // Example: a link that stays connected but sends nothing for ten ticks raises the
            // count 1, 2, … 10; one tick with data drops it back to 0.
            if (this._rdc.IsDisconnected || this._receivesInInterval == 0)
                ++this._commTrialTimes;
            else
                this._commTrialTimes = 0;

            CommonFuns.InvokeIfRequired((Control)this, (MethodInvoker)(() =>
            {
                // The check is for exactly 10, so the error appears once when the tenth
                // consecutive empty tick is reached, and the form then closes.
                if (this._commTrialTimes == 10)
                {
                    string message = "";
                    // Only two device types get a specific message; for any other type the prompt
                    // shows an empty message before closing.
                    if (CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_iMAC)
                    {
                        message = this._langs[GetLangString(516)]
                                  + Environment.NewLine + GetLangString(560) + this._langs[GetLangString(570)]
                                  + Environment.NewLine + GetLangString(606) + this._langs[GetLangString(616)];
                    }
                    else if (CommonValues.EcgSettings.DeviceType == (EcgDeviceType)5)
                    {
                        message = this._langs[GetLangString(628)]
                                  + Environment.NewLine + GetLangString(560) + this._langs[GetLangString(666)]
                                  + Environment.NewLine + GetLangString(606) + this._langs[GetLangString(688)];
                    }
                    CommonFuns.PromptError(this, message, this.Text, true);
                    this.Close();
                }
                // The heart icon blinks once per tick only while a positive heart rate is shown.
                if (int.TryParse(this.lblHR.Text, out int heartRate) && heartRate > 0)
                    this.picHeart.Visible = !this.picHeart.Visible;
            }));

            // Saving is checked only while an acquisition is active; startAcquisition sets the
            // flag and stopAcquisition clears it or, when it keeps data, sets it again.
            if (this._shouldAcquire)
                CommonFuns.InvokeIfRequired((Control)this, (MethodInvoker)this.timer_callback_SavingFinished);

            // Zeroed after the checks so that the next tick sees only what arrived since this one.
            this._receivesInInterval = 0;
        }

        /// <summary>
        /// Advances the countdown and, when a recording is complete, runs the whole save path:
        /// copy, stop, parse, diagnose, store in the database, write the file, then report or
        /// retry.
        /// </summary>
        private void timer_callback_SavingFinished()
        {
            bool timerIsStopped = false;
            int tortefenSaved = -1;
            // lblDuration.Tag holds the seconds still to record; startAcquisition and refreshUI
            // reset it to SamplingDuration.
            int remaining = Convert.ToInt32(this.lblDuration.Tag);
            // The countdown only moves in seconds that received data, so a stalled link pauses it.
            // Example: Tag 30 becomes 29 after one tick with data and stays 29 after an empty
            // tick.
            if (this._receivesInInterval > 0 && remaining > 0)
            {
                this.lblDuration.Tag = (object)--remaining;
                this.lblDuration.Text = string.Format(GetLangString(418), this._langs["数据采集倒计时"], (object)remaining);
            }
            try
            {
                // No save is attempted in a tick without data, even when the countdown has already
                // reached zero.
                if (this._rdc.IsDisconnected || this._receivesInInterval <= 0)
                    return;
                int duration = 0;
                int valueCount = 0;
                // A finished countdown takes precedence over a kept partial recording.
                if (remaining == 0)
                {
                    duration = this._sampleSettings.SamplingDuration;
                    valueCount = duration * 1000 * 19;
                    // Example: the default 30 s needs 30 × 1000 × 19 = 570000 values; with fewer,
                    // this tick exits and the next ticks check again.
                    if (this._acquiredData.Count < valueCount)
                    {
                        this._receivesInInterval = 0;
                        return;
                    }
                }
                else if (this._actualDuration > 0)
                {
                    // Set by stopAcquisition when data is kept; the remaining countdown is ignored
                    // in this case.
                    duration = this._actualDuration;
                    valueCount = duration * 1000 * 19;
                }
                // With neither a finished countdown nor a kept duration, there is nothing to save
                // yet.
                if (duration <= 0)
                    return;

                // Only the first valueCount values are copied, so a buffer that overran the duration is
                // truncated to exactly duration seconds.
                int[] buff = new int[valueCount];
                // Copies from the start of the buffer, so any data received after the duration
                // ended is left out of the file.
                this._acquiredData.CopyTo(0, buff, 0, buff.Length);
                // Passing true takes the abort path, which clears _shouldAcquire so later ticks do
                // not start a second save.
                this.stopAcquisition(true);
                Lead[] leads = this._sampleSettings.RelatedRawLeads.ToArray();
                short[] data = new short[valueCount];
                Dictionary<int, PointD[]> waveData = TORTEFENParseUtils.GetLeadWaveData(buff, data, leads, true);
                // Change returns true when the timer was stopped; the finally block uses this to
                // restart it only on a failed save.
                timerIsStopped = this._timer.Change(-1, 1000);
                // Resets id to 0 before the database save on every attempt, including retries.
                this._patientInfo.id = 0L;
                ECG_diagnose.DiagResultInfo pRet = null;
                EcgSample.DoDiagnosis(this._patientInfo, this._sampleSettings, waveData, out pRet, duration);
                ecgdiagnosis diagnosis = EcgSample.SaveSampleInfoToDB(this._patientInfo, this._sampleSettings, this._waveSettings, pRet);
                tortefenSaved = AppCode.SaveToTortefen(this._sampleSettings, this._patientInfo, diagnosis, data, duration);
                // Only a return value of 0 from SaveToTortefen opens the report. Any other value
                // shows an error and keeps the form open.
                if (tortefenSaved == 0)
                {
                    PropertyReportInfo propertyReportInfo = AppCode.GetPropertyInfo(this._patientInfo, diagnosis);
                    propertyReportInfo.ExaminationCategory = 2;
                    propertyReportInfo.ExaminationCategoryStr = SysConstants.EcgTypes[propertyReportInfo.ExaminationCategory];
                    propertyReportInfo.ExaminationItem = this._patientInfo.examinationItem.Value;
                    propertyReportInfo.LeadSystem = SysConstants.LeadSystems[(Tissues)6];
                    propertyReportInfo.AcquisitionDurationVal = duration;
                    // Each filter field shows a fixed language entry when its setting is 0,
                    // otherwise the setting value, a separator and a language suffix.
                    propertyReportInfo.Frequency = CommonValues.EcgSettings.EcgFrequency == 0 ? this._langs["无滤波"] : CommonValues.EcgSettings.EcgFrequency + GetLangString(460) + this._langs["低频滤波"];
                    propertyReportInfo.BaseLine = CommonValues.EcgSettings.EcgBaselineDrift == 0f ? this._langs["无滤波"] : CommonValues.EcgSettings.EcgBaselineDrift + GetLangString(460) + this._langs["低频滤波"];
                    propertyReportInfo.Myoelect = CommonValues.EcgSettings.EcgEMG == 0 ? this._langs["无滤波"] : CommonValues.EcgSettings.EcgEMG + GetLangString(460) + this._langs["低频滤波"];
                    ((BasicReportInfo)propertyReportInfo).EcgFileInfo.Waveform = waveData;
                    string reportFilePath = diagnosis.diagnosticResult;
                    browse_tvcg browseEcgReportForm = new browse_tvcg(propertyReportInfo, reportFilePath, waveData, this._sampleSettings);
                    browseEcgReportForm.ExportInfo = EcgSample.GetExportReport(propertyReportInfo, diagnosis, this._patientInfo.examinationTime, duration);
                    // The anonymous members _1 to _4 carry the pid, lead mode name, lead system
                    // name and the full path of the saved file; the duration is passed to logParam
                    // in milliseconds (duration * 1000).
                    string param = Newtonsoft.Json.JsonConvert.SerializeObject((object)new
                    {
                        _1 = this._patientInfo.pid,
                        _2 = SysConstants.LeadModes[this._sampleSettings.LeadMode],
                        _3 = SysConstants.LeadSystems[(Tissues)6],
                        _4 = Path.Combine(this._patientInfo.filePath, this._patientInfo.fileName)
                    });
                    Fennemex.DAL.log.logParam(string.Concat(new string[6]
                        {
                            this._langs[GetLangString(4438)],
                            GetLangString(180),
                            this._langs[GetLangString(4212)],
                            this._langs[GetLangString(4222)],
                            GetLangString(460),
                            this._patientInfo.pid
                        }),
                        param,
                        "",
                        (double)(duration * 1000),
                        Fennemex.DAL.user.Loginer.username,
                        this._langs[GetLangString(4230)],
                        "",
                        GetLangString(4238),
                        GetLangString(4250));
                    // The form is closed before the report dialog opens, and the dialog is owned
                    // by this form's owner, so the report outlives the sampling window.
                    this.Hide();
                    this.Close();
                    browseEcgReportForm.ShowDialogEx(this.Owner, false, false);
                }
                else
                {
                    // On a failed save the same buffer is kept and _shouldAcquire is set again, so
                    // the next tick with data tries again with a new pid.
                    CommonFuns.PromptError(this, GetLangString(4262), this.Text, true);
                    // The pid is a timestamp to hundredths of a second formatted with the
                    // invariant culture, so its digits do not depend on locale.
                    this._patientInfo.pid = DateTime.Now.ToString("yyyyMMddHHmmssff", CultureInfo.InvariantCulture);
                    this._shouldAcquire = true;
                }
                // Not reached when an exception is thrown earlier; the catch only logs.
                this.Callback?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, GetLangString(190), false);
            }
            finally
            {
                // Restarts the timer after a failed save or an exception following the stop, since
                // tortefenSaved is then not 0; after a successful save the timer stays stopped
                // while the form closes.
                if (timerIsStopped && tortefenSaved != 0)
                    this._timer.Change(0, 1000);
            }
        }

        /// <summary>
        /// Prepares a blank patient record, builds the duration dropdown, wires the toolbar
        /// handlers and, if the connection is ready, starts data flow and the timer.
        /// </summary>
        private void init()
        {
            this._graphicsInfo = new List<GraphicsInfoAdv>();
            this._patientInfo = new ecgreport();
            // The default pid uses the same timestamp format as startAcquisition and the retry
            // path.
            this._patientInfo.pid = DateTime.Now.ToString("yyyyMMddHHmmssff", CultureInfo.InvariantCulture);
            this._patientInfo.gender = string.Empty;
            this._patientInfo.ageUnit = string.Empty;
            this._patientInfo.race = string.Empty;
            this._patientInfo.examinationCategory = new int?(2);
            // The button is found again by its name "btnSetting" in resetWaveUI, so that name must
            // stay the same.
            CustomToolStripDropdownButton btnSetting = this.createToolStripDropdownButton("btnSetting", this._langs[GetLangString(1030)], 3);
            this.initCOMM();
            this.toolStrip1.ItemClicked += new ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            ((ToolStripDropDownItem)this.btnPaper).DropDownItemClicked += new ToolStripItemClickedEventHandler(this.OnPaperClicked);
            ((ToolStripDropDownItem)this.btnGain).DropDownItemClicked += new ToolStripItemClickedEventHandler(this.OnGainClicked);
            ((ToolStripDropDownItem)btnSetting).DropDownItemClicked += (sender, e) => this.OnSettingClicked(btnSetting, e);
            // Without a ready connection the form stays open, but the timer never starts and no
            // frames arrive, so nothing can be recorded.
            if (!this._isCommReady)
                return;
            // The frame handler is subscribed before _rdc.Start so no frame is delivered without
            // it.
            this._rdc.DataOutput += new Action<EcgDataElement>(this.processWaveData);
            this._rdc.OutputStatusChanged += (Action<bool>)(isReady => { });
            // Started before _rdc.Start, so the no-data counter already runs while the device
            // begins sending.
            this._timer.Change(0, 1000);
            Thread.Sleep(50);
            Application.DoEvents();
            this._rdc.Start();
        }

        /// <summary>
        /// The item's Tag holds the scan speed as a number, and PaperSpeeds must contain that value
        /// for the label lookup below to work.
        /// </summary>
        private void OnPaperClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            float scanSpeed = Convert.ToSingle(e.ClickedItem.Tag);
            this._waveSettings.ScanSpeed = scanSpeed;
            // Clears every check image and then marks only the clicked item, keeping one
            // selection.
            foreach (ToolStripItem dropDownItem in ((ToolStripDropDownItem)this.btnPaper).DropDownItems)
                dropDownItem.Image = (Image)null;
            e.ClickedItem.Image = this._checkImage;
            // Only flags the canvases; each canvas is cleared when RenderWaveFrame next reaches
            // it.
            this.resetPicboard();
            this._waveSettings.GetLayoutIndex(this._sampleSettings.LeadMode);
            this.lblSettingInfo.Text = SysConstants.PaperSpeeds[this._waveSettings.ScanSpeed] + GetLangString(452) + SysConstants.Gains[this._waveSettings.Gain];
        }

        private void OnGainClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            float gain = Convert.ToSingle(e.ClickedItem.Tag);
            this._waveSettings.Gain = gain;
            foreach (ToolStripItem dropDownItem in ((ToolStripDropDownItem)this.btnGain).DropDownItems)
                dropDownItem.Image = (Image)null;
            e.ClickedItem.Image = this._checkImage;
            this.resetPicboard();
            this._waveSettings.GetLayoutIndex(this._sampleSettings.LeadMode);
            this.lblSettingInfo.Text = SysConstants.PaperSpeeds[this._waveSettings.ScanSpeed] + GetLangString(452) + SysConstants.Gains[this._waveSettings.Gain];
        }

        /// <summary>
        /// The Tag is the duration key set in resetWaveUI. lblDuration.Tag is not changed here, so
        /// the new duration takes effect at the next startAcquisition or refreshUI.
        /// </summary>
        private void OnSettingClicked(ToolStripDropDownItem btnSetting, ToolStripItemClickedEventArgs e)
        {
            int duration = Convert.ToInt32(e.ClickedItem.Tag);
            this._sampleSettings.SamplingDuration = duration;
            foreach (ToolStripItem dropDownItem in btnSetting.DropDownItems)
                dropDownItem.Image = (Image)null;
            e.ClickedItem.Image = this._checkImage;
            this.resetPicboard();
        }

        /// <summary>
        /// Always builds fixed settings: lead mode 1, lead system (Tissues)6 and a 30-second
        /// duration.
        /// </summary>
        protected override void loadEcgSettings()
        {
            SampleSettings sampleSettings = new SampleSettings();
            sampleSettings.LeadMode = 1;
            sampleSettings.LeadSystem = (Tissues)6;
            sampleSettings.OutputPath = PubFuns.GetAbsolutePath(GetLangString(1258), true, true);
            sampleSettings.SamplingDuration = 30;
            this._sampleSettings = sampleSettings;
            // A newly created SampleSettings is checked for wave settings; when new ones are made,
            // the same object is stored in both fields, so speed and gain changes through
            // _waveSettings also reach _sampleSettings.
            if (this._sampleSettings.WaveSettingInfo == null)
            {
                WaveSettings waveSettings = new WaveSettings();
                waveSettings.Layout_12 = 3;
                this._sampleSettings.WaveSettingInfo = waveSettings;
                this._waveSettings = waveSettings;
            }
            else
            {
                this._waveSettings = this._sampleSettings.WaveSettingInfo;
            }
        }

        /// <summary>
        /// Rebuilds the toolbar state, the lead layout and canvases, then resets the countdown
        /// label and its Tag to the full duration.
        /// </summary>
        private void refreshUI(bool resetData = false)
        {
            this.resetWaveUI(resetData);
            this.setLeadDataInfo();
            this.picBoard.Refresh();
            this.lblDuration.Text = string.Format(GetLangString(418), this._langs["数据采集倒计时"], (object)this._sampleSettings.SamplingDuration);
            this.lblDuration.Tag = (object)this._sampleSettings.SamplingDuration;
        }

        /// <summary>
        /// With resetAll the duration dropdown is rebuilt from ADV_SAMPLE_DURATION, each item
        /// tagged with its key for OnSettingClicked, and the current duration is checked.
        /// </summary>
        protected override void resetWaveUI(bool resetAll = false)
        {
            if (resetAll)
            {
                base.resetWaveUI(resetAll);
                CustomToolStripDropdownButton btnSetting = this.toolStrip1.Items["btnSetting"] as CustomToolStripDropdownButton;
                ((ToolStripDropDownItem)btnSetting).DropDownItems.Clear();
                foreach (int key in SysConstants.ADV_SAMPLE_DURATION.Keys)
                {
                    ToolStripItem toolStripItem = ((ToolStripDropDownItem)btnSetting).DropDownItems.Add(SysConstants.ADV_SAMPLE_DURATION[key]);
                    toolStripItem.Tag = (object)key;
                    toolStripItem.ImageScaling = ToolStripItemImageScaling.SizeToFit;
                    if (this._sampleSettings.SamplingDuration == key)
                        toolStripItem.Image = this._checkImage;
                }
            }
            this._waveSettings.GetLayoutIndex(this._sampleSettings.LeadMode);
            this.lblSettingInfo.Text = SysConstants.PaperSpeeds[this._waveSettings.ScanSpeed] + GetLangString(452) + SysConstants.Gains[this._waveSettings.Gain];
        }

        /// <summary>
        /// Lays out one rectangle per vector lead, then builds the grid and canvases through
        /// setCanvas.
        /// </summary>
        private void setLeadDataInfo()
        {
            this.picBoard.Controls.Clear();
            CommonFuns.DeinitGraphicsInfo(this._graphicsInfo);
            // The layout is fixed at 6 rows, 1 column and no extra rows.
            Tuple<int, int, int> layout = new Tuple<int, int, int>(6, 1, 0);
            int rows = layout.Item1;
            int columns = layout.Item2;
            int extraRows = layout.Item3;
            // Example: a 600 px high board gives rows of 600 / 6 = 100 px at Y = 0, 100, … 500,
            // each as wide as the board.
            int columnWidth = this.picBoard.Width / columns;
            int rowHeight = this.picBoard.Height / (rows + extraRows);
            int row = 0;
            int column = 0;
            // tvcgLeads is replaced on every layout, and RenderWaveFrame and drawLeadNames read it
            // afterwards.
            this.tvcgLeads = CommonFuns.GetVectorLeads(0);
            foreach (Lead lead in this.tvcgLeads)
            {
                bool inGrid = row < rows;
                GraphicsInfoAdv graphicsInfo = new GraphicsInfoAdv();
                graphicsInfo.LeadIndex = lead.Index;
                // Leads beyond the grid get a full-width rectangle on a row below the six grid
                // rows.
                graphicsInfo.Rect = new Rectangle(column * columnWidth, row * rowHeight, inGrid ? columnWidth : this.picBoard.Width, rowHeight);
                this._graphicsInfo.Add(graphicsInfo);
                // Fills a column top to bottom, then moves to the next column; after the last grid
                // cell the row index passes the grid, so every later lead falls into the
                // full-width branch.
                if (!inGrid)
                {
                    column = 0;
                    row++;
                }
                else if (row < rows - 1)
                {
                    row++;
                }
                else if (column < columns - 1)
                {
                    column++;
                    row = 0;
                }
                else
                {
                    row++;
                    column = 0;
                }
            }
            // Canvases are built only after every rectangle is known, because setCanvas sizes each
            // canvas from its rectangle.
            this.setCanvas();
        }

        /// <summary>
        /// Does nothing when no leads were laid out, leaving the previous grid image in place.
        /// </summary>
        private void setCanvas()
        {
            if (this._graphicsInfo.Count <= 0)
                return;
            this._backGridInfo?.GridImage?.Dispose();
            List<GridMark> xMarkList = null;
            List<GridMark> yMarkList = null;
            Bitmap gridImage = EcgCanvas.DrawGridLines(this.picBoard.Width, this.picBoard.Height, out xMarkList, out yMarkList, false);
            BackgroundGrid backgroundGrid = new BackgroundGrid();
            backgroundGrid.GridImage = gridImage;
            backgroundGrid.XMarkList = xMarkList;
            backgroundGrid.YMarkList = yMarkList;
            this._backGridInfo = backgroundGrid;
            // Wave amplitude scales with the current gain, so a gain change needs new canvases;
            // Convert.ToInt32 rounds a fractional product to even.
            int channelHeight = Convert.ToInt32(this._waveSettings.ChannelWidth * this._waveSettings.Gain * SysConstants.PIX_SCALE);
            foreach (GraphicsInfoAdv graphicsInfo in this._graphicsInfo)
            {
                Rectangle rect = graphicsInfo.Rect;
                // First throws if no lead has the stored index, so _graphicsInfo must come from
                // the current tvcgLeads.
                Lead lead = this.tvcgLeads.First(l => l.Index == graphicsInfo.LeadIndex);
                graphicsInfo.Canvas = new EcgCanvasAdv(lead, rect.Width, rect.Height, channelHeight, rect.Location);
            }
            this.drawLeadNames();
        }

        /// <summary>
        /// Lead names are drawn into the grid bitmap itself, so they are part of the background and
        /// survive invalidation of picBoard.
        /// </summary>
        private void drawLeadNames()
        {
            using (Graphics graphics = Graphics.FromImage(this._backGridInfo.GridImage))
            {
                foreach (GraphicsInfoAdv graphicsInfo in this._graphicsInfo)
                {
                    // Indexes tvcgLeads by LeadIndex, which relies on each lead's Index matching
                    // its position in the list.
                    string leadName = this.tvcgLeads[graphicsInfo.LeadIndex].RealName;
                    Font font = this.Font;
                    Rectangle rect = graphicsInfo.Rect;
                    // Places the name 15% down the row less 10 px, but never above the row top.
                    // Example: Y 100, height 100 gives 105; height 40 gives 96, clamped to 100.
                    Point location = new Point(rect.X + 3, Math.Max(rect.Top, (int)(rect.Y + rect.Height * 0.15 - 10.0)));
                    graphics.DrawString(leadName, font, Brushes.White, location);
                }
            }
            this.picBoard.BackgroundImage = this._backGridInfo.GridImage;
        }

        /// <summary>
        /// Called from the device event; the frame is drawn on the UI thread, and any exception
        /// from marshalling is dropped so a frame failure does not reach _rdc.
        /// </summary>
        private void processWaveData(EcgDataElement dataInfo)
        {
            try
            {
                // The closure keeps this frame's dataInfo for the UI-thread call.
                CommonFuns.InvokeIfRequired((Control)this, (MethodInvoker)(() => this.RenderWaveFrame(dataInfo)));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Draws one frame for every lead in order under _lockObj, then shows the heart rate that
        /// timer_callback reads for the blinking icon.
        /// </summary>
        private void RenderWaveFrame(EcgDataElement dataInfo)
        {
            // Checks disposal before each lead, so a closing form stops drawing part-way through
            // without touching released handles.
            lock (_lockObj)
            {
                List<Lead> leads = this.tvcgLeads;
                bool pointsOverflow = false;
                bool vectorOverflow = false;
                for (int index = 0; index < leads.Count; index++)
                {
                    if (this._isDisposing || this.Disposing || this.IsDisposed || !this.IsHandleCreated)
                        return;
                    GraphicsInfoAdv graphicsInfo = this._graphicsInfo[index];
                    EcgCanvasAdv canvas = graphicsInfo.Canvas;
                    List<PointD> points = new List<PointD>();
                    List<PointF> vectorPoints = new List<PointF>();
                    // Leads at index 3 and above are vector leads that take PointF data; the first
                    // three take PointD samples.
                    if (index > 2)
                        vectorPoints = CommonFuns.GetFrankData2(index, dataInfo.LeadData);
                    else
                        points = CommonFuns.GetFrankData(index, dataInfo.LeadData);

                    // Only the first flagged canvas is reset per frame and the rest of that frame
                    // is dropped, so after resetPicboard the canvases clear one per frame. The
                    // heart-rate label is also not updated for that frame.
                    if (canvas.NeedReset)
                    {
                        canvas.NeedReset = false;
                        canvas.Reset();
                        this._rdc.ClearDataOutput();
                        this.picBoard.Invalidate(graphicsInfo.Rect);
                        // Leaving here also skips the heart-rate update for this frame.
                        return;
                    }

                    RenderUnitInfoAdv renderInfo;
                    if (index > 2)
                    {
                        renderInfo = canvas.Render(vectorPoints, this._waveSettings.Gain, this._waveSettings.ScanSpeed, out vectorOverflow, 1000, SysConstants.PIX_SCALE, false);
                        // An overflowing canvas clears the pending output of _rdc, so the drawing
                        // drops queued data rather than falling behind.
                        if (vectorOverflow)
                            this._rdc.ClearDataOutput();
                    }
                    else
                    {
                        renderInfo = canvas.Render(points, this._waveSettings.Gain, this._waveSettings.ScanSpeed, out pointsOverflow, 1000, SysConstants.PIX_SCALE, false);
                        if (pointsOverflow)
                            this._rdc.ClearDataOutput();
                    }

                    // A null result clears the board and resets all canvases, restarting the whole
                    // display.
                    if (renderInfo == null)
                    {
                        this.picBoard.Invalidate();
                        foreach (GraphicsInfoAdv info in this._graphicsInfo)
                            info.Canvas.Reset();
                        return;
                    }

                    RectangleF clientRect = renderInfo.ClientRect;
                    // Converts the canvas client rectangle to board coordinates by adding the
                    // lead's row offset; X is used as is because every row starts at X = 0.
                    RectangleF destRect = new RectangleF(new PointF(clientRect.X, graphicsInfo.Rect.Location.Y + clientRect.Y), clientRect.Size);
                    canvas.PaintTo(this._graphics, destRect, renderInfo.ClientRect);
                }
            }
            // A heart rate of 0 or less shows a placeholder, so timer_callback's integer parse
            // stops the heart icon blinking.
            this.lblHR.Text = dataInfo.HR <= 0 ? GetLangString(4282) : dataInfo.HR.ToString();
        }

        /// <summary>
        /// Clears the buffer and the kept duration, locks the toolbar and prepares the patient
        /// record and countdown for a new recording.
        /// </summary>
        private void startAcquisition()
        {
            this._acquiredData.Clear();
            this._shouldAcquire = true;
            this._actualDuration = 0;
            this.toolStrip1.DisabledItems.Clear();
            // Every toolbar item except the stop item is disabled while recording.
            foreach (ToolStripItem ts1Item in this.toolStrip1.Items)
            {
                if (!ts1Item.Name.Equals(GetLangString(308)))
                    this.toolStrip1.DisabledItems.Add(ts1Item.Name);
            }
            // A registered patient is cloned so that the id and pid changes made while saving do
            // not alter _patientInfo_setup.
            if (this._patientInfo_setup != null)
            {
                this._patientInfo = PubFuns.CloneObject<ecgreport>(this._patientInfo_setup, Array.Empty<string>());
            }
            else
            {
                this._patientInfo = new ecgreport();
                DateTime now = DateTime.Now;
                this._patientInfo.pid = now.ToString("yyyyMMddHHmmssff", CultureInfo.InvariantCulture);
                this._patientInfo.gender = string.Empty;
                this._patientInfo.ageUnit = string.Empty;
                this._patientInfo.race = string.Empty;
                this._patientInfo.examinationCategory = new int?(2);
            }
            // The same object as _patientInfo is published, so later changes to it are visible
            // through LastSamplingRecord.
            FennemexApp.LastSamplingRecord = this._patientInfo;
            this.showPatientInfo(this._patientInfo);
            // The countdown restarts from the current duration, which also applies any duration
            // picked since the last start.
            this.lblDuration.Tag = (object)this._sampleSettings.SamplingDuration;
            this.lblDuration.Text = string.Format(GetLangString(418), this._langs["数据采集倒计时"], (object)this._sampleSettings.SamplingDuration);
            this.lblDuration.Visible = true;
        }

        /// <summary>
        /// Ends recording and restores the toolbar; a manual stop can keep a partial recording for
        /// saving.
        /// </summary>
        private void stopAcquisition(bool isAbort = true)
        {
            // Cleared first so that timer ticks stop trying to save while the UI is updated.
            this._shouldAcquire = false;
            CommonFuns.InvokeIfRequired((Control)this, (MethodInvoker)(() =>
            {
                this.toolStrip1.DisabledItems.Clear();
                this.toolStrip1.DisabledItems.Add(GetLangString(308));
                this.lblPID.Visible = false;
                this.lblDuration.Visible = false;
            }));
            // The default isAbort = true keeps nothing; only the toolbar stop passes false.
            if (isAbort)
                return;
            // 190000 values equal 10 seconds at the 19000 values per second used throughout this
            // form.
            int minValueCount = 190000;
            if (this._acquiredData.Count >= minValueCount && CommonValues.IsReserveDataWhenStop)
            {
                // Whole seconds only. Example: 250000 values give 250000 / 19000 = 13 s, and
                // 247000 values are later saved. Setting _shouldAcquire again lets the next tick
                // with data save them.
                this._actualDuration = this._acquiredData.Count / 19000;
                this._shouldAcquire = true;
            }
        }

        /// <summary>
        /// Shows pid, age with unit and name joined by a separator; the age part is empty when no
        /// age is set.
        /// </summary>
        private void showPatientInfo(ecgreport patInfo)
        {
            int? age = patInfo.age;
            string ageText = age.HasValue ? age.ToString() + CommonFuns.GetAgeUnits(patInfo.ageUnit, patInfo.age.ToString()) : "";
            this.lblPID.Text = string.Join(GetLangString(460), new string[3]
            {
                patInfo.pid,
                ageText,
                patInfo.name
            });
            this.lblPID.Visible = true;
        }

        /// <summary>
        /// Defers the reset to the UI-thread renderer, which clears each flagged canvas when it
        /// next draws.
        /// </summary>
        private void resetPicboard()
        {
            foreach (GraphicsInfoAdv graphicsInfo in this._graphicsInfo)
                graphicsInfo.Canvas.NeedReset = true;
        }

        /// <summary>
        /// Designer components are disposed before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Looks up a resource string by numeric id; the results serve both as display text and as
        /// the toolbar item names compared in toolStrip1_ItemClicked.
        /// </summary>
        private static string GetLangString(int id)
        {
            return Workstation.Core.ResourceStrings.Bootstrap.L3hoFlcqP6(id);
        }
    }
}
