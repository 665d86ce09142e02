/*
 * Builds and wires the ECG settings dialog: initUI hides rows for switched-off features, fills the
 * drop-down lists, and attaches every event handler the dialog relies on. The tab buttons share
 * one click handler that highlights only the clicked button. The rhythm lead boxes open the shared
 * fileNameFormatSet panel beside themselves, and the first three-rhythm box also derives an ECG
 * type from the chosen leads. The panel's callback feeds back into cbxFileNamed. Typing in the
 * scale box is limited to digits, and the box is switched off for some export formats.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.Component.Controls;

namespace SystemSettings
{
    public partial class EcgSetting : Workstation.Base.BaseDialogForm
    {
        private void tbxScale_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 8 is backspace, so deleting still works. Every other non-digit key is
            // marked handled, which stops it from reaching the text box.
            if (e.KeyChar == 8)
                return;
            //all numbric key,then it not execute the following codes.
            if (!char.IsDigit(e.KeyChar))
                e.Handled = true;
        }


        private void cbxFileFormat_TextChanged(object sender, EventArgs e)
        {
            // The scale box is disabled when nothing is selected or the placeholder text is shown.
            // It is also disabled when the text names the XML, XML_NW, DICOM or HL7 format.
            // Contains is used instead of equality, so a text holding one of these names among
            // others still disables the box.
            string ecgFormat = cbxFileFormat.Text.Trim();
            if (cbxFileFormat.SelectedIndex == -1 ||
                ecgFormat == this._langs["ClearItem"] ||
                ecgFormat.Contains(SysConstants.ECG_FORMAT[EcgFormat.EcgFormat_XML]) ||
                ecgFormat.Contains(SysConstants.ECG_FORMAT[EcgFormat.EcgFormat_XML_NW]) ||
                ecgFormat.Contains(SysConstants.ECG_FORMAT[EcgFormat.EcgFormat_DICOM]) ||
                ecgFormat.Contains(SysConstants.ECG_FORMAT[EcgFormat.EcgFormat_HL7]))
                tbxScale.Enabled = false;
            else
                tbxScale.Enabled = true;
        }

        private void initUI()
        {
            //初始化菜单上按键的大小
            adjustTabButtonWidth();

            // The upload row is collapsed to zero height and its controls are hidden, so the rows
            // below move up.
            if (!Fennemex.Common.CommonValues.IsUploadEnabled)
            {
                this.tlpSample.RowStyles[1].Height = 0f;
                foreach (Control ctrl in this.tlpSample.Controls)
                {
                    if (this.tlpSample.GetRow(ctrl) == 1)
                        ctrl.Visible = false;
                }
            }

            // Only the row's controls are hidden here; the export table's row heights are left
            // unchanged.
            if (!Fennemex.Common.CommonValues.IsSaveToHIS)
            {
                foreach (Control ctrl in this.tlpExport.Controls)
                {
                    if (this.tlpExport.GetRow(ctrl) == 2)
                        ctrl.Visible = false;
                }
            }

            if (!Fennemex.Common.CommonValues.IsDisplayModeEnabled)
            {
                foreach (Control ctrl in this.tlpExport.Controls)
                {
                    if (this.tlpExport.GetRow(ctrl) == 4)
                        ctrl.Visible = false;
                }
            }

            // Each list is filled from its SysConstants collection before any SelectedIndexChanged
            // handler below is attached. Filling the lists therefore does not fire those handlers.
            CommonFuns.InitCommboBoxItems<EcgDeviceType>(this.cbxDeviceType, SysConstants.SampleDevices, false);
            CommonFuns.InitCommboBoxItems<int>(this.cbxAC, SysConstants.ECG_FREQUENCY, false);
            CommonFuns.InitCommboBoxItems<float>(this.cbxBaselineDrift, SysConstants.ECG_BASELINE, false);
            CommonFuns.InitCommboBoxItems<int>(this.cbxEMG, SysConstants.ECG_MYOELECTRICITY, false);
            CommonFuns.InitCommboBoxItems<int>(this.cbxLeadMode, SysConstants.LeadModes, false);
            CommonFuns.InitCommboBoxItems<Tissues>(this.cbxLeadSystem, SysConstants.LeadSystems, false);
            CommonFuns.InitCommboBoxItems<float>(this.cbxPaperSpeed, SysConstants.PaperSpeeds, false);
            CommonFuns.InitCommboBoxItems<float>(this.cbxGain, SysConstants.Gains, false);

            // Only the first ECG type is added and selected; the handler on cbxThreeRhythm1 later
            // stores the derived type in cbxEcgType.Tag.
            cbxEcgType.Items.Add(Fennemex.Common.SysConstants.EcgTypes[0]);//Resting
            cbxEcgType.SelectedIndex = 0;

            // Value 0 stands for the cleared choice and value 1 for a defined naming; the
            // file-name list is then built by initFileNameDDL.
            this.cbxFileNamed.Items.Add(new ListItem(0, this._langs["ClearItem"]));
            this.cbxFileNamed.Items.Add(new ListItem(1, this._langs["Defined"]));

            this.initFileNameDDL();

            this.cbxDirection.Items.Add(new ListItem(0, this._langs["CeaseBefore"]));
            this.cbxDirection.Items.Add(new ListItem(1, this._langs["CeaseAfter"]));

            this.cbxGrid.Items.Add(new ListItem(0, this._langs["Scattered"]));
            this.cbxGrid.Items.Add(new ListItem(1, this._langs["Quadrant"]));

            // These member names bind the lists to the Value and Text properties of the ListItem
            // objects they hold.
            this.cbxLayout.ValueMember = "Value";
            this.cbxLayout.DisplayMember = "Text";

            this.cbxSingleRhythm.ValueMember = this.cbxThreeRhythm1.ValueMember =
                this.cbxThreeRhythm2.ValueMember = this.cbxThreeRhythm3.ValueMember = "Value";
            this.cbxSingleRhythm.DisplayMember = this.cbxThreeRhythm1.DisplayMember =
                this.cbxThreeRhythm2.DisplayMember = this.cbxThreeRhythm3.DisplayMember = "Text";

            // The format drop-down is a checked list with one ListItem per ECG_FORMAT entry, keyed
            // by the format. It uses a regular-style copy of the combo's font.
            CheckedListBox clb = new CheckedListBox();
            clb.Font = new System.Drawing.Font(this.cbxFileFormat.Font, FontStyle.Regular);
            foreach (var kvp in SysConstants.ECG_FORMAT)
            {
                clb.Items.Add(new ListItem(kvp.Key, kvp.Value));
            }

            this.cbxFileFormat.PlaceHolderStr = this._langs["ClearItem"];
            this.cbxFileFormat.SetDropDown(clb);
            this.cbxFileFormat.TextChanged += cbxFileFormat_TextChanged;

            // The lambda captures this list, so every button's click compares all tab buttons by
            // Name. The clicked one gets the highlight colour and the others get the dark base
            // colour.
            var buttons = CommonFuns.RetriveSubControls<RoundButton>(tlpTabHeader, false, false);
            foreach (RoundButton btn in buttons)
            {
                btn.Click += (s, e) =>
                    {
                        RoundButton cur = s as RoundButton;
                        foreach (RoundButton rb in buttons)
                        {
                            if (rb.Name == cur.Name)
                            {
                                rb.IsHighlight = true;
                                rb.BackColor = System.Drawing.Color.FromArgb(27, 160, 182);
                            }
                            else
                            {
                                rb.IsHighlight = false;
                                rb.BackColor = System.Drawing.Color.FromArgb(42, 44, 56);
                            }
                        }
                    };
            }

            // The file-name list is rebuilt on every change to the serial number text, so its
            // entries follow the current serial.
            this.tbxDeviceSN.TextChanged += (s, e) =>
                {
                    this.initFileNameDDL();
                };

            this.tbxImacIP.KeyDown += tbxImacIP_KeyDown;
            this.tbxImacIP.OnPasteOccurred +=  tbxImacIP_OnPasteOccurred;
            this.tbxImacIP.TextChanged += tbxImacIP_TextChanged;

            this.cbxDeviceType.SelectedIndexChanged += (s, e) =>
                {
                    // Export settings are rebuilt for the newly chosen device type. If the
                    // selected value does not parse as an EcgDeviceType, Device_unknow is used
                    // instead.
                    SetupExportSetting(ParseEnum<EcgDeviceType>(cbxDeviceType.SelectedValue.ToString(), EcgDeviceType.Device_unknow));
                };

            this.cbxLeadMode.SelectedIndexChanged += LoadLeadSettings;

            this.cbxLeadSystem.SelectionChangeCommitted += ApplyLeadMode;

            this.cbxFileNamed.SelectionChangeCommitted += (s, e) =>
                {
                    if(s!=this.cbxSingleRhythm && s != this.cbxThreeRhythm1 &&
                        s != this.cbxThreeRhythm2 && s != this.cbxThreeRhythm3)
                        fileNameFormatSet.Hide();
                };

            // A Yes result from the format panel clears the file-name selection to -1.
            fileNameFormatSet.OpCallBack += (res) => 
            {
                var dialogResult = res;
                if (dialogResult == DialogResult.Yes)
                {
                    this.cbxFileNamed.SelectedIndex = -1;
                }
            };

            // The layout value is the number of rhythm boxes to reset: 3 resets the three-rhythm
            // boxes and 1 resets the single box. Any other value changes nothing.
            this.cbxLayout.SelectionChangeCommitted += (s, e) =>
                {
                    int count = (int)((ListItem)((ComboBox)s).SelectedItem).Value;
                    switch (count)
                    {
                        case 3:
                            this.cbxThreeRhythm3.ResetText();
                            this.cbxThreeRhythm3.InvokeOnSelectionChangeCommitted(new ScrollEventArgs(ScrollEventType.EndScroll, NoActivePage));
                            // Matching both colours to the form's background makes the reset box
                            // blend into the dialog.
                            this.cbxThreeRhythm3.ForeColor =
                                this.cbxThreeRhythm3.BackColor = this.BackColor;

                            this.cbxThreeRhythm2.ResetText();
                            this.cbxThreeRhythm2.InvokeOnSelectionChangeCommitted(new ScrollEventArgs(ScrollEventType.EndScroll, NoActivePage));
                            this.cbxThreeRhythm2.ForeColor =
                                this.cbxThreeRhythm2.BackColor = this.BackColor;

                            this.cbxThreeRhythm1.ResetText();
                            this.cbxThreeRhythm1.InvokeOnSelectionChangeCommitted(new ScrollEventArgs(ScrollEventType.EndScroll, NoActivePage));
                            this.cbxThreeRhythm1.ForeColor =
                                this.cbxThreeRhythm1.BackColor = this.BackColor;
                            break;
                        case 1:
                            this.cbxSingleRhythm.ResetText();
                            this.cbxSingleRhythm.InvokeOnSelectionChangeCommitted(new ScrollEventArgs(ScrollEventType.EndScroll, NoActivePage));
                            this.cbxSingleRhythm.ForeColor =
                                this.cbxSingleRhythm.BackColor = this.BackColor;
                            break;

                    }
                };

            // The panel keeps a fixed height of 60 and takes the single box's width. The
            // three-rhythm handlers below use the layout box's width instead.
            this.cbxSingleRhythm.SelectionChangeCommitted += (s, e) =>
                {
                    fileNameFormatSet.Parent = this;
                    fileNameFormatSet.Render(this.cbxSingleRhythm);
                    fileNameFormatSet.MaximumSize = new Size(this.cbxSingleRhythm.Width, 60);
                    fileNameFormatSet.MinimumSize = new Size(this.cbxSingleRhythm.Width, 60);
                    fileNameFormatSet.SizeSet = new CtrlSize(fileNameFormatSet,this.cbxSingleRhythm,50,10);
                    fileNameFormatSet.Show();
                };

            this.cbxThreeRhythm1.SelectionChangeCommitted += (s, e) =>
            {
                fileNameFormatSet.Parent = this;
                fileNameFormatSet.Render(this.cbxThreeRhythm1);
                fileNameFormatSet.MaximumSize = new Size(this.cbxLayout.Width, 60);
                fileNameFormatSet.MinimumSize = new Size(this.cbxLayout.Width, 60);
                fileNameFormatSet.SizeSet = new CtrlSize(fileNameFormatSet, this.cbxLayout, 50, 10);
                fileNameFormatSet.Show();

                #region ecttype
                // Leads are compared by SelectedIndex, so the LEAD_ constants act as list
                // positions here.
                var ectypes = SysConstants.EcgTypes;
                string str = "";
                // If any of the four rhythm boxes holds an M_I, M_II, M_V1 or M_V5 lead, the type
                // is the first one, marked Resting.
                if (this.cbxThreeRhythm1.SelectedIndex == SysConstants.LEAD_M_I ||
                    this.cbxThreeRhythm2.SelectedIndex == SysConstants.LEAD_M_I ||
                    this.cbxThreeRhythm3.SelectedIndex == SysConstants.LEAD_M_I ||
                    this.cbxSingleRhythm.SelectedIndex == SysConstants.LEAD_M_I ||

                    this.cbxThreeRhythm1.SelectedIndex == SysConstants.LEAD_M_II ||
                    this.cbxThreeRhythm2.SelectedIndex == SysConstants.LEAD_M_II ||
                    this.cbxThreeRhythm3.SelectedIndex == SysConstants.LEAD_M_II ||
                    this.cbxSingleRhythm.SelectedIndex == SysConstants.LEAD_M_II ||

                    this.cbxThreeRhythm1.SelectedIndex == SysConstants.LEAD_M_V1 ||
                    this.cbxThreeRhythm2.SelectedIndex == SysConstants.LEAD_M_V1 ||
                    this.cbxThreeRhythm3.SelectedIndex == SysConstants.LEAD_M_V1 ||
                    this.cbxSingleRhythm.SelectedIndex == SysConstants.LEAD_M_V1 ||

                    this.cbxThreeRhythm1.SelectedIndex == SysConstants.LEAD_M_V5 ||
                    this.cbxThreeRhythm2.SelectedIndex == SysConstants.LEAD_M_V5 ||
                    this.cbxThreeRhythm3.SelectedIndex == SysConstants.LEAD_M_V5 ||
                    this.cbxSingleRhythm.SelectedIndex == SysConstants.LEAD_M_V5)
                {
                    str = ectypes[0];// Resting
                }
                    
                else if ((this.cbxThreeRhythm1.SelectedIndex == SysConstants.LEAD_V3R &&
                        this.cbxThreeRhythm2.SelectedIndex == SysConstants.LEAD_V4R &&
                        this.cbxThreeRhythm3.SelectedIndex == SysConstants.LEAD_V5R) ||
                        (this.cbxThreeRhythm1.SelectedIndex == SysConstants.LEAD_V3R &&
                        this.cbxThreeRhythm2.SelectedIndex == SysConstants.LEAD_V4R) ||
                        (this.cbxThreeRhythm1.SelectedIndex == SysConstants.LEAD_V3R &&
                        this.cbxThreeRhythm2.SelectedIndex == SysConstants.LEAD_V4R &&
                        this.cbxThreeRhythm3.SelectedIndex == SysConstants.LEAD_M_II))
                {
                    str = ectypes[1];//Right
                }
                else if ((this.cbxThreeRhythm1.SelectedIndex == SysConstants.LEAD_V7 &&
                        this.cbxThreeRhythm2.SelectedIndex == SysConstants.LEAD_V8 &&
                        this.cbxThreeRhythm3.SelectedIndex == SysConstants.LEAD_V9) ||
                        (this.cbxThreeRhythm1.SelectedIndex == SysConstants.LEAD_V7 &&
                        this.cbxThreeRhythm2.SelectedIndex == SysConstants.LEAD_V8) ||
                        (this.cbxThreeRhythm1.SelectedIndex == SysConstants.LEAD_V7 &&
                        this.cbxThreeRhythm2.SelectedIndex == SysConstants.LEAD_V8 &&
                        this.cbxThreeRhythm3.SelectedIndex == SysConstants.LEAD_M_II))
                {
                    str = ectypes[2];//Posterior
                }
                // When no rule matches, str stays empty and the handler set on an earlier commit
                // stays attached.
                if (str != "")
                {
                    // The old handler is removed before the new one is added, so only one copy
                    // runs and it uses the latest derived type.
                    this.cbxEcgType.SelectedValueChanged -= _ecgTypeChanged;
                    _ecgTypeChanged = (s1, e1) =>
                        {
                            // The derived type is kept in Tag only while the shown text equals it;
                            // any other selection stores the first type instead.
                            this.cbxEcgType.Tag = str != this.cbxEcgType.Text ? ectypes[0] : str;
                        };
                    this.cbxEcgType.SelectedValueChanged += _ecgTypeChanged;
                }
                #endregion
            };

            // Unlike cbxThreeRhythm1, the second and third boxes only show the format panel and do
            // not derive an ECG type.
            this.cbxThreeRhythm2.SelectionChangeCommitted += (s, e) =>
            {
                fileNameFormatSet.Parent = this;
                fileNameFormatSet.Render(this.cbxThreeRhythm2);
                fileNameFormatSet.MaximumSize = new Size(this.cbxLayout.Width, 60);
                fileNameFormatSet.MinimumSize = new Size(this.cbxLayout.Width, 60);
                fileNameFormatSet.SizeSet = new CtrlSize(fileNameFormatSet, this.cbxLayout, 50, 10);
                fileNameFormatSet.Show();
            };

            this.cbxThreeRhythm3.SelectionChangeCommitted += (s, e) =>
            {
                fileNameFormatSet.Parent = this;
                fileNameFormatSet.Render(this.cbxThreeRhythm3);
                fileNameFormatSet.MaximumSize = new Size(this.cbxLayout.Width, 60);
                fileNameFormatSet.MinimumSize = new Size(this.cbxLayout.Width, 60);
                fileNameFormatSet.SizeSet = new CtrlSize(fileNameFormatSet, this.cbxLayout, 50, 10);
                fileNameFormatSet.Show();
            };

            this.initAboutInfo();
        }

        /// <summary>
        /// Language 2052 is the Windows locale ID for Simplified Chinese; under it the designer
        /// widths are kept as they are.
        /// </summary>
        private void adjustTabButtonWidth()
        {
            if (CommonValues.LanguageID == 2052)
            {
                return;
            }

            List<RoundButton> btns = new List<RoundButton>();
            btns.Add(btnSample);
            btns.Add(btnFilter);
            btns.Add(btnExport);
            btns.Add(btnAbout);

            // Every tab button is widened to the widest one so the headers line up. For example,
            // widths 80, 95, 70 and 88 all become 95.
            int maxWidth = btns.Max(b => b.Width);

            btns.ForEach(btn => btn.Width = maxWidth);            
        }

    }
}
