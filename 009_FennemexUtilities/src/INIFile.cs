/*
 * Reads and writes one key=value entry per call by rescanning the whole file as UTF-8 each time,
 * with no caching, so path can be changed between calls. Section and key names are trimmed and
 * matched case-insensitively, and a write rewrites every line of the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Fennemex.Utilities
{
    /// <summary>
    /// INI 配置文件读写（[节] 键=值，UTF-8）
    /// </summary>
    public class INIFile
    {
        public string path;

        public INIFile(string INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// 读取键值，没有该节或键时返回空字符串
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            if (!File.Exists(path))
                return string.Empty;
            string section = null;
            foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                string line = raw.Trim();
                // Lines before any header belong to the null section, which matches only a null
                // Section argument.
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                // pos > 0 skips lines without '=' or with an empty key. The first match wins, and
                // the value is everything after the first '=', so 'a=b=c' reads 'b=c'.
                int pos = line.IndexOf('=');
                if (pos > 0 && string.Equals(section, Section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(line.Substring(0, pos).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(pos + 1).Trim();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 写入键值：替换已有的键，否则加到节末尾（没有该节时新建）
        /// </summary>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path, Encoding.UTF8)) : new List<string>();
            string section = null;
            // sectionEnd is the insertion index: just after the header, then after each non-blank
            // line in the section, so a new key lands before trailing blank lines. A value of -1
            // means the section was not found.
            int sectionEnd = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    if (string.Equals(section, Section, StringComparison.OrdinalIgnoreCase))
                        sectionEnd = i + 1;
                    continue;
                }
                if (!string.Equals(section, Section, StringComparison.OrdinalIgnoreCase))
                    continue;
                int pos = line.IndexOf('=');
                if (pos > 0 && string.Equals(line.Substring(0, pos).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                {
                    // The replaced line takes the caller's Key spelling and loses the original
                    // spacing.
                    lines[i] = Key + "=" + Value;
                    File.WriteAllLines(path, lines, Encoding.UTF8);
                    return;
                }
                if (line.Length > 0)
                    sectionEnd = i + 1;
            }
            if (sectionEnd < 0)
            {
                // When the section is missing, its header is appended and the key goes after it,
                // so an empty or absent file becomes '[S]' then 'K=V'.
                lines.Add("[" + Section + "]");
                sectionEnd = lines.Count;
            }
            lines.Insert(sectionEnd, Key + "=" + Value);
            File.WriteAllLines(path, lines, Encoding.UTF8);
        }
    }
}
