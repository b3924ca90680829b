namespace TELNEREX
{
    public partial class TELNEREXForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TELNEREXForm));
            this.t_closeAbout = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.loadConfigFile_tsmi = new System.Windows.Forms.ToolStripMenuItem();
            this.saveConfigFile_tsmi = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_file_enableLogging = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_file_enableLog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_file_disableLog = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_file_StartManualLogging = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_file_StopManualLogging = new System.Windows.Forms.ToolStripMenuItem();
            this.tss_file_logging = new System.Windows.Forms.ToolStripSeparator();
            this.TPSmenu_toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NEXUSDVR_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NEXUSpanel_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pelnoVoSyriTixToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pelnoVoV1DVRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.openConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profile1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profile2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profile3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_overlay = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_overlaySecondary = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setupInput1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setupInput2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setupInput3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setupInput4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.setupOutputToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.LegacyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutTELNEREXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btn_setup1 = new System.Windows.Forms.Button();
            this.gb_input1 = new System.Windows.Forms.GroupBox();
            this.sle_in_fields1 = new System.Windows.Forms.TextBox();
            this.sle_in_raw1 = new System.Windows.Forms.TextBox();
            this.btn_stop1 = new System.Windows.Forms.Button();
            this.btn_test1 = new System.Windows.Forms.Button();
            this.btn_run1 = new System.Windows.Forms.Button();
            this.gb_input2 = new System.Windows.Forms.GroupBox();
            this.sle_in_fields2 = new System.Windows.Forms.TextBox();
            this.sle_in_raw2 = new System.Windows.Forms.TextBox();
            this.btn_stop2 = new System.Windows.Forms.Button();
            this.btn_run2 = new System.Windows.Forms.Button();
            this.btn_setup2 = new System.Windows.Forms.Button();
            this.gb_input3 = new System.Windows.Forms.GroupBox();
            this.sle_in_fields3 = new System.Windows.Forms.TextBox();
            this.sle_in_raw3 = new System.Windows.Forms.TextBox();
            this.btn_stop3 = new System.Windows.Forms.Button();
            this.btn_run3 = new System.Windows.Forms.Button();
            this.btn_setup3 = new System.Windows.Forms.Button();
            this.gb_input4 = new System.Windows.Forms.GroupBox();
            this.btn_pyTest = new System.Windows.Forms.Button();
            this.sle_in_fields4 = new System.Windows.Forms.TextBox();
            this.sle_in_raw4 = new System.Windows.Forms.TextBox();
            this.btn_stop4 = new System.Windows.Forms.Button();
            this.btn_run4 = new System.Windows.Forms.Button();
            this.btn_setup4 = new System.Windows.Forms.Button();
            this.gb_output1 = new System.Windows.Forms.GroupBox();
            this.cb_overlay = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.sle_out_fields1 = new System.Windows.Forms.TextBox();
            this.btn_testOut1 = new System.Windows.Forms.Button();
            this.sle_out_raw1 = new System.Windows.Forms.TextBox();
            this.btn_stopOutput = new System.Windows.Forms.Button();
            this.btn_runOutput = new System.Windows.Forms.Button();
            this.btn_outputSetup = new System.Windows.Forms.Button();
            this.t_closePending = new System.Windows.Forms.Timer(this.components);
            this.st_remoteActive = new System.Windows.Forms.Label();
            this.t_eventCheck = new System.Windows.Forms.Timer(this.components);
            this.pb_remote = new System.Windows.Forms.PictureBox();
            this.panel_nexus = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_event = new System.Windows.Forms.TabPage();
            this.mle_nexusEvents = new System.Windows.Forms.TextBox();
            this.btn_nexusEventsClear = new System.Windows.Forms.Button();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.mle_availableFields = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.mle_fieldValues = new System.Windows.Forms.TextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.label17 = new System.Windows.Forms.Label();
            this.mle_overlayLayout = new System.Windows.Forms.TextBox();
            this.sle_overlayGUID = new System.Windows.Forms.TextBox();
            this.sle_overlayWidth = new System.Windows.Forms.TextBox();
            this.sle_overlayHeight = new System.Windows.Forms.TextBox();
            this.sle_overlaySource = new System.Windows.Forms.TextBox();
            this.sle_overlayName = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.tabPage_summary = new System.Windows.Forms.TabPage();
            this.cbx_nexus_fixedProjectPath = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rb_closed = new System.Windows.Forms.RadioButton();
            this.rb_opened = new System.Windows.Forms.RadioButton();
            this.rb_listening = new System.Windows.Forms.RadioButton();
            this.rb_shutdown = new System.Windows.Forms.RadioButton();
            this.sle_nexusConnection = new System.Windows.Forms.TextBox();
            this.sle_template = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.sle_fileDuration = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.sle_stillFilename = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.rb_error = new System.Windows.Forms.RadioButton();
            this.sle_fileSplit = new System.Windows.Forms.TextBox();
            this.sle_device = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.sle_rov = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.sle_surveyTime = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbx_record = new System.Windows.Forms.CheckBox();
            this.rb_stopped = new System.Windows.Forms.RadioButton();
            this.rb_recording = new System.Windows.Forms.RadioButton();
            this.rb_ready = new System.Windows.Forms.RadioButton();
            this.sle_disk = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.sle_duration = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.sle_filename = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.sle_channel = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.sle_projectPath = new System.Windows.Forms.TextBox();
            this.sle_path = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.sle_status = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.sle_nexusIP = new System.Windows.Forms.TextBox();
            this.btn_nexusOpen = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.sle_nexusCH1port = new System.Windows.Forms.TextBox();
            this.gb_output2 = new System.Windows.Forms.GroupBox();
            this.cb_overlay2 = new System.Windows.Forms.Button();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.sle_out_fields2 = new System.Windows.Forms.TextBox();
            this.btn_testOut2 = new System.Windows.Forms.Button();
            this.sle_out_raw2 = new System.Windows.Forms.TextBox();
            this.btn_stopOutput2 = new System.Windows.Forms.Button();
            this.btn_runOutput2 = new System.Windows.Forms.Button();
            this.btn_output2Setup = new System.Windows.Forms.Button();
            this.st_overlayName = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.menuStrip1.SuspendLayout();
            this.gb_input1.SuspendLayout();
            this.gb_input2.SuspendLayout();
            this.gb_input3.SuspendLayout();
            this.gb_input4.SuspendLayout();
            this.gb_output1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_remote)).BeginInit();
            this.panel_nexus.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage_event.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage_summary.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gb_output2.SuspendLayout();
            this.SuspendLayout();
            // 
            // t_closeAbout
            // 
            this.t_closeAbout.Interval = 2000;
            this.t_closeAbout.Tick += new System.EventHandler(this.t_closeAbout_Tick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.tsmi_overlay,
            this.tsmi_overlaySecondary,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(897, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBox1,
            this.toolStripSeparator4,
            this.loadConfigFile_tsmi,
            this.saveConfigFile_tsmi,
            this.toolStripSeparator7,
            this.tsmi_file_enableLogging,
            this.tss_file_logging,
            this.TPSmenu_toolStripMenuItem,
            this.toolStripSeparator5,
            this.openConfigurationToolStripMenuItem,
            this.saveConfigurationToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripTextBox1.ReadOnly = true;
            this.toolStripTextBox1.Size = new System.Drawing.Size(125, 23);
            this.toolStripTextBox1.Text = "ProfileSelected: Default";
            this.toolStripTextBox1.Visible = false;
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(202, 6);
            this.toolStripSeparator4.Visible = false;
            // 
            // loadConfigFile_tsmi
            // 
            this.loadConfigFile_tsmi.Name = "loadConfigFile_tsmi";
            this.loadConfigFile_tsmi.Size = new System.Drawing.Size(205, 22);
            this.loadConfigFile_tsmi.Text = "Load Configuration File";
            this.loadConfigFile_tsmi.Click += new System.EventHandler(this.loadConfigFile_tsmi_Click);
            // 
            // saveConfigFile_tsmi
            // 
            this.saveConfigFile_tsmi.Name = "saveConfigFile_tsmi";
            this.saveConfigFile_tsmi.Size = new System.Drawing.Size(205, 22);
            this.saveConfigFile_tsmi.Text = "Save Configuration File";
            this.saveConfigFile_tsmi.Click += new System.EventHandler(this.saveConfigFile_tsmi_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(202, 6);
            // 
            // tsmi_file_enableLogging
            // 
            this.tsmi_file_enableLogging.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_file_enableLog,
            this.tsmi_file_disableLog,
            this.toolStripSeparator8,
            this.tsmi_file_StartManualLogging,
            this.tsmi_file_StopManualLogging});
            this.tsmi_file_enableLogging.Name = "tsmi_file_enableLogging";
            this.tsmi_file_enableLogging.Size = new System.Drawing.Size(205, 22);
            this.tsmi_file_enableLogging.Text = "Enable RawData Logging";
            this.tsmi_file_enableLogging.Click += new System.EventHandler(this.tsmi_file_enableLogging_Click);
            // 
            // tsmi_file_enableLog
            // 
            this.tsmi_file_enableLog.Name = "tsmi_file_enableLog";
            this.tsmi_file_enableLog.Size = new System.Drawing.Size(231, 22);
            this.tsmi_file_enableLog.Text = "Enable RawData Logging";
            this.tsmi_file_enableLog.Click += new System.EventHandler(this.tsmi_file_enableLog_Click);
            // 
            // tsmi_file_disableLog
            // 
            this.tsmi_file_disableLog.Name = "tsmi_file_disableLog";
            this.tsmi_file_disableLog.Size = new System.Drawing.Size(231, 22);
            this.tsmi_file_disableLog.Text = "Disable RawData Logging";
            this.tsmi_file_disableLog.Click += new System.EventHandler(this.tsmi_file_disableLog_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(228, 6);
            // 
            // tsmi_file_StartManualLogging
            // 
            this.tsmi_file_StartManualLogging.Name = "tsmi_file_StartManualLogging";
            this.tsmi_file_StartManualLogging.Size = new System.Drawing.Size(231, 22);
            this.tsmi_file_StartManualLogging.Text = "Start Log to TELNEREX-DataLog.log";
            this.tsmi_file_StartManualLogging.Click += new System.EventHandler(this.tsmi_file_StartManualLogging_Click);
            // 
            // tsmi_file_StopManualLogging
            // 
            this.tsmi_file_StopManualLogging.Name = "tsmi_file_StopManualLogging";
            this.tsmi_file_StopManualLogging.Size = new System.Drawing.Size(231, 22);
            this.tsmi_file_StopManualLogging.Text = "Stop Log to TELNEREX-DataLog.log";
            this.tsmi_file_StopManualLogging.Click += new System.EventHandler(this.tsmi_file_StopManualLogging_Click);
            // 
            // tss_file_logging
            // 
            this.tss_file_logging.Name = "tss_file_logging";
            this.tss_file_logging.Size = new System.Drawing.Size(202, 6);
            // 
            // TPSmenu_toolStripMenuItem
            // 
            this.TPSmenu_toolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NEXUSDVR_ToolStripMenuItem,
            this.NEXUSpanel_ToolStripMenuItem,
            this.pelnoVoSyriTixToolStripMenuItem,
            this.pelnoVoV1DVRToolStripMenuItem});
            this.TPSmenu_toolStripMenuItem.Name = "TPSmenu_toolStripMenuItem";
            this.TPSmenu_toolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.TPSmenu_toolStripMenuItem.Text = "3rd Party Support";
            // 
            // NEXUSDVR_ToolStripMenuItem
            // 
            this.NEXUSDVR_ToolStripMenuItem.CheckOnClick = true;
            this.NEXUSDVR_ToolStripMenuItem.Name = "NEXUSDVR_ToolStripMenuItem";
            this.NEXUSDVR_ToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.NEXUSDVR_ToolStripMenuItem.Text = "NEXUS V2 DVR";
            this.NEXUSDVR_ToolStripMenuItem.Click += new System.EventHandler(this.NEXUSDVR_ToolStripMenuItem_Click);
            // 
            // NEXUSpanel_ToolStripMenuItem
            // 
            this.NEXUSpanel_ToolStripMenuItem.CheckOnClick = true;
            this.NEXUSpanel_ToolStripMenuItem.Name = "NEXUSpanel_ToolStripMenuItem";
            this.NEXUSpanel_ToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.NEXUSpanel_ToolStripMenuItem.Text = "Show/Hide Nexus Gateway";
            this.NEXUSpanel_ToolStripMenuItem.Visible = false;
            this.NEXUSpanel_ToolStripMenuItem.Click += new System.EventHandler(this.NEXUSpanel_ToolStripMenuItem_Click);
            // 
            // pelnoVoSyriTixToolStripMenuItem
            // 
            this.pelnoVoSyriTixToolStripMenuItem.Enabled = false;
            this.pelnoVoSyriTixToolStripMenuItem.Name = "pelnoVoSyriTixToolStripMenuItem";
            this.pelnoVoSyriTixToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.pelnoVoSyriTixToolStripMenuItem.Text = "PelnoVo SyriTix";
            // 
            // pelnoVoV1DVRToolStripMenuItem
            // 
            this.pelnoVoV1DVRToolStripMenuItem.Enabled = false;
            this.pelnoVoV1DVRToolStripMenuItem.Name = "pelnoVoV1DVRToolStripMenuItem";
            this.pelnoVoV1DVRToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.pelnoVoV1DVRToolStripMenuItem.Text = "PelnoVo V1 DVR";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(202, 6);
            this.toolStripSeparator5.Visible = false;
            // 
            // openConfigurationToolStripMenuItem
            // 
            this.openConfigurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defaultToolStripMenuItem,
            this.profile1ToolStripMenuItem,
            this.profile2ToolStripMenuItem,
            this.profile3ToolStripMenuItem});
            this.openConfigurationToolStripMenuItem.Name = "openConfigurationToolStripMenuItem";
            this.openConfigurationToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.openConfigurationToolStripMenuItem.Text = "Select Profile";
            this.openConfigurationToolStripMenuItem.Visible = false;
            // 
            // defaultToolStripMenuItem
            // 
            this.defaultToolStripMenuItem.Name = "defaultToolStripMenuItem";
            this.defaultToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.defaultToolStripMenuItem.Text = "Default";
            this.defaultToolStripMenuItem.Click += new System.EventHandler(this.defaultToolStripMenuItem_Click);
            // 
            // profile1ToolStripMenuItem
            // 
            this.profile1ToolStripMenuItem.Name = "profile1ToolStripMenuItem";
            this.profile1ToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.profile1ToolStripMenuItem.Text = "Profile 1";
            this.profile1ToolStripMenuItem.Click += new System.EventHandler(this.profile1ToolStripMenuItem_Click);
            // 
            // profile2ToolStripMenuItem
            // 
            this.profile2ToolStripMenuItem.Name = "profile2ToolStripMenuItem";
            this.profile2ToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.profile2ToolStripMenuItem.Text = "Profile 2";
            this.profile2ToolStripMenuItem.Click += new System.EventHandler(this.profile2ToolStripMenuItem_Click);
            // 
            // profile3ToolStripMenuItem
            // 
            this.profile3ToolStripMenuItem.Name = "profile3ToolStripMenuItem";
            this.profile3ToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.profile3ToolStripMenuItem.Text = "Profile 3";
            this.profile3ToolStripMenuItem.Click += new System.EventHandler(this.profile3ToolStripMenuItem_Click);
            // 
            // saveConfigurationToolStripMenuItem
            // 
            this.saveConfigurationToolStripMenuItem.Name = "saveConfigurationToolStripMenuItem";
            this.saveConfigurationToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.saveConfigurationToolStripMenuItem.Text = "Save Selected Profile";
            this.saveConfigurationToolStripMenuItem.Visible = false;
            this.saveConfigurationToolStripMenuItem.Click += new System.EventHandler(this.saveConfigurationToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(202, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // tsmi_overlay
            // 
            this.tsmi_overlay.Name = "tsmi_overlay";
            this.tsmi_overlay.Size = new System.Drawing.Size(59, 20);
            this.tsmi_overlay.Text = "Overlay";
            this.tsmi_overlay.Click += new System.EventHandler(this.tsmi_overlay_Click);
            // 
            // tsmi_overlaySecondary
            // 
            this.tsmi_overlaySecondary.Name = "tsmi_overlaySecondary";
            this.tsmi_overlaySecondary.Size = new System.Drawing.Size(122, 20);
            this.tsmi_overlaySecondary.Text = "Overlay(Secondary)";
            this.tsmi_overlaySecondary.Visible = false;
            this.tsmi_overlaySecondary.Click += new System.EventHandler(this.tsmi_overlaySecondary_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setupInput1ToolStripMenuItem,
            this.setupInput2ToolStripMenuItem,
            this.setupInput3ToolStripMenuItem,
            this.setupInput4ToolStripMenuItem,
            this.toolStripSeparator3,
            this.setupOutputToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // setupInput1ToolStripMenuItem
            // 
            this.setupInput1ToolStripMenuItem.Name = "setupInput1ToolStripMenuItem";
            this.setupInput1ToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.setupInput1ToolStripMenuItem.Text = "Setup Input 1";
            this.setupInput1ToolStripMenuItem.Click += new System.EventHandler(this.setupInput1ToolStripMenuItem_Click);
            // 
            // setupInput2ToolStripMenuItem
            // 
            this.setupInput2ToolStripMenuItem.Name = "setupInput2ToolStripMenuItem";
            this.setupInput2ToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.setupInput2ToolStripMenuItem.Text = "Setup Input 2";
            this.setupInput2ToolStripMenuItem.Click += new System.EventHandler(this.setupInput2ToolStripMenuItem_Click);
            // 
            // setupInput3ToolStripMenuItem
            // 
            this.setupInput3ToolStripMenuItem.Name = "setupInput3ToolStripMenuItem";
            this.setupInput3ToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.setupInput3ToolStripMenuItem.Text = "Setup Input 3";
            this.setupInput3ToolStripMenuItem.Click += new System.EventHandler(this.setupInput3ToolStripMenuItem_Click);
            // 
            // setupInput4ToolStripMenuItem
            // 
            this.setupInput4ToolStripMenuItem.Name = "setupInput4ToolStripMenuItem";
            this.setupInput4ToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.setupInput4ToolStripMenuItem.Text = "Setup Input 4";
            this.setupInput4ToolStripMenuItem.Click += new System.EventHandler(this.setupInput4ToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(142, 6);
            // 
            // setupOutputToolStripMenuItem
            // 
            this.setupOutputToolStripMenuItem.Name = "setupOutputToolStripMenuItem";
            this.setupOutputToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.setupOutputToolStripMenuItem.Text = "Setup Output";
            this.setupOutputToolStripMenuItem.Click += new System.EventHandler(this.setupOutputToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkForUpdatesToolStripMenuItem,
            this.toolStripSeparator2,
            this.LegacyToolStripMenuItem,
            this.toolStripSeparator6,
            this.aboutTELNEREXToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // checkForUpdatesToolStripMenuItem
            // 
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            this.checkForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.checkForUpdatesToolStripMenuItem.Text = "Check for updates";
            this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(202, 6);
            // 
            // LegacyToolStripMenuItem
            // 
            this.LegacyToolStripMenuItem.Name = "LegacyToolStripMenuItem";
            this.LegacyToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.LegacyToolStripMenuItem.Text = "Show/Hide Legacy Tools";
            this.LegacyToolStripMenuItem.Click += new System.EventHandler(this.LegacyToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(202, 6);
            // 
            // aboutTELNEREXToolStripMenuItem
            // 
            this.aboutTELNEREXToolStripMenuItem.Name = "aboutTELNEREXToolStripMenuItem";
            this.aboutTELNEREXToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.aboutTELNEREXToolStripMenuItem.Text = "About TELNEREX";
            this.aboutTELNEREXToolStripMenuItem.Click += new System.EventHandler(this.aboutTELNEREXToolStripMenuItem_Click);
            // 
            // btn_setup1
            // 
            this.btn_setup1.Location = new System.Drawing.Point(193, 206);
            this.btn_setup1.Name = "btn_setup1";
            this.btn_setup1.Size = new System.Drawing.Size(75, 23);
            this.btn_setup1.TabIndex = 1;
            this.btn_setup1.Text = "SETUP";
            this.btn_setup1.UseVisualStyleBackColor = true;
            this.btn_setup1.Click += new System.EventHandler(this.button1_Click);
            // 
            // gb_input1
            // 
            this.gb_input1.Controls.Add(this.sle_in_fields1);
            this.gb_input1.Controls.Add(this.sle_in_raw1);
            this.gb_input1.Controls.Add(this.btn_stop1);
            this.gb_input1.Controls.Add(this.btn_test1);
            this.gb_input1.Controls.Add(this.btn_run1);
            this.gb_input1.Controls.Add(this.btn_setup1);
            this.gb_input1.Location = new System.Drawing.Point(12, 27);
            this.gb_input1.Name = "gb_input1";
            this.gb_input1.Size = new System.Drawing.Size(282, 235);
            this.gb_input1.TabIndex = 2;
            this.gb_input1.TabStop = false;
            this.gb_input1.Text = "Input 1 [COM1:9600-n-8-1]";
            // 
            // sle_in_fields1
            // 
            this.sle_in_fields1.BackColor = System.Drawing.SystemColors.Window;
            this.sle_in_fields1.Location = new System.Drawing.Point(9, 87);
            this.sle_in_fields1.Multiline = true;
            this.sle_in_fields1.Name = "sle_in_fields1";
            this.sle_in_fields1.ReadOnly = true;
            this.sle_in_fields1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sle_in_fields1.Size = new System.Drawing.Size(259, 113);
            this.sle_in_fields1.TabIndex = 4;
            // 
            // sle_in_raw1
            // 
            this.sle_in_raw1.BackColor = System.Drawing.SystemColors.Window;
            this.sle_in_raw1.Location = new System.Drawing.Point(9, 30);
            this.sle_in_raw1.Multiline = true;
            this.sle_in_raw1.Name = "sle_in_raw1";
            this.sle_in_raw1.ReadOnly = true;
            this.sle_in_raw1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sle_in_raw1.Size = new System.Drawing.Size(259, 51);
            this.sle_in_raw1.TabIndex = 4;
            // 
            // btn_stop1
            // 
            this.btn_stop1.Enabled = false;
            this.btn_stop1.Location = new System.Drawing.Point(66, 206);
            this.btn_stop1.Name = "btn_stop1";
            this.btn_stop1.Size = new System.Drawing.Size(51, 23);
            this.btn_stop1.TabIndex = 3;
            this.btn_stop1.Text = "STOP";
            this.btn_stop1.UseVisualStyleBackColor = true;
            this.btn_stop1.Click += new System.EventHandler(this.btn_stop1_Click);
            // 
            // btn_test1
            // 
            this.btn_test1.Location = new System.Drawing.Point(123, 206);
            this.btn_test1.Name = "btn_test1";
            this.btn_test1.Size = new System.Drawing.Size(51, 23);
            this.btn_test1.TabIndex = 3;
            this.btn_test1.Text = "TEST";
            this.btn_test1.UseVisualStyleBackColor = true;
            this.btn_test1.Visible = false;
            this.btn_test1.Click += new System.EventHandler(this.btn_testIn1_Click);
            // 
            // btn_run1
            // 
            this.btn_run1.Location = new System.Drawing.Point(9, 206);
            this.btn_run1.Name = "btn_run1";
            this.btn_run1.Size = new System.Drawing.Size(51, 23);
            this.btn_run1.TabIndex = 3;
            this.btn_run1.Text = "RUN";
            this.btn_run1.UseVisualStyleBackColor = true;
            this.btn_run1.Click += new System.EventHandler(this.btn_run1_Click);
            // 
            // gb_input2
            // 
            this.gb_input2.Controls.Add(this.sle_in_fields2);
            this.gb_input2.Controls.Add(this.sle_in_raw2);
            this.gb_input2.Controls.Add(this.btn_stop2);
            this.gb_input2.Controls.Add(this.btn_run2);
            this.gb_input2.Controls.Add(this.btn_setup2);
            this.gb_input2.Location = new System.Drawing.Point(300, 27);
            this.gb_input2.Name = "gb_input2";
            this.gb_input2.Size = new System.Drawing.Size(282, 235);
            this.gb_input2.TabIndex = 2;
            this.gb_input2.TabStop = false;
            this.gb_input2.Text = "Input 2 [COM2:9600-n-8-1]";
            // 
            // sle_in_fields2
            // 
            this.sle_in_fields2.BackColor = System.Drawing.SystemColors.Window;
            this.sle_in_fields2.Location = new System.Drawing.Point(9, 87);
            this.sle_in_fields2.Multiline = true;
            this.sle_in_fields2.Name = "sle_in_fields2";
            this.sle_in_fields2.ReadOnly = true;
            this.sle_in_fields2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sle_in_fields2.Size = new System.Drawing.Size(259, 113);
            this.sle_in_fields2.TabIndex = 4;
            // 
            // sle_in_raw2
            // 
            this.sle_in_raw2.BackColor = System.Drawing.SystemColors.Window;
            this.sle_in_raw2.Location = new System.Drawing.Point(9, 30);
            this.sle_in_raw2.Multiline = true;
            this.sle_in_raw2.Name = "sle_in_raw2";
            this.sle_in_raw2.ReadOnly = true;
            this.sle_in_raw2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sle_in_raw2.Size = new System.Drawing.Size(259, 51);
            this.sle_in_raw2.TabIndex = 4;
            // 
            // btn_stop2
            // 
            this.btn_stop2.Enabled = false;
            this.btn_stop2.Location = new System.Drawing.Point(66, 206);
            this.btn_stop2.Name = "btn_stop2";
            this.btn_stop2.Size = new System.Drawing.Size(51, 23);
            this.btn_stop2.TabIndex = 3;
            this.btn_stop2.Text = "STOP";
            this.btn_stop2.UseVisualStyleBackColor = true;
            this.btn_stop2.Click += new System.EventHandler(this.btn_stop2_Click);
            // 
            // btn_run2
            // 
            this.btn_run2.Location = new System.Drawing.Point(9, 206);
            this.btn_run2.Name = "btn_run2";
            this.btn_run2.Size = new System.Drawing.Size(51, 23);
            this.btn_run2.TabIndex = 3;
            this.btn_run2.Text = "RUN";
            this.btn_run2.UseVisualStyleBackColor = true;
            this.btn_run2.Click += new System.EventHandler(this.btn_run2_Click);
            // 
            // btn_setup2
            // 
            this.btn_setup2.Location = new System.Drawing.Point(193, 206);
            this.btn_setup2.Name = "btn_setup2";
            this.btn_setup2.Size = new System.Drawing.Size(75, 23);
            this.btn_setup2.TabIndex = 1;
            this.btn_setup2.Text = "SETUP";
            this.btn_setup2.UseVisualStyleBackColor = true;
            this.btn_setup2.Click += new System.EventHandler(this.button2_Click);
            // 
            // gb_input3
            // 
            this.gb_input3.Controls.Add(this.sle_in_fields3);
            this.gb_input3.Controls.Add(this.sle_in_raw3);
            this.gb_input3.Controls.Add(this.btn_stop3);
            this.gb_input3.Controls.Add(this.btn_run3);
            this.gb_input3.Controls.Add(this.btn_setup3);
            this.gb_input3.Location = new System.Drawing.Point(12, 268);
            this.gb_input3.Name = "gb_input3";
            this.gb_input3.Size = new System.Drawing.Size(282, 235);
            this.gb_input3.TabIndex = 2;
            this.gb_input3.TabStop = false;
            this.gb_input3.Text = "Input 3 [COM3:9600-n-8-1]";
            // 
            // sle_in_fields3
            // 
            this.sle_in_fields3.BackColor = System.Drawing.SystemColors.Window;
            this.sle_in_fields3.Location = new System.Drawing.Point(9, 87);
            this.sle_in_fields3.Multiline = true;
            this.sle_in_fields3.Name = "sle_in_fields3";
            this.sle_in_fields3.ReadOnly = true;
            this.sle_in_fields3.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sle_in_fields3.Size = new System.Drawing.Size(259, 113);
            this.sle_in_fields3.TabIndex = 4;
            // 
            // sle_in_raw3
            // 
            this.sle_in_raw3.BackColor = System.Drawing.SystemColors.Window;
            this.sle_in_raw3.Location = new System.Drawing.Point(9, 30);
            this.sle_in_raw3.Multiline = true;
            this.sle_in_raw3.Name = "sle_in_raw3";
            this.sle_in_raw3.ReadOnly = true;
            this.sle_in_raw3.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sle_in_raw3.Size = new System.Drawing.Size(259, 51);
            this.sle_in_raw3.TabIndex = 4;
            // 
            // btn_stop3
            // 
            this.btn_stop3.Enabled = false;
            this.btn_stop3.Location = new System.Drawing.Point(66, 206);
            this.btn_stop3.Name = "btn_stop3";
            this.btn_stop3.Size = new System.Drawing.Size(51, 23);
            this.btn_stop3.TabIndex = 3;
            this.btn_stop3.Text = "STOP";
            this.btn_stop3.UseVisualStyleBackColor = true;
            this.btn_stop3.Click += new System.EventHandler(this.btn_stop3_Click);
            // 
            // btn_run3
            // 
            this.btn_run3.Location = new System.Drawing.Point(9, 206);
            this.btn_run3.Name = "btn_run3";
            this.btn_run3.Size = new System.Drawing.Size(51, 23);
            this.btn_run3.TabIndex = 3;
            this.btn_run3.Text = "RUN";
            this.btn_run3.UseVisualStyleBackColor = true;
            this.btn_run3.Click += new System.EventHandler(this.btn_run3_Click);
            // 
            // btn_setup3
            // 
            this.btn_setup3.Location = new System.Drawing.Point(193, 206);
            this.btn_setup3.Name = "btn_setup3";
            this.btn_setup3.Size = new System.Drawing.Size(75, 23);
            this.btn_setup3.TabIndex = 1;
            this.btn_setup3.Text = "SETUP";
            this.btn_setup3.UseVisualStyleBackColor = true;
            this.btn_setup3.Click += new System.EventHandler(this.button3_Click);
            // 
            // gb_input4
            // 
            this.gb_input4.Controls.Add(this.btn_pyTest);
            this.gb_input4.Controls.Add(this.sle_in_fields4);
            this.gb_input4.Controls.Add(this.sle_in_raw4);
            this.gb_input4.Controls.Add(this.btn_stop4);
            this.gb_input4.Controls.Add(this.btn_run4);
            this.gb_input4.Controls.Add(this.btn_setup4);
            this.gb_input4.Location = new System.Drawing.Point(300, 268);
            this.gb_input4.Name = "gb_input4";
            this.gb_input4.Size = new System.Drawing.Size(282, 235);
            this.gb_input4.TabIndex = 2;
            this.gb_input4.TabStop = false;
            this.gb_input4.Text = "Input 4 [COM4:9600-n-8-1]";
            // 
            // btn_pyTest
            // 
            this.btn_pyTest.Location = new System.Drawing.Point(129, 206);
            this.btn_pyTest.Name = "btn_pyTest";
            this.btn_pyTest.Size = new System.Drawing.Size(58, 23);
            this.btn_pyTest.TabIndex = 5;
            this.btn_pyTest.Text = "PYTEST";
            this.btn_pyTest.UseVisualStyleBackColor = true;
            this.btn_pyTest.Visible = false;
            this.btn_pyTest.Click += new System.EventHandler(this.btn_pyTest_Click);
            // 
            // sle_in_fields4
            // 
            this.sle_in_fields4.BackColor = System.Drawing.SystemColors.Window;
            this.sle_in_fields4.Location = new System.Drawing.Point(9, 87);
            this.sle_in_fields4.Multiline = true;
            this.sle_in_fields4.Name = "sle_in_fields4";
            this.sle_in_fields4.ReadOnly = true;
            this.sle_in_fields4.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sle_in_fields4.Size = new System.Drawing.Size(259, 113);
            this.sle_in_fields4.TabIndex = 4;
            // 
            // sle_in_raw4
            // 
            this.sle_in_raw4.BackColor = System.Drawing.SystemColors.Window;
            this.sle_in_raw4.Location = new System.Drawing.Point(9, 30);
            this.sle_in_raw4.Multiline = true;
            this.sle_in_raw4.Name = "sle_in_raw4";
            this.sle_in_raw4.ReadOnly = true;
            this.sle_in_raw4.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sle_in_raw4.Size = new System.Drawing.Size(259, 51);
            this.sle_in_raw4.TabIndex = 4;
            // 
            // btn_stop4
            // 
            this.btn_stop4.Enabled = false;
            this.btn_stop4.Location = new System.Drawing.Point(66, 206);
            this.btn_stop4.Name = "btn_stop4";
            this.btn_stop4.Size = new System.Drawing.Size(51, 23);
            this.btn_stop4.TabIndex = 3;
            this.btn_stop4.Text = "STOP";
            this.btn_stop4.UseVisualStyleBackColor = true;
            this.btn_stop4.Click += new System.EventHandler(this.btn_stop4_Click);
            // 
            // btn_run4
            // 
            this.btn_run4.Location = new System.Drawing.Point(9, 206);
            this.btn_run4.Name = "btn_run4";
            this.btn_run4.Size = new System.Drawing.Size(51, 23);
            this.btn_run4.TabIndex = 3;
            this.btn_run4.Text = "RUN";
            this.btn_run4.UseVisualStyleBackColor = true;
            this.btn_run4.Click += new System.EventHandler(this.btn_run4_Click);
            // 
            // btn_setup4
            // 
            this.btn_setup4.Location = new System.Drawing.Point(193, 206);
            this.btn_setup4.Name = "btn_setup4";
            this.btn_setup4.Size = new System.Drawing.Size(75, 23);
            this.btn_setup4.TabIndex = 1;
            this.btn_setup4.Text = "SETUP";
            this.btn_setup4.UseVisualStyleBackColor = true;
            this.btn_setup4.Click += new System.EventHandler(this.button4_Click);
            // 
            // gb_output1
            // 
            this.gb_output1.Controls.Add(this.cb_overlay);
            this.gb_output1.Controls.Add(this.label2);
            this.gb_output1.Controls.Add(this.label1);
            this.gb_output1.Controls.Add(this.sle_out_fields1);
            this.gb_output1.Controls.Add(this.btn_testOut1);
            this.gb_output1.Controls.Add(this.sle_out_raw1);
            this.gb_output1.Controls.Add(this.btn_stopOutput);
            this.gb_output1.Controls.Add(this.btn_runOutput);
            this.gb_output1.Controls.Add(this.btn_outputSetup);
            this.gb_output1.Location = new System.Drawing.Point(600, 27);
            this.gb_output1.Name = "gb_output1";
            this.gb_output1.Size = new System.Drawing.Size(285, 476);
            this.gb_output1.TabIndex = 2;
            this.gb_output1.TabStop = false;
            this.gb_output1.Text = "OUTPUT [COM15:9600-n-8-1]";
            // 
            // cb_overlay
            // 
            this.cb_overlay.Location = new System.Drawing.Point(69, 382);
            this.cb_overlay.Name = "cb_overlay";
            this.cb_overlay.Size = new System.Drawing.Size(142, 23);
            this.cb_overlay.TabIndex = 6;
            this.cb_overlay.Text = "Show Overlay TypeWriter";
            this.cb_overlay.UseVisualStyleBackColor = true;
            this.cb_overlay.Click += new System.EventHandler(this.cb_overlay_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "INPUT FIELDS USED";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 332);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(139, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "OUTPUT DATA MESSAGE";
            // 
            // sle_out_fields1
            // 
            this.sle_out_fields1.BackColor = System.Drawing.SystemColors.Window;
            this.sle_out_fields1.Location = new System.Drawing.Point(11, 40);
            this.sle_out_fields1.Multiline = true;
            this.sle_out_fields1.Name = "sle_out_fields1";
            this.sle_out_fields1.ReadOnly = true;
            this.sle_out_fields1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sle_out_fields1.Size = new System.Drawing.Size(259, 289);
            this.sle_out_fields1.TabIndex = 4;
            // 
            // btn_testOut1
            // 
            this.btn_testOut1.Location = new System.Drawing.Point(128, 447);
            this.btn_testOut1.Name = "btn_testOut1";
            this.btn_testOut1.Size = new System.Drawing.Size(51, 23);
            this.btn_testOut1.TabIndex = 3;
            this.btn_testOut1.Text = "TEST";
            this.btn_testOut1.UseVisualStyleBackColor = true;
            this.btn_testOut1.Visible = false;
            this.btn_testOut1.Click += new System.EventHandler(this.btn_testOut1_Click);
            // 
            // sle_out_raw1
            // 
            this.sle_out_raw1.BackColor = System.Drawing.SystemColors.Window;
            this.sle_out_raw1.HideSelection = false;
            this.sle_out_raw1.Location = new System.Drawing.Point(14, 348);
            this.sle_out_raw1.Multiline = true;
            this.sle_out_raw1.Name = "sle_out_raw1";
            this.sle_out_raw1.ReadOnly = true;
            this.sle_out_raw1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sle_out_raw1.Size = new System.Drawing.Size(259, 93);
            this.sle_out_raw1.TabIndex = 4;
            // 
            // btn_stopOutput
            // 
            this.btn_stopOutput.Enabled = false;
            this.btn_stopOutput.Location = new System.Drawing.Point(71, 447);
            this.btn_stopOutput.Name = "btn_stopOutput";
            this.btn_stopOutput.Size = new System.Drawing.Size(51, 23);
            this.btn_stopOutput.TabIndex = 3;
            this.btn_stopOutput.Text = "STOP";
            this.btn_stopOutput.UseVisualStyleBackColor = true;
            this.btn_stopOutput.Click += new System.EventHandler(this.btn_stopOutput_Click);
            // 
            // btn_runOutput
            // 
            this.btn_runOutput.Location = new System.Drawing.Point(14, 447);
            this.btn_runOutput.Name = "btn_runOutput";
            this.btn_runOutput.Size = new System.Drawing.Size(51, 23);
            this.btn_runOutput.TabIndex = 3;
            this.btn_runOutput.Text = "RUN";
            this.btn_runOutput.UseVisualStyleBackColor = true;
            this.btn_runOutput.Click += new System.EventHandler(this.btn_runOutput_Click);
            // 
            // btn_outputSetup
            // 
            this.btn_outputSetup.Location = new System.Drawing.Point(198, 447);
            this.btn_outputSetup.Name = "btn_outputSetup";
            this.btn_outputSetup.Size = new System.Drawing.Size(75, 23);
            this.btn_outputSetup.TabIndex = 1;
            this.btn_outputSetup.Text = "SETUP";
            this.btn_outputSetup.UseVisualStyleBackColor = true;
            this.btn_outputSetup.Click += new System.EventHandler(this.btn_outputSetup_Click);
            // 
            // t_closePending
            // 
            this.t_closePending.Interval = 250;
            this.t_closePending.Tick += new System.EventHandler(this.t_closePending_Tick);
            // 
            // st_remoteActive
            // 
            this.st_remoteActive.AutoSize = true;
            this.st_remoteActive.BackColor = System.Drawing.Color.Red;
            this.st_remoteActive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.st_remoteActive.ForeColor = System.Drawing.Color.White;
            this.st_remoteActive.Location = new System.Drawing.Point(798, 3);
            this.st_remoteActive.MinimumSize = new System.Drawing.Size(96, 15);
            this.st_remoteActive.Name = "st_remoteActive";
            this.st_remoteActive.Size = new System.Drawing.Size(96, 15);
            this.st_remoteActive.TabIndex = 0;
            this.st_remoteActive.Text = "REMOTE ACTIVE";
            this.st_remoteActive.Visible = false;
            // 
            // t_eventCheck
            // 
            this.t_eventCheck.Enabled = true;
            this.t_eventCheck.Interval = 1000;
            this.t_eventCheck.Tick += new System.EventHandler(this.t_eventCheck_Tick);
            // 
            // pb_remote
            // 
            this.pb_remote.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pb_remote.Image = ((System.Drawing.Image)(resources.GetObject("pb_remote.Image")));
            this.pb_remote.Location = new System.Drawing.Point(3, 27);
            this.pb_remote.Name = "pb_remote";
            this.pb_remote.Size = new System.Drawing.Size(891, 487);
            this.pb_remote.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pb_remote.TabIndex = 5;
            this.pb_remote.TabStop = false;
            this.pb_remote.Visible = false;
            // 
            // panel_nexus
            // 
            this.panel_nexus.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_nexus.Controls.Add(this.tabControl1);
            this.panel_nexus.Location = new System.Drawing.Point(3, 27);
            this.panel_nexus.Name = "panel_nexus";
            this.panel_nexus.Size = new System.Drawing.Size(891, 487);
            this.panel_nexus.TabIndex = 6;
            this.panel_nexus.Visible = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage_event);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage_summary);
            this.tabControl1.Location = new System.Drawing.Point(9, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(822, 458);
            this.tabControl1.TabIndex = 24;
            // 
            // tabPage_event
            // 
            this.tabPage_event.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.tabPage_event.Controls.Add(this.mle_nexusEvents);
            this.tabPage_event.Controls.Add(this.btn_nexusEventsClear);
            this.tabPage_event.Location = new System.Drawing.Point(4, 22);
            this.tabPage_event.Name = "tabPage_event";
            this.tabPage_event.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_event.Size = new System.Drawing.Size(814, 432);
            this.tabPage_event.TabIndex = 3;
            this.tabPage_event.Text = "EVENT LOG";
            // 
            // mle_nexusEvents
            // 
            this.mle_nexusEvents.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mle_nexusEvents.Location = new System.Drawing.Point(6, 3);
            this.mle_nexusEvents.Multiline = true;
            this.mle_nexusEvents.Name = "mle_nexusEvents";
            this.mle_nexusEvents.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.mle_nexusEvents.Size = new System.Drawing.Size(721, 423);
            this.mle_nexusEvents.TabIndex = 0;
            // 
            // btn_nexusEventsClear
            // 
            this.btn_nexusEventsClear.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_nexusEventsClear.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.btn_nexusEventsClear.Location = new System.Drawing.Point(733, 207);
            this.btn_nexusEventsClear.Name = "btn_nexusEventsClear";
            this.btn_nexusEventsClear.Size = new System.Drawing.Size(75, 24);
            this.btn_nexusEventsClear.TabIndex = 1;
            this.btn_nexusEventsClear.Text = "CLEAR";
            this.btn_nexusEventsClear.UseVisualStyleBackColor = true;
            this.btn_nexusEventsClear.Click += new System.EventHandler(this.btn_nexusEventsClear_Click);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.tabPage1.Controls.Add(this.mle_availableFields);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(814, 432);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "NEXUS AVAILABLE FIELD VALUES";
            // 
            // mle_availableFields
            // 
            this.mle_availableFields.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mle_availableFields.Font = new System.Drawing.Font("Lucida Sans Typewriter", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.mle_availableFields.Location = new System.Drawing.Point(3, 3);
            this.mle_availableFields.Multiline = true;
            this.mle_availableFields.Name = "mle_availableFields";
            this.mle_availableFields.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.mle_availableFields.Size = new System.Drawing.Size(805, 425);
            this.mle_availableFields.TabIndex = 1;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.tabPage2.Controls.Add(this.mle_fieldValues);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(814, 432);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "NEXUS LIVE FIELD VALUES";
            // 
            // mle_fieldValues
            // 
            this.mle_fieldValues.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mle_fieldValues.Font = new System.Drawing.Font("Lucida Sans Typewriter", 8.25F);
            this.mle_fieldValues.Location = new System.Drawing.Point(2, 4);
            this.mle_fieldValues.Multiline = true;
            this.mle_fieldValues.Name = "mle_fieldValues";
            this.mle_fieldValues.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.mle_fieldValues.Size = new System.Drawing.Size(807, 423);
            this.mle_fieldValues.TabIndex = 0;
            this.mle_fieldValues.Text = "1\r\n2\r\n3\r\n4\r\n5\r\n6\r\n7\r\n8\r\n9\r\n10\r\n11\r\n12\r\n13\r\n14\r\n15\r\n16\r\n17\r\n18\r\n19\r\n20\r\n21\r\n22\r\n23\r\n24";
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.tabPage3.Controls.Add(this.label17);
            this.tabPage3.Controls.Add(this.mle_overlayLayout);
            this.tabPage3.Controls.Add(this.sle_overlayGUID);
            this.tabPage3.Controls.Add(this.sle_overlayWidth);
            this.tabPage3.Controls.Add(this.sle_overlayHeight);
            this.tabPage3.Controls.Add(this.sle_overlaySource);
            this.tabPage3.Controls.Add(this.sle_overlayName);
            this.tabPage3.Controls.Add(this.label16);
            this.tabPage3.Controls.Add(this.label15);
            this.tabPage3.Controls.Add(this.label14);
            this.tabPage3.Controls.Add(this.label13);
            this.tabPage3.Controls.Add(this.label12);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(814, 432);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "OVERLAY DEFINITION";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(81, 134);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(53, 13);
            this.label17.TabIndex = 11;
            this.label17.Text = "LAYOUT:";
            // 
            // mle_overlayLayout
            // 
            this.mle_overlayLayout.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mle_overlayLayout.Location = new System.Drawing.Point(140, 131);
            this.mle_overlayLayout.Multiline = true;
            this.mle_overlayLayout.Name = "mle_overlayLayout";
            this.mle_overlayLayout.Size = new System.Drawing.Size(651, 283);
            this.mle_overlayLayout.TabIndex = 10;
            // 
            // sle_overlayGUID
            // 
            this.sle_overlayGUID.Location = new System.Drawing.Point(140, 71);
            this.sle_overlayGUID.Name = "sle_overlayGUID";
            this.sle_overlayGUID.Size = new System.Drawing.Size(520, 20);
            this.sle_overlayGUID.TabIndex = 9;
            // 
            // sle_overlayWidth
            // 
            this.sle_overlayWidth.Location = new System.Drawing.Point(140, 45);
            this.sle_overlayWidth.Name = "sle_overlayWidth";
            this.sle_overlayWidth.Size = new System.Drawing.Size(183, 20);
            this.sle_overlayWidth.TabIndex = 8;
            // 
            // sle_overlayHeight
            // 
            this.sle_overlayHeight.Location = new System.Drawing.Point(477, 45);
            this.sle_overlayHeight.Name = "sle_overlayHeight";
            this.sle_overlayHeight.Size = new System.Drawing.Size(183, 20);
            this.sle_overlayHeight.TabIndex = 7;
            // 
            // sle_overlaySource
            // 
            this.sle_overlaySource.Location = new System.Drawing.Point(477, 19);
            this.sle_overlaySource.Name = "sle_overlaySource";
            this.sle_overlaySource.Size = new System.Drawing.Size(183, 20);
            this.sle_overlaySource.TabIndex = 6;
            // 
            // sle_overlayName
            // 
            this.sle_overlayName.Location = new System.Drawing.Point(140, 19);
            this.sle_overlayName.Name = "sle_overlayName";
            this.sle_overlayName.Size = new System.Drawing.Size(183, 20);
            this.sle_overlayName.TabIndex = 5;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(97, 74);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(37, 13);
            this.label16.TabIndex = 4;
            this.label16.Text = "GUID:";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(416, 22);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(55, 13);
            this.label15.TabIndex = 3;
            this.label15.Text = "SOURCE:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(87, 48);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(47, 13);
            this.label14.TabIndex = 2;
            this.label14.Text = "WIDTH:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(420, 48);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(51, 13);
            this.label13.TabIndex = 1;
            this.label13.Text = "HEIGHT:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(40, 22);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(94, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "OVERLAY NAME:";
            // 
            // tabPage_summary
            // 
            this.tabPage_summary.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.tabPage_summary.Controls.Add(this.cbx_nexus_fixedProjectPath);
            this.tabPage_summary.Controls.Add(this.groupBox1);
            this.tabPage_summary.Controls.Add(this.sle_template);
            this.tabPage_summary.Controls.Add(this.label22);
            this.tabPage_summary.Controls.Add(this.sle_fileDuration);
            this.tabPage_summary.Controls.Add(this.label21);
            this.tabPage_summary.Controls.Add(this.sle_stillFilename);
            this.tabPage_summary.Controls.Add(this.label20);
            this.tabPage_summary.Controls.Add(this.rb_error);
            this.tabPage_summary.Controls.Add(this.sle_fileSplit);
            this.tabPage_summary.Controls.Add(this.sle_device);
            this.tabPage_summary.Controls.Add(this.label10);
            this.tabPage_summary.Controls.Add(this.sle_rov);
            this.tabPage_summary.Controls.Add(this.label9);
            this.tabPage_summary.Controls.Add(this.sle_surveyTime);
            this.tabPage_summary.Controls.Add(this.label8);
            this.tabPage_summary.Controls.Add(this.cbx_record);
            this.tabPage_summary.Controls.Add(this.rb_stopped);
            this.tabPage_summary.Controls.Add(this.rb_recording);
            this.tabPage_summary.Controls.Add(this.rb_ready);
            this.tabPage_summary.Controls.Add(this.sle_disk);
            this.tabPage_summary.Controls.Add(this.label7);
            this.tabPage_summary.Controls.Add(this.sle_duration);
            this.tabPage_summary.Controls.Add(this.label11);
            this.tabPage_summary.Controls.Add(this.label6);
            this.tabPage_summary.Controls.Add(this.sle_filename);
            this.tabPage_summary.Controls.Add(this.label5);
            this.tabPage_summary.Controls.Add(this.sle_channel);
            this.tabPage_summary.Controls.Add(this.label4);
            this.tabPage_summary.Controls.Add(this.sle_projectPath);
            this.tabPage_summary.Controls.Add(this.sle_path);
            this.tabPage_summary.Controls.Add(this.label3);
            this.tabPage_summary.Controls.Add(this.sle_status);
            this.tabPage_summary.Controls.Add(this.label18);
            this.tabPage_summary.Controls.Add(this.sle_nexusIP);
            this.tabPage_summary.Controls.Add(this.btn_nexusOpen);
            this.tabPage_summary.Controls.Add(this.label19);
            this.tabPage_summary.Controls.Add(this.label44);
            this.tabPage_summary.Controls.Add(this.sle_nexusCH1port);
            this.tabPage_summary.Location = new System.Drawing.Point(4, 22);
            this.tabPage_summary.Name = "tabPage_summary";
            this.tabPage_summary.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_summary.Size = new System.Drawing.Size(814, 432);
            this.tabPage_summary.TabIndex = 4;
            this.tabPage_summary.Text = "SUMMARY";
            // 
            // cbx_nexus_fixedProjectPath
            // 
            this.cbx_nexus_fixedProjectPath.AutoSize = true;
            this.cbx_nexus_fixedProjectPath.Location = new System.Drawing.Point(145, 266);
            this.cbx_nexus_fixedProjectPath.Name = "cbx_nexus_fixedProjectPath";
            this.cbx_nexus_fixedProjectPath.Size = new System.Drawing.Size(131, 17);
            this.cbx_nexus_fixedProjectPath.TabIndex = 88;
            this.cbx_nexus_fixedProjectPath.Text = "Use Fixed ProjectPath";
            this.cbx_nexus_fixedProjectPath.UseVisualStyleBackColor = true;
            this.cbx_nexus_fixedProjectPath.CheckedChanged += new System.EventHandler(this.cbx_nexus_fixedProjectPath_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rb_closed);
            this.groupBox1.Controls.Add(this.rb_opened);
            this.groupBox1.Controls.Add(this.rb_listening);
            this.groupBox1.Controls.Add(this.rb_shutdown);
            this.groupBox1.Controls.Add(this.sle_nexusConnection);
            this.groupBox1.Location = new System.Drawing.Point(145, 43);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(650, 59);
            this.groupBox1.TabIndex = 87;
            this.groupBox1.TabStop = false;
            // 
            // rb_closed
            // 
            this.rb_closed.AutoSize = true;
            this.rb_closed.Location = new System.Drawing.Point(569, 23);
            this.rb_closed.Name = "rb_closed";
            this.rb_closed.Size = new System.Drawing.Size(68, 17);
            this.rb_closed.TabIndex = 89;
            this.rb_closed.TabStop = true;
            this.rb_closed.Text = "CLOSED";
            this.rb_closed.UseVisualStyleBackColor = true;
            // 
            // rb_opened
            // 
            this.rb_opened.AutoSize = true;
            this.rb_opened.Location = new System.Drawing.Point(246, 23);
            this.rb_opened.Name = "rb_opened";
            this.rb_opened.Size = new System.Drawing.Size(70, 17);
            this.rb_opened.TabIndex = 89;
            this.rb_opened.TabStop = true;
            this.rb_opened.Text = "OPENED";
            this.rb_opened.UseVisualStyleBackColor = true;
            // 
            // rb_listening
            // 
            this.rb_listening.AutoSize = true;
            this.rb_listening.Location = new System.Drawing.Point(117, 23);
            this.rb_listening.Name = "rb_listening";
            this.rb_listening.Size = new System.Drawing.Size(82, 17);
            this.rb_listening.TabIndex = 89;
            this.rb_listening.TabStop = true;
            this.rb_listening.Text = "LISTENING";
            this.rb_listening.UseVisualStyleBackColor = true;
            // 
            // rb_shutdown
            // 
            this.rb_shutdown.AutoSize = true;
            this.rb_shutdown.Location = new System.Drawing.Point(17, 23);
            this.rb_shutdown.Name = "rb_shutdown";
            this.rb_shutdown.Size = new System.Drawing.Size(90, 17);
            this.rb_shutdown.TabIndex = 89;
            this.rb_shutdown.TabStop = true;
            this.rb_shutdown.Text = "SHUTDOWN";
            this.rb_shutdown.UseVisualStyleBackColor = true;
            // 
            // sle_nexusConnection
            // 
            this.sle_nexusConnection.Location = new System.Drawing.Point(322, 22);
            this.sle_nexusConnection.Name = "sle_nexusConnection";
            this.sle_nexusConnection.Size = new System.Drawing.Size(239, 20);
            this.sle_nexusConnection.TabIndex = 88;
            // 
            // sle_template
            // 
            this.sle_template.Location = new System.Drawing.Point(147, 291);
            this.sle_template.Name = "sle_template";
            this.sle_template.Size = new System.Drawing.Size(419, 20);
            this.sle_template.TabIndex = 86;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(35, 294);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(89, 13);
            this.label22.TabIndex = 85;
            this.label22.Text = "FILE TEMPLATE";
            // 
            // sle_fileDuration
            // 
            this.sle_fileDuration.Location = new System.Drawing.Point(678, 318);
            this.sle_fileDuration.Name = "sle_fileDuration";
            this.sle_fileDuration.Size = new System.Drawing.Size(107, 20);
            this.sle_fileDuration.TabIndex = 84;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(583, 321);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(89, 13);
            this.label21.TabIndex = 83;
            this.label21.Text = "FILE DURATION";
            // 
            // sle_stillFilename
            // 
            this.sle_stillFilename.Location = new System.Drawing.Point(145, 400);
            this.sle_stillFilename.Name = "sle_stillFilename";
            this.sle_stillFilename.Size = new System.Drawing.Size(419, 20);
            this.sle_stillFilename.TabIndex = 82;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(33, 403);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(92, 13);
            this.label20.TabIndex = 81;
            this.label20.Text = "STILL FILENAME";
            // 
            // rb_error
            // 
            this.rb_error.AutoSize = true;
            this.rb_error.Location = new System.Drawing.Point(526, 162);
            this.rb_error.MinimumSize = new System.Drawing.Size(80, 0);
            this.rb_error.Name = "rb_error";
            this.rb_error.Size = new System.Drawing.Size(80, 17);
            this.rb_error.TabIndex = 80;
            this.rb_error.Text = "Error";
            this.rb_error.UseVisualStyleBackColor = true;
            // 
            // sle_fileSplit
            // 
            this.sle_fileSplit.Location = new System.Drawing.Point(459, 344);
            this.sle_fileSplit.Name = "sle_fileSplit";
            this.sle_fileSplit.Size = new System.Drawing.Size(107, 20);
            this.sle_fileSplit.TabIndex = 79;
            this.sle_fileSplit.Text = "60";
            // 
            // sle_device
            // 
            this.sle_device.Location = new System.Drawing.Point(145, 108);
            this.sle_device.Name = "sle_device";
            this.sle_device.Size = new System.Drawing.Size(212, 20);
            this.sle_device.TabIndex = 78;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(33, 111);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(80, 13);
            this.label10.TabIndex = 75;
            this.label10.Text = "DEVICE NAME";
            // 
            // sle_rov
            // 
            this.sle_rov.Location = new System.Drawing.Point(145, 186);
            this.sle_rov.Name = "sle_rov";
            this.sle_rov.Size = new System.Drawing.Size(212, 20);
            this.sle_rov.TabIndex = 77;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(33, 189);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(30, 13);
            this.label9.TabIndex = 74;
            this.label9.Text = "ROV";
            // 
            // sle_surveyTime
            // 
            this.sle_surveyTime.Location = new System.Drawing.Point(145, 134);
            this.sle_surveyTime.Name = "sle_surveyTime";
            this.sle_surveyTime.Size = new System.Drawing.Size(212, 20);
            this.sle_surveyTime.TabIndex = 76;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(33, 137);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(80, 13);
            this.label8.TabIndex = 73;
            this.label8.Text = "SURVEY TIME";
            // 
            // cbx_record
            // 
            this.cbx_record.AutoSize = true;
            this.cbx_record.Location = new System.Drawing.Point(292, 345);
            this.cbx_record.Name = "cbx_record";
            this.cbx_record.Size = new System.Drawing.Size(50, 17);
            this.cbx_record.TabIndex = 72;
            this.cbx_record.Text = "RUN";
            this.cbx_record.UseVisualStyleBackColor = true;
            // 
            // rb_stopped
            // 
            this.rb_stopped.AutoSize = true;
            this.rb_stopped.Location = new System.Drawing.Point(450, 162);
            this.rb_stopped.MinimumSize = new System.Drawing.Size(80, 0);
            this.rb_stopped.Name = "rb_stopped";
            this.rb_stopped.Size = new System.Drawing.Size(80, 17);
            this.rb_stopped.TabIndex = 69;
            this.rb_stopped.Text = "Stopped";
            this.rb_stopped.UseVisualStyleBackColor = true;
            // 
            // rb_recording
            // 
            this.rb_recording.AutoSize = true;
            this.rb_recording.Location = new System.Drawing.Point(364, 162);
            this.rb_recording.MinimumSize = new System.Drawing.Size(80, 0);
            this.rb_recording.Name = "rb_recording";
            this.rb_recording.Size = new System.Drawing.Size(80, 17);
            this.rb_recording.TabIndex = 71;
            this.rb_recording.Text = "Recording";
            this.rb_recording.UseVisualStyleBackColor = true;
            // 
            // rb_ready
            // 
            this.rb_ready.AutoSize = true;
            this.rb_ready.Checked = true;
            this.rb_ready.Location = new System.Drawing.Point(278, 162);
            this.rb_ready.MinimumSize = new System.Drawing.Size(80, 0);
            this.rb_ready.Name = "rb_ready";
            this.rb_ready.Size = new System.Drawing.Size(80, 17);
            this.rb_ready.TabIndex = 70;
            this.rb_ready.TabStop = true;
            this.rb_ready.Text = "Ready";
            this.rb_ready.UseVisualStyleBackColor = true;
            // 
            // sle_disk
            // 
            this.sle_disk.Location = new System.Drawing.Point(145, 371);
            this.sle_disk.Name = "sle_disk";
            this.sle_disk.Size = new System.Drawing.Size(107, 20);
            this.sle_disk.TabIndex = 68;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(33, 378);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(32, 13);
            this.label7.TabIndex = 64;
            this.label7.Text = "DISK";
            // 
            // sle_duration
            // 
            this.sle_duration.Location = new System.Drawing.Point(147, 343);
            this.sle_duration.Name = "sle_duration";
            this.sle_duration.Size = new System.Drawing.Size(133, 20);
            this.sle_duration.TabIndex = 67;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(346, 347);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(107, 13);
            this.label11.TabIndex = 63;
            this.label11.Text = "FILE SPLIT IN SECS";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(35, 347);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(64, 13);
            this.label6.TabIndex = 62;
            this.label6.Text = "DURATION";
            // 
            // sle_filename
            // 
            this.sle_filename.Location = new System.Drawing.Point(147, 317);
            this.sle_filename.Name = "sle_filename";
            this.sle_filename.Size = new System.Drawing.Size(419, 20);
            this.sle_filename.TabIndex = 66;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(35, 321);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(85, 13);
            this.label5.TabIndex = 65;
            this.label5.Text = "CURRENT FILE";
            // 
            // sle_channel
            // 
            this.sle_channel.Location = new System.Drawing.Point(145, 212);
            this.sle_channel.Name = "sle_channel";
            this.sle_channel.Size = new System.Drawing.Size(212, 20);
            this.sle_channel.TabIndex = 61;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(33, 215);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(92, 13);
            this.label4.TabIndex = 60;
            this.label4.Text = "CHANNEL NAME";
            // 
            // sle_projectPath
            // 
            this.sle_projectPath.Location = new System.Drawing.Point(282, 264);
            this.sle_projectPath.Name = "sle_projectPath";
            this.sle_projectPath.Size = new System.Drawing.Size(501, 20);
            this.sle_projectPath.TabIndex = 59;
            this.sle_projectPath.TextChanged += new System.EventHandler(this.sle_projectPath_TextChanged);
            // 
            // sle_path
            // 
            this.sle_path.Location = new System.Drawing.Point(145, 238);
            this.sle_path.Name = "sle_path";
            this.sle_path.Size = new System.Drawing.Size(419, 20);
            this.sle_path.TabIndex = 59;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(33, 241);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 13);
            this.label3.TabIndex = 58;
            this.label3.Text = "PROJECT PATH";
            // 
            // sle_status
            // 
            this.sle_status.Location = new System.Drawing.Point(145, 160);
            this.sle_status.Name = "sle_status";
            this.sle_status.Size = new System.Drawing.Size(107, 20);
            this.sle_status.TabIndex = 57;
            this.sle_status.Text = "Ready";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(33, 163);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(50, 13);
            this.label18.TabIndex = 56;
            this.label18.Text = "STATUS";
            // 
            // sle_nexusIP
            // 
            this.sle_nexusIP.Location = new System.Drawing.Point(145, 17);
            this.sle_nexusIP.Name = "sle_nexusIP";
            this.sle_nexusIP.Size = new System.Drawing.Size(107, 20);
            this.sle_nexusIP.TabIndex = 55;
            this.sle_nexusIP.Text = "0.0.0.0";
            this.sle_nexusIP.TextChanged += new System.EventHandler(this.sle_nexusIP_TextChanged);
            // 
            // btn_nexusOpen
            // 
            this.btn_nexusOpen.Location = new System.Drawing.Point(369, 15);
            this.btn_nexusOpen.Name = "btn_nexusOpen";
            this.btn_nexusOpen.Size = new System.Drawing.Size(75, 23);
            this.btn_nexusOpen.TabIndex = 43;
            this.btn_nexusOpen.Text = "OPEN";
            this.btn_nexusOpen.UseVisualStyleBackColor = true;
            this.btn_nexusOpen.Click += new System.EventHandler(this.btn_nexusOpen_Click);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(67, 20);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(72, 13);
            this.label19.TabIndex = 45;
            this.label19.Text = "IP ADDRESS";
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Location = new System.Drawing.Point(266, 20);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(37, 13);
            this.label44.TabIndex = 44;
            this.label44.Text = "PORT";
            // 
            // sle_nexusCH1port
            // 
            this.sle_nexusCH1port.Location = new System.Drawing.Point(298, 17);
            this.sle_nexusCH1port.Name = "sle_nexusCH1port";
            this.sle_nexusCH1port.Size = new System.Drawing.Size(59, 20);
            this.sle_nexusCH1port.TabIndex = 42;
            this.sle_nexusCH1port.Text = "4500";
            this.sle_nexusCH1port.TextChanged += new System.EventHandler(this.sle_nexusCH1port_TextChanged);
            // 
            // gb_output2
            // 
            this.gb_output2.Controls.Add(this.cb_overlay2);
            this.gb_output2.Controls.Add(this.label23);
            this.gb_output2.Controls.Add(this.label24);
            this.gb_output2.Controls.Add(this.sle_out_fields2);
            this.gb_output2.Controls.Add(this.btn_testOut2);
            this.gb_output2.Controls.Add(this.sle_out_raw2);
            this.gb_output2.Controls.Add(this.btn_stopOutput2);
            this.gb_output2.Controls.Add(this.btn_runOutput2);
            this.gb_output2.Controls.Add(this.btn_output2Setup);
            this.gb_output2.Location = new System.Drawing.Point(891, 27);
            this.gb_output2.Name = "gb_output2";
            this.gb_output2.Size = new System.Drawing.Size(285, 476);
            this.gb_output2.TabIndex = 7;
            this.gb_output2.TabStop = false;
            this.gb_output2.Text = "OUTPUT [COM15:9600-n-8-1]";
            // 
            // cb_overlay2
            // 
            this.cb_overlay2.Location = new System.Drawing.Point(69, 382);
            this.cb_overlay2.Name = "cb_overlay2";
            this.cb_overlay2.Size = new System.Drawing.Size(142, 23);
            this.cb_overlay2.TabIndex = 6;
            this.cb_overlay2.Text = "Show Overlay TypeWriter";
            this.cb_overlay2.UseVisualStyleBackColor = true;
            this.cb_overlay2.Click += new System.EventHandler(this.cb_overlay2_Click);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(11, 24);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(113, 13);
            this.label23.TabIndex = 5;
            this.label23.Text = "INPUT FIELDS USED";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(14, 332);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(139, 13);
            this.label24.TabIndex = 5;
            this.label24.Text = "OUTPUT DATA MESSAGE";
            // 
            // sle_out_fields2
            // 
            this.sle_out_fields2.BackColor = System.Drawing.SystemColors.Window;
            this.sle_out_fields2.Location = new System.Drawing.Point(11, 40);
            this.sle_out_fields2.Multiline = true;
            this.sle_out_fields2.Name = "sle_out_fields2";
            this.sle_out_fields2.ReadOnly = true;
            this.sle_out_fields2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sle_out_fields2.Size = new System.Drawing.Size(259, 289);
            this.sle_out_fields2.TabIndex = 4;
            // 
            // btn_testOut2
            // 
            this.btn_testOut2.Location = new System.Drawing.Point(128, 447);
            this.btn_testOut2.Name = "btn_testOut2";
            this.btn_testOut2.Size = new System.Drawing.Size(51, 23);
            this.btn_testOut2.TabIndex = 3;
            this.btn_testOut2.Text = "TEST";
            this.btn_testOut2.UseVisualStyleBackColor = true;
            this.btn_testOut2.Visible = false;
            this.btn_testOut2.Click += new System.EventHandler(this.btn_testOut2_Click);
            // 
            // sle_out_raw2
            // 
            this.sle_out_raw2.BackColor = System.Drawing.SystemColors.Window;
            this.sle_out_raw2.HideSelection = false;
            this.sle_out_raw2.Location = new System.Drawing.Point(14, 348);
            this.sle_out_raw2.Multiline = true;
            this.sle_out_raw2.Name = "sle_out_raw2";
            this.sle_out_raw2.ReadOnly = true;
            this.sle_out_raw2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sle_out_raw2.Size = new System.Drawing.Size(259, 93);
            this.sle_out_raw2.TabIndex = 4;
            // 
            // btn_stopOutput2
            // 
            this.btn_stopOutput2.Enabled = false;
            this.btn_stopOutput2.Location = new System.Drawing.Point(71, 447);
            this.btn_stopOutput2.Name = "btn_stopOutput2";
            this.btn_stopOutput2.Size = new System.Drawing.Size(51, 23);
            this.btn_stopOutput2.TabIndex = 3;
            this.btn_stopOutput2.Text = "STOP";
            this.btn_stopOutput2.UseVisualStyleBackColor = true;
            this.btn_stopOutput2.Click += new System.EventHandler(this.btn_stopOutput2_Click);
            // 
            // btn_runOutput2
            // 
            this.btn_runOutput2.Location = new System.Drawing.Point(14, 447);
            this.btn_runOutput2.Name = "btn_runOutput2";
            this.btn_runOutput2.Size = new System.Drawing.Size(51, 23);
            this.btn_runOutput2.TabIndex = 3;
            this.btn_runOutput2.Text = "RUN";
            this.btn_runOutput2.UseVisualStyleBackColor = true;
            this.btn_runOutput2.Click += new System.EventHandler(this.btn_runOutput2_Click);
            // 
            // btn_output2Setup
            // 
            this.btn_output2Setup.Location = new System.Drawing.Point(198, 447);
            this.btn_output2Setup.Name = "btn_output2Setup";
            this.btn_output2Setup.Size = new System.Drawing.Size(75, 23);
            this.btn_output2Setup.TabIndex = 1;
            this.btn_output2Setup.Text = "SETUP";
            this.btn_output2Setup.UseVisualStyleBackColor = true;
            this.btn_output2Setup.Click += new System.EventHandler(this.btn_output2Setup_Click);
            // 
            // st_overlayName
            // 
            this.st_overlayName.AutoSize = true;
            this.st_overlayName.BackColor = System.Drawing.Color.Red;
            this.st_overlayName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.st_overlayName.ForeColor = System.Drawing.Color.White;
            this.st_overlayName.Location = new System.Drawing.Point(663, 3);
            this.st_overlayName.MinimumSize = new System.Drawing.Size(96, 15);
            this.st_overlayName.Name = "st_overlayName";
            this.st_overlayName.Size = new System.Drawing.Size(129, 15);
            this.st_overlayName.TabIndex = 8;
            this.st_overlayName.Text = "SECONDARY OVERLAY";
            this.st_overlayName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.st_overlayName.Visible = false;
            // 
            // TELNEREXForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(897, 517);
            this.Controls.Add(this.pb_remote);
            this.Controls.Add(this.panel_nexus);
            this.Controls.Add(this.st_overlayName);
            this.Controls.Add(this.gb_output2);
            this.Controls.Add(this.st_remoteActive);
            this.Controls.Add(this.gb_input4);
            this.Controls.Add(this.gb_input3);
            this.Controls.Add(this.gb_input2);
            this.Controls.Add(this.gb_output1);
            this.Controls.Add(this.gb_input1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "TELNEREXForm";
            this.Text = "Multi-Serial Overlay Translator : PelnoVo Marine Ltd 2018";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TELNEREXForm_FormClosing);
            this.Load += new System.EventHandler(this.TELNEREXForm_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.gb_input1.ResumeLayout(false);
            this.gb_input1.PerformLayout();
            this.gb_input2.ResumeLayout(false);
            this.gb_input2.PerformLayout();
            this.gb_input3.ResumeLayout(false);
            this.gb_input3.PerformLayout();
            this.gb_input4.ResumeLayout(false);
            this.gb_input4.PerformLayout();
            this.gb_output1.ResumeLayout(false);
            this.gb_output1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_remote)).EndInit();
            this.panel_nexus.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage_event.ResumeLayout(false);
            this.tabPage_event.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage_summary.ResumeLayout(false);
            this.tabPage_summary.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gb_output2.ResumeLayout(false);
            this.gb_output2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
