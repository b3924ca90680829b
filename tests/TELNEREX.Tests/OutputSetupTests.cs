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
    /// Output 1's SETUP dialog as the main window opens it, with the settings of its own instance
    /// name ("OutSetupTest": registry key Software\PelnoVo\TELNEREX-OutSetupTest, removed
    /// afterwards).
    /// </summary>
    public class OutputSetupTests : IDisposable
    {
        private const string INSTANCE = "OutSetupTest";

        public OutputSetupTests()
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

        // as Program.Main does, on a UI thread of its own
        private static TELNEREXForm startForm(out Thread ui)
        {
            TELNEREXForm form = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            ui = new Thread(delegate ()
            {
                form = new TELNEREXForm(false, INSTANCE);
                form.Shown += delegate { shown.Set(); };
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(shown.WaitOne(TimeSpan.FromSeconds(60)), "main window not shown");
            return form;
        }

        private static bool exitForm(TELNEREXForm form, Thread ui)
        {
            // File > Exit: stops the channels, saves the settings and closes the window
            MethodInfo exit = typeof(TELNEREXForm).GetMethod("exitToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic);
            form.BeginInvoke(new MethodInvoker(delegate { exit.Invoke(form, new object[] { null, EventArgs.Empty }); }));
            return ui.Join(TimeSpan.FromSeconds(30));
        }

        private static T onUi<T>(Form form, Func<T> f)
        {
            return (T)form.Invoke(f);
        }

        // Starts a click on a window's button, without waiting (it may open a modal dialog).
        private static void startClick(Form form, Form dialog, string button)
        {
            form.BeginInvoke(new MethodInvoker(delegate { ((Button)dialog.Controls.Find(button, true)[0]).PerformClick(); }));
        }

        private static Control find(Form form, Form dialog, string name)
        {
            return onUi(form, delegate { return dialog.Controls.Find(name, true)[0]; });
        }

        private static string text(Form form, Form dialog, string name)
        {
            return onUi(form, delegate { return dialog.Controls.Find(name, true)[0].Text; });
        }

        private static T waitForDialog<T>(Form form) where T : Form
        {
            DateTime until = DateTime.Now.AddSeconds(15);
            while (DateTime.Now < until)
            {
                T dialog = onUi(form, delegate
                {
                    foreach (Form f in Application.OpenForms)
                        if (f is T && f.Visible) return (T)f;
                    return null;
                });
                if (dialog != null) return dialog;
                Thread.Sleep(100);
            }
            throw new TimeoutException(typeof(T).Name + " not shown");
        }

        // The main window clears iw_setup when the setup dialog's ShowDialog has returned.
        private static void waitSetupDone(TELNEREXForm form)
        {
            DateTime until = DateTime.Now.AddSeconds(15);
            while (onUi(form, delegate { return form.iw_setup != null; }) && DateTime.Now < until) Thread.Sleep(100);
            Assert.Null(onUi(form, delegate { return form.iw_setup; }));
        }

        [Fact]
        public void OutputSetupSavesTargetAndPickedFieldAndRunSendsThem()
        {
            // Input 1: TCP listener, field 1 "HDG" is the 2nd comma field.
            int inPort = freeTcpPort();
            dvrOptions opts = new dvrOptions(INSTANCE);
            opts.loadREG();
            opts.gx_serialIn1.serialConfig.serialPort = "TCP://0.0.0.0:" + inPort;
            opts.gx_blockIn1.dataBlockConfig.setFieldName(0, "HDG");
            opts.gx_blockIn1.dataBlockConfig.setFieldSrcId(0, 2);
            opts.saveREG();

            using (UdpClient receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int outPort = ((IPEndPoint)receiver.Client.LocalEndPoint).Port;
                receiver.Client.ReceiveTimeout = 5000;
                string target = "UDP://127.0.0.1:" + outPort;
                string title = "Output 1 [" + target + ":9600-8-N-1]";

                Thread ui;
                bool closed = false;
                TELNEREXForm form = startForm(out ui);
                try
                {
                    startClick(form, form, "btn_outputSetup");
                    SerialOutputSetup2 setup = waitForDialog<SerialOutputSetup2>(form);
                    onUi(form, delegate
                    {
                        find(form, setup, "ddlb_serialPort").Text = target;
                        find(form, setup, "sle_streamEnd").Text = "<CR><LF>";
                        return 0;
                    });

                    // slot 1's "..." opens the field chooser: pick input 1's field 1
                    startClick(form, setup, "btn_srcField1");
                    sourceFieldChooser chooser = waitForDialog<sourceFieldChooser>(form);
                    TextBox output = (TextBox)find(form, chooser, "sle_output");
                    // its timer clears the prompt text one second after it opens
                    DateTime until = DateTime.Now.AddSeconds(10);
                    while (onUi(form, delegate { return output.Text; }) != "" && DateTime.Now < until) Thread.Sleep(100);
                    onUi(form, delegate
                    {
                        ListBox fields = (ListBox)chooser.Controls.Find("lb_inputFields", true)[0];
                        fields.SelectedIndex = fields.Items.IndexOf("I1F01 HDG");
                        ((Button)chooser.Controls.Find("btn_add", true)[0]).PerformClick();
                        return 0;
                    });
                    startClick(form, chooser, "btn_apply");
                    until = DateTime.Now.AddSeconds(10);
                    while (text(form, setup, "sle_srcField1") == "" && DateTime.Now < until) Thread.Sleep(100);
                    Assert.Equal("${I1F01 HDG}", text(form, setup, "sle_srcField1"));

                    startClick(form, setup, "btn_apply");
                    Assert.Equal(title, onUi(form, delegate { return form.gb_output1.Text; }));
                    startClick(form, setup, "btn_close");
                    waitSetupDone(form);
                }
                finally
                {
                    closed = exitForm(form, ui);
                }
                Assert.True(closed, "main window did not close");

                // after a restart: the title, and the dialog opens with the saved values
                form = startForm(out ui);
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
                    Assert.True(onUi(form, delegate { return form.ix_outputs[0].isOpen && form.ix_inputs[0].isOpen; }), "output 1 or input 1 not running");
                    using (TcpClient client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, inPort);
                        byte[] line = Encoding.ASCII.GetBytes("$GPX,123.4,1.25\r\n");
                        client.GetStream().Write(line, 0, line.Length);

                        // the first line is the forced empty one sent when the output opens
                        string expected = "123.4\r\n";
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
                }
                finally
                {
                    closed = exitForm(form, ui);
                }
                Assert.True(closed, "main window did not close");
            }
        }
    }
}
