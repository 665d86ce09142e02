/*
 * Opens one advanced-feature sample form for a feature key and then closes itself. The dialog is
 * borderless, fully transparent and kept off the taskbar, so only the sample form is seen. Its
 * Load handler picks the form from the key, shows it against this dialog's owner, disposes it and
 * queues its own close.
 */
using System;
using System.Windows.Forms;
using Ecg.Sample;
using Workstation.Base;

namespace Workstation.Core
{
    /// <summary>
    /// 高级功能入口：按功能键打开对应的采集窗体，窗体关闭后自身也关闭
    /// </summary>
    public class AdvancedInputDialog : Form
    {
        private readonly string _key;

        public AdvancedInputDialog(string key)
        {
            _key = key;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.Opacity = 0;
            this.Load += AdvancedInputDialog_Load;
        }

        private void AdvancedInputDialog_Load(object sender, EventArgs e)
        {
            BaseDataSample frm = null;
            // Keys with no case, such as ProcessKind.TELECOMM, leave frm null, so nothing is shown
            // and the dialog just closes.
            switch (_key)
            {
                case ProcessKind.AI: frm = new VCG_Sample(); break;
                case ProcessKind.CLIENT: frm = new FCG_Sample(); break;
                case ProcessKind.LINKAGE: frm = new TVCG_Sample(); break;
                case ProcessKind.RETRANSMISSION: frm = new HRV_Sample(); break;
                case ProcessKind.SYNCHRONZE: frm = new VLP_Sample(); break;
                case ProcessKind.UPDATE: frm = new RhythmAnalysis_Sample(); break;
            }
            if (frm != null)
            {
                frm.Text = this.Text;
                frm.ShowDialogEx(this.Owner, false, false);
                frm.Dispose();
            }
            // Close is posted rather than called, so it runs after Load returns.
            BeginInvoke(new Action(Close));
        }
    }
}
