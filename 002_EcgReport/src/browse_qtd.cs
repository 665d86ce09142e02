/*
 * Shows a scrollable, printable view of a recorded ECG for the QT report type. The constructor
 * converts the incoming wave points to sample arrays, and Load fills a QtdReportInfo from the
 * record's file. setLeadDataInfo then lays out one rectangle and EcgCanvas per related lead,
 * drawWaveData renders each lead into point lists, and picBoard_Paint draws them. If any lead
 * overruns the right edge, a bottom scroll row appears, and moving it re-renders every lead from
 * the new sample offset. _graphicsInfo and _startPosition are shared by rendering, scrolling and
 * printing, and the gain and paper-speed selectors rebuild the whole view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.Component.Controls;
using Fennemex.Utilities;

namespace Ecg.Report
{
	public partial class browse_qtd : BaseReportBrowse_Advance
	{
		/// <summary>
		/// Sample arrays keyed by lead index modulo 100, as read back in the render loops.
		/// </summary>
		private Dictionary<int, short[]> _waveData;

		/// <summary>
		/// One entry per related lead. The render loops look entries up by the lead's Index, so
		/// each entry's position in the list must equal its lead's Index.
		/// </summary>
		private List<GraphicsInfo> _graphicsInfo;

		private PropertyReportInfo _propertyReportInfo;

		private QtdReportInfo _qtdReportInfo;

		/// <summary>
		/// Set by the caller before the form loads, since Load copies it into ReportContent.
		/// </summary>
		private ReportContent _exportInfo;

		/// <summary>
		/// Left margin in pixels, subtracted with the right margin from the board width when sizing
		/// lead columns.
		/// </summary>
		private float lWaveOffset = 94.4875f;

		private float rWaveOffset = 56.6925f;

		private IContainer components;

		private TableLayoutPanel tableLayoutPanel1;

		private RoundButton btnReport;

		private FennemexComboBox cbxGain;

		private FennemexComboBox cbxPaperSpeed;

		private RoundButton btnPrint;

		private RoundButton btnNext;

		private RoundButton btnLast;

		protected TableLayoutPanel tableLayoutPanel4;

		protected Label labBegin;

		protected Label labEnd;

		protected HScrollBar hScrollBar;

		public ReportContent ExportInfo
		{
			get
			{
				return _exportInfo;
			}
			set
			{
				_exportInfo = value;
			}
		}

		public browse_qtd(PropertyReportInfo propertyReportInfo, string diagnosticResult, Dictionary<int, PointD[]> waveData, SampleSettings SampleSettingInfo)
			: base(propertyReportInfo, diagnosticResult, waveData, SampleSettingInfo)
		{
			InitializeComponent();
			pnlToolbar.Parent = null;
			panel1.Controls.Add(tableLayoutPanel4);
			pnlToolbar.Parent = panel1;
			Text = CommonValues.Langs["browse_qtd_Text"];
			_propertyReportInfo = propertyReportInfo;
			labEnd.Text = propertyReportInfo.AcquisitionDurationVal + CommonValues.Langs["Second"];
			hScrollBar.ValueChanged += HScrollBar_ValueChanged;
			// Converted once here. Every later render reads from these arrays, not from the PointD
			// input.
			_waveData = TORTEFENParseUtils.ConvertEcgDataToShort(waveData, false);
		}

		/// <summary>
		/// The finally block runs on both the early return and the exception path, so any error
		/// message is shown and the form is closed there.
		/// </summary>
		private void browse_qtd_Load(object sender, EventArgs e)
		{
			ReportContent = ExportInfo;
			_graphicsInfo = new List<GraphicsInfo>();
			_qtdReportInfo = new QtdReportInfo();
			PubFuns.CopyPropertyValues(_propertyReportInfo, _qtdReportInfo);
			string filePath = _propertyReportInfo.FilePath;
			string errMsg = string.Empty;
			try
			{
				// A return value of 1 marks success, and only then does the grid show the filled
				// report info.
				if (ReportHandler.SetQTReportInfo(_qtdReportInfo, filePath) == 1)
				{
					propertyGrid.SelectedObject = FunctionExtensions.SyncLangs(_qtdReportInfo);
					curReportInfo = _qtdReportInfo;
				}
				else
				{
					errMsg = _langs["Error"];
					return;
				}
			}
			catch (Exception ex)
			{
				errMsg = _langs["Error"];
				Logger.CreateLog(ex.ToString(), "browse_qtd");
			}
			finally
			{
				if (!string.IsNullOrEmpty(errMsg))
				{
					CommonFuns.PromptError(errMsg, "", true);
					Close();
				}
			}
			setBackground(false);
			picBoard.Paint += picBoard_Paint;
			init();
			refreshWaveform(true);
		}

		private void browse_qtd_Shown(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Render points are relative to each lead's rectangle, so each point is shifted by Rect.X
		/// and Rect.Y. A lead needs at least two points for DrawLines.
		/// </summary>
		private void picBoard_Paint(object sender, PaintEventArgs e)
		{
			// The canvases render without drawing in memory, so the points are drawn here.
			using (Pen pen = new Pen(CommonValues.ReportWaveColor, 1.5f))
			{
				foreach (GraphicsInfo info in _graphicsInfo)
				{
					RenderUnitInfo render = info.CurrentRenderInfo;
					if (render != null && render.Points.Count > 1)
						e.Graphics.DrawLines(pen, render.Points.Select(p => new PointF(p.X + info.Rect.X, p.Y + info.Rect.Y)).ToArray());
				}
			}
		}

		private void browse_qtd_FormClosing(object sender, FormClosingEventArgs e)
		{
			CommonFuns.DeinitGraphicsInfo(_graphicsInfo);
		}

		/// <summary>
		/// Until refreshWaveform fills _graphicsInfo, this returns at once, so setting the scroll
		/// value in init does nothing.
		/// </summary>
		private void HScrollBar_ValueChanged(object sender, EventArgs e)
		{
			if (_graphicsInfo.Count <= 0)
			{
				return;
			}
			// The scroll value is a sample offset. It is also stored in _startPosition, which
			// printing and export pass on.
			int index = _startPosition = hScrollBar.Value;
			int samplingRate = _propertyReportInfo.EcgFileInfo.SamplingRate;
			bool isArriveRight = false;
			foreach (Lead relatedLead in _sampleSettings.RelatedLeads)
			{
				// Lead Index 103, for example, reads the array under key 3.
				int waveKey = relatedLead.Index % 100;
				if (!_waveData.ContainsKey(waveKey))
				{
					continue;
				}
				short[] leadSamples = _waveData[waveKey];
				GraphicsInfo graphicsInfo = _graphicsInfo[relatedLead.Index];
				EcgCanvas canvas = graphicsInfo.Canvas;
				if (leadSamples.Length == 0)
				{
					continue;
				}
				// Start time in seconds is offset divided by sample count, times the record
				// duration. For example, 2500 of 10000 samples in a 10 s record gives 2.50.
				labBegin.Text = Math.Round((double)index / (double)leadSamples.Length * (double)_propertyReportInfo.AcquisitionDurationVal, 2, MidpointRounding.AwayFromZero).ToString("f2");
				short[] visibleSamples = new short[leadSamples.Length - index];
				Array.Copy(leadSamples, index, visibleSamples, 0, visibleSamples.Length);
				graphicsInfo.CurrentRenderInfo = canvas.Render(visibleSamples, _waveSettings.Gain, _waveSettings.ScanSpeed, out isArriveRight, samplingRate, SysConstants.PIX_SCALE, false);
			}
			picBoard.Refresh();
			labBegin.Refresh();
			btnLast.Enabled = hScrollBar.Value > 0;
			btnNext.Enabled = hScrollBar.Value + hScrollBar.LargeChange < hScrollBar.Maximum;
		}

		/// <summary>
		/// With preview on, the images go to a preview dialog. Otherwise the print handler is asked
		/// first, and images are made only if it supplied none. The finally block disposes the list
		/// on every path, including a null handler.
		/// </summary>
		private void btnPrint_Click(object sender, EventArgs e)
		{
			List<Image> imageList = new List<Image>();
			try
			{
				string pid = _patientInfo.pid;
				if (CommonValues.IsPreviewBeforePrint)
				{
					imageList = createReportImages();
					FileExport fileExporting = new FileExport(_sampleSettings, _waveSettings)
					{
						FontName = Font.Name,
						StartPosition = _startPosition
					};
					new PrintPreview(imageList, pid, true)
					{
						FileExporting = fileExporting,
						ReportInfo = _propertyReportInfo,
						ExportInfo = ReportContent
					}.ShowDialogEx(this, false, false);
				}
				else
				{
					ReportPrint printHandler = ReportHandler.GetPrintHandler(this, pid, imageList, null, true, true);
					if (printHandler == null)
					{
						return;
					}
					if (imageList == null || imageList.Count <= 0)
					{
						imageList = createReportImages();
					}
					printHandler.ImageList = imageList;
					printHandler.Print(this);
				}
			}
			catch (Exception ex)
			{
				Logger.CreateLog(ex, "browse_qtd", false);
				CommonFuns.PromptError(this, ex.Message, "", false);
			}
			finally
			{
				ToolExtensions.Dispose(imageList);
			}
		}

		private void btnReport_Click(object sender, EventArgs e)
		{
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			// The check uses LargeChange but the step is SmallChange, so the step is capped at
			// Maximum.
			if (hScrollBar.Visible && hScrollBar.Value + hScrollBar.LargeChange <= hScrollBar.Maximum)
			{
				hScrollBar.Value = Math.Min(hScrollBar.Value + hScrollBar.SmallChange, hScrollBar.Maximum);
			}
		}

		/// <summary>
		/// Steps back only when a full SmallChange fits. With Value 800 and SmallChange 1000
		/// nothing moves. Setting Value raises ValueChanged, which re-renders.
		/// </summary>
		private void btnLast_Click(object sender, EventArgs e)
		{
			if (hScrollBar.Visible && hScrollBar.Value - hScrollBar.SmallChange >= 0)
			{
				hScrollBar.Value = hScrollBar.Value - hScrollBar.SmallChange;
			}
		}

		private void init()
		{
			CommonFuns.InitCommboBoxItems(cbxPaperSpeed, SysConstants.PaperSpeeds, false);
			CommonFuns.InitCommboBoxItems(cbxGain, SysConstants.Gains, false);
			cbxPaperSpeed.SelectedValue = _waveSettings.ScanSpeed;
			cbxGain.SelectedValue = _waveSettings.Gain;
			// The handlers are attached after the initial SelectedValue assignments, so those
			// assignments do not trigger a refresh.
			cbxPaperSpeed.SelectedIndexChanged += delegate
			{
				_waveSettings.ScanSpeed = Convert.ToSingle(cbxPaperSpeed.SelectedValue);
				refreshWaveform();
			};
			cbxGain.SelectedIndexChanged += delegate
			{
				_waveSettings.Gain = Convert.ToSingle(cbxGain.SelectedValue);
				refreshWaveform();
			};
			if (_waveData == null || _waveData.Count <= 0)
			{
				return;
			}
			hScrollBar.Minimum = 0;
			// The scroll range is the sample count of the first entry in _waveData.
			hScrollBar.Maximum = _waveData.ElementAt(0).Value.Length;
			hScrollBar.Value = _startPosition;
		}

		private void setDiagnosePosition()
		{
			HScrollBar_ValueChanged(null, null);
		}

		/// <summary>
		/// Always restarts at sample 0. The layout is built first because checkArriveRight needs
		/// the canvases to measure whether any lead overruns its rectangle.
		/// </summary>
		private void refreshWaveform(bool paintBackGrid = false)
		{
			labBegin.Text = "0.0";
			_startPosition = 0;
			setLeadDataInfo();
			bool arriveRight = checkArriveRight(_waveData);
			bool visible = tableLayoutPanel4.Visible;
			if (arriveRight)
			{
				tableLayoutPanel4.Visible = true;
				btnLast.Enabled = false;
				btnNext.Enabled = true;
			}
			else
			{
				tableLayoutPanel4.Visible = false;
				btnNext.Enabled = (btnLast.Enabled = false);
			}
			bool isGridShow = CommonValues.EcgSettings.ShowGrid == 1;
			// The background is redrawn on first load, or when showing or hiding the scroll row
			// changed its visibility.
			if (paintBackGrid)
			{
				setBackground(isGridShow);
			}
			else if (visible != tableLayoutPanel4.Visible)
			{
				setBackground(isGridShow);
			}
			// The layout is rebuilt after the background step, so the rectangles and canvases
			// reflect the board as it now stands.
			setLeadDataInfo();
			drawWaveData(_waveData, arriveRight, paintBackGrid);
		}

		/// <summary>
		/// Discards the previous canvases, then rebuilds rectangles from the layout tuple (rows,
		/// columns, rhythm strips).
		/// </summary>
		private void setLeadDataInfo()
		{
			CommonFuns.DeinitGraphicsInfo(_graphicsInfo);
			Tuple<int, int, int> layoutTuple = CommonFuns.GetLayoutTuple(_waveSettings.GetLayoutIndex(_sampleSettings.LeadMode));
			int rowCount = layoutTuple.Item1;
			int columnCount = layoutTuple.Item2;
			int rhythmCount = layoutTuple.Item3;
			// Row height divides the grid height among rowCount plus rhythmCount rows, and column
			// width divides the inner width among columnCount columns.
			int rowHeight = _gridRect.Height / (rowCount + rhythmCount);
			int columnWidth = (int)(((float)_gridRect.Width - (lWaveOffset + rWaveOffset)) / (float)columnCount);
			int column = 0;
			int row = 0;
			foreach (Lead relatedLead in _sampleSettings.RelatedLeads)
			{
				// The first rowCount rows are filled column by column; leads after that take a
				// full-width strip across the board, one per row.
				bool inGrid = row < rowCount;
				GraphicsInfo gI = new GraphicsInfo
				{
					LeadIndex = relatedLead.Index
				};
				gI.Rect = new Rectangle((int)(column * columnWidth + lWaveOffset), row * rowHeight, inGrid ? columnWidth : (int)(picBoard.Width - (lWaveOffset + rWaveOffset)), rowHeight);
				_graphicsInfo.Add(gI);
				// With rowCount 6 and columnCount 2, leads 0–5 fill column 0 and leads 6–11 fill
				// column 1. The next lead gets row 6 at full width, and each lead after it takes
				// its own row.
				if (!inGrid)
				{
					column = 0;
					row++;
				}
				else if (row < rowCount - 1)
				{
					row++;
				}
				else if (column >= columnCount - 1)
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
			setCanvas();
		}

		private void setCanvas()
		{
			if (_graphicsInfo.Count > 0)
			{
				// Trace height in pixels is channel width times gain times PIX_SCALE, rounded. All
				// canvases share it.
				int channelHeight = Convert.ToInt32(_waveSettings.ChannelWidth * _waveSettings.Gain * SysConstants.PIX_SCALE);
				for (int i = 0; i < _graphicsInfo.Count; i++)
				{
					GraphicsInfo gInfo = _graphicsInfo[i];
					Rectangle rect = gInfo.Rect;
					// First throws if no related lead has this Index, so every GraphicsInfo must
					// come from RelatedLeads.
					Lead lead = _sampleSettings.RelatedLeads.First((Lead o) => o.Index == gInfo.LeadIndex);
					EcgCanvas ecgCanvas = (gInfo.Canvas = new EcgCanvas(lead, rect.Width, rect.Height, channelHeight, rect.Location)
					{
						BackColor = picBoard.BackColor,
						DeviceType = CommonFuns.GetDeviceTypeFromTORTEFEN(_reportInfo.EcgFileInfo.MachineType)
					});
				}
			}
		}

		/// <summary>
		/// Renders each lead's full sample array. When the wave overruns, the scroll steps are set
		/// and the view is re-rendered from the current offset. Otherwise the board is only
		/// invalidated.
		/// </summary>
		private void drawWaveData(Dictionary<int, short[]> waveData, bool arriveRight, bool isFirstLoad)
		{
			int pointCount = 0;
			if (waveData == null || waveData.Count <= 0)
			{
				return;
			}
			int samplingRate = _propertyReportInfo.EcgFileInfo.SamplingRate;
			bool isArriveRight = false;
			foreach (Lead relatedLead in _sampleSettings.RelatedLeads)
			{
				int waveKey = relatedLead.Index % 100;
				if (!waveData.ContainsKey(waveKey))
				{
					continue;
				}
				short[] leadSamples = waveData[waveKey];
				GraphicsInfo graphicsInfo = _graphicsInfo[relatedLead.Index];
				EcgCanvas canvas = graphicsInfo.Canvas;
				if (leadSamples.Length == 0)
				{
					continue;
				}
				RenderUnitInfo renderUnitInfo = canvas.Render(leadSamples, _waveSettings.Gain, _waveSettings.ScanSpeed, out isArriveRight, samplingRate, SysConstants.PIX_SCALE, false);
				// pointCount holds the point count of the last lead rendered and sets the page size
				// used for scrolling.
				pointCount = renderUnitInfo.Points.Count;
				graphicsInfo.CurrentRenderInfo = renderUnitInfo;
			}
			if (arriveRight)
			{
				// For example, 2000 rendered points gives a LargeChange of 500. Each button press
				// steps 1000 samples.
				hScrollBar.LargeChange = pointCount / 4;
				hScrollBar.SmallChange = 1000;
				// Re-renders every lead from the scroll position, which refreshWaveform has reset
				// to 0.
				setDiagnosePosition();
			}
			else
			{
				picBoard.Invalidate();
			}
		}

		/// <summary>
		/// Makes two report images: one at EXPORT_SIZE and one with its width and height swapped.
		/// The caller owns and disposes them.
		/// </summary>
		private List<Image> createReportImages()
		{
			float fontScale = 1f;
			List<Image> images = new List<Image>();
			Size[] sizes = new Size[2] { SysConstants.EXPORT_SIZE, new Size(SysConstants.EXPORT_SIZE.Height, SysConstants.EXPORT_SIZE.Width) };
			for (int i = 0; i < 2; i++)
			{
				Image image = new ReportDraw(sizes[i], CommonValues.Langs["browse_qtd_Text"], 5, _ecgData, Font.Name, fontScale, true)
				{
					ExportInfo = ReportContent,
					ReportInfo = _qtdReportInfo,
					SampleSets = _sampleSettings,
					WaveSets = _waveSettings,
					StartPosition = _startPosition
				}.CreateReportImage();
				images.Add(image);
			}
			return images;
		}

		/// <summary>
		/// Renders each lead only to read the overrun flag, and discards the drawing. It returns
		/// true at the first lead that reaches the right edge. Leads with no data or an empty array
		/// are skipped.
		/// </summary>
		private bool checkArriveRight(Dictionary<int, short[]> waveData)
		{
			int samplingRate = _propertyReportInfo.EcgFileInfo.SamplingRate;
			bool isArriveRight = false;
			foreach (Lead relatedLead in _sampleSettings.RelatedLeads)
			{
				int waveKey = relatedLead.Index % 100;
				if (!waveData.ContainsKey(waveKey))
				{
					continue;
				}
				short[] leadSamples = waveData[waveKey];
				EcgCanvas canvas = _graphicsInfo[relatedLead.Index].Canvas;
				if (leadSamples.Length != 0)
				{
					canvas.Render(leadSamples, _waveSettings.Gain, _waveSettings.ScanSpeed, out isArriveRight, samplingRate, SysConstants.PIX_SCALE, false);
					if (isArriveRight)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Disposes the designer container, then lets the base form release its own resources.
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
		/// Builds the toolbar (paper speed, gain, back, forward, a hidden Report button, print) and
		/// the bottom scroll row with its start and end labels. The scroll row starts hidden, and
		/// refreshWaveform shows it only when a lead overruns.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			btnNext = new Fennemex.Component.Controls.RoundButton(components);
			btnLast = new Fennemex.Component.Controls.RoundButton(components);
			btnReport = new Fennemex.Component.Controls.RoundButton(components);
			cbxGain = new Fennemex.Component.Controls.FennemexComboBox(components);
			cbxPaperSpeed = new Fennemex.Component.Controls.FennemexComboBox(components);
			btnPrint = new Fennemex.Component.Controls.RoundButton(components);
			tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			labBegin = new System.Windows.Forms.Label();
			labEnd = new System.Windows.Forms.Label();
			hScrollBar = new System.Windows.Forms.HScrollBar();
			((System.ComponentModel.ISupportInitialize)picBoard).BeginInit();
			pnlToolbar.SuspendLayout();
			panel1.SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			tableLayoutPanel4.SuspendLayout();
			SuspendLayout();
			// 
			// picBoard
			// 
			picBoard.Size = new System.Drawing.Size(862, 751);
			// 
			// pnlToolbar
			// 
			pnlToolbar.Controls.Add(tableLayoutPanel1);
			// 
			// panel1
			// 
			panel1.Controls.Add(tableLayoutPanel4);
			panel1.Controls.SetChildIndex(pnlToolbar, 0);
			panel1.Controls.SetChildIndex(tableLayoutPanel4, 0);
			panel1.Controls.SetChildIndex(picBoard, 0);
			// 
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.ColumnCount = 7;
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tableLayoutPanel1.Controls.Add(btnNext, 3, 0);
			tableLayoutPanel1.Controls.Add(btnLast, 2, 0);
			tableLayoutPanel1.Controls.Add(btnReport, 4, 0);
			tableLayoutPanel1.Controls.Add(cbxGain, 1, 0);
			tableLayoutPanel1.Controls.Add(cbxPaperSpeed, 0, 0);
			tableLayoutPanel1.Controls.Add(btnPrint, 5, 0);
			tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 1;
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tableLayoutPanel1.Size = new System.Drawing.Size(862, 40);
			tableLayoutPanel1.TabIndex = 1;
			// 
			// btnNext
			// 
			btnNext.Anchor = System.Windows.Forms.AnchorStyles.Right;
			btnNext.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
			btnNext.BaseColor = System.Drawing.Color.FromArgb(30, 60, 90);
			btnNext.DataFlag = null;
			btnNext.ForeColor = System.Drawing.Color.White;
			btnNext.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			btnNext.IsHighlight = true;
			btnNext.Location = new System.Drawing.Point(339, 5);
			btnNext.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
			btnNext.Name = "btnNext";
			btnNext.RoundStyle = Fennemex.Component.RoundStyle.All;
			btnNext.Size = new System.Drawing.Size(87, 30);
			btnNext.TabIndex = 1;
			btnNext.Text = "--->>";
			btnNext.UseVisualStyleBackColor = false;
			btnNext.Click += new System.EventHandler(btnNext_Click);
			// 
			// btnLast
			// 
			btnLast.Anchor = System.Windows.Forms.AnchorStyles.Right;
			btnLast.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
			btnLast.BaseColor = System.Drawing.Color.FromArgb(30, 60, 90);
			btnLast.DataFlag = null;
			btnLast.ForeColor = System.Drawing.Color.White;
			btnLast.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			btnLast.IsHighlight = true;
			btnLast.Location = new System.Drawing.Point(232, 5);
			btnLast.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
			btnLast.Name = "btnLast";
			btnLast.RoundStyle = Fennemex.Component.RoundStyle.All;
			btnLast.Size = new System.Drawing.Size(87, 30);
			btnLast.TabIndex = 0;
			btnLast.Text = "<<---";
			btnLast.UseVisualStyleBackColor = false;
			btnLast.Click += new System.EventHandler(btnLast_Click);
			// 
			// btnReport
			// 
			btnReport.Anchor = System.Windows.Forms.AnchorStyles.Right;
			btnReport.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
			btnReport.BaseColor = System.Drawing.Color.FromArgb(30, 60, 90);
			btnReport.DataFlag = null;
			btnReport.ForeColor = System.Drawing.Color.White;
			btnReport.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			btnReport.IsHighlight = true;
			btnReport.Location = new System.Drawing.Point(446, 5);
			btnReport.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
			btnReport.Name = "btnReport";
			btnReport.RoundStyle = Fennemex.Component.RoundStyle.All;
			btnReport.Size = new System.Drawing.Size(87, 30);
			btnReport.TabIndex = 2;
			btnReport.Text = "Report";
			btnReport.UseVisualStyleBackColor = false;
			btnReport.Visible = false;
			btnReport.Click += new System.EventHandler(btnReport_Click);
			// 
			// cbxGain
			// 
			cbxGain.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			cbxGain.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
			cbxGain.CheckedListBox = null;
			cbxGain.Control = null;
			cbxGain.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.ComboBox;
			cbxGain.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			cbxGain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbxGain.ForeColor = System.Drawing.Color.White;
			cbxGain.FormattingEnabled = true;
			cbxGain.Location = new System.Drawing.Point(114, 9);
			cbxGain.Name = "cbxGain";
			cbxGain.PlaceHolderStr = null;
			cbxGain.Size = new System.Drawing.Size(105, 30);
			cbxGain.TabIndex = 50;
			cbxGain.TreeView = null;
			// 
			// cbxPaperSpeed
			// 
			cbxPaperSpeed.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			cbxPaperSpeed.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
			cbxPaperSpeed.CheckedListBox = null;
			cbxPaperSpeed.Control = null;
			cbxPaperSpeed.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.ComboBox;
			cbxPaperSpeed.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			cbxPaperSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbxPaperSpeed.ForeColor = System.Drawing.Color.White;
			cbxPaperSpeed.FormattingEnabled = true;
			cbxPaperSpeed.IntegralHeight = false;
			cbxPaperSpeed.Location = new System.Drawing.Point(3, 9);
			cbxPaperSpeed.Name = "cbxPaperSpeed";
			cbxPaperSpeed.PlaceHolderStr = null;
			cbxPaperSpeed.Size = new System.Drawing.Size(105, 30);
			cbxPaperSpeed.TabIndex = 49;
			cbxPaperSpeed.TreeView = null;
			// 
			// btnPrint
			// 
			btnPrint.Anchor = System.Windows.Forms.AnchorStyles.Right;
			btnPrint.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
			btnPrint.BaseColor = System.Drawing.Color.FromArgb(30, 60, 90);
			btnPrint.DataFlag = null;
			btnPrint.ForeColor = System.Drawing.Color.White;
			btnPrint.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			btnPrint.IsHighlight = true;
			btnPrint.Location = new System.Drawing.Point(546, 5);
			btnPrint.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
			btnPrint.Name = "btnPrint";
			btnPrint.RoundStyle = Fennemex.Component.RoundStyle.All;
			btnPrint.Size = new System.Drawing.Size(87, 30);
			btnPrint.TabIndex = 3;
			btnPrint.Text = "Print";
			btnPrint.UseVisualStyleBackColor = false;
			btnPrint.Click += new System.EventHandler(btnPrint_Click);
			// 
			// tableLayoutPanel4
			// 
			tableLayoutPanel4.BackColor = System.Drawing.Color.White;
			tableLayoutPanel4.ColumnCount = 3;
			tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 75F));
			tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 75F));
			tableLayoutPanel4.Controls.Add(labBegin, 0, 0);
			tableLayoutPanel4.Controls.Add(labEnd, 2, 0);
			tableLayoutPanel4.Controls.Add(hScrollBar, 1, 0);
			tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Bottom;
			tableLayoutPanel4.Location = new System.Drawing.Point(0, 751);
			tableLayoutPanel4.Name = "tableLayoutPanel4";
			tableLayoutPanel4.RowCount = 1;
			tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tableLayoutPanel4.Size = new System.Drawing.Size(862, 20);
			tableLayoutPanel4.TabIndex = 27;
			tableLayoutPanel4.Visible = false;
			// 
			// labBegin
			// 
			labBegin.Anchor = System.Windows.Forms.AnchorStyles.Right;
			labBegin.AutoSize = true;
			labBegin.ForeColor = System.Drawing.Color.Black;
			labBegin.Location = new System.Drawing.Point(53, 0);
			labBegin.Name = "labBegin";
			labBegin.Size = new System.Drawing.Size(19, 20);
			labBegin.TabIndex = 0;
			labBegin.Text = "0.0";
			// 
			// labEnd
			// 
			labEnd.Anchor = System.Windows.Forms.AnchorStyles.Left;
			labEnd.AutoSize = true;
			labEnd.ForeColor = System.Drawing.Color.Black;
			labEnd.Location = new System.Drawing.Point(790, 0);
			labEnd.Name = "labEnd";
			labEnd.Size = new System.Drawing.Size(0, 20);
			labEnd.TabIndex = 1;
			// 
			// hScrollBar
			// 
			hScrollBar.Dock = System.Windows.Forms.DockStyle.Fill;
			hScrollBar.Location = new System.Drawing.Point(75, 0);
			hScrollBar.Name = "hScrollBar";
			hScrollBar.Size = new System.Drawing.Size(712, 20);
			hScrollBar.TabIndex = 2;
			// 
			// browse_qtd
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(10F, 21F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(1266, 813);
			Location = new System.Drawing.Point(0, 0);
			Name = "browse_qtd";
			Text = "browse_qtd";
			FormClosing += new System.Windows.Forms.FormClosingEventHandler(browse_qtd_FormClosing);
			Load += new System.EventHandler(browse_qtd_Load);
			Shown += new System.EventHandler(browse_qtd_Shown);
			((System.ComponentModel.ISupportInitialize)picBoard).EndInit();
			pnlToolbar.ResumeLayout(false);
			panel1.ResumeLayout(false);
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel4.ResumeLayout(false);
			tableLayoutPanel4.PerformLayout();
			ResumeLayout(false);
		}
	}
}
