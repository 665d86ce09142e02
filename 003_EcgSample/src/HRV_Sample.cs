/*
 * Runs a live ECG acquisition window: lead data from the receiver is drawn on one canvas per lead,
 * while a one-second timer counts down the sampling time and tracks the connection. Once enough
 * values are buffered, the timer callback copies them, runs the diagnosis, saves the record and
 * its file, and replaces this form with a report form. setLeadDataInfo lays out the regions and
 * setCanvas then builds the canvases for them. _graphicsInfo and _sampleSettings.RelatedLeads must
 * stay in the same order, because processWaveData and the lead dropdown index both lists by one
 * position. The timer has to exist before init enables it, and the timer and data callbacks hand
 * their UI work to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Fennemex.DAL;
using Workstation.Base;
using Fennemex.Common;
using Workstation.Base.comm;
using ecg_algorithm = Workstation.Base.ecg_algorithm;
using System.Globalization;
using Fennemex.Utilities;
using System.Security.Permissions;
using System.ComponentModel;
using Ecg.Report;
using Ecg.Sample.FuncForm;
using Newtonsoft.Json;
using Fennemex.Component;

namespace Ecg.Sample
{
    [ECG_SAMPLEING(true)]
    public class HRV_Sample : BaseDataSample
    {
        /// <summary>
        /// Grid background shared by the board and every lead canvas; its image is disposed and
        /// replaced whenever the canvases are rebuilt, and again on close.
        /// </summary>
        private BackgroundGrid _backGridInfo;
        /// <summary>
        /// One entry per lead, in the same order as _sampleSettings.RelatedLeads, holding its
        /// screen rectangle, name label and canvas; it also serves as the lock object while a batch
        /// of data is rendered.
        /// </summary>
        private List<GraphicsInfo> _graphicsInfo;
        /// <summary>
        /// Record for the current acquisition; it is rebuilt on each start, either as a fresh
        /// default or as a clone of _patientInfo_setup.
        /// </summary>
        private ecgreport _patientInfo;
        /// <summary>
        /// Patient entered through the register dialog, kept as a template and only copied, so
        /// changes made during saving never reach it.
        /// </summary>
        private ecgreport _patientInfo_setup;
        private int _curLead = 0;//当前显示全局EcgCanvas容器的索引
        /// <summary>
        /// Counts consecutive timer ticks with no connection or no received data; any tick with
        /// data resets it to 0.
        /// </summary>
        private int _commTrialTimes = 0;
        private System.Threading.Timer _timer;  // 处理通讯分析数据用的定时器
        /// <summary>
        /// Whole seconds kept when acquisition is stopped early; 0 means the timer waits for the
        /// full SamplingDuration.
        /// </summary>
        private int _actualDuration;
        /// <summary>
        /// Invoked on the UI thread after a finished acquisition has been processed, whether or not
        /// the file save succeeded.
        /// </summary>
        public System.Action Callback;
        private IContainer components;

        public HRV_Sample()
        {
            InitializeComponent();

            // The title joins a language entry with the device name, or with a fixed
            // remote-sampling entry for Device_iMAC.
            Text = CommonValues.Langs["DiagRes"] + "-" + (CommonValues.EcgSettings.DeviceType != EcgDeviceType.Device_iMAC ? SysConstants.SampleDevices[CommonValues.EcgSettings.DeviceType] : CommonValues.Langs["RemoteSampleECG25"]);
        }

        #region 事件处理

        private void HRV_Sample_Load(object sender, EventArgs e)
        {
            try
            {
                // Due time -1 creates the timer disabled; it must exist before init, which starts
                // it with Change(0, 1000) once communication is ready.
                this._timer = new System.Threading.Timer(timer_callback, null, -1, 1000);

                // Order matters: init opens communication, loadEcgSettings supplies the settings
                // that refreshUI reads, and refreshUI builds the canvases.
                init();
                loadEcgSettings();
                refreshUI(true);
                lblDuration.Tag = _sampleSettings.SamplingDuration;
                this.Resize += new EventHandler(HRV_Sample_Resize);
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, "Load", false);
            }
        }

        void HRV_Sample_Resize(object sender, EventArgs e)
        {
            // Repaint only in the maximized state.
            if (WindowState == FormWindowState.Maximized)
                picBoard.Refresh();
        }

        private void FCG_Sample_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Teardown releases the per-lead graphics, disposes the grid bitmap and disables the
            // timer; Change(-1, ...) stops future ticks but does not end a callback already
            // running.
            CommonFuns.DeinitGraphicsInfo(_graphicsInfo);

            var old = _backGridInfo;

            if (old != null)
            {
                var image = old.GridImage;

                if (image != null)
                {
                    image.Dispose();
                }
            }

            if (_timer != null)
            {
                _timer.Change(-1, 1000);
            }

            Thread.Sleep(50);
        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                string name = e.ClickedItem.Name;

                switch (name)
                {
                    case "btnPatient":
                        {
                            // The register dialog is modal; its patient is stored only as a
                            // template and shows up in a recording at the next start.
                            PatientRegister patForm = new PatientRegister();
                            patForm.ShowDialogEx(this, false, false);
                            if (patForm.DialogResult == DialogResult.OK)
                            {
                                _patientInfo_setup = patForm.PatientInfo;
                                // Category 6 matches the default record built in init and
                                // startAcquisition.
                                _patientInfo_setup.examinationCategory = 6;
                                showPatientInfo(_patientInfo_setup);
                            }
                        }
                        break;
                    case "btnAcquisition":
                        // Start clears the buffer and arms the countdown; the save itself happens
                        // later, in timer_callback.
                        startAcquisition();
                        break;
                    case "btnStop":
                        // false means a user stop: data already buffered may still be kept and
                        // saved (see stopAcquisition).
                        stopAcquisition(false);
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
                Logger.CreateLog(ex, "Load", false);
                CommonFuns.PromptError(this, ex.Message, "", false);
            }
        }

        #endregion 事件处理

        #region 功能函数

        /// <summary>
        /// Runs once per second on a thread-pool thread. It updates the no-data counter, asks the
        /// UI thread to check the connection, and while acquiring moves the countdown and, at its
        /// end, processes the buffer. _receivesInInterval is zeroed at the end of every tick, so
        /// each tick only sees data received since the previous one.
        /// </summary>
        private void timer_callback(object state)
        {
            if (_rdc.IsDisconnected || _receivesInInterval == 0)
            {
                _commTrialTimes++;
            }
            else
            {
                _commTrialTimes = 0;
            }

            CommonFuns.InvokeIfRequired(this, checkCommStatus);

            if (_shouldAcquire)
            {
                // Set only when this tick disables the timer; the finally block re-enables it when
                // saving did not succeed.
                bool timerIsStopped = false;
                int tortefenSaved = -1;

                CommonFuns.InvokeIfRequired(this, () =>
                {
                    int seconds = Convert.ToInt32(lblDuration.Tag);

                    // The countdown only moves on ticks where data arrived, so a stalled
                    // connection pauses it instead of using up the recording time.
                    if (_receivesInInterval > 0 && seconds > 0)
                    {
                        lblDuration.Tag = (--seconds);
                        lblDuration.Text = string.Format("{0}{1}s", _langs["T_46"], seconds);
                    }

                    try
                    {
                        // Without fresh data nothing is processed this tick, even when the
                        // countdown has reached 0.
                        if (_rdc.IsDisconnected || _receivesInInterval <= 0)
                            return;

                        int duration = 0;
                        int bufferLen = 0;

                        // Full-length path: bufferLen is 1000 frames of 19 values per second, so
                        // the default 300 s gives 300 * 1000 * 19 = 5,700,000 values. If fewer
                        // have arrived, the tick returns and the next tick tries again, since the
                        // countdown stays at 0.
                        if (seconds == 0)
                        {
                            duration = _sampleSettings.SamplingDuration;
                            bufferLen = duration * 1000 * 19;

                            if (_acquiredData.Count < bufferLen)
                            {
                                _receivesInInterval = 0;
                                return;
                            }
                        }
                        else if (_actualDuration > 0)
                        {
                            duration = _actualDuration;
                            bufferLen = duration * 1000 * 19;
                        }

                        if (duration <= 0)
                            return;

                        // The data is copied out before stopAcquisition(true) clears the flag, so
                        // later receptions cannot change what is analysed.
                        var data = new int[bufferLen];

                        _acquiredData.CopyTo(0, data, 0, data.Length);

                        stopAcquisition(true);

                        var bufferData = new short[bufferLen];

                        int waveLayout = _waveSettings.GetLayoutIndex(_sampleSettings.LeadMode);
                        var leads = CommonFuns.GetRelatedLeads(_sampleSettings.LeadMode, _sampleSettings.LeadSystem, waveLayout, _sampleSettings.SingleRhythm, _sampleSettings.ThreeRhythm1, _sampleSettings.ThreeRhythm2, _sampleSettings.ThreeRhythm3, false, true).ToArray();

                        // Splits the interleaved buffer into per-lead point arrays keyed by lead
                        // number, and fills bufferData with the short values that are saved to the
                        // file.
                        Dictionary<int, PointD[]> waveform = TORTEFENParseUtils.GetLeadWaveData(data, bufferData, leads, true);

                        //停止计时器
                        timerIsStopped = _timer.Change(-1, 1000);

                        // The report lead is whichever lead the dropdown last selected; Index %
                        // 100 gives the same key used in the waveform dictionary, so an Index of
                        // 107 gives 7.
                        _sampleSettings.SingleRhythm = _sampleSettings.RelatedLeads[_curLead].Index % 100;
                        // id 0 lets SaveSampleInfoToDB treat the record as new.
                        _patientInfo.id = 0;

                        ecg_algorithm.ECG_diagnose.DiagResultInfo diagResult = null;
                        EcgSample.DoDiagnosis(_patientInfo, _sampleSettings, waveform, out diagResult, duration);

                        ecgdiagnosis diagnosis = EcgSample.SaveSampleInfoToDB(_patientInfo, _sampleSettings, _waveSettings, diagResult);

                        var medians = new List<short>();

                        // bufferData holds 19 values per frame, so stepping by 19 visits one frame
                        // at a time. Offset 1 plus the lead number picks the selected lead from
                        // that frame. For example, with lead 2 the loop reads indices 3, 22,
                        // 41 and so on. The number of medians is bufferLen / 19.
                        for (int index = 0; index < bufferData.Length; index += 19)
                        {
                            medians.Add(bufferData[index + 1 + _sampleSettings.SingleRhythm]);
                        }

                        //存储zqecg档案
                        tortefenSaved = AppCode.SaveToTortefen(_sampleSettings, _patientInfo, diagnosis, bufferData, duration);

                        if (tortefenSaved == 0)
                        {
                            PropertyReportInfo property = AppCode.GetPropertyInfo(_patientInfo, diagnosis);

                            property.ExaminationItem = _patientInfo.examinationItem.Value;
                            property.LeadSystem = SysConstants.LeadSystems[_sampleSettings.LeadSystem];
                            property.AcquisitionDurationVal = duration;
                            // Each filter setting shows one language entry when it is 0, otherwise
                            // the value followed by "Hz" and a second entry.
                            property.Frequency = CommonValues.EcgSettings.EcgFrequency == 0 ? _langs["T_261"] : (CommonValues.EcgSettings.EcgFrequency + "Hz" + _langs["T_263"]);
                            property.BaseLine = CommonValues.EcgSettings.EcgBaselineDrift == 0 ? _langs["T_261"] : (CommonValues.EcgSettings.EcgBaselineDrift + "Hz" + _langs["T_263"]);
                            property.Myoelect = CommonValues.EcgSettings.EcgEMG == 0 ? _langs["T_261"] : (CommonValues.EcgSettings.EcgEMG + "Hz" + _langs["T_263"]);
                            property.EcgFileInfo.Waveform = waveform;

                            // The report receives only the selected lead's waveform; the full set
                            // goes through property.EcgFileInfo.
                            var rData = new Dictionary<int, PointD[]> { { _sampleSettings.SingleRhythm, waveform[_sampleSettings.SingleRhythm] } };

                            Ecg.Report.browse_hrv frm = new Report.browse_hrv(property, diagnosis.diagnosticResult, rData, _sampleSettings);

                            frm.ExportInfo = EcgSample.GetExportReport(property, diagnosis, _patientInfo.examinationTime, duration);

                            string pathInfos = JsonConvert.SerializeObject(new
                            {
                                pid = _patientInfo.pid,
                                leadMode = SysConstants.LeadModes[_sampleSettings.LeadMode],
                                leadSystem = SysConstants.LeadSystems[_sampleSettings.LeadSystem],
                                path = Path.Combine(_patientInfo.filePath, _patientInfo.fileName)
                            });

                            log.logParam(_langs["T_4374"] + "-" + _langs["T_4212"] + _langs["T_4222"] + "Hz" + _patientInfo.pid,
                                pathInfos, "", duration * 1000, user.Loginer.username, _langs["T_4230"], "", "T_4238", "T_4250");

                            // This form closes before the report opens, with the report owned by
                            // this form's owner; closing runs FCG_Sample_FormClosing, which
                            // disables the timer and releases the canvases.
                            this.Hide();
                            this.Close();

                            frm.ShowDialogEx(this.Owner, false, false);
                        }
                        else
                        {
                            // On a failed save a new timestamp pid is issued and the acquiring
                            // flag is raised again, so following ticks process the same buffer
                            // once more under the new id.
                            CommonFuns.PromptError(this, "T_4262", this.Text, true);
                            _patientInfo.pid = DateTime.Now.ToString("yyyyMMddHHmmssffffff", CultureInfo.InvariantCulture);
                            _shouldAcquire = true;
                        }

                        if (Callback != null)
                            Callback();
                    }
                    catch (Exception ex)
                    {
                        Logger.CreateLog(ex, "Load", false);
                    }
                    finally
                    {
                        // A finished save leaves the timer off; any other outcome, including an
                        // exception before the save (tortefenSaved is still -1), turns it back on.
                        if (timerIsStopped)
                        {
                            if (tortefenSaved != 0)
                                _timer.Change(0, 1000);
                        }
                    }
                });
            }

            _receivesInInterval = 0;
        }

        /// <summary>
        /// 通讯中断时提示并关闭窗口，有心率时闪烁心跳图标
        /// </summary>
        private void checkCommStatus()
        {
            // The test is for exactly 10, so the prompt appears once, after ten silent ticks in a
            // row, and the form then closes. Device types other than the two listed leave the
            // message empty.
            if (_commTrialTimes == 10)
            {
                string str = string.Empty;

                if (CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_iMAC)
                {
                    str = _langs["T_516"];
                    str += Environment.NewLine + "T_560" + _langs["T_570"];
                    str += Environment.NewLine + "T_606" + _langs["T_616"];
                }
                else if (CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_wifiDaq)
                {
                    str = _langs["T_628"];
                    str += Environment.NewLine + "T_560" + _langs["T_666"];
                    str += Environment.NewLine + "T_606" + _langs["T_688"];
                }

                CommonFuns.PromptError(this, str, this.Text, true);
                this.Close();
            }

            int heartRate;
            // Runs every tick, so the icon blinks at one toggle per second while a positive rate
            // is shown; "--" fails to parse and stops the blinking.
            if (int.TryParse(lblHR.Text, out heartRate) && heartRate > 0)
                picHeart.Visible = !picHeart.Visible;
        }


        /// <summary>
        /// Builds the default record, the toolbar handlers and the communication link. If
        /// communication is not ready it returns before the data handler is attached and before the
        /// timer is started, leaving the form idle.
        /// </summary>
        private void init()
        {
            _graphicsInfo = new List<GraphicsInfo>();

            _patientInfo = new ecgreport
            {
                pid = DateTime.Now.ToString("yyyyMMddHHmmssffffff", CultureInfo.InvariantCulture),
                gender = "X",
                ageUnit = "X",
                race = "X",
                examinationCategory = 6
            };

            // The lead dropdown is filled later by resetWaveUI, and each item's Tag is the lead's
            // position in RelatedLeads.
            var btnLead = (CustomToolStripDropdownButton)createToolStripDropdownButton("numLead", _langs["T_266"], 3);

            initCOMM();

            ((ToolStrip)toolStrip1).ItemClicked += new ToolStripItemClickedEventHandler(toolStrip1_ItemClicked);

            ((ToolStripDropDownItem)btnPaper).DropDownItemClicked += (o, e) =>
            {
                // Each paper-speed item carries its speed in Tag; the check mark moves to the
                // clicked item and the board is repainted at the new speed.
                _waveSettings.ScanSpeed = Convert.ToSingle(e.ClickedItem.Tag);

                foreach (ToolStripItem item in ((ToolStripDropDownItem)btnPaper).DropDownItems)
                {
                    item.Image = null;
                }

                e.ClickedItem.Image = _checkImage;

                this.picBoard.Refresh();

                this.lblSettingInfo.Text = SysConstants.PaperSpeeds[_waveSettings.ScanSpeed] + "T_452" + SysConstants.Gains[_waveSettings.Gain];
            };

            ((ToolStripDropDownItem)btnGain).DropDownItemClicked += (o, e) =>
            {
                // Same pattern as the speed menu, here for the gain; the new gain is used by later
                // RenderNext calls.
                _waveSettings.Gain = Convert.ToSingle(e.ClickedItem.Tag);

                foreach (ToolStripItem item in ((ToolStripDropDownItem)btnGain).DropDownItems)
                {
                    item.Image = null;
                }

                e.ClickedItem.Image = _checkImage;

                this.picBoard.Refresh();

                this.lblSettingInfo.Text = SysConstants.PaperSpeeds[_waveSettings.ScanSpeed] + "T_452" + SysConstants.Gains[_waveSettings.Gain];
            };

            ((ToolStripDropDownItem)btnLead).DropDownItemClicked += (o, e) =>
            {
                foreach (ToolStripItem item in ((ToolStripDropDownItem)btnLead).DropDownItems)
                {
                    item.Image = null;
                }

                e.ClickedItem.Image = _checkImage;

                // The position picks the highlighted lead in processWaveData and the report lead
                // in timer_callback.
                _curLead = Convert.ToInt32(e.ClickedItem.Tag);

                this.picBoard.Refresh();
            };

            if (!_isCommReady)
            {
                return;
            }

            _rdc.DataOutput += processWaveData;

            // When output is no longer ready, pending render entries are dropped so stale wave
            // segments are not painted.
            _rdc.OutputStatusChanged += (isReady) =>
            {
                if (!isReady)
                {
                    picBoard.RenderInfo.Clear();
                }
            };

            // The timer starts before the data source, and the pending UI messages are processed
            // in between.
            _timer.Change(0, 1000);
            Thread.Sleep(50);
            Application.DoEvents();

            _rdc.Start();
        }

        /// <summary>
        /// HRV sampling always uses fixed settings: lead mode 1, 300 seconds, the standard lead
        /// system and an output folder named "hrv". Any stored settings are ignored.
        /// </summary>
        protected override void loadEcgSettings()
        {
            var model = new SampleSettings()
            {
                LeadMode = 1,
                SamplingDuration = 300
            };

            model.LeadSystem = Tissues.STANDARD;

            model.OutputPath = Fennemex.Utilities.PubFuns.GetAbsolutePath("hrv", true, true);

            this._sampleSettings = model;

            // Both branches leave _waveSettings pointing at the same object as
            // _sampleSettings.WaveSettingInfo, so speed and gain changes are seen through either
            // reference.
            if (_sampleSettings.WaveSettingInfo == null)
            {
                this._sampleSettings.WaveSettingInfo = new WaveSettings()
                {
                    Layout_12 = 5
                };

                this._waveSettings = this._sampleSettings.WaveSettingInfo;
            }
            else
            {
                this._waveSettings = _sampleSettings.WaveSettingInfo;
            }

        }

        private void refreshUI(bool resetData = false)
        {
            // The data source is stopped while the canvases are replaced and started again
            // afterwards, so no data is rendered into a layout that is being rebuilt.
            _rdc.Stop(false);

            resetWaveUI(resetData);

            setLeadDataInfo();

            Application.DoEvents();

            picBoard.Refresh();

            lblDuration.Text = string.Format("{0}{1}s", _langs["T_46"], _sampleSettings.SamplingDuration);
            // Tag holds the remaining seconds as a number, which timer_callback decrements; Text
            // is only the display.
            lblDuration.Tag = _sampleSettings.SamplingDuration;

            _rdc.Start();
        }

        protected override void resetWaveUI(bool resetAll = false)
        {
            if (resetAll)
            {
                base.resetWaveUI(resetAll);

                // Rebuilds the lead menu from RelatedLeads with the first lead checked, matching
                // the reset of _curLead only if that field is also 0.
                var num = toolStrip1.Items["numLead"] as CustomToolStripDropdownButton;

                ((ToolStripDropDownItem)num).DropDownItems.Clear();

                var leads = _sampleSettings.RelatedLeads;

                for (int i = 0; i < leads.Count; i++)
                {
                    ToolStripItem item = ((ToolStripDropDownItem)num).DropDownItems.Add(leads[i].RealName);

                    item.Tag = i;
                    item.ImageScaling = ToolStripItemImageScaling.SizeToFit;

                    if (i == 0)
                    {
                        item.Image = _checkImage;
                    }
                }
            }

            lblSettingInfo.Text = SysConstants.PaperSpeeds[_waveSettings.ScanSpeed] + "T_452" + SysConstants.Gains[_waveSettings.Gain];
        }

        /// <summary>
        /// 按布局计算各导联的显示区域
        /// </summary>
        private void setLeadDataInfo()
        {
            picBoard.Controls.Clear();

            CommonFuns.DeinitGraphicsInfo(_graphicsInfo);

            var tuple = CommonFuns.GetLayoutTuple(_waveSettings.GetLayoutIndex(_sampleSettings.LeadMode));

            int waveLeadNum = tuple.Item1;
            int columns = tuple.Item2;
            int bottom = tuple.Item3;

            // Integer division; any leftover pixels stay unused at the right and bottom edges.
            int waveGraphicsWidth = picBoard.Width / columns;
            int renderHeight = picBoard.Height / (waveLeadNum + bottom);

            int row = 0;
            int column = 0;

            foreach (var lead in _sampleSettings.RelatedLeads)
            {
                // Leads past the grid rows are bottom strips and take the full board width.
                bool inGrid = row < waveLeadNum;

                var gInfo = new GraphicsInfo()
                {
                    LeadIndex = lead.Index
                };

                // Each rectangle is in board coordinates; processWaveData adds these offsets to
                // canvas-relative areas.
                gInfo.Rect = new Rectangle(column * waveGraphicsWidth, row * renderHeight, inGrid ? waveGraphicsWidth : picBoard.Width, renderHeight);

                _graphicsInfo.Add(gInfo);

                if (inGrid)
                {
                    if (row < waveLeadNum - 1)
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
                else
                {
                    column = 0;
                    row++;
                }
            }

            // setCanvas needs the rectangles just computed, so it must run after this loop.
            setCanvas();
        }


        /// <summary>
        /// 初始化心电画布
        /// </summary>
        private void setCanvas()
        {
            // With no lead regions, the existing grid and canvases are left untouched.
            if (_graphicsInfo.Count <= 0)
            {
                return;
            }

            //清空背景图
            var old = _backGridInfo;

            if (old != null)
            {
                var image = old.GridImage;

                if (image != null)
                {
                    image.Dispose();
                }
            }

            List<GridMark> xMarks = null;
            List<GridMark> yMarks = null;

            // One grid image covers the whole board; each canvas then gets its own bitmap cut from
            // the matching region, so its background lines up with the board.
            var gridImage = EcgCanvas.DrawGridLines(picBoard.Width, picBoard.Height, out xMarks, out yMarks, false);

            _backGridInfo = new BackgroundGrid()
            {
                GridImage = gridImage,
                XMarkList = xMarks,
                YMarkList = yMarks
            };

            this.picBoard.BackgroundImage = gridImage;
            this.picBoard.GridInfo = _backGridInfo;

            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even value,
            // so the scale is a whole number of points.
            int ptsPerMM = Convert.ToInt32(_waveSettings.ChannelWidth * _waveSettings.Gain * SysConstants.PIX_SCALE);

            List<EcgCanvas> list = new List<EcgCanvas>();

            foreach (var gInfo in _graphicsInfo)
            {
                Rectangle rect = gInfo.Rect;

                Bitmap bmp = new Bitmap(rect.Width, rect.Height);

                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // Copies the part of the grid under this lead's rectangle to the bitmap's
                    // origin.
                    g.DrawImage(gridImage, 0, 0, rect, GraphicsUnit.Pixel);
                }

                var lead = _sampleSettings.RelatedLeads.First(o => o.Index == gInfo.LeadIndex);

                gInfo.LeadNameLabel = new Label();
                gInfo.LeadNameLabel.AutoSize = true;

                gInfo.LeadNameLabel.Text = lead.RealName;
                gInfo.LeadNameLabel.ForeColor = System.Drawing.Color.White;

                // The label sits about 15% down the region, moved up by 10 pixels, but never above
                // the region's top edge.
                gInfo.LeadNameLabel.Location = new Point(
                    rect.X + 3,
                    Math.Max(rect.Top, (int)(rect.Y + rect.Height * 0.15 - 10)));

                picBoard.Controls.Add(gInfo.LeadNameLabel);

                var cvs = new EcgCanvas(lead, rect.Width, rect.Height, ptsPerMM, rect.Location)
                {
                    BaseGridInfo = _backGridInfo,
                    BaseGridImage = bmp,
                    BackColor = this.picBoard.BackColor,
                    DeviceType = CommonValues.EcgSettings.DeviceType
                };

                gInfo.Canvas = cvs;

                list.Add(gInfo.Canvas);
            }

            this.picBoard.ResetCanvases(list);
        }

        /// <summary>
        /// 处理波形
        /// </summary>
        /// <param name="dataInfo"></param>
        private void processWaveData(EcgDataElement dataInfo)
        {
            // Handler for _rdc.DataOutput; all drawing is passed to the UI thread. Each batch
            // renders the next segment of every lead present in the data, queues its area for
            // repaint, then paints everything at once with Update.
            try
            {
                CommonFuns.InvokeIfRequired(this, () =>
                {
                    lock (_graphicsInfo)
                    {
                        this.picBoard.RenderInfo.Clear();

                        var unitNames = _sampleSettings.RelatedLeads;
                        bool reachedEnd = false;

                        for (int graphicsIndex = 0; graphicsIndex < unitNames.Count; graphicsIndex++)
                        {
                            // Checked inside the loop so a form closing in the middle of a batch
                            // stops drawing at once.
                            if (_isDisposing || this.Disposing || this.IsDisposed || !this.IsHandleCreated)
                                return;

                            // Looks up the data by Index % 100 and uses graphicsIndex for
                            // _graphicsInfo, which relies on both lists sharing one order.
                            int leadIndex = unitNames[graphicsIndex].Index % 100;

                            if (!dataInfo.LeadData.ContainsKey(leadIndex))
                                continue;

                            PointD[] data = dataInfo.LeadData[leadIndex].ToArray();

                            if (data.Length == 0)
                                continue;

                            GraphicsInfo gInfo = _graphicsInfo[graphicsIndex];
                            gInfo.DataList = data;

                            RenderUnitInfo ruInfo = gInfo.Canvas.RenderNext(data, _waveSettings.Gain, _waveSettings.ScanSpeed, out reachedEnd,
                                dataInfo.LeadStatus[leadIndex], false);

                            // When a canvas reaches its right edge, the source's pending output is
                            // cleared so the next sweep starts from fresh data.
                            if (reachedEnd)
                                _rdc.ClearDataOutput();

                            // A null result resets every canvas and ends this batch, so all leads
                            // restart their sweep together.
                            if (ruInfo == null)
                            {
                                this.picBoard.RenderInfo.Clear();

                                foreach (var info in _graphicsInfo)
                                {
                                    info.Canvas.Reset();
                                }

                                return;
                            }

                            #region 设置显示区域
                            Rectangle clientRect = ruInfo.ClientRect;

                            int xPos = clientRect.Left + gInfo.Rect.Left;
                            int yPos = clientRect.Top + gInfo.Rect.Top;
                            // The repaint area is 10 pixels wider than the new segment, unless
                            // that would go past the lead's right edge.
                            int renderWidth = clientRect.Width + 10;

                            if (xPos + renderWidth > gInfo.Rect.Right)
                                renderWidth = clientRect.Width;
                            #endregion

                            var rect = new Rectangle(xPos, yPos, renderWidth, clientRect.Height);

                            ruInfo.LeadStatus = dataInfo.LeadStatus[leadIndex];
                            // The lead selected in the dropdown is drawn in gold and the others in
                            // lime green.
                            ruInfo.LeadColor = graphicsIndex != _curLead ? Color.LimeGreen : Color.Gold;

                            // A true status turns the lead name red; the colour only changes
                            // between white and red, so it is updated only when the status flips.
                            if (ruInfo.LeadStatus)
                            {
                                if (gInfo.LeadNameLabel.ForeColor == Color.White)
                                    gInfo.LeadNameLabel.ForeColor = Color.Red;
                            }
                            else
                            {
                                if (gInfo.LeadNameLabel.ForeColor == Color.Red)
                                    gInfo.LeadNameLabel.ForeColor = Color.White;
                            }

                            this.picBoard.RenderInfo.Add(ruInfo);
                            this.picBoard.Invalidate(rect);
                        }

                        this.picBoard.Update();
                    }

                    // A heart rate of 0 or less shows "--", which also stops checkCommStatus from
                    // blinking the heart icon.
                    lblHR.Text = dataInfo.HR <= 0 ? "--" : dataInfo.HR.ToString();
                });
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Arms a new recording: it empties the buffer, resets the early-stop length, locks every
        /// toolbar item except Stop, and prepares the patient record and countdown. timer_callback
        /// does the rest.
        /// </summary>
        private void startAcquisition()
        {
            _acquiredData.Clear();
            _shouldAcquire = true;

            _actualDuration = 0;

            toolStrip1.DisabledItems.Clear();

            foreach (ToolStripItem item in toolStrip1.Items)
            {
                if (item.Name.Equals("btnStop"))
                    continue;
                toolStrip1.DisabledItems.Add(item.Name);
            }

            if (_patientInfo_setup == null)
            {
                _patientInfo = new Fennemex.DAL.ecgreport
                {
                    pid = DateTime.Now.ToString("yyyyMMddHHmmssffffff", CultureInfo.InvariantCulture),
                    gender = "X",
                    ageUnit = "X",
                    race = "X",
                    examinationCategory = 6
                };
            }
            else
            {
                // A clone is used so that changes during saving, such as id = 0 or a new pid, do
                // not reach the template.
                _patientInfo = Fennemex.Utilities.PubFuns.CloneObject<ecgreport>(_patientInfo_setup);
            }

            Workstation.Base.FennemexApp.LastSamplingRecord = _patientInfo;
            showPatientInfo(_patientInfo);

            lblDuration.Text = string.Format("{0}{1}s", _langs["T_46"], _sampleSettings.SamplingDuration);
            lblDuration.Tag = _sampleSettings.SamplingDuration;
            lblDuration.Visible = true;
        }

        /// <summary>
        /// Always ends acquisition and restores the toolbar with only Stop disabled. A user stop
        /// (isAbort false) may then keep the recording: with at least 190,000 values, which is 10
        /// seconds of 19 × 1000 per second, and with reserving enabled, it works out the whole
        /// seconds and raises the flag again so the next tick saves that length.
        /// </summary>
        private void stopAcquisition(bool isAbort = true)
        {
            _shouldAcquire = false;

            CommonFuns.InvokeIfRequired(this, () =>
            {
                toolStrip1.DisabledItems.Clear();
                toolStrip1.DisabledItems.Add("btnStop");
                lblPID.Visible = false;
                lblDuration.Visible = false;
            });

            if (isAbort)
                return;

            int maxLength = 190000;
            if (_acquiredData.Count < maxLength)
                return;

            if (!CommonValues.IsReserveDataWhenStop)
                return;

            // Integer division drops partial seconds; 250,000 values give 13 seconds.
            _actualDuration = _acquiredData.Count / (19 * 1000);

            _shouldAcquire = true;
        }

        private void showPatientInfo(ecgreport patInfo)
        {
            int? age = patInfo.age;
            // With no age the middle part is empty; otherwise the age is followed by its unit
            // text.
            string unit = age == null ? "" : age.ToString() + Fennemex.Common.CommonFuns.GetAgeUnits(patInfo.ageUnit, age.ToString());

            lblPID.Text = string.Join("Hz", new[]
            {
                patInfo.pid, unit, patInfo.name
            });
            lblPID.Visible = true;
        }

        #endregion 功能函数

        /// <summary>
        /// Disposes the designer container on an explicit dispose, then lets the base form release
        /// the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the fixed client size, opens maximized and connects the Load and FormClosing
        /// handlers that start and tear down acquisition.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1114, 719);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "HRV_Sample";
            this.Text = "HRV_Sample";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FCG_Sample_FormClosing);
            this.Load += new System.EventHandler(this.HRV_Sample_Load);
            this.ResumeLayout(false);
        }
    }
}
