/*
 * Runs a live ECG acquisition window: it draws incoming lead waveforms on a grid, counts down a
 * sampling duration, and then turns the collected samples into a diagnosis, a saved record and a
 * report. The data source `_rdc` pushes frames into processWaveData, which renders each lead on
 * the canvas built for it by setLeadDataInfo and setCanvas. A one-second threading timer checks
 * the link, blinks the heart icon and drives the countdown. When the countdown and the buffered
 * data allow it, the timer parses `_acquiredData`, runs diagnosis, saves the result and opens the
 * report. Toolbar clicks switch between idle and acquiring by setting `_shouldAcquire` and the
 * disabled items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.DAL;
using Ecg.Report;
using Ecg.Sample.FuncForm;
using Fennemex.Utilities;
using Workstation.Base.ecg_algorithm;
using Newtonsoft.Json;
using Fennemex.Component;

namespace Ecg.Sample
{
    [ECG_SAMPLEING(true)]
    public class FCG_Sample : BaseDataSample
    {
        /// <summary>
        /// Background grid currently shown on picBoard; its image is disposed before each rebuild
        /// and when the form closes.
        /// </summary>
        private BackgroundGrid _backGridInfo;
        /// <summary>
        /// One entry per lead in `_sampleSettings.RelatedLeads`, in the same order, so
        /// processWaveData can pair lead i with entry i; it is also the lock object for rendering.
        /// </summary>
        private List<GraphicsInfo> _graphicsInfo;
        private ecgreport _patientInfo;
        /// <summary>
        /// Patient entered through the register dialog; startAcquisition clones it into
        /// `_patientInfo`, and when it is null a fresh record is made instead.
        /// </summary>
        private ecgreport _patientInfo_setup;
        /// <summary>
        /// Count of consecutive ticks with no data or a lost link; it is reset to zero as soon as
        /// data arrives again.
        /// </summary>
        private int _commTrialTimes;
        private System.Threading.Timer _timer;
        /// <summary>
        /// Seconds of data kept after a manual stop; it is nonzero only when stopAcquisition keeps
        /// the buffer.
        /// </summary>
        private int _actualDuration;
        /// <summary>
        /// Invoked after a save attempt in the timer, whether or not the save succeeded.
        /// </summary>
        public Action Callback;
        private IContainer components = null;

        public FCG_Sample()
        {
            InitializeComponent();
            // The title shows the configured device name; for the iMAC type it is replaced by the
            // localized gateway text.
            EcgDeviceType devType = CommonValues.EcgSettings.DeviceType;
            string devName = SysConstants.SampleDevices[devType];
            if (devType == EcgDeviceType.Device_iMAC)
            {
                //默认设备名称为网关型号
                devName = CommonValues.Langs["Gateway"];
            }
            this.Text = CommonValues.Langs["Ecg_Report"] + " - " + devName;
        }
        private void FCG_Sample_Load(object sender, EventArgs e)
        {
            try
            {
                // The timer is created stopped (infinite due time), and init starts it only when
                // communication is ready. It must exist before init runs, because init calls
                // `_timer.Change`.
                _timer = new System.Threading.Timer(timer_callback, null, Timeout.Infinite, 1000);
                init();

                loadEcgSettings();
                // The settings must be loaded first, since refreshUI reads the lead list, layout
                // and duration from them.
                refreshUI(true);
                this.Resize += FCG_Sample_Resize;

                // The countdown reads the remaining seconds from this Tag, starting at the full
                // sampling duration.
                lblDuration.Tag = _sampleSettings.SamplingDuration;
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, "FCG_Sample_Load", false);
            }
        }
        private void init()
        {
            _graphicsInfo = new List<GraphicsInfo>();
            // Placeholder patient with a timestamp pid, used until an acquisition starts or a
            // patient is registered.
            this._patientInfo = new ecgreport()
            {
                pid = DateTime.Now.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture),
                gender = "男",
                ageUnit = "岁",
                race = "岁",
                examinationCategory = 4
            };
            initCOMM();
            toolStrip1.ItemClicked += toolStrip1_ItemClicked;
            // Paper-speed menu: stores the speed from the item's Tag, moves the check mark to the
            // clicked item only, and redraws the board. The label is rebuilt with speed, gain and
            // layout text.
            btnPaper.DropDownItemClicked += delegate (object o, ToolStripItemClickedEventArgs args)
            {
                _waveSettings.ScanSpeed = Convert.ToSingle(args.ClickedItem.Tag);
                foreach (ToolStripItem item in btnPaper.DropDownItems)
                {
                    item.Image = null;
                }
                args.ClickedItem.Image = _checkImage;
                picBoard.Refresh();
                int layoutIndex = _waveSettings.GetLayoutIndex(_sampleSettings.LeadMode);
                lblSettingInfo.Text = SysConstants.PaperSpeeds[_waveSettings.ScanSpeed]
                    + "," + SysConstants.Gains[_waveSettings.Gain]
                    + "," + SysConstants.Layouts[layoutIndex];
            };
            // Gain menu, handled the same way as the paper-speed menu.
            btnGain.DropDownItemClicked += delegate (object o, ToolStripItemClickedEventArgs args)
            {
                _waveSettings.Gain = Convert.ToSingle(args.ClickedItem.Tag);
                foreach (ToolStripItem item in btnGain.DropDownItems)
                {
                    item.Image = null;
                }
                args.ClickedItem.Image = _checkImage;
                picBoard.Refresh();
                int layoutIndex = _waveSettings.GetLayoutIndex(_sampleSettings.LeadMode);
                lblSettingInfo.Text = SysConstants.PaperSpeeds[_waveSettings.ScanSpeed]
                    + "," + SysConstants.Gains[_waveSettings.Gain]
                    + "," + SysConstants.Layouts[layoutIndex];
            };
            // Without a ready link, the menus still work, but no data handler is attached and the
            // timer stays stopped.
            if (!_isCommReady)
                return;
            _rdc.DataOutput += processWaveData;
            _rdc.OutputStatusChanged += delegate (bool isReady)
            {
                // When output stops, pending render units are dropped, so stale segments are not
                // painted.
                if (!isReady)
                    picBoard.RenderInfo.Clear();
            };
            _timer.Change(0, 1000);
            // Short pause and message pump after starting the timer and before the data source
            // starts.
            Thread.Sleep(50);
            Application.DoEvents();
            _rdc.Start();
        }
        protected override void loadEcgSettings()
        {
            _sampleSettings = new SampleSettings()
            {
                LeadMode = 1,
                LeadSystem = Tissues.STANDARD,
                OutputPath = PubFuns.GetAbsolutePath("Outputs", true, true)
            };
            // Only a null WaveSettingInfo gets fresh wave settings with Layout_12 set to 5;
            // otherwise the instance already on the settings object is used as is.
            if(_sampleSettings.WaveSettingInfo == null)
            {
                _waveSettings = _sampleSettings.WaveSettingInfo = new WaveSettings();
                _sampleSettings.WaveSettingInfo.Layout_12 = 5;
            }
            else
            {
                _waveSettings = _sampleSettings.WaveSettingInfo;
            }
        }
        private void FCG_Sample_Resize(object sender, EventArgs e)
        {
            // Only a maximized window is repainted on resize; other sizes leave the board as it
            // was.
            if (this.WindowState != FormWindowState.Maximized)
                return;
            picBoard.Refresh();
        }
        private void FCG_Sample_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Releases the per-lead drawing resources and the shared grid bitmap before the form
            // goes away.
            CommonFuns.DeinitGraphicsInfo(_graphicsInfo);
            BackgroundGrid oriGrid = _backGridInfo;
            if (oriGrid != null)
            {
                Image oriBg = oriGrid.GridImage;
                if (oriBg != null) oriBg.Dispose();
            }
            System.Threading.Timer timer = _timer;
            if (timer != null)
                timer.Change(Timeout.Infinite, 1000);
            // Brief pause after stopping the timer, so a tick that is already running can finish
            // before disposal continues.
            Thread.Sleep(50);
        }

        # region UI处理
        private void refreshUI(bool resetData = false)
        {
            // The data source is stopped while the layout and canvases are rebuilt, then restarted
            // at the end, so no frame is rendered into a half-built layout.
            _rdc.Stop(false);
            resetWaveUI(resetData);
            setLeadDataInfo();
            Application.DoEvents();
            picBoard.Refresh();
            // Format places the number before the unit, for example "10" followed by the localized
            // seconds text.
            lblDuration.Text = string.Format("{1}{0}", this._langs["Second"], _sampleSettings.SamplingDuration);
            lblDuration.Tag = _sampleSettings.SamplingDuration;
            _rdc.Start();
        }
        protected override void resetWaveUI(bool resetAll = false)
        {
            // The base reset runs only on a full reset; the settings label is refreshed on every
            // call.
            if (resetAll)
                base.resetWaveUI(resetAll);
            lblSettingInfo.Text = SysConstants.PaperSpeeds[_waveSettings.ScanSpeed]
                + "," + SysConstants.Gains[_waveSettings.Gain];
        }

        private void setLeadDataInfo()
        {
            // Old lead labels and canvases are removed before the new layout is built, so repeated
            // calls do not stack controls.
            picBoard.Controls.Clear();
            CommonFuns.DeinitGraphicsInfo(_graphicsInfo);

            int leadCountInRow;
            int rows;
            int leadCountInCol;
            // The tuple gives the leads per column, the number of columns (which divides the
            // width) and the count of full-width rows below the grid.
            Tuple<int, int, int> tuple = CommonFuns.GetLayoutTuple(_waveSettings.GetLayoutIndex(_sampleSettings.LeadMode));
            leadCountInRow = tuple.Item1;
            rows = tuple.Item2;
            leadCountInCol = tuple.Item3;

            int width = picBoard.Width / rows;   //每个图的宽度
            int height = picBoard.Height / (leadCountInRow + leadCountInCol);

            int dataCol = 0;
            int dataRow = 0;

            // Leads fill a column from top to bottom, then move to the next column; once every
            // column is full, later leads get full-width rows. For example, with (3, 4, 1) and 13
            // leads, leads 1 to 12 form a 3-by-4 grid and lead 13 spans the width on row 3.
            foreach (Lead lead in _sampleSettings.RelatedLeads)
            {
                bool appendRow = dataRow < leadCountInRow;
                GraphicsInfo info = new GraphicsInfo() { LeadIndex = lead.Index };
                info.Rect = new Rectangle(dataCol * width, dataRow * height, appendRow ? width : picBoard.Width, height);
                _graphicsInfo.Add(info);
                if (!appendRow)
                {
                    dataCol = 0;
                    dataRow++;
                }
                else if (dataRow >= leadCountInRow - 1)
                {
                    if (dataCol >= rows - 1)
                    {
                        dataRow++;
                        dataCol = 0;
                    }
                    else
                    {
                        dataCol++;
                        dataRow = 0;
                    }
                }
                else
                {
                    dataRow++;
                }
            }

            setCanvas();
        }

        private void setCanvas()
        {
            // With no leads laid out, the previous grid is kept and no canvases are created.
            if (_graphicsInfo.Count <= 0)
                return;
            BackgroundGrid oriGrid = _backGridInfo;
            if (oriGrid != null)
            {
                Image oriBg = oriGrid.GridImage;
                if (oriBg != null) oriBg.Dispose();
            }

            Bitmap gridImg;
            List<GridMark> XMarkList, YMarkList;
            int optimumHV;

            gridImg = EcgCanvas.DrawGridLines(picBoard.Width, picBoard.Height, out XMarkList, out YMarkList, false);

            //背景网格
            BackgroundGrid backGridInfo = new BackgroundGrid();
            backGridInfo.GridImage = gridImg;
            backGridInfo.XMarkList = XMarkList;
            backGridInfo.YMarkList = YMarkList;
            _backGridInfo = backGridInfo;

            picBoard.BackgroundImage = gridImg;
            picBoard.GridInfo = _backGridInfo;
            // Vertical scale in pixels for each canvas, from channel width times gain times the
            // pixel scale constant.
            optimumHV = Convert.ToInt32(_waveSettings.ChannelWidth * _waveSettings.Gain * SysConstants.PIX_SCALE);

            List<EcgCanvas> canvasList = new List<EcgCanvas>();
            foreach (var gInfo in _graphicsInfo)
            {
                // First throws if no related lead has this index. Here each entry was built from
                // RelatedLeads, so a match exists.
                Lead curLead = _sampleSettings.RelatedLeads.First(o => o.Index == gInfo.LeadIndex);
                Rectangle rect = gInfo.Rect;
                Bitmap bmp = new Bitmap(rect.Width, rect.Height);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // Each canvas gets its own copy of the part of the full grid under its
                    // rectangle, so it can repaint its background locally.
                    g.DrawImage(gridImg, 0, 0, rect, GraphicsUnit.Pixel);
                }
                Label lbl = new Label();
                lbl.AutoSize = true;
                gInfo.LeadNameLabel = lbl;
                gInfo.LeadNameLabel.ForeColor = Color.White;
                gInfo.LeadNameLabel.Text = curLead.RealName;
                // The label sits 15% down the cell, minus 10 px, but never above the cell top. For
                // a cell at Y=100 with height 200, it lands at 100+30-10 = 120.
                gInfo.LeadNameLabel.Location = new Point(rect.X+3, Math.Max(rect.Top, (int)(rect.Y + rect.Height * 0.15 - 10)));

                picBoard.Controls.Add(gInfo.LeadNameLabel);

                EcgCanvas canvas = new EcgCanvas(curLead, rect.Width, rect.Height, optimumHV, rect.Location);
                canvas.BaseGridInfo = _backGridInfo;
                canvas.BaseGridImage = bmp;
                canvas.BackColor = picBoard.BackColor;
                canvas.DeviceType = CommonValues.EcgSettings.DeviceType;
                gInfo.Canvas = canvas;
                canvasList.Add(canvas);
            }
            picBoard.ResetCanvases(canvasList);
        }
        private void processWaveData(EcgDataElement dataInfo)
        {
            try
            {
                // Frames may arrive off the UI thread, so all rendering is marshalled to the
                // form's thread.
                CommonFuns.InvokeIfRequired(this, delegate
                {
                    lock (_graphicsInfo) //只有一个连接，会发送多次命令，因此会有竞争。容易发生参数错误（一个数据个数错误大批量错误），需要加锁
                    {
                        picBoard.RenderInfo.Clear();
                        List<Lead> leadOrder = _sampleSettings.RelatedLeads;
                        // Leads are walked in RelatedLeads order, and _graphicsInfo[i] matches
                        // leadOrder[i] because setLeadDataInfo added them in that order.
                        for (int i = 0; i < leadOrder.Count; i++)
                        {
                            // Disposal ends the whole frame; a missing handle only skips this
                            // lead.
                            if (_isDisposing || this.Disposing || this.IsDisposed)
                                return;
                            if (!this.IsHandleCreated)
                                continue;
                            // Only the last two decimal digits are used as the data key; for
                            // example, lead index 105 looks up key 5.
                            int leadIndex = leadOrder[i].Index % 100;
                            if(dataInfo.LeadData.ContainsKey(leadIndex) == false)
                                continue;
                            PointD[] data = dataInfo.LeadData[leadIndex].ToArray();
                            if (data.Length == 0)
                                continue;
                            GraphicsInfo gInfo = _graphicsInfo[i];
                            gInfo.DataList = data;
                            RenderUnitInfo renderUnitInfo = gInfo.Canvas.RenderNext(gInfo.DataList, _waveSettings.Gain, _waveSettings.ScanSpeed, out bool bOutofQueue,
                                dataInfo.LeadStatus[leadIndex], false);
                            // The canvas reports that its queue ran dry, so the data source's
                            // pending output is cleared.
                            if (bOutofQueue)  //队列里面无数据
                            {
                                _rdc.ClearDataOutput();
                            }
                            // A null render unit resets every canvas and drops the rest of this
                            // frame, so lanes restart together.
                            if (renderUnitInfo == null)
                            {
                                picBoard.RenderInfo.Clear();
                                foreach (GraphicsInfo info in _graphicsInfo)
                                {
                                    info.Canvas.Reset();
                                }
                                return;
                            }
                            Rectangle clientRect = renderUnitInfo.ClientRect;
                            int startX = clientRect.Left + gInfo.Rect.Left;
                            int startY = clientRect.Top + gInfo.Rect.Top;
                            // The repaint area is widened by 10 px past the new segment, unless
                            // that would cross the cell's right edge, in which case the exact
                            // width is used.
                            int width = clientRect.Width + 10;
                            if (startX + width > gInfo.Rect.Right)
                                width = clientRect.Width;
                            Rectangle rect = new Rectangle(startX, startY, width, clientRect.Height);
                            renderUnitInfo.LeadStatus = dataInfo.LeadStatus[leadIndex];
                            // The lead status flag turns the lead name red while it is set and
                            // white again once it clears; the color is only changed when it
                            // differs.
                            if (renderUnitInfo.LeadStatus)
                            {
                                if (gInfo.LeadNameLabel.ForeColor == Color.White)
                                    gInfo.LeadNameLabel.ForeColor = Color.Red;
                            }
                            else if (gInfo.LeadNameLabel.ForeColor == Color.Red)
                            {
                                gInfo.LeadNameLabel.ForeColor = Color.White;
                            }
                            picBoard.RenderInfo.Add(renderUnitInfo);
                            picBoard.Invalidate(rect);
                        }
                        // The invalidated areas of every lead are painted in one synchronous pass.
                        picBoard.Update();
                    }
                    // A heart rate of zero or less shows as "--", which the timer then treats as
                    // no rate and stops the icon blinking.
                    lblHR.Text = dataInfo.HR <= 0 ? "--" : dataInfo.HR.ToString();
                });
            }
            catch (Exception) { }

        }
        # endregion

        # region 病人数据
        private void startAcquisition()
        {
            // The buffer is cleared first, so the countdown only measures samples collected from
            // this start.
            _acquiredData.Clear();
            _shouldAcquire = true;
            _actualDuration = 0;
            toolStrip1.DisabledItems.Clear();
            // Every toolbar item except Stop is disabled during acquisition.
            foreach (ToolStripItem item in toolStrip1.Items)
            {
                if (item.Name.Equals("btnStop"))
                    continue;
                toolStrip1.DisabledItems.Add(item.Name);
            }

            if (_patientInfo_setup == null)
            {
                this._patientInfo = new ecgreport()
                {
                    pid = DateTime.Now.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture),
                    gender = "男",
                    ageUnit = "岁",
                    race = "岁",
                    examinationCategory = 4
                };
            }
            else
            {
                // A registered patient is cloned, so edits made during saving do not change the
                // registered copy used by later runs.
                this._patientInfo = PubFuns.CloneObject(_patientInfo_setup);
            }
            // The patient for this run is published as the last sampling record before the
            // countdown starts.
            FennemexApp.LastSamplingRecord = _patientInfo;
            showPatientInfo(_patientInfo);

            lblDuration.Tag = _sampleSettings.SamplingDuration;
            lblDuration.Text = string.Format("{1}{0}", this._langs["Second"], _sampleSettings.SamplingDuration);
            lblDuration.Visible = true;
        }
        private void stopAcquisition(bool isAbort = true)
        {
            // 190000 equals the length the timer computes for a 10-second duration (10 * 1000 *
            // 19), so shorter buffers are never kept on a stop.
            const int minimumTime = 190000;
            // Acquisition stops first, so the timer will not save anything unless the branch below
            // turns it back on.
            _shouldAcquire = false;
            CommonFuns.InvokeIfRequired(this, delegate
            {
                toolStrip1.DisabledItems.Clear();
                toolStrip1.DisabledItems.Add("btnStop");
                lblPID.Visible = false;
                lblDuration.Visible = false;
            });
            // An abort only restores the toolbar and hides the labels; the buffered data is not
            // used.
            if (isAbort)
                return;
            if (_acquiredData.Count < minimumTime)
                return;
            if (CommonValues.IsReserveDataWhenStop)
            {
                // Whole seconds held in the buffer; for example, 200000 samples gives 10, and the
                // timer then copies 10 * 19000 = 190000 samples. Setting `_shouldAcquire` again
                // lets the next tick save this shorter recording.
                _actualDuration = _acquiredData.Count / 19000;
                _shouldAcquire = true;
            }
        }
        private void showPatientInfo(ecgreport patInfo)
        {
            int? age = patInfo.age;
            string ageStr = "";
            // With no age, the age part is empty, so the label shows the pid and name around an
            // empty middle field.
            if (age != null)
                ageStr = age.ToString() + CommonFuns.GetAgeUnits(patInfo.ageUnit, age.ToString());
            lblPID.Text = string.Join(" ", patInfo.pid, ageStr, patInfo.name);
            lblPID.Visible = true;
        }
        #endregion

        # region 设置

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                string name = e.ClickedItem.Name;
                if (name == "btnPatient")
                {
                    PatientRegister reg = new PatientRegister();
                    reg.ShowDialogEx(this, false, false);
                    // A cancelled dialog leaves the previously registered patient in place.
                    if (reg.DialogResult != DialogResult.OK) return;
                    _patientInfo_setup = reg.PatientInfo;
                    _patientInfo_setup.examinationCategory = 4;
                    showPatientInfo(_patientInfo_setup);
                }
                else if (name == "btnAcquisition")
                {
                    startAcquisition();
                }
                else if (name == "btnStop")
                {
                    stopAcquisition(false);
                }
                else if (name == "btnExit")
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, "toolStrip1_ItemClicked", false);
                CommonFuns.PromptError(this, ex.Message, "", false);
            }
        }

        # endregion

        # region 连接状态相关
        /// <summary>
        /// 检查连接状态处理函数（每 1 s 检查一次）
        /// </summary>
        /// <param name="state"></param>
        private void timer_callback(object state)
        {
            // Counts consecutive seconds with a lost link or no data received; any tick with data
            // resets it.
            if (_rdc.IsDisconnected || _receivesInInterval == 0)
                _commTrialTimes++;
            else
                _commTrialTimes = 0;

            CommonFuns.InvokeIfRequired(this, delegate
            {
                // The warning fires once, on exactly the tenth silent second, and then closes the
                // form. The text depends on the device type; other types get an empty message.
                if (_commTrialTimes == 10)
                {
                    string msg = "";
                    if (CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_iMAC)
                    {
                        msg = _langs["Ecg_NoConnection_Warning0"];
                        msg = msg + Environment.NewLine + "1. " + _langs["Ecg_NoConnection_Warning1"];
                        msg = msg + Environment.NewLine + "2. " + _langs["Ecg_NoConnection_Warning2"];
                    }
                    else if (CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_bluetoothDaq)
                    {
                        msg = _langs["Ecg_DeviceDisconnect"];
                        msg = msg + Environment.NewLine + "1. " + _langs["Ecg_DeviceDisconnect_WarningMsg"];
                        msg = msg + Environment.NewLine + "2. " + _langs["Ecg_DeviceDisconnect_WarningMsg2"];
                    }
                    CommonFuns.PromptError(this, msg, this.Text, true);
                    this.Close();
                }
                // The heart icon toggles each second only while the label holds a positive rate,
                // so it blinks at 1 Hz.
                if (!int.TryParse(lblHR.Text, out int heartRate) || heartRate <= 0)
                    return;
                picHeart.Visible = !picHeart.Visible;
            });

            if (_shouldAcquire)
            {
                bool timerIsStopped = false;
                int tortefenSaved = -1;
                CommonFuns.InvokeIfRequired(this, delegate
                {
                    // The countdown only advances on ticks that received data, so gaps in the
                    // signal stretch the wall-clock time.
                    int dur = Convert.ToInt32(lblDuration.Tag);
                    if (_receivesInInterval > 0 && dur > 0)
                    {
                        dur = dur - 1;
                        lblDuration.Tag = dur;
                        lblDuration.Text = string.Format("{1}{0}", this._langs["Second"], dur);
                    }
                    try
                    {
                        if (_rdc.IsDisconnected || _receivesInInterval <= 0)
                            return;

                        int zqSamplingDurationInSecond = 0;
                        int dataLen = 0;
                        // At zero, the full duration is saved, but only once the buffer holds
                        // seconds * 19000 samples; until then the tick is skipped. For example, 10
                        // s needs 190000 samples.
                        if (dur == 0)
                        {
                            zqSamplingDurationInSecond = _sampleSettings.SamplingDuration;
                            dataLen = zqSamplingDurationInSecond * 1000 * 19;
                            if (_acquiredData.Count < dataLen)
                            {
                                _receivesInInterval = 0;
                                return;
                            }
                        }
                        else if (_actualDuration > 0)
                        {
                            zqSamplingDurationInSecond = _actualDuration;
                            dataLen = zqSamplingDurationInSecond * 1000 * 19;
                        }
                        if (zqSamplingDurationInSecond <= 0)
                            return;

                        int[] shortdata = new int[dataLen];
                        // Only the first dataLen samples are used, even if the buffer holds more.
                        _acquiredData.CopyTo(0, shortdata, 0, shortdata.Length);

                        // Acquisition is ended before the slow steps, so later ticks do not start
                        // a second save.
                        stopAcquisition(true);

                        var leadOrder = _sampleSettings.RelatedRawLeads.ToArray();
                        short[] zqData = new short[dataLen];
                        Dictionary<int, Fennemex.Common.PointD[]> waveform = TORTEFENParseUtils.GetLeadWaveData(shortdata, zqData, leadOrder, true);
                        // The timer is paused during diagnosis, saving and report display; the
                        // finally block restarts it only if the save failed.
                        timerIsStopped = _timer.Change(Timeout.Infinite, 1000);
                        // The id is reset to zero before diagnosis and the database save.
                        _patientInfo.id = 0;

                        Workstation.Base.ecg_algorithm.ECG_diagnose.DiagResultInfo resultInfo;
                        Workstation.Base.EcgSample.DoDiagnosis(_patientInfo, _sampleSettings, waveform, out resultInfo, zqSamplingDurationInSecond);
                        Fennemex.DAL.ecgdiagnosis diaginfo =
                                Workstation.Base.EcgSample.SaveSampleInfoToDB(_patientInfo, _sampleSettings, _waveSettings, resultInfo);

                        tortefenSaved = Workstation.Base.AppCode.SaveToTortefen(_sampleSettings, _patientInfo, diaginfo, zqData, zqSamplingDurationInSecond);
                        // A nonzero result means the save failed: the error is shown, a new
                        // timestamp pid is set, and acquisition resumes with the data already
                        // buffered.
                        if (tortefenSaved != 0)
                        {
                            CommonFuns.PromptError(this, "Failed to save the ECG data.", this.Text, true);
                            _patientInfo.pid = DateTime.Now.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture);
                            _shouldAcquire = true;
                        }
                        else
                        {
                            PropertyReportInfo propertyInfo = Workstation.Base.AppCode.GetPropertyInfo(_patientInfo, diaginfo);
                            // The category is forced to 4, and its display text is looked up from
                            // that value.
                            propertyInfo.ExaminationCategory = 4;//默认结果
                            propertyInfo.ExaminationCategoryStr = Fennemex.Common.SysConstants.EcgTypes[propertyInfo.ExaminationCategory];
                            propertyInfo.ExaminationItem = _patientInfo.examinationItem.Value;
                            propertyInfo.LeadSystem = Fennemex.Common.SysConstants.LeadSystems[_sampleSettings.LeadSystem];
                            propertyInfo.AcquisitionDurationVal = zqSamplingDurationInSecond;
                            // Each filter setting of zero shows as "not declared"; any other value
                            // is shown with the localized unit.
                            propertyInfo.Frequency = CommonValues.EcgSettings.EcgFrequency == 0 ? this._langs["NotDeclare"] : (CommonValues.EcgSettings.EcgFrequency + " " + this._langs["UniqueFreqValue"]);
                            propertyInfo.BaseLine = CommonValues.EcgSettings.EcgBaselineDrift == 0f ? this._langs["NotDeclare"] : (CommonValues.EcgSettings.EcgBaselineDrift + " " + this._langs["UniqueFreqValue"]);
                            propertyInfo.Myoelect = CommonValues.EcgSettings.EcgEMG == 0 ? this._langs["NotDeclare"] : (CommonValues.EcgSettings.EcgEMG + " " + this._langs["UniqueFreqValue"]);

                            propertyInfo.EcgFileInfo.Waveform = waveform;

                            browse_fcg report_form = new Ecg.Report.browse_fcg(propertyInfo, diaginfo.diagnosticResult, waveform, _sampleSettings);
                            report_form.ExportInfo = EcgSample.GetExportReport(propertyInfo, diaginfo, _patientInfo.examinationTime, zqSamplingDurationInSecond);

                            //记录日志 记录完整入口信息
                            string logCtx = JsonConvert.SerializeObject(new
                            {
                                pid = _patientInfo.pid,
                                leadMode = SysConstants.LeadModes[_sampleSettings.LeadMode],
                                leadSystem = SysConstants.LeadSystems[_sampleSettings.LeadSystem],
                                fileNames = System.IO.Path.Combine(_patientInfo.filePath, _patientInfo.fileName)
                            });
                            string logTitle = this._langs["LogSample"] + " - " + this._langs["LogReport"]
                                + this._langs["LogPatient"] + " " + _patientInfo.pid;
                            log.logParam(logTitle, logCtx, "", zqSamplingDurationInSecond * 1000, user.Loginer.username,
                                this._langs["LogSave"], "", "ECG-FCG报告录入", "FCG 报告闪报");

                            // The sampling form is hidden and closed before the report opens
                            // modally, owned by this form's owner.
                            this.Hide();
                            this.Close();
                            report_form.ShowDialogEx(this.Owner, false, false);
                        }
                        System.Action callback = Callback;
                        if (callback != null)
                            callback();
                    }
                    catch (Exception ex)
                    {
                        Logger.CreateLog(ex, "FCG_SAMPLE_timer_Tick", false);
                    }
                    finally
                    {
                        // The timer is restarted after a failed save, and also after an exception
                        // thrown once the timer was stopped (the result is still -1 then), so
                        // monitoring continues.
                        if (timerIsStopped && tortefenSaved != 0)
                        {
                            _timer.Change(0, 1000);
                        }
                    }
                });
            }
            // The receive count is cleared on every tick, so the next tick sees only data that
            // arrived after this point.
            _receivesInInterval = 0;
        }
        # endregion

        protected override void Dispose(bool disposing)
        {
            // The component container is disposed only on an explicit dispose, then the base form
            // cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout is set for a 1123 by 685 client area that opens maximized, and the Load and
        /// FormClosing handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FCG_Sample
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1123, 685);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FCG_Sample";
            this.Text = "FCG_Sample";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FCG_Sample_FormClosing);
            this.Load += new System.EventHandler(this.FCG_Sample_Load);
            this.ResumeLayout(false);
        }
    }
}
