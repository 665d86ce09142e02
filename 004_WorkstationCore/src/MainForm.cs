/*
 * Main workstation window that holds the report search bar, the report grid with its pager, a
 * property grid and a toolbar. The constructor registers the advanced-feature table and starts the
 * search bar in text mode. Load starts the ECG preprocessing, diagnosis and rhythm engines, then
 * builds the UI and hooks up events. Shown may start watching a folder for new data. Closing asks
 * for confirmation when dongleStatus is 0. Closed shuts down remote communication, the ECG engines
 * and any background processes, then exits the application.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Workstation.Base;
using Workstation.Base.comm;
using Workstation.Base.ecg_algorithm;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.Component.Controls;

namespace Workstation.Core
{
    public partial class MainForm : BaseForm
    {
        #region fields
        /// <summary>
        /// Filled with one entry per ProcessKind in the constructor, before InitializeComponent
        /// runs.
        /// </summary>
        PersistDictionary<string> advancedFeatures = new PersistDictionary<string>(true);
        bool isFirstLoadList = true;
        /// <summary>
        /// Only read in MainForm_FormClosing here, where 0 triggers the close confirmation.
        /// </summary>
        int dongleStatus;
        Dictionary<long, ReportContent> dicExportInfo = new Dictionary<long, ReportContent>();
        static object _lockObj = new object();
        /// <summary>
        /// Width written back into search-bar column 1 when the search condition leaves date-range
        /// mode.
        /// </summary>
        float txtSearchConditionWidth = 0.0f;

        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private StatusStrip statusStrip1;
        private FennemexPage fennemexPage;
        private PropertyGrid propertyGrid;
        private Label labelECGInfo;
        private Label labResult;
        private TableLayoutPanel tableLayoutPanel3;
        private FennemexComboBox cbxSearchCondition;
        private TextBoxEx txtSearchCondition;
        private DateTimePicker dtpStart;
        private DateTimePicker dtpEnd;
        private Label labTo;
        private RoundButton btnSearch;
        private DataGridViewEx dgvReport;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem toolPrintPreview;
        private ToolStripMenuItem toolPrint;
        private ToolStripMenuItem toolBrowse;
        private ToolStripMenuItem toolConvert;
        private ToolStripMenuItem toolDelete;
        private ToolStripEx toolStrip1;
        protected TextBoxEx txtResult;
        private CustomToolStripButton btnOpen;
        private CustomToolStripButton btnRefresh;
        private CustomToolStripButton btnPrintPreview;
        private CustomToolStripButton btnPrint;
        private CustomToolStripButton btnBrowse;
        private CustomToolStripButton btnConvert;
        private CustomToolStripButton btnDelete;
        private CustomToolStripButton btnSetting;
        private CustomToolStripButton btnAcquisition;
        private CustomToolStripDropdownButton btnAdvanceFeature;
        private CustomToolStripButton btnExit;
        private CustomToolStripButton btnUpload;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Workstation.Core.MainForm" /> class.
        /// </summary>
        public MainForm()
        {
            // Seven process kinds are registered, each keyed by its ProcessKind constant with the
            // matching Values constant.
            advancedFeatures.Add(ProcessKind.AI, Values.AI);
            advancedFeatures.Add(ProcessKind.CLIENT, Values.CLIENT);
            advancedFeatures.Add(ProcessKind.LINKAGE, Values.LINKAGE);
            advancedFeatures.Add(ProcessKind.RETRANSMISSION, Values.RETRANSMISSION);
            advancedFeatures.Add(ProcessKind.SYNCHRONZE, Values.SYNCHRONZE);
            advancedFeatures.Add(ProcessKind.TELECOMM, Values.TELECOMM);
            advancedFeatures.Add(ProcessKind.UPDATE, Values.UPDATE);
            InitializeComponent();
            // The icon is replaced only if the logo file exists under the startup folder.
            // Otherwise the icon set by InitializeComponent stays.
            string path = Path.Combine(Application.StartupPath, "logo", Values.RESOURCE_LOGO_ICO);
            if (File.Exists(path))
            {
                this.Icon = new Icon(path);
            }
            // Columns 2 to 4 hold the start picker, the "to" label and the end picker. Zero width
            // plus hidden controls start the bar in text-search mode, and
            // cbxSearchCondition_SelectedIndexChanged switches between the two modes.
            tableLayoutPanel3.ColumnStyles[2].Width = 0;
            tableLayoutPanel3.ColumnStyles[3].Width = 0;
            tableLayoutPanel3.ColumnStyles[4].Width = 0;
            dtpStart.Visible = dtpEnd.Visible = this.labTo.Visible = false;
        }
        #endregion

        #region events
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Any exception is logged with ErrLoadMainForm and the remaining steps are skipped, so
            // later event hookups may not happen.
            try
            {
                // The engines start in the order preprocess, diagnose (second argument 0), rhythm.
                // MainForm_FormClosed shuts them down in the same order.
                InitEcgPreprocess(CommonValues.EcgSettings);
                InitEcgDiagnose(CommonValues.EcgSettings, 0);
                InitEcgRhythmDiagnose(CommonValues.EcgSettings);
                CommonFuns.ExecuteAdvFeatureCall(null, null, null);
                LoadAdvancedFeatures();

                //init ui
                initUI();
                initData();

                // Captured on the UI thread after the UI is built, so code holding
                // CommonValues.MainTreadContext can post work back to this thread.
                CommonValues.MainTreadContext = SynchronizationContext.Current;
                txtSearchCondition.PlaceHolderStr = _langs[MsgID.MsgSearchDefault];

                // add event
                propertyGrid.BrowsableAttributes = new AttributeCollection(new Attribute[1]
                {
                  new BrowsableEx()
                });
                // The BrowsableAttributes set just above limits the grid to properties carrying
                // BrowsableEx.
                propertyGrid.SelectedGridItemChanged += new SelectedGridItemChangedEventHandler(this.PropertyGrid_SelectedGridItemChanged);
                fennemexPage.PageIndexChanged += new EventHandler(this.FennemexPage_PageIndexChanged);
            }
            catch (Exception ex)
            {
                CreateExceptionLog(ex, MsgID.ErrLoadMainForm, false);
            }
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Hover handling is wired only when the upload button is visible.
            if (btnUpload.Visible)
            {
                ShownState state = new ShownState();
                state.owner = this;
                Rectangle rectSetting = btnUpload.Bounds;
                // The hover area is a 16x16 square at the button's top-right corner. For example,
                // bounds with Right = 140 and Top = 4 give the rectangle (124, 4, 16, 16).
                state.rectSetting = new Rectangle(rectSetting.Right - 16, rectSetting.Top, 16, 16);
                btnUpload.MouseMove += new MouseEventHandler(state.OnToolStripMouseMove);
                btnUpload.MouseLeave += new EventHandler(ApplyToolStripState);
            }

            // add fileswatch
            bool isAutomaticallySyncData = CommonValues.IsAutoRefresh;
            // With auto refresh on, the data is refreshed once and then the folder is watched. A
            // blank configured folder falls back to the sample output path.
            if (isAutomaticallySyncData)
            {
                refreshSourceData(null, false, true);
                string path = CommonValues.DirectoryToRefresh;
                if (string.IsNullOrWhiteSpace(path))
                {
                    path = (string)GetSampleOutputPath((SampleSettings)GetSampleSetting());
                }
                // The filter is a single semicolon-separated string covering .db and .sav files.
                startFileWatch(path, "衡准云争*.db;*.sav");
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a dongleStatus of 0 prompts. Choosing Cancel sets e.Cancel and keeps the form
            // open, and any other status closes without asking.
            bool noDongle = dongleStatus == 0;
            if (noDongle)
            {
                bool isCancelled = (PromptMessage(MsgID.MsgIsClose, 1, MessageBoxButtons.OKCancel, new object[0]) == DialogResult.Cancel);
                if (isCancelled)
                {
                    e.Cancel = true;
                }
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Remote communication is released only when an IMAC client exists.
            ImacClient imacClient = FennemexApp.FennemexIMAC;
            if (imacClient != null)
            {
                DisposeRemoteDataComm(imacClient);
            }

            ECG_preprocess.Deinit();
            DeinitEcgDiagnose();
            DeinitEcgRhythmDiagnose();

            // Every registered background process still running is killed, and processes that have
            // already exited are skipped.
            foreach (int key in CommonValues.BackProcesses.Keys)
            {
                if (!CommonValues.BackProcesses[key].HasExited)
                {
                    CommonValues.BackProcesses[key].Kill();
                }
            }

            // The form is disposed before ExitApplication is called.
            Dispose();

            ExitApplication();
        }
        #endregion

        #region event methods
        private void cbxSearchCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The text is cleared on every switch, so text typed for one condition never carries
            // over to another.
            txtSearchCondition.Clear();

            // 检查时间：按日期范围查询
            if (VersionInformation.CONDITION.Equals(cbxSearchCondition.SelectedValue))
            {
                // Date mode: columns 2 to 4 size to the pickers and the label, column 1 collapses
                // and the text box is hidden.
                tableLayoutPanel3.ColumnStyles[2].SizeType = SizeType.AutoSize;
                tableLayoutPanel3.ColumnStyles[3].SizeType = SizeType.AutoSize;
                tableLayoutPanel3.ColumnStyles[4].SizeType = SizeType.AutoSize;
                dtpStart.Visible = dtpEnd.Visible = labTo.Visible = true;
                tableLayoutPanel3.ColumnStyles[1].Width = 0;
                txtSearchCondition.Visible = false;
            }
            else
            {
                // Text mode: column 1 gets txtSearchConditionWidth back, and columns 2 to 4 become
                // absolute zero-width columns with their controls hidden.
                tableLayoutPanel3.ColumnStyles[1].Width = txtSearchConditionWidth;
                tableLayoutPanel3.ColumnStyles[2].SizeType = SizeType.Absolute;
                tableLayoutPanel3.ColumnStyles[3].SizeType = SizeType.Absolute;
                tableLayoutPanel3.ColumnStyles[4].SizeType = SizeType.Absolute;
                tableLayoutPanel3.ColumnStyles[2].Width = 0;
                tableLayoutPanel3.ColumnStyles[3].Width = 0;
                tableLayoutPanel3.ColumnStyles[4].Width = 0;
                dtpStart.Visible = dtpEnd.Visible = labTo.Visible = false;
                txtSearchCondition.Visible = true;

                // The selected item's text is compared with each SearchCondition description.
                // Address and DataTime allow 100 characters and Zipcode allows 64, each with its
                // own placeholder. Any other condition keeps the previous MaxLength and
                // placeholder.
                bool flag1 = cbxSearchCondition.SelectedItem.ToString().Equals(EnumHelper.GetDescription<SearchCondition>(SearchCondition.Address));
                if (flag1)
                {
                    txtSearchCondition.MaxLength = 100;
                    txtSearchCondition.PlaceHolderStr = _langs[MsgID.MsgSearchDefault];
                    return;
                }
                bool flag2 = cbxSearchCondition.SelectedItem.ToString().Equals(EnumHelper.GetDescription<SearchCondition>(SearchCondition.Zipcode));
                if (flag2)
                {
                    txtSearchCondition.MaxLength = 64;
                    txtSearchCondition.PlaceHolderStr = _langs[MsgID.MsgSearchZipcode];
                    return;
                }
                bool flag3 = cbxSearchCondition.SelectedItem.ToString().Equals(EnumHelper.GetDescription<SearchCondition>(SearchCondition.DataTime));
                if (flag3)
                {
                    txtSearchCondition.MaxLength = 100;
                    txtSearchCondition.PlaceHolderStr = _langs[MsgID.MsgSearchDataTime];
                }
            }
        }
        #endregion
    }
}
