/*
 * Holds three integer lists, one per named axis pair.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ecg.Report
{
    public class VcgCrosses
    {
        private List<int> xy;
        /// <summary>
        /// JsonProperty maps the hyphenated JSON keys, which are not valid C# identifiers, onto
        /// these properties.
        /// </summary>
        [JsonProperty("X-Y")]
        public List<int> XY { get { return xy; }set { xy = value; } }
        private List<int> xz;
        [JsonProperty("X-Z")]
        public List<int> XZ { get { return xz; }set { xz = value; } }
        private List<int> zy;
        [JsonProperty("Z-Y")]
        public List<int> ZY { get { return zy; }set { zy = value; } }
    }
}
