/*
 * Tests that dvrOptions stores and reloads its values in the per-instance registry key and in a
 * profile subkey, and that the running main window wires inputs, profiles and NEXUS messages as
 * those stored values ask. Each test writes options with saveREG before startForm, so the window
 * reads them as it starts. It then drives handlers by name through the FormHost helpers and checks
 * what the window shows or sends. exitForm is asserted in every finally block, so the window is
 * closed even after a failed assertion and the following cleanUp can remove the keys.
 */
using System;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PelnoVo.NEXUS;
using Xunit;
using static TELNEREX.Tests.FormHost;

namespace TELNEREX.Tests
{
    /// <summary>
    /// Settings (dvrOptions rules, File > profiles) and the main window's wiring of inputs and
    /// NEXUS regions, with the instance "SettingsTest" (key Software\PelnoVo\TELNEREX-SettingsTest)
    /// and the shared profile subkey Software\PelnoVo\TELNEREX\Profile2, both removed afterwards.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        private const string INSTANCE = "SettingsTest";
        private const string KEY = "Software\\PelnoVo\\TELNEREX-" + INSTANCE;
        private const string BASE = "Software\\PelnoVo\\TELNEREX";
        /// <summary>
        /// Profile2 is a subkey of the shared base key, not of the instance key, so cleanUp has to
        /// remove it on its own.
        /// </summary>
        private const string PROFILE = BASE + "\\Profile2";

        public SettingsTests()
        {
            cleanUp();
        }

