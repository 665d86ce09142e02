/*
 * Shows the vector-cardiogram report for the currently opened ECG file. Load copies the shared
 * report properties into a VcgReportInfo and analyzes the file named by FilePath. On success it
 * binds the result to the property grid and draws the rings into picBoard; a failed analysis or
 * any exception shows an error and closes the form. Print renders full-size landscape and portrait
 * report images from the same VcgReportInfo, then previews or prints them according to the preview
 * setting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.Utilities;
using Workstation.Base;

namespace Ecg.Report
{
	/// <summary>
	/// 心电向量图（VCG）报告浏览：分析心电文件（类型 1），显示向量环与参数，可打印
	/// </summary>
	public class browse_vcg : BaseReportBrowse_Advance
	{
		public browse_vcg(PropertyReportInfo propertyReportInfo, string diagnosticResult, Dictionary<int, PointD[]> waveData, SampleSettings SampleSettingInfo)
			: base(propertyReportInfo, diagnosticResult, waveData, SampleSettingInfo)
		{
			InitializeComponent();
			Text = CommonValues.Langs["CS_VCG"];
			_propertyReportInfo = propertyReportInfo;
		}

		public ReportContent ExportInfo { get; set; }

		private void browse_vcg_Load(object sender, EventArgs e)
		{
			string message = string.Empty;
			try
			{
				_vcgReportInfo = new VcgReportInfo();
				PubFuns.CopyPropertyValues(_propertyReportInfo, _vcgReportInfo);
				// SetReportInfo must return 1 for the report to load; otherwise the error is shown
				// and the form closes.
				if (ReportDraw_VCG.SetReportInfo(_vcgReportInfo, _propertyReportInfo.FilePath) == 1)
				{
					propertyGrid.SelectedObject = _vcgReportInfo.SyncLangs();
					curReportInfo = _vcgReportInfo;
					// curReportInfo and the screen image are assigned only after analysis returned
					// 1, so the failure paths leave both untouched.
					picBoard.Image = generateFormImage(_vcgReportInfo);
					// ExportInfo has to be assigned before the form loads; a later assignment does
					// not reach ReportContent, which print preview reads.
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
				if (!string.IsNullOrEmpty(message))
				{
					CommonFuns.PromptError(message, "", true);
					// Both failure paths reach Close through finally.
					this.Close();
				}
			}
		}

		//打印
		private void btnPrint_Click(object sender, EventArgs e)
		{
			List<Image> reportImages = new List<Image>();
			try
			{
				var patientPid = _propertyReportInfo.PId;
				if (CommonValues.IsPreviewBeforePrint)
				{
					// Preview needs the images up front, so they are rendered before the window
					// opens.
					reportImages = createReportImages();
					var printPreview = new PrintPreview(reportImages, patientPid, true)
					{
						FileExporting = new FileExport(this._sampleSettings, this._waveSettings) { FontName = this.Font.Name }
					};
					printPreview.ReportInfo = _propertyReportInfo;
					printPreview.ExportInfo = ReportContent;
					printPreview.ShowDialogEx(this, false, false);
				}
				else
				{
					// The handler sees an empty list; images are rendered only when a handler is
					// returned and the list is still empty afterwards.
					var reportPrint = ReportHandler.GetPrintHandler(this, patientPid, reportImages, null, true, true);
					if (reportPrint != null)
					{
						if (reportImages.Count <= 0)
						{
							reportImages = createReportImages();
						}
						reportPrint.ImageList = reportImages;
						reportPrint.Print(this);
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
				// The list is handed to Dispose whether printing completed, was abandoned or
				// threw.
				reportImages.Dispose();
			}
		}

		// 屏幕上的向量图（不含患者信息）
		private Image generateFormImage(VcgReportInfo vcgInfo)
		{
			// Sized 3 px under picBoard in each direction, so the board must already be larger
			// than that when Load runs or Bitmap throws.
			Bitmap bmp = new Bitmap(picBoard.Width - 3, picBoard.Height - 3);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.Clear(Color.White);
				var draw = new ReportDraw();
				draw.IsShowGrid = CommonValues.EcgSettings.ShowGrid == 1;
				draw.GraphicsRect = new Rectangle(0, 0, bmp.Width, bmp.Height);
				// Only the grid flag and target rectangle are set here; wave and sample settings
				// are not assigned for the screen image.
				draw.DrawVCGImage(g, this.Font.Name, null, vcgInfo);
			}
			return bmp;
		}

		// 打印用的报告图像：横向和纵向各一张
		private List<Image> createReportImages()
		{
			var reportImages = new List<Image>();
			// Swapping the export size's width and height yields the portrait page alongside the
			// landscape one.
			Size[] sizes = new Size[] { SysConstants.EXPORT_SIZE, new Size(SysConstants.EXPORT_SIZE.Height, SysConstants.EXPORT_SIZE.Width) };
			for (int i = 0; i < sizes.Length; i++)
			{
				// Unlike the rhythm report, no wave data dictionary is passed for the vector
				// report.
				var draw = new ReportDraw(sizes[i], CommonValues.Langs["CS_VCG"], 1, (Dictionary<int, PointD[]>)null, this.Font.Name, 1f, false)
				{
					SampleSets = _sampleSettings,
					WaveSets = _waveSettings,
					IsShowGrid = CommonValues.EcgSettings.ShowGrid == 1,
					ExportInfo = ExportInfo,
					ReportInfo = _vcgReportInfo
				};
				reportImages.Add(draw.CreateReportImage());
			}
			return reportImages;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private PropertyReportInfo _propertyReportInfo;
		private VcgReportInfo _vcgReportInfo;
		private IContainer components;
		private Fennemex.Component.Controls.RoundButton btnPrint;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnPrint = new Fennemex.Component.Controls.RoundButton(this.components);
			this.pnlToolbar.SuspendLayout();
			this.SuspendLayout();
			this.pnlToolbar.Controls.Add(this.btnPrint);
			this.pnlToolbar.Size = new System.Drawing.Size(879, 42);
			this.btnPrint.ForeColor = System.Drawing.Color.White;
			this.btnPrint.Location = new System.Drawing.Point(22, 6);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(87, 30);
			this.btnPrint.Text = "打印";
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			this.ClientSize = new System.Drawing.Size(1231, 778);
			this.Name = "browse_vcg";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.browse_vcg_Load);
			this.pnlToolbar.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
