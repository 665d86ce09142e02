namespace Fennemex.Common
{
    /// <summary>
    /// ECG 走纸速度
    /// </summary>
    public enum EcgSpeed
    {
        /// <summary>
        /// 5mm/s
        /// </summary>
        EcgSpeed_5 = 0,
        /// <summary>
        /// 6.25mm/s
        /// </summary>
        EcgSpeed_6_25,
        /// <summary>
        /// 10mm/s
        /// </summary>
        EcgSpeed_10,
        /// <summary>
        /// 12.5mm/s
        /// </summary>
        EcgSpeed_12_5,
        /// <summary>
        /// 25mm/s
        /// </summary>
        EcgSpeed_25,
        /// <summary>
        /// 50mm/s
        /// </summary>
        EcgSpeed_50
    }
}
