/*
 * Holds the program's process-wide settings as public static fields on CommonValues, which its
 * static constructor fills with defaults once, before the first access to any member. Other code
 * reads and overwrites these fields directly, so every caller in the process shares each value.
 * Several Attribute subclasses each carry one flag, count or font setting. PersistDictionary is a
 * string lookup that does not throw for a missing non-null key: it gives back the key text, and in
 * translating mode it resolves its stored value again through CommonValues.Langs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;

namespace Fennemex.Common
{
    public class CommonValues
    {
        public static bool SoftRunStatus;
        /// <summary>
        /// Starts at -1, with SoftDogInitialized false; the static constructor sets no other value
        /// for either.
        /// </summary>
        public static int SoftDogStatus;
        public static bool SoftDogInitialized;
        public static float WidthScale;
        public static float HeightScale;
        public static bool IsWriteLog;
        public static string LogPath;
        public static int LanguageID;
        public static int CommBaudRate;
        public static Dictionary<string, int> BluetoothBaudRates;
        public static EcgSettings EcgSettings;
        public static string FennemexImacIP;
        public static string FennemexBluetoothCommPort;
        /// <summary>
        /// Langs is built without translation, so its indexer returns the stored text or, for a
        /// missing key, the key itself; translating PersistDictionary instances resolve their
        /// values through it.
        /// </summary>
        public static PersistDictionary<string> Langs;
        public static Dictionary<int, LanguageSettings> LangsSettings;
        /// <summary>
        /// CrossProcessMutex and MainTreadContext get no value in the static constructor and stay
        /// null until some caller assigns them.
        /// </summary>
        public static Mutex CrossProcessMutex;
        public static SynchronizationContext MainTreadContext;
        public static Dictionary<int, Process> BackProcesses;
        public static Dictionary<string, string> ProcessMessages;
        public static bool IsCheckPacketLoss;
        public static bool IsOutputDiagParameters;
        public static bool IsOutputMinnesotaCode;
        public static bool IsOutputDiagResult;
        public static bool IsPromptLeadReversed;
        public static bool IsReserveDataWhenStop;
        public static bool IsReserveFilterLine;
        public static bool IsMagneticInterfaceEnabled;
        public static bool IsRememberLoginAccount;
        public static bool IsPreviewBeforePrint;
        public static bool IsShowParamBeforePrint;
        public static bool IsSaveOperateLog;
        public static bool IsDeleteFile;
        public static bool IsAutoExport;
        public static bool IsUploadEnabled;
        public static bool IsDisplayModeEnabled;
        public static bool IsExportAllWaves;
        public static int SignaturePosition;
        public static int VerificationMode;
        public static int ReportGridStyle;
        public static bool IsSaveToHIS;
        public static bool IsPidChangeable;
        public static Color ReportGridColor1;
        public static Color ReportGridColor5;
        public static Color ReportBackgroundColor;
        public static Color ReportWaveColor;
        public static string OrganizationLogo;
        /// <summary>
        /// 程序自身提示信息的多语言键名前缀
        /// </summary>
        public const string LangPrefix = "CS_";
        public static string DirectoryToRefresh;
        public static bool IsAutoRefresh;
        public static string UploadServerAddress;

        // 报告列表的列标题（语言键）与报告类型列的绑定属性
        public const string PName = "姓名";
        public const string PSAMPLENUMBER = "年龄";
        public const string CONDITION = "检查时间";
        public const string MODEL = "检查类型";
        public const string STATUS = "导联方式";
        public const string RHYTHM = "诊断结论";
        public const string REPORTTYPE = "ExaminationCategoryStr";
        // 登录窗体的标志图（相对程序目录）
        public static string LogoPath = @"\logo\logo.png";

        public static string DefaultEmptyValueText;

        /// <summary>
        ///     起搏波的判断高度
        /// </summary>
        public static float PaceBoostHeight;

        /// <summary>
        /// Holds seven feature switches, all false by default; reading a name outside this set
        /// through the indexer throws KeyNotFoundException, so a new switch needs an entry in the
        /// static constructor before it can be read that way.
        /// </summary>
        public static Dictionary<string, bool> AdvancedFeatureSettings;

        /// <summary>
        /// Runs once, before the first use of any static member; LogoPath's field initializer runs
        /// before this body, and fields it does not assign keep the language defaults.
        /// </summary>
        static CommonValues()
        {
            SoftRunStatus = true;
            SoftDogStatus = -1;
            SoftDogInitialized = false;
            WidthScale = 1;
            HeightScale = 1;
            IsWriteLog = true;
            LogPath = string.Empty;
            LanguageID = 2052;
            CommBaudRate = 921600;
            // Collections start empty rather than null, so callers can add entries straight away.
            BluetoothBaudRates = new Dictionary<string, int>();
            EcgSettings = new EcgSettings();
            BackProcesses = new Dictionary<int, Process>();
            ProcessMessages = new Dictionary<string, string>();

            Langs = new PersistDictionary<string>();
            LangsSettings = new Dictionary<int, LanguageSettings>();

            IsCheckPacketLoss = false;
            IsOutputDiagParameters = true;
            IsOutputMinnesotaCode = true;
            IsOutputDiagResult = true;
            IsPromptLeadReversed = false;
            IsReserveDataWhenStop = false;
            IsReserveFilterLine = true;
            IsMagneticInterfaceEnabled = true;
            IsRememberLoginAccount = true;
            IsPreviewBeforePrint = false;
            IsShowParamBeforePrint = false;
            IsSaveOperateLog = false;
            IsDeleteFile = false;
            IsAutoExport = false;
            IsUploadEnabled = false;
            IsDisplayModeEnabled = false;
            IsExportAllWaves = false;
            SignaturePosition = 1;
            VerificationMode = 0;
            ReportGridStyle = 0;
            IsSaveToHIS = false;
            IsPidChangeable = false;
            ReportGridColor1 = Color.FromArgb(180, 60, 60);
            ReportGridColor5 = Color.FromArgb(240, 120, 120);
            ReportBackgroundColor = Color.White;
            ReportWaveColor = Color.Black;
            OrganizationLogo = string.Empty;
            DirectoryToRefresh = string.Empty;
            IsAutoRefresh = false;
            UploadServerAddress = string.Empty;

            DefaultEmptyValueText = "";

            PaceBoostHeight = 2f;

            AdvancedFeatureSettings = new Dictionary<string, bool>()
            {
                {"NsrQtIntervalIndepent", false},
                {"ResultReanalyze", false},
                {"ResultNotReset", false},
                {"ShowEcgIndex", false},
                {"FillQtInterval", false},
                {"LeadAbnormityProp", false},
                {"OutputEcgPaceBoost", false}
            };
        }
    }

    /// <summary>
    /// 测量参数的导联个数
    /// </summary>
    public class MeasureParaCount : Attribute
    {
        /// <summary>
        /// Stores the count exactly as passed to the constructor; no range is checked.
        /// </summary>
        public int Value { get; set; }
        public MeasureParaCount(int cnt) { Value = cnt; }
    }

    /// <summary>
    /// 控件是否可见
    /// </summary>
    public class BrowsableEx : Attribute
    {
        private bool _browsable;
        public bool Browsable
        {
            get { return _browsable; }
            set { _browsable = value; }
        }

        /// <summary>
        /// Without an argument the attribute marks the member as browsable.
        /// </summary>
        public BrowsableEx()
        {
            _browsable = true;
        }

        public BrowsableEx(bool browsable)
        {
            _browsable = browsable;
        }
    }
    /// <summary>
    /// 多导实测方式是否使用
    /// </summary>
    public class ECG_SAMPLEING : Attribute
    {
        public ECG_SAMPLEING(bool Value) { this.Value = Value; }
        private bool _value;
        public bool Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
    /// <summary>
    /// 标识是否需要字体的跟随
    /// </summary>
    public class UniformWindow : Attribute
    {
        /// <summary>
        /// IsSpecific has a private setter, so only the constructor's needChangeFont decides it;
        /// FontFamily stays null unless set where the attribute is applied, while FontSize defaults
        /// to 12.
        /// </summary>
        private bool _isSpecific;
        public bool IsSpecific
        {
            get { return _isSpecific; }
            private set { _isSpecific = value; }
        }
        private string _fontFamily;
        public string FontFamily
        {
            get { return _fontFamily; }
            set { _fontFamily = value; }
        }
        private float _fontSize;
        public float FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }
        /// <summary>
        /// 判断是否需要改变控件的字体
        /// </summary>
        public UniformWindow(bool needChangeFont)
        {
            FontSize = 12f;
            IsSpecific = needChangeFont;
        }
    }
    /// <summary>
    /// 标识是否适配小屏幕
    /// </summary>
    public class W1600_H900 : Attribute
    {
        private bool _value;
        public bool Value
        {
            get { return _value; }
            set { _value = value; }
        }
        public W1600_H900(bool Value) { this.Value = Value; }
    }
    /// <summary>
    /// 多语言字典
    /// </summary>
    public class PersistDictionary<TKey> : Dictionary<TKey, string>
    {
        /// <summary>
        /// Fixed at construction; when false the indexer returns stored values as they are.
        /// </summary>
        private bool _doTranslate;
        public PersistDictionary(bool shouldTranslate = false)
        {
            _doTranslate = shouldTranslate;
        }
        /// <summary>
        /// This new indexer hides Dictionary's own, so it applies only when the object is used
        /// through a PersistDictionary reference; through a Dictionary&lt;TKey, string&gt;
        /// reference the base indexer runs and a missing key throws KeyNotFoundException.
        /// </summary>
        public new string this[TKey key]
        {
            get
            {
                // A null key makes ContainsKey throw ArgumentNullException before the fallback is
                // reached; any other missing key, such as 2, yields "2".
                if (base.ContainsKey(key))
                {
                    // In translating mode the stored value is itself a key into Langs: with 1
                    // mapped to "CS_Save", this[1] returns the text Langs holds under "CS_Save",
                    // or "CS_Save" itself when Langs lacks that key.
                    return _doTranslate ? CommonValues.Langs[base[key]] : base[key];
                }
                return key.ToString();  //返回键则表示该项数据没有符合的资源，可以提供给开发人员定位
            }
            // Setting adds the key or overwrites its stored value, without any translation.
            set { base[key] = value; }
        }
    }
}
