/*
 * Holds one ECG examination report row for an ORM that reads the
 * System.ComponentModel.DataAnnotations attributes, such as Entity Framework. The Table attribute
 * binds the class to "ecgreport", Key makes id the primary key, and by convention each mapped
 * public property is a column of the same name. Every property passes straight through to its
 * private backing field with no validation or conversion, so whatever a caller assigns is what
 * gets saved. Patient, request, examination and file details travel together in one object. Only
 * the two diagnosis properties marked NotMapped stay in memory and never touch the table.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Fennemex.DAL
{
    /// <summary>
    /// The table name is fixed here, so renaming the class does not change which table its rows are
    /// read from or written to.
    /// </summary>
    [Table("ecgreport")]
    public class ecgreport
    {
        /// <summary>
        /// A non-nullable 64-bit key, so a freshly constructed report holds 0 until a value is
        /// assigned or loaded.
        /// </summary>
        private Int64 _id;
        [Key]
        public Int64 id
        {
            get { return _id; }
            set { _id = value; }
        }

        //注册ID
        private String _pid;
        /// <summary>
        /// String properties default to null and carry no length limit in this class, so any size
        /// or required rule lives only in the database schema.
        /// </summary>
        public String pid
        {
            get { return _pid; }
            set { _pid = value; }
        }

        //姓名
        private String _name;
        public String name
        {
            get { return _name; }
            set { _name = value; }
        }

        //性别
        private String _gender;
        public String gender
        {
            get { return _gender; }
            set { _gender = value; }
        }

        //年龄
        private Int32? _age;
        /// <summary>
        /// Nullable, so a missing age is stored as null rather than 0. The number only has meaning
        /// together with ageUnit, which is kept as a separate free-text column.
        /// </summary>
        public Int32? age
        {
            get { return _age; }
            set { _age = value; }
        }

        //年龄单位 
        private String _ageUnit;
        public String ageUnit
        {
            get { return _ageUnit; }
            set { _ageUnit = value; }
        }

        //检查类别
        private Int32? _examinationCategory;
        /// <summary>
        /// A plain integer code with no enum or range check here, so any value, including
        /// negatives, is accepted and saved.
        /// </summary>
        public Int32? examinationCategory
        {
            get { return _examinationCategory; }
            set { _examinationCategory = value; }
        }

        //检查号
        private Int32? _examinationItem;
        public Int32? examinationItem
        {
            get { return _examinationItem; }
            set { _examinationItem = value; }
        }

        //检查医生 
        private String _examinationDoctor;
        public String examinationDoctor
        {
            get { return _examinationDoctor; }
            set { _examinationDoctor = value; }
        }

        //检查时间
        private String _examinationTime;
        /// <summary>
        /// The time is kept as text and never parsed. Sorting or comparing on this column compares
        /// strings, so results depend on every writer using the same format.
        /// </summary>
        public String examinationTime
        {
            get { return _examinationTime; }
            set { _examinationTime = value; }
        }

        //诊断医生
        private String _diagnosticDoctor;
        /// <summary>
        /// NotMapped keeps this value out of the table. It survives only on the object it was set
        /// on and is null on every report loaded back from the database.
        /// </summary>
        [NotMapped]
        public String diagnosticDoctor
        {
            get { return _diagnosticDoctor; }
            set { _diagnosticDoctor = value; }
        }

        //诊断时间
        private String _diagnosticTime;
        /// <summary>
        /// Like diagnosticDoctor, this is never persisted. It comes back null after a save and
        /// reload.
        /// </summary>
        [NotMapped]
        public String diagnosticTime
        {
            get { return _diagnosticTime; }
            set { _diagnosticTime = value; }
        }

        //住院科室
        private String _hospitalSection;
        public String hospitalSection
        {
            get { return _hospitalSection; }
            set { _hospitalSection = value; }
        }

        //病人病区
        private String _ward;
        public String ward
        {
            get { return _ward; }
            set { _ward = value; }
        }

        //床号
        private String _bedNo;
        public String bedNo
        {
            get { return _bedNo; }
            set { _bedNo = value; }
        }

        //生日
        private String _birthdate;
        /// <summary>
        /// Stored independently of age and ageUnit with nothing linking them, so the two can
        /// disagree.
        /// </summary>
        public String birthdate
        {
            get { return _birthdate; }
            set { _birthdate = value; }
        }

        //病人数据来源
        private String _patientSource;
        public String patientSource
        {
            get { return _patientSource; }
            set { _patientSource = value; }
        }
        //申请单号
        private String _applicationNo;
        public String applicationNo
        {
            get { return _applicationNo; }
            set { _applicationNo = value; }
        }

        //申请科室
        private String _applicationDept;
        public String applicationDept
        {
            get { return _applicationDept; }
            set { _applicationDept = value; }
        }

        //申请医师
        private String _applicationDoctor;
        public String applicationDoctor
        {
            get { return _applicationDoctor; }
            set { _applicationDoctor = value; }
        }

        //申请时间
        private String _applicationTime;
        public String applicationTime
        {
            get { return _applicationTime; }
            set { _applicationTime = value; }
        }
        //身高
        private Int32? _height;
        /// <summary>
        /// Height accepts whole numbers only, while weight below is a Double? and can hold
        /// fractions. Both use null for "not recorded".
        /// </summary>
        public Int32? height
        {
            get { return _height; }
            set { _height = value; }
        }
        //体重
        private Double? _weight;
        public Double? weight
        {
            get { return _weight; }
            set { _weight = value; }
        }
        //血压
        private String _bloodPressure;
        /// <summary>
        /// One free-text value; nothing here splits it into separate readings or checks its format.
        /// </summary>
        public String bloodPressure
        {
            get { return _bloodPressure; }
            set { _bloodPressure = value; }
        }
        //住院号
        private String _hospitalNo;
        public String hospitalNo
        {
            get { return _hospitalNo; }
            set { _hospitalNo = value; }
        }
        //检查科室
        private String _examinationDept;
        public String examinationDept
        {
            get { return _examinationDept; }
            set { _examinationDept = value; }
        }
        //检查房间
        private String _examinationRoom;
        public String examinationRoom
        {
            get { return _examinationRoom; }
            set { _examinationRoom = value; }
        }
        //检查目的
        private String _examinationPurpose;
        public String examinationPurpose
        {
            get { return _examinationPurpose; }
            set { _examinationPurpose = value; }
        }
        //临床诊断
        private String _clinicalDiagnosis;
        public String clinicalDiagnosis
        {
            get { return _clinicalDiagnosis; }
            set { _clinicalDiagnosis = value; }
        }
        //民族
        private String _race;
        public String race
        {
            get { return _race; }
            set { _race = value; }
        }
        //用药
        private String _drug;
        public String drug
        {
            get { return _drug; }
            set { _drug = value; }
        }
        //上次结论
        private String _prevDiag;
        public String prevDiag
        {
            get { return _prevDiag; }
            set { _prevDiag = value; }
        }
        //文件名
        private String _fileName;
        /// <summary>
        /// Kept separate from filePath. This class never joins the two, so callers decide how they
        /// combine into a location.
        /// </summary>
        public String fileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
        //文件路径
        private String _filePath;
        public String filePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }
        //报告状态
        private Int32? _checkStatus;
        /// <summary>
        /// A nullable integer whose allowed values are not defined in this class. A null status is
        /// distinct from 0.
        /// </summary>
        public Int32? checkStatus
        {
            get { return _checkStatus; }
            set { _checkStatus = value; }
        }
        //是否已经删除
        private Int32? _isDeleted;
        /// <summary>
        /// An integer flag rather than a bool, so values other than 0 and 1 are possible. The class
        /// does not exclude any rows by this value; filtering must happen in the queries that read
        /// it.
        /// </summary>
        public Int32? isDeleted
        {
            get { return _isDeleted; }
            set { _isDeleted = value; }
        }
    }

}
