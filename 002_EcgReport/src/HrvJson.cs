/*
 * Holds one set of heart-rate-variability results as a plain mutable object: each public property
 * reads and writes its own private backing field, with no validation, derived values or links
 * between them. Callers fill the properties one by one and read them back. Under Json.NET's
 * default settings, the JSON keys are the property names exactly as written, including mixed
 * casing such as rMSSD and pNN10, so renaming a property changes the JSON shape.
 */
using Newtonsoft.Json;

namespace Ecg.Report
{
    public class HrvJson
    {
        /// <summary>
        /// Until they are set, the numeric fields stay at 0 or 0.0, so an unset metric looks the
        /// same as a real zero.
        /// </summary>
        private int totalTimeValue;
        private int totalBeatValue;
        private int arrValue;
        private int sdannValue;
        private int sdnnValue;
        private int rmssdValue;
        private int sdsdValue;
        private double pnn10Value;
        private double pnn20Value;
        private double pnn30Value;
        private double pnn40Value;
        private double pnn50Value;
        private double pnn60Value;
        private double pnn70Value;
        private double tpValue;
        private double vlfValue;
        private double lfValue;
        private double lfNormValue;
        private double hfValue;
        private double hfNormValue;
        /// <summary>
        /// Nothing ties this count to RInternal's length; the setter takes any value, so keeping
        /// the two in step is the caller's job.
        /// </summary>
        private int rCountValue;
        /// <summary>
        /// This is null until assigned. The property passes the array reference in and out without
        /// copying, so editing the returned array changes this object's data.
        /// </summary>
        private int[] rInternalValue;
        /// <summary>
        /// As with RCount, this count is stored independently of ARP's length and is never checked
        /// against it.
        /// </summary>
        private int arpCountValue;
        /// <summary>
        /// This is null until set and shared by reference through ARP, just like the R interval
        /// array.
        /// </summary>
        private double[] arpValue;

        public int totalTime
        {
            get { return totalTimeValue; }
            set { totalTimeValue = value; }
        }

        public int totalBeat
        {
            get { return totalBeatValue; }
            set { totalBeatValue = value; }
        }

        public int ARR
        {
            get { return arrValue; }
            set { arrValue = value; }
        }

        public int SDANN
        {
            get { return sdannValue; }
            set { sdannValue = value; }
        }

        public int SDNN
        {
            get { return sdnnValue; }
            set { sdnnValue = value; }
        }

        public int rMSSD
        {
            get { return rmssdValue; }
            set { rmssdValue = value; }
        }

        public int SDSD
        {
            get { return sdsdValue; }
            set { sdsdValue = value; }
        }

        public double pNN10
        {
            get { return pnn10Value; }
            set { pnn10Value = value; }
        }

        public double pNN20
        {
            get { return pnn20Value; }
            set { pnn20Value = value; }
        }

        public double pNN30
        {
            get { return pnn30Value; }
            set { pnn30Value = value; }
        }

        public double pNN40
        {
            get { return pnn40Value; }
            set { pnn40Value = value; }
        }

        public double pNN50
        {
            get { return pnn50Value; }
            set { pnn50Value = value; }
        }

        public double pNN60
        {
            get { return pnn60Value; }
            set { pnn60Value = value; }
        }

        public double pNN70
        {
            get { return pnn70Value; }
            set { pnn70Value = value; }
        }

        public double TP
        {
            get { return tpValue; }
            set { tpValue = value; }
        }

        public double VLF
        {
            get { return vlfValue; }
            set { vlfValue = value; }
        }

        public double LF
        {
            get { return lfValue; }
            set { lfValue = value; }
        }

        public double LFnorm
        {
            get { return lfNormValue; }
            set { lfNormValue = value; }
        }

        public double HF
        {
            get { return hfValue; }
            set { hfValue = value; }
        }

        public double HFnorm
        {
            get { return hfNormValue; }
            set { hfNormValue = value; }
        }

        public int RCount
        {
            get { return rCountValue; }
            set { rCountValue = value; }
        }

        public int[] RInternal
        {
            get { return rInternalValue; }
            set { rInternalValue = value; }
        }

        public int ARPCount
        {
            get { return arpCountValue; }
            set { arpCountValue = value; }
        }

        public double[] ARP
        {
            get { return arpValue; }
            set { arpValue = value; }
        }

        /// <summary>
        /// Sets nothing, leaving every field at its default: zeros and null arrays.
        /// </summary>
        public HrvJson()
        {
        }
    }
}
