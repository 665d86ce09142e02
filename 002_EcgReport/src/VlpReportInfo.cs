/*
 * Stores one report's values in private fields behind get/set properties, with no logic beyond
 * storing them; every value comes from outside and is read back unchanged. The examination, file,
 * patient, filter and measurement values are kept as preformatted strings, so their units and
 * number format are set by whoever fills them in. Attributes from System.ComponentModel give most
 * properties a display name, a read-only flag and a group, so a grouped property viewer can list
 * them under four headings. Properties without these attributes, such as the category and item
 * codes, height, weight and the JSON object, only carry data. No call order is required, because
 * properties do not depend on each other.
 */
using System.ComponentModel;
using Fennemex.Common;

namespace Ecg.Report
{
    [MeasureParaCount(7)]
    public class VlpReportInfo : BasicReportInfo
    {
        /// <summary>
        /// The numeric category and item codes and the combined string below are separate fields,
        /// and nothing in this class builds the string from the codes, so changing a code leaves
        /// the combined text as it was.
        /// </summary>
        private int _ExaminationCategory;//检查类别
        private int _ExaminationItem;//检查项目
        private string _ExaminationCategoryAndItem;//检查类别和项目
        private string _ExaminationTimeStr;//检查时间字符串格式
        private string _DiagnosticResult;//诊断结果
        private string _FilePath;//本地文件路径
        /// <summary>
        /// Height is a whole number and weight a double, and both are nullable, so "not recorded"
        /// can be stored as null rather than as zero.
        /// </summary>
        private int? _HeightVal;//身高 数值
        private double? _WeightVal;//体重
        /// <summary>
        /// This value and the string _LeadSystem are kept apart: setting one never changes the
        /// other, and only the string has display attributes.
        /// </summary>
        private Tissues _LeadSystemVal;
        private string _ExaminationCategoryStr;//检查项目    
        private string _FileTime;//文件时间
        /// <summary>
        /// From here on, file, filter and measurement values are plain strings, so this class does
        /// no arithmetic or range checking on them; a QRS duration, for example, is stored exactly
        /// as the text passed in.
        /// </summary>
        private string _LeadNum; //导联数
        private string _AcquisitionDuration; //总时长
        private string _LeadSystem;//导联体系
        private string _Department;//科室
        private string _BedNo;//床号
        private string _Frequency;//工频字符串
        private string _BaseLine;//基线漂移
        private string _Myoelect;//肌电允许
        private string _usedBeatCount;// "叠加心拍数";
        private string _filterQrsTime;// "滤波后QRS总时限";
        private string _beatCount;// "总心搏数";
        private string _amp_sEnd;// "终末40ms内振幅";
        private string _dur_sEnd;// "低于40uv持续时间";
        private string _noiseLevel;// "噪声电平";
        private string _qrsTime;// "QRS时限";
        /// <summary>
        /// The string measurement fields are never filled from this object inside the class, so the
        /// two can disagree unless the caller keeps them in step.
        /// </summary>
        private VlpJson _dataInfo;

        /// <summary>
        /// 检查类别  根据该值显示左侧列表中的类型。热疗、电针、心电、脑电等
        /// </summary>
        public int ExaminationCategory
        {
            // Any int is accepted, including zero or a negative code; there is no range check, and
            // the property has no display attributes.
            get { return _ExaminationCategory; }
            set { _ExaminationCategory = value; }
        }
        /// <summary>
        /// 检查项目
        /// </summary>
        public int ExaminationItem
        {
            get { return _ExaminationItem; }
            set { _ExaminationItem = value; }
        }

        /// <summary>
        /// 检查项目和类型生成的字符串
        /// </summary>
        public string ExaminationCategoryAndItem
        {
            get { return _ExaminationCategoryAndItem; }
            set
            {
                // String == compares contents, so assigning equal text returns before the store;
                // nothing follows the store, so either path ends with the property reading the
                // same value.
                if (_ExaminationCategoryAndItem == value)
                    return;
                _ExaminationCategoryAndItem = value;
            }
        }
        /// <summary>
        /// 检查时间 字符串格式 包括秒
        /// </summary>
        public string ExaminationTimeStr
        {
            get { return _ExaminationTimeStr; }
            set { _ExaminationTimeStr = value; }
        }

