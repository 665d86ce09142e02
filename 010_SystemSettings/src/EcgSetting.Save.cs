/*
 * Collects the values of the ECG settings dialog into _ecgSettings, writes them as indented JSON
 * to the settings file, publishes them to CommonValues.EcgSettings and logs the change. The same
 * partial class also sets the form's window creation style and releases its components.
 * saveSettings returns true only when the write, the publish and the log call all finish; any
 * exception is shown to the user, logged, and yields false.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;

using Fennemex.Utilities;
using Fennemex.Common;
using Fennemex.DAL;

using Workstation.Base;

namespace SystemSettings
{
    public partial class EcgSetting : BaseDialogForm
    {
        #region 窗体关于动画的代码

        /// <summary>
        /// At design time the base parameters are returned unchanged; at runtime an extra
        /// extended-style flag is ORed into ExStyle before the window is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                if (DesignMode)
                {
                    return base.CreateParams;
                }
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 33554432;
                return cp;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components holds designer-created resources and may be null when none were
                // added.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region private methods



        /// <summary>
        /// 保存
        /// </summary>
        private bool saveSettings()
        {
            bool isSaved = false;

            // When upload is enabled, a device serial that is blank after trimming stops the save
            // before any field of _ecgSettings is changed.
            if (CommonValues.IsUploadEnabled && tbxDeviceSN.Text.Trim().Length <= 0)
            {
                CommonFuns.PromptError("远程诊断功能：心电设备序列号不能为0。", "", true);
                return false;
            }

            // A parse failure further down throws into the catch, so fields copied before it stay
            // changed on _ecgSettings, while the file, CommonValues and the log are left
            // untouched.
            try
            {
                _ecgSettings.DeviceType = (EcgDeviceType)cbxDeviceType.SelectedValue;
                _ecgSettings.ImacIPAddress = tbxImacIP.Text.Trim();
                _ecgSettings.ImacPort = int.Parse(tbxImacPort.Text);
                _ecgSettings.CommPort = tbxCommPort.Text.Trim();
                // The serial box feeds only the iMAC or Bluetooth serial; for other device types
                // its text is not stored.
                if (_ecgSettings.DeviceType == EcgDeviceType.Device_iMAC)
                {
                    _ecgSettings.ImacSN = tbxDeviceSN.Text.Trim();
                }
                else if (_ecgSettings.DeviceType == EcgDeviceType.Device_bluetoothDaq)
                {
                    _ecgSettings.BluetoothSN = tbxDeviceSN.Text.Trim();
                }

                _ecgSettings.DisplayMode = rBtnSync.Checked ? 0 : 1; //0为同步，1为实时

                // An empty scale box stores null; non-numeric text throws in int.Parse.
                _ecgSettings.Scale = tbxScale.Text.Length > 0
                    ? (int?)int.Parse(tbxScale.Text) : null;

                _ecgSettings.Organization = tbxOrg.Text.Trim();
                _ecgSettings.ExportPath = tbxExportPath.Text;
                _ecgSettings.HisExportPath = tbxHisDir.Text;
                _ecgSettings.EcgType = 0;
                _ecgSettings.Direction = cbxDirection.SelectedIndex;
                _ecgSettings.LeadMode = Convert.ToInt32(cbxLeadMode.SelectedValue);
                _ecgSettings.FileNameType = cbxFileNamed.SelectedIndex;

                _ecgSettings.PaperSpeed = Convert.ToSingle(cbxPaperSpeed.SelectedValue);
                _ecgSettings.Gain = Convert.ToSingle(cbxGain.SelectedValue);
                _ecgSettings.EcgFrequency = Convert.ToInt32(cbxAC.SelectedValue);
                _ecgSettings.EcgEMG = Convert.ToInt32(cbxEMG.SelectedValue);
                _ecgSettings.EcgBaselineDrift = Convert.ToSingle(cbxBaselineDrift.SelectedValue);

                // Maps the grid combo index in reverse: index 0 gives 1, index 1 gives 0, and no
                // selection (-1) gives 2.
                _ecgSettings.ShowGrid = Math.Abs(cbxGrid.SelectedIndex - 1);

                //导出格式
                var fileFormatItems = cbxFileFormat.CheckedListBox.CheckedItems;
                // Formats keep the order of the checked items; with nothing checked an empty array
                // is saved.
                EcgFormat[] formats = new EcgFormat[fileFormatItems.Count];
                for (int i = 0; i < formats.Length; i++)
                {
                    ListItem item = fileFormatItems[i] as ListItem;
                    formats[i] = (EcgFormat)item.Value;
                }

                _ecgSettings.FileFormats = formats;

                // The save directory comes from PubFuns.GetAbsolutePath, and the file name is
                // combined onto it.
                var settingFilePath = PubFuns.GetAbsolutePath(MagicStrings.EcgSettingsFilePath, true, true);
                string settings = Newtonsoft.Json.JsonConvert.SerializeObject(_ecgSettings, Newtonsoft.Json.Formatting.Indented);
                File.WriteAllText(Path.Combine(settingFilePath, MagicStrings.EcgSettingsFileName), settings);

                // Published only after the file write succeeds, so CommonValues.EcgSettings never
                // holds values that failed to reach the file.
                CommonValues.EcgSettings = PubFuns.DeepClone(_ecgSettings);
                {   // 日志系统
                    var content = Newtonsoft.Json.JsonConvert.SerializeObject(_ecgSettings);
                    log.logParam(_langs[MagicStrings.EcgFormSettingsMenuWords], content, "", 0, user.Loginer.username, _langs[MagicStrings.LogMsgConstatnt08], "");
                }
                isSaved = true;

            }
            catch (Exception ex)
            {
                CommonFuns.PromptError(ex.Message, "", false);
                Logger.CreateLog(ex, MagicStrings.EcgFormSettingsMenuWords, false);
            }
            return isSaved;
        }

        private bool checkIP(string inputStr)
        {
            bool valid;
            if (Regex.IsMatch(inputStr, @"\.")) //ip
            {
                valid = true;
            }
            else
            {
                valid = false;
            }
            return valid;
        }
        #endregion

    }
}
