/*
 * Shows a rhythm report for one lead. On load it copies the shared report properties into a
 * RhythmReportInfo, runs the rhythm analysis on the form's ECG data for the chosen lead and
 * duration, and draws the result into picBoard. Any failure shows an error and closes the form.
 * Printing builds separate full-size report images, one landscape and one portrait, from the same
 * report info and lead. It then either previews them or sends them to a print handler, depending
 * on the preview setting.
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
	/// 节律报告浏览：对选定的节律导联做节律分析（类型 7），显示 RR 直方图与趋势图，可打印
	/// </summary>
	public class browse_Rhythm : BaseReportBrowse_Advance
	{
		public browse_Rhythm(PropertyReportInfo propertyReportInfo, string diagnosticResult, Dictionary<int, PointD[]> waveData, SampleSettings SampleSettingInfo)
			: base(propertyReportInfo, diagnosticResult, waveData, SampleSettingInfo)
		{
			InitializeComponent();
			Text = CommonValues.Langs["节律报告"];
			_propertyReportInfo = propertyReportInfo;
		}

		public ReportContent ExportInfo { get; set; }

		private void browse_Rhythm_Load(object sender, EventArgs e)
		{
			string message = string.Empty;
			try
			{
				_rhythmReportInfo = new RhythmReportInfo();
				PubFuns.CopyPropertyValues(_propertyReportInfo, _rhythmReportInfo);
				// 节律导联和时长（秒）来自报告内容；SetReportInfo 返回 1 才显示，否则提示错误并关闭
				int rhyIndex = (ExportInfo != null) ? ExportInfo.baseInfo.rhyIndex : _sampleSettings.SingleRhythm;
				int second = _propertyReportInfo.AcquisitionDurationVal;
				if (ReportDraw_Rhythm.SetReportInfo(_rhythmReportInfo, _ecgData, rhyIndex, second) == 1)
				{
					propertyGrid.SelectedObject = _rhythmReportInfo.SyncLangs();
					curReportInfo = _rhythmReportInfo;
					// The alias is looked up by the same index; an index outside LeadAlias throws,
					// and the catch then shows the error and closes the form.
					_rhythmLead = new Lead(rhyIndex, SysConstants.LeadAlias[rhyIndex]);
					// The screen image is made only after _rhythmLead is set, because
					// generateFormImage draws that lead.
					picBoard.Image = generateFormImage(_rhythmReportInfo);
					// ReportContent is set only on success, and print preview later reads it.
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
				// Closing from finally covers both the failed-analysis path and an exception.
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
			List<Image> reportImages = new List<Image>();
			try
			{
				var patientPid = _propertyReportInfo.PId;
				if (CommonValues.IsPreviewBeforePrint)
				{
					// In preview mode the images are built at once and the preview window takes
					// over showing and output.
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
					// The empty list goes to the handler. Images are rendered only when a handler
					// comes back and the list is still empty afterwards, so nothing is rendered
					// when no handler is returned.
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
				// Runs on every path, including exceptions, on whichever list reportImages refers
				// to by then.
				reportImages.Dispose();
			}
		}

		// 屏幕上的节律图（不含患者信息）
		private Image generateFormImage(RhythmReportInfo rhythmInfo)
		{
			// The bitmap is 3 px smaller than picBoard in each direction; a board of 3 px or less
			// gives a zero or negative size, which Bitmap rejects with an exception that Load
			// catches.
			Bitmap bmp = new Bitmap(picBoard.Width - 3, picBoard.Height - 3);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.Clear(Color.White);
				var draw = new ReportDraw();
				draw.IsShowGrid = CommonValues.EcgSettings.ShowGrid == 1;
				draw.GraphicsRect = new Rectangle(0, 0, bmp.Width, bmp.Height);
				draw.WaveSets = _waveSettings;
				draw.SingleLead = _rhythmLead;
				draw.DrawRhythmImage(g, null, rhythmInfo, _propertyReportInfo);
			}
			return bmp;
		}

		// 打印用的报告图像：横向和纵向各一张
		private List<Image> createReportImages()
		{
			var reportImages = new List<Image>();
			// The second size swaps width and height, giving a portrait page next to the landscape
			// one.
			Size[] sizes = new Size[] { SysConstants.EXPORT_SIZE, new Size(SysConstants.EXPORT_SIZE.Height, SysConstants.EXPORT_SIZE.Width) };
			for (int i = 0; i < sizes.Length; i++)
			{
				var draw = new ReportDraw(sizes[i], CommonValues.Langs["节律报告"], 7, _ecgData, this.Font.Name, 1f, false)
				{
					SampleSets = _sampleSettings,
					WaveSets = _waveSettings,
					IsShowGrid = CommonValues.EcgSettings.ShowGrid == 1,
					ExportInfo = ExportInfo,
					ReportInfo = _rhythmReportInfo,
					SingleLead = _rhythmLead
				};
				// Each size gets its own ReportDraw carrying the same settings, report info and
				// lead, so the two images differ only in page shape.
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
		private RhythmReportInfo _rhythmReportInfo;
		private Lead _rhythmLead;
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
			this.Name = "browse_Rhythm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.browse_Rhythm_Load);
			this.pnlToolbar.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
