/*
 * Opens a dialog showing the electrode placement picture for a lead mode and lead system. The
 * picture is scaled to fit a white window and left blank when no picture file is found.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Ecg.Sample.FuncForm
{
    /// <summary>
    /// 导联提示：显示当前导联模式与导联体系的电极安放图（ECG.GetLeadHintImage）。
    /// </summary>
    public class LeadHint : BaseDialogForm
    {
        public LeadHint(int leadMode, Tissues leadSystem)
        {
            this.Text = CommonValues.Langs["导联提示"];
            this.ClientSize = new Size(640, 480);
            this.StartPosition = FormStartPosition.CenterParent;
            PictureBox picHint = new PictureBox() { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.White };
            string fileName = ECG.GetLeadHintImage(leadMode, leadSystem);
            if (!string.IsNullOrEmpty(fileName))
            {
                // Backslashes in the stored relative path become the platform separator before the
                // path is resolved to an absolute one.
                FileInfo fi = new FileInfo(PubFuns.GetAbsolutePath(fileName.Replace('\\', Path.DirectorySeparatorChar), false, false));
                // A missing file or an empty name leaves the picture box blank instead of raising
                // an error.
                if (fi.Exists)
                {
                    picHint.Image = CommonFuns.GetImageFromFile(fi.FullName, true);
                }
            }
            this.Controls.Add(picHint);
        }
    }
}
