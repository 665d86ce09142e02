/*
 * Holds one ECG recording's acquisition settings, display layout and sampled waveform as plain
 * read-write properties with no validation. Only SamplingRate has a non-default starting value.
 */
using System.Collections.Generic;

namespace Fennemex.Common
{
	/// <summary>
	/// Every property reads or writes its backing field directly, so values set by a loader are
	/// returned unchanged to whoever draws or prints the record.
	/// </summary>
	public class EcgFileInfo
	{
		private Tissues leadSystem;

		private string fileTime;

		private int acquisitionDuration;

		private int frequency;

		private double baseLine;

		private int myoelect;

		private int machineType;

		/// <summary>
		/// Each integer key maps to an array of PointD samples; the property hands out this same
		/// dictionary instance, so changes made by any caller are seen by all.
		/// </summary>
		private Dictionary<int, PointD[]> waveform;

		private int rhyIndex;

		private int layoutIdx;

		private int singleRhythm;

		private int threeRhythm1;

		private int threeRhythm2;

		private int threeRhythm3;

		private float gain;

		private float paperSpeed;

		private string deviceSN;

		private string deviceTypeName;

		private int paceFlag;

		/// <summary>
		/// This starts at 1000 from the constructor and is not derived from Frequency or any other
		/// field.
		/// </summary>
		private int samplingRate;

		public Tissues LeadSystem
		{
			get
			{
				return this.leadSystem;
			}
			set
			{
				this.leadSystem = value;
			}
		}

		public string FileTime
		{
			get
			{
				return this.fileTime;
			}
			set
			{
				this.fileTime = value;
			}
		}

		public int AcquisitionDuration
		{
			get
			{
				return this.acquisitionDuration;
			}
			set
			{
				this.acquisitionDuration = value;
			}
		}

		public int Frequency
		{
			get
			{
				return this.frequency;
			}
			set
			{
				this.frequency = value;
			}
		}

		public double BaseLine
		{
			get
			{
				return this.baseLine;
			}
			set
			{
				this.baseLine = value;
			}
		}

		public int Myoelect
		{
			get
			{
				return this.myoelect;
			}
			set
			{
				this.myoelect = value;
			}
		}

		public int MachineType
		{
			get
			{
				return this.machineType;
			}
			set
			{
				this.machineType = value;
			}
		}

		public Dictionary<int, PointD[]> Waveform
		{
			get
			{
				return this.waveform;
			}
			// The setter stores the given reference rather than a copy, and a null value is
			// accepted.
			set
			{
				this.waveform = value;
			}
		}

		public int RhyIndex
		{
			get
			{
				return this.rhyIndex;
			}
			set
			{
				this.rhyIndex = value;
			}
		}

		/// <summary>
		/// The public name is lower-case layoutIndex, while its backing field is layoutIdx.
		/// </summary>
		public int layoutIndex
		{
			get
			{
				return this.layoutIdx;
			}
			set
			{
				this.layoutIdx = value;
			}
		}

		public int SingleRhythm
		{
			get
			{
				return this.singleRhythm;
			}
			set
			{
				this.singleRhythm = value;
			}
		}

		public int ThreeRhythm1
		{
			get
			{
				return this.threeRhythm1;
			}
			set
			{
				this.threeRhythm1 = value;
			}
		}

		public int ThreeRhythm2
		{
			get
			{
				return this.threeRhythm2;
			}
			set
			{
				this.threeRhythm2 = value;
			}
		}

		public int ThreeRhythm3
		{
			get
			{
				return this.threeRhythm3;
			}
			set
			{
				this.threeRhythm3 = value;
			}
		}

		public float Gain
		{
			get
			{
				return this.gain;
			}
			set
			{
				this.gain = value;
			}
		}

		public float PaperSpeed
		{
			get
			{
				return this.paperSpeed;
			}
			set
			{
				this.paperSpeed = value;
			}
		}

		public string DeviceSN
		{
			get
			{
				return this.deviceSN;
			}
			set
			{
				this.deviceSN = value;
			}
		}

		public string DeviceTypeName
		{
			get
			{
				return this.deviceTypeName;
			}
			set
			{
				this.deviceTypeName = value;
			}
		}

		public int PaceFlag
		{
			get
			{
				return this.paceFlag;
			}
			set
			{
				this.paceFlag = value;
			}
		}

		public int SamplingRate
		{
			get
			{
				return this.samplingRate;
			}
			set
			{
				this.samplingRate = value;
			}
		}

		/// <summary>
		/// Only samplingRate is set here; strings and Waveform start as null, and the numeric
		/// fields start at zero.
		/// </summary>
		public EcgFileInfo()
		{
			this.samplingRate = 1000;
		}
	}
}
