/*
 * Helpers used when exporting reports. Apply fills a missing creation time. The extension methods
 * turn patient and filter codes into export values: text from SysConstants tables, a fixed
 * overread of 0, and a 0/1 filter flag.
 */
using Fennemex.Common;

namespace Workstation.Base
{
    /// <summary>
    /// 导出格式的常量
    /// </summary>
    public static class ConfigIni
    {
        public const string TimeFormatyyyyMMddHHmm = "yyyyMMddHHmm";
    }

    /// <summary>
    /// 导出报告（INI/JSON）前的处理及导出字段
    /// </summary>
    public static class ExportReport
    {
        /// <summary>
        /// 导出前补上报告生成时间
        /// </summary>
        public static void Apply(ReportContent report, string time)
        {
            // Only a null or empty time is replaced, so a time already in the report is kept.
            if (string.IsNullOrEmpty(report.createTime))
                report.createTime = time;
        }

        /// <summary>
        /// 性别文本
        /// </summary>
        public static string sex(this patientInfo patient)
        {
            // A null gender is looked up under the key "null", so the table needs that entry. ageU
            // handles a null unit the same way.
            return SysConstants.Genders[patient.gender ?? "null"];
        }

        /// <summary>
        /// 年龄单位文本
        /// </summary>
        public static string ageU(this patientInfo patient)
        {
            return SysConstants.AgeUnits[patient.ageUnit ?? "null"];
        }

        /// <summary>
        /// 是否经医生复核：本机导出的报告未经复核
        /// </summary>
        public static int overread(this patientInfo patient)
        {
            return 0;
        }

        /// <summary>
        /// 交流滤波：设置了工频频率即为开启
        /// </summary>
        public static int aCFilter(this filterInfo filter)
        {
            // Any positive frequency, e.g. 50, gives 1. Zero or a negative value gives 0.
            return filter.frequency > 0 ? 1 : 0;
        }
    }
}
