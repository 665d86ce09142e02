/*
 * Holds one examination report's values on top of BasicReportInfo. It keeps raw values, such as
 * the numeric examination category and item, the nullable RV5 and SV1 values and an integer
 * duration, next to display strings that are marked read-only and grouped into three named
 * categories for a property view. Most properties are plain field-backed get/set pairs with no
 * validation or conversion, so callers keep raw and display values in step themselves.
 * AcquisitionDuration is computed on each read from AcquisitionDurationVal, and Rv5sv1Ratio is the
 * only setter that calls OnPropertyChanged.
 */
using System;
using System.ComponentModel;
using Fennemex.Utilities;

namespace Fennemex.Common
{
    [MeasureParaCount(8)]
    public class PropertyReportInfo : BasicReportInfo
    {
        /// <summary>住院号</summary>
        public string AdNum { get; set; }

        /// <summary>采集技师</summary>
        public string AcquisitionTech { get; set; } = string.Empty;

        /// <summary>
        /// The numeric category and item carry no attributes, unlike their Str counterparts, and
        /// nothing in this class derives one from the other, so setting ExaminationCategory leaves
        /// ExaminationCategoryStr unchanged.
        /// </summary>
        private int _ExaminationCategory;

        public int ExaminationCategory
        {
            get { return this._ExaminationCategory; }
            set { this._ExaminationCategory = value; }
        }

        private int _ExaminationItem;

        public int ExaminationItem
        {
            get { return this._ExaminationItem; }
            set { this._ExaminationItem = value; }
        }

        private string _ExaminationCategoryAndItem;

        public string ExaminationCategoryAndItem
        {
            get { return this._ExaminationCategoryAndItem; }
            set { this._ExaminationCategoryAndItem = value; }
        }

        private string _ExaminationTimeStr;

        public string ExaminationTimeStr
        {
            get { return this._ExaminationTimeStr; }
            set { this._ExaminationTimeStr = value; }
        }

        private string _DiagnosticResult;

        public string DiagnosticResult
        {
            get { return this._DiagnosticResult; }
            set { this._DiagnosticResult = value; }
        }

        private string _FilePath;

        public string FilePath
        {
            get { return this._FilePath; }
            set { this._FilePath = value; }
        }

        private Tissues _LeadSystemVal;

        public Tissues LeadSystemVal
        {
            get { return this._LeadSystemVal; }
            set { this._LeadSystemVal = value; }
        }

        /// <summary>
        /// Whole-number duration that AcquisitionDuration reads on every access, so changing it
        /// changes that display string with no further call.
        /// </summary>
        private int _AcquisitionDurationVal;

        public int AcquisitionDurationVal
        {
            get { return this._AcquisitionDurationVal; }
            set { this._AcquisitionDurationVal = value; }
        }

        /// <summary>
        /// P and RR are stored as strings, unlike RV5 and SV1, so any number formatting has to
        /// happen before they are assigned.
        /// </summary>
        private string _P;

        public string P
        {
            get { return this._P; }
            set { this._P = value; }
        }


        private string _RR;

        public string RR
        {
            get { return this._RR; }
            set { this._RR = value; }
        }


        /// <summary>
        /// Nullable so that a missing value stays null instead of reading as 0; Rv5sv1Ratio and
        /// Rv5sv1Plus are separate strings and are not recomputed when RV5 or SV1 change.
        /// </summary>
        private Double? _RV5;

        public Double? RV5
        {
            get { return this._RV5; }
            set { this._RV5 = value; }
        }

        private Double? _SV1;

        public Double? SV1
        {
            get { return this._SV1; }
            set { this._SV1 = value; }
        }

        private string _ExaminationCategoryStr;

        /// <summary>
        /// ReadOnly(true) stops the value being edited in a property view, while the setter stays
        /// usable from code. The category name starts with three tab characters, and where
        /// categories are sorted by name tabs sort ahead of visible characters, so this file group
        /// lists before the one-tab filter group and the untabbed diagnostic group.
        /// </summary>
        [ReadOnly(true)] 
        [BrowsableEx(true)] 
        [DisplayName("心电类型")]
        [Category("\t\t\t文件信息")]
        public string ExaminationCategoryStr
        {
            get { return this._ExaminationCategoryStr; }
            set { this._ExaminationCategoryStr = value; }
        }

        private string _ExaminationItemStr;

        [ReadOnly(true)]
        [ BrowsableEx(true)]
        [DisplayName("导联模式")]
        [Category("\t\t\t文件信息")]
        public string ExaminationItemStr
        {
            get { return this._ExaminationItemStr; }
            set { this._ExaminationItemStr = value; }
        }

