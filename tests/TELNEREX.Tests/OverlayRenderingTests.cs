using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TELNEREX.Tests
{
    // Overlay rendering (job 9): what the overlay draws on the device screens that the stand-in
    // SDKs write to the working directory (vtxt-COM9.txt, shm-REVOVL.txt).
    public class OverlayRenderingTests
    {
        private const string C_COM = "COM9:", C_COMSCREEN = "vtxt-COM9.txt";
        private const string C_SHM = "SHM:REVOVL", C_SHMSCREEN = "shm-REVOVL.txt";

        private static string Row(string as_screen, int ai_y)
        {
            string[] ls_rows = File.Exists(as_screen) ? File.ReadAllLines(as_screen) : new string[0];
            return ai_y < ls_rows.Length ? ls_rows[ai_y] : "";
        }

        private static bool PumpUntil(Func<bool> ax_done, int ai_ms)
        {
            Stopwatch lx_watch = Stopwatch.StartNew();
            while (!ax_done() && lx_watch.ElapsedMilliseconds < ai_ms)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return ax_done();
        }

        private static overlay OpenOverlay(string as_device, string as_screen)
        {
            File.Delete(as_screen);
            overlay lx_overlay = new overlay();
            lx_overlay.overlayDevice = as_device;
            lx_overlay.overlayEnable = true;
            Assert.True(lx_overlay.isOverlayOpen());
            return lx_overlay;
        }

        private static string TempDir()
        {
            string ls_dir = Path.Combine(Path.GetTempPath(), "revovl");
            Directory.CreateDirectory(ls_dir);
            return ls_dir;
        }

        // As the main window builds it: the overlay comes from its XML file, opens the device,
        // auto-loads the template (found beside the XML) and the manager's 75 ms timer then draws
        // the clock (standard format, right-aligned on its anchor) and blanks the event when its
        // autoclear count runs out.
        [Fact]
        public void ManagerTimerDrawsTemplateClockAndEventThenAutoclears()
        {
            string ls_dir = TempDir();
            string ls_xml = Path.Combine(ls_dir, "overlay-revovl.xml");
            File.WriteAllText(Path.Combine(ls_dir, "revovl.ovl"), "HEAD\n\x01\x01\x01IND\n\x03\n");
            File.WriteAllText(ls_xml, "<Overlay><OverlayConfig><overlayDevice>" + C_SHM + "</overlayDevice>"
                + "<overlayEnable>True</overlayEnable><templateAutoLoad>True</templateAutoLoad><templatePath>revovl.ovl</templatePath>"
                + "<datetimeEnable>True</datetimeEnable><datetimeX>40</datetimeX><datetimeY>4</datetimeY><datetimeAlign>RIGHT</datetimeAlign>"
                + "<eventEnable>True</eventEnable><eventY>5</eventY><autoclearTimeout>4</autoclearTimeout></OverlayConfig></Overlay>");
            File.Delete(C_SHMSCREEN);
            overlay lx_overlay = new overlay(ls_xml);
            try
            {
                Assert.True(lx_overlay.isOverlayOpen());
                lx_overlay.eventText = "ALARM";
                Assert.True(PumpUntil(() => Row(C_SHMSCREEN, 5) == "ALARM", 3000), "event not drawn");
                Assert.Equal("HEAD", Row(C_SHMSCREEN, 0));
                Assert.Equal("   IND", Row(C_SHMSCREEN, 1));
                Assert.Matches(@"^ {21}\d\d\D\d\d\D\d{4} \d\d\D\d\d\D\d\d$", Row(C_SHMSCREEN, 4));

                Assert.True(PumpUntil(() => Row(C_SHMSCREEN, 5) == "", 3000), "event not cleared");
                Assert.NotEqual("", Row(C_SHMSCREEN, 4));
            }
            finally
            {
                lx_overlay.overlayEnable = false;
                File.Delete(C_SHMSCREEN);
                File.Delete(ls_xml);
            }
        }

        // Event and comment: the comment is cut to its width, shorter text erases the longer one,
        // a second event within two tics waits for the first to time out, clearEvent blanks both;
        // without autoclear a new event replaces the old at once. Per-channel titles: the serial
        // device only draws titles 1 to 4.
        [Fact]
        public void EventsQueueClearAndTitlesOnComScreen()
        {
            overlay lx_overlay = OpenOverlay(C_COM, C_COMSCREEN);
            try
            {
                lx_overlay.eventEnable = true; lx_overlay.eventY = 2;
                lx_overlay.commentEnable = true; lx_overlay.commentY = 3; lx_overlay.commentMaxWidth = 6;
                lx_overlay.autoclearTimeOut = 5;

                lx_overlay.eventText = "";
                lx_overlay.commentText = "ABCDEFGHIJ";
                Assert.Equal("ABCDEF", Row(C_COMSCREEN, 3));

                lx_overlay.showEvent("FIRST EVENT", "C1");
                Assert.Equal("FIRST EVENT", Row(C_COMSCREEN, 2));
                Assert.Equal("C1", Row(C_COMSCREEN, 3));

                lx_overlay.showEvent("SECOND", "C2");
                Assert.Equal("FIRST EVENT", Row(C_COMSCREEN, 2));
                lx_overlay.flush();
                lx_overlay.flush();
                Assert.Equal("SECOND", Row(C_COMSCREEN, 2));
                Assert.Equal("C2", Row(C_COMSCREEN, 3));

                lx_overlay.clearEvent();
                Assert.Equal("", Row(C_COMSCREEN, 2));
                Assert.Equal("", Row(C_COMSCREEN, 3));

                lx_overlay.autoclearEnable = false;
                lx_overlay.showEvent("THIRD", "");
                lx_overlay.showEvent("FOURTH", "");
                Assert.Equal("FOURTH", Row(C_COMSCREEN, 2));

                // a shorter label at the same place erases the longer one
                lx_overlay.labelEnable = true; lx_overlay.labelY = 11;
                lx_overlay.labelText = "LONG LABEL";
                lx_overlay.flush();
                lx_overlay.labelText = "AB";
                lx_overlay.flush();
                Assert.Equal("AB", Row(C_COMSCREEN, 11));

                lx_overlay.labelY = 10;
                lx_overlay.labelText = "*PER-CHANNEL TITLE*";
                lx_overlay.labelTitle5 = "CH5";
                lx_overlay.flush();
                Assert.Equal("", Row(C_COMSCREEN, 10));
                lx_overlay.labelTitle2 = "CH2";
                lx_overlay.flush();
                Assert.Equal("CH2", Row(C_COMSCREEN, 10));
            }
            finally
            {
                lx_overlay.overlayEnable = false;
                File.Delete(C_COMSCREEN);
            }
        }

        // Fields and static labels show only where their layer bits cover the page (page 0 is
        // layer 1, page 2 layer 2); a changed, moved or removed field erases its old text. A page
        // is read from the template: a page that fills the height owns the \x03 line after it,
        // \x01 columns offset the text, and a missing template loads nothing.
        [Fact]
        public void FieldsStaticLabelsAndTemplatePagesFollowLayersOnComScreen()
        {
            string ls_template = Path.Combine(TempDir(), "pages.ovl");
            File.WriteAllText(ls_template, "P0\n\x03\nP1\n" + new string('\n', 18) + "\x03\n\x01\x01P2 TEXT\x01\x01\n\n\x03\n");
            overlay lx_overlay = OpenOverlay(C_COM, C_COMSCREEN);
            try
            {
                lx_overlay.serialField_SetPosn(0, 0, 1); lx_overlay.serialField_SetText(0, "FIELD-ONE");
                lx_overlay.serialField_SetPosn(1, 20, 1); lx_overlay.serialField_SetText(1, "PAGE2ONLY");
                lx_overlay.serialField_SetLayer(1, 2);
                lx_overlay.setStaticLabelInfo(1, "STATIC", 30, 5); lx_overlay.staticField_SetLayer(0, 1);
                lx_overlay.setStaticLabelInfo(2, "HIDDEN", 30, 6); lx_overlay.staticField_SetLayer(1, 4);
                lx_overlay.flush();
                Assert.Equal("FIELD-ONE", Row(C_COMSCREEN, 1));
                Assert.Equal(new string(' ', 30) + "STATIC", Row(C_COMSCREEN, 5));
                Assert.Equal("", Row(C_COMSCREEN, 6));

                lx_overlay.serialField_SetText(0, "F1");
                lx_overlay.flush();
                Assert.Equal("F1", Row(C_COMSCREEN, 1));
                lx_overlay.serialField_SetPosn(0, 5, 2);
                lx_overlay.flush();
                Assert.Equal("", Row(C_COMSCREEN, 1));
                Assert.Equal("     F1", Row(C_COMSCREEN, 2));
                lx_overlay.serialField_SetLayer(0, 2);
                lx_overlay.flush();
                Assert.Equal("", Row(C_COMSCREEN, 2));

                Assert.False(lx_overlay.loadOverlayText("revovl-missing.ovl", 2));
                Assert.Equal(new string(' ', 30) + "STATIC", Row(C_COMSCREEN, 5));

                Assert.True(lx_overlay.loadOverlayText(ls_template, 2));
                Assert.Equal(2, lx_overlay.currentOverlayPage);
                lx_overlay.refresh();
                lx_overlay.flush();
                Assert.Equal("  P2 TEXT", Row(C_COMSCREEN, 0));
                Assert.Equal(new string(' ', 20) + "PAGE2ONLY", Row(C_COMSCREEN, 1));
                Assert.Equal("     F1", Row(C_COMSCREEN, 2));
                Assert.Equal("", Row(C_COMSCREEN, 5));
                Assert.Equal("", Row(C_COMSCREEN, 6));
            }
            finally
            {
                lx_overlay.overlayEnable = false;
                File.Delete(C_COMSCREEN);
                File.Delete(ls_template);
            }
        }

        // The XML file: what save writes, load reads back (labels with their page layer, fields,
        // titles, clock and comment settings); empty elements take load's defaults, a location
        // without a layer shows on every page, and a missing file leaves the overlay unloaded with
        // the template named after it.
        [Fact]
        public void XmlSaveAndLoadKeepTheLayoutAndApplyDefaults()
        {
            string ls_dir = TempDir();
            string ls_xml = Path.Combine(ls_dir, "overlay-revsave.xml");
            File.Delete(ls_xml);
            overlay lx_saved = new overlay();
            lx_saved.overlayDevice = C_SHM;
            lx_saved.setStaticLabelInfo(3, "DEPTH", 12, 7); lx_saved.staticField_SetLayer(2, 6);
            lx_saved.serialField_SetPosn(11, 40, 17); lx_saved.serialField_SetLayer(11, 8); lx_saved.serialField_SetWidth(11, 9);
            lx_saved.labelTitle12 = "CAM 12";
            lx_saved.datetimeUseSTD = false; lx_saved.datetimeFormat = "HH:mm";
            lx_saved.commentMaxWidth = 13; lx_saved.autoclearEnable = false;
            Assert.True(lx_saved.save(ls_xml));
            Assert.True(lx_saved.save(ls_xml));
            Assert.True(File.Exists(ls_xml + ".old"));

            overlay lx_loaded = new overlay(ls_xml);
            Assert.True(lx_loaded.isOverlayLoaded);
            Assert.False(lx_loaded.isOverlayOpen());
            Assert.Equal(C_SHM, lx_loaded.overlayDevice);
            int li_x = 0, li_y = 0; string ls_text = "";
            Assert.True(lx_loaded.getStaticLabelInfo(3, ref li_x, ref li_y, ref ls_text));
            Assert.Equal("DEPTH 12 7 6", ls_text + " " + li_x + " " + li_y + " " + lx_loaded.staticField_GetLayer(2));
            Assert.Equal("40 17 8 9", lx_loaded.serialField_GetX(11) + " " + lx_loaded.serialField_GetY(11) + " "
                + lx_loaded.serialField_GetLayer(11) + " " + lx_loaded.serialField_GetWidth(11));
            Assert.Equal("CAM 12", lx_loaded.labelTitle12);
            Assert.False(lx_loaded.datetimeUseSTD);
            Assert.Equal("HH:mm", lx_loaded.datetimeFormat);
            Assert.Equal(13, lx_loaded.commentMaxWidth);
            Assert.False(lx_loaded.autoclearEnable);

            File.WriteAllText(ls_xml, "<Overlay><OverlayConfig><labelStatic1locn>3,4</labelStatic1locn>"
                + "<commentMaxWidth/><autoclearTimeout/></OverlayConfig></Overlay>");
            overlay lx_defaults = new overlay(ls_xml);
            Assert.Equal("3 4 15", lx_defaults.staticField_GetX(0) + " " + lx_defaults.staticField_GetY(0) + " " + lx_defaults.staticField_GetLayer(0));
            Assert.Equal(20, lx_defaults.commentMaxWidth);
            Assert.Equal(20, lx_defaults.autoclearTimeOut);
            Assert.Equal(@"C:\PelnoVoOWTemplate.ovl", lx_defaults.templatePath);

            overlay lx_missing = new overlay(Path.Combine(ls_dir, "overlay-revmissing.xml"));
            Assert.False(lx_missing.isOverlayLoaded);
            Assert.Equal(Path.Combine(ls_dir, "template-revmissing.ovl"), lx_missing.templatePath);
            File.Delete(ls_xml);
            File.Delete(ls_xml + ".old");
        }
    }
}
