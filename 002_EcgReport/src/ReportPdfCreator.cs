/*
 * Turns an ECG report laid out by a ReportDraw into a PDF file whose pages have the same layout.
 * The constructor converts each of the drawer's layout regions from screen pixels to PDF points
 * and flips them vertically, and every writer method later reads those regions. Export(fileName)
 * opens the document and attaches a header/footer page event, then draws the title, patient,
 * measurement, diagnosis and signature blocks on the first page. It then places one wave image per
 * page from the supplied streams, repeating the title on each new page. The font and scale fields
 * set in the constructor and createPdf are shared by all writers, so createPdf must run before any
 * of them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.Utilities;
using Font = iTextSharp.text.Font;
using Rectangle = iTextSharp.text.Rectangle;

namespace Ecg.Report
{
	/// <summary>
	/// pdf 导出类
	/// </summary>
	public class ReportPdfCreator
	{
		/// <summary>
		/// Layout regions in PDF coordinates, with the origin at the bottom-left. The constructor
		/// fills them from the drawer's pixel regions.
		/// </summary>
		private Rectangle _titleRect;
		private Rectangle _paraRect;
		private Rectangle _patientRect;
		private Rectangle _measureRect;
		private Rectangle _diagRect;
		private Rectangle _signRect;
		private Rectangle _graphicsRect;
		private Rectangle _waveOnlyRect;

		/// <summary>
		/// 标题栏矩形区域
		/// </summary>
		public Rectangle TitleRect
		{
			get { return _titleRect; }
			private set { _titleRect = value; }
		}

		/// <summary>
		/// 备案栏矩形区域
		/// </summary>
		public Rectangle ParaRect
		{
			get { return _paraRect; }
			set { _paraRect = value; }
		}

		/// <summary>
		/// 病人信息矩形区域
		/// </summary>
		public Rectangle PatientRect
		{
			get { return _patientRect; }
			set { _patientRect = value; }
		}

		/// <summary>
		/// 测量信息矩形区
		/// </summary>
		public Rectangle MeasureRect
		{
			get { return _measureRect; }
			set { _measureRect = value; }
		}

		/// <summary>
		/// 诊断矩形区域
		/// </summary>
		public Rectangle DiagRect
		{
			get { return _diagRect; }
			set { _diagRect = value; }
		}

		/// <summary>
		/// 签名矩形区域
		/// </summary>
		public Rectangle SignRect
		{
			get { return _signRect; }
			set { _signRect = value; }
		}

		/// <summary>
		/// 图片矩形区域
		/// </summary>
		public Rectangle GraphicsRect
		{
			get { return _graphicsRect; }
			set { _graphicsRect = value; }
		}

		/// <summary>
		/// 纯波形矩形区
		/// </summary>
		public Rectangle WaveOnlyRect
		{
			get { return _waveOnlyRect; }
			set { _waveOnlyRect = value; }
		}

		private ReportDraw _rptDrawer;
		/// <summary>
		/// Per-language font adjustment, read once in the constructor and applied to every font
		/// size used here.
		/// </summary>
		private float _fontScale = 1.0f;
		/// <summary>
		/// Export pixel scale times 0.75. Half of it is the gap between a label column and its
		/// value column, and the signature drops by the full amount below its caption.
		/// </summary>
		private float _ptScale;
		private SizeF _pageSize;
		private BaseFont _baseFont;
		private Font _contentTextFont;

		private readonly PersistDictionary<string> _langs = CommonValues.Langs;
		/// <summary>
		/// One image stream per output page. Index 0 goes in GraphicsRect on the first page, and
		/// later ones go in WaveOnlyRect.
		/// </summary>
		private List<MemoryStream> _imageStreamList;

		/// <summary>
		/// drawerSize is in pixels. Multiplying by 0.75 gives points at 72/96, and scaled() must
		/// use the same factor so the regions stay inside the page.
		/// </summary>
		public ReportPdfCreator(Size drawerSize, ReportDraw drawer, List<MemoryStream> imgStreamList)
		{
			float scale = 0.75f;
			_rptDrawer = drawer;
			_fontScale = CommonValues.LangsSettings[CommonValues.LanguageID].AdjustFontScale;
			_ptScale = ReportHandler.GetPixScaleForExport() * scale;
			this._imageStreamList = imgStreamList;
			_pageSize = new SizeF((drawerSize.Width) * scale, (drawerSize.Height) * scale);
			// The y axis is flipped because the drawer's origin is top-left and PDF's is
			// bottom-left. For example, a drawer height of 1000 gives a page height of 750. A
			// title at pixel top 40 with height 20 scales to top 30 and bottom 45, so it becomes a
			// PDF rectangle from y 705 to y 720.
			RectangleF r = scaled(_rptDrawer.TitleRect);
			TitleRect = new Rectangle(r.Left, _pageSize.Height - r.Bottom, r.Right, _pageSize.Height - r.Top);
			r = scaled(_rptDrawer.ParaRect);
			ParaRect = new Rectangle(r.Left, _pageSize.Height - r.Bottom, r.Right, _pageSize.Height - r.Top);
			r = scaled(_rptDrawer.PatientRect);
			PatientRect = new Rectangle(r.Left, _pageSize.Height - r.Bottom, r.Right, _pageSize.Height - r.Top);
			r = scaled(_rptDrawer.MeasureRect);
			MeasureRect = new Rectangle(r.Left, _pageSize.Height - r.Bottom, r.Right, _pageSize.Height - r.Top);
			r = scaled(_rptDrawer.DiagRect);
			DiagRect = new Rectangle(r.Left, _pageSize.Height - r.Bottom, r.Right, _pageSize.Height - r.Top);
			r = scaled(_rptDrawer.SignRect);
			SignRect = new Rectangle(r.Left, _pageSize.Height - r.Bottom, r.Right, _pageSize.Height - r.Top);
			r = scaled(_rptDrawer.GraphicsRect);
			GraphicsRect = new Rectangle(r.Left, _pageSize.Height - r.Bottom, r.Right, _pageSize.Height - r.Top);
			r = scaled(_rptDrawer.WaveOnlyRect);
			WaveOnlyRect = new Rectangle(r.Left, _pageSize.Height - r.Bottom, r.Right, _pageSize.Height - r.Top);
		}

		/// <summary>
		/// 打印报告
		/// </summary>
		public void Print()
		{
		}

		/// <summary>
		/// 导出报告
		/// </summary>
		public void Export()
		{
			// Shows a PDF-filtered save dialog that returns to the starting directory after
			// closing.
			var dlgFile = new SaveFileDialog();
			dlgFile.Filter = "PDF (*.pdf)|*.pdf";
			dlgFile.FilterIndex = 1;
			dlgFile.RestoreDirectory = true;
			dlgFile.ShowDialog();
		}

		/// <summary>
		/// 导出报告
		/// </summary>
		public void Export(string fileName)
		{
			PdfWriter pw = null;
			using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
			{
				// Starts with a zero-size page, a left and top margin of 22.5 points, and no right
				// or bottom margin. The real page size is set before createPdf opens the document.
				// The top margin also lowers the title baseline in writeTitle.
				using (var document = new Document(new Rectangle(0, 0), 45 / 2.0f, 0, 45 / 2.0f, 0))
				{
					pw = PdfWriter.GetInstance(document, fileStream);
					document.SetPageSize(new Rectangle(0, 0, _pageSize.Width, _pageSize.Height));
					createPdf(document, pw);
					document.Close();
				}
			}

			// The writer is disposed only after the document and file stream have closed.
			if (pw != null)
			{
				pw.Dispose();
			}
		}

		private void createPdf(Document document, PdfWriter pw)
		{
			// The page event is attached before document.Open so it is in place when the first
			// page starts. It carries the header text, the footer text from getParaText and the
			// pager's page count.
			HeaderAndFooterEvent hfEvent = new HeaderAndFooterEvent(_langs);
			hfEvent.HeaderText = _langs["Sys-Hospital"] + _langs["Ctl-Time"] +
			                     DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			hfEvent.ParaRect = ParaRect;
			hfEvent.BottomText = getParaText();
			hfEvent.ShowFooter = true;
			hfEvent.PageCount = _rptDrawer.Pager.PageCount;
			pw.PageEvent = hfEvent;
			document.Open();

			// The font is loaded with IDENTITY_H so that Unicode, including CJK captions, can be
			// shown. The false argument leaves it unembedded. Every later writer depends on
			// _baseFont and _contentTextFont being set here.
			string strFile = PubFuns.GetBaseDirectory() + @"\report\SourceHanSans-Regular.ttf";
			_baseFont = BaseFont.CreateFont(strFile, BaseFont.IDENTITY_H, false);
			_contentTextFont = new Font(_baseFont, SysConstants.ContentFontSize * _fontScale, Font.NORMAL);
			PdfContentByte cb = pw.DirectContent;
			fillBasicInfo(document, cb);
			fillWaveImage(document, cb);
		}

		/// <summary>
		/// Draws the first-page blocks. The title has to be written through the document because
		/// its position depends on the top margin.
		/// </summary>
		private void fillBasicInfo(Document doc, PdfContentByte canvas)
		{
			Font textFont = new Font(_baseFont, 12f * _fontScale);
			writeTitle(doc, canvas);
			writePatientInfo(canvas, 18);
			writeMeasurement(canvas);
			writeDiagnosis(canvas);
			writeSign(canvas);
		}

		/// <summary>
		/// Pages are added only between images, so N streams produce N pages and no blank page
		/// follows the last one. Patient, measurement, diagnosis and signature blocks appear only
		/// on the first page, and later pages get just the title and the wave.
		/// </summary>
		private void fillWaveImage(Document doc, PdfContentByte canvas)
		{
			iTextSharp.text.Image img;
			for (int i = 0; i < _imageStreamList.Count; i++)
			{
				using (System.Drawing.Image image = System.Drawing.Image.FromStream(_imageStreamList[i]))
				{
					// Each bitmap is re-encoded as PNG before iText reads it. ScaleToFit keeps the
					// aspect ratio, and the image is anchored at the region's bottom-left corner.
					img = iTextSharp.text.Image.GetInstance(image.ToPngBytes());
					if (i == 0)
					{
						img.ScaleToFit(GraphicsRect.Width, GraphicsRect.Height);
						img.SetAbsolutePosition(_graphicsRect.Left, _graphicsRect.Bottom);
					}
					else
					{
						img.ScaleToFit(WaveOnlyRect.Width, WaveOnlyRect.Height);
						img.SetAbsolutePosition(WaveOnlyRect.Left, WaveOnlyRect.Bottom);
					}
					canvas.AddImage(img);
				}

				if (i < _imageStreamList.Count - 1)
				{
					doc.SetPageSize(new Rectangle(0, 0, _pageSize.Width, _pageSize.Height));
					doc.NewPage();
					writeTitle(doc, canvas);
				}
			}
		}

		private void writeTitle(Document doc, PdfContentByte cb)
		{
			cb.BeginText();
			cb.SetFontAndSize(_baseFont, SysConstants.TitleFontSize * _fontScale);
			float center = (_pageSize.Width) / 2.0f;
			// The baseline sits at the title region's middle, lowered by the document's top
			// margin. The text is centred horizontally on the whole page, not on the region.
			float yPos = TitleRect.Top - doc.TopMargin - TitleRect.Height / 2.0f;
			cb.ShowTextAligned(Element.ALIGN_CENTER, _rptDrawer.RptTitle, center, yPos, 0);
			cb.EndText();
			if (!string.IsNullOrWhiteSpace(CommonValues.OrganizationLogo))
			{
				string logo = Path.Combine(PubFuns.GetBaseDirectory(), "App_Data", "OrganizationLogoSetting", CommonValues.OrganizationLogo);
				if (File.Exists(logo))
				{
					// The logo is first fitted in pixels to the drawer's title height. It is then
					// scaled to the PDF title height, keeping its width-to-height ratio, and
					// placed at the region's left edge.
					using (System.Drawing.Image img = CommonFuns.GetFittedImage(logo, 0, _rptDrawer.TitleRect.Height))
					{
						iTextSharp.text.Image image2 = iTextSharp.text.Image.GetInstance(img.ToPngBytes());
						image2.ScaleToFit(TitleRect.Height * img.Width / img.Height, TitleRect.Height);
						image2.SetAbsolutePosition(TitleRect.Left, TitleRect.Bottom);
						cb.AddImage(image2);
					}
				}
			}
		}

		private void writePatientInfo(PdfContentByte canvas, float leading)
		{
			float textsize = SysConstants.ContentFontSize * _fontScale;
			canvas.BeginText();
			canvas.SetFontAndSize(_baseFont, textsize);
			string pidCaption = _langs["ECG-Pid"];
			string nameCaption = _langs["Ctl-PatientName"];
			string genderCaption = _langs["Ctl-PatientSex"];
			string ageCaption = _langs["Ctl-Age"];
			string deptCaption = _langs["Ctl-PatientDept"];
			string bedCaption = _langs["Ctl-PatientBed"];
			// The value column starts just past the widest translated label, so every value lines
			// up regardless of language.
			string[] strArray = { pidCaption, nameCaption, genderCaption, ageCaption, deptCaption, bedCaption };
			float maxWidth = 0.0f;
			for (int i = 0; i < strArray.Length; i++)
			{
				float width = _baseFont.GetWidthPoint(strArray[i], textsize);
				if (width > maxWidth)
				{
					maxWidth = width;
				}
			}

			patientInfo patient = _rptDrawer.ExportInfo.patientInfo;
			string pid = "    " + patient.pid;
			string name = "    " + patient.name;
			// Gender is an index into SysConstants.Genders. Age stays blank unless it is greater
			// than zero, and otherwise gets a unit chosen by ageUnit.
			string gender = "    " + SysConstants.Genders[patient.gender];
			string ageStr = "    " +
			                (patient.age > 0
				                ? patient.age.ToString() + CommonFuns.GetAgeUnits(patient.ageUnit, patient.age.ToString())
				                : string.Empty);
			string dept = "    " + patient.department;
			string bedNo = "    " + patient.bedNo;
			string[] valueArray = { pid, name, gender, ageStr, dept, bedNo };

			// The row pitch is 1.3 times the text size, and the first baseline is one row below
			// the region top. For example, at size 10 the six rows sit 13, 26 and so on down to 78
			// points below PatientRect.Top.
			float h = textsize * 1.3f;
			float yPos = PatientRect.Top - h;
			for (int j = 0; j < strArray.Length; j++)
			{
				canvas.ShowTextAligned(Element.ALIGN_LEFT, strArray[j], PatientRect.Left, yPos, 0.0f);
				canvas.ShowTextAligned(Element.ALIGN_LEFT, valueArray[j], PatientRect.Left + maxWidth + _ptScale / 2, yPos, 0.0f);
				yPos = yPos - h;
			}

			canvas.EndText();
		}

		private void writeMeasurement(PdfContentByte canvas)
		{
			diagnosisInfo measure = _rptDrawer.ExportInfo.diagnosisInfo;

			// Each row is a caption and its formatted value. The QT row combines two values, and
			// the axis row combines three with a degree sign. RV5 and SV1 are formatted together
			// by one call and split into two rows.
			List<Tuple<string, string>> list = new List<Tuple<string, string>>();
			list.Add(new Tuple<string, string>(_langs["Sys-HR"],
				CommonFuns.GetTextForMeasureValue(false, _langs["Msc-Unit-Time"], new int?[] { measure.hr })));
			list.Add(new Tuple<string, string>(_langs["Sys-PVCs"],
				CommonFuns.GetTextForMeasureValue(false, _langs["Msc-Unit-Time"], new int?[] { measure.pr })));
			list.Add(new Tuple<string, string>(_langs["Sys-QRS"],
				CommonFuns.GetTextForMeasureValue(false, _langs["Msc-Unit-Time"], new int?[] { measure.qrs })));
			list.Add(new Tuple<string, string>(_langs["Sys-QT"], CommonFuns.GetTextForMeasureValue(false, _langs["Msc-Unit-Time"],
				new int?[] { measure.qt, measure.qtc })));
			list.Add(new Tuple<string, string>(_langs["Sys-ECGAxes2"],
				CommonFuns.GetTextForMeasureValue(true, "°", new int?[] { measure.pAxis, measure.qrsAxis, measure.tAxis })));
			string strRV5, strSV1;
			CommonFuns.GetTextForRv5Sv1(measure.rv5, measure.sv1, out strRV5, out strSV1, true);
			list.Add(new Tuple<string, string>(_langs["Sys-ECGValue7"], strRV5));
			list.Add(new Tuple<string, string>(_langs["Sys-ECGValue8"], strSV1));
			list.Add(new Tuple<string, string>(_langs["Msc-MinnesotaCode"], measure.minnesotaCode));

			float textSize = SysConstants.ContentFontSize * _fontScale;
			canvas.BeginText();
			canvas.SetFontAndSize(_baseFont, textSize);

			float maxWidth = 0.0f;
			for (int i = 0; i < list.Count; i++)
			{
				float width = _baseFont.GetWidthPoint(list[i].Item1, textSize);
				if (width > maxWidth)
				{
					maxWidth = width;
				}
			}

			// Uses the same two-column layout and 1.3 row pitch as writePatientInfo, but measured
			// against this method's own captions.
			float h = textSize * 1.3f;
			float yPos = MeasureRect.Top - h;
			for (int i = 0; i < list.Count; i++)
			{
				canvas.ShowTextAligned(Element.ALIGN_LEFT, list[i].Item1, MeasureRect.Left, yPos, 0.0f);
				canvas.ShowTextAligned(Element.ALIGN_LEFT, "    " + list[i].Item2, MeasureRect.Left + maxWidth + _ptScale / 2, yPos, 0.0f);
				yPos = yPos - h;
			}
			canvas.EndText();
		}

		private void writeDiagnosis(PdfContentByte canvas)
		{
			// When diagnosis text is empty, the method returns before any column is laid out, so
			// nothing from it is drawn.
			ColumnText ct = new ColumnText(canvas);
			string caption = _langs["Ctl-AllDita"] + _langs["Ctl-PatientName"];
			ct.AddText(new Phrase(caption, _contentTextFont));
			ct.AddText(Chunk.Newline);
			diagnosisInfo diagnosisInfo = _rptDrawer.ExportInfo.diagnosisInfo;
			if (string.IsNullOrEmpty(diagnosisInfo.diagnosis))
			{
				return;
			}
			// Removes every space from the diagnosis before layout.
			string diagnosisText = diagnosisInfo.diagnosis.Replace(" ", "").Replace(";", ";");
			ct.AddText(new Phrase(diagnosisText, _contentTextFont));
			// A leading of 1.2 times the font size, with no fixed part.
			ct.SetLeading(0f, 1.2f);
			// 2 is ColumnText.NO_MORE_COLUMN, a value that HasMoreText reports as having more
			// text, so the block runs once. The text is laid out in the single diagnosis region,
			// and text that does not fit there is not drawn.
			int res = 2;
			if (ColumnText.HasMoreText(res))
			{
				ct.SetSimpleColumn(DiagRect.Left, DiagRect.Bottom, DiagRect.Right, DiagRect.Top);
				res = ct.Go();
			}
		}

		private void writeSign(PdfContentByte canvas)
		{
			string strSign = _langs["Sys-ConfirmPhysician"] + _langs["Ctl-PatientName"];
			var ct = new Phrase(strSign, _contentTextFont);
			// The caption's baseline is placed one font size below the top of the signature
			// region.
			ColumnText.ShowTextAligned(canvas, Element.ALIGN_LEFT, ct, SignRect.Left, SignRect.Top - _contentTextFont.Size, 0);
			if (string.IsNullOrEmpty(_rptDrawer.SignatureFile))
			{
				return;
			}

			float ratio = ReportHandler.GetPixScaleForExport();
			float scale = 0.75f;
			// The signature is fitted in pixels to 8 times the export pixel scale in height. It is
			// then shrunk by 0.75, the same pixel-to-point factor the page uses.
			float signHeight = 8f * ratio;
			using (System.Drawing.Image image = CommonFuns.GetFittedImage(_rptDrawer.SignatureFile, 0, (int)signHeight))
			{
				iTextSharp.text.Image signIcon = iTextSharp.text.Image.GetInstance(image.ToPngBytes());
				signIcon.ScaleToFit(image.Width * scale, image.Height * scale);
				// SignaturePosition 0 puts the image below the caption, a further _ptScale down.
				// Position 1 puts it just right of the caption text, with its top at the region's
				// top.
				if (CommonValues.SignaturePosition == 0)
				{
					signIcon.SetAbsolutePosition(SignRect.Left,
						SignRect.Top - _contentTextFont.Size - signIcon.ScaledHeight - _ptScale);
				}
				else if (CommonValues.SignaturePosition == 1)
				{
					float textWidth = _baseFont.GetWidthPoint(strSign, _contentTextFont.Size);
					signIcon.SetAbsolutePosition(SignRect.Left + textWidth,
						SignRect.Top - signIcon.ScaledHeight);
				}

				canvas.AddImage(signIcon);
			}
		}

		/// <summary>
		/// Builds the footer line from the filter settings, paper speed, gain, device id, version
		/// and check time, joined with spaces and bars.
		/// </summary>
		private string getParaText()
		{
			filterInfo filter = _rptDrawer.ExportInfo.filterInfo;
			baseInfo info = _rptDrawer.ExportInfo.baseInfo;
			StringBuilder sb = new StringBuilder();
			string amp;
			// A non-zero baseline value is prefixed to the label. Zero shows the label alone, and
			// the myoelectricity and frequency entries follow the same pattern.
			if (filter.baseline != 0.0)
			{
				amp = filter.baseline + "    " + _langs["Sys-CanNotFilter"];
			}
			else
			{
				amp = _langs["Sys-CanNotFilter"];
			}

			string strMyo;
			if (filter.myoelectricity == 0)
			{
				strMyo = _langs["Sys-CanNotFilter"];
			}
			else
			{
				strMyo = filter.myoelectricity + "    " + _langs["Sys-CanNotFilter"];
			}

			string strFreq;
			if (filter.frequency == 0)
			{
				strFreq = _langs["Sys-Baseline"] + "    " + _langs["Sys-CanNotFilter"];
			}
			else
			{
				strFreq = _langs["Sys-Baseline"] + "    " + (filter.frequency + "    " + _langs["Sys-CanNotFilter"]);
			}

			string speed = SysConstants.PaperSpeeds[_rptDrawer.WaveSets.ScanSpeed];
			// The language key is the gain value followed directly by the text "Ctl-DisplayMMs".
			string gain = _langs[_rptDrawer.WaveSets.Gain + "Ctl-DisplayMMs"];
			string deviceId = info.deviceId;
			string model = info.version;
			string author = _langs["Sys-Report-Author"] + _langs["Ctl-Time"] + info.checkTime;

			sb.Append(amp);
			sb.Append(" | ");
			sb.Append(strMyo).Append(" | ");
			sb.Append(strFreq).Append("    ");
			// Speed and gain are left out when ecgTypeVal is 1 or 3.
			if (info.ecgTypeVal != 1 && info.ecgTypeVal != 3)
			{
				sb.Append(speed).Append("    ");
				sb.Append(gain).Append("    ");
			}

			sb.Append(deviceId).Append("    ");
			sb.Append(model).Append("    ");
			sb.Append(author);

			return sb.ToString();
		}

		/// <summary>
		/// Scales position and size by 0.75 and does no flipping. The caller converts top and
		/// bottom to PDF y values.
		/// </summary>
		private RectangleF scaled(RectangleF srcRect)
		{
			float ratio = 0.75f;
			float left = srcRect.Left * ratio;
			float top = srcRect.Top * ratio;
			float width = srcRect.Width * ratio;
			float height = srcRect.Height * ratio;
			return new RectangleF(left, top, width, height);
		}
	}
}
