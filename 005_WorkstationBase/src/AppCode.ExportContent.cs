/*
 * Builds the export payload for one ECG report as four sections: examination, patient, filter and
 * diagnosis. The examination and patient sections are copied from the report and its ECG file
 * info. Measurements come from the first verified diagnosis record in the database, or are parsed
 * from the report file if no such record exists. Both sources then go through the same
 * invalid-value conversion before the sections are attached to the returned content.
 */
using System;
using System.Linq;
using Fennemex.Common;
using Fennemex.DAL;
using System.IO;
using Fennemex.Utilities;

namespace Workstation.Base
{
    public partial class AppCode
    {
        /// <summary>
        /// Fills a new ReportContent on every call. It reads the database through the shared
        /// FennemexEntities instance and may read the report file from disk.
        /// </summary>
        public static ReportContent GetExportContent(PropertyReportInfo reportInfo)
        {
            var content = new ReportContent();
            var baseInfo = new baseInfo();
            var patientInfo = new patientInfo();
            var fileInfo = reportInfo.EcgFileInfo;
            baseInfo.checkTime = reportInfo.ExaminationTimeStr;
            baseInfo.ecgType = reportInfo.ExaminationCategoryStr;
            // The lead description is looked up with the examination item as the key into
            // SysConstants.LeadModeMap.
            baseInfo.ecgLead = SysConstants.LeadModeMap[reportInfo.ExaminationItem];
            baseInfo.sample = fileInfo.SamplingRate;
            patientInfo.name = reportInfo.Name;
            patientInfo.pid = reportInfo.PId;
            patientInfo.age = reportInfo.Age;
            // Strips the literal "N/A" from the age unit (and from gender below), so an "N/A"
            // value is exported as an empty string.
            patientInfo.ageUnit = reportInfo.AgeUnit.Replace("N/A", "");
            patientInfo.gender = reportInfo.Gender.Replace("N/A", "");
            patientInfo.department = reportInfo.Department;
            patientInfo.bedNo = reportInfo.BedNo;
            patientInfo.height = reportInfo.Height;
            patientInfo.weight = reportInfo.Weight;
            var filterInfo = new filterInfo();
            filterInfo.frequency = fileInfo.Frequency;
            filterInfo.baseline = fileInfo.BaseLine;
            filterInfo.myoelectricity = fileInfo.Myoelect;
            // An explicit device type name wins; the numeric machine type is only used when that
            // name is null or empty.
            if (string.IsNullOrEmpty(fileInfo.DeviceTypeName))
            {
                int deviceType = fileInfo.MachineType;
                // Only machine types 1 to 8 index IMacTypes. Any other value, for example 0 or 9,
                // exports "Unknown".
                baseInfo.deviceId = deviceType > 0 && deviceType < 9 ? SysConstants.IMacTypes[deviceType] : "Unknown";
            }
            else
            {
                baseInfo.deviceId = fileInfo.DeviceTypeName;
            }
            // Replaces the checkTime set from ExaminationTimeStr above, so the file time is the
            // value that is exported.
            baseInfo.checkTime = fileInfo.FileTime;
            baseInfo.second = fileInfo.AcquisitionDuration;
            var diagnosisInfo = new diagnosisInfo();
            // Takes the first diagnosis row for this report's Id whose verify flag equals 1.
            // Unverified rows are ignored and lead to the file fallback.
            var ecgDiagnosis =
                FennemexEntities.Instance.EcgDiagnosis.Where(i => i.recordId == reportInfo.Id && i.verify == 1)
                    .FirstOrDefault();
            if (ecgDiagnosis != null)
            {
                diagnosisInfo.hr = ecgDiagnosis.heartRate;
                diagnosisInfo.p = ecgDiagnosis.pWaveDuration;
                diagnosisInfo.rr = ecgDiagnosis.rrInterval;
                diagnosisInfo.pr = ecgDiagnosis.prInterval;
                diagnosisInfo.qrs = ecgDiagnosis.qrs;
                diagnosisInfo.qt = ecgDiagnosis.qtInterval;
                diagnosisInfo.qtc = ecgDiagnosis.qtcInterval;
                diagnosisInfo.pAxis = ecgDiagnosis.pAxis;
                diagnosisInfo.qrsAxis = ecgDiagnosis.qrsAxis;
                diagnosisInfo.tAxis = ecgDiagnosis.tAxis;
                diagnosisInfo.rv5 = ecgDiagnosis.rv5;
                diagnosisInfo.sv1 = ecgDiagnosis.sv1;
                diagnosisInfo.minnesotaCode = ecgDiagnosis.minnesotaCode;
                diagnosisInfo.diagnosis = ecgDiagnosis.diagnosticResult;
            }
            else
            {
                // If the file does not exist either, diagnosisInfo keeps the default values of its
                // fields.
                string filename = reportInfo.FilePath;
                if (File.Exists(filename))
                {
                    byte[] pReadByte = new byte[0];
                    using (FileStream fileStream = new FileStream(filename, FileMode.Open))
                    {
                        // Reads the whole file into memory so that each TORTEFENParseUtils call
                        // below can take its field straight from the byte buffer.
                        pReadByte = new byte[fileStream.Length];
                        fileStream.Read(pReadByte, 0, (int) fileStream.Length);
                        fileStream.Close();
                    }
                    diagnosisInfo.hr = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_HR, pReadByte);
                    // Derives the RR value from the heart rate as 60000 divided by it, so 75 gives
                    // 800. A heart rate of 0 or below yields 0 rather than dividing by zero.
                    diagnosisInfo.rr = diagnosisInfo.hr > 0 ? 60000/diagnosisInfo.hr : 0;
                    diagnosisInfo.p = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_P_INTERVAL, pReadByte);
                    diagnosisInfo.pr = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_PR, pReadByte);
                    diagnosisInfo.qrs = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_QRS, pReadByte);
                    diagnosisInfo.qt = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_QT, pReadByte);
                    diagnosisInfo.qtc = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_QTC, pReadByte);
                    diagnosisInfo.pAxis = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_P, pReadByte);
                    diagnosisInfo.qrsAxis = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_QRS_, pReadByte);
                    diagnosisInfo.tAxis = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MEASURE_T, pReadByte);
                    diagnosisInfo.rv5 = TORTEFENParseUtils.GetFloat(TORTEFENConfig.ECG_NO_MEASURE_RV5, pReadByte);
                    diagnosisInfo.sv1 = TORTEFENParseUtils.GetFloat(TORTEFENConfig.ECG_NO_MEASURE_SV1, pReadByte);
                    // The Minnesota code and the diagnosis text are read as strings and are not
                    // passed through the invalid-value conversion below.
                    diagnosisInfo.minnesotaCode = TORTEFENParseUtils.GetString(TORTEFENConfig.ECG_NO_RESULT_MINNESOTA, pReadByte);
                    diagnosisInfo.diagnosis = TORTEFENParseUtils.GetString(TORTEFENConfig.ECG_NO_RESULT_ADVICE, pReadByte);
                }
            }

            // Runs for both the database and the file source, so every numeric measurement is
            // normalised the same way before export.
            diagnosisInfo.hr = CommonFuns.ConvertInvalidValue(diagnosisInfo.hr);
            diagnosisInfo.p = CommonFuns.ConvertInvalidValue(diagnosisInfo.p);
            diagnosisInfo.rr = CommonFuns.ConvertInvalidValue(diagnosisInfo.rr);
            diagnosisInfo.pr = CommonFuns.ConvertInvalidValue(diagnosisInfo.pr);
            diagnosisInfo.qrs = CommonFuns.ConvertInvalidValue(diagnosisInfo.qrs);
            diagnosisInfo.qt = CommonFuns.ConvertInvalidValue(diagnosisInfo.qt);
            diagnosisInfo.qtc = CommonFuns.ConvertInvalidValue(diagnosisInfo.qtc);
            diagnosisInfo.pAxis = CommonFuns.ConvertInvalidValue(diagnosisInfo.pAxis);
            diagnosisInfo.qrsAxis = CommonFuns.ConvertInvalidValue(diagnosisInfo.qrsAxis);
            diagnosisInfo.tAxis = CommonFuns.ConvertInvalidValue(diagnosisInfo.tAxis);

            // The float measurements go through the same conversion as the integer ones.
            diagnosisInfo.rv5 = CommonFuns.ConvertInvalidValue(diagnosisInfo.rv5);
            diagnosisInfo.sv1 = CommonFuns.ConvertInvalidValue(diagnosisInfo.sv1);

            content.baseInfo = baseInfo;
            content.patientInfo = patientInfo;
            content.filterInfo = filterInfo;
            content.diagnosisInfo = diagnosisInfo;
            // Attaches the raw diagnosis entity as well. It is null whenever the values came from
            // the file or were left at their defaults.
            content.diagnosisData = ecgDiagnosis;
            return content;
        }

    }
}
