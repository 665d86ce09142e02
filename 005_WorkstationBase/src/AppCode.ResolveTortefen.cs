/*
 * Loads a tortefen file whole into memory and turns it into a TORTEFENFileInfo. For each tag
 * constant from TORTEFENConfig, GetOpt receives that tag and the file's bytes, and its result goes
 * to AddTagData along with the same tag and the shared info object. The calls run in a fixed
 * sequence that covers record settings, device data, patient details, measurements, results and
 * then the waveform tags. After the last tag is added, DataList is reordered by Catalog.Chapter
 * and the info object is returned. A path that does not exist yields null instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Fennemex.Common;
using Fennemex.Component;
namespace Workstation.Base
{
    /// <summary>
    /// 前台程序代码，可以包含方法或属性。
    /// </summary>
    public partial class AppCode
    {
        /// <summary>
        /// 解析心电云标准格式ZQECG(*.tortefen)
        /// </summary>
        public static TORTEFENFileInfo ResolveFromTortefen(string filePath)
        {
            // File.Exists also returns false for a null or empty path, or for one the process
            // cannot reach, so those cases return null rather than throw. A file removed between
            // this check and the open below still throws from the FileStream constructor.
            if (!File.Exists(filePath)) return null;
            // The result object is created before reading so that every AddTagData call below
            // fills this one instance.
            TORTEFENFileInfo info = new TORTEFENFileInfo();
            byte[] buffer = null;
            //读临时字节流
            using (FileStream fs = new FileStream(filePath, FileMode.Open))
            {
                // The buffer is sized from the stream length so it holds the whole file. For
                // example, a 2,048-byte file gives a 2,048-element array, and every GetOpt call
                // below receives that same array.
                buffer = new byte[fs.Length];
                fs.Read(buffer, 0, (int)fs.Length);
                // The using block would dispose the stream anyway. Either way, the file handle is
                // released here, before parsing starts, so all parsing below works only on the
                // in-memory copy.
                fs.Close();
            }

            //解析各个数据项
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_ID, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_ID, buffer));
            // Each line passes the same tag constant to both GetOpt and AddTagData. If the two
            // arguments ever differ, a value would be stored under the wrong tag.
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_VERSION, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_VERSION, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_TYPE, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_TYPE, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_TIME, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_TIME, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_SAMPLE, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_SAMPLE, buffer));

            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_LEAD, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_LEAD, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_LEAD_SYSTEM, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_LEAD_SYSTEM, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_RECORD_BASELINE, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_RECORD_BASELINE, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_RECORD_MYOELECT, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_RECORD_MYOELECT, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_RECORD_FREQUENCY, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_RECORD_FREQUENCY, buffer));

            // Each GetOpt call gets only a tag and the whole buffer, with no running position
            // passed from this method. Moving a line therefore changes only the order in which
            // AddTagData receives its values.
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_SPEED, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_SPEED, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_GAIN, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_GAIN, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_GAIN_PRECORDIAL, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_GAIN_PRECORDIAL, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_AUTO_GAIN_SIGN, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_AUTO_GAIN_SIGN, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_LAYOUT, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_LAYOUT, buffer));

            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_WAVEFORM_POSITION, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_WAVEFORM_POSITION, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_RECORD_ORDER, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_RECORD_ORDER, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_SINGLE_RHYTHM, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_SINGLE_RHYTHM, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_THREE_RHYTHM1, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_THREE_RHYTHM1, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_THREE_RHYTHM2, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_THREE_RHYTHM2, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_THREE_RHYTHM3, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_THREE_RHYTHM3, buffer));

            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_HEART_POSTION, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_HEART_POSTION, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_PACE, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_PACE, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_C_RHYINDEX, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_C_RHYINDEX, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_MACHINE_TYPE, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_MACHINE_TYPE, buffer));

            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_MACHINE_SOFTWARE_VERSION, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_MACHINE_SOFTWARE_VERSION, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_MACHINE_SOFTWARE_TIME, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_MACHINE_SOFTWARE_TIME, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_SN, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_SN, buffer));

            // Adding a field takes one more paired line placed before the sort, using a tag
            // constant that TORTEFENConfig defines.
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_NAME, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_NAME, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_GENDER, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_GENDER, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_AGE, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_AGE, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_AGE_UNIT, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_AGE_UNIT, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_BIRTHDAY, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_BIRTHDAY, buffer));

            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_RACE, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_RACE, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_WEIGHT, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_WEIGHT, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_HEIGHT, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_HEIGHT, buffer));

            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_DRUG1, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_DRUG1, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_DRUG2, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_DRUG2, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_CDRUG1, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_CDRUG1, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_CDRUG2, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_CDRUG2, buffer));

            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_DEPARTMENTS, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_DEPARTMENTS, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_PATIENT_BED_NUMBER, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_BED_NUMBER, buffer));

            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_MEASURE_HR, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_MEASURE_HR, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_MEASURE_PR, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_MEASURE_PR, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_MEASURE_QRS, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_MEASURE_QRS, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_MEASURE_QT, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_MEASURE_QT, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_MEASURE_QTC, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_MEASURE_QTC, buffer));

            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_MEASURE_P, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_MEASURE_P, buffer));
            // ECG_NO_MEASURE_QRS_ is a separate constant from ECG_NO_MEASURE_QRS above, so the two
            // tags are looked up and added independently.
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_MEASURE_QRS_, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_MEASURE_QRS_, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_MEASURE_T, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_MEASURE_T, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_MEASURE_RV5, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_MEASURE_RV5, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_MEASURE_SV1, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_MEASURE_SV1, buffer));

            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_RESULT_ADVICE, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_RESULT_ADVICE, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_RESULT_MINNESOTA, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_RESULT_MINNESOTA, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_BASE_SECOND, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_BASE_SECOND, buffer));

            // Waveform data and its size are read as two separate tags and passed on as they come.
            // Any pairing of the data with its size happens outside this method.
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_WAVEFORM_DATA, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_WAVEFORM_DATA, buffer));
            TORTEFENParseUtils.AddTagData(info, TORTEFENConfig.ECG_NO_WAVEFORM_SIZE, TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_WAVEFORM_SIZE, buffer));

            // Sort the leads by tag number (Catalog.Chapter) so callers always get them in ascending lead order,
            // whatever order the file stores them in. OrderBy is a stable sort, so two entries
            // with the same tag number keep the order in which the parsing steps above added them.
            // The sorted copy replaces DataList, so this step must stay after every AddTagData
            // call that can add waveform entries.
            List<ECGData> list = info.DataList.OrderBy(t => t.Catalog.Chapter).ToList();
            // ToList builds a new List, so DataList ends up as a fresh instance. For example,
            // entries added with Chapter values 3, 1, 2 come out as 1, 2, 3, and an empty DataList
            // simply stays empty.
            info.DataList = list;

            // A file that exists gives a non-null result even if none of the tags is found in it,
            // as long as none of the calls above throws.
            return info;
        }
    }
}
