/*
 * Edits the rhythm acquisition settings in a small dialog. The constructor fills the lead list
 * from the current lead mode and system, the duration list from the allowed durations, and the
 * path from OutputPath; Load then selects the current lead and duration. On OK the dialog merges
 * the choices with the unchanged fields of the current settings and saves them. It then reads them
 * back from storage and hands them to OnSamplingSetup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;

namespace Ecg.Sample.FuncForm
{
    /// <summary>
    /// 心律分析采集设置：节律导联、采集时长、保存路径（SampleSettings_rhythm，config\sample_ecg_rhythm.json）。
    /// </summary>
    public class SampleSetting_Rhythm : BaseDialogForm
    {
        private SampleSettings _sampleSettings;
        private ComboBox cbxLead;
        private ComboBox cbxDuration;
        private TextBox tbxSavePath;
        /// <summary>
        /// An optional callback; with no handler attached, OK still saves the settings.
        /// </summary>
        public Action<SampleSettings_rhythm> OnSamplingSetup;

        public SampleSetting_Rhythm(SampleSettings sampleSettings)
        {
            _sampleSettings = sampleSettings;
            this.Text = CommonValues.Langs["录制设置"];
            this.ClientSize = new Size(420, 170);
            this.StartPosition = FormStartPosition.CenterParent;

            TableLayoutPanel tlp = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 4, Padding = new Padding(10) };
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40));

            // DisplayMember and ValueMember point at the ListItem's Text and Value, so the box
            // shows the lead's real name while Value keeps its index.
            cbxLead = new ComboBox() { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Text", ValueMember = "Value" };
            foreach (Lead lead in CommonFuns.GetLeads(sampleSettings.LeadMode, sampleSettings.LeadSystem))
            {
                cbxLead.Items.Add(new ListItem(lead.Index, lead.RealName));
            }
            cbxDuration = new ComboBox() { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            CommonFuns.InitCommboBoxItems<int>(cbxDuration, SysConstants.SAMPLE_DURATION, false);
            tbxSavePath = new TextBox() { Dock = DockStyle.Fill, Text = sampleSettings.OutputPath };
            Button btnBrowse = new Button() { Text = "...", Dock = DockStyle.Fill };
            btnBrowse.Click += (sender, e) =>
            {
                // The folder dialog starts at the typed path and changes the text only on OK; the
                // using block disposes it afterwards.
                using (var fd = new FolderBrowserDialog() { SelectedPath = tbxSavePath.Text })
                {
                    if (fd.ShowDialog() == DialogResult.OK)
                    {
                        tbxSavePath.Text = fd.SelectedPath;
                    }
                }
            };

            tlp.Controls.Add(new Label() { Text = CommonValues.Langs["节律导联"], AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            tlp.Controls.Add(cbxLead, 1, 0);
            tlp.Controls.Add(new Label() { Text = CommonValues.Langs["采集时长"], AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            tlp.Controls.Add(cbxDuration, 1, 1);
            tlp.Controls.Add(new Label() { Text = CommonValues.Langs["保存路径"], AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            tlp.Controls.Add(tbxSavePath, 1, 2);
            tlp.Controls.Add(btnBrowse, 2, 2);

            Button btnOK = new Button() { Text = CommonValues.Langs["确定"], DialogResult = DialogResult.OK };
            Button btnCancel = new Button() { Text = CommonValues.Langs["取消"], DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            tlp.Controls.Add(buttons, 0, 3);
            tlp.SetColumnSpan(buttons, 3);
            this.Controls.Add(tlp);
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            // The current lead and duration are selected on Load, once the controls belong to the
            // form.
            this.Load += (sender, e) =>
            {
                foreach (ListItem item in cbxLead.Items)
                {
                    // Leads are matched by index; if none equals SingleRhythm nothing is selected,
                    // and OK then keeps the old value.
                    if ((int)item.Value == sampleSettings.SingleRhythm) cbxLead.SelectedItem = item;
                }
                cbxDuration.SelectedValue = sampleSettings.SamplingDuration;
            };
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Lead mode, lead system and wave settings are copied from the current settings; only
            // the lead, duration and path come from the dialog.
            SampleSettings settings = new SampleSettings()
            {
                LeadMode = _sampleSettings.LeadMode,
                LeadSystem = _sampleSettings.LeadSystem,
                SingleRhythm = cbxLead.SelectedItem == null ? _sampleSettings.SingleRhythm : (int)((ListItem)cbxLead.SelectedItem).Value,
                SamplingDuration = cbxDuration.SelectedValue == null ? _sampleSettings.SamplingDuration : Convert.ToInt32(cbxDuration.SelectedValue),
                OutputPath = tbxSavePath.Text.Trim(),
                WaveSettingInfo = _sampleSettings.WaveSettingInfo
            };
            EcgSample.SaveSampleSetting_rhythm(settings);
            // The callback receives the settings as reloaded after saving, not the object built
            // above.
            OnSamplingSetup?.Invoke((SampleSettings_rhythm)EcgSample.GetSampleSetting_rhythm());
        }
    }
}
