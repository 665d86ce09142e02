/*
 * Holds the measured results and conclusion of one ECG: heart rate, intervals, axes, two
 * amplitudes, a Minnesota code and the diagnosis text. Numeric values are nullable, so a
 * measurement that was never set reads as null instead of 0. Each property is a plain wrapper over
 * its own field, with no validation or cross-checks.
 */
using Newtonsoft.Json;
using System;

namespace Workstation.Base
{
    /// <summary>
    /// diagnosis info
    /// </summary>
    public class diagnosisInfo
    {
        private Nullable<int> _hr;
        /// <summary>
        /// 心率
        /// </summary>
        public Nullable<int> hr { get { return _hr; } set { _hr = value; } }

        private Nullable<int> _p;
        /// <summary>
        /// P间期
        /// </summary>
        public Nullable<int> p { get { return _p; } set { _p = value; } }

        /// <summary>
        /// Stored apart from hr; nothing in this class keeps the RR interval and the heart rate
        /// consistent with each other.
        /// </summary>
        private Nullable<int> _rr;
        /// <summary>
        /// RR间期
        /// </summary>
        public Nullable<int> rr { get { return _rr; } set { _rr = value; } }

        private Nullable<int> _pr;
        /// <summary>
        /// PR间期
        /// </summary>
        public Nullable<int> pr { get { return _pr; } set { _pr = value; } }

        private Nullable<int> _qrs;
        /// <summary>
        /// QRS间期
        /// </summary>
        public Nullable<int> qrs { get { return _qrs; } set { _qrs = value; } }

        private Nullable<int> _qt;
        /// <summary>
        /// QT间期
        /// </summary>
        public Nullable<int> qt { get { return _qt; } set { _qt = value; } }

        /// <summary>
        /// The corrected QT is its own field and is not computed from qt or rr here, so whoever
        /// fills the object must supply it.
        /// </summary>
        private Nullable<int> _qtc;
        /// <summary>
        /// QTc间期
        /// </summary>
        public Nullable<int> qtc { get { return _qtc; } set { _qtc = value; } }

        /// <summary>
        /// Axis values are signed ints, so negative axes fit and no range is enforced.
        /// </summary>
        private Nullable<int> _pAxis;
        /// <summary>
        /// P电轴
        /// </summary>
        public Nullable<int> pAxis { get { return _pAxis; } set { _pAxis = value; } }

        private Nullable<int> _qrsAxis;
        /// <summary>
        /// QRS电轴
        /// </summary>
        public Nullable<int> qrsAxis { get { return _qrsAxis; } set { _qrsAxis = value; } }

        private Nullable<int> _tAxis;
        /// <summary>
        /// T电轴
        /// </summary>
        public Nullable<int> tAxis { get { return _tAxis; } set { _tAxis = value; } }

        /// <summary>
        /// The two amplitudes are doubles, so they keep fractional values, unlike the integer
        /// intervals and axes.
        /// </summary>
        private Nullable<double> _rv5;
        /// <summary>
        /// RV5振幅
        /// </summary>
        public Nullable<double> rv5 { get { return _rv5; } set { _rv5 = value; } }

        private Nullable<double> _sv1;
        /// <summary>
        /// SV1振幅
        /// </summary>
        public Nullable<double> sv1 { get { return _sv1; } set { _sv1 = value; } }

        /// <summary>
        /// Kept as free text and not parsed or validated here.
        /// </summary>
        private string _minnesotaCode;
        /// <summary>
        /// 明尼苏达
        /// </summary>
        public string minnesotaCode { get { return _minnesotaCode; } set { _minnesotaCode = value; } }

        private string _diagnosis;
        /// <summary>
        /// 诊断结论
        /// </summary>
        public string diagnosis { get { return _diagnosis; } set { _diagnosis = value; } }
    }
}
