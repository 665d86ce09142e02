/*
 * Acquisition settings stored through Newtonsoft.Json, with JsonIgnore keeping the output file
 * type, the one-lead flag and all derived values out of the stored form. The lead lists and the
 * rhythm tuple are not stored; they are rebuilt from the other properties on every read, so they
 * reflect current values. The constructor does not assign WaveSettingInfo, so it must be set
 * before RelatedLeads or RelatedRawLeads is read.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Fennemex.Common
{
    //采集参数类型
    public class SampleSettings
    {
        private int _LeadMode;//导联模式
        private Tissues _LeadSystem;//导联体系
        private int _SamplingDuration;//采样时长

        private string _OutputPath;//输出文件夹
        private string _OutputFileType;//输出文件类型

        private WaveSettings _WaveSettingInfo;//当前波形设置信息

        [JsonIgnore]
        public List<Lead> RelatedLeads {
            get
            {
                // The layout index is looked up in the wave settings for the current LeadMode, so
                // changing either one changes the leads returned; nothing is cached.
                int Layoutindex = WaveSettingInfo.GetLayoutIndex(LeadMode);
                return CommonFuns.GetRelatedLeads(LeadMode, LeadSystem, Layoutindex, this.SingleRhythm,
                    ThreeRhythm1, ThreeRhythm2, ThreeRhythm3, this.OneLeadOnly, false);
            }
        }

        [JsonIgnore]
        public List<Lead> RelatedRawLeads
        {
            get
            {
                int Layoutindex = WaveSettingInfo.GetLayoutIndex(LeadMode);
                // Takes the same arguments as RelatedLeads; the final true is the only difference
                // between the two lists.
                return CommonFuns.GetRelatedLeads(LeadMode, LeadSystem, Layoutindex, this.SingleRhythm,
                    ThreeRhythm1, ThreeRhythm2, ThreeRhythm3, this.OneLeadOnly, true);
            }
        }

        private int _PaceOn; //开启起搏
        private int _PaceLeadIndex;//起搏导联
        private DataCommMode _DataCommMode;//实时同步通信模式
        private int _AutoDiagnose;//是否开启自动诊断，0：全部不开启；1：心电波形；2：起搏波形

        private int _DerivateFrom8To15;
        private int _DerivateFrom10To18;

        private int _SingleRhythm;
        private int _ThreeRhythm1;
        private int _ThreeRhythm2;
        private int _ThreeRhythm3;

        private bool _OneLeadOnly;



        public int LeadMode { get => _LeadMode; set { _LeadMode = value;} }
        public Tissues LeadSystem { get => _LeadSystem; set { _LeadSystem = value; } }
        public int SamplingDuration { get => _SamplingDuration; set { _SamplingDuration = value; } }
        public string OutputPath { get => _OutputPath; set { _OutputPath = value; } }
        /// <summary>
        /// Not stored, so a deserialized instance holds null here until it is assigned.
        /// </summary>
        [JsonIgnore]
        public string OutputFileType { get => _OutputFileType; set { _OutputFileType = value;} }
        public WaveSettings WaveSettingInfo { get => _WaveSettingInfo; set { _WaveSettingInfo = value;} }

        public int PaceOn { get => _PaceOn; set { _PaceOn = value; } }
        public int PaceLeadIndex { get => _PaceLeadIndex; set { _PaceLeadIndex = value;} }
        public DataCommMode DataCommMode { get => _DataCommMode; set { _DataCommMode = value; } }
        public int AutoDiagnose { get => _AutoDiagnose; set { _AutoDiagnose = value; } }
        /// <summary>是否使用常规分析（1 使用）</summary>
        public int IsUseNormalAnalyze { get; set; }
        public int DerivateFrom8To15 { get => _DerivateFrom8To15; set { _DerivateFrom8To15 = value;  } }
        public int DerivateFrom10To18 { get => _DerivateFrom10To18; set { _DerivateFrom10To18 = value; } }
        public int SingleRhythm { get => _SingleRhythm; set { _SingleRhythm = value; ; } }
        public int ThreeRhythm1 { get => _ThreeRhythm1; set { _ThreeRhythm1 = value; } }
        public int ThreeRhythm2 { get => _ThreeRhythm2; set { _ThreeRhythm2 = value; } }
        public int ThreeRhythm3 { get => _ThreeRhythm3; set { _ThreeRhythm3 = value; } }
        /// <summary>
        /// Not stored, so deserialized instances start with false.
        /// </summary>
        [JsonIgnore]
        public bool OneLeadOnly { get => _OneLeadOnly; set { _OneLeadOnly = value; } }

        [JsonIgnore]
        public Tuple<int, int, int> ThreeRhythms
        {
            get
            {
                // A new tuple is built on each read, so it is a snapshot; later changes to the
                // three rhythm properties do not alter a tuple already taken.
                return new Tuple<int, int, int>(this.ThreeRhythm1, this.ThreeRhythm2,this.ThreeRhythm3);
            }
        }

       

        public SampleSettings()
        {
            // Defaults are lead mode 12, duration 10, pace lead index 6 and automatic diagnosis 1
            // (ECG waveform, per the field comment). The three rhythm indices become 0, 1 and 2,
            // with the first left at its zero default.
            _LeadMode = 12;
            _SamplingDuration = 10;
            // The output folder is resolved once here; a value read from JSON or a later
            // assignment replaces it.
            _OutputPath = Fennemex.Utilities.PubFuns.GetAbsolutePath("实时数据同步", true, true);
            _PaceLeadIndex = 6;
            _AutoDiagnose = 1;
            _ThreeRhythm2 = 1;
            _ThreeRhythm3 = 2;
        }
    }
}
