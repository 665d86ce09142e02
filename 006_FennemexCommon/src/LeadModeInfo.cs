/*
 * Describes one lead-mode configuration: the mode it applies to, the lead system, a layout index
 * and the leads chosen for single-rhythm and three-rhythm strips. EcgSettings keeps an array of
 * these in LeadModesInfo. Nothing in either class ties an entry's LeadMode to its array position
 * or prevents two entries for the same mode. Each setter only stores the value.
 */
namespace Fennemex.Common
{
    /// <summary>
    /// 导联模式信息
    /// </summary>
    public class LeadModeInfo
    {
        /// <summary>
        /// 导联模式： 0-单导联（可选择任意导联）， 1-6导联， 2-12导联， 3-自定义导联， 4-3RHYTHM（mac）, 5-changjing (mac)， 6-顺序导联(mac)
        /// </summary>
        public int LeadMode
        {
            get
            {
                return leadMode;
            }
            set
            {
                if (leadMode != value)
                {
                    leadMode = value;
                }
            }
        }
        /// <summary>
        /// Defaults to 0, the single-lead mode in the summary; no check keeps it within the listed
        /// values 0 to 6.
        /// </summary>
        private int leadMode;
        /// <summary>
        /// 导联系统： 0-欧美式导联,  1-国际式导联
        /// </summary>
        public Tissues LeadSystem
        {
            get
            {
                return tissues;
            }
            set
            {
                if (tissues != value)
                {
                    tissues = value;
                }
            }
        }
        /// <summary>
        /// Starts at the Tissues enum's zero value.
        /// </summary>
        private Tissues tissues;

        /// <summary>
        /// 布局索引，用于指定不同的版面
        /// </summary>
        public int LayoutIndex
        {
            get
            {
                return layoutIndex;
            }
            set
            {
                if (layoutIndex != value)
                {
                    layoutIndex = value;
                }
            }
        }
        /// <summary>
        /// Defaults to 0 and is not range checked.
        /// </summary>
        private int layoutIndex;

        /// <summary>
        /// 单节律导联
        /// </summary>
        public int SingleRhythmLead
        {
            get
            {
                return singleRhythmLead;
            }
            set
            {
                if (singleRhythmLead != value)
                {
                    singleRhythmLead = value;
                }
            }
        }
        /// <summary>
        /// Defaults to 0, the same lead as ThreeRhythmLead1.
        /// </summary>
        private int singleRhythmLead;
        /// <summary>
        /// 三节律导联一
        /// </summary>
        public int ThreeRhythmLead1
        {
            get
            {
                return threeRhythmLead1;
            }
            set
            {
                if (threeRhythmLead1 != value)
                {
                    threeRhythmLead1 = value;
                }
            }
        }
        /// <summary>
        /// The three rhythm leads default to 0, 1 and 2, so a fresh instance already names three
        /// different leads. The setters do not stop two of them from being set to the same lead.
        /// </summary>
        private int threeRhythmLead1;

        /// <summary>
        /// 三节律导联二
        /// </summary>
        public int ThreeRhythmLead2
        {
            get
            {
                return threeRhythmLead2;
            }
            set
            {
                if (threeRhythmLead2 != value)
                {
                    threeRhythmLead2 = value;
                }
            }
        }
        private int threeRhythmLead2 = 1;

        /// <summary>
        /// 三节律导联三
        /// </summary>
        public int ThreeRhythmLead3
        {
            get
            {
                return threeRhythmLead3;
            }
            set
            {
                if (threeRhythmLead3 != value)
                {
                    threeRhythmLead3 = value;
                }
            }
        }
        private int threeRhythmLead3 = 2;

    }
}
