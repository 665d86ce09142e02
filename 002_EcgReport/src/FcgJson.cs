/*
 * Holds six numeric series as settable properties, each grouped as a resolution, a count and an
 * array of doubles; nothing here checks that a count matches its array's length.
 */
using Newtonsoft.Json;

namespace Ecg.Report
{
    public class FcgJson
    {
        /// <summary>
        /// The first four series carry a double frequency resolution.
        /// </summary>
        public double IIAPSFrequencyResolution { get; set; }
        public int IIAPSCount { get; set; }
        public double[] IIAPS { get; set; }


        public double V5APSFrequencyResolution { get; set; }
        public int V5APSCount { get; set; }
        public double[] V5APS { get; set; }


        public double RFFrequencyResolution { get; set; }
        public int RFCount { get; set; }
        public double[] RF { get; set; }


        public double QxyFrequencyResolution { get; set; }
        public int QxyCount { get; set; }
        public double[] Qxy { get; set; }


        /// <summary>
        /// The last two series carry an integer time resolution instead.
        /// </summary>
        public int VxyTimeResolution { get; set; }
        public int VxyCount { get; set; }
        public double[] Vxy { get; set; }

        public int PIHTimeResolution { get; set; }
        public int PIHCount { get; set; }
        public double[] PIH { get; set; }
    }
}
