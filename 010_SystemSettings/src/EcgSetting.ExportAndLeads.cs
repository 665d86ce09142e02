/*
 * Handles device and lead-mode changes in the settings dialog. SetupExportSetting copies the
 * stored serial for the chosen device type into the serial box. LoadLeadSettings refills the
 * layouts for the current lead mode and restores its saved layout and lead system, and
 * ApplyLeadMode writes the chosen lead system back into that mode's info; both then call
 * retrieveLeads.
 */
using System;
using Fennemex.Common;
using Workstation.Base;

namespace SystemSettings
{
    public partial class EcgSetting : BaseDialogForm
    {
        /// <summary>
        /// 清空节律导联时传给提交事件的值：没有选中项
        /// </summary>
        const int NoActivePage = -1;

        /// <summary>
        /// 最近一次挂到心电类型下拉框上的处理，再次挂上前先取下
        /// </summary>
        EventHandler _ecgTypeChanged;

        /// <summary>
        /// 字符串转枚举，转换不了时返回缺省值
        /// </summary>
        private static T ParseEnum<T>(string value, T defaultValue) where T : struct
        {
            T result;
            // Enum.TryParse here is case-sensitive and accepts numeric strings, so "3" parses even
            // if no member has the value 3.
            return Enum.TryParse(value, out result) ? result : defaultValue;
        }

        /// <summary>
        /// 切换设备类型：序列号框显示该设备的序列号
        /// </summary>
        private void SetupExportSetting(EcgDeviceType deviceType)
        {
            if (deviceType == EcgDeviceType.Device_iMAC)
            {
                tbxDeviceSN.Text = _imacSN;
            }
            else if (deviceType == EcgDeviceType.Device_bluetoothDaq)
            {
                tbxDeviceSN.Text = _bluetoothSN;
            }
        }

        /// <summary>
        /// 切换导联模式：载入该模式的导联系统、布局和节律导联
        /// </summary>
        private void LoadLeadSettings(object sender, EventArgs e)
        {
            var leadInfo = getCurLeadModeInfo();
            cbxLayout.DataSource = CommonFuns.GetLayouts(leadInfo.LeadMode);
            // This is set after DataSource so the saved index can match an item in the new list.
            cbxLayout.SelectedValue = leadInfo.LayoutIndex;
            cbxLeadSystem.SelectedValue = leadInfo.LeadSystem;
            retrieveLeads();
        }

        /// <summary>
        /// 选定导联系统：记入当前导联模式并刷新节律导联
        /// </summary>
        private void ApplyLeadMode(object sender, EventArgs e)
        {
            getCurLeadModeInfo().LeadSystem = (Tissues)cbxLeadSystem.SelectedValue;
            retrieveLeads();
        }
    }
}
