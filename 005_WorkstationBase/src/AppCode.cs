/*
 * Gathers static startup routines: a dongle-status check and an activation-code comparison, each
 * of which logs any exception and answers false; InitializeSystemSettings, which sets screen scale
 * factors, optionally loads stored settings, fills per-language layout settings and then loads the
 * current language's strings through LoadLanguage; and two UpdateSystemSetting overloads that
 * rewrite values in Config\ApplicationSettings.xml and save it. Results land in shared
 * CommonValues fields, so InitializeSystemSettings must run before code reads the scales or
 * language strings.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Utilities;

namespace Workstation.Base
{
    public partial class AppCode
    {
        public static bool CheckUsbDogStatus(IWin32Window owner = null)
        {
            // Only status 2 sets true; 0, -1 and 1 each show a prompt and leave false, and any
            // other value falls through the switch silently with false.
            bool result = false;

            try
            {
                // When SoftRunStatus is false the dog status is never read; a prompt is shown and
                // the result stays false.
                if (CommonValues.SoftRunStatus)
                {
                    int status = CommonValues.SoftDogStatus;

                    switch (status)
                    {
                        case 0:
                            CommonFuns.PromptMessage("ERROR_USB_DRIVER", 0, MessageBoxButtons.OKCancel);
                            break;

                        case -1:
                            CommonFuns.PromptMessage("ERROR_USB_DISCONNECT", 0, MessageBoxButtons.OKCancel);
                            break;

                        case 1:
                            CommonFuns.PromptMessage("ERROR_SOFT_OVERRUN", 0, MessageBoxButtons.OKCancel);
                            break;

                        case 2:
                            result = true;
                            break;
                    }
                }
                else
                {
                    CommonFuns.PromptMessage("无法判断软件加密狗的现状", 0, MessageBoxButtons.OKCancel);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged under "DOG" and swallowed, so callers see false rather
                // than an error.
                string message = $"调用：{ex.StackTrace}{Environment.NewLine}异常：{ex.Message}";
                Logger.CreateLog(message, "DOG");
            }

            return result;
        }

        public static bool CheckActivationStatus(string machineCode, string registerString)
        {
            bool result = false;

            try
            {
                string info = string.Empty;

                // machineCode must be valid Base64 or FromBase64String throws, which the catch
                // turns into false.
                byte[] data = (byte[])DesSecurity.Decrypt(AppConstants.Key, Convert.FromBase64String(machineCode));

                if (data != null)
                {
                    info = Encoding.GetEncoding(AppConstants.EnCodePage).GetString(data);
                    // The decrypted text is lowercased, then compared case-sensitively against the
                    // Base64 form of registerString encoded with the same code page.
                    result = string.Compare(info.ToLower(), Convert.ToBase64String(Encoding.GetEncoding(AppConstants.EnCodePage).GetBytes(registerString)), false) == 0;
                }
            }
            catch (Exception ex)
            {
                string message = $"调用：{ex.StackTrace}{Environment.NewLine}异常：{ex.Message}";
                Logger.CreateLog(message, "ACT");

                result = false;
            }

            return result;
        }

        public static void InitializeSystemSettings(bool readRunningInfo)
        {
            #region 1、根据硬件配置调整整体分辨率
            CommonValues.LogPath = Path.Combine(PubFuns.GetBaseDirectory(), "Log\\");
            Rectangle rect = Screen.PrimaryScreen.Bounds;
            // Scales are relative to a 1920 by 1040 layout; a 1920 by 1080 screen gives WidthScale
            // 1.0 and HeightScale about 1.038.
            CommonValues.WidthScale = rect.Width / 1920f;
            CommonValues.HeightScale = rect.Height / 1040f;
            #endregion

            // When readRunningInfo is false, loading is skipped and the language load below uses
            // whatever LanguageID already holds.
            if (readRunningInfo)
            {
                #region 2、读取系统配置信息
                LoadSystemSettings();
                LoadEcgSettings();
                #endregion
            }

            #region 3、设置语言清单
            foreach (var id in SysConstants.Locales.Keys)
            {
                if (id == 2052)
                {
                    // Locale 2052 keeps font scale 1.0 with line height 1.1, while every other
                    // locale shrinks fonts to 0.85 and widens lines to 1.5.
                    CommonValues.LangsSettings[id] = new LanguageSettings() { AdjustFontScale = 1.0f, LineHeightRatio = 1.1f };
                }
                else
                {
                    CommonValues.LangsSettings[id] = new LanguageSettings() { AdjustFontScale = 0.85f, LineHeightRatio = 1.5f };
                }
            }

            // Runs after LangsSettings is filled and replaces the whole string table for the
            // current LanguageID.
            CommonValues.Langs = LoadLanguage(CommonValues.LanguageID);
            #endregion
        }

        public static void UpdateSystemSetting(string nodeName, string value)
        {
            string fullName = Path.Combine(PubFuns.GetBaseDirectory(), "Config", "ApplicationSettings.xml");

            if (!File.Exists(fullName))
            {
                // A missing settings file makes the update a silent no-op.
                return;
            }

            XmlDocument doc = new XmlDocument();
            CommonFuns.SetupEncoding(doc, true);
            doc.Load(fullName);

            // Only elements exactly two levels below FennemexSetting/SettingItems are searched,
            // and every match with that name in any group is updated, not just the first.
            foreach (XmlNode main in doc.SelectSingleNode("FennemexSetting/SettingItems").ChildNodes)
            {
                foreach (XmlNode node in main.ChildNodes)
                {
                    if (node.Name == nodeName)
                    {
                        node.InnerText = value;
                    }
                }
            }

            SaveDocument(doc, fullName);
        }

        public static void UpdateSystemSetting(NameValueCollection paraValues)
        {
            XmlDocument doc = new XmlDocument();
            CommonFuns.SetupEncoding(doc, true);

            string fullName = Path.Combine(PubFuns.GetBaseDirectory(), "Config", "ApplicationSettings.xml");

            if (!File.Exists(fullName))
                return;

            doc.Load(fullName);
            foreach (XmlNode main in doc.SelectSingleNode("FennemexSetting/SettingItems").ChildNodes)
                foreach (XmlNode node in main.ChildNodes)
                    if (paraValues.AllKeys.Contains(node.Name, StringComparer.InvariantCulture))
                    {
                        node.InnerText = paraValues[node.Name];
                    }

            SaveDocument(doc, fullName);
        }

        public static PersistDictionary<string> LoadLanguage(int lcid)
        {
            PersistDictionary<string> result = new PersistDictionary<string>(false);

            string path = Path.Combine(PubFuns.GetBaseDirectory(), "Language", SysConstants.Locales[lcid] + ".xml");

            // A missing language file yields an empty table rather than an error.
            if (File.Exists(path))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                // Only direct children of the first Language element that are named item are read;
                // an item lacking a key or desc attribute throws a NullReferenceException.
                foreach (XmlNode nodeTop in doc.GetElementsByTagName("Language")[0].ChildNodes)
                {
                    if (nodeTop.Name.Equals("item", StringComparison.InvariantCulture))
                    {
                        string key = nodeTop.Attributes["key"].Value;
                        string value = nodeTop.Attributes["desc"].Value;
                        result[key] = value;
                    }
                }
            }

            return result;
        }
    }
}
