/*
 * Answers requests from the listener, which arrive on another thread. Each public pcf_ method
 * checks InvokeRequired; off the UI thread it passes its private twin to Invoke and returns true
 * whatever the twin returns, and on the UI thread it returns the twin's result directly. The
 * private handlers update the summary controls, drive the DVR through m_MSTinfo (sync from shared
 * memory, change fields, sync back, send messages) and, for capability and frame requests, write
 * XML replies straight onto the client's NetworkStream. btn_nexusOpen_Click starts and stops the
 * listener. pcf_status and pcf_updateNexusStatus report recording and connection state, and the
 * three m_nexus_b flags carry recording state between handlers.
 */
using System;
using System.IO;
using System.Windows.Forms;


using System.Net.Sockets;


namespace TELNEREX {
    // Delegates //////////////////////////////////////////////////////
    // functions working in the other thread have to be passed back like
    // this to avoid cross-thread invocation exception messages
    //
    // Those cheezy single 'invoke' functions that are passed back
    // are just so I don't have to change any other code!
    //
    // ugly I know!!!
    //
    // the long and messy way would be to break apart all the invoking
    // changes going on!  THREAD IN/OUT FORM

    public partial class TELNEREXForm : Form {
        /// <summary>
        /// Empties the event log on the events tab.
        /// </summary>
        private void btn_nexusEventsClear_Click(object sender, EventArgs e) {
            clearNexusMessage();
        }

        /// <summary>
        /// Formats a count of seconds as hours, minutes and seconds, each at least two digits. For
        /// 3725, hours = 1, temp = 125, minutes = 2 and seconds = 5, giving "01:02:05". Hours above
        /// 99 print all their digits.
        /// </summary>
        private String tc2string(int tc) {
            String ls_return = "";
            int li_hours = tc / (60 * 60);
            int li_mins;
            int li_secs;

            int temp = tc - (li_hours * 60 * 60);


            li_mins = temp / 60;
            li_secs = temp - (li_mins * 60);

            ls_return = li_hours.ToString("00") + ":" + li_mins.ToString("00") + ":" + li_secs.ToString("00");
            return (ls_return);
        }

