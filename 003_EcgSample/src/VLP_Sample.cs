/*
 * Runs a Windows Forms acquisition screen that shows live Frank-lead ECG waveforms, counts down a
 * chosen recording time and then turns the buffered samples into a diagnosed, saved report. Device
 * data arrives through _rdc.DataOutput into processWaveData, which draws each lead's new points
 * onto its own canvas region of picBoard. A one-second threading timer, started only when the
 * connection is ready, watches for lost data, blinks the heart icon and runs the countdown. When
 * the countdown ends, or a stop keeps enough data, the timer builds the report: it copies the
 * samples, diagnoses, saves to the database and a file, and opens the report viewer. Layout, grid
 * image and canvases are rebuilt together by setLeadDataInfo, and resizes or speed and gain
 * changes only flag canvases, which reset on the next data frame.
 */
using Ecg.Report;
using Ecg.Sample.FuncForm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Workstation.Base;
using Workstation.Base.ecg_algorithm;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.DAL;
using Fennemex.Utilities;

namespace Ecg.Sample
{
	[ECG_SAMPLEING(true)]
	public class VLP_Sample : BaseDataSample_Frank
	{
		#region 【私有变量】
		/// <summary>
		/// Holds the grid bitmap set as picBoard's background; the old bitmap is disposed each time
		/// it is replaced and again on close.
		/// </summary>
		private BackgroundGrid _backGridInfo;		// 保存背景图案的对象集合
		/// <summary>
		/// One entry per lead in SysConstants.LeadAlias_ADV, in lead order; the list index is used
		/// as the lead key into incoming data.
		/// </summary>
		private List<GraphicsInfoAdv> _graphicsInfo;	// 波形绘图矩形
		/// <summary>
		/// Patient record for the current acquisition; rebuilt at each start, either as a clone of
		/// _patientInfo_setup or with a fresh time-based pid.
		/// </summary>
		private ecgreport _patientInfo;
		/// <summary>
		/// Patient entered through the register dialog; kept across acquisitions and cloned into
		/// _patientInfo at every start.
		/// </summary>
		private ecgreport _patientInfo_setup;
		/// <summary>
		/// Counts consecutive timer ticks that saw a disconnect or no data; any tick with data
		/// resets it to 0.
		/// </summary>
		private int _commTrialTimes;
		/// <summary>
		/// Created stopped (infinite due time) with a 1000 ms period; init starts it only once
		/// communication is ready.
		/// </summary>
		private System.Threading.Timer _timer;
		#endregion

		#region 采集过程中记录的属性
		/// <summary>
		/// Whole seconds of data kept by a user stop; 0 means no such stop, so the report waits for
		/// the full countdown.
		/// </summary>
		private int _actualDuration;						// 实际采集时长
		#endregion

		/// <summary>
		/// Invoked after each report attempt, whether the file save succeeded or failed.
		/// </summary>
		public System.Action Callback;						// 作为超时回调函数

		#region 【窗体UI】
		/// <summary>
		/// Created once from picBoard at load and used by processWaveData to paint waveform frames
		/// directly, outside the Paint event.
		/// </summary>
		private Graphics _graphics;
		private IContainer components;

		#endregion

		/// <summary>
		/// Only builds the form; device, settings and drawing setup happen in the Load handler.
		/// </summary>
		public VLP_Sample()
		{
			InitializeComponent();
		}

		#region 【方法】数据处理和显示相关
		private void VLP_Sample_Load(object sender, EventArgs e)
		{
			try
			{
				// Created before init because init calls _timer.Change to start it when the device
				// is ready.
				_timer = new System.Threading.Timer(timer_callback, null, Timeout.Infinite, 1000);

				init();
				loadEcgSettings();
				refreshUI(true);

				// Created after refreshUI, so the first layout pass has run before drawing
				// surfaces exist.
				_graphics = picBoard.CreateGraphics();
				_graphics.SmoothingMode = SmoothingMode.AntiAlias;		// 反走样
				_graphics.CompositingQuality = CompositingQuality.HighQuality;
				_graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

				// The label's Tag holds the remaining seconds as an int; the timer decrements it
				// and reads it back.
				lblDuration.Tag = _sampleSettings.SamplingDuration;

				// Subscribed only after the first layout so the startup sizing does not flag
				// canvases for reset.
				this.Resize += VLP_Sample_Resize;
			}
			catch (Exception ex)
			{
				Fennemex.Common.Logger.CreateLog(ex, "FrmMain_Load", false);
			}
		}

