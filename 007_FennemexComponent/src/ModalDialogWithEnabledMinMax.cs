/*
 * Shows a form modelessly over an owner while treating the owner as blocked. The close item in the
 * owner's system menu is disabled, and a NativeWindow subclass on the owner's handle drops every
 * system command except minimize, maximize and restore. This state lives in static fields, so a
 * later Show call overwrites what an earlier one stored. The dialog's FormClosed handler clears
 * the flag, detaches the subclass and re-enables the close item.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Fennemex.Component
{
    public class ModalDialogWithEnabledMinMax
    {
        private static NativeWindow _ownerWindow;

        private static bool _isModalActive;

        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        public static void Show(Form owner, Form dialog)
        {
            var hMenu = GetSystemMenu(owner.Handle, false);
            _ownerWindow = new NativeWindowWrapper(owner);
            _isModalActive = true;
            EnableMenuItem(hMenu, 0xF060, 0x1);//禁用关闭
            // The handler captures this call's hMenu and runs once the dialog closes, however it
            // is closed.
            dialog.FormClosed += delegate
            {
                _isModalActive = false;
                // Under Mono both the owner and the wrapper get each message, so the wrapper lets go.
                _ownerWindow.ReleaseHandle();
                EnableMenuItem(hMenu, 0xF060, 0x0);
            };
            dialog.Show(owner);
        }

        private class NativeWindowWrapper : NativeWindow
        {
            public NativeWindowWrapper(Form form)
            {
                AssignHandle(form.Handle);
            }

            protected override void WndProc(ref Message m)
            {
                // While no dialog is active, every message goes straight to the default handling.
                if (_isModalActive)
                {
                    // Determine the source of a system command 
                    if (m.Msg == 0x112)
                    {
                        var sysCommand = m.WParam;
                        // Masking with 0xFFF0 drops the low four bits, so the command is compared
                        // by type alone. Any other system command is swallowed by returning
                        // without calling base.
                        var wp = sysCommand.ToInt32() & 0xFFF0;
                        switch (wp)
                        {
                            case 0xF020:       //minimum
                            case 0xF030:       //maximum
                            case 0xF120:       //restore
                                break;
                            default:
                                return;
                        }
                    }
                }
                base.WndProc(ref m);
            }
        }
    }
}
