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
		/// <summary>
		/// Draws six label rows down the left and six value rows beside them. Each row is
		/// PatientRect.Height / 6 tall, so a height of 125 gives rows of 20.
		/// </summary>
		public void DrawPatientInfo(Graphics graphics, patientInfo patInfo)
		{
			string text = this._langs["PatName"];
			string text2 = this._langs["PatId"];
			string text3 = this._langs["PatGender"];
			string text4 = this._langs["PatTitle"];
			string text5 = this._langs["RefPhysician"];
			string value = this._langs["Room"];
			string[] array5 = new string[6]
			{
				text,
				text2,
				text3,
				text4,
				text5,
				value
			};
			float maxWidth = ReportHandler.GetMaxWidth(array5, graphics, this._infoFont);
			// The label column is capped at half the rectangle, so the value column always keeps
			// at least half the width.
			float maxWidth2 = Math.Min(maxWidth, (float)(PatientRect.Width / 2));
			float num = PatientRect.Height / 6;
			using (StringFormat stringFormat = new StringFormat())
			{
				// Values use NoWrap so each one stays on its own row.
				using (StringFormat stringFormat2 = new StringFormat(StringFormatFlags.NoWrap))
				{
					stringFormat.LineAlignment = StringAlignment.Center;
					stringFormat.Alignment = StringAlignment.Near;
					stringFormat2.LineAlignment = StringAlignment.Center;
					stringFormat2.Alignment = StringAlignment.Near;
					stringFormat2.Trimming = StringTrimming.None;
					using (Brush brush = new SolidBrush(Color.Black))
					{
						for (int i = 0; i < array5.Length; i++)
						{
							RectangleF layoutRectangle = new RectangleF((float)PatientRect.X, (float)PatientRect.Y + num * (float)i, maxWidth2, num);
							graphics.DrawString(array5[i], this._infoFont, brush, layoutRectangle, stringFormat);
						}
					}
					string pid = this._langs["PatId"] + SysConstants.Colon + patInfo.pid;
					string s4 = this._langs["PatId"] + SysConstants.Colon + patInfo.name;
					string s2 = this._langs["PatId"] + SysConstants.Colon + SysConstants.Genders[patInfo.gender];
					string text7;
					// An age of zero or less leaves the age text empty, with no unit.
					if (patInfo.age > 0)
					{
						// Language 1049 picks the unit from both the unit and the age text. Other
						// languages look the unit up by ageUnit alone.
						if (CommonValues.LanguageID == 1049)
						{
							text7 = patInfo.age + CommonFuns.GetAgeUnits(patInfo.ageUnit, patInfo.age.ToString());
						}
						else
						{
							text7 = patInfo.age + SysConstants.AgeUnits[patInfo.ageUnit];
						}
					}
					else
					{
						text7 = string.Empty;
					}
					string s = this._langs["PatId"] + SysConstants.Colon + text7;
					string s5 = this._langs["PatId"] + SysConstants.Colon + patInfo.department;
					string s6 = this._langs["PatId"] + SysConstants.Colon + patInfo.bedNo;
					string[] array6 = new string[6]
					{
						pid,
						s4,
						s2,
						s,
						s5,
						s6
					};
					using (Brush brush2 = new SolidBrush(Color.Black))
					{
						for (int j = 0; j < array6.Length; j++)
						{
							// The value column starts where the label column ends and takes the
							// remaining width.
							RectangleF layoutRectangle2 = new RectangleF((float)PatientRect.X + maxWidth2, (float)PatientRect.Y + num * (float)j, (float)PatientRect.Width - maxWidth2, num);
							graphics.DrawString(array6[j], this._infoFont, brush2, layoutRectangle2, stringFormat2);
						}
					}
				}
			}
		}

		/// <summary>
		/// measureList must not be empty, because the row height divides by its count.
		/// </summary>
		public void DrawMeasureList(Graphics graphics, Rectangle rect, List<Tuple<string, string>> measureList, Font infoFont)
		{
			string[] array = new string[measureList.Count];
			string[] array2 = new string[measureList.Count];
			for (int i = 0; i < measureList.Count; i++)
			{
				array[i] = measureList[i].Item1;
				array2[i] = this._langs["PatId"] + SysConstants.Colon + measureList[i].Item2;
			}
			using (StringFormat stringFormat = StringFormat.GenericTypographic)
			{
				stringFormat.LineAlignment = StringAlignment.Center;
				stringFormat.FormatFlags = StringFormatFlags.NoWrap;
				stringFormat.Trimming = StringTrimming.Word;
				// Names are measured within 75% of the width, so with a width of 400 the name
				// column is at most 300 and the values get the rest.
				int maxWidthOfRectangle = ReportHandler.GetMaxWidthOfRectangle(array, graphics, infoFont, new Rectangle(rect.X, rect.Y, (int)((float)rect.Width * 0.75f), rect.Height), stringFormat);
				int width = rect.Width - maxWidthOfRectangle;
				// Integer division means 100 / 3 gives rows of 33, leaving 1 pixel unused at the
				// bottom.
				int num = rect.Height / measureList.Count;
				using (Brush brush = new SolidBrush(Color.Black))
				{
					for (int j = 0; j < measureList.Count; j++)
					{
						Rectangle rect2 = new Rectangle(rect.X, rect.Y + num * j, maxWidthOfRectangle, num);
						// These flags are set again on every row because drawing the value below
						// changes them on the same format.
						stringFormat.FormatFlags = StringFormatFlags.NoWrap;
						stringFormat.Trimming = StringTrimming.Word;
						ReportHandler.DrawTextInTwoLines(graphics, array[j], infoFont, brush, rect2, 0.75f, stringFormat);
						Rectangle layoutRectangle = new Rectangle(rect2.Right, rect.Y + num * j, width, num);
						// NoClip lets a long value run past its rectangle instead of being cut
						// off.
						stringFormat.FormatFlags = (StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
						stringFormat.Trimming = StringTrimming.None;
						graphics.DrawString(array2[j], infoFont, brush, layoutRectangle, stringFormat);
					}
				}
			}
		}
	}
}
