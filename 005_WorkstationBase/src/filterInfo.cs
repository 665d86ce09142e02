/*
 * Holds three filter settings: power-line, baseline and myoelectric. None are nullable, so an
 * unset setting reads as 0, and only baseline is a double that can hold a fractional value.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Workstation.Base
{
    /// <summary>
    /// filter info
    /// </summary>
    public class filterInfo
    {
        private int _frequency;
        /// <summary>
        /// 工频滤波
        /// </summary>
        public int frequency { get { return _frequency; } set { _frequency = value; } }

        private double _baseline;
        /// <summary>
        /// 基线滤波
        /// </summary>
        public double baseline { get { return _baseline; } set { _baseline = value; } }

        private int _myoelectricity;
        /// <summary>
        /// 肌电滤波
        /// </summary>
        public int myoelectricity { get { return _myoelectricity; } set { _myoelectricity = value; } }
    }
}
