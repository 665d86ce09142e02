/*
 * Gathers the fixed strings and numbers the workstation core shares: report-list column and query
 * field names, prompt keys, advanced feature keys with their display names, search conditions,
 * examination categories, log keys, the import folder and the verification mode.
 * AdvancedInputDialog switches on the keys in ProcessKind. refreshReportList compares the selected
 * search field with VersionInformation.CONDITION, ID, NAME and SAMPLENUMBER to choose its filter.
 * EnumHelper reads the Description text of an enum value, so the search conditions can be shown by
 * their display text.
 */
using System.ComponentModel;

namespace Workstation.Core
{
    /// <summary>
    /// 报告列表的列名、绑定属性名与查询字段
    /// </summary>
    internal static class VersionInformation
    {
        public const string AUTO = "AUTO";
        public const string MID = "Id";
        public const string REPORTID = "报告编号";
        public const string ID = "PId";
        public const string PNAME = "PNAME";
        public const string NAME = "Name";
        public const string MODEL = "MODEL";
        public const string STATUS = "STATUS";
        public const string STATUSCODE = "ExaminationItemStr";
        public const string RHYTHM = "RHYTHM";
        public const string RHYTHMTEXT = "DiagnosticResult";
        public const string TIME = "TIME";
        public const string SAMPLETIME = "ExaminationTimeStr";
        public const string PSAMPLENUMBER = "PSAMPLENUMBER";
        /// <summary>
        /// For this field the search text must parse as an integer; otherwise no age filter is
        /// added and all undeleted reports are listed.
        /// </summary>
        public const string SAMPLENUMBER = "AgeAndUnit";
        /// <summary>
        /// When the chosen search field equals this value, refreshReportList ignores the text box
        /// and filters by the two date pickers, from 00:00:00 on the start day to 23:59:59 on the
        /// end day.
        /// </summary>
        public const string CONDITION = "ExaminationTime";
        public const string LABEL = "ItemText";
        public const string VALUE = "ItemValue";
    }

    /// <summary>
    /// 提示信息的语言键
    /// </summary>
    internal static class MsgID
    {
        public const string MsgSearchDefault = "请输入查询内容";
        public const string MsgSearchZipcode = "请输入检查号";
        public const string MsgSearchDataTime = "请输入报告编号";
        public const string MsgIsClose = "确定要退出吗？";
        public const string ErrLoadMainForm = "加载主窗体失败";
    }

    /// <summary>
    /// 高级功能键（与 advancefeature.name 相同）
    /// </summary>
    internal static class ProcessKind
    {
        public const string AI = "VCG";
        public const string CLIENT = "FCG";
        public const string LINKAGE = "TVCG";
        public const string RETRANSMISSION = "HRV";
        public const string SYNCHRONZE = "VLP";
        public const string TELECOMM = "QTD";
        public const string UPDATE = "RhythmAnalysis";
    }

    /// <summary>
    /// 高级功能名称与资源文件名
    /// </summary>
    internal static class Values
    {
        public const string AI = "心向量";
        public const string CLIENT = "频谱心电";
        public const string LINKAGE = "时间心向量";
        public const string RETRANSMISSION = "心率变异";
        public const string SYNCHRONZE = "心室晚电位";
        public const string TELECOMM = "QT离散度";
        public const string UPDATE = "心律分析";
        public const string RESOURCE_LOGO_ICO = "logo.ico";
    }

    /// <summary>
    /// 查询条件（描述为显示文字）
    /// </summary>
    internal enum SearchCondition
    {
        [Description("姓名")]
        Address,
        [Description("年龄")]
        Zipcode,
        [Description("报告编号")]
        DataTime
    }

    internal static class EnumHelper
    {
        /// <summary>
        /// 取枚举值的 Description，没有时取其名称
        /// </summary>
        public static string GetDescription<T>(T value)
        {
            // An undefined value such as (SearchCondition)5 has the ToString "5", so GetField
            // returns null and the method returns "5"; SearchCondition.DataTime returns its
            // Description text instead.
            var field = typeof(T).GetField(value.ToString());
            var attr = field == null ? null : (DescriptionAttribute)System.Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attr == null ? value.ToString() : attr.Description;
        }
    }

    /// <summary>
    /// 检查类别（ecgreport.examinationCategory）
    /// </summary>
    internal static class EnumExamCategory
    {
        public const int 检查报告 = 0;
        public const int 导入诊断文件 = 7;
    }

    /// <summary>
    /// 操作日志的语言键
    /// </summary>
    internal static class Strings
    {
        public const string AllReports = "所有报告";
        public const string ImportData = "导入";
        public const string Operation = "操作";
        public const string Options = "成功";
    }

    internal static class FilePath
    {
        /// <summary>
        /// The path is relative and ends with a separator, so a file name can be appended directly.
        /// </summary>
        public const string REPORT_DATA_IMPORT = @"App_Data\Import\";
    }

    /// <summary>
    /// 授权方式（CommonValues.VerificationMode）：0 软件狗，其它为注册码
    /// </summary>
    internal static class VerificationMode
    {
        public const int MiniHid = 0;
    }
}
