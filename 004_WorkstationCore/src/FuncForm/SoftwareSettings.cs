/*
 * A settings form with three tab pages: advanced feature switches, a log viewer, and system
 * settings. On load it fills the controls from stored settings, then attaches the click handlers.
 * The tab-change handler rearranges the bottom button bar, tlpController, to suit each tab. The
 * log part queries entries into a paged grid and exports them to a CSV file. Export records an
 * audit entry through log, using _langs for every localized string and user for the login name.
 * Every attempt to close the form asks for confirmation.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.Component.Controls;
using Fennemex.DAL;
using Fennemex.Utilities;
using Workstation.Base;
using System.Globalization;

namespace Workstation.Core.FuncForm
{
    public partial class SoftwareSettings : BaseForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageAdvacedFeature;
        private System.Windows.Forms.TabPage tabPageLogView;
        /// <summary>
        /// The bottom button bar. The tab handler sets its rows 1 and 2 to 60 or 0 and switches
        /// column 2 between Percent and AutoSize, so those indexes must match the designer layout.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tlpController;
        private Fennemex.Component.Controls.RoundButton btnActivate;
        private Fennemex.Component.Controls.RoundButton btnDeactivate;
        private System.Windows.Forms.TableLayoutPanel tlpAdvanceFunc;
        private System.Windows.Forms.CheckBox chkBoxVCG;
        private System.Windows.Forms.CheckBox chkBoxFCG;
        private System.Windows.Forms.CheckBox chkBoxTVCG;
        private System.Windows.Forms.CheckBox chkBoxHRV;
        private System.Windows.Forms.CheckBox chkBoxVLP;
        private System.Windows.Forms.CheckBox chkBoxQTD;
        private System.Windows.Forms.CheckBox chkBoxRhythmAnalysis;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label labOperateDate;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        private System.Windows.Forms.Label label1;
        private Fennemex.Component.Controls.RoundButton btnSearch;
        private Fennemex.Component.Controls.RoundButton btnExport;
        private Fennemex.Component.FennemexPage fennemexPage;
        /// <summary>
        /// The grid of queried logs. Export checks only that it has rows; the lines written to the
        /// file come from exportLogQuery.
        /// </summary>
        private Fennemex.Component.Controls.DataGridViewEx dgvLog;
        private System.Windows.Forms.TabPage tabPageSystemSetting;
        private System.Windows.Forms.CheckBox chkShowParamBeforePrint;
        private System.Windows.Forms.CheckBox chkSaveErrorLog;
        private System.Windows.Forms.CheckBox chkSaveOperateLog;
        private Fennemex.Component.Controls.RoundButton btnSave;
        private System.Windows.Forms.CheckBox chkDeleteFile;
        private System.Windows.Forms.CheckBox chkAutoExport;
        private System.Windows.Forms.CheckBox chkUpload;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbxSignaturePos;
        private System.Windows.Forms.CheckBox chkExportAllWave;
        private System.Windows.Forms.CheckBox chkUseSolidLines;
        private System.Windows.Forms.CheckBox chkPreviewBeforePrint;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pic1;
        private System.Windows.Forms.PictureBox pic5;
        private System.Windows.Forms.PictureBox picBackground;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox picWave;
        private System.Windows.Forms.CheckBox chkSaveToHIS;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.PictureBox picLogo;
        private Fennemex.Component.Controls.RoundButton btnClearLogo;
        private Fennemex.Component.Controls.RoundButton btnBrowseLogo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbxDirForRefresh;
        private Fennemex.Component.Controls.RoundButton btnBrowseRefresh;
        private System.Windows.Forms.CheckBox chkAutoRefresh;
        private System.Windows.Forms.CheckBox chkRetainData;

        #region 构造函数和事件函数

        /// <summary>
        /// 窗口加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SoftwareSettings_Load(object sender, EventArgs e)
        {
            // All loading and wiring share one try. A throw from any step skips the steps after
            // it, including every handler attachment below. The error is only logged and the form
            // stays open.
            try
            {
                initUI();

                LoadAdvancedFeatureSetting();
                LoadSystemSetting();
                initData();

                // Page changes in the pager are routed to FennemexPage_PageIndexChanged.
                fennemexPage.PageIndexChanged += FennemexPage_PageIndexChanged;

                // Every CheckBox that RetriveSubControls returns from tlpAdvanceFunc gets the same
                // checkBox_Click handler, so a box the helper finds in that panel needs no
                // separate wiring.
                List<CheckBox> chks = CommonFuns.RetriveSubControls<CheckBox>(tlpAdvanceFunc, false, false);
                foreach (var chk in chks)
                    chk.Click += checkBox_Click;

                // The four colour picture boxes share picColor_Click.
                pic1.Click += picColor_Click;
                pic5.Click += picColor_Click;

                picBackground.Click += picColor_Click;
                picWave.Click += picColor_Click;

                btnBrowseLogo.Click += btnBrowseLogo_Click;
                btnClearLogo.Click += btnClearLogo_Click;

                btnBrowseRefresh.Click += btnBrowseRefresh_Click;
            }
            catch (Exception er)
            {
                Logger.CreateLog(er, "加载失败", false);
            }
        }

        /// <summary>
        /// 窗口关闭前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SoftwareSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The prompt appears on each close attempt, because no saved-state check is made
            // first.
            bool blnIfCancel = CommonFuns.PromptMessage("导航参数设置尚未保存，确定要退出吗？") == DialogResult.Cancel;
            if (!blnIfCancel)
            {
                return;
            }
            // Only a Cancel answer reaches this line and keeps the form open; any other result
            // returns above and lets the close go ahead.
            e.Cancel = true;
        }

        /// <summary>
        /// 切换选项卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tabs are recognized by their Name strings. A tab whose Name matches none of the
            // three strings tested here leaves the bar as the previous tab set it.
            bool blnAdvanceFeature = (tabControl.SelectedTab.Name == "tabPageAdvacedFeature");

            //高级功能设置
            if (blnAdvanceFeature)
            {
                //显示高级功能控制按钮，并调整TableLayoutPanel控件设置
                btnDeactivate.Visible = btnActivate.Visible = true;

                btnSave.Visible = false;

                // This layout shows the button row at 60 pixels, collapses row 2, and lets column
                // 2 take a percentage width.
                tlpController.RowStyles[1].Height = 60;
                tlpController.RowStyles[2].Height = 0;
                tlpController.ColumnStyles[2].SizeType = SizeType.Percent;
                return;
            }

            bool blnActivate = tabControl.SelectedTab.Name == "tabPageAvtivated";
            if (blnActivate)
            {
                // This branch hides the button row, opens row 2 to 60 pixels, and shrinks
                // fennemexPage to 54 pixels with every RoundButton inside it hidden.
                btnDeactivate.Visible = btnActivate.Visible = false;

                tlpController.RowStyles[1].Height = 0;
                tlpController.RowStyles[2].Height = 60;
                fennemexPage.Height = 54;
                List<RoundButton> btns = CommonFuns.RetriveSubControls<RoundButton>(fennemexPage, false, false);
                btns.ForEach(btn => btn.Visible = false);

                btnSave.Visible = false;
                return;
            }

            //系统设置
            if (tabControl.SelectedTab.Name == "tabPageSystemSetting")
            {
                btnDeactivate.Visible = btnActivate.Visible = false;

                btnSave.Visible = true;

                tlpController.RowStyles[1].Height = 60;
                tlpController.RowStyles[2].Height = 0;
                // AutoSize lets column 2 fit the Save button that this tab shows.
                tlpController.ColumnStyles[2].SizeType = SizeType.AutoSize;

                // Clearing the active control and the selection length keeps cbxSignaturePos from
                // showing its text highlighted when the page opens.
                ActiveControl = null;
                cbxSignaturePos.SelectionLength = 0;
            }
        }

        #endregion

        #region 系统日志

        #region 用户事件函数


        /// <summary>
        /// 搜索日志
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Each search calls refreshLogList with a fixed argument of 1.
            refreshLogList(1);
        }

        /// <summary>
        /// 导出日志
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, EventArgs e)
        {
            //无日志可导出
            if (dgvLog.Rows.Count == 0)
            {
                CommonFuns.PromptError(this, "没有日志可以导出，请到【日志查看】中进行查询并选择所需的日志.", "", true);
                return;
            }

            //选择保存位置
            SaveFileDialog dialog = new SaveFileDialog();
            // The default name is the current date as eight digits, year then month then day.
            // Invariant culture keeps the digits independent of local settings.
            dialog.FileName = DateTime.Now.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            dialog.Filter = $"{_langs["CSV"]}|*.csv";
            // RestoreDirectory puts the process's current directory back after the dialog closes.
            dialog.RestoreDirectory = true;
            bool ifOK = dialog.ShowDialog() == DialogResult.OK;
            if (!ifOK) return;
            if (string.IsNullOrEmpty(dialog.FileName))
            {
                CommonFuns.PromptError(this, "文件名不能为空.", "", true);
                return;
            }

            // The stopwatch times the file write, and its elapsed milliseconds go into the audit
            // entry at the end.
            Stopwatch sw4 = Stopwatch.StartNew();
            // Nothing assigns otherDesc before it is logged, so it is passed as an empty string.
            string otherDesc = string.Empty;
            string path = dialog.FileName;

            //创建文件导出
            FileStream fs = null;
            try
            {
                // FileMode.Create replaces an existing file of the same name. Nothing here catches
                // exceptions, so a failure in writing leaves the handler before the audit entry;
                // the finally block still disposes the stream.
                fs = new FileStream(path, FileMode.Create);
                // A StreamWriter built on a stream alone writes UTF-8.
                StreamWriter sw = new StreamWriter(fs);

                // "HH" is the 24-hour clock; the same format is used for each row below.
                sw.WriteLine($"{_langs["ExportDateTime"]}{_langs["Colon"]}{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}");
                sw.WriteLine();

                // The six header columns must stay in the same order as the fields joined in the
                // loop: id, time, title, parameters, type and user.
                string headLine = string.Format(
                    "{0},{1},{2},{3},{4},{5}",
                    _langs["RecordID"],
                    _langs["OperationTime"],
                    _langs["LogContent"],
                    _langs["OtherDescription"],
                    _langs["LogType"],
                    _langs["User"]);

                sw.WriteLine(headLine);

                // The logs are queried again for export rather than read from the grid's cells.
                List<DisplayLog> logs = exportLogQuery();
                string str = "";

                foreach (var item in logs)
                {
                    // A text field holding a comma, quote or line break is quoted, its quotes
                    // doubled, so it stays in its column.
                    // operate_date.Value throws when a log has no operation date, which aborts the
                    // rest of the file.
                    str = item.id + $",{item.operate_date.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}," + csvField(item.title) + "," + csvField(item.parameters) + "," + item.type + "," + csvField(item.userName);
                    sw.WriteLine(str);
                }

                // Closing the writer flushes its buffered text into fs and closes fs as well, so
                // the next Close and the later Dispose have no further effect.
                sw.Close();
                fs.Close();
            }
            finally
            {
                if (fs != null) fs.Dispose();
            }

            // The audit entry is recorded only after the whole file has been written.
            log.logParam(_langs["ExportLog"], otherDesc, "", sw4.Elapsed.TotalMilliseconds, user.Loginer.username, _langs["SystemSetting"], "", "SoftwareSettings", "btnExport_Click");

            // For example, the text a"b,c contains a comma and a quote, so it becomes "a""b,c"
            // with outer quotes added. A null value passes through unchanged and ends up as an
            // empty field when concatenated.
            string csvField(string text) =>
                text != null && text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
        }

        #endregion
        #endregion
    }
}
