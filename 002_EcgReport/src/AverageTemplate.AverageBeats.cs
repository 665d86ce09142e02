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
				float num = 0f;
				float val = 0f;
				// Tab 0 is the combined view; lead i maps to tab page i + 1, so the loop stops at
				// TabCount - 1 or at the number of averaged beats, whichever is smaller.
				for (int i = 0; i < this.tabControl.TabCount - 1 && i < this.avgBeats.Length; i++)
				{
					List<PointF> list = this.getDrawPoints(this.avgBeats[i].leadType);
					// A lead with no points ends drawing for every later lead, and those leads get
					// no begin/end entry.
					if (list.Count == 0)
					{
						xCZLgjCIQivHub1OVj7(this, GQwyFghpxEkZkSgR39(814), "", true);
						UF5dmbW0aOmKQdRUP7R(this);
						break;
					}
					// Each point is shifted right by 5 * pixScale; with pixScale 2 that is 10
					// pixels.
					PointF pointF = ToolExtensions.Offset(list[0], new PointF(5f * this.pixScale, 0f));
					float num2 = pointF.X;
					// Zero marks the leftmost start as not yet set, so the first lead always seeds
					// it.
					if (num == 0f)
					{
						num = num2;
					}
					if (num2 < num)
					{
						num = num2;
					}
					PointF empty = PointF.Empty;
					using (Pen pen = new Pen(QaKxsOCUjyFUsrgdpXb(), 1f))
					{
						for (int j = 1; j < list.Count; j++)
						{
							empty = ToolExtensions.Offset(list[j], new PointF(5f * this.pixScale, 0f));
							graphics.DrawLine(pen, pointF.X, pointF.Y, empty.X, empty.Y);
							pointF = empty;
						}
					}
					// When the lead has a single point, no segment is drawn and the end stays at
					// PointF.Empty, giving 0.
					float num3 = empty.X;
					if (num3 > val)
					{
						val = num3;
					}
					// Stores the start and end X of this lead under its tab page name.
					this.dicBeginEnd[this.tabControl.TabPages[i + 1].Name] = new Tuple<float, float>(num2, num3);
					this.dicWaveData[(int)this.avgBeats[i].leadType] = list;
				}
				// Stores the leftmost start and rightmost end across all drawn leads.
				this.dicBeginEnd[(string)GQwyFghpxEkZkSgR39(848)] = new Tuple<float, float>(num, val);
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
				// AcquisitionDuration is divided by 1000; 10000 becomes 10, and integer division
				// drops any remainder.
				int acquisitionDuration = ((EcgFileInfo)Ef2HsLCBom9tBAgqKcB(this._reportInfo)).AcquisitionDuration / 1000;
				int sampleRate = nV7KAkWbHB8RExqRcJk(Ef2HsLCBom9tBAgqKcB(this._reportInfo));
				Dictionary<int, int[]> dataForDiagnosis = EcgSample.GetDataForDiagnosis(this._waveData, true, this.WaveOffset, false, acquisitionDuration, sampleRate);
				this.avgBeats = Workstation.Base.ecg_algorithm.ECG_diagnose.GetAverageBeats(ecgreport, dataForDiagnosis, out result, QbOULLCnGXpsF0xFjN4(this.SampleSettings));
				if (this.avgBeats != null)
				{
					for (int num = 0; num < this.avgBeats.Length; num++)
					{
						Workstation.Base.ecg_algorithm.ECG_diagnose.ZQAvgBeat zqavgBeat = this.avgBeats[num];
						// The beat samples live in unmanaged memory and are copied here as 16-bit
						// values, two bytes apart.
						IntPtr data = zqavgBeat.data;
						short[] sourceArray = new short[zqavgBeat.dataLen];
						for (int num2 = 0; num2 < zqavgBeat.dataLen; num2++)
						{
							sourceArray[num2] = Marshal.ReadInt16(data, num2 * Marshal.SizeOf(typeof(short)));
						}
						// A repeated lead type overwrites the earlier entry.
						this.dicAvgBeatData[zqavgBeat.leadType] = sourceArray.ToList<short>();
					}
				}
			}
			catch (Exception ex)
			{
				bVeZVhCvM1OYGs6w9eb(ex, GQwyFghpxEkZkSgR39(720), false);
			}
			return result;
		}

		/// <summary>
		/// Blank or whitespace input gives null and one special text gives -1; any other text goes
		/// to int.Parse, which throws on non-numeric input.
		/// </summary>
		private int? getInputValue(string inputText)
		{
			int? result;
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
			SiTFcFCkFoG0Sx958Yf(tbx, vOmGAlCKiWYfNxtbG0Z());
			tbx.Location = location;
			tbx.KeyPress += this.valueInput_KeyPress;
			tbx.OnPasteOccurred += this.valueInput_OnPasteOccurred;
			tbx.TextChanged += this.valueInput_TextChanged;
			base.Controls.Add(tbx);
			// Puts the new box at the front of the form's z-order so it is not hidden by other
			// controls.
			UECULLC9eRwoLYNaDZt(YKnYKTCJd5JgTkU8RMu(this), tbx, 0);
		}

		/// <summary>
		/// Sets or clears the read-only flag on a fixed list of named template properties.
		/// </summary>
		private void setEditItemReadOnly(bool readOnly)
		{
			Type type = this._templateInfo.GetType();
			CommonFuns.SetPropertyReadOnly(type, (string)GQwyFghpxEkZkSgR39(478), readOnly);
			CommonFuns.SetPropertyReadOnly(type, (string)GQwyFghpxEkZkSgR39(504), readOnly);
			CommonFuns.SetPropertyReadOnly(type, (string)GQwyFghpxEkZkSgR39(544), readOnly);
			CommonFuns.SetPropertyReadOnly(type, (string)GQwyFghpxEkZkSgR39(574), readOnly);
			CommonFuns.SetPropertyReadOnly(type, (string)GQwyFghpxEkZkSgR39(608), readOnly);
			CommonFuns.SetPropertyReadOnly(type, (string)GQwyFghpxEkZkSgR39(632), readOnly);
			CommonFuns.SetPropertyReadOnly(type, dg3ypDAonQcOidMs0w.WP6RZJql8gZrNhVA9v.L3hoFlcqP6(452), readOnly);
		}

		protected override void Dispose(bool disposing)
		{
			bool flag = disposing && this.components != null;
			if (flag)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
