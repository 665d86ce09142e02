namespace Fennemex.Common
{
    /// <summary>
    /// ECG 图像文件生成格式
    /// </summary>
    public enum EcgFormat
    {
        /// <summary>
        /// ZQECG格式
        /// </summary>
        EcgFormat_TORTEFEN = 0,
        /// <summary>
        /// PDF文件
        /// </summary>
        EcgFormat_PDF,
        /// <summary>
        /// PNG
        /// </summary>
        EcgFormat_PNG,
        /// <summary>
        /// JPEG
        /// </summary>
        EcgFormat_JPG,
        /// <summary>
        /// XML
        /// </summary>
        EcgFormat_XML,
        /// <summary>
        /// HL7
        /// </summary>
        EcgFormat_HL7,
        /// <summary>
        /// DICOM
        /// </summary>
        EcgFormat_DICOM,
        /// <summary>
        /// Members after PDF take implicit values, so inserting one here shifts every later
        /// format's number and breaks any stored or exchanged value. Add new formats only at the
        /// end.
        /// </summary>
        EcgFormat_PNG_W,
        EcgFormat_JPG_W,
        /// <summary>
        /// 报告文档ini
        /// </summary>
        EcgFormat_INI,
        /// <summary>
        /// JSON follows INI by implicit numbering; keep this order.
        /// </summary>
        EcgFormat_JSON,
        /// <summary>
        /// XML file without wave data
        /// </summary>
        EcgFormat_XML_NW,
        /// <summary>
        /// BMP
        /// </summary>
        EcgFormat_BMP,
        /// <summary>
        /// GIF
        /// </summary>
        EcgFormat_GIF
    }
}
