/*
 * Drives channels end to end. A TCP input parses a sample line into its property bag, and a UDP
 * output rebuilds a line from that bag. Option values, the in-use backup key and an input template
 * copied through an XML file all survive a round trip through the registry. Each test builds fresh
 * options for the overlay name and never relies on settings stored by another test.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Xunit;
using static TELNEREX.Tests.FormHost;

namespace TELNEREX.Tests
{
    /// <summary>
    /// Inputs, outputs and settings as the main form joins them: the channel configs come from a
    /// dvrOptions of this class's own overlay name ("ChanTest", registry key
    /// Software\PelnoVo\TELNEREX-ChanTest, removed afterwards).
    /// </summary>
    public class ChannelTests : IDisposable
    {
        private const string OVERLAY = "ChanTest";
        private const string LINE = "$GPX,123.4,1.25\r\n";

        /// <summary>
        /// Clearing the keys both before and after each test keeps a failed run from leaving stored
        /// settings that the next test would load.
        /// </summary>
        public ChannelTests() { removeKeys(OVERLAY); }
        public void Dispose() { removeKeys(OVERLAY); }

        // Input 1 on TCP://0.0.0.0:<port>: field 1 is the 2nd comma field, field 2 is computed
        // by Python from the 3rd. Returns the input's bag after one line from a loopback client.
        private static qsrPropertyBag feedInput(dvrOptions opts)
        {
            int port = freeTcpPort();
            opts.gx_serialIn1.serialConfig.serialPort = "TCP://0.0.0.0:" + port;
            blockConfig block = opts.gx_blockIn1.dataBlockConfig;
            block.setFieldName(0, "HDG");
            block.setFieldSrcId(0, 2);
            // Source id 0 marks a computed field: the text before '#' is the expression, s3 is the
            // 3rd separated field, and the text after '#' becomes the field name.
            block.setFieldName(1, "float(s3)*2#SPD2");
            block.setFieldSrcId(1, 0);

            serialInput input = new serialInput(1, opts.gx_serialIn1.serialConfig, block, false);
            ManualResetEvent got = new ManualResetEvent(false);
            qsrPropertyBag bag = null;
            // The handler keeps the bag of the first delivered block and releases the wait. Only
            // one line is sent, so there is no later block to overwrite it.
            input.onBlockAvailable += delegate (int ch, qsrPropertyBag props, byte[] data, int len, int seq, string[] frags)
            {
                bag = props;
                got.Set();
            };
            Assert.Equal(serialInput.serialResult.Success, input.Open());
            try
            {
                // The client stays open until the block arrives, so the connection cannot close
                // before the line is read. The input is shut down in finally even when the wait
                // times out.
                using (sendTcp(port, LINE))
                    Assert.True(got.WaitOne(TimeSpan.FromSeconds(15)), "no block from the input");
            }
            finally
            {
                input.shutdown(true);
            }
            // The bag is still read after the input has shut down; the asserts below rely on its
            // values staying available.
            return bag;
        }

        [Fact]
        public void TcpInputPutsSeparatedAndPythonFieldsInItsBag()
        {
            qsrPropertyBag bag = feedInput(options(OVERLAY));

            Assert.Equal("123.4", bag.query("I1F01 HDG", "", false));
            Assert.Equal("2.5", bag.query("I1F02 SPD2", "", false));
            // the output template lookup: ${I1F02} finds "I1F02 SPD2" by prefix, exact only finds nothing
            Assert.Equal("2.5", bag.query("I1F02", "", true));
            // A query with the last argument false needs the full "I1F02 SPD2" key. True accepts a
            // key that begins with the given text, which is how templates in output fields find
            // their values.
            Assert.Equal("", bag.query("I1F02", "", false));
        }

        [Fact]
        public void UdpOutputSendsTheLineBuiltFromTheInputBag()
        {
            dvrOptions opts = options(OVERLAY);
            qsrPropertyBag bag = feedInput(opts);

            // udpReceiver picks the port and hands it back, and the output is then pointed at it.
            int port;
            using (UdpClient receiver = udpReceiver(out port))
            {
                opts.gx_serialOut1.serialConfig.serialPort = "UDP://127.0.0.1:" + port;
                streamConfig stream = opts.gx_streamOut1.dataStreamConfig;
                stream.StreamStartToken = "$OUT,";
                stream.StreamEndToken = "*";
                stream.StreamEndAddCRLF = true;
                // Output slot 0 sends the named bag value wrapped in "HDG=" and ";". Slot 1 is a
                // template in which ${I1F02} is replaced by prefix lookup. Framed by the start
                // token, the end token and a CR LF, this gives "$OUT,HDG=123.4;SPD=2.5*\r\n".
                stream.setAddBefore(0, "HDG=");
                stream.setSrcField(0, "I1F01 HDG");
                stream.setAddAfter(0, ";");
                stream.setSrcField(1, "SPD=${I1F02}");

                serialOutput output = new serialOutput(1, opts.gx_serialOut1.serialConfig, stream);
                Assert.Equal(serialOutput.serialResult.Success, output.Open());
                try
                {
                    output.dataUpdate(1, ref bag, false);
                    // the worker first sends a forced block of empty fields, then the data
                    string expected = "$OUT,HDG=123.4;SPD=2.5*\r\n";
                    // receiveUntil keeps reading datagrams until one equals the expected line, so
                    // the empty forced block sent first does not fail the test.
                    Assert.Equal(expected, receiveUntil(receiver, last => last == expected, 10));
                }
                finally
                {
                    output.shutdown(true);
                }
            }
        }

        [Fact]
        public void OptionsSavedAreReadBackFromTheRegistry()
        {
            dvrOptions opts = options(OVERLAY);
            opts.startX = 321;
            // 5000000000 is larger than int.MaxValue, so this checks that the long value is stored
            // without being cut to 32 bits.
            opts.gl_powerOnHours = 5000000000L;
            opts.tcpEcho = false;
            opts.nexus_ipPort = "4600";
            opts.gx_serialOut2.serialConfig.sStopBits = System.IO.Ports.StopBits.Two;
            opts.gx_blockIn2.dataBlockConfig.FieldSeparator = "\t";  // blank text: Mono's registry keeps it only as bytes
            opts.saveREG();

            dvrOptions back = options(OVERLAY);
            Assert.Equal(321, back.startX);
            Assert.Equal(5000000000L, back.gl_powerOnHours);
            Assert.False(back.tcpEcho);
            Assert.Equal("4600", back.nexus_ipPort);
            Assert.Equal(System.IO.Ports.StopBits.Two, back.gx_serialOut2.serialConfig.sStopBits);
            Assert.Equal("\t", back.gx_blockIn2.dataBlockConfig.FieldSeparator);
        }

        [Fact]
        public void BackupLeftInUseWinsOverTheMainKeyOnceThenIsCleared()
        {
            dvrOptions opts = options(OVERLAY);
            opts.startX = 1;
            opts.saveREG();
            // The backup is taken while startX is 1, and the main key is then saved with 2.
            // Loading must prefer the backup that is still marked in use.
            opts.saveRegBackup();
            opts.startX = 2;
            opts.saveREG();

            Assert.Equal(1, options(OVERLAY).startX);
            string bak = "Software\\PelnoVo\\TELNEREX-" + OVERLAY + ".BAK";
            // After that one load, the bInUse value is gone from the backup key, so the next load
            // reads the main key again.
            Assert.Null(Registry.CurrentUser.OpenSubKey(bak).GetValue("bInUse"));
        }

        [Fact]
        public void InputTemplateSavedFromOneInputLoadsIntoAnother()
        {
            dvrOptions opts = options(OVERLAY);
            blockConfig block = opts.gx_blockIn1.dataBlockConfig;
            block.FieldSeparator = " ";
            block.BlockEndToken = "\u0003";
            block.setFieldName(0, "HDG");
            block.setFieldSrcId(0, 2);
            block.setFieldName(1, "float(s3)*2#SPD2");
            block.setFieldSrcId(1, 0);
            opts.saveREG();

            // as SerialInputSetup2's "save as" and "use template" buttons do
            string file = Path.Combine(Path.GetTempPath(), "ChanTest_" + Guid.NewGuid().ToString("N") + "_template.msx");
            try
            {
                Assert.True(QSRRegistry.saveRegToXMLfile(file, QSRRegistry.QSR_REGKEY.HKCU, opts.REGISTRY_BASE + "\\DBLOCK-1", true, true, false));
                // Loading from a file that does not exist returns false and must leave DBLOCK-3
                // untouched before the real load runs.
                Assert.False(QSRRegistry.loadRegFromXMLFile(file + ".missing", QSRRegistry.QSR_REGKEY.HKCU, opts.REGISTRY_BASE + "\\DBLOCK-3", false));
                Assert.True(QSRRegistry.loadRegFromXMLFile(file, QSRRegistry.QSR_REGKEY.HKCU, opts.REGISTRY_BASE + "\\DBLOCK-3", false));
            }
            finally
            {
                File.Delete(file);
            }
            // The options object still holds input 3's old values until loadREG re-reads the
            // registry that the XML load wrote into.
            opts.loadREG(false);

            blockConfig three = opts.gx_blockIn3.dataBlockConfig;
            Assert.Equal(" ", three.FieldSeparator);
            Assert.Equal("\u0003", three.BlockEndToken);
            Assert.Equal("HDG", three.getFieldName(0));
            Assert.Equal(2, three.getFieldSrcId(0));
            Assert.Equal("float(s3)*2#SPD2", three.getFieldName(1));
            Assert.Equal(0, three.getFieldSrcId(1));
        }
    }
}
