/*
 * Opens a modal browse window for the single selected report after loading its ECG file and
 * deriving browse settings from it. It also builds export handlers and caches export content for
 * reports. readECGFile fills the PropertyReportInfo with lead system, timing and filter text, and
 * stores the parsed EcgFileInfo on it. openBrowseForm and getExportHandler then read that
 * EcgFileInfo, so the file must be read first. Export content is kept per report Id in
 * dicExportInfo and shared by every browse window opened for that report.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ecg.Report;
using Newtonsoft.Json;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.Component.Controls;
using Fennemex.DAL;
using Fennemex.Utilities;


namespace Workstation.Core
{
	public partial class MainForm : BaseForm
	{
		//打开浏览窗口
		private void openBrowseForm()
		{
			// Exactly one row must be selected; zero rows or several rows only show a prompt and
			// return.
			if (dgvReport.SelectedRows.Count <= 0)
			{
				CommonFuns.PromptMessage("请选择相关的报告记录。", 0);
				return;
			}
			if (dgvReport.SelectedRows.Count > 1)
			{
				CommonFuns.PromptMessage("请选择到单条报告记录。", 0);
				return;
			}

			try
			{
				// The bound item is cast directly, so a failed cast lands in the catch block along
				// with any load error.
				PropertyReportInfo reportInfo = (PropertyReportInfo)dgvReport.SelectedRows[0].DataBoundItem;

				Dictionary<int, PointD[]> waveform = null;
				SampleSettings sampleSettings;
				WaveSettings waveSettings;

				// A blank path or a file missing on disk stops here, before any reading.
				if (string.IsNullOrEmpty(reportInfo.FilePath) || !File.Exists(reportInfo.FilePath))
				{
					CommonFuns.PromptMessage("报告文件不存在。", 0);
					return;
				}

				// Wave data is read, and this call also sets reportInfo.EcgFileInfo, which the
				// next lines depend on.
				readECGFile(reportInfo, true);
				waveform = reportInfo.EcgFileInfo.Waveform;

				// isExport is false here, and the wave settings are attached to the sample
				// settings so each browse window receives both in one object.
				sampleSettings = Workstation.Base.AppCode.GetSampleSets(reportInfo, reportInfo.EcgFileInfo, false);
				waveSettings = Workstation.Base.AppCode.GetWaveSets(reportInfo, reportInfo.EcgFileInfo, false);
				sampleSettings.WaveSettingInfo = waveSettings;
				int reportType = reportInfo.ExaminationCategory;
				string result = txtResult.Text.Trim();

				// Categories 0 to 7 each open their own browse window with the same arguments. Any
				// other value opens nothing but still reaches the grid refresh. Each window is
				// shown modally and calls refreshReport when the report is modified. It is
				// disposed once the dialog returns.
				switch (reportType)
				{
					case 0:  //ECG_STD
						browse_std frm1_1 = new browse_std(reportInfo, result, waveform, sampleSettings);
						frm1_1.OnReportModified += refreshReport;
						frm1_1.ExportInfo = getReportContent(reportInfo);
						frm1_1.ShowDialogEx(this, false, false);
						frm1_1.Dispose();
						break;
					case 1:  //ECG_VCG
						browse_vcg frm2 = new browse_vcg(reportInfo, result, waveform, sampleSettings);//心向量
						frm2.OnReportModified += refreshReport;
						frm2.ExportInfo = getReportContent(reportInfo);
						frm2.ShowDialogEx(this, false, false);
						frm2.Dispose();
						break;
					case 2:
						browse_tvcg frm3 = new browse_tvcg(reportInfo, result, waveform, sampleSettings);
						frm3.OnReportModified += refreshReport;
						frm3.ExportInfo = getReportContent(reportInfo);
						frm3.ShowDialogEx(this, false, false);
						frm3.Dispose();
						break;
					case 3:  //ECG_VLP
						browse_vlp frm4 = new browse_vlp(reportInfo, result, waveform, sampleSettings);
						frm4.OnReportModified += refreshReport;
						frm4.ExportInfo = getReportContent(reportInfo);
						frm4.ShowDialogEx(this, false, false);
						frm4.Dispose();
						break;
					case 4:
						browse_fcg frm7 = new browse_fcg(reportInfo, result, waveform, sampleSettings);
						frm7.OnReportModified += refreshReport;
						frm7.ExportInfo = getReportContent(reportInfo);
						frm7.ShowDialogEx(this, false, false);
						frm7.Dispose();
						break;
					case 5:   //QT离散度
						browse_qtd frm8 = new browse_qtd(reportInfo, result, waveform, sampleSettings);
						frm8.OnReportModified += refreshReport;
						frm8.ExportInfo = getReportContent(reportInfo);
						frm8.ShowDialogEx(this, false, false);
						frm8.Dispose();
						break;
					case 6:   //HRV
						var browse_hrv = new browse_hrv(reportInfo, result, waveform, sampleSettings);
						browse_hrv.OnReportModified += refreshReport;
						browse_hrv.ExportInfo = getReportContent(reportInfo);
						browse_hrv.ShowDialogEx(this, false, false);
						browse_hrv.Dispose();
						break;
					case 7:   //节律
						var bRythm = new browse_Rhythm(reportInfo, result, waveform, sampleSettings);
						bRythm.ExportInfo = getReportContent(reportInfo);
						bRythm.OnReportModified += refreshReport;
						bRythm.ShowDialogEx(this, false, false);
						bRythm.Dispose();
						break;
				}
				propertyGrid.Refresh();
			}
			catch (Exception e1)
			{
				// Only the source and stack trace are logged; the exception message goes to the
				// user prompt.
				Logger.CreateLog("打开报告浏览窗体出错：" + e1.Source + "\r\n" + e1.StackTrace);
				CommonFuns.PromptMessage(e1.Message, 0);
			}
		}

		/// <summary>
		/// readWaveData is passed straight to the file reader; openBrowseForm always asks for wave
		/// data.
		/// </summary>
		private void readECGFile(PropertyReportInfo reportInfo, bool readWaveData = true)
		{
			EcgFileInfo ecgInfo = Workstation.Base.AppCode.ReadEcgFile(reportInfo.FilePath, readWaveData);

			int reportType = reportInfo.ExaminationCategory;
			// Report types 1 to 3 always show the Frank lead system, whatever lead system the file
			// records; other types use the file's own value.
			bool isFiveLead = reportType >= 1 && reportType <= 3;
			if (isFiveLead)
			{
				reportInfo.LeadSystem = SysConstants.LeadSystems[Tissues.FRANK];
				reportInfo.LeadSystemVal = Tissues.FRANK;
			}
			else
			{
				reportInfo.LeadSystem = SysConstants.LeadSystems[ecgInfo.LeadSystem];
				reportInfo.LeadSystemVal = ecgInfo.LeadSystem;
			}

			reportInfo.FileTime = ecgInfo.FileTime;
			// The duration is divided by 1000 before storing, so for example 12000 is stored as
			// 12.
			reportInfo.AcquisitionDurationVal = ecgInfo.AcquisitionDuration / 1000;

			// A zero frequency, baseline or myoelectric value shows the localized none text; any
			// other value is shown with its unit and a localized suffix.
			reportInfo.Frequency = ecgInfo.Frequency == 0 ? _langs["无"] : ecgInfo.Frequency + "Hz" + _langs["("]; ;
			reportInfo.BaseLine = ecgInfo.BaseLine == 0 ? _langs["无"] : ecgInfo.BaseLine + "uV" + _langs[")"]; ;
			reportInfo.Myoelect = (ecgInfo.Myoelect == 0) ? _langs["无"] : (ecgInfo.Myoelect + "uV" + _langs[")"]);
			// EcgFileInfo is stored last, after all fields derived from it.
			reportInfo.EcgFileInfo = ecgInfo;
		}

		private Ecg.Report.FileExport getExportHandler(PropertyReportInfo reportInfo, ReportContent exportInfo, bool isExport)
		{
			Ecg.Report.FileExport result;
			// Unlike openBrowseForm, the caller's isExport flag reaches both settings helpers, and
			// the wave settings go to the constructor rather than onto sampleSettings.
			SampleSettings sampleSettings = Workstation.Base.AppCode.GetSampleSets(reportInfo, reportInfo.EcgFileInfo, isExport);
			WaveSettings waveSettings = Workstation.Base.AppCode.GetWaveSets(reportInfo, reportInfo.EcgFileInfo, isExport);
			Ecg.Report.FileExport fileExport = new Ecg.Report.FileExport(sampleSettings, waveSettings);
			// Export output uses the main form's font name.
			fileExport.FontName = this.Font.Name;
			// Without diagnosis data, StartPosition keeps its default; with diagnosis data but a
			// null startMs, it becomes 0.
			bool exportDiagnosis = exportInfo.diagnosisData != null;
			if (exportDiagnosis)
				fileExport.StartPosition = exportInfo.diagnosisData.startMs ?? 0;
			result = fileExport;
			return result;
		}

		private ReportContent getReportContent(PropertyReportInfo reportInfo)
		{
			// The cache key is the report Id, so each report's content is built at most once and
			// later calls return the stored object unchanged.
			long rId = reportInfo.Id; bool exists = dicExportInfo.ContainsKey(rId);
			ReportContent result;
			if (!exists)
			{
				ReportContent exportInfo = Workstation.Base.AppCode.GetExportContent(reportInfo);
				dicExportInfo[rId] = exportInfo;
				result = exportInfo;
			}
			else
			{
				result = dicExportInfo[rId];
			}
			return result;
		}
		/// <summary>
		/// Disposes the designer components container if one exists, then lets the base form
		/// dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
