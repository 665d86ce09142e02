/*
 * Holds string keys for the sample forms: two sets of language keys, a one-entry set of toolbar
 * item names, and the code stored when a patient's gender, age unit or race is blank. Every key
 * constant is built with nameof, so its value always equals its own identifier. Renaming one
 * therefore changes the key string the forms look up, and the matching language entry must be
 * renamed with it. The same text can sit in two classes, as Duration does in ModuleName and
 * LangResource, and both then resolve to one entry.
 */
namespace Ecg.Sample
{
    /// <summary>
    /// VCG 采集窗体使用的语言键名（值即键名，由 _langs 查得显示文字）
    /// </summary>
    internal static class ModuleName
    {
        public const string CalculateFail = nameof(CalculateFail);
        public const string Duration = nameof(Duration);
        public const string EcgCommErr = nameof(EcgCommErr);
        public const string EcgCommErr2 = nameof(EcgCommErr2);
        public const string EcgCommHint1 = nameof(EcgCommHint1);
        public const string EcgCommHint2 = nameof(EcgCommHint2);
        public const string EcgCommHint3 = nameof(EcgCommHint3);
        public const string EcgCommHint4 = nameof(EcgCommHint4);
        public const string Finished = nameof(Finished);
        public const string Hz = nameof(Hz);
        public const string MmPerSeconds = nameof(MmPerSeconds);
        public const string SampleRecord = nameof(SampleRecord);
        public const string Sampling = nameof(Sampling);
        public const string Setting = nameof(Setting);
        public const string Unknown = nameof(Unknown);
        public const string VCG_Sample = nameof(VCG_Sample);
    }

    /// <summary>
    /// 病人信息未填时的代码（与 SysConstants.Genders/AgeUnits 中表示“未知”的键 "null" 一致）
    /// </summary>
    internal static class EcgConstants
    {
        /// <summary>
        /// These hold the four-letter text null, not a null reference, so a field that really is
        /// null does not compare equal to them.
        /// </summary>
        public const string GENDER_EMPTY_CODE = "null";
        public const string AGEUNIT_EMPTY_CODE = "null";
        public const string RACE_EMPTY_CODE = "null";
    }

    /// <summary>
    /// VLP 采集窗体使用的语言键名（值即键名）
    /// </summary>
    internal static class LangResource
    {
        public const string Browse = nameof(Browse);
        public const string BrowseReport = nameof(BrowseReport);
        public const string Duration = nameof(Duration);
        public const string ElectrocardioData = nameof(ElectrocardioData);
        public const string EndTime = nameof(EndTime);
        public const string Frequency_U = nameof(Frequency_U);
        public const string Gender_UnKnow = nameof(Gender_UnKnow);
        public const string Setting = nameof(Setting);
        public const string StartTime = nameof(StartTime);
        public const string Time = nameof(Time);
        public const string Unknow = nameof(Unknow);
        public const string comm_text1 = nameof(comm_text1);
        public const string comm_text2 = nameof(comm_text2);
        public const string comm_text3 = nameof(comm_text3);
        public const string comm_text4 = nameof(comm_text4);
        public const string comm_text5 = nameof(comm_text5);
        public const string comm_text6 = nameof(comm_text6);
    }

    /// <summary>
    /// VLP 采集窗体自建工具栏项的名称
    /// </summary>
    internal static class LangKeys
    {
        public const string btnSetting = nameof(btnSetting);
    }
}