		private void VLP_Sample_Resize(object sender, EventArgs e)
		{
			// Non-maximized resizes are ignored; a maximize marks every canvas for reset, applied
			// on the next data frame.
			if (this.WindowState != FormWindowState.Maximized)
			{
				return;
			}
			resetPicboard();
		}

		private void VLP_Sample_FormClosing(object sender, FormClosingEventArgs e)
		{
			Fennemex.Common.CommonFuns.DeinitGraphicsInfo(_graphicsInfo);

			BackgroundGrid bgGrid = _backGridInfo;
			if (bgGrid != null)
			{
				var imageDispose = bgGrid.GridImage;
				if (imageDispose != null)
				{
					imageDispose.Dispose();
				}
			}

			if (_timer != null)
			{
				// The timer is halted with Change rather than disposed.
				_timer.Change(Timeout.Infinite, 1000);
			}
			if (_graphics != null)
			{
				_graphics.Dispose();
			}
			Thread.Sleep(50);				// 主线程睡眠 50毫秒
		}
		#endregion

		#region 【方法】菜单栏上的菜单
		private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			try
			{
				string sItemClicked = e.ClickedItem.Name;			// 控制菜单功能。
				// Buttons are dispatched by item Name, so renaming a toolbar item silently
				// disables its action here.
				if (sItemClicked == "btnPatient")
				{
					PatientRegister form = new PatientRegister();
					form.ShowDialogEx(this, false, false);
					if (form.DialogResult == DialogResult.OK)
					{
						_patientInfo_setup = form.PatientInfo;
						// Category 3 matches the value init and startAcquisition give every record
						// on this screen.
						_patientInfo_setup.examinationCategory = 3;
						showPatientInfo(_patientInfo_setup);
					}
				}
				//修正采样(启动采集)
				else if (sItemClicked == "btnAcquisition")
				{
					startAcquisition();
				}
				else if (sItemClicked == "btnStop")
				{
					// Passed false, so a user stop may keep the data already collected and still
					// produce a report.
					stopAcquisition(false);
				}
				else if (sItemClicked == "btnExit")
				{
					this.Close();
				}
			}
			catch (Exception ex)
			{
				Logger.CreateLog(ex, "FrmMain_Load", false);
				Fennemex.Common.CommonFuns.PromptError(this, ex.Message, "", false);
			}
		}
		#endregion

