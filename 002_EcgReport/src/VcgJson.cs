/*
 * Bundles nine int values, three nested objects (VcgAxises, VcgPlans, VcgCrosses) and an int list,
 * each behind a plain get/set property with no validation, so the objects and lists stay null
 * until assigned. VcgReportInfo keeps one instance in its DataInfo property. Unlike VcgPlans, no
 * JsonProperty attributes rename these members, so Newtonsoft.Json maps keys to the lowercase
 * property names as written.
 */
using System.Collections.Generic;

namespace Ecg.Report
{
    public class VcgJson
    {
        /// <summary>
        /// Backing field names do not follow their property names (_frequencyRateFv backs hr,
        /// _freqTotalN backs fs); a name-based serializer sees only the property names.
        /// </summary>
        private int _frequencyRateFv;
        public int hr
        {
            get { return _frequencyRateFv; }
            set { _frequencyRateFv = value; }
        }

        private int _freqTotalN;
        public int fs
        {
            get { return _freqTotalN; }
            set { _freqTotalN = value; }
        }
        private int _pQrsTBegin;
        public int p_begin
        {
            get { return _pQrsTBegin; }
            set { _pQrsTBegin = value; }
        }
        private int _pQrsTEnd;
        public int p_end
        {
            get { return _pQrsTEnd; }
            set { _pQrsTEnd = value; }
        }
        private int _qrsBegin;
        public int q_begin
        {
            get { return _qrsBegin; }
            set { _qrsBegin = value; }
        }
        private int _sEnd;
        public int s_end
        {
            get { return _sEnd; }
            set { _sEnd = value; }
        }
        private int _tBegin;
        public int t_begin
        {
            get { return _tBegin; }
            set { _tBegin = value; }
        }
        private int _tEnd;
        public int t_end
        {
            get { return _tEnd; }
            set { _tEnd = value; }
        }
        private int _xyzEachLen;
        public int xyzEachLen
        {
            get { return _xyzEachLen; }
            set { _xyzEachLen = value; }
        }
        /// <summary>
        /// axises, plans and crosses start null, so a reader must check each one before walking
        /// into its lists.
        /// </summary>
        private VcgAxises _axises;
        public VcgAxises axises
        {
            get { return _axises; }
            set { _axises = value; }
        }
        private VcgPlans _plans;
        public VcgPlans plans
        {
            get { return _plans; }
            set { _plans = value; }
        }
        private VcgCrosses _crosses;
        public VcgCrosses crosses
        {
            get { return _crosses; }
            set { _crosses = value; }
        }
        private List<int> _space;
        public List<int> space
        {
            get { return _space; }
            set { _space = value; }
        }
    }
}
