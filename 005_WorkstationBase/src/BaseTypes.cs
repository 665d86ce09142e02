/*
 * Small shared types: a class attribute carrying a flag, language key constants and an enum,
 * display prefixes, a display mode value, and extension helpers for text lookup, integer parsing
 * and table column spans.
 */
using System;
using System.Windows.Forms;
using Fennemex.Common;

namespace Workstation.Base
{
    /// <summary>
    /// 标记窗体在加载时初始化心电算法（BaseForm_Load / BaseForm_FormClosed 检查构造参数为 true）
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class AutoResizeAttribute : Attribute
    {
        /// <summary>
        /// Set only by the constructor, so `[AutoResize]` with no argument means true.
        /// </summary>
        public bool AutoResize { get; private set; }

        public AutoResizeAttribute(bool autoResize = true)
        {
            AutoResize = autoResize;
        }
    }

    /// <summary>
    /// 语言资源键（键名即未翻译时显示的文本）
    /// </summary>
    public static class LangConstants
    {
        /// <summary>
        /// Slash and Degree are literal text, unlike the keys below, whose value equals their own
        /// name.
        /// </summary>
        public const string Slash = "/";
        public const string Degree = "°";
        public const string MSG_CONNECT_SERVER_FAILED = "MSG_CONNECT_SERVER_FAILED";
        public const string MSG_RECEIVE_DATA_FAILED = "MSG_RECEIVE_DATA_FAILED";
        public const string MSG_RECEIVE_DATA_FAILED_SPACENET = "MSG_RECEIVE_DATA_FAILED_SPACENET";
        /// <summary>
        /// These two values are numbering prefixes, not key names.
        /// </summary>
        public const string MSG_1_DATA_SOURCE = "1. ";
        public const string MSG_2_DATA_SOURCE = "2. ";
        public const string TXT_DELAY_LOADING = "TXT_DELAY_LOADING";
        public const string TXT_MENU_CONFIG = "TXT_MENU_CONFIG";
        public const string TXT_DEVICE_MANAGE = "TXT_DEVICE_MANAGE";
    }

    public static class Enums
    {
        /// <summary>
        /// 语言资源键，以 nameof 取键名
        /// </summary>
        public enum LangEnum
        {
            /// <summary>
            /// The member names are the keys, so renaming a member changes the key that is looked
            /// up.
            /// </summary>
            S,
            unit_BPM,
            unit_ms
        }
    }

    /// <summary>
    /// 属性表中显示值的前缀，保存前去掉
    /// </summary>
    public static class DictionaryTypes
    {
        public const string PAT_ID = "PAT_ID";
        public const string BED_NO = "BED_NO";
        public const string TECH = "TECH";
    }

    /// <summary>
    /// EcgSettings.DisplayMode 的取值：0-同步，1-实时（各导联不等长）
    /// </summary>
    public static class DisplayMode
    {
        /// <summary>
        /// Only mode 1 has a named constant here.
        /// </summary>
        public const int Mode1 = 1;
    }

    internal static class BaseFormExtensions
    {
        /// <summary>
        /// 按编号查找的界面文字表不在本项目中：此查找为替代，总返回空字符串。
        /// </summary>
        public static string GetText(this PersistDictionary<string> langs, int textId, string formName)
        {
            return string.Empty;
        }

        /// <summary>
        /// 文本转整数，不是整数时返回 -1
        /// </summary>
        public static int ValParseToInt(this string val)
        {
            // Returns -1 for null, empty, non-numeric or out-of-range text. For example, "12"
            // gives 12 and "1.5" gives -1, so a genuine -1 reads the same as a failure.
            int result;
            return int.TryParse(val, out result) ? result : -1;
        }

        /// <summary>
        /// 设置子控件在表格中横跨的列数（旁边的面板隐藏时占满整行）
        /// </summary>
        public static void DisplayChildControl(this TableLayoutPanel panel, Control child, int span)
        {
            // A span of 1 keeps the child in its own column. A span of 2 in a two-column table
            // stretches it across the neighbouring column.
            panel.SetColumnSpan(child, span);
        }
    }
}
