/*
 * Runs the main window of a serial data relay. At load it checks license features to decide which
 * overlay, channel labels and menus to show, builds four serialInput and two serialOutput objects
 * from ix_options, and wires their events to this form. Each block parsed by an input reaches
 * TELNEREXForm_onBlockAvailable, is moved onto the UI thread, shown, optionally logged, stored in
 * ix_properties and pushed to every open output, and each output reports back what it sent through
 * its own callback. In remote-controlled mode the window starts minimized, opens a shared-memory
 * link through m_MSTinfo and starts the streams flagged for auto-run. Closing takes more than one
 * pass: the first pass records which streams were running as auto-run flags, shuts them down,
 * saves the options and cancels the close, and ib_closePending keeps later passes from overwriting
 * those flags.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

using IronPython;
using IronPython.Modules;
using IronPython.Runtime;
using IronPython.Hosting;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;


using WelbeNex;
using System.Management;

namespace TELNEREX
{
    public partial class TELNEREXForm : Form
    {

        #region Event Handlers


        /// <summary>
        /// Runs as the Load event and also when called directly with a null sender, which only
        /// changes whether the window is hidden in remote mode. Order matters here: the inputs and
        /// outputs must exist before resetComsGui and the auto-run calls use them, and
        /// ib_formLoading is cleared only after all of the setup has run.
        /// </summary>
        private void TELNEREXForm_Load(object sender, EventArgs e)
        {

            // A fresh license object is created for this check. getSerialNumber fills
            // m_licenseInfo, which every cf_checkLicense call below receives by ref, and a return
            // value of 1 means the named key is licensed.
            PelnoVoLicense m_licenseAPI = new PelnoVoLicense();
            m_licenseAPI.getSerialNumber(ref m_licenseInfo, "", "");
            // With the "DUALOVERLAY" key, the secondary overlay menu appears, the window widens to
            // 1201 pixels and a second overlay is built. Without it, auto-run for output 2 is
            // forced off, so the remote auto-run step further down skips output 2.
            if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "DUALOVERLAY", false) == 1)
            {
                tsmi_overlaySecondary.Visible = true;
                this.Width = 1201;

                // The secondary overlay is read from overlay-secondary.xml under varBasePath. Its
                // comment and event text start empty, and its font is set from its own width.
                string ls_OverlayName = ix_options.varBasePath + "/overlay-secondary.xml";
                m_overlay2 = new overlay(ls_OverlayName);
                m_overlay2.commentText = "";
                m_overlay2.eventText = "";
                m_overlay2.setOverlayFont(m_overlay2.overlayWidth.ToString());

                // With auto-load on, the template path is loaded unconditionally. Otherwise it is
                // loaded only if the file exists, so a missing template is skipped without any
                // message.
                if (m_overlay2.templateAutoLoad == true)
                {
                    m_overlay2.loadOverlayText(m_overlay2.templatePath, 0);
                }
                else
                {
                    if (File.Exists(m_overlay2.templatePath) == true)
                    {
                        m_overlay2.loadOverlayText(m_overlay2.templatePath, 0);
                    }

                }
            }
            else
            {
                ix_options.serialOut2_autoRun = false;
            }

            // Channel labels follow a ladder in which each higher key also unlocks every lower
            // label. For example, if only "IP3C" is licensed, m_sd5_label, m_sd6_label and
            // m_sd7_label are set, and m_sd8_label keeps whatever value it already had.
            if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "IP1C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "IP2C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "IP3C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "IP4C", false) == 1)
            {
                m_sd5_label = "IP1 #5";
                if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "IP2C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "IP3C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "IP4C", false) == 1)
                {
                    m_sd6_label = "IP2 #6";
                    if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "IP3C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "IP4C", false) == 1)
                    {
                        m_sd7_label = "IP3 #7";
                        if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "IP4C", false) == 1)
                        {
                            m_sd8_label = "IP4 #8";
                        }
                    }
                }
            }

            // The SD ladder also accepts the plain "SD" key, which sets only m_sd1_label. "SD4C"
            // alone sets all four SD labels.
            if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "SD", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "SD1C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "SD2C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "SD3C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "SD4C", false) == 1)
            {
                m_sd1_label = "SD1 #1";
                if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "SD2C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "SD3C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "SD4C", false) == 1)
                {
                    m_sd2_label = "SD2 #2";
                    if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "SD3C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "SD4C", false) == 1)
                    {
                        m_sd3_label = "SD3 #3";
                        if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "SD4C", false) == 1)
                        {
                            m_sd4_label = "SD4 #4";
                        }
                    }
                }
            }

            // The HD ladder works the same way, and its labels carry the numbers 9 to 12,
            // following the SD labels (1 to 4) and the IP labels (5 to 8).
            if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "HD", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "HD1C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "HD2C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "HD3C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "HD4C", false) == 1)
            {
                m_hd1_label = "HD1 #9";
                if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "HD2C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "HD3C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "HD4C", false) == 1)
                {
                    m_hd2_label = "HD2 #10";
                    if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "HD3C", false) == 1 || m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "HD4C", false) == 1)
                    {
                        m_hd3_label = "HD3 #11";
                        if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "HD4C", false) == 1)
                        {
                            m_hd4_label = "HD4 #12";
                        }
                    }
                }
            }

            // In local mode the remote indicators are hidden. Closing is allowed only when
            // is_OverlayName is empty; with an overlay name, FormClosing vetoes the close and
            // minimizes the window instead.
            if (!ib_RemoteControlled)
            {
                st_remoteActive.Visible = false;
                pb_remote.Visible = false;
                if (is_OverlayName == "") ib_allowClose = true; else ib_allowClose = false;

                // On the first load only, the about box is shown over this form and t_closeAbout
                // is started. Its tick handler later closes the box.
                if (ib_firstRun)
                {
                    ib_firstRun = false;
                    ix_about = new AboutBox(ref ix_options);
                    ix_about.Show(this);
                    ix_about.BringToFront();
                    t_closeAbout.Enabled = true;
                    ix_about.Focus();
                }
            }
            else
            {
                // In remote mode the minimize button is removed and ib_allowClose is forced false,
                // so FormClosing vetoes a close unless that flag is set true later.
                st_remoteActive.Visible = true;
                pb_remote.Visible = true;
                // remove minimize button
                MinimizeBox = false;
                if (is_OverlayName == "") cb_overlay.Visible = false; else cb_overlay.Visible = true;

                ib_allowClose = false;

                if (ib_firstRun)
                {
                    ib_firstRun = false;
                    // The shared-memory link is opened only on the first load. If open fails, only
                    // a console message is written and none of the fields below are pushed.
                    if (!m_MSTinfo.open("", true, this.Handle, 1093, 0))
                        Console.WriteLine("ERROR: unable to open IPC SHM comms with DVR");
                    else
                    {
                        // The block is marked valid and cleared, synced once, then filled from the
                        // primary overlay settings and synced again with 0, so the second sync
                        // carries the overlay values.
                        m_MSTinfo.bIsValid = true;
                        m_MSTinfo.bEventIsShowing = false;
                        m_MSTinfo.lEventDisplayedAt = 0;
                        m_MSTinfo.syncToSHM(6656);
                        m_MSTinfo.bEnabled = true;
                        m_MSTinfo.bShowDate = m_overlay.datetimeEnable;
                        // The event display time falls back to 5000 ms when autoclearTimeOut is 0.
                        // Otherwise seconds are converted to milliseconds, so a setting of 3
                        // becomes 3000.
                        m_MSTinfo.iEventDisplayMs = m_overlay.autoclearTimeOut == 0 ? 5000 : m_overlay.autoclearTimeOut * 1000;
                        m_MSTinfo.bShowEvent = m_overlay.eventEnable;
                        m_MSTinfo.bShowLabel = m_overlay.labelEnable;
                        m_MSTinfo.bShowComment = m_overlay.commentEnable;
                        m_MSTinfo.szEvent = m_overlay.eventText;
                        m_MSTinfo.szLabel = m_overlay.labelText;
                        m_MSTinfo.szComment = m_overlay.commentText;
                        m_MSTinfo.syncToSHM(0);
                    }
                    // remote control mode
                }

            }

            toolStripTextBox1.Text = "ProfileSelected: Default";

            // wire in delegate handlers for serial inputs 
            ix_inputs[0] = new serialInput(1, ix_options.gx_serialIn1.serialConfig, ix_options.gx_blockIn1.dataBlockConfig, ix_options.tcpEcho);
            // All four inputs share one block handler and are told apart by the channel number 1
            // to 4 given to their constructors. That number later indexes ix_inputs and
            // ix_properties as channel - 1.
            ix_inputs[0].onBlockAvailable += new serialInput.BlockAvailableEvent(TELNEREXForm_onBlockAvailable);
            ix_inputs[1] = new serialInput(2, ix_options.gx_serialIn2.serialConfig, ix_options.gx_blockIn2.dataBlockConfig, ix_options.tcpEcho);
            ix_inputs[1].onBlockAvailable += new serialInput.BlockAvailableEvent(TELNEREXForm_onBlockAvailable);
            ix_inputs[2] = new serialInput(3, ix_options.gx_serialIn3.serialConfig, ix_options.gx_blockIn3.dataBlockConfig, ix_options.tcpEcho);
            ix_inputs[2].onBlockAvailable += new serialInput.BlockAvailableEvent(TELNEREXForm_onBlockAvailable);
            ix_inputs[3] = new serialInput(4, ix_options.gx_serialIn4.serialConfig, ix_options.gx_blockIn4.dataBlockConfig, ix_options.tcpEcho);
            ix_inputs[3].onBlockAvailable += new serialInput.BlockAvailableEvent(TELNEREXForm_onBlockAvailable);
            ix_outputs[0] = new serialOutput(1, ix_options.gx_serialOut1.serialConfig, ix_options.gx_streamOut1.dataStreamConfig);
            // The two outputs get separate handlers because each one writes to its own text boxes
            // and logs under its own tag.
            ix_outputs[0].onBlockAvailable += new serialOutput.BlockAvailableEvent(TELNEREXForm_onOutputBlockAvailable);
            ix_outputs[1] = new serialOutput(2, ix_options.gx_serialOut2.serialConfig, ix_options.gx_streamOut2.dataStreamConfig);
            ix_outputs[1].onBlockAvailable += new serialOutput.BlockAvailableEvent(TELNEREXForm_onOutput2BlockAvailable);

            // inject startup textboxes reflecting the startup configs
            ix_inputs[0].setBlockInfo(ix_options.gx_blockIn1.dataBlockConfig);
            // The configured block info is applied again and dumped, so the field box shows the
            // configured property bag before any data arrives. The same pattern repeats for each
            // channel below.
            sle_in_fields1.Text = ix_inputs[0].getPropertyBag().dump();

            ix_inputs[1].setBlockInfo(ix_options.gx_blockIn2.dataBlockConfig);
            sle_in_fields2.Text = ix_inputs[1].getPropertyBag().dump();

            ix_inputs[2].setBlockInfo(ix_options.gx_blockIn3.dataBlockConfig);
            sle_in_fields3.Text = ix_inputs[2].getPropertyBag().dump();

            ix_inputs[3].setBlockInfo(ix_options.gx_blockIn4.dataBlockConfig);
            sle_in_fields4.Text = ix_inputs[3].getPropertyBag().dump();

            ix_outputs[0].setBlockInfo(ix_options.gx_streamOut1.dataStreamConfig);
            sle_out_fields1.Text = ix_outputs[0].getPropertyBag().dump();

            ix_outputs[1].setBlockInfo(ix_options.gx_streamOut2.dataStreamConfig);
            sle_out_fields2.Text = ix_outputs[1].getPropertyBag().dump();

            // test button only visible with special flag
            if (ix_options.showTestButtons)
            {
                btn_pyTest.Visible = true;
                btn_test1.Visible = true;
                btn_testOut1.Visible = true;
            }

            // no output filters possible with overlay mode.
            if (ix_options.gx_serialOut1.serialConfig.serialPort.Contains("OVERLAY"))
            {
                // Only the overlay checkbox depends on remote mode, because the if covers just the
                // first statement. The raw output box is hidden in both modes whenever output 1
                // targets an overlay port.
                if (!ib_RemoteControlled) cb_overlay.Visible = true; sle_out_raw1.Visible = false;
            }
            else
            {
                cb_overlay.Visible = false; sle_out_raw1.Visible = true;
            }

            // no output filters possible with overlay mode.
            if (ix_options.gx_serialOut2.serialConfig.serialPort.Contains("OVERLAY"))
            {
                // The same layout rule applies to output 2 and cb_overlay2.
                if (!ib_RemoteControlled) cb_overlay2.Visible = true; sle_out_raw2.Visible = false;
            }
            else
            {
                cb_overlay2.Visible = false; sle_out_raw2.Visible = true;
            }

            // load GUI control labels from configs.
            resetComsGui();

            // if remote control mode then minimize, and autorun streams that where selected.
            if (ib_RemoteControlled == true)
            {
                // At a remote start the window is minimized, and hidden as well when this ran as a
                // real Load event. Each stream whose auto-run flag was saved true at the last
                // close is then started by calling its run handler with null arguments.
                WindowState = FormWindowState.Minimized;
                if (sender != null)
                {
                    this.Hide();
                }
                if (ix_options.serialOut1_autoRun) btn_runOutput_Click(null, null);
                if (ix_options.serialOut2_autoRun) btn_runOutput2_Click(null, null);
                if (ix_options.serialIn1_autoRun) btn_run1_Click(null, null);
                if (ix_options.serialIn2_autoRun) btn_run2_Click(null, null);
                if (ix_options.serialIn3_autoRun) btn_run3_Click(null, null);
                if (ix_options.serialIn4_autoRun) btn_run4_Click(null, null);
            }

            // licenseCheckNEXUS sets the bNEXUS_* flags and some menu visibility. The block below
            // may then override that visibility from show3PTY, so the call has to come first.
            licenseCheckNEXUS();

            // With either the control or the input license, the third-party menu is shown only if
            // show3PTY is set. btn_nexusOpen_Click runs whenever either license is present,
            // whatever that option says.
            if (bNEXUS_ctrlLic || bNEXUS_inputLic)
            {
                if (ix_options.show3PTY)
                {
                    TPSmenu_toolStripMenuItem.Visible = true;
                    tss_file_logging.Visible = true;
                    NEXUSDVR_ToolStripMenuItem.Enabled = true;
                    NEXUSDVR_ToolStripMenuItem.Checked = true;
                    if (ix_options.show3PTYpanel)
                    {
                        NEXUSpanel_ToolStripMenuItem.Visible = true;
                    }
                    else
                    {
                        NEXUSpanel_ToolStripMenuItem.Visible = false;
                    }
                }
                else
                {
                    TPSmenu_toolStripMenuItem.Visible = false;
                    tss_file_logging.Visible = false;
                    NEXUSDVR_ToolStripMenuItem.Enabled = false;
                    NEXUSDVR_ToolStripMenuItem.Checked = false;
                }
                btn_nexusOpen_Click(null, null);
            }
            else
            {
                TPSmenu_toolStripMenuItem.Visible = false;
                tss_file_logging.Visible = false;
                NEXUSDVR_ToolStripMenuItem.Enabled = false;
                NEXUSDVR_ToolStripMenuItem.Checked = false;
            }

            // The two log menu items take opposite check states from log_enabled. Manual logging
            // starts in the stopped state.
            tsmi_file_enableLog.Checked = ix_options.log_enabled;
            tsmi_file_disableLog.Checked = !ix_options.log_enabled;
            tsmi_file_StopManualLogging.Checked = true;

            ib_formLoading = false;

        }


        /// <summary>
        /// Returns true when any of "NEXUS", "NEXUS-PANEL", "NEXUS-CTRL" or "NEXUS-SRC" is
        /// licensed. The base key grants both control and input rights and takes the panel flag
        /// from show3PTYpanel; without it, all flags and menus are reset first, and the three
        /// specific keys can then turn single rights back on. For example, with only "NEXUS-SRC"
        /// licensed, bNEXUS_inputLic is true, bNEXUS_ctrlLic and bNEXUS_panel are false, and the
        /// method returns true.
        /// </summary>
        private bool licenseCheckNEXUS()
        {
            PelnoVoLicense m_licenseAPI = new PelnoVoLicense();
            m_licenseAPI.getSerialNumber(ref m_licenseInfo, "", "");
            if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "NEXUS", false) == 1)
            {
                bNEXUS_panel = ix_options.show3PTYpanel;
                bNEXUS_ctrlLic = true;
                bNEXUS_inputLic = true;
                NEXUSpanel_ToolStripMenuItem.Visible = true;
                TPSmenu_toolStripMenuItem.Visible = true;
                tss_file_logging.Visible = true;
                m_licenseInfo.productIsLicensed = true;
                m_licenseAPI.cf_dump(ref m_licenseInfo);
            }
            else
            {
                bNEXUS_panel = false;
                bNEXUS_ctrlLic = false;
                bNEXUS_inputLic = false;
                NEXUSpanel_ToolStripMenuItem.Visible = false;
                TPSmenu_toolStripMenuItem.Visible = false;
                tss_file_logging.Visible = false;
                m_licenseInfo.productIsLicensed = false;
            }
            if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "NEXUS-PANEL", false) == 1)
            {
                m_licenseInfo.productIsLicensed = true;
                bNEXUS_panel = true;
                NEXUSpanel_ToolStripMenuItem.Visible = true;
            }


            if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "NEXUS-CTRL", false) == 1)
            {
                m_licenseInfo.productIsLicensed = true;
                bNEXUS_ctrlLic = true;
                tss_file_logging.Visible = true;
                tss_file_logging.Visible = true;
            }

            if (m_licenseAPI.cf_checkLicense(ref m_licenseInfo, "NEXUS-SRC", false) == 1)
            {
                m_licenseInfo.productIsLicensed = true;
                bNEXUS_inputLic = true;
                tss_file_logging.Visible = true;
                tss_file_logging.Visible = true;
            }
            return m_licenseInfo.productIsLicensed;
        }

        /// <summary>
        /// Rebuilds the group box titles from ix_options in the form
        /// port:baud-databits-parity-stopbits inside brackets, with parity and stop bits turned
        /// into text by the serialConfig helpers. It only reads options and writes titles, so it
        /// can be called again after a setup dialog changes settings.
        /// </summary>
        public void resetComsGui()
        {
            // confirm that the values entered for each
            // and update the GUI as we go.
            gb_input1.Text = "Input 1 [" + ix_options.gx_serialIn1.serialConfig.serialPort + ":" + ix_options.gx_serialIn1.serialConfig.sBaudRate + "-" + ix_options.gx_serialIn1.serialConfig.sDataBits + "-" + serialConfig.parity2string(ix_options.gx_serialIn1.serialConfig.sPartity) + "-" + serialConfig.stopbits2string(ix_options.gx_serialIn1.serialConfig.sStopBits) + "]";
            gb_input2.Text = "Input 2 [" + ix_options.gx_serialIn2.serialConfig.serialPort + ":" + ix_options.gx_serialIn2.serialConfig.sBaudRate + "-" + ix_options.gx_serialIn2.serialConfig.sDataBits + "-" + serialConfig.parity2string(ix_options.gx_serialIn2.serialConfig.sPartity) + "-" + serialConfig.stopbits2string(ix_options.gx_serialIn2.serialConfig.sStopBits) + "]";
            gb_input3.Text = "Input 3 [" + ix_options.gx_serialIn3.serialConfig.serialPort + ":" + ix_options.gx_serialIn3.serialConfig.sBaudRate + "-" + ix_options.gx_serialIn3.serialConfig.sDataBits + "-" + serialConfig.parity2string(ix_options.gx_serialIn3.serialConfig.sPartity) + "-" + serialConfig.stopbits2string(ix_options.gx_serialIn3.serialConfig.sStopBits) + "]";
            gb_input4.Text = "Input 4 [" + ix_options.gx_serialIn4.serialConfig.serialPort + ":" + ix_options.gx_serialIn4.serialConfig.sBaudRate + "-" + ix_options.gx_serialIn4.serialConfig.sDataBits + "-" + serialConfig.parity2string(ix_options.gx_serialIn4.serialConfig.sPartity) + "-" + serialConfig.stopbits2string(ix_options.gx_serialIn4.serialConfig.sStopBits) + "]";

            // SyriTix outputs are labelled with the port name only, with no line settings.
            if (ix_options.gx_serialOut1.serialConfig.serialPort.Contains("SyriTix") == true)
            {
                gb_output1.Text = "Output 1 [" + ix_options.gx_serialOut1.serialConfig.serialPort + "]";
            }
            else
            {
                gb_output1.Text = "Output 1 [" + ix_options.gx_serialOut1.serialConfig.serialPort + ":" + ix_options.gx_serialOut1.serialConfig.sBaudRate + "-" + ix_options.gx_serialOut1.serialConfig.sDataBits + "-" + serialConfig.parity2string(ix_options.gx_serialOut1.serialConfig.sPartity) + "-" + serialConfig.stopbits2string(ix_options.gx_serialOut1.serialConfig.sStopBits) + "]";
            }

            if (ix_options.gx_serialOut2.serialConfig.serialPort.Contains("SyriTix") == true)
            {
                gb_output2.Text = "Output 2 [" + ix_options.gx_serialOut2.serialConfig.serialPort + "]";
            }
            else
            {
                gb_output2.Text = "Output 2 [" + ix_options.gx_serialOut2.serialConfig.serialPort + ":" + ix_options.gx_serialOut2.serialConfig.sBaudRate + "-" + ix_options.gx_serialOut2.serialConfig.sDataBits + "-" + serialConfig.parity2string(ix_options.gx_serialOut2.serialConfig.sPartity) + "-" + serialConfig.stopbits2string(ix_options.gx_serialOut2.serialConfig.sStopBits) + "]";
            }
        }




        /// <summary>
        /// Callback function to process incoming data blocks.
        /// </summary>
        /// <param name="serialChannel"></param>
        /// <param name="DataProperties"></param>
        /// <param name="DataBlock"></param>
        /// <param name="blockLength"></param>
        /// <param name="blockSequenceNumber"></param>
        /// <param name="fieldFragments"></param>
        private void TELNEREXForm_onBlockAvailable(int serialChannel, qsrPropertyBag DataProperties, byte[] DataBlock, int blockLength, int blockSequenceNumber, string[] fieldFragments)
        {
            // When the event is raised off the UI thread, Invoke runs this same method
            // synchronously on the UI thread with the same arguments. The raising thread waits
            // until display and dispatch have finished.
            if (this.InvokeRequired)
            {
                this.Invoke(new Delegate_onBlockAvailable(TELNEREXForm_onBlockAvailable), new object[] { serialChannel, DataProperties, DataBlock, blockLength, blockSequenceNumber, fieldFragments });
            }
            else
            {
                // add record to logfile.
                if (serialChannel > 0 && serialChannel < 5)
                {
                    if (ix_inputs[serialChannel - 1].isLogging == true)
                        ix_logger.log("IN" + serialChannel.ToString(), "", fieldFragments);
                }
                // update local GUI before passing on the data to the downstream consumers.
                switch (serialChannel)
                {
                    // Each case stores the latest property bag for its channel, so the outputs can
                    // read the most recent fields of every input. It also shows only the first
                    // blockLength bytes of the buffer, decoded as UTF-8.
                    case 1:
                        ix_properties[0] = DataProperties;
                        sle_in_raw1.Text = Encoding.UTF8.GetString(DataBlock, 0, blockLength);
                        sle_in_fields1.Text = DataProperties.dump();
                        break;
                    case 2:
                        ix_properties[1] = DataProperties;
                        sle_in_raw2.Text = Encoding.UTF8.GetString(DataBlock, 0, blockLength);
                        sle_in_fields2.Text = DataProperties.dump();
                        break;
                    case 3:
                        ix_properties[2] = DataProperties;
                        sle_in_raw3.Text = Encoding.UTF8.GetString(DataBlock, 0, blockLength);
                        sle_in_fields3.Text = DataProperties.dump();
                        break;
                    case 4:
                        ix_properties[3] = DataProperties;
                        sle_in_raw4.Text = Encoding.UTF8.GetString(DataBlock, 0, blockLength);
                        sle_in_fields4.Text = DataProperties.dump();
                        break;
                    // An unknown channel writes a notice into input 1's raw box and returns before
                    // dispatch. This also keeps serialChannel - 1 within ix_properties below.
                    default:
                        sle_in_raw1.Text = "Unknown Input " + serialChannel.ToString();
                        return;
                }

                // dispatch if outputs are enabled and open.
                if (ix_outputs[0].isOpen)
                {
                    ix_outputs[0].dataUpdate(serialChannel, ref ix_properties[serialChannel - 1], false);
                }
                if (ix_outputs[1].isOpen)
                {
                    ix_outputs[1].dataUpdate(serialChannel, ref ix_properties[serialChannel - 1], false);
                }
            }
        }



        /// <summary>
        /// Output Data Flow.
        /// 
        /// This callback is used  so the local ouput serial connection can log it's
        /// transmitted data blocks or injected overlay fields.
        /// </summary>
        /// <param name="serialChannel"></param>
        /// <param name="DataProperties"></param>
        /// <param name="DataBlock"></param>
        /// <param name="blockLength"></param>
        /// <param name="blockSequenceNumber"></param>
        /// <param name="fieldFragments"></param>

        private void TELNEREXForm_onOutputBlockAvailable(int serialChannel, qsrPropertyBag DataProperties, string DataBlock, int blockLength, int blockSequenceNumber, string[] fieldFragments)
        {
            // Output 1 reports what it sent through this handler. On the UI thread, the fields are
            // logged under OUT1 if that output logs, and the sent text and its property bag are
            // shown.
            if (this.InvokeRequired)
            {
                this.Invoke(new Delegate_onOutputBlockAvailable(TELNEREXForm_onOutputBlockAvailable), new object[] { serialChannel, DataProperties, DataBlock, blockLength, blockSequenceNumber, fieldFragments });
            }
            else
            {
                if (ix_outputs[0].isLogging == true) ix_logger.log("OUT1", "", fieldFragments);
                sle_out_raw1.Text = DataBlock;
                sle_out_fields1.Text = DataProperties.dump();
            }
        }

        /// <summary>
        /// Works the same as the output 1 handler but for ix_outputs[1], logging under OUT2 and
        /// writing to the output 2 boxes.
        /// </summary>
        private void TELNEREXForm_onOutput2BlockAvailable(int serialChannel, qsrPropertyBag DataProperties, string DataBlock, int blockLength, int blockSequenceNumber, string[] fieldFragments)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Delegate_onOutputBlockAvailable(TELNEREXForm_onOutput2BlockAvailable), new object[] { serialChannel, DataProperties, DataBlock, blockLength, blockSequenceNumber, fieldFragments });
            }
            else
            {
                if (ix_outputs[1].isLogging == true) ix_logger.log("OUT2", "", fieldFragments);
                sle_out_raw2.Text = DataBlock;
                sle_out_fields2.Text = DataProperties.dump();
            }
        }




        /// <summary>
        /// Runs for every close attempt and may cancel it. In remote mode the close is vetoed
        /// unless ib_allowClose is set; in local mode it is vetoed only when an overlay name is set
        /// and ib_allowClose is false. A veto only minimizes the window; otherwise the nexus link,
        /// the shared memory, the outputs and then the inputs are shut down.
        /// </summary>
        private void TELNEREXForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Console.WriteLine("TELNEREXForm_FormClosing Commencing shutdown");
            int i;
            if (ib_RemoteControlled == true)
            {
                if (ib_allowClose == false)
                {
                    Console.WriteLine("TELNEREXForm_FormClosing VETO remote controlled close not allowed.");
                    e.Cancel = true;
                    WindowState = FormWindowState.Minimized;

                    return;
                }
                else
                {
                    Console.WriteLine("TELNEREXForm_FormClosing remote controlled close executed.");
                }


            }
            else
            {
                Console.WriteLine("TELNEREXForm_FormClosing local control close executing.");
                if (is_OverlayName != "")
                {
                    if (ib_allowClose == false)
                    {
                        Console.WriteLine("TELNEREXForm_FormClosing VETO SecondaryOverlay close not allowed.");
                        e.Cancel = true;
                        WindowState = FormWindowState.Minimized;
                        return;
                    }
                }
            }


            // Every pass that gets past the vetoes shuts down ix_nexus. m_MSTinfo is marked
            // invalid and synced before it is closed, then set to null, so a second pass skips it.
            if (ix_nexus != null)
            {
                Console.WriteLine("TELNEREXForm_FormClosing nexus shutdown");
                ix_nexus.shutdown();
            }
            if (m_MSTinfo != null)
            {
                Console.WriteLine("TELNEREXForm_FormClosing MSH SHM shutdown");
                m_MSTinfo.bIsValid = false;
                m_MSTinfo.syncToSHM(512);
                m_MSTinfo.close();
                m_MSTinfo = null;
            }
            bool withVeto = false;
            Console.WriteLine("TELNEREXForm_FormClosing Output shutdown");
            // On the first pass (ib_closePending false), each stream's auto-run flag records
            // whether it was open, so the next remote start can resume it. Later passes leave the
            // flags alone; otherwise they would see the now-closed ports and clear the flags.
            if (ix_outputs[0].isOpen)
            {
                if (ib_closePending==false) ix_options.serialOut1_autoRun = true;

                // Any stream that was open when this pass began sets withVeto, which keeps the
                // form alive until a later pass finds nothing open.
                withVeto = true;
                ix_outputs[0].shutdown(false);
            }
            else
            {
                if (ib_closePending == false) ix_options.serialOut1_autoRun = false;
            }

            if (ix_outputs[1].isOpen)
            {
                if (ib_closePending == false) ix_options.serialOut2_autoRun = true;
                withVeto = true;
                ix_outputs[1].shutdown(false);
            }
            else
            {
                if (ib_closePending == false) ix_options.serialOut2_autoRun = false;
            }

            // The loop maps index i to input i + 1 for the auto-run flags; for example, i = 2 sets
            // serialIn3_autoRun. Inputs are shut down with true, while the outputs above use
            // false.
            for (i = 0; i < 4; i++)
            {
                Console.WriteLine("TELNEREXForm_FormClosing input {0} shutdown", i);
                if (ix_inputs[i].isOpen)
                {
                    if (ib_closePending == false)
                    {
                        switch (i + 1)
                        {
                            case 1: ix_options.serialIn1_autoRun = true; break;
                            case 2: ix_options.serialIn2_autoRun = true; break;
                            case 3: ix_options.serialIn3_autoRun = true; break;
                            case 4: ix_options.serialIn4_autoRun = true; break;
                        }
                    }
                    withVeto = true;
                    ix_inputs[i].shutdown(true);
                }
                else
                {
                    if (ib_closePending == false)
                    {
                        switch (i + 1)
                        {
                            case 1: ix_options.serialIn1_autoRun = false; break;
                            case 2: ix_options.serialIn2_autoRun = false; break;
                            case 3: ix_options.serialIn3_autoRun = false; break;
                            case 4: ix_options.serialIn4_autoRun = false; break;
                        }
                    }
                }

            }

            Console.WriteLine("TELNEREXForm_FormClosing Saving State...");
            // The options, including any auto-run flags just set, are saved on every pass, before
            // the close is either cancelled or allowed to proceed.
            ix_options.saveREG(false);


            // If anything was open, the close is cancelled, ib_closePending is set and
            // t_closePending is started. If nothing was open, the form closes normally.
            if (withVeto)
            {
                Console.WriteLine("TELNEREXForm_FormClosing VETO pending ");
                ib_closePending = true;
                e.Cancel = true;
                t_closePending.Enabled = true;
            }
            else Console.WriteLine("TELNEREXForm_FormClosing shutdown completed.");

        }

        /// <summary>
        /// Closes the about box shown at first load and stops this timer, so the box is closed only
        /// once.
        /// </summary>
        private void t_closeAbout_Tick(object sender, EventArgs e)
        {
            if (ix_about != null) { ix_about.Close(); ix_about = null; }
            t_closeAbout.Enabled = false;
        }

        /// <summary>
        /// Feeds testdata1.txt from the working directory into input 1 as if it had arrived on the
        /// port. If the port was closed, it is opened first and its input filter is wired, and only
        /// in that case are the run and stop buttons switched.
        /// </summary>
        private void btn_testIn1_Click(object sender, EventArgs e)
        {
            bool serialIsOpen = false;
            if (ix_inputs[0].isOpen == true)
            {
                serialIsOpen = true;
            }
            else
            {
                serialIsOpen = false; // mark and reset buttons later.
                // A failed open shows a message and returns before any data is read or any button
                // changes.
                if (ix_inputs[0].Open() != serialInput.serialResult.Success)
                {
                    MessageBox.Show("Unable to open serial device : Check settings", "Error"); return;
                }

                // need to wire the injection channel after connection is open
                if (ix_inputs[0].isInputFilter() == true)
                {
                    // wire in new connection as the injected data..
                    switch (ix_inputs[0].InputFilterNo())
                    {
                        // Filter number n routes data received on input n + 1 into input 1; for
                        // example, 2 makes ix_inputs[2] feed ix_inputs[0]. The subscription is
                        // made only after input 1 is open.
                        case 1: ix_inputs[1].onSerialAvailable += new serialInput.DownStreamFilter(ix_inputs[0].injectSerialTestData); break;
                        case 2: ix_inputs[2].onSerialAvailable += new serialInput.DownStreamFilter(ix_inputs[0].injectSerialTestData); break;
                        case 3: ix_inputs[3].onSerialAvailable += new serialInput.DownStreamFilter(ix_inputs[0].injectSerialTestData); break;
                        case 0: break; // null settings.
                    }
                }
            }

            // read in a sample data steam
            string testData = "testdata1.txt";
            try
            {
                // The whole file is read into one buffer sized from its length and injected in a
                // single call. If opening or reading fails, a message is shown, a port opened
                // above stays open, and the buttons are still updated.
                FileStream testFile = File.OpenRead(testData);
                byte[] buffer = new byte[testFile.Length];
                testFile.Read(buffer, 0, buffer.Length);
                testFile.Close();

                // pass the test data into the datastream as if it was recived by the serial port.
                ix_inputs[0].injectSerialTestData(buffer, buffer.Length);

            }
            catch
            {
                MessageBox.Show("Unable to open testdata file '" + testData + "'", "MISSING DATA FILE");
            }

            if (serialIsOpen == false)
            {
                btn_run1.Enabled = false; btn_stop1.Enabled = true;
            }

        }


        #endregion
        #region Serial Channel One Code

        /// <summary>
        /// Opens the input 1 setup dialog modally with this form as its owner, and only when
        /// ib_usePanels is false. Afterwards the block config is applied again and the field box is
        /// refreshed, whether or not the port is open.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (ib_usePanels == false)
            {
                SerialInputSetup2 setup2 = new SerialInputSetup2(ix_options);
                setup2.serialPort = 1;
                setup2.ig_ParentGroupbox = gb_input1;
                setup2.ig_ParentSerial = ix_inputs[0];
                setup2.ShowDialog(this);
                if (ix_inputs[0].isOpen != true)
                {
                    ix_inputs[0].setBlockInfo(ix_options.gx_blockIn1.dataBlockConfig);
                    sle_in_fields1.Text = ix_inputs[0].getPropertyBag().dump();

                }
                else
                {
                    ix_inputs[0].setBlockInfo(ix_options.gx_blockIn1.dataBlockConfig);
                    sle_in_fields1.Text = ix_inputs[0].getPropertyBag().dump();
                }
            }
        }

        /// <summary>
        /// Starts input 1 by opening the port if it is closed, quoting the group box title in any
        /// error. It then wires the input filter, disables run, test and setup, and enables stop.
        /// The Load handler calls this with null arguments for auto-run.
        /// </summary>
        private void btn_run1_Click(object sender, EventArgs e)
        {
            if (ix_inputs[0].isOpen != true)
            {
                // open serial port ..
                if (ix_inputs[0].Open() != serialInput.serialResult.Success)
                {
                    MessageBox.Show("Unable to open [" + gb_input1.Text + "]: Check settings", "Error"); return;
                }
            }
            // if open then update GUI
            // need to wire the injection channel..
            if (ix_inputs[0].isInputFilter() == true)
            {
                // wire in new connection as the injected data..
                switch (ix_inputs[0].InputFilterNo())
                {
                    case 1: ix_inputs[1].onSerialAvailable += new serialInput.DownStreamFilter(ix_inputs[0].injectSerialTestData); break;
                    case 2: ix_inputs[2].onSerialAvailable += new serialInput.DownStreamFilter(ix_inputs[0].injectSerialTestData); break;
                    case 3: ix_inputs[3].onSerialAvailable += new serialInput.DownStreamFilter(ix_inputs[0].injectSerialTestData); break;
                    case 0: break; // null settings.
                }
            }

            btn_run1.Enabled = false; btn_test1.Enabled = false; btn_setup1.Enabled = false; btn_stop1.Enabled = true;
        }
        #endregion
        #region Serial Channel Two Code

        /// <summary>
        /// Input 2 setup is shown modally without an owner. The field box is refreshed only when
        /// input 2 is closed, so a running input keeps its displayed fields.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            SerialInputSetup2 setup2 = new SerialInputSetup2(ix_options);
            setup2.serialPort = 2;
            setup2.ig_ParentGroupbox = gb_input2;
            setup2.ig_ParentSerial = ix_inputs[1];
            setup2.ShowDialog();
            if (ix_inputs[1].isOpen != true)
            {
                ix_inputs[1].setBlockInfo(ix_options.gx_blockIn2.dataBlockConfig);
                sle_in_fields2.Text = ix_inputs[1].getPropertyBag().dump();

            }
        }
        #endregion
        #region Serial Channel Three Code
        /// <summary>
        /// Works the same as the input 2 setup, for input 3, gb_input3 and ix_inputs[2].
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            SerialInputSetup2 setup2 = new SerialInputSetup2(ix_options);
            setup2.serialPort = 3;
            setup2.ig_ParentGroupbox = gb_input3;
            setup2.ig_ParentSerial = ix_inputs[2];
            setup2.ShowDialog();
            if (ix_inputs[2].isOpen != true)
            {
                ix_inputs[2].setBlockInfo(ix_options.gx_blockIn3.dataBlockConfig);
                sle_in_fields3.Text = ix_inputs[2].getPropertyBag().dump();
            }
        }


        #endregion
        #region Serial Channel Four Setup
        /// <summary>
        /// Works the same as the input 2 setup, for input 4, gb_input4 and ix_inputs[3].
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            SerialInputSetup2 setup2 = new SerialInputSetup2(ix_options);
            setup2.serialPort = 4;
            setup2.ig_ParentGroupbox = gb_input4;
            setup2.ig_ParentSerial = ix_inputs[3];
            setup2.ShowDialog();
            if (ix_inputs[3].isOpen != true)
            {
                ix_inputs[3].setBlockInfo(ix_options.gx_blockIn4.dataBlockConfig);
                sle_in_fields4.Text = ix_inputs[3].getPropertyBag().dump();
            }
        }

        #endregion

    }
}
