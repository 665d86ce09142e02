/*
 * Defines display settings that are serialized with Newtonsoft.Json: two language scaling factors
 * and the waveform drawing settings. WaveSettings stores one layout index per lead mode, and
 * GetLayoutIndex and SetLayoutIndex share one mapping from mode 0, 1, 2 and 3 to the Layout_6,
 * Layout_12, Layout_15 and Layout_18 fields. GridColor and ChannelWidth are marked JsonIgnore, so
 * after deserialization they keep the values set by the parameterless constructor. LeadCount is
 * filled from SysConstants.LeadModeMap on demand rather than in the constructor.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Fennemex.Common
{
    /// <summary>
    /// As a struct, both factors default to 0 rather than 1 when never assigned.
    /// </summary>
    public struct LanguageSettings
    {
        private float adjustFontScale;
        private float lineHeightRatio;

        public float AdjustFontScale
        {
            get { return adjustFontScale; }
            set { adjustFontScale = value; }
        }

        public float LineHeightRatio
        {
            get { return lineHeightRatio; }
            set { lineHeightRatio = value; }
        }
    }

    public class WaveSettings
    {
        private float scanSpeed;
        private float gain;
        private int layout_12;
        private int layout_15;
        private int layout_18;
        private int layout_6;
        private bool gridVisible;
        private Color gridColor;
        private float channelWidth;


        public float ScanSpeed
        {
            get { return scanSpeed; }
            set { scanSpeed = value; }
        }

        public float Gain
        {
            get { return gain; }
            set { gain = value; }
        }

        public int Layout_12
        {
            get { return layout_12; }
            set { layout_12 = value; }
        }

        public int Layout_15
        {
            get { return layout_15; }
            set { layout_15 = value; }
        }

        public int Layout_18
        {
            get { return layout_18; }
            set { layout_18 = value; }
        }

        public int Layout_6
        {
            get { return layout_6; }
            set { layout_6 = value; }
        }

        public bool GridVisible
        {
            get { return gridVisible; }
            set { gridVisible = value; }
        }

        [JsonIgnore]
        public Color GridColor
        {
            get { return gridColor; }
            set { gridColor = value; }
        }

        [JsonIgnore]
        public float ChannelWidth
        {
            get { return channelWidth; }
            set { channelWidth = value; }
        }

        /// <summary>
        /// A lead mode outside 0 to 3 falls through the switch and returns 3; for example, leadMode
        /// 5 yields 3 whatever the stored layouts are.
        /// </summary>
        public int GetLayoutIndex(int leadMode)
        {
            int rlt=3;
            switch (leadMode)
            {
                case 1:
                    rlt = Layout_12;
                    break;
                case 3:
                    rlt = Layout_18;
                    break;
                case 0:
                    rlt = Layout_6;
                    break;
                case 2:
                    rlt = Layout_15;
                    break;

            }
            return rlt;
        }


        /// <summary>
        /// 导联模式及导联数（波形设置用）
        /// </summary>
        public int LeadMode { get; set; }

        /// <summary>
        /// Zero marks the count as not preset, which is the case SetDurationAndLeadCount fills in.
        /// </summary>
        public int LeadCount { get; set; }

        /// <summary>
        /// 导联数未预设时按导联模式取导联数；返回实际使用的时长（采集时长优先）
        /// </summary>
        public int SetDurationAndLeadCount(int acquisitionDuration, int duration)
        {
            // A nonzero LeadCount is never overwritten, and if LeadMode has no entry in the map,
            // LeadCount stays 0.
            if (LeadCount == 0 && SysConstants.LeadModeMap.ContainsKey(LeadMode))
                LeadCount = SysConstants.LeadModeMap[LeadMode];
            // Example: (0, 10) returns 10 and (30, 10) returns 30; a negative acquisition duration
            // also falls back to duration.
            return acquisitionDuration > 0 ? acquisitionDuration : duration;
        }

        /// <summary>
        /// Uses the same mode-to-field mapping as GetLayoutIndex, so a stored value reads back
        /// unchanged; for an unmapped lead mode the call changes nothing.
        /// </summary>
        public void SetLayoutIndex(int leadMode, int layoutIndex)
        {
            switch (leadMode)
            {
                case 1:
                    Layout_12 = layoutIndex;
                    break;
                case 3:
                    Layout_18 = layoutIndex;
                    break;
                case 0:
                    Layout_6 = layoutIndex;
                    break;
                case 2:
                    Layout_15 = layoutIndex;
                    break;

            }
        }

        /// <summary>
        /// LeadMode and LeadCount are not set here and start at 0, so a new instance is in mode 0
        /// with a count that SetDurationAndLeadCount will look up.
        /// </summary>
        public WaveSettings()
        {
            this.ScanSpeed = 25;
            this.Gain = 10;
            this.Layout_12 = 3;
            this.Layout_15 = 10;
            this.Layout_18 = 6;
            this.Layout_6 = 12;
            this.GridVisible = true;
            this.GridColor = SysConstants.SAMPLE_GRID_COLOR;
            this.ChannelWidth = 2f;
        }
    }
}
