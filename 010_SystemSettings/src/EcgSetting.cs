/*
 * A dialog for editing ECG device settings: sampling, filter, export and about pages. On load it
 * builds the tab-button-to-index map, runs initUI and loadSettings, and opens on the sampling
 * page. OK and Apply both call saveSettings, but only OK closes the dialog, and only when the save
 * succeeds. The IP box rejects any keystroke or paste whose resulting text checkIP refuses, and it
 * keeps the device SN box in step with the IP that _imacSN belongs to. Editing the scale box
 * clamps it to 100 and recomputes the export size shown in its label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.Component.Controls;
using Fennemex.Utilities;
using static Fennemex.Common.CommonValues;
using static Fennemex.Common.SysConstants;

namespace SystemSettings
{
    public partial class EcgSetting : Workstation.Base.BaseDialogForm
    {
        /// <summary>
        /// Filled in EcgSetting_Load, pairing each tab header button with a zero-based index:
        /// btnSample 0, btnFilter 1, btnExport 2, btnAbout 3.
        /// </summary>
        Dictionary<RoundButton, int> _tabMapping;
        Fennemex.Common.EcgSettings _ecgSettings;

        //iMac设备的SN号
        string _imacSN;
        string _bluetoothSN;
        /// <summary>
        /// While true, tbxImacIP_TextChanged leaves the SN box untouched, so an SN the user typed
        /// is never cleared or replaced by IP edits.
        /// </summary>
        bool _isUserModifiedSN;//用户是否自定义设置了设备SN号

        private IContainer components;
        private RoundButton btnSample;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tlpTabHeader;
        private RoundButton btnFilter;
        private RoundButton btnExport;
        private RoundButton btnAbout;
        private TableLayoutPanel tableLayoutPanel3;
        private RoundButton btnOK;
        private RoundButton btnCancel;
        private RoundButton btnApply;
        private HeaderlessTabControl tabControl1;
        private TabPage tabPage5;
        private Label label14;
        private Label label15;
        private Label label16;
        private Label label17;
        private TabPage tabPage8;
        private Label label26;
        private TabPage tabPage7;
        private TabPage tabPage6;
        private TableLayoutPanel tlpSample;
        private TextBoxEx tbxImacPort;
        private Label label1;
        private TextBoxEx tbxConnType;
        private FennemexComboBox cbxDeviceType;
        private TextBoxEx tbxImacIP;
        private RoundButton btnImacScan;
        private FennemexComboBox tbxCommPort;
        private TableLayoutPanel tlpExport;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBoxEx tbxExportPath;
        private FennemexComboBox cbxEcgType;
        private TextBoxEx tbxOrg;
        private RoundButton btnBrowse;
        private Label label6;
        private Panel panel3;
        private Panel panel2;
        private FennemexComboBox cbxLeadSystem;
        private Panel panel1;
        private Label label7;
        private FennemexComboBox cbxDirection;
        private Label label8;
        private FennemexComboBox cbxLeadMode;
        private FennemexComboBox cbxFileNamed;
        private Label label9;
        private Label label10;
        private FennemexComboBox cbxFileFormat;
        private TableLayoutPanel tableLayoutPanel5;
        private TextBoxEx tbxScale;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label21;
        private Label label22;
        private Label label23;
        private Label label24;
        private TableLayoutPanel tableLayoutPanel6;
        private FennemexComboBox cbxThreeRhythm3;
        private FennemexComboBox cbxThreeRhythm2;
        private FennemexComboBox cbxThreeRhythm1;
        private FennemexComboBox cbxPaperSpeed;
        private FennemexComboBox cbxGain;
        private FennemexComboBox cbxLayout;
        private FennemexComboBox cbxGrid;
        private TableLayoutPanel tableLayoutPanel7;
        private FennemexComboBox cbxSingleRhythm;
        private TableLayoutPanel tableLayoutPanel8;
        private FennemexComboBox cbxAC;
        private Label label25;
        private Label label27;
        private Label label28;
        private FennemexComboBox cbxBaselineDrift;
        private FennemexComboBox cbxEMG;
        private Label lblExportSize;
        private Label label18;
        private TextBoxEx tbxDeviceSN;
        private Label label19;
        private Panel panel4;
        private Label label20;
        private TableLayoutPanel tableLayoutPanel2;
        private RadioButton rBtnSequence;
        private RadioButton rBtnSync;
        private Label label29;
        private TextBoxEx tbxHisDir;
        private RoundButton btnBrowseHIS;
        private TableLayoutPanel tplFileNameParts;
        private ComboBox FileNamePart2Combo;
        private ComboBox FileNamePart5Combo;
        private ComboBox FileNamePart4Combo;
        private ComboBox FileNamePart3Combo;
        private ComboBox FileNamePart1Combo;
        private SimplePopup fileNameFormatSet;

        private void EcgSetting_Load(object sender, EventArgs e)
        {
            // Built before the try block, so the map exists even if initUI or loadSettings throws.
            _tabMapping = new Dictionary<RoundButton, int>
            {
                {btnSample,0},
                {btnFilter,1},
                {btnExport,2},
                {btnAbout,3}
            };
            // Any exception from setup, loading, focusing or the first tab click is logged and
            // swallowed, so the dialog still opens with whatever state was reached.
            try
            {
                initUI();

                loadSettings();

                // When upload is enabled the SN box gets focus with its whole text selected, so
                // typing replaces the current SN.
                if (CommonValues.IsUploadEnabled)
                {
                    tbxDeviceSN.Focus();
                    tbxDeviceSN.SelectionStart = tbxDeviceSN.Text.Length;
                    tbxDeviceSN.SelectAll();
                }
                // PerformClick raises btnSample's Click event as a user click would; it runs last
                // so the page opens on controls that are already loaded.
                btnSample.PerformClick();//默认选择第1页（采样）
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, "EcgSetting_Load()", false);
            }

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // saveSettings returning false keeps the dialog open so the user can correct input;
            // Apply calls the same method but ignores the result and never closes.
            if(saveSettings())
            {
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            saveSettings();

        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            var dlg = new FolderBrowserDialog();
            // Blank or whitespace-only text starts the picker in My Documents; otherwise it starts
            // at the trimmed current path. Cancelling leaves the text box unchanged.
            if(tbxExportPath.Text.Trim().Length<=0)
            {
                //文件夹选择器默认目录为我的文档
                dlg.SelectedPath = PubFuns.GetAbsolutePath(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), true, true);
            }
            else
            {
                dlg.SelectedPath = tbxExportPath.Text.Trim();
            }
            if (dlg.ShowDialog() != DialogResult.OK)
                return;
            tbxExportPath.Text= dlg.SelectedPath;

        }

        private void btnBrowseHIS_Click(object sender, EventArgs e)
        {
            // Same flow as btnBrowse_Click, applied to the HIS directory box.
            var dlg = new FolderBrowserDialog();
            if (tbxHisDir.Text.Trim().Length <= 0)
            {
                //文件夹选择器默认目录为我的文档
                dlg.SelectedPath = PubFuns.GetAbsolutePath(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), true, true);
            }
            else
            {
                dlg.SelectedPath = tbxHisDir.Text.Trim();
            }
            if (dlg.ShowDialog() != DialogResult.OK)
                return;
            tbxHisDir.Text = dlg.SelectedPath;
        }

        private void btnImacScan_Click(object sender, EventArgs e)
        {
            try
            {
                var scanForm = new FormImac();
                // The handler is attached before the dialog is shown, so results chosen in the
                // scan form reach this dialog through ApplyConnectionInfo.
                scanForm.SetupCallback += ApplyConnectionInfo;
                scanForm.ShowDialogEx(this, false, false);
            }
            catch(Exception ex)
            {
                Fennemex.Common.Logger.CreateLog(ex, "EcgSetting.btnImacScan_Click()", false);
            }
        }

        #region IP地址文本框字符限制

        /// <summary>
        /// KeyDown事件，禁止输入不合格的文本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbxImacIP_KeyDown(object sender, KeyEventArgs e)
        {
            // Builds the text as it would read after this key, then suppresses the key if checkIP
            // rejects that text; the box itself is never edited here.
            string text = tbxImacIP.Text;
            string newText = tbxImacIP.Text;
            int selStart = tbxImacIP.SelectionStart;//光标起始位置
            int selLen = tbxImacIP.SelectionLength;
            string replaceStr = string.Empty;

            //退格键
            if (e.KeyCode == Keys.Back)
            {
                if (selStart <= 0)
                    return;
                if (selLen == 0)
                {
                    if (selStart > 0)
                        newText = text.Remove(selStart - 1, 1);
                }
                else
                {
                    newText = text.Remove(selStart, selLen);
                }
                if (!checkIP(newText))
                    e.SuppressKeyPress = true;
                return;
            }

            //Delete键
            if (e.KeyCode == Keys.Delete)
            {
                // With the caret at the end there is nothing to delete, so the key passes
                // unchecked; otherwise the character at the caret or the selection is removed.
                if (selStart >= text.Length)
                    return;
                if (selLen == 0)
                {
                    if (selStart < text.Length)
                        newText = text.Remove(selStart, 1);
                }
                else
                {
                    newText = text.Remove(selStart, selLen);
                }
                if (!checkIP(newText))
                    e.SuppressKeyPress = true;
                return;
            }

            //小数点键
            if (e.KeyCode == Keys.OemPeriod || e.KeyCode == Keys.Decimal)
            {
                // The main-keyboard period and the numpad decimal key both insert ".".
                replaceStr = ".";
            }
            //0~9数字键
            else if (e.KeyValue >= (int)Keys.D0 && e.KeyValue <= (int)Keys.D9)
            {
                // The digit comes from the key's offset from D0, so D7 gives "7"; the numpad
                // branch below does the same from NumPad0.
                replaceStr = (e.KeyValue - (int)Keys.D0).ToString();
            }
            else if (e.KeyValue >= (int)Keys.NumPad0 && e.KeyValue <= (int)Keys.NumPad9)
            {
                replaceStr = (e.KeyValue - (int)Keys.NumPad0).ToString();
            }
            else
            {
                // Ctrl+V and Ctrl+C pass through; pasted text is checked separately in
                // tbxImacIP_OnPasteOccurred.
                if (e.Modifiers == Keys.Control && (e.KeyCode == Keys.V || e.KeyCode == Keys.C))
                    return;

                //方向键
                if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Home || e.KeyCode == Keys.End)
                    return;

                //其他键不允许输入
                e.SuppressKeyPress = true;
                return;
            }

            newText = text.Substring(0, selStart) + replaceStr + text.Substring(selStart + selLen);
            if (!checkIP(newText))
            {
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// 粘贴事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbxImacIP_OnPasteOccurred(object sender, CancelEventArgs e)
        {
            // The paste is cancelled unless the clipboard holds non-empty text and the text
            // spliced over the selection passes checkIP. The clipboard text is used as is, without
            // trimming.
            bool canPaste = false;
            string inputIP, text;

            if (Clipboard.ContainsText())
            {
                inputIP = Clipboard.GetText();
                if (!string.IsNullOrEmpty(inputIP))
                {
                    text = tbxImacIP.Text;
                    int selStart = tbxImacIP.SelectionStart;
                    int selLen = tbxImacIP.SelectionLength;
                    string newText = text.Substring(0, selStart) + inputIP + text.Substring(selStart + selLen);
                    if (checkIP(newText))
                    {
                        canPaste = true;
                    }
                }
            }
            e.Cancel = !canPaste;
        }

        private void tbxImacIP_TextChanged(object sender, EventArgs e)
        {
            // Only edits made while the box has focus count, so text set in code while focus is
            // elsewhere never touches the SN box.
            if (!tbxImacIP.ContainsFocus)
            {
                return;
            }
            if (_isUserModifiedSN)
            {
                return;
            }
            // Tag holds the IP that _imacSN belongs to. With no Tag there is nothing to compare
            // against, so the SN box is left alone.
            if (tbxImacIP.Tag == null)
            {
                return;
            }

            // An IP that differs from Tag clears the SN box; typing the original IP back restores
            // _imacSN.
            if (tbxImacIP.Text.Trim() != tbxImacIP.Tag.ToString())
            {
                tbxDeviceSN.Text = "";
            }
            else
            {
                tbxDeviceSN.Text = _imacSN;
            }
        }
        #endregion
        private void tbxScale_TextChanged(object sender, EventArgs e)
        {

            // scale starts at 100 and is kept when the box is empty, because TryParse is only
            // called for non-empty text.
            int scale = 100, width, height;


            Size exportSize;
            // Empty text keeps the default of 100, so the label shows the full size while the box
            // is being cleared. Text that is not an int (too long, or pasted) counts as above 100.
            if (tbxScale.Text.Length > 0 && !int.TryParse(tbxScale.Text, out scale))
            {
                scale = int.MaxValue;
            }
            // Writing "100" back into the box raises TextChanged once more; that pass parses 100
            // and does not clamp again.
            if(scale>100)
            {
                tbxScale.Text= "100";
                scale = 100;
            }
            exportSize = SysConstants.EXPORT_SIZE_A4;

            // Multiplication comes before integer division, so truncation happens only once: a
            // width of 333 at scale 50 gives 16650 / 100 = 166. A scale of 0 gives "0X0".
            width = exportSize.Width * scale / 100;
            height = exportSize.Height * scale / 100;

            lblExportSize.Text = string.Format("{0}X{1}", width, height);

        }
    }
}