        private string _LeadSystem;

        [ReadOnly(true)]
        [ BrowsableEx(true)] 
        [DisplayName("导联体系")]
        [Category("\t\t\t文件信息")]
        public string LeadSystem
        {
            get { return this._LeadSystem; }
            set { this._LeadSystem = value; }
        }

        private string _FileTime;

        [ReadOnly(true)]
        [ BrowsableEx(true)]
        [DisplayName("文件时间")]
        [Category("\t\t\t文件信息")]
        public string FileTime
        {
            get { return this._FileTime; }
            set { this._FileTime = value; }
        }

        /// <summary>采集时长</summary>
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [ DisplayName("采集时长")]
        [Category("\t\t\t文件信息")]
        public string AcquisitionDuration
        {
            // Computed on every read and has no setter: the integer is joined to whatever
            // CommonValues.Langs returns for the key 秒, with no space between them, so
            // AcquisitionDurationVal 10 gives "10" followed directly by that localized text.
            get
            {
                return AcquisitionDurationVal
                       + CommonValues.Langs["秒"];
            }
        }

        private string _Frequency;

        /// <summary>
        /// One leading tab places the filter group between the three-tab file group and the
        /// untabbed diagnostic group when categories are sorted by name.
        /// </summary>
        [BrowsableEx(true)]
        [ DisplayName("工频")]
        [ReadOnly(true)]
        [Category("\t滤波信息")]
        public string Frequency
        {
            get { return this._Frequency; }
            set { this._Frequency = value; }
        }

        private string _BaseLine;

        [Category("\t滤波信息")]
        [ReadOnly(true)]
        [ BrowsableEx(true)]
        [DisplayName("基线漂移")]
        public string BaseLine
        {
            get { return this._BaseLine; }
            set { this._BaseLine = value; }
        }

        private string _Myoelect;

        [ReadOnly(true)]
        [ BrowsableEx(true)] 
        [DisplayName("肌电")]
        [Category("\t滤波信息")]
        public string Myoelect
        {
            get { return this._Myoelect; }
            set { this._Myoelect = value; }
        }

        private string _HR;

        /// <summary>
        /// Having no leading tab, the diagnostic-parameter group sorts after both tabbed groups.
        /// </summary>
        [ReadOnly(true)]
        [ DisplayName("HR")]
        [BrowsableEx(true)] 
        [Category("诊断参数")]
        public string HR
        {
            get { return this._HR; }
            set { this._HR = value; }
        }

        private string _PR;

        [ReadOnly(true)]
        [ BrowsableEx(true)]
        [DisplayName("PR")]
        [Category("诊断参数")]
        public string PR
        {
            get { return this._PR; }
            set { this._PR = value; }
        }

        private string _QRS;

        [ReadOnly(true)]
        [ BrowsableEx(true)]
        [DisplayName("QRS")]
        [Category("诊断参数")]
        public string QRS
        {
            get { return this._QRS; }
            set { this._QRS = value; }
        }

        private string _QtqtcRatio;

        [ReadOnly(true)]
        [ BrowsableEx(true)] 
        [DisplayName("QT/QTC")]
        [Category("诊断参数")]
        public string QtqtcRatio
        {
            get { return this._QtqtcRatio; }
            set { this._QtqtcRatio = value; }
        }

        private string _PqrstRatio;

        [ReadOnly(true)]
        [ BrowsableEx(true)] 
        [DisplayName("P/QRS/T")]
        [Category("诊断参数")]
        public string PqrstRatio
        {
            get { return this._PqrstRatio; }
            set { this._PqrstRatio = value; }
        }


        private string rv5sv1Ratio;

        [ReadOnly(true)]
        [ BrowsableEx(true)] 
        [DisplayName("RV5/SV1")]
        [Category("诊断参数")]
        public string Rv5sv1Ratio
        {
            get { return this.rv5sv1Ratio; }
            // This is the only setter in the class that calls OnPropertyChanged, and it passes the
            // property name as a string; assigning any other property here, Rv5sv1Plus included,
            // makes no such call.
            set { this.rv5sv1Ratio = value; OnPropertyChanged("Rv5sv1Ratio"); }
        }

        private string _Rv5sv1Plus;

        [ReadOnly(true)]
        [ BrowsableEx(true)]
        [DisplayName("RV5+SV1")]
        [Category("诊断参数")]
        public string Rv5sv1Plus
        {
            get { return this._Rv5sv1Plus; }
            set { this._Rv5sv1Plus = value; }
        }
    }
}
