/*
 * A base dialog for acquiring ECG data. On load it reads a check-mark image and the sample
 * settings. When first shown it sets the toolbar images and starts a background wait until the
 * device connection has preprocessed output ready. Derived forms call initCOMM to connect to an
 * iMAC or Bluetooth DAQ device and hook receivedWaveData onto the connection's DataReceived.
 * Incoming frames are ignored until _isDataReady is set, then counted, and appended to
 * _acquiredData while _shouldAcquire is true. Closing the form disposes the connection and pumps
 * messages until its output is no longer busy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows.Forms;

using Fennemex.Common;
using Fennemex.Component;
using Fennemex.Component.Controls;
using Fennemex.Utilities;

using Workstation.Base.comm;
using Workstation.Base.ecg_algorithm;

namespace Workstation.Base
{
    public class BaseDataSample : BaseDialogForm
    {
        #region =============== 成员变量 ===============
        /// <summary>
        /// Mark image shown on the selected gain and paper-speed menu entries. It stays null when
        /// check.jpg is absent, and then no entry is marked.
        /// </summary>
        protected Image _checkImage;

        protected SampleSettings _sampleSettings;
        /// <summary>
        /// Set by loadEcgSettings from _sampleSettings.WaveSettingInfo, after a null value there
        /// has been replaced with a new instance.
        /// </summary>
        protected WaveSettings _waveSettings;

        /// <summary>
        /// Active device connection, assigned in initCOMM. FormClosing disposes it only when it is
        /// not null.
        /// </summary>
        protected RemoteDataComm _rdc;
        protected bool _isCommReady;
        protected bool _isDataReady;
        protected int _receivesInInterval;
        /// <summary>
        /// Gates whether receivedWaveData stores frames. Frames still raise _receivesInInterval
        /// while this is false.
        /// </summary>
        protected bool _shouldAcquire;
        protected List<int> _acquiredData;
        protected bool _isDisposing = false;

        protected bool _dataChannelChanged;

        /// <summary>
        /// Static, so Dispose calls from every instance of this form serialize on the same object.
        /// </summary>
        protected static Object _lockObj = new Object();
        #endregion

        #region =============== 控件 ===============
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        public ToolStripEx toolStrip1;
        public System.Windows.Forms.Label lblDuration;
        public CustomToolStripButton btnPatient;
        public CustomToolStripButton btnAcquisition;
        public CustomToolStripButton btnStop;
        public CustomToolStripButton btnExit;
        public CustomToolStripDropdownButton btnGain;
        public CustomToolStripDropdownButton btnPaper;
        public System.Windows.Forms.Label lblPID;
        public System.Windows.Forms.Label lblSettingInfo;
        public System.Windows.Forms.Button btnSaveRawData;
        public System.Windows.Forms.Label lblHR;
        public System.Windows.Forms.PictureBox picHeart;
        protected FennemexPicturebox picBoard;
        protected System.Windows.Forms.Panel pnlBackground;
        #endregion

        #region =============== 构造与初始化 ===============
        public BaseDataSample()
        {
            InitializeComponent();
        }

        private void BaseDataSample_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            // init creates _acquiredData before any connection exists. loadEcgSettings must run
            // before initCOMM, because the Bluetooth branch reads _sampleSettings.
            init();
            loadEcgSettings();
        }

        private void BaseDataSample_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_rdc != null)
            {
                // Dispose comes first. The loop then pumps the message queue until the connection
                // reports its output is no longer busy, so work queued to the UI thread can still
                // run.
                _rdc.Dispose();
                while (_rdc.IsDataOutputBusy)
                {
                    System.Threading.Thread.Sleep(1);
                    Application.DoEvents();
                }
            }
            if (_checkImage != null)
            {
                _checkImage.Dispose();
            }
            GC.Collect();
        }

        private void BaseDataSample_Shown(object sender, EventArgs e)
        {
            setToolStripItemImage();
            // Runs showFilterDelayLoading off the UI thread, because it polls the connection with
            // Sleep calls.
            Fennemex.Utilities.PubFuns.AsyncDoWork(new System.Threading.ThreadStart(showFilterDelayLoading), -1);
        }
        #endregion

        #region =============== 成员函数 ===============
        /// <summary>
        /// Creates a toolbar button styled like the designer-built buttons and inserts it at
        /// itemIndex. It copies btnPatient's font, so it needs InitializeComponent to have run. An
        /// index beyond the item count makes Insert throw.
        /// </summary>
        protected CustomToolStripButton createToolStripButton(string itemName, string itemText, int itemIndex)
        {
            CustomToolStripButton returnButton = new CustomToolStripButton(itemText);
            returnButton.Name = itemName;
            returnButton.Size = new Size(78, 68);
            returnButton.AutoSize = false;
            returnButton.Font = btnPatient.Font;
            returnButton.ForeColor = Color.White;
            returnButton.BackColor = Color.FromArgb(11, 113, 191);
            returnButton.ImageScaling = ToolStripItemImageScaling.None;
            returnButton.Margin = new Padding(0, 8, 0, 2);
            returnButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            returnButton.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStrip1.Items.Insert(itemIndex, returnButton);
            return returnButton;
        }

        /// <summary>
        /// Same as createToolStripButton, but builds a drop-down button with its arrow hidden,
        /// matching btnGain and btnPaper.
        /// </summary>
        protected CustomToolStripDropdownButton createToolStripDropdownButton(string itemName, string itemText, int itemIndex)
        {
            CustomToolStripDropdownButton returnButton = new CustomToolStripDropdownButton(itemText);
            returnButton.Name = itemName;
            returnButton.Size = new Size(78, 68);
            returnButton.AutoSize = false;
            returnButton.Font = btnPatient.Font;
            returnButton.ForeColor = Color.White;
            returnButton.BackColor = Color.FromArgb(11, 113, 191);
            returnButton.ImageScaling = ToolStripItemImageScaling.None;
            returnButton.Margin = new Padding(0, 8, 0, 2);
            returnButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            returnButton.TextImageRelation = TextImageRelation.ImageAboveText;
            returnButton.ShowDropDownArrow = false;
            toolStrip1.Items.Insert(itemIndex, returnButton);
            return returnButton;
        }

        private void init()
        {
            FileInfo fi = new FileInfo(PubFuns.GetAbsolutePath(SysConstants.RES_JPG_PATH + "check.jpg", false, false));
            if (fi.Exists)
            {
                _checkImage = CommonFuns.GetImageFromFile(fi.FullName, false, 32, 32) as Image;
            }
            _acquiredData = new List<int>();
            initUI();
        }

        private void initUI()
        {
            Image normalHeart = CommonFuns.GetImageFromFile(PubFuns.GetAbsolutePath("Resources/images/heart.png", false, false), false, 32, 32) as Image;
            picHeart.Image = normalHeart;
        }

        protected void initCOMM()
        {
            // The iMAC client is shared through FennemexApp.FennemexIMAC. An existing connected
            // client is reused, and a new or reconnected one is stored back for later forms.
            if (Fennemex.Common.CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_iMAC)
            {
                ImacClient imac = FennemexApp.FennemexIMAC;
                if (imac == null)
                {
                    imac = new ImacClient();
                }
                if (!imac.IsReadyComm)
                {
                    // Connect runs on a worker and is awaited for at most 2000 ms. If it is still
                    // not ready after that, the user sees an error and the form closes without
                    // touching _rdc.
                    Task t = Task.Run(() => imac.Connect(Fennemex.Common.CommonValues.EcgSettings.ImacIPAddress));
                    t.Wait(2000);
                    if (!imac.IsReadyComm)
                    {
                        CommonFuns.PromptError(this, Fennemex.Common.CommonValues.Langs[LangConstants.MSG_CONNECT_SERVER_FAILED].ToString(), this.Text, true);
                        Close();
                        return;
                    }
                }
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
                imac.DataOutputControl(0);
                _rdc = FennemexApp.FennemexIMAC = imac;
            }
            else if (Fennemex.Common.CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_bluetoothDaq)
            {
                bool isCommReady = false;
                // An empty CommPort skips the connection attempt, leaves isCommReady false, and
                // ends in the error prompt.
                if (!string.IsNullOrEmpty(Fennemex.Common.CommonValues.EcgSettings.CommPort))
                {
                    var bluetoothC = new BluetoothClient(Fennemex.Common.CommonValues.EcgSettings.CommPort);
                    Task t2 = Task.Run(() => bluetoothC.StartComm());
                    t2.Wait(5000);
                    isCommReady = bluetoothC.IsReadyComm;
                    // _rdc is assigned even when StartComm did not report ready within 5000 ms.
                    // The form then closes below.
                    _rdc = bluetoothC;
                }
                if (!isCommReady)
                {
                    CommonFuns.PromptError(this, Fennemex.Common.CommonValues.Langs[LangConstants.MSG_CONNECT_SERVER_FAILED].ToString(), this.Text, true);
                    this.Close();
                    return;
                }
                // Sends the name of the configured DataCommMode enum member, not its number.
                // PACE_DETECT_MAP is then indexed by PaceLeadIndex to pick the pace-detect channel
                // string.
                string strMode = Enum.GetName(_sampleSettings.DataCommMode.GetType(), _sampleSettings.DataCommMode);
                _rdc.SendCommand(SysConstants.CMD_DATA_COMM_MODE + "," + strMode + SysConstants.CMD_TERMINATER);
                String stringChanToSend = SysConstants.PACE_DETECT_MAP[_sampleSettings.PaceLeadIndex];
                _rdc.SendCommand(SysConstants.CMD_PACE_DETECT_CONFIG + "," + stringChanToSend + SysConstants.CMD_TERMINATER);
            }
            _isCommReady = true;
            _rdc.Reset(true);
            _rdc.DeviceType = Fennemex.Common.CommonValues.EcgSettings.DeviceType;
            // Appends this form's handler to any handlers already on the connection. Each call to
            // initCOMM adds one more copy, so every frame would be counted and stored once per
            // call.
            _rdc.DataReceived = (Action<int[]>)System.Delegate.Combine(_rdc.DataReceived, new Action<int[]>(receivedWaveData));
        }

        protected virtual void loadEcgSettings()
        {
            // loadEcgSettings is virtual. Overrides that skip this base body must still set
            // _sampleSettings and _waveSettings, because initCOMM and resetWaveUI read them.
            _sampleSettings = (SampleSettings)(EcgSample.GetSampleSetting());
            if (_sampleSettings.WaveSettingInfo == null)
            {
                _sampleSettings.WaveSettingInfo = new WaveSettings();
            }
            _waveSettings = _sampleSettings.WaveSettingInfo;
        }

        /// <summary>
        /// With the default resetAll = false this base version changes nothing. With true it
        /// rebuilds both menus from SysConstants.Gains and SysConstants.PaperSpeeds. Each entry's
        /// Tag holds its float key, and only the key exactly equal to the current Gain or ScanSpeed
        /// gets _checkImage.
        /// </summary>
        protected virtual void resetWaveUI(bool resetAll = false)
        {
            #region =========================== 初始化增益 ===========================
            ToolStripItem tsi;
            if (resetAll)
            {
                btnGain.DropDownItems.Clear();
                foreach (KeyValuePair<float, string> item in SysConstants.Gains)
                {
                    tsi = btnGain.DropDownItems.Add(SysConstants.Gains[item.Key]);
                    tsi.Tag = item.Key;
                    tsi.ImageScaling = ToolStripItemImageScaling.SizeToFit;
                    if (_waveSettings.Gain == item.Key)
                    {
                        tsi.Image = _checkImage;
                    }
                }
            }
            #endregion

            #region =========================== 初始化走纸速度 ===========================
            if (resetAll)
            {
                btnPaper.DropDownItems.Clear();
                foreach (KeyValuePair<float, string> item in SysConstants.PaperSpeeds)
                {
                    tsi = btnPaper.DropDownItems.Add(SysConstants.PaperSpeeds[item.Key]);
                    tsi.Tag = item.Key;
                    tsi.ImageScaling = ToolStripItemImageScaling.SizeToFit;
                    if (_waveSettings.ScanSpeed == item.Key)
                    {
                        tsi.Image = _checkImage;
                    }
                }
            }
            #endregion
        }

        protected void setToolStripItemImage()
        {
            //ToolStrip Image
            foreach (ToolStripItem tsi in toolStrip1.Items)
            {
                // Drops the first three characters of the lowercased item name: "btnStop" becomes
                // "stop", which loads Resources/images/stop.png. Items without a matching file
                // keep their image. A name shorter than three characters makes Substring throw.
                string itemPrefix = tsi.Name.ToLower().Substring(3);
                FileInfo fi = new FileInfo(PubFuns.GetAbsolutePath("Resources/images/" + itemPrefix + ".png", false, false));
                if (fi.Exists)
                {
                    tsi.Image = CommonFuns.GetImageFromFile(fi.FullName, false, 32, 32) as Image;
                    //Form Icon
                    if (itemPrefix.Equals("stop"))
                    {
                        this.Icon = (System.Drawing.Icon)PubFuns.ConvertImageToIcon(tsi.Image, Size.Empty);
                    }
                }
            }
            toolStrip1.ResetImages((ToolStripItem)null);
            toolStrip1.DisabledItems.Clear();
            // After the images are reset, btnStop is left as the only entry in DisabledItems.
            toolStrip1.DisabledItems.Add("btnStop");
        }

        private void receivedWaveData(int[] frameData)
        {
            // Frames arriving before showFilterDelayLoading sets _isDataReady are dropped, neither
            // counted nor stored.
            if (!_isDataReady)
            {
                return;
            }
            _receivesInInterval++;
            if (_shouldAcquire)
            {
                // Stores the samples flat. Two frames of 8 values add 16 entries, and frame
                // boundaries are not kept.
                _acquiredData.AddRange(frameData);
            }
        }

        /// <summary>
        /// Runs on a background thread from BaseDataSample_Shown. If IsReserveFilterLine is set,
        /// data is marked ready at once. Otherwise it polls every 1 ms until PreprocessedNum is
        /// positive, and returns early, leaving _isDataReady false, if _dataChannelChanged is set
        /// meanwhile.
        /// </summary>
        private void showFilterDelayLoading()
        {
            if (Fennemex.Common.CommonValues.IsReserveFilterLine)
            {
                _isDataReady = true;
                return;
            }
            System.Threading.Thread.Sleep(10);
            while (_rdc.PreprocessedNum <= 0)
            {
                System.Threading.Thread.Sleep(1);
                if (_dataChannelChanged)
                {
                    return;
                }
            }
            CommonFuns.InvokeIfRequired(this, new MethodInvoker(() =>
            {
                AppCode.ShowProcessing(_langs[LangConstants.TXT_DELAY_LOADING], this, (para) =>
                {
                    Stopwatch sw = Stopwatch.StartNew();
                    // Polls every 10 ms for up to 60000 ms. On timeout the loop simply ends, and
                    // the readiness check below decides the outcome.
                    while (!_rdc.IsDataOutputReady)
                    {
                        if (sw.ElapsedMilliseconds >= 60000)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(10);
                    }
                    return Task.CompletedTask;
                }, null);
                picBoard.Refresh();
            }));
            // Readiness is read again here. If output never became ready, the error message is
            // shown on the UI thread and the form closes.
            _isDataReady = _rdc.IsDataOutputReady;
            if (!_isDataReady)
            {
                CommonFuns.InvokeIfRequired(this, new MethodInvoker(showDataErrorMessage));
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected void ResetPace(SampleSettings sampleSettings)
        {
            // The defaults 1 and 0 apply to every device type except the Bluetooth DAQ. That
            // device gets 2 and 1 when PaceOn is 1, and 0 and 0 for any other PaceOn value. Both
            // values go to the preprocessing library in the same order every time.
            int preset = 1;
            int inhibit = 0;
            if (Fennemex.Common.CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_bluetoothDaq)
            {
                if (sampleSettings.PaceOn == 1)
                {
                    preset = 2;
                    inhibit = 1;
                }
                else
                {
                    preset = 0;
                    inhibit = 0;
                }
            }
            ECG_preprocess.ecgPreprocessSetPaceFilter(preset);
            ECG_preprocess.ecgPreprocessSetPaceInhib(inhibit);
        }

        protected void showDataErrorMessage()
        {
            // Device types other than iMAC and Bluetooth DAQ leave this empty, so the prompt shows
            // no text before the form closes.
            string _message = "";
            if (Fennemex.Common.CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_iMAC)
            {
                _message = _langs[LangConstants.MSG_RECEIVE_DATA_FAILED];
                _message = string.Concat(_message, System.Environment.NewLine, LangConstants.MSG_1_DATA_SOURCE, _langs[LangConstants.TXT_MENU_CONFIG]);
                _message = string.Concat(_message, System.Environment.NewLine, LangConstants.MSG_2_DATA_SOURCE, _langs[LangConstants.TXT_DEVICE_MANAGE]);
            }
            else if (Fennemex.Common.CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_bluetoothDaq)
            {
                _message = _langs[LangConstants.MSG_RECEIVE_DATA_FAILED_SPACENET];
                _message = string.Concat(_message, System.Environment.NewLine, LangConstants.MSG_1_DATA_SOURCE, _langs[LangConstants.TXT_MENU_CONFIG]);
                _message = string.Concat(_message, System.Environment.NewLine, LangConstants.MSG_2_DATA_SOURCE, _langs[LangConstants.TXT_DEVICE_MANAGE]);
            }
            CommonFuns.PromptError(this, _message, this.Text, true);
            Close();
        }
        #endregion

        #region =============== 释放资源 ===============
        protected override void Dispose(bool disposing)
        {
            // _isDisposing is set inside the shared lock, so code that takes _lockObj sees the
            // flag before the components are released.
            lock (_lockObj)
            {
                _isDisposing = true;
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the layout: a three-row table with the toolbar and heart-rate header on top, the
        /// black picBoard drawing area in the middle, and the settings label with a hidden save
        /// button at the bottom. It also wires the Load, Shown and FormClosing handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseDataSample));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.toolStrip1 = new Fennemex.Component.Controls.ToolStripEx();
            this.btnPatient = new Fennemex.Component.CustomToolStripButton();
            this.btnGain = new Fennemex.Component.CustomToolStripDropdownButton();
            this.btnPaper = new Fennemex.Component.CustomToolStripDropdownButton();
            this.btnAcquisition = new Fennemex.Component.CustomToolStripButton();
            this.btnStop = new Fennemex.Component.CustomToolStripButton();
            this.btnExit = new Fennemex.Component.CustomToolStripButton();
            this.lblHR = new System.Windows.Forms.Label();
            this.lblDuration = new System.Windows.Forms.Label();
            this.lblPID = new System.Windows.Forms.Label();
            this.picHeart = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.lblSettingInfo = new System.Windows.Forms.Label();
            this.btnSaveRawData = new System.Windows.Forms.Button();
            this.pnlBackground = new System.Windows.Forms.Panel();
            this.picBoard = new Fennemex.Component.Controls.FennemexPicturebox();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHeart)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            this.pnlBackground.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoard)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.pnlBackground, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1121, 723);
            this.tableLayoutPanel1.TabIndex = 18;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 7;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.toolStrip1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblHR, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblDuration, 6, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblPID, 5, 0);
            this.tableLayoutPanel2.Controls.Add(this.picHeart, 3, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(1115, 92);
            this.tableLayoutPanel2.TabIndex = 21;
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.toolStrip1.DisabledImages = ((System.Collections.Generic.Dictionary<string, System.Drawing.Image>)(resources.GetObject("toolStrip1.DisabledImages")));
            this.toolStrip1.DisabledItems = ((System.Collections.ObjectModel.ObservableCollection<string>)(resources.GetObject("toolStrip1.DisabledItems")));
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPatient,
            this.btnGain,
            this.btnPaper,
            this.btnAcquisition,
            this.btnStop,
            this.btnExit});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.OriginalImages = ((System.Collections.Generic.Dictionary<string, System.Drawing.Image>)(resources.GetObject("toolStrip1.OriginalImages")));
            this.toolStrip1.Size = new System.Drawing.Size(471, 92);
            this.toolStrip1.TabIndex = 20;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnPatient
            // 
            this.btnPatient.AutoSize = false;
            this.btnPatient.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.btnPatient.ForeColor = System.Drawing.Color.White;
            this.btnPatient.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnPatient.Margin = new System.Windows.Forms.Padding(0, 8, 0, 2);
            this.btnPatient.Name = "btnPatient";
            this.btnPatient.Size = new System.Drawing.Size(78, 68);
            this.btnPatient.Text = "Patient";
            this.btnPatient.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnPatient.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // btnGain
            // 
            this.btnGain.AutoSize = false;
            this.btnGain.ForeColor = System.Drawing.Color.White;
            this.btnGain.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnGain.Margin = new System.Windows.Forms.Padding(0, 8, 0, 2);
            this.btnGain.Name = "btnGain";
            this.btnGain.ShowDropDownArrow = false;
            this.btnGain.Size = new System.Drawing.Size(78, 68);
            this.btnGain.Text = "Gain";
            this.btnGain.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnGain.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // btnPaper
            // 
            this.btnPaper.AutoSize = false;
            this.btnPaper.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.btnPaper.ForeColor = System.Drawing.Color.White;
            this.btnPaper.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnPaper.Margin = new System.Windows.Forms.Padding(0, 8, 0, 2);
            this.btnPaper.Name = "btnPaper";
            this.btnPaper.ShowDropDownArrow = false;
            this.btnPaper.Size = new System.Drawing.Size(78, 68);
            this.btnPaper.Text = "Speed";
            this.btnPaper.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnPaper.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // btnAcquisition
            // 
            this.btnAcquisition.AutoSize = false;
            this.btnAcquisition.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.btnAcquisition.ForeColor = System.Drawing.Color.White;
            this.btnAcquisition.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnAcquisition.Margin = new System.Windows.Forms.Padding(0, 8, 0, 2);
            this.btnAcquisition.Name = "btnAcquisition";
            this.btnAcquisition.Size = new System.Drawing.Size(78, 68);
            this.btnAcquisition.Text = "Acquire";
            this.btnAcquisition.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnAcquisition.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // btnStop
            // 
            this.btnStop.AutoSize = false;
            this.btnStop.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.btnStop.ForeColor = System.Drawing.Color.White;
            this.btnStop.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnStop.Margin = new System.Windows.Forms.Padding(0, 8, 0, 2);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(78, 68);
            this.btnStop.Text = "Stop";
            this.btnStop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnStop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // btnExit
            // 
            this.btnExit.AutoSize = false;
            this.btnExit.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.btnExit.ForeColor = System.Drawing.Color.White;
            this.btnExit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnExit.Margin = new System.Windows.Forms.Padding(0, 8, 0, 2);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(78, 68);
            this.btnExit.Text = "Exit";
            this.btnExit.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnExit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // lblHR
            // 
            this.lblHR.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblHR.AutoSize = true;
            this.lblHR.ForeColor = System.Drawing.Color.White;
            this.lblHR.Location = new System.Drawing.Point(534, 35);
            this.lblHR.Name = "lblHR";
            this.lblHR.Size = new System.Drawing.Size(19, 21);
            this.lblHR.TabIndex = 21;
            this.lblHR.Text = "-";
            // 
            // lblDuration
            // 
            this.lblDuration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDuration.AutoSize = true;
            this.lblDuration.ForeColor = System.Drawing.Color.White;
            this.lblDuration.Location = new System.Drawing.Point(997, 61);
            this.lblDuration.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new System.Drawing.Size(115, 21);
            this.lblDuration.TabIndex = 22;
            this.lblDuration.Tag = "info";
            this.lblDuration.Text = "Duration";
            this.lblDuration.Visible = false;
            // 
            // lblPID
            // 
            this.lblPID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPID.AutoSize = true;
            this.lblPID.ForeColor = System.Drawing.Color.White;
            this.lblPID.Location = new System.Drawing.Point(957, 61);
            this.lblPID.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this.lblPID.Name = "lblPID";
            this.lblPID.Size = new System.Drawing.Size(34, 21);
            this.lblPID.TabIndex = 23;
            this.lblPID.Tag = "info";
            this.lblPID.Text = "PID";
            this.lblPID.Visible = false;
            // 
            // picHeart
            // 
            this.picHeart.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.picHeart.Location = new System.Drawing.Point(559, 30);
            this.picHeart.Name = "picHeart";
            this.picHeart.Size = new System.Drawing.Size(32, 32);
            this.picHeart.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picHeart.TabIndex = 24;
            this.picHeart.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 93F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 124F));
            this.tableLayoutPanel3.Controls.Add(this.lblSettingInfo, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.btnSaveRawData, 2, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 687);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(1115, 33);
            this.tableLayoutPanel3.TabIndex = 23;
            // 
            // lblSettingInfo
            // 
            this.lblSettingInfo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSettingInfo.AutoSize = true;
            this.lblSettingInfo.ForeColor = System.Drawing.Color.White;
            this.lblSettingInfo.Location = new System.Drawing.Point(3, 6);
            this.lblSettingInfo.Name = "lblSettingInfo";
            this.lblSettingInfo.Size = new System.Drawing.Size(95, 21);
            this.lblSettingInfo.TabIndex = 0;
            this.lblSettingInfo.Text = "Settings";
            // 
            // btnSaveRawData
            // 
            this.btnSaveRawData.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnSaveRawData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnSaveRawData.Location = new System.Drawing.Point(1015, 7);
            this.btnSaveRawData.Name = "btnSaveRawData";
            this.btnSaveRawData.Size = new System.Drawing.Size(75, 23);
            this.btnSaveRawData.TabIndex = 25;
            this.btnSaveRawData.Text = "Save raw data";
            this.btnSaveRawData.UseVisualStyleBackColor = true;
            this.btnSaveRawData.Visible = false;
            // 
            // pnlBackground
            // 
            this.pnlBackground.BackColor = System.Drawing.Color.Black;
            this.pnlBackground.Controls.Add(this.picBoard);
            this.pnlBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBackground.Location = new System.Drawing.Point(3, 101);
            this.pnlBackground.Name = "pnlBackground";
            this.pnlBackground.Size = new System.Drawing.Size(1115, 580);
            this.pnlBackground.TabIndex = 24;
            // 
            // picBoard
            // 
            this.picBoard.BackColor = System.Drawing.Color.Black;
            this.picBoard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picBoard.GridInfo = null;
            this.picBoard.Image = null;
            this.picBoard.IsAbsent = false;
            this.picBoard.IsValidating = false;
            this.picBoard.Location = new System.Drawing.Point(0, 0);
            this.picBoard.Name = "picBoard";
            this.picBoard.ShouldPaintBackground = false;
            this.picBoard.Size = new System.Drawing.Size(1115, 580);
            this.picBoard.TabIndex = 22;
            this.picBoard.TabStop = false;
            // 
            // BaseDataSample
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1123, 725);
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Name = "BaseDataSample";
            this.Text = "BaseDataSample";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseDataSample_FormClosing);
            this.Load += new System.EventHandler(this.BaseDataSample_Load);
            this.Shown += new System.EventHandler(this.BaseDataSample_Shown);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHeart)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.pnlBackground.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoard)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
