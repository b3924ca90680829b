/*
 * Runs serialInput the way the main window does: bytes are injected through a cloned input, read
 * from TCP as client or listener, or drawn on an overlay grid, and each cut block is caught by
 * record() through onBlockAvailable. feed() adds a fixed wait and a shutdown around one injection.
 * The later tests write block and port settings through dvrOptions to the registry and read them
 * back in a fresh instance. The constructor and Dispose both clear that instance's keys, so each
 * test starts from, and leaves, no saved settings.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using static TELNEREX.Tests.FormHost;

namespace TELNEREX.Tests
{
    /// <summary>
    /// Inputs cutting blocks and fields (serialInput), fed by injection (TEST, cloned input), TCP
    /// client/listener, the overlay grid; their configs saved/loaded under instance "InParseTest".
    /// </summary>
    public class InputParsingTests : IDisposable
    {
        private const string INSTANCE = "InParseTest";

        public InputParsingTests() { removeKeys(INSTANCE); }
        public void Dispose() { removeKeys(INSTANCE); }

        /// <summary>
        /// Each of the 12 slots starts unnamed and reads the next source field (slot 0 reads field
        /// 1). Only the slots that field() names show up in the dumps asserted below.
        /// </summary>
        private static blockConfig newBlock()
        {
            blockConfig block = new blockConfig();
            for (int f = 0; f < 12; f++)
            {
                block.setFieldName(f, "");
                block.setFieldSrcId(f, f + 1);
            }
            return block;
        }

        /// <summary>
        /// Slots are numbered from 0 while bag names count from 1, so slot 0 of input 2 is reported
        /// as "I2F01 &lt;name&gt;".
        /// </summary>
        private static void field(blockConfig block, int slot, string name, int src, int offset, int length, bool strip)
        {
            block.setFieldName(slot, name);
            block.setFieldSrcId(slot, src);
            block.setFieldOffset(slot, offset);
            block.setFieldLength(slot, length);
            block.setFieldStripWS(slot, strip);
        }

        // field 1 "V" is the 2nd separated field
        private static blockConfig vBlock(string start)
        {
            // Offset 0 and length 0 take the whole 2nd comma field, so "$A,5,6" gives V=5.
            blockConfig block = newBlock();
            block.BlockStartToken = start;
            field(block, 0, "V", 2, 0, 0, false);
            return block;
        }

        private static serialInput cloneInput(int channel, blockConfig block)
        {
            // With this port name the input reports isInputFilter() and filter number 0, as
            // asserted later. In these tests only injected bytes reach it.
            serialConfig port = new serialConfig();
            port.serialPort = "Filter->INPUT1";
            return new serialInput(channel, port, block, false);
        }

        // "raw|dump" of each block delivered
        private static List<string> record(serialInput input)
        {
            List<string> blocks = new List<string>();
            // The handler runs on the input's worker, so the list is locked here and also when
            // feed() copies it. Only the first len bytes of data belong to the block.
            input.onBlockAvailable += delegate (int ch, qsrPropertyBag props, byte[] data, int len, int seq, string[] frags)
            {
                lock (blocks) blocks.Add(Encoding.ASCII.GetString(data, 0, len) + "|" + props.dump());
            };
            return blocks;
        }

        // as the TEST button injects, with time for the worker to cut every block
        private static List<string> feed(serialInput input, string text)
        {
            List<string> blocks = record(input);
            // Open must succeed before injection is accepted. The 1.5 s sleep is the only wait
            // before shutdown(true), so a slow worker would lose blocks.
            Assert.Equal(serialInput.serialResult.Success, input.Open());
            byte[] data = Encoding.ASCII.GetBytes(text);
            Assert.True(input.injectSerialTestData(data, data.Length));
            Thread.Sleep(1500);
            input.shutdown(true);
            lock (blocks) return new List<string>(blocks);
        }

        [Fact]
        public void StartAndEndTokensCutBlocksAndSeparatedFieldsAreTrimmed()
        {
            // Stripping "$GPX," makes "12" source field 1. Field 2 "abcdef" at offset 1 for 3
            // gives "bcd", and at offset 3 gives "def". Field 3 " x " trimmed is "x", and its
            // first 2 characters are " x".
            blockConfig block = newBlock();
            block.BlockStartToken = "$GPX,";
            block.BlockStripStartToken = true;
            field(block, 0, "A", 1, 0, 0, false);
            field(block, 1, "B", 2, 1, 3, false);   // offset 1, length 3
            field(block, 2, "C", 3, 0, 0, true);    // white space stripped
            field(block, 3, "D", 2, 3, 0, false);   // second slot on source field 2, offset only
            field(block, 4, "E", 3, 0, 2, false);   // length only

            // an empty line and a short line after the data, a foreign block, an unended tail
            List<string> blocks = feed(cloneInput(2, block), "$GPX,12,abcdef, x \r\n\r\n$G\r\n$OTHER,1\r\n$GPX,7,uvwxyz,y\r\n$GPX,9");

            // The raw text ends before CR LF. The empty line, "$G", the "$OTHER" block and the
            // unended "$GPX,9" give no block. The dump follows the bag's insertion order, which
            // here puts D before C.
            Assert.Equal(new[] { "$GPX,12,abcdef, x |I2F01 A=12\r\nI2F02 B=bcd\r\nI2F04 D=def\r\nI2F03 C=x\r\nI2F05 E= x\r\n",
                                 "$GPX,7,uvwxyz,y|I2F01 A=7\r\nI2F02 B=vwx\r\nI2F04 D=xyz\r\nI2F03 C=y\r\nI2F05 E=y\r\n" }, blocks);
        }

        [Fact]
        public void FixedWidthFieldsAndPythonFieldsWithTheirNames()
        {
            blockConfig block = newBlock();
            // Fixed width on "ABCD 5 XYZ": A is columns 0-3 "ABCD", and B is columns 4-6 " 5 "
            // trimmed to "5". s1+s2 joins them to "ABCD5", s0[7:] is "XYZ", and s1 cut at offset 1
            // for 2 is "BC".
            block.FieldUseFixedWidth = true;
            block.BlockUseStartToken = false;
            field(block, 0, "A", 1, 0, 4, false);
            field(block, 1, "B", 2, 4, 3, true);
            field(block, 2, "s1+s2#AB", 0, 0, 0, false);
            field(block, 3, "s0[7:]", 0, 0, 0, false);       // no '#': default name
            field(block, 4, "s1#SUB", 0, 1, 2, false);       // result cut by offset and length
            field(block, 5, "1/0#BAD", 0, 0, 0, false);      // a failing expression gives ""
            field(block, 6, "PAST", 7, 40, 5, false);        // offset beyond the block
            serialInput input = cloneInput(3, block);

            // Before any data the bag already holds each expression slot with an empty value,
            // named by its '#' suffix or "ComputedValue".
            input.setBlockInfo(block);   // the main window's field preview
            Assert.Contains("I3F03 AB=\r\nI3F04 ComputedValue=\r\nI3F05 SUB=", input.getPropertyBag().dump());

            List<string> blocks = feed(input, "ABCD 5 XYZ\r\n");

            Assert.Single(blocks);
            qsrPropertyBag bag = input.getPropertyBag();
            string[] names = { "I3F01 A", "I3F02 B", "I3F03 AB", "I3F04 ComputedValue", "I3F05 SUB", "I3F06 BAD", "I3F07 PAST" };
            // The default "?" makes a missing key fail visibly instead of matching the expected
            // "".
            Assert.Equal(new[] { "ABCD", "5", "ABCD5", "XYZ", "BC", "", "" }, Array.ConvertAll(names, n => bag.query(n, "?")));
        }

        [Fact]
        public void WithoutEndTokenTheBlockIsCutAtTheTimeoutFromTheStartToken()
        {
            // "junk" before the start token is dropped. With no end token, the block "$A,5,6" ends
            // 100 ms after "$A" and V is its 2nd field.
            blockConfig block = vBlock("$A");
            block.BlockEndToken = "";
            block.BlockEndTimeout = 100;

            List<string> blocks = feed(cloneInput(1, block), "junk$A,5,6");

            Assert.Equal(new[] { "$A,5,6|I1F01 V=5\r\n" }, blocks);
        }

        [Fact]
        public void OverlayGridFollowsTheCursorCodesAndFieldsAreScannedByLineAndColumns()
        {
            blockConfig block = newBlock();
            block.SourceType = blockConfig.BLK_SOURCETYPE_OVERLAY;
            block.ovl_width = 20;
            block.ovl_height = 5;
            field(block, 0, "R0", 0, 0, 10, false);   // line 0, columns 0 to 10
            field(block, 1, "R1", 1, 1, 3, false);    // line 1, columns 1 to 3
            serialInput input = cloneInput(4, block);
            List<string> blocks = record(input);
            Assert.Equal(serialInput.serialResult.Success, input.Open());
            try
            {
                // CR LF, ESC [ A (cursor up), CR, BEL with its flag byte (skipped)
                byte[] data = Encoding.ASCII.GetBytes("HELLO\r\nWORLD\u001b[A\rX\u00071Q");
                input.injectSerialTestData(data, data.Length);
                // The worker draws injected bytes on its own thread, so the grid is polled.
                // scanOverlay then reports one block built from the grid.
                Assert.True(waitFor(() => input.getOverlay().fb.extract(0, 0, 19) == "XQLLO", 10));
                input.scanOverlay();
                Assert.Equal("\0\0|I4F01 R0=XQLLO\r\nI4F02 R1=ORL\r\n", blocks[0]);

                // {A17 starts a new overlay: grid cleared, cursor home
                data = Encoding.ASCII.GetBytes("{A17NEW");
                input.injectSerialTestData(data, data.Length);
                Assert.True(waitFor(() => input.getOverlay().fb.extract(0, 0, 19) == "NEW", 10));
                Assert.Equal("", input.getOverlay().fb.extract(1, 0, 19));

                // {C0502 puts the cursor on column 5 of line 2
                data = Encoding.ASCII.GetBytes("{C0502Z");
                input.injectSerialTestData(data, data.Length);
                Assert.True(waitFor(() => input.getOverlay().fb.extract(2, 5, 19) == "Z", 10));
                Assert.Equal("", input.getOverlay().fb.extract(2, 0, 4));
            }
            finally { input.shutdown(true); }
        }

        [Fact]
        public void TcpClientInputIsOpenAndAClonedInputGetsEachSourceLineOnce()
        {
            // Port 0 lets the OS pick a free port, and the input connects to it as a TCP client.
            // record() is attached before Open, so no early block is missed.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            blockConfig block1 = vBlock("$A"), block2 = vBlock("$B");
            serialConfig port1 = new serialConfig();
            port1.serialPort = "TCP://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
            serialInput input1 = new serialInput(1, port1, block1, true);
            serialInput input2 = cloneInput(2, block2);
            serialConfig unknown = new serialConfig();
            unknown.serialPort = "TCP://no-such-host.invalid:4001";
            // An unresolvable host makes Open return PortUnavailable.
            Assert.Equal(serialInput.serialResult.PortUnavailable, new serialInput(3, unknown, vBlock("$C"), true).Open());
            List<string> blocks1 = record(input1);
            List<string> blocks2 = record(input2);
            try
            {
                Assert.Equal(serialInput.serialResult.Success, input1.Open());
                Assert.True(input1.isOpen);
                Assert.Equal(serialInput.serialResult.Success, input2.Open());
                // as RUN on input 2 wires a clone of input 1
                Assert.True(input2.isInputFilter());
                Assert.Equal(0, input2.InputFilterNo());
                // Raw bytes input 1 receives are passed to input 2 as well. Each input keeps only
                // the blocks with its own start token, so the "$A" lines go to input 1 and the
                // "$B" lines to input 2, each exactly once, even when one write holds both.
                input1.onSerialAvailable += new serialInput.DownStreamFilter(input2.injectSerialTestData);

                using (TcpClient peer = server.AcceptTcpClient())
                {
                    foreach (string line in new[] { "$A,1\r\n$B,2\r\n", "$B,3\r\n", "$A,4\r\n" })
                    {
                        byte[] data = Encoding.ASCII.GetBytes(line);
                        peer.GetStream().Write(data, 0, data.Length);
                        Thread.Sleep(300);
                    }
                    Assert.True(waitFor(() => blocks1.Count == 2 && blocks2.Count == 2, 10));
                    // The extra wait lets any duplicate block arrive before the exact list
                    // comparison.
                    Thread.Sleep(500);
                }
                Assert.Equal(new[] { "$A,1|I1F01 V=1\r\n", "$A,4|I1F01 V=4\r\n" }, blocks1);
                Assert.Equal(new[] { "$B,2|I2F01 V=2\r\n", "$B,3|I2F01 V=3\r\n" }, blocks2);
            }
            finally
            {
                input1.shutdown(true);
                input2.shutdown(true);
                server.Stop();
            }
        }

        [Fact]
        public void AnInputFedWithoutEndTokensFlushesItsFullBufferAndGoesOn()
        {
            // The start token "$" matches any line, and the only end is CR LF.
            serialInput input = cloneInput(2, vBlock("$"));
            List<string> blocks = record(input);
            Assert.Equal(serialInput.serialResult.Success, input.Open());
            try
            {
                // as an upstream input hands on its 4096-byte receive buffer
                byte[] chunk = Encoding.ASCII.GetBytes(new string('x', 4096));
                // 700 injections of the first 100 bytes give 70,000 'x' bytes with no token or
                // line end. Each injection must still be accepted, and the block after them must
                // still be cut and give V=8.
                for (int i = 0; i < 700; i++) Assert.True(input.injectSerialTestData(chunk, 100));
                byte[] line = Encoding.ASCII.GetBytes("\r\n$F,8\r\n");
                input.injectSerialTestData(line, line.Length);
                Assert.True(waitFor(() => blocks.Count > 0, 10));
                Assert.Equal("8", input.getPropertyBag().query("I2F01 V", "?"));
            }
            finally { input.shutdown(true); }
        }

        [Fact]
        public void TcpListenerEchoesWhatItReceivesOnlyWhenEchoIsOn()
        {
            foreach (bool echo in new[] { true, false })
            {
                // Each pass takes a new free port and a new input, whose 4th constructor argument
                // is the echo switch.
                int portNo = freeTcpPort();
                serialConfig port = new serialConfig();
                port.serialPort = "TCP://0.0.0.0:" + portNo;
                serialInput input = new serialInput(1, port, newBlock(), echo);
                List<string> blocks = record(input);
                Assert.Equal(serialInput.serialResult.Success, input.Open());
                try
                {
                    using (TcpClient client = sendTcp(portNo, "$E,1\r\n"))
                    {
                        // The echo is read only after the block is cut plus 200 ms. The Available
                        // check avoids a blocking Read when nothing was sent back, which gives n =
                        // 0 and "".
                        Assert.True(waitFor(() => blocks.Count == 1, 10));
                        Thread.Sleep(200);
                        byte[] back = new byte[64];
                        int n = client.Available > 0 ? client.GetStream().Read(back, 0, back.Length) : 0;
                        Assert.Equal(echo ? "$E,1\r\n" : "", Encoding.ASCII.GetString(back, 0, n));
                    }
                }
                finally { input.shutdown(true); }
            }
        }

        [Fact]
        public void InputConfigsAreSavedAndLoadedWithTheirDefaults()
        {
            // The keys were cleared, so the loaded values are defaults: slot 3 reads source field
            // 4.
            dvrOptions opts = options(INSTANCE);
            Assert.Equal(4, opts.gx_blockIn4.dataBlockConfig.getFieldSrcId(3));   // unset slot n: source field n+1

            blockConfig block = opts.gx_blockIn2.dataBlockConfig;
            block.SourceType = blockConfig.BLK_SOURCETYPE_OVERLAY;
            block.ovl_width = 40;
            block.ovl_height = 12;
            // encodeString turns "\esc[" into ESC "[" and "\x03<CR>" into byte 3 followed by CR,
            // which is the form compared after the reload.
            block.BlockStartToken = blockConfig.encodeString("\\esc[");
            block.BlockEndToken = blockConfig.encodeString("\\x03<CR>");
            block.BlockEndTimeout = 250;
            block.BlockUseStartToken = false;
            block.BlockStripStartToken = true;
            block.FieldUseFixedWidth = true;
            field(block, 11, "LAST", 0, 7, 9, true);
            serialConfig port = opts.gx_serialIn2.serialConfig;
            port.serialPort = "TCP://localhost:4001";
            port.sBaudRate = 38400;
            port.sPartity = serialConfig.string2parity("E");
            port.sFlowControl = serialConfig.string2flowControl("Hardware");
            opts.saveREG();

            // A fresh dvrOptions reads only what saveREG stored. SourceType comes back as 2 and
            // the timeout as the double 250. "E" maps to Parity.Even and "Hardware" to
            // Handshake.RequestToSend.
            dvrOptions back = options(INSTANCE);
            blockConfig b = back.gx_blockIn2.dataBlockConfig;
            Assert.Equal(new object[] { 2, 40, 12, "\u001b[", "\u0003\r", 250d, false, true, true },
                         new object[] { b.SourceType, b.ovl_width, b.ovl_height, b.BlockStartToken, b.BlockEndToken, b.BlockEndTimeout, b.BlockUseStartToken, b.BlockStripStartToken, b.FieldUseFixedWidth });
            Assert.Equal(new object[] { "LAST", 0, 7, 9, true },
                         new object[] { b.getFieldName(11), b.getFieldSrcId(11), b.getFieldOffset(11), b.getFieldLength(11), b.getFieldStripWS(11) });
            serialConfig p = back.gx_serialIn2.serialConfig;
            Assert.Equal(new object[] { "TCP://localhost:4001", 38400, System.IO.Ports.Parity.Even, System.IO.Ports.Handshake.RequestToSend },
                         new object[] { p.serialPort, p.sBaudRate, p.sPartity, p.sFlowControl });
        }

        [Fact]
        public void TokenEscapesAreEncodedAndDecodedForTheSetupDialog()
        {
            // The escapes <CR>, <LF>, \x03, \x41 ('A'), \esc, \t, \0 and \\ become one character
            // each. Bad or short hex stays as written.
            Assert.Equal("\r\n\u0003A\u001b\t\0\\", blockConfig.encodeString("<CR><LF>\\x03\\x41\\esc\\t\\0\\\\"));
            Assert.Equal("a\\xZZ\\x4", blockConfig.encodeString("a\\xZZ\\x4"));   // not hex, too short: kept

            // decodeString writes control bytes back as <CR><LF>, \esc, \t or \xNN and doubles a
            // backslash, so encodeString restores the same text. In "a\nb\" the backslashes are
            // literal and stay single.
            Assert.Equal("<CR><LF>\\esc\\t\\x01\\\\", blockConfig.decodeString("\r\n\u001b\t\u0001\\"));
            Assert.Equal("$GP\u0002,*", blockConfig.encodeString(blockConfig.decodeString("$GP\u0002,*")));
            Assert.Equal("a\\nb\\", blockConfig.encodeString(blockConfig.decodeString("a\\nb\\")));   // a literal backslash stays one
        }
    }
}
