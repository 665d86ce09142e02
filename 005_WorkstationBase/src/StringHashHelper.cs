/*
 * Hashes the string's UTF-16 chars, XOR then multiply, wrapping at 32 bits. Null and empty both
 * return 2166136261; "a" gives 0xE40C292C.
 */
namespace Workstation.Base
{
    /// <summary>
    /// 字符串哈希（FNV-1a，32位），用于按字符串分支
    /// </summary>
    internal static class StringHashHelper
    {
        internal static uint ComputeStringHash(string s)
        {
            uint hash = 2166136261u;
            if (s != null)
            {
                for (int i = 0; i < s.Length; i++)
                    hash = (s[i] ^ hash) * 16777619u;
            }
            return hash;
        }
    }
}
