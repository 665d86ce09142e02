/*
 * Reads an ECG file from disk into an EcgFileInfo by loading the whole file into one byte array
 * and pulling each value out of it with TORTEFENParseUtils, keyed by TORTEFENConfig field
 * identifiers. Numeric fields that come back null fall back to fixed defaults, and the stored
 * layout string is mapped back to its key in SysConstants.Layouts. Waveform decoding runs only
 * when the caller asks for it, and it reuses the lead, record length, base type, machine type,
 * sampling rate and RhyIndex values read before it. Any exception is logged and turns the result
 * into null.
 */
using System;
using System.IO;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Workstation.Base
{
    /// <summary>
    /// 定义公共类
    /// </summary>
    public partial class AppCode
    {
        /// <summary>
        /// 读取心电文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="readWaveData">是否读取波形数据，先不读取，等查看的时候才读取，防止一次加载过多数据</param>
        /// <returns></returns>
        public static EcgFileInfo ReadEcgFile(string filePath, bool readWaveData)
        {
            // Stays null when the file does not exist, so callers get null both for a missing file
            // and for a failed read.
            EcgFileInfo result = null;

            try
            {
                if (File.Exists(filePath))
                {
                    byte[] bytes;//数据字节流
                    int leadType;
                    int recordSecond;
                    int baseType;
                    int leadSystem;
                    int machineType;
                    string layoutCode;
                    byte[] waveData = null;//波形数据

                    using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
                    {
                        // The whole file is read in one call, so every later field lookup works on
                        // the same in-memory array.
                        bytes = new byte[fileStream.Length];

                        fileStream.Read(bytes, 0, (int)fileStream.Length);

                        fileStream.Close();
                    }

                    if (bytes != null)
                    {
                        result = new EcgFileInfo();

                        // leadType and baseType are kept only in locals because they are needed
                        // just for waveform decoding.
                        leadType = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_LEAD, bytes) ?? 0;

                        recordSecond = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_SECOND, bytes) ?? 0;

                        baseType = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_TYPE, bytes) ?? 0;

                        leadSystem = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_LEAD_SYSTEM, bytes) ?? 0;

                        machineType = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_MACHINE_TYPE, bytes) ?? 0;

                        layoutCode = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_BASE_LAYOUT, bytes);

                        result.LeadSystem = (Tissues)leadSystem;

                        result.FileTime = TORTEFENParseUtils.GetDate(TORTEFENConfig.ECG_NO_BASE_TIME, bytes);

                        result.MachineType = machineType;

                        result.DeviceSN = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_BASE_SN, bytes);

                        result.DeviceTypeName = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_BASE_MACHINE_TYPE_NAME, bytes);

                        // The record length is multiplied by 1000, so a record of 10 gives 10000;
                        // the same product is passed to GetWaveformData.
                        result.AcquisitionDuration = recordSecond * 1000;

                        result.Frequency = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_RECORD_FREQUENCY, bytes)??0;
                        
                        // Rounded to two decimals with midpoint away from zero, so a stored 0.125
                        // becomes 0.13; a missing value becomes 0.
                        result.BaseLine = Math.Round(TORTEFENParseUtils.GetFloat(TORTEFENConfig.ECG_NO_RECORD_BASELINE, bytes)??0,2,MidpointRounding.AwayFromZero);

                        result.Myoelect = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_RECORD_MYOELECT, bytes)??0;

                        // Falls back to 1000 when the field is absent, and it must be set before
                        // the waveform step because that step reads result.SamplingRate.
                        result.SamplingRate = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_SAMPLE, bytes)??1000;

                        result.RhyIndex = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_C_RHYINDEX, bytes)??0;

                        // When waveform reading is skipped, Waveform is left unset and the file
                        // must be read again with readWaveData true to get it.
                        if (readWaveData)
                        {
                            waveData = TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_WAVEFORM_DATA, bytes);

                            result.Waveform = TORTEFENParseUtils.GetWaveformData(waveData, leadType, recordSecond * 1000, baseType, machineType, result.SamplingRate, result.RhyIndex);
                        }

                        result.SingleRhythm = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_SINGLE_RHYTHM, bytes) ?? 0;

                        result.ThreeRhythm1 = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_THREE_RHYTHM1, bytes) ?? 0;

                        result.ThreeRhythm2 = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_THREE_RHYTHM2, bytes) ?? 0;

                        result.ThreeRhythm3 = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_THREE_RHYTHM3, bytes) ?? 0;

                        // Gain falls back to 10 and PaperSpeed to 25 when their fields are absent.
                        result.Gain = TORTEFENParseUtils.GetFloat(TORTEFENConfig.ECG_NO_BASE_GAIN, bytes) ?? 10;

                        result.PaperSpeed = TORTEFENParseUtils.GetFloat(TORTEFENConfig.ECG_NO_BASE_SPEED, bytes) ?? 25;

                        result.PaceFlag = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_PACE, bytes)??0;

                        int id = -1;

                        // The first layout whose code equals the stored layout string gives
                        // layoutIndex; if none matches, layoutIndex stays -1.
                        foreach (var code in SysConstants.Layouts.Keys)
                        {
                            if (SysConstants.Layouts[code] == layoutCode)
                            {
                                id = code;
                                break;

                            }
                        }

                        result.layoutIndex = id;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex.ToString(), "读取心电文件异常");
                // Clears any partly filled object, so a failure anywhere in parsing returns null
                // rather than incomplete data.
                result = null;
            }

            return result;
        }
     
    }
}
