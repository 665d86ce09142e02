/*
 * Part of the acquisition settings form: the constructor that receives the current settings, plus
 * small state objects whose methods serve as event handlers. InitContext links the lead-mode and
 * lead-system boxes to the lead display. ButtonBinding sends a tab button's click to resetTabPages
 * together with the shared button list. ButtonWidthAdjuster gives every tab button one width, and
 * LeadSearchState finds a lead name box by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.Component.Controls;

namespace Ecg.Sample.FuncForm
{
    public partial class SampleSetting : BaseDialogForm
    {
        /// <summary>
        /// 以当前采集设置打开设置窗体（FormAcquisition 调用）
        /// </summary>
        public SampleSetting(SampleSettings sampleSettings)
        {
            InitializeComponent();
            _sampleSettings = sampleSettings;
        }

        /// <summary>
        /// 按编号取资源字符串（编号字符串表的替身，返回空字符串）
        /// </summary>
        private static string GetResourceText(int id)
        {
            return Workstation.Core.ResourceStrings.Bootstrap.L3hoFlcqP6(id);
        }

        /// <summary>
        /// initUI 的状态：标签按钮与导联模式/导联体系的联动
        /// </summary>
        private class InitContext
        {
            public SampleSetting Owner;
            public List<RoundButton> buttons;

            /// <summary>
            /// 导联模式改变：节律导联框的显示与可选的导联体系，然后刷新导联
            /// </summary>
            public void PopulateLeadSystems(object sender, EventArgs e)
            {
                // Convert.ToInt32 turns a missing selection into 0, which hides every rhythm box
                // and offers only the first lead system.
                int idx = Convert.ToInt32(Owner.cbxLeadMode.SelectedValue);
                Owner.cbxSingleRhythm.Visible = Owner.label23.Visible = idx > 0;
                // The three-lead rhythm boxes show only for mode 1, while the single-lead box
                // shows for any mode above 0.
                Owner.label24.Visible = Owner.cbxThreeRhythm1.Visible = Owner.cbxThreeRhythm2.Visible = Owner.cbxThreeRhythm3.Visible = idx == 1;
                var list = new List<ListItem>();
                // Mode 1 offers every lead system and other modes offer only the first, so index 0
                // is a valid selection whenever LeadSystems has any entry.
                foreach (var item in (idx == 1 ? SysConstants.LeadSystems.ToList() : SysConstants.LeadSystems.Take(1).ToList()))
                {
                    list.Add(new ListItem(item.Key, Owner._langs[item.Value]));
                }
                Owner.cbxLeadSystem.DataSource = list;
                Owner.cbxLeadSystem.SelectedIndex = 0;
                // Leads are refreshed after the new lead system is selected, so the shown leads
                // match it.
                Owner.retrieveLeads();
            }

            /// <summary>
            /// 导联体系改变：刷新显示的导联
            /// </summary>
            public void RefreshLeads(object sender, EventArgs e)
            {
                Owner.retrieveLeads();
            }
        }

        /// <summary>
        /// 标签按钮与其所属 initUI 状态的绑定
        /// </summary>
        private class ButtonBinding
        {
            public InitContext Binder;
            public RoundButton btn;

            public void OnTabButtonClicked(object sender, EventArgs e)
            {
                // Every binding shares its InitContext's button list, so resetTabPages receives
                // all tab buttons plus the one that was clicked.
                Binder.Owner.resetTabPages(Binder.buttons, btn);
            }
        }

        /// <summary>
        /// 把标签按钮统一为最宽按钮的宽度
        /// </summary>
        private class ButtonWidthAdjuster
        {
            public int maxWidth;

            public void ResizeButton(RoundButton btn)
            {
                // maxWidth must be set from the widest button before this is applied to each
                // button.
                btn.Width = maxWidth;
            }
        }

        /// <summary>
        /// 按导联序号查找对应的导联名称框（lblLead1 ~ lblLead18）
        /// </summary>
        private class LeadSearchState
        {
            public int Index;

            public bool MatchesIndexedName(TextBoxEx textBox)
            {
                // Index is zero-based while the names start at 1: Index 0 matches lblLead1 and
                // Index 17 matches lblLead18.
                return textBox.Name == "lblLead" + (Index + 1);
            }
        }
    }
}
