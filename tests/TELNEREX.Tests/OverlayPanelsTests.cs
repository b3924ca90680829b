/*
 * Drives OverlayTypeWriter2's labels panel through its private click handlers and controls,
 * reached by reflection. It then checks what closing the panel wrote into an overlay backed by an
 * XML file in a temporary folder. The options and overlay are passed by ref into the window, which
 * reads and writes them while the panel is open.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TELNEREX.Tests
{
    public class OverlayPanelsTests
    {
        private static object field(object o, string name)
        {
            // Only private instance fields are searched. A wrong name makes GetField return null,
            // and the GetValue call then throws NullReferenceException.
            return typeof(OverlayTypeWriter2).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        private static void click(object o, string handler)
        {
            // The handler gets a null sender and EventArgs.Empty. Any exception it throws comes
            // back wrapped in TargetInvocationException.
            typeof(OverlayTypeWriter2).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        // The labels panel on page 1: closing it stores each label's text, prefixes the ticked
        // image label with img://, and sets or clears only page 1's bit of each label's pages.
        [Fact]
        public void LabelsPanelStoresTextImageAndPageBitInTheOverlay()
        {
            // A unique folder name per run keeps this overlay file apart from those of other runs.
            string dir = Path.Combine(Path.GetTempPath(), "ovlPanels-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            overlay lx_overlay = new overlay(Path.Combine(dir, "overlay-panels.xml"));
            dvrOptions lx_options = new dvrOptions("OverlayPanelsTest");
            // The using block disposes the window before the folder is deleted below.
            using (OverlayTypeWriter2 tw = new OverlayTypeWriter2(ref lx_options, 1, new streamConfig(), ref lx_overlay, true))
            {
                // Opening the panel must set ib_labelsShowing. Closing it clears the flag and
                // commits the edits to the overlay.
                click(tw, "btn_labelEdit_Click");
                Assert.True((bool)field(tw, "ib_labelsShowing"));
                ((TextBox)field(tw, "sle_label_1")).Text = "DEPTH";
                ((CheckBox)field(tw, "cbx_label_showOnPage1")).Checked = true;
                ((TextBox)field(tw, "sle_label_2")).Text = "OFF PAGE 1";
                ((CheckBox)field(tw, "cbx_label_showOnPage2")).Checked = false;
                ((TextBox)field(tw, "sle_label_11")).Text = "logo.bmp";
                ((CheckBox)field(tw, "cbx_label_isImage_11")).Checked = true;
                click(tw, "btn_ledit_close_Click");

                Assert.False((bool)field(tw, "ib_labelsShowing"));
                // Labels are numbered from 1 in the controls and from 0 in the overlay, so
                // sle_label_1 is static field 0 and sle_label_11 is field 10.
                Assert.Equal("DEPTH", lx_overlay.staticField_GetText(0));
                // Layers 15 and 14 differ only in the lowest bit, which is set for the ticked
                // label 1 and clear for the unticked label 2.
                Assert.Equal(15, lx_overlay.staticField_GetLayer(0));
                Assert.Equal("OFF PAGE 1", lx_overlay.staticField_GetText(1));
                Assert.Equal(14, lx_overlay.staticField_GetLayer(1));
                Assert.Equal("img://logo.bmp", lx_overlay.staticField_GetText(10));
            }
            Directory.Delete(dir, true);
        }
    }
}
