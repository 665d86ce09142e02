/*
 * Turns the raw bytes of an ECG file into two database entities: a patient and exam record, and a
 * measurement and diagnosis record. GetEcgReport first reads the file's version and sets the
 * static TORTEFENParseUtils.IsEncrypted flag from it, then reads the patient fields.
 * GetEcgdiagnosis never sets that flag, so its reads run under whatever value the most recent
 * GetEcgReport call left. Every field is read from a fixed position named by a TORTEFENConfig
 * constant.
 */
using Fennemex.Common;
using Fennemex.DAL;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Workstation.Base
{
    public partial class AppCode
    {

        /// <summary>
        /// Returns null for null bytes; otherwise it returns a new ecgreport filled field by field,
        /// with the lead count mapped to a small index and fixed status values set.
        /// </summary>
        public static ecgreport GetEcgReport(byte[] bytes, String fileName)
        {
            ecgreport ecgReport = null;
            if (bytes == null)
            {
                return null;
            }
            // Leading 'V' or 'v' is trimmed, so "V3.2" becomes "3.2" before parsing.
            String version = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_BASE_VERSION, bytes).TrimStart('V', 'v');
            Version parsedVersion;
            // A version that parses is compared numerically, so "3.10" counts as 3.10 and is at
            // least 3.2, which sets the flag to encrypted. A version that does not parse, such as
            // "3" (Version.TryParse needs two parts), falls back to a culture-sensitive string
            // compare: "3" sorts before "3.2", so the flag is set to not encrypted.
            if (Version.TryParse(version, out parsedVersion) ? parsedVersion < new Version(3, 2) : String.Compare(version, "3.2") < 0)
            {
                // The flag is static, so it also governs any later reads, including those in
                // GetEcgdiagnosis.
                TORTEFENParseUtils.IsEncrypted = false;
            }
            else
            {
                TORTEFENParseUtils.IsEncrypted = true;
            }
            ecgReport = new ecgreport();
            ecgReport.name = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_PATIENT_NAME, bytes);
            ecgReport.gender = TORTEFENParseUtils.GetString(TORTEFENConfig.ECG_NO_PATIENT_GENDER, bytes);
            ecgReport.age = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_PATIENT_AGE, bytes);
            ecgReport.ageUnit = TORTEFENParseUtils.GetString(TORTEFENConfig.ECG_NO_PATIENT_AGE_UNIT, bytes);
            ecgReport.examinationCategory = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_TYPE, bytes);
            ecgReport.pid = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_PATIENT_ID, bytes);
            ecgReport.examinationDoctor = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_PATIENT_DEPARTMENTS, bytes);
            ecgReport.examinationTime = TORTEFENParseUtils.GetDate(TORTEFENConfig.ECG_NO_BASE_TIME, bytes);
            ecgReport.birthdate = TORTEFENParseUtils.GetDate(TORTEFENConfig.ECG_NO_PATIENT_BIRTHDAY, bytes);
            ecgReport.weight = TORTEFENParseUtils.GetFloat(TORTEFENConfig.ECG_NO_PATIENT_WEIGHT, bytes);
            ecgReport.height = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_PATIENT_HEIGHT, bytes);
            ecgReport.race = TORTEFENParseUtils.GetString(TORTEFENConfig.ECG_NO_PATIENT_RACE, bytes);
            // Two integer codes are joined with " , ", so 3 and 7 give "3 , 7". A null int? prints
            // as an empty string, which leaves " , " when both codes are absent.
            ecgReport.drug = string.Concat((TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_PATIENT_DRUG1, bytes)).ToString(), " , ", (TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_PATIENT_DRUG2, bytes)).ToString());
            // prevDiag is built the same way, from the CDRUG1 and CDRUG2 fields.
            ecgReport.prevDiag = string.Concat((TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_PATIENT_CDRUG1, bytes)).ToString(), " , ", (TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_PATIENT_CDRUG2, bytes)).ToString());
            ecgReport.bedNo = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_PATIENT_BED_NUMBER, bytes);
            int lead = 0;
            int? layout = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_LEAD, bytes);
            // The lead count maps to an index: 6 gives 0, 12 gives 1, 15 gives 2 and 18 gives 3.
            // Any other count, or a missing one, keeps the default 0, which cannot be told apart
            // from 6.
            if (layout.HasValue)
            {
                if (layout == 6)
                {
                    lead = 0;
                }
                else if (layout == 12)
                {
                    lead = 1;
                }
                else if (layout == 15)
                {
                    lead = 2;
                }
                else if (layout == 18)
                {
                    lead = 3;
                }
            }
            ecgReport.examinationItem = lead;
            // Only the file name is stored; the directory part of the path is dropped.
            ecgReport.fileName = System.IO.Path.GetFileName(fileName);
            // Every new report starts with checkStatus 1 and isDeleted 0.
            ecgReport.checkStatus = 1;
            ecgReport.isDeleted = 0;
            return ecgReport;
        }

        /// <summary>
        /// Builds the measurement and diagnosis record from the same bytes. Returns null when bytes
        /// is null. The id is left for the database to assign on insert, so parsing one file twice
        /// gives two distinct rows.
        /// </summary>
        public static ecgdiagnosis GetEcgdiagnosis(byte[] bytes)
        {
            ecgdiagnosis ecgdiagnosis = null;
            if (bytes == null)
            {
                return null;
            }
            ecgdiagnosis = new ecgdiagnosis();
            int? hr = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_HR, bytes);
            // rrInterval is derived from the heart rate. It stays null when the rate is missing
            // and is 0 when the rate is zero or negative. Otherwise it is 60000 divided by the
            // rate using integer division, so 75 gives 800 and 70 gives 857.
            int? s = null;
            if (hr.HasValue)
            {
                s = 0;
            }
            if ((hr ?? 0) > 0)
            {
                s = 60000 / (hr ?? 0);
            }
            ecgdiagnosis.heartRate = hr;
            ecgdiagnosis.rrInterval = s;
            int? p_axis = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_P, bytes); //P-axis P轴方向
            int? qrs_axis = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_QRS_, bytes); //QRS-axis QRS轴方向
            int? t_axis = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_T, bytes); //T-Axis
            int? p_interval = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_P_INTERVAL, bytes); //P Interval
            int? pr = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_PR, bytes); //P-R Interval PR间期
            ecgdiagnosis.pWaveDuration = p_interval;
            ecgdiagnosis.prInterval = pr;
            int? qrs = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_QRS, bytes); //QRS Interval QRS间期
            int? qt = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_QT, bytes); //Q-T Interval QT间期
            int? qtc = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_QTC, bytes); //QTc
            ecgdiagnosis.qrs = qrs;
            ecgdiagnosis.qtInterval = qt;
            ecgdiagnosis.qtcInterval = qtc;
            ecgdiagnosis.pAxis = p_axis;
            ecgdiagnosis.qrsAxis = qrs_axis;
            ecgdiagnosis.tAxis = t_axis;
            float? rv5 = TORTEFENParseUtils.GetFloat(TORTEFENConfig.ECG_NO_MEASURE_RV5, bytes);
            if (rv5 != null)
            {
                // The exact value -32768 is kept unchanged. Any other value is widened to double
                // and rounded to three decimals away from zero, so 1.23456 becomes 1.235. A null
                // read leaves rv5 unset.
                ecgdiagnosis.rv5 = (rv5 == -32768f) ? -32768d : Math.Round((double)(rv5 ?? 0), 3, MidpointRounding.AwayFromZero);
            }
            float? sv1 = TORTEFENParseUtils.GetFloat(TORTEFENConfig.ECG_NO_MEASURE_SV1, bytes);
            if (sv1 != null)
            {
                // sv1 follows the same rule as rv5.
                ecgdiagnosis.sv1 = (sv1 == -32768f) ? -32768d : Math.Round((double)(sv1 ?? 0), 3, MidpointRounding.AwayFromZero);
            }
            String layout = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_BASE_LAYOUT, bytes);
            String szTags = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_RESULT_MINNESOTA, bytes);
            String advice = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_RESULT_ADVICE, bytes);
            String diagnosis = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_DOCTOR_DIAGNOSIS, bytes);
            String diagConclusion = "";
            if (advice.Contains("||"))
            {
                diagConclusion = advice;
            }
            else
            {
                diagConclusion = advice.Replace("||", "");
            }

            ecgdiagnosis.layout = layout;
            // Only the Minnesota code is trimmed; the other strings are stored as read.
            ecgdiagnosis.minnesotaCode = szTags.Trim();
            ecgdiagnosis.diagnosticResult = diagConclusion;
            ecgdiagnosis.diagnosticDoctor = diagnosis;
            // The raw lead count is read from the same field GetEcgReport maps, but it is stored
            // unmapped here, so 12 stays 12 rather than becoming 1.
            int? nLead = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_LEAD, bytes);
            ecgdiagnosis.lead = nLead;
            // Every record built here gets verify set to 1.
            int verify = 1;

            ecgdiagnosis.verify = verify;

            return ecgdiagnosis;
        }
    }
}
