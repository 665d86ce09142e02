/*
 * Holds the program's shared constants and lookup tables for ECG capture, display and report
 * output: date and number formats, separators, export sizes, fonts, lead names and indexes, and
 * tables that pair setting values such as paper speeds, gains, filters, durations, lead systems
 * and export formats with string keys. The class has no methods; its static readonly tables are
 * built once, when the class is first used. readonly only fixes the reference, so the plain
 * Dictionary tables can still be changed through Add or the indexer. EXPORT_SIZE and the three
 * font sizes are plain static fields, so a value written by any code is seen by every reader.
 */
using System.Drawing;
using System.Collections.Generic;

namespace Fennemex.Common
{
    public class SysConstants
    {
        /// <summary>
        /// HH is the 24-hour clock, so no AM/PM marker is needed and strings in this format sort in
        /// time order.
        /// </summary>
        public const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
        // 报告用的分隔符、格式（多语言键名由 Sep1 连接）
        public const string Sep1 = "_";
        /// <summary>
        /// Sep2 and Colon hold the same character, so code may use either name.
        /// </summary>
        public const string Sep2 = ":";
        /// <summary>
        /// This is the full-width comma, not the ASCII comma, so splitting on "," will not find it.
        /// </summary>
        public const string Sep3 = "，";
        /// <summary>
        /// A numeric format string, not a separator: 3.14159.ToString(Sep8) gives "3.14" and 2
        /// gives "2.00".
        /// </summary>
        public const string Sep8 = "0.00";
        public const string Colon = ":";
        public const string Semicolon = ";";
        /// <summary>
        /// The full-width form of Semicolon; code that splits text must check both if input can
        /// hold either.
        /// </summary>
        public const string Semicolon2 = "；";
        /// <summary>
        /// string.Format(PageStr, 2, 5) gives "2/5".
        /// </summary>
        public const string PageStr = "{0}/{1}";
        public static readonly Color ColorBkg = Color.White;
        /// <summary>
        /// Both are const, so changing DATETIME_FORMAT also changes this value when the code is
        /// rebuilt.
        /// </summary>
        public const string TIME_FORMAT_REPORT_EXPORT = DATETIME_FORMAT;
        /// <summary>
        /// Relative path with a trailing backslash, so a file name can be appended directly.
        /// </summary>
        public const string USER_SIGN_DATA_PATH = @"UserSign\";
        /// <summary>
        /// Declared float, so dividing by these gives fractional results without integer
        /// truncation.
        /// </summary>
        public const float BEST_WIDTH = 1920f;
        public const float BEST_HEIGHT = 1040f;
        public const float PIX_SCALE = 3.7795f;

        public const int SAMPLE_RATE = 1000;
        /// <summary>
        /// Equals short.MinValue, the smallest 16-bit signed value.
        /// </summary>
        public const int INVALID_MEASURE = -32768;

        public static readonly Size EXPORT_SIZE_A4 = new Size(3508, 2479); //set size for A4 297mm * 210mm @ 300dpi
        /// <summary>
        /// Starts at the A4 size, but it is not readonly, so any code can replace it and all later
        /// readers see the new size.
        /// </summary>
        public static Size EXPORT_SIZE = new Size(3508, 2479);
        /// <summary>
        /// Both are grays; the print grid at 150 is lighter than the sample grid at 60.
        /// </summary>
        public static readonly Color SAMPLE_GRID_COLOR = Color.FromArgb(60, 60, 60);
        public static readonly Color PRINT_GRID_COLOR = Color.FromArgb(150, 150, 150);

        /// <summary>
        /// Mutable statics shared by every caller, like EXPORT_SIZE.
        /// </summary>
        public static float TitleFontSize = 55f;
        public static float ContentFontSize = 31.5f;
        public static float ParaFontSize = 27f;

