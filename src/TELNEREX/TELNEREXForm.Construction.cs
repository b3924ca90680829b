/*
 * Holds the form's shared state and its construction. The constructor loads the options for the
 * named instance from the registry and derives the primary overlay file from them. It then gives
 * every source slot an empty property bag and fills the connection boxes while ib_formLoading
 * keeps their TextChanged handlers from writing back. The delegate types let the listener's worker
 * thread reach UI-thread handlers through Invoke. The rest covers the event-list helpers, menu
 * handlers, a timer that polls open inputs, and a managed free-space query that the disk-space
 * display relies on.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using PelnoVo.NEXUS;

namespace TELNEREX
{
    // Output blocks carry the block as text; otherwise the same shape as Delegate_onBlockAvailable.
    public delegate void Delegate_onOutputBlockAvailable(int serialChannel, qsrPropertyBag DataProperties, string DataBlock, int blockLength, int blockSequenceNumber, string[] fieldFragments);

    public partial class TELNEREXForm : Form
    {
        // pcf_status / pcf_updateNexusStatus run these on the UI thread for the NEXUS listener.
        public delegate String cf_statusDelegate(String as_state, String as_path, String as_disk, String as_channelName, String as_recFileSplit, String as_recordFilename, String as_recordDuration);
        /// <summary>
        /// Matches cf_updateNexusStatus, so pcf_updateNexusStatus can pass it to Invoke with the
        /// connection code and endpoint boxed in an object array.
        /// </summary>
        public delegate Boolean cf_updateNexusStatusDelegate(int NEXUS_CONNECT_state, String as_endPoint);

        #region NEXUS request delegates (marshal listener requests to the UI thread)
        /// <summary>
        /// Each type matches one private handler in the request-handling code. The public pcf_
        /// wrapper wraps that handler in its type and passes it to Invoke when it is called off the
        /// UI thread.
        /// </summary>
        public delegate Boolean df_nexusRequestHandler_ServerCapabilitiesMessage(nexus_listener lx_listenerHandle, nexusServerRequest lx_request, NetworkStream lx_stream);
        public delegate Boolean df_nexusRequestHandler_Record(nexus_listener lx_listenerHandle, nexusServerRequest lx_request, NetworkStream lx_stream);
        public delegate Boolean df_nexusRequestHandler_Stop(nexus_listener lx_listenerHandle, nexusServerRequest lx_request, NetworkStream lx_stream);
        /// <summary>
        /// Because its signature is the common three-argument one, the available-fields wrapper
        /// also uses this type to marshal its own handler.
        /// </summary>
        public delegate Boolean df_nexusRequestHandler_SetSurveyTime(nexus_listener lx_listenerHandle, nexusServerRequest lx_request, NetworkStream lx_stream);
        public delegate Boolean df_nexusRequestHandler_SetROV(nexus_listener lx_listenerHandle, nexusServerRequest lx_request, NetworkStream lx_stream);
        public delegate Boolean df_nexusRequestHandler_SetChannelName(nexus_listener lx_listenerHandle, nexusServerRequest lx_request, NetworkStream lx_stream);
        public delegate Boolean df_nexusRequestHandler_SetDeviceName(nexus_listener lx_listenerHandle, nexusServerRequest lx_request, NetworkStream lx_stream);
        public delegate Boolean df_nexusRequestHandler_SetRecordFolder(nexus_listener lx_listenerHandle, nexusServerRequest lx_request, NetworkStream lx_stream);
        public delegate Boolean df_nexusRequestHandler_UpdateFields(nexus_listener lx_listenerHandle, nexusServerRequest lx_request, NetworkStream lx_stream);
        /// <summary>
        /// The extra flag picks the mode. When false, a still is written to disk and no reply is
        /// sent. When true, the handler answers on the stream with an encoded image.
        /// </summary>
        public delegate Boolean df_nexusRequestHandler_Still(nexus_listener lx_listenerHandle, nexusServerRequest lx_request, Boolean bReturnInline, NetworkStream lx_stream);
        #endregion

        #region State
        // Manual data log written by File > Start Logging, in the working directory.
        private const string C_LOGFILE_DEFAULT = "TELNEREX-DataLog.log";

        /// <summary>
        /// Filled from the registry in the constructor before anything reads paths or connection
        /// settings. The connection text boxes and the folder handler change it afterwards.
        /// </summary>
        public dvrOptions ix_options;
        /// <summary>
        /// Four input slots that may stay null; t_eventCheck_Tick checks each for null before use.
        /// </summary>
        public serialInput[] ix_inputs = new serialInput[4];
        public serialOutput[] ix_outputs = new serialOutput[2];
        // Latest field bag per source: inputs 1-4 in slots 0-3, NEXUS (input 7) in slot 6.
        private qsrPropertyBag[] ix_properties = new qsrPropertyBag[8];

        /// <summary>
        /// Built in the constructor from the base path in ix_options and the instance name.
        /// </summary>
        private overlay m_overlay;
        private overlay m_overlay2;
        /// <summary>
        /// Link to the DVR's shared memory. Callers run syncDVRFromSHM before reading its fields,
        /// and after changing them they run syncDVRToSHM and then sendDvrMessage so the DVR acts on
        /// them.
        /// </summary>
        private PelnoVo.SyriTixHD.MSTinfo m_MSTinfo;
        private WelbeNex.PelnoVoLicenseInfo m_licenseInfo = new WelbeNex.PelnoVoLicenseInfo();

        /// <summary>
        /// Null while no listener runs. btn_nexusOpen_Click creates it, and either its close branch
        /// or the shutdown state in cf_updateNexusStatus clears it.
        /// </summary>
        private nexus_listener ix_nexus;
        /// <summary>
        /// Created on the first available-fields request and then updated in place by later ones.
        /// </summary>
        private nexusFields ix_nexusFields;
        private nexusOverlayLayout ix_nexusOverlayLayout;

        public OverlayTypeWriter2 iw_typewriter2;
        public OverlayTypeWriter2 iw_typewriter2secondary;
        public SerialOutputSetup2 iw_setup;
        private AboutBox ix_about;
        private dataLogger ix_logger = new dataLogger();

        // Instance name from the command line ("" for the default instance).
        private string is_OverlayName = "";
        private IntPtr ix_DVR_hWnd = IntPtr.Zero;

        /// <summary>
        /// Copied from the constructor argument and public, so other classes can see which mode the
        /// form runs in.
        /// </summary>
        public bool ib_RemoteControlled = false;
        private bool ib_allowClose = false;
        private bool ib_firstRun = true;
        /// <summary>
        /// True while the constructor fills the connection boxes, so their TextChanged handlers
        /// return early instead of copying the same values back into ix_options.
        /// </summary>
        private bool ib_formLoading = true;
        private bool ib_closePending = false;
        private bool ib_usePanels = false;
        private bool ib_tw_remoteOpened = false;

        private bool bNEXUS_panel = false;
        private bool bNEXUS_ctrlLic = false;
        private bool bNEXUS_inputLic = false;
        /// <summary>
        /// Set only by the Record and Stop handlers, which always leave exactly one of the three
        /// true. pcf_status checks them in recording, stopped, error order, and only when the DVR
        /// itself reports no recording.
        /// </summary>
        private bool m_nexus_bRecording = false;
        private bool m_nexus_bStopped = false;
        private bool m_nexus_bError = false;

        // Channel titles for the overlay editor; Load replaces the licensed ones, "N/A" greys the rest.
        public string m_sd1_label = "SD1 N/A";
        public string m_sd2_label = "SD2 N/A";
        public string m_sd3_label = "SD3 N/A";
        public string m_sd4_label = "SD4 N/A";
        /// <summary>
        /// Slots five to eight are titled IP1 to IP4, although the field names keep the sd
        /// numbering.
        /// </summary>
        public string m_sd5_label = "IP1 N/A";
        public string m_sd6_label = "IP2 N/A";
        public string m_sd7_label = "IP3 N/A";
        public string m_sd8_label = "IP4 N/A";
        public string m_hd1_label = "HD1 N/A";
        public string m_hd2_label = "HD2 N/A";
        public string m_hd3_label = "HD3 N/A";
        public string m_hd4_label = "HD4 N/A";
        #endregion

        /// <summary>
        /// ab_remoteControlled starts the DVR-hosted mode; as_overlayName names an instance with
        /// its own registry key and overlay file ("" for the default one).
        /// </summary>
        public TELNEREXForm(bool ab_remoteControlled, string as_overlayName)
        {
            // Must run first; the lines below write to controls that it creates.
            InitializeComponent();

            ib_RemoteControlled = ab_remoteControlled;
            // A null name becomes "", so the default-instance test below and the options key treat
            // it like no name.
            is_OverlayName = as_overlayName ?? "";

            // Options are keyed by the instance name and loaded before the overlay path is built,
            // because varBasePath comes from them.
            ix_options = new dvrOptions(is_OverlayName);
            ix_options.loadREG();

            // The default instance uses "overlay-primary.xml" under the base path; an instance
            // named "cam2" uses "overlay-cam2.xml" instead.
            m_overlay = new overlay(ix_options.varBasePath + "/overlay-" + (is_OverlayName == "" ? "primary" : is_OverlayName) + ".xml");
            m_MSTinfo = new PelnoVo.SyriTixHD.MSTinfo();

            // Every one of the eight slots gets a bag constructed with 256, so readers never meet
            // a null even in slots no source uses.
            for (int i = 0; i < ix_properties.Length; i++) ix_properties[i] = new qsrPropertyBag(256);

            // ib_formLoading is still true, so these do not write back through their handlers.
            sle_nexusIP.Text = ix_options.nexus_ipAddress;
            sle_nexusCH1port.Text = ix_options.nexus_ipPort;
            cbx_nexus_fixedProjectPath.Checked = ix_options.nexus_fixProjectPath;
            // The override path box is editable only while the fixed-path option is on.
            sle_projectPath.Enabled = ix_options.nexus_fixProjectPath;
            sle_projectPath.Text = ix_options.nexus_projectPathOverride;
        }

        #region NEXUS event list
        /// <summary>
        /// Writes to a control, so it must run on the UI thread. The request handlers reach it only
        /// through their Invoke wrappers or when already on that thread.
        /// </summary>
        public void addNexusMessage(string as_message)
        {
            // Each entry is a 24-hour year-month-day time stamp, one space, the message and a line
            // break, appended after the existing text.
            mle_nexusEvents.AppendText(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + as_message + Environment.NewLine);
        }

        public void clearNexusMessage()
        {
            mle_nexusEvents.Clear();
        }
        #endregion

        #region Handlers
        /// <summary>
        /// Reuses the button's handler so the menu and the button act the same way.
        /// </summary>
        private void tsmi_overlay_Click(object sender, EventArgs e)
        {
            cb_overlay_Click(sender, e);
        }

        private void tsmi_overlaySecondary_Click(object sender, EventArgs e)
        {
            cb_overlay2_Click(sender, e);
        }

        private void LegacyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Available is the item's own setting; Visible also depends on the closed File menu.
            bool lb_show = !openConfigurationToolStripMenuItem.Available;
            // All five items take the same value so they appear and disappear together. Each click
            // flips them according to the current state of openConfigurationToolStripMenuItem.
            toolStripTextBox1.Available = lb_show;
            toolStripSeparator4.Available = lb_show;
            toolStripSeparator5.Available = lb_show;
            openConfigurationToolStripMenuItem.Available = lb_show;
            saveConfigurationToolStripMenuItem.Available = lb_show;
        }

        private void sle_nexusIP_TextChanged(object sender, EventArgs e)
        {
            // Skips the copy during construction, when the box is being filled from ix_options
            // itself.
            if (ib_formLoading)
                return;
            ix_options.nexus_ipAddress = sle_nexusIP.Text;
        }

        private void sle_nexusCH1port_TextChanged(object sender, EventArgs e)
        {
            // Same guard as the address box; the port is kept as text, exactly as typed.
            if (ib_formLoading)
                return;
            ix_options.nexus_ipPort = sle_nexusCH1port.Text;
        }

        /// <summary>
        /// Runs on every timer tick and makes each open input scan the overlay and the listener
        /// fields for values.
        /// </summary>
        private void t_eventCheck_Tick(object sender, EventArgs e)
        {
            // Overlay- and NEXUS-sourced inputs have no data of their own: poll them here.
            for (int i = 0; i < ix_inputs.Length; i++)
            {
                // Slots can be empty or closed; both are skipped.
                if (ix_inputs[i] != null && ix_inputs[i].isOpen)
                {
                    ix_inputs[i].scanOverlay();
                    ix_inputs[i].scanNexusOverlay();
                }
            }
        }
        #endregion

        #region Platform
        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Free and total space of the volume holding the directory lpDirectoryName (the mounted
        /// volume with the longest root that prefixes its full path). False when the directory
        /// does not exist or no ready volume holds it.
        /// </summary>
        private static bool GetDiskFreeSpaceEx(string lpDirectoryName, out UInt64 lpFreeBytesAvailable, out UInt64 lpTotalNumberOfBytes, out UInt64 lpTotalNumberOfFreeBytes)
        {
            // The outputs are zeroed first, so every false return from the checks before the space
            // is read leaves them at 0.
            lpFreeBytesAvailable = 0;
            lpTotalNumberOfBytes = 0;
            lpTotalNumberOfFreeBytes = 0;
            try
            {
                // A relative path is resolved against the current directory. Bad path syntax
                // throws here and ends in the catch below, returning false.
                string ls_full = Path.GetFullPath(lpDirectoryName);
                if (!Directory.Exists(ls_full)) return false;
                DriveInfo lx_best = null;
                foreach (DriveInfo lx_drive in DriveInfo.GetDrives())
                {
                    string ls_root = lx_drive.RootDirectory.FullName;
                    // The prefix test ignores case, so a root of "C:\" matches "c:\vtr".
                    if (!ls_full.StartsWith(ls_root, StringComparison.OrdinalIgnoreCase)) continue;
                    // "/home" holds "/home/x" but not "/homes".
                    if (ls_full.Length > ls_root.Length && ls_root[ls_root.Length - 1] != Path.DirectorySeparatorChar
                        && ls_full[ls_root.Length] != Path.DirectorySeparatorChar) continue;
                    // The longest matching root wins. For "/mnt/data/rec", both "/" and
                    // "/mnt/data" match, and "/mnt/data" is chosen.
                    if (lx_best == null || ls_root.Length > lx_best.RootDirectory.FullName.Length) lx_best = lx_drive;
                }
                // A drive that is not ready, such as an empty removable drive, reports no space,
                // so false is returned.
                if (lx_best == null || !lx_best.IsReady) return false;
                // AvailableFreeSpace takes per-user quotas into account and TotalFreeSpace does
                // not, so the two values can differ.
                lpFreeBytesAvailable = (UInt64)lx_best.AvailableFreeSpace;
                lpTotalNumberOfBytes = (UInt64)lx_best.TotalSize;
                lpTotalNumberOfFreeBytes = (UInt64)lx_best.TotalFreeSpace;
                return true;
            }
            catch (Exception)
            {
                // Any exception from the path or drive queries gives false.
                return false;
            }
        }
        #endregion

        #region Designer fields
        /// <summary>
        /// Controls created by InitializeComponent. Several are public so other classes can write
        /// to them directly.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer t_closeAbout;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem loadConfigFile_tsmi;
        private System.Windows.Forms.ToolStripMenuItem saveConfigFile_tsmi;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem tsmi_file_enableLogging;
        private System.Windows.Forms.ToolStripMenuItem tsmi_file_enableLog;
        private System.Windows.Forms.ToolStripMenuItem tsmi_file_disableLog;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem tsmi_file_StartManualLogging;
        private System.Windows.Forms.ToolStripMenuItem tsmi_file_StopManualLogging;
        private System.Windows.Forms.ToolStripSeparator tss_file_logging;
        private System.Windows.Forms.ToolStripMenuItem TPSmenu_toolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NEXUSDVR_ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NEXUSpanel_ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pelnoVoSyriTixToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pelnoVoV1DVRToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem openConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem defaultToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem profile1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem profile2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem profile3ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmi_overlay;
        private System.Windows.Forms.ToolStripMenuItem tsmi_overlaySecondary;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setupInput1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setupInput2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setupInput3ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setupInput4ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem setupOutputToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdatesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem LegacyToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem aboutTELNEREXToolStripMenuItem;
        private System.Windows.Forms.Button btn_setup1;
        public System.Windows.Forms.GroupBox gb_input1;
        public System.Windows.Forms.TextBox sle_in_fields1;
        private System.Windows.Forms.TextBox sle_in_raw1;
        private System.Windows.Forms.Button btn_stop1;
        private System.Windows.Forms.Button btn_test1;
        private System.Windows.Forms.Button btn_run1;
        public System.Windows.Forms.GroupBox gb_input2;
        public System.Windows.Forms.TextBox sle_in_fields2;
        private System.Windows.Forms.TextBox sle_in_raw2;
        private System.Windows.Forms.Button btn_stop2;
        private System.Windows.Forms.Button btn_run2;
        private System.Windows.Forms.Button btn_setup2;
        public System.Windows.Forms.GroupBox gb_input3;
        public System.Windows.Forms.TextBox sle_in_fields3;
        private System.Windows.Forms.TextBox sle_in_raw3;
        private System.Windows.Forms.Button btn_stop3;
        private System.Windows.Forms.Button btn_run3;
        private System.Windows.Forms.Button btn_setup3;
        public System.Windows.Forms.GroupBox gb_input4;
        private System.Windows.Forms.Button btn_pyTest;
        public System.Windows.Forms.TextBox sle_in_fields4;
        private System.Windows.Forms.TextBox sle_in_raw4;
        private System.Windows.Forms.Button btn_stop4;
        private System.Windows.Forms.Button btn_run4;
        private System.Windows.Forms.Button btn_setup4;
        public System.Windows.Forms.GroupBox gb_output1;
        public System.Windows.Forms.Button cb_overlay;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox sle_out_fields1;
        private System.Windows.Forms.Button btn_testOut1;
        public System.Windows.Forms.TextBox sle_out_raw1;
        private System.Windows.Forms.Button btn_stopOutput;
        private System.Windows.Forms.Button btn_runOutput;
        private System.Windows.Forms.Button btn_outputSetup;
        private System.Windows.Forms.Timer t_closePending;
        private System.Windows.Forms.Label st_remoteActive;
        private System.Windows.Forms.Timer t_eventCheck;
        private System.Windows.Forms.PictureBox pb_remote;
        private System.Windows.Forms.Panel panel_nexus;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_event;
        /// <summary>
        /// The event log that addNexusMessage appends to and clearNexusMessage empties.
        /// </summary>
        private System.Windows.Forms.TextBox mle_nexusEvents;
        private System.Windows.Forms.Button btn_nexusEventsClear;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TextBox mle_availableFields;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TextBox mle_fieldValues;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox mle_overlayLayout;
        private System.Windows.Forms.TextBox sle_overlayGUID;
        private System.Windows.Forms.TextBox sle_overlayWidth;
        private System.Windows.Forms.TextBox sle_overlayHeight;
        private System.Windows.Forms.TextBox sle_overlaySource;
        private System.Windows.Forms.TextBox sle_overlayName;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TabPage tabPage_summary;
        private System.Windows.Forms.CheckBox cbx_nexus_fixedProjectPath;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rb_closed;
        private System.Windows.Forms.RadioButton rb_opened;
        private System.Windows.Forms.RadioButton rb_listening;
        private System.Windows.Forms.RadioButton rb_shutdown;
        /// <summary>
        /// Shows "Listening...", the endpoint or "Shutdown", as set by cf_updateNexusStatus.
        /// </summary>
        private System.Windows.Forms.TextBox sle_nexusConnection;
        private System.Windows.Forms.TextBox sle_template;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox sle_fileDuration;
        private System.Windows.Forms.Label label21;
        /// <summary>
        /// Used as both the template and the filename when a still is written to disk.
        /// </summary>
        private System.Windows.Forms.TextBox sle_stillFilename;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.RadioButton rb_error;
        private System.Windows.Forms.TextBox sle_fileSplit;
        private System.Windows.Forms.TextBox sle_device;
        private System.Windows.Forms.Label label10;
        /// <summary>
        /// Holds the ROV text that the Record handler puts into generated file names.
        /// </summary>
        private System.Windows.Forms.TextBox sle_rov;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// Shows the survey time sent by the client; the fallback still image has this text drawn
        /// on it.
        /// </summary>
        private System.Windows.Forms.TextBox sle_surveyTime;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox cbx_record;
        private System.Windows.Forms.RadioButton rb_stopped;
        private System.Windows.Forms.RadioButton rb_recording;
        private System.Windows.Forms.RadioButton rb_ready;
        private System.Windows.Forms.TextBox sle_disk;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox sle_duration;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox sle_filename;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// The channel name used in record file names and returned by pcf_status.
        /// </summary>
        private System.Windows.Forms.TextBox sle_channel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox sle_projectPath;
        private System.Windows.Forms.TextBox sle_path;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Holds the last state string from cf_status; frame replies copy it into their State
        /// attribute.
        /// </summary>
        private System.Windows.Forms.TextBox sle_status;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox sle_nexusIP;
        /// <summary>
        /// Its text, "OPEN" or "CLOSE", is the only record of whether the listener is running.
        /// </summary>
        private System.Windows.Forms.Button btn_nexusOpen;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.TextBox sle_nexusCH1port;
        public System.Windows.Forms.GroupBox gb_output2;
        private System.Windows.Forms.Button cb_overlay2;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        public System.Windows.Forms.TextBox sle_out_fields2;
        private System.Windows.Forms.Button btn_testOut2;
        public System.Windows.Forms.TextBox sle_out_raw2;
        private System.Windows.Forms.Button btn_stopOutput2;
        private System.Windows.Forms.Button btn_runOutput2;
        private System.Windows.Forms.Button btn_output2Setup;
        private System.Windows.Forms.Label st_overlayName;
        private System.Windows.Forms.ToolTip toolTip1;
        #endregion
    }
}
