/*
 * Lists the relative paths of the lead wiring diagram images, one PNG per lead arrangement, all
 * under Resources\images with backslash separators; they are compile-time constants and nothing
 * here checks that the files exist.
 */
namespace Fennemex.Common
{
    /// <summary>
    /// 导联接线示意图文件名（相对程序目录）
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each constant name matches its file name, e.g. JieXianTuC9 gives JieXianTuC9.png.
        /// </summary>
        internal const string JieXianTu3 = @"Resources\images\JieXianTu3.png";
        internal const string JieXianTu5 = @"Resources\images\JieXianTu5.png";
        internal const string JieXianTuC9 = @"Resources\images\JieXianTuC9.png";
        internal const string JieXianTuV3R = @"Resources\images\JieXianTuV3R.png";
        internal const string JieXianTuV4R = @"Resources\images\JieXianTuV4R.png";
        internal const string JieXianTuStd = @"Resources\images\JieXianTuStd.png";
        internal const string JieXianTuFrank = @"Resources\images\JieXianTuFrank.png";
        internal const string JieXianTuCABR = @"Resources\images\JieXianTuCABR.png";
        internal const string JieXianTu10 = @"Resources\images\JieXianTu10.png";
        internal const string JieXianTu12 = @"Resources\images\JieXianTu12.png";
    }
}
