using System;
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
    /// The main window as Program starts it, on its own UI thread, with the settings of its own
    /// instance name ("FormTest": registry key Software\PelnoVo\TELNEREX-FormTest, removed
    /// afterwards).
    /// </summary>
    public class MainFormTests : IDisposable
    {
        private const string INSTANCE = "FormTest";
        private const string LINE = "$GPX,123.4,1.25";

        public MainFormTests()
        {
            removeKeys();
        }

        public void Dispose()
        {
            removeKeys();
        }

        private static void removeKeys()
        {
            Registry.CurrentUser.DeleteSubKeyTree("Software\\PelnoVo\\TELNEREX-" + INSTANCE, false);
            Registry.CurrentUser.DeleteSubKeyTree("Software\\PelnoVo\\TELNEREX-" + INSTANCE + ".BAK", false);
        }

        private static int freeTcpPort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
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

        private static string text(Form form, string box)
        {
            TextBox tb = (TextBox)typeof(TELNEREXForm).GetField(box, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
            return (string)form.Invoke(new Func<string>(delegate { return tb.Text; }));
        }

        [Fact]
        public void InputRunFromTheMainWindowShowsTheBlockAndReachesTheRunningOutput()
        {
            // Input 1: TCP listener, field 1 the 2nd comma field, field 2 Python on the 3rd.
            // Output 1: UDP to a loopback socket, built from input 1's fields.
            int inPort = freeTcpPort();
            using (UdpClient receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int outPort = ((IPEndPoint)receiver.Client.LocalEndPoint).Port;
                receiver.Client.ReceiveTimeout = 5000;

                dvrOptions opts = new dvrOptions(INSTANCE);
                opts.loadREG();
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

                // as Program.Main does, on a UI thread of its own
                TELNEREXForm form = null;
                ManualResetEvent shown = new ManualResetEvent(false);
                Thread ui = new Thread(delegate ()
                {
                    form = new TELNEREXForm(false, INSTANCE);
                    form.Shown += delegate { shown.Set(); };
                    Application.Run(form);
                });
                ui.SetApartmentState(ApartmentState.STA);
                ui.IsBackground = true;
                ui.Start();
                Assert.True(shown.WaitOne(TimeSpan.FromSeconds(60)), "main window not shown");
                try
                {
                    Assert.StartsWith("Input 1 [TCP://0.0.0.0:" + inPort, (string)form.Invoke(new Func<string>(delegate { return form.gb_input1.Text; })));
                    // the field preview from the saved settings
                    Assert.Contains("I1F01 HDG=", text(form, "sle_in_fields1"));

                    click(form, "btn_runOutput_Click");
                    click(form, "btn_run1_Click");
                    Assert.True(form.ix_inputs[0].isOpen);
                    Assert.True(form.ix_outputs[0].isOpen);

                    using (TcpClient client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, inPort);
                        byte[] line = Encoding.ASCII.GetBytes(LINE + "\r\n");
                        client.GetStream().Write(line, 0, line.Length);

                        string expected = "$OUT,HDG=123.4;SPD=2.5*\r\n";
                        string last = "";
                        DateTime until = DateTime.Now.AddSeconds(15);
                        while (last != expected && DateTime.Now < until)
                        {
                            IPEndPoint from = null;
                            try { last = Encoding.UTF8.GetString(receiver.Receive(ref from)); }
                            catch (SocketException) { }
                        }
                        Assert.Equal(expected, last);
                    }

                    Assert.Contains(LINE, text(form, "sle_in_raw1"));
                    string fields = text(form, "sle_in_fields1");
                    Assert.Contains("I1F01 HDG=123.4", fields);
                    Assert.Contains("I1F02 SPD2=2.5", fields);
                    Assert.Contains("HDG=123.4;SPD=2.5", text(form, "sle_out_raw1"));
                }
                finally
                {
                    // File > Exit: stops the channels, saves the settings and closes the window
                    click(form, "exitToolStripMenuItem_Click");
                    Assert.True(ui.Join(TimeSpan.FromSeconds(30)), "main window did not close");
                }
                Assert.False(form.ix_inputs[0].isOpen);
                Assert.False(form.ix_outputs[0].isOpen);
            }
        }
    }
}
