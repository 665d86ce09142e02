/*
 * Holds one ECG sample set: a heart rate, per-lead status flags, a raw integer sample list and
 * point lists keyed by an integer, with Reset preparing the object for reuse.
 */
using System.Collections.Generic;

namespace Fennemex.Common
{
    public class EcgDataElement
    {
        public int HR { get; set; }

        public bool[] LeadStatus { get; set; }

        public List<int> RawData { get; set; }

        public Dictionary<int,List<PointD>> LeadData { get; set; }

        public byte Index { get; set; }

        /// <summary>
        /// LeadStatus is replaced with a fresh all-false array of 18, but both lists are cleared in
        /// place and stay null if they were null; Index is left unchanged.
        /// </summary>
        public void Reset()
        {
            HR = 0;
            LeadStatus = new bool[18];
            if (RawData != null)
            {
                RawData.Clear();
            }
            if (LeadData != null)
            {
                LeadData.Clear();
            }

        }
    }
}
