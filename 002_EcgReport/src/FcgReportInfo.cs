/*
 * Holds one report's data as a property bag on top of BasicReportInfo, where each property only
 * reads or writes its backing field, with no checks or conversions. Coded values such as
 * ExaminationCategory and LeadSystemVal sit beside display strings such as ExaminationCategoryStr
 * and LeadSystem. Nothing here keeps these pairs in step, so callers must set both. Attributes
 * group the string fields into file, patient and filter categories for a property browser.
 */
using System.ComponentModel;
using Fennemex.Common;

namespace Ecg.Report
{
    [MeasureParaCount(6)]
    public class FcgReportInfo : BasicReportInfo
    {
        /// <summary>
        /// 检查类型编码[非null]
        /// </summary>
        private int examinationCategory;
        /// <summary>
        /// A plain int defaults to 0 when never set, so a code of 0 cannot be told apart from an
        /// unset value.
        /// </summary>
        public int ExaminationCategory { get { return examinationCategory; }set { examinationCategory = value; } }
        private int examinationItem;
        /// <summary>
        /// 检查项目编码[非null]
        /// </summary>
        public int ExaminationItem { get { return examinationItem; }set { examinationItem = value; } }
        /// <summary>
        /// This combined text is set separately from the two integer codes above and is never
        /// derived from them here.
        /// </summary>
        private string examinationCategoryAndItem;
        public string ExaminationCategoryAndItem { get { return examinationCategoryAndItem; }set { examinationCategoryAndItem = value; } }
        /// <summary>
        /// The time is kept as text, not DateTime, so its format is whatever the caller writes, and
        /// nothing parses or checks it.
        /// </summary>
        private string examinationTimeStr;
        public string ExaminationTimeStr { get { return examinationTimeStr; }set { examinationTimeStr = value; } }
        private string diagnosticResult;
        public string DiagnosticResult { get { return diagnosticResult; }set { diagnosticResult = value; } }
        /// <summary>
        /// The path is stored as given: the class neither checks that it exists nor opens it.
        /// </summary>
        private string filePath;
        public string FilePath { get { return filePath; }set { filePath = value; } }

        /// <summary>
        /// 身高[null]
        /// </summary>
        private int? heightVal;
        /// <summary>
        /// 身高[null]
        /// </summary>
        public int? HeightVal { get { return heightVal; }set { heightVal = value; } }
        /// <summary>
        /// 体重[null]
        /// </summary>
        private double? weightVal;
        /// <summary>
        /// 体重[null]
        /// </summary>
        public double? WeightVal { get { return weightVal; }set { weightVal = value; } }

        /// <summary>
        /// 导联体系Val[null]
        /// </summary>
        private Tissues leadSystemVal;
        /// <summary>
        /// 导联体系Val[null]
        /// </summary>
        public Tissues LeadSystemVal { get { return leadSystemVal; }set { leadSystemVal = value; } }

        /// <summary>
        /// 文件检查类型
        /// </summary>
        private string examinationCategoryStr;
        /// <summary>
        /// Category names start with tabs because a browser that orders categories by name sorts a
        /// tab before other characters, so three tabs come before two, and two before one.
        /// ReadOnly(true) only blocks editing in such a browser, and code can still call the
        /// setter.
        /// </summary>
        [DisplayName("心电类型")]
        [Category("\t\t\t文件信息")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        /// <summary>
        /// 文件检查类型
        /// </summary>
        public string ExaminationCategoryStr { get { return examinationCategoryStr; }set { examinationCategoryStr = value; } }
        /// <summary>
        /// 文件时间
        /// </summary>
        private string fileTime;
        [BrowsableEx(true)]
        [DisplayName("文件时间")]
        [ReadOnly(true)]
        [Category("\t\t\t文件信息")]
        /// <summary>
        /// 文件时间
        /// </summary>
        public string FileTime { get { return fileTime; }set { fileTime = value; } }
        /// <summary>
        /// 导联数
        /// </summary>
        private string leadNum;
        /// <summary>
        /// The lead count is a string, so it must be parsed before any arithmetic.
        /// </summary>
        [DisplayName("导联数")]
        [Category("\t\t\t文件信息")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        /// <summary>
        /// 导联数
        /// </summary>
        public string LeadNum { get { return leadNum; }set { leadNum = value; } }
        /// <summary>
        /// 时长
        /// </summary>
        private string acquisitionDuration;
        /// <summary>
        /// The duration is also text, and its units and format come from whoever sets it.
        /// </summary>
        [DisplayName("总时长")]
        [Category("\t\t\t文件信息")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        /// <summary>
        /// 时长
        /// </summary>
        public string AcquisitionDuration { get { return acquisitionDuration; }set { acquisitionDuration = value; } }
        /// <summary>
        /// 导联体系
        /// </summary>
        private string leadSystem;
        /// <summary>
        /// This is the display text for the lead system, while LeadSystemVal holds the Tissues
        /// value, and setting one leaves the other unchanged.
        /// </summary>
        [BrowsableEx(true)]
        [Category("\t\t\t文件信息")]
        [ReadOnly(true)]
        [DisplayName("导联体系")]
        /// <summary>
        /// 导联体系
        /// </summary>
        public string LeadSystem { get { return leadSystem; }set { leadSystem = value; } }
        /// <summary>
        /// 科室
        /// </summary>
        private string department;
        /// <summary>
        /// The patient fields carry BrowsableEx(false), while the file and filter fields carry
        /// true, though they still declare a category and display name.
        /// </summary>
        [Category("\t\t患者信息")]
        [DisplayName("科室")]
        [ReadOnly(true)]
        [BrowsableEx(false)]
        /// <summary>
        /// 科室
        /// </summary>
        public string Department { get { return department; }set { department = value; } }
        /// <summary>
        /// 床号
        /// </summary>
        private string bedNo;
        [DisplayName("床号")]
        [Category("\t\t患者信息")]
        [ReadOnly(true)]
        [BrowsableEx(false)]
        /// <summary>
        /// 床号
        /// </summary>
        public string BedNo { get { return bedNo; }set { bedNo = value; } }
        /// <summary>
        /// The filter settings are kept only as display strings, with no numeric cutoff or enabled
        /// flag stored.
        /// </summary>
        private string baseLine;
        [BrowsableEx(true)]
        [Category("\t滤波器")]
        [DisplayName("基线漂移")]
        [ReadOnly(true)]
        public string BaseLine { get { return baseLine; }set { baseLine = value; } }
        private string myoelect;
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [DisplayName("肌电滤波")]
        [Category("\t滤波器")]
        public string Myoelect { get { return myoelect; }set { myoelect = value; } }
        /// <summary>
        /// Like BaseLine and Myoelect, this is read-only in the browser and grouped under the
        /// single-tab filter category.
        /// </summary>
        private string frequency;
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [DisplayName("工频滤波")]
        [Category("\t滤波器")]
        public string Frequency { get { return frequency; }set { frequency = value; } }

        /// <summary>
        /// 心电数据相关信息
        /// </summary>
        private FcgJson dataInfo;
        /// <summary>
        /// 心电数据相关信息
        /// </summary>
        public FcgJson DataInfo { get { return dataInfo; }set { dataInfo = value; } }
    }
}