        /// <summary>
        /// Month-first, day-first and year-first patterns; 03/04/2020 would read as a different day
        /// under the first two.
        /// </summary>
        public static readonly string[] DATETIME_FORMATS = { "MM/dd/yyyy", "dd.MM.yyyy", "yyyy-MM-dd"};
        /// <summary>
        /// %T and %t differ only in case, so any case-insensitive match could not tell them apart.
        /// </summary>
        public static readonly string[] FileNameParts = { "%d","%m", "%y", "%T", "%t" };
        /// <summary>
        /// Eighteen names at indexes 0 to 17; the LEAD_ constants below rely on this order.
        /// </summary>
        public static readonly string[] LeadAlias = { "Ⅰ", "Ⅱ", "Ⅲ", "aVR", "aVL", "aVF", "V1", "V2", "V3", "V4", "V5", "V6", "V7", "V8", "V9", "V3R", "V4R", "V5R" };
        /// <summary>
        /// Six of the LeadAlias names, in the same relative order.
        /// </summary>
        public static readonly string[] LeadAlias_ADV = { "Ⅰ", "Ⅱ", "V1", "V2", "V3", "V4" };
        /// <summary>
        /// Lead indexes: V7 to V9 and V3R to V5R are their positions in LeadAlias; the monitoring
        /// leads M-I, M-II, M-V1 and M-V5 follow after them.
        /// </summary>
        public const int LEAD_V7 = 12, LEAD_V8 = 13, LEAD_V9 = 14, LEAD_V3R = 15, LEAD_V4R = 16, LEAD_V5R = 17;
        /// <summary>
        /// These four are 18 to 21, past the last LeadAlias index of 17, so LeadAlias[LEAD_M_I]
        /// would throw.
        /// </summary>
        public const int LEAD_M_I = 18, LEAD_M_II = 19, LEAD_M_V1 = 20, LEAD_M_V5 = 21;
        public static readonly string[] IMacTypes = { "IMAC_8", "IMAC_12V1", "IMAC_12V2", "IMAC_12V3", "IMAC_12V4", "IMAC_12V5", "IMAC_12V6", "IMAC_15", "IMAC_18" };
        /// <summary>
        /// Keyed by Windows locale identifier (LCID), for example 1033 for US English and 2052 for
        /// Simplified Chinese.
        /// </summary>
        public static readonly Dictionary<int, string> Locales = new Dictionary<int, string>()
        {
            {2052, "Chinese_Simplified"},           //chinese
            {1033, "English_United_States"},        //english
            {3082, "Spanish_Spain_(Int\'l_Sort)"},  //spanish
            {1049, "Russian"},
            {1036, "French_France"},
            {1055, "Turkish"},
            {1058, "Ukrainian"},
            {2070, "Portuguese_Portugal"},
            {1054, "Thai"},
            {1038, "Hungarian"},
        };

        /// <summary>
        /// The key "null" is a literal four-letter string, not a null reference, and stands for an
        /// unknown value.
        /// </summary>
        public static readonly PersistDictionary<string> Genders = new PersistDictionary<string>(true)
        {
            {"M","GENDER_MALE"},
            {"F","GENDER_FEASLE"},
            {"null","GENDER_UNKNOWN"}
        };

        public static readonly PersistDictionary<string> AgeUnits = new PersistDictionary<string>(true)
        {
            {"Day","AGE_UNIT_DAY"},
            {"Year","AGE_UNIT_YEAR"},
            {"Month","AGE_UNIT_MONTH"},
            {"null","AGE_UNIT_UNKNOWN"}
        };

        /// <summary>
        /// The three RusAgeUnits tables hold the Russian forms that follow different numbers: 1
        /// Год, 2 Года, 5 Лет. This file does not choose which table to use.
        /// </summary>
        public static readonly Dictionary<string, string> RusAgeUnits0 = new Dictionary<string, string>()
        {
            {"Day","День"},
            {"Year","Год"},
            {"Month","Месяц"},
            {"null","неизвестно"}
        };

        public static readonly Dictionary<string, string> RusAgeUnits1 = new Dictionary<string, string>()
        {
            {"Day","Дня"},
            {"Year","Года"},
            {"Month","Месяца"},
            {"null","неизвестно"}
        };

        public static readonly Dictionary<string, string> RusAgeUnits2 = new Dictionary<string, string>()
        {
            {"Day","Дней"},
            {"Year","Лет"},
            {"Month","Месяцев"},
            {"null","неизвестно"}
        };

