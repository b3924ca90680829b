using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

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
        private const string KEY = "Software\\PelnoVo\\TELNEREX-" + INSTANCE;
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

        private static void cleanUp()
        {
            Registry.CurrentUser.DeleteSubKeyTree(KEY, false);
            Registry.CurrentUser.DeleteSubKeyTree(KEY + ".BAK", false);
            File.Delete(TESTDATA);
            File.Delete(DATALOG);
        }

        private static dvrOptions saved()
        {
            dvrOptions opts = new dvrOptions(INSTANCE);
            opts.loadREG();
            return opts;
        }

        private static int freeTcpPort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // Saved settings: input 1 a TCP listener whose field 1 "HDG" is the 2nd comma field.
        private static dvrOptions saveInput1(int inPort)
        {
            dvrOptions opts = new dvrOptions(INSTANCE);
            opts.loadREG();
            opts.gx_serialIn1.serialConfig.serialPort = "TCP://0.0.0.0:" + inPort;
            opts.gx_blockIn1.dataBlockConfig.setFieldName(0, "HDG");
            opts.gx_blockIn1.dataBlockConfig.setFieldSrcId(0, 2);
            return opts;
        }

        // As Program.Main does, on a UI thread of its own; returns once Load has run.
        private static TELNEREXForm startForm(bool remote, out Thread ui)
        {
            TELNEREXForm form = null;
            ManualResetEvent loaded = new ManualResetEvent(false);
            ui = new Thread(delegate ()
            {
                form = new TELNEREXForm(remote, INSTANCE);
                form.Load += delegate { loaded.Set(); };
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(loaded.WaitOne(TimeSpan.FromSeconds(60)), "main window not loaded");
            return form;
        }

        // Runs a private handler of the form on its UI thread; fails instead of hanging on a
        // modal message box.
        private static void click(Form form, string handler)
        {
            MethodInfo m = typeof(TELNEREXForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
            IAsyncResult r = form.BeginInvoke(new MethodInvoker(delegate { m.Invoke(form, new object[] { null, EventArgs.Empty }); }));
            Assert.True(r.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10)), handler + " did not return");
            form.EndInvoke(r);
        }

        private static T onUi<T>(Form form, Func<T> f)
        {
            return (T)form.Invoke(f);
        }

        // A private field of the form, read on its UI thread while it runs.
        private static T field<T>(Form form, string name)
        {
            FieldInfo f = typeof(TELNEREXForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (!form.IsHandleCreated) return (T)f.GetValue(form);
            return onUi(form, delegate { return (T)f.GetValue(form); });
        }

        private static bool waitFor(Func<bool> condition)
        {
            DateTime until = DateTime.Now.AddSeconds(15);
            while (!condition() && DateTime.Now < until) Thread.Sleep(100);
            return condition();
        }

        private static bool exitForm(Form form, Thread ui)
        {
            // File > Exit
            MethodInfo exit = typeof(TELNEREXForm).GetMethod("exitToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic);
            form.BeginInvoke(new MethodInvoker(delegate { exit.Invoke(form, new object[] { null, EventArgs.Empty }); }));
            return ui.Join(TimeSpan.FromSeconds(30));
        }

        private static string sendAndReceive(int inPort, UdpClient receiver)
        {
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, inPort);
                byte[] line = Encoding.ASCII.GetBytes(LINE + "\r\n");
                client.GetStream().Write(line, 0, line.Length);
                string last = "";
                DateTime until = DateTime.Now.AddSeconds(10);
                while (!last.Contains("123.4") && DateTime.Now < until)
                {
                    IPEndPoint from = null;
                    try { last = Encoding.UTF8.GetString(receiver.Receive(ref from)); }
                    catch (SocketException) { }
                }
                return last;
            }
        }

        [Fact]
        public void RemoteStartOpensTheDvrLinkAutorunsTheSavedChannelsAndVetoesCloseUntilExit()
        {
            int inPort = freeTcpPort();
            using (UdpClient receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                receiver.Client.ReceiveTimeout = 5000;
                dvrOptions opts = saveInput1(inPort);
                opts.gx_serialOut1.serialConfig.serialPort = "UDP://127.0.0.1:" + ((IPEndPoint)receiver.Client.LocalEndPoint).Port;
                opts.gx_streamOut1.dataStreamConfig.setSrcField(0, "I1F01 HDG");
                // saved as running at the last close: output 1 and input 1, not input 2
                opts.serialOut1_autoRun = true;
                opts.serialIn1_autoRun = true;
                opts.saveREG();

                Thread ui;
                TELNEREXForm form = startForm(true, out ui);
                try
                {
                    Assert.True(onUi(form, delegate { return field<Label>(form, "st_remoteActive").Visible; }), "REMOTE ACTIVE not shown");
                    Assert.False(onUi(form, delegate { return form.MinimizeBox; }));
                    PelnoVo.SyriTixHD.MSTinfo dvr = field<PelnoVo.SyriTixHD.MSTinfo>(form, "m_MSTinfo");
                    Assert.True(dvr.isOpen() && dvr.bIsValid, "DVR link not opened");
                    Assert.True(form.ix_outputs[0].isOpen && form.ix_inputs[0].isOpen, "saved channels not started");
                    Assert.False(form.ix_inputs[1].isOpen);
                    // a block received on the auto-started input reaches the auto-started output
                    Assert.Contains("123.4", sendAndReceive(inPort, receiver));

                    // the window's close is vetoed: nothing stops
                    onUi(form, delegate { form.Close(); return 0; });
                    Assert.False(ui.Join(TimeSpan.FromSeconds(1)), "remote window closed");
                    Assert.True(form.ix_outputs[0].isOpen && form.ix_inputs[0].isOpen);
                }
                finally
                {
                    Assert.True(exitForm(form, ui), "main window did not close");
                }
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
            opts.gx_blockIn1.dataBlockConfig.BlockLogEnabled = true;
            opts.saveREG();
            File.WriteAllText(TESTDATA, LINE + "\r\n");

            Thread ui;
            TELNEREXForm form = startForm(false, out ui);
            try
            {
                Assert.True(onUi(form, delegate { return field<Button>(form, "btn_test1").Visible; }), "TEST not shown");

                // File > Enable / Disable RawData Logging: the option is saved
                click(form, "tsmi_file_enableLog_Click");
                Assert.True(saved().log_enabled);
                click(form, "tsmi_file_disableLog_Click");
                Assert.False(saved().log_enabled);
                Assert.True(onUi(form, delegate { return field<ToolStripMenuItem>(form, "tsmi_file_disableLog").Checked; }));

                // File > Start Log, then TEST: testdata1.txt arrives on input 1 as if received
                click(form, "tsmi_file_StartManualLogging_Click");
                click(form, "btn_testIn1_Click");
                Assert.True(form.ix_inputs[0].isOpen);
                Assert.True(waitFor(delegate { return onUi(form, delegate { return form.sle_in_fields1.Text; }).Contains("I1F01 HDG=123.4"); }), "test data not parsed");
                Assert.Contains(LINE, onUi(form, delegate { return field<TextBox>(form, "sle_in_raw1").Text; }));
                click(form, "tsmi_file_StopManualLogging_Click");
            }
            finally
            {
                Assert.True(exitForm(form, ui), "main window did not close");
            }
            string log = File.ReadAllText(DATALOG);
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3},IN1,.*123\.4", log);
        }

        [Fact]
        public void WithoutLicenceTheGatedPartsStayHiddenAndTheHelpMenuWorks()
        {
            dvrOptions opts = new dvrOptions(INSTANCE);
            opts.loadREG();
            opts.serialOut2_autoRun = true;
            opts.saveREG();

            Thread ui;
            TELNEREXForm form = startForm(false, out ui);
            try
            {
                // Licence: nothing licensed here
                Assert.False(onUi(form, delegate { return field<ToolStripMenuItem>(form, "tsmi_overlaySecondary").Available; }), "secondary overlay offered");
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
                Assert.Contains(dvrOptions.productVersion, onUi(form, delegate { return about.lbl_productVersion.Text; }));
                Assert.True(waitFor(delegate { return onUi(form, delegate { return about.IsDisposed; }); }), "about box not closed");

                // Help > Check for updates: the message box
                form.BeginInvoke(new MethodInvoker(delegate { typeof(TELNEREXForm).GetMethod("checkForUpdatesToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty }); }));
                Form message = null;
                Assert.True(waitFor(delegate
                {
                    message = onUi(form, delegate
                    {
                        foreach (Form f in Application.OpenForms)
                            if (f.Text == "PelnoVo Marine : Software Update Query") return f;
                        return null;
                    });
                    return message != null;
                }), "update message not shown");
                onUi(form, delegate { message.Close(); return 0; });

                // Help > Show/Hide Legacy Tools: the profile items
                ToolStripMenuItem profiles = field<ToolStripMenuItem>(form, "openConfigurationToolStripMenuItem");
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
            opts.gx_serialOut1.serialConfig.serialPort = "UDP://127.0.0.1:" + freeTcpPort();
            opts.saveREG();

            Thread ui;
            TELNEREXForm form = startForm(false, out ui);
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
            using (TcpClient probe = new TcpClient())
                Assert.Throws<SocketException>(delegate { probe.Connect(IPAddress.Loopback, inPort); });
            opts = saved();
            Assert.True(opts.serialOut1_autoRun && opts.serialIn1_autoRun, "running channels not saved as autorun");
            Assert.False(opts.serialIn2_autoRun);
        }
    }
}
