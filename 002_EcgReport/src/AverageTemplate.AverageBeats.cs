/*
 * Gets averaged beats for each lead from a diagnosis routine, copies their native sample buffers
 * into managed lists, and draws every lead onto one bitmap shown in the picture box.
 * GetAvgBeatData must run before DrawAllWave, because the drawing loop reads avgBeats. Drawing
 * also records each lead's horizontal extent in dicBeginEnd, keyed by tab page name, and its
 * points in dicWaveData, keyed by lead type. The smaller helpers parse typed input, set up input
 * text boxes, switch template properties to read-only and back, and release components.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.Component.Controls;
using Fennemex.DAL;
using Fennemex.Utilities;

namespace Ecg.Report
{
	public partial class AverageTemplate : BaseDialogForm
	{
		private void DrawAllWave()
		{
			Bitmap bitmap = new Bitmap(this.picboxAll.Width, this.picboxAll.Height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				float beatsBegin = 0f;
				float beatsEnd = 0f;
				// Tab i+1 shows avgBeats[i], so the first tab is skipped, and the loop stops at
				// whichever runs out first, the remaining tabs or the beats.
				for (int i = 0; i < this.tabControl.TabCount - 1 && i < this.avgBeats.Length; i++)
				{
					List<PointF> points = this.getDrawPoints(this.avgBeats[i].leadType);
					if (points.Count == 0)
					{
						PromptError(this, GQwyFghpxEkZkSgR39(814), "", true);
						CloseForm(this);
						break;
					}
					// Every point is shifted right by 5 * pixScale, so a pixScale of 2 moves each
					// lead 10 pixels.
					PointF lastPoint = ToolExtensions.Offset(points[0], new PointF(5f * this.pixScale, 0f));
					float leadBegin = lastPoint.X;
					// A value of 0 means no lead has been seen yet, so the first lead sets
					// beatsBegin and later leads can only lower it.
					if (beatsBegin == 0f)
					{
						beatsBegin = leadBegin;
					}
					if (leadBegin < beatsBegin)
					{
						beatsBegin = leadBegin;
					}
					PointF point = PointF.Empty;
					using (Pen pen = new Pen(GetWaveColor(), 1f))
					{
						for (int j = 1; j < points.Count; j++)
						{
							point = ToolExtensions.Offset(points[j], new PointF(5f * this.pixScale, 0f));
							graphics.DrawLine(pen, lastPoint.X, lastPoint.Y, point.X, point.Y);
							lastPoint = point;
						}
					}
					// With a single point the inner loop never runs, so point stays PointF.Empty
					// and leadEnd is 0.
					float leadEnd = point.X;
					if (leadEnd > beatsEnd)
					{
						beatsEnd = leadEnd;
					}
					this.dicBeginEnd[this.tabControl.TabPages[i + 1].Name] = new Tuple<float, float>(leadBegin, leadEnd);
					this.dicWaveData[(int)this.avgBeats[i].leadType] = points;
				}
				// This combined entry spans from the earliest lead start to the latest lead end.
				this.dicBeginEnd[GQwyFghpxEkZkSgR39(848)] = new Tuple<float, float>(beatsBegin, beatsEnd);
				this.picboxAll.Image = bitmap;
			}
		}

		private bool GetAvgBeatData()
		{
			bool result = false;
			var rid = this._reportInfo.Id;
			ecgreport ecgreport = this._MyEntities.EcgReport.Where((ecgreport x) => x.id == rid).FirstOrDefault();
			try
			{
				// Integer division by 1000 drops the remainder, so 10500 becomes 10.
				int acquisitionDuration = GetEcgFileInfo(this._reportInfo).AcquisitionDuration / 1000;
				int sampleRate = GetSamplingRate(GetEcgFileInfo(this._reportInfo));
				Dictionary<int, int[]> dataForDiagnosis = EcgSample.GetDataForDiagnosis(this._waveData, true, this.WaveOffset, false, acquisitionDuration, sampleRate);
				// result is only set by this out parameter, so an exception thrown here or earlier
				// leaves the method returning false.
				this.avgBeats = Workstation.Base.ecg_algorithm.ECG_diagnose.GetAverageBeats(ecgreport, dataForDiagnosis, out result, GetPaceOn(this.SampleSettings));
				if (this.avgBeats != null)
				{
					for (int beatIndex = 0; beatIndex < this.avgBeats.Length; beatIndex++)
					{
						Workstation.Base.ecg_algorithm.ECG_diagnose.ZQAvgBeat zqavgBeat = this.avgBeats[beatIndex];
						IntPtr data = zqavgBeat.data;
						short[] sourceArray = new short[zqavgBeat.dataLen];
						for (int sampleIndex = 0; sampleIndex < zqavgBeat.dataLen; sampleIndex++)
						{
							// Samples are read as consecutive 16-bit values, and sample n sits at
							// byte offset n * 2 from the native pointer.
							sourceArray[sampleIndex] = Marshal.ReadInt16(data, sampleIndex * Marshal.SizeOf(typeof(short)));
						}
						// Assigning by index replaces any list already stored for the same lead
						// type.
						this.dicAvgBeatData[zqavgBeat.leadType] = sourceArray.ToList<short>();
					}
				}
			}
			catch (Exception ex)
			{
				CreateLog(ex, GQwyFghpxEkZkSgR39(720), false);
			}
			return result;
		}

		private int? getInputValue(string inputText)
		{
			int? result;
			// Blank text gives null, one particular text gives -1, and anything else goes to
			// int.Parse, which throws on text that is not a number.
			if (string.IsNullOrWhiteSpace(inputText))
			{
				result = null;
			}
			else if (inputText.Trim() == dg3ypDAonQcOidMs0w.WP6RZJql8gZrNhVA9v.L3hoFlcqP6(148))
			{
				result = new int?(-1);
			}
			else
			{
				result = new int?(int.Parse(inputText));
			}
			return result;
		}

		private void initializeInputControl(TextBoxEx tbx, Point location)
		{
			tbx.Width = 60;
			tbx.Font = new Font(this.Font.FontFamily, this.Font.Size - 1f);
			tbx.AutoSize = true;
			SetBackColor(tbx, GetInputBackColor());
			tbx.Location = location;
			tbx.KeyPress += this.valueInput_KeyPress;
			tbx.OnPasteOccurred += this.valueInput_OnPasteOccurred;
			tbx.TextChanged += this.valueInput_TextChanged;
			base.Controls.Add(tbx);
			SetChildIndex(GetControls(this), tbx, 0);
		}

		private void setEditItemReadOnly(bool readOnly)
		{
			Type type = this._templateInfo.GetType();
			// The same read-only flag is applied to seven properties of the template info's type,
			// so it affects the type rather than only this one instance.
			CommonFuns.SetPropertyReadOnly(type, GQwyFghpxEkZkSgR39(478), readOnly);
			CommonFuns.SetPropertyReadOnly(type, GQwyFghpxEkZkSgR39(504), readOnly);
			CommonFuns.SetPropertyReadOnly(type, GQwyFghpxEkZkSgR39(544), readOnly);
			CommonFuns.SetPropertyReadOnly(type, GQwyFghpxEkZkSgR39(574), readOnly);
			CommonFuns.SetPropertyReadOnly(type, GQwyFghpxEkZkSgR39(608), readOnly);
			CommonFuns.SetPropertyReadOnly(type, GQwyFghpxEkZkSgR39(632), readOnly);
			CommonFuns.SetPropertyReadOnly(type, dg3ypDAonQcOidMs0w.WP6RZJql8gZrNhVA9v.L3hoFlcqP6(452), readOnly);
		}

		protected override void Dispose(bool disposing)
		{
			// Only the components container is disposed here, while base disposal runs in every
			// case.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
