using System;
using System.Net.Sockets;
using System.Threading;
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
            using (UdpClient receiver = udpReceiver(out outPort))
            {
                dvrOptions opts = options(INSTANCE);
                opts.gx_serialIn1.serialConfig.serialPort = "TCP://0.0.0.0:" + inPort;
                blockConfig block = opts.gx_blockIn1.dataBlockConfig;
                block.setFieldName(0, "HDG");
                block.setFieldSrcId(0, 2);
                block.setFieldName(1, "float(s3)*2#SPD2");
                block.setFieldSrcId(1, 0);
                opts.gx_serialOut1.serialConfig.serialPort = "UDP://127.0.0.1:" + outPort;
                streamConfig stream = opts.gx_streamOut1.dataStreamConfig;
                stream.StreamStartToken = "$OUT,";
                stream.StreamEndToken = "*";
                stream.StreamEndAddCRLF = true;
                stream.setAddBefore(0, "HDG=");
                stream.setSrcField(0, "I1F01 HDG");
                stream.setAddAfter(0, ";");
                stream.setSrcField(1, "SPD=${I1F02}");
                opts.saveREG();

                Thread ui;
                TELNEREXForm form = startForm(INSTANCE, out ui);
                try
                {
                    Assert.StartsWith("Input 1 [TCP://0.0.0.0:" + inPort, onUi(form, delegate { return form.gb_input1.Text; }));
                    // the field preview from the saved settings
                    Assert.Contains("I1F01 HDG=", text(form, "sle_in_fields1"));

                    click(form, "btn_runOutput_Click");
                    click(form, "btn_run1_Click");
                    Assert.True(form.ix_inputs[0].isOpen);
                    Assert.True(form.ix_outputs[0].isOpen);

                    using (sendTcp(inPort, LINE + "\r\n"))
                    {
                        string expected = "$OUT,HDG=123.4;SPD=2.5*\r\n";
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
                Assert.False(form.ix_inputs[0].isOpen);
                Assert.False(form.ix_outputs[0].isOpen);
            }
        }
    }
}
