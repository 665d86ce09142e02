/*
 * Fills the ECG settings dialog from the stored settings and keeps its dependent controls in step.
 * loadSettings sets _ecgSettings from PubFuns.DeepClone of CommonValues.EcgSettings, then pushes
 * each value into the device, export and display controls. resetFileNameParts and the lead lookups
 * read _ecgSettings, so loadSettings must run before them. retrieveLeads and getCurLeadModeInfo
 * find the LeadModeInfo entry for the selected lead mode, and resetTabPages colours the chosen
 * button and switches the tab through _tabMapping.
 */
using Workstation.Base;
using Fennemex.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Fennemex.Component.Controls;
using Fennemex.Utilities;
using System.Text;

namespace SystemSettings
{
    public partial class EcgSetting : BaseDialogForm
    {
        private void initAboutInfo()
        {
            var sbr = new StringBuilder();
            // When LanguageID is 2052 each caption gets a full-width colon with no space; any
            // other language gets ": ". AppendLine puts each caption on its own line of label26.
            sbr.AppendLine(_langs["LocalVersion"] + (CommonValues.LanguageID == 2052 ? "：" : ": "));
            sbr.AppendLine(_langs["VersionTimestamp"] + ((CommonValues.LanguageID == 2052) ? "：" : ": "));
            sbr.AppendLine(_langs["CopyRight"] + (CommonValues.LanguageID == 2052 ? "：" : ": "));
            label26.Text = sbr.ToString();
        }

        private void initFileNameDDL()
        {
            /*文件名部分*/
            foreach (var partDDL in CommonFuns.RetriveSubControls<ComboBox>(fileNameFormatSet, false, false))
            {
                // Clearing first keeps repeated calls from adding the parts twice; every ComboBox
                // in fileNameFormatSet gets the same list in FileNameParts order.
                partDDL.Items.Clear();
                for (var i = 0; i < SysConstants.FileNameParts.Length; i++)
                {
                    var colName = SysConstants.FileNameParts[i];
                    partDDL.Items.Add(colName);
                }
            }
        }

        private void resetFileNameParts()
        {
            // Only FileNameType 1 uses the comma-separated format; any other type leaves the part
            // combos as they are.
            if (_ecgSettings.FileNameType != 1)
            {
                return;
            }
            // With FileNameFormat "A,B" and three columns, column 0 shows A, column 1 shows B and
            // column 2 stays blank. Parts beyond ColumnCount are ignored.
            var parts = _ecgSettings.FileNameFormat.Split(',');
            var partLen = tplFileNameParts.ColumnCount;
            for (var i = 0; i < partLen; i++)
            {
                var ctrl = tplFileNameParts.GetControlFromPosition(i, 0) as ComboBox;
                // Blanking first clears text left from an earlier load when the new format has
                // fewer parts.
                ctrl.Text = "";
                if (parts.Length > i)
                {
                    ctrl.Text = parts[i];
                }
            }
        }

        private void loadSettings()
        {
            /*设备设置*/
            _ecgSettings = PubFuns.DeepClone(CommonValues.EcgSettings);
            // Both serial numbers are kept so the box can show the one for the device type; any
            // other type leaves tbxDeviceSN unchanged.
            _imacSN = _ecgSettings.ImacSN;
            _bluetoothSN = _ecgSettings.BluetoothSN;
            if (_ecgSettings.DeviceType == EcgDeviceType.Device_iMAC)
            {
                tbxDeviceSN.Text = _imacSN;
            }
            else if (_ecgSettings.DeviceType == EcgDeviceType.Device_bluetoothDaq)
            {
                tbxDeviceSN.Text = _bluetoothSN;
            }
            cbxDeviceType.SelectedValue = _ecgSettings.DeviceType;
            // Tag holds the IP address as loaded, next to the editable text.
            tbxImacIP.Tag = tbxImacIP.Text = _ecgSettings.ImacIPAddress;
            // A null port gives a null string, which leaves the box empty.
            tbxImacPort.Text = _ecgSettings.ImacPort?.ToString();
            tbxCommPort.Text = _ecgSettings.CommPort?.ToString();
            cbxAC.SelectedValue = _ecgSettings.EcgFrequency;
            cbxBaselineDrift.SelectedValue = _ecgSettings.EcgBaselineDrift;
            cbxEMG.SelectedValue = _ecgSettings.EcgEMG;

            /*导出设置*/
            tbxOrg.Text = _ecgSettings.Organization;
            tbxExportPath.Text = _ecgSettings.ExportPath;
            tbxHisDir.Text = _ecgSettings.HisExportPath;
            var itemList = cbxFileFormat.CheckedListBox;
            if (itemList != null)
            {
                if (itemList.Items.Count > 0)
                {
                    for (var i = 0; i < itemList.Items.Count; i++)
                    {
                        var item = (itemList.Items[i] as ListItem);
                        if (_ecgSettings.FileFormats != null && _ecgSettings.FileFormats.Contains((EcgFormat)item.Value))
                        {
                            itemList.SetItemChecked(i, true);
                        }
                    }
                }
            }
            // With no format checked, the combo shows only its placeholder and scale entry is
            // disabled.
            if (itemList.CheckedItems.Count == 0)
            {
                cbxFileFormat.Items.Clear();
                cbxFileFormat.Items.Add(cbxFileFormat.PlaceHolderStr);
                cbxFileFormat.SelectedIndex = 0;
                tbxScale.Enabled = false;
            }
            cbxLeadMode.SelectedValue = _ecgSettings.LeadMode;
            // FileNameType is used as an index into cbxFileNamed, so it must be in range. It is
            // set before resetFileNameParts runs.
            cbxFileNamed.SelectedIndex = _ecgSettings.FileNameType;
            resetFileNameParts();
            cbxDirection.SelectedIndex = _ecgSettings.Direction;
            tbxScale.Text = _ecgSettings.Scale?.ToString();
            cbxPaperSpeed.SelectedValue = _ecgSettings.PaperSpeed;
            cbxGain.SelectedValue = _ecgSettings.Gain;
            // ShowGrid 1 maps to index 0 and 0 maps to index 1, so the combo lists the shown
            // option first.
            cbxGrid.SelectedIndex = Math.Abs(_ecgSettings.ShowGrid - 1);
            // DisplayMode 0 selects sync; any other value selects sequence.
            if (_ecgSettings.DisplayMode == 0)
            {
                rBtnSync.Checked = true;
            }
            else
            {
                rBtnSequence.Checked = true;
            }
            // First throws InvalidOperationException if LeadModesInfo has no entry for the current
            // lead mode.
            var leadInfo = _ecgSettings.LeadModesInfo.First(x => x.LeadMode == _ecgSettings.LeadMode);
            cbxLeadSystem.SelectedValue = leadInfo.LeadSystem;
            cbxLayout.SelectedValue = leadInfo.LayoutIndex;
            cbxSingleRhythm.SelectedValue = leadInfo.SingleRhythmLead;
            cbxThreeRhythm1.SelectedValue = leadInfo.ThreeRhythmLead1;
            cbxThreeRhythm2.SelectedValue = leadInfo.ThreeRhythmLead2;
            cbxThreeRhythm3.SelectedValue = leadInfo.ThreeRhythmLead3;
        }

