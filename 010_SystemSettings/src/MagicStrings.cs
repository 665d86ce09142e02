/*
 * Holds the constants for the ECG settings: the name of the JSON settings file, its directory
 * relative to the program, and the language keys that title and word the log entries of the
 * settings menu.
 */
namespace SystemSettings
{
    /// <summary>
    /// 心电设置用到的固定字符串：设置文件的位置，以及日志用的语言键
    /// </summary>
    static class MagicStrings
    {
        /// <summary>
        /// 设置文件所在目录（相对程序目录），005 AppCode.LoadEcgSettings从程序目录读取
        /// </summary>
        public const string EcgSettingsFilePath = "";
        public const string EcgSettingsFileName = "EcgSettings.json";

        /// <summary>
        /// 语言键：日志标题（心电设置菜单）与日志结果
        /// </summary>
        public const string EcgFormSettingsMenuWords = "EcgFormSettingsMenuWords";
        public const string LogMsgConstatnt08 = "LogMsgConstatnt08";
    }
}
