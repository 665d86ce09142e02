/*
 * Holds the patient and acquisition details attached to an ECG record: identifiers, name, age,
 * gender, ward location, technician, height, weight and birth date. Each property wraps a private
 * field without validation; numeric values are nullable, so an unknown value stays null, and
 * birthdate is left out of JSON and XML serialization.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace Workstation.Base
{
    /// <summary>
    /// patient info
    /// </summary>
    public class patientInfo
    {
        private string _pid;
        /// <summary>
        /// ID
        /// </summary>
        public string pid { get { return _pid; } set { _pid = value; } }

        private string _name;
        /// <summary>
        /// 姓名
        /// </summary>
        public string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Age is read together with ageUnit: 3 with a month unit means three months, and nothing
        /// here keeps the two consistent or derives age from birthdate.
        /// </summary>
        private Nullable<int> _age;
        /// <summary>
        /// 年龄
        /// </summary>
        public Nullable<int> age { get { return _age; } set { _age = value; } }

        private string _ageUnit;
        /// <summary>
        /// 年龄单位(天，月，年)
        /// </summary>
        public string ageUnit { get { return _ageUnit; } set { _ageUnit = value; } }

        private string _gender;
        /// <summary>
        /// 性别
        /// </summary>
        public string gender { get { return _gender; } set { _gender = value; } }

        private string _department;
        /// <summary>
        /// 科室
        /// </summary>
        public string department { get { return _department; } set { _department = value; } }

        private string _bedNo;
        /// <summary>
        /// 床号
        /// </summary>
        public string bedNo { get { return _bedNo; } set { _bedNo = value; } }

        private string _patientIp_id;
        /// <summary>
        /// 住院号
        /// </summary>
        public string patientIp_id { get { return _patientIp_id; } set { _patientIp_id = value; } }

        private string _tid;
        /// <summary>
        /// 采集技师
        /// </summary>
        public string tid { get { return _tid; } set { _tid = value; } }

        private Nullable<int> _height;
        /// <summary>
        /// 身高
        /// </summary>
        public Nullable<int> height { get { return _height; } set { _height = value; } }

        /// <summary>
        /// Weight is a double so fractional values fit, while height is an int.
        /// </summary>
        private Nullable<double> _weight;
        /// <summary>
        /// 体重
        /// </summary>
        public Nullable<double> weight { get { return _weight; } set { _weight = value; } }

        /// <summary>
        /// Ignored by both serializers, so it lives only in memory and is lost on a JSON or XML
        /// round trip; being a string, its date format is not checked.
        /// </summary>
        private string _birthdate;
        /// <summary>
        /// 出生日期
        /// </summary>
        [JsonIgnore()]
        [XmlIgnore()]
        public string birthdate { get { return _birthdate; } set { _birthdate = value; } }
    }
}
