using Newtonsoft.Json;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.Component.Controls;
using Fennemex.DAL;
using Fennemex.Utilities;

namespace SystemSettings
{
    /// <summary>
    /// 心电设置窗口
    /// </summary>
    public partial class EcgSetting : BaseDialogForm
    {
        /// <summary>
        /// 更新IMAC SN
        /// </summary>
        private void ApplyConnectionInfo(string sn, string address)
        {
            // The serial number is kept in _imacSN as well as shown in tbxDeviceSN, so later code
            // can read it without parsing the text box.
            tbxDeviceSN.Text = _imacSN = sn;
            // The address also goes into Tag, which holds the value last applied and can be
            // compared with whatever is typed afterwards.
            tbxImacIP.Tag = tbxImacIP.Text = address;
        }

        /// <summary>
        /// 判断导联信息是否为当前设置
        /// </summary>
        private bool IsLeadModeCurrent(LeadModeInfo o)
        {
            // True only when the lead mode of o equals the saved LeadMode.
            return o.LeadMode == _ecgSettings.LeadMode;
        }
    }
}
