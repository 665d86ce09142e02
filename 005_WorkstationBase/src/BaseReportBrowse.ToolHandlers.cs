/*
 * Builds click handlers for the paper-speed and gain drop-down menus, plus a lead predicate, for
 * this partial form. Each menu handler parses the clicked item's Tag as a float into the shared
 * _waveSettings, clears every sibling's image so only the clicked item shows the check, then
 * redraws the waveform.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Workstation.Base
{
    public partial class BaseReportBrowse : BaseDialogForm
    {
        private ToolStripItemClickedEventHandler CreatePaperSpeedClickedHandler(Image checkImg)
        {
            return (o, e) =>
            {
                // Tag must hold something Convert.ToSingle accepts, such as "25" or a boxed float.
                _waveSettings.ScanSpeed = Convert.ToSingle(e.ClickedItem.Tag);
                foreach (ToolStripItem item in btnPaper.DropDownItems)
                {
                    item.Image = null;
                }
                e.ClickedItem.Image = checkImg;
                refreshWaveform(false);
            };
        }

        private ToolStripItemClickedEventHandler CreateGainClickedHandler(Image checkImg)
        {
            return (o, e) =>
            {
                _waveSettings.Gain = Convert.ToSingle(e.ClickedItem.Tag);
                foreach (ToolStripItem item in btnGain.DropDownItems)
                {
                    item.Image = null;
                }
                e.ClickedItem.Image = checkImg;
                refreshWaveform(true);
            };
        }

        private static Func<Lead, bool> CreateLeadMatcher(KeyValuePair<int, GraphicsInfo> graphicItem)
        {
            // Captures the pair and matches leads whose Index equals its integer key.
            return o => o.Index == graphicItem.Key;
        }
    }
}
