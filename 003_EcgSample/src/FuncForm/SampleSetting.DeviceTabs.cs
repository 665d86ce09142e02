using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Workstation.Base;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Utilities;
using Fennemex.Component.Controls;
using Fennemex.Component;

namespace Ecg.Sample.FuncForm
{
    public partial class SampleSetting : BaseDialogForm
    {
        #region 常规设置
        /// <summary>
        /// 构造实例
        /// <para>创建日期：2015年11月18日</para>
        /// </summary>
        public SampleSetting()
        {
            InitializeComponent();

            // 设备标签页（pageHolter/btnHolter 等 7 个）在本 Designer 中不存在，不参与编译。
#if DEVICE_TABS
            #region tabPage

            this.SetTabPage(EcgDeviceType.Holter, this.pageHolter, btnHolter);
            this.SetTabPage(EcgDeviceType.NativeHolter, this.pageNativeHolter, btnNativeHolter);
            this.SetTabPage(EcgDeviceType.CardioDirect, this.pageCardioDirect, btnCardioDirect);
            this.SetTabPage(EcgDeviceType.ECC600, this.pageECC600, btnECC600);
            this.SetTabPage(EcgDeviceType.BH3000, this.pageBH3000, btnBH3000);
            this.SetTabPage(EcgDeviceType.ACT700, this.pageTaiXing, btnACT700);
            this.SetTabPage(EcgDeviceType.ECG8000_, this.pageFX, btnFx8000);
            // Each button's handler captures its own button, since a foreach variable gets a fresh
            // copy per pass in C# 5 and later; the shared list lets any click reset every tab.
            var buttons = new List<RoundButton>() { btnHolter, btnNativeHolter, btnCardioDirect, btnECC600, btnBH3000, btnACT700, btnFx8000 };
            foreach (var btn in buttons)
            {
                btn.Click += (sender, e) =>
                {
                    this.resetTabPages(buttons, btn);
                };
            }
            // Widths are read after InitializeComponent, so the widest designed button sets one
            // common width; with widths 80, 96 and 72 all become 96.
            int maxWidth = 0;
            buttons.ForEach(o => { if (o.Width > maxWidth) maxWidth = o.Width; });
            buttons.ForEach(o => o.Width = maxWidth);

            #endregion
#endif

            // The single rhythm-lead choice stays hidden until a lead mode above zero is chosen.
            this.cbxSingleRhythm.Visible = this.label23.Visible = false;

            cbxLeadSystem.SelectedIndexChanged += (sender, e) =>
            {
                this.retrieveLeads();
            };

            cbxLeadMode.SelectedIndexChanged += (sender, e) =>
            {
                int idx = Convert.ToInt32(cbxLeadMode.SelectedValue);
                cbxSingleRhythm.Visible = this.label23.Visible = idx > 0;
                this.label24.Visible = this.cbxThreeRhythm1.Visible = this.cbxThreeRhythm2.Visible = this.cbxThreeRhythm3.Visible = idx == 1;
                var list = new List<ListItem>();
                // Only mode 1 offers every lead system and the three rhythm boxes; other modes get
                // just the first system, with its text looked up in _langs.
                if (idx == 1)
                {
                    foreach (var item in SysConstants.LeadSystems)
                    {
                        list.Add(new ListItem(item.Key, item.Value));
                    }
                }
                else
                {
                    var lss = SysConstants.LeadSystems.First();
                    list.Add(new ListItem(lss.Key, this._langs[lss.Value]));
                }
                // Rebinding the list can raise SelectedIndexChanged, so leads may be reloaded more
                // than once here.
                cbxLeadSystem.DataSource = list;
                cbxLeadSystem.SelectedIndex = 0;
                this.retrieveLeads();
            };

        }
        #endregion
    }
}
