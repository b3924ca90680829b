/*
 * Tests drive serialOutput the way the main window does: a Run opens an output on a stream built
 * from up to twelve slot sources, collects each line its worker hands to onBlockAvailable, and
 * feeds input bags through dataUpdate, asserting the exact text of every sent line. Overlay
 * targets are checked field by field, the HTTP target by the request bodies a local HttpListener
 * receives, and UDP targets by datagrams. The settings and button tests go through dvrOptions and
 * a running TELNEREXForm under this class's instance name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static TELNEREX.Tests.FormHost;

namespace TELNEREX.Tests
{
    /// <summary>
    /// Output lines built by serialOutput from the input bags: the slots, the format cuts, the
    /// trigger rules, the routes and the output TEST / STOP buttons. Settings go to this class's
    /// own instance key Software\PelnoVo\TELNEREX-OutLineTest (removed afterwards).
    /// </summary>
    public class OutputLineTests : IDisposable
    {
        private const string INSTANCE = "OutLineTest";

        /// <summary>
        /// xUnit builds a new instance for each test, so the instance keys are removed before and
        /// after every test, and Dispose still runs when an assertion fails.
        /// </summary>
        public OutputLineTests() { removeKeys(INSTANCE); }
        public void Dispose() { removeKeys(INSTANCE); }

        // slots 0.. take the given sources, the rest "None"; no framing unless a test sets it
        private static streamConfig stream(params string[] src)
        {
            streamConfig s = new streamConfig();
            // All 12 slots are written, so a slot the test leaves out reads "None" and has empty
            // add-before/after text, and the expected lines carry no separators unless a test sets
            // them.
            for (int i = 0; i < 12; i++)
            {
                s.setSrcField(i, i < src.Length ? src[i] : "None");
                s.setAddBefore(i, "");
                s.setAddAfter(i, "");
            }
            return s;
        }

        private static qsrPropertyBag bag(params string[] nameValue)
        {
            qsrPropertyBag b = new qsrPropertyBag(8);
            // Arguments are name, value pairs; an odd count throws IndexOutOfRangeException on the
            // missing value.
            for (int i = 0; i < nameValue.Length; i += 2) b.add(nameValue[i], nameValue[i + 1]);
            return b;
        }

        // An output as the main window runs one, with its sent lines collected from onBlockAvailable.
        private class Run
        {
            public serialOutput output;
            public List<string> lines = new List<string>();
            /// <summary>
            /// Auto-reset: each WaitOne consumes one Set, so when two lines go out between waits
            /// only one signal remains; tests then read lines or last rather than counting signals.
            /// </summary>
            private AutoResetEvent sent = new AutoResetEvent(false);
            public string holdAt;   // the worker waits after sending this line until hold is set
            public ManualResetEvent hold = new ManualResetEvent(false);

            public Run(string port, streamConfig s, overlay ov, string header = "")
            {
                serialConfig c = new serialConfig();
                c.serialPort = port;
                c.SerialStartHeader = header;
                output = new serialOutput(1, c, s);
                output.onBlockAvailable += delegate (int ch, qsrPropertyBag p, string data, int len, int seq, string[] f)
                {
                    lock (lines) lines.Add(data);
                    sent.Set();
                    // The signal is set before blocking, so update still returns true for the held
                    // line while the worker stays inside this handler; hold is manual-reset, so
                    // once set it never blocks again.
                    if (data == holdAt) hold.WaitOne();
                };
                // Open(ref ov) is used only when an overlay is given; either way the open must
                // report Success.
                Assert.Equal(serialOutput.serialResult.Success, ov == null ? output.Open() : output.Open(ref ov));
                Assert.True(sent.WaitOne(5000), "no first block");   // the forced block of the start
            }

            // true when the update sent a line
            public bool update(int input, qsrPropertyBag b, bool force)
            {
                Assert.True(output.dataUpdate(input, ref b, force));
                // dataUpdate must accept the input; a line counts as sent only if the handler
                // fires within one second, so false means no line, not a refused update.
                return sent.WaitOne(1000);
            }

            /// <summary>
            /// Throws when no line was sent; the constructor's wait makes the start block the first
            /// entry.
            /// </summary>
            public string last { get { lock (lines) return lines[lines.Count - 1]; } }
        }

        [Fact]
        public void OverlayOutputFramesDirectFieldsPadsSlotsAndBlanksTheOverlayAtStop()
        {
            // Slots: 0 a direct field, 1 None, 2 a template with a C3 cut, 3 a template naming
            // inputs 1 and 3, 4 an unclosed template. With HDG 12.5 and SPD abcdef, slot 0 pads
            // 12.5 to "12.5  " (6) then frames it "<12.5  >"; slot 2 cuts abc and pads "S=abc   "
            // (8) without X/Y; the "$" start and "*" end plus CRLF wrap the whole line.
            streamConfig s = stream("I1F01 HDG", "None", "S=${I1F02:C3}", "${I1F01}/${I3F01}", "T=${I1F01");
            s.StreamStartToken = "$";
            s.StreamEndToken = "*";
            s.StreamEndAddCRLF = true;
            s.setAddBefore(0, "<"); s.setAddAfter(0, ">"); s.setFieldPad(0, 6);
            // add-before/after frame only direct fields; the pad widens a template's whole text
            s.setAddBefore(2, "X"); s.setAddAfter(2, "Y"); s.setFieldPad(2, 8);
            overlay ov = new overlay();
            // the serial header is not for the overlay
            Run run = new Run("OVERLAY:", s, ov, "HEADER");
            try
            {
                Assert.True(run.update(1, bag("I1F01 HDG", "12.5", "I1F02 SPD", "abcdef"), false));
                // input 3 never sent a bag: its template field reads NOT AVAILABLE; an unclosed
                // ${ is plain text
                Assert.Equal("$<12.5  >S=abc   12.5/NOT AVAILABLE" + "T=${I1F01*\r\n", run.last);
                string[] expected = { "<12.5  >", "", "S=abc   ", "12.5/NOT AVAILABLE", "T=${I1F01", "" };
                // The overlay gets each slot's text without the start and end tokens, one field
                // per slot index; slot 5 is None and stays empty.
                for (int i = 0; i < expected.Length; i++) Assert.Equal(expected[i], ov.serialField_GetText(i));
            }
            finally
            {
                // shutdown(true) sits in finally so the output's worker stops even when an
                // assertion above fails.
                Assert.True(run.output.shutdown(true));
            }
            Assert.False(run.output.isOpen);
            // Stopping blanks the overlay fields, and the output's bag then reads "" for I1F01 HDG
            // rather than the "?" default.
            for (int i = 0; i < 4; i++) Assert.Equal("", ov.serialField_GetText(i));
            Assert.Equal("", run.output.getPropertyBag().query("I1F01 HDG", "?"));
        }

        [Fact]
        public void OnlyAChangedWatchedFieldOrAForcedUpdateSendsALine()
        {
            Run run = new Run("OVERLAY:", stream("I1F01 A", "B=${I2F01}"), new overlay());
            try
            {
                // a template is filled in only when an input it names updates
                Assert.Equal("", run.last);
                // The same bag object is reused below, so the second update carries an identical
                // value.
                qsrPropertyBag one = bag("I1F01 A", "1");
                Assert.True(run.update(1, one, false));
                Assert.Equal("1", run.last);
                // An unchanged watched value and an input no slot names both send nothing; update
                // then returns false after its one-second wait.
                Assert.False(run.update(1, one, false), "same value sent again");
                Assert.False(run.update(3, bag("I3F01 C", "5"), false), "unwatched input sent");
                // input 2 refreshes its template; a stray I1 name in its bag is not taken
                qsrPropertyBag two = bag("I2F01 X", "7", "I1F01 A", "9");
                Assert.True(run.update(2, two, false));
                Assert.Equal("1B=7", run.last);
                Assert.True(run.update(2, two, true), "forced update not sent");
                // Four lines: the empty start, "1", then "1B=7" twice, the last only because it
                // was forced.
                Assert.Equal(4, run.lines.Count);
                // inputs that update while the worker still sends a line are all scanned next
                run.holdAt = "5B=7";
                // The worker blocks after sending "5B=7" (input 1 now 5, input 2 still 7); the two
                // updates below arrive while it waits, and once released the final line must carry
                // both new values.
                Assert.True(run.update(1, bag("I1F01 A", "5"), false));
                qsrPropertyBag a2 = bag("I1F01 A", "2"), x3 = bag("I2F01 X", "3");
                Assert.True(run.output.dataUpdate(1, ref a2, false));
                Assert.True(run.output.dataUpdate(2, ref x3, false));
                run.hold.Set();
                // waitFor's result is asserted, with the last line seen as the failure message.
                Assert.True(waitFor(() => run.last == "2B=3", 5), run.last);
                // Input numbers 0 and 9 are refused by dataUpdate, even when forced.
                Assert.False(run.output.dataUpdate(0, ref one, true));
                Assert.False(run.output.dataUpdate(9, ref one, true));
            }
            finally
            {
                run.output.shutdown(true);
            }
        }

        // ${field:format}: C cuts fixed widths (F picks the slice, + keeps the rest), S cuts at
        // the separator before the width (blank/tab, or those in [..]) and F picks the line.
        [Theory]
        [InlineData("abcdefghijklmno", "C12x", "abcdefghijkl")]
        [InlineData("abcdefghijklmno", "C5F3", "klmno")]
        [InlineData("abcdefghijklmno", "C5F2+", "fghijklmno")]
        [InlineData("abcdefghi", "C5F3", "")]
        [InlineData("hello world", "S8", "hello")]
        [InlineData("ab cd efgh", "S4F2", "cd")]
        [InlineData("abcd efgh ijkl", "S4F3", "ijkl")]
        [InlineData("abcd efgh ijkl", "S4F4", "")]
        [InlineData("abcd efgh ijkl", "S4F2+", "efgh ijkl")]
        [InlineData("abc;def,ghi", "S4[,;]F2", "def")]
        [InlineData("abc,def", "S4[,]F3", "")]
        [InlineData("abc", "S4[,]F2", "")]
        public void FormatCutsTheFieldValue(string value, string format, string expected)
        {
            // With abcdefghijklmno, C5F3 slices abcde, fghij, klmno and takes the third; C5F2+
            // takes fghij plus the rest; abcdefghi has only two slices, so F3 gives "". The update
            // is forced so a line is sent and awaited for every case.
            Run run = new Run("OVERLAY:", stream("${I1F01:" + format + "}"), new overlay());
            try
            {
                Assert.True(run.update(1, bag("I1F01 T", value), true));
                Assert.Equal(expected, run.last);
            }
            finally
            {
                run.output.shutdown(true);
            }
        }

        [Fact]
        public void TargetsThatCannotOpenAreRefusedAndSyriTixGetsTheLineForItsCamera()
        {
            streamConfig s = stream("${I1F01}");
            // Each of these is refused by Open and leaves the output closed: a UDP target without
            // //, a UDP target with a host name, an overlay target opened without an overlay, and
            // COM99.
            foreach (string bad in new string[] { "UDP:127.0.0.1:9", "UDP://localhost:9", "OVERLAY:", "COM99" })
            {
                serialConfig c = new serialConfig();
                c.serialPort = bad;
                serialOutput o = new serialOutput(1, c, s);
                Assert.Equal(serialOutput.serialResult.PortUnavailable, o.Open());
                Assert.False(o.isOpen, bad);
            }

            int port = freeTcpPort();
            HttpListener box = new HttpListener();
            box.Prefixes.Add("http://127.0.0.1:" + port + "/");
            box.Start();
            List<string> posts = new List<string>();
            // The server records each request body, then answers after 200 ms; when box.Stop runs
            // in finally, GetContext throws and the catch ends the background thread.
            Thread server = new Thread(delegate ()
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext ctx = box.GetContext();
                        using (StreamReader r = new StreamReader(ctx.Request.InputStream))
                            lock (posts) posts.Add(r.ReadToEnd());
                        Thread.Sleep(200);   // a box that answers slowly, as over a busy network
                        ctx.Response.StatusCode = 200;
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            });
            server.IsBackground = true;
            server.Start();
            try
            {
                s.StreamEndAddCRLF = true;
                // The 3 after the comma becomes the camera value in every post body.
                Run run = new Run("SyriTix://127.0.0.1:" + port + ",3", s, null);
                // A second Open on an output already open returns AlreadyOpen.
                Assert.Equal(serialOutput.serialResult.AlreadyOpen, run.output.Open());
                Assert.True(run.update(1, bag("I1F01 T", "A B&C"), false));
                // STOP while the next line is still being sent: the stop's blank still goes last
                qsrPropertyBag next = bag("I1F01 T", "D");
                Assert.True(run.output.dataUpdate(1, ref next, false));
                // 100 ms lets the post of D begin inside the server's 200 ms delay before shutdown
                // is called.
                Thread.Sleep(100);
                run.output.shutdown(true);
                lock (posts)
                {
                    // Bodies are form-encoded with Uri.EscapeDataString, so the space, the & in A
                    // B&C and the CRLF cannot split the fields; posts[0] is the start line.
                    Assert.Equal("camera=3&text=" + Uri.EscapeDataString("A B&C\r\n"), posts[1]);
                    Assert.Equal(4, posts.Count);   // start, data, next, blank at stop
                    Assert.Equal("camera=3&text=" + Uri.EscapeDataString("D\r\n"), posts[2]);
                    Assert.Equal("camera=3&text=" + Uri.EscapeDataString("\r\n"), posts[3]);
                }
            }
            finally
            {
                box.Stop();
            }
        }

        [Fact]
        public void StreamSettingsOfBothOutputsAreSavedAndLoadedApart()
        {
            // The keys were just removed, so options loads defaults, such as slot 11 set to None
            // with "," after it.
            dvrOptions opts = options(INSTANCE);
            streamConfig one = opts.gx_streamOut1.dataStreamConfig;
            Assert.Equal("None", one.getSrcField(11));
            Assert.Equal(",", one.getAddAfter(11));
            one.StreamStartToken = "$A";
            one.StreamEndAddCRLF = true;
            one.StreamLogEnabled = true;
            one.setAddBefore(3, "<");
            one.setSrcField(3, "${I2F01:S4F2}");
            one.setFieldPad(3, 7);
            one.setFieldWidth(3, 9);
            one.setAddAfter(3, ";");
            opts.gx_streamOut2.dataStreamConfig.StreamEndToken = "#";
            opts.saveREG();

            dvrOptions back = options(INSTANCE);
            one = back.gx_streamOut1.dataStreamConfig;
            streamConfig two = back.gx_streamOut2.dataStreamConfig;
            // The joined string checks nine settings at once; its trailing "|" is output 1's end
            // token, which stays empty.
            Assert.Equal("$A|True|True|<|${I2F01:S4F2}|7|9|;|", one.StreamStartToken + "|" + one.StreamEndAddCRLF + "|" + one.StreamLogEnabled + "|" + one.getAddBefore(3) + "|" + one.getSrcField(3) + "|" + one.getFieldPad(3) + "|" + one.getFieldWidth(3) + "|" + one.getAddAfter(3) + "|" + one.StreamEndToken);
            // Output 2 keeps an empty start token and slot 3 None, so output 1's edits were saved
            // under output 1 only.
            Assert.Equal("|#|None", two.StreamStartToken + "|" + two.StreamEndToken + "|" + two.getSrcField(3));
        }

        [Fact]
        public void OutputTestButtonOpensTheOutputAndSendsInput1sFieldsAndStopBlanksTheLine()
        {
            int outPort;
            using (UdpClient receiver = udpReceiver(out outPort))
            {
                dvrOptions opts = options(INSTANCE);
                opts.gx_serialOut1.serialConfig.serialPort = "UDP://127.0.0.1:" + outPort;
                streamConfig s = opts.gx_streamOut1.dataStreamConfig;
                s.StreamStartToken = "$T,";
                s.StreamEndAddCRLF = true;
                s.setSrcField(0, "${I1F01}/${I3F01}");
                opts.saveREG();

                Thread ui;
                TELNEREXForm form = startForm(INSTANCE, out ui);
                try
                {
                    click(form, "btn_testOut1_Click");
                    // the start's empty line, then TEST's line from input 1's (still empty) bag
                    Assert.Equal("$T,\r\n", receive(receiver));
                    // Between "$T," and CRLF: I1F01 from the empty bag gives "", then the slash,
                    // then NOT AVAILABLE for input 3.
                    Assert.Equal("$T,/NOT AVAILABLE\r\n", receive(receiver));
                    // While the output runs, STOP is enabled and RUN disabled; the buttons are
                    // read on the UI thread.
                    Assert.True(onUi(form, delegate { return field<Button>(form, "btn_stopOutput").Enabled && !field<Button>(form, "btn_runOutput").Enabled; }));
                    // waitFor's result is not checked here; the Assert below reports the raw text
                    // if the box never shows the line.
                    waitFor(() => onUi(form, delegate { return form.sle_out_raw1.Text; }) == "$T,/NOT AVAILABLE\r\n", 10);
                    Assert.Equal("$T,/NOT AVAILABLE\r\n", onUi(form, delegate { return form.sle_out_raw1.Text; }));

                    click(form, "btn_stopOutput_Click");
                    // STOP sends the start token and CRLF with nothing between, then closes the
                    // output.
                    Assert.Equal("$T,\r\n", receive(receiver));
                    waitFor(() => !form.ix_outputs[0].isOpen, 10);
                    Assert.False(form.ix_outputs[0].isOpen);
                }
                finally
                {
                    Assert.True(exitForm(form, ui), "main window did not close");
                }
            }
        }

        /// <summary>
        /// Receive blocks until a datagram arrives on the receiver's port; its bytes are decoded as
        /// UTF-8.
        /// </summary>
        private static string receive(UdpClient receiver)
        {
            IPEndPoint from = null;
            return Encoding.UTF8.GetString(receiver.Receive(ref from));
        }
    }
}
