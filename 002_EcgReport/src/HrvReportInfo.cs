/*
 * Holds the values of one heart rate variability report as plain settable properties, adding to
 * what BasicReportInfo carries. Code elsewhere fills these properties and reads them back. Nothing
 * here computes, validates or cross-checks a value, so numeric fields and their string twins (for
 * example ExaminationCategory and ExaminationCategoryStr) can disagree unless the caller keeps
 * them aligned. The System.ComponentModel attributes group the displayed properties into three
 * categories and mark them read-only for display, while the public setters stay writable from
 * code.
 */
using System.ComponentModel;
using Fennemex.Common;

namespace Ecg.Report
{
    /// <summary>
    /// The value 21 equals the number of properties declared inside the 综合参数 region below, from
    /// TotalTime through LFHF_Ratio, so adding or removing one there breaks that match.
    /// </summary>
    [MeasureParaCount(21)]
    public class HrvReportInfo : BasicReportInfo
    {
        /// <summary>
        /// Stored as a bare int with no range check or enum, so any integer is accepted. The
        /// displayed text lives separately in ExaminationCategoryStr and is not derived from this
        /// value.
        /// </summary>
        private int _ExaminationCategory;
        /// <summary>
        /// 检查类型, 检查种类
        /// </summary>
        public int ExaminationCategory
        {
            get { return _ExaminationCategory; }
            set { _ExaminationCategory = value; }
        }

        /// <summary>
        /// Like ExaminationCategory, an unchecked int; nothing here ties it to a particular
        /// category value or to ExaminationCategoryAndItem.
        /// </summary>
        private int _ExaminationItem;
        /// <summary>
        /// 检查项目，检查类型下面的子类型
        /// </summary>
        public int ExaminationItem
        {
            get { return _ExaminationItem; }
            set { _ExaminationItem = value; }
        }

        /// <summary>
        /// Set independently of ExaminationCategory and ExaminationItem. This class does not build
        /// it from them, so it stays null until assigned.
        /// </summary>
        private string _ExaminationCategoryAndItem;
        /// <summary>
        /// 检查类型和检查项目的组合
        /// </summary>
        public string ExaminationCategoryAndItem
        {
            get { return _ExaminationCategoryAndItem; }
            set { _ExaminationCategoryAndItem = value; }
        }

        /// <summary>
        /// 检查时间
        /// </summary>
        private string _ExaminationTimeStr;
        /// <summary>
        /// A string rather than a DateTime, so the time format is whatever the producer wrote, and
        /// no parsing happens on get or set.
        /// </summary>
        public string ExaminationTimeStr
        {
            get { return _ExaminationTimeStr; }
            set { _ExaminationTimeStr = value; }
        }


        /// <summary>
        /// 诊断结果
        /// </summary>
        private string _DiagnosticResult;
        public string DiagnosticResult
        {
            get { return _DiagnosticResult; }
            set { _DiagnosticResult = value; }
        }


        private string _FilePath;
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath
        {
            get { return _FilePath; }
            set { _FilePath = value; }
        }

        /// <summary>
        /// Nullable so that a missing height can be told apart from zero; it is null until a value
        /// is set. The unit is not fixed by this code.
        /// </summary>
        private int? _HeightVal;
        /// <summary>
        /// 身高
        /// </summary>
        public int? HeightVal
        {
            get { return _HeightVal; }
            set { _HeightVal = value; }
        }

        /// <summary>
        /// A double? while HeightVal is an int?, so fractional weights are kept; null means no
        /// weight was set.
        /// </summary>
        private double? _WeightVal;
        /// <summary>
        /// 体重
        /// </summary>
        public double? WeightVal
        {
            get { return _WeightVal; }
            set { _WeightVal = value; }
        }

        /// <summary>
        /// Typed as Tissues, while LeadSystem below is a free string. The two are stored
        /// separately, and this class never converts one into the other.
        /// </summary>
        private Tissues _LeadSystemVal;
        /// <summary>
        /// 导联系统类型
        /// </summary>
        public Tissues LeadSystemVal
        {
            get { return _LeadSystemVal; }
            set { _LeadSystemVal = value; }
        }


