/*
 * Holds three float lists behind get/set properties; the JsonProperty attributes make
 * Newtonsoft.Json read and write them under the keys "X-Y", "X-Z" and "Z-Y" rather than the
 * property names, so renaming a property leaves its key unchanged.
 */
using System.Collections.Generic;

namespace Ecg.Report
{
    public class VcgPlans
    {
        private List<float> _xy;
        [Newtonsoft.Json.JsonProperty("X-Y")]
        public List<float> XY
        {
            get { return _xy; }
            set { _xy = value; }
        }
        private List<float> _xz;
        [Newtonsoft.Json.JsonProperty("X-Z")]
        public List<float> XZ
        {
            get { return _xz; }
            set { _xz = value; }
        }
        private List<float> _zy;
        [Newtonsoft.Json.JsonProperty("Z-Y")]
        public List<float> ZY
        {
            get { return _zy; }
            set { _zy = value; }
        }
    }
}
