/*
 * Holds the data of one rhythm ECG report as plain fields behind get/set properties, with no
 * logic, validation or derived values. Callers fill each property and read it back, and nothing
 * inside the class computes one property from another. Pairs such as ExaminationCategory and
 * ExaminationCategoryStr, or LeadSystemVal and LeadSystem, are separate fields that whoever sets
 * them must keep in step. The System.ComponentModel attributes sort the display properties into
 * captioned categories and mark them read-only for a property grid, while the first region's
 * properties carry none of these attributes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Utilities;
using Fennemex.Component;
namespace Ecg.Report
{
    /// <summary>
    /// The argument 8 equals the number of display properties in the 综合参数 region below, TotalTime
    /// through AvgRR.
    /// </summary>
    [MeasureParaCount(8)]
    public class RhythmReportInfo : BasicReportInfo
    {
        #region 心电高级属性

        /// <summary>
        /// Numeric category code; setting it does not touch ExaminationCategoryStr, which is stored
        /// on its own.
        /// </summary>
        private int examinationCategory;
        public int ExaminationCategory
        {
            get { return examinationCategory; }
            set { examinationCategory = value; }
        }

        private int examinationItem;
        public int ExaminationItem
        {
            get { return examinationItem; }
            set { examinationItem = value; }
        }
        /// <summary>
        /// Stored as given, not built from ExaminationCategory and ExaminationItem, so it can
        /// disagree with them unless callers set all three together.
        /// </summary>
        private string examinationCategoryAndItem;
        public string ExaminationCategoryAndItem
        {
            get { return examinationCategoryAndItem; }
            set { examinationCategoryAndItem = value; }
        }
        /// <summary>
        /// Held as text, so its format is whatever the caller wrote; it is not linked to FileTime.
        /// </summary>
        private string examinationTimeStr;
        public string ExaminationTimeStr
        {
            get { return examinationTimeStr; }
            set { examinationTimeStr = value; }
        }
        private string diagnosticResult;
        public string DiagnosticResult
        {
            get { return diagnosticResult; }
            set { diagnosticResult = value; }
        }
        /// <summary>
        /// Only stored; nothing here checks that the path exists or is well formed.
        /// </summary>
        private string filePath;
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }
        /// <summary>
        /// Null means no height was supplied; height takes whole numbers while WeightVal allows
        /// fractions.
        /// </summary>
        private int? heightVal;
        public int? HeightVal
        {
            get { return heightVal; }
            set { heightVal = value; }
        }
        private double? weightVal;
        public double? WeightVal
        {
            get { return weightVal; }
            set { weightVal = value; }
        }

        /// <summary>
        /// Typed lead-system value; the string LeadSystem shown in the grid is kept apart and is
        /// not derived from it.
        /// </summary>
        private Tissues leadSystemVal;
        public Tissues LeadSystemVal
        {
            get { return leadSystemVal; }
            set { leadSystemVal = value; }
        }


        #endregion
        #region 文件信息

        private string examinationCategoryStr;
        /// <summary>
        /// 心电类型
        /// </summary>
        [ReadOnly(true)]
        [DisplayName("心电类型")]
        [BrowsableEx(true)]
        [Category("\t\t\t文件信息")]
        public string ExaminationCategoryStr
        {
            get { return examinationCategoryStr; }
            set { examinationCategoryStr = value; }
        }
        private string fileTime;
        /// <summary>
        /// ReadOnly(true) only blocks editing in a property grid; the setter still works from code.
        /// </summary>
        [ReadOnly(true)]
        [DisplayName("文件时间")]
        [BrowsableEx(true)]
        [Category("\t\t\t文件信息")]
        public string FileTime
        {
            get { return fileTime; }
            set { fileTime = value; }
        }

        /// <summary>
        /// The lead count is kept as text, so any number formatting is done by the caller.
        /// </summary>
        private string leadNum;
        /// <summary>
        /// 导联数
        /// </summary>
        [ReadOnly(true)]
        [DisplayName("导联数")]
        [BrowsableEx(true)]
        [Category("\t\t\t文件信息")]
        public string LeadNum
        {
            get { return leadNum; }
            set { leadNum = value; }
        }

        /// <summary>
        /// Separate from TotalTime in the summary region; neither value is filled from the other.
        /// </summary>
        private string acquisitionDuration;
        /// <summary>
        /// 总采集时长
        /// </summary>
        [ReadOnly(true)]
        [DisplayName("总时长")]
        [BrowsableEx(true)]
        [Category("\t\t\t文件信息")]
        public string AcquisitionDuration
        {
            get { return acquisitionDuration; }
            set { acquisitionDuration = value; }
        }

        private string leadSystem;
        [ReadOnly(true)]
        [DisplayName("导联体系")]
        [BrowsableEx(true)]
        [Category("\t\t\t文件信息")]
        public string LeadSystem
        {
            get { return leadSystem; }
            set { leadSystem = value; }
        }
        #endregion

        #region 患者信息

        private string department;
        /// <summary>
        /// Category names start with a falling number of tab characters, three for file
        /// information, two here, one for filters and none for the summary, so a grid that sorts
        /// categories by name lists them in that order, because a tab sorts before any letter.
        /// </summary>
        [ReadOnly(true)]

        [DisplayName("科室")]
        [BrowsableEx(false)]
        [Category("\t\t患者信息")]
        public string Department
        {
            get { return department; }
            set { department = value; }
        }
        private string bedNo;
        [ReadOnly(true)]

        [DisplayName("床号")]
        [BrowsableEx(false)]
        [Category("\t\t患者信息")]
        public string BedNo
        {
            get { return bedNo; }
            set { bedNo = value; }
        }

        #endregion

        #region 滤波器

        private string baseLine;
        [ReadOnly(true)]

        [DisplayName("基线漂移")]
        [BrowsableEx(true)]
        [Category("\t滤波器")]
        public string BaseLine
        {
            get { return baseLine; }
            set { baseLine = value; }
        }

        private string myoelect;
        [ReadOnly(true)]

        [DisplayName("肌电滤波")]
        [BrowsableEx(true)]
        [Category("\t滤波器")]
        public string Myoelect
        {
            get { return myoelect; }
            set { myoelect = value; }
        }

        private string frequency;
        [ReadOnly(true)]

        [DisplayName("工频滤波")]
        [BrowsableEx(true)]
        [Category("\t滤波器")]
        public string Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }
        #endregion

        #region 综合参数

        private string totalTime;
      

        [ReadOnly(true)]

        [DisplayName("测试时间")]
        [BrowsableEx(true)]
        [Category("综合参数")]
        public string TotalTime
        {
            get { return totalTime; }
            set { totalTime = value; }
        }
        /// <summary>
        /// Given as text and not counted from RRList, so it can differ from RRList.Count if callers
        /// do not keep them in step.
        /// </summary>
        private string rrCount;
      

        [ReadOnly(true)]

        [DisplayName("R-R数")]
        [BrowsableEx(true)]
        [Category("综合参数")]
        public string RRCount
        {
            get { return rrCount; }
            set { rrCount = value; }
        }
        /// <summary>
        /// Heart rate as text; it is not worked out here from AvgRR or RRList.
        /// </summary>
        private string hr;
        [ReadOnly(true)]

        [DisplayName("HR")]
        [BrowsableEx(true)]
        [Category("综合参数")]
        public string HR
        {
            get { return hr; }
            set { hr = value; }
        }
        private string maxRR;
        [ReadOnly(true)]

        [DisplayName("最大R-R")]
        [BrowsableEx(true)]
        [Category("综合参数")]
        public string MaxRR
        {
            get { return maxRR; }
            set { maxRR = value; }
        }
        private string minRR;
        [ReadOnly(true)]

        [DisplayName("最小R-R")]
        [BrowsableEx(true)]
        [Category("综合参数")]
        public string MinRR
        {
            get { return minRR; }
            set { minRR = value; }
        }
        private string sd;
        [ReadOnly(true)]

        [DisplayName("标准差")]
        [BrowsableEx(true)]
        [Category("综合参数")]
        public string SD
        {
            get { return sd; }
            set { sd = value; }
        }
        /// <summary>
        /// Like SD, this arrives as finished text; no statistic in this region is calculated from
        /// RRList.
        /// </summary>
        private string cv;
        [ReadOnly(true)]

        [DisplayName("变动系数")]
        [BrowsableEx(true)]
        [Category("综合参数")]
        public string CV
        {
            get { return cv; }
            set { cv = value; }
        }
        private string avgRR;
        [ReadOnly(true)]

        [DisplayName("平均R-R")]
        [BrowsableEx(true)]
        [Category("综合参数")]
        public string AvgRR
        {
            get { return avgRR; }
            set { avgRR = value; }
        }
        /// <summary>
        /// The setter stores the caller's List instance itself, so later changes through either
        /// reference are seen by both; the field stays null until set.
        /// </summary>
        private List<int> rr_List;
        /// <summary>
        /// 保存R-R间期值
        /// </summary>
        public List<int> RRList
        {
            get { return rr_List; }
            set { rr_List = value; }
        }

        #endregion
    }
}