		#region 【方法】自定义方法
		private void timer_callback(object state)
		{
			// Disconnection and a tick with no received data both count as a failed tick.
			if (_rdc.IsDisconnected || _receivesInInterval == 0)		// 断线时也会导致这里通信计时器的累加
			{
				_commTrialTimes++;
			}
			else
			{
				_commTrialTimes = 0;
			}

			CommonFuns.InvokeIfRequired(this, () =>
			{
				// Exactly 10 failing ticks in a row (about ten seconds at the 1000 ms period)
				// raise the device-specific message once and close the form.
				if (_commTrialTimes == 10)
				{
					string message = "";
					if (CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_iMAC)
					{
						message = _langs[LangResource.comm_text1];
						message = message + Environment.NewLine + _langs[LangResource.comm_text2];
						message = message + Environment.NewLine + _langs[LangResource.comm_text3];
					}
					else if (CommonValues.EcgSettings.DeviceType == EcgDeviceType.Device_bluetoothDaq)
					{
						message = _langs[LangResource.comm_text4];
						message = message + Environment.NewLine + _langs[LangResource.comm_text5];
						message = message + Environment.NewLine + _langs[LangResource.comm_text6];
					}
					CommonFuns.PromptError(this, message, this.Text, true);
					this.Close();
				}

				int heartRate;
				// Toggling visibility each tick makes the heart icon blink at one-second intervals
				// while a valid rate is shown.
				if (int.TryParse(lblHR.Text, out heartRate) && heartRate > 0)
				{
					picHeart.Visible = !picHeart.Visible;
				}
			});

			// Runs both for a live countdown and for the report pass set up by stopAcquisition
			// when it keeps data.
			if (_shouldAcquire)
			{
				bool timerIsStopped = false;
				int tortefenSaved = -1;
				CommonFuns.InvokeIfRequired(this, () =>
				{
					int remaining = Convert.ToInt32(lblDuration.Tag);
					// The countdown only advances on ticks where data actually arrived, so a
					// stalled device pauses it.
					if (_receivesInInterval > 0 && remaining > 0)
					{
						lblDuration.Tag = --remaining;
						lblDuration.Text = string.Format("{0}{1}", _langs[LangResource.Time], remaining);		// 采集倒计时
					}

					try
					{
						if (_rdc.IsDisconnected || _receivesInInterval <= 0)
						{
							return;
						}

						int duration = 0;
						int sampleCount = 0;
						// Countdown finished: the full configured time is needed, 19,000 values
						// per second, e.g. 30 s gives 570,000 values. If fewer are buffered the
						// tick returns and the next tick retries.
						if (remaining == 0)
						{
							duration = _sampleSettings.SamplingDuration;
							sampleCount = duration * 1000 * 19;
							if (_acquiredData.Count < sampleCount)
							{
								_receivesInInterval = 0;
								return;
							}
						}
						else if (_actualDuration > 0)
						{
							duration = _actualDuration;
							sampleCount = duration * 1000 * 19;
						}
						if (duration <= 0)
						{
							return;
						}

						// Only the first duration × 19,000 values are copied, so any surplus
						// beyond whole seconds is dropped.
						int[] rawData = new int[sampleCount];
						_acquiredData.CopyTo(0, rawData, 0, rawData.Length);		// 拷贝波形数据
						// Stops acquiring before the slow diagnosis and save, so later ticks do
						// not start a second report.
						stopAcquisition(true);

						Lead[] relatedRawLeads = _sampleSettings.RelatedRawLeads.ToArray();
						short[] waveData = new short[sampleCount];
						Dictionary<int, PointD[]> leadWaveData = TORTEFENParseUtils.GetLeadWaveData(rawData, waveData, relatedRawLeads, true);
						// Change returns true when the timer was stopped. Together with
						// tortefenSaved, this lets the finally block restart it only after a failed
						// save.
						timerIsStopped = _timer.Change(Timeout.Infinite, 1000);		// 停止计时器

						_patientInfo.id = 0L;
						ECG_diagnose.DiagResultInfo diagInfo = default(ECG_diagnose.DiagResultInfo);
						EcgSample.DoDiagnosis(_patientInfo, _sampleSettings, leadWaveData, out diagInfo, duration);
						ecgdiagnosis diagnosis = (ecgdiagnosis)EcgSample.SaveSampleInfoToDB(_patientInfo, _sampleSettings, _waveSettings, diagInfo);
						tortefenSaved = AppCode.SaveToTortefen(_sampleSettings, _patientInfo, diagnosis, waveData, duration);

						// A nonzero result is a failed file save. A fresh time-based pid is issued
						// and the form stays open, so the retry on the next tick does not reuse the
						// old pid.
						if (tortefenSaved != 0)
						{
							CommonFuns.PromptError(this, "保存心电数据失败！", this.Text, true);
							// Nothing else on this path resets countdown or buffer, so the next
							// tick with data runs the report again; _shouldAcquire is set back to
							// true so that tick enters this branch.
							_patientInfo.pid = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
							_shouldAcquire = true;
						}
						else
						{
							PropertyReportInfo propertyReportInfo = AppCode.GetPropertyInfo(_patientInfo, diagnosis);
							propertyReportInfo.ExaminationCategory = 3;
							propertyReportInfo.ExaminationCategoryStr = SysConstants.EcgTypes[propertyReportInfo.ExaminationCategory];
							propertyReportInfo.ExaminationItem = _patientInfo.examinationItem.Value;
							propertyReportInfo.LeadSystem = SysConstants.LeadSystems[Tissues.STANDARD];
							propertyReportInfo.AcquisitionDurationVal = duration;
							// A zero filter setting is shown as the unknown text instead of a
							// number; the same rule applies to baseline drift and EMG below.
							propertyReportInfo.Frequency = CommonValues.EcgSettings.EcgFrequency == 0 ? this._langs[LangResource.Unknow] :
								string.Concat(CommonValues.EcgSettings.EcgFrequency, ",", this._langs[LangResource.Frequency_U]);
							propertyReportInfo.BaseLine = CommonValues.EcgSettings.EcgBaselineDrift == 0f ? this._langs[LangResource.Unknow] :
								string.Concat(CommonValues.EcgSettings.EcgBaselineDrift, ",", this._langs[LangResource.Frequency_U]);
							propertyReportInfo.Myoelect = CommonValues.EcgSettings.EcgEMG == 0 ? this._langs[LangResource.Unknow] :
								string.Concat(CommonValues.EcgSettings.EcgEMG, ",", this._langs[LangResource.Frequency_U]);

							((EcgFileInfo)propertyReportInfo.EcgFileInfo).Waveform = leadWaveData;

							browse_vlp reportViewer = new browse_vlp(propertyReportInfo, diagnosis.diagnosticResult, leadWaveData, _sampleSettings);
							reportViewer.ExportInfo = EcgSample.GetExportReport(propertyReportInfo, diagnosis, _patientInfo.examinationTime, duration);

							string fileInfo = JsonConvert.SerializeObject(new
							{
								pid = _patientInfo.pid,
								leadMode = SysConstants.LeadModes[_sampleSettings.LeadMode],
								leadSystem = SysConstants.LeadSystems[Tissues.STANDARD],
								filePath = Path.Combine(_patientInfo.filePath, _patientInfo.fileName)
							});
							log.logParam(string.Concat(new string[] { this._langs[LangResource.BrowseReport], "VLP",
								this._langs[LangResource.StartTime], this._langs[LangResource.EndTime], ",", _patientInfo.pid }),
								fileInfo, "", duration * 1000, user.Loginer.username, this._langs[LangResource.Browse], "",
								LangResource.Duration, LangResource.ElectrocardioData);

							// The form is closed before the viewer opens, so the viewer is
							// parented to this form's owner, not to this form.
							this.Hide();
							this.Close();
							reportViewer.ShowDialogEx(this.Owner, false, false);
						}

						Action callback = this.Callback;
						if (callback != null)
						{
							callback();
						}
					}
					catch (Exception e0)
					{
						Fennemex.Common.Logger.CreateLog(e0, "FrmMain_Load", false);
					}
					finally
					{
						// tortefenSaved starts at -1, so the timer is also restarted when an
						// exception hits after it was stopped but before the save finished.
						if (timerIsStopped && tortefenSaved != 0)
						{
							_timer.Change(0, 1000);		// 启动定时器
						}
					}
				});
			}
			// Cleared at the end of every tick, so each tick reads only the data that arrived
			// since the previous one.
			_receivesInInterval = 0;
		}
		#endregion

