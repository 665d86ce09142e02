namespace Fennemex.Common
{
    /// <summary>
    /// 检查类别
    /// </summary>
    public enum ExaminationCategory
    {
        /// <summary>
        /// 心律分析
        /// </summary>
        RhythmAnalysis = 7
    }
}
