/*
 * A drop-down that raises ActiveChanged after the base control handles window message 0x1c, and
 * adds an extended style bit when its window is created.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Fennemex.Component.Controls
{
    public class HsToolStripDropDown : ToolStripDropDown
    {
        public event EventHandler ActiveChanged
        {
            // Lock-free subscribe: combine with a snapshot and store it only if the field still
            // holds that snapshot; otherwise CompareExchange returns the newer value and the loop
            // retries.
            add
            {
                EventHandler handler2;
                EventHandler activeChangedEvent = this.ActiveChangedEvent;
                do
                {
                    handler2 = activeChangedEvent;
                    EventHandler handler3 = (EventHandler) Delegate.Combine(handler2, value);
                    activeChangedEvent = Interlocked.CompareExchange<EventHandler>(ref this.ActiveChangedEvent, handler3, handler2);
                }
                while (handler2 != activeChangedEvent);
            }
            // Same retry loop as add, using Delegate.Remove.
            remove
            {
                EventHandler handler2;
                EventHandler activeChangedEvent = this.ActiveChangedEvent;
                do
                {
                    handler2 = activeChangedEvent;
                    EventHandler handler3 = (EventHandler) Delegate.Remove(handler2, value);
                    activeChangedEvent = Interlocked.CompareExchange<EventHandler>(ref this.ActiveChangedEvent, handler3, handler2);
                }
                while (handler2 != activeChangedEvent);
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            int msg = m.Msg;
            if (msg == 0x1c)
            {
                // Copying to a local first means a concurrent unsubscribe cannot turn the checked
                // value null before the call.
                EventHandler activeChangedEvent = this.ActiveChangedEvent;
                if (activeChangedEvent != null)
                {
                    // Handlers receive null, not EventArgs.Empty.
                    activeChangedEvent(this, null);
                }
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // Adds the bit to the base control's extended style rather than replacing it.
                createParams.ExStyle |= 0x2000000;
                return createParams;
            }
        }

        private EventHandler ActiveChangedEvent;
    }
}
