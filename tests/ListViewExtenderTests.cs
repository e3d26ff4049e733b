using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Prinodor.Tests {
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own form, list and editor,
    /// and Send is called at most once per test because it disposes the form.
    /// </summary>
    public class ListViewExtenderTests {
        private Form form = new Form();
        private ListView list = new ListView();
        private TextBox editor = new TextBox();
        private ListViewExtender extender;

        public ListViewExtenderTests() {
            form.Controls.Add(editor);
            form.Controls.Add(list);
            extender = new ListViewExtender(editor);
        }

        // Delivers the message to the list's window through Mono's windowing layer.
        private bool Send(int msg) {
            // Forcing the editor visible first means the returned value shows only what the list's
            // message handling did to it.
            editor.Visible = true;
            // Reflection reaches the non-public static SendMessage overload taking a Message by
            // reference, and reading list.Handle creates the handle if it does not exist yet.
            typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI")
                .GetMethod("SendMessage", BindingFlags.Static | BindingFlags.NonPublic, null,
                    new Type[] { typeof(Message).MakeByRefType() }, null)
                .Invoke(null, new object[] { Message.Create(list.Handle, msg, IntPtr.Zero, IntPtr.Zero) });
            bool visible = editor.Visible;
            form.Dispose();
            return visible;
        }

        [Theory]
        [InlineData(0x114, false)]
        [InlineData(0x115, false)]
        [InlineData(0x20A, false)]
        [InlineData(0x201, true)]
        public void ScrollHidesEditor(int msg, bool visible) {
            form.Show();
            extender.BeginHookProc(list);
            Assert.Equal(visible, Send(msg));
        }

        [Fact]
        public void HookBeforeHandleIsCreated() {
            // Hooking before Show, when the list has no handle yet, must still take effect once
            // the handle is created.
            extender.BeginHookProc(list);
            form.Show();
            Assert.False(Send(0x115));
        }

        [Fact]
        public void HookTwiceEndUnhookedListAndRecreateHandle() {
            form.Show();
            // Ending the hook on a list that was never hooked, then hooking twice, must not throw.
            extender.EndHookProc(list);
            extender.BeginHookProc(list);
            extender.BeginHookProc(list);
            // Changing the border style stands in for recreating the handle, after which the hook
            // is still expected to hide the editor.
            list.BorderStyle = BorderStyle.None;
            Assert.False(Send(0x115));
        }

        [Fact]
        public void EndHookProcStopsWatching() {
            form.Show();
            extender.BeginHookProc(list);
            extender.EndHookProc(list);
            list.BorderStyle = BorderStyle.None;
            // Once unhooked, the same message leaves the editor visible.
            Assert.True(Send(0x115));
        }
    }
}
