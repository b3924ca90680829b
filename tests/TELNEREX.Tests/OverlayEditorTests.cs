using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TELNEREX.Tests
{
    /// <summary>
    /// The overlay editor (OverlayTypeWriter2) as the main window opens it for output 1, with the
    /// settings of its own instance name ("OvlEditorTest": registry key
    /// Software\PelnoVo\TELNEREX-OvlEditorTest and its overlay-/template- files in the working
    /// directory, removed afterwards). The overlay device is the stand-in on "COM7:", whose screen
    /// shows in vtxt-COM7.txt.
    /// </summary>
    public class OverlayEditorTests : IDisposable
    {
        private const string INSTANCE = "OvlEditorTest";
        private const string LINE = "HELLO OVERLAY";
        private static readonly string[] FILES = {
            "overlay-" + INSTANCE + ".xml", "overlay-" + INSTANCE + ".xml.old", "template-" + INSTANCE + ".ovl", "vtxt-COM7.txt" };

        public OverlayEditorTests()
        {
            cleanUp();
        }

        public void Dispose()
        {
            cleanUp();
        }

        private static void cleanUp()
        {
            Registry.CurrentUser.DeleteSubKeyTree("Software\\PelnoVo\\TELNEREX-" + INSTANCE, false);
            Registry.CurrentUser.DeleteSubKeyTree("Software\\PelnoVo\\TELNEREX-" + INSTANCE + ".BAK", false);
            foreach (string f in FILES) File.Delete(f);
        }

        // Runs a private handler of a window on the main window's UI thread.
        private static void click(Form main, Form window, string handler)
        {
            MethodInfo m = window.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
            IAsyncResult r = main.BeginInvoke(new MethodInvoker(delegate { m.Invoke(window, new object[] { null, EventArgs.Empty }); }));
            Assert.True(r.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(15)), handler + " did not return");
            main.EndInvoke(r);
        }

        // a row of the stand-in device's screen, once it shows something
        private static string screenLine(int row)
        {
            string[] screen = new string[0];
            DateTime until = DateTime.Now.AddSeconds(10);
            while ((screen.Length <= row || screen[row] == "") && DateTime.Now < until)
            {
                Thread.Sleep(100);
                try { screen = File.ReadAllLines(FILES[3]); } catch (IOException) { }
            }
            return screen.Length > row ? screen[row] : null;
        }

        [Fact]
        public void LineTypedIntoTheEditorIsOnTheOverlayPageAndDevice()
        {
            dvrOptions opts = new dvrOptions(INSTANCE);
            opts.loadREG();
            opts.gx_serialOut1.serialConfig.serialPort = "OVERLAY:";
            opts.saveREG();
            overlay settings = new overlay(Path.GetFullPath(FILES[0]));
            settings.overlayDevice = "COM7:";
            settings.save();

            // as Program.Main does, on a UI thread of its own
            TELNEREXForm form = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread ui = new Thread(delegate ()
            {
                form = new TELNEREXForm(false, INSTANCE);
                form.Shown += delegate { shown.Set(); };
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(shown.WaitOne(TimeSpan.FromSeconds(60)), "main window not shown");
            try
            {
                Assert.True((bool)form.Invoke(new Func<bool>(delegate { return form.cb_overlay.Visible; })));
                click(form, form, "cb_overlay_Click");
                OverlayTypeWriter2 editor = form.iw_typewriter2;
                Assert.NotNull(editor);

                // the keys go to the editor's focus box, as they do while the grid has the mouse
                form.Invoke(new MethodInvoker(delegate
                {
                    TextBox focusBox = (TextBox)editor.Controls.Find("sle_panelFocus", true)[0];
                    MethodInfo keyPress = typeof(TextBox).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic);
                    foreach (char c in LINE)
                        keyPress.Invoke(focusBox, new object[] { new KeyPressEventArgs(c) });
                }));
                Assert.Equal(LINE, screenLine(0));

                // Close: the main window stores the editor's page in the overlay's template
                click(form, editor, "btn_close_Click");
                Assert.Null(form.iw_typewriter2);
            }
            finally
            {
                click(form, form, "exitToolStripMenuItem_Click");
                Assert.True(ui.Join(TimeSpan.FromSeconds(30)), "main window did not close");
            }

            Label[] lines = new Label[19];
            for (int i = 0; i < lines.Length; i++) lines[i] = new Label();
            Assert.True(new overlay().loadOverlayText(FILES[2], 0, lines, 19, 52, 19, false));
            Assert.Equal(LINE, lines[0].Text.TrimEnd());
        }
    }
}
