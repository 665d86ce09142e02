using Workstation.Base;

namespace Ecg.Sample
{
    /// <summary>
    /// 正交导联（Frank）采集窗体的基类：TVCG/VCG/VLP 采集共用 BaseDataSample 的工具栏、通讯与设置。
    /// </summary>
    public class BaseDataSample_Frank : BaseDataSample
    {
    }
}
