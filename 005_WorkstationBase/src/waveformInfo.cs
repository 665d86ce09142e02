using Newtonsoft.Json;

namespace Workstation.Base
{
    /// <summary>
    /// waveform info
    /// </summary>
    public class waveformInfo
    {
        /// <summary>
        /// Waveform length, kept apart from data; nothing here checks that it matches the content
        /// of data.
        /// </summary>
        private int _size;
        /// <summary>
        /// 波形长度
        /// </summary>
        public int size { get { return _size; } set { _size = value; } }

        /// <summary>
        /// The waveform is held as a single string, not an array of samples.
        /// </summary>
        private string _data;
        /// <summary>
        /// 心电数据
        /// </summary>
        public string data { get { return _data; } set { _data = value; } }
    }
}
