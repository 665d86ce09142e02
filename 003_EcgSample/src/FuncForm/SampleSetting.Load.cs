/*
 * Copies the stored sample settings into the dialog's controls, highlights the chosen tab button
 * and shows its page, and rebuilds the lead lists that feed the rhythm and pace-lead boxes
 * whenever the lead mode or lead system changes. retrieveLeads reads the two selector boxes,
 * builds lists from CommonFuns.GetLeads, and restores the saved rhythm choices only when both
 * selectors still match _sampleSettings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.Component.Controls;
using Fennemex.DAL;
using Fennemex.Utilities;

namespace Ecg.Sample.FuncForm
{
    public partial class SampleSetting : BaseDialogForm
    {
        private void loadSettings()
        {
            tbxSavePath.Text = _sampleSettings.OutputPath;
            cbxLeadMode.SelectedValue = _sampleSettings.LeadMode;
            cbxDuration.SelectedValue = _sampleSettings.SamplingDuration;
            cbxPace.SelectedValue = _sampleSettings.PaceOn;
            cbxPaceLead.SelectedValue = _sampleSettings.PaceLeadIndex;
            cbxCommType.SelectedValue = _sampleSettings.DataCommMode;
            cbxAutoDiag.SelectedValue = _sampleSettings.AutoDiagnose;
            cbxLeadSystem.SelectedValue = _sampleSettings.LeadSystem;
            cbxSingleRhythm.SelectedValue = _sampleSettings.SingleRhythm;
            cbxThreeRhythm1.SelectedValue = _sampleSettings.ThreeRhythm1;
            cbxThreeRhythm2.SelectedValue = _sampleSettings.ThreeRhythm2;
            cbxThreeRhythm3.SelectedValue = _sampleSettings.ThreeRhythm3;
            // The box is ticked only when the stored value is exactly 1; any other value leaves it
            // clear.
            chkDerivate18.Checked = _sampleSettings.DerivateFrom10To18 == 1;
        }

        private void resetTabPages(List<RoundButton> buttons, RoundButton curBtn)
        {
            // The current button turns lime green and every other button gets the dark blue base
            // colour, so exactly one button looks active.
            foreach (var item in buttons)
            {
                if (item == curBtn)
                {
                    item.BaseColor = Color.LimeGreen;
                }
                else
                {
                    item.BaseColor = Color.FromArgb(30, 60, 90);
                }
            }
            tabControl1.SelectedIndex = _tabMapping[curBtn];
        }

        private void retrieveLeads()
        {
            // With either selector empty, the method returns before touching the lists or text
            // boxes, so they keep their previous content.
            if (cbxLeadMode.SelectedValue == null) return;
            if (cbxLeadSystem.SelectedValue == null) return;

            List<ListItem> items = new List<ListItem>();
            List<ListItem> items2 = new List<ListItem>();

            List<TextBoxEx> textBoxExs = CommonFuns.RetriveSubControls<TextBoxEx>(tlpLeads, false, false);
            // All lead text boxes are hidden first, so only those matched to a lead in the new set
            // are shown again.
            foreach (var item in textBoxExs)
            {
                item.Visible = false;
            }

            int leadMode = Convert.ToInt32(cbxLeadMode.SelectedValue);
            Tissues tissue = (Tissues)cbxLeadSystem.SelectedValue;

            List<Lead> leads = CommonFuns.GetLeads(leadMode, tissue);
            var search = new LeadSearchState();
            for (search.Index = 0; search.Index < leads.Count; search.Index++)
            {
                var lead = leads[search.Index];
                var item = new ListItem(lead.Index, lead.RealName);
                items.Add(item);
                // The pace-lead list takes only leads whose Index is 0, 1 or 6 to 11, a subset of
                // the full list.
                if (lead.Index == 0 || lead.Index == 1 || (lead.Index >= 6 && lead.Index <= 11))
                {
                    items2.Add(new ListItem(lead.Index, lead.RealName));
                }
                var textBox = textBoxExs.FirstOrDefault(t => search.MatchesIndexedName(t));
                if (textBox != null)
                {
                    textBox.Text = (string)item.Text;
                    textBox.Visible = true;
                }
            }
            cbxSingleRhythm.DataSource = items;
            // The three-rhythm boxes bind to ShallowClone results rather than to items itself. One
            // list instance bound to several combo boxes on a form shares a single position, which
            // would move their selections together.
            cbxThreeRhythm1.DataSource = items.ShallowClone();
            cbxThreeRhythm2.DataSource = items.ShallowClone();
            cbxThreeRhythm3.DataSource = items.ShallowClone();
            cbxPaceLead.DataSource = items2;

            // Saved rhythm values are reapplied only for the same mode and system. Otherwise the
            // defaults pick the first three leads in list order.
            if (_sampleSettings.LeadMode == leadMode && _sampleSettings.LeadSystem == tissue)
            {
                cbxSingleRhythm.SelectedValue = _sampleSettings.SingleRhythm;
                cbxThreeRhythm1.SelectedValue = _sampleSettings.ThreeRhythm1;
                cbxThreeRhythm2.SelectedValue = _sampleSettings.ThreeRhythm2;
                cbxThreeRhythm3.SelectedValue = _sampleSettings.ThreeRhythm3;
            }
            else
            {
                cbxSingleRhythm.SelectedIndex = 0;
                cbxThreeRhythm1.SelectedIndex = 0;
                cbxThreeRhythm2.SelectedIndex = 1;
                cbxThreeRhythm3.SelectedIndex = 2;
            }
        }
    }
}
