/*
 * Holds one diagnosis row: a long key, a long record reference, many nullable measurement, display
 * and template values, and free-text diagnosis fields. Data annotations give a mapper the table
 * name and the key, and for seven properties a column name that differs from the property name;
 * the rest map by their own names. Every setter only stores its value, so ranges and consistency
 * between fields are left to callers.
 */
using System.ComponentModel.DataAnnotations.Schema;

using System.ComponentModel.DataAnnotations;



namespace Fennemex.DAL
{
	/// <summary>
	/// Pins the table name, so renaming the class does not change which table rows map to.
	/// </summary>
	[Table("ecgdiagnosis")]
	public class ecgdiagnosis
	{
		private long _id;

		private long _recordId;

		private int? _heartRate;

		private int? _pWaveDuration;

		private int? _rrInterval;

		private int? _prInterval;

		private int? _qrs;

		private int? _qtInterval;

		private int? _qtcInterval;

		private int? _pAxis;

		private int? _qrsAxis;

		private int? _tAxis;

		private double? _rv5;

		private double? _sv1;

		private int? _pBegin;

		private int? _pEnd;

		private int? _qBegin;

		private int? _sEnd;

		private int? _tBegin;

		private int? _tEnd;

		private string _minnesotaCode;

		private string _diagnosticResult;

		private string _diagnosticDoctor;

		private string _diagnosticTime;

		private string _loginUser;

		private int? _startMs;

		private int? _lead;

		private double? _speed;

		private double? _limbGain;

		private double? _chestGain;

		private int? _autoGainFlag;

		private string _layout;

		private double? _templateSpeed;

		private double? _templateGain;

		private string _templateIndex;

		private string _templatePos;

		private int? _verify;

		/// <summary>
		/// A long rather than an int, so keys beyond the Int32 range fit; this is the only property
		/// marked as key.
		/// </summary>
		[Key]
		public long id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		/// <summary>
		/// Stored in column rid; being a non-nullable long, an unset record reference is 0, not
		/// null.
		/// </summary>
		[Column("rid")]
		public long recordId
		{
			get
			{
				return _recordId;
			}
			set
			{
				_recordId = value;
			}
		}

		/// <summary>
		/// This and the p, rr, pr, qt and qtc attributes below map longer property names onto short
		/// column names; editing a string retargets the column, while renaming the property does
		/// not.
		/// </summary>
		[Column("hr")]
		public int? heartRate
		{
			get
			{
				return _heartRate;
			}
			set
			{
				_heartRate = value;
			}
		}

		[Column("p")]
		public int? pWaveDuration
		{
			get
			{
				return _pWaveDuration;
			}
			set
			{
				_pWaveDuration = value;
			}
		}

		[Column("rr")]
		public int? rrInterval
		{
			get
			{
				return _rrInterval;
			}
			set
			{
				_rrInterval = value;
			}
		}

		[Column("pr")]
		public int? prInterval
		{
			get
			{
				return _prInterval;
			}
			set
			{
				_prInterval = value;
			}
		}

		/// <summary>
		/// Has no Column attribute, so it maps to a column named qrs; renaming this property
		/// changes the mapped column.
		/// </summary>
		public int? qrs
		{
			get
			{
				return _qrs;
			}
			set
			{
				_qrs = value;
			}
		}

		[Column("qt")]
		public int? qtInterval
		{
			get
			{
				return _qtInterval;
			}
			set
			{
				_qtInterval = value;
			}
		}

		[Column("qtc")]
		public int? qtcInterval
		{
			get
			{
				return _qtcInterval;
			}
			set
			{
				_qtcInterval = value;
			}
		}

		/// <summary>
		/// Like every int? here, the axes are nullable, so a missing value stays null instead of
		/// defaulting to 0.
		/// </summary>
		public int? pAxis
		{
			get
			{
				return _pAxis;
			}
			set
			{
				_pAxis = value;
			}
		}

		public int? qrsAxis
		{
			get
			{
				return _qrsAxis;
			}
			set
			{
				_qrsAxis = value;
			}
		}

		public int? tAxis
		{
			get
			{
				return _tAxis;
			}
			set
			{
				_tAxis = value;
			}
		}

		/// <summary>
		/// double? rather than int?, so rv5 and sv1 keep fractional values.
		/// </summary>
		public double? rv5
		{
			get
			{
				return _rv5;
			}
			set
			{
				_rv5 = value;
			}
		}

