/*
 * Dialog that shows one stored ECG report as a property grid of report fields, a diagnosis text
 * box and a waveform picture with a horizontal scrollbar. The constructor keeps the caller's
 * report as _reportInfo and builds a separate working copy, curReportInfo, which the grid shows
 * and re-diagnosis updates. Load fills the grid and text, Shown draws the waves, and closing frees
 * the drawing resources. The user can edit the diagnosis text through a dictionary dialog, or
 * re-run analysis on a window that starts at the scrollbar position, which rewrites the
 * measurement fields of curReportInfo and the result text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.Component.Controls;
using Fennemex.DAL;
using Fennemex.Utilities;
using static Workstation.Base.ecg_algorithm.ECG_diagnose;

namespace Workstation.Base
{
    public partial class BaseReportBrowse : BaseDialogForm
    {
        public Action<PropertyReportInfo, string, ecgdiagnosis> OnReportModified;
        protected Func<ecgdiagnosis, Task<bool>> AutoExport;

        /// <summary>
        /// The report passed in by the caller; re-diagnosis reads its Id, duration and sampling
        /// rate, but writes its results only to curReportInfo.
        /// </summary>
        protected PropertyReportInfo _reportInfo;
        protected PropertyReportInfo curReportInfo;
        protected ReportContent reportContent;
        protected Image _backGridImage;
        protected string _diagnoseResult;
        protected DiagResultInfo _stdDiagInfo;
        protected SampleSettings _sampleSettings;
        protected WaveSettings _waveSettings;
        /// <summary>
        /// Lead data keyed by an int, used both for drawing and, after conversion to short samples,
        /// for re-diagnosis.
        /// </summary>
        protected Dictionary<int, PointD[]> _ecgData;
        protected Dictionary<int, GraphicsInfo> _graphicsInfo;
        protected patientInfo _patientInfo;
        protected bool _hideGrid;
        private Tuple<int, int, int> _layout;
        private int _capacity;
        private bool _scrollValueChanged;
        private TextBox _PropertyGridTextBox;
        private bool _isManualRefresh;
        private Dictionary<string, PropertyEditorInfo> _editableParas;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel2;
        private Label labResult;
        private Label labelECGInfo;
        private TableLayoutPanel tableLayoutPanel3;
        private RoundButton btnModify;
        private RoundButton btnSave;
        protected ToolStripEx toolStrip1;
        protected TableLayoutPanel tableLayoutPanel1;
        protected PropertyGrid propertyGrid;
        protected RoundButton btnReDiagnosis;
        protected PictureBox picBoard;
        protected TextBoxEx txtResult;
        protected HScrollBar hScrollBar;
        private TableLayoutPanel tlpScroller;
        private Label labBegin;
        private Label labEnd;
        private CustomToolStripButton btnSendToHis;
        private CustomToolStripDropdownButton btnPaper;
        private CustomToolStripDropdownButton btnGain;
        private CustomToolStripDropdownButton btnLayout;
        private CustomToolStripButton btnPrint;
        private CustomToolStripButton btnGrid;
        private CustomToolStripButton btnRuler;
        private CustomToolStripButton btnProperty;
        private CustomToolStripButton btnExit;

        public BaseReportBrowse()
        {
            InitializeComponent();
        }

        public BaseReportBrowse(PropertyReportInfo propertyReportInfo,
            string diagnosticResult,
            Dictionary<int, PointD[]> ecgData,
            SampleSettings SampleSettingInfo)
        {
            InitializeComponent();
            // For any language ID other than 2052, each tool strip item is set to size itself to
            // its text.
            if (CommonValues.LanguageID != 2052)
            {
                foreach (var stripItem in toolStrip1.Items)
                {
                    ((ToolStripItem)stripItem).AutoSize = true;
                }
            }
            _reportInfo = propertyReportInfo;
            // The copies give the grid an object it can change without touching
            // propertyReportInfo, while the waveform itself stays shared with the original.
            curReportInfo = PubFuns.CloneObject(propertyReportInfo, nameof(_reportInfo.EcgFileInfo));
            curReportInfo.EcgFileInfo = PubFuns.CloneObject(propertyReportInfo.EcgFileInfo, nameof(propertyReportInfo.EcgFileInfo.Waveform));
            curReportInfo.EcgFileInfo.Waveform = propertyReportInfo.EcgFileInfo.Waveform;//这表示层比较浅，不需要使用深拷贝
            _diagnoseResult = diagnosticResult;
            _ecgData = ecgData;
            _sampleSettings = SampleSettingInfo;
        }

        private void BaseReportBrowse_Load(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }
            init();
            // The handler is attached after init() has run.
            propertyGrid.SelectedGridItemChanged += propertyGrid_SelectedGridItemChanged;
            // This limits the grid to the properties that the BrowsableEx attribute marks.
            propertyGrid.BrowsableAttributes = new AttributeCollection(new BrowsableEx());
            CommonFuns.SetMeasureItemVisible(curReportInfo, true);
            propertyGrid.SelectedObject = curReportInfo.SyncLangs();
            GridItem gridItem = propertyGrid.SelectedGridItem;
            // If the grid starts on a property inside a category, select that category instead, so
            // the grid opens on the group rather than on a single field.
            if (gridItem != null && gridItem.GridItemType == GridItemType.Property)
            {
                if (gridItem.Parent != null && gridItem.Parent.GridItemType == GridItemType.Category)
                {
                    gridItem = gridItem.Parent;
                }
                propertyGrid.SelectedGridItem = gridItem;
            }
            txtResult.Text = _diagnoseResult;
            labBegin.Text = "0.00";
            // The end label shows the acquisition duration followed by the localised seconds unit;
            // the start label is always 0.00.
            labEnd.Text = curReportInfo.AcquisitionDurationVal + _langs[nameof(Enums.LangEnum.S)];
        }

        private void BaseReportBrowse_Shown(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }
            // The diagnosis position is set even when there is no ECG data to draw.
            setDiagnosePostion();
            if (_ecgData == null || _ecgData.Count == 0)
            {
                this.ShowWarningMessage("NoEcgDataToDisplay", "", true);
                return;
            }
            drawWaveData(_ecgData);
        }

        private void BaseReportBrowse_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Each canvas and the background grid image hold GDI resources, so they are disposed
            // when the dialog closes.
            if (_graphicsInfo != null && _graphicsInfo.Count > 0)
            {
                foreach (var item in _graphicsInfo)
                {
                    var graphicInfo = item.Value;
                    if (graphicInfo?.Canvas != null)
                    {
                        graphicInfo.Canvas.Dispose();
                    }
                }
            }
            if (_backGridImage != null)
            {
                _backGridImage.Dispose();
            }
            GC.Collect();
        }

        private void btnModify_Click(object sender, EventArgs e)
        {
            picBoard.Focus();
            CaseDictionary para = new CaseDictionary() { resultInfo = txtResult.Text };
            // The callback goes through Invoke so that the text box is updated on the UI thread
            // whichever thread raises UpdateDiagResult.
            para.UpdateDiagResult += s => this.Invoke(new Action(() => { txtResult.Text = s; }));
            para.ShowDialog(this);
        }

        private void btnReDiagnosis_Click(object sender, EventArgs e)
        {
            var rid = _reportInfo.Id;
            // FirstOrDefault gives null when no report row has this id, and that null record is
            // passed on to GetDiagResultInfo.
            ecgreport record = _MyEntities.EcgReport.Where(x => x.id == rid).FirstOrDefault();
            try
            {
                var ecgData = TORTEFENParseUtils.ConvertEcgDataToShort(_ecgData, true);
                // The recording time sets both the window length and the analysed duration.
                int needIntNum = _reportInfo.EcgFileInfo.AcquisitionDuration / 1000;
                // Integer division drops part seconds: 10000 ms gives needIntNum 10 and
                // ScrollingLen 100, while 9999 ms gives 9 and 90.
                int ScrollingLen = 10 * needIntNum;
                int rhythmBegin = hScrollBar.Value;
                // Clamp the start so the window fits before the scrollbar maximum: with Maximum
                // 500, Value 450 and ScrollingLen 100, rhythmBegin becomes 400; with Maximum 60 it
                // becomes Max(0, -40) = 0.
                if (rhythmBegin > (hScrollBar.Maximum - ScrollingLen))
                {
                    rhythmBegin = Math.Max(0, hScrollBar.Maximum - ScrollingLen);
                }
                // The analysed segment starts at the scrollbar position and lasts needIntNum
                // seconds at the report's own sampling rate.
                var anaEcgData = EcgSample.GetDataForDiagnosis(ecgData, true, rhythmBegin, samplingRate: _reportInfo.EcgFileInfo.SamplingRate, duration: needIntNum);
                _stdDiagInfo = GetDiagResultInfo(record, anaEcgData, true, _sampleSettings.PaceOn);
                if (_stdDiagInfo != null)
                {
                    // The new analysis replaces any text the user had typed or chosen in the
                    // result box.
                    txtResult.Text = SetReportContentValues(_stdDiagInfo);
                    // Each measurement is turned into text and given its localised unit, so the
                    // grid holds display strings rather than numbers.
                    curReportInfo.HR = CommonFuns.GetTextForMeasureValue(_stdDiagInfo.hr, false) + " " + _langs[nameof(Enums.LangEnum.unit_BPM)];
                    String intvalue, feaValue;
                    // The R-V5 and S-V1 values come back as two strings, which fill the ratio and
                    // sum fields.
                    CommonFuns.GetTextForRv5Sv1(_stdDiagInfo.rv5, _stdDiagInfo.sv1, out intvalue, out feaValue, false);
                    curReportInfo.Rv5sv1Ratio = intvalue;
                    curReportInfo.Rv5sv1Plus = feaValue;
                    curReportInfo.P = CommonFuns.GetTextForMeasureValue(_stdDiagInfo.p, false) + " " + _langs[nameof(Enums.LangEnum.unit_ms)];
                    curReportInfo.PR = CommonFuns.GetTextForMeasureValue(_stdDiagInfo.pr, false) + " " + _langs[nameof(Enums.LangEnum.unit_ms)];
                    curReportInfo.QRS = CommonFuns.GetTextForMeasureValue(_stdDiagInfo.qrs, false) + " " + _langs[nameof(Enums.LangEnum.unit_ms)];
                    curReportInfo.QtqtcRatio = CommonFuns.GetTextForMeasureValue(_stdDiagInfo.qt, false) + "/"
                        + CommonFuns.GetTextForMeasureValue(_stdDiagInfo.qtc, false) + " " + _langs[nameof(Enums.LangEnum.unit_ms)];

                    // The three axes are joined with slashes and share one degree sign at the end.
                    curReportInfo.PqrstRatio = CommonFuns.GetTextForMeasureValue(_stdDiagInfo.pAxis, true) + "/"
                        + CommonFuns.GetTextForMeasureValue(_stdDiagInfo.qrsAxis, true) + "/"
                        + CommonFuns.GetTextForMeasureValue(_stdDiagInfo.tAxis, true) + " °";
                    // Assigning SelectedObject again makes the grid show the values that were just
                    // written.
                    propertyGrid.SelectedObject = curReportInfo.SyncLangs();
                }
                else
                {
                    this.ShowWarningMessage("reanalyzeNoResult", "", true);
                }
            }
            catch (Exception ex)
            {
                // Any failure in conversion, windowing or analysis is logged and shown as a
                // warning, and the grid and text keep their earlier values.
                Logger.CreateLog(ex, "reanalyzeFail"); this.ShowWarningMessage("reanalyzeFail", "", false);
            }
        }
    }
}
