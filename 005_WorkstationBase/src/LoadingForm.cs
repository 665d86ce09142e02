/*
 * A borderless progress dialog. The caller passes the work to SetArg and then shows the form.
 * OnShown awaits the work, stores any exception in WorkException, and closes and disposes the
 * form, so callers check WorkException once ShowDialog returns.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Workstation.Base
{
    /// <summary>
    /// 处理中窗口：显示提示文字，窗口显示后在后台执行任务，任务结束后自动关闭；任务的异常保存在 WorkException
    /// </summary>
    public class LoadingForm : Form
    {
        private Func<object, Task> _work;
        private object _workArg;
        private Label _lblMessage;

        /// <summary>
        /// 任务执行中抛出的异常，无异常为null
        /// </summary>
        public Exception WorkException { get; private set; }

        public LoadingForm(string msg)
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.Size = new Size(300, 80);
            _lblMessage = new Label() { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = msg };
            this.Controls.Add(_lblMessage);
        }

        /// <summary>
        /// 设置要执行的任务及其参数
        /// </summary>
        public void SetArg(Func<object, Task> work, object workArg)
        {
            _work = work;
            _workArg = workArg;
        }

        /// <summary>
        /// This is async void, so nothing awaits it. The await hands control back to the message
        /// loop so the label stays painted, and every exception has to be caught here.
        /// </summary>
        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                // Without SetArg, the form closes as soon as it is shown.
                if (_work != null)
                    await _work(_workArg);
            }
            catch (Exception ex)
            {
                WorkException = ex;
            }
            // Runs after both success and failure, so a modal show always returns.
            this.Close();
            this.Dispose();
        }
    }
}
