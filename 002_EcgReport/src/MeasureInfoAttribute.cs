/*
 * Defines a class attribute holding one integer, Count, set once by the constructor and read-only
 * afterwards.
 */
using System;

namespace Ecg.Report
{
    /// <summary>
    /// 报告信息类上标明其测量参数的个数（报告排版时测量值区的行数）
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MeasureInfoAttribute : Attribute
    {
        public MeasureInfoAttribute(int count)
        {
            Count = count;
        }

        public int Count { get; }
    }
}
