/*
 * Loads and saves ECG sampling settings as JSON under a Config folder, runs automatic diagnosis on
 * captured lead data, stores the report and diagnosis rows, and builds an export report from
 * stored results. DoDiagnosis chooses between a rhythm analysis path and a standard diagnosis
 * path, and both shape samples through GetDataForDiagnosis. SaveSampleInfoToDB takes the
 * DiagResultInfo that DoDiagnosis produced and applies the same rhythm test to decide which fields
 * to copy. The rhythm settings file is written only from the main settings by
 * SaveSampleSetting_rhythm. The database work goes through the shared FennemexEntities.Instance
 * context and reads the logged-in user from user.Loginer.
 */
using Workstation.Base.ecg_algorithm;
using Fennemex.Common;
using Fennemex.DAL;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using static Fennemex.Common.CommonValues;
using static Fennemex.Common.SysConstants;
using Fennemex.Utilities;
using System.Windows.Forms;

namespace Workstation.Base
{
    /// <summary>
    /// Every member is static, so the class is used without an instance and keeps no state of its
    /// own.
    /// </summary>
    public class EcgSample
    {
       
        /// <summary>
        /// 获取采集参数；
        /// </summary>
        public static SampleSettings GetSampleSetting()
        {
            SampleSettings setting;

            // A missing file yields a default-constructed SampleSettings rather than an exception,
            // while a file that is present is passed straight to Json.NET, so malformed content
            // throws to the caller.
            var filePath = PubFuns.GetAbsolutePath(Path.Combine("Config", "sample_ecg.json"), false, false);
            if (File.Exists(filePath))
            {
                var text = File.ReadAllText(filePath);
                setting = Newtonsoft.Json.JsonConvert.DeserializeObject<SampleSettings>(text);
            }
            else
            {
                setting = new SampleSettings();
            }
            return setting;
        }

        public static SampleSettings_rhythm GetSampleSetting_rhythm()
        {
            // Mirrors GetSampleSetting for sample_ecg_rhythm.json, which SaveSampleSetting_rhythm
            // writes from the main settings.
            var filePath = PubFuns.GetAbsolutePath(Path.Combine("Config", "sample_ecg_rhythm.json"), false, false);
            SampleSettings_rhythm setting;
            if (File.Exists(filePath))
            {
                var text = File.ReadAllText(filePath);
                setting = Newtonsoft.Json.JsonConvert.DeserializeObject<SampleSettings_rhythm>(text);
            }
            else
            {
                setting = new SampleSettings_rhythm();
            }
            return setting;
        }

        public static void SaveSampleSetting(SampleSettings setting)
        {
            // Unlike the readers, this resolves the Config folder with both flags true, then
            // overwrites sample_ecg.json in full with indented JSON.
            var filePath = PubFuns.GetAbsolutePath("Config", true, true);
            var text = Newtonsoft.Json.JsonConvert.SerializeObject(setting, Newtonsoft.Json.Formatting.Indented);
            File.WriteAllText(Path.Combine(filePath, "sample_ecg.json"), text);
        }

        public static void SaveSampleSetting_rhythm(
            SampleSettings setting)
        {
            // Only four values are carried over, with SingleRhythm stored as LeadIndex; every
            // other rhythm setting keeps its default-constructed value each time the file is
            // written.
            var setting_rhythm = new SampleSettings_rhythm();
            
            setting_rhythm.LeadIndex = setting.SingleRhythm;
            setting_rhythm.OutputPath = setting.OutputPath;
            setting_rhythm.SamplingDuration = setting.SamplingDuration;
            setting_rhythm.WaveSettingInfo = setting.WaveSettingInfo;
            var filePath = PubFuns.GetAbsolutePath("Config", true, true);

            var text = Newtonsoft.Json.JsonConvert.SerializeObject(setting_rhythm, Newtonsoft.Json.Formatting.Indented);
            File.WriteAllText(Path.Combine(filePath, "sample_ecg_rhythm.json"), text);
        }

