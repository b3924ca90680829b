/*
 * Starts the main window as Program.Main does and exercises its jobs: remote start, the TEST
 * input, data logging, the licence-gated controls, the Help menu and the close veto. Each test
 * saves settings for this instance before startForm. cleanUp runs in the constructor and in
 * Dispose; it removes the instance's keys and the two files in the working directory, so no test
 * sees an earlier run's test data or log. Private controls and objects are reached through
 * FormHost's field, and their properties are read through onUi on the UI thread.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static TELNEREX.Tests.FormHost;

namespace TELNEREX.Tests
{
    /// <summary>
    /// Jobs of the main window started as Program.Main does (remote mode, input 1 TEST, logging,
    /// licence, Help, close/exit), with the settings of its own instance name ("JobsTest":
    /// registry key Software\PelnoVo\TELNEREX-JobsTest, removed afterwards). The program reads
    /// testdata1.txt and writes TELNEREX-DataLog.log in the working directory.
    /// </summary>
    public class MainWindowJobsTests : IDisposable
    {
        private const string INSTANCE = "JobsTest";
        private const string TESTDATA = "testdata1.txt";
        private const string DATALOG = "TELNEREX-DataLog.log";
        private const string LINE = "$GPX,123.4,1.25";

        public MainWindowJobsTests()
        {
            cleanUp();
        }

        public void Dispose()
        {
            cleanUp();
        }

        /// <summary>
        /// File.Delete does not throw when the file is missing, so cleanUp also works on a first
        /// run.
        /// </summary>
        private static void cleanUp()
        {
            removeKeys(INSTANCE);
            File.Delete(TESTDATA);
            File.Delete(DATALOG);
        }

        // Saved settings: input 1 a TCP listener whose field 1 "HDG" is the 2nd comma field.
        private static dvrOptions saveInput1(int inPort)
        {
            dvrOptions opts = options(INSTANCE);
            opts.gx_serialIn1.serialConfig.serialPort = "TCP://0.0.0.0:" + inPort;
            opts.gx_blockIn1.dataBlockConfig.setFieldName(0, "HDG");
            opts.gx_blockIn1.dataBlockConfig.setFieldSrcId(0, 2);
            return opts;
        }

        [Fact]
        public void RemoteStartOpensTheDvrLinkAutorunsTheSavedChannelsAndVetoesCloseUntilExit()
        {
            int inPort = freeTcpPort();
            int outPort;
            using (UdpClient receiver = udpReceiver(out outPort))
            {
                dvrOptions opts = saveInput1(inPort);
                opts.gx_serialOut1.serialConfig.serialPort = "UDP://127.0.0.1:" + outPort;
                // The output sends input 1 field 1, so a received 123.4 should appear in the UDP
                // datagram.
                opts.gx_streamOut1.dataStreamConfig.setSrcField(0, "I1F01 HDG");
                // saved as running at the last close: output 1 and input 1, not input 2
                opts.serialOut1_autoRun = true;
                opts.serialIn1_autoRun = true;
                opts.saveREG();

                Thread ui;
                // The extra true starts the window in remote mode.
                TELNEREXForm form = startForm(INSTANCE, out ui, true);
                try
                {
                    Assert.True(onUi(form, delegate { return field<Label>(form, "st_remoteActive").Visible; }), "REMOTE ACTIVE not shown");
                    // In remote mode the window shows REMOTE ACTIVE and offers no minimize box.
                    Assert.False(onUi(form, delegate { return form.MinimizeBox; }));
                    // m_MSTinfo is the DVR link object; after a remote start it must be open and
                    // valid.
                    PelnoVo.SyriTixHD.MSTinfo dvr = field<PelnoVo.SyriTixHD.MSTinfo>(form, "m_MSTinfo");
                    Assert.True(dvr.isOpen() && dvr.bIsValid, "DVR link not opened");
                    Assert.True(form.ix_outputs[0].isOpen && form.ix_inputs[0].isOpen, "saved channels not started");
                    // Input 2 was not saved as autorun, so it stays closed.
                    Assert.False(form.ix_inputs[1].isOpen);
                    // a block received on the auto-started input reaches the auto-started output
                    using (sendTcp(inPort, LINE + "\r\n"))
                        Assert.Contains("123.4", receiveUntil(receiver, last => last.Contains("123.4"), 10));

                    // the window's close is vetoed: nothing stops
                    onUi(form, delegate { form.Close(); return 0; });
                    // The UI thread is still running a second after Close, which means the close
                    // was vetoed.
                    Assert.False(ui.Join(TimeSpan.FromSeconds(1)), "remote window closed");
                    Assert.True(form.ix_outputs[0].isOpen && form.ix_inputs[0].isOpen);
                }
                finally
                {
                    Assert.True(exitForm(form, ui), "main window did not close");
                }
                // Exit closes both channels and releases the DVR link, which leaves the field
                // null.
                Assert.False(form.ix_outputs[0].isOpen || form.ix_inputs[0].isOpen);
                Assert.Null(field<PelnoVo.SyriTixHD.MSTinfo>(form, "m_MSTinfo"));
            }
        }

        [Fact]
        public void TestButtonInjectsTestdata1AndTheStartedLogRecordsTheChannelMarkedLog()
        {
            int inPort = freeTcpPort();
            dvrOptions opts = saveInput1(inPort);
            opts.showTestButtons = true;
            // Marks input 1's blocks for the log, which is why IN1 lines appear in the data log.
            opts.gx_blockIn1.dataBlockConfig.BlockLogEnabled = true;
            opts.saveREG();
            // The TEST button feeds this file from the working directory to input 1.
            File.WriteAllText(TESTDATA, LINE + "\r\n");

            Thread ui;
            TELNEREXForm form = startForm(INSTANCE, out ui);
            try
            {
                Assert.True(onUi(form, delegate { return field<Button>(form, "btn_test1").Visible; }), "TEST not shown");

                // File > Enable / Disable RawData Logging: the option is saved
                click(form, "tsmi_file_enableLog_Click");
                // A fresh options(INSTANCE) after each click shows that the choice reached the
                // saved settings.
                Assert.True(options(INSTANCE).log_enabled);
                click(form, "tsmi_file_disableLog_Click");
                Assert.False(options(INSTANCE).log_enabled);
                Assert.True(onUi(form, delegate { return field<ToolStripMenuItem>(form, "tsmi_file_disableLog").Checked; }));

                // File > Start Log, then TEST: testdata1.txt arrives on input 1 as if received
                click(form, "tsmi_file_StartManualLogging_Click");
                click(form, "btn_testIn1_Click");
                // The TEST button also opens input 1.
                Assert.True(form.ix_inputs[0].isOpen);
                // Polled, because the parsed fields appear some time after the click.
                Assert.True(waitFor(delegate { return onUi(form, delegate { return form.sle_in_fields1.Text; }).Contains("I1F01 HDG=123.4"); }), "test data not parsed");
                Assert.Contains(LINE, onUi(form, delegate { return field<TextBox>(form, "sle_in_raw1").Text; }));
                // Logging stops before exit, and the file is read only after the window has gone.
                click(form, "tsmi_file_StopManualLogging_Click");
            }
            finally
            {
                Assert.True(exitForm(form, ui), "main window did not close");
            }
            string log = File.ReadAllText(DATALOG);
            // Each log line starts with a timestamp to the millisecond, then the channel tag IN1,
            // then the received data.
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3},IN1,.*123\.4", log);
        }

        [Fact]
        public void WithoutLicenceTheGatedPartsStayHiddenAndTheHelpMenuWorks()
        {
            dvrOptions opts = options(INSTANCE);
            // Output 2 is saved as autorun here; without a licence the form clears it, as checked
            // below.
            opts.serialOut2_autoRun = true;
            opts.saveREG();

            Thread ui;
            TELNEREXForm form = startForm(INSTANCE, out ui);
            try
            {
                // Licence: nothing licensed here
                Assert.False(onUi(form, delegate { return field<ToolStripMenuItem>(form, "tsmi_overlaySecondary").Available; }), "secondary overlay offered");
                // With no licence the secondary overlay is never created.
                Assert.Null(field<overlay>(form, "m_overlay2"));
                Assert.False(form.ix_options.serialOut2_autoRun);
                Assert.False(onUi(form, delegate { return field<ToolStripMenuItem>(form, "TPSmenu_toolStripMenuItem").Available; }), "NEXUS menu offered");
                Assert.False(onUi(form, delegate { return field<ToolStripMenuItem>(form, "NEXUSDVR_ToolStripMenuItem").Enabled; }));
                Assert.Equal("SD1 N/A", form.m_sd1_label);
                Assert.Equal("HD4 N/A", form.m_hd4_label);

                // Help > About: the about box, closed by its timer
                Assert.True(waitFor(delegate { return field<AboutBox>(form, "ix_about") == null; }), "first-run about box not closed");
                click(form, "aboutTELNEREXToolStripMenuItem_Click");
                AboutBox about = field<AboutBox>(form, "ix_about");
                Assert.True(onUi(form, delegate { return about.Visible; }));
                // The about box shows the product version that dvrOptions reports.
                Assert.Contains(dvrOptions.productVersion, onUi(form, delegate { return about.lbl_productVersion.Text; }));
                Assert.True(waitFor(delegate { return onUi(form, delegate { return about.IsDisposed; }); }), "about box not closed");

                // Help > Check for updates: the message box
                form.BeginInvoke(new MethodInvoker(delegate { typeof(TELNEREXForm).GetMethod("checkForUpdatesToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty }); }));
                // The dialog is found by its title.
                Form message = waitForDialog<Form>(form, "PelnoVo Marine : Software Update Query");
                onUi(form, delegate { message.Close(); return 0; });
                // the box hides before its Show returns; its handle goes only after that
                Assert.True(waitFor(() => !onUi(form, delegate { return message.IsHandleCreated; })), "message box still open");

                // Help > Show/Hide Legacy Tools: the profile items
                ToolStripMenuItem profiles = field<ToolStripMenuItem>(form, "openConfigurationToolStripMenuItem");
                // Each click toggles the legacy tools, so the second click hides the profile items
                // again.
                click(form, "LegacyToolStripMenuItem_Click");
                Assert.True(onUi(form, delegate { return profiles.Available; }));
                click(form, "LegacyToolStripMenuItem_Click");
                Assert.False(onUi(form, delegate { return profiles.Available; }));
            }
            finally
            {
                Assert.True(exitForm(form, ui), "main window did not close");
            }
        }

        [Fact]
        public void NamedInstanceVetoesCloseAndExitSavesTheRunningChannelsAsAutorun()
        {
            int inPort = freeTcpPort();
            dvrOptions opts = saveInput1(inPort);
            // The output targets a free port with nothing bound to it; sending UDP needs no
            // receiver.
            opts.gx_serialOut1.serialConfig.serialPort = "UDP://127.0.0.1:" + freeTcpPort();
            opts.saveREG();

            Thread ui;
            TELNEREXForm form = startForm(INSTANCE, out ui);
            try
            {
                click(form, "btn_runOutput_Click");
                click(form, "btn_run1_Click");
                Assert.True(form.ix_outputs[0].isOpen && form.ix_inputs[0].isOpen);

                // a named instance's window does not close
                onUi(form, delegate { form.Close(); return 0; });
                Assert.False(ui.Join(TimeSpan.FromSeconds(1)), "named instance closed");
                Assert.True(form.ix_outputs[0].isOpen && form.ix_inputs[0].isOpen);
            }
            finally
            {
                Assert.True(exitForm(form, ui), "main window did not close");
            }
            Assert.False(form.ix_outputs[0].isOpen || form.ix_inputs[0].isOpen);
            // After exit a connect to the input port is refused, so the listener socket was
            // closed.
            using (TcpClient probe = new TcpClient())
                Assert.Throws<SocketException>(delegate { probe.Connect(IPAddress.Loopback, inPort); });
            opts = options(INSTANCE);
            // Both channels were running at exit and are saved as autorun.
            Assert.True(opts.serialOut1_autoRun && opts.serialIn1_autoRun, "running channels not saved as autorun");
            // Input 2 never ran, so it is not saved as autorun.
            Assert.False(opts.serialIn2_autoRun);
        }
    }
}