        public void Dispose()
        {
            cleanUp();
            // the shared base key, if only this test made it
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(BASE))
                if (k != null && k.ValueCount == 0 && k.SubKeyCount == 0) Registry.CurrentUser.DeleteSubKey(BASE, false);
        }

        /// <summary>
        /// Runs from both the constructor and Dispose, so every test starts and ends without stored
        /// values; the false argument keeps DeleteSubKeyTree from throwing when the profile was
        /// never written.
        /// </summary>
        private static void cleanUp()
        {
            removeKeys(INSTANCE);
            Registry.CurrentUser.DeleteSubKeyTree(PROFILE, false);
        }

        /// <summary>
        /// Reads the Profile2 subkey with a fresh options object, independent of the window's copy,
        /// so the tests can see what was actually written there.
        /// </summary>
        private static dvrOptions loadProfile()
        {
            dvrOptions opts = new dvrOptions(INSTANCE);
            opts.loadREG(opts.regDefaultKey, opts.regDefaultBase + "\\Profile2");
            return opts;
        }

        [Fact]
        public void InstanceNamesMapToTheirKeysAndMissingValuesFallBackAsDocumented()
        {
            dvrOptions opts = options(INSTANCE);
            // "PRIMARY" and "Default" both map to the bare base key; any other name gets "-" and
            // the name appended, as KEY shows.
            Assert.Equal(BASE, new dvrOptions("PRIMARY").REGISTRY_BASE);
            Assert.Equal(BASE, new dvrOptions("Default").REGISTRY_BASE);
            Assert.Equal(KEY, opts.REGISTRY_BASE);

            // nothing stored: the documented defaults
            Assert.Equal(90213, opts.lastRun);
            Assert.Equal(1L, opts.gl_serviceInterval);
            Assert.Equal("C:\\video", opts.gs_file_base);
            Assert.Equal("4500", opts.nexus_ipPort);
            Assert.True(opts.tcpEcho);
            Assert.Equal("COM1", opts.gx_serialIn3.serialConfig.serialPort);
            Assert.Equal("None", opts.gx_streamOut2.dataStreamConfig.getSrcField(11));

            // a reload over missing values resets the literal fallbacks, keeps the others
            opts.alwaysOnTop = true;
            opts.serialIn4_autoRun = true;
            opts.showTestButtons = true;
            opts.recordTemplate = "kept";
            // Nothing was saved under the instance key, so this reload finds every value missing.
            opts.loadREG();
            Assert.False(opts.alwaysOnTop);
            Assert.False(opts.serialIn4_autoRun);
            Assert.True(opts.showTestButtons);
            Assert.Equal("kept", opts.recordTemplate);
        }

        [Fact]
        public void SingleOptionsOutputOnlySavesAndBackupsKeepTheirScope()
        {
            dvrOptions opts = options(INSTANCE);
            opts.startX = 77;                  // not saved by saveOption below
            opts.log_enabled = true;
            opts.serialOut2_autoRun = true;
            opts.serialIn3_autoRun = true;
            opts.gl_powerOnHours = 12;
            opts.lastTypewriterMode = "wide";
            // saveOption writes one named group; "autoRun" covers both serialOut2_autoRun and
            // serialIn3_autoRun, as the read-back below shows.
            opts.saveOption("log");
            opts.saveOption("autoRun");
            opts.saveOption("powerOnHours");
            opts.saveOption("lastTypewriterMode");
            dvrOptions back = options(INSTANCE);
            Assert.True(back.log_enabled && back.serialOut2_autoRun && back.serialIn3_autoRun);
            Assert.Equal(12L, back.gl_powerOnHours);
            Assert.Equal("wide", back.lastTypewriterMode);
            // startX belongs to none of the saved groups, so a fresh load still has its default 0
            // rather than 77.
            Assert.Equal(0, back.startX);

            // output only: the outputs are written, the inputs and screen values are not
            opts.gx_serialIn1.serialConfig.serialPort = "COM7";
            opts.gx_serialOut2.serialConfig.serialPort = "COM8";
            // With true, only outputs are written: COM8 for output 2 is stored, while COM7 for
            // input 1 and startX are not.
            opts.saveREG(true);
            back = options(INSTANCE);
            Assert.Equal("COM8", back.gx_serialOut2.serialConfig.serialPort);
            Assert.Equal("COM1", back.gx_serialIn1.serialConfig.serialPort);
            Assert.Equal(0, back.startX);

            // a backup not yet restored is not overwritten by a later one; it holds the inputs
            // and outputs too, and once it is restored they save to the main key again
            opts.startX = 1;
            opts.gx_serialIn1.serialConfig.serialPort = "COM5";
            opts.saveRegBackup();
            opts.startX = 2;
            opts.saveRegBackup();
            opts.gx_serialIn1.serialConfig.serialPort = "COM6";
            // While that backup is pending, this save leaves the backup's values in the key: the
            // read-back gives startX 1 and COM5, not 2 or COM6.
            opts.saveREG();
            back = options(INSTANCE);
            Assert.Equal(1, back.startX);
            Assert.Equal("COM5", back.gx_serialIn1.serialConfig.serialPort);
            back.gx_serialIn1.serialConfig.serialPort = "COM9";
            // A save from a fresh instance, after the backup has been used, reaches the main key
            // again: COM9 reads back.
            back.saveREG();
            Assert.Equal("COM9", options(INSTANCE).gx_serialIn1.serialConfig.serialPort);
        }

        [Fact]
        public void ProfileSelectedFromTheFileMenuLoadsItsSubkeyAndSaveSelectedProfileWritesThere()
        {
            dvrOptions profile = loadProfile();
            profile.gx_blockIn3.dataBlockConfig.setFieldName(0, "DEPTH");
            profile.gx_streamOut1.dataStreamConfig.setSrcField(0, "I3F01 DEPTH");
            // Saved to Profile2 only, so the instance key the window starts from has no DEPTH
            // field.
            profile.saveREG();

            Thread ui;
            TELNEREXForm form = startForm(INSTANCE, out ui);
            try
            {
                Assert.DoesNotContain("DEPTH", text(form, "sle_in_fields3"));
                click(form, "profile2ToolStripMenuItem_Click");
                Assert.Equal("ProfileSelected: #2", text(form, "toolStripTextBox1"));
                // Field names show as I<input>F<two-digit number>; field index 0 of input 3
                // becomes I3F01.
                Assert.Contains("I3F01 DEPTH=", text(form, "sle_in_fields3"));
                Assert.Contains("I3F01 DEPTH=", text(form, "sle_out_fields1"));

                // File > Save Selected Profile writes to the profile, not to the instance key
                form.Invoke(new MethodInvoker(delegate { form.ix_options.gx_blockIn3.dataBlockConfig.setFieldName(1, "ALT"); }));
                click(form, "saveConfigurationToolStripMenuItem_Click");
                Assert.Equal("ALT", loadProfile().gx_blockIn3.dataBlockConfig.getFieldName(1));
                // The instance key still has no name for field 1, which shows that the save went
                // to the profile only.
                Assert.Equal("", options(INSTANCE).gx_blockIn3.dataBlockConfig.getFieldName(1));

                // Default: the base key itself
                click(form, "defaultToolStripMenuItem_Click");
                Assert.Equal("ProfileSelected: Default", text(form, "toolStripTextBox1"));
                Assert.DoesNotContain("DEPTH", text(form, "sle_in_fields3"));
                Assert.Equal(BASE, form.ix_options.REGISTRY_BASE);
                click(form, "profile2ToolStripMenuItem_Click");   // so that closing saves there
            }
            finally
            {
                Assert.True(exitForm(form, ui), "main window did not close");
            }
            // After the window closes, Profile2 still holds DEPTH for field 0, so saving on close
            // kept the profile's earlier values.
            Assert.Equal("DEPTH", loadProfile().gx_blockIn3.dataBlockConfig.getFieldName(0));
        }

        [Fact]
        public void InputSourcedFromAnotherInputGetsItsDataWhileRunningAndStopDetachesIt()
        {
            int inPort = freeTcpPort();
            dvrOptions opts = options(INSTANCE);
            opts.gx_serialIn1.serialConfig.serialPort = "TCP://0.0.0.0:" + inPort;
            opts.gx_blockIn1.dataBlockConfig.setFieldName(0, "HDG");
            // Source ids pick comma-separated parts of the line counted from 1: in
            // "$GPX,123.4,1.25", id 2 is 123.4 and id 3 is 1.25.
            opts.gx_blockIn1.dataBlockConfig.setFieldSrcId(0, 2);
            // Input 3 has no port of its own and takes its lines from input 1.
            opts.gx_serialIn3.serialConfig.serialPort = "Filter->INPUT1";
            opts.gx_blockIn3.dataBlockConfig.setFieldName(0, "SPD");
            opts.gx_blockIn3.dataBlockConfig.setFieldSrcId(0, 3);
            opts.saveREG();

            Thread ui;
            TELNEREXForm form = startForm(INSTANCE, out ui);
            // The private onSerialAvailable field of input 1 is read by reflection to see whether
            // a second input is attached to it.
            FieldInfo chain = typeof(serialInput).GetField("onSerialAvailable", BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                click(form, "btn_run1_Click");
                // Input 1 is started before input 3, so it is already running when input 3
                // attaches to it.
                click(form, "btn_run3_Click");
                Assert.NotNull(chain.GetValue(form.ix_inputs[0]));
                using (sendTcp(inPort, "$GPX,123.4,1.25\r\n"))
                    Assert.True(waitFor(delegate { return text(form, "sle_in_fields3").Contains("I3F01 SPD=1.25") && text(form, "sle_in_fields1").Contains("I1F01 HDG=123.4"); }), "input 1 or 3 got nothing");

                click(form, "btn_stop3_Click");
                // Stopping input 3 empties input 1's onSerialAvailable field again, although input
                // 1 keeps running.
                Assert.Null(chain.GetValue(form.ix_inputs[0]));

                // a block from an unknown channel is shown as such and not dispatched
                form.Invoke(new MethodInvoker(delegate
                {
                    // Channel 5 is not one of the window's inputs, so the handler only reports it
                    // in the first raw box.
                    typeof(TELNEREXForm).GetMethod("TELNEREXForm_onBlockAvailable", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(form, new object[] { 5, new qsrPropertyBag(4), new byte[1], 1, 0, new string[0] });
                }));
                Assert.Equal("Unknown Input 5", text(form, "sle_in_raw1"));
            }
            finally
            {
                Assert.True(exitForm(form, ui), "main window did not close");
            }
        }

        [Fact]
        public void NexusRegionsReachOutput1AsInput7AndFillTheReceivedOverlayLayout()
        {
            int outPort;
            using (UdpClient receiver = udpReceiver(out outPort, 2000))
            {
                dvrOptions opts = options(INSTANCE);
                opts.gx_serialOut1.serialConfig.serialPort = "UDP://127.0.0.1:" + outPort;
                opts.gx_streamOut1.dataStreamConfig.setAddBefore(0, "PN=");
                // "I7F-PN" names the NEXUS region PN, which reaches the window as a field of input
                // 7.
                opts.gx_streamOut1.dataStreamConfig.setSrcField(0, "I7F-PN");
                opts.gx_streamOut1.dataStreamConfig.setAddAfter(0, ";");
                opts.saveREG();

                Thread ui;
                TELNEREXForm form = startForm(INSTANCE, out ui);
                try
                {
                    click(form, "btn_runOutput_Click");

                    // as the listener hands them over, from its own thread
                    nexusServerRequest layout = new nexusServerRequest("ServerSendOverlayMessage");
                    layout.addArgument("Name", "Dive");
                    layout.addArgument("GUID", "g-1");
                    layout.addArgument("Width", "40");
                    layout.addArgument("PN", "3");
                    // Both handlers are called directly from the test thread, as the listener
                    // would call them from its own thread, and each returns true.
                    Assert.True(form.pcf_nexusRequestHandler_UpdateOverlayLayout(null, layout, null));
                    nexusServerRequest regions = new nexusServerRequest("ServerSendRegionsMessage");
                    // The region value arrives XML-escaped; the output and the layout both carry
                    // "12&3", so it is unescaped before it is used.
                    regions.addArgument("PN", "12&amp;3");
                    Assert.True(form.pcf_nexusRequestHandler_UpdateFields(null, regions, null));

                    // Output 1 wraps the region value in the stream field's text before and after
                    // it: "PN=" + "12&3" + ";".
                    Assert.Contains("PN=12&3;", receiveUntil(receiver, last => last.Contains("PN=12&3;"), 10));

                    Assert.Equal("Dive", text(form, "sle_overlayName"));
                    Assert.Equal("g-1", text(form, "sle_overlayGUID"));
                    nexusOverlayLayout lx_layout = field<nexusOverlayLayout>(form, "ix_nexusOverlayLayout");
                    Assert.Equal(1, lx_layout.Count);
                    // The Y offset 3 comes from the PN argument of the layout message, while the
                    // value comes from the later regions message.
                    Assert.Equal(3, lx_layout.get("PN").fieldYOffset);
                    Assert.Equal("12&3", lx_layout.get("PN").getValue(""));
                    Assert.Contains("PN", text(form, "mle_fieldValues"));
                }
                finally
                {
                    Assert.True(exitForm(form, ui), "main window did not close");
                }
            }
        }
    }
}
