/*
 * A window that shows a heart rate variability report for one ECG record and prints it. On load it
 * copies the shared report properties into an HRV report object, fills that object from the
 * record's file, shows it in the property grid and draws a preview bitmap in the picture box.
 * Printing either opens a preview dialog or sends straight to a print handler. Both paths use two
 * page images drawn from the same HRV object, so printing depends on a successful load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.Utilities;
using Workstation.Base;
using Fennemex.Component.Controls;


namespace Ecg.Report
{
	public class browse_hrv : BaseReportBrowse_Advance
	{
		/// <summary>
		/// The base form receives the original wave points, while this form keeps a short-valued
		/// copy keyed by the same lead number.
		/// </summary>
		public browse_hrv(PropertyReportInfo propertyReportInfo, string diagnosticResult, Dictionary<int, PointD[]> waveData, SampleSettings SampleSettingInfo)
			: base(propertyReportInfo, diagnosticResult, waveData, SampleSettingInfo)
		{
			InitializeComponent();
			Text = CommonValues.Langs["ECG_HRV"];
			_propertyReportInfo = propertyReportInfo;
			_waveData = TORTEFENParseUtils.ConvertEcgDataToShort(waveData, false);
		}

		/// <summary>
		/// Backs the field cn; the value is passed to every ReportDraw and to the print preview.
		/// </summary>
		public ReportContent ExportInfo
		{
			get
			{
				return cn;
			}
			set
			{
				cn = value;
			}
		}

		private void browse_hrv_Load(object sender, EventArgs e)
		{
			string message = string.Empty;
			try
			{
				picBoard.Paint += new PaintEventHandler(picBoard_Paint);
				_hrvReportInfo = new HrvReportInfo();
				// The lead count and lead system are set after the copy so they override whatever
				// the copied properties held.
				PubFuns.CopyPropertyValues(_propertyReportInfo, _hrvReportInfo);
				_hrvReportInfo.LeadNum = "12";
				_hrvReportInfo.LeadSystem = _langs["sj"];
				string g = _propertyReportInfo.FilePath;
				// Any return value other than 1 counts as failure, so the error message is set and
				// the window closes in the finally block.
				if (ReportDraw_HRV.SetReportInfo(_hrvReportInfo, g) == 1)
				{
					propertyGrid.SelectedObject = _hrvReportInfo.SyncLangs();
					curReportInfo = _hrvReportInfo;
					picBoard.Image = generateFormImage(_hrvReportInfo);
					ReportContent = ExportInfo;
				}
				else
				{
					message = _langs[CommonValues.LangPrefix + "Error"];
				}
			}
			catch (Exception ex)
			{
				message = _langs[CommonValues.LangPrefix + "Error"];
				Logger.CreateLog(ex, CommonValues.LangPrefix + "Error", false);

			}
			finally
			{
				// An empty message means loading succeeded and the window stays open; an exception
				// is logged before the same prompt-and-close path runs.
				if (!string.IsNullOrEmpty(message))
				{
					CommonFuns.PromptError(message, "", true);
					this.Close();
				}
			}
		}

		//打印
		private void btnPrint_Click(object sender, EventArgs e)
		{
			List<System.Drawing.Image> reportImages = new List<System.Drawing.Image>();
			try
			{
				var patientPid = _patientInfo.pid;
				if (CommonValues.IsPreviewBeforePrint)
				{
					reportImages = createReportImages();
					var imageExportParagram = new FileExport(this._sampleSettings, this._waveSettings) { FontName = this.Font.Name };
					var _printPreview = new PrintPreview(reportImages, patientPid, true)
					{
						FileExporting = imageExportParagram
					};
					_printPreview.ReportInfo = _propertyReportInfo;
					_printPreview.ExportInfo = ReportContent;

					_printPreview.ShowDialogEx(this, false, false);
				}
				else
				{
					// In this branch the list is still empty when the handler is requested. The
					// images are built only once a non-null handler exists, so a null handler
					// prints nothing.
					var _reportPrint = ReportHandler.GetPrintHandler(this, patientPid, reportImages, null, true, true);
					if (_reportPrint != null)
					{
						if (reportImages == null || reportImages.Count <= 0)
						{
							reportImages = createReportImages();
						}
						_reportPrint.ImageList = reportImages;
						_reportPrint.Print(this);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.CreateLog(ex, CommonValues.LangPrefix + "Error", false);
				CommonFuns.PromptError(this, ex.Message, "", false);
			}
			finally
			{
				// Runs after the preview, the direct print or an error, so the image list is
				// released in every outcome.
				reportImages.Dispose();
			}
		}

		private void picBoard_Paint(object sender, PaintEventArgs e)
		{
		}

		#region "自定义函数"

		private Image generateFormImage(HrvReportInfo hrvInfo)
		{
			Image bmp = default(Image);
			// The bitmap is 3 pixels smaller than the picture box each way, e.g. 879×734 gives
			// 876×731.
			bmp = new Bitmap(picBoard.Width - 3, picBoard.Height - 3);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.PixelOffsetMode = PixelOffsetMode.HighQuality;
				g.Clear(Color.White);
				var draw = new ReportDraw();
				draw.ExportInfo = ExportInfo;
				draw.IsShowGrid = CommonValues.EcgSettings.ShowGrid == 1;
				draw.GraphicsRect = new Rectangle(0, 0, (int)bmp.Width, (int)bmp.Height);
				draw.DrawHrvImage(g, this.Font.Name, null, hrvInfo);
			}
			return bmp;
		}


		/// <summary>
		/// 创建报告图像
		/// </summary>
		/// <returns></returns>
		private List<Image> createReportImages()
		{
			var reportImages = new List<Image>();
			// The second size swaps the export width and height, so a W×H page also yields an H×W
			// page; the loop bound 2 matches this array.
			Size[] Sizes = new Size[] { SysConstants.EXPORT_SIZE, new Size(SysConstants.EXPORT_SIZE.Height, SysConstants.EXPORT_SIZE.Width) };
			for (int i = 0; i < 2; i++)
			{
				// No wave points are passed; the page content comes from ReportInfo.
				var draw = new ReportDraw(Sizes[i], CommonValues.Langs["pnlInfoTitle"], 6, (Dictionary<int, PointD[]>)null, this.Font.Name, 1f, false)
				{
					SampleSets = _sampleSettings,
					WaveSets = _waveSettings,
					IsShowGrid = CommonValues.EcgSettings.ShowGrid == 1,
					ExportInfo = ExportInfo,
					ReportInfo = _hrvReportInfo
				};
				Image img = draw.CreateReportImage();
				reportImages.Add(img);
			}
			return reportImages;
		}
		#endregion

		#region "公共函数"
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private Dictionary<int, short[]> _waveData;
		private PropertyReportInfo _propertyReportInfo;
		private HrvReportInfo _hrvReportInfo;
		private ReportContent cn;
		private IContainer components;
		private Fennemex.Component.Controls.RoundButton btnPrint;
		#endregion

		#region 窗体设计布局代码
		/// <summary>
		/// Places the 879×734 picture box with the 42-pixel toolbar directly below it at y 734. It
		/// also wires the Load and print handlers, so browse_hrv_Load runs when the form is first
		/// shown.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnPrint = new Fennemex.Component.Controls.RoundButton(this.components);
			((System.ComponentModel.ISupportInitialize)(this.picBoard)).BeginInit();
			this.pnlToolbar.SuspendLayout();
			this.SuspendLayout();
			// 
			// picBoard
			// 
			this.picBoard.Size = new System.Drawing.Size(879, 734);
			// 
			// pnlToolbar
			// 
			this.pnlToolbar.Controls.Add(this.btnPrint);
			this.pnlToolbar.Location = new System.Drawing.Point(0, 734);
			this.pnlToolbar.Size = new System.Drawing.Size(879, 42);
			// 
			// btnPrint
			// 
			this.btnPrint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(113)))), ((int)(((byte)(191)))));
			this.btnPrint.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(60)))), ((int)(((byte)(90)))));
			this.btnPrint.DataFlag = null;
			this.btnPrint.ForeColor = System.Drawing.Color.White;
			this.btnPrint.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnPrint.IsHighlight = true;
			this.btnPrint.Location = new System.Drawing.Point(22, 6);
			this.btnPrint.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.RoundStyle = Fennemex.Component.RoundStyle.All;
			this.btnPrint.Size = new System.Drawing.Size(87, 30);
			this.btnPrint.TabIndex = 52;
			this.btnPrint.Text = "打印";
			this.btnPrint.UseVisualStyleBackColor = false;
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// browse_hrv
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 21F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1231, 778);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "browse_hrv";
			this.Text = "browse_hrv";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.browse_hrv_Load);
			((System.ComponentModel.ISupportInitialize)(this.picBoard)).EndInit();
			this.pnlToolbar.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

	}
}
