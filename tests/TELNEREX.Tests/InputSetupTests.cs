/*
 * Drives the main window's input 2 setup dialog from a test thread while the window runs on its
 * own UI thread. Clicks are started asynchronously because the modal dialog blocks the thread that
 * opened it, and every read of control state is marshalled to the UI thread. The settings are
 * checked both in the stored options and in the main window's group caption. A second test drives
 * the list view's in-place cell editor with simulated Enter and Escape keys.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PelnoVoGUI;
using Xunit;
using static TELNEREX.Tests.FormHost;

namespace TELNEREX.Tests
{
    /// <summary>
    /// Input 2's SETUP dialog (SerialInputSetup2) as the main window opens it, with the settings of
    /// its own instance name ("InSetupTest": registry key Software\PelnoVo\TELNEREX-InSetupTest,
    /// removed afterwards); and the in-place cell editing of its Taylor-Lann list (ListViewEx).
    /// </summary>
    public class InputSetupTests : IDisposable
    {
        private const string INSTANCE = "InSetupTest";

        public InputSetupTests() { removeKeys(INSTANCE); }
        public void Dispose() { removeKeys(INSTANCE); }

        [Fact]
        public void ApplyStoresTcpListenerAndSeparatorInInput2Config()
        {
            Thread ui;
            // The form runs on a thread of its own, so the test thread stays free to wait for the
            // modal dialog.
            TELNEREXForm form = startForm(INSTANCE, out ui);
            bool closed = false;
            try
            {
                // startClick does not wait for the click to finish, because the handler's
                // ShowDialog would not return until the dialog closes.
                startClick(form, form, "btn_setup2");
                SerialInputSetup2 setup = waitForDialog<SerialInputSetup2>(form);
                Assert.Equal("TELNEREX Input Configuration [ INPUT 2 ]", onUi(form, delegate { return setup.Text; }));
                onUi(form, delegate
                {
                    find<Button>(setup, "btn_inputSource_toggle").PerformClick();    // expand the source section
                    find<RadioButton>(setup, "rb_inputTcp").Checked = true;
                    find<CheckBox>(setup, "cbx_ip_listener").Checked = true;
                    find<TextBox>(setup, "sle_ip_port").Text = "47123";
                    // Each change is made on the UI thread through onUi, because the dialog's
                    // controls belong to that thread.
                    find<TextBox>(setup, "sle_fieldSeparator").Text = ";";
                    return 0;
                });
                startClick(form, setup, "btn_apply");
                // Apply with changes pending keeps the dialog open
                Assert.True(onUi(form, delegate { return setup.Visible; }));

                // Apply must already have written these settings to the registry: fresh options
                // read them back while the dialog is still open.
                dvrOptions saved = options(INSTANCE);
                Assert.Equal("TCP://0.0.0.0:47123", saved.gx_serialIn2.serialConfig.serialPort);
                Assert.Equal(";", saved.gx_blockIn2.dataBlockConfig.FieldSeparator);

                startClick(form, setup, "btn_close");
                // the dialog hides before its ShowDialog returns; its handle goes only after that
                Assert.True(waitFor(() => !onUi(form, delegate { return setup.IsHandleCreated; })), "setup dialog still open");
                // Once the dialog is gone, the main window's input 2 caption shows the new
                // listener address.
                Assert.StartsWith("Input 2 [TCP://0.0.0.0:47123:", onUi(form, delegate { return form.gb_input2.Text; }));
            }
            finally
            {
                // exitForm runs even after a failed assert, so the UI thread is not left running.
                // Its result is checked only after cleanup.
                closed = exitForm(form, ui);
            }
            Assert.True(closed, "main window did not close");
        }

        [Fact]
        public void CellEditorCommitsOnEnterCancelsOnEscAndCanBeVetoed()
        {
            // onSta runs the body on a single-threaded apartment thread, as WinForms controls
            // need.
            onSta(delegate
            {
                using (Form f = new Form())
                {
                    ListViewEx lv = new ListViewEx();
                    lv.View = View.Details;
                    lv.Columns.Add("Line", 40);
                    lv.Columns.Add("Data", 120);
                    lv.Items.Add(new ListViewItem(new string[] { "0", "DEPTH" }));
                    lv.SetBounds(0, 0, 200, 100);
                    TextBox editor = new TextBox();
                    editor.Visible = false;
                    f.Controls.Add(lv);
                    f.Controls.Add(editor);
                    // The handler vetoes any commit whose text is "bad" by setting Cancel, which
                    // leaves the cell unchanged.
                    lv.SubItemEndEditing += delegate (object s, SubItemEndEditingEventArgs e) { if (e.DisplayText == "bad") e.Cancel = true; };
                    f.Show();
                    // Showing the form and pumping messages gives the list view a handle and a
                    // layout before StartEditing positions the editor.
                    Application.DoEvents();
                    // OnKeyDown is protected, so it is called through reflection to hand the
                    // editor a key as if it were typed.
                    MethodInfo keyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
                    ListViewItem item = lv.Items[0];

                    lv.StartEditing(editor, item, 1);
                    Assert.True(editor.Visible);
                    Assert.Equal("DEPTH", editor.Text);
                    editor.Text = "X";
                    keyDown.Invoke(editor, new object[] { new KeyEventArgs(Keys.Escape) });
                    Assert.False(editor.Visible);
                    // Escape hides the editor and drops the typed "X", so the cell still reads
                    // "DEPTH".
                    Assert.Equal("DEPTH", item.SubItems[1].Text);

                    lv.StartEditing(editor, item, 1);
                    editor.Text = "bad";
                    keyDown.Invoke(editor, new object[] { new KeyEventArgs(Keys.Enter) });
                    // Enter with vetoed text keeps the old value in the cell.
                    Assert.Equal("DEPTH", item.SubItems[1].Text);

                    lv.StartEditing(editor, item, 1);
                    editor.Text = "SPEED";
                    keyDown.Invoke(editor, new object[] { new KeyEventArgs(Keys.Enter) });
                    Assert.False(editor.Visible);
                    // Enter with accepted text hides the editor and writes "SPEED" into the cell.
                    Assert.Equal("SPEED", item.SubItems[1].Text);
                }
            });
        }
    }
}
