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
    /// The NEXUS gateway of the main window as Program starts it (instance "NexusTest", registry
    /// key removed afterwards). Nothing is licensed under Mono, so the listener is opened as Load
    /// would with a NEXUS licence: through the form's open button handler.
    /// </summary>
    public class NexusTests : IDisposable
    {
        private const string INSTANCE = "NexusTest";

        public NexusTests()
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

        private static object member(Form form, string name)
        {
            return typeof(TELNEREXForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        private static T onUI<T>(Form form, Func<T> f)
        {
            return (T)form.Invoke(f);
        }

        private static void onUI(Form form, string handler)
        {
            MethodInfo m = typeof(TELNEREXForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
            form.Invoke(new MethodInvoker(delegate { m.Invoke(form, new object[] { null, EventArgs.Empty }); }));
        }

        private static void send(NetworkStream s, string request)
        {
            byte[] b = Encoding.ASCII.GetBytes("<ServerMessages>" + request + "</ServerMessages>");
            s.Write(b, 0, b.Length);
        }

        // Reads until a whole ServerMessages block holding the marker has arrived; returns it.
        private static string reply(NetworkStream s, string marker)
        {
            StringBuilder sb = new StringBuilder();
            byte[] buf = new byte[8192];
            DateTime until = DateTime.Now.AddSeconds(10);
            while (DateTime.Now < until)
            {
                string t = sb.ToString();
                int i = t.IndexOf(marker);
                if (i >= 0 && t.IndexOf("</ServerMessages>", i) >= 0)
                    return t.Substring(i);
                if (!s.DataAvailable) { Thread.Sleep(20); continue; }
                sb.Append(Encoding.ASCII.GetString(buf, 0, s.Read(buf, 0, buf.Length)));
            }
            throw new TimeoutException("no " + marker + " in " + sb);
        }

        [Fact]
        public void ListenerOpenedFromTheFormAnswersAndUpdatesThePanel()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();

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
                // the licence check keeps it closed
                Assert.Null(member(form, "ix_nexus"));
                onUI(form, () => ((TextBox)member(form, "sle_nexusIP")).Text = "127.0.0.1");
                onUI(form, () => ((TextBox)member(form, "sle_nexusCH1port")).Text = port.ToString());
                onUI(form, "btn_nexusOpen_Click");

                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    NetworkStream s = client.GetStream();

                    send(s, "<ServerCapabilitiesMessage Version=\"2.1\"/>");
                    string caps = reply(s, "<ServerCapabilitiesReply");
                    Assert.StartsWith("<ServerCapabilitiesReply Version=\"2.1\"", caps);
                    Assert.Contains("<string value=\"InstantFrame\"/>", caps);

                    // No DVR link in local mode: the reply and the panel say Offline.
                    send(s, "<ServerRecordMessage RecordTime=\"2024/05/30 06:05:42\" FileName=\"SD1.ts\"/>");
                    string status = reply(s, "<ServerRequestReply");
                    Assert.Contains("State=\"Offline\"", status);
                    Assert.Contains("Filename=\"SD1.ts\"", status);
                    Assert.Equal("SD1.ts", onUI(form, () => ((TextBox)member(form, "sle_filename")).Text));
                    Assert.True(onUI(form, () => ((RadioButton)member(form, "rb_error")).Checked));
                    Assert.Contains("Record Started : FileName='SD1.ts'", onUI(form, () => ((TextBox)member(form, "mle_nexusEvents")).Text));
                }
            }
            finally
            {
                onUI(form, "exitToolStripMenuItem_Click");
                Assert.True(ui.Join(TimeSpan.FromSeconds(30)), "main window did not close");
            }
        }
    }
}