        private void btn_nexusOpen_Click(object sender, EventArgs e) {
            // Any button text other than "CLOSE" counts as closed, so the first click opens.
            if (btn_nexusOpen.Text != "CLOSE") {
                btn_nexusOpen.Text = "CLOSE";
                addNexusMessage("Opening NEXUS listener");


                // Address and port are passed as the raw text in the boxes.
                ix_nexus = new PelnoVo.NEXUS.nexus_listener(sle_nexusIP.Text, sle_nexusCH1port.Text);
                ix_nexus.ix_main = this;

                // Each message name maps to a callback on the listener, and the names must match
                // the request element names clients send. All of them are registered before
                // nexusStart, so the listener has every worker in place before it begins.
                ix_nexus.addWorker("ServerCapabilitiesMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerCapabilitiesMessage));
                ix_nexus.addWorker("ServerRecordMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerRecordMessage));
                ix_nexus.addWorker("ServerStopMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerStopMessage));
                ix_nexus.addWorker("ServerFrameMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerFrameMessage));
                ix_nexus.addWorker("ServerSendSurveyTimeMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerSendSurveyTimeMessage));
                ix_nexus.addWorker("ServerSendROVNameMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerSendROVNameMessage));
                ix_nexus.addWorker("ServerChangeChannelMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerChangeChannelMessage));
                ix_nexus.addWorker("ServerSendDeviceNameMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerSendDeviceNameMessage));
                ix_nexus.addWorker("ServerChangeRecordFolder", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerChangeRecordFolder));
                ix_nexus.addWorker("ServerAvailableFieldsMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerAvailableFieldsMessage));
                ix_nexus.addWorker("ServerSendOverlayMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerSendOverlayMessage));
                ix_nexus.addWorker("ServerOverlaySendCompleteMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerOverlaySendCompleteMessage));
                ix_nexus.addWorker("ServerChangeOverlayMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerChangeOverlayMessage));
                ix_nexus.addWorker("ServerClearOverlayMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerClearOverlayMessage));
                ix_nexus.addWorker("ServerDeleteOverlayMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerDeleteOverlayMessage));
                ix_nexus.addWorker("ServerSendRegionsMessage", new PelnoVo.NEXUS.NexusStreamCallback(ix_nexus.nexusRequestHandler_ServerSendRegionsMessage));


                ix_nexus.nexusStart();

                // Update display
                if (m_MSTinfo != null) {
                    sle_path.Text = m_MSTinfo.szRecPath;
                    sle_filename.Text = m_MSTinfo.szRecFilename;
                    // The record timecode is treated as whole seconds. The file timecode is a
                    // double and is cut to whole seconds by the cast on the next line.
                    sle_duration.Text = tc2string(m_MSTinfo.dwRecTimecode);
                    sle_fileDuration.Text = tc2string((int)m_MSTinfo.dRecFileTimecode);
                    sle_fileSplit.Text = m_MSTinfo.dwRecFileDuration.ToString();
                    // Free space is taken for the path just shown in the summary.
                    sle_disk.Text = cf_getDiskSpace(sle_path.Text);
                    sle_template.Text = m_MSTinfo.szRecTemplate;
                }

                // Brings the summary tab to the front so the filled values are visible.
                tabControl1.SelectedTab = tabPage_summary;
            }
            else {
                // The close branch shuts the listener down and drops the reference. A shutdown
                // state reported later through cf_updateNexusStatus also resets the button and the
                // reference.
                btn_nexusOpen.Text = "OPEN";
                addNexusMessage("Closing NEXUS listener");
                ix_nexus.shutdown();
                ix_nexus = null;
            }
        }

        /// <summary>
        /// Formats the free space available to the caller on the volume holding the path, using
        /// decimal units. A null or empty path, and any failed lookup, give "0GB".
        /// </summary>
        private String cf_getDiskSpace(String as_path) {
            String diskSpace = as_path;
            if (String.IsNullOrEmpty(as_path)) {
                return ("0GB");
            }
            else {
                // It should be values in BYTES (not sectors!) because we aren't handling >  2TB volumes here
                UInt64 FreeBytesAvailable = 0;             // bytes available to the caller
                UInt64 TotalNumberOfBytes = 0;             // bytes on the disk
                UInt64 TotalNumberOfFreeBytes = 0;         // free bytes on the disk
                // Divisor for decimal megabytes (10^6), not binary mebibytes.
                UInt64 MBbytesFactor = 1000000;

                if (GetDiskFreeSpaceEx(
                                        as_path,
                                        out FreeBytesAvailable,
                                        out TotalNumberOfBytes,
                                        out TotalNumberOfFreeBytes
                    )) {

                    // For example, 523,000,000 free bytes become 523, which is under 1000 and is
                    // shown as "523MB".
                    FreeBytesAvailable /= MBbytesFactor;

                    if (FreeBytesAvailable < 1000) {
                        return (FreeBytesAvailable.ToString() + "MB");
                    }
                    else {
                        // Keeps tenths of a gigabyte. 47,300,000,000 bytes gives 47300, then 473,
                        // shown as 47.3 with the "GiB" suffix. Exactly 1000 MB gives 10, which
                        // prints as "1" because double.ToString drops a zero fraction; it uses the
                        // current culture's decimal separator.
                        FreeBytesAvailable /= 100;
                        if (FreeBytesAvailable < 10000) {
                            return ((FreeBytesAvailable / 10.0).ToString() + "GiB");
                        }
                        else {
                            // From ten thousand tenths upward, tenths of a terabyte:
                            // 2,500,000,000,000 bytes gives 2500000, then 25000, then 25, shown as
                            // "2.5TB".
                            FreeBytesAvailable /= 1000;
                            return ((FreeBytesAvailable / 10.0).ToString() + "TB");
                        }
                    }
                }
                else {
                    return ("0GB");
                }
            }
        }

        //
        public String pcf_status(
            ref String as_path,
            ref String as_disk,
            ref String as_channelName,
            ref String as_recFileSplit,
            ref String as_recordFilename,
            ref String as_recordDuration
            ) {

            // Synced first so the state tests and returned fields below reflect the DVR as it is
            // now.
            m_MSTinfo.syncDVRFromSHM();

            String ls_state = "Idle";

            // The DVR's own record or clip state wins and gives "Recording". A valid DVR that is
            // not recording falls back to the listener flags: "[Recording]" in brackets marks
            // recording known only from those flags, then "Stopped", "Error" or "Ready". An
            // invalid DVR gives "Offline".
            if (m_MSTinfo.bRecState || m_MSTinfo.bClipState) ls_state = "Recording";
            else if (m_MSTinfo.bIsDvrValid) {

                // DVR is valid!
                if (m_nexus_bRecording) ls_state = "[Recording]";
                else if (m_nexus_bStopped) ls_state = "Stopped";
                else if (m_nexus_bError) ls_state = "Error";
                else ls_state = "Ready";
            }
            else ls_state = "Offline";



            // all the return variables
            if (ix_options.nexus_fixProjectPath) as_path = ix_options.nexus_projectPathOverride;
            else as_path = m_MSTinfo.szRecPath;
            // The path comes from the fixed override when that option is on, otherwise from the
            // DVR. Disk space is measured on whichever path was chosen.
            as_disk = cf_getDiskSpace(as_path);
            as_channelName = sle_channel.Text;
            as_recordFilename = m_MSTinfo.szRecFilename;
            as_recordDuration = tc2string(m_MSTinfo.dwRecTimecode);
            // The file split duration is returned as its plain number text.
            as_recFileSplit = m_MSTinfo.dwRecFileDuration.ToString();



            // All ref outputs are set before marshaling, so the caller receives them on either
            // path; cf_status only pushes them into the controls and returns the state.
            if (this.InvokeRequired) {
                return ((String)this.Invoke(new cf_statusDelegate(cf_status), new object[] { ls_state, as_path, as_disk, as_channelName, as_recFileSplit, as_recordFilename, as_recordDuration }));
            }
            else return (cf_status(ls_state, as_path, as_disk, as_channelName, as_recFileSplit, as_recordFilename, as_recordDuration));
        }

        private String cf_status(
            String as_state,
            String as_path,
            String as_disk,
            String as_channelName,
            String as_recFileSplit,
            String as_recordFilename,
            String as_recordDuration
            ) {

            // Copies the values pcf_status gathered into the summary boxes; the template still
            // comes from m_MSTinfo.
            sle_path.Text = as_path;
            sle_disk.Text = as_disk;
            sle_filename.Text = as_recordFilename;
            sle_duration.Text = as_recordDuration;
            sle_fileSplit.Text = as_recFileSplit;
            sle_status.Text = as_state;
            sle_template.Text = m_MSTinfo.szRecTemplate;


            m_MSTinfo.syncDVRFromSHM();

            // Both recording strings select the recording button, and "Idle" shows ready like
            // "Ready". "Offline", and any string not listed, reaches the final branch and selects
            // the error button.
            if ((as_state == "Recording") || (as_state == "[Recording]")) {
                rb_error.Checked = false;
                rb_stopped.Checked = false;
                rb_ready.Checked = false;
                rb_recording.Checked = true;
            }
            else if (as_state == "Stopped") {
                rb_error.Checked = false;
                rb_recording.Checked = false;
                rb_ready.Checked = true;
                rb_stopped.Checked = true;
            }
            else if (as_state == "Ready") {
                rb_error.Checked = false;
                rb_stopped.Checked = false;
                rb_recording.Checked = false;
                rb_ready.Checked = true;
            }
            else if (as_state == "Idle") {
                rb_error.Checked = false;
                rb_stopped.Checked = false;
                rb_recording.Checked = false;
                rb_ready.Checked = true;
            }
            else {
                rb_stopped.Checked = false;
                rb_recording.Checked = false;
                rb_ready.Checked = false;
                rb_error.Checked = true;
            }

            // The state is returned unchanged, so pcf_status callers get the same string on either
            // thread.
            return (as_state);
        }

        //
        public Boolean pcf_updateNexusStatus(int NEXUS_CONNECT_state, String as_endPoint) {
            // Called from the listener's thread, so UI work is marshaled; the Boolean comes back
            // from cf_updateNexusStatus either way.
            if (this.InvokeRequired) {
                return ((Boolean)this.Invoke(new cf_updateNexusStatusDelegate(cf_updateNexusStatus), new object[] { NEXUS_CONNECT_state, as_endPoint }));
            }
            else return (cf_updateNexusStatus(NEXUS_CONNECT_state, as_endPoint));
        }

        private Boolean cf_updateNexusStatus(int NEXUS_CONNECT_state, String as_endPoint) {
            // Codes: 1 listening, 2 opened with the endpoint shown, 3 closed with the endpoint
            // still shown, and 0 shutdown. Any other code changes nothing, but true is still
            // returned.
            switch (NEXUS_CONNECT_state) {
                case 1: // listening
                    rb_listening.Checked = true;
                    sle_nexusConnection.Text = "Listening...";
                    break;
                case 2: // opened
                    rb_opened.Checked = true;
                    sle_nexusConnection.Text = as_endPoint;
                    break;
                case 3: // closed
                    rb_closed.Checked = true;
                    sle_nexusConnection.Text = as_endPoint;
                    break;
                case 0: // shutdown
                    rb_shutdown.Checked = true;
                    sle_nexusConnection.Text = "Shutdown";
                    btn_nexusOpen.Text = "OPEN";
                    // Dropping the reference makes the next button click build a fresh listener
                    // rather than reuse the stopped one.
                    ix_nexus = null;

                    break;

            }

            return (true);
        }

        // NEXUS Responses from PI work class
        public Boolean pcf_nexusRequestHandler_ServerCapabilitiesMessage(
                PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
                PelnoVo.NEXUS.nexusServerRequest lx_request,
                NetworkStream lx_stream) {

            if (this.InvokeRequired) {
                this.Invoke(new df_nexusRequestHandler_ServerCapabilitiesMessage(nexusRequestHandler_ServerCapabilitiesMessage), new object[] { lx_listenerHandle, lx_request, lx_stream });
                return (true);
            }
            else return (nexusRequestHandler_ServerCapabilitiesMessage(lx_listenerHandle, lx_request, lx_stream));

        }
        private Boolean nexusRequestHandler_ServerCapabilitiesMessage(
            PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
            PelnoVo.NEXUS.nexusServerRequest lx_request,
            NetworkStream lx_stream) {

            // Logs to the console with millisecond time stamps only; the event list is not touched
            // here.
            Console.WriteLine("{0} NEXUS ServerCaps Exectued", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));

            // The reply echoes the Version attribute the client sent, or "1.0.0" when it is
            // missing.
            String ls_version = lx_request.get("Version", "1.0.0");

             // The reply is a fixed capability list built as one string; only the Version
             // attribute varies from request to request.
             String ls_reply =
                "<ServerMessages>" +
                "<ServerCapabilitiesReply Version=\"" + ls_version + "\" DVRProduct=\"PelnoVo DVR\" DVRVersion=\"1.6.35\">" +
                "<ServerStrings object-name=\"Capabilities\">" +
                "<string value=\"Stop\"/> " +
                "<string value=\"Record\"/> " +
                "<string value=\"Status\"/>" +
                "<string value=\"InstantFrame\"/>" +
                "<string value=\"RecordFolder\"/>" +
                "<string value=\"ChangeChannel\"/>" +
                "<string value=\"ReceiveROV\"/>" +
                "<string value=\"ReceiveDeviceName\"/>" +
                "<string value=\"ReceiveSurveyTime\"/>" +
                "<string value=\"ReceiveOverlayRegions\"/>" +
                "<string value=\"ReceiveOverlay\"/>" +
                "<string value=\"ChangeOverlay\"/>" +
                "<string value=\"ReceiveOverlayRegions\"/>" +
                "</ServerStrings> " +
                "</ServerCapabilitiesReply> " +
                "</ServerMessages>";

             // ASCII encoding turns any non-ASCII character in the echoed version into '?'.
             Byte[] replyBytes = System.Text.Encoding.ASCII.GetBytes(ls_reply);
            try {
                // Only the XML text is written to the stream; this code puts no header bytes in
                // front of it.
                lx_stream.Write(replyBytes, 0, (Int32)replyBytes.Length);
            }
            catch (Exception ex) {
                Console.WriteLine("{0} NEXUS Worker : nexusRequestHandler_ServerCapabilitiesMessage ERR = {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), ex.Message);
                return (false);
            }

            return (true);
        }



         // NEXUS Responses from PI work class
        public Boolean pcf_nexusRequestHandler_Still(
                PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
                PelnoVo.NEXUS.nexusServerRequest lx_request,
                Boolean bReturnInline,
                NetworkStream lx_stream) {

            // When marshaled, the result of the inner handler, including a false on an image
            // failure, is dropped and true is returned.
            if (this.InvokeRequired) {
                this.Invoke(new df_nexusRequestHandler_Still(nexusRequestHandler_Still), new object[] { lx_listenerHandle, lx_request, bReturnInline, lx_stream });
                return (true);
            }
            else return (nexusRequestHandler_Still(lx_listenerHandle, lx_request, bReturnInline, lx_stream));

        }
        private Boolean nexusRequestHandler_Still(
            PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
            PelnoVo.NEXUS.nexusServerRequest lx_request,
            Boolean bReturnInline,
            NetworkStream lx_stream) {
            // Sre request method ASYNC or NON ASYNC
            Boolean lb_getInline = true;


            // STILL FORMAT
            //0x00 0x11 0x01 0x4E "<ServerMessages><ServerStillMessage ImageFormat=\"PNG or JPEG\"/> </ServerMessages>"
            if (!bReturnInline) {
                /*
                <ServerMessages>
                   <ServerStillMessage ImageFormat="PNG or JPEG" SaveToFile="Boolean" Filename="String"/>
                </ServerMessages>
                */

                addNexusMessage("STILL " + sle_stillFilename.Text + " TAKEN");


                // Issue Still Command (we don't change the path as it's been set previously)
                m_MSTinfo.syncDVRFromSHM();
                // The still goes into the folder currently shown in sle_path. sle_stillFilename
                // serves as both template and name, and the file number is raised so each still
                // gets the next number.
                m_MSTinfo.szStillPath = sle_path.Text;
                m_MSTinfo.szStillTemplate = sle_stillFilename.Text;
                m_MSTinfo.szStillFilename = sle_stillFilename.Text;
                m_MSTinfo.iStillFileNo++;
                // The changed fields are written to shared memory before the messages are sent, so
                // the still message that comes last sees the new path, name and number.
                m_MSTinfo.syncDVRToSHM(16384);
                m_MSTinfo.sendDvrMessage(1, 0, 1);
                m_MSTinfo.sendDvrMessage(1, (int)MSTshm.GlobalMsgs.WRITESTILLTODISK, 1);

                // This mode sends nothing back on the stream.
                return (true);
            }
            else {

                /*
                 <ServerMessages>
                    <ServerFrameReply State="Unsupported" ImageFormat="PNG or JPEG">
                        <ServerStrings object-name="EncodedImages">
                            <string value="Base64 Encoded Image String"/>
                        </ServerStrings>
                    </ServerFrameReply>
                 </ServerMessages>

                 */
                String ls_image = "";
                String ls_reply;
                Byte[] replyBytes;
                System.Drawing.Image li_img = null;

                // if we want from channel
                if (lb_getInline) {
                    // Defaults to "SD1". A non-empty source list overrides it with its first
                    // comma-separated entry, so "HD1,SD2" gives "HD1".
                    String ls_channel = "SD1";
                    //Get list of channels
                    try {
                        if (m_MSTinfo.szSourceList != "") {
                            string[] ls_channels = m_MSTinfo.szSourceList.Split(',');
                            if (ls_channels.Length > 0) ls_channel = ls_channels[0];
                        }
                    }
                    catch {
                    }


                    // get the same image that's displayed on the screen
                    li_img = m_MSTinfo.getDVRstill(ls_channel, 0, 0, "JPG");

                    // Only the outcome of the grab is logged; a null image leads to the fallback
                    // below.
                    if (li_img == null) Console.WriteLine("{0} nexusRequestHandler_Still : getDVRstill({1}) == NULL", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), ls_channel);
                    else Console.WriteLine("{0} nexusRequestHandler_Still : getDVRstill({1}) == OK", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), ls_channel);
                }


                // Without a grabbed frame, the reply uses "nexusStill.jpg" from the working
                // directory, with the survey time drawn centered in white on top.
                if (((!lb_getInline) || (li_img == null))) {
                    try {
                        // fallback then
                        Byte[] bytes = System.IO.File.ReadAllBytes("nexusStill.jpg");
                        // The stream is left open because a GDI+ image loaded from a stream needs
                        // that stream for the image's whole lifetime.
                        System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes);
                        li_img = System.Drawing.Image.FromStream(stream);
                        System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(li_img);

                        // The text rectangle covers the whole image, and with center alignment on
                        // both axes the survey time lands in the middle.
                        System.Drawing.RectangleF ly_rec = new System.Drawing.RectangleF(0.0f, 0.0f, li_img.Width, li_img.Height);

                        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                        graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                        System.Drawing.StringFormat ly_format = new System.Drawing.StringFormat();
                        ly_format.Alignment = System.Drawing.StringAlignment.Center;
                        ly_format.LineAlignment = System.Drawing.StringAlignment.Center;

                        graphics.DrawString(sle_surveyTime.Text, new System.Drawing.Font("Tahoma", 24), System.Drawing.Brushes.White, ly_rec, ly_format);

                        graphics.Flush();
                    }
                    catch {
                        // A missing or unreadable fallback file produces a reply whose image value
                        // is the text "ERROR", carrying the current status as State, and the
                        // handler returns false.
                        ls_reply =
                            "<ServerMessages>" +
                            "<ServerFrameReply State=\"" + sle_status.Text + "\" ImageFormat=\"PNG\"> " +
                            "<ServerStrings object-name=\"EncodedImages\">" +
                            "<string value=\"ERROR\"/> " +
                            "</ServerStrings> </ServerFrameReply> </ServerMessages>";

                        replyBytes = System.Text.Encoding.ASCII.GetBytes(ls_reply);
                        try {
                            lx_stream.Write(replyBytes, 0, (Int32)replyBytes.Length);
                        }
                        catch (Exception ex) {
                            Console.WriteLine("{0} nexusRequestHandler_Still : ResponseWrite Len={1} Failed E={2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), replyBytes.Length, ex.Message);
                        }

                        return (false);
                    }
                }



                /*
                 <ServerMessages>
                    <ServerFrameReply State="Unsupported" ImageFormat="PNG or JPEG">
	                    <ServerStrings object-name="EncodedImages">
		                    <string value="Base64 Encoded Image String"/>
	                    </ServerStrings>
                    </ServerFrameReply>
                 </ServerMessages>
                 
                 */

                Boolean lb_imgFormatPNG = true;
                // Only "JPEG", in any case, selects JPEG. A missing attribute, "PNG", "JPG" or
                // anything else gives PNG.
                if (lx_request.get("ImageFormat", "PNG").ToUpper() == "JPEG") {
                    lb_imgFormatPNG = false;
                }

                using (MemoryStream lx_memArray = new MemoryStream()) {
                    // The image is re-encoded in the requested format whatever format it was
                    // grabbed or loaded in, and is disposed as soon as the bytes exist.
                    if (lb_imgFormatPNG) li_img.Save(lx_memArray, System.Drawing.Imaging.ImageFormat.Png); else li_img.Save(lx_memArray, System.Drawing.Imaging.ImageFormat.Jpeg);
                    li_img.Dispose();
                    li_img = null;

                    replyBytes = lx_memArray.ToArray();
                    // Base64 turns the encoded image into plain text so it can sit inside the
                    // value attribute.
                    ls_image = System.Convert.ToBase64String(replyBytes);
                }


                // The two replies differ only in the ImageFormat attribute; State is taken from
                // the status box.
                if (lb_imgFormatPNG) {
                    ls_reply =
                        "<ServerMessages>" +
                        "<ServerFrameReply State=\"" + sle_status.Text + "\" ImageFormat=\"PNG\"> " +
                        "<ServerStrings object-name=\"EncodedImages\">" +
                        "<string value=\"" + ls_image + "\"/> " +
                        "</ServerStrings> </ServerFrameReply> </ServerMessages>";
                }
                else {
                    ls_reply =
                        "<ServerMessages>" +
                        "<ServerFrameReply State=\"" + sle_status.Text + "\" ImageFormat=\"JPEG\"> " +
                        "<ServerStrings object-name=\"EncodedImages\">" +
                        "<string value=\"" + ls_image + "\"/> " +
                        "</ServerStrings> </ServerFrameReply> </ServerMessages>";
                }



                // Base64 and the fixed markup are pure ASCII, so this encoding loses nothing. A
                // failed write is only logged, and the method still returns true.
                replyBytes = System.Text.Encoding.ASCII.GetBytes(ls_reply);
                try {
                    lx_stream.Write(replyBytes, 0, (Int32)replyBytes.Length);
                }
                catch (Exception ex) {
                    Console.WriteLine("{0} nexusRequestHandler_Still : ResponseWrite Len={1} Failed E={2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), replyBytes.Length, ex.Message);
                }
            }


            return (true);
        }



        // 
        public Boolean pcf_nexusRequestHandler_Record(
            PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
            PelnoVo.NEXUS.nexusServerRequest lx_request,
            NetworkStream lx_stream) {

            if (this.InvokeRequired) {
                this.Invoke(new df_nexusRequestHandler_Record(nexusRequestHandler_Record), new object[] { lx_listenerHandle, lx_request, lx_stream });
                return (true);
            }
            else return (nexusRequestHandler_Record(lx_listenerHandle, lx_request, lx_stream));
        }

        private Boolean nexusRequestHandler_Record(
            PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
            PelnoVo.NEXUS.nexusServerRequest lx_request,
            NetworkStream lx_stream) {


            // The display shows recording with zero duration before the DVR has confirmed
            // anything.
            rb_recording.Checked = true;
            sle_duration.Text = tc2string(0);

            // RECORD FORMAT
            //0x00 0x11 0x01 0x40 "<ServerMessages><ServerRecordMessage RecordTime=\"01/20/2016 14:12:38\" FileName=\"SD1.ts\" /> </ServerMessages>"
            /*
             
                <ServerMessages>
	                <ServerRecordMessage RecordTime="01/20/2016 14:12:38" FileName="SD1.ts"/>
                </ServerMessages>
            */
            /*
                Note: The filename, whether generated or transmitted from the NEXUS client, should always have a "ts" extension.

                * If a file name is not included with the client-provided file name, the system will automatically generate a file name using the date, time and channel name. 
                * Such as, a file might be automatically named something like "2013_08_06_145413_SD1.ts" 
                * Note: Files will record in TRANSPORT STREAM format.
             */

            String ls_time = lx_request.get("RecordTime", "N/A");
            // Missing attributes come back as "N/A", which the checks below treat like empty text.
            String ls_requestedFileName = lx_request.get("FileName", "N/A");
            String ls_ROV = sle_rov.Text;

 
            // setup channel name!
            String ls_chann = sle_channel.Text;

            String ls_extension = ".ts";
            // "N/A" or an empty ROV adds nothing to the name; otherwise " - [" + ROV + "]" is
            // appended, so "ROV1 (45)" becomes " - [ROV1 (45)]".
            if ((ls_ROV == "N/A") || (ls_ROV == "")) ls_ROV = "";
            else ls_ROV = " - [" + ls_ROV + "]";


            // The channel gets the same treatment with a " - " prefix, so "SD1" becomes " - SD1".
            if ((ls_chann == "N/A") || (ls_chann == "")) ls_chann = "";
            else ls_chann = " - " + ls_chann;

            // The time is made usable in a file name: colons are removed and slashes become
            // dashes.
            String safeTime = ls_time.Replace(":", "");
            safeTime = safeTime.Replace("/", "-");

            String ls_year = "";
            String ls_mon = "";
            String ls_day = "";
            String ls_hr = "";
            String ls_min = "";
            String ls_sec = "";

            // Expects month/day/year, a space, then hour:minute:second. Any missing piece throws,
            // and the exception is swallowed. The year is assigned last, so a non-empty year means
            // every part was read.
            if (ls_time.Contains(":")) {
                try {
                    String[] layear = ls_time.Split(' ');
                    String[] lastime = layear[0].Split('/');
                    String[] liatime = layear[1].Split(':');
                    ls_mon = lastime[0];
                    ls_day = lastime[1];
                    ls_hr = liatime[0];
                    ls_min = liatime[1];
                    ls_sec = liatime[2];
                    ls_year = lastime[2];
                }
                catch {
                }
            }


            // The base name is the configured record template plus ".ts"; a file name sent by the
            // client replaces it.
            String ls_tempName = ix_options.recordTemplate+ ls_extension;
            String ls_requestedName = ls_tempName;
            if ((ls_requestedFileName != "N/A") && (ls_requestedFileName != "")) ls_requestedName = ls_requestedFileName;

            // When the time could not be parsed, both the template and the client's name are set
            // aside. The name becomes the cleaned time, then the channel and ROV parts, then
            // ".ts".
            if (ls_year == "") {
                // use act time
                ls_requestedName = safeTime + ls_chann + ls_ROV + ls_extension;
            }
            else {
                // The plain and ":Z2" placeholders both receive the parsed text exactly as sent;
                // no padding is added here. Replacing "${mon}" first does not touch "${mon:Z2}",
                // because that token has ':' where "${mon}" has '}'.
                ls_requestedName = ls_requestedName.Replace("${year}", ls_year);
                ls_requestedName = ls_requestedName.Replace("${mon}", ls_mon);
                ls_requestedName = ls_requestedName.Replace("${mon:Z2}", ls_mon);
                ls_requestedName = ls_requestedName.Replace("${day}", ls_day);
                ls_requestedName = ls_requestedName.Replace("${day:Z2}", ls_day);
                ls_requestedName = ls_requestedName.Replace("${hr}", ls_hr);
                ls_requestedName = ls_requestedName.Replace("${hr:Z2}", ls_hr);
                ls_requestedName = ls_requestedName.Replace("${min}", ls_min);
                ls_requestedName = ls_requestedName.Replace("${min:Z2}", ls_min);
                ls_requestedName = ls_requestedName.Replace("${sec}", ls_sec);
                ls_requestedName = ls_requestedName.Replace("${sec:Z2}", ls_sec);

                // Channel and ROV go in with their " - " prefixes, or as nothing when they were
                // empty or "N/A".
                ls_requestedName = ls_requestedName.Replace("${channel}", ls_chann);
                ls_requestedName = ls_requestedName.Replace("${rov}", ls_ROV);
            }


            // The stored template keeps its date placeholders but has the channel and ROV filled
            // in.
            if (ls_tempName.Contains("${channel}")) ls_tempName = ls_tempName.Replace("${channel}", ls_chann);
             if (ls_tempName.Contains("${rov}")) ls_tempName = ls_tempName.Replace("${rov}", ls_ROV);

            // update filename box
            sle_filename.Text = ls_requestedName;

            addNexusMessage("Record Started : FileName='" + ls_requestedName + "' Time='" + ls_time + "'");

            // Issue Record Start Command (we don't change the path as it's been set previously)
            m_MSTinfo.syncDVRFromSHM();
            // The chosen name becomes both the first file and the current file, and the template
            // saved with it is ls_tempName.
            m_MSTinfo.szRecFirstFile = ls_requestedName;
            m_MSTinfo.szRecFilename = ls_requestedName;
            m_MSTinfo.szRecTemplate = ls_tempName;
            m_MSTinfo.dwRecFileDuration = 900; // 15 minutes

            // The new names and split length are written to shared memory before the record toggle
            // is sent, so the DVR starts with them.
            m_MSTinfo.syncDVRToSHM(16384);
            m_MSTinfo.sendDvrMessage(1, 0, 1);
            m_MSTinfo.sendDvrMessage(1, (int)MSTshm.GlobalMsgs.TOGGLE_RECORDSTATE, 1);



            // The DVR is read back right away. If bRecState is not yet set, the request counts as
            // failed: the error flag is set and false is returned.
            m_MSTinfo.syncDVRFromSHM();
            if (m_MSTinfo.bRecState) {
                m_nexus_bStopped = false;
                m_nexus_bError = false;
                m_nexus_bRecording = true;
                return (true);
            }
            else {
                m_nexus_bStopped = false;
                m_nexus_bRecording = false;
                m_nexus_bError = true;
                return (false);
            }
        }

        // 
        public Boolean pcf_nexusRequestHandler_Stop(
                PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
                PelnoVo.NEXUS.nexusServerRequest lx_request,
                NetworkStream lx_stream) {

            if (this.InvokeRequired) {
                this.Invoke(new df_nexusRequestHandler_Stop(nexusRequestHandler_Stop), new object[] { lx_listenerHandle, lx_request, lx_stream });
                return (true);
            }
            else return (nexusRequestHandler_Stop(lx_listenerHandle, lx_request, lx_stream));
        }
        private Boolean nexusRequestHandler_Stop(
            PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
            PelnoVo.NEXUS.nexusServerRequest lx_request,
            NetworkStream lx_stream) {


            // STOP FORMAT
            // 0x00 0x11 0x01 0x1A  == "<ServerMessages><ServerStopMessage /> </ServerMessages>"
            /*
                <ServerMessages>
                    <ServerStopMessage/>
                </ServerMessages>
             */

            rb_ready.Checked = true;

            // Unlike Record, no sync is done and nothing is read back. The toggle is sent with 0
            // as its last argument, the flags are set to stopped, and true is always returned.
            addNexusMessage("Record Stop Requested");

            // Issue Record Stop Command
            m_MSTinfo.sendDvrMessage(1, (int)MSTshm.GlobalMsgs.TOGGLE_RECORDSTATE, 0);
            m_nexus_bError = false;
            m_nexus_bRecording = false;
            m_nexus_bStopped = true;
            return (true);

        }

        // 
        public Boolean pcf_nexusRequestHandler_SetSurveyTime(
                PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
                PelnoVo.NEXUS.nexusServerRequest lx_request,
                NetworkStream lx_stream) {

            if (this.InvokeRequired) {
                this.Invoke(new df_nexusRequestHandler_SetSurveyTime(nexusRequestHandler_SetSurveyTime), new object[] { lx_listenerHandle, lx_request, lx_stream });
                return (true);
            }
            else return (nexusRequestHandler_SetSurveyTime(lx_listenerHandle, lx_request, lx_stream));
        }

        private Boolean nexusRequestHandler_SetSurveyTime(
            PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
            PelnoVo.NEXUS.nexusServerRequest lx_request,
            NetworkStream lx_stream) {

            // SURVEY FORMAT
            //0x00 0x11 0x01 0x59 "<ServerMessages><ServerSetSurveyTimeMessage SurveyTimeGMT=\"2007/12/01 22:58:57.583\" UTCOffset=\"0.00:00:00.0000000\" SurveyTime=\"01/04/2016 00:52:58\"/> </ServerMessages>"
            /*
                <ServerMessages>
                  <ServerSetSurveyTimeMessage SurveyTimeGMT="2013/08/07 00:41:19.866" UTCOffset="-00:00:20.0000000" SurveyTime="08/06/2013 18:41:19.866"/>
                </ServerMessages>

             */

            String ls_time1 = lx_request.get("SurveyTimeGMT", "N/A");
            String ls_time2 = lx_request.get("UTCOffset", "N/A");
            String ls_time3 = lx_request.get("SurveyTime", "N/A");

            // Only the local SurveyTime text is kept, exactly as sent, or "N/A" when it is
            // missing. The fallback still image draws this text.
            sle_surveyTime.Text = ls_time3;


            return (true);
        }

        // 
        public Boolean pcf_nexusRequestHandler_SetROV(
                PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
                PelnoVo.NEXUS.nexusServerRequest lx_request,
                NetworkStream lx_stream) {

            if (this.InvokeRequired) {
                this.Invoke(new df_nexusRequestHandler_SetROV(nexusRequestHandler_SetROV), new object[] { lx_listenerHandle, lx_request, lx_stream });
                return (true);
            }
            else return (nexusRequestHandler_SetROV(lx_listenerHandle, lx_request, lx_stream));
        }


        private Boolean nexusRequestHandler_SetROV(
            PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
            PelnoVo.NEXUS.nexusServerRequest lx_request,
            NetworkStream lx_stream) {

            // ROV FORMAT
            // 0x00 0x11 0x01 0x56 "<ServerMessages>  <ServerROVMessage ROV=\"ROV1 (45)\"/> </ServerMessages>"
            /*
                <ServerMessages>
                  <ServerROVMessage ROV="ROV1 (45)"/>
                </ServerMessages>

             */

            String ls_rov = lx_request.get("ROV", "N/A");
            // Record puts this text into generated file names; "N/A" from a missing attribute
            // leaves the ROV out.
            sle_rov.Text = ls_rov;

            addNexusMessage("Set ROV=" + ls_rov);

            return (true);
        }

        // 
        public Boolean pcf_nexusRequestHandler_SetChannelName(
                PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
                PelnoVo.NEXUS.nexusServerRequest lx_request,
                NetworkStream lx_stream) {

            if (this.InvokeRequired) {
                this.Invoke(new df_nexusRequestHandler_SetChannelName(nexusRequestHandler_SetChannelName), new object[] { lx_listenerHandle, lx_request, lx_stream });
                return (true);
            }
            else return (nexusRequestHandler_SetChannelName(lx_listenerHandle, lx_request, lx_stream));
        }

        private Boolean nexusRequestHandler_SetChannelName(
            PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
            PelnoVo.NEXUS.nexusServerRequest lx_request,
            NetworkStream lx_stream) {

            // CHANNELNAME FORMAT
            // 0x00 0x11 0x01 0x5D  "<ServerMessages>    <ServerChannelNameMessage ChannelName=\"SD4\"/>  </ServerMessages>"]
            /*
                <ServerMessages> 
                    <ServerChannelNameMessage ChannelName="SD4"/>
                </ServerMessages>

             */

            String ls_chann = lx_request.get("ChannelName", "N/A");
            // Record uses this text in file names, and pcf_status returns it as the channel name.
            sle_channel.Text = ls_chann;

            addNexusMessage("Set ChannelName=" + ls_chann);

            return (true);
        }
        // 
        public Boolean pcf_nexusRequestHandler_SetDeviceName(
                PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
                PelnoVo.NEXUS.nexusServerRequest lx_request,
                NetworkStream lx_stream) {

            if (this.InvokeRequired) {
                this.Invoke(new df_nexusRequestHandler_SetDeviceName(nexusRequestHandler_SetDeviceName), new object[] { lx_listenerHandle, lx_request, lx_stream });
                return (true);
            }
            else return (nexusRequestHandler_SetDeviceName(lx_listenerHandle, lx_request, lx_stream));
        }


        private Boolean nexusRequestHandler_SetDeviceName(
            PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
            PelnoVo.NEXUS.nexusServerRequest lx_request,
            NetworkStream lx_stream) {
            // DEVICENAME FORMAT
            // 0x00 0x11 0x01 0x12  "<ServerMessages>  <ServerDeviceNameMessage DeviceName=\"Deck 2\"/> </ServerMessages>"]
            /*
                <ServerMessages>
                    <ServerDeviceNameMessage DeviceName="Deck 2"/>
                </ServerMessages>

             */

            String ls_device = lx_request.get("DeviceName", "N/A");
            // Shown and logged only.
            sle_device.Text = ls_device;

            addNexusMessage("Set DeviceName=" + ls_device);

            return (true);


        }

        // 
        public Boolean pcf_nexusRequestHandler_SetRecordFolder(
                PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
                PelnoVo.NEXUS.nexusServerRequest lx_request,
                NetworkStream lx_stream) {

            if (this.InvokeRequired) {
                this.Invoke(new df_nexusRequestHandler_SetRecordFolder(nexusRequestHandler_SetRecordFolder), new object[] { lx_listenerHandle, lx_request, lx_stream });
                return (true);
            }
            else return (nexusRequestHandler_SetRecordFolder(lx_listenerHandle, lx_request, lx_stream));
        }

        private Boolean nexusRequestHandler_SetRecordFolder(
            PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
            PelnoVo.NEXUS.nexusServerRequest lx_request,
            NetworkStream lx_stream) {
            // RECORDFOLDER FORMAT
            // 0x00 0x11 0x01 0x88  "<ServerMessages><ServerChangeRecordFolder RecordFolder=""</ServerMessages>"]
            /*

             
                 <ServerMessages>
	                    <ServerChangeRecordFolder RecordFolder="e:\vtr"/>
                </ServerMessages>
             */

            // FROM NEXUS:  If NEXUS Projects is enabled by default, the recording folder will change the drive from where NEXUS is currently recording.
            // For example, if the new record folder path is E:\VTR, NEXUS will automatically change drives on record to the new location, E:\VTR.

            String ls_path = lx_request.get("RecordFolder", "N/A");

            // lb_portIncomingPath means the path is relative and must be joined onto the current
            // record root. lb_portExistingPathColomSEP means a separator must follow the drive
            // colon when joining.
            Boolean lb_portIncomingPath = false;
            Boolean lb_portExistingPathColomSEP = false;
            if (ls_path != "N/A") {

                // A path of two characters or fewer, such as "E:", is treated as relative. The
                // separator flag stays false, so with a root of "D:\vtr", "x" becomes "D:x".
                if (ls_path.Length > 2) {
                    // A path is absolute when it starts "//" or "\\" or has ':' at index 1, as in
                    // "E:\vtr".
                    if (ls_path.StartsWith("//") || ls_path.StartsWith(@"\\") || ls_path[1] == ':') lb_portIncomingPath = false;
                    else {
                        lb_portIncomingPath = true;
                        if ((ls_path[0] == '\\') || (ls_path[0] == '/')) lb_portExistingPathColomSEP = false;
                        else lb_portExistingPathColomSEP = true;
                    }
                }
                else lb_portIncomingPath = true;



                // Synced so szRecPath is current before it is used as the root.
                m_MSTinfo.syncDVRFromSHM();
                if (lb_portIncomingPath) {
                    // The root is the DVR record path, or the fixed project path when that option
                    // is on. An empty override is first set from the DVR path, and that value
                    // stays in ix_options.
                    String ls_port = m_MSTinfo.szRecPath;

                    // auto adjust folder
                    if (ix_options.nexus_fixProjectPath) {                        
                        if (ix_options.nexus_projectPathOverride == "") {
                            ix_options.nexus_projectPathOverride = m_MSTinfo.szRecPath;
                        }
                        ls_port = ix_options.nexus_projectPathOverride;
                    }

                    // A root shorter than three characters leaves the relative path as it was
                    // sent.
                    if (ls_port.Length > 2) {
                        // Only the drive of the root is kept. With root "D:\projects\a", "vtr"
                        // becomes "D:\vtr", and "\vtr" also becomes "D:\vtr".
                        if (ls_port[1] == ':') ls_path = ls_port[0] + (lb_portExistingPathColomSEP ? ":\\" : ":") + ls_path;
                        else {
                            // Try PATH separator first (used by Windows, so looking for a drive before)
                            int pos = ls_port.IndexOf('\\', 2);
                            // Without a drive, the first two segments of the root are kept.
                            // "\\srv\share\rec" finds '\' at index 5 and then 11, giving
                            // "\\srv\share\vtr". If there is no second separator, the whole root
                            // is used.
                            if (pos < 0) {
                                // now try Unix
                                pos = ls_port.IndexOf('/', 2);
                                // No separator after index 1 in either style leaves the path as
                                // sent.
                                if (pos < 0) {
                                    // no Driveletter, no Path, all kind of messed up?
                                    // do nothing ... simply /<ls_path> do nothing here
                                }
                                else {
                                    // The same rule in '/' form: "/mnt/data/rec" finds '/' at
                                    // index 4 and then 9, so "vtr" becomes "/mnt/data/vtr".
                                    pos = ls_port.IndexOf('/', pos + 1);
                                    if (pos < 0) ls_path = ls_port + "/" + ls_path;
                                    else ls_path = ls_port.Substring(0, pos) + "/" + ls_path;
                                }
                            }
                            else {
                                pos = ls_port.IndexOf('\\', pos + 1);
                                if (pos < 0) ls_path = ls_port + "\\" + ls_path;
                                else ls_path = ls_port.Substring(0, pos) + "\\" + ls_path;
                            }
                        }
                    }
                }
                // Record, still and clip paths all take the one folder, which is pushed to shared
                // memory before the message is sent.
                m_MSTinfo.szRecPath = ls_path;
                m_MSTinfo.szStillPath = ls_path;
                m_MSTinfo.szClipPath = ls_path;
                m_MSTinfo.syncDVRToSHM(16384);
                m_MSTinfo.sendDvrMessage(1, 0, 1);

                sle_path.Text = ls_path;

                // The folder is created if it is missing. A failure is only logged; the DVR paths
                // and the display have already changed.
                try {
                    if (!Directory.Exists(ls_path)) {
                        Directory.CreateDirectory(ls_path);
                        addNexusMessage("Set [Create]RecordFolder=" + ls_path);
                    }
                    else addNexusMessage("Set [Exists]RecordFolder=" + ls_path);
                } catch { 
                    addNexusMessage("Set [ERROR]RecordFolder=" + ls_path);
                }
            }
            else {
                // Reached when the RecordFolder attribute is missing, which arrives as "N/A";
                // nothing is changed.
                addNexusMessage("Set RecordFolder=EMPTY FOLDER SENT");
            }

            return (true);
        }

        // 
        public Boolean pcf_nexusRequestHandler_UpdateAvailableFields(
            PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
            PelnoVo.NEXUS.nexusServerRequest lx_request,
            NetworkStream lx_stream) {

            if (this.InvokeRequired) {
                // Uses the SetSurveyTime delegate type, which has the same signature as this
                // handler.
                this.Invoke(new df_nexusRequestHandler_SetSurveyTime(nexusRequestHandler_UpdateAvailableFields), new object[] { lx_listenerHandle, lx_request, lx_stream });
                return (true);
            }
            else return (nexusRequestHandler_UpdateAvailableFields(lx_listenerHandle, lx_request, lx_stream));
        }


        private Boolean nexusRequestHandler_UpdateAvailableFields(
            PelnoVo.NEXUS.nexus_listener lx_listenerHandle,
            PelnoVo.NEXUS.nexusServerRequest lx_request,
            NetworkStream lx_stream) {

            // Created once on the first request and reused for every later one.
            if (ix_nexusFields == null) {
                ix_nexusFields = new PelnoVo.NEXUS.nexusFields();
            }

            // Passed by ref so the request can update or replace the field set. The list box is
            // refreshed only when that call returns true.
            if (lx_request.UpdateFieldsFromAvailable(ref ix_nexusFields)) {
                mle_availableFields.Text = ix_nexusFields.FieldList();
            }

            return (true);
        }
    }
}
