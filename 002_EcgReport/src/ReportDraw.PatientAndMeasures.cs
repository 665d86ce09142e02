/*
 * Draws two text blocks of an ECG report onto a GDI+ surface: a six-row patient header inside
 * PatientRect and a two-column measurement list inside a caller-given rectangle. Both split their
 * area into equal-height rows, put a label column on the left sized from the widest label and give
 * the rest to the values. Each value is prefixed with SysConstants.Colon. Labels for the patient
 * header come from the _langs lookup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
namespace Ecg.Report
{
	public partial class ReportDraw
	{
		public void DrawPatientInfo(Graphics graphics, patientInfo patInfo)
		{
			string nameLabel = this._langs["PatName"];
			string idLabel = this._langs["PatId"];
			string genderLabel = this._langs["PatGender"];
			string titleLabel = this._langs["PatTitle"];
			string roomLabel = this._langs["Room"];
			string bedLabel = this._langs["Ctl-PatientBed"];
			// Labels and the values array below are paired by index, so reordering one needs the
			// same change in the other; the fourth row draws ageValue beside titleLabel.
			string[] labels = new string[6]
			{
				idLabel,
				nameLabel,
				genderLabel,
				titleLabel,
				roomLabel,
				bedLabel
			};
			float maxWidth = ReportHandler.GetMaxWidth(labels, graphics, this._infoFont);
			// The label column is capped at half the width: with a 300-wide PatientRect and a
			// widest label of 180, labels get 150 and values start 150 to the right with 150 of
			// width.
			float labelWidth = Math.Min(maxWidth, (float)(PatientRect.Width / 2));
			float rowHeight = PatientRect.Height / 6;
			using (StringFormat labelFormat = new StringFormat())
			{
				using (StringFormat valueFormat = new StringFormat(StringFormatFlags.NoWrap))
				{
					labelFormat.LineAlignment = StringAlignment.Center;
					labelFormat.Alignment = StringAlignment.Near;
					valueFormat.LineAlignment = StringAlignment.Center;
					valueFormat.Alignment = StringAlignment.Near;
					valueFormat.Trimming = StringTrimming.None;
					using (Brush labelBrush = new SolidBrush(Color.Black))
					{
						for (int i = 0; i < labels.Length; i++)
						{
							RectangleF labelRect = new RectangleF((float)PatientRect.X, (float)PatientRect.Y + rowHeight * (float)i, labelWidth, rowHeight);
							graphics.DrawString(labels[i], this._infoFont, labelBrush, labelRect, labelFormat);
						}
					}
					string pid = SysConstants.Colon + patInfo.pid;
					string nameValue = SysConstants.Colon + patInfo.name;
					string genderValue = SysConstants.Colon + SysConstants.Genders[patInfo.gender];
					string ageText;
					// An age of zero or less leaves only the colon in that row.
					if (patInfo.age > 0)
					{
						// For language ID 1049 the unit comes from GetAgeUnits, which also
						// receives the age text, so the unit can vary with the number; otherwise
						// it is a fixed lookup by ageUnit.
						if (CommonValues.LanguageID == 1049)
						{
							ageText = patInfo.age + CommonFuns.GetAgeUnits(patInfo.ageUnit, patInfo.age.ToString());
						}
						else
						{
							ageText = patInfo.age + SysConstants.AgeUnits[patInfo.ageUnit];
						}
					}
					else
					{
						ageText = string.Empty;
					}
					string ageValue = SysConstants.Colon + ageText;
					string departmentValue = SysConstants.Colon + patInfo.department;
					string bedNoValue = SysConstants.Colon + patInfo.bedNo;
					string[] values = new string[6]
					{
						pid,
						nameValue,
						genderValue,
						ageValue,
						departmentValue,
						bedNoValue
					};
					using (Brush valueBrush = new SolidBrush(Color.Black))
					{
						for (int j = 0; j < values.Length; j++)
						{
							RectangleF valueRect = new RectangleF((float)PatientRect.X + labelWidth, (float)PatientRect.Y + rowHeight * (float)j, (float)PatientRect.Width - labelWidth, rowHeight);
							graphics.DrawString(values[j], this._infoFont, valueBrush, valueRect, valueFormat);
						}
					}
				}
			}
		}

		public void DrawMeasureList(Graphics graphics, Rectangle rect, List<Tuple<string, string>> measureList, Font infoFont)
		{
			// An empty measureList makes the integer division for rowHeight throw
			// DivideByZeroException.
			string[] names = new string[measureList.Count];
			string[] values = new string[measureList.Count];
			for (int i = 0; i < measureList.Count; i++)
			{
				names[i] = measureList[i].Item1;
				values[i] = SysConstants.Colon + measureList[i].Item2;
			}
			// GenericTypographic returns a new instance on each access, so changing its settings
			// here does not affect other callers.
			using (StringFormat stringFormat = StringFormat.GenericTypographic)
			{
				stringFormat.LineAlignment = StringAlignment.Center;
				stringFormat.FormatFlags = StringFormatFlags.NoWrap;
				stringFormat.Trimming = StringTrimming.Word;
				// Name width is measured against 75% of the area: with a 200-wide rect the names
				// get at most 150 and the values the remaining 50 or more.
				int nameWidth = ReportHandler.GetMaxWidthOfRectangle(names, graphics, infoFont, new Rectangle(rect.X, rect.Y, (int)((float)rect.Width * 0.75f), rect.Height), stringFormat);
				int valueWidth = rect.Width - nameWidth;
				int rowHeight = rect.Height / measureList.Count;
				using (Brush brush = new SolidBrush(Color.Black))
				{
					for (int j = 0; j < measureList.Count; j++)
					{
						Rectangle nameRect = new Rectangle(rect.X, rect.Y + rowHeight * j, nameWidth, rowHeight);
						// These settings are restored on every row because the value cell below
						// switches them to NoClip with no trimming.
						stringFormat.FormatFlags = StringFormatFlags.NoWrap;
						stringFormat.Trimming = StringTrimming.Word;
						ReportHandler.DrawTextInTwoLines(graphics, names[j], infoFont, brush, nameRect, 0.75f, stringFormat);
						Rectangle valueRect = new Rectangle(nameRect.Right, rect.Y + rowHeight * j, valueWidth, rowHeight);
						// NoClip lets a long value run past its cell instead of being cut off at
						// valueRect.
						stringFormat.FormatFlags = (StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
						stringFormat.Trimming = StringTrimming.None;
						graphics.DrawString(values[j], infoFont, brush, valueRect, stringFormat);
					}
				}
			}
		}
	}
}
