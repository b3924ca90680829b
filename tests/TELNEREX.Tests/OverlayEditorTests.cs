using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static TELNEREX.Tests.FormHost;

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
            removeKeys(INSTANCE);
            foreach (string f in FILES) File.Delete(f);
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
            dvrOptions opts = options(INSTANCE);
            opts.gx_serialOut1.serialConfig.serialPort = "OVERLAY:";
            opts.saveREG();
            overlay settings = new overlay(Path.GetFullPath(FILES[0]));
            settings.overlayDevice = "COM7:";
            settings.save();

            Thread ui;
            TELNEREXForm form = startForm(INSTANCE, out ui);
            try
            {
                Assert.True(onUi(form, delegate { return form.cb_overlay.Visible; }));
                click(form, "cb_overlay_Click");
                OverlayTypeWriter2 editor = form.iw_typewriter2;
                Assert.NotNull(editor);

                // the keys go to the editor's focus box, as they do while the grid has the mouse
                form.Invoke(new MethodInvoker(delegate
                {
                    TextBox focusBox = find<TextBox>(editor, "sle_panelFocus");
                    MethodInfo keyPress = typeof(TextBox).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic);
                    foreach (char c in LINE)
                        keyPress.Invoke(focusBox, new object[] { new KeyPressEventArgs(c) });
                }));
                Assert.Equal(LINE, screenLine(0));

                // Close: the main window stores the editor's page in the overlay's template
                click(form, "btn_close_Click", editor);
                Assert.Null(form.iw_typewriter2);
            }
            finally
            {
                Assert.True(exitForm(form, ui), "main window did not close");
            }

            Label[] lines = new Label[19];
            for (int i = 0; i < lines.Length; i++) lines[i] = new Label();
            Assert.True(new overlay().loadOverlayText(FILES[2], 0, lines, 19, 52, 19, false));
            Assert.Equal(LINE, lines[0].Text.TrimEnd());
        }
    }
}
