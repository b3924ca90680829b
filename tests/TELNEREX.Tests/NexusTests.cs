using System;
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
    /// The NEXUS gateway of the main window as Program starts it (instance "NexusTest", registry
    /// key removed afterwards). Nothing is licensed under Mono, so the listener is opened as Load
    /// would with a NEXUS licence: through the form's open button handler.
    /// </summary>
    public class NexusTests : IDisposable
    {
        private const string INSTANCE = "NexusTest";

        public NexusTests() { removeKeys(INSTANCE); }
        public void Dispose() { removeKeys(INSTANCE); }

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
            int port = freeTcpPort();
            Thread ui;
            TELNEREXForm form = startForm(INSTANCE, out ui);
            try
            {
                // the licence check keeps it closed
                Assert.Null(field<object>(form, "ix_nexus"));
                onUi(form, () => field<TextBox>(form, "sle_nexusIP").Text = "127.0.0.1");
                onUi(form, () => field<TextBox>(form, "sle_nexusCH1port").Text = port.ToString());
                click(form, "btn_nexusOpen_Click");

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
                    Assert.Equal("SD1.ts", text(form, "sle_filename"));
                    Assert.True(onUi(form, () => field<RadioButton>(form, "rb_error").Checked));
                    Assert.Contains("Record Started : FileName='SD1.ts'", text(form, "mle_nexusEvents"));
                }
            }
            finally
            {
                Assert.True(exitForm(form, ui), "main window did not close");
            }
        }
    }
}
