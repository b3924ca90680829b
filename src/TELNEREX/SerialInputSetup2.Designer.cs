using System;
using System.Windows.Forms;

namespace TELNEREX
{
    /// <summary>
    /// One field found on the overlay grid by btn_tl_detect: the line, the first and last
    /// column and the text. A struct, so array elements need no new.
    /// </summary>
    public struct sParam
    {
        public int i_yLine, i_xStart, i_xEnd;
        public string s_Value;
    }

    partial class SerialInputSetup2
    {
        /// <summary>
        /// What a section's +/- button carries in its Tag: the group box, its title without the
        /// summary, and its collapsed and expanded heights.
        /// </summary>
        public class GroupBoxContainer
        {
            public GroupBox gb;
            public string gb_baseTitle;
            public int heightMinimised;
            public int heightNormal;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Left column (width 532): source, type and field sections stacked by the Resize handler,
        /// with Apply/Reset/Close below. Right column (to width 1040): the Taylor-Lann grid, with
        /// the raw live view (panel_raw) over it in raw mode. lv_params_Designer is replaced by a
        /// ListViewEx in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel_raw = new System.Windows.Forms.Panel();
            this.gb_rawLive = new System.Windows.Forms.GroupBox();
            this.cbx_rawLive_enable = new System.Windows.Forms.CheckBox();
            this.cbx_rawPause = new System.Windows.Forms.CheckBox();
            this.btn_rawLive_clear = new System.Windows.Forms.Button();
            this.st_rawMessage = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.sle_rawData = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.sle_raw_fields = new System.Windows.Forms.TextBox();
            this.gb_taylorLann = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbl_ovl_01 = new System.Windows.Forms.Label();
            this.lbl_ovl_02 = new System.Windows.Forms.Label();
            this.lbl_ovl_03 = new System.Windows.Forms.Label();
            this.lbl_ovl_04 = new System.Windows.Forms.Label();
            this.lbl_ovl_05 = new System.Windows.Forms.Label();
            this.lbl_ovl_06 = new System.Windows.Forms.Label();
            this.lbl_ovl_07 = new System.Windows.Forms.Label();
            this.lbl_ovl_08 = new System.Windows.Forms.Label();
            this.lbl_ovl_09 = new System.Windows.Forms.Label();
            this.lbl_ovl_10 = new System.Windows.Forms.Label();
            this.lbl_ovl_11 = new System.Windows.Forms.Label();
            this.lbl_ovl_12 = new System.Windows.Forms.Label();
            this.lbl_ovl_13 = new System.Windows.Forms.Label();
            this.lbl_ovl_14 = new System.Windows.Forms.Label();
            this.lbl_ovl_15 = new System.Windows.Forms.Label();
            this.lbl_ovl_16 = new System.Windows.Forms.Label();
            this.lbl_ovl_17 = new System.Windows.Forms.Label();
            this.lbl_ovl_18 = new System.Windows.Forms.Label();
            this.lbl_ovl_19 = new System.Windows.Forms.Label();
            this.lbl_ovl_20 = new System.Windows.Forms.Label();
            this.btn_tl_detect = new System.Windows.Forms.Button();
            this.btn_tl_split = new System.Windows.Forms.Button();
            this.btn_tl_combine = new System.Windows.Forms.Button();
            this.btn_tl_addSelected = new System.Windows.Forms.Button();
            this.btn_clearOverlay = new System.Windows.Forms.Button();
            this.cbx_liveSource = new System.Windows.Forms.CheckBox();
            this.st_ovlMessage = new System.Windows.Forms.Label();
            this.lv_params_Designer = new System.Windows.Forms.ListView();
            this.ch_line = new System.Windows.Forms.ColumnHeader();
            this.ch_from = new System.Windows.Forms.ColumnHeader();
            this.ch_to = new System.Windows.Forms.ColumnHeader();
            this.ch_type = new System.Windows.Forms.ColumnHeader();
            this.ch_data = new System.Windows.Forms.ColumnHeader();
            this.gb_inputSource = new System.Windows.Forms.GroupBox();
            this.btn_inputSource_toggle = new System.Windows.Forms.Button();
            this.rb_inputCom = new System.Windows.Forms.RadioButton();
            this.rb_inputTcp = new System.Windows.Forms.RadioButton();
            this.rb_InputAnother = new System.Windows.Forms.RadioButton();
            this.gb_inputProperty_serial = new System.Windows.Forms.GroupBox();
            this.label28 = new System.Windows.Forms.Label();
            this.ddlb_serialPort = new System.Windows.Forms.ComboBox();
            this.sle_serialPort = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.ddlb_baudRate = new System.Windows.Forms.ComboBox();
            this.label30 = new System.Windows.Forms.Label();
            this.ddlb_dataBits = new System.Windows.Forms.ComboBox();
            this.label31 = new System.Windows.Forms.Label();
            this.ddlb_parity = new System.Windows.Forms.ComboBox();
            this.label32 = new System.Windows.Forms.Label();
            this.ddlb_stopBits = new System.Windows.Forms.ComboBox();
            this.label33 = new System.Windows.Forms.Label();
            this.ddlb_flowControl = new System.Windows.Forms.ComboBox();
            this.gb_inputProperty_tcpip = new System.Windows.Forms.GroupBox();
            this.label37 = new System.Windows.Forms.Label();
            this.sle_ip_address = new System.Windows.Forms.TextBox();
            this.cbx_ip_listener = new System.Windows.Forms.CheckBox();
            this.label38 = new System.Windows.Forms.Label();
            this.sle_ip_port = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.rb_proto_tcp = new System.Windows.Forms.RadioButton();
            this.rb_proto_udp = new System.Windows.Forms.RadioButton();
            this.btn_tcp_apply = new System.Windows.Forms.Button();
            this.gb_inputProperty_another = new System.Windows.Forms.GroupBox();
            this.label35 = new System.Windows.Forms.Label();
            this.ddlb_inputClone_source = new System.Windows.Forms.ComboBox();
            this.gb_inputType = new System.Windows.Forms.GroupBox();
            this.btn_inputType_toggle = new System.Windows.Forms.Button();
            this.rb_inputType_raw = new System.Windows.Forms.RadioButton();
            this.rb_inputType_tl = new System.Windows.Forms.RadioButton();
            this.gb_inputType_raw = new System.Windows.Forms.GroupBox();
            this.gb_IT_raw_selectBlocks = new System.Windows.Forms.GroupBox();
            this.rb_selectBlocksAll = new System.Windows.Forms.RadioButton();
            this.rb_selectBlocksStarting = new System.Windows.Forms.RadioButton();
            this.sle_blockStart = new System.Windows.Forms.TextBox();
            this.cbx_blockStartStrip = new System.Windows.Forms.CheckBox();
            this.cbx_blockStartStripSeparator = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.sle_blockEnd = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.ddlb_blockEnd = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.rb_separatorToken = new System.Windows.Forms.RadioButton();
            this.sle_fieldSeparator = new System.Windows.Forms.TextBox();
            this.rb_separatorFixed = new System.Windows.Forms.RadioButton();
            this.gb_inputType_tl = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.sle_inputTL_width = new System.Windows.Forms.TextBox();
            this.ddlb_inputTL_width = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.sle_inputTL_height = new System.Windows.Forms.TextBox();
            this.ddlb_inputTL_height = new System.Windows.Forms.ComboBox();
            this.gb_template = new System.Windows.Forms.GroupBox();
            this.ddlb_template = new System.Windows.Forms.ComboBox();
            this.btn_useTemplate = new System.Windows.Forms.Button();
            this.btn_saveAs = new System.Windows.Forms.Button();
            this.gb_dataFields = new System.Windows.Forms.GroupBox();
            this.btn_fields_toggle = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lbl_srcField_line = new System.Windows.Forms.Label();
            this.lbl_offset_from = new System.Windows.Forms.Label();
            this.lbl_length_to = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.sle_name1 = new System.Windows.Forms.TextBox();
            this.nud_srcFieldId1 = new System.Windows.Forms.NumericUpDown();
            this.nud_offset1 = new System.Windows.Forms.NumericUpDown();
            this.nud_len1 = new System.Windows.Forms.NumericUpDown();
            this.cbx_strip1 = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.sle_name2 = new System.Windows.Forms.TextBox();
            this.nud_srcFieldId2 = new System.Windows.Forms.NumericUpDown();
            this.nud_offset2 = new System.Windows.Forms.NumericUpDown();
            this.nud_len2 = new System.Windows.Forms.NumericUpDown();
            this.cbx_strip2 = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.sle_name3 = new System.Windows.Forms.TextBox();
            this.nud_srcFieldId3 = new System.Windows.Forms.NumericUpDown();
            this.nud_offset3 = new System.Windows.Forms.NumericUpDown();
            this.nud_len3 = new System.Windows.Forms.NumericUpDown();
            this.cbx_strip3 = new System.Windows.Forms.CheckBox();
            this.label18 = new System.Windows.Forms.Label();
            this.sle_name4 = new System.Windows.Forms.TextBox();
            this.nud_srcFieldId4 = new System.Windows.Forms.NumericUpDown();
            this.nud_offset4 = new System.Windows.Forms.NumericUpDown();
            this.nud_len4 = new System.Windows.Forms.NumericUpDown();
            this.cbx_strip4 = new System.Windows.Forms.CheckBox();
            this.label19 = new System.Windows.Forms.Label();
            this.sle_name5 = new System.Windows.Forms.TextBox();
            this.nud_srcFieldId5 = new System.Windows.Forms.NumericUpDown();
            this.nud_offset5 = new System.Windows.Forms.NumericUpDown();
            this.nud_len5 = new System.Windows.Forms.NumericUpDown();
            this.cbx_strip5 = new System.Windows.Forms.CheckBox();
            this.label20 = new System.Windows.Forms.Label();
            this.sle_name6 = new System.Windows.Forms.TextBox();
            this.nud_srcFieldId6 = new System.Windows.Forms.NumericUpDown();
            this.nud_offset6 = new System.Windows.Forms.NumericUpDown();
            this.nud_len6 = new System.Windows.Forms.NumericUpDown();
            this.cbx_strip6 = new System.Windows.Forms.CheckBox();
            this.label21 = new System.Windows.Forms.Label();
            this.sle_name7 = new System.Windows.Forms.TextBox();
            this.nud_srcFieldId7 = new System.Windows.Forms.NumericUpDown();
            this.nud_offset7 = new System.Windows.Forms.NumericUpDown();
            this.nud_len7 = new System.Windows.Forms.NumericUpDown();
            this.cbx_strip7 = new System.Windows.Forms.CheckBox();
            this.label22 = new System.Windows.Forms.Label();
            this.sle_name8 = new System.Windows.Forms.TextBox();
            this.nud_srcFieldId8 = new System.Windows.Forms.NumericUpDown();
            this.nud_offset8 = new System.Windows.Forms.NumericUpDown();
            this.nud_len8 = new System.Windows.Forms.NumericUpDown();
            this.cbx_strip8 = new System.Windows.Forms.CheckBox();
            this.label23 = new System.Windows.Forms.Label();
            this.sle_name9 = new System.Windows.Forms.TextBox();
            this.nud_srcFieldId9 = new System.Windows.Forms.NumericUpDown();
            this.nud_offset9 = new System.Windows.Forms.NumericUpDown();
            this.nud_len9 = new System.Windows.Forms.NumericUpDown();
            this.cbx_strip9 = new System.Windows.Forms.CheckBox();
            this.label24 = new System.Windows.Forms.Label();
            this.sle_name10 = new System.Windows.Forms.TextBox();
            this.nud_srcFieldId10 = new System.Windows.Forms.NumericUpDown();
            this.nud_offset10 = new System.Windows.Forms.NumericUpDown();
            this.nud_len10 = new System.Windows.Forms.NumericUpDown();
            this.cbx_strip10 = new System.Windows.Forms.CheckBox();
            this.label25 = new System.Windows.Forms.Label();
            this.sle_name11 = new System.Windows.Forms.TextBox();
            this.nud_srcFieldId11 = new System.Windows.Forms.NumericUpDown();
            this.nud_offset11 = new System.Windows.Forms.NumericUpDown();
            this.nud_len11 = new System.Windows.Forms.NumericUpDown();
            this.cbx_strip11 = new System.Windows.Forms.CheckBox();
            this.label26 = new System.Windows.Forms.Label();
            this.sle_name12 = new System.Windows.Forms.TextBox();
            this.nud_srcFieldId12 = new System.Windows.Forms.NumericUpDown();
            this.nud_offset12 = new System.Windows.Forms.NumericUpDown();
            this.nud_len12 = new System.Windows.Forms.NumericUpDown();
            this.cbx_strip12 = new System.Windows.Forms.CheckBox();
            this.btn_clr_fields = new System.Windows.Forms.Button();
            this.cbx_logToCSV = new System.Windows.Forms.CheckBox();
            this.btn_apply = new System.Windows.Forms.Button();
            this.btn_reset = new System.Windows.Forms.Button();
            this.btn_close = new System.Windows.Forms.Button();
            this.timer_overlay = new System.Windows.Forms.Timer(this.components);
            this.panel_raw.SuspendLayout();
            this.gb_rawLive.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gb_taylorLann.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gb_inputSource.SuspendLayout();
            this.gb_inputProperty_serial.SuspendLayout();
            this.gb_inputProperty_tcpip.SuspendLayout();
            this.gb_inputProperty_another.SuspendLayout();
            this.gb_inputType.SuspendLayout();
            this.gb_inputType_raw.SuspendLayout();
            this.gb_IT_raw_selectBlocks.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.gb_inputType_tl.SuspendLayout();
            this.gb_template.SuspendLayout();
            this.gb_dataFields.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len12)).BeginInit();
            this.SuspendLayout();
            // 
            // panel_raw
            // 
            this.panel_raw.Controls.Add(this.gb_rawLive);
            this.panel_raw.Location = new System.Drawing.Point(522, 6);
            this.panel_raw.Name = "panel_raw";
            this.panel_raw.Size = new System.Drawing.Size(494, 783);
            this.panel_raw.TabIndex = 0;
            this.panel_raw.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            // 
            // gb_rawLive
            // 
            this.gb_rawLive.Controls.Add(this.cbx_rawLive_enable);
            this.gb_rawLive.Controls.Add(this.cbx_rawPause);
            this.gb_rawLive.Controls.Add(this.btn_rawLive_clear);
            this.gb_rawLive.Controls.Add(this.st_rawMessage);
            this.gb_rawLive.Controls.Add(this.panel2);
            this.gb_rawLive.Controls.Add(this.groupBox1);
            this.gb_rawLive.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_rawLive.Location = new System.Drawing.Point(0, 0);
            this.gb_rawLive.Name = "gb_rawLive";
            this.gb_rawLive.Size = new System.Drawing.Size(494, 783);
            this.gb_rawLive.TabIndex = 1;
            this.gb_rawLive.TabStop = false;
            this.gb_rawLive.Text = "Raw data (live)";
            // 
            // cbx_rawLive_enable
            // 
            this.cbx_rawLive_enable.AutoSize = false;
            this.cbx_rawLive_enable.Location = new System.Drawing.Point(8, 18);
            this.cbx_rawLive_enable.Name = "cbx_rawLive_enable";
            this.cbx_rawLive_enable.Size = new System.Drawing.Size(80, 20);
            this.cbx_rawLive_enable.TabIndex = 2;
            this.cbx_rawLive_enable.Text = "Live data";
            this.cbx_rawLive_enable.UseVisualStyleBackColor = true;
            this.cbx_rawLive_enable.CheckedChanged += new System.EventHandler(this.cbx_rawLive_enable_CheckedChanged);
            // 
            // cbx_rawPause
            // 
            this.cbx_rawPause.AutoSize = false;
            this.cbx_rawPause.Location = new System.Drawing.Point(92, 18);
            this.cbx_rawPause.Name = "cbx_rawPause";
            this.cbx_rawPause.Size = new System.Drawing.Size(60, 20);
            this.cbx_rawPause.TabIndex = 3;
            this.cbx_rawPause.Text = "Pause";
            this.cbx_rawPause.UseVisualStyleBackColor = true;
            this.cbx_rawPause.CheckedChanged += new System.EventHandler(this.cbx_rawPause_CheckedChanged);
            // 
            // btn_rawLive_clear
            // 
            this.btn_rawLive_clear.Location = new System.Drawing.Point(156, 16);
            this.btn_rawLive_clear.Name = "btn_rawLive_clear";
            this.btn_rawLive_clear.Size = new System.Drawing.Size(60, 23);
            this.btn_rawLive_clear.TabIndex = 4;
            this.btn_rawLive_clear.Text = "Clear";
            this.btn_rawLive_clear.UseVisualStyleBackColor = true;
            this.btn_rawLive_clear.Click += new System.EventHandler(this.btn_rawLive_clear_Click);
            // 
            // st_rawMessage
            // 
            this.st_rawMessage.AutoSize = true;
            this.st_rawMessage.Location = new System.Drawing.Point(224, 21);
            this.st_rawMessage.Name = "st_rawMessage";
            this.st_rawMessage.Size = new System.Drawing.Size(262, 13);
            this.st_rawMessage.TabIndex = 5;
            this.st_rawMessage.Text = "";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.sle_rawData);
            this.panel2.Location = new System.Drawing.Point(6, 46);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(482, 530);
            this.panel2.TabIndex = 6;
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            // 
            // sle_rawData
            // 
            this.sle_rawData.Location = new System.Drawing.Point(0, 0);
            this.sle_rawData.Name = "sle_rawData";
            this.sle_rawData.Size = new System.Drawing.Size(478, 20);
            this.sle_rawData.TabIndex = 7;
            this.sle_rawData.Multiline = true;
            this.sle_rawData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sle_rawData.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sle_rawData.ReadOnly = true;
            this.sle_rawData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.sle_rawData.WordWrap = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.sle_raw_fields);
            this.groupBox1.Location = new System.Drawing.Point(6, 580);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(482, 197);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Fields of the last block";
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // sle_raw_fields
            // 
            this.sle_raw_fields.Location = new System.Drawing.Point(3, 16);
            this.sle_raw_fields.Name = "sle_raw_fields";
            this.sle_raw_fields.Size = new System.Drawing.Size(476, 178);
            this.sle_raw_fields.TabIndex = 9;
            this.sle_raw_fields.Multiline = true;
            this.sle_raw_fields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sle_raw_fields.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sle_raw_fields.ReadOnly = true;
            this.sle_raw_fields.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // gb_taylorLann
            // 
            this.gb_taylorLann.Controls.Add(this.panel1);
            this.gb_taylorLann.Controls.Add(this.btn_tl_detect);
            this.gb_taylorLann.Controls.Add(this.btn_tl_split);
            this.gb_taylorLann.Controls.Add(this.btn_tl_combine);
            this.gb_taylorLann.Controls.Add(this.btn_tl_addSelected);
            this.gb_taylorLann.Controls.Add(this.btn_clearOverlay);
            this.gb_taylorLann.Controls.Add(this.cbx_liveSource);
            this.gb_taylorLann.Controls.Add(this.st_ovlMessage);
            this.gb_taylorLann.Controls.Add(this.lv_params_Designer);
            this.gb_taylorLann.Location = new System.Drawing.Point(522, 6);
            this.gb_taylorLann.Name = "gb_taylorLann";
            this.gb_taylorLann.Size = new System.Drawing.Size(494, 783);
            this.gb_taylorLann.TabIndex = 10;
            this.gb_taylorLann.TabStop = false;
            this.gb_taylorLann.Text = "Taylor-Lann overlay (live)";
            this.gb_taylorLann.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbl_ovl_01);
            this.panel1.Controls.Add(this.lbl_ovl_02);
            this.panel1.Controls.Add(this.lbl_ovl_03);
            this.panel1.Controls.Add(this.lbl_ovl_04);
            this.panel1.Controls.Add(this.lbl_ovl_05);
            this.panel1.Controls.Add(this.lbl_ovl_06);
            this.panel1.Controls.Add(this.lbl_ovl_07);
            this.panel1.Controls.Add(this.lbl_ovl_08);
            this.panel1.Controls.Add(this.lbl_ovl_09);
            this.panel1.Controls.Add(this.lbl_ovl_10);
            this.panel1.Controls.Add(this.lbl_ovl_11);
            this.panel1.Controls.Add(this.lbl_ovl_12);
            this.panel1.Controls.Add(this.lbl_ovl_13);
            this.panel1.Controls.Add(this.lbl_ovl_14);
            this.panel1.Controls.Add(this.lbl_ovl_15);
            this.panel1.Controls.Add(this.lbl_ovl_16);
            this.panel1.Controls.Add(this.lbl_ovl_17);
            this.panel1.Controls.Add(this.lbl_ovl_18);
            this.panel1.Controls.Add(this.lbl_ovl_19);
            this.panel1.Controls.Add(this.lbl_ovl_20);
            this.panel1.Location = new System.Drawing.Point(6, 18);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(482, 286);
            this.panel1.TabIndex = 11;
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // lbl_ovl_01
            // 
            this.lbl_ovl_01.AutoSize = false;
            this.lbl_ovl_01.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_01.Location = new System.Drawing.Point(2, 2);
            this.lbl_ovl_01.Name = "lbl_ovl_01";
            this.lbl_ovl_01.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_01.TabIndex = 12;
            this.lbl_ovl_01.UseMnemonic = false;
            // 
            // lbl_ovl_02
            // 
            this.lbl_ovl_02.AutoSize = false;
            this.lbl_ovl_02.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_02.Location = new System.Drawing.Point(2, 16);
            this.lbl_ovl_02.Name = "lbl_ovl_02";
            this.lbl_ovl_02.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_02.TabIndex = 13;
            this.lbl_ovl_02.UseMnemonic = false;
            // 
            // lbl_ovl_03
            // 
            this.lbl_ovl_03.AutoSize = false;
            this.lbl_ovl_03.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_03.Location = new System.Drawing.Point(2, 30);
            this.lbl_ovl_03.Name = "lbl_ovl_03";
            this.lbl_ovl_03.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_03.TabIndex = 14;
            this.lbl_ovl_03.UseMnemonic = false;
            // 
            // lbl_ovl_04
            // 
            this.lbl_ovl_04.AutoSize = false;
            this.lbl_ovl_04.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_04.Location = new System.Drawing.Point(2, 44);
            this.lbl_ovl_04.Name = "lbl_ovl_04";
            this.lbl_ovl_04.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_04.TabIndex = 15;
            this.lbl_ovl_04.UseMnemonic = false;
            // 
            // lbl_ovl_05
            // 
            this.lbl_ovl_05.AutoSize = false;
            this.lbl_ovl_05.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_05.Location = new System.Drawing.Point(2, 58);
            this.lbl_ovl_05.Name = "lbl_ovl_05";
            this.lbl_ovl_05.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_05.TabIndex = 16;
            this.lbl_ovl_05.UseMnemonic = false;
            // 
            // lbl_ovl_06
            // 
            this.lbl_ovl_06.AutoSize = false;
            this.lbl_ovl_06.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_06.Location = new System.Drawing.Point(2, 72);
            this.lbl_ovl_06.Name = "lbl_ovl_06";
            this.lbl_ovl_06.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_06.TabIndex = 17;
            this.lbl_ovl_06.UseMnemonic = false;
            // 
            // lbl_ovl_07
            // 
            this.lbl_ovl_07.AutoSize = false;
            this.lbl_ovl_07.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_07.Location = new System.Drawing.Point(2, 86);
            this.lbl_ovl_07.Name = "lbl_ovl_07";
            this.lbl_ovl_07.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_07.TabIndex = 18;
            this.lbl_ovl_07.UseMnemonic = false;
            // 
            // lbl_ovl_08
            // 
            this.lbl_ovl_08.AutoSize = false;
            this.lbl_ovl_08.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_08.Location = new System.Drawing.Point(2, 100);
            this.lbl_ovl_08.Name = "lbl_ovl_08";
            this.lbl_ovl_08.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_08.TabIndex = 19;
            this.lbl_ovl_08.UseMnemonic = false;
            // 
            // lbl_ovl_09
            // 
            this.lbl_ovl_09.AutoSize = false;
            this.lbl_ovl_09.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_09.Location = new System.Drawing.Point(2, 114);
            this.lbl_ovl_09.Name = "lbl_ovl_09";
            this.lbl_ovl_09.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_09.TabIndex = 20;
            this.lbl_ovl_09.UseMnemonic = false;
            // 
            // lbl_ovl_10
            // 
            this.lbl_ovl_10.AutoSize = false;
            this.lbl_ovl_10.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_10.Location = new System.Drawing.Point(2, 128);
            this.lbl_ovl_10.Name = "lbl_ovl_10";
            this.lbl_ovl_10.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_10.TabIndex = 21;
            this.lbl_ovl_10.UseMnemonic = false;
            // 
            // lbl_ovl_11
            // 
            this.lbl_ovl_11.AutoSize = false;
            this.lbl_ovl_11.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_11.Location = new System.Drawing.Point(2, 142);
            this.lbl_ovl_11.Name = "lbl_ovl_11";
            this.lbl_ovl_11.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_11.TabIndex = 22;
            this.lbl_ovl_11.UseMnemonic = false;
            // 
            // lbl_ovl_12
            // 
            this.lbl_ovl_12.AutoSize = false;
            this.lbl_ovl_12.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_12.Location = new System.Drawing.Point(2, 156);
            this.lbl_ovl_12.Name = "lbl_ovl_12";
            this.lbl_ovl_12.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_12.TabIndex = 23;
            this.lbl_ovl_12.UseMnemonic = false;
            // 
            // lbl_ovl_13
            // 
            this.lbl_ovl_13.AutoSize = false;
            this.lbl_ovl_13.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_13.Location = new System.Drawing.Point(2, 170);
            this.lbl_ovl_13.Name = "lbl_ovl_13";
            this.lbl_ovl_13.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_13.TabIndex = 24;
            this.lbl_ovl_13.UseMnemonic = false;
            // 
            // lbl_ovl_14
            // 
            this.lbl_ovl_14.AutoSize = false;
            this.lbl_ovl_14.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_14.Location = new System.Drawing.Point(2, 184);
            this.lbl_ovl_14.Name = "lbl_ovl_14";
            this.lbl_ovl_14.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_14.TabIndex = 25;
            this.lbl_ovl_14.UseMnemonic = false;
            // 
            // lbl_ovl_15
            // 
            this.lbl_ovl_15.AutoSize = false;
            this.lbl_ovl_15.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_15.Location = new System.Drawing.Point(2, 198);
            this.lbl_ovl_15.Name = "lbl_ovl_15";
            this.lbl_ovl_15.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_15.TabIndex = 26;
            this.lbl_ovl_15.UseMnemonic = false;
            // 
            // lbl_ovl_16
            // 
            this.lbl_ovl_16.AutoSize = false;
            this.lbl_ovl_16.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_16.Location = new System.Drawing.Point(2, 212);
            this.lbl_ovl_16.Name = "lbl_ovl_16";
            this.lbl_ovl_16.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_16.TabIndex = 27;
            this.lbl_ovl_16.UseMnemonic = false;
            // 
            // lbl_ovl_17
            // 
            this.lbl_ovl_17.AutoSize = false;
            this.lbl_ovl_17.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_17.Location = new System.Drawing.Point(2, 226);
            this.lbl_ovl_17.Name = "lbl_ovl_17";
            this.lbl_ovl_17.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_17.TabIndex = 28;
            this.lbl_ovl_17.UseMnemonic = false;
            // 
            // lbl_ovl_18
            // 
            this.lbl_ovl_18.AutoSize = false;
            this.lbl_ovl_18.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_18.Location = new System.Drawing.Point(2, 240);
            this.lbl_ovl_18.Name = "lbl_ovl_18";
            this.lbl_ovl_18.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_18.TabIndex = 29;
            this.lbl_ovl_18.UseMnemonic = false;
            // 
            // lbl_ovl_19
            // 
            this.lbl_ovl_19.AutoSize = false;
            this.lbl_ovl_19.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_19.Location = new System.Drawing.Point(2, 254);
            this.lbl_ovl_19.Name = "lbl_ovl_19";
            this.lbl_ovl_19.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_19.TabIndex = 30;
            this.lbl_ovl_19.UseMnemonic = false;
            // 
            // lbl_ovl_20
            // 
            this.lbl_ovl_20.AutoSize = false;
            this.lbl_ovl_20.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ovl_20.Location = new System.Drawing.Point(2, 268);
            this.lbl_ovl_20.Name = "lbl_ovl_20";
            this.lbl_ovl_20.Size = new System.Drawing.Size(476, 14);
            this.lbl_ovl_20.TabIndex = 31;
            this.lbl_ovl_20.UseMnemonic = false;
            // 
            // btn_tl_detect
            // 
            this.btn_tl_detect.Location = new System.Drawing.Point(6, 310);
            this.btn_tl_detect.Name = "btn_tl_detect";
            this.btn_tl_detect.Size = new System.Drawing.Size(90, 23);
            this.btn_tl_detect.TabIndex = 32;
            this.btn_tl_detect.Text = "Detect fields";
            this.btn_tl_detect.UseVisualStyleBackColor = true;
            this.btn_tl_detect.Click += new System.EventHandler(this.btn_tl_detect_Click);
            // 
            // btn_tl_split
            // 
            this.btn_tl_split.Location = new System.Drawing.Point(100, 310);
            this.btn_tl_split.Name = "btn_tl_split";
            this.btn_tl_split.Size = new System.Drawing.Size(70, 23);
            this.btn_tl_split.TabIndex = 33;
            this.btn_tl_split.Text = "Split";
            this.btn_tl_split.UseVisualStyleBackColor = true;
            this.btn_tl_split.Click += new System.EventHandler(this.btn_tl_split_Click);
            // 
            // btn_tl_combine
            // 
            this.btn_tl_combine.Location = new System.Drawing.Point(174, 310);
            this.btn_tl_combine.Name = "btn_tl_combine";
            this.btn_tl_combine.Size = new System.Drawing.Size(70, 23);
            this.btn_tl_combine.TabIndex = 34;
            this.btn_tl_combine.Text = "Combine";
            this.btn_tl_combine.UseVisualStyleBackColor = true;
            this.btn_tl_combine.Click += new System.EventHandler(this.btn_tl_combine_Click);
            // 
            // btn_tl_addSelected
            // 
            this.btn_tl_addSelected.Location = new System.Drawing.Point(248, 310);
            this.btn_tl_addSelected.Name = "btn_tl_addSelected";
            this.btn_tl_addSelected.Size = new System.Drawing.Size(150, 23);
            this.btn_tl_addSelected.TabIndex = 35;
            this.btn_tl_addSelected.Text = "Add selected to fields";
            this.btn_tl_addSelected.UseVisualStyleBackColor = true;
            this.btn_tl_addSelected.Click += new System.EventHandler(this.btn_tl_addSelected_Click);
            // 
            // btn_clearOverlay
            // 
            this.btn_clearOverlay.Location = new System.Drawing.Point(412, 310);
            this.btn_clearOverlay.Name = "btn_clearOverlay";
            this.btn_clearOverlay.Size = new System.Drawing.Size(76, 23);
            this.btn_clearOverlay.TabIndex = 36;
            this.btn_clearOverlay.Text = "Clear";
            this.btn_clearOverlay.UseVisualStyleBackColor = true;
            this.btn_clearOverlay.Click += new System.EventHandler(this.btn_clearOverlay_Click);
            // 
            // cbx_liveSource
            // 
            this.cbx_liveSource.AutoSize = false;
            this.cbx_liveSource.Location = new System.Drawing.Point(8, 340);
            this.cbx_liveSource.Name = "cbx_liveSource";
            this.cbx_liveSource.Size = new System.Drawing.Size(100, 20);
            this.cbx_liveSource.TabIndex = 37;
            this.cbx_liveSource.Text = "Live source";
            this.cbx_liveSource.UseVisualStyleBackColor = true;
            this.cbx_liveSource.CheckedChanged += new System.EventHandler(this.cbx_liveSource_CheckedChanged);
            // 
            // st_ovlMessage
            // 
            this.st_ovlMessage.AutoSize = true;
            this.st_ovlMessage.Location = new System.Drawing.Point(112, 344);
            this.st_ovlMessage.Name = "st_ovlMessage";
            this.st_ovlMessage.Size = new System.Drawing.Size(376, 13);
            this.st_ovlMessage.TabIndex = 38;
            this.st_ovlMessage.Text = "";
            // 
            // lv_params_Designer
            // 
            this.lv_params_Designer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.lv_params_Designer.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_line,
            this.ch_from,
            this.ch_to,
            this.ch_type,
            this.ch_data});
            this.lv_params_Designer.FullRowSelect = true;
            this.lv_params_Designer.GridLines = true;
            this.lv_params_Designer.Location = new System.Drawing.Point(6, 396);
            this.lv_params_Designer.Name = "lv_params_Designer";
            this.lv_params_Designer.Size = new System.Drawing.Size(482, 379);
            this.lv_params_Designer.TabIndex = 39;
            this.lv_params_Designer.UseCompatibleStateImageBehavior = false;
            this.lv_params_Designer.View = System.Windows.Forms.View.Details;
            // 
            // ch_line
            // 
            this.ch_line.Text = "Line";
            this.ch_line.Width = 42;
            // 
            // ch_from
            // 
            this.ch_from.Text = "From";
            this.ch_from.Width = 42;
            // 
            // ch_to
            // 
            this.ch_to.Text = "To";
            this.ch_to.Width = 42;
            // 
            // ch_type
            // 
            this.ch_type.Text = "Type";
            this.ch_type.Width = 90;
            // 
            // ch_data
            // 
            this.ch_data.Text = "Captured Data";
            this.ch_data.Width = 256;
            // 
            // gb_inputSource
            // 
            this.gb_inputSource.Controls.Add(this.btn_inputSource_toggle);
            this.gb_inputSource.Controls.Add(this.rb_inputCom);
            this.gb_inputSource.Controls.Add(this.rb_inputTcp);
            this.gb_inputSource.Controls.Add(this.rb_InputAnother);
            this.gb_inputSource.Controls.Add(this.gb_inputProperty_serial);
            this.gb_inputSource.Controls.Add(this.gb_inputProperty_tcpip);
            this.gb_inputSource.Controls.Add(this.gb_inputProperty_another);
            this.gb_inputSource.Location = new System.Drawing.Point(6, 6);
            this.gb_inputSource.Name = "gb_inputSource";
            this.gb_inputSource.Size = new System.Drawing.Size(508, 154);
            this.gb_inputSource.TabIndex = 40;
            this.gb_inputSource.TabStop = false;
            this.gb_inputSource.Text = "Input Source";
            // 
            // btn_inputSource_toggle
            // 
            this.btn_inputSource_toggle.Location = new System.Drawing.Point(486, 0);
            this.btn_inputSource_toggle.Name = "btn_inputSource_toggle";
            this.btn_inputSource_toggle.Size = new System.Drawing.Size(20, 20);
            this.btn_inputSource_toggle.TabIndex = 41;
            this.btn_inputSource_toggle.Text = "+";
            this.btn_inputSource_toggle.UseVisualStyleBackColor = true;
            this.btn_inputSource_toggle.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_inputSource_toggle.Margin = new System.Windows.Forms.Padding(0);
            this.btn_inputSource_toggle.Click += new System.EventHandler(this.btn_inputSource_toggle_Click);
            // 
            // rb_inputCom
            // 
            this.rb_inputCom.AutoSize = false;
            this.rb_inputCom.Checked = true;
            this.rb_inputCom.Location = new System.Drawing.Point(12, 20);
            this.rb_inputCom.Name = "rb_inputCom";
            this.rb_inputCom.Size = new System.Drawing.Size(130, 20);
            this.rb_inputCom.TabIndex = 42;
            this.rb_inputCom.TabStop = true;
            this.rb_inputCom.Text = "Serial (COM) port";
            this.rb_inputCom.UseVisualStyleBackColor = true;
            this.rb_inputCom.CheckedChanged += new System.EventHandler(this.rb_inputCom_CheckedChanged);
            // 
            // rb_inputTcp
            // 
            this.rb_inputTcp.AutoSize = false;
            this.rb_inputTcp.Location = new System.Drawing.Point(150, 20);
            this.rb_inputTcp.Name = "rb_inputTcp";
            this.rb_inputTcp.Size = new System.Drawing.Size(120, 20);
            this.rb_inputTcp.TabIndex = 43;
            this.rb_inputTcp.Text = "TCP/IP network";
            this.rb_inputTcp.UseVisualStyleBackColor = true;
            this.rb_inputTcp.CheckedChanged += new System.EventHandler(this.rb_inputTcp_CheckedChanged);
            // 
            // rb_InputAnother
            // 
            this.rb_InputAnother.AutoSize = false;
            this.rb_InputAnother.Location = new System.Drawing.Point(280, 20);
            this.rb_InputAnother.Name = "rb_InputAnother";
            this.rb_InputAnother.Size = new System.Drawing.Size(130, 20);
            this.rb_InputAnother.TabIndex = 44;
            this.rb_InputAnother.Text = "Another input";
            this.rb_InputAnother.UseVisualStyleBackColor = true;
            this.rb_InputAnother.CheckedChanged += new System.EventHandler(this.rb_InputAnother_CheckedChanged);
            // 
            // gb_inputProperty_serial
            // 
            this.gb_inputProperty_serial.Controls.Add(this.label28);
            this.gb_inputProperty_serial.Controls.Add(this.ddlb_serialPort);
            this.gb_inputProperty_serial.Controls.Add(this.sle_serialPort);
            this.gb_inputProperty_serial.Controls.Add(this.label29);
            this.gb_inputProperty_serial.Controls.Add(this.ddlb_baudRate);
            this.gb_inputProperty_serial.Controls.Add(this.label30);
            this.gb_inputProperty_serial.Controls.Add(this.ddlb_dataBits);
            this.gb_inputProperty_serial.Controls.Add(this.label31);
            this.gb_inputProperty_serial.Controls.Add(this.ddlb_parity);
            this.gb_inputProperty_serial.Controls.Add(this.label32);
            this.gb_inputProperty_serial.Controls.Add(this.ddlb_stopBits);
            this.gb_inputProperty_serial.Controls.Add(this.label33);
            this.gb_inputProperty_serial.Controls.Add(this.ddlb_flowControl);
            this.gb_inputProperty_serial.Location = new System.Drawing.Point(6, 44);
            this.gb_inputProperty_serial.Name = "gb_inputProperty_serial";
            this.gb_inputProperty_serial.Size = new System.Drawing.Size(496, 102);
            this.gb_inputProperty_serial.TabIndex = 45;
            this.gb_inputProperty_serial.TabStop = false;
            this.gb_inputProperty_serial.Text = "Serial port";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(8, 22);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(70, 13);
            this.label28.TabIndex = 46;
            this.label28.Text = "Port";
            // 
            // ddlb_serialPort
            // 
            this.ddlb_serialPort.FormattingEnabled = true;
            this.ddlb_serialPort.Location = new System.Drawing.Point(80, 18);
            this.ddlb_serialPort.Name = "ddlb_serialPort";
            this.ddlb_serialPort.Size = new System.Drawing.Size(130, 21);
            this.ddlb_serialPort.TabIndex = 47;
            this.ddlb_serialPort.SelectedIndexChanged += new System.EventHandler(this.ddlb_serialPort_SelectedIndexChanged);
            // LostFocus is not offered by the designer, so it is wired by hand: it catches port
            // names typed into the list, which raise no selection change.
            this.ddlb_serialPort.LostFocus += new System.EventHandler(this.ddlb_serialPort_LostFocus);
            // 
            // sle_serialPort
            // 
            this.sle_serialPort.Location = new System.Drawing.Point(218, 18);
            this.sle_serialPort.Name = "sle_serialPort";
            this.sle_serialPort.Size = new System.Drawing.Size(180, 20);
            this.sle_serialPort.TabIndex = 48;
            this.sle_serialPort.Enabled = false;
            this.sle_serialPort.TextChanged += new System.EventHandler(this.sle_serialPort_TextChanged);
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(8, 49);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(70, 13);
            this.label29.TabIndex = 49;
            this.label29.Text = "Baud rate";
            // 
            // ddlb_baudRate
            // 
            this.ddlb_baudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlb_baudRate.FormattingEnabled = true;
            this.ddlb_baudRate.Items.AddRange(new object[] {
            "110",
            "300",
            "600",
            "1200",
            "2400",
            "4800",
            "9600",
            "14400",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.ddlb_baudRate.Location = new System.Drawing.Point(80, 45);
            this.ddlb_baudRate.Name = "ddlb_baudRate";
            this.ddlb_baudRate.Size = new System.Drawing.Size(90, 21);
            this.ddlb_baudRate.TabIndex = 50;
            this.ddlb_baudRate.SelectedIndexChanged += new System.EventHandler(this.ddlb_baudRate_SelectedIndexChanged);
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(180, 49);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(60, 13);
            this.label30.TabIndex = 51;
            this.label30.Text = "Data bits";
            // 
            // ddlb_dataBits
            // 
            this.ddlb_dataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlb_dataBits.FormattingEnabled = true;
            this.ddlb_dataBits.Items.AddRange(new object[] {
            "5",
            "6",
            "7",
            "8"});
            this.ddlb_dataBits.Location = new System.Drawing.Point(244, 45);
            this.ddlb_dataBits.Name = "ddlb_dataBits";
            this.ddlb_dataBits.Size = new System.Drawing.Size(50, 21);
            this.ddlb_dataBits.TabIndex = 52;
            this.ddlb_dataBits.SelectedIndexChanged += new System.EventHandler(this.ddlb_dataBits_SelectedIndexChanged);
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(8, 76);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(70, 13);
            this.label31.TabIndex = 53;
            this.label31.Text = "Parity";
            // 
            // ddlb_parity
            // 
            this.ddlb_parity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlb_parity.FormattingEnabled = true;
            this.ddlb_parity.Items.AddRange(new object[] {
            "None",
            "Odd",
            "Even",
            "Mark",
            "Space"});
            this.ddlb_parity.Location = new System.Drawing.Point(80, 72);
            this.ddlb_parity.Name = "ddlb_parity";
            this.ddlb_parity.Size = new System.Drawing.Size(90, 21);
            this.ddlb_parity.TabIndex = 54;
            this.ddlb_parity.SelectedIndexChanged += new System.EventHandler(this.ddlb_parity_SelectedIndexChanged);
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(180, 76);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(60, 13);
            this.label32.TabIndex = 55;
            this.label32.Text = "Stop bits";
            // 
            // ddlb_stopBits
            // 
            this.ddlb_stopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlb_stopBits.FormattingEnabled = true;
            this.ddlb_stopBits.Items.AddRange(new object[] {
            "1",
            "1.5",
            "2"});
            this.ddlb_stopBits.Location = new System.Drawing.Point(244, 72);
            this.ddlb_stopBits.Name = "ddlb_stopBits";
            this.ddlb_stopBits.Size = new System.Drawing.Size(50, 21);
            this.ddlb_stopBits.TabIndex = 56;
            this.ddlb_stopBits.SelectedIndexChanged += new System.EventHandler(this.ddlb_stopBits_SelectedIndexChanged);
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(304, 76);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(70, 13);
            this.label33.TabIndex = 57;
            this.label33.Text = "Flow control";
            // 
            // ddlb_flowControl
            // 
            this.ddlb_flowControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlb_flowControl.FormattingEnabled = true;
            this.ddlb_flowControl.Items.AddRange(new object[] {
            "None",
            "Hardware",
            "Xon/Xoff"});
            this.ddlb_flowControl.Location = new System.Drawing.Point(378, 72);
            this.ddlb_flowControl.Name = "ddlb_flowControl";
            this.ddlb_flowControl.Size = new System.Drawing.Size(90, 21);
            this.ddlb_flowControl.TabIndex = 58;
            this.ddlb_flowControl.SelectedIndexChanged += new System.EventHandler(this.ddlb_flowControl_SelectedIndexChanged);
            // 
            // gb_inputProperty_tcpip
            // 
            this.gb_inputProperty_tcpip.Controls.Add(this.label37);
            this.gb_inputProperty_tcpip.Controls.Add(this.sle_ip_address);
            this.gb_inputProperty_tcpip.Controls.Add(this.cbx_ip_listener);
            this.gb_inputProperty_tcpip.Controls.Add(this.label38);
            this.gb_inputProperty_tcpip.Controls.Add(this.sle_ip_port);
            this.gb_inputProperty_tcpip.Controls.Add(this.label39);
            this.gb_inputProperty_tcpip.Controls.Add(this.rb_proto_tcp);
            this.gb_inputProperty_tcpip.Controls.Add(this.rb_proto_udp);
            this.gb_inputProperty_tcpip.Controls.Add(this.btn_tcp_apply);
            this.gb_inputProperty_tcpip.Location = new System.Drawing.Point(6, 44);
            this.gb_inputProperty_tcpip.Name = "gb_inputProperty_tcpip";
            this.gb_inputProperty_tcpip.Size = new System.Drawing.Size(496, 102);
            this.gb_inputProperty_tcpip.TabIndex = 59;
            this.gb_inputProperty_tcpip.TabStop = false;
            this.gb_inputProperty_tcpip.Text = "TCP/IP network";
            this.gb_inputProperty_tcpip.Visible = false;
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(8, 22);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(70, 13);
            this.label37.TabIndex = 60;
            this.label37.Text = "IP address";
            // 
            // sle_ip_address
            // 
            this.sle_ip_address.Location = new System.Drawing.Point(80, 18);
            this.sle_ip_address.Name = "sle_ip_address";
            this.sle_ip_address.Size = new System.Drawing.Size(130, 20);
            this.sle_ip_address.TabIndex = 61;
            this.sle_ip_address.TextChanged += new System.EventHandler(this.sle_ip_address_TextChanged);
            // 
            // cbx_ip_listener
            // 
            this.cbx_ip_listener.AutoSize = false;
            this.cbx_ip_listener.Location = new System.Drawing.Point(222, 18);
            this.cbx_ip_listener.Name = "cbx_ip_listener";
            this.cbx_ip_listener.Size = new System.Drawing.Size(200, 20);
            this.cbx_ip_listener.TabIndex = 62;
            this.cbx_ip_listener.Text = "Listen (on all local addresses)";
            this.cbx_ip_listener.UseVisualStyleBackColor = true;
            this.cbx_ip_listener.CheckedChanged += new System.EventHandler(this.cbx_ip_listener_CheckedChanged);
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(8, 49);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(70, 13);
            this.label38.TabIndex = 63;
            this.label38.Text = "Port";
            // 
            // sle_ip_port
            // 
            this.sle_ip_port.Location = new System.Drawing.Point(80, 45);
            this.sle_ip_port.Name = "sle_ip_port";
            this.sle_ip_port.Size = new System.Drawing.Size(60, 20);
            this.sle_ip_port.TabIndex = 64;
            this.sle_ip_port.TextChanged += new System.EventHandler(this.sle_ip_port_TextChanged);
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(8, 76);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(70, 13);
            this.label39.TabIndex = 65;
            this.label39.Text = "Protocol";
            // 
            // rb_proto_tcp
            // 
            this.rb_proto_tcp.AutoSize = false;
            this.rb_proto_tcp.Checked = true;
            this.rb_proto_tcp.Location = new System.Drawing.Point(80, 72);
            this.rb_proto_tcp.Name = "rb_proto_tcp";
            this.rb_proto_tcp.Size = new System.Drawing.Size(60, 20);
            this.rb_proto_tcp.TabIndex = 66;
            this.rb_proto_tcp.TabStop = true;
            this.rb_proto_tcp.Text = "TCP";
            this.rb_proto_tcp.UseVisualStyleBackColor = true;
            this.rb_proto_tcp.CheckedChanged += new System.EventHandler(this.rb_proto_tcp_CheckedChanged);
            // 
            // rb_proto_udp
            // 
            this.rb_proto_udp.AutoSize = false;
            this.rb_proto_udp.Location = new System.Drawing.Point(146, 72);
            this.rb_proto_udp.Name = "rb_proto_udp";
            this.rb_proto_udp.Size = new System.Drawing.Size(60, 20);
            this.rb_proto_udp.TabIndex = 67;
            this.rb_proto_udp.Text = "UDP";
            this.rb_proto_udp.UseVisualStyleBackColor = true;
            this.rb_proto_udp.CheckedChanged += new System.EventHandler(this.rb_proto_udp_CheckedChanged);
            // 
            // btn_tcp_apply
            // 
            this.btn_tcp_apply.Location = new System.Drawing.Point(412, 70);
            this.btn_tcp_apply.Name = "btn_tcp_apply";
            this.btn_tcp_apply.Size = new System.Drawing.Size(76, 23);
            this.btn_tcp_apply.TabIndex = 68;
            this.btn_tcp_apply.Text = "Set";
            this.btn_tcp_apply.UseVisualStyleBackColor = true;
            this.btn_tcp_apply.Visible = false;
            this.btn_tcp_apply.Click += new System.EventHandler(this.btn_tcp_apply_Click);
            // 
            // gb_inputProperty_another
            // 
            this.gb_inputProperty_another.Controls.Add(this.label35);
            this.gb_inputProperty_another.Controls.Add(this.ddlb_inputClone_source);
            this.gb_inputProperty_another.Location = new System.Drawing.Point(6, 44);
            this.gb_inputProperty_another.Name = "gb_inputProperty_another";
            this.gb_inputProperty_another.Size = new System.Drawing.Size(496, 102);
            this.gb_inputProperty_another.TabIndex = 69;
            this.gb_inputProperty_another.TabStop = false;
            this.gb_inputProperty_another.Text = "Another input";
            this.gb_inputProperty_another.Visible = false;
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(8, 22);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(90, 13);
            this.label35.TabIndex = 70;
            this.label35.Text = "Filter data of";
            // 
            // ddlb_inputClone_source
            // 
            this.ddlb_inputClone_source.FormattingEnabled = true;
            this.ddlb_inputClone_source.Items.AddRange(new object[] {
            "Filter->INPUT1",
            "Filter->INPUT2",
            "Filter->INPUT3",
            "Filter->INPUT4"});
            this.ddlb_inputClone_source.Location = new System.Drawing.Point(100, 18);
            this.ddlb_inputClone_source.Name = "ddlb_inputClone_source";
            this.ddlb_inputClone_source.Size = new System.Drawing.Size(150, 21);
            this.ddlb_inputClone_source.TabIndex = 71;
            this.ddlb_inputClone_source.SelectedIndexChanged += new System.EventHandler(this.ddlb_inputClone_source_SelectedIndexChanged);
            // 
            // gb_inputType
            // 
            this.gb_inputType.Controls.Add(this.btn_inputType_toggle);
            this.gb_inputType.Controls.Add(this.rb_inputType_raw);
            this.gb_inputType.Controls.Add(this.rb_inputType_tl);
            this.gb_inputType.Controls.Add(this.gb_inputType_raw);
            this.gb_inputType.Controls.Add(this.gb_inputType_tl);
            this.gb_inputType.Controls.Add(this.gb_template);
            this.gb_inputType.Location = new System.Drawing.Point(6, 166);
            this.gb_inputType.Name = "gb_inputType";
            this.gb_inputType.Size = new System.Drawing.Size(508, 282);
            this.gb_inputType.TabIndex = 72;
            this.gb_inputType.TabStop = false;
            this.gb_inputType.Text = "Input Type";
            // 
            // btn_inputType_toggle
            // 
            this.btn_inputType_toggle.Location = new System.Drawing.Point(486, 0);
            this.btn_inputType_toggle.Name = "btn_inputType_toggle";
            this.btn_inputType_toggle.Size = new System.Drawing.Size(20, 20);
            this.btn_inputType_toggle.TabIndex = 73;
            this.btn_inputType_toggle.Text = "+";
            this.btn_inputType_toggle.UseVisualStyleBackColor = true;
            this.btn_inputType_toggle.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_inputType_toggle.Margin = new System.Windows.Forms.Padding(0);
            this.btn_inputType_toggle.Click += new System.EventHandler(this.btn_inputType_toggle_Click);
            // 
            // rb_inputType_raw
            // 
            this.rb_inputType_raw.AutoSize = false;
            this.rb_inputType_raw.Checked = true;
            this.rb_inputType_raw.Location = new System.Drawing.Point(12, 20);
            this.rb_inputType_raw.Name = "rb_inputType_raw";
            this.rb_inputType_raw.Size = new System.Drawing.Size(150, 20);
            this.rb_inputType_raw.TabIndex = 74;
            this.rb_inputType_raw.TabStop = true;
            this.rb_inputType_raw.Text = "Raw serial data";
            this.rb_inputType_raw.UseVisualStyleBackColor = true;
            this.rb_inputType_raw.CheckedChanged += new System.EventHandler(this.rb_inputType_raw_CheckedChanged);
            // 
            // rb_inputType_tl
            // 
            this.rb_inputType_tl.AutoSize = false;
            this.rb_inputType_tl.Location = new System.Drawing.Point(170, 20);
            this.rb_inputType_tl.Name = "rb_inputType_tl";
            this.rb_inputType_tl.Size = new System.Drawing.Size(220, 20);
            this.rb_inputType_tl.TabIndex = 75;
            this.rb_inputType_tl.Text = "Taylor-Lann overlay protocol";
            this.rb_inputType_tl.UseVisualStyleBackColor = true;
            this.rb_inputType_tl.CheckedChanged += new System.EventHandler(this.rb_inputType_tl_CheckedChanged);
            // 
            // gb_inputType_raw
            // 
            this.gb_inputType_raw.Controls.Add(this.gb_IT_raw_selectBlocks);
            this.gb_inputType_raw.Controls.Add(this.groupBox4);
            this.gb_inputType_raw.Controls.Add(this.label9);
            this.gb_inputType_raw.Controls.Add(this.rb_separatorToken);
            this.gb_inputType_raw.Controls.Add(this.sle_fieldSeparator);
            this.gb_inputType_raw.Controls.Add(this.rb_separatorFixed);
            this.gb_inputType_raw.Location = new System.Drawing.Point(6, 44);
            this.gb_inputType_raw.Name = "gb_inputType_raw";
            this.gb_inputType_raw.Size = new System.Drawing.Size(496, 178);
            this.gb_inputType_raw.TabIndex = 76;
            this.gb_inputType_raw.TabStop = false;
            this.gb_inputType_raw.Text = "Raw data blocks";
            // 
            // gb_IT_raw_selectBlocks
            // 
            this.gb_IT_raw_selectBlocks.Controls.Add(this.rb_selectBlocksAll);
            this.gb_IT_raw_selectBlocks.Controls.Add(this.rb_selectBlocksStarting);
            this.gb_IT_raw_selectBlocks.Controls.Add(this.sle_blockStart);
            this.gb_IT_raw_selectBlocks.Controls.Add(this.cbx_blockStartStrip);
            this.gb_IT_raw_selectBlocks.Controls.Add(this.cbx_blockStartStripSeparator);
            this.gb_IT_raw_selectBlocks.Location = new System.Drawing.Point(6, 16);
            this.gb_IT_raw_selectBlocks.Name = "gb_IT_raw_selectBlocks";
            this.gb_IT_raw_selectBlocks.Size = new System.Drawing.Size(484, 70);
            this.gb_IT_raw_selectBlocks.TabIndex = 77;
            this.gb_IT_raw_selectBlocks.TabStop = false;
            this.gb_IT_raw_selectBlocks.Text = "Select blocks";
            // 
            // rb_selectBlocksAll
            // 
            this.rb_selectBlocksAll.AutoSize = false;
            this.rb_selectBlocksAll.Checked = true;
            this.rb_selectBlocksAll.Location = new System.Drawing.Point(8, 18);
            this.rb_selectBlocksAll.Name = "rb_selectBlocksAll";
            this.rb_selectBlocksAll.Size = new System.Drawing.Size(120, 20);
            this.rb_selectBlocksAll.TabIndex = 78;
            this.rb_selectBlocksAll.TabStop = true;
            this.rb_selectBlocksAll.Text = "All blocks";
            this.rb_selectBlocksAll.UseVisualStyleBackColor = true;
            this.rb_selectBlocksAll.CheckedChanged += new System.EventHandler(this.rb_selectBlocksAll_CheckedChanged);
            // 
            // rb_selectBlocksStarting
            // 
            this.rb_selectBlocksStarting.AutoSize = false;
            this.rb_selectBlocksStarting.Location = new System.Drawing.Point(8, 42);
            this.rb_selectBlocksStarting.Name = "rb_selectBlocksStarting";
            this.rb_selectBlocksStarting.Size = new System.Drawing.Size(136, 20);
            this.rb_selectBlocksStarting.TabIndex = 79;
            this.rb_selectBlocksStarting.Text = "Blocks starting with";
            this.rb_selectBlocksStarting.UseVisualStyleBackColor = true;
            this.rb_selectBlocksStarting.CheckedChanged += new System.EventHandler(this.rb_selectBlocksStarting_CheckedChanged);
            // 
            // sle_blockStart
            // 
            this.sle_blockStart.Location = new System.Drawing.Point(146, 42);
            this.sle_blockStart.Name = "sle_blockStart";
            this.sle_blockStart.Size = new System.Drawing.Size(110, 20);
            this.sle_blockStart.TabIndex = 80;
            this.sle_blockStart.Enabled = false;
            this.sle_blockStart.TextChanged += new System.EventHandler(this.sle_blockStart_TextChanged);
            // 
            // cbx_blockStartStrip
            // 
            this.cbx_blockStartStrip.AutoSize = false;
            this.cbx_blockStartStrip.Location = new System.Drawing.Point(264, 42);
            this.cbx_blockStartStrip.Name = "cbx_blockStartStrip";
            this.cbx_blockStartStrip.Size = new System.Drawing.Size(110, 20);
            this.cbx_blockStartStrip.TabIndex = 81;
            this.cbx_blockStartStrip.Text = "Strip the token";
            this.cbx_blockStartStrip.UseVisualStyleBackColor = true;
            this.cbx_blockStartStrip.Enabled = false;
            this.cbx_blockStartStrip.CheckedChanged += new System.EventHandler(this.cbx_blockStartStrip_CheckedChanged);
            // 
            // cbx_blockStartStripSeparator
            // 
            this.cbx_blockStartStripSeparator.AutoSize = false;
            this.cbx_blockStartStripSeparator.Location = new System.Drawing.Point(376, 42);
            this.cbx_blockStartStripSeparator.Name = "cbx_blockStartStripSeparator";
            this.cbx_blockStartStripSeparator.Size = new System.Drawing.Size(104, 20);
            this.cbx_blockStartStripSeparator.TabIndex = 82;
            this.cbx_blockStartStripSeparator.Text = "and separator";
            this.cbx_blockStartStripSeparator.UseVisualStyleBackColor = true;
            this.cbx_blockStartStripSeparator.Enabled = false;
            this.cbx_blockStartStripSeparator.CheckedChanged += new System.EventHandler(this.cbx_blockStartStripSeparator_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.sle_blockEnd);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.ddlb_blockEnd);
            this.groupBox4.Location = new System.Drawing.Point(6, 90);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(484, 48);
            this.groupBox4.TabIndex = 83;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Block end";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(70, 13);
            this.label7.TabIndex = 84;
            this.label7.Text = "Ends with";
            // 
            // sle_blockEnd
            // 
            this.sle_blockEnd.Location = new System.Drawing.Point(80, 18);
            this.sle_blockEnd.Name = "sle_blockEnd";
            this.sle_blockEnd.Size = new System.Drawing.Size(130, 20);
            this.sle_blockEnd.TabIndex = 85;
            this.sle_blockEnd.TextChanged += new System.EventHandler(this.sle_blockEnd_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(226, 22);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(50, 13);
            this.label8.TabIndex = 86;
            this.label8.Text = "Presets";
            // 
            // ddlb_blockEnd
            // 
            this.ddlb_blockEnd.FormattingEnabled = true;
            this.ddlb_blockEnd.Items.AddRange(new object[] {
            "<CR><LF>",
            "<CR>",
            "<LF>",
            "\\x03",
            "\\x04"});
            this.ddlb_blockEnd.Location = new System.Drawing.Point(280, 18);
            this.ddlb_blockEnd.Name = "ddlb_blockEnd";
            this.ddlb_blockEnd.Size = new System.Drawing.Size(130, 21);
            this.ddlb_blockEnd.TabIndex = 87;
            this.ddlb_blockEnd.SelectedIndexChanged += new System.EventHandler(this.ddlb_blockEnd_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 152);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(96, 13);
            this.label9.TabIndex = 88;
            this.label9.Text = "Field separator";
            // 
            // rb_separatorToken
            // 
            this.rb_separatorToken.AutoSize = false;
            this.rb_separatorToken.Checked = true;
            this.rb_separatorToken.Location = new System.Drawing.Point(110, 148);
            this.rb_separatorToken.Name = "rb_separatorToken";
            this.rb_separatorToken.Size = new System.Drawing.Size(60, 20);
            this.rb_separatorToken.TabIndex = 89;
            this.rb_separatorToken.TabStop = true;
            this.rb_separatorToken.Text = "Token";
            this.rb_separatorToken.UseVisualStyleBackColor = true;
            this.rb_separatorToken.CheckedChanged += new System.EventHandler(this.rb_separatorToken_CheckedChanged);
            // 
            // sle_fieldSeparator
            // 
            this.sle_fieldSeparator.Location = new System.Drawing.Point(172, 148);
            this.sle_fieldSeparator.Name = "sle_fieldSeparator";
            this.sle_fieldSeparator.Size = new System.Drawing.Size(60, 20);
            this.sle_fieldSeparator.TabIndex = 90;
            this.sle_fieldSeparator.TextChanged += new System.EventHandler(this.sle_fieldSeparator_TextChanged);
            // 
            // rb_separatorFixed
            // 
            this.rb_separatorFixed.AutoSize = false;
            this.rb_separatorFixed.Location = new System.Drawing.Point(246, 148);
            this.rb_separatorFixed.Name = "rb_separatorFixed";
            this.rb_separatorFixed.Size = new System.Drawing.Size(220, 20);
            this.rb_separatorFixed.TabIndex = 91;
            this.rb_separatorFixed.Text = "Fixed width (offset / length)";
            this.rb_separatorFixed.UseVisualStyleBackColor = true;
            this.rb_separatorFixed.CheckedChanged += new System.EventHandler(this.rb_separatorFixed_CheckedChanged);
            // 
            // gb_inputType_tl
            // 
            this.gb_inputType_tl.Controls.Add(this.label1);
            this.gb_inputType_tl.Controls.Add(this.sle_inputTL_width);
            this.gb_inputType_tl.Controls.Add(this.ddlb_inputTL_width);
            this.gb_inputType_tl.Controls.Add(this.label3);
            this.gb_inputType_tl.Controls.Add(this.sle_inputTL_height);
            this.gb_inputType_tl.Controls.Add(this.ddlb_inputTL_height);
            this.gb_inputType_tl.Location = new System.Drawing.Point(6, 44);
            this.gb_inputType_tl.Name = "gb_inputType_tl";
            this.gb_inputType_tl.Size = new System.Drawing.Size(496, 178);
            this.gb_inputType_tl.TabIndex = 92;
            this.gb_inputType_tl.TabStop = false;
            this.gb_inputType_tl.Text = "Taylor-Lann overlay";
            this.gb_inputType_tl.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 13);
            this.label1.TabIndex = 93;
            this.label1.Text = "Width (chars)";
            // 
            // sle_inputTL_width
            // 
            this.sle_inputTL_width.Location = new System.Drawing.Point(100, 18);
            this.sle_inputTL_width.Name = "sle_inputTL_width";
            this.sle_inputTL_width.Size = new System.Drawing.Size(50, 20);
            this.sle_inputTL_width.TabIndex = 94;
            this.sle_inputTL_width.TextChanged += new System.EventHandler(this.sle_inputTL_width_TextChanged);
            // 
            // ddlb_inputTL_width
            // 
            this.ddlb_inputTL_width.FormattingEnabled = true;
            this.ddlb_inputTL_width.Location = new System.Drawing.Point(160, 18);
            this.ddlb_inputTL_width.Name = "ddlb_inputTL_width";
            this.ddlb_inputTL_width.Size = new System.Drawing.Size(60, 21);
            this.ddlb_inputTL_width.TabIndex = 95;
            this.ddlb_inputTL_width.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(90, 13);
            this.label3.TabIndex = 96;
            this.label3.Text = "Height (lines)";
            // 
            // sle_inputTL_height
            // 
            this.sle_inputTL_height.Location = new System.Drawing.Point(100, 45);
            this.sle_inputTL_height.Name = "sle_inputTL_height";
            this.sle_inputTL_height.Size = new System.Drawing.Size(50, 20);
            this.sle_inputTL_height.TabIndex = 97;
            this.sle_inputTL_height.TextChanged += new System.EventHandler(this.sle_inputTL_height_TextChanged);
            // 
            // ddlb_inputTL_height
            // 
            this.ddlb_inputTL_height.FormattingEnabled = true;
            this.ddlb_inputTL_height.Location = new System.Drawing.Point(160, 45);
            this.ddlb_inputTL_height.Name = "ddlb_inputTL_height";
            this.ddlb_inputTL_height.Size = new System.Drawing.Size(60, 21);
            this.ddlb_inputTL_height.TabIndex = 98;
            this.ddlb_inputTL_height.Visible = false;
            // 
            // gb_template
            // 
            this.gb_template.Controls.Add(this.ddlb_template);
            this.gb_template.Controls.Add(this.btn_useTemplate);
            this.gb_template.Controls.Add(this.btn_saveAs);
            this.gb_template.Location = new System.Drawing.Point(6, 226);
            this.gb_template.Name = "gb_template";
            this.gb_template.Size = new System.Drawing.Size(496, 50);
            this.gb_template.TabIndex = 99;
            this.gb_template.TabStop = false;
            this.gb_template.Text = "Template";
            this.gb_template.Click += new System.EventHandler(this.gb_template_click);
            // 
            // ddlb_template
            // 
            this.ddlb_template.FormattingEnabled = true;
            this.ddlb_template.Items.AddRange(new object[] {
            "NONE"});
            this.ddlb_template.Location = new System.Drawing.Point(8, 18);
            this.ddlb_template.Name = "ddlb_template";
            this.ddlb_template.Size = new System.Drawing.Size(300, 21);
            this.ddlb_template.TabIndex = 100;
            this.ddlb_template.Text = "NONE";
            this.ddlb_template.SelectedIndexChanged += new System.EventHandler(this.ddlb_template_SelectedIndexChanged);
            this.ddlb_template.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ddlb_template_KeyPress);
            // 
            // btn_useTemplate
            // 
            this.btn_useTemplate.Location = new System.Drawing.Point(316, 17);
            this.btn_useTemplate.Name = "btn_useTemplate";
            this.btn_useTemplate.Size = new System.Drawing.Size(90, 23);
            this.btn_useTemplate.TabIndex = 101;
            this.btn_useTemplate.Text = "Use template";
            this.btn_useTemplate.UseVisualStyleBackColor = true;
            this.btn_useTemplate.Visible = false;
            this.btn_useTemplate.Click += new System.EventHandler(this.btn_useTemplate_Click);
            // 
            // btn_saveAs
            // 
            this.btn_saveAs.Location = new System.Drawing.Point(410, 17);
            this.btn_saveAs.Name = "btn_saveAs";
            this.btn_saveAs.Size = new System.Drawing.Size(80, 23);
            this.btn_saveAs.TabIndex = 102;
            this.btn_saveAs.Text = "Save as...";
            this.btn_saveAs.UseVisualStyleBackColor = true;
            this.btn_saveAs.Visible = false;
            this.btn_saveAs.Click += new System.EventHandler(this.btn_saveAs_Click);
            // 
            // gb_dataFields
            // 
            this.gb_dataFields.Controls.Add(this.btn_fields_toggle);
            this.gb_dataFields.Controls.Add(this.label11);
            this.gb_dataFields.Controls.Add(this.label12);
            this.gb_dataFields.Controls.Add(this.lbl_srcField_line);
            this.gb_dataFields.Controls.Add(this.lbl_offset_from);
            this.gb_dataFields.Controls.Add(this.lbl_length_to);
            this.gb_dataFields.Controls.Add(this.label15);
            this.gb_dataFields.Controls.Add(this.label10);
            this.gb_dataFields.Controls.Add(this.sle_name1);
            this.gb_dataFields.Controls.Add(this.nud_srcFieldId1);
            this.gb_dataFields.Controls.Add(this.nud_offset1);
            this.gb_dataFields.Controls.Add(this.nud_len1);
            this.gb_dataFields.Controls.Add(this.cbx_strip1);
            this.gb_dataFields.Controls.Add(this.label16);
            this.gb_dataFields.Controls.Add(this.sle_name2);
            this.gb_dataFields.Controls.Add(this.nud_srcFieldId2);
            this.gb_dataFields.Controls.Add(this.nud_offset2);
            this.gb_dataFields.Controls.Add(this.nud_len2);
            this.gb_dataFields.Controls.Add(this.cbx_strip2);
            this.gb_dataFields.Controls.Add(this.label17);
            this.gb_dataFields.Controls.Add(this.sle_name3);
            this.gb_dataFields.Controls.Add(this.nud_srcFieldId3);
            this.gb_dataFields.Controls.Add(this.nud_offset3);
            this.gb_dataFields.Controls.Add(this.nud_len3);
            this.gb_dataFields.Controls.Add(this.cbx_strip3);
            this.gb_dataFields.Controls.Add(this.label18);
            this.gb_dataFields.Controls.Add(this.sle_name4);
            this.gb_dataFields.Controls.Add(this.nud_srcFieldId4);
            this.gb_dataFields.Controls.Add(this.nud_offset4);
            this.gb_dataFields.Controls.Add(this.nud_len4);
            this.gb_dataFields.Controls.Add(this.cbx_strip4);
            this.gb_dataFields.Controls.Add(this.label19);
            this.gb_dataFields.Controls.Add(this.sle_name5);
            this.gb_dataFields.Controls.Add(this.nud_srcFieldId5);
            this.gb_dataFields.Controls.Add(this.nud_offset5);
            this.gb_dataFields.Controls.Add(this.nud_len5);
            this.gb_dataFields.Controls.Add(this.cbx_strip5);
            this.gb_dataFields.Controls.Add(this.label20);
            this.gb_dataFields.Controls.Add(this.sle_name6);
            this.gb_dataFields.Controls.Add(this.nud_srcFieldId6);
            this.gb_dataFields.Controls.Add(this.nud_offset6);
            this.gb_dataFields.Controls.Add(this.nud_len6);
            this.gb_dataFields.Controls.Add(this.cbx_strip6);
            this.gb_dataFields.Controls.Add(this.label21);
            this.gb_dataFields.Controls.Add(this.sle_name7);
            this.gb_dataFields.Controls.Add(this.nud_srcFieldId7);
            this.gb_dataFields.Controls.Add(this.nud_offset7);
            this.gb_dataFields.Controls.Add(this.nud_len7);
            this.gb_dataFields.Controls.Add(this.cbx_strip7);
            this.gb_dataFields.Controls.Add(this.label22);
            this.gb_dataFields.Controls.Add(this.sle_name8);
            this.gb_dataFields.Controls.Add(this.nud_srcFieldId8);
            this.gb_dataFields.Controls.Add(this.nud_offset8);
            this.gb_dataFields.Controls.Add(this.nud_len8);
            this.gb_dataFields.Controls.Add(this.cbx_strip8);
            this.gb_dataFields.Controls.Add(this.label23);
            this.gb_dataFields.Controls.Add(this.sle_name9);
            this.gb_dataFields.Controls.Add(this.nud_srcFieldId9);
            this.gb_dataFields.Controls.Add(this.nud_offset9);
            this.gb_dataFields.Controls.Add(this.nud_len9);
            this.gb_dataFields.Controls.Add(this.cbx_strip9);
            this.gb_dataFields.Controls.Add(this.label24);
            this.gb_dataFields.Controls.Add(this.sle_name10);
            this.gb_dataFields.Controls.Add(this.nud_srcFieldId10);
            this.gb_dataFields.Controls.Add(this.nud_offset10);
            this.gb_dataFields.Controls.Add(this.nud_len10);
            this.gb_dataFields.Controls.Add(this.cbx_strip10);
            this.gb_dataFields.Controls.Add(this.label25);
            this.gb_dataFields.Controls.Add(this.sle_name11);
            this.gb_dataFields.Controls.Add(this.nud_srcFieldId11);
            this.gb_dataFields.Controls.Add(this.nud_offset11);
            this.gb_dataFields.Controls.Add(this.nud_len11);
            this.gb_dataFields.Controls.Add(this.cbx_strip11);
            this.gb_dataFields.Controls.Add(this.label26);
            this.gb_dataFields.Controls.Add(this.sle_name12);
            this.gb_dataFields.Controls.Add(this.nud_srcFieldId12);
            this.gb_dataFields.Controls.Add(this.nud_offset12);
            this.gb_dataFields.Controls.Add(this.nud_len12);
            this.gb_dataFields.Controls.Add(this.cbx_strip12);
            this.gb_dataFields.Controls.Add(this.btn_clr_fields);
            this.gb_dataFields.Controls.Add(this.cbx_logToCSV);
            this.gb_dataFields.Location = new System.Drawing.Point(6, 454);
            this.gb_dataFields.Name = "gb_dataFields";
            this.gb_dataFields.Size = new System.Drawing.Size(508, 328);
            this.gb_dataFields.TabIndex = 103;
            this.gb_dataFields.TabStop = false;
            this.gb_dataFields.Text = "Data Fields";
            this.gb_dataFields.DoubleClick += new System.EventHandler(this.groupBox5_DoubleClick);
            // 
            // btn_fields_toggle
            // 
            this.btn_fields_toggle.Location = new System.Drawing.Point(486, 0);
            this.btn_fields_toggle.Name = "btn_fields_toggle";
            this.btn_fields_toggle.Size = new System.Drawing.Size(20, 20);
            this.btn_fields_toggle.TabIndex = 104;
            this.btn_fields_toggle.Text = "+";
            this.btn_fields_toggle.UseVisualStyleBackColor = true;
            this.btn_fields_toggle.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_fields_toggle.Margin = new System.Windows.Forms.Padding(0);
            this.btn_fields_toggle.Visible = false;
            this.btn_fields_toggle.Click += new System.EventHandler(this.btn_fields_toggle_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 18);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(20, 13);
            this.label11.TabIndex = 105;
            this.label11.Text = "#";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(30, 18);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(150, 13);
            this.label12.TabIndex = 106;
            this.label12.Text = "Name";
            // 
            // lbl_srcField_line
            // 
            this.lbl_srcField_line.AutoSize = true;
            this.lbl_srcField_line.Location = new System.Drawing.Point(186, 18);
            this.lbl_srcField_line.Name = "lbl_srcField_line";
            this.lbl_srcField_line.Size = new System.Drawing.Size(60, 13);
            this.lbl_srcField_line.TabIndex = 107;
            this.lbl_srcField_line.Text = "SrcField";
            // 
            // lbl_offset_from
            // 
            this.lbl_offset_from.AutoSize = true;
            this.lbl_offset_from.Location = new System.Drawing.Point(250, 18);
            this.lbl_offset_from.Name = "lbl_offset_from";
            this.lbl_offset_from.Size = new System.Drawing.Size(64, 13);
            this.lbl_offset_from.TabIndex = 108;
            this.lbl_offset_from.Text = "Offset";
            // 
            // lbl_length_to
            // 
            this.lbl_length_to.AutoSize = true;
            this.lbl_length_to.Location = new System.Drawing.Point(320, 18);
            this.lbl_length_to.Name = "lbl_length_to";
            this.lbl_length_to.Size = new System.Drawing.Size(64, 13);
            this.lbl_length_to.TabIndex = 109;
            this.lbl_length_to.Text = "Length";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(388, 18);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(36, 13);
            this.label15.TabIndex = 110;
            this.label15.Text = "Strip";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 39);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(22, 13);
            this.label10.TabIndex = 111;
            this.label10.Text = "1";
            // 
            // sle_name1
            // 
            this.sle_name1.Location = new System.Drawing.Point(30, 36);
            this.sle_name1.Name = "sle_name1";
            this.sle_name1.Size = new System.Drawing.Size(150, 20);
            this.sle_name1.TabIndex = 112;
            this.sle_name1.TextChanged += new System.EventHandler(this.sle_name_TextChanged);
            // 
            // nud_srcFieldId1
            // 
            this.nud_srcFieldId1.Location = new System.Drawing.Point(186, 36);
            this.nud_srcFieldId1.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.nud_srcFieldId1.Name = "nud_srcFieldId1";
            this.nud_srcFieldId1.Size = new System.Drawing.Size(58, 20);
            this.nud_srcFieldId1.TabIndex = 113;
            this.nud_srcFieldId1.ValueChanged += new System.EventHandler(this.nud_srcFieldId_ValueChanged);
            // 
            // nud_offset1
            // 
            this.nud_offset1.Location = new System.Drawing.Point(250, 36);
            this.nud_offset1.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_offset1.Name = "nud_offset1";
            this.nud_offset1.Size = new System.Drawing.Size(64, 20);
            this.nud_offset1.TabIndex = 114;
            this.nud_offset1.ValueChanged += new System.EventHandler(this.nud_offset_ValueChanged);
            // 
            // nud_len1
            // 
            this.nud_len1.Location = new System.Drawing.Point(320, 36);
            this.nud_len1.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_len1.Name = "nud_len1";
            this.nud_len1.Size = new System.Drawing.Size(64, 20);
            this.nud_len1.TabIndex = 115;
            this.nud_len1.ValueChanged += new System.EventHandler(this.nud_len_ValueChanged);
            // 
            // cbx_strip1
            // 
            this.cbx_strip1.AutoSize = false;
            this.cbx_strip1.Location = new System.Drawing.Point(394, 36);
            this.cbx_strip1.Name = "cbx_strip1";
            this.cbx_strip1.Size = new System.Drawing.Size(20, 20);
            this.cbx_strip1.TabIndex = 116;
            this.cbx_strip1.Text = "";
            this.cbx_strip1.UseVisualStyleBackColor = true;
            this.cbx_strip1.CheckedChanged += new System.EventHandler(this.cbx_strip_CheckedChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(8, 63);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(22, 13);
            this.label16.TabIndex = 117;
            this.label16.Text = "2";
            // 
            // sle_name2
            // 
            this.sle_name2.Location = new System.Drawing.Point(30, 60);
            this.sle_name2.Name = "sle_name2";
            this.sle_name2.Size = new System.Drawing.Size(150, 20);
            this.sle_name2.TabIndex = 118;
            this.sle_name2.TextChanged += new System.EventHandler(this.sle_name_TextChanged);
            // 
            // nud_srcFieldId2
            // 
            this.nud_srcFieldId2.Location = new System.Drawing.Point(186, 60);
            this.nud_srcFieldId2.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.nud_srcFieldId2.Name = "nud_srcFieldId2";
            this.nud_srcFieldId2.Size = new System.Drawing.Size(58, 20);
            this.nud_srcFieldId2.TabIndex = 119;
            this.nud_srcFieldId2.ValueChanged += new System.EventHandler(this.nud_srcFieldId_ValueChanged);
            // 
            // nud_offset2
            // 
            this.nud_offset2.Location = new System.Drawing.Point(250, 60);
            this.nud_offset2.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_offset2.Name = "nud_offset2";
            this.nud_offset2.Size = new System.Drawing.Size(64, 20);
            this.nud_offset2.TabIndex = 120;
            this.nud_offset2.ValueChanged += new System.EventHandler(this.nud_offset_ValueChanged);
            // 
            // nud_len2
            // 
            this.nud_len2.Location = new System.Drawing.Point(320, 60);
            this.nud_len2.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_len2.Name = "nud_len2";
            this.nud_len2.Size = new System.Drawing.Size(64, 20);
            this.nud_len2.TabIndex = 121;
            this.nud_len2.ValueChanged += new System.EventHandler(this.nud_len_ValueChanged);
            // 
            // cbx_strip2
            // 
            this.cbx_strip2.AutoSize = false;
            this.cbx_strip2.Location = new System.Drawing.Point(394, 60);
            this.cbx_strip2.Name = "cbx_strip2";
            this.cbx_strip2.Size = new System.Drawing.Size(20, 20);
            this.cbx_strip2.TabIndex = 122;
            this.cbx_strip2.Text = "";
            this.cbx_strip2.UseVisualStyleBackColor = true;
            this.cbx_strip2.CheckedChanged += new System.EventHandler(this.cbx_strip_CheckedChanged);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(8, 87);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(22, 13);
            this.label17.TabIndex = 123;
            this.label17.Text = "3";
            // 
            // sle_name3
            // 
            this.sle_name3.Location = new System.Drawing.Point(30, 84);
            this.sle_name3.Name = "sle_name3";
            this.sle_name3.Size = new System.Drawing.Size(150, 20);
            this.sle_name3.TabIndex = 124;
            this.sle_name3.TextChanged += new System.EventHandler(this.sle_name_TextChanged);
            // 
            // nud_srcFieldId3
            // 
            this.nud_srcFieldId3.Location = new System.Drawing.Point(186, 84);
            this.nud_srcFieldId3.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.nud_srcFieldId3.Name = "nud_srcFieldId3";
            this.nud_srcFieldId3.Size = new System.Drawing.Size(58, 20);
            this.nud_srcFieldId3.TabIndex = 125;
            this.nud_srcFieldId3.ValueChanged += new System.EventHandler(this.nud_srcFieldId_ValueChanged);
            // 
            // nud_offset3
            // 
            this.nud_offset3.Location = new System.Drawing.Point(250, 84);
            this.nud_offset3.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_offset3.Name = "nud_offset3";
            this.nud_offset3.Size = new System.Drawing.Size(64, 20);
            this.nud_offset3.TabIndex = 126;
            this.nud_offset3.ValueChanged += new System.EventHandler(this.nud_offset_ValueChanged);
            // 
            // nud_len3
            // 
            this.nud_len3.Location = new System.Drawing.Point(320, 84);
            this.nud_len3.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_len3.Name = "nud_len3";
            this.nud_len3.Size = new System.Drawing.Size(64, 20);
            this.nud_len3.TabIndex = 127;
            this.nud_len3.ValueChanged += new System.EventHandler(this.nud_len_ValueChanged);
            // 
            // cbx_strip3
            // 
            this.cbx_strip3.AutoSize = false;
            this.cbx_strip3.Location = new System.Drawing.Point(394, 84);
            this.cbx_strip3.Name = "cbx_strip3";
            this.cbx_strip3.Size = new System.Drawing.Size(20, 20);
            this.cbx_strip3.TabIndex = 128;
            this.cbx_strip3.Text = "";
            this.cbx_strip3.UseVisualStyleBackColor = true;
            this.cbx_strip3.CheckedChanged += new System.EventHandler(this.cbx_strip_CheckedChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(8, 111);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(22, 13);
            this.label18.TabIndex = 129;
            this.label18.Text = "4";
            // 
            // sle_name4
            // 
            this.sle_name4.Location = new System.Drawing.Point(30, 108);
            this.sle_name4.Name = "sle_name4";
            this.sle_name4.Size = new System.Drawing.Size(150, 20);
            this.sle_name4.TabIndex = 130;
            this.sle_name4.TextChanged += new System.EventHandler(this.sle_name_TextChanged);
            // 
            // nud_srcFieldId4
            // 
            this.nud_srcFieldId4.Location = new System.Drawing.Point(186, 108);
            this.nud_srcFieldId4.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.nud_srcFieldId4.Name = "nud_srcFieldId4";
            this.nud_srcFieldId4.Size = new System.Drawing.Size(58, 20);
            this.nud_srcFieldId4.TabIndex = 131;
            this.nud_srcFieldId4.ValueChanged += new System.EventHandler(this.nud_srcFieldId_ValueChanged);
            // 
            // nud_offset4
            // 
            this.nud_offset4.Location = new System.Drawing.Point(250, 108);
            this.nud_offset4.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_offset4.Name = "nud_offset4";
            this.nud_offset4.Size = new System.Drawing.Size(64, 20);
            this.nud_offset4.TabIndex = 132;
            this.nud_offset4.ValueChanged += new System.EventHandler(this.nud_offset_ValueChanged);
            // 
            // nud_len4
            // 
            this.nud_len4.Location = new System.Drawing.Point(320, 108);
            this.nud_len4.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_len4.Name = "nud_len4";
            this.nud_len4.Size = new System.Drawing.Size(64, 20);
            this.nud_len4.TabIndex = 133;
            this.nud_len4.ValueChanged += new System.EventHandler(this.nud_len_ValueChanged);
            // 
            // cbx_strip4
            // 
            this.cbx_strip4.AutoSize = false;
            this.cbx_strip4.Location = new System.Drawing.Point(394, 108);
            this.cbx_strip4.Name = "cbx_strip4";
            this.cbx_strip4.Size = new System.Drawing.Size(20, 20);
            this.cbx_strip4.TabIndex = 134;
            this.cbx_strip4.Text = "";
            this.cbx_strip4.UseVisualStyleBackColor = true;
            this.cbx_strip4.CheckedChanged += new System.EventHandler(this.cbx_strip_CheckedChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(8, 135);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(22, 13);
            this.label19.TabIndex = 135;
            this.label19.Text = "5";
            // 
            // sle_name5
            // 
            this.sle_name5.Location = new System.Drawing.Point(30, 132);
            this.sle_name5.Name = "sle_name5";
            this.sle_name5.Size = new System.Drawing.Size(150, 20);
            this.sle_name5.TabIndex = 136;
            this.sle_name5.TextChanged += new System.EventHandler(this.sle_name_TextChanged);
            // 
            // nud_srcFieldId5
            // 
            this.nud_srcFieldId5.Location = new System.Drawing.Point(186, 132);
            this.nud_srcFieldId5.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.nud_srcFieldId5.Name = "nud_srcFieldId5";
            this.nud_srcFieldId5.Size = new System.Drawing.Size(58, 20);
            this.nud_srcFieldId5.TabIndex = 137;
            this.nud_srcFieldId5.ValueChanged += new System.EventHandler(this.nud_srcFieldId_ValueChanged);
            // 
            // nud_offset5
            // 
            this.nud_offset5.Location = new System.Drawing.Point(250, 132);
            this.nud_offset5.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_offset5.Name = "nud_offset5";
            this.nud_offset5.Size = new System.Drawing.Size(64, 20);
            this.nud_offset5.TabIndex = 138;
            this.nud_offset5.ValueChanged += new System.EventHandler(this.nud_offset_ValueChanged);
            // 
            // nud_len5
            // 
            this.nud_len5.Location = new System.Drawing.Point(320, 132);
            this.nud_len5.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_len5.Name = "nud_len5";
            this.nud_len5.Size = new System.Drawing.Size(64, 20);
            this.nud_len5.TabIndex = 139;
            this.nud_len5.ValueChanged += new System.EventHandler(this.nud_len_ValueChanged);
            // 
            // cbx_strip5
            // 
            this.cbx_strip5.AutoSize = false;
            this.cbx_strip5.Location = new System.Drawing.Point(394, 132);
            this.cbx_strip5.Name = "cbx_strip5";
            this.cbx_strip5.Size = new System.Drawing.Size(20, 20);
            this.cbx_strip5.TabIndex = 140;
            this.cbx_strip5.Text = "";
            this.cbx_strip5.UseVisualStyleBackColor = true;
            this.cbx_strip5.CheckedChanged += new System.EventHandler(this.cbx_strip_CheckedChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(8, 159);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(22, 13);
            this.label20.TabIndex = 141;
            this.label20.Text = "6";
            // 
            // sle_name6
            // 
            this.sle_name6.Location = new System.Drawing.Point(30, 156);
            this.sle_name6.Name = "sle_name6";
            this.sle_name6.Size = new System.Drawing.Size(150, 20);
            this.sle_name6.TabIndex = 142;
            this.sle_name6.TextChanged += new System.EventHandler(this.sle_name_TextChanged);
            // 
            // nud_srcFieldId6
            // 
            this.nud_srcFieldId6.Location = new System.Drawing.Point(186, 156);
            this.nud_srcFieldId6.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.nud_srcFieldId6.Name = "nud_srcFieldId6";
            this.nud_srcFieldId6.Size = new System.Drawing.Size(58, 20);
            this.nud_srcFieldId6.TabIndex = 143;
            this.nud_srcFieldId6.ValueChanged += new System.EventHandler(this.nud_srcFieldId_ValueChanged);
            // 
            // nud_offset6
            // 
            this.nud_offset6.Location = new System.Drawing.Point(250, 156);
            this.nud_offset6.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_offset6.Name = "nud_offset6";
            this.nud_offset6.Size = new System.Drawing.Size(64, 20);
            this.nud_offset6.TabIndex = 144;
            this.nud_offset6.ValueChanged += new System.EventHandler(this.nud_offset_ValueChanged);
            // 
            // nud_len6
            // 
            this.nud_len6.Location = new System.Drawing.Point(320, 156);
            this.nud_len6.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_len6.Name = "nud_len6";
            this.nud_len6.Size = new System.Drawing.Size(64, 20);
            this.nud_len6.TabIndex = 145;
            this.nud_len6.ValueChanged += new System.EventHandler(this.nud_len_ValueChanged);
            // 
            // cbx_strip6
            // 
            this.cbx_strip6.AutoSize = false;
            this.cbx_strip6.Location = new System.Drawing.Point(394, 156);
            this.cbx_strip6.Name = "cbx_strip6";
            this.cbx_strip6.Size = new System.Drawing.Size(20, 20);
            this.cbx_strip6.TabIndex = 146;
            this.cbx_strip6.Text = "";
            this.cbx_strip6.UseVisualStyleBackColor = true;
            this.cbx_strip6.CheckedChanged += new System.EventHandler(this.cbx_strip_CheckedChanged);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(8, 183);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(22, 13);
            this.label21.TabIndex = 147;
            this.label21.Text = "7";
            // 
            // sle_name7
            // 
            this.sle_name7.Location = new System.Drawing.Point(30, 180);
            this.sle_name7.Name = "sle_name7";
            this.sle_name7.Size = new System.Drawing.Size(150, 20);
            this.sle_name7.TabIndex = 148;
            this.sle_name7.TextChanged += new System.EventHandler(this.sle_name_TextChanged);
            // 
            // nud_srcFieldId7
            // 
            this.nud_srcFieldId7.Location = new System.Drawing.Point(186, 180);
            this.nud_srcFieldId7.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.nud_srcFieldId7.Name = "nud_srcFieldId7";
            this.nud_srcFieldId7.Size = new System.Drawing.Size(58, 20);
            this.nud_srcFieldId7.TabIndex = 149;
            this.nud_srcFieldId7.ValueChanged += new System.EventHandler(this.nud_srcFieldId_ValueChanged);
            // 
            // nud_offset7
            // 
            this.nud_offset7.Location = new System.Drawing.Point(250, 180);
            this.nud_offset7.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_offset7.Name = "nud_offset7";
            this.nud_offset7.Size = new System.Drawing.Size(64, 20);
            this.nud_offset7.TabIndex = 150;
            this.nud_offset7.ValueChanged += new System.EventHandler(this.nud_offset_ValueChanged);
            // 
            // nud_len7
            // 
            this.nud_len7.Location = new System.Drawing.Point(320, 180);
            this.nud_len7.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_len7.Name = "nud_len7";
            this.nud_len7.Size = new System.Drawing.Size(64, 20);
            this.nud_len7.TabIndex = 151;
            this.nud_len7.ValueChanged += new System.EventHandler(this.nud_len_ValueChanged);
            // 
            // cbx_strip7
            // 
            this.cbx_strip7.AutoSize = false;
            this.cbx_strip7.Location = new System.Drawing.Point(394, 180);
            this.cbx_strip7.Name = "cbx_strip7";
            this.cbx_strip7.Size = new System.Drawing.Size(20, 20);
            this.cbx_strip7.TabIndex = 152;
            this.cbx_strip7.Text = "";
            this.cbx_strip7.UseVisualStyleBackColor = true;
            this.cbx_strip7.CheckedChanged += new System.EventHandler(this.cbx_strip_CheckedChanged);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(8, 207);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(22, 13);
            this.label22.TabIndex = 153;
            this.label22.Text = "8";
            // 
            // sle_name8
            // 
            this.sle_name8.Location = new System.Drawing.Point(30, 204);
            this.sle_name8.Name = "sle_name8";
            this.sle_name8.Size = new System.Drawing.Size(150, 20);
            this.sle_name8.TabIndex = 154;
            this.sle_name8.TextChanged += new System.EventHandler(this.sle_name_TextChanged);
            // 
            // nud_srcFieldId8
            // 
            this.nud_srcFieldId8.Location = new System.Drawing.Point(186, 204);
            this.nud_srcFieldId8.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.nud_srcFieldId8.Name = "nud_srcFieldId8";
            this.nud_srcFieldId8.Size = new System.Drawing.Size(58, 20);
            this.nud_srcFieldId8.TabIndex = 155;
            this.nud_srcFieldId8.ValueChanged += new System.EventHandler(this.nud_srcFieldId_ValueChanged);
            // 
            // nud_offset8
            // 
            this.nud_offset8.Location = new System.Drawing.Point(250, 204);
            this.nud_offset8.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_offset8.Name = "nud_offset8";
            this.nud_offset8.Size = new System.Drawing.Size(64, 20);
            this.nud_offset8.TabIndex = 156;
            this.nud_offset8.ValueChanged += new System.EventHandler(this.nud_offset_ValueChanged);
            // 
            // nud_len8
            // 
            this.nud_len8.Location = new System.Drawing.Point(320, 204);
            this.nud_len8.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_len8.Name = "nud_len8";
            this.nud_len8.Size = new System.Drawing.Size(64, 20);
            this.nud_len8.TabIndex = 157;
            this.nud_len8.ValueChanged += new System.EventHandler(this.nud_len_ValueChanged);
            // 
            // cbx_strip8
            // 
            this.cbx_strip8.AutoSize = false;
            this.cbx_strip8.Location = new System.Drawing.Point(394, 204);
            this.cbx_strip8.Name = "cbx_strip8";
            this.cbx_strip8.Size = new System.Drawing.Size(20, 20);
            this.cbx_strip8.TabIndex = 158;
            this.cbx_strip8.Text = "";
            this.cbx_strip8.UseVisualStyleBackColor = true;
            this.cbx_strip8.CheckedChanged += new System.EventHandler(this.cbx_strip_CheckedChanged);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(8, 231);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(22, 13);
            this.label23.TabIndex = 159;
            this.label23.Text = "9";
            // 
            // sle_name9
            // 
            this.sle_name9.Location = new System.Drawing.Point(30, 228);
            this.sle_name9.Name = "sle_name9";
            this.sle_name9.Size = new System.Drawing.Size(150, 20);
            this.sle_name9.TabIndex = 160;
            this.sle_name9.TextChanged += new System.EventHandler(this.sle_name_TextChanged);
            // 
            // nud_srcFieldId9
            // 
            this.nud_srcFieldId9.Location = new System.Drawing.Point(186, 228);
            this.nud_srcFieldId9.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.nud_srcFieldId9.Name = "nud_srcFieldId9";
            this.nud_srcFieldId9.Size = new System.Drawing.Size(58, 20);
            this.nud_srcFieldId9.TabIndex = 161;
            this.nud_srcFieldId9.ValueChanged += new System.EventHandler(this.nud_srcFieldId_ValueChanged);
            // 
            // nud_offset9
            // 
            this.nud_offset9.Location = new System.Drawing.Point(250, 228);
            this.nud_offset9.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_offset9.Name = "nud_offset9";
            this.nud_offset9.Size = new System.Drawing.Size(64, 20);
            this.nud_offset9.TabIndex = 162;
            this.nud_offset9.ValueChanged += new System.EventHandler(this.nud_offset_ValueChanged);
            // 
            // nud_len9
            // 
            this.nud_len9.Location = new System.Drawing.Point(320, 228);
            this.nud_len9.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_len9.Name = "nud_len9";
            this.nud_len9.Size = new System.Drawing.Size(64, 20);
            this.nud_len9.TabIndex = 163;
            this.nud_len9.ValueChanged += new System.EventHandler(this.nud_len_ValueChanged);
            // 
            // cbx_strip9
            // 
            this.cbx_strip9.AutoSize = false;
            this.cbx_strip9.Location = new System.Drawing.Point(394, 228);
            this.cbx_strip9.Name = "cbx_strip9";
            this.cbx_strip9.Size = new System.Drawing.Size(20, 20);
            this.cbx_strip9.TabIndex = 164;
            this.cbx_strip9.Text = "";
            this.cbx_strip9.UseVisualStyleBackColor = true;
            this.cbx_strip9.CheckedChanged += new System.EventHandler(this.cbx_strip_CheckedChanged);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(8, 255);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(22, 13);
            this.label24.TabIndex = 165;
            this.label24.Text = "10";
            // 
            // sle_name10
            // 
            this.sle_name10.Location = new System.Drawing.Point(30, 252);
            this.sle_name10.Name = "sle_name10";
            this.sle_name10.Size = new System.Drawing.Size(150, 20);
            this.sle_name10.TabIndex = 166;
            this.sle_name10.TextChanged += new System.EventHandler(this.sle_name_TextChanged);
            // 
            // nud_srcFieldId10
            // 
            this.nud_srcFieldId10.Location = new System.Drawing.Point(186, 252);
            this.nud_srcFieldId10.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.nud_srcFieldId10.Name = "nud_srcFieldId10";
            this.nud_srcFieldId10.Size = new System.Drawing.Size(58, 20);
            this.nud_srcFieldId10.TabIndex = 167;
            this.nud_srcFieldId10.ValueChanged += new System.EventHandler(this.nud_srcFieldId_ValueChanged);
            // 
            // nud_offset10
            // 
            this.nud_offset10.Location = new System.Drawing.Point(250, 252);
            this.nud_offset10.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_offset10.Name = "nud_offset10";
            this.nud_offset10.Size = new System.Drawing.Size(64, 20);
            this.nud_offset10.TabIndex = 168;
            this.nud_offset10.ValueChanged += new System.EventHandler(this.nud_offset_ValueChanged);
            // 
            // nud_len10
            // 
            this.nud_len10.Location = new System.Drawing.Point(320, 252);
            this.nud_len10.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_len10.Name = "nud_len10";
            this.nud_len10.Size = new System.Drawing.Size(64, 20);
            this.nud_len10.TabIndex = 169;
            this.nud_len10.ValueChanged += new System.EventHandler(this.nud_len_ValueChanged);
            // 
            // cbx_strip10
            // 
            this.cbx_strip10.AutoSize = false;
            this.cbx_strip10.Location = new System.Drawing.Point(394, 252);
            this.cbx_strip10.Name = "cbx_strip10";
            this.cbx_strip10.Size = new System.Drawing.Size(20, 20);
            this.cbx_strip10.TabIndex = 170;
            this.cbx_strip10.Text = "";
            this.cbx_strip10.UseVisualStyleBackColor = true;
            this.cbx_strip10.CheckedChanged += new System.EventHandler(this.cbx_strip_CheckedChanged);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(8, 279);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(22, 13);
            this.label25.TabIndex = 171;
            this.label25.Text = "11";
            // 
            // sle_name11
            // 
            this.sle_name11.Location = new System.Drawing.Point(30, 276);
            this.sle_name11.Name = "sle_name11";
            this.sle_name11.Size = new System.Drawing.Size(150, 20);
            this.sle_name11.TabIndex = 172;
            this.sle_name11.TextChanged += new System.EventHandler(this.sle_name_TextChanged);
            // 
            // nud_srcFieldId11
            // 
            this.nud_srcFieldId11.Location = new System.Drawing.Point(186, 276);
            this.nud_srcFieldId11.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.nud_srcFieldId11.Name = "nud_srcFieldId11";
            this.nud_srcFieldId11.Size = new System.Drawing.Size(58, 20);
            this.nud_srcFieldId11.TabIndex = 173;
            this.nud_srcFieldId11.ValueChanged += new System.EventHandler(this.nud_srcFieldId_ValueChanged);
            // 
            // nud_offset11
            // 
            this.nud_offset11.Location = new System.Drawing.Point(250, 276);
            this.nud_offset11.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_offset11.Name = "nud_offset11";
            this.nud_offset11.Size = new System.Drawing.Size(64, 20);
            this.nud_offset11.TabIndex = 174;
            this.nud_offset11.ValueChanged += new System.EventHandler(this.nud_offset_ValueChanged);
            // 
            // nud_len11
            // 
            this.nud_len11.Location = new System.Drawing.Point(320, 276);
            this.nud_len11.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_len11.Name = "nud_len11";
            this.nud_len11.Size = new System.Drawing.Size(64, 20);
            this.nud_len11.TabIndex = 175;
            this.nud_len11.ValueChanged += new System.EventHandler(this.nud_len_ValueChanged);
            // 
            // cbx_strip11
            // 
            this.cbx_strip11.AutoSize = false;
            this.cbx_strip11.Location = new System.Drawing.Point(394, 276);
            this.cbx_strip11.Name = "cbx_strip11";
            this.cbx_strip11.Size = new System.Drawing.Size(20, 20);
            this.cbx_strip11.TabIndex = 176;
            this.cbx_strip11.Text = "";
            this.cbx_strip11.UseVisualStyleBackColor = true;
            this.cbx_strip11.CheckedChanged += new System.EventHandler(this.cbx_strip_CheckedChanged);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(8, 303);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(22, 13);
            this.label26.TabIndex = 177;
            this.label26.Text = "12";
            // 
            // sle_name12
            // 
            this.sle_name12.Location = new System.Drawing.Point(30, 300);
            this.sle_name12.Name = "sle_name12";
            this.sle_name12.Size = new System.Drawing.Size(150, 20);
            this.sle_name12.TabIndex = 178;
            this.sle_name12.TextChanged += new System.EventHandler(this.sle_name_TextChanged);
            // 
            // nud_srcFieldId12
            // 
            this.nud_srcFieldId12.Location = new System.Drawing.Point(186, 300);
            this.nud_srcFieldId12.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.nud_srcFieldId12.Name = "nud_srcFieldId12";
            this.nud_srcFieldId12.Size = new System.Drawing.Size(58, 20);
            this.nud_srcFieldId12.TabIndex = 179;
            this.nud_srcFieldId12.ValueChanged += new System.EventHandler(this.nud_srcFieldId_ValueChanged);
            // 
            // nud_offset12
            // 
            this.nud_offset12.Location = new System.Drawing.Point(250, 300);
            this.nud_offset12.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_offset12.Name = "nud_offset12";
            this.nud_offset12.Size = new System.Drawing.Size(64, 20);
            this.nud_offset12.TabIndex = 180;
            this.nud_offset12.ValueChanged += new System.EventHandler(this.nud_offset_ValueChanged);
            // 
            // nud_len12
            // 
            this.nud_len12.Location = new System.Drawing.Point(320, 300);
            this.nud_len12.Maximum = new decimal(new int[] {9999, 0, 0, 0});
            this.nud_len12.Name = "nud_len12";
            this.nud_len12.Size = new System.Drawing.Size(64, 20);
            this.nud_len12.TabIndex = 181;
            this.nud_len12.ValueChanged += new System.EventHandler(this.nud_len_ValueChanged);
            // 
            // cbx_strip12
            // 
            this.cbx_strip12.AutoSize = false;
            this.cbx_strip12.Location = new System.Drawing.Point(394, 300);
            this.cbx_strip12.Name = "cbx_strip12";
            this.cbx_strip12.Size = new System.Drawing.Size(20, 20);
            this.cbx_strip12.TabIndex = 182;
            this.cbx_strip12.Text = "";
            this.cbx_strip12.UseVisualStyleBackColor = true;
            this.cbx_strip12.CheckedChanged += new System.EventHandler(this.cbx_strip_CheckedChanged);
            // 
            // btn_clr_fields
            // 
            this.btn_clr_fields.Location = new System.Drawing.Point(424, 36);
            this.btn_clr_fields.Name = "btn_clr_fields";
            this.btn_clr_fields.Size = new System.Drawing.Size(76, 23);
            this.btn_clr_fields.TabIndex = 183;
            this.btn_clr_fields.Text = "Clear all";
            this.btn_clr_fields.UseVisualStyleBackColor = true;
            this.btn_clr_fields.Click += new System.EventHandler(this.btn_clr_fields_Click);
            // 
            // cbx_logToCSV
            // 
            this.cbx_logToCSV.AutoSize = false;
            this.cbx_logToCSV.Location = new System.Drawing.Point(424, 64);
            this.cbx_logToCSV.Name = "cbx_logToCSV";
            this.cbx_logToCSV.Size = new System.Drawing.Size(80, 20);
            this.cbx_logToCSV.TabIndex = 184;
            this.cbx_logToCSV.Text = "Log to CSV";
            this.cbx_logToCSV.UseVisualStyleBackColor = true;
            this.cbx_logToCSV.CheckedChanged += new System.EventHandler(this.cbx_logToCSV_CheckedChanged);
            // 
            // btn_apply
            // 
            this.btn_apply.Location = new System.Drawing.Point(272, 788);
            this.btn_apply.Name = "btn_apply";
            this.btn_apply.Size = new System.Drawing.Size(75, 23);
            this.btn_apply.TabIndex = 185;
            this.btn_apply.Text = "Apply";
            this.btn_apply.UseVisualStyleBackColor = true;
            this.btn_apply.Click += new System.EventHandler(this.btn_apply_Click);
            // 
            // btn_reset
            // 
            this.btn_reset.Location = new System.Drawing.Point(354, 788);
            this.btn_reset.Name = "btn_reset";
            this.btn_reset.Size = new System.Drawing.Size(75, 23);
            this.btn_reset.TabIndex = 186;
            this.btn_reset.Text = "Reset";
            this.btn_reset.UseVisualStyleBackColor = true;
            this.btn_reset.Click += new System.EventHandler(this.btn_reset_Click);
            // 
            // btn_close
            // 
            this.btn_close.Location = new System.Drawing.Point(436, 788);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(75, 23);
            this.btn_close.TabIndex = 187;
            this.btn_close.Text = "Close";
            this.btn_close.UseVisualStyleBackColor = true;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // timer_overlay
            // 
            this.timer_overlay.Interval = 250;
            this.timer_overlay.Tick += new System.EventHandler(this.timer_overlay_Tick);
            // 
            // SerialInputSetup2
            // 
            // Not scaled: the Resize handler sets the widths 532 and 1040 in pixels.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1024, 797);
            this.Controls.Add(this.panel_raw);
            this.Controls.Add(this.gb_taylorLann);
            this.Controls.Add(this.gb_inputSource);
            this.Controls.Add(this.gb_inputType);
            this.Controls.Add(this.gb_dataFields);
            this.Controls.Add(this.btn_apply);
            this.Controls.Add(this.btn_reset);
            this.Controls.Add(this.btn_close);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SerialInputSetup2";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TELNEREX Input Configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SerialInputSetup2_FormClosing);
            this.Load += new System.EventHandler(this.SerialInputSetup2_Load);
            // Wired after the size is set: the handler reads lv_params, which the constructor makes
            // after InitializeComponent.
            this.Resize += new System.EventHandler(this.SerialInputSetup2_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_srcFieldId12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_len12)).EndInit();
            this.panel_raw.ResumeLayout(false);
            this.gb_rawLive.ResumeLayout(false);
            this.gb_rawLive.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gb_taylorLann.ResumeLayout(false);
            this.gb_taylorLann.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gb_inputSource.ResumeLayout(false);
            this.gb_inputProperty_serial.ResumeLayout(false);
            this.gb_inputProperty_serial.PerformLayout();
            this.gb_inputProperty_tcpip.ResumeLayout(false);
            this.gb_inputProperty_tcpip.PerformLayout();
            this.gb_inputProperty_another.ResumeLayout(false);
            this.gb_inputProperty_another.PerformLayout();
            this.gb_inputType.ResumeLayout(false);
            this.gb_inputType_raw.ResumeLayout(false);
            this.gb_inputType_raw.PerformLayout();
            this.gb_IT_raw_selectBlocks.ResumeLayout(false);
            this.gb_IT_raw_selectBlocks.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.gb_inputType_tl.ResumeLayout(false);
            this.gb_inputType_tl.PerformLayout();
            this.gb_template.ResumeLayout(false);
            this.gb_dataFields.ResumeLayout(false);
            this.gb_dataFields.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