        /// <summary>
        /// Compared character by character, the leading tab characters sort ahead of untabbed
        /// names. Three tabs therefore place 文件信息 first, two place 患者信息 second, and the untabbed
        /// 综合参数 comes last. ReadOnly(true) only affects display editing; assignment through the
        /// public setter still works.
        /// </summary>
        private string _ExaminationCategoryStr;
        /// <summary>
        /// 检查类型
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [DisplayName("心电类型")]
        [Category("\t\t\t文件信息")]
        public string ExaminationCategoryStr
        {
            get { return _ExaminationCategoryStr; }
            set { _ExaminationCategoryStr = value; }
        }

        private string _FileTime;
        /// <summary>
        /// 文件时间
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [DisplayName("文件时间")]
        [Category("\t\t\t文件信息")]
        public string FileTime
        {
            get { return _FileTime; }
            set { _FileTime = value; }
        }

        /// <summary>
        /// Kept as a string even though it counts leads, so callers must parse it before doing
        /// arithmetic.
        /// </summary>
        private string _LeadNum;
        /// <summary>
        /// 导联数
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [DisplayName("导联数")]
        [Category("\t\t\t文件信息")]
        public string LeadNum
        {
            get { return _LeadNum; }
            set { _LeadNum = value; }
        }

        private string _AcquisitionDuration;
        /// <summary>
        /// 总时长
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [DisplayName("总时长")]
        [Category("\t\t\t文件信息")]
        public string AcquisitionDuration
        {
            get { return _AcquisitionDuration; }
            set { _AcquisitionDuration = value; }
        }

        private string _LeadSystem;
        /// <summary>
        /// 导联体系
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [DisplayName("导联体系")]
        [Category("\t\t\t文件信息")]
        public string LeadSystem
        {
            get { return _LeadSystem; }
            set { _LeadSystem = value; }
        }

        /// <summary>
        /// Department and BedNo are the only properties marked BrowsableEx(false); every other
        /// attributed property passes true. Their two-tab category falls between 文件信息 and 综合参数 in
        /// name order.
        /// </summary>
        private string _Department;
        /// <summary>
        ///科室
        /// </summary>
        [BrowsableEx(false)]
        [ReadOnly(true)]
        [DisplayName("科室")]
        [Category("\t\t患者信息")]
        public string Department
        {
            get { return _Department; }
            set { _Department = value; }
        }

        private string _BedNo;
        /// <summary>
        /// 床号
        /// </summary>
        [BrowsableEx(false)]
        [ReadOnly(true)]
        [DisplayName("床号")]
        [Category("\t\t患者信息")]
        public string BedNo
        {
            get { return _BedNo; }
            set { _BedNo = value; }
        }

        #region 综合参数

        /// <summary>
        /// Every measurement in this region is a preformatted string, so units, rounding and empty
        /// values are decided by whoever fills them. An unset one is null.
        /// </summary>
        private string _TotalTime;
        /// <summary>
        /// 总时间
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [DisplayName("总时间")]
        [Category("综合参数")]
        public string TotalTime
        {
            get { return _TotalTime; }
            set { _TotalTime = value; }
        }

        private string _TotalBeat;
        /// <summary>
        /// 总心搏数
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [DisplayName("总心搏数")]
        [Category("综合参数")]
        public string TotalBeat
        {
            get { return _TotalBeat; }
            set { _TotalBeat = value; }
        }

        private string _ARR;
        /// <summary>
        /// 平均RR间期
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [DisplayName("平均RR间期")]
        [Category("综合参数")]
        public string ARR
        {
            get { return _ARR; }
            set { _ARR = value; }
        }

        /// <summary>
        /// Properties in this region without a DisplayName attribute fall back to their property
        /// name, so SDANN, SDNN, rMSSD and the rest appear under their identifiers.
        /// </summary>
        private string _SDANN;
        /// <summary>
        /// SDANN
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string SDANN
        {
            get { return _SDANN; }
            set { _SDANN = value; }
        }