		public double? sv1
		{
			get
			{
				return _sv1;
			}
			set
			{
				_sv1 = value;
			}
		}

		/// <summary>
		/// The six begin/end values are independent nullable ints; nothing here checks that a begin
		/// precedes its end.
		/// </summary>
		public int? pBegin
		{
			get
			{
				return _pBegin;
			}
			set
			{
				_pBegin = value;
			}
		}

		public int? pEnd
		{
			get
			{
				return _pEnd;
			}
			set
			{
				_pEnd = value;
			}
		}

		public int? qBegin
		{
			get
			{
				return _qBegin;
			}
			set
			{
				_qBegin = value;
			}
		}

		public int? sEnd
		{
			get
			{
				return _sEnd;
			}
			set
			{
				_sEnd = value;
			}
		}

		public int? tBegin
		{
			get
			{
				return _tBegin;
			}
			set
			{
				_tBegin = value;
			}
		}

		public int? tEnd
		{
			get
			{
				return _tEnd;
			}
			set
			{
				_tEnd = value;
			}
		}

		/// <summary>
		/// minnesotaCode and the diagnostic strings are free text stored as given, and null is
		/// allowed.
		/// </summary>
		public string minnesotaCode
		{
			get
			{
				return _minnesotaCode;
			}
			set
			{
				_minnesotaCode = value;
			}
		}

		public string diagnosticResult
		{
			get
			{
				return _diagnosticResult;
			}
			set
			{
				_diagnosticResult = value;
			}
		}

		public string diagnosticDoctor
		{
			get
			{
				return _diagnosticDoctor;
			}
			set
			{
				_diagnosticDoctor = value;
			}
		}

		/// <summary>
		/// Kept as a string, not a DateTime, so the class neither parses nor checks the time
		/// format, and sorting by it sorts text.
		/// </summary>
		public string diagnosticTime
		{
			get
			{
				return _diagnosticTime;
			}
			set
			{
				_diagnosticTime = value;
			}
		}

		public string loginUser
		{
			get
			{
				return _loginUser;
			}
			set
			{
				_loginUser = value;
			}
		}

		public int? startMs
		{
			get
			{
				return _startMs;
			}
			set
			{
				_startMs = value;
			}
		}

		public int? lead
		{
			get
			{
				return _lead;
			}
			set
			{
				_lead = value;
			}
		}

		/// <summary>
		/// speed and the two gains are nullable doubles; no default is applied here, so a null is
		/// kept as null.
		/// </summary>
		public double? speed
		{
			get
			{
				return _speed;
			}
			set
			{
				_speed = value;
			}
		}

		public double? limbGain
		{
			get
			{
				return _limbGain;
			}
			set
			{
				_limbGain = value;
			}
		}

		public double? chestGain
		{
			get
			{
				return _chestGain;
			}
			set
			{
				_chestGain = value;
			}
		}

		/// <summary>
		/// An int? rather than a bool, so null, 0 and other numbers stay distinct; this class gives
		/// them no meaning.
		/// </summary>
		public int? autoGainFlag
		{
			get
			{
				return _autoGainFlag;
			}
			set
			{
				_autoGainFlag = value;
			}
		}

		public string layout
		{
			get
			{
				return _layout;
			}
			set
			{
				_layout = value;
			}
		}

		/// <summary>
		/// templateSpeed and templateGain are nullable doubles like speed and the gains, while
		/// templateIndex and templatePos are strings whose format nothing here parses.
		/// </summary>
		public double? templateSpeed
		{
			get
			{
				return _templateSpeed;
			}
			set
			{
				_templateSpeed = value;
			}
		}

		public double? templateGain
		{
			get
			{
				return _templateGain;
			}
			set
			{
				_templateGain = value;
			}
		}

		public string templateIndex
		{
			get
			{
				return _templateIndex;
			}
			set
			{
				_templateIndex = value;
			}
		}

		public string templatePos
		{
			get
			{
				return _templatePos;
			}
			set
			{
				_templatePos = value;
			}
		}

		/// <summary>
		/// A nullable int, so null and 0 are stored as distinct values.
		/// </summary>
		public int? verify
		{
			get
			{
				return _verify;
			}
			set
			{
				_verify = value;
			}
		}
	}
}
