/*
 * Turns stored ECG report data into display text, export file names and sampling and wave
 * settings. GetPropertyInfo maps a report record and its diagnosis into a PropertyReportInfo whose
 * strings are ready to show. GetSampleSets and GetWaveSets then read that PropertyReportInfo
 * together with an EcgFileInfo. The isExport flag decides whether lead settings come from global
 * configuration or from the file. GetExportFileName builds a name from the configured naming rule.
 * All of them read shared configuration from CommonValues (Langs, EcgSettings) and code-to-text
 * tables in SysConstants.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

using Fennemex.DAL;
using Fennemex.Common;
using Fennemex.Utilities;
using Fennemex.Component;

namespace Workstation.Base
{
    /// <summary>
    /// 处理调用过程中的抽像
    /// </summary>
    public partial class AppCode
    {
        /// <summary>
        /// 获取报告属性信息
        /// </summary>
        /// <param name="rInfo"></param>
        /// <param name="dInfo"></param>
        /// <returns></returns>
        public static PropertyReportInfo GetPropertyInfo(ecgreport rInfo, ecgdiagnosis dInfo)
        {
            string rvStr, svStr;
            PersistDictionary<string> langs = CommonValues.Langs;

            PropertyReportInfo propInfo = new PropertyReportInfo();
            propInfo.Id = rInfo.id;
            propInfo.PId = rInfo.pid;
            propInfo.Name = rInfo.name;
            // A null path or file name counts as empty, so Path.Combine never receives null; with
            // only a name set, FilePath is just that name.
            propInfo.FilePath = Path.Combine(rInfo.filePath ?? string.Empty, rInfo.fileName ?? string.Empty);
            propInfo.Gender = rInfo.gender;
            // Coded values are turned into text through SysConstants lookup tables indexed by the
            // raw code. The category and item below are read through .Value, so the record must
            // carry them.
            propInfo.GenderStr = SysConstants.Genders[rInfo.gender];

            propInfo.ExaminationCategory = rInfo.examinationCategory.Value;
            propInfo.ExaminationCategoryStr = SysConstants.EcgTypes[rInfo.examinationCategory.Value];
            propInfo.ExaminationItem = rInfo.examinationItem.Value;
            propInfo.ExaminationItemStr = SysConstants.LeadModes[rInfo.examinationItem.Value];

            propInfo.Age = rInfo.age;
            propInfo.AgeUnit = rInfo.ageUnit;
            // The unit comes before the number, for example unit "Y" and age 35 give "Y35". A
            // negative age leaves only the unit.
            propInfo.AgeUnitStr = rInfo.ageUnit + (rInfo.age >= 0 ? rInfo.age.ToString() : string.Empty);
            // A missing race becomes an empty string instead of a table lookup.
            propInfo.Race = rInfo.race == null ? "" : SysConstants.Races[rInfo.race];
            propInfo.Height = rInfo.height;
            propInfo.Weight = rInfo.weight;

            // Each measurement is formatted by CommonFuns.GetTextForMeasureValue, and a localized
            // unit from Langs is appended to it.
            propInfo.HR = CommonFuns.GetTextForMeasureValue(dInfo.heartRate) + langs["HrUnit"];
            propInfo.P = CommonFuns.GetTextForMeasureValue(dInfo.pWaveDuration) + langs["Ms"];
            propInfo.PR = CommonFuns.GetTextForMeasureValue(dInfo.prInterval) + langs["Ms"];

            // The P, QRS and T axes pass true as the second argument, are joined by slashes and
            // end with one degree sign.
            propInfo.PqrstRatio = CommonFuns.GetTextForMeasureValue(dInfo.pAxis, true) + LangConstants.Slash +
                               CommonFuns.GetTextForMeasureValue(dInfo.qrsAxis, true) + LangConstants.Slash +
                               CommonFuns.GetTextForMeasureValue(dInfo.tAxis, true) + LangConstants.Degree;
            propInfo.QRS = CommonFuns.GetTextForMeasureValue(dInfo.qrs) + langs["Ms"];
            propInfo.QtqtcRatio = CommonFuns.GetTextForMeasureValue(dInfo.qtInterval) + LangConstants.Slash + CommonFuns.GetTextForMeasureValue(dInfo.qtcInterval) + langs["Ms"] + langs["Divider"] + langs["Ratio"];
            // The RV5 and SV1 texts come back through out parameters and fill two separate
            // properties.
            CommonFuns.GetTextForRv5Sv1(dInfo.rv5, dInfo.sv1, out rvStr, out svStr);
            propInfo.Rv5sv1Ratio = rvStr;
            propInfo.Rv5sv1Plus = svStr;

            return propInfo;
        }

        /// <summary>
        /// 获取导出文件的文件名称
        /// </summary>
        /// <param name="rptContent"></param>
        /// <returns></returns>
        public static string GetExportFileName(ReportContent rptContent)
        {
            string fileName = "";

            // The rule is a comma-separated list of tokens, applied in order and compared in lower
            // case. Tokens are not trimmed, so " patient_name" with a leading space matches
            // nothing. Unknown tokens add nothing, and an empty rule gives an empty name.
            string[] arrNamingRule = CommonValues.EcgSettings.ExportNamingRule.Split(',');
            for (int i = 0; i < arrNamingRule.Length; i++)
            {
                string t = arrNamingRule[i];
                string t1 = t.ToLower();
                if (t1 == "patient_number")
                {
                    // Hyphens are removed from the patient number, so "12-34" becomes "1234".
                    fileName += rptContent.patientInfo.pid.Replace("-", "");
                }
                else if (t1 == "patient_name")
                {
                    fileName += rptContent.patientInfo.name;
                }
                else if (t1 == "measure_time")
                {
                    DateTime tempDt;
                    // The check time is parsed as it stands. If it is not a date DateTime.TryParse
                    // accepts, the time stripped of '-', '.' and '_' is used instead, so this token
                    // never adds nothing.
                    if (DateTime.TryParse(rptContent.baseInfo.checkTime, out tempDt))
                    {
                        fileName += tempDt.ToString("yyyyMMddHHmmss");
                    }
                    else
                        fileName += rptContent.baseInfo.checkTime.Replace("-", "").Replace(".", "").Replace("_", "");
                }
                else if (t1 == "report_time")
                {
                    DateTime tempDt;
                    if (DateTime.TryParse(rptContent.createTime, out tempDt))
                    {
                        fileName += tempDt.ToString("yyyyMMddHHmmss");
                    }
                    else
                        fileName += rptContent.createTime;
                }
            }
            // Strips '-', '.' and '_' from the whole name, including any that came from the
            // patient name.
            fileName = fileName.Replace("-","").Replace(".","").Replace("_","");
            return fileName;
        }

        /// <summary>
        /// 获取样本的设置
        /// </summary>
        /// <param name="reportInfo"></param>
        /// <param name="ecgFileInfo"></param>
        /// <returns></returns>
        public static SampleSettings GetSampleSets(PropertyReportInfo reportInfo,EcgFileInfo ecgFileInfo, bool isExport)
        {
            SampleSettings sampleSets = new SampleSettings();

            sampleSets.LeadMode = reportInfo.ExaminationItem;
            if (isExport)
            {
                // First throws InvalidOperationException if no configured lead mode matches the
                // report's examination item.
                LeadModeInfo lmInfo = CommonValues.EcgSettings.LeadModesInfo.First(m => m.LeadMode == reportInfo.ExaminationItem); ;
                sampleSets.LeadSystem = lmInfo.LeadSystem;
                sampleSets.SingleRhythm = lmInfo.SingleRhythmLead;
                sampleSets.ThreeRhythm1 = lmInfo.ThreeRhythmLead1;
                sampleSets.ThreeRhythm2 = lmInfo.ThreeRhythmLead2;
                sampleSets.ThreeRhythm3 = lmInfo.ThreeRhythmLead3;
            }
            else
            {
                // Outside export, the lead system comes from the report and the rhythm leads come
                // from the ECG file.
                sampleSets.LeadSystem = reportInfo.LeadSystemVal;
                sampleSets.SingleRhythm = ecgFileInfo.SingleRhythm;
                sampleSets.ThreeRhythm1 = ecgFileInfo.ThreeRhythm1;
                sampleSets.ThreeRhythm2 = ecgFileInfo.ThreeRhythm2;
                sampleSets.ThreeRhythm3 = ecgFileInfo.ThreeRhythm3;
            }
            // Pacing and sampling duration are taken from the file and the report in both
            // branches.
            sampleSets.PaceOn = ecgFileInfo.PaceFlag;
            sampleSets.SamplingDuration = reportInfo.AcquisitionDurationVal;
            return sampleSets;
        }

        /// <summary>
        /// 获取波形的设置信息
        /// </summary>
        /// <param name="reportInfo"></param>
        /// <param name="ecgFileInfo"></param>
        /// <returns></returns>
        public static WaveSettings GetWaveSets(PropertyReportInfo reportInfo,EcgFileInfo ecgFileInfo,bool isExport)
        {
            int dur;

            WaveSettings waveSettings = new WaveSettings();

            dur = reportInfo.AcquisitionDurationVal;
            // A negative filter frequency gives no wave settings for display, and the caller gets null.
            // Export goes on with whatever the file holds.
            if (ecgFileInfo.Frequency >= 0)
            {
                // Lead count 5 is set for a five-unit acquisition before SetDurationAndLeadCount
                // runs.
                if (reportInfo.AcquisitionDurationVal == 5)
                    waveSettings.LeadCount = 5;
            }
            else if (!isExport)
            {
                return null;
            }

            waveSettings.LeadMode = reportInfo.ExaminationItem;
            dur = waveSettings.SetDurationAndLeadCount(reportInfo.AcquisitionDurationVal, dur);

            // A zero gain in the file means none was stored, and the global setting is used
            // instead.
            waveSettings.Gain = ecgFileInfo.Gain == 0 ? CommonValues.EcgSettings.Gain : ecgFileInfo.Gain;

            // Paper speed follows the same rule: zero falls back to the configured speed.
            waveSettings.ScanSpeed = ecgFileInfo.PaperSpeed == 0 ? CommonValues.EcgSettings.PaperSpeed : ecgFileInfo.PaperSpeed;

            return waveSettings;
        }
    }
}