        private string _SDNN;
        /// <summary>
        /// SDNN
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string SDNN
        {
            get { return _SDNN; }
            set { _SDNN = value; }
        }

        private string _rMSSD;
        /// <summary>
        /// rMSSD
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string rMSSD
        {
            get { return _rMSSD; }
            set { _rMSSD = value; }
        }

        private string _SDSD;
        /// <summary>
        /// SDSD
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string SDSD
        {
            get { return _SDSD; }
            set { _SDSD = value; }
        }

        /// <summary>
        /// The seven pNN properties step by 10 from pNN10 to pNN70. Each holds its own string, and
        /// none is derived from another here.
        /// </summary>
        private string _pNN10;

        /// <summary>
        /// pNN10
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string pNN10
        {
            get { return _pNN10; }
            set { _pNN10 = value; }
        }

        private string _pNN20;
        /// <summary>
        /// pNN20
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string pNN20
        {
            get { return _pNN20; }
            set { _pNN20 = value; }
        }

        private string _pNN30;
        /// <summary>
        /// pNN30
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string pNN30
        {
            get { return _pNN30; }
            set { _pNN30 = value; }
        }

        private string _pNN40;
        /// <summary>
        /// pNN40
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string pNN40
        {
            get { return _pNN40; }
            set { _pNN40 = value; }
        }

        private string _pNN50;
        /// <summary>
        /// pNN50
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string pNN50
        {
            get { return _pNN50; }
            set { _pNN50 = value; }
        }

        private string _pNN60;
        /// <summary>
        /// pNN60
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string pNN60
        {
            get { return _pNN60; }
            set { _pNN60 = value; }
        }

        private string _pNN70;
        /// <summary>
        /// pNN70
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string pNN70
        {
            get { return _pNN70; }
            set { _pNN70 = value; }
        }

        /// <summary>
        /// TP, VLF, LF and HF are stored independently, so this class does not enforce any sum or
        /// ratio relation among them.
        /// </summary>
        private string _TP;
        /// <summary>
        /// 总功率
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [DisplayName("总功率")]
        [Category("综合参数")]
        public string TP
        {
            get { return _TP; }
            set { _TP = value; }
        }

        private string _VLF;
        /// <summary>
        /// VLF
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string VLF
        {
            get { return _VLF; }
            set { _VLF = value; }
        }

        private string _LF;
        /// <summary>
        /// LF
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string LF
        {
            get { return _LF; }
            set { _LF = value; }
        }

        /// <summary>
        /// LFnorm and HFnorm are not computed from LF and HF here; they are set separately, like
        /// every other value.
        /// </summary>
        private string _LFnorm;
        /// <summary>
        /// LFnorm
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string LFnorm
        {
            get { return _LFnorm; }
            set { _LFnorm = value; }
        }

        private string _HF;
        /// <summary>
        /// HF
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string HF
        {
            get { return _HF; }
            set { _HF = value; }
        }

        private string _HFnorm;
        /// <summary>
        /// HFnorm
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("综合参数")]
        public string HFnorm
        {
            get { return _HFnorm; }
            set { _HFnorm = value; }
        }

        /// <summary>
        /// The DisplayName supplies the slash form, which cannot appear in a C# identifier. The
        /// stored ratio is not recalculated from LF and HF.
        /// </summary>
        private string _LFHF_Ratio;
        /// <summary>
        /// LFHF_Ratio
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [DisplayName("LF/HF")]
        [Category("综合参数")]
        public string LFHF_Ratio
        {
            get { return _LFHF_Ratio; }
            set { _LFHF_Ratio = value; }
        }
        #endregion

        /// <summary>
        /// Carries the structured HRV data alongside the string fields. The class does not copy
        /// values between DataInfo and the string properties, so nothing updates either side when
        /// the other changes.
        /// </summary>
        private HrvJson _DataInfo;
        public HrvJson DataInfo
        {
            get { return _DataInfo; }
            set { _DataInfo = value; }
        }
    }
}
