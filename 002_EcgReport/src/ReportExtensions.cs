using System;

namespace Ecg.Report
{
    public static class ReportExtensions
    {
        // 数值型指标精度舍弃为0 报告显示--
        public static string ToReportText(this double inputVal,int decimals,string unit = "")
        {
            double val = 0;
            string str;
            if (inputVal != 0)
                val = Math.Round(inputVal, decimals, MidpointRounding.AwayFromZero);
            // A value that rounds to zero at the given decimals prints as "--", e.g. 0.004 with 2
            // decimals.
            if ((val == 0))
                str = "--";
            else
                str = val.ToString("F"+decimals);
            return str + unit;
        }
    }
}
