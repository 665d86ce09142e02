/*
 * Shows six views built from ECG samples on stacked canvases: the three arrays returned by
 * GetFrankData for indexes 0, 1 and 2 as waveforms, and three two-dimensional point sets made from
 * pairs of them. It also pages through them with a scroll bar and prints a two-page report. The
 * constructor converts the incoming wave data to short samples. Load derives the three arrays and
 * builds the six data sets, then init wires the combo boxes and scroll bar, and refreshWaveform
 * lays out and renders. Rendering always runs setLeadDataInfo (rectangles), then setCanvas
 * (canvases), then drawWaveData (render), and the paint and scroll handlers address _graphicsInfo
 * and both data dictionaries by the same positions 0 to 5. Gain and paper speed changes re-enter
 * that same path.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.Component.Controls;
using Fennemex.DAL;
using Fennemex.Utilities;
using Workstation.Base;

namespace Ecg.Report
{
    public partial class browse_tvcg : BaseReportBrowse_Advance
    {
        /// <summary>
        /// Samples per lead key as returned by ConvertEcgDataToShort; Load reads key 0 outside its
        /// try block, so data without that key throws there.
        /// </summary>
        private Dictionary<int, short[]> _waveData;
        /// <summary>
        /// One entry per lead rectangle; drawWaveData and the scroll handler take entries 0 to 5 by
        /// position, so the i-th entry is paired with data set i.
        /// </summary>
        private List<GraphicsInfoAdv> _graphicsInfo;
        private PropertyReportInfo _propertyReportInfo;
        private PropertyReportInfo _tvcgReportInfo;
        /// <summary>
        /// Keys 0, 1 and 2 hold the three arrays as PointD samples from getPointDs; filled once in
        /// Load and reused by every re-render.
        /// </summary>
        private Dictionary<int, List<PointD>> _singleBeatData;
        /// <summary>
        /// Keys 3, 4 and 5 hold the XY, XZ and ZY point pairs built by getPoints.
        /// </summary>
        private Dictionary<int, List<PointF>> _vectorData;//用于展示VCG趋势图
        private short[] vcgX;
        private short[] vcgY;
        private short[] vcgZ;
        /// <summary>
        /// Taken from lead 0's length, not from the three arrays; getPoints indexes vcgX, vcgY and
        /// vcgZ up to this bound, so each must be at least this long.
        /// </summary>
        private int vcgLength;

        /// <summary>
        /// Refetched on each layout; setCanvas looks up every rectangle's lead here by LeadIndex.
        /// </summary>
        private List<Lead> tvcgLeads;

        /// <summary>
        /// Left and right pixel margins subtracted from the grid width; the left one also shifts
        /// every rectangle's X.
        /// </summary>
        private float lWaveOffset = 94.4875f;
        private float rWaveOffset = 56.6925f;

        #region 报告及打印相关信息
        /// <summary>
        /// Backing field for ExportInfo; Load hands it to the base ReportContent, so a caller must
        /// set ExportInfo before the form loads for reports to receive it.
        /// </summary>
        ReportContent ct;

        public ReportContent ExportInfo
        {
            get { return ct; }
            set { ct = value; }
        }
        #endregion

        #region 窗体构造/析构函数
        public browse_tvcg(PropertyReportInfo propertyReportInfo, string diagnosticResult,
                       Dictionary<int, PointD[]> waveData, SampleSettings SampleSettingInfo)
            : base(propertyReportInfo, diagnosticResult, waveData, SampleSettingInfo)
        {
            InitializeComponent();
            // Detaching the toolbar and reattaching it after pnlScrollBoard is added puts it after
            // the scroll panel in panel1's control collection, which affects how WinForms docks
            // the two siblings.
            pnlToolbar.Parent = null;
            // Stays hidden until drawWaveData finds a render that reports it needs paging.
            pnlScrollBoard.Visible = false;
            this.panel1.Controls.Add(this.pnlScrollBoard);
            pnlToolbar.Parent = panel1;

            this.Text = CommonValues.Langs["CS_RECOMMENDSHOW"];
            _propertyReportInfo = propertyReportInfo;

            // The base receives the incoming PointD data; everything in this form reads only the
            // converted short samples.
            _waveData = TORTEFENParseUtils.ConvertEcgDataToShort(waveData, false);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void browse_tvcg_Load(object sender, EventArgs e)
        {
            _singleBeatData = new Dictionary<int, List<PointD>>();
            _vectorData = new Dictionary<int, List<PointF>>();
            // LeadMode is forced to 0 on the shared sample settings before rendering, printing and
            // export use them.
            _sampleSettings.LeadMode = 0;
            _graphicsInfo = new List<GraphicsInfoAdv>();

            vcgX = CommonFuns.GetFrankData(0, _waveData);
            vcgY = CommonFuns.GetFrankData(1, _waveData);
            vcgZ = CommonFuns.GetFrankData(2, _waveData);

            vcgLength = _waveData[0].Length;

            labEnd.Text = _propertyReportInfo.AcquisitionDurationVal + CommonValues.Langs["CS_SECOND"];

            hScrollBar.ValueChanged += new EventHandler(HScrollBar_ValueChanged);

            //0-->vcgX
            //1-->vcgY
            //2-->vcgZ
            //3,4,5-->平面向量图
            for (int i = 0; i <= 5; i++)
            {
                // Indexes 0 to 2 go to _singleBeatData and 3 to 5 to _vectorData, so each
                // dictionary holds only its own keys and every later lookup must follow this
                // split.
                if (i <= 2)
                    _singleBeatData[i] = getPointDs(i);
                else
                    _vectorData[i] = getPoints(i);
            }

            try
            {
                // The background is drawn once here; drawWaveData redraws it only when the scroll
                // panel's visibility changes.
                setBackground(CommonValues.EcgSettings.ShowGrid == 1);

                picBoard.Paint += new PaintEventHandler(picBoard_Paint);

                #region 报告

                //给报告控件设置参数属性
                this.ReportContent = ExportInfo;

                // The property grid, curReportInfo and the report pages use this separate object
                // filled by CopyPropertyValues, while the scroll label and sampling rate keep
                // reading _propertyReportInfo.
                _tvcgReportInfo = new PropertyReportInfo();
                PubFuns.CopyPropertyValues(_propertyReportInfo, _tvcgReportInfo);

                propertyGrid.SelectedObject = FunctionExtensions.SyncLangs(_tvcgReportInfo);
                curReportInfo = _tvcgReportInfo;

                #endregion

                // init must run first: it sets the scroll bar range before refreshWaveform may
                // page through it.
                init();

                refreshWaveform(true);
            }
            catch (Exception ex)
            {
                // Setup failures are logged without a prompt or rethrow, so the form can open with
                // a partly built view.
                Logger.CreateLog(ex, CommonValues.Langs["CS_FAILED_OPER"], false);
            }
        }

        private void browse_tvcg_Shown(object sender, EventArgs e)
        {
        }

        private void picBoard_Paint(object sender, PaintEventArgs e)
        {
            // Only entries with both a canvas and a render result are painted, each at its
            // rectangle's top-left corner.
            foreach (GraphicsInfoAdv info in _graphicsInfo)
            {
                if (info.Canvas != null && info.CurrentRenderInfo != null)
                    info.Canvas.PaintTo(e.Graphics, info.Rect.Location);
            }
        }

        private void browse_tvcg_FormClosing(object sender, FormClosingEventArgs e)
        {
            CommonFuns.DeinitGraphicsInfo(this._graphicsInfo);
        }

        private void HScrollBar_ValueChanged(object sender, System.EventArgs e)
        {
            // Guards calls made before layout; setDiagnosePosition passes null sender and
            // arguments, which this handler never reads.
            if (_graphicsInfo.Count <= 0)
                return;

            // The scroll value is a sample offset: all six data sets skip this many points, the
            // planar ones included.
            _startPosition = hScrollBar.Value;

            int samplingRate = _propertyReportInfo.EcgFileInfo.SamplingRate;
            bool multChannel = false;
            bool vectorMultChannel = false;

            for (int i = 0; i <= 5; i++)
            {
                RenderUnitInfoAdv renderInfo;
                GraphicsInfoAdv gInfo = _graphicsInfo[i];

                EcgCanvasAdv canvas = gInfo.Canvas;

                if (i <= 2)
                {
                    List<PointD> ptDs = _singleBeatData[i];

                    // Seconds shown = offset / sample count × acquisition duration, rounded to two
                    // decimals; e.g. offset 2500 of 5000 samples over 10 s gives "5.00". It is
                    // recomputed for each of the first three channels.
                    labBegin.Text = Math.Round((double)_startPosition / (double)ptDs.Count *
                        (double)_propertyReportInfo.AcquisitionDurationVal, 2,
                        MidpointRounding.AwayFromZero).ToString("0.00");

                    // Copying to an array and trimming with Skip leaves _singleBeatData untouched
                    // for later pages.
                    PointD[] singlePoints = new PointD[ptDs.Count];

                    ptDs.CopyTo(singlePoints);

                    // The out flag is ignored here; only drawWaveData uses it to decide on paging.
                    renderInfo = canvas.RenderRpt(singlePoints.Skip(_startPosition).ToList(), _waveSettings.Gain,
                        _waveSettings.ScanSpeed, out multChannel, samplingRate, SysConstants.PIX_SCALE,
                        true);

                    gInfo.CurrentRenderInfo = renderInfo;
                }
                else
                {
                    List<PointF> pts = _vectorData[i];
                    PointF[] points = new PointF[pts.Count];
                    pts.CopyTo(points);

                    renderInfo = canvas.RenderRpt(points.Skip(_startPosition).ToList(), _waveSettings.Gain,
                        _waveSettings.ScanSpeed, out vectorMultChannel, samplingRate, SysConstants.PIX_SCALE,
                        true);

                    gInfo.CurrentRenderInfo = renderInfo;
                }
            }

            picBoard.Refresh();
            labBegin.Refresh();

            // Next stays enabled only while value + LargeChange is below Maximum; e.g. Maximum
            // 5000, LargeChange 500: value 4500 disables it.
            btnLast.Enabled = hScrollBar.Value > 0;
            btnNext.Enabled = hScrollBar.Value + hScrollBar.LargeChange < hScrollBar.Maximum;
        }

        private void btnReport_Click(object sender, EventArgs e)
        {

        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            List<Image> images = new List<Image>();
            try
            {
                // The patient's pid becomes the report name for both paths.
                string reportName = _patientInfo.pid;

                //若设置了打印预览，则强制使用预览功能打印
                if (Fennemex.Common.CommonValues.IsPreviewBeforePrint)
                {
                    // The preview path builds images first; FileExport receives the current offset
                    // so exports from the preview match the viewed position.
                    images = createReportImages();

                    FileExport fe = new FileExport(_sampleSettings, _waveSettings);
                    fe.FontName = this.Font.Name;
                    fe.StartPosition = _startPosition;

                    PrintPreview pp = new PrintPreview(images, reportName, true)
                    {
                        FileExporting = fe,
                        ReportInfo = this._propertyReportInfo,
                        ExportInfo = this.ReportContent,
                    };

                    pp.ShowDialogEx(this, false, false);
                }
                else
                {
                    // The handler receives an empty image list; images are built only when a
                    // handler is returned.
                    ReportPrint reportPrint = ReportHandler.GetPrintHandler(this, reportName, images, null, true, true);
                    if (reportPrint != null)
                    {
                        if (images == null || images.Count <= 0)
                            images = createReportImages();

                        reportPrint.ImageList = images;
                        reportPrint.Print(this);
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, CommonValues.Langs["CS_FAILED_OPER"], false);
                CommonFuns.PromptError(this, ex.Message, "", false);
            }
            finally
            {
                // In every path, failures included, whatever list images holds at this point is
                // passed to ToolExtensions.Dispose.
                Fennemex.Utilities.ToolExtensions.Dispose(images);
            }
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            if (hScrollBar.Visible)
            {
                // Steps back a full SmallChange only if the result stays at 0 or above; with
                // SmallChange 1000 and value 600 the click does nothing instead of going to 0.
                if (hScrollBar.Value - hScrollBar.SmallChange >= 0)
                {
                    hScrollBar.Value -= hScrollBar.SmallChange;
                }

            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (hScrollBar.Visible)
            {
                // Needs room for both the large and small step; e.g. Maximum 5000, LargeChange
                // 500, SmallChange 1000: value 4000 moves to 5000, value 4100 does not move.
                if (hScrollBar.Value + hScrollBar.LargeChange <= hScrollBar.Maximum &&
                    hScrollBar.Value + hScrollBar.SmallChange <= hScrollBar.Maximum)
                {
                    hScrollBar.Value += hScrollBar.SmallChange;
                }
            }
        }

        private void cbxPaperSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            // refreshWaveform rebuilds rectangles and canvases, not only the render, since canvas
            // scale depends on the settings.
            _waveSettings.ScanSpeed = Convert.ToSingle(cbxPaperSpeed.SelectedValue);
            refreshWaveform(false);
        }

        private void cbxGain_SelectedIndexChanged(object sender, EventArgs e)
        {
            _waveSettings.Gain = Convert.ToSingle(cbxGain.SelectedValue);
            refreshWaveform(false);
        }

        private void init()
        {
            //参数控件初始化
            Fennemex.Common.CommonFuns.InitCommboBoxItems<float>(cbxPaperSpeed, SysConstants.PaperSpeeds, false);
            Fennemex.Common.CommonFuns.InitCommboBoxItems<float>(cbxGain, SysConstants.Gains, false);
            cbxPaperSpeed.SelectedValue = _waveSettings.ScanSpeed;
            cbxGain.SelectedValue = _waveSettings.Gain;
            // Subscribed after the SelectedValue assignments so the initial selection cannot call
            // refreshWaveform before Load reaches it.
            cbxPaperSpeed.SelectedIndexChanged += new EventHandler(cbxPaperSpeed_SelectedIndexChanged);
            cbxGain.SelectedIndexChanged += new EventHandler(cbxGain_SelectedIndexChanged);

            if (_waveData == null)
                return;

            if (_waveData.Count <= 0)
                return;

            hScrollBar.Minimum = 0;
            // The range is the sample count of the first wave-data entry; a WinForms scroll bar
            // lets the user drag only to Maximum - LargeChange + 1, while the buttons set Value
            // directly.
            hScrollBar.Maximum = _waveData.ElementAt(0).Value.Length;
            hScrollBar.Value = _startPosition;
        }

        private void setDiagnosePosition()
        {
            // Re-renders all six canvases at the scroll bar's current value.
            HScrollBar_ValueChanged(null, null);
        }

        /// <summary>
        /// 刷新波形图
        /// </summary>
        /// <param name="paintBackGrid"></param>
        private void refreshWaveform(bool paintBackGrid = false)
        {
            // _startPosition is zeroed here, but when drawWaveData turns paging on,
            // setDiagnosePosition reloads it from hScrollBar.Value, which this method leaves
            // unchanged.
            labBegin.Text = "0";

            //显示页初始化为0
            _startPosition = 0;

            setLeadDataInfo();

            drawWaveData(paintBackGrid);
        }

        /// <summary>
        /// 设置图信息
        /// </summary>
        private void setLeadDataInfo()
        {
            //通道高度
            int mHeight;

            // Six rows in one column, one per data set; Rests adds no extra rows.
            int dataCount = 6;
            int Columns = 1;
            int Rests = 0;

            int unitx;

            //创建绘图区
            CommonFuns.DeinitGraphicsInfo(_graphicsInfo);

            // Example: grid width 1000 gives (1000 − 151.18) / 1, cast to 848 px per column.
            unitx = (int)((_gridRect.Width - (lWaveOffset + rWaveOffset)) / Columns);

            // Integer division; a grid height of 600 gives 100 px per row.
            mHeight = _gridRect.Height / (dataCount + Rests);

            int row = 0;
            int column = 0;

            tvcgLeads = CommonFuns.GetVectorLeads(0);

            foreach (Lead lead in tvcgLeads)
            {
                // Leads after the sixth fall outside the rows and get rows below the grid spanning
                // the board width minus both margins.
                bool inRows = row < dataCount;

                GraphicsInfoAdv gInfo = new GraphicsInfoAdv();
                gInfo.LeadIndex = lead.Index;

                // X = column × unitx + left margin, cast to int, so column 0 starts at 94 px.
                gInfo.Rect = new Rectangle((int)(column * unitx + lWaveOffset), row * mHeight,
                    (inRows ? unitx : (int)(picBoard.Width - (lWaveOffset + rWaveOffset))), mHeight);

                _graphicsInfo.Add(gInfo);

                // With Columns 1: rows 0 to 4 advance by one; at row 5 the column test is true, so
                // row becomes 6; any further lead moves down one row each.
                if (!inRows)
                {
                    column = 0;
                    row++;
                }
                else if (row >= dataCount - 1)
                {
                    if (column >= Columns - 1)
                    {
                        row++;
                        column = 0;
                    }
                    else
                    {
                        column++;
                        row = 0;
                    }
                }
                else
                {
                    row++;
                }
            }

            // Canvases are built only after all rectangles exist, since each takes its rectangle's
            // size and location.
            setCanvas();
        }

        //为各导联绘图区设置画布对象
        private void setCanvas()
        {
            if (_graphicsInfo.Count <= 0)
                return;

            // Vertical scale = ChannelWidth × Gain × PIX_SCALE, rounded by Convert.ToInt32
            // (midpoint to even), so a gain change alters every canvas.
            int ymsPerMm = Convert.ToInt32(_waveSettings.ChannelWidth * _waveSettings.Gain * SysConstants.PIX_SCALE);

            for (int _i = 0; _i < _graphicsInfo.Count; _i++)
            {
                GraphicsInfoAdv leadGraphics = _graphicsInfo[_i];

                Rectangle rect = leadGraphics.Rect;

                // First would throw on no match, but each LeadIndex was copied from this same list
                // in setLeadDataInfo.
                Lead leadInfo = tvcgLeads.First(o => o.Index == leadGraphics.LeadIndex);

                EcgCanvasAdv ecg = new EcgCanvasAdv(leadInfo, rect.Width, rect.Height, ymsPerMm, rect.Location);

                ecg.BackColor = picBoard.BackColor;

                leadGraphics.Canvas = ecg;
            }
        }

        private void drawWaveData(bool paintBackGrid = false)
        {
            int cnt = 0;
            // Ends up holding the point count of the index 2 render; it sets the scroll bar's
            // large step.
            int pointCount = 0;
            int samplingRate = _propertyReportInfo.EcgFileInfo.SamplingRate;
            bool multChannel = false;
            bool vectorMultChannel = false;

            //获取各导联
            for (int i = 0; i <= 5; i++)
            {
                RenderUnitInfoAdv renderInfo;
                GraphicsInfoAdv gInfo = _graphicsInfo[i];
                EcgCanvasAdv canvas = gInfo.Canvas;

                if (i <= 2)
                {
                    List<PointD> ptDs = _singleBeatData[i];

                    // Renders from position 0 over the full list; a true out flag from any of the
                    // six renders counts toward cnt.
                    renderInfo = canvas.RenderRpt(ptDs, _waveSettings.Gain, _waveSettings.ScanSpeed,
                        out multChannel, samplingRate, SysConstants.PIX_SCALE, true);
                    pointCount = renderInfo.Points.Count;

                    if (multChannel)
                        cnt++;

                    gInfo.CurrentRenderInfo = renderInfo;
                }
                else
                {
                    List<PointF> pts = _vectorData[i];

                    renderInfo = canvas.RenderRpt(pts, _waveSettings.Gain, _waveSettings.ScanSpeed,
                        out vectorMultChannel, samplingRate, SysConstants.PIX_SCALE, true);

                    if (vectorMultChannel)
                        cnt++;

                    gInfo.CurrentRenderInfo = renderInfo;
                }
            }

            var curPageControlsVisible = pnlScrollBoard.Visible;

            // Any true flag shows paging: e.g. pointCount 2000 gives LargeChange 500, SmallChange
            // is fixed at 1000 samples, and setDiagnosePosition re-renders at the scroll value.
            if (cnt > 0)
            {
                pnlScrollBoard.Visible = true;
                btnLast.Enabled = false;
                btnNext.Enabled = true;

                //水平滚动条设置
                hScrollBar.LargeChange = pointCount / 4;
                hScrollBar.SmallChange = 1000;

                setDiagnosePosition();
            }
            else
            {
                pnlScrollBoard.Visible = false;
                btnLast.Enabled = btnNext.Enabled = false;
                // Without paging the full renders stay and the board is only invalidated.
                picBoard.Invalidate();
            }

            bool blackGrid = CommonValues.EcgSettings.ShowGrid == 1;

            // setBackground reruns only when the scroll panel's visibility flipped during this
            // call.
            if (curPageControlsVisible != pnlScrollBoard.Visible)
            {
                setBackground(blackGrid);
            }
        }

        //X,Y,Z三个方向的数据
        private List<PointD> getPointDs(int index)
        {
            List<PointD> resultData = new List<PointD>();

            if (index <= 2)
            {
                // An index above 2 returns an empty list; otherwise each sample goes into Val and
                // the other fields keep the values from PointD(0, 0).
                PointD pointD = new PointD(0, 0);

                if (index == 0)
                {
                    for (int i = 0; i < vcgX.Length; i++)
                    {
                        pointD.Val = vcgX[i];
                        resultData.Add(pointD);
                    }
                }
                else if (index == 1)
                {
                    for (int i = 0; i < vcgY.Length; i++)
                    {
                        pointD.Val = vcgY[i];
                        resultData.Add(pointD);
                    }
                }
                else if (index == 2)
                {
                    for (int i = 0; i < vcgZ.Length; i++)
                    {
                        pointD.Val = vcgZ[i];
                        resultData.Add(pointD);
                    }
                }
            }

            return resultData;
        }

        //2维数据的集合，处理vcg面角和趋势图
        private List<PointF> getPoints(int index)
        {
            List<PointF> resultData = new List<PointF>();
            PointF pointF = PointF.Empty;

            //3之后是平面向量图
            if (index >= 3)
            {
                for (int i = 0; i < vcgLength; i++)
                {
                    short x = vcgX[i];
                    short y = vcgY[i];
                    short z = vcgZ[i];

                    if (index == 3)
                    {
                        pointF = new PointF(x, y);
                    }
                    else if (index == 4)
                    {
                        pointF = new PointF(x, z);
                    }
                    else if (index == 5)
                    {
                        pointF = new PointF(z, y);
                    }

                    resultData.Add(pointF);
                }
            }
            else
            {
                // Indexes below 3 give points with X = 0 and Y the sample, used for the report's
                // first three channels; a negative index adds PointF.Empty for each sample.
                for (int i = 0; i < vcgLength; i++)
                {
                    if (index == 0)
                    {
                        pointF = new PointF(0, vcgX[i]);
                    }
                    else if (index == 1)
                    {
                        pointF = new PointF(0, vcgY[i]);
                    }
                    else if (index == 2)
                    {
                        pointF = new PointF(0, vcgZ[i]);
                    }

                    resultData.Add(pointF);
                }
            }

            return resultData;
        }

        //生成报告图片对象
        private List<Image> createReportImages()
        {
            float widthRatio = 1;
            List<Image> images = new List<Image>();

            //在报告单里按2页来展示
            Size[] sizes = new Size[] { Fennemex.Common.SysConstants.EXPORT_SIZE,
                new Size(Fennemex.Common.SysConstants.EXPORT_SIZE.Height,
                    Fennemex.Common.SysConstants.EXPORT_SIZE.Width) };

            //准备全导联单元导联数据
            Dictionary<int, List<System.Drawing.PointF>> allLeadsData = new Dictionary<int, List<System.Drawing.PointF>>();

            for (int i = 0; i < 6; i++)
            {
                // The report builds its own six sets from getPoints, so the three arrays reach it
                // as PointF, not as the PointD lists drawn on screen.
                allLeadsData[i] = getPoints(i);
            }

            //分两页
            for (int i = 0; i < 2; i++)
            {
                // Both pages get the same data, title, property-grid report info and start offset;
                // only the size differs.
                Image img = new ReportDraw(sizes[i], CommonValues.Langs["CS_VCG"], 2,
                      null, this.Font.Name, widthRatio, false)
                {
                    ReportInfo = this._tvcgReportInfo,
                    ExportInfo = base.ReportContent,
                    SampleSets = _sampleSettings,
                    WaveSets = _waveSettings,
                    WaveDataAdv = allLeadsData,
                    StartPosition = _startPosition,
                    RptTitle = CommonValues.Langs["CS_VCG"]
                }.CreateReportImage();

                images.Add(img);
            }

            return images;
        }

        #region 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Fennemex.Component.Controls.RoundButton btnReport;
        private Fennemex.Component.Controls.FennemexComboBox cbxGain;
        private Fennemex.Component.Controls.FennemexComboBox cbxPaperSpeed;
        private Fennemex.Component.Controls.RoundButton btnPrint;
        private Fennemex.Component.Controls.RoundButton btnLast;
        private Fennemex.Component.Controls.RoundButton btnNext;
        protected System.Windows.Forms.TableLayoutPanel pnlScrollBoard;
        protected System.Windows.Forms.Label labBegin;
        protected System.Windows.Forms.Label labEnd;
        protected System.Windows.Forms.HScrollBar hScrollBar;

        /// <summary>
        /// The toolbar table has seven columns: paper speed, gain, previous, next, the hidden
        /// Report button, print, and a stretching filler; the scroll panel holds the begin label,
        /// scroll bar and end label in 75 px, 100% and 75 px columns.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnLast = new Fennemex.Component.Controls.RoundButton(this.components);
            this.cbxPaperSpeed = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.btnPrint = new Fennemex.Component.Controls.RoundButton(this.components);
            this.cbxGain = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.btnNext = new Fennemex.Component.Controls.RoundButton(this.components);
            this.btnReport = new Fennemex.Component.Controls.RoundButton(this.components);
            this.pnlScrollBoard = new System.Windows.Forms.TableLayoutPanel();
            this.labBegin = new System.Windows.Forms.Label();
            this.labEnd = new System.Windows.Forms.Label();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            ((System.ComponentModel.ISupportInitialize)(this.picBoard)).BeginInit();
            this.pnlToolbar.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlScrollBoard.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlToolbar
            // 
            this.pnlToolbar.Controls.Add(this.tableLayoutPanel1);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 7;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.btnLast, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbxPaperSpeed, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnPrint, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbxGain, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnNext, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnReport, 4, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(862, 40);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // btnLast
            // 
            this.btnLast.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnLast.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.btnLast.BaseColor = System.Drawing.Color.FromArgb(30, 60, 90);
            this.btnLast.DataFlag = null;
            this.btnLast.ForeColor = System.Drawing.Color.White;
            this.btnLast.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnLast.IsHighlight = true;
            this.btnLast.Location = new System.Drawing.Point(225, 5);
            this.btnLast.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.btnLast.Name = "btnLast";
            this.btnLast.RoundStyle = (Fennemex.Component.RoundStyle)5;
            this.btnLast.Size = new System.Drawing.Size(87, 30);
            this.btnLast.TabIndex = 0;
            this.btnLast.Text = "上一页";
            this.btnLast.UseVisualStyleBackColor = false;
            this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
            // 
            // cbxPaperSpeed
            // 
            this.cbxPaperSpeed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxPaperSpeed.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.cbxPaperSpeed.CheckedListBox = null;
            this.cbxPaperSpeed.Control = null;
            this.cbxPaperSpeed.CtlType = (Fennemex.Component.Controls.FennemexComboBox.TypeC)5;
            this.cbxPaperSpeed.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxPaperSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPaperSpeed.ForeColor = System.Drawing.Color.White;
            this.cbxPaperSpeed.FormattingEnabled = true;
            this.cbxPaperSpeed.IntegralHeight = false;
            this.cbxPaperSpeed.Location = new System.Drawing.Point(3, 5);
            this.cbxPaperSpeed.Name = "cbxPaperSpeed";
            this.cbxPaperSpeed.PlaceHolderStr = null;
            this.cbxPaperSpeed.Size = new System.Drawing.Size(105, 30);
            this.cbxPaperSpeed.TabIndex = 49;
            this.cbxPaperSpeed.TreeView = null;
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnPrint.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.btnPrint.BaseColor = System.Drawing.Color.FromArgb(30, 60, 90);
            this.btnPrint.DataFlag = null;
            this.btnPrint.ForeColor = System.Drawing.Color.White;
            this.btnPrint.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnPrint.IsHighlight = true;
            this.btnPrint.Location = new System.Drawing.Point(532, 5);
            this.btnPrint.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.RoundStyle = (Fennemex.Component.RoundStyle)5;
            this.btnPrint.Size = new System.Drawing.Size(87, 30);
            this.btnPrint.TabIndex = 3;
            this.btnPrint.Text = "打印";
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // cbxGain
            // 
            this.cbxGain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxGain.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.cbxGain.CheckedListBox = null;
            this.cbxGain.Control = null;
            this.cbxGain.CtlType = (Fennemex.Component.Controls.FennemexComboBox.TypeC)5;
            this.cbxGain.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxGain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGain.ForeColor = System.Drawing.Color.White;
            this.cbxGain.FormattingEnabled = true;
            this.cbxGain.Location = new System.Drawing.Point(114, 5);
            this.cbxGain.Name = "cbxGain";
            this.cbxGain.PlaceHolderStr = null;
            this.cbxGain.Size = new System.Drawing.Size(105, 30);
            this.cbxGain.TabIndex = 50;
            this.cbxGain.TreeView = null;
            // 
            // btnNext
            // 
            this.btnNext.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnNext.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.btnNext.BaseColor = System.Drawing.Color.FromArgb(30, 60, 90);
            this.btnNext.DataFlag = null;
            this.btnNext.ForeColor = System.Drawing.Color.White;
            this.btnNext.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnNext.IsHighlight = true;
            this.btnNext.Location = new System.Drawing.Point(325, 5);
            this.btnNext.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.btnNext.Name = "btnNext";
            this.btnNext.RoundStyle = (Fennemex.Component.RoundStyle)5;
            this.btnNext.Size = new System.Drawing.Size(87, 30);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "下一页";
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnReport
            // 
            this.btnReport.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnReport.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.btnReport.BaseColor = System.Drawing.Color.FromArgb(30, 60, 90);
            this.btnReport.DataFlag = null;
            this.btnReport.ForeColor = System.Drawing.Color.White;
            this.btnReport.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnReport.IsHighlight = true;
            this.btnReport.Location = new System.Drawing.Point(432, 5);
            this.btnReport.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.btnReport.Name = "btnReport";
            this.btnReport.RoundStyle = (Fennemex.Component.RoundStyle)5;
            this.btnReport.Size = new System.Drawing.Size(87, 30);
            this.btnReport.TabIndex = 2;
            this.btnReport.Text = "报告";
            this.btnReport.UseVisualStyleBackColor = false;
            this.btnReport.Visible = false;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // pnlScrollBoard
            // 
            this.pnlScrollBoard.BackColor = System.Drawing.Color.White;
            this.pnlScrollBoard.ColumnCount = 3;
            this.pnlScrollBoard.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.pnlScrollBoard.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlScrollBoard.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.pnlScrollBoard.Controls.Add(this.labBegin, 0, 0);
            this.pnlScrollBoard.Controls.Add(this.labEnd, 2, 0);
            this.pnlScrollBoard.Controls.Add(this.hScrollBar, 1, 0);
            this.pnlScrollBoard.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlScrollBoard.Location = new System.Drawing.Point(0, 791);
            this.pnlScrollBoard.Name = "pnlScrollBoard";
            this.pnlScrollBoard.RowCount = 1;
            this.pnlScrollBoard.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlScrollBoard.Size = new System.Drawing.Size(914, 20);
            this.pnlScrollBoard.TabIndex = 28;
            // 
            // labBegin
            // 
            this.labBegin.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labBegin.AutoSize = true;
            this.labBegin.ForeColor = System.Drawing.Color.Black;
            this.labBegin.Location = new System.Drawing.Point(61, 4);
            this.labBegin.Name = "labBegin";
            this.labBegin.Size = new System.Drawing.Size(11, 12);
            this.labBegin.TabIndex = 0;
            this.labBegin.Text = "0";
            // 
            // labEnd
            // 
            this.labEnd.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labEnd.AutoSize = true;
            this.labEnd.ForeColor = System.Drawing.Color.Black;
            this.labEnd.Location = new System.Drawing.Point(842, 4);
            this.labEnd.Name = "labEnd";
            this.labEnd.Size = new System.Drawing.Size(0, 12);
            this.labEnd.TabIndex = 1;
            // 
            // hScrollBar
            // 
            this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hScrollBar.Location = new System.Drawing.Point(75, 0);
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(764, 20);
            this.hScrollBar.TabIndex = 2;
            // 
            // browse_tvcg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1266, 813);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "browse_tvcg";
            this.Text = "browse_tvcg";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.browse_tvcg_FormClosing);
            this.Load += new System.EventHandler(this.browse_tvcg_Load);
            this.Shown += new System.EventHandler(this.browse_tvcg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.picBoard)).EndInit();
            this.pnlToolbar.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnlScrollBoard.ResumeLayout(false);
            this.pnlScrollBoard.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
