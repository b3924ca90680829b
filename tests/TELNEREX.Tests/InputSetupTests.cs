using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PelnoVoGUI;
using Xunit;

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

        public InputSetupTests()
        {
            removeKeys();
        }

        public void Dispose()
        {
            removeKeys();
        }

        private static void removeKeys()
        {
            Registry.CurrentUser.DeleteSubKeyTree("Software\\PelnoVo\\TELNEREX-" + INSTANCE, false);
            Registry.CurrentUser.DeleteSubKeyTree("Software\\PelnoVo\\TELNEREX-" + INSTANCE + ".BAK", false);
        }

        // as Program.Main does, on a UI thread of its own
        private static TELNEREXForm startForm(out Thread ui)
        {
            TELNEREXForm form = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            ui = new Thread(delegate ()
            {
                form = new TELNEREXForm(false, INSTANCE);
                form.Shown += delegate { shown.Set(); };
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(shown.WaitOne(TimeSpan.FromSeconds(60)), "main window not shown");
            return form;
        }

        private static bool exitForm(TELNEREXForm form, Thread ui)
        {
            MethodInfo exit = typeof(TELNEREXForm).GetMethod("exitToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic);
            form.BeginInvoke(new MethodInvoker(delegate { exit.Invoke(form, new object[] { null, EventArgs.Empty }); }));
            return ui.Join(TimeSpan.FromSeconds(30));
        }

        private static T onUi<T>(Form form, Func<T> f)
        {
            return (T)form.Invoke(f);
        }

        // A click that may open a modal dialog, so it is not waited for.
        private static void startClick(Form form, Control parent, string button)
        {
            form.BeginInvoke(new MethodInvoker(delegate { ((Button)parent.Controls.Find(button, true)[0]).PerformClick(); }));
        }

        private static T find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        private static SerialInputSetup2 waitForSetup(Form form)
        {
            DateTime until = DateTime.Now.AddSeconds(15);
            while (DateTime.Now < until)
            {
                SerialInputSetup2 dialog = onUi(form, delegate
                {
                    foreach (Form f in Application.OpenForms)
                        if (f is SerialInputSetup2 && f.Visible) return (SerialInputSetup2)f;
                    return null;
                });
                if (dialog != null) return dialog;
                Thread.Sleep(100);
            }
            throw new TimeoutException("SerialInputSetup2 not shown");
        }

        [Fact]
        public void ApplyStoresTcpListenerAndSeparatorInInput2Config()
        {
            Thread ui;
            TELNEREXForm form = startForm(out ui);
            bool closed = false;
            try
            {
                startClick(form, form, "btn_setup2");
                SerialInputSetup2 setup = waitForSetup(form);
                Assert.Equal("TELNEREX Input Configuration [ INPUT 2 ]", onUi(form, delegate { return setup.Text; }));
                onUi(form, delegate
                {
                    find<Button>(setup, "btn_inputSource_toggle").PerformClick();    // expand the source section
                    find<RadioButton>(setup, "rb_inputTcp").Checked = true;
                    find<CheckBox>(setup, "cbx_ip_listener").Checked = true;
                    find<TextBox>(setup, "sle_ip_port").Text = "47123";
                    find<TextBox>(setup, "sle_fieldSeparator").Text = ";";
                    return 0;
                });
                startClick(form, setup, "btn_apply");
                // Apply with changes pending keeps the dialog open
                Assert.True(onUi(form, delegate { return setup.Visible; }));

                dvrOptions saved = new dvrOptions(INSTANCE);
                saved.loadREG();
                Assert.Equal("TCP://0.0.0.0:47123", saved.gx_serialIn2.serialConfig.serialPort);
                Assert.Equal(";", saved.gx_blockIn2.dataBlockConfig.FieldSeparator);

                startClick(form, setup, "btn_close");
                DateTime until = DateTime.Now.AddSeconds(15);
                while (onUi(form, delegate { return setup.Visible; }) && DateTime.Now < until) Thread.Sleep(100);
                Assert.StartsWith("Input 2 [TCP://0.0.0.0:47123:", onUi(form, delegate { return form.gb_input2.Text; }));
            }
            finally
            {
                closed = exitForm(form, ui);
            }
            Assert.True(closed, "main window did not close");
        }

        [Fact]
        public void CellEditorCommitsOnEnterCancelsOnEscAndCanBeVetoed()
        {
            Exception failure = null;
            Thread t = new Thread(delegate ()
            {
                try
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
                        lv.SubItemEndEditing += delegate (object s, SubItemEndEditingEventArgs e) { if (e.DisplayText == "bad") e.Cancel = true; };
                        f.Show();
                        Application.DoEvents();
                        MethodInfo keyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
                        ListViewItem item = lv.Items[0];

                        lv.StartEditing(editor, item, 1);
                        Assert.True(editor.Visible);
                        Assert.Equal("DEPTH", editor.Text);
                        editor.Text = "X";
                        keyDown.Invoke(editor, new object[] { new KeyEventArgs(Keys.Escape) });
                        Assert.False(editor.Visible);
                        Assert.Equal("DEPTH", item.SubItems[1].Text);

                        lv.StartEditing(editor, item, 1);
                        editor.Text = "bad";
                        keyDown.Invoke(editor, new object[] { new KeyEventArgs(Keys.Enter) });
                        Assert.Equal("DEPTH", item.SubItems[1].Text);

                        lv.StartEditing(editor, item, 1);
                        editor.Text = "SPEED";
                        keyDown.Invoke(editor, new object[] { new KeyEventArgs(Keys.Enter) });
                        Assert.False(editor.Visible);
                        Assert.Equal("SPEED", item.SubItems[1].Text);
                    }
                }
                catch (Exception ex) { failure = ex; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(TimeSpan.FromSeconds(60)), "editor test hung");
            if (failure != null) throw new Exception("cell editing", failure);
        }
    }
}
