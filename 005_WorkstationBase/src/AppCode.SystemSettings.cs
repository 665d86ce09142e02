/*
 * Loads application-level settings from Config/ApplicationSettings.xml under the base directory
 * into the static CommonValues properties. It selects the SettingItem elements whose CfgType
 * attribute matches the AppSetting enum value. It then walks each item's child elements and maps
 * every child, by its element name, to one property, converting the text to a string, color,
 * integer, float or flag. A setting absent from the file leaves its CommonValues property as it
 * was. Any exception after the file check is swallowed, so values assigned before the failure stay
 * in place.
 */
using System;
using System.IO;
using System.Xml;
using System.IO.Ports;
using System.Windows.Forms;
using Fennemex.Common;

namespace Workstation.Base
{
    public partial class AppCode
    {
        /// <summary>
        /// 从配置文件中读取部分设置
        /// </summary>
        private static void LoadSystemSettings()
        {
            // The path is made of three parts: the base directory, the Config folder and the file
            // name.
            string configFilePath = Path.Combine(Fennemex.Utilities.PubFuns.GetBaseDirectory(), "Config", "ApplicationSettings.xml");
            // A missing file is not treated as an error: the method returns before any assignment,
            // so every CommonValues property keeps its prior value.
            if (!File.Exists(configFilePath))
                return;

            // The empty catch below covers loading, querying and every assignment, so a malformed
            // file or a bad value ends the method silently instead of propagating.
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                // With whitespace preserved, the indentation between elements is loaded as
                // separate whitespace nodes, which is why the inner loop checks each child's
                // NodeType before using its name.
                xmldoc.PreserveWhitespace = true;
                xmldoc.Load(configFilePath);
                // XPath compares the CfgType attribute numerically with the enum's integer value,
                // so for a value of 2 the predicate is [@CfgType=2]. Items with another or no
                // CfgType are ignored. Matching items are processed in document order, so a key
                // repeated in a later item overwrites the earlier value.
                XmlNodeList xnl = xmldoc.SelectNodes("FennemexSetting/SettingItems/SettingItem[@CfgType=" + ((int)EnumCfgType.AppSetting).ToString() + "]");
                foreach (XmlNode xn in xnl)
                {
                    if (xn.NodeType != XmlNodeType.Element)
                        continue;

                    //遍历所有子节点
                    foreach (XmlNode xnNode in xn)
                    {
                        if (xnNode.NodeType == XmlNodeType.Element)
                        {
                            // Matching is on the exact, case-sensitive element name, so a
                            // differently cased name falls through to the default branch.
                            string keyName = xnNode.Name;

                            switch (keyName)
                            {
                                case "UploadServerAddress":
                                    // Stored verbatim, including any whitespace inside the
                                    // element; an empty element sets an empty string.
                                    CommonValues.UploadServerAddress = xnNode.InnerText;
                                    break;
                                case "OrganizationLogo":
                                    CommonValues.OrganizationLogo = xnNode.InnerText;
                                    break;
                                case "ReportBackgroundColor":
                                    // The conversion is done by ColorTranslator.FromHtml. Any
                                    // exception it raises ends the loading of the rest of the file
                                    // in the same way as the integer settings.
                                    CommonValues.ReportBackgroundColor = System.Drawing.ColorTranslator.FromHtml(xnNode.InnerText);
                                    break;
                                case "ReportWaveColor":
                                    CommonValues.ReportWaveColor = System.Drawing.ColorTranslator.FromHtml(xnNode.InnerText);
                                    break;
                                case "ReportGridColor1":
                                    CommonValues.ReportGridColor1 = System.Drawing.ColorTranslator.FromHtml(xnNode.InnerText);
                                    break;
                                case "ReportGridColor5":
                                    CommonValues.ReportGridColor5 = System.Drawing.ColorTranslator.FromHtml(xnNode.InnerText);
                                    break;
                                case "ReportGridStyle":
                                    // Convert.ToInt32 throws FormatException on empty or
                                    // non-numeric text and OverflowException outside the Int32
                                    // range. Either one jumps to the catch and skips all remaining
                                    // children and items.
                                    CommonValues.ReportGridStyle = Convert.ToInt32(xnNode.InnerText);
                                    break;
                                case "SignaturePosition":
                                    CommonValues.SignaturePosition = Convert.ToInt32(xnNode.InnerText);
                                    break;
                                case "IsShowParamBeforePrint":
                                    // A flag becomes true only when the text is exactly "是". Any
                                    // other text, including an empty element or padded whitespace,
                                    // sets it to false rather than leaving it unchanged.
                                    CommonValues.IsShowParamBeforePrint = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsPreviewBeforePrint":
                                    CommonValues.IsPreviewBeforePrint = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsPidChangeable":
                                    CommonValues.IsPidChangeable = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsSaveToHIS":
                                    CommonValues.IsSaveToHIS = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsUploadEnabled":
                                    CommonValues.IsUploadEnabled = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsOutputDiagResult":
                                    CommonValues.IsOutputDiagResult = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsOutputDiagParameters":
                                    CommonValues.IsOutputDiagParameters = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsOutputMinnesotaCode":
                                    CommonValues.IsOutputMinnesotaCode = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsAutoRefresh":
                                    CommonValues.IsAutoRefresh = xnNode.InnerText.Equals("是");
                                    break;
                                case "DirectoryToRefresh":
                                    // Taken as raw text; nothing here checks that the directory
                                    // exists.
                                    CommonValues.DirectoryToRefresh = xnNode.InnerText;
                                    break;
                                case "VerificationMode":
                                    // Follows the same integer rule as ReportGridStyle, so a
                                    // non-numeric value stops the rest of the loading.
                                    CommonValues.VerificationMode = Convert.ToInt32(xnNode.InnerText);
                                    break;
                                case "IsSaveOperateLog":
                                    CommonValues.IsSaveOperateLog = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsRememberLoginAccount":
                                    CommonValues.IsRememberLoginAccount = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsCheckPacketLoss":
                                    CommonValues.IsCheckPacketLoss = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsReserveFilterLine":
                                    CommonValues.IsReserveFilterLine = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsWriteLog":
                                    CommonValues.IsWriteLog = xnNode.InnerText.Equals("是");
                                    break;
                                case "DefaultEmptyValueText":
                                    // Stored verbatim, so an empty element yields an empty string.
                                    CommonValues.DefaultEmptyValueText = xnNode.InnerText;
                                    break;
                                case "IsAutoExport":
                                    CommonValues.IsAutoExport = xnNode.InnerText.Equals("是");
                                    break;
                                case "LanguageID":
                                    // Parsed as Int32 with no range check against any list of
                                    // languages.
                                    CommonValues.LanguageID = Convert.ToInt32(xnNode.InnerText);
                                    break;
                                case "IsPromptLeadReversed":
                                    CommonValues.IsPromptLeadReversed = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsReserveDataWhenStop":
                                    CommonValues.IsReserveDataWhenStop = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsMagneticInterfaceEnabled":
                                    CommonValues.IsMagneticInterfaceEnabled = xnNode.InnerText.Equals("是");
                                    break;
                                case "CommBaudRate":
                                    // Any Int32 is accepted here, including 0 or negative numbers,
                                    // because no check is made against valid baud rates.
                                    CommonValues.CommBaudRate = Convert.ToInt32(xnNode.InnerText);
                                    break;
                                case "IsExportAllWaves":
                                    CommonValues.IsExportAllWaves = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsDeleteFile":
                                    CommonValues.IsDeleteFile = xnNode.InnerText.Equals("是");
                                    break;
                                case "IsDisplayModeEnabled":
                                    CommonValues.IsDisplayModeEnabled = xnNode.InnerText.Equals("是");
                                    break;
                                case "PaceBoostHeight":
                                    float paceBoostHeight;
                                    // Unlike the integer settings, invalid text only leaves
                                    // PaceBoostHeight unchanged, and loading continues with the
                                    // next element. Parsing uses the current culture's separators,
                                    // so the same text can give different values on differently
                                    // configured machines.
                                    if (float.TryParse(xnNode.InnerText, out paceBoostHeight))
                                        CommonValues.PaceBoostHeight = paceBoostHeight;
                                    break;
                                // Element names not listed above are ignored without error.
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