        public static readonly PersistDictionary<EcgDeviceType> SampleDevices = new PersistDictionary<EcgDeviceType>(true)
        {
            {EcgDeviceType.Device_iMAC,"Device_iMAC"},
            {EcgDeviceType.Device_bluetoothDaq,"Device_bluetoothDaq"}
        };

        /// <summary>
        /// Keys 0 to 3 match the keys of LeadModeMap.
        /// </summary>
        public static readonly PersistDictionary<int> LeadModes = new PersistDictionary<int>(true)
        {
            {0, "LINE_EIGHT"},
            {1, "LINE_TWELVE"},
            {2, "LINE_FIFTEEN"},
            {3, "LINE_EIGHTTEEN"}
        };

        /// <summary>
        /// Gives the lead count for each lead mode index: mode 1 gives 12 and mode 3 gives 18.
        /// </summary>
        public static readonly Dictionary<int, int> LeadModeMap = new Dictionary<int, int>()
        {
            {0, 6},
            {1, 12},
            {2, 15},
            {3, 18}
        };

        /// <summary>
        /// Seven entries, with no Tissues.FRANK, although ECG_LT_SYSTEM has text for FRANK.
        /// </summary>
        public static readonly PersistDictionary<Tissues> LeadSystems = new PersistDictionary<Tissues>(true)
        {
  	        { Tissues.STANDARD, "LT_STANDARD" },       //Einthoven
	        { Tissues.PARIES_POSTERIOR, "LT_REVERSE" },
	        { Tissues.RIGHT_THORAX, "LT_RIGHT" },         //Right
	        { Tissues.LEFT_THORAX, "LT_LEFT" },         //Left
	        { Tissues.BETWEEN_RIB, "LT_BETWEEN_RIB" },     //Between Rib
	        { Tissues.NEXT_RIB, "LT_NEXT_RIB" },        //Next Rib
	        { Tissues.CABRERA, "LT_CABRERA" }          //Cabrera
        };

        /// <summary>
        /// Keys run from 0 to 7 with no gaps.
        /// </summary>
        public static readonly PersistDictionary<int> EcgTypes = new PersistDictionary<int>(true)
        {
	        { 0, "STANDARD_LEAD" },				//standard
	        { 1, "STANDARD_VERS_LEAD" },			//standard vers.
	        { 2, "RHYTHM_CABRERA_LEAD" },			//rhythm + cabrera
	        { 3, "RHYTHM_VERS_LEAD" },            //rhythm + vers.
	        { 4, "RHYTHM_RIGHT_LEAD" },			//rhythm + right.
	        { 5, "STANDARD_RIGHT_LEAD" },			//standard + right
	        { 6, "STANDARD_NEXT_RIB_LEAD" },		//standard + next.
	        { 7, "STANDARD_SPEC_LEAD" },			//standard + spec.
        };

        /// <summary>
        /// Some keys differ from their names: "Europeans" maps to "Caucasian" and "Black" to
        /// "African".
        /// </summary>
        public static readonly PersistDictionary<string> Races = new PersistDictionary<string>(true)
        {
	        { "Europeans", "Caucasian" },
	        { "Asian", "Asian" },
	        { "Black", "African" },
	        { "Korean", "Korean" },
	        { "null", "GENERIC" },
        };

        /// <summary>
        /// Keys are floats, so lookups need the exact value; 6.25 and 12.5 are exactly
        /// representable in binary, so the literals match.
        /// </summary>
        public static readonly PersistDictionary<float> PaperSpeeds = new PersistDictionary<float>(true)
        {
	        { 5, "PAPER_SPEED_0" },
	        { 6.25f, "PAPER_SPEED_1" },
	        { 10f, "PAPER_SPEED_2" },
	        { 12.5f, "PAPER_SPEED_3" },
	        { 25f, "PAPER_SPEED_4" },
	        { 50f, "PAPER_SPEED_5" }
        };

        public static readonly PersistDictionary<float> Gains = new PersistDictionary<float>(true)
        {
	        { 2.5f, "AMPLITUDE_0" },
	        { 5f, "AMPLITUDE_1" },
	        { 10f, "AMPLITUDE_2" },
	        { 20f, "AMPLITUDE_3" },
	        { 40f, "AMPLITUDE_4" }
        };