        void retrieveLeads()
        {
            int leadMode;
            LeadModeInfo curLeadModeInfo;
            List<ListItem> threeLeads;
            var singlLeadDDL = cbxSingleRhythm;
            var threeLeadDDL1 = cbxThreeRhythm1;
            var threeLeadDDL2 = cbxThreeRhythm2;
            var threeLeadDDL3 = cbxThreeRhythm3;
            // Both selections are needed to pick leads; while either is null the method returns
            // and leaves the rhythm combos unchanged.
            if (cbxLeadMode.SelectedValue == null)
            {
                return;
            }
            if (cbxLeadSystem.SelectedValue == null)
            {
                return;
            }
            leadMode = Convert.ToInt32(cbxLeadMode.SelectedValue);
            curLeadModeInfo = _ecgSettings.LeadModesInfo.First((x) => x.LeadMode == leadMode);
            var leadSystem = (Tissues)cbxLeadSystem.SelectedValue;
            threeLeads = new List<ListItem>();
            foreach (var leadOpt in CommonFuns.GetLeads(leadMode, leadSystem))
            {
                // Each lead's Index becomes the item value and RealName its text, so the stored
                // rhythm-lead values are matched against Index.
                threeLeads.Add(new ListItem(leadOpt.Index, leadOpt.RealName));
            }
            singlLeadDDL.DataSource = threeLeads;
            singlLeadDDL.SelectedValue = curLeadModeInfo.SingleRhythmLead;
            // The other combos get ShallowClone results, not threeLeads itself. WinForms combos
            // bound to one list instance share a position, which would tie their selections
            // together.
            threeLeadDDL1.DataSource = threeLeads.ShallowClone();
            threeLeadDDL1.SelectedValue = curLeadModeInfo.ThreeRhythmLead1;
            threeLeadDDL2.DataSource = threeLeads.ShallowClone();
            threeLeadDDL2.SelectedValue = curLeadModeInfo.ThreeRhythmLead2;
            threeLeadDDL3.DataSource = threeLeads.ShallowClone();
            threeLeadDDL3.SelectedValue = curLeadModeInfo.ThreeRhythmLead3;
        }

        void resetTabPages(List<RoundButton> buttons, RoundButton curBtn)
        {
            foreach (var hbutton in buttons)
            {
                // Only the current button is green; every other button reverts to the dark blue
                // base colour.
                if (hbutton == curBtn)
                {
                    hbutton.BaseColor = Color.LimeGreen;
                }
                else
                {
                    hbutton.BaseColor = Color.FromArgb(30, 60, 90);
                }
            }
            tabControl1.SelectedIndex = _tabMapping[curBtn];
        }

        LeadModeInfo getCurLeadModeInfo()
        {
            // Convert.ToInt32 turns a null selection into 0, so with nothing selected this looks
            // up lead mode 0.
            var leadMode = Convert.ToInt32(cbxLeadMode.SelectedValue);
            return _ecgSettings.LeadModesInfo.First((x) => x.LeadMode == leadMode);
        }
    }
}