		#region 【方法】数据采集
		private void init()
		{
			CustomToolStripDropdownButton btnSetting;
			_graphicsInfo = new List<GraphicsInfoAdv>();

			// Default record with a time-based pid and unknown gender, age unit and race;
			// startAcquisition builds the same default when no patient was registered.
			_patientInfo = new ecgreport() { pid = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) };
			_patientInfo.gender = LangResource.Gender_UnKnow;
			_patientInfo.ageUnit = LangResource.Gender_UnKnow;
			_patientInfo.race = LangResource.Gender_UnKnow;
			_patientInfo.examinationCategory = 3;

			btnSetting = (CustomToolStripDropdownButton)createToolStripDropdownButton(LangKeys.btnSetting, _langs[LangResource.Setting], 3);
			initCOMM();
			toolStrip1.ItemClicked += new ToolStripItemClickedEventHandler(toolStrip1_ItemClicked);

			btnPaper.DropDownItemClicked += (sender, e) =>
			{
				// The clicked item's Tag carries the numeric speed; it also keys
				// SysConstants.PaperSpeeds for the status text.
				_waveSettings.ScanSpeed = Convert.ToSingle(e.ClickedItem.Tag);
				foreach (ToolStripItem tsi in btnPaper.DropDownItems)
				{
					tsi.Image = null;
				}
				e.ClickedItem.Image = _checkImage;
				// Canvases are only flagged here; they clear and restart on the next data frame.
				resetPicboard();
				lblSettingInfo.Text = SysConstants.PaperSpeeds[_waveSettings.ScanSpeed] + " - " + SysConstants.Gains[_waveSettings.Gain];
			};
			btnGain.DropDownItemClicked += (sender, e) =>
			{
				_waveSettings.Gain = Convert.ToSingle(e.ClickedItem.Tag);
				foreach (ToolStripItem tsi in btnGain.DropDownItems)
				{
					tsi.Image = null;
				}
				e.ClickedItem.Image = _checkImage;
				resetPicboard();
				lblSettingInfo.Text = SysConstants.PaperSpeeds[_waveSettings.ScanSpeed] + " - " + SysConstants.Gains[_waveSettings.Gain];
			};
			btnSetting.DropDownItemClicked += (sender, e) =>
			{
				foreach (ToolStripItem tsi in btnSetting.DropDownItems)
				{
					tsi.Image = null;
				}
				e.ClickedItem.Image = _checkImage;
				// Changes only the setting; the countdown label picks it up at the next start of
				// acquisition.
				_sampleSettings.SamplingDuration = Convert.ToInt32(e.ClickedItem.Tag);
			};

