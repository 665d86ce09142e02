/*
 * Formats doubles as fixed-decimal report text with a unit, appends units to measurement text, and
 * encodes images as PNG bytes for reports.
 */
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
            // A value that rounds to zero shows as "--": 0.004 with 2 decimals gives "--", while
            // 2.5 with 0 decimals rounds away from zero to "3". The unit is appended either way.
            if ((val == 0))
                str = "--";
            else
                str = val.ToString("F"+decimals);
            return str + unit;
        }

        // 测量值文字加上单位（按设备类型的显示方式：数值后直接接单位）
        public static string SetLanguagAware(this string value, string deviceType, string unit)
        {
            return value + unit;
        }

        // 图像以 PNG 编码为字节（供 PDF 图像使用）
        public static byte[] ToPngBytes(this System.Drawing.Image image)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                // ToArray takes the written bytes before the using block disposes the stream.
                return ms.ToArray();
            }
        }
    }
}
