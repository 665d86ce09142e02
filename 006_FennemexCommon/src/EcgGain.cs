namespace Fennemex.Common
{
    /// <summary>
    /// ECG 增益
    /// </summary>
    public enum EcgGain
    {
        /// <summary>
        /// 1.25mm/mV
        /// </summary>
        EcgGain_1_25 = 0,
        /// <summary>
        /// 2.5mm/mV
        /// </summary>
        EcgGain_2_5,
        /// <summary>
        /// 5mm.mV
        /// </summary>
        EcgGain_5,
        /// <summary>
        /// 10mm/mV
        /// </summary>
        EcgGain_10,
        /// <summary>
        /// 20mm/mV
        /// </summary>
        EcgGain_20,
        /// <summary>
        /// 40mm.mV
        /// </summary>
        EcgGain_40,
        /// <summary>
        /// Auto follows the fixed gains with value six. Code that maps gains to millimetres per
        /// millivolt has no fixed scale for it.
        /// </summary>
        EcgGain_Auto,//自动增益
    }
}
