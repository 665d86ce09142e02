namespace Fennemex.Common
{
    /// <summary>
    /// 心电内导联定义
    /// </summary>
    public enum EcgDerivation
    {
        //FRANK and CABRERA
        None = 0,
        /// <summary>
        /// Numbering is implicit after None at zero, so keep this order when adding members.
        /// </summary>
        From8To15,          //从标准12导 导出 (FRANK 导联和 CABERRA )标准导出
        From10To18,         //从右胸导联 导出 (FRANK 导联和 CABERRA )标准导出
    }
}
