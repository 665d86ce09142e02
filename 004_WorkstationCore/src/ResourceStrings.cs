namespace Workstation.Core
{
    /// <summary>
    /// Stand-in: the program's numbered string table is not part of the source. Every lookup
    /// returns an empty string.
    /// </summary>
    internal static class ResourceStrings
    {
        internal static class Bootstrap
        {
            internal static string L3hoFlcqP6(int id)
            {
                return string.Empty;
            }
        }
    }
}

namespace Workstation.Core
{
    public partial class MainForm
    {
        /// <summary>
        /// 按编号取资源字符串（stand-in table above: empty string）
        /// </summary>
        private static string ResolveServiceObject(int id)
        {
            return ResourceStrings.Bootstrap.L3hoFlcqP6(id);
        }
    }
}
