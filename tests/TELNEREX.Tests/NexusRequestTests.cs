/*
 * Tests the form's NEXUS listener end to end over loopback TCP. start opens the form, enters the
 * address and a free port, runs the OPEN handler and connects a TcpClient whose stream s all the
 * helpers share. send wraps requests in one ServerMessages element, reply reads until a marker and
 * a closing tag after it, and attr takes one quoted attribute value. Replies come back on the
 * socket, but the panel's text is updated from the listener's thread, so text checks go through
 * await, which polls. Dispose closes the client, exits the form, removes the keys and deletes the
 * folders the record-folder test created.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static TELNEREX.Tests.FormHost;

namespace TELNEREX.Tests
{
    /// <summary>
    /// NEXUS requests sent over TCP to the listener started by the form's OPEN handler (called
    /// directly: the licence stays in force). Instance "NexusRequestTest", keys removed afterwards.
    /// </summary>
    public class NexusRequestTests : IDisposable
    {
        private const string INSTANCE = "NexusRequestTest";
        /// <summary>
        /// Flags for reflection on the private fields and handlers.
        /// </summary>
        private const BindingFlags NP = BindingFlags.Instance | BindingFlags.NonPublic;
        private TELNEREXForm form;
        private Thread ui;
        private int port;
        private TcpClient client;
        private NetworkStream s;
        /// <summary>
        /// Unique for each test object, so runs do not share folders; Dispose also deletes the
        /// sibling folder with the -project suffix.
        /// </summary>
        private readonly string tmp = "/tmp/nexusRequestTest-" + Guid.NewGuid().ToString("N");

        // The DVR's side of the shared-memory link (the stand-in library the program loads).
        [DllImport("dngMSTsdk.dll")] private static extern int dngTELNEREX_setDVRIsValid(IntPtr h, int bIsValid);
        /// <summary>
        /// Sets the DVR side's recording, clip and still state through the handle, so the program's
        /// status comes from these values.
        /// </summary>
        [DllImport("dngMSTsdk.dll")] private static extern int dngTELNEREX_setDVRState(IntPtr h, int bRec, int recNo, int recTc, string recFile, double d1, int bClip, int clipNo, string clipFile, double d2, int stillNo, string still);

        public NexusRequestTests() { removeKeys(INSTANCE); }

        public void Dispose()
        {
            // Each step checks for null, because a test can fail before start has set the client
            // or the form.
            if (client != null) client.Close();
            if (form != null) exitForm(form, ui);
            removeKeys(INSTANCE);
            if (Directory.Exists(tmp)) Directory.Delete(tmp, true);
            if (Directory.Exists(tmp + "-project")) Directory.Delete(tmp + "-project", true);
        }

        // The main window as Program starts it; the listener opened on a free loopback port; connected.
        private void start(bool remote)
        {
            port = freeTcpPort();
            form = startForm(INSTANCE, out ui, remote);
            // The address and port are typed into the panel before OPEN, as a user would enter
            // them.
            onUi(form, () => field<TextBox>(form, "sle_nexusIP").Text = "127.0.0.1");
            onUi(form, () => field<TextBox>(form, "sle_nexusCH1port").Text = port.ToString());
            click(form, "btn_nexusOpen_Click");
            connect();
        }

        private void connect()
        {
            client = new TcpClient("127.0.0.1", port);
            s = client.GetStream();
        }

        private bool isChecked(string name) { return onUi(form, () => field<RadioButton>(form, name).Checked); }

        private void send(string requests)
        {
            // ASCII is enough, because every request here is plain ASCII.
            byte[] b = Encoding.ASCII.GetBytes("<ServerMessages>" + requests + "</ServerMessages>");
            s.Write(b, 0, b.Length);
        }

        // Reads (10 s at most) until a whole ServerMessages block holding the marker has arrived; returns that reply.
        private string reply(string marker)
        {
            // t collects all reads, because one read can hold several replies or only part of one.
            string t = "";
            byte[] buf = new byte[65536];
            s.ReadTimeout = 10000;
            int i;
            // The loop ends only when the marker is present and a closing tag follows it.
            while ((i = t.IndexOf(marker)) < 0 || t.IndexOf("</ServerMessages>", i) < 0)
            {
                int n = s.Read(buf, 0, buf.Length);
                Assert.True(n > 0, "connection closed");
                t += Encoding.ASCII.GetString(buf, 0, n);
            }
            // Returns the text from the marker up to, but not including, the closing tag; earlier
            // text in t is dropped.
            return t.Substring(i, t.IndexOf("</ServerMessages>", i) - i);
        }

        private static string attr(string reply, string name)
        {
            // Adding name.Length + 3 skips the leading space, the name, '=' and the opening quote;
            // for "State" (5 characters) the value starts 8 characters after the match.
            int i = reply.IndexOf(" " + name + "=\"") + name.Length + 3;
            return reply.Substring(i, reply.IndexOf('"', i) - i);
        }

        // The listener hands requests to the form from its own thread: wait for the text to show.
        private string await(string name, string expected)
        {
            // waitFor's result is ignored: after the limit of 10 the current text is returned
            // anyway, and the caller's assert reports any mismatch.
            waitFor(() => text(form, name).Contains(expected), 10);
            return text(form, name);
        }

        [Fact]
        public void SeveralRequestsInOneReadSetTheNamesThatRecordAndStopReport()
        {
            start(false);
            // Several requests go in one write, with whitespace between two elements, and each one
            // must still be applied.
            send("<ServerSendROVNameMessage ROV=\"ROV1 (45)\"/><ServerChangeChannelMessage ChannelName=\"SD4\"/> <ServerSendDeviceNameMessage DeviceName=\"Deck 2\"/>"
                + "<ServerSendSurveyTimeMessage SurveyTimeGMT=\"2013/08/07 00:41:19.866\" UTCOffset=\"-00:00:20.0000000\" SurveyTime=\"08/06/2013 18:41:19.866\"/>");

            // no FileName: the saved template, with the date and time of RecordTime (month first), the channel and the ROV
            send("<ServerRecordMessage RecordTime=\"05/30/2024 06:05:42\"/>");
            string r = reply("<ServerRequestReply");
            // The file name is the date as year-month-day, the time without colons, the channel
            // and the ROV name in brackets, then ".ts"; ChannelName repeats the channel.
            Assert.Equal("2024-05-30 060542 - SD4 - [ROV1 (45)].ts|SD4", attr(r, "Filename") + "|" + attr(r, "ChannelName"));
            // a time without ':' is used as it is
            send("<ServerRecordMessage RecordTime=\"20240530\"/>");
            Assert.Equal("20240530 - SD4 - [ROV1 (45)].ts", attr(reply("<ServerRequestReply"), "Filename"));

            send("<ServerStopMessage />");
            // The stop reply reports Offline, and the panel logs the request and sets the error
            // radio.
            Assert.Equal("Offline", attr(reply("<ServerRequestReply"), "State"));
            Assert.Contains("Record Stop Requested", text(form, "mle_nexusEvents"));
            Assert.True(isChecked("rb_error"));

            // The names from the first write are shown exactly as sent; the survey time shown is
            // SurveyTime, not SurveyTimeGMT.
            Assert.Equal("ROV1 (45)|Deck 2|08/06/2013 18:41:19.866", text(form, "sle_rov") + "|" + text(form, "sle_device") + "|" + text(form, "sle_surveyTime"));
        }

        [Fact]
        public void FrameRequestReturnsTheStillWithTheSurveyTimeInTheAskedFormat()
        {
            start(false);
            // Without an ImageFormat attribute the frame comes back as PNG.
            send("<ServerSendSurveyTimeMessage SurveyTime=\"08/06/2013 18:41:19\"/><ServerFrameMessage/>");
            string r = reply("<ServerFrameReply");
            Assert.Equal("PNG", attr(r, "ImageFormat"));
            byte[] png = Convert.FromBase64String(attr(r, "value"));
            using (Bitmap b = new Bitmap(new MemoryStream(png)))
            using (Bitmap still = new Bitmap("nexusStill.jpg"))
            {
                Assert.Equal(still.Size, b.Size);
                // the survey time is written in white across the middle of the black still
                bool lit = false;
                // Scans a 24-pixel band around the vertical middle and stops at the first pixel
                // brighter than 0.5.
                for (int x = 0; x < b.Width && !lit; x++)
                    for (int y = b.Height / 2 - 12; y < b.Height / 2 + 12 && !lit; y++)
                        lit = b.GetPixel(x, y).GetBrightness() > 0.5f;
                Assert.True(lit, "survey time not drawn");
            }

            send("<ServerFrameMessage ImageFormat=\"JPEG\"/>");
            r = reply("<ServerFrameReply");
            Assert.Equal("JPEG", attr(r, "ImageFormat"));
            // Every JPEG stream starts with the byte 0xFF.
            Assert.Equal(0xFF, Convert.FromBase64String(attr(r, "value"))[0]);
        }

        [Fact]
        public void RecordFolderIsCreatedAsSentOrUnderTheRecordOrFixedProjectPath()
        {
            start(false);
            string abs = tmp + "/abs";
            // The stop request is added only to get a reply that carries ProjectPath.
            send("<ServerChangeRecordFolder RecordFolder=\"" + abs + "\"/><ServerStopMessage/>");
            Assert.Equal(abs, attr(reply("<ServerRequestReply"), "ProjectPath"));
            Assert.True(Directory.Exists(abs));
            Assert.Contains("Set [Create]RecordFolder=" + abs, text(form, "mle_nexusEvents"));

            // a relative folder goes under the first two levels of the current record path
            send("<ServerChangeRecordFolder RecordFolder=\"rec\"/><ServerStopMessage/>");
            // Worked: the record path is tmp/abs, whose first two levels are tmp, so "rec" becomes
            // tmp/rec.
            Assert.Equal(tmp + "/rec", attr(reply("<ServerRequestReply"), "ProjectPath"));
            Assert.True(Directory.Exists(tmp + "/rec"));
            // Sending the same folder again sends no stop, so only the event log shows the
            // [Exists] case.
            send("<ServerChangeRecordFolder RecordFolder=\"rec\"/>");
            Assert.Contains("Set [Exists]RecordFolder=" + tmp + "/rec", await("mle_nexusEvents", "[Exists]"));

            // with a fixed project path: under its first two levels, and the replies carry it
            onUi(form, () => field<CheckBox>(form, "cbx_nexus_fixedProjectPath").Checked = true);
            onUi(form, () => field<TextBox>(form, "sle_projectPath").Text = tmp + "-project/day1");
            send("<ServerChangeRecordFolder RecordFolder=\"rec\"/><ServerStopMessage/>");
            Assert.Equal(tmp + "-project/day1", attr(reply("<ServerRequestReply"), "ProjectPath"));
            Assert.True(Directory.Exists(tmp + "-project/rec"), "folder not placed under the fixed project path");

            // An element with no RecordFolder attribute is logged as an empty folder.
            send("<ServerChangeRecordFolder/>");
            Assert.Contains("Set RecordFolder=EMPTY FOLDER SENT", await("mle_nexusEvents", "EMPTY FOLDER SENT"));
        }

        [Fact]
        public void FieldsLayoutAndRegionsAreReadFromTheirNestedElements()
        {
            start(false);
            send("<ServerAvailableFieldsMessage><OverlayField FieldName=\"PN\" RegionType=\"Top\"/><OverlayField FieldName=\"DEPTH\" RegionType=\"Bottom\"/></ServerAvailableFieldsMessage>");
            string layout = "<Overlay Name=\"Dive\" Height=\"10\" Width=\"40\" GUID=\"g-1\" Source=\"SD1\"><Region FieldKey=\"PN\" Top=\"3\"/><Region FieldKey=\"DEPTH\" Top=\"5\"/></Overlay>";
            // The layout is XML inside an attribute, so it is HTML-encoded; DisplayText "1&amp;2"
            // is read back as 1&2.
            send("<ServerSendOverlayMessage Layout=\"" + WebUtility.HtmlEncode(layout) + "\"/>"
                + "<ServerSendRegionsMessage><TServerRegion OverlayKey=\"PN\" DisplayText=\"1&amp;2\"/><TServerRegion OverlayKey=\"DEPTH\" DisplayText=\"30 m\"/></ServerSendRegionsMessage>");

            // The wait is for DEPTH, the last region sent, so all values are in place when it
            // appears.
            string values = await("mle_fieldValues", "DEPTH");
            Assert.Matches(@"PN +Top .*= '1&2'", values);
            Assert.Matches(@"DEPTH +Bottom .*= '30 m'", values);
            Assert.Matches(@"PN +TYPE = Top\r\nDEPTH +TYPE = Bottom", text(form, "mle_availableFields"));
            string lay = text(form, "mle_overlayLayout");
            // YOFF comes from each region's Top; WIDTH and XOFF show 0 when a region does not give
            // them.
            Assert.Matches(@"PN +WIDTH = 0 +XOFF = 0 +YOFF = 3 ", lay);
            Assert.Matches(@"DEPTH +WIDTH = 0 +XOFF = 0 +YOFF = 5 ", lay);
            Assert.Equal("Dive|10|40|g-1|SD1", text(form, "sle_overlayName") + "|" + text(form, "sle_overlayHeight") + "|" + text(form, "sle_overlayWidth") + "|" + text(form, "sle_overlayGUID") + "|" + text(form, "sle_overlaySource"));
        }

        [Fact]
        public void ClientCanReconnectAndCloseShutsTheListenerDownForAReopen()
        {
            start(false);
            string me = client.Client.LocalEndPoint.ToString();
            // The panel shows the client's endpoint as this client sees its own local end.
            Assert.Equal(me, await("sle_nexusConnection", me));
            Assert.True(isChecked("rb_opened"));
            // The file name recorded here is the one the panel shows after the reopen below.
            send("<ServerRecordMessage RecordTime=\"2024/05/30 06:05:42\" FileName=\"SD1.ts\"/>");
            reply("<ServerRequestReply");
            // a read that ends on '<' leaves the client served
            byte[] cut = Encoding.ASCII.GetBytes("<ServerMessages><ServerSendROVNameMessage ROV=\"R\"/><");
            s.Write(cut, 0, cut.Length);
            // Gives the listener time to handle the cut read before the next write.
            Thread.Sleep(300);
            send("<ServerCapabilitiesMessage Version=\"2.0\"/>");
            Assert.Contains("Version=\"2.0\"", reply("<ServerCapabilitiesReply"));

            client.Close();
            // After the client leaves, the listener goes back to waiting for a new one.
            Assert.Equal("Listening...", await("sle_nexusConnection", "Listening..."));
            connect();
            send("<ServerCapabilitiesMessage Version=\"2.1\"/>");
            Assert.Contains("Version=\"2.1\"", reply("<ServerCapabilitiesReply"));

            // A second OPEN click shuts the listener down and turns the button back to OPEN.
            click(form, "btn_nexusOpen_Click");
            Assert.Equal("Shutdown", await("sle_nexusConnection", "Shutdown"));
            Assert.True(isChecked("rb_shutdown"));
            Assert.Equal("OPEN", text(form, "btn_nexusOpen"));
            Assert.Null(field<object>(form, "ix_nexus"));

            // reopened: the panel shows the file being recorded, and a new client is served
            onUi(form, () => field<TextBox>(form, "sle_filename").Text = "");
            click(form, "btn_nexusOpen_Click");
            Assert.Equal("SD1.ts", text(form, "sle_filename"));
            connect();
            send("<ServerCapabilitiesMessage/>");
            // With no Version attribute the reply carries 1.0.0.
            Assert.Contains("Version=\"1.0.0\"", reply("<ServerCapabilitiesReply"));
        }

        [Fact]
        public void InRemoteModeTheDvrStateDecidesTheStatusAndHeartbeatReplies()
        {
            start(true);
            PelnoVo.SyriTixHD.MSTinfo dvr = field<PelnoVo.SyriTixHD.MSTinfo>(form, "m_MSTinfo");
            // The SDK handle lives in a private field; it is passed to the DLL setters that drive
            // the DVR side.
            IntPtr h = (IntPtr)typeof(PelnoVo.SyriTixHD.MSTinfo).GetField("m_hSdk", NP).GetValue(dvr);
            dngTELNEREX_setDVRIsValid(h, 1);

            // heartbeat: the current status, unless the client has a request pending
            PelnoVo.NEXUS.nexus_listener nexus = field<PelnoVo.NEXUS.nexus_listener>(form, "ix_nexus");
            // A separate loopback socket pair lets the heartbeat be sent on a socket the test
            // holds directly.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            using (TcpClient peer = new TcpClient())
            {
                peer.Connect(IPAddress.Loopback, ((IPEndPoint)l.LocalEndpoint).Port);
                using (Socket srv = l.AcceptSocket())
                {
                    Assert.True(nexus.nexusSendHeartbeat(srv));
                    byte[] buf = new byte[4096];
                    string beat = Encoding.ASCII.GetString(buf, 0, peer.GetStream().Read(buf, 0, buf.Length));
                    Assert.Equal("Ready", attr(beat, "State"));
                    // A single unread '<' waiting on the server socket counts as a pending
                    // request: nexusSendHeartbeat returns false and sends nothing, so
                    // peer.Available stays 0.
                    peer.GetStream().WriteByte((byte)'<');
                    Thread.Sleep(100);
                    Assert.False(nexus.nexusSendHeartbeat(srv));
                    Thread.Sleep(100);
                    Assert.Equal(0, peer.Available);
                }
            }
            l.Stop();

            // the record request reaches the DVR, which does not start: Error
            send("<ServerRecordMessage RecordTime=\"2024/05/30 06:05:42\" FileName=\"SD1.ts\"/>");
            // The DVR got the file name and a split duration of 900, but it is not recording, so
            // the state is Error.
            Assert.Equal("Error", attr(reply("<ServerRequestReply"), "State"));
            Assert.Equal("SD1.ts", dvr.szRecFirstFile);
            Assert.Equal(900, dvr.dwRecFileDuration);

            // the DVR records: its file and time are reported
            dngTELNEREX_setDVRState(h, 1, 1, 65, "SD1-001.ts", 0, 0, 0, "", 0, 0, "");
            send("<ServerRecordMessage RecordTime=\"2024/05/30 06:05:42\" FileName=\"SD1.ts\"/>");
            string r = reply("<ServerRequestReply");
            Assert.Equal("Recording|SD1-001.ts|00:01:05", attr(r, "State") + "|" + attr(r, "Filename") + "|" + attr(r, "Duration"));
            Assert.True(isChecked("rb_recording"));

            // the DVR stops on its own while NEXUS still records: the state is bracketed, still shown as recording
            dngTELNEREX_setDVRState(h, 0, 1, 65, "SD1-001.ts", 0, 0, 0, "", 0, 0, "");
            string path = "", disk = "", channel = "", split = "", file = "", duration = "";
            // pcf_status returns the state in brackets while the panel still shows recording.
            Assert.Equal("[Recording]", form.pcf_status(ref path, ref disk, ref channel, ref split, ref file, ref duration));
            Assert.True(isChecked("rb_recording"));
            send("<ServerStopMessage/>");
            // The stop request clears the mismatch, and the state becomes Stopped.
            Assert.Equal("Stopped", attr(reply("<ServerRequestReply"), "State"));
            Assert.True(isChecked("rb_stopped"));
        }
    }
}
