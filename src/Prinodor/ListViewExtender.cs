/*
 * Hides one control whenever any hooked control receives a scroll or mouse-wheel message.
 * BeginHookProc attaches a NativeWindow to a control's handle, and it follows handle creation and
 * destruction. Each intercepted message passes through the extender's WndProc before normal
 * processing.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Prinodor {
    public class ListViewExtender {
        private Control mycontrol;
        /// <summary>
        /// Maps each hooked control to its single native window.
        /// </summary>
        private Hashtable nativeWindows = new Hashtable();
        public ListViewExtender(Control mycontrol) {
            this.mycontrol = mycontrol;
        }

        public void BeginHookProc(Control control) {
            // Hooking the same control twice is ignored.
            if (nativeWindows.Contains(control)) return;
            nativeWindows.Add(control, new ListViewNativeWindow(this, control));
        }

        public void EndHookProc(Control control) {
            if (!nativeWindows.Contains(control)) return;
            ListViewNativeWindow n = nativeWindows[control] as ListViewNativeWindow;
            nativeWindows.Remove(control);
            // Unsubscribing keeps a later handle recreation from attaching the window again.
            control.HandleCreated -= new EventHandler(n.OnControlHandleCreated);
            n.ReleaseHandle();
        }

        protected void WndProc(ref Message m) {
            // These are the Win32 WM_HSCROLL, WM_VSCROLL and WM_MOUSEWHEEL codes.
            if(m.Msg == 0x114 || m.Msg == 0x115 || m.Msg == 0x20A) {
                mycontrol.Visible = false;
            }
        }

        protected class ListViewNativeWindow : NativeWindow {
            ListViewExtender listViewExtender;
            public ListViewNativeWindow(ListViewExtender listViewExtender, Control control) {
                this.listViewExtender = listViewExtender;
                // Without a handle yet, the window attaches later through HandleCreated.
                if(control.IsHandleCreated) {
                    AssignHandle(control.Handle);
                }
                control.HandleCreated += new EventHandler(OnControlHandleCreated);
                control.HandleDestroyed += new EventHandler(OnControlHandleDestroyed);
            }
            internal void OnControlHandleCreated(object sender, EventArgs e) {
                AssignHandle((sender as Control).Handle);
            }
            private void OnControlHandleDestroyed(object sender, EventArgs e) {
                ReleaseHandle();
            }
            protected override void WndProc(ref Message m) {
                // The extender only observes, then base processing runs, so scrolling still
                // happens.
                listViewExtender.WndProc(ref m);
                base.WndProc(ref m);
            }
        }
    }
}
