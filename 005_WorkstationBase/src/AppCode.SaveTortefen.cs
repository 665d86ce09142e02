/*
 * Provides file helpers for the base app code: saving an XML document, encoding an image as PNG
 * bytes, and writing a captured ECG recording to disk. SaveToTortefen builds a TORTEFENFileInfo
 * from the report, the sampling settings and an optional diagnosis. It reorders the captured
 * samples into the file's frame layout, serialises the result with TORTEFENParseUtils and writes
 * the bytes into the report's folder. Any exception is logged and becomes -1, so callers check the
 * return code rather than catch.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using Fennemex.Common;
using Fennemex.DAL;

namespace Workstation.Base
{
    public partial class AppCode
    {
        /// <summary>
        /// 保存配置文档
        /// </summary>
        private static void SaveDocument(XmlDocument doc, string fullName)
        {
            // Overwrites the file at fullName, and exceptions from Save reach the caller.
            doc.Save(fullName);
        }

        /// <summary>
        /// 图片转为PNG字节（PDF图片用）
        /// </summary>
        private static byte[] ToPngBytes(Image image)
        {
            // Only the stream is disposed here; the caller keeps ownership of the image.
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 将采集数据保存为心电文件(*.tortefen格式)，存放于报告的文件路径（未设置时为采集设置的输出目录）
        /// </summary>
        /// <param name="sampleSettings">采集设置</param>
        /// <param name="report">检查记录</param>
        /// <param name="diagnosis">诊断记录，可为空</param>
        /// <param name="data">波形数据：每个采样点19个short，首个为状态字，其后18导联</param>
        /// <param name="duration">采集时长（秒）</param>
        /// <returns>0成功，-1失败</returns>
        public static int SaveToTortefen(SampleSettings sampleSettings, ecgreport report, ecgdiagnosis diagnosis, short[] data, int duration)
        {
            try
            {
                DateTime now = DateTime.Now;
                // Lead modes missing from LeadModeMap fall back to 12 leads.
                int leadCount = SysConstants.LeadModeMap.ContainsKey(sampleSettings.LeadMode) ? SysConstants.LeadModeMap[sampleSettings.LeadMode] : 12;
                string folder = string.IsNullOrEmpty(report.filePath) ? sampleSettings.OutputPath : report.filePath;
                // An existing fileName is kept. Otherwise the name is the local save time as a
                // 14-digit year-to-second stamp plus .zfs.
                if (string.IsNullOrEmpty(report.fileName))
                    report.fileName = now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture) + ".zfs";
                // filePath and fileName are written back before the file is saved, so the report
                // stays changed even when the method later returns -1.
                report.filePath = folder;
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(folder);

                TORTEFENFileInfo info = new TORTEFENFileInfo();
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_PATIENT_ID, report.pid ?? string.Empty);
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_PATIENT_NAME, report.name ?? string.Empty);
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_PATIENT_GENDER, report.gender ?? string.Empty);
                // Missing patient fields are stored as empty strings or 0 rather than left out.
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_PATIENT_AGE, report.age ?? 0);
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_PATIENT_AGE_UNIT, report.ageUnit ?? string.Empty);
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_TYPE, report.examinationCategory ?? 0);
                // The stored time is the moment of saving, not report.examinationTime.
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_TIME, now);
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_LEAD, leadCount);
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_LEAD_SYSTEM, (int)sampleSettings.LeadSystem);
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_SAMPLE, 1000);
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_SECOND, duration);
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_PACE, sampleSettings.PaceOn);
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_SINGLE_RHYTHM, sampleSettings.SingleRhythm);
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_THREE_RHYTHM1, sampleSettings.ThreeRhythm1);
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_THREE_RHYTHM2, sampleSettings.ThreeRhythm2);
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_THREE_RHYTHM3, sampleSettings.ThreeRhythm3);
                // Gain and speed are written only when wave settings exist.
                if (sampleSettings.WaveSettingInfo != null)
                {
                    TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_GAIN, sampleSettings.WaveSettingInfo.Gain);
                    TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_BASE_SPEED, sampleSettings.WaveSettingInfo.ScanSpeed);
                }
                if (diagnosis != null)
                {
                    // Each measurement is written only when it has a value; rv5 and sv1 are
                    // narrowed to float.
                    if (diagnosis.heartRate.HasValue) TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_MEASURE_HR, diagnosis.heartRate.Value);
                    if (diagnosis.pWaveDuration.HasValue) TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_MEASURE_P_INTERVAL, diagnosis.pWaveDuration.Value);
                    if (diagnosis.prInterval.HasValue) TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_MEASURE_PR, diagnosis.prInterval.Value);
                    if (diagnosis.qrs.HasValue) TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_MEASURE_QRS, diagnosis.qrs.Value);
                    if (diagnosis.qtInterval.HasValue) TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_MEASURE_QT, diagnosis.qtInterval.Value);
                    if (diagnosis.qtcInterval.HasValue) TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_MEASURE_QTC, diagnosis.qtcInterval.Value);
                    if (diagnosis.pAxis.HasValue) TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_MEASURE_P, diagnosis.pAxis.Value);
                    if (diagnosis.qrsAxis.HasValue) TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_MEASURE_QRS_, diagnosis.qrsAxis.Value);
                    if (diagnosis.tAxis.HasValue) TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_MEASURE_T, diagnosis.tAxis.Value);
                    if (diagnosis.rv5.HasValue) TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_MEASURE_RV5, (float)diagnosis.rv5.Value);
                    if (diagnosis.sv1.HasValue) TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_MEASURE_SV1, (float)diagnosis.sv1.Value);
                    if (!string.IsNullOrEmpty(diagnosis.minnesotaCode)) TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_RESULT_MINNESOTA, diagnosis.minnesotaCode);
                    if (!string.IsNullOrEmpty(diagnosis.diagnosticResult)) TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_RESULT_ADVICE, diagnosis.diagnosticResult);
                }

                // 文件中每个采样点为 导联数据 + 状态字（状态字在后）；采集数据为 状态字 + 18导联
                short[] wave = data;
                // Captured data is 19 shorts per frame with the status word first. When the length
                // divides by 19, each frame is rebuilt as leadCount leads followed by the status
                // word; other lengths are written unchanged. Example with 12 leads: frame 2 takes
                // leads from data[39..50] into wave[26..37], and its status from data[38] into
                // wave[38].
                if (data.Length % 19 == 0)
                {
                    int frames = data.Length / 19;
                    wave = new short[frames * (leadCount + 1)];
                    for (int f = 0; f < frames; f++)
                    {
                        for (int k = 0; k < leadCount; k++)
                        {
                            // With 15 leads, the last three skip three source positions: k = 12
                            // reads source lead 15, which is data[f*19 + 16]. Leads 0 to 11 are
                            // taken in place.
                            int src = (leadCount == 15 && k >= 12) ? k + 3 : k;
                            wave[f * (leadCount + 1) + k] = data[f * 19 + 1 + src];
                        }
                        wave[f * (leadCount + 1) + leadCount] = data[f * 19];
                    }
                }
                TORTEFENParseUtils.SetOpt(info, TORTEFENConfig.ECG_NO_WAVEFORM_DATA, wave);

                // The whole file is built in memory and written in one call, replacing any file
                // with this name.
                File.WriteAllBytes(Path.Combine(folder, report.fileName), TORTEFENParseUtils.ConvertECGFileDataToBytes(info));
                return 0;
            }
            catch (Exception ex)
            {
                // Failures are logged under SaveToTortefen and reported to the caller only through
                // the -1 return.
                Logger.CreateLog(ex, "SaveToTortefen");
                return -1;
            }
        }
    }
}
