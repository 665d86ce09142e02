/*
 * Drives a native ECG measurement and diagnosis library through P/Invoke. Init configures the
 * library. Diagnose copies each lead's samples and a status track into unmanaged memory and runs
 * the analysis. The Get methods then unpack the native output pointers into managed structs, code
 * strings and conclusion text. Each Diagnose call tears the library down and initialises it again
 * first, so the pacing switch passed to that call takes effect for that run. The nested structs
 * and enums mirror the native input and output layouts, so their field order, packing and enum
 * values must match what the library expects.
 */
using Fennemex.DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Workstation.Base.ecg_algorithm
{
	public class ECG_diagnose
	{
		/// <summary>
		/// Managed summary returned by GetDiagResultInfo. The measurement fields stay null unless
		/// parameter output is enabled and the library returned a measurement block. minnesotaCode,
		/// diagnosticResult and reversedLeads stay null unless their own sections produce text.
		/// </summary>
		public class DiagResultInfo
		{
			public int? hr { get; set; }

			public int? p { get; set; }

			public int? rr { get; set; }

			public int? pr { get; set; }

			public int? qrs { get; set; }

			public int? qt { get; set; }

			public int? qtc { get; set; }

			public int? pAxis { get; set; }

			public int? qrsAxis { get; set; }

			public int? tAxis { get; set; }

			/// <summary>
			/// Holds the raw integer first and is then replaced by the scaled value unless the raw
			/// value is -32768; sv1 follows the same rule.
			/// </summary>
			public double? rv5 { get; set; }

			public double? sv1 { get; set; }

			public string minnesotaCode { get; set; }

			public string diagnosticResult { get; set; }

			public string reversedLeads { get; set; }

			/// <summary>
			/// Set on every successful analysis, as an empty array when the library returns no
			/// beats.
			/// </summary>
			public ZQBeats[] allZqBeats { get; set; }
		}

		public enum ZQAnal
		{
			analGlasgow = 0,
			analFennemex = 1
		}

		/// <summary>
		/// Copied field by field from native output, so data holds only a pointer value; the
		/// samples it addresses are not read into managed memory.
		/// </summary>
		public struct ZQAvgBeat
		{
			public TorteFenLeadType leadType;

			public TorteFenBeatType beatType;

			public IntPtr data;

			public int dataLen;

			public ZQWavePoints p;

			public ZQWavePoints qrs;

			public ZQWavePoints t;
		}

		public struct ZQBeats
		{
			public TorteFenBeatType beatType;

			public ZQWavePoints p;

			public ZQWavePoints qrs;

			public ZQWavePoints t;
		}

		/// <summary>
		/// Implicit members continue from the previous explicit value, so
		/// CLINIC_MYOCARDICAL_INFARCTION is 11, CLINIC_RESPIRATORY_DISEASE is 31,
		/// CLINIC_PULMONARY_EMBOLISM is 47 and CLINIC_UNKNOWN is 52. Inserting or reordering
		/// members shifts the numbers the library sees.
		/// </summary>
		public enum ZQClinClass
		{
			CLINIC_UNDEFINED_CLIN,
			CLINIC_NORMAL = 10,
			CLINIC_MYOCARDICAL_INFARCTION,
			CLINIC_MYOCARDIAL_ISCHEMIA,
			CLINIC_HYPERTENSION,
			CLINIC_CONGENITAL_HEART_DISEASE = 15,
			CLINIC_VALVULAR_HEART_DISEASE = 17,
			CLINIC_PERICARDITIS = 30,
			CLINIC_RESPIRATORY_DISEASE,
			CLINIC_ENDOCRINE_DISEASE = 33,
			CLINIC_IMPLANTADED_PACEMAKER = 46,
			CLINIC_PULMONARY_EMBOLISM,
			CLINIC_POST_OPERATIVE_CHANGES = 49,
			CLINIC_OTHER,
			CLINIC_CARDIO_MYOPATHY,
			CLINIC_UNKNOWN
		}

		public struct ZQDiagConf
		{
			public short BradyLimit;

			public short TachyLimit;
		}

		/// <summary>
		/// Each non-zero value is a distinct single bit.
		/// </summary>
		public enum TorteFenBeatType
		{
			Beat_Type_Unknown = 0x0,
			Beat_Type_Normal = 0x100,
			Beat_Type_S = 0x200,
			Beat_Type_V = 0x400,
			Beat_Type_P = 0x800,
			Beat_Type_X = 0x1000
		}

		public struct TorteFenLeadStatus
		{
			public TorteFenLeadType type;

			public IntPtr data;

			public int dataLen;
		}

		/// <summary>
		/// Diagnose casts dictionary keys straight to this enum, so lead keys must be 0 (EcgLead_I)
		/// through 20 (EcgLead_Z), and the status track must use 100, which is 0x64.
		/// </summary>
		public enum TorteFenLeadType
		{
			EcgLead_I,
			EcgLead_II,
			EcgLead_III,
			EcgLead_aVR,
			EcgLead_aVL,
			EcgLead_aVF,
			EcgLead_V1,
			EcgLead_V2,
			EcgLead_V3,
			EcgLead_V4,
			EcgLead_V5,
			EcgLead_V6,
			EcgLead_V7,
			EcgLead_V8,
			EcgLead_V9,
			EcgLead_V3r,
			EcgLead_V4r,
			EcgLead_V5r,
			EcgLead_X,
			EcgLead_Y,
			EcgLead_Z,
			EcgLead_status = 0x64
		}

		public struct TorteFenLeadWave
		{
			public TorteFenLeadType type;

			public IntPtr data;

			public int dataLen;
		}

		/// <summary>
		/// Pack = 1 removes padding between fields, so the field order and sizes here must match
		/// the native struct byte for byte.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TorteFenMeasureDiagInput
		{
			public ZQPatientInfo patient;

			public TorteFenLeadStatus status;

			public IntPtr wave;

			public int leadNum;

			public ZQDiagConf conf;
		}

		/// <summary>
		/// Filled by ecgMeasureDiagAnalysis. Each pointer paired with a count addresses that many
		/// consecutive records, which the Get methods read at base plus index times record size;
		/// measure addresses a single ZQMeasureResult.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TorteFenMeasureDiagOutput
		{
			public IntPtr measure;

			public IntPtr avgBeat;

			public int avgBeatCount;

			public IntPtr diag;

			public int diagCount;

			public IntPtr minne;

			public int minneCount;

			public IntPtr beats;

			public int beatsCount;

			public IntPtr criticalValue;

			public int criticalValueCount;
		}

		public struct ZQGlobalMeas
		{
			public int flags;

			public int hr;

			public int sinusRate;

			public int sinusRR;

			public int ventRate;

			public int ventRR;

			public int atrialPacePeak;

			public int ventPacePeak;

			public int pAxis;

			public int pOnset;

			public int pTerm;

			public int pDur;

			public int pTermV1;

			public int prInt;

			public int qrsAxis;

			public int qrsOnset;

			public int qrsTerm;

			public int qrsDur;

			public int qtInt;

			public int qtDispersion;

			public int qTc;

			public int QTcHodge;

			public int QTcBazett;

			public int QTcFridericia;

			public int QTcFramingham;

			public int stAxis;

			public int stDur;

			public int tAxis;

			public int tOnset;

			public int tTerm;

			public int tDur;

			public int svv4_8;

			public int svv5_8;

			public int svv6_8;

			public int svv7_8;

			public int svvMax;

			public int heartRateVariability;

			public int StdDevNormRRIntervals;

			public int LVHscore;

			public int LVstrain;

			public int defaultAge;

			public int defaultSex;

			public int defaultRace;

			public int sv1;

			public int rv5;
		}

		public struct ZQLeadMeas
		{
			public TorteFenLeadType type;

			public int pOnset;

			public int pDur;

			public int qrsOnset;

			public int qrsDur;

			public int st80Amp;

			public int qDur;

			public int rDur;

			public int sDur;

			public int rDashDur;

			public int sDashDur;

			public int rDashDashDur;

			public int sDashDashDur;

			public int stDur;

			public int tOnset;

			public int tDur;

			public int pPosDur;

			public int tPosDur;

			public int qrsIntrDefl;

			public int pPosAmp;

			public int pNegAmp;

			public int ppQrsAmp;

			public int r1Amp;

			public int qAmp;

			public int rAmp;

			public int sAmp;

			public int rDashAmp;

			public int sDashAmp;

			public int rDashDashAmp;

			public int sDashDashAmp;

			public int stAmp;

			public int st28Amp;

			public int st38Amp;

			public int tPosAmp;

			public int tNegAmp;

			public int qrsArea;

			public int pArea;

			public int tArea;

			public int pMorph;

			public int tMorph;

			public int rNotches;

			public int deltaConf;

			public int stSlope;

			public int qtInterval;

			public int stmAmp;

			public int st60Amp;

			public int stTMidAmp;

			public int uAmp;

			public int vat;
		}

		/// <summary>
		/// With Pack = 1, leadMeas starts right after the 4-byte leadNum and globalMeas right after
		/// the pointer, with no alignment padding.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct ZQMeasureResult
		{
			public int leadNum;

			public IntPtr leadMeas;

			public ZQGlobalMeas globalMeas;
		}

		/// <summary>
		/// GetDiagResultInfo turns each record into text by appending its non-zero parts as decimal
		/// numbers.
		/// </summary>
		public struct ZQMinnesotaCode
		{
			public byte group;

			public byte site;

			public byte code;
		}

		public enum ZQPatientDrug
		{
			DRUG_UNDEFINED_DRUG,
			DRUG_NO_MEDICATION,
			DRUG_UNKNOWN_MEDICATION,
			DRUG_DIGITALIS,
			DRUG_DIUERTIC,
			DRUG_BETA_BLOCKER,
			DRUG_QUINIDINE,
			DRUG_PROCAINAMINE,
			DRUG_AMIODARONE,
			DRUG_DISOPYRAMIDE,
			DRUG_LIGNOCAINE,
			DRUG_OTHER_ANTIARRYTHMICS,
			DRUG_PSYCHOTROPIC,
			DRUG_OTHER_MEDICATION,
			DRUG_STEREOID
		}

		/// <summary>
		/// Marshalled inline inside TorteFenMeasureDiagInput. drugs and clinClass are fixed
		/// one-element inline arrays, and their counts travel separately in drugsNum and
		/// clinClassNum.
		/// </summary>
		public struct ZQPatientInfo
		{
			public string id;

			public int ageDays;

			public short height;

			public short weight;

			public short sysBP;

			public short diaBP;

			public ZQPatientSex sex;

			public ZQPatientRace race;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
			public ZQPatientDrug[] drugs;

			public int drugsNum;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
			public ZQClinClass[] clinClass;

			public int clinClassNum;

			public int pacemakerFlag;
		}

		public enum ZQPatientRace
		{
			RACE_CAUCASIAN = 0x43,
			RACE_MONGOLOID = 0x4D,
			RACE_NEGROID = 0x4E,
			RACE_OTHER = 0x4F,
			RACE_UNKNOWN = 0x55
		}

		public enum ZQPatientSex
		{
			SEX_MALE = 0x4D,
			SEX_FEMALE = 0x46,
			SEX_UNKNOWN = 0x55
		}

		public enum ZQQtc
		{
			qtcHodges = 0,
			qtcBazetts = 1,
			qtcFridericias = 2,
			qtcFraminghams = 3,
			qtcDmitrienko = 4,
			qtcMod = 5,
			qtcLjung = 6,
			qtcSchlamowitz = 7,
			qtcSimonson = 8,
			qtcMayeda = 9
		}

		public struct ZQWavePoints
		{
			public int onset;

			public int peak;

			public int termination;
		}

		/// <summary>
		/// Passed by reference to ecgMeasureDiagInit. Init leaves printFunc null and the Glasgow
		/// strings empty.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct ecgMeasureDiagConf
		{
			public ECG.fnCallBackFunc printFunc;

			public string debugCfgFile;

			public int fs;

			public int lsbMv;

			public int lineFreq;

			public ZQQtc qtc;

			public ZQAnal anal;

			public glasgowDiagConf glasgowConf;

			public int minneSwitch;

			public int cvSwitch;

			public int filterSwitch;

			public int paceRemoveMs;

			public int paceSwitch;
		}

		public struct glasgowDiagConf
		{
			public string grianlysName;

			public string resultPath;
		}

		/// <summary>
		/// Returns a pointer to a native ANSI string, which Init reads with PtrToStringAnsi and
		/// does not free.
		/// </summary>
		[DllImport("lib\\unmanaged\\libecg_measure_diag.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr ecgMeasureDiagVersion();

		[DllImport("lib\\unmanaged\\libecg_measure_diag.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern int ecgMeasureDiagInit(ref ecgMeasureDiagConf conf);

		[DllImport("lib\\unmanaged\\libecg_measure_diag.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern int ecgMeasureDiagDeinit();

		[DllImport("lib\\unmanaged\\libecg_measure_diag.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern int ecgMeasureDiagSetCfg(ref ecgMeasureDiagConf conf);

		[DllImport("lib\\unmanaged\\libecg_measure_diag.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern int ecgMeasureDiagAnalysis(ref TorteFenMeasureDiagInput @in, ref TorteFenMeasureDiagOutput @out);

		/// <summary>
		/// GetDiagResultInfo treats return values 1 and 2 as meaning the byte buffer holds extra
		/// text for the diagnosis value.
		/// </summary>
		[DllImport("lib\\unmanaged\\libecg_measure_diag.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern int ecgMeasureDiagValue(int diagValue, [MarshalAs(UnmanagedType.LPArray)] byte[] leadNameMerge, ref int validLen);

		/// <summary>
		/// Logs the library version to the console, then builds a fixed configuration in which only
		/// the mains frequency comes from settings and the pacing switch from the caller. Returns
		/// the native init result unchanged; Diagnose ignores it.
		/// </summary>
		public static int Init(EcgSettings settings, int paceOn = 0)
		{
			string version = string.Empty;
			version = Marshal.PtrToStringAnsi(ecgMeasureDiagVersion());
			Console.WriteLine("ecgMeasureDiagVersion:" + version);
			ecgMeasureDiagConf conf = default(ecgMeasureDiagConf);
			conf.fs = 1000;
			conf.lsbMv = 1000;
			conf.lineFreq = settings.EcgFrequency;
			conf.qtc = ZQQtc.qtcHodges;
			conf.anal = ZQAnal.analFennemex;
			// Produces <base directory>\dic\ecgData.json; trimming any trailing backslash first
			// avoids a doubled separator.
			conf.debugCfgFile = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\') + "\\dic\\ecgData.json";
			conf.glasgowConf = default(glasgowDiagConf);
			conf.glasgowConf.grianlysName = "";
			conf.glasgowConf.resultPath = "";
			conf.printFunc = null;
			conf.minneSwitch = 1;
			conf.cvSwitch = 1;
			conf.filterSwitch = 0;
			conf.paceRemoveMs = 20;
			conf.paceSwitch = paceOn;
			// The native call receives a copy, so anything it writes back through the reference
			// never reaches conf.
			ecgMeasureDiagConf conf2 = conf;
			return ecgMeasureDiagInit(ref conf2);
		}

		public static void Deinit()
		{
			ecgMeasureDiagDeinit();
		}

		/// <summary>
		/// Returns -1 without calling the library when key 100 is missing, and otherwise the
		/// library's result, or -1 if anything throws. HandleProcessCorruptedStateExceptions lets
		/// the catch below receive access violations raised inside the native call on runtimes that
		/// honour the attribute, instead of ending the process.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public static int Diagnose(ecgreport report, Dictionary<int, int[]> waveData, int paceOn, out TorteFenMeasureDiagOutput diagInfo)
		{
			int result = -1;
			int count = waveData.Keys.Count;
			// Key 100 is the status track, not a lead, so it is left out of the lead count. For
			// example, keys 0 to 11 plus 100 give a count of 13 and a leadCount of 12.
			int leadCount = (waveData.ContainsKey(100) ? (count - 1) : count);
			diagInfo = default(TorteFenMeasureDiagOutput);
			if (!waveData.ContainsKey(100))
			{
				return -1;
			}
			TorteFenMeasureDiagInput inp = default(TorteFenMeasureDiagInput);
			// Patient details are fixed: only the id comes from the report, with sex and race
			// unknown and age zero.
			inp.patient.id = report.pid;
			inp.patient.sex = ZQPatientSex.SEX_UNKNOWN;
			inp.patient.race = ZQPatientRace.RACE_UNKNOWN;
			inp.patient.ageDays = 0;
			inp.conf.BradyLimit = 60;
			inp.conf.TachyLimit = 120;
			inp.leadNum = leadCount;
			int[] statusData = waveData[100];
			inp.status.type = TorteFenLeadType.EcgLead_status;
			// Status samples are copied as 32-bit ints, while lead samples below are narrowed to
			// 16-bit.
			IntPtr statusPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)) * statusData.Length);
			Marshal.Copy(statusData, 0, statusPtr, statusData.Length);
			inp.status.data = statusPtr;
			inp.status.dataLen = statusData.Length;
			// The array starts filled with IntPtr.Zero, and FreeHGlobal does nothing for a zero
			// pointer, so freeing every slot in finally is harmless for leads that were never
			// allocated.
			IntPtr[] leadDataPtrs = new IntPtr[leadCount];
			IntPtr wavesPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TorteFenLeadWave)) * leadCount);
			try
			{
				// Deinit and Init run on every call, so each analysis starts with this call's
				// paceOn; Init's return value is not checked.
				Deinit();
				Thread.Sleep(100);
				Init(CommonValues.EcgSettings, paceOn);
				int leadIndex = 0;
				// Sorting the keys places the leads in ascending TorteFenLeadType order; the key
				// itself is cast to the lead type, so keys must match that enum's values.
				List<int> sortedKeys = waveData.Keys.OrderBy((int o) => o).ToList();
				for (int i = 0; i < count; i++)
				{
					if (sortedKeys[i] != 100)
					{
						// Convert.ToInt16 throws OverflowException for any sample outside
						// -32768..32767. The catch logs it and the method returns -1.
						short[] samples = Array.ConvertAll(waveData[sortedKeys[i]], Convert.ToInt16);
						int byteCount = Marshal.SizeOf(typeof(short)) * samples.Length;
						leadDataPtrs[leadIndex] = Marshal.AllocHGlobal(byteCount);
						Marshal.Copy(samples, 0, leadDataPtrs[leadIndex], samples.Length);
						// Writes each descriptor at wavesPtr + leadIndex * struct size, building a
						// contiguous array in sorted key order. fDeleteOld is false because the
						// target memory is freshly allocated and holds no prior structure.
						Marshal.StructureToPtr(new TorteFenLeadWave
						{
							type = (TorteFenLeadType)sortedKeys[i],
							data = leadDataPtrs[leadIndex],
							dataLen = samples.Length
						}, new IntPtr(wavesPtr.ToInt64() + Marshal.SizeOf(typeof(TorteFenLeadWave)) * leadIndex), fDeleteOld: false);
						leadIndex++;
					}
				}
				inp.wave = wavesPtr;
				// Callers below treat only 0 as success; any other value is passed back unchanged.
				result = ecgMeasureDiagAnalysis(ref inp, ref diagInfo);
			}
			catch (Exception ex)
			{
				// Any failure, including a native access violation, is logged and leaves result at
				// -1.
				Logger.CreateLog(ex, "湘雅二院诊断引擎分析数据异常");
			}
			finally
			{
				// Only the input buffers allocated above are released; the output pointers in
				// diagInfo are not freed in this file and are read afterwards by the Get methods.
				IntPtr[] ptrsToFree = leadDataPtrs;
				for (int j = 0; j < ptrsToFree.Length; j++)
				{
					Marshal.FreeHGlobal(ptrsToFree[j]);
				}
				Marshal.FreeHGlobal(wavesPtr);
				Marshal.FreeHGlobal(statusPtr);
			}
			return result;
		}

		/// <summary>
		/// Runs Diagnose and converts the output only when it returns 0; any other result yields
		/// null. Each section has its own gate: measurements need IsOutputDiagParameters, Minnesota
		/// codes need IsOutputMinnesotaCode, and conclusion text needs readConclusion and
		/// IsOutputDiagResult. Reversed-lead text and beats are always read.
		/// </summary>
		public static DiagResultInfo GetDiagResultInfo(ecgreport ecgReport, Dictionary<int, int[]> leadData, bool readConclusion = true, int paceOn = 0)
		{
			DiagResultInfo diagResultInfo = null;
			TorteFenMeasureDiagOutput diagInfo = default(TorteFenMeasureDiagOutput);
			if (Diagnose(ecgReport, leadData, paceOn, out diagInfo) == 0)
			{
				diagResultInfo = new DiagResultInfo();
				if (CommonValues.IsOutputDiagParameters && diagInfo.measure != IntPtr.Zero)
				{
					int leadNum;
					ZQLeadMeas[] leadMeasures;
					ZQGlobalMeas gMeasureInfo;
					GetMeasureResult(diagInfo.measure, out leadNum, out leadMeasures, out gMeasureInfo);
					diagResultInfo.hr = gMeasureInfo.hr;
					diagResultInfo.p = gMeasureInfo.pDur;
					diagResultInfo.rr = gMeasureInfo.ventRR;
					diagResultInfo.pr = gMeasureInfo.prInt;
					diagResultInfo.qrs = gMeasureInfo.qrsDur;
					diagResultInfo.qt = gMeasureInfo.qtInt;
					diagResultInfo.qtc = gMeasureInfo.qTc;
					diagResultInfo.pAxis = gMeasureInfo.pAxis;
					diagResultInfo.qrsAxis = gMeasureInfo.qrsAxis;
					diagResultInfo.tAxis = gMeasureInfo.tAxis;
					diagResultInfo.rv5 = gMeasureInfo.rv5;
					diagResultInfo.sv1 = gMeasureInfo.sv1;
					// -32768 is kept unscaled. Any other value is divided by 1000 and rounded to
					// three decimals, so 1234 becomes 1.234 and -850 becomes -0.85.
					if (gMeasureInfo.rv5 != -32768)
					{
						diagResultInfo.rv5 = Math.Round((double)gMeasureInfo.rv5 / 1000.0, 3, MidpointRounding.AwayFromZero);
					}
					if (gMeasureInfo.sv1 != -32768)
					{
						diagResultInfo.sv1 = Math.Round((double)gMeasureInfo.sv1 / 1000.0, 3, MidpointRounding.AwayFromZero);
					}
				}
				if (CommonValues.IsOutputMinnesotaCode && diagInfo.minneCount > 0)
				{
					IntPtr minnePtr = diagInfo.minne;
					for (int i = 0; i < diagInfo.minneCount; i++)
					{
						string codeText = string.Empty;
						ZQMinnesotaCode minneCode = (ZQMinnesotaCode)Marshal.PtrToStructure(new IntPtr(minnePtr.ToInt64() + Marshal.SizeOf(typeof(ZQMinnesotaCode)) * i), typeof(ZQMinnesotaCode));
						// Zero parts are skipped and non-zero parts are appended as decimal
						// numbers, so group 1, site 0, code 3 gives "13".
						if (minneCode.group > 0)
						{
							codeText += minneCode.group;
						}
						if (minneCode.site > 0)
						{
							codeText += minneCode.site;
						}
						if (minneCode.code > 0)
						{
							codeText += minneCode.code;
						}
						// Every code is followed by a comma, giving for example "13,92,". The Trim
						// below removes whitespace only, so the final comma stays.
						diagResultInfo.minnesotaCode = diagResultInfo.minnesotaCode + codeText + ',';
					}
					diagResultInfo.minnesotaCode = diagResultInfo.minnesotaCode.Trim();
				}
				if (diagInfo.diagCount > 0)
				{
					string conclusion = string.Empty;
					IntPtr diag = diagInfo.diag;
					// Entries are matched by key against the decimal text of the diagnosis value,
					// in the current language.
					List<SimpleResult> diagnoseEntries = ZqQuery.GetDiagnoseEntries(CommonValues.LanguageID);
					for (int j = 0; j < diagInfo.diagCount; j++)
					{
						// Diagnosis values are read as consecutive 32-bit ints from the diag
						// array.
						int diagValue = Marshal.ReadInt32(diag, j * Marshal.SizeOf(typeof(int)));
						byte[] textBuffer = new byte[100];
						string extraText = string.Empty;
						int validLen = 0;
						int valueResult = ecgMeasureDiagValue(diagValue, textBuffer, ref validLen);
						// For return values 1 and 2, the buffer is decoded as ASCII with trailing
						// NULs removed. diagValue is replaced by the return value, so the lookup
						// key becomes "1" rather than the original code.
						if (valueResult == 1 || valueResult == 2)
						{
							extraText = Encoding.ASCII.GetString(textBuffer).TrimEnd('\0');
							diagValue = valueResult;
						}
						// Return value 2 routes the text to reversedLeads only and adds nothing to
						// the conclusion; a later value 2 overwrites an earlier one.
						if (valueResult == 2)
						{
							diagResultInfo.reversedLeads = extraText;
						}
						else if (diagnoseEntries != null && diagnoseEntries.Count > 0)
						{
							SimpleResult simpleResult = diagnoseEntries.FirstOrDefault((SimpleResult o) => o.Key == diagValue.ToString());
							if (simpleResult != null)
							{
								// Unmatched values are dropped. A match appends the entry text,
								// any extra text and a period, so entries "A" then "B" give
								// "A.B.".
								conclusion = conclusion + simpleResult.Value + extraText + '.';
							}
						}
					}
					// The conclusion is always built, but it is stored only when both flags allow
					// it; otherwise diagnosticResult stays null.
					if (readConclusion && CommonValues.IsOutputDiagResult)
					{
						diagResultInfo.diagnosticResult = conclusion.TrimEndNewlines();
					}
				}
				ZQBeats[] beats = new ZQBeats[0];
				if (diagInfo.beatsCount > 0)
				{
					IntPtr beatsPtr = diagInfo.beats;
					beats = new ZQBeats[diagInfo.beatsCount];
					for (int k = 0; k < diagInfo.beatsCount; k++)
					{
						Type beatStructType = typeof(ZQBeats);
						// Record k is read from beats + k * SizeOf(ZQBeats).
						beats[k] = (ZQBeats)Marshal.PtrToStructure(new IntPtr(beatsPtr.ToInt64() + Marshal.SizeOf(beatStructType) * k), beatStructType);
					}
				}
				diagResultInfo.allZqBeats = beats;
			}
			return diagResultInfo;
		}

		/// <summary>
		/// Copies the native measurement header, then leadNum ZQLeadMeas records laid out
		/// contiguously from leadMeas. A zero pointer yields zero leads, a null array and default
		/// global values.
		/// </summary>
		public static void GetMeasureResult(IntPtr measurePtr, out int leadNum, out ZQLeadMeas[] leadMeasures, out ZQGlobalMeas gMeasureInfo)
		{
			if (measurePtr == IntPtr.Zero)
			{
				leadNum = 0;
				leadMeasures = null;
				gMeasureInfo = default(ZQGlobalMeas);
				return;
			}
			ZQMeasureResult measureResult = (ZQMeasureResult)Marshal.PtrToStructure(measurePtr, typeof(ZQMeasureResult));
			leadNum = measureResult.leadNum;
			gMeasureInfo = measureResult.globalMeas;
			leadMeasures = new ZQLeadMeas[leadNum];
			IntPtr leadMeasArrayPtr = measureResult.leadMeas;
			for (int i = 0; i < leadNum; i++)
			{
				IntPtr leadMeasPtr = new IntPtr(leadMeasArrayPtr.ToInt64() + Marshal.SizeOf(typeof(ZQLeadMeas)) * i);
				leadMeasures[i] = (ZQLeadMeas)Marshal.PtrToStructure(leadMeasPtr, typeof(ZQLeadMeas));
			}
		}

		/// <summary>
		/// diagSuccess reports only whether Diagnose returned 0, so a successful run with no
		/// averaged beats still returns null. Each record is read at avgBeat + i *
		/// SizeOf(ZQAvgBeat).
		/// </summary>
		public static ZQAvgBeat[] GetAverageBeats(ecgreport ecgReport, Dictionary<int, int[]> leadData, out bool diagSuccess, int paceOn = 0)
		{
			ZQAvgBeat[] result = null;
			diagSuccess = false;
			TorteFenMeasureDiagOutput diagInfo = default(TorteFenMeasureDiagOutput);
			if (Diagnose(ecgReport, leadData, paceOn, out diagInfo) == 0)
			{
				diagSuccess = true;
				if (diagInfo.avgBeatCount > 0)
				{
					IntPtr avgBeatPtr = diagInfo.avgBeat;
					result = new ZQAvgBeat[diagInfo.avgBeatCount];
					for (int i = 0; i < diagInfo.avgBeatCount; i++)
					{
						Type avgBeatStructType = typeof(ZQAvgBeat);
						result[i] = (ZQAvgBeat)Marshal.PtrToStructure(new IntPtr(avgBeatPtr.ToInt64() + Marshal.SizeOf(avgBeatStructType) * i), avgBeatStructType);
					}
				}
			}
			return result;
		}
	}
}