        /// <summary>
        /// Returns 0 on success, -1 when standard diagnosis gives no result, the rhythm analyser's
        /// own code when that returns nonzero, and 1 after a logged exception; diagInfo is null
        /// whenever the result is not 0.
        /// </summary>
        public static int DoDiagnosis(ecgreport reportInfo, SampleSettings sampleSettings,
            Dictionary<int, PointD[]> ecgData,
            out ECG_diagnose.DiagResultInfo diagInfo,
            int duration = 10)
        {
            int re = -1;
            diagInfo = null;

            try
            {
                // The rhythm path needs both the RhythmAnalysis category and more than 60 s of
                // sampling, so a rhythm recording of exactly 60 s still takes the standard path.
                // Here leads are not padded to 12 and lead 18 keeps key 18.
                if (reportInfo.examinationCategory == (int)ExaminationCategory.RhythmAnalysis && sampleSettings.SamplingDuration > 60)
                {
                    var dataForDiagnosis = Workstation.Base.EcgSample.GetDataForDiagnosis(
                            TORTEFENParseUtils.ConvertEcgDataToShort(ecgData, false),
                            false, 0, true);
                    ECG_diagnose_rhythm.TorteFenRhythmAnalysisOutput rhythmOuputInfo = new ECG_diagnose_rhythm.TorteFenRhythmAnalysisOutput();

                    // SingleRhythm picks the lead to analyse, and only the heart rate from the
                    // rhythm output is carried into the returned DiagResultInfo.
                    re = ECG_diagnose_rhythm.Diagnose((short)sampleSettings.SingleRhythm, dataForDiagnosis, out rhythmOuputInfo);

                    if (re == 0)
                    {
                        diagInfo = new ECG_diagnose.DiagResultInfo();
                        diagInfo.hr = rhythmOuputInfo.hr;
                    }
                }
                else
                {
                    // The standard path pads to 12 leads and cuts each lead to a window of
                    // duration seconds, and automatic diagnosis is enabled only when AutoDiagnose
                    // equals 1.
                    var dataForDiagnosis = Workstation.Base.EcgSample.GetDataForDiagnosis(
                        TORTEFENParseUtils.ConvertEcgDataToShort(ecgData, true),
                        true, 0, false, duration: duration);
                    diagInfo = ECG_diagnose.GetDiagResultInfo(reportInfo,
                        dataForDiagnosis,
                        sampleSettings.AutoDiagnose == 1,
                        sampleSettings.PaceOn
                        );

                    if (diagInfo != null)
                    {
                        re = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logging with the exception and returning 1 keeps a thrown error distinct from
                // the -1 of a diagnosis that returned nothing.
                Logger.CreateLog(ex, "诊断时发生错误！", false);
                re = 1;
            }
            return re;
        }

        /// <summary>
        /// Writes the report row and then the diagnosis row inside one transaction. When diagInfo
        /// is null the report is still committed and the returned ecgdiagnosis is built but never
        /// added to the context.
        /// </summary>
        public static ecgdiagnosis SaveSampleInfoToDB(ecgreport reportInfo,
            SampleSettings sampleSettings,
            WaveSettings waveSettings,
            ECG_diagnose.DiagResultInfo diagInfo)
        {
            ecgdiagnosis re = null;
            var dbContext = FennemexEntities.Instance;
            using (var trans = dbContext.Database.BeginTransaction())
            {
                try
                {
                    // One timestamp feeds examinationTime, the yyyyMMddHHmmss file name with the
                    // .zfs extension, and both diagnostic times, so they all match.
                    var now = DateTime.Now;
                    reportInfo.examinationItem = sampleSettings.LeadMode;
                    reportInfo.examinationDoctor = user.Loginer.realname;
                    reportInfo.examinationTime = now.ToString("G", CultureInfo.InvariantCulture);
                    reportInfo.fileName = now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".zfs";
                    reportInfo.filePath = sampleSettings.OutputPath;
                    reportInfo.checkStatus = 1;
                    dbContext.EcgReport.Add(reportInfo);
                    // Saving the report first lets the database assign reportInfo.id, which
                    // becomes the diagnosis row's recordId below.
                    dbContext.SaveChanges();

                    // Limb and chest gain both take the single waveSettings.Gain. A LeadMode
                    // missing from LeadModeMap throws here and rolls back the report insert.
                    re = new ecgdiagnosis()
                    { lead = LeadModeMap[sampleSettings.LeadMode], speed = waveSettings.ScanSpeed, limbGain = waveSettings.Gain, chestGain = waveSettings.Gain, autoGainFlag = 0 };
                    re.recordId = reportInfo.id;
                    int layoutIndex = waveSettings.GetLayoutIndex(sampleSettings.LeadMode);
                    re.layout = Layouts[layoutIndex];

                    if (diagInfo != null)
                    {
                        // This is the same test DoDiagnosis uses, so a rhythm result, which
                        // carries only hr, fills only heartRate and leaves checkStatus at 1.
                        if (reportInfo.examinationCategory == (int)ExaminationCategory.RhythmAnalysis && sampleSettings.SamplingDuration > 60)
                        {
                            re.heartRate = diagInfo.hr;
                        }
                        else
                        {
                            PubFuns.CopyPropertyValues(diagInfo, re);
                            // The interval names differ between the result and the row, so these
                            // are carried over by hand.
                            re.heartRate = diagInfo.hr;
                            re.pWaveDuration = diagInfo.p;
                            re.rrInterval = diagInfo.rr;
                            re.prInterval = diagInfo.pr;
                            re.qtInterval = diagInfo.qt;
                            re.qtcInterval = diagInfo.qtc;

                            // The standard path marks the report as diagnosed by the current user
                            // at the same timestamp and raises checkStatus from 1 to 2.
                            re.diagnosticDoctor = user.Loginer.username;
                            re.diagnosticTime = now.ToString("G", CultureInfo.InvariantCulture);

                            reportInfo.diagnosticDoctor = user.Loginer.username;
                            reportInfo.diagnosticTime = now.ToString("G", CultureInfo.InvariantCulture);
                            reportInfo.checkStatus = 2;
                        }

                        re.verify = 1;
                        dbContext.EcgDiagnosis.Add(re);
                        dbContext.SaveChanges();
                    }
                    // The commit comes only after both SaveChanges calls succeed, so a failure in
                    // either leaves neither row stored.
                    trans.Commit();
                }
                catch (Exception)
                {
                    // The diagnosis entity is detached after rollback so that a later SaveChanges
                    // on the shared context does not try to insert it again, and null tells the
                    // caller the save failed.
                    trans.Rollback();
                    if (re != null)
                    {
                        dbContext.Entry(re).State = Microsoft.EntityFrameworkCore.EntityState.Detached;
                    }
                    re = null;
                }
                finally
                {
                    // reportInfo is detached whether or not the commit succeeded, so the shared
                    // context stops tracking it while the caller's object keeps the fields set
                    // above.
                    dbContext.Entry(reportInfo).State
                        = Microsoft.EntityFrameworkCore.EntityState.Detached;
                }
            }
            return re;
        }

        /// <summary>
        /// Converts short sample arrays to int arrays keyed by lead index, taking leads below 18 in
        /// ascending key order, optionally padding to leads 0–11, and handling lead 18 separately.
        /// </summary>
        public static Dictionary<int, int[]> GetDataForDiagnosis(
            Dictionary<int, short[]> waveData, bool makeUp12,
            int offset = 0, bool forRhythm = false, int duration = 10,
            int samplingRate = 1000)
        {
            // The window is capped at 60 s of samples; at 1000 Hz a duration of 120 gives 120000,
            // trimmed to 60000. The offset is subtracted before the cap, so offset plus length can
            // run past a short lead array; the copy stops at the array's end.
            var maxLength = 60 * samplingRate;
            var length = duration * samplingRate - offset;
            if (length > maxLength)
            {
                length = maxLength;
            }
            var waveArrKeys = waveData.Keys.OrderBy((o) => o).ToList();
            Dictionary<int, int[]> re = new Dictionary<int, int[]>(12);
            int count = 0;
            foreach (var key in waveArrKeys)
            {
                if (key < 18)  //十八导联的数据不需要。导联index从0开始计数。
                {
                    if (count >= 18)
                    {
                        break;
                    }

                    short[] ecgData = waveData[key];
                    // Without makeUp12 the window becomes each lead's own length, so with an
                    // offset of 100 a 5000-sample lead gives a 5000-long array whose first 4900
                    // values are copied and whose last 100 stay zero.
                    if (!makeUp12)
                    {
                        length = ecgData.Length;
                    }
                    re[key] = new int[length];
                    // Copying stops at whichever ends first, the source or the window. With
                    // makeUp12 at 10 s and 1000 Hz the window is 10000, so a lead holding 8000
                    // samples is followed by 2000 zeros.
                    for (int i = 0; offset + i < ecgData.Length; ++i)
                    {
                        if (i >= length)
                        {
                            break;
                        }
                        re[key][i] = ecgData[offset + i];
                    }
                    count++;
                }
            }
            // Any lead from 0 to 11 that is absent gets a zero array of the current length, so a
            // padded result always holds keys 0–11.
            if (makeUp12 && count < 12)
            {
                for (int i = 0; i < 12; ++i)
                {
                    if (!re.ContainsKey(i))
                    {
                        re[i] = new int[length];
                    }
                }
            }

            // Lead 18 is stored under key 100 unless forRhythm is set. Its length is whatever the
            // loop left, which with makeUp12 false is the last lead's length, and Array.Copy
            // throws when lead 18 holds fewer than offset plus that many samples.
            if (waveData.ContainsKey(18))
            {
                var key = 100;
                if (forRhythm)
                {
                    key = 18;
                }
                re[key] = new int[length];
                Array.Copy(waveData[18].ToArray(), offset, re[key], 0, re[key].Length);
                if (key != 18)
                {
                    re.Remove(18);
                }
            }

            return re;
        }

        /// <summary>
        /// Maps a stored report and diagnosis row into the base, patient, filter and diagnosis
        /// sections of ReportContent, and also attaches the whole row as diagnosisData.
        /// </summary>
        public static ReportContent GetExportReport(PropertyReportInfo reportInfo, ecgdiagnosis diagInfo, string examinationTime, int dataDuration)
        {
            ReportContent result = new ReportContent();
            baseInfo baseInfo = new baseInfo();
            baseInfo.checkTime = reportInfo.FileTime;
            baseInfo.ecgType = reportInfo.ExaminationCategoryStr;
            baseInfo.ecgTypeVal = reportInfo.ExaminationCategory;
            baseInfo.ecgLead = LeadModeMap[reportInfo.ExaminationItem];
            baseInfo.sample = reportInfo.EcgFileInfo.SamplingRate;
            
            patientInfo patientInfo = new patientInfo();
            patientInfo.pid = reportInfo.PId;
            patientInfo.name = reportInfo.Name;
            patientInfo.age = reportInfo.Age;
            // The 岁 character is removed from the age unit before export.
            patientInfo.ageUnit = reportInfo.AgeUnit.Replace("岁", string.Empty);
            patientInfo.gender = reportInfo.Gender.Replace("岁", string.Empty);
            patientInfo.department = reportInfo.Department;
            patientInfo.bedNo = reportInfo.BedNo;
            patientInfo.height = reportInfo.Height;
            patientInfo.weight = reportInfo.Weight;

            filterInfo filterInfo = new filterInfo();
            filterInfo.frequency = CommonValues.EcgSettings.EcgFrequency;
            // The baseline drift setting is rounded to two decimals with midpoint away from zero,
            // so 0.125 is exported as 0.13.
            filterInfo.baseline = Math.Round(CommonValues.EcgSettings.EcgBaselineDrift, 2, MidpointRounding.AwayFromZero);
            filterInfo.myoelectricity = CommonValues.EcgSettings.EcgEMG;
            baseInfo.deviceId = "cs_5s";
            // This replaces the FileTime value assigned to checkTime earlier, so the
            // examinationTime argument is the one exported.
            baseInfo.checkTime = examinationTime;

            // The duration is scaled by 1000, so a 10 s recording is exported as 10000.
            baseInfo.second = dataDuration * 1000;

            diagnosisInfo diagnosisInfo = new diagnosisInfo();
            // Each measurement is passed through ConvertInvalidValue before export, while the
            // diagnosis text and Minnesota code below are copied unchanged.
            diagnosisInfo.hr = CommonFuns.ConvertInvalidValue(diagInfo.heartRate);
            diagnosisInfo.pr = CommonFuns.ConvertInvalidValue(diagInfo.prInterval);
            diagnosisInfo.qrs = CommonFuns.ConvertInvalidValue(diagInfo.qrs);
            diagnosisInfo.qt = CommonFuns.ConvertInvalidValue(diagInfo.qtInterval);
            diagnosisInfo.qtc = CommonFuns.ConvertInvalidValue(diagInfo.qtcInterval);
            diagnosisInfo.pAxis = CommonFuns.ConvertInvalidValue(diagInfo.pAxis);
            diagnosisInfo.tAxis = CommonFuns.ConvertInvalidValue(diagInfo.tAxis);
            diagnosisInfo.qrsAxis = CommonFuns.ConvertInvalidValue(diagInfo.qrsAxis);
            diagnosisInfo.rv5 = CommonFuns.ConvertInvalidValue(diagInfo.rv5);
            diagnosisInfo.sv1 = CommonFuns.ConvertInvalidValue(diagInfo.sv1);

            diagnosisInfo.diagnosis = diagInfo.diagnosticResult;
            diagnosisInfo.minnesotaCode = diagInfo.minnesotaCode;

            result.baseInfo = baseInfo;
            result.patientInfo = patientInfo;
            result.filterInfo = filterInfo;
            result.diagnosisInfo = diagnosisInfo;
            result.diagnosisData = diagInfo;
            return result;
        }

    }
}
