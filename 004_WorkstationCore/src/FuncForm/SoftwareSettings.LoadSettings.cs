/*
 * Fills the software settings form from the shared values in Fennemex.Common.CommonValues, builds
 * the operation log grid and its localized labels, and sets the initial log date range.
 * LoadSystemSetting copies each stored flag, colour and path into its control. initUI fixes the
 * grid's columns and fills the signature position combo. initData then sets a one-day window and
 * asks refreshLogList to load the log rows.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Workstation.Base;

namespace Workstation.Core.FuncForm
{
    public partial class SoftwareSettings : BaseForm
    {
        void LoadSystemSetting()
        {
            chkSaveOperateLog.Checked = Fennemex.Common.CommonValues.IsSaveOperateLog;
            chkSaveErrorLog.Checked = Fennemex.Common.CommonValues.IsWriteLog;
            chkShowParamBeforePrint.Checked = Fennemex.Common.CommonValues.IsShowParamBeforePrint;
            chkDeleteFile.Checked = Fennemex.Common.CommonValues.IsDeleteFile;
            chkAutoExport.Checked = Fennemex.Common.CommonValues.IsAutoExport;
            chkUpload.Checked = Fennemex.Common.CommonValues.IsUploadEnabled;
            chkExportAllWave.Checked = Fennemex.Common.CommonValues.IsExportAllWaves;
            chkPreviewBeforePrint.Checked = Fennemex.Common.CommonValues.IsPreviewBeforePrint;
            // The box is ticked only when the stored grid style is exactly 1; 0 or any other value
            // leaves it unticked.
            chkUseSolidLines.Checked = Fennemex.Common.CommonValues.ReportGridStyle == 1;
            chkSaveToHIS.Checked = Fennemex.Common.CommonValues.IsSaveToHIS;
            chkAutoRefresh.Checked = Fennemex.Common.CommonValues.IsAutoRefresh;
            chkRetainData.Checked = Fennemex.Common.CommonValues.IsReserveDataWhenStop;
            // SelectedValue can only match an item the combo already holds, and its items are
            // added by InitCommboBoxItems in initUI.
            cbxSignaturePos.SelectedValue = Fennemex.Common.CommonValues.SignaturePosition;
            pic1.BackColor = Fennemex.Common.CommonValues.ReportGridColor1;
            pic5.BackColor = Fennemex.Common.CommonValues.ReportGridColor5;
            picBackground.BackColor = Fennemex.Common.CommonValues.ReportBackgroundColor;
            picWave.BackColor = Fennemex.Common.CommonValues.ReportWaveColor;

            // A null or empty refresh directory falls back to the sample output path taken from
            // MainForm's current sample settings, so the text box is not left blank on that path.
            bool isShowInPath = !string.IsNullOrEmpty(Fennemex.Common.CommonValues.DirectoryToRefresh);
            if (isShowInPath)
            {
                tbxDirForRefresh.Text = Fennemex.Common.CommonValues.DirectoryToRefresh;
            }
            else
            {
                var settings = (Fennemex.Common.SampleSettings)MainForm.GetSampleSetting();
                tbxDirForRefresh.Text = (string)MainForm.GetSampleOutputPath(settings);
            }

            bool fileAvailable = !string.IsNullOrWhiteSpace(Fennemex.Common.CommonValues.OrganizationLogo);
            // A null, empty or whitespace logo name returns here, so picLogo keeps its existing
            // Tag and Image.
            if (!fileAvailable)
                return;

            // The stored logo value is only a file name, resolved under
            // App_Data\OrganizationLogoSetting.
            string orgLogoFile = Fennemex.Utilities.PubFuns.GetAbsolutePath(@"App_Data\OrganizationLogoSetting\" + Fennemex.Common.CommonValues.OrganizationLogo, false, false);
            // Tag keeps the resolved path even when the file is missing, so it can differ from
            // what the picture box shows.
            picLogo.Tag = orgLogoFile;
            bool fileExists = System.IO.File.Exists(orgLogoFile);

            if (fileExists)
            {
                // The image is loaded only when the file exists; otherwise picLogo keeps whatever
                // image it had.
                picLogo.Image = (Image)Fennemex.Common.CommonFuns.GetImageFromFile(orgLogoFile, true, 0, 0);
            }
        }

        void initUI()
        {
            // Columns are declared by hand, so only the listed DisplayLog properties are bound;
            // the UserID and Info columns stay bound but hidden.
            dgvLog.AutoGenerateColumns = false;
            dgvLog.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn
                {
                    Name = "UserID",
                    DataPropertyName = nameof(DisplayLog.userId),
                    Visible = false,
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "UserName",
                    HeaderText = "姓名",
                    DataPropertyName = nameof(DisplayLog.userName),
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "DeviceGuid",
                    HeaderText = "模块",
                    DataPropertyName = nameof(DisplayLog.title),
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "EventTime",
                    HeaderText = "Time",
                    DataPropertyName = nameof(DisplayLog.operate_date),
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "Info",
                    DataPropertyName = nameof(DisplayLog.id),
                    Visible = false,
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "Type",
                    HeaderText = "类型",
                    DataPropertyName = nameof(DisplayLog.type),
                },
                new DataGridViewTextBoxColumn
                {
                    Name = "Operate",
                    HeaderText = "操作",
                    DataPropertyName = nameof(DisplayLog.parameters),
                }});

            // The invariant culture fixes the date and time separators, so EventTime shows a
            // four-digit year, month and day, then 24-hour time with seconds, whatever the user's
            // locale.
            dgvLog.Columns["EventTime"].DefaultCellStyle.Format = "yyyy-MM-dd HH:mm:ss";
            dgvLog.Columns["EventTime"].DefaultCellStyle.FormatProvider = CultureInfo.InvariantCulture;

            // Only the size changes to 10.5 points; the grid's current font family is kept.
            dgvLog.DefaultCellStyle.Font = new Font(dgvLog.DefaultCellStyle.Font.FontFamily, 10.5f);

            var isEnLang = Fennemex.Common.CommonValues.LanguageID != 2052;

            // Any LanguageID other than 2052 gives both date pickers an 8.5-point font.
            if (isEnLang)
            {
                dtpStart.Font = dtpEnd.Font = new Font(Font.FontFamily, 8.5f);
            }

            // The translated hint is appended in parentheses to the existing label, so running
            // this a second time would add it twice.
            chkAutoExport.Text = string.Concat(chkAutoExport.Text, "(", _langs["选择默认路径"], ")");
            chkExportAllWave.Text = string.Concat(chkExportAllWave.Text, "(", _langs["选择默认路径"], ")");

            // Keys 0 and 1 become the signature combo's item values, and the translated strings
            // become its display text.
            var colorStyles = new Dictionary<int, string> {
                { 0, _langs["基灰线"] },
                { 1, _langs["点线"] }
            };

            Fennemex.Common.CommonFuns.InitCommboBoxItems(cbxSignaturePos, colorStyles, false);
            cbxSignaturePos.SelectedIndex = 0;
        }

        void initData()
        {
            dtpStart.Value = System.DateTime.Now.AddDays(-1);
            dtpEnd.Value = System.DateTime.Now;
            // The pickers are set first, so the log query covers the window from 24 hours ago up
            // to now.
            refreshLogList(-1);
        }
    }
}