        /// <summary>
        /// 诊断结果
        /// </summary>
        public string DiagnosticResult
        {
            get { return _DiagnosticResult; }
            set { _DiagnosticResult = value; }
        }
        /// <summary>
        /// 本地文件路径
        /// </summary>
        public string FilePath
        {
            get { return _FilePath; }
            set
            {
                if (_FilePath == value)
                    return;
                _FilePath = value;
            }
        }

        /// <summary>
        /// 身高 数值
        /// </summary>
        public int? HeightVal
        {
            // No range check here: null, zero or an implausible height is stored as given.
            get { return _HeightVal; }
            set { _HeightVal = value; }
        }
        /// <summary>
        /// 体重
        /// </summary>
        public double? WeightVal
        {
            get { return _WeightVal; }
            set { _WeightVal = value; }
        }
        /// <summary>
        /// 导联体系. Common.Tissues.Tissue美国导联 Tissues.Japan日本导联。已经过期 现在采用总时长和导联体系。
        /// </summary>
        public Tissues LeadSystemVal
        {
            get { return _LeadSystemVal; }
            set
            {
                // Same early return as the string setters, but here equality is whatever == means
                // for Tissues.
                if (_LeadSystemVal == value)
                    return;
                _LeadSystemVal = value;
            }
        }


