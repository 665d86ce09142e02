/*
 * Holds the header of one recording: device, check time, ECG type, lead count, sample value and
 * duration, plus a version string derived on each read from the running application's product
 * version. Every other property wraps its own private field, and ecgTypeVal and rhyIndex carry
 * attributes that keep them out of both JSON and XML serialization.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Workstation.Base
{
    /// <summary>
    /// base info
    /// </summary>
    public class baseInfo
    {
        /// <summary>
        /// 软件版本
        /// </summary>
        public string version { get 
            {
                #region 软件版本
                int i = Application.ProductVersion.LastIndexOf('.');
                if (i == -1)
                {
                    // A version with no dot is returned whole with Unknown in front, so "7" yields
                    // "Unknown7".
                    return ("Unknown" + Application.ProductVersion);
                }
                return Application.ProductVersion.Substring(0, i);
                #endregion
            } }

        private string _deviceId;
        /// <summary>
        /// 设备编号
        /// </summary>
        public string deviceId { get { return _deviceId; } set { _deviceId = value; } }

        /// <summary>
        /// The check time is kept as a string, not a date, so its format is never checked here.
        /// </summary>
        private string _checkTime;
        /// <summary>
        /// 检查时间
        /// </summary>
        public string checkTime { get { return _checkTime; } set { _checkTime = value; } }

        private string _ecgType;
        /// <summary>
        /// 心电类型
        /// </summary>
        public string ecgType { get { return _ecgType; } set { _ecgType = value; } }

        private int _ecgLead;
        /// <summary>
        /// 心电导联
        /// </summary>
        public int ecgLead { get { return _ecgLead; } set { _ecgLead = value; } }

        private int _sample;
        /// <summary>
        /// 采样率
        /// </summary>
        public int sample { get { return _sample; } set { _sample = value; } }

        private int _second;
        /// <summary>
        /// 心电时长
        /// </summary>
        public int second { get { return _second; } set { _second = value; } }

        /// <summary>
        /// Ignored by both serializers, so after deserialization it stays 0 and is not tied to the
        /// ecgType string.
        /// </summary>
        private int _ecgTypeVal;
        /// <summary>
        /// 心电类型
        /// </summary>
        [JsonIgnore()]
        [XmlIgnore()]
        public int ecgTypeVal { get { return _ecgTypeVal; } set { _ecgTypeVal = value; } }

        private int _rhyIndex;
        /// <summary>
        /// 心律下标
        /// </summary>
        [JsonIgnore()]
        [XmlIgnore()]
        public int rhyIndex { get { return _rhyIndex; } set { _rhyIndex = value; } }
    }
}