        /// <summary>
        /// Adds 1.25 below the values in Gains and reuses the same names for the other five
        /// entries.
        /// </summary>
        public static readonly PersistDictionary<float> Gains_Plus = new PersistDictionary<float>(true)
        {
	        { 1.25f, "AMPLITUDE_0_Plus" },
	        { 2.5f, "AMPLITUDE_0" },
	        { 5f, "AMPLITUDE_1" },
	        { 10f, "AMPLITUDE_2" },
	        { 20f, "AMPLITUDE_3" },
	        { 40f, "AMPLITUDE_4" }
        };

        /// <summary>
        /// Lead layouts as rows x columns + rhythm strips (CommonFuns.GetLayoutTuple); CommonFuns.GetLayouts
        /// offers 0-5 for twelve leads, 6-9 for eighteen, 10-11 for fifteen and 12 for six.
        /// </summary>
        public static readonly Dictionary<int, string> Layouts = new Dictionary<int, string>()
        {
	        {0, "3x4"},
	        {1, "3x4+1"},
	        {2, "3x4+3"},
	        {3, "6x2"},
	        {4, "6x2+1"},
	        {5, "12x1"},
	        {6, "6x3"},
	        {7, "6x3+1"},
	        {8, "9x2"},
	        {9, "18x1"},
	        {10, "5x3"},
	        {11, "15x1"},
	        {12, "6x1" }
        };

        /// <summary>
        /// Lead names are joined by ", ", and "V1~V6" is a range: entry 3 names twelve leads.
        /// </summary>
        public static readonly Dictionary<int, string> ECG_LT_STANDARD = new Dictionary<int, string>()
        {
	        { 0, "Ⅰ, Ⅱ, Ⅲ" },
	        { 1, "Ⅰ, Ⅱ, Ⅲ, V1" },
	        { 2, "Ⅰ, Ⅱ, Ⅲ, aVR, aVL, aVF" },
	        { 3, "Ⅰ, Ⅱ, Ⅲ, aVR, aVL, aVF, V1~V6" }
        };

        /// <summary>
        /// Each value is a ", "-separated list; splitting FRANK's list gives fifteen names.
        /// </summary>
        public static readonly Dictionary<Tissues, string> ECG_LT_SYSTEM = new Dictionary<Tissues, string>()
        {
  	        { Tissues.STANDARD, "Ⅰ, Ⅱ, Ⅲ, aVR, aVL, aVF, V1, V2, V3, V4, V5, V6" },
	        { Tissues.PARIES_POSTERIOR, "Ⅹ, Y, Z" },
	        { Tissues.RIGHT_THORAX, "Ⅰ, Ⅱ, Ⅲ, V1, V2, V3" },
	        { Tissues.LEFT_THORAX, "V3, V4, V5, V6" },
	        { Tissues.BETWEEN_RIB, "V1, V3, V5, V8, V2, V4, V6, V9" },
	        { Tissues.NEXT_RIB, "V7, V3R, V4R, V5R" },
	        { Tissues.FRANK, "Ⅹ, Y, Z, Ⅰ, Ⅱ, Ⅲ, aVR, aVL, aVF, V1, V2, V3, V4, V5, V6"},
	        { Tissues.CABRERA, "Ⅰ, Ⅲ, aVR, aVL, aVF, Ⅱ" }
        };

        /// <summary>
        /// In each filter table, 0 means "None", no filtering.
        /// </summary>
        public static readonly PersistDictionary<int> ECG_FREQUENCY = new PersistDictionary<int>(true)
        {
  	        { 0, "None" },
	        { 50, "50Hz" },
	        { 60, "60Hz" }
        };

        /// <summary>
        /// 0.01f, 0.05f and 0.3f are not exact in binary, so a key only matches when the same float
        /// value is passed, for example one parsed from the same literal.
        /// </summary>
        public static readonly PersistDictionary<float> ECG_BASELINE = new PersistDictionary<float>(true)
        {
  	        { 0.0f, "None" },
	        { 0.01f, "0.01Hz" },
	        { 0.05f, "0.05Hz" },
	        { 0.3f, "0.3Hz" },
	        { 0.6f, "0.6Hz" }
        };