        /// <summary>
        /// 检查类型字符串 心电心率
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("\t\t\t文件信息")]
        [DisplayName("心电类型")]
        public string ExaminationCategoryStr
        {
            // The Category above starts with three tab characters, which do not show in the label
            // but do affect sorting. Under an ordinal sort by name, three tabs put this group
            // ahead of the two-tab patient group, the one-tab filter group and the untabbed
            // measurement group. Editing the tabs therefore reorders the groups.
            get { return _ExaminationCategoryStr; }
            set
            {
                // ReadOnly(true) only tells a property viewer not to offer editing; code can still
                // call this setter and change the value.
                if (_ExaminationCategoryStr == value)
                    return;
                _ExaminationCategoryStr = value;
            }
        }
        /// <summary>
        /// 文件时间. 格式 2018-10-21 17:26:57
        /// </summary>
        [BrowsableEx(true)]
        [DisplayName("文件时间")]
        [ReadOnly(true)]
        [Category("\t\t\t文件信息")]
        public string FileTime
        {
            get { return _FileTime; }
            set
            {
                if (_FileTime == value)
                    return;
                _FileTime = value;
            }
        }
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
            set
            {
                if (_LeadNum == value)
                    return;
                _LeadNum = value;
            }
        }
        /// <summary>
        /// 分析时长
        /// </summary>
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [Category("\t\t\t文件信息")]
        [DisplayName("总时长")]
        public string AcquisitionDuration
        {
            get { return _AcquisitionDuration; }
            set
            {
                if (_AcquisitionDuration == value)
                    return;
                _AcquisitionDuration = value;
            }
        }
        /// <summary>
        /// 导联体系 常规12导联
        /// </summary>
        [ReadOnly(true)]
        [DisplayName("导联体系")]
        [Category("\t\t\t文件信息")]
        [BrowsableEx(true)]
        public string LeadSystem
        {
            get { return _LeadSystem; }
            set
            {
                if (_LeadSystem == value)
                    return;
                _LeadSystem = value;
            }
        }
        /// <summary>
        /// 科室 患者信息
        /// </summary>
        [BrowsableEx(false)]
        [DisplayName("科室")]
        [Category("\t\t患者信息")]
        [ReadOnly(true)]
        public string Department
        {
            // This property and BedNo carry BrowsableEx(false) where the others carry true, but
            // they keep the same read-only flag and the two-tab patient category.
            get { return _Department; }
            set
            {
                if (_Department == value)
                    return;
                _Department = value;
            }
        }

        /// <summary>
        /// 床号 
        /// </summary>
        [ReadOnly(true)]
        [BrowsableEx(false)]
        [Category("\t\t患者信息")]
        [DisplayName("床号")]
        public string BedNo
        {
            get { return _BedNo; }
            set
            {
                if (_BedNo == value)
                    return;
                _BedNo = value;
            }
        }

        /// <summary>
        /// 工频
        /// </summary>
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [DisplayName("工频")]
        [Category("\t滤波信息")]
        public string Frequency
        {
            // One leading tab places the filter group after the file and patient groups and before
            // the untabbed measurement group.
            get { return _Frequency; }
            set
            {
                if (_Frequency == value)
                    return;
                _Frequency = value;
            }
        }

        /// <summary>
        /// 基线漂移
        /// </summary>
        [DisplayName("基线漂移")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [Category("\t滤波信息")]
        public string BaseLine
        {
            get { return _BaseLine; }
            set
            {
                if (_BaseLine == value)
                    return;
                _BaseLine = value;
            }
        }

        /// <summary>
        /// 肌电
        /// </summary>
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [Category("\t滤波信息")]
        [DisplayName("肌电")]
        public string Myoelect
        {
            get { return _Myoelect; }
            set
            {
                if (_Myoelect == value)
                    return;
                _Myoelect = value;
            }
        }


        /// <summary>
        /// usedBeatCount 叠加心拍数
        /// </summary>
        [ReadOnly(true)]
        [DisplayName("叠加心拍数")]
        [Category("心室晚电位")]
        [BrowsableEx(true)]
        public string usedBeatCount
        {
            // This group's category name has no leading tab, so under the ordering set by the tabs
            // it sorts after every other group.
            get { return _usedBeatCount; }
            set
            {
                if (_usedBeatCount == value)
                    return;
                _usedBeatCount = value;
            }
        }

        /// <summary>
        /// filterQrsTime 滤波后QRS总时限
        /// </summary>
        [DisplayName("滤波后QRS总时限")]
        [ReadOnly(true)]
        [Category("心室晚电位")]
        [BrowsableEx(true)]
        public string filterQrsTime
        {
            get { return _filterQrsTime; }
            set
            {
                if (_filterQrsTime == value)
                    return;
                _filterQrsTime = value;
            }
        }


        /// <summary>
        /// beatCount 总心搏数
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [DisplayName("总心搏数")]
        [Category("心室晚电位")]
        public string beatCount
        {
            get { return _beatCount; }
            set
            {
                if (_beatCount == value)
                    return;
                _beatCount = value;
            }
        }

        /// <summary>
        /// amp_sEnd 终末40ms内振幅
        /// </summary>
        [DisplayName("终末40ms内振幅")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("心室晚电位")]
        public string amp_sEnd
        {
            // The 40 ms in the display name is only label text; the stored string is never
            // compared with or converted against it.
            get { return _amp_sEnd; }
            set
            {
                if (_amp_sEnd == value)
                    return;
                _amp_sEnd = value;
            }
        }

        /// <summary>
        /// dur_sEnd 低于40uv持续时间
        /// </summary>
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [DisplayName("低于40uv持续时间")]
        [Category("心室晚电位")]
        public string dur_sEnd
        {
            // As with the amplitude, the 40 uV threshold appears only in the label, and whatever
            // duration text is assigned is kept as given.
            get { return _dur_sEnd; }
            set
            {
                if (_dur_sEnd == value)
                    return;
                _dur_sEnd = value;
            }
        }

        /// <summary>
        /// noiseLevel 噪声电平
        /// </summary>
        [Category("心室晚电位")]
        [DisplayName("噪声电平")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        public string noiseLevel
        {
            get { return _noiseLevel; }
            set
            {
                if (_noiseLevel == value)
                    return;
                _noiseLevel = value;
            }
        }

        /// <summary>
        /// qrsTime QRS时限
        /// </summary>
        [Category("心室晚电位")]
        [DisplayName("QRS时限")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        public string qrsTime
        {
            get { return _qrsTime; }
            set
            {
                if (_qrsTime == value)
                    return;
                _qrsTime = value;
            }
        }
        /// <summary>
        /// 数据库中的json
        /// </summary>
        public VlpJson DataInfo
        {
            // The setter stores what it is given with no equality check and no attributes, so a
            // null assignment is kept, and later reads return null until it is set again.
            get { return _dataInfo; }
            set { _dataInfo = value; }
        }

    }
}
