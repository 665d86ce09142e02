/*
 * Holds one sample value with a status code and a pacing flag, and compares points by that value
 * alone.
 */
namespace Fennemex.Common
{
    public struct PointD
    {
        /// <summary>
        /// Any point whose Val is 0 compares equal to Empty, whatever its status or pacing flag.
        /// </summary>
        public static readonly PointD Empty = new PointD(0, 0, false);

        /// <summary>
        ///  数据
        /// </summary>
        public short Val { get; set; }
        /// <summary>
        ///  状态
        /// </summary>
        public int Statu { get; set; }
        /// <summary>
        ///  是否起搏
        /// </summary>
        public bool IsPacing { get; set; }

        public PointD(short val, int statu = 0, bool pacing = false)
        {
            IsPacing = pacing;
            Statu = statu;
            Val = val;
        }
        /// <summary>
        /// Only Val is compared, so Statu and IsPacing are ignored.
        /// </summary>
        public static bool operator ==(PointD a, PointD b)
        {
            return a.Val == b.Val;
        }
        public static bool operator !=(PointD a, PointD b)
        {
            return a.Val != b.Val;
        }
    }
}
