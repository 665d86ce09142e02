/*
 * Describes one report's file details, filter settings and measured values as string properties
 * tagged with System.ComponentModel attributes, so a viewer that reads those attributes, such as a
 * property grid, can show them grouped, labelled and read-only. It extends BasicReportInfo, and
 * next to the display strings it keeps the underlying VcgJson record in DataInfo, which has no
 * display attributes. Every value is stored as already formatted text; nothing here converts or
 * checks it.
 */
using System.ComponentModel;
using Fennemex.Common;

namespace Ecg.Report
{
    /// <summary>
    /// The 11 passed here equals the number of properties placed in the 综合参数 category below, HR
    /// through STTMaxA.
    /// </summary>
    [MeasureParaCount(11)]
    public class VcgReportInfo : BasicReportInfo
    {
        #region EEG_Info
        private string _examinationCategoryStr;
        /// <summary>
        /// The category names start with tab characters: three for the file group, one for the
        /// filter group, none for 综合参数. A property grid sorts categories by string and a tab sorts
        /// before printable characters, so more tabs put a group higher; each category string must
        /// be repeated exactly, tabs included, or the property lands in a separate group.
        /// </summary>
        [DisplayName("心电类型")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [Category("\t\t\t文件信息")]
        public string ExaminationCategoryStr
        {
            get { return _examinationCategoryStr; }
            set { _examinationCategoryStr = value; }
        }



        private string _examinationItemStr;
        #region EEG
        /// <summary>
        /// ReadOnly(true) only tells the viewer not to let users edit; the setter stays public and
        /// code can still assign it.
        /// </summary>
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [DisplayName("导联模式")]
        [Category("\t\t\t文件信息")]
        public string ExaminationItemStr
        {
            get { return _examinationItemStr; }
            set { _examinationItemStr = value; }
        }

        private string _leadSystem;

        [ReadOnly(true)]
        [BrowsableEx(true)]
        [DisplayName("导联体系")]
        [Category("\t\t\t文件信息")]
        public string LeadSystem
        {
            get { return _leadSystem; }
            set { _leadSystem = value; }
        }
        private string _fileTime;
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [Category("\t\t\t文件信息")]
        [DisplayName("文件时间")]
        public string FileTime
        {
            get { return _fileTime; }
            set { _fileTime = value; }
        }

        private string _acquisitionDuration;
        [DisplayName("采集时长")]
        [ReadOnly(true)]
        [Category("\t\t\t文件信息")]
        [BrowsableEx(true)]
        public string AcquisitionDuration
        {
            get { return _acquisitionDuration; }
            set { _acquisitionDuration = value; }
        }


        private string _frequency;
        /// <summary>
        /// A single tab places this filter group after the three-tab file group and before 综合参数.
        /// </summary>
        [ReadOnly(true)]
        [DisplayName("工频")]
        [Category("\t滤波信息")]
        [BrowsableEx(true)]
        public string Frequency
        {
            get { return _frequency; }
            set { _frequency = value; }
        }

        private string _baseLine;
        [DisplayName("基线漂移")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [Category("\t滤波信息")]
        public string BaseLine
        {
            get { return _baseLine; }
            set { _baseLine = value; }
        }

        private string _myoelect;
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [Category("\t滤波信息")]
        [DisplayName("肌电")]
        public string Myoelect
        {
            get { return _myoelect; }
            set { _myoelect = value; }
        }


        private string _hr;
        /// <summary>
        /// HR, PR, QRS, QT and QTC have no DisplayName, so the viewer labels them with the property
        /// names as written.
        /// </summary>
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [Category("综合参数")]
        public string HR
        {
            get { return _hr; }
            set { _hr = value; }
        }

        private string _pr;

        [ReadOnly(true)]
        [BrowsableEx(true)]
        [Category("综合参数")]
        public string PR
        {
            get { return _pr; }
            set { _pr = value; }
        }

        private string _qrs;
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [Category("综合参数")]
        public string QRS
        {
            get { return _qrs; }
            set { _qrs = value; }
        }

        private string _qt;
        
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [Category("综合参数")]
        public string QT
        {
            get { return _qt; }
            set { _qt = value; }
        }

        private string _qtc;
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [Category("综合参数")]
        public string QTC
        {
            get { return _qtc; }
            set { _qtc = value; }
        }

        private string _pRt;
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [Category("综合参数")]
        [DisplayName("P环运行时间")]
        public string PRt
        {
            get { return _pRt; }
            set { _pRt = value; }
        }

        private string _pMaxA;
        [Category("综合参数")]
        [DisplayName("P环最大振幅")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        public string PMaxA
        {
            get { return _pMaxA; }
            set { _pMaxA = value; }
        }

        private string _qrsRt;
        [BrowsableEx(true)]
        [ReadOnly(true)]
        [DisplayName("QRS环运行时间")]
        [Category("综合参数")]
        public string QRSRt
        {
            get { return _qrsRt; }
            set { _qrsRt = value; }
        }

        private string _qrsMaxA;
        [BrowsableEx(true)]
        [Category("综合参数")]
        [DisplayName("QRS环最大振幅")]
        [ReadOnly(true)]
        public string QRSMaxA
        {
            get { return _qrsMaxA; }
            set { _qrsMaxA = value; }
        }

        private string _sttRt;
        [BrowsableEx(true)]
        [DisplayName("ST-T环运行时间")]
        [Category("综合参数")]
        [ReadOnly(true)]
        public string STTRt
        {
            get { return _sttRt; }
            set { _sttRt = value; }
        }

        private string _sttMaxA;
        [ReadOnly(true)]
        [BrowsableEx(true)]
        [Category("综合参数")]
        [DisplayName("ST-T环最大振幅")]
        public string STTMaxA
        {
            get { return _sttMaxA; }
            set { _sttMaxA = value; }
        }

        #endregion
        #endregion

        /// <summary>
        /// Leaves every field declared here null, DataInfo included, until callers assign them.
        /// </summary>
        public VcgReportInfo()
        {
            
        }
        /// <summary>
        /// DataInfo carries the raw VcgJson numbers and lists next to the formatted strings above;
        /// nothing here derives one from the other, so setting one leaves the other unchanged.
        /// </summary>
        private VcgJson _dataInfo;
        public VcgJson DataInfo
        {
            get { return _dataInfo; }
            set { _dataInfo = value; }
        }
    }
}
