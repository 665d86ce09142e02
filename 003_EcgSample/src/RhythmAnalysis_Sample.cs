/*
 * Records a rhythm strip from a single ECG lead, draws it live on stacked rows, and once enough
 * data has been collected runs rhythm diagnosis, saves the result and opens the report. Load
 * creates a one-second timer, init wires the toolbar and the _rdc data feed, and the settings and
 * drawing rows are built before the feed is restarted. Each data event from _rdc goes to
 * processWaveData, which draws the current lead onto the active row. startAcquisition arms
 * _shouldAcquire and sizes _acquiredData. Each timer tick checks the link, counts down
 * lblDuration.Tag and, when the buffer is full or an early stop kept data, copies it, diagnoses,
 * saves and shows the report. The state shared across these paths is _curLead, _currentRow,
 * _graphicsInfo and _receivesInInterval, which each tick resets to zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Workstation.Base;
using Workstation.Base.comm;
using Workstation.Base.ecg_algorithm;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Utilities;
using Ecg.Report;
using Ecg.Sample.FuncForm;
using Fennemex.Component;

namespace Ecg.Sample
{
    /// <summary>
    /// Form for rhythm recording; most acquisition state (_rdc, _acquiredData, _shouldAcquire,
    /// _sampleSettings, _waveSettings) comes from BaseDataSample.
    /// </summary>
    public class RhythmAnalysis_Sample : BaseDataSample
    {
        #region Declaration

        /// <summary>
        /// Holds the full-board grid bitmap; that bitmap is disposed when setCanvas rebuilds it and
        /// when the form closes.
        /// </summary>
        private BackgroundGrid       _backGridInfo;         // info of background-grid
        /// <summary>
        /// One entry per stacked drawing row, all showing the same lead; processWaveData locks this
        /// list while it draws.
        /// </summary>
        private List<GraphicsInfo>   _graphicsInfo;         // info of wave-boards
        private ecgreport            _patientInfo;          // patient's info
        /// <summary>
        /// Set only by the patient dialog; startAcquisition clones it into _patientInfo, so later
        /// edits don't touch a recording already running.
        /// </summary>
        private ecgreport            _patientInfo_setup;
        /// <summary>
        /// Index into _graphicsInfo of the row that receives the next samples; it wraps to 0 after
        /// the last row.
        /// </summary>
        private int                  _currentRow;           // the row of window which is showing new data
        private Lead                 _curLead;              // the current acquisition-lead
        /// <summary>
        /// Consecutive ticks with no link or no packets; reaching 10 closes the form.
        /// </summary>
        private int                  _commTrialTimes;       // number of communication trial
        /// <summary>
        /// Period of one second; it is created stopped and started in init only when communication
        /// is ready.
        /// </summary>
        private System.Threading.Timer _timer;              // timer for run-time operations
        /// <summary>
        /// Whole seconds kept by an early stop; 0 means there is no early stop waiting for the
        /// timer to process.
        /// </summary>
        private int _actualDuration;
        /// <summary>
        /// Invoked after a finished recording has been processed, whether saving succeeded or
        /// failed.
        /// </summary>
        public Action   Callback;
        private IContainer components;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the window title from the configured device type.
        /// </summary>
        public RhythmAnalysis_Sample()
        {
            InitializeComponent();

            // In the designer there is no device or settings, so only the designer layout is
            // applied.
            if (this.DesignMode)
                return;

            EcgDeviceType deviceType = CommonValues.EcgSettings.DeviceType;
            string devName = SysConstants.SampleDevices[deviceType];
            if (deviceType == EcgDeviceType.Device_unknow)
            {
                // The unknown device type gets a localized label in place of its name from
                // SampleDevices.
                devName = CommonValues.Langs[(string)"未知设备"];
            }
            this.Text = CommonValues.Langs[(string)"节律录制"] + "--" + devName;
        }

        #endregion

        #region Events

        // called when the form is loading
        private void RhythmAnalysis_Sample_Load(object sender, EventArgs e)
        {
            try
            {
                // Created with an infinite due time so no tick can run before init has set up
                // _rdc.
                _timer = new System.Threading.Timer(timer_callback, null, Timeout.Infinite, 1000);

                // init has to run first: it creates the layout button that resetWaveUI looks up by
                // name and starts the feed that refreshUI stops and restarts.
                this.init();

                this.loadEcgSettings();
                // The preprocessing and diagnosis engines are set up from the global ECG settings
                // before anything is drawn or diagnosed.
                ECG_preprocess.Init(CommonValues.EcgSettings);
                ECG_diagnose_rhythm.Init(CommonValues.EcgSettings);
                ECG_diagnose.Init(CommonValues.EcgSettings, 0);
                // Passing true resets the wave UI data, builds the rows and restarts the feed.
                this.refreshUI(true);

                // lblDuration.Tag holds the remaining seconds of the countdown that timer_callback
                // decrements.
                lblDuration.Tag = this._sampleSettings.SamplingDuration;

                // These handlers are attached only after the first layout, so resizes raised
                // during loading don't reset the row.
                this.Activated += this.RhythmAnalysis_Sample_Activated;
                this.Resize += this.RhythmAnalysis_Sample_Resize;
            }
            catch (Exception error)
            {
                Logger.CreateLog(error, "RhythmAnalysis_Sample.RhythmAnalysis_Sample_Load", false);
            }
        }

        // called when the form is activated
        private void RhythmAnalysis_Sample_Activated(object sender, EventArgs e)
        {
        }

        // called when the form is resized
        private void RhythmAnalysis_Sample_Resize(object sender, EventArgs e)
        {
            // Only maximizing restarts drawing at the top row; other size changes are ignored.
            if (this.WindowState != FormWindowState.Maximized)
                return;

            this._currentRow              = 0;
            this.picBoard.Refresh();
        }

        // called when the from is closing
        private void RhythmAnalysis_Sample_FormClosing(object sender, FormClosingEventArgs e)
        {
            // save some settings
            if (this._waveSettings != null && this._sampleSettings != null)
            {
                // The current paper speed, gain and layout are stored with the rhythm settings so
                // the next session starts with them.
                this._sampleSettings.WaveSettingInfo = this._waveSettings;
                EcgSample.SaveSampleSetting_rhythm(this._sampleSettings);
            }

            // The timer is stopped; the short sleep gives a tick already running a moment to
            // finish. The engines stay up: the main window runs them for the whole session.
            if (this._timer != null)
            {
                this._timer.Change(Timeout.Infinite, 1000);
            }
            Thread.Sleep(50);

            // Frees the per-row drawing resources, then the shared grid bitmap.
            CommonFuns.DeinitGraphicsInfo(this._graphicsInfo);
            if (this._backGridInfo != null && this._backGridInfo.GridImage != null)
            {
                this._backGridInfo.GridImage.Dispose();
            }
        }

        // called when the form is closed.
        private void RhythmAnalysis_Sample_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The preprocessor is left running: the main window shuts it down when it closes.
        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // Items are told apart by Name, so the names used in createToolStripButton and the
                // designer must match these strings.
                switch ((string)e.ClickedItem.Name)
                {
                    case "btnAcquisition":
                        this.startAcquisition();
                        break;
                    case "btnStop":
                        // false lets stopAcquisition keep at least 10 s of data for processing
                        // when the global setting allows it.
                        this.stopAcquisition(false);
                        break;
                    case "btnExit":
                        this.Close();
                        break;
                    case "btnPatient":
                        // The registered patient is only shown here; it becomes the recorded
                        // patient when acquisition starts.
                        PatientRegister infoSetup = new PatientRegister();
                        infoSetup.ShowDialogEx(this, false, false);
                        if (infoSetup.DialogResult == DialogResult.OK)
                        {
                            this._patientInfo_setup                             = infoSetup.PatientInfo;
                            // The category is forced to rhythm analysis whatever the dialog
                            // returned.
                            this._patientInfo_setup.examinationCategory         = (int)ExaminationCategory.RhythmAnalysis;
                            this.showPatientInfo(this._patientInfo_setup);
                        }
                        break;
                    case "miSampleSetup":
                        // The dialog reports its values through onRhythmSetting, which copies them
                        // into _sampleSettings and redraws.
                        SampleSetting_Rhythm rhythmSettings = new SampleSetting_Rhythm(this._sampleSettings);
                        rhythmSettings.OnSamplingSetup += this.onRhythmSetting;
                        rhythmSettings.ShowDialogEx(this, false, false);
                        break;
                }
            }
            catch (Exception error)
            {
                Logger.CreateLog(error, "RhythmAnalysis_Sample.RhythmAnalysis_Sample_Load", false);
                CommonFuns.PromptError(this, error.Message, "", false);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread once per second; UI work is marshalled through
        /// InvokeIfRequired.
        /// </summary>
        private void timer_callback(object state)
        {
            // A tick counts as failed when _rdc is disconnected or no packet arrived since the
            // previous tick (the counter is reset at the end of this method).
            if (this._rdc.IsDisconnected || this._receivesInInterval == 0)
            {
                this._commTrialTimes ++;
            }
            else
            {
                this._commTrialTimes = 0;
            }

            CommonFuns.InvokeIfRequired(this, new MethodInvoker(() =>
            {
                // The check is for exactly 10, so the prompt appears once, after ten failed ticks
                // in a row, and then the form closes.
                if (this._commTrialTimes == 10)
                {
                    string msg = "";

                    // Only unknown and iMAC devices get the hint text; for other devices the
                    // prompt shows an empty message.
                    if (CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_unknow ||
                        CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_iMAC)
                    {
                        msg = this._langs[(string)"获取设备数据超时"];
                        msg += Environment.NewLine + this._langs["请在ECG设备上确认输出设置是否合法"];
                        msg += Environment.NewLine + this._langs["请切换到非自测模式"];
                    }

                    CommonFuns.PromptError(this, msg, this.Text, true);
                    this.Close();
                }

                int heartRate;
                // Toggling visibility once per tick makes the heart icon blink while a positive
                // heart rate is shown; "----" fails the parse and stops the blinking.
                if (int.TryParse(this.lblHR.Text, out heartRate) && heartRate > 0)
                {
                    this.picHeart.Visible = !this.picHeart.Visible;
                }
            }));

            // The recording branch runs only while acquisition is armed, either by the start
            // button or again by an early stop that kept its data.
            if (this._shouldAcquire)
            {
                bool timerIsStopped = false;
                int tortefenSaved = -1;

                CommonFuns.InvokeIfRequired(this, new MethodInvoker(() =>
                {
                    // The countdown moves only in seconds that received data, so gaps don't use up
                    // recording time; e.g. Tag 60 becomes 59.
                    int seconds = Convert.ToInt32(this.lblDuration.Tag);
                    if (this._receivesInInterval > 0 && seconds > 0)
                    {
                        this.lblDuration.Tag = --seconds;
                        this.lblDuration.Text = string.Format(this._langs["采集时间"] + ": {0}", seconds);
                    }

                    try
                    {
                        // This return leaves only the marshalled block; the count reset at the end
                        // of the method still runs.
                        if (this._rdc.IsDisconnected || this._receivesInInterval <= 0)
                            return;

                        // test if the elapsed samples is sufficient
                        int duration = 0;
                        int dataLength = 0;
                        // Countdown finished: a full recording needs SamplingDuration × 1000 × 19
                        // ints, e.g. 60 s → 1,140,000. If fewer have arrived, the receive count is
                        // cleared and the check repeats on the next tick.
                        if (seconds == 0)
                        {
                            duration = this._sampleSettings.SamplingDuration;
                            dataLength = duration * 1000 * 19;
                            if (this._acquiredData.Count < dataLength)
                            {
                                this._receivesInInterval = 0;
                                return;
                            }
                        }
                        else if (this._actualDuration > 0)
                        {
                            // An early stop sets _actualDuration, e.g. 25 s → 475,000 ints, and
                            // the recording is processed even though the countdown has not reached
                            // zero.
                            duration = this._actualDuration;
                            dataLength = duration * 1000 * 19;
                        }

                        // With neither case true the recording simply continues.
                        if (duration <= 0)
                            return;

                        int[] sourceData = new int[dataLength];
                        // Only the first dataLength ints are used; anything that arrived after
                        // that point is dropped.
                        this._acquiredData.CopyTo(0, sourceData, 0, sourceData.Length);

                        // Clears _shouldAcquire, so later ticks skip this branch while the
                        // recording is processed.
                        this.stopAcquisition(true);

                        short[] data = new short[dataLength];
                        Dictionary<int, PointD[]> waveData = new Dictionary<int, PointD[]>();
                        int layoutIndex = this._waveSettings.GetLayoutIndex(this._sampleSettings.LeadMode);
                        Lead[] leads = CommonFuns.GetRelatedLeads(this._sampleSettings.LeadMode, this._sampleSettings.LeadSystem, layoutIndex, this._sampleSettings.SingleRhythm, this._sampleSettings.ThreeRhythm1, this._sampleSettings.ThreeRhythm2, this._sampleSettings.ThreeRhythm3, false, true).ToArray();
                        // For over 60 s only the current lead is kept. In each 19-int frame its
                        // value is taken from offset 1 + leadIndex of the parsed short array, and
                        // status and pacing come from the parsed points. Shorter recordings keep
                        // every lead returned by the parser.
                        if (duration > 60)
                        {
                            Dictionary<int, PointD[]> allWaveData = TORTEFENParseUtils.GetLeadWaveData(sourceData, data, leads, true);
                            PointD[] points = new PointD[data.Length / 19];
                            int leadIndex = this._curLead.Index % 100;
                            for (int n = 0; n < data.Length; n += 19)
                            {
                                PointD point = allWaveData[leadIndex][n / 19];
                                points[n / 19] = new PointD(data[n + 1 + leadIndex], point.Statu, point.IsPacing);
                            }
                            waveData[leadIndex] = points;
                        }
                        else
                        {
                            waveData = TORTEFENParseUtils.GetLeadWaveData(sourceData, data, leads, true);
                        }

                        // The timer is paused during diagnosis and saving; the returned flag lets
                        // the finally block know it may restart it.
                        timerIsStopped = this._timer.Change(Timeout.Infinite, 1000);

                        // do diagnosis
                        this._patientInfo.id = 0;
                        ECG_diagnose.DiagResultInfo diagResultInfo;
                        // Diagnosis feeds the database record, which feeds the file save;
                        // SaveToTortefen returns 0 on success.
                        EcgSample.DoDiagnosis(_patientInfo, this._sampleSettings, waveData, out diagResultInfo, 10);
                        ecgdiagnosis diagInfo = EcgSample.SaveSampleInfoToDB(_patientInfo, _sampleSettings, _waveSettings, diagResultInfo);
                        tortefenSaved = AppCode.SaveToTortefen(this._sampleSettings, _patientInfo, diagInfo, data, duration);

                        // On failure a fresh time-based pid is assigned and acquisition is
                        // re-armed, so the finally block restarts the timer and recording carries
                        // on under the new id.
                        if (tortefenSaved != 0)
                        {
                            CommonFuns.PromptError(this, "保存数据失败", this.Text, true);
                            _patientInfo.pid = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                            _shouldAcquire = true;
                        }
                        else
                        {
                            PropertyReportInfo rptProperty = AppCode.GetPropertyInfo(this._patientInfo, diagInfo);
                            rptProperty.ExaminationItem = this._patientInfo.examinationItem.Value;
                            rptProperty.LeadSystem = SysConstants.LeadSystems[this._sampleSettings.LeadSystem];
                            rptProperty.AcquisitionDurationVal = duration;
                            // A filter value of 0 is shown with a localized word; any other value
                            // is shown as "value Hz".
                            rptProperty.Frequency = (CommonValues.EcgSettings.EcgFrequency == 0) ?
                                this._langs["开"] : CommonValues.EcgSettings.EcgFrequency + " " + this._langs["Hz"];
                            rptProperty.BaseLine = (CommonValues.EcgSettings.EcgBaselineDrift == 0) ?
                                this._langs["开"] : CommonValues.EcgSettings.EcgBaselineDrift + " " +this._langs["Hz"];
                            rptProperty.Myoelect = (CommonValues.EcgSettings.EcgEMG == 0) ?
                                this._langs["开"] : CommonValues.EcgSettings.EcgEMG + " " + this._langs["Hz"];
                            rptProperty.EcgFileInfo.Waveform = waveData;

                            browse_Rhythm report = new browse_Rhythm(rptProperty, diagInfo.diagnosticResult, waveData, this._sampleSettings);
                            report.ExportInfo = EcgSample.GetExportReport(rptProperty, diagInfo, this._patientInfo.examinationTime, duration);
                            // The report's rhythm index uses the same % 100 lead index that keys
                            // waveData.
                            report.ExportInfo.baseInfo.rhyIndex = this._curLead.Index % 100;

                            // The anonymous object is serialized as the JSON parameter of the
                            // operation log entry.
                            string param = JsonConvert.SerializeObject(new
                            {
                                pid = this._patientInfo.pid,
                                leadMode = SysConstants.LeadModes[this._sampleSettings.LeadMode],
                                leadSystem = SysConstants.LeadSystems[this._sampleSettings.LeadSystem],
                                filePath = Path.Combine(this._patientInfo.filePath, this._patientInfo.fileName)
                            });
                            log.logParam(string.Concat(new string[] { this._langs["节律分析"], "--", this._langs["采集"], this._langs["受检者编号"], " ", this._patientInfo.pid }),
                                param, "", duration * 1000, user.Loginer.username, this._langs["录制"], "", "Sample", "RhythmAnalysis");

                            // The form is closed before the report opens modally on the owner, so
                            // the report doesn't depend on this form.
                            this.Hide();
                            this.Close();
                            report.ShowDialogEx(this.Owner, false, false);
                        }

                        if (this.Callback != null)
                        {
                            this.Callback();
                        }
                    }
                    catch (Exception error)
                    {
                        Logger.CreateLog(error, "RhythmAnalysis_Sample.RhythmAnalysis_Sample_Load", false);
                    }
                    finally
                    {
                        // The timer is restarted only after a failed save; after a successful save
                        // the form has closed and the timer stays stopped.
                        if (timerIsStopped == true && tortefenSaved != 0)
                        {
                            _timer.Change(0, 1000);
                        }
                    }
                }));
            }

            // Resetting here makes _receivesInInterval mean packets received during the last
            // second for the next tick.
            this._receivesInInterval = 0;
        }

        #endregion

        #region Initialize the class

        /// <summary>
        /// Creates a default patient, the extra toolbar buttons and all UI handlers, then starts
        /// the data feed when communication is ready.
        /// </summary>
        private void init()
        {
            this._graphicsInfo = new List<GraphicsInfo>();
            // create patient's info
            this._patientInfo = new ecgreport
            {
                pid = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                gender = ("男"),
                ageUnit = ("岁"),
                race = ("汉"),
                examinationCategory = (int)ExaminationCategory.RhythmAnalysis
            };

            // The layout button stays hidden but must exist, because resetWaveUI finds it by the
            // name "btnLayout" and casts it.
            CustomToolStripDropdownButton btnLayout = (CustomToolStripDropdownButton)this.createToolStripDropdownButton("btnLayout", this._langs["导联视图"], 3);
            btnLayout.Visible = false;
            this.createToolStripButton("miSampleSetup", this._langs["录制设置"], 4);
            // The code below relies on _isCommReady and _rdc.
            this.initCOMM();

            this.toolStrip1.ItemClicked += this.toolStrip1_ItemClicked;

            // Each menu item's Tag holds the paper speed as a number. The check mark moves to the
            // clicked item, and refreshUI rebuilds the rows for the new scale.
            this.btnPaper.DropDownItemClicked += (sender, e) =>
            {
                this._waveSettings.ScanSpeed = Convert.ToSingle(e.ClickedItem.Tag);
                foreach (ToolStripItem item in this.btnPaper.DropDownItems)
                {
                    item.Image = null;
                }
                e.ClickedItem.Image = this._checkImage;
                this.refreshUI(false);
                this.lblSettingInfo.Text = SysConstants.PaperSpeeds[this._waveSettings.ScanSpeed] + "  " + SysConstants.Gains[this._waveSettings.Gain];
            };

            this.btnGain.DropDownItemClicked += (sender, e) =>
            {
                // Gain also changes row height in setLeadDataInfo, so the redraw can change how
                // many rows fit.
                this._waveSettings.Gain = Convert.ToSingle(e.ClickedItem.Tag);
                foreach (ToolStripItem item in this.btnGain.DropDownItems)
                {
                    item.Image = null;
                }
                e.ClickedItem.Image = this._checkImage;
                this.refreshUI(false);
                this.lblSettingInfo.Text = SysConstants.PaperSpeeds[this._waveSettings.ScanSpeed] + "  " + SysConstants.Gains[this._waveSettings.Gain];
            };

            btnLayout.DropDownItemClicked += (sender, e) =>
            {
                // The layout is stored per lead mode in _waveSettings.
                this._waveSettings.SetLayoutIndex(this._sampleSettings.LeadMode, Convert.ToInt32(e.ClickedItem.Tag));
                foreach (ToolStripItem item in btnLayout.DropDownItems)
                {
                    item.Image = null;
                }
                e.ClickedItem.Image = this._checkImage;
                this.refreshUI(false);
            };

            this.btnSaveRawData.Click += (sender, e) =>
            {
                // A null Tag counts as "----", the not-saving state; clicking toggles
                // _rdc.ShouldSaveData and the button text.
                object tag = this.btnSaveRawData.Tag ?? "----";
                if (tag.ToString() == "----")
                {
                    this._rdc.ShouldSaveData = true;
                    this.btnSaveRawData.Tag = "1";
                    this.btnSaveRawData.Text = "停止保存";
                }
                else
                {
                    this._rdc.ShouldSaveData = false;
                    this.btnSaveRawData.Tag = "----";
                    this.btnSaveRawData.Text = "保存原始数据";
                }
            };

            // Without communication no data handler is attached and the timer never starts.
            if (!this._isCommReady)
                return;

            this._rdc.DataOutput += this.processWaveData;
            // When the output stops being ready, pending render units are dropped so stale
            // segments aren't painted.
            this._rdc.OutputStatusChanged += (isReady) =>
            {
                if (!isReady)
                {
                    this.picBoard.RenderInfo.Clear();
                }
            };
            // The timer starts before the feed; the short pause and DoEvents let the UI settle
            // before data events arrive.
            this._timer.Change(0, 1000);
            Thread.Sleep(50);
            Application.DoEvents();
            this._rdc.Start();
        }

        #endregion

        #region Settings

        /// <summary>
        /// Starts from fixed defaults, then takes output path, lead, duration and wave settings
        /// from the stored rhythm settings.
        /// </summary>
        protected override void loadEcgSettings()
        {
            this._sampleSettings = new SampleSettings
            {
                LeadMode            = 1,
                LeadSystem          = Tissues.STANDARD,
                OutputPath          = PubFuns.GetAbsolutePath("OFFLINE_REVIEWS", true, true),
                SamplingDuration    = 60,
                OneLeadOnly         = true,
            };

            SampleSettings_rhythm sampleSettings = (SampleSettings_rhythm)EcgSample.GetSampleSetting_rhythm();

            this._sampleSettings.OutputPath = sampleSettings.OutputPath;
            // The stored LeadIndex becomes SingleRhythm, which setLeadDataInfo matches against
            // Index % 100 of the related leads.
            this._sampleSettings.SingleRhythm = sampleSettings.LeadIndex;
            this._sampleSettings.SamplingDuration = sampleSettings.SamplingDuration;

            if(sampleSettings.WaveSettingInfo!=null)
            {
                this._waveSettings = sampleSettings.WaveSettingInfo;
            }
            else
            {
                // With no stored wave settings a new WaveSettings is used with Layout_12 set to 5.
                this._waveSettings = new WaveSettings
                {
                    Layout_12 = 5
                };
            }

            this._sampleSettings.WaveSettingInfo = this._waveSettings;
        }
        
        /// <summary>
        /// Applies the dialog's values; refreshUI then resets the countdown label to the new
        /// duration.
        /// </summary>
        private void onRhythmSetting(SampleSettings_rhythm settings)
        {
            this._sampleSettings.OutputPath       = settings.OutputPath;
            this._sampleSettings.SingleRhythm     = settings.LeadIndex;
            this._sampleSettings.SamplingDuration = settings.SamplingDuration;
            this._sampleSettings.WaveSettingInfo  = this._waveSettings;
            this.refreshUI(false);
        }

        #endregion
        #region Wave UI

        // refresh all the UIs including the info-text, background-grids, leads information and the images
        private void refreshUI(bool resetData = false)
        {
            // Does nothing before _rdc exists, for example when settings change before
            // communication was set up.
            if (this._rdc == null)
                return;

            // The feed is paused while rows and canvases are rebuilt, so no packet is drawn into a
            // half-built layout.
            this._rdc.Stop(false);

            this._currentRow = 0;

            this.resetWaveUI(resetData);

            this.setLeadDataInfo();

            Application.DoEvents();

            this.picBoard.Refresh();

            // The countdown label and Tag go back to the full duration on every refresh.
            this.lblDuration.Text = string.Format(this._langs["采集时间"] + ": {0}", this._sampleSettings.SamplingDuration);
            this.lblDuration.Tag = this._sampleSettings.SamplingDuration;

            this._rdc.Start();
        }

        protected override void resetWaveUI(bool resetAll = false)
        {
            base.resetWaveUI(resetAll);

            // Rebuilds the layout menu for the current lead mode and checks the entry equal to the
            // stored layout index.
            CustomToolStripDropdownButton btnLayout = this.toolStrip1.Items["btnLayout"] as CustomToolStripDropdownButton;
            btnLayout.DropDownItems.Clear();

            int layoutIndex = this._waveSettings.GetLayoutIndex(this._sampleSettings.LeadMode);
            foreach (ListItem item in CommonFuns.GetLayouts(this._sampleSettings.LeadMode))
            {
                ToolStripItem toolStripItem = btnLayout.DropDownItems.Add(item.Text);
                toolStripItem.Tag = item.Value;
                if (layoutIndex == (int)item.Value)
                {
                    toolStripItem.Image = this._checkImage;
                }
            }

            this.lblSettingInfo.Text = SysConstants.PaperSpeeds[this._waveSettings.ScanSpeed] + "  " + SysConstants.Gains[this._waveSettings.Gain];
        }

        private void setLeadDataInfo()
        {
            this.picBoard.Controls.Clear();
            CommonFuns.DeinitGraphicsInfo(this._graphicsInfo);

            //chunked info
            int subHeight = Convert.ToInt32(this._waveSettings.ChannelWidth * this._waveSettings.Gain * SysConstants.PIX_SCALE);
            // Rows per board = height / (row height + 30), at least 1. E.g. ChannelWidth × Gain ×
            // PIX_SCALE = 100 on a 700-pixel board gives 700 / 130 = 5 rows, each 700 / 5 = 140
            // high.
            int chunks = Math.Max(1, this.picBoard.Height / (subHeight + 30)); // prepare some space between two subItems.

            int numOfLead = 1;
            int gap = 0;
            int maxWidth = this.picBoard.Width / numOfLead;
            int height = this.picBoard.Height / (chunks + gap);

            // First throws when no related lead matches SingleRhythm, so the stored lead index
            // must exist in the current lead mode.
            this._curLead = this._sampleSettings.RelatedLeads.First(o => o.Index % 100 == this._sampleSettings.SingleRhythm);

            for (int n = 0; n < chunks; n++)
            {
                GraphicsInfo gInfo = new GraphicsInfo();
                // Every row draws the same lead; together the rows act as one long strip.
                gInfo.LeadIndex = this._sampleSettings.SingleRhythm;
                gInfo.Rect   = new Rectangle(0, n * height, maxWidth, height);

                this._graphicsInfo.Add(gInfo);
            }

            this.setCanvas();
        }

        private void setCanvas()
        {
            // Nothing to draw when no rows were built.
            if (this._graphicsInfo.Count <= 0)
                return;

            // BackgroundGrid
            if (this._backGridInfo != null && this._backGridInfo.GridImage != null)
            {
                this._backGridInfo.GridImage.Dispose();
            }

            List<GridMark> xMarkList, yMarkList;
            // One grid bitmap is drawn for the whole board; each row gets its own cropped copy
            // below.
            Bitmap backgroundGridImage = EcgCanvas.DrawGridLines(this.picBoard.Width, this.picBoard.Height, out xMarkList, out yMarkList, false);
            _backGridInfo = new BackgroundGrid
            {
                GridImage = backgroundGridImage,
                XMarkList = xMarkList,
                YMarkList = yMarkList
            };
            this.picBoard.BackgroundImage = backgroundGridImage;
            this.picBoard.GridInfo = _backGridInfo;

            //ecg-canvas
            int intervalHeight = Convert.ToInt32(_waveSettings.ChannelWidth * _waveSettings.Gain * SysConstants.PIX_SCALE);
            List<EcgCanvas> canvases = new List<EcgCanvas>();

            for (int n = 0; n < this._graphicsInfo.Count; n++)
            {
                GraphicsInfo graphInfo = this._graphicsInfo[n];
                Rectangle rect = graphInfo.Rect;

                Bitmap baseGridImage = new Bitmap(rect.Width, rect.Height);
                using (Graphics g = Graphics.FromImage(baseGridImage))
                {
                    // Copies the part of the full grid at the row's rectangle into the row bitmap,
                    // so the rows line up with the board grid.
                    g.DrawImage(backgroundGridImage, 0, 0, rect, GraphicsUnit.Pixel);
                }

                // Only the first row gets the lead-name label, and only its canvas gets the lead
                // object; the other rows get null.
                if (n == 0)
                {
                    graphInfo.LeadNameLabel = new Label
                    {
                        AutoSize    = true,
                        ForeColor   = Color.White,
                    };
                    graphInfo.LeadNameLabel.Text = this._curLead.RealName;
                    graphInfo.LeadNameLabel.Location = new Point(rect.X + 3, Math.Max(rect.Top, (int)(rect.Y + rect.Height * 0.15 - 10)));
                    this.picBoard.Controls.Add(graphInfo.LeadNameLabel);
                }

                EcgCanvas curCanvas         = new EcgCanvas((n == 0) ? this._curLead : null, rect.Width, rect.Height, intervalHeight, rect.Location)
                {
                    BaseGridInfo            = this._backGridInfo,
                    BaseGridImage           = baseGridImage,
                    BackColor               = this.picBoard.BackColor,
                    DeviceType              = CommonValues.EcgSettings.DeviceType,
                    IsPaceOn                = (this._sampleSettings.PaceOn == 1),
                };
                graphInfo.Canvas        = curCanvas;

                canvases.Add(graphInfo.Canvas);
            }

            // Hands all row canvases to the board, which paints the render units added by
            // processWaveData.
            this.picBoard.ResetCanvases(canvases);
        }
        
        // process response-data
        private void processWaveData(EcgDataElement dataInfo)
        {
            // _curLead is read once into a local, so replacing it while this runs doesn't mix lead
            // indexes.
            Lead curLead = this._curLead;
            if (curLead == null)
                return;
            int leadIndex = curLead.Index % 100;
            try
            {
                CommonFuns.InvokeIfRequired(this, new MethodInvoker(()=>
                {
                    List<GraphicsInfo> graphicsInfo = this._graphicsInfo;
                    bool lockTaken = false;
                    try
                    {
                        // The lock is on the list taken at entry, so rebuilding _graphicsInfo
                        // doesn't release a lock this call never took.
                        Monitor.Enter(graphicsInfo, ref lockTaken);

                        // Skips drawing once the form is being torn down or has no handle.
                        if (this._isDisposing || this.Disposing || this.IsDisposed || !this.IsHandleCreated)
                        {
                            return;
                        }

                        this.picBoard.RenderInfo.Clear();

                        // Packets without the current lead are ignored.
                        if (!dataInfo.LeadData.ContainsKey(leadIndex))
                        {
                            return;
                        }

                        PointD[] data = dataInfo.LeadData[leadIndex].ToArray();
                        if (data.Length == 0)
                        {
                            this.picBoard.Update();
                        }
                        else
                        {
                            // RenderNext draws the new points after the previous ones and reports
                            // through lineMoved when the row is full.
                            GraphicsInfo curgInfo = this._graphicsInfo[this._currentRow];
                            curgInfo.DataList = data;

                            bool lineMoved;
                            RenderUnitInfo renderUnitInfo = curgInfo.Canvas.RenderNext(data, this._waveSettings.Gain, this._waveSettings.ScanSpeed, out lineMoved, dataInfo.LeadStatus[leadIndex], false);
                            if (lineMoved)
                            {
                                // After the last row, drawing wraps to row 0 with a full repaint.
                                // Otherwise it moves one row down. Either way, output buffered in
                                // _rdc is cleared.
                                if (this._currentRow >= this._graphicsInfo.Count - 1)
                                {
                                    this._currentRow = 0;
                                    this.picBoard.Refresh();
                                }
                                else
                                {
                                    this._currentRow++;
                                }
                                this._rdc.ClearDataOutput();
                            }

                            if (renderUnitInfo == null)
                            {
                                return;
                            }

                            Rectangle rUnit = renderUnitInfo.ClientRect;
                            int anchorX = rUnit.Left + curgInfo.Rect.Left;
                            int anchorY = rUnit.Top + curgInfo.Rect.Top;
                            // The repaint area is widened by 10 pixels to the right, unless that
                            // would cross the row's right edge.
                            int width = rUnit.Width + 10;
                            if (anchorX + width > curgInfo.Rect.Right)
                            {
                                width = rUnit.Width;
                            }
                            Rectangle invalidRect = new Rectangle(anchorX, anchorY, width, rUnit.Height);

                            renderUnitInfo.LeadStatus = dataInfo.LeadStatus[leadIndex];

                            if (curgInfo.LeadNameLabel != null)
                            {
                                // The lead label turns red while the lead status flag is set and
                                // turns back to white when it clears; the color is changed only on
                                // a transition.
                                if (renderUnitInfo.LeadStatus)
                                {
                                    if (curgInfo.LeadNameLabel.ForeColor == Color.White)
                                    {
                                        curgInfo.LeadNameLabel.ForeColor = Color.Red;
                                    }
                                }
                                else if (curgInfo.LeadNameLabel.ForeColor == Color.Red)
                                {
                                    curgInfo.LeadNameLabel.ForeColor = Color.White;
                                }
                            }

                            this.picBoard.RenderInfo.Add(renderUnitInfo);
                            this.picBoard.Invalidate(invalidRect);
                            this.picBoard.Update();
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(graphicsInfo);
                        }
                    }

                    // The heart-rate label shows "----" for non-positive values, and the timer
                    // uses that to stop the heart blinking.
                    this.lblHR.Text = dataInfo.HR <= 0 ? "----" : dataInfo.HR.ToString();
                }));
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region acquisition
        private void startAcquisition()
        {
            // The capacity is SamplingDuration × 19,000 ints plus one extra second, e.g. 60 s →
            // 1,159,000.
            int resolution = this._sampleSettings.SamplingDuration * 1000 * 19;
            this._acquiredData            = new List<int>(resolution + 19000);
            this._shouldAcquire           = true;
            this._actualDuration = 0;

            this.toolStrip1.DisabledItems.Clear();
            // Every toolbar item except Stop is disabled while recording.
            foreach (ToolStripItem item in this.toolStrip1.Items)
            {
                if (!item.Name.Equals("btnStop"))
                {
                    this.toolStrip1.DisabledItems.Add((string)item.Name);
                }
            }

            if (this._patientInfo_setup != null)
            {
                // The registered patient is cloned; without one, a default patient with a
                // time-based pid is used.
                this._patientInfo = PubFuns.CloneObject(this._patientInfo_setup);
            }
            else
            {
                this._patientInfo = new ecgreport()
                {
                    pid = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                    gender = ("男"),
                    ageUnit = ("岁"),
                    race = ("汉"),
                    examinationCategory = (int)ExaminationCategory.RhythmAnalysis
                };
            }
            // The recording's patient is also published on the application object.
            Workstation.Base.FennemexApp.LastSamplingRecord = _patientInfo;
            this.showPatientInfo(this._patientInfo);
            this.lblDuration.Text = string.Format(this._langs["采集时间"] + ": {0}", this._sampleSettings.SamplingDuration);
            lblDuration.Tag = this._sampleSettings.SamplingDuration;

            this.lblDuration.Visible = true;
        }

        /// <summary>
        /// Clears acquisition and resets the toolbar. With isAbort false it may re-arm acquisition
        /// so the next tick processes the data gathered so far.
        /// </summary>
        private void stopAcquisition(bool isAbort = true)
        {
            this._shouldAcquire     = false;

            CommonFuns.InvokeIfRequired(this, new MethodInvoker(()=>
            {
                this.toolStrip1.DisabledItems.Clear();
                this.toolStrip1.DisabledItems.Add((string)"btnStop");

                this.lblPID.Visible       = false;
                this.lblDuration.Visible  = false;
            }));

            // The timer's own call passes true and returns here once acquisition is disarmed.
            if (isAbort)
                return;

            const int minSamples = 10 * 1000 * 19; // at least 10s of data must have been acquired
            if (this._acquiredData.Count < minSamples)
                return;

            // Kept data is processed in whole seconds, e.g. 250,000 ints / 19,000 = 13 s.
            // Re-arming _shouldAcquire makes the next tick take the early-stop path.
            if (Fennemex.Common.CommonValues.IsReserveDataWhenStop)
            {
                _actualDuration = (this._acquiredData.Count) / 19000;
                this._shouldAcquire = true;
            }
        }

        private void showPatientInfo(ecgreport patInfo)
        {
            // The age text is empty when age is null; otherwise it is the age followed by the unit
            // from GetAgeUnits.
            string ageUnit = patInfo.age == null ? "" : (patInfo.age.ToString() + (CommonFuns.GetAgeUnits((string)patInfo.ageUnit, patInfo.age.ToString())));
            this.lblPID.Text = string.Join("  ", new string[] { patInfo.pid, ageUnit, patInfo.name });
            this.lblPID.Visible = true;
        }

        #endregion

        /// <summary>
        /// Disposes designer components; the timer and bitmaps are released in FormClosing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RhythmAnalysis_Sample
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1147, 746);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "RhythmAnalysis_Sample";
            this.Text = "节律诊断";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RhythmAnalysis_Sample_FormClosing);
            this.Load += new System.EventHandler(this.RhythmAnalysis_Sample_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RhythmAnalysis_Sample_FormClosed);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
