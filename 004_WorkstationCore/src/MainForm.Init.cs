/*
 * Sets up the main window and starts watching for report files. initUI fills the search-field
 * list, sizes the search box column to the widest of three localized labels, adds one menu entry
 * per enabled advanced feature, shows the upload button when enabled and defines the report grid's
 * columns. initData then sets the grid to fill mode and loads the list through refreshReportList.
 * startFileWatch makes sure a folder exists and sends file creations that match each filter
 * pattern to OnReportFileCreated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Component;
using Workstation.Base;
using Fennemex.Utilities;
using Fennemex.Component.Controls;

namespace Workstation.Core
{
    public partial class MainForm:BaseForm
    {
        private void initUI()
        {
            fillSearchConditionCombobox();
            // CreateGraphics uses the text box's own drawing surface, so the labels are measured
            // with the same rendering as the control. The using block releases it once the width
            // is taken.
            using (Graphics g = txtSearchCondition.CreateGraphics())
            {
                string[] predefines = {
                    CommonValues.Langs[CommonValues.PName],
                    CommonValues.Langs[CommonValues.PSAMPLENUMBER],
                    CommonValues.Langs[CommonValues.CONDITION]
                };
                // The width of the widest of these three labels is applied to column 1 of
                // tableLayoutPanel3 at the end of initUI.
                txtSearchConditionWidth = GetMaxWidth(predefines, g, txtSearchCondition.Font);
            }

            //show or hide the advanced features button
            Dictionary<String, bool> advancedFeatureSettings = CommonValues.AdvancedFeatureSettings;
            // Items are added only for features whose value is true. If none is true, no items are
            // added and the button's visibility is left as it is.
            if (advancedFeatureSettings.Any(e => e.Value))
            {
                foreach (String key in advancedFeatureSettings.Keys)
                {
                    var enabled = advancedFeatureSettings[key];
                    if (enabled)
                    {

                        var btn = new ToolStripMenuItem();
                        btn.Name = nameof(btnAdvanceFeature) + 
                            key;                        
                        btn.Text = advancedFeatures[key];
                        // The lambda captures key, and foreach gives each pass its own variable,
                        // so each item opens the dialog for its own feature. Show(this) opens the
                        // dialog modeless with the form as owner, so several dialogs can be open
                        // at once.
                        btn.Click += (object obj, EventArgs e) =>
                        {
                            var dialog = new AdvancedInputDialog(key);
                            dialog.Text = advancedFeatures[key] + "";
                            dialog.Show(this);
                        };
                        this.btnAdvanceFeature.DropDownItems.Add(btn);
                    }
                }
                btnAdvanceFeature.Visible = true;
            }

            bool uploadEnabled = CommonValues.IsUploadEnabled;
            // This only turns the button on. When upload is disabled, its visibility stays as set
            // elsewhere.
            if (uploadEnabled)
                btnUpload.Visible = true;

            //datagridview appearance
            dgvReport.Columns.AddRange(
                new System.Windows.Forms.DataGridViewColumn[] {
                    new System.Windows.Forms.DataGridViewTextBoxColumn()
                    {
                        // The column is bound to MID but hidden, so each row carries that value
                        // without showing it.
                        Name = VersionInformation.AUTO,
                        DataPropertyName = VersionInformation.MID,
                        Visible = false
                    }, 
                     new System.Windows.Forms.DataGridViewTextBoxColumn()
            {
                Name = VersionInformation.REPORTID,
                HeaderText = VersionInformation.REPORTID,
                DataPropertyName = VersionInformation.ID
            }, new System.Windows.Forms.DataGridViewTextBoxColumn()
            {
                Name = VersionInformation.PNAME,
                HeaderText = CommonValues.PName,
                DataPropertyName = VersionInformation.NAME
            }, new System.Windows.Forms.DataGridViewTextBoxColumn()
            {
                Name = VersionInformation.MODEL,
                HeaderText = CommonValues.MODEL,
                DataPropertyName = CommonValues.REPORTTYPE
            }, new System.Windows.Forms.DataGridViewTextBoxColumn()
            {
                Name = VersionInformation.STATUS,
                HeaderText = CommonValues.STATUS,
                DataPropertyName = VersionInformation.STATUSCODE,
                SortMode = DataGridViewColumnSortMode.NotSortable
            }, new System.Windows.Forms.DataGridViewTextBoxColumn()
            {
                Name = VersionInformation.RHYTHM,
                HeaderText = CommonValues.RHYTHM,
                DataPropertyName = VersionInformation.RHYTHMTEXT
            }, new System.Windows.Forms.DataGridViewTextBoxColumn()
            {
                Name = VersionInformation.TIME,
                HeaderText = CommonValues.CONDITION,
                DataPropertyName = VersionInformation.SAMPLETIME
            }, new System.Windows.Forms.DataGridViewTextBoxColumn()
            {
                Name = VersionInformation.PSAMPLENUMBER,
                HeaderText = CommonValues.PSAMPLENUMBER,
                DataPropertyName = VersionInformation.SAMPLENUMBER
            }});

            // Cells in the time column are formatted with the invariant culture, so their text
            // does not change with the machine's regional settings.
            dgvReport.Columns[VersionInformation.TIME].DefaultCellStyle.FormatProvider = CultureInfo.InvariantCulture;
            // This uses txtSearchConditionWidth, which was measured at the start of initUI.
            tableLayoutPanel3.ColumnStyles[1].Width = txtSearchConditionWidth;
        }

       
       

        private void initData()
        {
            // Fill mode stretches the columns across the grid's full width.
            dgvReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            refreshReportList(-1);

        }

        private void fillSearchConditionCombobox()
        {
            // DisplayMember and ValueMember are set before DataSource, so the binding uses them as
            // soon as the data is attached.
            cbxSearchCondition.DisplayMember = VersionInformation.LABEL;
            cbxSearchCondition.ValueMember = VersionInformation.VALUE;
            List<ListBoxItem> data = new List<ListBoxItem>() { 
                new ListBoxItem(VersionInformation.ID,VersionInformation.REPORTID),
                new ListBoxItem(VersionInformation.NAME,CommonValues.Langs[CommonValues.PName]),
                new ListBoxItem(VersionInformation.SAMPLENUMBER,CommonValues.Langs[CommonValues.PSAMPLENUMBER]),
                new ListBoxItem(VersionInformation.CONDITION,CommonValues.Langs[CommonValues.CONDITION])
            };
            cbxSearchCondition.DataSource = data;
            // Selecting by value makes the report-id entry the default search field.
            cbxSearchCondition.SelectedValue = VersionInformation.ID;
        }
        private void startFileWatch(String path,String filter)
        {
            // FileSystemWatcher rejects a Path that does not exist, so the folder is created
            // first.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // One watcher per pattern: a filter holds a single pattern.
            foreach (var pattern in filter.Split(';'))
            {
            var watch = new FileSystemWatcher()
            {
                Path = path
            };                  
            // For example, a filter of "*.xml;*.csv" gives two watchers on the same path, one per
            // pattern.
            watch.Filter = pattern;
            watch.Created += OnReportFileCreated;
            watch.EnableRaisingEvents = true;
            watch.IncludeSubdirectories = true;
            // 65536 bytes is the largest buffer the watcher allows. It lowers the chance of losing
            // events when many files arrive at once.
            watch.InternalBufferSize = 65536;
            // With only FileName changes reported, Created still fires for new files.
            // IncludeSubdirectories means new files in subfolders are reported too.
            watch.NotifyFilter = NotifyFilters.FileName;
            }
        }
    }
}
