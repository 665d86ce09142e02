/*
 * Holds two helpers of the main form. ShownState reacts to toolstrip mouse moves and switches the
 * cursor and the upload button colour while the pointer is over a settings rectangle.
 * FileChangeHandler waits until a newly seen file can be opened exclusively, then hands it to
 * refreshSourceData on the form's thread. Both read the owning form's controls directly, so their
 * owner fields must be set before use.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Fennemex.Utilities;

namespace Workstation.Core
{
    public partial class MainForm
    {
        /// <summary>
        /// 上传按钮右上角 16x16 的设置区：鼠标移入时显示手形并加深按钮底色
        /// </summary>
        private sealed class ShownState
        {
            public MainForm owner;
            public Rectangle rectSetting;

            internal void OnToolStripMouseMove(object sender, MouseEventArgs e)
            {
                // Reads the global cursor position and converts it to toolstrip client
                // coordinates, the same space rectSetting is compared in.
                var p = owner.toolStrip1.PointToClient(Cursor.Position);
                if (rectSetting.Contains(p))
                {
                    owner.toolStrip1.Cursor = Cursors.Hand;
                    owner.btnUpload.BackColor = PubFuns.GetColorPlus(owner.toolStrip1.BackColor, 0, -30, -30, -30);
                }
                else
                {
                    owner.toolStrip1.Cursor = Cursors.Default;
                    owner.btnUpload.BackColor = owner.toolStrip1.BackColor;
                }
            }
        }

        /// <summary>
        /// 监视到新文件：等文件写完后在界面线程导入
        /// </summary>
        private sealed class FileChangeHandler
        {
            public MainForm Owner;
            public FileSystemEventArgs Args;

            internal async Task WaitForFileAsync()
            {
                // 文件能独占打开即已写完，最多等 10 秒
                for (int i = 0; i < 100; i++)
                {
                    try
                    {
                        using (File.Open(Args.FullPath, FileMode.Open, FileAccess.Read, FileShare.None))
                            break;
                    }
                    catch (IOException)
                    {
                        await Task.Delay(100);
                    }
                }
                // BeginInvoke queues the import on the form's thread, since the code after an
                // awaited Task.Delay need not run there.
                Owner.BeginInvoke(new Action(() => Owner.refreshSourceData(new[] { new FileInfo(Args.FullPath) })));
            }
        }
    }
}
