/*
 * Plain data classes describe an ECG report that is serialized both to XML and to JSON.
 * ReportContent gathers the report sections under the XML root element "fennemex", and
 * jsonFennemex wraps it so the JSON output has the same top-level name. CodeSequence is the
 * coded-concept type reused by EcgMeasure1, EcgMeasure2 and EcgWaveform for names, units and
 * sources. Attributes decide what reaches each format: waveformInfo appears only in XML, and
 * diagnosisData is left out of both. SchemaMT is a separate holder for schema settings, lists and
 * lookup maps, and its constructor creates its collections empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Fennemex.DAL;

namespace Workstation.Base
{
    /// <summary>
    /// Root of the report document; XmlSerializer writes it under the element "fennemex", and every
    /// public property below becomes a child node unless marked ignored.
    /// </summary>
    [XmlRoot("fennemex")]
    public class ReportContent
    {
        /// <summary>
        /// The creation time is kept as a string, so both serializers write it exactly as it was
        /// assigned, with no date parsing or formatting.
        /// </summary>
        private  string _createTime;
        public string createTime //报告生成时间 //2022-06-16 15:16:32 dicom的 or 采集时间
        {
            get { return _createTime; }
            set { _createTime = value; }
        }
        /// <summary>
        /// All sections are reference types that start as null. With default settings,
        /// XmlSerializer leaves a null member out of the XML, while Json.NET writes it as null.
        /// </summary>
        private  baseInfo _baseInfo;
        public  baseInfo baseInfo      //基本信息节点
        {
            get { return _baseInfo; }
            set { _baseInfo = value; }
        }
        private  patientInfo _patientInfo;
        public  patientInfo patientInfo     //患者基本信息
        {
            get { return _patientInfo; }
            set { _patientInfo = value; }
        }
        private  filterInfo _filterInfo;
        public  filterInfo filterInfo  //滤波节点
        {
            get { return _filterInfo; }
            set { _filterInfo = value; }
        }
        private  diagnosisInfo _diagnosisInfo;
        public diagnosisInfo diagnosisInfo //诊断建议节点 //dicom的
        {
            get { return _diagnosisInfo; }
            set { _diagnosisInfo = value; }
        }
        private waveformInfo _waveformInfo;
        /// <summary>
        /// Only JsonIgnore is applied here, so the waveform section still goes into the XML
        /// document but is dropped from the JSON output.
        /// </summary>
        [JsonIgnore]
        public waveformInfo waveformInfo    //波形节点
        {
            get { return _waveformInfo; }
            set { _waveformInfo = value; }
        }

        private ecgdiagnosis _diagnosisData;
        /// <summary>
        /// Both attributes are applied, so this value never reaches either output. It only carries
        /// diagnosis detail in memory alongside the report object.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public ecgdiagnosis diagnosisData  //诊断数据 ，用于添加诊断明细数据
        {
            get { return _diagnosisData; }
            set { _diagnosisData = value; }
        }
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. Every section stays null until a
        /// caller assigns it.
        /// </summary>
        public ReportContent()
        {
        }
    }
    /// <summary>
    /// 创建xml头对象
    /// </summary>
    public class jsonFennemex
    {
        /// <summary>
        /// Wraps ReportContent so that JSON output gets a top-level "fennemex" property, matching
        /// the root element name used for XML.
        /// </summary>
        private ReportContent _fennemex;
        /// <summary>
        /// The property name becomes the single top-level key in the JSON, so renaming it changes
        /// the JSON root name.
        /// </summary>
        public ReportContent fennemex
        {
            get { return _fennemex; }
            set { _fennemex = value; }
        }
        public jsonFennemex()
        {
            
        }
    }


    /// <summary>
    /// This type is a reusable code entry of value, scheme designator, scheme version and meaning.
    /// It is nested wherever a measurement, unit or source needs a coded concept.
    /// </summary>
    public class CodeSequence
    {
        //编码序列
        private  string _codeValue;
        private  string _codeSchemeDesignator;
        private  string _codeSchemeVersion;
        private  string _codeMeaning;
        public  string codeValue   //“名称”编码  “形态信息”编码
        {
            get { return _codeValue; }
            set { _codeValue = value; }
        }
        public  string codeSchemeDesignator    //代码方案实例，表示方案的唯一标识符（OID）
        {
            get { return _codeSchemeDesignator; }
            set { _codeSchemeDesignator = value; }
        }
        public  string codeSchemeVersion     //代码方案的版本，如果定义了编码方案指定符，则为必填项。
        {
            get { return _codeSchemeVersion; }
            set { _codeSchemeVersion = value; }
        }
        public  string codeMeaning            //定义意义，编码在编码方案中的含义
        {
            get { return _codeMeaning; }
            set { _codeMeaning = value; }
        }
        public CodeSequence()
        {
        }
    }
    /// <summary>
    /// This type is an amplitude annotation: a numeric value with its unit code, its concept code,
    /// the waveform channels it refers to and its annotation group.
    /// </summary>
    public class EcgMeasure1
    {
        //心电-波形标注参数：幅度
        private  CodeSequence _measureUnit;
        private  CodeSequence _conceptName;
        /// <summary>
        /// XmlSerializer writes this array as a wrapper element containing one unsignedShort
        /// element per entry, and Json.NET writes it as a JSON number array. A null array is
        /// omitted from the XML.
        /// </summary>
        private ushort[] _referencedWaveformChannels;
        /// <summary>
        /// As a value type this member is always serialized, and it is 0 if never set. Its range is
        /// 0 to 65535.
        /// </summary>
        private ushort _annotationGroupNumber;
        /// <summary>
        /// The value is held as text, so no numeric check or formatting happens here. Whatever
        /// string is assigned is what gets written.
        /// </summary>
        private  string _numericValue;
        public CodeSequence measureUnit  //测量单位
        {
            get { return _measureUnit; }
            set { _measureUnit = value; }
        }
        public  CodeSequence conceptName
        {
            get { return _conceptName; }
            set { _conceptName = value; }
        }
        public ushort[] referencedWaveformChannels //参考波形通道（各导联的波形的采样点索引）
        {
            get { return _referencedWaveformChannels; }
            set { _referencedWaveformChannels = value; }
        }
        public ushort annotationGroupNumber   //（波形注释的序号）
        {
            get { return _annotationGroupNumber; }
            set { _annotationGroupNumber = value; }
        }
        public  string numericValue          //数值
        {
            get { return _numericValue; }
            set { _numericValue = value; }
        }
        public EcgMeasure1()
        {
        }
    }
    /// <summary>
    /// This type is a time annotation. Unlike EcgMeasure1, it has no unit or numeric value; it
    /// carries a range type and sample positions instead.
    /// </summary>
    public class EcgMeasure2
    {
        //心电-波形标注参数：时间（非对称）
        private  CodeSequence _conceptName; //概念指标代码编码  ，“Ventricular rate”
        private ushort[] _referencedWaveformChannels;
        private  string _temporalRangeType;
        /// <summary>
        /// The sample positions are a single string rather than an array, so several positions have
        /// to be put into that text by whoever fills it.
        /// </summary>
        private  string _referencedSamplePositions;
        private ushort _annotationGroupNumber;
        public  CodeSequence conceptName
        {
            get { return _conceptName; }
            set { _conceptName = value; }
        }
        public ushort[] referencedWaveformChannels //参考波形通道（各导联的波形的采样点索引）
        {
            get { return _referencedWaveformChannels; }
            set { _referencedWaveformChannels = value; }
        }
        public  string temporalRangeType //时间范围类型
        {
            get { return _temporalRangeType; }
            set { _temporalRangeType = value; }
        }
        public  string referencedSamplePositions
        {
            get { return _referencedSamplePositions; }
            set { _referencedSamplePositions = value; }
        }
        public ushort annotationGroupNumber   //（波形注释的序号）
        {
            get { return _annotationGroupNumber; }
            set { _annotationGroupNumber = value; }
        }

        public EcgMeasure2()
        {
        }
    }


    /// <summary>
    /// This type holds per-channel calibration data: a coded source plus sensitivity and its unit,
    /// correction factor, baseline, skew and stored bit count.
    /// </summary>
    public class EcgWaveform
    {
        private  CodeSequence _source;          //来源，“Sample of Surface electrogram” 编码“121140”
        /// <summary>
        /// The numeric calibration values are stored as strings, so the serializers pass them
        /// through unchanged and never validate them.
        /// </summary>
        private  string _sensitivity;           //灵敏度
        private  CodeSequence _sensitivityUnits;//灵敏度单位
        private  string _sensitivityCorrectionFactor;//系数
        private  string _baseline;              //基线
        private  string _sampleSkew;            //采样值偏斜
        private  string _bitsStored;            //存储值的长度
        public CodeSequence source //上下文组编码，来源
        {
            get { return _source; }
            set { _source = value; }
        }
        public string sensitivity //灵敏度
        {
            get { return _sensitivity; }
            set { _sensitivity = value; }
        }
        public CodeSequence sensitivityUnits  //灵敏度单位
        {
            get { return _sensitivityUnits; }
            set { _sensitivityUnits = value; }
        }
        public string sensitivityCorrectionFactor //系数
        {
            get { return _sensitivityCorrectionFactor; }
            set { _sensitivityCorrectionFactor = value; }
        }
        public string baseline //基线
        {
            get { return _baseline; }
            set { _baseline = value; }
        }
        public string sampleSkew //采样值偏斜
        {
            get { return _sampleSkew; }
            set { _sampleSkew = value; }
        }
        public string bitsStored //存储值的长度
        {
            get { return _bitsStored; }
            set { _bitsStored = value; }
        }
        public EcgWaveform()
        {
        }
    }


    /// <summary>
    /// Holds settings read from the SchemaList.mt SOAP XML; the constructor creates every
    /// collection empty.
    /// </summary>
    public class SchemaMT
    {
        //SchemaList.mt里，soap的xml
        private  string _Version;
        private  string _Encoding;
        private  string _StandAlone;
        private  string _RootName;
        private  string _RootType;
        /// <summary>
        /// This list holds the names of the mt files to be connected.
        /// </summary>
        private  List<string> _MtFileList;         //自动连接 各个xml mt文件名称
        /// <summary>
        /// Each key in this map points to a list of strings.
        /// </summary>
        private  Dictionary<string, List<string>> _NodeMap;
        /// <summary>
        /// This map keeps one XmlElement per key, so storing an existing key with the indexer
        /// replaces the earlier element, while Add throws on a duplicate key.
        /// </summary>
        private  Dictionary<string, XmlElement> _SmtMap;        //同一名称 多个时，存储 
        public string Version
        {
            get { return _Version; }
            set { _Version = value; }
        }
        public string Encoding
        {
            get { return _Encoding; }
            set { _Encoding = value; }
        }
        public string StandAlone
        {
            get { return _StandAlone; }
            set { _StandAlone = value; }
        }
        public string RootName
        {
            get { return _RootName; }
            set { _RootName = value; }
        }
        public string RootType
        {
            get { return _RootType; }
            set { _RootType = value; }
        }
        public List<string> MtFileList
        {
            get { return _MtFileList; }
            set { _MtFileList = value; }
        }
        public Dictionary<string, List<string>> NodeMap
        {
            get { return _NodeMap; }
            set { _NodeMap = value; }
        }
        public Dictionary<string, XmlElement> SmtMap
        {
            get { return _SmtMap; }
            set { _SmtMap = value; }
        }
        /// <summary>
        /// 简单类型名 -> 枚举值
        /// </summary>
        public Dictionary<string, string> MtTypeMap { get; set; }

        /// <summary>
        /// The constructor creates all four collections so callers can add entries right away
        /// without null checks. The public setters can still replace any of them with null
        /// afterward.
        /// </summary>
        public SchemaMT()
        {
            _MtFileList = new List<string>();
            _NodeMap = new Dictionary<string, List<string>>();
            _SmtMap = new Dictionary<string, XmlElement>();
            MtTypeMap = new Dictionary<string, string>();
        }


    }
}
