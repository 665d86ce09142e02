namespace Ecg.Report
{
    /// <summary>
    /// QRS 数据
    /// </summary>
    public class VlpJson
    { 
        /// <summary>
        /// 总的心拍数(实际测量版本)
        /// </summary>
        public int beatCount { get; set; }
        /// <summary>
        /// 使用的心拍数
        /// </summary>
        public int usedBeatCount { get; set; }
        /// <summary> 
        /// 当前显示的qrs时间 
        /// </summary>
        public int qrsTime { get; set; }
        /// <summary> 
        /// 滤波后的显示的qrs时间 
        /// </summary>
        public int filterQrsTime { get; set; }
        /// <summary>
        /// 噪声电平
        /// </summary>
        public double noiseLevel { get; set; }
        /// <summary>
        /// P 波起始时刻数据
        /// </summary>
        public int pBegin { get; set; }
        /// <summary>
        /// P 波结束时刻数据
        /// </summary>
        public int pEnd { get; set; }
        /// <summary>
        /// Q 波起始时刻
        /// </summary>
        public int qBegin { get; set; }
        /// <summary>
        /// S 波结束时刻
        /// </summary>
        public int sEnd { get; set; }
        /// <summary>
        /// T 波起始时刻
        /// </summary>
        public int tBegin { get; set; }
        /// <summary>
        /// T 波结束时刻
        /// </summary>
        public int tEnd { get; set; }
        /// <summary>
        /// 正常窦性R波个数
        /// </summary>
        public int rNumber { get; set; }
        /// <summary>
        /// R 波的峰值位置
        /// </summary>
        public int[] rPos { get; set; }
        /// <summary>
        /// 正常窦性矢量心电图数据量(矩阵的行数)
        /// </summary>
        public int vcgLen { get; set; }
        /// <summary>
        /// 正常窦性矢量心电图数据(矩阵列数据)
        /// </summary>
        public int[] vcgX { get; set; }
        /// <summary>
        /// 正常窦性矢量心电图数据(矩阵列数据)
        /// </summary>
        public int[] vcgY { get; set; }
        /// <summary>
        /// 正常窦性矢量心电图数据(矩阵列数据)
        /// </summary>
        public int[] vcgZ { get; set; }
        /// <summary>
        /// 平均波形数据量
        /// </summary>
        public int averageBeatLen { get; set; }
        /// <summary>
        /// 平均波形数据
        /// </summary>
        public int[] averageBeatX { get; set; }
        /// <summary>
        /// 平均波形数据
        /// </summary>
        public int[] averageBeatY { get; set; }
        /// <summary>
        /// 平均波形数据
        /// </summary>
        public int[] averageBeatZ { get; set; }
        /// <summary>
        /// 叠加波形数据量
        /// </summary>
        public int superimposeLen { get; set; }
        /// <summary>
        /// 叠加波形数据
        /// </summary>
        public double[] superimpose { get; set; }
    }
}
