/*
 * A Windows Forms acquisition window streams live ECG leads from a device client onto a grid of
 * per-lead canvases, records incoming samples and, when enough data has arrived, runs diagnosis,
 * saves the examination and opens the report browser. Load creates a stopped one-second timer,
 * then init builds the toolbar, subscribes to the client's data and status events and starts the
 * timer. processWaveData draws each data packet on the UI thread, while timer_callback tracks the
 * connection, counts the duration down and drives saving. startAcquisition and stopAcquisition
 * switch the shared _shouldAcquire flag that the drawing colour and the timer's save path both
 * read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.DAL;
using Fennemex.Utilities;
using Workstation.Base;
using Workstation.Base.comm;
using System.Windows.Forms;
using Ecg.Report;
using Newtonsoft.Json;
using Workstation.Base.ecg_algorithm;

namespace Ecg.Sample
{
    /// <summary>
    /// Acquisition form built on BaseDataSample; the client (_rdc), the sample and wave settings,
    /// the recorded buffer and the acquire flag used throughout are inherited from that base.
    /// </summary>
    [ECG_SAMPLEING(true)]
    public class FormAcquisition : BaseDataSample
    {
        /// <summary>
        /// Full-board grid bitmap plus its mark lists; rebuilt by setCanvas and disposed when
        /// replaced or when the form closes.
        /// </summary>
        private BackgroundGrid _backGridInfo;
        /// <summary>
        /// One entry per lead in RelatedLeads order, holding its slot rectangle, label and canvas;
        /// processWaveData relies on index i here matching lead i in RelatedLeads.
        /// </summary>
        private List<GraphicsInfo> _graphicsInfo;

        /// <summary>
        /// Patient record of the acquisition in progress, replaced at each start and used for
        /// diagnosis, saving and logging.
        /// </summary>
        private ecgreport _patientInfo;
        /// <summary>
        /// Patient entered through the register dialog; stays null until then and is cloned into
        /// _patientInfo at each start, so edits to the running record never reach it.
        /// </summary>
        private ecgreport _patientInfo_setup;

        /// <summary>
        /// continue receving data error tiral times
        /// </summary>
        private int _commTrialTimes;
        /// <summary>
        /// timer for waiting data and displaying sampling duration
        /// </summary>
        private System.Threading.Timer _timer;
        /// <summary>
        /// actual duration of sampling
        /// </summary>
        private int _actualDuration;
        /// <summary>
        /// Invoked after a save attempt reaches its success or failure branch; early returns in the
        /// timer skip it.
        /// </summary>
        public Action Callback;
        private IContainer components;

        /// <summary>
        /// Only the designer setup runs here; the timer, toolbar and device hookup wait until the
        /// Load event.
        /// </summary>
        public FormAcquisition()
        {
            InitializeComponent();
        }

        private void FormAcquisition_Load(object sender, EventArgs e)
        {
            try
            {
                // Due time Infinite leaves the timer stopped; init starts it with Change(0, 1000)
                // only when communication is ready.
                _timer = new System.Threading.Timer(new TimerCallback(timer_callback), null, Timeout.Infinite, 1000);
                init();
                // The Tag holds the remaining seconds as an integer that the timer decrements, and
                // the label text is rebuilt from it.
                lblDuration.Tag = _sampleSettings.SamplingDuration;
                // These handlers are attached here rather than in InitializeComponent, so they
                // exist only after Load succeeds.
                this.Activated += FormAcquisition_Activated;
                this.Resize += FormAcquisition_Resize;
                this.Shown += FormAcquisition_Shown;
            }
            catch(Exception ex)
            {
                // Any failure during setup is logged and the form stays open without a live
                // stream.
                Logger.CreateLog(ex, "FormAcquisition_Load", false);
            }
          
        }
       
        private void FormAcquisition_Activated(object sender, EventArgs e)
        {
        }

        private void FormAcquisition_Resize(object sender, EventArgs e)
        {
            // Redraw is forced only when the window becomes maximized; other size changes do not
            // repaint the board here.
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.picBoard.Refresh();
            }              
        }

        private void FormAcquisition_Shown(object sender, EventArgs e)
        {
            // First full refresh with resetData true, so the client is not stopped first and some
            // devices are re-initialised before starting.
            refreshUI(true);
        }

        private void FormAcquisition_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Current wave settings are folded into the sample settings so both persist together.
            if (_sampleSettings != null)
            {
                _sampleSettings.WaveSettingInfo = _waveSettings;
                Workstation.Base.EcgSample.SaveSampleSetting(_sampleSettings);
            }
            // Canvas and grid resources are released before the form goes away.
            CommonFuns.DeinitGraphicsInfo(_graphicsInfo);
            if (_backGridInfo != null)
            {
                if (_backGridInfo.GridImage != null)
                {
                    _backGridInfo.GridImage.Dispose();
                }
            }
            if (_timer != null)
            {
                // Stops further ticks so the callback does not run against a closing form.
                _timer.Change(Timeout.Infinite, 1000);
            }
        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                string name = e.ClickedItem.Name;
                // Items are dispatched by Name; btnBackGain, btnWaveGain and button2 do nothing
                // here, since gain and layout are handled by the dropdowns' DropDownItemClicked
                // handlers set up in init.
                switch (name)
                {
                    case "btnBackGain":
                        break;
                    case "btnWaveGain":
                        break;
                    case "btnPatient":
                        {
                            FuncForm.PatientRegister patRegiser = new FuncForm.PatientRegister();
                            patRegiser.ShowDialogEx(this, false, false);
                            if (patRegiser.DialogResult == DialogResult.OK)
                            {
                                // The registered patient is kept only as the setup copy and is
                                // applied at the next start; examination category is forced to 0.
                                _patientInfo_setup = patRegiser.PatientInfo;
                                _patientInfo_setup.examinationCategory = 0;
                                this.showPatientInfo(_patientInfo_setup);
                            }
                        }
                        break;// patient register
                    case "button7":
                        {
                            FuncForm.LeadHint frmLeadHint = new FuncForm.LeadHint(_sampleSettings.LeadMode, _sampleSettings.LeadSystem);
                            frmLeadHint.ShowDialogEx(this, false, false);
                        }
                        break;
                    case "button5":
                        {
                            FuncForm.SampleSetting frm = new FuncForm.SampleSetting(_sampleSettings);
                            // Applying settings in the dialog calls SetSampleSettings, which may
                            // restart the stream or close this form.
                            frm.OnSamplingSetup += SetSampleSettings;
                            frm.ShowDialogEx(this, false, false);
                        }
                        break;// setting
                    case "btnAcquisition":
                        startAcquisition();
                        break; // start
                    case "btnStop":
                        // false marks a user stop, which may keep already recorded data for saving
                        // instead of discarding it.
                        stopAcquisition(false);
                        break; // stop
                    case "btnExit":
                        this.Close();
                        break;
                    case "button2":
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, "toolStrip1_ItemClicked", false);
                // Any toolbar failure is both logged and shown to the user, and the form keeps
                // running.
                CommonFuns.PromptError(this, ex.Message, "", false);
            }

        }
        #region thread invoke function
        /// <summary>
        /// timer for refreshing the UI info
        /// </summary>
        /// <param name="state"></param>
        private void timer_callback(object state)
        {
            // Runs on a thread-pool thread every second. A missing client, a disconnect or no data
            // since the last tick counts as a failed interval; any good interval resets the count.
            if (_rdc == null || _rdc.IsDisconnected || _receivesInInterval == 0)
            {
                _commTrialTimes++;
            }
            else
            {
                _commTrialTimes = 0;
            }

            CommonFuns.InvokeIfRequired(this, () =>
            {
                // Equality rather than >= shows the error once, after ten failed ticks in a row
                // (about ten seconds), until a good tick resets the count.
                if (_commTrialTimes == 10)
                {
                    this.showDataErrorMessage();
                }

                int heartRate;
                // The heart icon blinks, toggling once per tick, only while the label holds a
                // positive number; "--" fails the parse.
                if (int.TryParse(lblHR.Text, out heartRate) && heartRate > 0)
                {
                    picHeart.Visible = !picHeart.Visible;
                }
            });

            if (_shouldAcquire)
            {
                // timerIsStopped and tortefenSaved let the finally block decide whether to restart
                // the timer.
                bool timerIsStopped = false;
                int tortefenSaved = -1;
                CommonFuns.InvokeIfRequired(this, () =>
                {
                    int remaining = Convert.ToInt32(lblDuration.Tag);
                    // The countdown moves only on ticks that received data, so a stalled stream
                    // pauses it; the value never goes below zero.
                    if (_receivesInInterval > 0 && remaining > 0)
                    {
                        lblDuration.Tag = --remaining;
                        lblDuration.Text = string.Format("{0}{1}", this._langs["lblDuration"], remaining);
                    }

                    try
                    {
                        // The _receivesInInterval <= 0 check ends the tick until data flows again.
                        if (_rdc.IsDisconnected || _receivesInInterval <= 0)
                        {
                            return;
                        }

                        int duration = 0;
                        int dataCount = 0;
                        // Three ways to reach saving: the countdown finished, a user stop kept
                        // data (_actualDuration), or packet loss restarts acquisition. With a 10
                        // second duration, dataCount is 10 * 1000 * 19 = 190000 values.
                        if (remaining == 0)
                        {
                            duration = _sampleSettings.SamplingDuration;
                            dataCount = duration * 1000 * 19;
                            // Countdown done but the buffer is still short: the interval is marked
                            // empty and a later tick checks again.
                            if (_acquiredData.Count < dataCount)
                            {
                                _receivesInInterval = 0;
                                return;
                            }
                        }
                        else if (_actualDuration > 0)
                        {
                            // Set by stopAcquisition when a user stop kept enough data; the
                            // duration is whole seconds derived from the buffer size.
                            duration = _actualDuration;
                            dataCount = duration * 1000 * 19;
                        }
                        else if (_rdc.PacketLost && CommonValues.IsCheckPacketLoss)
                        {
                            // Packet loss with checking enabled discards this run and starts over
                            // with a cleared buffer; the timer is stopped here, and the finally
                            // block restarts it because nothing was saved.
                            this.stopAcquisition(true);
                            timerIsStopped = _timer.Change(Timeout.Infinite, 1000);
                            this.startAcquisition();
                            return;
                        }

                        // Still counting down with no stop and no loss, so there is nothing to
                        // save yet.
                        if (duration <= 0)
                        {
                            return;
                        }

                        // Timer and acquisition stop before the slow save so no other tick runs
                        // the save path meanwhile; stopAcquisition(true) leaves the buffer intact.
                        timerIsStopped = _timer.Change(Timeout.Infinite, 1000);
                        this.stopAcquisition(true);

                        int[] acquiredData = new int[dataCount];
                        // Only the first dataCount values are used even if more arrived, e.g.
                        // 190000 of 195000 for a 10 second run.
                        _acquiredData.CopyTo(0, acquiredData, 0, acquiredData.Length);
                        Lead[] rawLeads = _sampleSettings.RelatedRawLeads.ToArray();
                        short[] resolvedData = new short[dataCount];
                        // resolvedData is passed in empty to be filled while the wave data per
                        // lead is built; it is later written by SaveToTortefen.
                        Dictionary<int, PointD[]> waveData = TORTEFENParseUtils.GetLeadWaveData(acquiredData, resolvedData, rawLeads, true);

                        ECG_diagnose.DiagResultInfo diagResult = default(ECG_diagnose.DiagResultInfo);
                        // The reversed-lead prompt appears only when diagnosis returns 0,
                        // prompting is enabled and leads were reported. Answering No ends here,
                        // and the finally block restarts the timer because tortefenSaved is still
                        // -1.
                        if (Workstation.Base.EcgSample.DoDiagnosis(_patientInfo, _sampleSettings, waveData, out diagResult, duration) == 0
                            && CommonValues.IsPromptLeadReversed
                            && !string.IsNullOrEmpty(diagResult.reversedLeads)
                            && CommonFuns.PromptMessage("Reversed leads detected: {0}. Continue?", 1, MessageBoxButtons.YesNo, new object[] { diagResult.reversedLeads }) != DialogResult.Yes)
                        {
                            return;
                        }

                        // The id is set to 0 before the examination is written to the database.
                        _patientInfo.id = 0;
                        ecgdiagnosis diagnosis = Workstation.Base.EcgSample.SaveSampleInfoToDB(_patientInfo, _sampleSettings, _waveSettings, diagResult);
                        // A return of 0 is treated as success; any other value takes the failure
                        // branch below.
                        tortefenSaved = AppCode.SaveToTortefen(_sampleSettings, _patientInfo, diagnosis, resolvedData, duration);

                        if (tortefenSaved == 0)
                        {
                            // Builds the report model from patient, diagnosis, lead system and the
                            // current filter settings.
                            PropertyReportInfo reportInfo = AppCode.GetPropertyInfo(_patientInfo, diagnosis);
                            reportInfo.ExaminationItem = _patientInfo.examinationItem.Value;
                            reportInfo.LeadSystem = SysConstants.LeadSystems[_sampleSettings.LeadSystem];
                            reportInfo.AcquisitionDurationVal = duration;
                            reportInfo.FilePath = Path.Combine(_patientInfo.filePath, _patientInfo.fileName);
                            // Frequency, baseline and EMG settings of zero are shown with the
                            // readOnlySampleFrequency_1 text instead of a Hz value.
                            reportInfo.Frequency = CommonValues.EcgSettings.EcgFrequency == 0 ? this._langs["readOnlySampleFrequency_1"] : CommonValues.EcgSettings.EcgFrequency + " " + this._langs["Hz"];
                            reportInfo.BaseLine = CommonValues.EcgSettings.EcgBaselineDrift == 0f ? this._langs["readOnlySampleFrequency_1"] : CommonValues.EcgSettings.EcgBaselineDrift + " " + this._langs["Hz"];
                            reportInfo.Myoelect = CommonValues.EcgSettings.EcgEMG == 0 ? this._langs["readOnlySampleFrequency_1"] : CommonValues.EcgSettings.EcgEMG + " " + this._langs["Hz"];
                            // File info stores the duration in milliseconds, e.g. 10 seconds
                            // becomes 10000.
                            reportInfo.EcgFileInfo.AcquisitionDuration = duration * 1000;
                            reportInfo.EcgFileInfo.Waveform = waveData;
                            reportInfo.EcgFileInfo.PaceFlag = _sampleSettings.PaceOn;

                            browse_std browse = new browse_std(reportInfo, diagnosis.diagnosticResult, waveData, _sampleSettings);
                            browse.ExportInfo = Workstation.Base.EcgSample.GetExportReport(reportInfo, diagnosis, _patientInfo.examinationTime, duration);
                            // Auto export runs before the browser opens; its own failures are only
                            // logged.
                            if (CommonValues.IsAutoExport)
                            {
                                DoAutoExport(reportInfo, browse.ExportInfo, waveData);
                            }

                            // JSON summary of the examination for the operation log, whose
                            // duration argument is in milliseconds.
                            string logContent = JsonConvert.SerializeObject(new
                            {
                                pid = _patientInfo.pid,
                                leadMode = SysConstants.LeadModes[_sampleSettings.LeadMode],
                                leadSystem = SysConstants.LeadSystems[_sampleSettings.LeadSystem],
                                file = Path.Combine(_patientInfo.filePath, _patientInfo.fileName)
                            });
                            log.logParam(string.Concat(new string[] { this._langs["logSampling"], ":", this._langs["logSave"], this._langs["logExamination"], " ", _patientInfo.pid }),
                                logContent, "", duration * 1000, user.Loginer.username, this._langs["logModule"], "", "ecg", "sample");

                            // The form hides and closes before the report browser is shown
                            // modally, owned by this form's owner.
                            this.Hide();
                            this.Close();
                            browse.ShowDialogEx(this.Owner, false, false);
                        }
                        else
                        {
                            CommonFuns.PromptError(this, "Failed to save the examination data.", this.Text, true);
                            // After a failed save a new timestamp pid is given and acquisition is
                            // flagged on again; the timer restarts in finally and the buffer is
                            // kept, so a later tick can reach the save path again under the new
                            // pid.
                            _patientInfo.pid = DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                            _shouldAcquire = true;
                        }

                        Callback?.Invoke();
                    }
                    catch (Exception ex)
                    {
                        Logger.CreateLog(ex, "timer_callback", false);
                    }
                    finally
                    {
                        // The timer resumes only if it was stopped here and nothing was saved,
                        // which covers exceptions, a declined lead prompt and a failed save; after
                        // success it stays stopped.
                        if (timerIsStopped && tortefenSaved != 0)
                        {
                            _timer.Change(0, 1000);
                        }
                    }
                });
            }

            // Zeroed at the end of every tick, so the next tick sees a nonzero value only if it is
            // set again in between.
            _receivesInInterval = 0;
        }
        #endregion
        private void init()
        {
            _graphicsInfo = new List<GraphicsInfo>();
            // Default patient with a timestamp pid and placeholder text keys for sex, age unit and
            // race until a real patient is registered.
            _patientInfo = new ecgreport()
            {
                pid = DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture),
                gender = "readOnlySex1_1",
                ageUnit = "readOnlySex1_1",
                race = "readOnlySex1_1",
                examinationCategory = 0
            };

            // The layout dropdown is found later by its name "button2" in resetWaveUI, and button7
            // and button5 are dispatched by name in the click handler.
            CustomToolStripDropdownButton btnLayout = (CustomToolStripDropdownButton)this.createToolStripDropdownButton("button2", this._langs["button2Layout"], 3);
            this.createToolStripButton("button7", this._langs["button7Abort"], 4);
            this.createToolStripButton("button5", this._langs["button5Setting"], 5);
            // Sets up communication; _isCommReady, checked below, decides whether the stream and
            // timer start.
            this.initCOMM();
            toolStrip1.ItemClicked += toolStrip1_ItemClicked;

            btnPaper.DropDownItemClicked += delegate(object o, ToolStripItemClickedEventArgs e)
            {
                // The item's Tag holds the scan speed; the check image marks the chosen item and
                // the board is repainted at the new speed.
                this._waveSettings.ScanSpeed = Convert.ToSingle(e.ClickedItem.Tag);
                foreach (ToolStripItem subitem in btnPaper.DropDownItems)
                {
                    subitem.Image = null;
                }
                e.ClickedItem.Image = this._checkImage;
                this.picBoard.Refresh();
                int i = this._waveSettings.GetLayoutIndex(this._sampleSettings.LeadMode);
                // Status line reads paper speed, gain and the current layout for this lead mode,
                // each looked up in SysConstants.
                lblSettingInfo.Text = SysConstants.PaperSpeeds[this._waveSettings.ScanSpeed] + " " + SysConstants.Gains[this._waveSettings.Gain] + " " + SysConstants.Layouts[i];
            };

            btnGain.DropDownItemClicked += delegate(object o, ToolStripItemClickedEventArgs e)
            {
                // Same pattern for gain: Tag holds the value and only the clicked item keeps the
                // check image.
                this._waveSettings.Gain = Convert.ToSingle(e.ClickedItem.Tag);
                foreach (ToolStripItem subitem in btnGain.DropDownItems)
                {
                    subitem.Image = null;
                }
                e.ClickedItem.Image = _checkImage;
                this.picBoard.Refresh();
                int i = this._waveSettings.GetLayoutIndex(this._sampleSettings.LeadMode);
                lblSettingInfo.Text = SysConstants.PaperSpeeds[this._waveSettings.ScanSpeed] + " " + SysConstants.Gains[this._waveSettings.Gain] + " " + SysConstants.Layouts[i];
            };

            btnLayout.DropDownItemClicked += delegate(object o, ToolStripItemClickedEventArgs e)
            {
                // A layout change needs new slot rectangles, so it calls refreshUI(false), which
                // stops and restarts the client, instead of a plain repaint.
                this._waveSettings.SetLayoutIndex(this._sampleSettings.LeadMode, Convert.ToInt32(e.ClickedItem.Tag));
                foreach (ToolStripItem subitem in btnLayout.DropDownItems)
                {
                    subitem.Image = null;
                }
                e.ClickedItem.Image = _checkImage;
                this.refreshUI(false);
            };

            this.btnSaveRawData.Click += delegate
            {
                // A null Tag counts as "--" (not saving), so the first click turns raw-data saving
                // on and the next turns it off.
                object tag = btnSaveRawData.Tag ?? "--";
                if (tag.ToString() == "--")
                {
                    this._rdc.ShouldSaveData = true;
                    btnSaveRawData.Tag = "saving";
                    btnSaveRawData.Text = "btnSaveRawData";
                }
                else
                {
                    this._rdc.ShouldSaveData = false;
                    btnSaveRawData.Tag = "--";
                    btnSaveRawData.Text = "saveRawData";
                }
            };

            if (this._isCommReady)
            {
                // Each data packet from the client goes to processWaveData.
                _rdc.DataOutput += processWaveData;
                _rdc.OutputStatusChanged += (isReady) =>
                {
                    // When the output stops being ready, the drawn frame is cleared and
                    // acquisition aborts without keeping data.
                    if (isReady == false)
                    {
                        picBoard.RenderInfo.Clear();
                        this.stopAcquisition(true);
                    }
                };

                /// setup the timer that performance data receive errors
                _timer.Change(0, 1000);
                // A short pause and a pass of the message loop after starting the timer.
                Thread.Sleep(50);
                System.Windows.Forms.Application.DoEvents();
            }
        }

        private void refreshUI(bool resetData = false)
        {
            // Without a client there is nothing to restart, so layout and canvases are left as
            // they are.
            if (_rdc == null)
            {
                return;
            }

            if (!resetData)
            {
                // A non-reset refresh (layout or settings change) stops the client first; the
                // first refresh starts it directly.
                _rdc.Stop(false);
            }

            _rdc.DerivationType = EcgDerivation.None;
            // Derivation is turned on only for lead mode 3 with DerivateFrom10To18 set to 1; every
            // other case resets it to None.
            if (_sampleSettings.LeadMode == 3 && _sampleSettings.DerivateFrom10To18 == 1)
            {
                _rdc.DerivationType = EcgDerivation.From10To18;
            }

            this.resetWaveUI(resetData);
            this.setLeadDataInfo();
            System.Windows.Forms.Application.DoEvents();
            picBoard.Refresh();
            lblDuration.Text = string.Format("{0}{1}", this._langs["lblDuration"], _sampleSettings.SamplingDuration);
            // Both text and Tag return to the full duration, so a refresh restarts the countdown.
            lblDuration.Tag = _sampleSettings.SamplingDuration;
            base.ResetPace(_sampleSettings);

            // On a first refresh with this device type the client is cast and Init is called after
            // about 50 ms of message pumping.
            if (resetData && CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_iMAC)
            {
                ImacClient rdc = _rdc as ImacClient;
                Stopwatch sw = Stopwatch.StartNew();
                while (sw.ElapsedMilliseconds < 50)
                {
                    Thread.Sleep(1);
                    System.Windows.Forms.Application.DoEvents();
                }
                rdc.Init();
            }
            // Started last, after canvases exist, so packets always have slots to draw into.
            _rdc.Start();
        }

        protected override void resetWaveUI(bool resetAll = false)
        {
            base.resetWaveUI(resetAll);
            CustomToolStripDropdownButton btnLayout = toolStrip1.Items["button2"] as CustomToolStripDropdownButton;
            // The layout list is rebuilt for the current lead mode, and the entry whose value
            // equals the saved layout index gets the check image.
            btnLayout.DropDownItems.Clear();
            int i = _waveSettings.GetLayoutIndex(_sampleSettings.LeadMode);
            foreach (var item in CommonFuns.GetLayouts(_sampleSettings.LeadMode))
            {
                ToolStripItem subitem = btnLayout.DropDownItems.Add(item.Text);
                subitem.Tag = item.Value;
                if (i == (int)item.Value)
                {
                    subitem.Image = _checkImage;
                }
            }

            lblSettingInfo.Text = SysConstants.PaperSpeeds[this._waveSettings.ScanSpeed] + " " + SysConstants.Gains[this._waveSettings.Gain] + " " + SysConstants.Layouts[i];
        }

        private void setLeadDataInfo()
        {
            picBoard.Controls.Clear();
            // Old labels and canvases are dropped before slots are recomputed for the current
            // layout.
            CommonFuns.DeinitGraphicsInfo(_graphicsInfo);

            // The layout tuple is (rows, columns, full-width rows). Slot height divides the board
            // by all rows, e.g. a 700 px board with 6 rows and 1 wide row gives 100 px per slot.
            Tuple<int, int, int> layout = CommonFuns.GetLayoutTuple(this._waveSettings.GetLayoutIndex(this._sampleSettings.LeadMode));
            int rows = layout.Item1;
            int cols = layout.Item2;
            int wideChannelNum = layout.Item3;

            int width = picBoard.Width / cols;
            int performChannels = picBoard.Height / (rows + wideChannelNum);

            int rowPos = 0, colPos = 0;
            // Leads fill column by column, top to bottom. With 6 rows and 2 columns, leads 1-6 go
            // to column 0, leads 7-12 to column 1, and any further lead gets its own full-width
            // row below.
            foreach (Lead lead in _sampleSettings.RelatedLeads)
            {
                bool isNormalRow = rowPos < rows;
                GraphicsInfo gInfo = new GraphicsInfo();
                gInfo.LeadIndex = lead.Index;
                gInfo.Rect = new Rectangle(colPos * width, rowPos * performChannels, isNormalRow ? width : picBoard.Width, performChannels);
                _graphicsInfo.Add(gInfo);

                // Past the normal rows each further lead takes a new full-width row.
                if (!isNormalRow)
                {
                    colPos = 0;
                    rowPos++;
                }
                else if (rowPos < rows - 1)
                {
                    rowPos++;
                }
                else if (colPos >= cols - 1)
                {
                    rowPos++;
                    colPos = 0;
                }
                else
                {
                    // Last row of an inner column: continue at the top of the next column.
                    colPos++;
                    rowPos = 0;
                }
            }

            this.setCanvas();
        }

        private void setCanvas()
        {
            // An empty layout leaves the previous grid and canvases in place.
            if (_graphicsInfo.Count <= 0)
            {
                return;
            }

            if (_backGridInfo != null)
            {
                if (_backGridInfo.GridImage != null)
                {
                    _backGridInfo.GridImage.Dispose();
                }
            }

            // One grid bitmap is drawn for the whole board and also serves as the board
            // background.
            Bitmap image = EcgCanvas.DrawGridLines(picBoard.Width, picBoard.Height, out var _xMarkList, out var _yMarkList, false);
            _backGridInfo = new BackgroundGrid { GridImage = image, XMarkList = _xMarkList, YMarkList = _yMarkList };
            picBoard.BackgroundImage = image;
            picBoard.GridInfo = _backGridInfo;

            // Visible channel height in pixels scales with channel width, gain and the pixel scale
            // constant.
            int viewHeight = Convert.ToInt32(this._waveSettings.ChannelWidth * _waveSettings.Gain * SysConstants.PIX_SCALE);

            List<EcgCanvas> canvases = new List<EcgCanvas>();
            foreach (var gInfo in _graphicsInfo)
            {
                Rectangle rect = gInfo.Rect;
                // Each canvas gets its own copy of the grid area under its slot, cropped from the
                // board image.
                Bitmap gridImage = new Bitmap(rect.Width, rect.Height);
                using (Graphics g = Graphics.FromImage(gridImage))
                {
                    g.DrawImage(image, 0, 0, rect, GraphicsUnit.Pixel);
                }

                // First throws if a slot's lead index is not in RelatedLeads; the slots were built
                // from that same list.
                var lead = _sampleSettings.RelatedLeads.First(o => o.Index == gInfo.LeadIndex);

                gInfo.LeadNameLabel = new Label() { AutoSize = true };
                gInfo.LeadNameLabel.Text = lead.RealName;
                gInfo.LeadNameLabel.ForeColor = Color.White;
                // Label sits 15% down the slot minus 10 px but never above its top, e.g. y 200 and
                // height 100 give 205.
                gInfo.LeadNameLabel.Location = new Point(rect.X + 3, Math.Max(rect.Top, (int)(rect.Y + rect.Height * 0.15 - 10)));
                picBoard.Controls.Add(gInfo.LeadNameLabel);

                EcgCanvas canvas = new EcgCanvas(lead, rect.Width, rect.Height, viewHeight, rect.Location);
                canvas.BaseGridInfo = _backGridInfo;
                canvas.BaseGridImage = gridImage;
                canvas.BackColor = this.picBoard.BackColor;
                canvas.IsPaceOn = _sampleSettings.PaceOn == 1;
                canvas.DeviceType = CommonValues.EcgSettings.DeviceType;
                gInfo.Canvas = canvas;

                canvases.Add(gInfo.Canvas);
            }
            // The board receives the new canvases in slot order.
            picBoard.ResetCanvases(canvases);
        }

        private void processWaveData(EcgDataElement dataInfo)
        {
            // Packets that arrive before data is ready are dropped.
            if (this._isDataReady == false)
            {
                return;
            }
            try
            {
                CommonFuns.InvokeIfRequired(this, () =>
                    {
                        // _lockObj guards the render list and canvases; drawing happens inside
                        // InvokeIfRequired.
                        lock (_lockObj)
                        {
                            picBoard.RenderInfo.Clear();
                            var leads = _sampleSettings.RelatedLeads;
                            for (var i = 0; i < leads.Count; i++)
                            {
                                // Drawing stops as soon as the form is disposing or has no handle.
                                if (_isDisposing || this.Disposing || this.IsDisposed || !this.IsHandleCreated)
                                {
                                    return;
                                }

                                // Lead keys in the packet are the index modulo 100, so lead 105
                                // reads key 5; leads absent from the packet or with no samples are
                                // skipped.
                                var lead = leads[i].Index % 100;
                                if (dataInfo.LeadData.ContainsKey(lead) == false)
                                {
                                    continue;
                                }

                                var leadData = dataInfo.LeadData[lead].ToArray();
                                if (leadData.Length == 0)
                                {
                                    continue;
                                }

                                GraphicsInfo graphincsInfo = _graphicsInfo[i];
                                graphincsInfo.DataList = leadData;
                                EcgCanvas canvas = graphincsInfo.Canvas;
                                var renderResult = canvas.RenderNext(leadData, _waveSettings.Gain, _waveSettings.ScanSpeed, out var userStopFlag, dataInfo.LeadStatus[lead], false);

                                // When the canvas reports userStopFlag, the client's pending data
                                // output is cleared.
                                if (userStopFlag)
                                {
                                    _rdc.ClearDataOutput();
                                }

                                // A null result resets canvases and abandons the rest of this
                                // packet. Leads below 100 are always reset; leads 100 and up only
                                // when the current lead is also 100 or up.
                                if (renderResult == null)
                                {
                                    picBoard.RenderInfo.Clear();
                                    foreach (var item in _graphicsInfo)
                                    {
                                        if (item.LeadIndex < 100)
                                        {
                                            item.Canvas.Reset();
                                        }
                                        else if (canvas.CurLead.Index >= 100)
                                        {
                                            item.Canvas.Reset();
                                        }
                                    }
                                    return;
                                }

                                Rectangle clientRect = renderResult.ClientRect;
                                int x = clientRect.Left + graphincsInfo.Rect.Left;
                                int y = clientRect.Top + graphincsInfo.Rect.Top;
                                // The invalidated area is widened by 10 px to the right unless
                                // that would cross the slot's right edge.
                                int rectWidth = clientRect.Width + 10;
                                if (x + rectWidth > graphincsInfo.Rect.Right)
                                {
                                    rectWidth = clientRect.Width;
                                }
                                Rectangle rect = new Rectangle(x, y, rectWidth, clientRect.Height);
                                renderResult.ScanSpeed = this._waveSettings.ScanSpeed;
                                renderResult.Gain = this._waveSettings.Gain;

                                // Green while acquiring, gold while only previewing.
                                renderResult.LeadColor = _shouldAcquire ? Color.LimeGreen : Color.Gold;
                                renderResult.LeadStatus = dataInfo.LeadStatus[lead];
                                // A true lead status turns the lead's name red; it returns to
                                // white once the status clears.
                                if (renderResult.LeadStatus)
                                {
                                    if (graphincsInfo.LeadNameLabel.ForeColor == Color.White)
                                    {
                                        graphincsInfo.LeadNameLabel.ForeColor = Color.Red;
                                    }
                                }
                                else if (graphincsInfo.LeadNameLabel.ForeColor == Color.Red)
                                {
                                    graphincsInfo.LeadNameLabel.ForeColor = Color.White;
                                }

                                picBoard.RenderInfo.Add(renderResult);
                                picBoard.Invalidate(rect);
                            }

                            // Forces the invalidated slots to paint now instead of waiting for the
                            // message loop.
                            picBoard.Update();
                        }

                        // Heart rate of zero or below shows "--", which also stops the heart icon
                        // in the timer.
                        this.lblHR.Text = dataInfo.HR <= 0 ? "--" : dataInfo.HR.ToString();
                    }
                );
            }
            catch (Exception)
            {
            }
        }

        private void startAcquisition()
        {
            // Buffer, stop-kept duration and packet-loss flag are cleared so the timer's save
            // checks start fresh.
            _acquiredData.Clear();
            _shouldAcquire = true;
            this._actualDuration = 0;
            _rdc.PacketLost = false;

            toolStrip1.DisabledItems.Clear();
            // While acquiring, every toolbar item except Stop is disabled.
            foreach (ToolStripItem item in toolStrip1.Items)
            {
                if (item.Name.Equals("btnStop"))
                    continue;
                toolStrip1.DisabledItems.Add(item.Name);
            }

            if (_patientInfo_setup != null) 
            {
                // A cloned copy of the registered patient is used so the saved record does not
                // alter the setup copy.
                _patientInfo = PubFuns.CloneObject(_patientInfo_setup);
            }
            else
            {
                 _patientInfo = new ecgreport()
                {
                    pid = DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture),
                    gender = "readOnlySex1_1",
                    ageUnit = "readOnlySex1_1",
                    race = "readOnlySex1_1",
                    examinationCategory = 0
                };
            }
            // The new patient record is published as the last sampling record before recording
            // proceeds.
            Workstation.Base.FennemexApp.LastSamplingRecord = _patientInfo;
            this.showPatientInfo(_patientInfo);
            // The countdown restarts at the configured duration and becomes visible.
            lblDuration.Text = string.Format("{0}{1}", this._langs["lblDuration"], _sampleSettings.SamplingDuration);
            lblDuration.Tag = _sampleSettings.SamplingDuration;
            lblDuration.Visible = true;
        }

        private void stopAcquisition(bool isAbort = true)
        {
            // Drawing turns gold and the timer's save path is skipped until the flag is set again.
            _shouldAcquire = false;

            CommonFuns.InvokeIfRequired(this, () =>
            {
                toolStrip1.DisabledItems.Clear();
                // After stopping, only Stop is disabled, which unlocks the rest of the toolbar.
                toolStrip1.DisabledItems.Add("btnStop");
                lblPID.Visible = false;
                lblDuration.Visible = false;
            });

            // An abort keeps the buffer in memory but gives no way to save it.
            if (isAbort)
            {
                return;
            }

            // 190000 values equals 10 seconds under the timer's 19000-per-second count; shorter
            // recordings are never kept.
            int minLimitBytes = 190000;
            if (_acquiredData.Count < minLimitBytes)
            {
                return;
            }

            if (CommonValues.IsReserveDataWhenStop == false)
            {
                return;
            }
            // Integer division rounds down to whole seconds, e.g. 250000 values give 13; setting
            // the flag again lets the next tick save that much.
            _actualDuration = (_acquiredData.Count) / 19000;
            _shouldAcquire = true;
        }

        private void showPatientInfo(ecgreport patInfo)
        {
            String ageStr = "";
            // Age text is appended only when an age exists, with its unit word from GetAgeUnits.
            if (patInfo.age.HasValue)
            {
                int? age = patInfo.age;
                ageStr = age.ToString() + CommonFuns.GetAgeUnits(patInfo.ageUnit, age.ToString());
            }

            // Patient line reads "pid age name"; missing parts leave empty slots between spaces.
            lblPID.Text = String.Join(" ", new string[] { patInfo.pid, ageStr, patInfo.name });
            lblPID.Visible = true;
        }

        private void DoAutoExport(PropertyReportInfo reportInfo, ReportContent exportInfo, Dictionary<int, PointD[]> waveData)
        {
            try
            {
                // Export settings come from the lead-mode entry matching the examination item;
                // First throws when none matches, and the catch only logs it.
                SampleSettings settings = new SampleSettings() { LeadMode = reportInfo.ExaminationItem };
                LeadModeInfo modeInfo = CommonValues.EcgSettings.LeadModesInfo.First(o => o.LeadMode == reportInfo.ExaminationItem);
                settings.LeadSystem = modeInfo.LeadSystem;
                settings.SingleRhythm = modeInfo.SingleRhythmLead;
                settings.ThreeRhythm1 = modeInfo.ThreeRhythmLead1;
                settings.ThreeRhythm2 = modeInfo.ThreeRhythmLead2;
                settings.ThreeRhythm3 = modeInfo.ThreeRhythmLead3;
                // Passing null asks GetWaveSettingInfo for wave settings independent of the ones
                // on screen.
                WaveSettings waveSettings = CommonFuns.GetWaveSettingInfo((WaveSettings)null);
                new Ecg.Report.FileExport(settings, waveSettings) { FontName = this.Font.Name }.DoExport(reportInfo, exportInfo, waveData, false);
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, "DoAutoExport", false);
            }
        }

        private void SetSampleSettings(SampleSettings settings)
        {
            // For this device type, changed communication mode or pace lead is sent to the device
            // as a command before the settings are swapped.
            if (CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_bluetoothDaq)
            {
                if (settings.DataCommMode != _sampleSettings.DataCommMode)
                {
                    // A mode change raises _dataChannelChanged, which leads to the close prompt
                    // below.
                    _dataChannelChanged = true;
                    string modeName = Enum.GetName(typeof(DataCommMode), settings.DataCommMode);
                    _rdc.SendCommand("#MODE=" + modeName + ";");
                }
                if (settings.PaceLeadIndex != _sampleSettings.PaceLeadIndex)
                {
                    string paceDetect = SysConstants.PACE_DETECT_MAP[settings.PaceLeadIndex];
                    _rdc.SendCommand("#PACE=" + paceDetect + ";");
                }
            }

            // With the same lead mode the on-screen wave settings carry over; a new lead mode uses
            // the wave settings that come with the new settings.
            if (settings.LeadMode == _sampleSettings.LeadMode)
            {
                _sampleSettings = settings;
                _sampleSettings.WaveSettingInfo = _waveSettings;
            }
            else
            {
                _sampleSettings = settings;
            }
            _waveSettings = (WaveSettings)_sampleSettings.WaveSettingInfo;

            // Choosing OK on a channel change closes the form instead of restarting; Cancel
            // restarts the stream with the new settings.
            if (_dataChannelChanged && CommonFuns.PromptMessage("The data channel has changed. Close this window?", 0, MessageBoxButtons.OKCancel, new object[0]) == DialogResult.OK)
            {
                this.Close();
                return;
            }
            refreshUI(false);
        }

        /// <summary>
        /// Only the designer container is disposed here; timer and images are handled in
        /// FormClosing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: a maximized 1167 x 714 form wired only to Load and FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1167, 714);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FormAcquisition";
            this.Text = "Acquisition";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAcquisition_FormClosing);
            this.Load += new System.EventHandler(this.FormAcquisition_Load);
            this.ResumeLayout(false);
        }
    }
}
