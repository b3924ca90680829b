using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TELNEREX.Tests
{
    /// <summary>
    /// Editing in the overlay editor (OverlayTypeWriter2) opened for output 1 on a 52 x 19 overlay
    /// of its own (in a temp folder) whose device is the stand-in on "COM8:" (screen in
    /// vtxt-COM8.txt). Keys go in as the focus box hands them on (KeyStroke, KeyPress); the
    /// options instance "RevEditorTest" (registry key removed afterwards) keeps the typing mode.
    /// </summary>
    public class OverlayEditingTests
    {
        private const string INSTANCE = "RevEditorTest";
        private const string SCREEN = "vtxt-COM8.txt";

        private sealed class Editor : IDisposable
        {
            public readonly overlay ov;
            public readonly OverlayTypeWriter2 tw;
            private readonly string dir;

            public Editor(Action<overlay> prepare = null)
            {
                dir = Path.Combine(Path.GetTempPath(), "revEditor-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                File.Delete(SCREEN);
                ov = new overlay(Path.Combine(dir, "overlay-rev.xml"));
                ov.overlayDevice = "COM8:";
                if (prepare != null) prepare(ov);
                dvrOptions opts = new dvrOptions(INSTANCE);
                tw = new OverlayTypeWriter2(ref opts, 1, new streamConfig(), ref ov, true);
                tw.Show();      // Load switches the overlay (the device) on
            }

            public object this[string name]
            {
                get { return typeof(OverlayTypeWriter2).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tw); }
            }

            public object Call(string name, params object[] args)
            {
                return typeof(OverlayTypeWriter2).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tw, args);
            }

            public void Click(string handler) { Call(handler, null, EventArgs.Empty); }
            public void Stroke(Keys key) { Call("sle_panelFocus_KeyStroke", null, key); }
            public void Press(string keys)
            {
                foreach (char c in keys) Call("sle_panelFocus_KeyPress", null, new KeyPressEventArgs(c));
            }
            public void Mouse(string handler, Control on, int x, int y)
            {
                Call(handler, on, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }
            public string Row(int y) { return ((Label[])this["m_line"])[y].Text.TrimEnd(); }
            public string Screen(int y) { return File.ReadAllLines(SCREEN)[y]; }

            public void Dispose()
            {
                tw.Close();
                tw.Dispose();
                ov.overlayEnable = false;
                Directory.Delete(dir, true);
                File.Delete(SCREEN);
                FormHost.removeKeys(INSTANCE);
            }
        }

        // Tab switches to insert mode, where typing pushes the rest of the line right (on the
        // device too), Backspace deletes leftwards and Enter splits the line; back in overwrite
        // mode a key replaces the cell and Backspace blanks the cell left of the cursor.
        [Fact]
        public void InsertModeShiftsSplitsAndDeletesOnEditorAndDevice()
        {
            using (Editor ed = new Editor())
            {
                ed.Stroke(Keys.Down); ed.Stroke(Keys.Down);
                ed.Press("HELLO WORLD");
                ed.Stroke(Keys.Home); ed.Stroke(Keys.Right); ed.Stroke(Keys.Right);
                ed.Stroke(Keys.Tab);
                ed.Press("XY");
                Assert.Equal("HEXYLLO WORLD", ed.Row(2));
                Assert.Equal("HEXYLLO WORLD", ed.Screen(2));

                ed.Press("\b");
                Assert.Equal("HEXLLO WORLD", ed.Row(2));
                Assert.Equal("HEXLLO WORLD", ed.Screen(2));
                ed.Press("\r");
                Assert.Equal(new[] { "HEX", "LLO WORLD" }, new[] { ed.Row(2), ed.Row(3) });
                Assert.Equal(new[] { "HEX", "LLO WORLD" }, new[] { ed.Screen(2), ed.Screen(3) });

                ed.Stroke(Keys.Tab);
                ed.Press("J");
                Assert.Equal("JLO WORLD", ed.Row(3));
                ed.Press("\b");
                Assert.Equal(" LO WORLD", ed.Row(3));
                Assert.Equal(" LO WORLD", ed.Screen(3));
            }
        }

        // Ctrl+Ins opens a blank line at the cursor and Ctrl+Del removes the cursor's line, the
        // rows below moving (on the device too); Ctrl+Z undoes either; Ctrl+K clears to the end
        // of the line and Ctrl+Z puts the tail back.
        [Fact]
        public void LinesInsertedAndDeletedMoveTheRowsBelowAndUndo()
        {
            using (Editor ed = new Editor())
            {
                ed.Stroke(Keys.Down); ed.Stroke(Keys.Down);
                ed.Press("ONE\rTWO\rTHREE");
                ed.Stroke(Keys.Up);
                ed.Stroke(Keys.Insert | Keys.Control);
                Assert.Equal(new[] { "ONE", "", "TWO", "THREE" }, Enumerable.Range(2, 4).Select(ed.Row));
                Assert.Equal(new[] { "ONE", "", "TWO", "THREE" }, Enumerable.Range(2, 4).Select(ed.Screen));
                ed.Press("\x1a");
                Assert.Equal(new[] { "ONE", "TWO", "THREE", "" }, Enumerable.Range(2, 4).Select(ed.Row));

                ed.Stroke(Keys.Delete | Keys.Control);
                Assert.Equal(new[] { "ONE", "THREE", "" }, Enumerable.Range(2, 3).Select(ed.Row));
                Assert.Equal(new[] { "ONE", "THREE", "" }, Enumerable.Range(2, 3).Select(ed.Screen));
                ed.Press("\x1a");
                Assert.Equal(new[] { "ONE", "TWO", "THREE" }, Enumerable.Range(2, 3).Select(ed.Row));

                ed.Stroke(Keys.Up); ed.Stroke(Keys.Home); ed.Stroke(Keys.Right);
                ed.Press("\x0b");
                Assert.Equal("O", ed.Row(2));
                Assert.Equal("O", ed.Screen(2));
                ed.Press("\x1a");
                Assert.Equal("ONE", ed.Row(2));
            }
        }

        // Each page keeps its own text; a static label shows only on the pages of its layer bits,
        // while a region highlight stays whatever the other labels hold.
        [Fact]
        public void PagesKeepTheirTextAndShowLabelsOfTheirLayer()
        {
            using (Editor ed = new Editor())
            {
                ed.ov.setStaticLabelInfo(1, "DEPTH", 10, 10);
                ed.ov.staticField_SetLayer(0, 1);
                ed.ov.setStaticLabelInfo(11, "LABEL 11", 10, 12);
                ed.Click("btn_page0_Click");
                ed.Stroke(Keys.Down);
                ed.Press("PAGE ONE");
                ed.Call("cf_appCallback", 211, IntPtr.Zero, 4 + (4 << 16));     // the DVR's highlight (and cursor) at 4,4
                Assert.NotNull(ed["ix_highlight"]);

                ed.Click("btn_page2_Click");
                Assert.Equal("", ed.Row(1));
                ed.Press("PAGE TWO");
                Assert.Equal("    PAGE TWO", ed.Row(4));
                Label depth = ((Label[])ed["ix_staticLabels"])[0];
                Assert.False(depth.Visible);
                Assert.NotNull(ed["ix_highlight"]);

                ed.Click("btn_page0_Click");
                Assert.Equal("PAGE ONE", ed.Row(1));
                Assert.True(depth.Visible);
                Assert.Equal("", ed.Row(4));
                ed.Click("btn_page2_Click");
                Assert.Equal("    PAGE TWO", ed.Row(4));
                Assert.Equal("", ed.Row(1));
            }
        }

        // An overlay without a template path opens the page saved beside its file (overlay-rev.ovl).
        [Fact]
        public void WithoutATemplatePathTheEditorOpensThePageBesideTheOverlayFile()
        {
            Label[] page = new Label[19];
            for (int i = 0; i < page.Length; i++) page[i] = new Label { Text = new string(' ', 52) };
            page[0].Text = "SAVED PAGE".PadRight(52);
            using (Editor ed = new Editor(delegate (overlay ov)
            {
                ov.templatePath = "";
                Assert.True(ov.saveOverlayText(Path.ChangeExtension(ov.currentFilename, "ovl"), 0, page, 19, 52, 19));
            }))
                Assert.Equal("SAVED PAGE", ed.Row(0));
        }

        // Dragging the clock moves it by whole cells, keeps its text inside the grid (a LEFT clock
        // of 19 characters stops at column 33 of 52), and Ctrl+Z puts it back.
        [Fact]
        public void DraggedClockStaysInsideTheGridAndUndoes()
        {
            using (Editor ed = new Editor())
            {
                ed.ov.datetimeX = 2;
                ed.ov.datetimeY = 3;
                Label clock = (Label)ed["st_time"];
                double sx = (double)ed["ix_ScaleX"], sy = (double)ed["ix_ScaleY"];
                ed.Mouse("item_MouseDown", clock, 5, 5);
                ed.Mouse("item_MouseMove", clock, 6, 6);
                ed.Mouse("item_MouseMove", clock, 5 + (int)(60 * sx), 5 + (int)(2 * sy) + 1);
                ed.Mouse("item_MouseUp", clock, 5, 5);
                Assert.Equal(new[] { 33, 5 }, new[] { ed.ov.datetimeX, ed.ov.datetimeY });
                Assert.Equal(3 + (int)(33 * sx), clock.Location.X);

                ed.Press("\x1a");
                Assert.Equal(new[] { 2, 3 }, new[] { ed.ov.datetimeX, ed.ov.datetimeY });
            }
        }

        // Closing the setup panel stores the clock mode and a valid format, keeps the old values
        // for an unusable format or time-out, and a new size re-opens the device and re-lays the
        // grid: each row then holds the new columns in the new font, and a click maps to its column.
        [Fact]
        public void SetupPanelStoresClockAndResizesGridAndDevice()
        {
            using (Editor ed = new Editor())
            {
                string clock2 = ed.ov.datetime2Format;
                int timeout = ed.ov.autoclearTimeOut;
                ed.Stroke(Keys.F1);
                Assert.True((bool)ed["ib_setupShowing"]);
                ((RadioButton)ed["rb_setup_RTCsplit"]).Checked = true;
                ((TextBox)ed["sle_setup_clock1format"]).Text = "HH:mm";
                ((TextBox)ed["sle_setup_clock2format"]).Text = " ";
                ((TextBox)ed["sle_autoClearTimeout"]).Text = "soon";
                ((ComboBox)ed["ddlb_setup_overlaySize"]).Text = "80 x 24";
                ed.Click("btn_setup_close_Click");

                Assert.True(ed.ov.datetimeEnable && ed.ov.datetime2Enable);
                Assert.Equal("HH:mm", ed.ov.datetimeFormat);
                Assert.Equal(clock2, ed.ov.datetime2Format);
                Assert.Equal(timeout, ed.ov.autoclearTimeOut);
                Assert.Equal(timeout.ToString(), ((TextBox)ed["sle_autoClearTimeout"]).Text);

                Assert.Equal(new[] { 80, 24 }, new[] { ed.ov.overlayWidth, ed.ov.overlayHeight });
                Assert.Equal(24, File.ReadAllLines(SCREEN).Length);
                Label row = (Label)ed["label3"];
                double pitch = (TextRenderer.MeasureText(new string('0', 160), row.Font).Width
                              - TextRenderer.MeasureText(new string('0', 80), row.Font).Width) / 80.0;
                Assert.True(row.Width >= 80 * pitch, "row cut at " + row.Width + "px");
                ed.Mouse("background_MouseDown", row, (int)(70.5 * pitch), 4);
                ed.Mouse("background_MouseUp", row, (int)(70.5 * pitch), 4);
                Assert.Equal(new[] { 70, 3 }, new[] { (int)ed["ii_cursorX"], (int)ed["ii_cursorY"] });
            }
        }

        // The DVR's F1 opens the configure form modeless: Cancel closes it leaving the overlay as
        // it was, OK stores the new size (the editor re-lays its grid from it) and an emptied
        // template, with which the editor still opens.
        [Fact]
        public void ConfigureFormCancelKeepsAndOkAppliesTheSize()
        {
            using (Editor ed = new Editor())
            {
                foreach (string button in new[] { "Cancel", "OK" })
                {
                    ed.Call("cf_functionKeyPress", 112);
                    ConfigureOverlay form = Application.OpenForms.OfType<ConfigureOverlay>().Single();
                    form.Controls.OfType<NumericUpDown>().First().Value = 64;
                    form.Controls.OfType<TextBox>().Single(t => t.Text == ed.ov.templatePath).Text = "";
                    form.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
                    Assert.Empty(Application.OpenForms.OfType<ConfigureOverlay>());
                    int expected = button == "OK" ? 64 : 52;
                    Assert.Equal(expected, ed.ov.overlayWidth);
                    Assert.Equal(expected, (int)ed["ix_overlayWidth"]);
                    Assert.Equal(expected, ((Label[])ed["m_line"])[0].Text.Length);
                }
                Assert.Equal("", ed.ov.templatePath);
                overlay ov = ed.ov;
                dvrOptions opts = new dvrOptions(INSTANCE);
                new OverlayTypeWriter2(ref opts, 1, new streamConfig(), ref ov, true).Dispose();
            }
        }
    }
}
