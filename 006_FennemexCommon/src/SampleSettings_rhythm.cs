/*
 * Settings for rhythm acquisition: sampling duration, output folder, wave settings and a single
 * lead index. The duration defaults to 60.
 */
namespace Fennemex.Common
{
    public class SampleSettings_rhythm
    {
        private int _SamplingDuration;//采样时长

        private string _OutputPath;//输出文件夹
        private WaveSettings _WaveSettingInfo;//当前波形设置信息

        private int _LeadIndex;

        public int SamplingDuration { get => _SamplingDuration; set { _SamplingDuration = value; } }
        public string OutputPath { get => _OutputPath; set { _OutputPath = value; } }
        public WaveSettings WaveSettingInfo { get => _WaveSettingInfo; set { _WaveSettingInfo = value; } }
        public int LeadIndex { get => _LeadIndex; set { _LeadIndex = value; ; } }

        public SampleSettings_rhythm()
        {
            // LeadIndex stays 0 and WaveSettingInfo stays null unless they are assigned; the
            // output folder is resolved the same way as in SampleSettings.
            _SamplingDuration = 60;
            _OutputPath = Fennemex.Utilities.PubFuns.GetAbsolutePath("实时数据同步", true, true);
        }

    }
}
