/*
 * Shows a VLP report in two views: a diagnosis image drawn once at load, and a paged case view
 * where each page holds three rows of the X, Y and Z vcg traces. Load copies the base report info
 * into a VlpReportInfo, fills it through ReportDraw_VLP.SetReportInfo and renders the diagnosis
 * image. The toolbar buttons switch views through _switchFlag, and the page buttons redraw the
 * case view from sample offsets cached per page. Printing renders two report images, one at the
 * export size and one with width and height swapped, and closing the form disposes both cached
 * view images.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Ecg.Report
{
	/// <summary>
	/// VLP报告浏览窗口
	/// </summary>
	public partial class browse_vlp : BaseReportBrowse_Advance
	{
		/// <summary>
		/// 波形数据
		/// </summary>
		private Dictionary<int, short[]> _waveData;

		/// <summary>
		/// 报告信息
		/// </summary>
		private VlpReportInfo _vlpReportInfo;

		/// <summary>
		/// PDF输出参数
		/// </summary>
		private PropertyReportInfo _propertyReportInfo;

        /// <summary>
        /// 显示标志，0：诊断报告界面，1：病例界面
        /// </summary>
        private int _switchFlag;

        /// <summary>
        /// 病例打印界面的当前页
        /// </summary>
        private int _curPageIndex;

		/// <summary>
		/// Maps a page index to the sample offset where that page starts. Page 0 starts at 0, and
		/// each page that is not the last records where the next one begins, so pages become
		/// reachable only by stepping forward in order.
		/// </summary>
		private Dictionary<int, int> _pageDataStartPos;
        /// <summary>
        /// 诊断报告图像
        /// </summary>
        private Image _analysisImage;
		
        /// <summary>
		/// 病例图像
		/// </summary>
		private Image _beatImage;

		private ReportContent _exportInfo;

		/// <summary>
		/// Assigned to ReportContent at load and handed to ReportDraw when print images are
		/// created.
		/// </summary>
		public ReportContent ExportInfo
		{
			get { return _exportInfo; }
			set { _exportInfo = value; }
		}

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="propertyReportInfo">PDF输出参数</param>
        /// <param name="waveData">波形数据</param>
		public browse_vlp(PropertyReportInfo propertyReportInfo, string diagnosticResult, Dictionary<int, PointD[]> waveData, SampleSettings SampleSettingInfo)
			: base(propertyReportInfo, diagnosticResult, waveData, SampleSettingInfo)
		{
			InitializeComponent();
			// Set after InitializeComponent because the designer assigns a placeholder title.
			Text = CommonValues.Langs[Langs.FMT_ReportViewTitle];
			// generateFormImage2 and drawWaveform read SamplingRate from this object's EcgFileInfo
			// to scale samples to pixels.
			_propertyReportInfo = propertyReportInfo;
			_waveData = TORTEFENParseUtils.ConvertEcgDataToShort(waveData, false);
		}

		#region 窗体事件
		private void browse_vlp_Load(object sender, EventArgs e)
		{
			string errMsg = string.Empty;
			try
			{
				// Reset on every load so the first case page always starts at sample 0.
				_pageDataStartPos = new Dictionary<int, int>()
				{
					{0, 0}
				};
				
				picBoard.Paint += picBoard_Paint;

				_vlpReportInfo = new VlpReportInfo();
				// Copies the base report fields first, because the FilePath used below comes from
				// them.
				PubFuns.CopyPropertyValues(_reportInfo, _vlpReportInfo);
				_vlpReportInfo.LeadNum = Langs.AdvancedEditor;
				_vlpReportInfo.LeadSystem = _langs[Langs.LeadSystem];
				string filePath = _vlpReportInfo.FilePath;
				// Only a return value of 1 counts as success; any other value falls through to the
				// error path in finally.
				if (ReportDraw_VLP.SetReportInfo(_vlpReportInfo, filePath) == 1)
				{
					propertyGrid.SelectedObject = _vlpReportInfo.SyncLangs(); //属性列表绑定报告信息;

					curReportInfo = _vlpReportInfo;

					//生成诊断信息图像
					_analysisImage = generateFormImage(_vlpReportInfo);

					//加载页面
					picBoard.Image = _analysisImage;

					//绑定输出内容
					ReportContent = ExportInfo;
				}
				else
				{
					errMsg = _langs[Langs.FMT_ProgramRuningFailed];
				}
			}
			catch (Exception ex)
			{
				errMsg = _langs[Langs.FMT_ProgramRuningFailed];
				Logger.CreateLog(ex, nameof(browse_vlp));
			}
			finally
			{
				// The finally block handles both a failing return code and an exception: any
				// non-empty message is shown and the form closes.
				if (!string.IsNullOrEmpty(errMsg))
				{
					CommonFuns.PromptError(errMsg);
					this.Close();
				}
			}
		}

        /// <summary>
        /// 释放图片资源
        /// </summary>
		private void browse_vlp_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (_beatImage != null)
			{
				_beatImage.Dispose();
			}

			if (_analysisImage != null)
			{
				_analysisImage.Dispose();
			}
		} 
		#endregion

		#region 控件事件

		//诊断报告
		private void btnAnalysis_Click(object sender, EventArgs e)
		{
			// Reuses the cached diagnosis image without redrawing it and hides the paging buttons,
			// which act only in the case view.
			if (_switchFlag != 0)
			{
				btnPrevious.Visible = btnNext.Visible = false;
				picBoard.Image = _analysisImage;
				_switchFlag = 0;
			}
		}

        /// <summary>
        /// 病例报告
        /// </summary>
		private void btnBeat_Click(object sender, EventArgs e)
		{
			try
			{
				// Entering the case view redraws the page at _curPageIndex, so returning to it
				// keeps the last page that was viewed.
				if (_switchFlag != 1)
				{
					btnPrevious.Visible = btnNext.Visible = true;

					if (_beatImage != null)
					{
						_beatImage.Dispose();
					}
					bool isValid;
					_beatImage = generateFormImage2(_vlpReportInfo, _curPageIndex, out isValid);
					picBoard.Image = _beatImage;
					_switchFlag = 1;
				}
			}
			catch (Exception ex)
			{
				Logger.CreateLog(ex, nameof(browse_vlp));
				CommonFuns.PromptError(this, ex.Message);
			}
		}

		/// <summary>
		/// 打印报告
		/// </summary>
		private void btnPrint_Click(object sender, EventArgs e)
		{
			FileExport fileExporting;
			string fileName;
			List<Image> imageList = new List<Image>();
			try
			{
                // The patient id becomes the file name passed to the preview or print handler.
                fileName = _patientInfo.pid;

				if (CommonValues.IsPreviewBeforePrint)
				{
					imageList = createReportImages();
					fileExporting = new FileExport(_sampleSettings, _waveSettings)
					{
						FontName = Font.Name
					};

                    PrintPreview viewer = new PrintPreview(imageList, fileName);
					viewer.FileExporting = fileExporting;
					viewer.ReportInfo = _propertyReportInfo;
					viewer.ExportInfo = this.ReportContent;
					viewer.ShowDialogEx(this);
				}
				else
				{
					// A null handler aborts printing. Images are rendered only if the list is
					// still empty after the handler is obtained.
					ReportPrint reportPrint = ReportHandler.GetPrintHandler(this, fileName, imageList, null, true);
					if (reportPrint == null) return;

					if (imageList == null || imageList.Count <= 0)
					{
						imageList = createReportImages();
					}
					reportPrint.ImageList = imageList;
					reportPrint.Print(this);
				}
			}
			catch (Exception ex)
			{
				Logger.CreateLog(ex, nameof(browse_vlp));
				CommonFuns.PromptError(this, ex.Message);
			}
			finally
			{
				// Runs on every path, including the early return, so the rendered images are
				// always released.
				imageList.Dispose();
			}
		}

		/// <summary>
		/// 前一页
		/// </summary>
		private void btnPrevious_Click(object sender, EventArgs e)
		{
			if (_switchFlag == 1)
			{
				btnNext.Enabled = true;
				_curPageIndex--;
				// Disabling Previous at page 0 keeps the index from going negative through this
				// button.
				if (_curPageIndex <= 0)
				{
					btnPrevious.Enabled = false;
				}

				if (_beatImage != null)
				{
					_beatImage.Dispose();
				}
				bool isValid;
				_beatImage = generateFormImage2(_vlpReportInfo, _curPageIndex, out isValid);
				picBoard.Image = _beatImage;
			}
		}

		/// <summary>
		/// 下一页
		/// </summary>
		private void btnNext_Click(object sender, EventArgs e)
		{
			if (_switchFlag == 1)
			{
				btnPrevious.Enabled = true;
				_curPageIndex++;

				if (_beatImage != null)
				{
					_beatImage.Dispose();
				}
				bool isValid;
				_beatImage = generateFormImage2(_vlpReportInfo, _curPageIndex, out isValid);

				// A page whose start lies at or past the end of the data yields no image, so the
				// picture box is only updated when the page is valid.
				if (isValid)
				{
					picBoard.Image = _beatImage;
				}
			}

		}

		private void picBoard_Paint(object sender, PaintEventArgs e)
		{
		}
		#endregion

		#region 生成图像
		/// <summary>
		/// 生成诊断报告图像
		/// </summary>
		private Image generateFormImage(VlpReportInfo vlpInfo)
		{
			// The bitmap is 3 pixels smaller than picBoard in each dimension. ScanSpeed and Gain
			// are fixed at 50 and 20 for this image.
			Bitmap img = new Bitmap(picBoard.Width - 3, picBoard.Height - 3);
			using (Graphics g = Graphics.FromImage(img))
			{
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.PixelOffsetMode = PixelOffsetMode.HighQuality;
				g.Clear(System.Drawing.Color.White);

				ReportDraw rd = new ReportDraw();
				rd.WaveSets = new WaveSettings() { ScanSpeed = 50, Gain = 20 };
				rd.GraphicsRect = new Rectangle(0, 0, img.Width, img.Height);
				rd.IsShowGrid = CommonValues.EcgSettings.ShowGrid == 1;
				rd.DrawVlpImage(g, Font.Name, null, vlpInfo);
			}

			return img;
		}

		/// <summary>
		/// 生成病例波形图像
		/// </summary>
		private Image generateFormImage2(VlpReportInfo vlpInfo, int pageIndex, out bool isValid)
		{
			isValid = true;
			VlpJson vlpData = vlpInfo.DataInfo;
			Bitmap bmp = new Bitmap(picBoard.Width - 3, picBoard.Height - 3);

			int dataLength = vlpData.vcgX.Length;	//数据长度
			int offset = 0;
			if (_pageDataStartPos.ContainsKey(pageIndex))
			{
				offset = _pageDataStartPos[pageIndex];
			}
			// For example, with 5000 samples any offset of 4999 or more has nothing left to draw,
			// so the method returns null.
			if (offset >= dataLength - 1)
			{
				isValid = false;
				return null;
			}

			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.PixelOffsetMode = PixelOffsetMode.HighQuality;
				g.Clear(Color.White);

				Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
				Rectangle gridRect = rect;
				if (CommonValues.EcgSettings.ShowGrid == 1)
				{
					//绘制栅格
					EcgCanvas.DrawGridForReport(g, rect, out gridRect, SysConstants.PIX_SCALE, 0.32f, false);
				}

				int pageMargin = 80;	//页面左右留白
				int rowMargin = 80;	//行间留白
				// With picBoard at 734 pixels high the bitmap is 731, giving 731/3 - 80 = 163
				// pixels per row and 163/3 = 54 pixels per lead after integer division.
				int waveHeight = bmp.Height / 3 - rowMargin;	//每行波形高度
				float speed = 25f;	//走纸速度，25mm/s
				float gain = 10f;	//增益，10mm/mV

				// Pixels per sample: for example, 25 mm/s at 500 Hz gives 0.05 mm per sample,
				// multiplied by PIX_SCALE.
				float scale = speed / _propertyReportInfo.EcgFileInfo.SamplingRate * SysConstants.PIX_SCALE;

				// A sorted copy lets the RR loop skip peaks before the row and stop at the first
				// peak past it.
				List<int> rPos = vlpData.rPos.ToList();	//R波波峰偏移值
				rPos.Sort();

				int endPos = 0;
				int endPosY = 0;
				int endPosZ = 0;
				bool isLastPage = false;
				using (Font font = new Font(Font.Name, 9f))
				{
					//顺序绘制波形，每页3行
					for (int row = 0; row < 3; row++)	//当前行号，从0开始
					{
						int waveWidth = bmp.Width - pageMargin * 2;	//波形宽度
						int leadHeight = waveHeight / 3;	//单导联高度

						//当前行矩形参数
						Rectangle rect1 = new Rectangle(pageMargin, (rowMargin + waveHeight) * row + rowMargin, waveWidth, leadHeight);
						Rectangle rect2 = new Rectangle(pageMargin, rect1.Bottom, waveWidth, leadHeight);
						Rectangle rect3 = new Rectangle(pageMargin, rect2.Bottom, waveWidth, leadHeight);

						// All three traces start at the same offset, and only the first trace's
						// endPos decides where the next row and page begin.
						drawWaveform(g, rect1, Langs.V4, speed, gain, vlpData.vcgX, offset, out endPos);
						drawWaveform(g, rect2, Langs.V2, speed, gain, vlpData.vcgY, offset, out endPosY);
						drawWaveform(g, rect3, Langs.V5, speed, gain, vlpData.vcgZ, offset, out endPosZ);

						// offset counts samples, so dividing by the sampling rate gives the
						// elapsed seconds for the time mark.
						TimeSpan ts = new TimeSpan(0, 0, (int)(offset / (double)_propertyReportInfo.EcgFileInfo.SamplingRate));
						// The h, m and s characters are escaped as literals, so the mark reads as
						// hours, minutes and seconds since the start of the data.
						g.DrawString(ts.ToString(@"hh\h\:mm\m\:ss\s"), font, Brushes.Black, pageMargin / 2, rect1.Top - rowMargin / 2);

						//RR间距
						for (int j = 0; j < rPos.Count - 1; j++)
						{
							if (rPos[j] < offset)
							{
								continue;
							}

							if (rPos[j] > endPos)
							{
								break;
							}

							float col = pageMargin + (rPos[j] - offset) * scale; //RR列坐标
							int rrDistance = rPos[j + 1] - rPos[j];
							g.DrawString(rrDistance.ToString(), font, Brushes.Black, col, rect1.Top - rowMargin / 2);
						}

						// The next row continues from where this row ended; reaching the last
						// sample ends the page early.
						offset = endPos;
						if (endPos >= dataLength - 1)
						{
							isLastPage = true;
							break;
						}
					}
				}

				// The last page disables Next. Otherwise the start of the following page is cached
				// so Next can find it.
				if (isLastPage)
				{
					btnNext.Enabled = false;
				}
				else
				{
					_pageDataStartPos[pageIndex + 1] = endPos;
					btnNext.Enabled = true;
				}
			}
			return bmp;
		}

		/// <summary>
		/// 绘制心电波形
		/// </summary>
		/// <param name="speed">走纸速度，default：25mm/s</param>
		/// <param name="gain">增益，default：10mm/mV</param>
		/// <param name="rawData">心电数据</param>
		/// <param name="startPos">起始偏移，ms</param>
		/// <param name="endPos">结束偏移，ms</param>
		private void drawWaveform(Graphics g, Rectangle rect, string leadName, float speed, float gain, int[] rawData, int startPos, out int endPos)
		{
			endPos = 0;

			// Skip copies the samples from startPos onward, so index i is relative to startPos.
			int[] arrY = rawData.Skip(startPos).ToArray();	//截取数组
			float scale = speed / _propertyReportInfo.EcgFileInfo.SamplingRate * SysConstants.PIX_SCALE;
			float midline = rect.Top + (rect.Height / 2);

			//绘制导联名称
			using (Font font = new Font(this.Font.Name, 9f))
			{
				SizeF size = g.MeasureString(leadName, font);
				g.DrawString(leadName, font, Brushes.Black, (rect.Left / 2), (midline - size.Height / 2));
			}

			List<PointF> wavePoints = new List<PointF>();
			for (int i = 0; i < arrY.Length; i++)
			{
				var pt = new PointF();
				pt.X = rect.Left + (i * scale);

				//超出行宽后延续到整秒处截止
				if (pt.X >= rect.Right && i % 1000 == 0)
				{
					endPos = startPos + i;
					break;
				}

				// The sample is divided by 1000, then scaled by gain and PIX_SCALE, and subtracted
				// from the midline because screen Y grows downward.
				pt.Y = midline - arrY[i] / 1000f * gain * SysConstants.PIX_SCALE;
				wavePoints.Add(pt);

				// If the data runs out before the edge, endPos ends at the last index, which makes
				// the caller treat the page as the last one.
				endPos = startPos + i;
			}

			// DrawLines needs at least two points.
			if (wavePoints.Count <= 1)
			{
				return;
			}

			using (Pen pen = new Pen(Color.Black, 1f))
			{
				g.DrawLines(pen, wavePoints.ToArray());
			}
		}

		#region 生成报告图像
		/// <summary>
		/// 生成报告图像
		/// </summary>
		private List<Image> createReportImages()
		{
            List<Image> images = new List<Image>();    //生成报告结果图像
            // The second size swaps the export width and height, so one image per orientation is
            // produced.
            Size[] sizes = new Size[] { SysConstants.EXPORT_SIZE, new Size(SysConstants.EXPORT_SIZE.Height, SysConstants.EXPORT_SIZE.Width) };
            for (int i = 0; i < 2; i++)
            {
                // Both images are drawn from the same VLP report info and settings, differing only
                // in size.
                Image img = new ReportDraw(sizes[i], CommonValues.Langs[Langs.FMT_ReportSubTitle], 3, null, Font.Name, 1, false)
                {
                    IsShowGrid = CommonValues.EcgSettings.ShowGrid == 1,
                    ExportInfo = this.ExportInfo,
                    ReportInfo = _vlpReportInfo,
                    SampleSets = _sampleSettings,
                    WaveSets = _waveSettings
                }.CreateReportImage();
                images.Add(img);
            }
            return images;
		}
		#endregion
		#endregion
    }
}
