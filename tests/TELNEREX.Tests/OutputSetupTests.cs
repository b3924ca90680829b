/*
 * Drives output 1's setup dialog on a running main window: the test types a UDP target and a
 * stream end, picks input 1's field through the field chooser, applies and closes, then restarts
 * the window from the saved settings. The reopened dialog must show the saved values, and running
 * input 1 and output 1 must turn a TCP line into a UDP datagram carrying the picked field. The
 * instance keys are cleared before and after each test.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static TELNEREX.Tests.FormHost;

namespace TELNEREX.Tests
{
    /// <summary>
    /// Output 1's SETUP dialog as the main window opens it, with the settings of its own instance
    /// name ("OutSetupTest": registry key Software\PelnoVo\TELNEREX-OutSetupTest, removed
    /// afterwards).
    /// </summary>
    public class OutputSetupTests : IDisposable
    {
        private const string INSTANCE = "OutSetupTest";

        public OutputSetupTests() { removeKeys(INSTANCE); }
        public void Dispose() { removeKeys(INSTANCE); }

        /// <summary>
        /// The dialog's Text is read through onUi, on the window's UI thread that owns its
        /// controls.
        /// </summary>
        private static string text(Form form, Form dialog, string name)
        {
            return onUi(form, delegate { return find<Control>(dialog, name).Text; });
        }

        // The main window clears iw_setup when the setup dialog's ShowDialog has returned.
        private static void waitSetupDone(TELNEREXForm form)
        {
            // Waits for iw_setup to be cleared, then asserts it, so a timeout fails here rather
            // than in a later step.
            waitFor(() => onUi(form, delegate { return form.iw_setup == null; }));
            Assert.Null(onUi(form, delegate { return form.iw_setup; }));
        }

        [Fact]
        public void OutputSetupSavesTargetAndPickedFieldAndRunSendsThem()
        {
            // Input 1: TCP listener, field 1 "HDG" is the 2nd comma field.
            int inPort = freeTcpPort();
            dvrOptions opts = options(INSTANCE);
            opts.gx_serialIn1.serialConfig.serialPort = "TCP://0.0.0.0:" + inPort;
            opts.gx_blockIn1.dataBlockConfig.setFieldName(0, "HDG");
            opts.gx_blockIn1.dataBlockConfig.setFieldSrcId(0, 2);
            opts.saveREG();

            int outPort;
            using (UdpClient receiver = udpReceiver(out outPort))
            {
                string target = "UDP://127.0.0.1:" + outPort;
                // The group box title is the target followed by ":9600-8-N-1", which this test
                // never changes.
                string title = "Output 1 [" + target + ":9600-8-N-1]";

                Thread ui;
                bool closed = false;
                TELNEREXForm form = startForm(INSTANCE, out ui);
                try
                {
                    startClick(form, form, "btn_outputSetup");
                    SerialOutputSetup2 setup = waitForDialog<SerialOutputSetup2>(form);
                    onUi(form, delegate
                    {
                        find<Control>(setup, "ddlb_serialPort").Text = target;
                        // The end token is typed as <CR><LF>; the final datagram "123.4\r\n" shows
                        // it is sent as CR LF.
                        find<Control>(setup, "sle_streamEnd").Text = "<CR><LF>";
                        return 0;
                    });

                    // slot 1's "..." opens the field chooser: pick input 1's field 1
                    startClick(form, setup, "btn_srcField1");
                    sourceFieldChooser chooser = waitForDialog<sourceFieldChooser>(form);
                    TextBox output = onUi(form, delegate { return find<TextBox>(chooser, "sle_output"); });
                    // its timer clears the prompt text one second after it opens
                    waitFor(() => onUi(form, delegate { return output.Text; }) == "", 10);
                    onUi(form, delegate
                    {
                        ListBox fields = find<ListBox>(chooser, "lb_inputFields");
                        // The chooser lists input 1's field 1 as I1F01 HDG, the name set in the
                        // options above.
                        fields.SelectedIndex = fields.Items.IndexOf("I1F01 HDG");
                        find<Button>(chooser, "btn_add").PerformClick();
                        return 0;
                    });
                    startClick(form, chooser, "btn_apply");
                    // The chooser's apply is only started, so the test waits until slot 1's box is
                    // filled before checking it.
                    waitFor(() => text(form, setup, "sle_srcField1") != "", 10);
                    Assert.Equal("${I1F01 HDG}", text(form, setup, "sle_srcField1"));

                    startClick(form, setup, "btn_apply");
                    // Apply alone updates the main window's title, before the dialog is closed.
                    Assert.Equal(title, onUi(form, delegate { return form.gb_output1.Text; }));
                    startClick(form, setup, "btn_close");
                    waitSetupDone(form);
                }
                finally
                {
                    closed = exitForm(form, ui);
                }
                // The close is asserted outside finally, so a failed close is reported without
                // hiding an earlier failure.
                Assert.True(closed, "main window did not close");

                // after a restart: the title, and the dialog opens with the saved values
                form = startForm(INSTANCE, out ui);
                try
                {
                    Assert.Equal(title, onUi(form, delegate { return form.gb_output1.Text; }));
                    startClick(form, form, "btn_outputSetup");
                    SerialOutputSetup2 setup = waitForDialog<SerialOutputSetup2>(form);
                    Assert.Equal(target, text(form, setup, "ddlb_serialPort"));
                    Assert.Equal("${I1F01 HDG}", text(form, setup, "sle_srcField1"));
                    Assert.Equal("<CR><LF>", text(form, setup, "sle_streamEnd"));
                    startClick(form, setup, "btn_close");
                    waitSetupDone(form);

                    // RUN on output 1 with input 1 running
                    startClick(form, form, "btn_runOutput");
                    startClick(form, form, "btn_run1");
                    // Both output 1 and input 1 must be open before any data is sent to the input.
                    Assert.True(onUi(form, delegate { return form.ix_outputs[0].isOpen && form.ix_inputs[0].isOpen; }), "output 1 or input 1 not running");
                    // In "$GPX,123.4,1.25" the comma fields are $GPX, 123.4 and 1.25, so source id
                    // 2 picks 123.4.
                    using (sendTcp(inPort, "$GPX,123.4,1.25\r\n"))
                    {
                        // the first line is the forced empty one sent when the output opens
                        string expected = "123.4\r\n";
                        // receiveUntil reads datagrams until the predicate matches the last one,
                        // with a limit of 15; its result is then compared with the expected line.
                        Assert.Equal(expected, receiveUntil(receiver, last => last == expected, 15));
                    }
                }
                finally
                {
                    closed = exitForm(form, ui);
                }
                // As above, the close is checked after finally so it cannot mask a failure inside
                // the try.
                Assert.True(closed, "main window did not close");
            }
        }
    }
}
