/*
 * Holds the text of one QTd measurement report as properties that a PropertyGrid-style view can
 * show under three categories: file details, filter settings, and combined QT parameters. Every
 * value is a string, apart from two integer lists of Q and T wave positions. Callers fill the
 * object through the public setters after construction. The getters and setters only store and
 * return fields, with no checks or conversion in this class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Fennemex.Common;

namespace Ecg.Report
{
    /// <summary>
    /// Qtd测量的测量参数报告
    /// </summary>
    [MeasureParaCount(13)]
    public class QtdReportInfo : BasicReportInfo
    {
        #region 成员字段
        /// <summary>
        /// Every field stays null until its setter is called, because the constructor assigns none
        /// of them. Readers of the report must therefore expect null text for any value that was
        /// never filled in.
        /// </summary>
        private string exCategoryStr;  //ExaminationCategoryStr
        private string exItemStr;  //ExaminationItemStr
        private String leadSystem;  //导联体系
        private String fileTime;  //文件时间
        private String acquisitionDuration;  //采集时长
        private string frequency;  //工频信息
        private string baseLine;  //基线漂移
        private string myoelect;  //肌电信息
        private string rr; //RR（平均）
        private string qTmax; //QTmax（秒）
        private string qTmin; //QTmin（秒）
        private string qTd; //QTd（秒）
        private string qTcmax; //QTcmax（秒）
        private string qTcmin; //QTcmin（秒）
        private string qTcd; //QTcd（秒）
        private string qTdr; //QTdr（%）
        private string adQTd; //ADQTd（秒）
        private string sdqt; //SDQT
        private string cqTd; //CQTd（秒）
        private string sdqTc; //SDQTC
        private string cQTcd; //CQTcd（秒）
        /// <summary>
        /// The QPos and TPos setters store the list reference they are given, not a copy. Later
        /// changes the caller makes to that list will show through here, and a null list stays
        /// null.
        /// </summary>
        private List<int> qPos; //Q波位置,偏移R波绝对值
        private List<int> tPos; //T波位置，偏移R波绝对值
        #endregion

        #region 公共属性
        /// <summary>
        /// A PropertyGrid sorts categories by name. The three leading tab characters sort before
        /// one tab or none, so this file group is listed first. Changing the number of tabs changes
        /// where the group appears.
        /// </summary>
        [DisplayName("心电类型")]
        [Category("\t\t\t文件信息")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        public String ExaminationCategoryStr
        {
            get { return this.exCategoryStr; }
            set { this.exCategoryStr = value; }
        }

        [DisplayName("导联模式")]
        [Category("\t\t\t文件信息")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        public String ExaminationItemStr
        {
            get { return this.exItemStr; }
            set { this.exItemStr = value; }
        }

        [DisplayName("导联体系")]
        [Category("\t\t\t文件信息")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        public String LeadSystem
        {
            get { return this.leadSystem; }
            set { this.leadSystem = value; }
        }

        [DisplayName("文件时间")]
        [Category("\t\t\t文件信息")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        public String FileTime
        {
            get { return this.fileTime; }
            set { this.fileTime = value; }
        }

        [DisplayName("采集时长")]
        [Category("\t\t\t文件信息")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        public String AcquisitionDuration
        {
            get { return this.acquisitionDuration; }
            set { this.acquisitionDuration = value; }
        }

        /// <summary>
        /// The single leading tab places the filter group after the three-tab file group and before
        /// 综合参数, which has no tab.
        /// </summary>
        [DisplayName("工频")]
        [Category("\t滤波信息")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        public string Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        [DisplayName("基线漂移")]
        [Category("\t滤波信息")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        public string BaseLine
        {
            get { return this.baseLine; }
            set { this.baseLine = value; }
        }

        [DisplayName("肌电")]
        [Category("\t滤波信息")]
        [ReadOnly(true)]
        [BrowsableEx(true)]
        public string Myoelect
        {

            get { return this.myoelect; }
            set { this.myoelect = value; }
        }

        /// <summary>
        /// The parameters from here on have no DisplayName, so the grid labels each one with its
        /// property name, such as RR. There are 13 properties in the 综合参数 group, the same number as
        /// the MeasureParaCount argument on the class. ReadOnly(true) only stops editing in the
        /// grid; code can still call the public setters.
        /// </summary>
        [Category("综合参数")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        public string RR
        {
            get { return this.rr; }
            set { this.rr = value; }
        }

        [Category("综合参数")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        public string QTmax
        {
            get { return this.qTmax; }
            set { this.qTmax = value; }
        }

        [Category("综合参数")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        public string QTmin
        {
            get { return this.qTmin; }
            set { this.qTmin = value; }
        }

        [Category("综合参数")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        public string QTd
        {
            get { return this.qTd; }
            set { this.qTd = value; }
        }

        [Category("综合参数")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        public string QTcmax
        {
            get { return this.qTcmax; }
            set { this.qTcmax = value; }
        }

        [Category("综合参数")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        public string QTcmin
        {
            get { return this.qTcmin; }
            set { this.qTcmin = value; }
        }

        [Category("综合参数")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        public string QTcd
        {
            get { return this.qTcd; }
            set { this.qTcd = value; }
        }

        [Category("综合参数")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        public string QTdr
        {
            get { return this.qTdr; }
            set { this.qTdr = value; }
        }

        [Category("综合参数")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        public string AdQTd
        {
            get { return this.adQTd; }
            set { this.adQTd = value; }
        }

        [Category("综合参数")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        public string SDQT
        {
            get { return this.sdqt; }
            set { this.sdqt = value; }
        }

        [Category("综合参数")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        public string CQTd
        {
            get { return this.cqTd; }
            set { this.cqTd = value; }
        }

        [Category("综合参数")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        public string SDQTc
        {
            get { return this.sdqTc; }
            set { this.sdqTc = value; }
        }

        [Category("综合参数")]
        [BrowsableEx(true)]
        [ReadOnly(true)]
        public string CQTcd
        {
            get { return this.cQTcd; }
            set { this.cQTcd = value; }
        }

        /// <summary>
        /// QPos and TPos carry none of the Category, ReadOnly or BrowsableEx attributes used above.
        /// They are the only non-string values in the class.
        /// </summary>
        public List<int> QPos
        {
            get { return this.qPos; }
            set { this.qPos = value; }
        }

        public List<int> TPos
        {
            get { return this.tPos; }
            set { this.tPos = value; }
        }
        #endregion

        /// <summary>
        /// The constructor leaves all fields at their default of null. The report is filled
        /// entirely through the property setters afterwards.
        /// </summary>
        public QtdReportInfo()
        {
        }
    }
}
