/*
 * Lets the user scroll through a recorded ECG waveform in a report dialog, and sets the dialog up.
 * The scroll bar's ValueChanged handler snaps the thumb position and updates the start-time label,
 * then raises a flag. The Scroll handler consumes that flag to redraw the wave from the new
 * position. init lays out the UI, builds the editable-parameter table and loads settings before
 * filling the paper-speed and gain drop-downs, because those loops read _waveSettings to mark the
 * current choice.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using Newtonsoft.Json;

using Fennemex.Common;
using Fennemex.Utilities;
using Fennemex.Component;
using Fennemex.Component.Controls;

namespace Workstation.Base
{
    public partial class BaseReportBrowse : BaseDialogForm
    {
        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Flag read by hScrollBar_Scroll so it redraws only after the value has actually
            // changed.
            _scrollValueChanged = true;
            // Snap the thumb up to the next multiple of SmallChange, capped at Maximum, e.g. with
            // SmallChange 10 a value of 23 becomes 30; setting Value raises this handler again,
            // which then finds no remainder, or no change, and stops.
            if (this.hScrollBar.Value % this.hScrollBar.SmallChange > 0)
                this.hScrollBar.Value = Math.Min(this.hScrollBar.Value / this.hScrollBar.SmallChange * this.hScrollBar.SmallChange + this.hScrollBar.SmallChange, this.hScrollBar.Maximum);

            int curValue = this.hScrollBar.Value;
            // Start time shown is the thumb's fraction of Maximum times the recording length, to one decimal:
            // value 250 of 1000 with a 10 s recording gives 2.5.
            labBegin.Text = Math.Round(((Double)curValue / (Double)this.hScrollBar.Maximum) * curReportInfo.AcquisitionDurationVal, 1, MidpointRounding.AwayFromZero).ToString();
            labBegin.Refresh();
        }

        private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Scroll can fire without a value change; the flag limits redrawing to one per change
            // and is cleared once the wave has been drawn.
            if (_scrollValueChanged)
            {
                int curValue = this.hScrollBar.Value;
                // The thumb value is passed to drawWave as the drawing start point.
                drawWave(_ecgData, curValue);
                this.picBoard.Refresh();
                _scrollValueChanged = false;
            }
        }

        private void txtResult_TextChanged(object sender, EventArgs e)
        {
            // Keeps only the first eight lines: with ten lines, the last two are dropped.
            // Assigning Lines raises this handler again, which then finds eight lines and stops.
            if (this.txtResult.Lines.Length > 8)
            {
                var newLines = new string[8];
                Array.Copy(this.txtResult.Lines, 0, newLines, 0, 8);
                this.txtResult.Lines = newLines;
            }
        }

        #region 初始化
        private void init()
        {
            Image checkImg = null;

            // initUI reads _ecgData and _sampleSettings.RelatedLeads, so both are expected to be
            // set before init runs.
            initUI();

            _graphicsInfo = new Dictionary<int, GraphicsInfo>();

            // The collection initializer calls Add, which throws on a duplicate key. The indexer
            // assignments below replace any existing entry instead.
            _editableParas = new Dictionary<string, PropertyEditorInfo>
            {
                {"RawECGData", new PropertyEditorInfo("RawECGData",null,false) },
                {"FilterECGData", new PropertyEditorInfo("FilterECGData",null,false) },
                {"AnalysisTime", new PropertyEditorInfo("AnalysisTime",null,false) },
                {"AnalysisResults", new PropertyEditorInfo("AnalysisResults",null,false) },
                {"TIMMarkers", new PropertyEditorInfo("TIMMarkers",null,false) },
                {"QRSMarkers", new PropertyEditorInfo("QRSMarkers",null,false) },
                {"LeadSettings", new PropertyEditorInfo("LeadSettings",null,false) },
                {"Other",new PropertyEditorInfo("Other",null,false) }
            };
            _editableParas["HeartRate"] = new PropertyEditorInfo("HeartRate", new ParameterEditor1("SysConstants.General"), true);
            _editableParas["GlobalAVCode"] = new PropertyEditorInfo("GlobalAVCode", new ParameterEditor1("SysConstants.General"), true);
            _editableParas["TotalChannels"] = new PropertyEditorInfo("TotalChannels", new ParameterEditor1("SysConstants.General"), true);
            _editableParas["Gains"] = new PropertyEditorInfo("Gains", new ParameterEditor2("SysConstants.Gains"), true);
            _editableParas["DefaultLeadMode"] = new PropertyEditorInfo("DefaultLeadMode", new ParameterEditor3("SysConstants.LeadMode"), true);
            _editableParas["PaperSpeeds"] = new PropertyEditorInfo("PaperSpeeds", new ParameterEditor2("SysConstants.PaperSpeeds"), true);
            _editableParas["RelatedLeads"] = new PropertyEditorInfo("RelatedLeads", new ParameterEditor1("SysConstants.LeadMode"), true);

            // Settings must load before the menu loops below, which compare against _waveSettings.
            loadEcgSettings();
            setLeadDataInfo();
            refetchPatientInfo();

            FileInfo file = new FileInfo(PubFuns.GetAbsolutePath("Resources/CheckMark.png", false, false));
            // If the file is missing, checkImg stays null and no menu item shows a check mark.
            if (file.Exists)
                checkImg = Image.FromStream(file.Open(FileMode.Open)).GetThumbnailImage(32, 32, null, IntPtr.Zero);

            this.btnPaper.DropDownItems.Clear();
            foreach (var item in SysConstants.PaperSpeeds)
            {
                // The item text is the dictionary value, and Tag keeps the key so the click
                // handlers can read it back.
                ToolStripItem tmp = this.btnPaper.DropDownItems.Add(SysConstants.PaperSpeeds[item.Key]);
                tmp.Tag = item.Key;
                tmp.ImageScaling = ToolStripItemImageScaling.SizeToFit;
                if (_waveSettings.ScanSpeed == item.Key)
                    tmp.Image = checkImg;
            }
            // The handler captures checkImg so it can move the mark to the clicked item.
            this.btnPaper.DropDownItemClicked += CreatePaperSpeedClickedHandler(checkImg);

            this.btnGain.DropDownItems.Clear();
            foreach (var item in SysConstants.Gains)
            {
                ToolStripItem tmp = this.btnGain.DropDownItems.Add(SysConstants.Gains[item.Key]);
                tmp.Tag = item.Key;
                tmp.ImageScaling = ToolStripItemImageScaling.SizeToFit;
                if (_waveSettings.Gain == item.Key)
                    tmp.Image = checkImg;
            }
            this.btnGain.DropDownItemClicked += CreateGainClickedHandler(checkImg);
        }

        private void initUI()
        {
            this.picBoard.BackColor = CommonValues.ReportBackgroundColor;

            this.hScrollBar.Minimum = 0;
            this.hScrollBar.Value = 0;
            this.hScrollBar.LargeChange = 100;
            // Maximum is the point count, so the thumb value is a point index.
            // hScrollBar_ValueChanged divides by Maximum to get the time fraction.
            this.hScrollBar.Maximum = CommonFuns.GetPointCount(_ecgData, _sampleSettings.RelatedLeads);

            foreach (ToolStripItem i in this.toolStrip1.Items)
            {
                // Drops a three-character name prefix and lowercases the rest, e.g. "btnPaper"
                // loads Resources\paper.png.
                var iUrl = i.Name.Substring(3).ToLower();
                i.Image = (Image)Image.FromStream(File.Open(PubFuns.GetBaseDirectory() + @"\Resources\" + iUrl + ".png", FileMode.Open)).GetThumbnailImage(32, 32, null, IntPtr.Zero);
            }
            int width = 0;
            foreach (ToolStripItem item in this.toolStrip1.Items)
            {
                width += item.Width;
            }
            // The left padding fills the board width not used by the items, e.g. a board of 1000
            // and items of 700 give 300, which pushes this button to the right.
            this.btnSendToHis.Padding = new Padding(this.picBoard.Width - width, 1, 0, 2);
            this.btnSendToHis.Visible= CommonValues.IsSaveToHIS;
        }
        #endregion

        private void loadEcgSettings()
        {
            // Sample settings are fetched only when unset. A missing WaveSettingInfo gets a new
            // default instance stored on both the field and the sample settings, so they share one
            // object.
            if (_sampleSettings == null)
                _sampleSettings = EcgSample.GetSampleSetting();
            if (_sampleSettings.WaveSettingInfo != null)
                _waveSettings = _sampleSettings.WaveSettingInfo;
            else
                _sampleSettings.WaveSettingInfo = _waveSettings = new WaveSettings();
        }

        private void setDiagnosePostion()
        {
            var diagnosis = reportContent?.diagnosisData;
            // Returns without moving the thumb when there is no report content or no diagnosis.
            if (diagnosis == null)
                return;
            // A null startMs becomes 0, and the cast truncates any fraction. Setting Value raises
            // hScrollBar_ValueChanged, which snaps the thumb and updates labBegin. Value must lie
            // between Minimum and Maximum, or the scroll bar throws.
            this.hScrollBar.Value = (int)(diagnosis.startMs ?? 0);
        }
    }
}
