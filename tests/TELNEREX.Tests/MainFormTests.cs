/*
 * Drives the main window through its own event handlers and checks what reaches the sockets and
 * text boxes. The FormHost helpers invoke those handlers on the window's UI thread. Each test
 * first writes settings with saveREG for this instance and only then calls startForm, because the
 * form reads them when it starts. The constructor and Dispose both remove the instance's keys, so
 * every test starts from defaults, even after an earlier failure. exitForm always runs in a
 * finally, and the asserts after it check that closing the window also closed its channels.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Xunit;
using static TELNEREX.Tests.FormHost;

namespace TELNEREX.Tests
{
    /// <summary>
    /// The main window as Program starts it, on its own UI thread, with the settings of its own
    /// instance name ("FormTest": registry key Software\PelnoVo\TELNEREX-FormTest, removed
    /// afterwards).
    /// </summary>
    public class MainFormTests : IDisposable
    {
        private const string INSTANCE = "FormTest";
        /// <summary>
        /// A comma line whose 2nd field is 123.4 and 3rd field is 1.25; every expected value below
        /// is derived from it.
        /// </summary>
        private const string LINE = "$GPX,123.4,1.25";

        public MainFormTests() { removeKeys(INSTANCE); }
        public void Dispose() { removeKeys(INSTANCE); }

        [Fact]
        public void InputRunFromTheMainWindowShowsTheBlockAndReachesTheRunningOutput()
        {
            // Input 1: TCP listener, field 1 the 2nd comma field, field 2 Python on the 3rd.
            // Output 1: UDP to a loopback socket, built from input 1's fields.
            int inPort = freeTcpPort();
            int outPort;
            // udpReceiver chooses the port and reports it through out, so output 1 can be pointed
            // at it before the settings are saved.
            using (UdpClient receiver = udpReceiver(out outPort))
            {
                dvrOptions opts = options(INSTANCE);
                opts.gx_serialIn1.serialConfig.serialPort = "TCP://0.0.0.0:" + inPort;
                blockConfig block = opts.gx_blockIn1.dataBlockConfig;
                // Field index 0 is shown as I1F01; source id 2 takes the 2nd comma field, so HDG
                // gets 123.4.
                block.setFieldName(0, "HDG");
                block.setFieldSrcId(0, 2);
                // The part before '#' is a Python expression in which s3 is the 3rd comma field:
                // 1.25 * 2 gives SPD2 = 2.5, shown as I1F02.
                block.setFieldName(1, "float(s3)*2#SPD2");
                block.setFieldSrcId(1, 0);
                opts.gx_serialOut1.serialConfig.serialPort = "UDP://127.0.0.1:" + outPort;
                streamConfig stream = opts.gx_streamOut1.dataStreamConfig;
                // The start token, the end token and the CRLF added by StreamEndAddCRLF frame
                // every sent line, which is why the expected line ends in "*\r\n".
                stream.StreamStartToken = "$OUT,";
                stream.StreamEndToken = "*";
                stream.StreamEndAddCRLF = true;
                // Item 0 is the text before, then input 1 field 1, then the text after: "HDG=" +
                // 123.4 + ";".
                stream.setAddBefore(0, "HDG=");
                stream.setSrcField(0, "I1F01 HDG");
                stream.setAddAfter(0, ";");
                // Item 1 puts a ${I1F02} placeholder inside its own text instead of naming a
                // field, which gives "SPD=2.5".
                stream.setSrcField(1, "SPD=${I1F02}");
                opts.saveREG();

                Thread ui;
                TELNEREXForm form = startForm(INSTANCE, out ui);
                try
                {
                    // The group title carries the input's port; like all control reads, it is read
                    // on the UI thread.
                    Assert.StartsWith("Input 1 [TCP://0.0.0.0:" + inPort, onUi(form, delegate { return form.gb_input1.Text; }));
                    // the field preview from the saved settings
                    Assert.Contains("I1F01 HDG=", text(form, "sle_in_fields1"));

                    // Both channels are started from their buttons and checked open before
                    // anything is sent.
                    click(form, "btn_runOutput_Click");
                    click(form, "btn_run1_Click");
                    Assert.True(form.ix_inputs[0].isOpen);
                    Assert.True(form.ix_outputs[0].isOpen);

                    // The using keeps the TCP connection open until the matching UDP line has been
                    // received.
                    using (sendTcp(inPort, LINE + "\r\n"))
                    {
                        // Worked: "$OUT," + "HDG=" + "123.4" + ";" + "SPD=" + "2.5" + "*" + CRLF.
                        string expected = "$OUT,HDG=123.4;SPD=2.5*\r\n";
                        // Datagrams are read until one equals the expected line exactly, so an
                        // earlier datagram that differs does not fail the test.
                        Assert.Equal(expected, receiveUntil(receiver, last => last == expected, 15));
                    }

                    Assert.Contains(LINE, text(form, "sle_in_raw1"));
                    string fields = text(form, "sle_in_fields1");
                    Assert.Contains("I1F01 HDG=123.4", fields);
                    Assert.Contains("I1F02 SPD2=2.5", fields);
                    Assert.Contains("HDG=123.4;SPD=2.5", text(form, "sle_out_raw1"));
                }
                finally
                {
                    Assert.True(exitForm(form, ui), "main window did not close");
                }
                // Exiting the window closed both channels.
                Assert.False(form.ix_inputs[0].isOpen);
                Assert.False(form.ix_outputs[0].isOpen);
            }
        }

        [Fact]
        public void TcpListenerInputSurvivesRepeatedRunAndStopAndStillReadsAClient()
        {
            int inPort = freeTcpPort();
            dvrOptions opts = options(INSTANCE);
            opts.gx_serialIn1.serialConfig.serialPort = "TCP://0.0.0.0:" + inPort;
            opts.saveREG();

            Thread ui;
            TELNEREXForm form = startForm(INSTANCE, out ui);
            // The real console writer is kept so the finally can restore it even when an assert
            // fails.
            TextWriter console = Console.Out;
            TerminalConsole terminal = new TerminalConsole();
            try
            {
                // Stopping closes the listener under its pending accept, with and without a
                // client; the input logs each step of it to a console as slow as a terminal.
                Console.SetOut(terminal);
                // Ten rounds: even rounds stop with no client connected, odd rounds stop while a
                // client that has sent a line is still connected.
                for (int round = 0; round < 10; round++)
                {
                    click(form, "btn_run1_Click");
                    Assert.True(form.ix_inputs[0].isOpen, "input did not reopen in round " + round);
                    TcpClient client = round % 2 == 1 ? sendTcp(inPort, LINE + round + "\r\n") : null;
                    // Gives the accept time to finish, and the line time to arrive, before the
                    // stop.
                    Thread.Sleep(200);
                    click(form, "btn_stop1_Click");
                    Assert.True(waitFor(delegate { return !form.ix_inputs[0].isOpen; }), "input did not stop");
                    if (client != null) client.Close();
                    // Lets the logging of the aborted accept finish on the slow console before the
                    // next round.
                    Thread.Sleep(300);
                }
                // The aborted accept must not be restarted on the closed listener: the program
                // dies of that (the test host lets it pass).
                Assert.DoesNotContain("Restarted Accept", terminal.ToString());
                // A last run must still accept and read a client on the same port.
                click(form, "btn_run1_Click");
                using (sendTcp(inPort, LINE + "END\r\n"))
                    Assert.True(waitFor(delegate { return text(form, "sle_in_raw1").Contains(LINE + "END"); }));
            }
            finally
            {
                Console.SetOut(console);
                Assert.True(exitForm(form, ui), "main window did not close");
            }
            // A fresh options(INSTANCE), read after exit, shows that an input running at exit was
            // saved as autorun.
            Assert.True(options(INSTANCE).serialIn1_autoRun, "running input not saved as autorun");
        }

        [Fact]
        public void TcpListenerInputSurvivesClientsThatLeaveAtOnce()
        {
            int inPort = freeTcpPort();
            dvrOptions opts = options(INSTANCE);
            opts.gx_serialIn1.serialConfig.serialPort = "TCP://0.0.0.0:" + inPort;
            // Autorun makes the child process open input 1 at start, with no UI action needed.
            opts.serialIn1_autoRun = true;
            opts.saveREG();

            // The program as it is run, in its own process, where a thread's fault ends it.
            ProcessStartInfo start = new ProcessStartInfo("mono",
                "\"" + typeof(TELNEREXForm).Assembly.Location + "\" " + INSTANCE + " /remote")
                { UseShellExecute = false, RedirectStandardOutput = true };
            // Set on the output-reading thread when the child prints the END line, and polled
            // below.
            bool got = false;
            using (Process program = new Process { StartInfo = start })
            {
                program.OutputDataReceived += delegate (object o, DataReceivedEventArgs a)
                {
                    // Data is null when the output stream ends.
                    if (a.Data != null && a.Data.Contains(LINE + "END")) got = true;
                };
                program.Start();
                // Starts asynchronous line reading; OutputDataReceived is raised only after this
                // call.
                program.BeginOutputReadLine();
                try
                {
                    // Polls up to 60 until a connect succeeds; the empty send only probes the
                    // port.
                    Assert.True(waitFor(delegate
                    {
                        try { using (sendTcp(inPort, "")) return true; }
                        catch (SocketException) { return false; }
                    }, 60), "input did not start");
                    // Port checks and one-block senders: each client is gone before its accept is done.
                    byte[] block = Encoding.ASCII.GetBytes(LINE + "\r\n");
                    // Stops early if the child exits, so that the assert below reports its death.
                    for (int n = 0; n < 400 && !program.HasExited; n++)
                        using (TcpClient client = new TcpClient())
                        {
                            // A listener that no longer accepts leaves connects hanging once its backlog is full.
                            Assert.True(client.ConnectAsync(IPAddress.Loopback, inPort).Wait(5000), "listener stopped accepting");
                            // Even-numbered clients write one block and then close; odd-numbered
                            // ones close without sending.
                            if (n % 2 == 0) client.GetStream().Write(block, 0, block.Length);
                            Thread.Sleep(30);
                        }
                    Assert.False(program.HasExited, "program died");
                    // One client at a time: a sender refused while a burst client is let go sends again.
                    Assert.True(waitFor(delegate
                    {
                        // Each attempt opens a new client and waits up to 1 for the END line; the
                        // outer waitFor repeats the attempts until one is read.
                        using (sendTcp(inPort, LINE + "END\r\n"))
                            return waitFor(delegate { return got; }, 1);
                    }), "listener stopped reading");
                }
                finally
                {
                    // The child is killed so that no listener outlives the test.
                    if (!program.HasExited) program.Kill();
                }
            }
        }

        /// <summary>
        /// A StringWriter that delays every WriteLine by 20 ms, so logging is slow, while keeping
        /// the text for the 'Restarted Accept' check.
        /// </summary>
        private class TerminalConsole : StringWriter
        {
            public override void WriteLine(string line) { Thread.Sleep(20); base.WriteLine(line); }
        }

        [Fact]
        public void ChoosingAProfileTitlesTheGroupsWithItsPorts()
        {
            // Profiles live under the default key whatever the instance name.
            dvrOptions opts = new dvrOptions("");
            // Two separate free ports, so the two profiles give different titles.
            string[] ports = { "TCP://0.0.0.0:" + freeTcpPort(), "TCP://0.0.0.0:" + freeTcpPort() };
            try
            {
                for (int n = 1; n <= 2; n++)
                {
                    dvrOptions profile = new dvrOptions("");
                    // Loads from the ProfileN subkey under the default base, so the saveREG below
                    // writes the port back to that profile.
                    profile.loadREG(opts.regDefaultKey, opts.regDefaultBase + "\\Profile" + n);
                    profile.gx_serialIn1.serialConfig.serialPort = ports[n - 1];
                    profile.saveREG();
                }
                Thread ui;
                TELNEREXForm form = startForm(INSTANCE, out ui);
                try
                {
                    // Choosing a profile loads it into the running window; the title then begins
                    // with that profile's port followed by ':'.
                    click(form, "profile1ToolStripMenuItem_Click");
                    Assert.StartsWith("Input 1 [" + ports[0] + ":", text(form, "gb_input1"));
                    click(form, "profile2ToolStripMenuItem_Click");
                    Assert.StartsWith("Input 1 [" + ports[1] + ":", text(form, "gb_input1"));
                }
                finally
                {
                    Assert.True(exitForm(form, ui), "main window did not close");
                }
            }
            finally
            {
                // false makes DeleteSubKeyTree skip a missing key instead of throwing.
                Registry.CurrentUser.DeleteSubKeyTree(opts.regDefaultBase + "\\Profile1", false);
                Registry.CurrentUser.DeleteSubKeyTree(opts.regDefaultBase + "\\Profile2", false);
            }
        }
    }
}