        public static readonly PersistDictionary<int> ECG_MYOELECTRICITY = new PersistDictionary<int>(true)
        {
  	        { 0, "None" },
	        { 25, "25Hz" },
	        { 35, "35Hz" },
	        { 45, "45Hz" },
	        { 75, "75Hz" },
	        { 100, "100Hz" },
	        { 150, "150Hz" },
	        { 250, "250Hz" },
	        { 350, "350Hz" }
        };

        /// <summary>
        /// All names have a "History." prefix except DICOM, PNG_With_Info and JPG_With_Info.
        /// </summary>
        public static readonly PersistDictionary<EcgFormat> ECG_FORMAT = new PersistDictionary<EcgFormat>(true)
        {
	        { EcgFormat.EcgFormat_PDF, "History.PDF" },
	        { EcgFormat.EcgFormat_PNG, "History.PNG" },
	        { EcgFormat.EcgFormat_JPG, "History.JPG" },
	        { EcgFormat.EcgFormat_XML, "History.XML" },
	        { EcgFormat.EcgFormat_HL7, "History.HL7" },
	        { EcgFormat.EcgFormat_DICOM, "DICOM" },
	        { EcgFormat.EcgFormat_PNG_W, "PNG_With_Info" },
	        { EcgFormat.EcgFormat_JPG_W, "JPG_With_Info" },
	        { EcgFormat.EcgFormat_INI, "History.INI" },
	        { EcgFormat.EcgFormat_JSON, "History.JSON" },
	        { EcgFormat.EcgFormat_XML_NW, "History.XML_NW"   },
	        { EcgFormat.EcgFormat_BMP, "History.BMP" },
	        { EcgFormat.EcgFormat_GIF, "History.GIF" }
        };

        public static readonly PersistDictionary<int> SAMPLE_DURATION = new PersistDictionary<int>(true)
        {
  	        { 10, "Duration_10" },
	        { 20, "Duration_20" },
	        { 30, "Duration_30" },
	        { 40, "Duration_40" },
	        { 50, "Duration_50" },
	        { 60, "Duration_60" },
	        { 120, "Duration_120" },
	        { 180, "Duration_180" },
        };

        /// <summary>
        /// A five-entry subset of SAMPLE_DURATION with the same names.
        /// </summary>
        public static readonly PersistDictionary<int> ADV_SAMPLE_DURATION = new PersistDictionary<int>(true)
        {
  	        { 10, "Duration_10" },
	        { 30, "Duration_30" },
	        { 60, "Duration_60" },
	        { 120, "Duration_120" },
	        { 180, "Duration_180" },
        };

        /// <summary>
        /// 0 disables and 1 enables.
        /// </summary>
        public static readonly PersistDictionary<int> OPEN_SWITCH = new PersistDictionary<int>(true)
        {
  	        { 0, "Switch_Disable" },
	        { 1, "Switch_Enable" },
        };

        public static readonly PersistDictionary<DataCommMode> DATA_COMM_MODE = new PersistDictionary<DataCommMode>(true)
        {
	        { DataCommMode.BLE, "Bluetooth" },
	        { DataCommMode.WIRE, "Wire" },
        };

        /// <summary>
        /// Keys skip 2 to 5, so looking up those values with the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<int, string> PACE_DETECT_MAP = new Dictionary<int, string>()
        {
            {0, "BIT_6_0"},
            {1, "BIT_6_1"},
            {6, "BIT_6_6"},
            {7, "BIT_6_7"},
            {8, "BIT_8_0"},
            {9, "BIT_8_1"},
            {10, "BIT_8_2"},
            {11, "BIT_8_3"}
        };

        // 采集盒串口命令：命令,参数;
        public const string CMD_DATA_COMM_MODE = "#MODE";
        /// <summary>
        /// A full command is the name, a comma, the parameter and the terminator, as in
        /// "#MODE,&lt;param&gt;;".
        /// </summary>
        public const string CMD_PACE_DETECT_CONFIG = "#PACE";
        /// <summary>
        /// Same character as Semicolon.
        /// </summary>
        public const string CMD_TERMINATER = ";";

        /// <summary>
        /// 图片资源目录（相对程序目录）
        /// </summary>
        public const string RES_JPG_PATH = "Resources/images/";
    }
}