			// Without a ready connection the form stays open with no data handler and no running
			// timer, so no countdown or timeout check happens.
			if (!_isCommReady)
			{
				return;
			}

			_rdc.DataOutput += processWaveData;
			_rdc.OutputStatusChanged = (Action<bool>)Delegate.Combine(_rdc.OutputStatusChanged, new Action<bool>((isReady) => { }));		// 通讯状态发生改变时调用的回调函数

			// The timer starts before _rdc.Start, after a short pause and a pump of pending UI
			// messages.
			_timer.Change(0, 1000);
			Thread.Sleep(50);
			Application.DoEvents();
			_rdc.Start();
		}

		protected override void loadEcgSettings()
		{
			// Settings are rebuilt with fixed defaults (lead mode 1, 30 seconds, standard lead
			// system) each time this runs, not loaded from storage.
			_sampleSettings = new SampleSettings
			{
				LeadMode = 1,
				SamplingDuration = 30,
				LeadSystem = Tissues.STANDARD,
				OutputPath = PubFuns.GetAbsolutePath(Path.Combine("Root", "Data", "report"), true, true),
			};

			if (_sampleSettings.WaveSettingInfo == null)
			{
				this._sampleSettings.WaveSettingInfo = new WaveSettings
				{
					Layout_12 = 12,
				};
			}
			_waveSettings = _sampleSettings.WaveSettingInfo;
		}

		private void refreshUI(bool resetData = false)
		{
			// Order matters: menus and labels first, then lead rectangles, canvases and grid
			// image, then a repaint.
			resetWaveUI(resetData);
			setLeadDataInfo();
			picBoard.Refresh();
			lblDuration.Text = string.Format("{0}{1}", this._langs[LangResource.Time], _sampleSettings.SamplingDuration);
			lblDuration.Tag = _sampleSettings.SamplingDuration;
		}

		protected override void resetWaveUI(bool resetAll = false)
		{
			if (resetAll)
			{
				base.resetWaveUI(resetAll);

				// 带数据的菜单显示在这里
				CustomToolStripDropdownButton tsdb = toolStrip1.Items[LangKeys.btnSetting] as CustomToolStripDropdownButton;
				tsdb.DropDownItems.Clear();
				// Each duration menu item's Tag holds its key in ADV_SAMPLE_DURATION, later parsed
				// back as the sampling duration.
				foreach (int i in SysConstants.ADV_SAMPLE_DURATION.Keys)
				{
					ToolStripItem item = tsdb.DropDownItems.Add(SysConstants.ADV_SAMPLE_DURATION[i]);
					item.Tag = i;
					item.ImageScaling = ToolStripItemImageScaling.SizeToFit;
					if (_sampleSettings.SamplingDuration == i)
					{
						item.Image = _checkImage;
					}
				}
			}
			lblSettingInfo.Text = SysConstants.PaperSpeeds[this._waveSettings.ScanSpeed] + " - " + SysConstants.Gains[this._waveSettings.Gain];
		}

		private void setLeadDataInfo()
		{
			//清除显示容器，防止数据突出显示
			picBoard.Controls.Clear();
			CommonFuns.DeinitGraphicsInfo(_graphicsInfo);

			// The tuple gives rows, columns and extra full-width rows; row height splits
			// picBoard's height across both kinds of rows.
			Tuple<int, int, int> graphics = CommonFuns.GetLayoutTuple(_waveSettings.GetLayoutIndex(_sampleSettings.LeadMode));
			int rows =  graphics.Item1;
			int cols =  graphics.Item2;
			int subTitleRows = graphics.Item3;

			int width = picBoard.Width / cols;
			int height = picBoard.Height / (rows + subTitleRows);

			int row = 0, col = 0;
			// Leads fill the grid column by column. With 3 rows and 2 columns, leads 0-2 go down
			// column 0 and leads 3-5 down column 1; the last cell pushes row to 3, and every later
			// lead gets its own full-width row below.
			for (int i = 0; i < SysConstants.LeadAlias_ADV.Length; i++)
			{
				bool inGrid = row < rows;
				GraphicsInfoAdv info = new GraphicsInfoAdv() { LeadIndex = i };
				info.Rect = new Rectangle(col * width, row * height, inGrid ? width : picBoard.Width, height);
				_graphicsInfo.Add(info);

				if (inGrid)
				{
					if (row < rows - 1)
					{
						row++;
					}
					else if (col >= cols - 1)
					{
						row++;
						col = 0;
					}
					else
					{
						col++;
						row = 0;
					}
				}
				else
				{
					col = 0;
					row++;
				}
			}

			setCanvas();
		}

		private void setCanvas()
		{
			//图形绘制区域
			if (_graphicsInfo.Count <= 0)
			{
				return;
			}

			BackgroundGrid backgrid = _backGridInfo;
			if (backgrid != null)
			{
				var oldImage = backgrid.GridImage;
				if (oldImage != null)
				{
					oldImage.Dispose();
				}
			}

			//背景网络
			List<GridMark> xMarkList = null;
			List<GridMark> yMarkList = null;
			Bitmap CurrentImage = EcgCanvas.DrawGridLines(picBoard.Width, picBoard.Height, out xMarkList, out yMarkList, false);
			_backGridInfo = new BackgroundGrid()
			{
				GridImage = CurrentImage,
				XMarkList = xMarkList,
				YMarkList = yMarkList,
			};

			// Pixels per unit come from channel width × gain × PIX_SCALE, rounded by
			// Convert.ToInt32; all canvases share the value, so a gain change needs a full
			// rebuild.
			int ppm = Convert.ToInt32(_waveSettings.ChannelWidth * _waveSettings.Gain * SysConstants.PIX_SCALE);
			foreach (var info in _graphicsInfo)
			{
				Rectangle rect = info.Rect;
				Lead lead = new Lead(info.LeadIndex, SysConstants.LeadAlias_ADV[info.LeadIndex]);
				info.Canvas = new EcgCanvasAdv(lead, rect.Width, rect.Height, ppm, rect.Location);
			}

			drawLeadNames();
		}

		private void drawLeadNames()
		{
			using (Graphics g = Graphics.FromImage(_backGridInfo.GridImage))
			{
				foreach (var info in _graphicsInfo)
				{
					string text = SysConstants.LeadAlias_ADV[info.LeadIndex];
					var font = this.Font;
					// Labels sit about 15% down the lead's cell, raised 10 px. For a 200 px cell
					// at Y 0 that is Y 20; for a 40 px cell the result (-4) is clamped to the cell
					// top.
					var location = new PointF(info.Rect.X + 3, Math.Max(info.Rect.Top, (int)(info.Rect.Y + info.Rect.Height * 0.15 - 10)));
					g.DrawString(text, font, Brushes.White, location);
				}
			}
			picBoard.BackgroundImage = _backGridInfo.GridImage;
		}

		private void processWaveData(EcgDataElement dataInfo)
		{
			try
			{
				CommonFuns.InvokeIfRequired(this, () =>
				{
					// The shared base-class lock is held for the whole frame, so drawing is
					// serialized with other users of _lockObj.
					lock (BaseDataSample_Frank._lockObj)
					{
						bool redrawPoints = false;
						bool redrawValues = false;
						for (int i = 0; i < _graphicsInfo.Count; i++)
						{
							if (_isDisposing || this.Disposing || this.IsDisposed || !this.IsHandleCreated)
							{
								return;
							}
							if (!dataInfo.LeadData.ContainsKey(i))
							{
								continue;
							}

							RenderUnitInfoAdv frame = null;
							GraphicsInfoAdv info = _graphicsInfo[i];
							var can = (EcgCanvasAdv)info.Canvas;

							//拼接数据
							List<PointD> values = new List<PointD>();
							List<PointF> points = new List<PointF>();
							// Leads above index 2 take point pairs from GetFrankData2; leads 0-2
							// take time values from GetFrankData.
							if (i > 2)
							{
								points = CommonFuns.GetFrankData2(i, dataInfo.LeadData);
							}
							else
							{
								values = CommonFuns.GetFrankData(i, dataInfo.LeadData);
							}
							if (values.Count <= 0 && points.Count <= 0)
							{
								continue;
							}

							// A flagged canvas is cleared, pending device output is discarded and
							// drawing stops for this whole data element; the following elements
							// draw from a clean start.
							if (can.NeedReset)
							{
								can.NeedReset = false;
								can.Reset();
								_rdc.ClearDataOutput();
								picBoard.Invalidate(info.Rect);
								return;
							}

							if (i > 2)
							{
								frame = can.Render(points, _waveSettings.Gain, _waveSettings.ScanSpeed, out redrawPoints, 1000, SysConstants.PIX_SCALE, false);
								if (redrawPoints)
								{
									_rdc.ClearDataOutput();
								}
							}
							else
							{
								frame = can.Render(values, _waveSettings.Gain, _waveSettings.ScanSpeed, out redrawValues, 1000, SysConstants.PIX_SCALE, false);
								if (redrawValues)
								{
									_rdc.ClearDataOutput();
								}
							}

							// A null frame resets every canvas, not only the current one, so all
							// leads restart together.
							if (frame == null)
							{
								picBoard.Invalidate();
								foreach (GraphicsInfoAdv graphicsInfo in _graphicsInfo)
								{
									((EcgCanvasAdv)graphicsInfo.Canvas).Reset();
								}
								return;
							}

							// The frame's X is kept while its Y is shifted by the lead's row,
							// placing each canvas's output in its own band of picBoard.
							RectangleF target = new RectangleF(new PointF(frame.ClientRect.X, info.Rect.Location.Y + frame.ClientRect.Y), frame.ClientRect.Size);
							can.PaintTo(_graphics, target, frame.ClientRect);
						}
					}
					// A missing or non-positive rate shows "--", which also stops the heart blink
					// because the text no longer parses to a positive number.
					lblHR.Text = dataInfo.HR <= 0 ? "--" : dataInfo.HR.ToString();
				});
			}
			catch (Exception)
			{
			}
		}

		private void startAcquisition()
		{
			// Clears the buffer so the countdown measures only samples taken from this start.
			_acquiredData.Clear();
			_shouldAcquire = true;
			_actualDuration = 0;

			// 采集过程中只保留停止按钮可用
			toolStrip1.DisabledItems.Clear();
			// Every item except btnStop is disabled until stopAcquisition clears the list.
			foreach (ToolStripItem item in toolStrip1.Items)
			{
				if (!item.Name.Equals("btnStop"))
					toolStrip1.DisabledItems.Add(item.Name);
			}

			if (_patientInfo_setup != null)
			{
				_patientInfo = PubFuns.CloneObject<ecgreport>(_patientInfo_setup);
			}
			else
			{
				_patientInfo = new ecgreport() { pid = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) };
				_patientInfo.gender = LangResource.Gender_UnKnow;
				_patientInfo.ageUnit = LangResource.Gender_UnKnow;
				_patientInfo.race = LangResource.Gender_UnKnow;
				_patientInfo.examinationCategory = 3;
			}
			// Published before the countdown starts, so the shared last record holds the patient
			// even if no report is produced.
			FennemexApp.LastSamplingRecord = this._patientInfo;

			// 显示待采集病人的主要信息
			showPatientInfo(_patientInfo);

			lblDuration.Text = string.Format("{0}{1}", _langs[LangResource.Time], _sampleSettings.SamplingDuration);
			lblDuration.Tag = _sampleSettings.SamplingDuration;		// 采集倒计时
			lblDuration.Visible = true;
		}

		/// <summary>
		/// Defaults to abort; only the user's stop button passes false.
		/// </summary>
		private void stopAcquisition(bool isAbort = true)
		{
			// 停止数据采集
			this._shouldAcquire = false;

			CommonFuns.InvokeIfRequired(this, () =>
			{
				this.toolStrip1.DisabledItems.Clear();
				this.toolStrip1.DisabledItems.Add("btnStop");
				this.lblPID.Visible = false;
				this.lblDuration.Visible = false;
			});

			if (isAbort)
			{
				return;
			}

			// 190,000 values is ten seconds at 19,000 values per second; shorter stops discard the
			// data.
			int minSampleCount = 190000;
			if (this._acquiredData.Count < minSampleCount)
			{
				return;
			}

			// 回收已采集数据
			if (!CommonValues.IsReserveDataWhenStop)
			{
				return;
			}

			// Whole seconds only, e.g. 250,000 values gives 13; re-arming _shouldAcquire lets the
			// next timer tick build a report from those 13 seconds.
			_actualDuration = this._acquiredData.Count / 19000;		// 采集时长
			this._shouldAcquire = true;
		}

		private void showPatientInfo(ecgreport patInfo)
		{
			int? age = patInfo.age;
			string sAge = "";
			if (age != null)
			{
				// The age unit text comes from GetAgeUnits using the unit and the age value; with
				// no age the slot stays empty between the commas.
				sAge = patInfo.age.ToString() + CommonFuns.GetAgeUnits(patInfo.ageUnit, patInfo.age.ToString());
			}
			lblPID.Text = string.Join(",", new string[] { patInfo.pid, sAge, patInfo.name });
			this.lblPID.Visible = true;
		}

		private void resetPicboard()
		{
			// Only flags canvases; processWaveData performs the reset when the next frame for each
			// lead arrives.
			foreach (GraphicsInfoAdv info in _graphicsInfo)
			{
				((EcgCanvasAdv)info.Canvas).NeedReset = true;
			}
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Only designer components are released here; the timer, graphics and grid image are
			// handled in FormClosing.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Wires Load and FormClosing, so all runtime setup starts from VLP_Sample_Load; the form
		/// opens maximized.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// VLP_Sample
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(1061, 706);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "VLP_Sample";
			this.Text = "VLP动态";
			this.WindowState = FormWindowState.Maximized;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VLP_Sample_FormClosing);
			this.Load += new System.EventHandler(this.VLP_Sample_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
