/*
 * Two button handlers switch a batch of advanced features on or off at once from the checkboxes in
 * tlpAdvanceFunc. Each handler first visits every indeterminate checkbox whose key is in
 * CommonValues.AdvancedFeatureSettings with the opposite value. For each one, it flips that shared
 * setting, recolors the box and passes the new value to updateAdvaceFeature. It then shows a
 * restart prompt if anything changed, and a second pass gives every indeterminate box a definite
 * state.
 */
using Fennemex.Common;
using System;
using System.Drawing;
using System.Windows.Forms;
using Workstation.Base;

namespace Workstation.Core.FuncForm
{
    /// <summary>
    /// 软件设置主界面
    /// </summary>
    public partial class SoftwareSettings : BaseForm
    {

        /// <summary>
        /// 一键激活（选择）
        /// </summary>
        private void btnActivate_Click(object sender, EventArgs e)
        {
            int count = 0;
            foreach (Control item in tlpAdvanceFunc.Controls)
            {
                CheckBox ckb = item as CheckBox;
                if (ckb == null) continue;

                // The key is the control name after its first six characters, so a ten-character
                // name gives its last four; a name shorter than six characters throws.
                string key = ckb.Name.Substring(6);
                if (ckb.CheckState == CheckState.Indeterminate
                    && CommonValues.AdvancedFeatureSettings.ContainsKey(key)
                    && !CommonValues.AdvancedFeatureSettings[key])
                {
                    CommonValues.AdvancedFeatureSettings[key] = true;
                    ckb.ForeColor = Color.LimeGreen;
                    updateAdvaceFeature(key, 1);
                    count++;
                }
            }
            // The prompt appears at most once per click, and only when at least one setting
            // actually changed.
            if (count > 0)
            {
                CommonFuns.PromptMessage("请重启软件，使新的配置生效。", 0, MessageBoxButtons.OKCancel);
            }
            // A separate pass also settles indeterminate boxes skipped above because their feature
            // was already on or has no key.
            foreach (Control item in tlpAdvanceFunc.Controls)
            {
                CheckBox ckb = item as CheckBox;
                if (ckb == null) continue;

                if (ckb.CheckState == CheckState.Indeterminate)
                {
                    ckb.Checked = true;
                    // Checked already reads true for an indeterminate box, so this assignment is
                    // what clears the indeterminate mark.
                    ckb.CheckState = CheckState.Checked;
                }
             
            }
        }

        /// <summary>
        /// 一键未选
        /// </summary>
        private void btnDeactivate_Click(object sender, EventArgs e)
        {
            int count = 0;
            foreach (Control item in tlpAdvanceFunc.Controls)
            {
                CheckBox ckb = item as CheckBox;
                if (ckb == null) continue;

                string key = ckb.Name.Substring(6);
                if (ckb.CheckState == CheckState.Indeterminate
                    && CommonValues.AdvancedFeatureSettings.ContainsKey(key)
                    && CommonValues.AdvancedFeatureSettings[key])
                {
                    CommonValues.AdvancedFeatureSettings[key] = false;
                    ckb.ForeColor = SystemColors.GrayText;
                    updateAdvaceFeature(key, 0);
                    count++;
                }
            }
            if (count > 0)
            {
                CommonFuns.PromptMessage("请重启软件，使新的配置生效。", 0, MessageBoxButtons.OKCancel);
            }
            // Mirrors the activation pass, clearing indeterminate boxes even when their feature
            // was already off.
            foreach (Control item in tlpAdvanceFunc.Controls)
            {
                CheckBox ckb = item as CheckBox;
                if (ckb == null) continue;
                if (ckb.CheckState == CheckState.Indeterminate)
                {
                    ckb.Checked = false;
                    ckb.CheckState = CheckState.Unchecked;
                }
             
            }
        }

    }
}
