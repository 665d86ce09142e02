/*
 * Event handlers for a settings form, plus a loader for the advanced-feature check boxes. Saving
 * copies control states into CommonValues, copies any newly chosen logo into the app data folder,
 * then writes the settings as name/value text through AppCode.UpdateSystemSetting. The browse,
 * clear and colour handlers only change controls: picLogo.Tag carries the chosen logo path and
 * each colour box's BackColor carries its colour until save reads them. LoadAdvancedFeatureSetting
 * reads the advanced feature flags and maps each one onto a check box in tlpAdvanceFunc by the end
 * of the box's name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Workstation.Core.FuncForm
{
    public partial class SoftwareSettings : BaseForm
    {
        #region 事件处理

        /// <summary>
        /// 确认修改
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // CommonValues is filled first because the name/value collection below is built by
            // reading these properties back, not the controls.
            CommonValues.ReportGridColor1 = pic1.BackColor;
            CommonValues.ReportGridColor5 = pic5.BackColor;
            CommonValues.ReportBackgroundColor = picBackground.BackColor;
            CommonValues.ReportWaveColor = picWave.BackColor;
            // Solid lines are stored as 1 and any other state as 0.
            CommonValues.ReportGridStyle = chkUseSolidLines.Checked ? 1 : 0;

            CommonValues.IsShowParamBeforePrint = chkShowParamBeforePrint.Checked;
            CommonValues.IsWriteLog = chkSaveErrorLog.Checked;
            CommonValues.IsSaveOperateLog = chkSaveOperateLog.Checked;
            CommonValues.IsDeleteFile = chkDeleteFile.Checked;
            CommonValues.IsAutoExport = chkAutoExport.Checked;
            CommonValues.IsUploadEnabled = chkUpload.Checked;
            CommonValues.IsPreviewBeforePrint = chkPreviewBeforePrint.Checked;
            CommonValues.IsSaveToHIS = chkSaveToHIS.Checked;
            // The cast needs a selected value that is a boxed int; a null or other type throws
            // here, before anything is persisted.
            CommonValues.SignaturePosition = (int)cbxSignaturePos.SelectedValue;
            CommonValues.IsExportAllWaves = chkExportAllWave.Checked;
            CommonValues.DirectoryToRefresh = tbxDirForRefresh.Text;
            CommonValues.IsAutoRefresh = chkAutoRefresh.Checked;
            CommonValues.IsReserveDataWhenStop = chkRetainData.Checked;

            //报告LOGO处理
            if (picLogo.Tag != null)
            {
                // Tag holds the full path set by btnBrowseLogo_Click.
                string sSourcePath = picLogo.Tag.ToString();

                FileInfo file = new FileInfo(sSourcePath);

                // No copy when the file name already equals the stored logo name or the file is
                // missing; in both cases OrganizationLogo keeps its previous value.
                bool bNeedCopyFile = file.Name != CommonValues.OrganizationLogo && file.Exists;

                if (bNeedCopyFile)
                {
                    // The name is "LOGO_" plus a 14-digit timestamp to the second, with the source
                    // extension kept, so "photo.png" becomes LOGO_ + 14 digits + ".png".
                    var sFileName = @"LOGO_" + DateTime.Now.ToString(@"yyyyMMddHHmmss") + Path.GetExtension(sSourcePath);

                    string newPath = PubFuns.GetAbsolutePath(@"App_Data\OrganizationLogoSetting\" + sFileName, true, false);

                    // CopyTo without an overwrite flag throws if a file of that name already
                    // exists, for example after two saves within the same second.
                    file.CopyTo(newPath);

                    CommonValues.OrganizationLogo = sFileName;
                }
            }
            else
            {
                // A null Tag means the logo was cleared, so an empty name is stored.
                CommonValues.OrganizationLogo = "";
            }

            // Every value is written as text. Colours are written as hex, flags as "是" or "否", and
            // the logo and folder as plain strings. The keys are the CommonValues property names,
            // so renaming a property changes its stored key.
            var dic = new System.Collections.Specialized.NameValueCollection();

            dic.Add(nameof(CommonValues.ReportGridColor1),
                colorToHex(CommonValues.ReportGridColor1));

            dic.Add(nameof(CommonValues.ReportGridColor5),
                colorToHex(CommonValues.ReportGridColor5));

            dic.Add(nameof(CommonValues.ReportBackgroundColor),
                colorToHex(CommonValues.ReportBackgroundColor));

            dic.Add(nameof(CommonValues.ReportWaveColor),
                colorToHex(CommonValues.ReportWaveColor));

            // Stored as "1" or "0".
            dic.Add(nameof(CommonValues.ReportGridStyle), CommonValues.ReportGridStyle.ToString());

            dic.Add(nameof(CommonValues.IsShowParamBeforePrint), CommonValues.IsShowParamBeforePrint ? "是" : "否");

            dic.Add(nameof(CommonValues.IsSaveOperateLog),
                CommonValues.IsSaveOperateLog ? "是" : "否");

            dic.Add(nameof(CommonValues.IsWriteLog), CommonValues.IsWriteLog ? "是" : "否");

            dic.Add(nameof(CommonValues.IsDeleteFile), CommonValues.IsDeleteFile ? "是" : "否");

            dic.Add(nameof(CommonValues.IsAutoExport), CommonValues.IsAutoExport ? "是" : "否");

            dic.Add(nameof(CommonValues.IsUploadEnabled), CommonValues.IsUploadEnabled ? "是" : "否");

            dic.Add(nameof(CommonValues.IsExportAllWaves), CommonValues.IsExportAllWaves ? "是" : "否");

            dic.Add(nameof(CommonValues.IsSaveToHIS), CommonValues.IsSaveToHIS ? "是" : "否");

            dic.Add(nameof(CommonValues.IsPreviewBeforePrint), CommonValues.IsPreviewBeforePrint ? "是" : "否");

            // Stored as the integer text of the selected value.
            dic.Add(nameof(CommonValues.SignaturePosition), CommonValues.SignaturePosition.ToString());

            dic.Add(nameof(CommonValues.OrganizationLogo), CommonValues.OrganizationLogo);

            dic.Add(nameof(CommonValues.DirectoryToRefresh), CommonValues.DirectoryToRefresh);

            dic.Add(nameof(CommonValues.IsAutoRefresh), CommonValues.IsAutoRefresh ? "是" : "否");

            dic.Add(nameof(CommonValues.IsReserveDataWhenStop), CommonValues.IsReserveDataWhenStop ? "是" : "否");

            // The logo file has already been copied by this point, so a failure here leaves the
            // copy in the folder while the stored name is not updated.
            AppCode.UpdateSystemSetting(dic);

            MessageBox.Show("设置已经成功保存，系统需重新启动后才能生效，是否现在重启系统？", "提示", MessageBoxButtons.OKCancel);
        }

        /// <summary>
        /// 浏览用于监测报告JSON文件目录
        /// </summary>
        private void btnBrowseRefresh_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();

            // Blank or whitespace-only text starts the dialog at the Sample folder; otherwise it
            // starts at the trimmed text.
            if (tbxDirForRefresh.Text.Trim().Length == 0)
            {
                folderBrowserDialog.SelectedPath = PubFuns.GetAbsolutePath("Sample", true, true);
            }
            else
            {
                folderBrowserDialog.SelectedPath = tbxDirForRefresh.Text.Trim();
            }

            DialogResult dialogResult = folderBrowserDialog.ShowDialog();

            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // Only OK changes the text box; cancelling keeps the previous folder.
                tbxDirForRefresh.Text = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// 浏览报告LOGO
        /// </summary>
        private void btnBrowseLogo_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            // The last filter accepts any file, and Image.FromFile throws for files it cannot read
            // as images, leaving Tag unchanged.
            openFileDialog.Filter = "jpg files (*.jpg)|*.jpg|jpeg files (*.jpeg)|*.jpeg|bmp files (*.bmp)|*.bmp|png files (*.png)|*.png|All files (*.*)|*.*";
            if (DialogResult.OK == openFileDialog.ShowDialog(this))
            {
                picLogo.Image = System.Drawing.Image.FromFile(openFileDialog.FileName);
                // Tag is set only after the image loads, so a failed load keeps the previous path
                // for saving.
                picLogo.Tag = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// 清除报告LOGO
        /// </summary>
        private void btnClearLogo_Click(object sender, EventArgs e)
        {
            // With Tag null, the next save stores an empty logo name.
            picLogo.Tag = null;
            picLogo.Image = null;
        }

        private void FennemexPage_PageIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Paging errors are logged rather than shown, so the list keeps its previous
                // contents.
                refreshLogList(fennemexPage.PageIndex);
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, "日志分页加载失败", false);
            }
        }

        /// <summary>
        /// 处理CheckBox点击事件
        /// </summary>
        private void checkBox_Click(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            // WinForms has already toggled the box before Click fires, so a box that has just
            // become Checked is shown as Indeterminate instead; Checked still reads true for
            // Indeterminate, and the next click turns it Unchecked.
            bool bool_checked = (chk.CheckState == CheckState.Checked);
            if (bool_checked)
            {
                chk.CheckState = CheckState.Indeterminate;
            }
        }

        /// <summary>
        /// 颜色选择器
        /// </summary>
        private void picColor_Click(object sender, EventArgs e)
        {
            // The chosen colour lives only in the box's BackColor until btnSave_Click reads pic1,
            // pic5, picBackground and picWave.
            PictureBox picBox = sender as PictureBox;
            ColorDialog cd = new ColorDialog();
            // Cancelling leaves the colour unchanged.
            if (cd.ShowDialog() == DialogResult.OK)
            {
                picBox.BackColor = cd.Color;
            }
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 读取高级功能设置
        /// </summary>
        private void LoadAdvancedFeatureSetting()
        {
            // 读取配置文件
            AppCode.LoadAdvanceFeature();
            // The dictionary maps feature keys to on/off flags and is filled by the
            // LoadAdvanceFeature call above.
            var dic = CommonValues.AdvancedFeatureSettings;
            foreach (Control ctrl in tlpAdvanceFunc.Controls)
            {
                var chk = ctrl as CheckBox;
                // Labels and other non-check-box controls in the layout are skipped.
                bool bool_discard = (chk == null);
                if (bool_discard)
                {
                    continue;
                }
                // The key is the name without its first six characters, so "abcdefExport" gives
                // "Export"; a name shorter than six characters makes Substring throw.
                string key = chk.Name.Substring(6);
                bool bool_contains_key = dic.ContainsKey(key);
                // A feature absent from the settings is always shown unchecked.
                if (bool_contains_key == false)
                {
                    chk.Checked = false;
                    continue;
                }
                bool bool_enable = dic[key];
                // A feature present but disabled keeps whatever state and colour the box already
                // has.
                if (bool_enable == false)
                {
                    continue;
                }
                // Enabled features are marked green as well as checked.
                chk.ForeColor = Color.LimeGreen;
                chk.Checked = true;
            }
        }

        #endregion
    }
}
