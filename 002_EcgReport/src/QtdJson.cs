/*
 * Holds integer and floating-point measurements plus three integer position lists, each paired
 * with a separate count property, and has no logic of its own.
 */
using System.Collections.Generic;

namespace Ecg.Report
{
    public class QtdJson
    {
        public int HR { get; set; }
        public int RR { get; set; }
        public int QTmax { get; set; }
        public int QTmin { get; set; }
        public int QTd { get; set; }
        public int QTcmax { get; set; }
        public int QTcmin { get; set; }
        public int QTcd { get; set; }
        public int QTdr { get; set; }
        public int AdQTd { get; set; }
        public double SDQT { get; set; }
        public double CQTd { get; set; }
        public double SDQTc { get; set; }
        public double CQTcd { get; set; }
        /// <summary>
        /// Nothing links rNumber to rPos.Count, or qPosNumber and tPosNumber to their lists, so
        /// each count can disagree with its list unless both are set together.
        /// </summary>
        public int rNumber { get; set; }
        public List<int> rPos { get; set; }
        public int rangeStart { get; set; }
        public int rangeEnd { get; set; }
        public int qPosNumber { get; set; }
        public List<int> qPos { get; set; }
        public int tPosNumber { get; set; }
        public List<int> tPos { get; set; }
        /// <summary>
        /// The constructor assigns nothing, so the lists stay null and the numbers stay zero until
        /// they are set.
        /// </summary>
        public QtdJson() { }
    }
}
