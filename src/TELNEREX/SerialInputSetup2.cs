/*
 * Builds and loads a Windows Forms dialog that edits the serial, block and field settings of one
 * numbered input, held in a dvrOptions object passed to the constructor. The constructor runs the
 * designer setup and replaces the designer's ListView with a PelnoVoGUI.ListViewEx that has
 * in-place cell editors. It also links each collapsible group box to its toggle button, gathers
 * the twelve field rows and twenty overlay labels into arrays, and lists the template files found
 * in the working directory. Setting serialPort (1 to 4) points ix_blockConfig and ix_serialConfig
 * at that input's tables. It should be set before the form is shown, because the Load handler
 * reads it to title the window and to offer filter sources. Load then fills the port list, calls
 * cb_reset, runs both group-box toggle handlers and, when a parent serialInput is already open,
 * starts the overlay timer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO.Ports;
using System.IO;
using PelnoVoGUI;

/* Form to configure serial port input types, templates and blocks   */
/*-------------------------------------------------------------------*/

namespace TELNEREX
  { // begin namespace TELNEREX

    //===================================================================================
    // CLASS:   SerialInputSetup2
    //===================================================================================
    public partial class SerialInputSetup2 : System.Windows.Forms.Form
      { // class SerialInput2
        /// <summary>
        /// Selects which of the four inputs this form edits. For 1 to 4 the setter points
        /// ix_blockConfig and ix_serialConfig at the matching gx_blockInN and gx_serialInN tables
        /// of ix_pOptions. Any other number is still stored but leaves both tables at their
        /// previous selection, which after construction is input 1. The setter reads ix_pOptions,
        /// so it works only after the constructor has assigned it.
        /// </summary>
        public int serialPort
         {
            set
             {
                // Stored before the switch, so the getter reports the requested number even when
                // no case matches, for example 0 or 5.
                m_serial = value;
                switch (m_serial)
                {//switch
                    case 1:
                        ix_blockConfig = ix_pOptions.gx_blockIn1;
                        ix_serialConfig = ix_pOptions.gx_serialIn1;
                        break;
                    case 2:
                        ix_blockConfig = ix_pOptions.gx_blockIn2;
                        ix_serialConfig = ix_pOptions.gx_serialIn2;
                        break;
                    case 3:
                        ix_blockConfig = ix_pOptions.gx_blockIn3;
                        ix_serialConfig = ix_pOptions.gx_serialIn3;
                        break;
                    case 4:
                        ix_blockConfig = ix_pOptions.gx_blockIn4;
                        ix_serialConfig = ix_pOptions.gx_serialIn4;
                        break;
                }//switch
             }
            get
             {
                return m_serial;
             }
         } // property serialPort

        #region Form Components
        /// <summary>
        /// Each container pairs a collapsible group box with its original title and two heights;
        /// the constructor fills it and stores it in the matching toggle button's Tag.
        /// </summary>
        private SerialInputSetup2.GroupBoxContainer gbc_inputSource;
        private SerialInputSetup2.GroupBoxContainer gbc_inputType;
        /// <summary>
        /// Created in code in the constructor and put in the place of lv_params_Designer, with five
        /// columns.
        /// </summary>
        private PelnoVoGUI.ListViewEx lv_params;
        /// <summary>
        /// One editor per list-view column, indexed by the clicked sub-item number in
        /// lv_params_SubItemClicked.
        /// </summary>
        private System.Windows.Forms.Control[] m_InPlaceEditors;
        /// <summary>
        /// These in-place editors are configured in the constructor, start hidden and are added to
        /// gb_taylorLann beside the list view.
        /// </summary>
        private DateTimePicker m_dateTimePicker = new DateTimePicker();
        private TextBox m_textBoxComment = new TextBox();
        private ComboBox m_comboBox = new ComboBox();
        private TextBox m_textBoxPassword = new TextBox();
        private NumericUpDown m_numericUpDown = new NumericUpDown();
        private CheckBox m_checkBoxDoubleClickActivation = new CheckBox();
        /// <summary>
        /// Thirty-four symbol characters followed by a '\x0' element, giving 35 elements in all.
        /// </summary>
        private Char[] m_specialCharacters =
        {//specialCharacters
            '␀', '␁', '␂', '␃', '␄', '␅', '␆', '␇',
            '␈', '␉', '␊', '␋', '␌', '␍', '␎', '␏',
            '␐', '␑', '␒', '␓', '␔', '␕', '␖', '␗',
            '␘', '␙', '␚', '␛', '␜', '␝', '␞', '␟',
            '␠', '␡', '\x0'
        };//specialCharacters
        /// <summary>
        /// Built from 34 consecutive hex escapes in ascending order, with no terminating element.
        /// </summary>
        private String m_specialCharacterString = "\x2400\x2401\x2402\x2403\x2404\x2405\x2406\x2407"+
                                                  "\x2408\x2409\x240A\x240B\x240C\x240D\x240E\x240F"+
                                                  "\x2410\x2411\x2412\x2413\x2414\x2415\x2416\x2417"+
                                                  "\x2418\x2419\x241a\x241b\x241c\x241d\x241e\x241f"+
                                                  "\x2420\x2421";
        /// <summary>
        /// Options passed to the constructor; serialPort chooses which of its per-input tables the
        /// form works with.
        /// </summary>
        private dvrOptions ix_pOptions;
        /// <summary>
        /// Block and serial settings of the input chosen by serialPort; these are input 1's tables
        /// until the property is set to another number.
        /// </summary>
        private tbl_blockConfig ix_blockConfig;
        private tbl_serialConfig ix_serialConfig;
        private System.Windows.Forms.ComboBox ddlb_stopBits;
        private System.Windows.Forms.ComboBox ddlb_dataBits;
        private System.Windows.Forms.ComboBox ddlb_parity;
        private System.Windows.Forms.ComboBox ddlb_baudRate;
        private System.Windows.Forms.ComboBox ddlb_serialPort;
        private System.Windows.Forms.TextBox sle_serialPort;
        private System.Windows.Forms.ComboBox ddlb_flowControl;
        private System.Windows.Forms.GroupBox gb_IT_raw_selectBlocks;
        private System.Windows.Forms.GroupBox gb_inputType_raw;
        private System.Windows.Forms.TextBox sle_blockStart;
        private System.Windows.Forms.TextBox sle_blockEnd;
        private System.Windows.Forms.RadioButton rb_selectBlocksStarting;
        private System.Windows.Forms.RadioButton rb_selectBlocksAll;
        private System.Windows.Forms.ComboBox ddlb_blockEnd;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox gb_dataFields;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.RadioButton rb_separatorToken;
        private System.Windows.Forms.RadioButton rb_separatorFixed;
        private System.Windows.Forms.TextBox sle_fieldSeparator;
        private System.Windows.Forms.CheckBox cbx_strip1;
        private System.Windows.Forms.TextBox sle_name1;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label lbl_length_to;
        private System.Windows.Forms.Label lbl_offset_from;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private NumericUpDown nud_len1;
        private NumericUpDown nud_offset1;
        private NumericUpDown nud_len9;
        private NumericUpDown nud_len8;
        private NumericUpDown nud_len7;
        private NumericUpDown nud_len6;
        private NumericUpDown nud_len5;
        private NumericUpDown nud_len4;
        private NumericUpDown nud_len3;
        private NumericUpDown nud_len2;
        private NumericUpDown nud_offset9;
        private CheckBox cbx_strip9;
        private NumericUpDown nud_offset8;
        private CheckBox cbx_strip8;
        private NumericUpDown nud_offset7;
        private CheckBox cbx_strip7;
        private NumericUpDown nud_offset6;
        private CheckBox cbx_strip6;
        private NumericUpDown nud_offset5;
        private CheckBox cbx_strip5;
        private TextBox sle_name9;
        private NumericUpDown nud_offset4;
        private TextBox sle_name8;
        private CheckBox cbx_strip4;
        private TextBox sle_name7;
        private NumericUpDown nud_offset3;
        private TextBox sle_name6;
        private CheckBox cbx_strip3;
        private TextBox sle_name5;
        private NumericUpDown nud_offset2;
        private TextBox sle_name4;
        private CheckBox cbx_strip2;
        private TextBox sle_name3;
        private System.Windows.Forms.Label label23;
        private TextBox sle_name2;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private NumericUpDown nud_len12;
        private NumericUpDown nud_len11;
        private NumericUpDown nud_len10;
        private NumericUpDown nud_offset12;
        private NumericUpDown nud_offset11;
        private NumericUpDown nud_offset10;
        private CheckBox cbx_strip12;
        private CheckBox cbx_strip11;
        private CheckBox cbx_strip10;
        private TextBox sle_name12;
        private TextBox sle_name11;
        private TextBox sle_name10;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Button btn_apply;
        private System.Windows.Forms.Button btn_reset;
        private System.Windows.Forms.Button btn_close;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox cbx_blockStartStrip;
        private System.Windows.Forms.NumericUpDown nud_srcFieldId12;
        private System.Windows.Forms.NumericUpDown nud_srcFieldId11;
        private System.Windows.Forms.NumericUpDown nud_srcFieldId10;
        private System.Windows.Forms.NumericUpDown nud_srcFieldId9;
        private System.Windows.Forms.NumericUpDown nud_srcFieldId8;
        private System.Windows.Forms.NumericUpDown nud_srcFieldId7;
        private System.Windows.Forms.NumericUpDown nud_srcFieldId6;
        private System.Windows.Forms.NumericUpDown nud_srcFieldId5;
        private System.Windows.Forms.NumericUpDown nud_srcFieldId4;
        private System.Windows.Forms.NumericUpDown nud_srcFieldId3;
        private System.Windows.Forms.NumericUpDown nud_srcFieldId2;
        private System.Windows.Forms.NumericUpDown nud_srcFieldId1;
        private System.Windows.Forms.Label lbl_srcField_line;
        private System.Windows.Forms.ComboBox ddlb_template;
        private System.Windows.Forms.GroupBox gb_template;
        private System.Windows.Forms.Button btn_useTemplate;
        private System.Windows.Forms.Button btn_saveAs;
        private System.Windows.Forms.GroupBox gb_inputSource;
        private System.Windows.Forms.GroupBox gb_inputProperty_serial;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.GroupBox gb_inputProperty_tcpip;
        private System.Windows.Forms.TextBox sle_ip_address;
        private System.Windows.Forms.TextBox sle_ip_port;
        private System.Windows.Forms.RadioButton rb_proto_tcp;
        private System.Windows.Forms.RadioButton rb_proto_udp;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.RadioButton rb_InputAnother;
        private System.Windows.Forms.RadioButton rb_inputTcp;
        private System.Windows.Forms.RadioButton rb_inputCom;
        private System.Windows.Forms.Button btn_inputSource_toggle;
        private System.Windows.Forms.GroupBox gb_inputProperty_another;
        private System.Windows.Forms.ComboBox ddlb_inputClone_source;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.GroupBox gb_inputType;
        private System.Windows.Forms.Button btn_inputType_toggle;
        private System.Windows.Forms.RadioButton rb_inputType_raw;
        private System.Windows.Forms.RadioButton rb_inputType_tl;
        private System.Windows.Forms.GroupBox gb_inputType_tl;
        private System.Windows.Forms.TextBox sle_inputTL_height;
        private System.Windows.Forms.ComboBox ddlb_inputTL_height;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox sle_inputTL_width;
        private System.Windows.Forms.ComboBox ddlb_inputTL_width;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox gb_taylorLann;
        private System.Windows.Forms.ListView lv_params_Designer;
        private System.Windows.Forms.ColumnHeader ch_line;
        private System.Windows.Forms.ColumnHeader ch_type;
        private System.Windows.Forms.ColumnHeader ch_from;
        private System.Windows.Forms.ColumnHeader ch_to;
        private System.Windows.Forms.ColumnHeader ch_data;
        private System.Windows.Forms.CheckBox cbx_liveSource;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn_tl_detect;
        private System.Windows.Forms.Button btn_tl_combine;
        private System.Windows.Forms.Button btn_tl_addSelected;
        #region Overlay Content GUI Objects
        private Label lbl_ovl_20;
        private Label lbl_ovl_19;
        private Label lbl_ovl_18;
        private Label lbl_ovl_17;
        private Label lbl_ovl_16;
        private Label lbl_ovl_15;
        private Label lbl_ovl_14;
        private Label lbl_ovl_13;
        private Label lbl_ovl_12;
        private Label lbl_ovl_11;
        private Label lbl_ovl_09;
        private Label lbl_ovl_08;
        private Label lbl_ovl_10;
        private Label lbl_ovl_07;
        private Label lbl_ovl_06;
        private Label lbl_ovl_05;
        private Label lbl_ovl_04;
        private Label lbl_ovl_03;
        private Label lbl_ovl_01;
        private Label lbl_ovl_02;
        #endregion
        private System.Windows.Forms.Timer timer_overlay;
        private System.Windows.Forms.Label st_ovlMessage;
        private System.Windows.Forms.Button btn_tl_split;
        private System.Windows.Forms.Button btn_clearOverlay;
        private System.Windows.Forms.Button btn_fields_toggle;
        private System.Windows.Forms.CheckBox cbx_ip_listener;
        private System.Windows.Forms.Button btn_tcp_apply;
        private Button btn_clr_fields;
        private Panel panel_raw;
        private GroupBox gb_rawLive;
        private Panel panel2;
        private TextBox sle_rawData;
        private Button btn_rawLive_clear;
        private CheckBox cbx_rawLive_enable;
        private Label st_rawMessage;
        private CheckBox cbx_rawPause;
        private TextBox sle_raw_fields;
        private GroupBox groupBox1;
        private CheckBox cbx_blockStartStripSeparator;
        private CheckBox cbx_logToCSV;

        #endregion

        private bool ib_dirty = false;
        private bool ib_dirty_com = false;
        private String is_lastFieldSeparator = "";
        /// <summary>
        /// Stays true from construction until the last line of SerialInputSetup2_Load, so it covers
        /// cb_reset and the toggle calls made during loading.
        /// </summary>
        private bool ib_formLoading = true;
        /// <summary>
        /// Backing value for serialPort; it defaults to 1, which matches the input 1 tables the
        /// constructor selects.
        /// </summary>
        private int m_serial = 1;

        /// <summary>
        /// Field-row arrays of 12 entries each: index i holds the controls numbered i+1 on the
        /// form, so index 0 is sle_name1 and index 11 is sle_name12. They stay null until
        /// AssociateGuiArrays runs.
        /// </summary>
        private TextBox[] ig_FieldName = new TextBox[12];
        private NumericUpDown[] ig_FieldOffset = new NumericUpDown[12];
        private NumericUpDown[] ig_FieldLength = new NumericUpDown[12];
        private NumericUpDown[] ig_srcFieldId = new NumericUpDown[12];
        private CheckBox[] ig_StripWS = new CheckBox[12];
        /// <summary>
        /// Twenty overlay labels in numeric order: index 0 is lbl_ovl_01 and index 19 is
        /// lbl_ovl_20.
        /// </summary>
        private Label[] ig_OverlayRows = new Label[20];

        /// <summary>
        /// Set by the creator before the form loads. When ig_ParentSerial is open at load time, the
        /// live-source box is ticked and the overlay timer starts.
        /// </summary>
        public GroupBox ig_ParentGroupbox = null;
        public serialInput ig_ParentSerial = null;
        private bool ib_parentSerialOpenedHere = false;
        private serialInput ix_serialInput = null;
        private long last_ut = 0L;
        private int last_count = 0;

        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Copies the separately named designer controls into the arrays, so that code can address
        /// field row n as index n-1 and loop over all rows. It must run after InitializeComponent,
        /// because before that call every control field is still null.
        /// </summary>
        private void AssociateGuiArrays()
        {
            ig_FieldName[0] = sle_name1;
            ig_FieldName[1] = sle_name2;
            ig_FieldName[2] = sle_name3;
            ig_FieldName[3] = sle_name4;
            ig_FieldName[4] = sle_name5;
            ig_FieldName[5] = sle_name6;
            ig_FieldName[6] = sle_name7;
            ig_FieldName[7] = sle_name8;
            ig_FieldName[8] = sle_name9;
            ig_FieldName[9] = sle_name10;
            ig_FieldName[10] = sle_name11;
            ig_FieldName[11] = sle_name12;

            ig_FieldOffset[0] = nud_offset1;
            ig_FieldOffset[1] = nud_offset2;
            ig_FieldOffset[2] = nud_offset3;
            ig_FieldOffset[3] = nud_offset4;
            ig_FieldOffset[4] = nud_offset5;
            ig_FieldOffset[5] = nud_offset6;
            ig_FieldOffset[6] = nud_offset7;
            ig_FieldOffset[7] = nud_offset8;
            ig_FieldOffset[8] = nud_offset9;
            ig_FieldOffset[9] = nud_offset10;
            ig_FieldOffset[10] = nud_offset11;
            ig_FieldOffset[11] = nud_offset12;

            ig_FieldLength[0] = nud_len1;
            ig_FieldLength[1] = nud_len2;
            ig_FieldLength[2] = nud_len3;
            ig_FieldLength[3] = nud_len4;
            ig_FieldLength[4] = nud_len5;
            ig_FieldLength[5] = nud_len6;
            ig_FieldLength[6] = nud_len7;
            ig_FieldLength[7] = nud_len8;
            ig_FieldLength[8] = nud_len9;
            ig_FieldLength[9] = nud_len10;
            ig_FieldLength[10] = nud_len11;
            ig_FieldLength[11] = nud_len12;

            ig_srcFieldId[0] = nud_srcFieldId1;
            ig_srcFieldId[1] = nud_srcFieldId2;
            ig_srcFieldId[2] = nud_srcFieldId3;
            ig_srcFieldId[3] = nud_srcFieldId4;
            ig_srcFieldId[4] = nud_srcFieldId5;
            ig_srcFieldId[5] = nud_srcFieldId6;
            ig_srcFieldId[6] = nud_srcFieldId7;
            ig_srcFieldId[7] = nud_srcFieldId8;
            ig_srcFieldId[8] = nud_srcFieldId9;
            ig_srcFieldId[9] = nud_srcFieldId10;
            ig_srcFieldId[10] = nud_srcFieldId11;
            ig_srcFieldId[11] = nud_srcFieldId12;

            ig_StripWS[0] = cbx_strip1;
            ig_StripWS[1] = cbx_strip2;
            ig_StripWS[2] = cbx_strip3;
            ig_StripWS[3] = cbx_strip4;
            ig_StripWS[4] = cbx_strip5;
            ig_StripWS[5] = cbx_strip6;
            ig_StripWS[6] = cbx_strip7;
            ig_StripWS[7] = cbx_strip8;
            ig_StripWS[8] = cbx_strip9;
            ig_StripWS[9] = cbx_strip10;
            ig_StripWS[10] = cbx_strip11;
            ig_StripWS[11] = cbx_strip12;

            // The labels are stored in numeric order even though their field declarations list
            // them slightly out of order.
            ig_OverlayRows[0] = lbl_ovl_01;
            ig_OverlayRows[1] = lbl_ovl_02;
            ig_OverlayRows[2] = lbl_ovl_03;
            ig_OverlayRows[3] = lbl_ovl_04;
            ig_OverlayRows[4] = lbl_ovl_05;
            ig_OverlayRows[5] = lbl_ovl_06;
            ig_OverlayRows[6] = lbl_ovl_07;
            ig_OverlayRows[7] = lbl_ovl_08;
            ig_OverlayRows[8] = lbl_ovl_09;
            ig_OverlayRows[9] = lbl_ovl_10;
            ig_OverlayRows[10] = lbl_ovl_11;
            ig_OverlayRows[11] = lbl_ovl_12;
            ig_OverlayRows[12] = lbl_ovl_13;
            ig_OverlayRows[13] = lbl_ovl_14;
            ig_OverlayRows[14] = lbl_ovl_15;
            ig_OverlayRows[15] = lbl_ovl_16;
            ig_OverlayRows[16] = lbl_ovl_17;
            ig_OverlayRows[17] = lbl_ovl_18;
            ig_OverlayRows[18] = lbl_ovl_19;
            ig_OverlayRows[19] = lbl_ovl_20;
            
        }

        //===================================================================================
        // CONSTRUCTOR:   SerialInput
        //===================================================================================
        public SerialInputSetup2(dvrOptions aOptions)
         {
            // Must come first, because it creates every designer control that the code below
            // hides, removes, repositions or copies into arrays.
            InitializeComponent();
            // The CSV logging option is shown only when the options allow it; the box is hidden,
            // not removed from the form.
            if (!aOptions.showLogOptions)
             {
                this.cbx_logToCSV.Visible = false;
             }
            //--- [ Overlay Move/Resize ] --------------------------------------------------------
            this.gb_taylorLann.SuspendLayout();
            // The designer's plain ListView and its column headers are dropped. A ListViewEx with
            // newly created headers takes its place, because its SubItemClicked and
            // SubItemEndEditing events drive the in-place editing wired below.
            this.gb_taylorLann.Controls.Remove(this.lv_params_Designer);

            this.lv_params_Designer = null;

            this.ch_line = null;
            this.ch_from = null;
            this.ch_to = null;
            this.ch_type = null;
            this.ch_data = null;

            this.lv_params = new PelnoVoGUI.ListViewEx();
            this.gb_taylorLann.Controls.Add(this.lv_params);
            this.ch_line = new System.Windows.Forms.ColumnHeader();
            this.ch_from = new System.Windows.Forms.ColumnHeader();
            this.ch_to = new System.Windows.Forms.ColumnHeader();
            this.ch_type = new System.Windows.Forms.ColumnHeader();
            this.ch_data = new System.Windows.Forms.ColumnHeader();
            // The column order fixes the sub-item numbers used to index m_InPlaceEditors: Line is
            // 0, From 1, To 2, Type 3 and Captured Data 4.
            this.lv_params.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.ch_line, this.ch_from, this.ch_to, this.ch_type, this.ch_data});

            // The anchor keeps the list stretched with the group box's height but pinned to its
            // left edge, so it does not widen when the box grows.
            this.lv_params.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lv_params.FullRowSelect = true;
            this.lv_params.GridLines = true;
            this.lv_params.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lv_params.Location = new System.Drawing.Point(6, 396);
            this.lv_params.Name = "lv_params";
            this.lv_params.Size = new System.Drawing.Size(482, 379);
            this.lv_params.TabIndex = 2;
            this.lv_params.UseCompatibleStateImageBehavior = false;
            this.lv_params.View = System.Windows.Forms.View.Details;
            // ch_line
            this.ch_line.Text = "Line";
            this.ch_line.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ch_line.Width = 42;
            // ch_from
            this.ch_from.Text = "From";
            this.ch_from.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ch_from.Width = 42;
            // ch_to
            this.ch_to.Text = "To";
            this.ch_to.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ch_to.Width = 42;
            // ch_type
            this.ch_type.Text = "Type";
            this.ch_type.Width = 90;
            // ch_data
            this.ch_data.Text = "Captured Data";
            this.ch_data.Width = 256;

            // Layout was suspended while controls were swapped. Resuming without immediate layout
            // and then calling PerformLayout applies all the changes in one pass.
            this.gb_taylorLann.ResumeLayout(false);
            this.gb_taylorLann.PerformLayout();
            //--- [ END Overlay Move/Resize ] ----------------------------------------------------
 
            this.m_dateTimePicker.Format = DateTimePickerFormat.Short;
            this.m_dateTimePicker.Location = new System.Drawing.Point(32, 56);
            this.m_dateTimePicker.Name = "dateTimePicker1";
            this.m_dateTimePicker.Size = new System.Drawing.Size(80, 20);
            this.m_dateTimePicker.TabIndex = 2;
            this.m_dateTimePicker.Visible = false;

            this.m_textBoxComment.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_textBoxComment.Location = new System.Drawing.Point(32, 104);
            this.m_textBoxComment.Multiline = true;
            this.m_textBoxComment.Name = "textBoxComment";
            this.m_textBoxComment.Size = new System.Drawing.Size(80, 16);
            this.m_textBoxComment.TabIndex = 3;
            this.m_textBoxComment.Visible = false;

            this.m_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_comboBox.IntegralHeight = false;
            this.m_comboBox.ItemHeight = 13;
            this.m_comboBox.Location = new System.Drawing.Point(32, 80);
            this.m_comboBox.Name = "comboBox1";
            this.m_comboBox.Size = new System.Drawing.Size(80, 21);
            this.m_comboBox.TabIndex = 1;
            this.m_comboBox.Visible = false;
            // These are the choices for the Type column. DropDownList prevents free typing, so a
            // cell can only take one of these eight values.
            this.m_comboBox.Items.AddRange(new object[] {"Text", "DateTime", "Date", "Time", "Float", "Labeled Float", "Integer", "Labeled Integer"});

            this.m_textBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_textBoxPassword.Location = new System.Drawing.Point(32, 128);
            this.m_textBoxPassword.Name = "textBoxPassword";
            this.m_textBoxPassword.PasswordChar = '*';
            this.m_textBoxPassword.Size = new System.Drawing.Size(80, 20);
            this.m_textBoxPassword.TabIndex = 4;
            this.m_textBoxPassword.Visible = false;

            this.m_numericUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_numericUpDown.Location = new System.Drawing.Point(32, 152);
            // Line, From and To cells are edited with this box, so their edited values are whole
            // numbers from 0 to 90; the starting value of 0 lies inside that range.
            this.m_numericUpDown.Maximum = new Decimal(90);
            this.m_numericUpDown.Minimum = new Decimal(0);
            this.m_numericUpDown.Increment = (decimal)(1.0);
            this.m_numericUpDown.DecimalPlaces = 0;
            this.m_numericUpDown.Name = "m_numericUpDown";
            this.m_numericUpDown.Size = new System.Drawing.Size(80, 20);
            this.m_numericUpDown.TabIndex = 5;
            this.m_numericUpDown.Value = new Decimal(0);
            this.m_numericUpDown.Visible = false;

            // Starts checked, which matches the DoubleClickActivation value given to lv_params
            // further down.
            this.m_checkBoxDoubleClickActivation.Checked = true;
            this.m_checkBoxDoubleClickActivation.CheckState = CheckState.Checked;
            this.m_checkBoxDoubleClickActivation.Location = new System.Drawing.Point(8, 8);
            this.m_checkBoxDoubleClickActivation.Name = "checkBoxDoubleClickActivation";
            this.m_checkBoxDoubleClickActivation.Size = new System.Drawing.Size(176, 16);
            this.m_checkBoxDoubleClickActivation.TabIndex = 6;
            this.m_checkBoxDoubleClickActivation.Text = "DoubleClickActivation";
            this.m_checkBoxDoubleClickActivation.CheckedChanged += new EventHandler(this.checkBoxDoubleClickActivation_CheckedChanged);

            // All editors join gb_taylorLann, the same container as lv_params.
            this.gb_taylorLann.Controls.Add(this.m_dateTimePicker);
            this.gb_taylorLann.Controls.Add(this.m_textBoxComment);
            this.gb_taylorLann.Controls.Add(this.m_comboBox);
            this.gb_taylorLann.Controls.Add(this.m_textBoxPassword);
            this.gb_taylorLann.Controls.Add(this.m_numericUpDown);

            // Attach event handlers to ensure that
            // changes are committed in a timely fashion
            this.lv_params.SubItemClicked       += new SubItemEventHandler(this.lv_params_SubItemClicked);
            this.lv_params.SubItemEndEditing    += new SubItemEndEditingEventHandler(this.lv_params_SubItemEndEditing);

            // Worked mapping for a click: sub-item 0, 1 or 2 opens m_numericUpDown, sub-item 3
            // opens m_comboBox and sub-item 4 opens m_textBoxComment. The date picker and password
            // box are not in this array.
            this.m_InPlaceEditors = new Control[] {this.m_numericUpDown, this.m_numericUpDown,
                                                   this.m_numericUpDown,
                                                   this.m_comboBox, this.m_textBoxComment,
                                                   this.m_textBoxComment};

            // Events that should react immediately
            this.m_dateTimePicker.ValueChanged      += new EventHandler(this.control_SelectedValueChanged);
            // Choosing a value in the date picker or the Type combo box ends the cell edit at
            // once, without waiting for focus to leave the editor.
            this.m_comboBox.SelectedIndexChanged    += new EventHandler(this.control_SelectedValueChanged);

            // Activate DoubleClick-Mode
            this.lv_params.DoubleClickActivation = true;

            // The minimised height equals the toggle button's height and the normal height is the
            // box's designed height. Both heights and the title are captured here, before any
            // toggling changes them. Storing the container in the button's Tag links each button
            // to its own box.
            this.gbc_inputSource = new SerialInputSetup2.GroupBoxContainer();
            this.gbc_inputSource.gb = this.gb_inputSource;
            this.gbc_inputSource.gb_baseTitle = this.gb_inputSource.Text;
            this.gbc_inputSource.heightMinimised = this.btn_inputSource_toggle.Height;
            this.gbc_inputSource.heightNormal = this.gb_inputSource.Height;
            this.btn_inputSource_toggle.Tag = this.gbc_inputSource;

            this.gbc_inputType = new SerialInputSetup2.GroupBoxContainer();
            this.gbc_inputType.gb = this.gb_inputType;
            this.gbc_inputType.gb_baseTitle = this.gb_inputType.Text;
            this.gbc_inputType.heightMinimised = this.btn_inputType_toggle.Height;
            this.gbc_inputType.heightNormal = this.gb_inputType.Height;
            this.btn_inputType_toggle.Tag = this.gbc_inputType;

            // The arrays are usable from this point on; nothing earlier in the constructor touches
            // them.
            AssociateGuiArrays();

            // The form starts on input 1's tables; setting serialPort afterwards points both
            // tables at another input.
            this.ix_pOptions    = aOptions;
            ix_blockConfig  = ix_pOptions.gx_blockIn1;
            ix_serialConfig = ix_pOptions.gx_serialIn1;

            this.gb_template.Visible = true;    // force to visible - if false, auto resizing is bad on creation!
            string[] is_templates;
            // Searches the current working directory, not the executable's folder, and the order
            // of the results is not guaranteed. Each returned path begins with a dot and a
            // directory separator, which Substring(2) removes.
            is_templates = Directory.GetFiles(".", "*_template.msx");
            // Parse the filename to get the template title
            foreach (string str_filename in is_templates)
             {
                string str_title = str_filename.Substring(2);
                // Example: .\Sales_template.msx gives the title Sales_template.msx, the name Sales
                // and the list item "Sales: (Sales_template.msx)". IndexOf ignores case, so a file
                // ending in _TEMPLATE.MSX is trimmed the same way.
                string str_nameonly = str_title.Substring(0, str_title.IndexOf("_template.msx", StringComparison.OrdinalIgnoreCase));
                // These three names are left out of the list. The comparison is case-sensitive, so
                // a file named nmea_template.msx would still be listed.
                if ((str_nameonly == "NMEA") || (str_nameonly == "COAB") || (str_nameonly == "COLP"))
                  continue;
                string str_complete = str_filename.Substring(2);
                str_complete = str_nameonly + ": (" + str_complete + ")";
                ddlb_template.Items.Add(str_complete);
             }
             // End Dir
         }
        /// <summary>
        /// Opens the editor that m_InPlaceEditors holds for the clicked column over the clicked
        /// item and sub-item.
        /// </summary>
        private void lv_params_SubItemClicked(object sender, SubItemEventArgs e)
         {
            this.lv_params.StartEditing(m_InPlaceEditors[e.SubItem], e.Item, e.SubItem);
         }
        private void lv_params_SubItemEndEditing(object sender, SubItemEndEditingEventArgs e)
         {
         }
        /// <summary>
        /// Shared by the date picker and the Type combo box; it ends the current cell edit as soon
        /// as a value is picked.
        /// </summary>
        private void control_SelectedValueChanged(object sender, EventArgs e)
         {
            this.lv_params.EndEditing(true);
         }
        /// <summary>
        /// Keeps the list view's activation mode in step with the check box whenever the box's
        /// state changes.
        /// </summary>
        private void checkBoxDoubleClickActivation_CheckedChanged(object sender, EventArgs e)
         {
            this.lv_params.DoubleClickActivation = this.m_checkBoxDoubleClickActivation.Checked;
         }

        /// <summary>
        /// Runs when the form is first loaded. serialPort and ig_ParentSerial must already be set
        /// by then, because this handler reads both.
        /// </summary>
        private void SerialInputSetup2_Load(object sender, EventArgs e)
        {

            // Port names are collected into a list so they can be sorted. The default string order
            // compares character by character, so COM10 sorts before COM2.
            List<string> is_ports = new List<string>();

            ddlb_serialPort.Items.Clear();
            // This block scans all the serial ports on the pc and configures the combo box
            foreach (string is_port in SerialPort.GetPortNames())
            {
                is_ports.Add(is_port);
            }

            is_ports.Sort();

            // The resulting item layout is: the placeholder at index 0, then the sorted ports,
            // then Other->, then one Filter entry for each lower-numbered input. For INPUT 3 with
            // ports COM1 and COM3, the list is placeholder, COM1, COM3, Other->, Filter->INPUT1,
            // Filter->INPUT2.
            ddlb_serialPort.Items.Add("Select COM port...");
            ddlb_serialPort.Items.AddRange(is_ports.ToArray());
            ddlb_serialPort.Items.Add("Other->");

            if (serialPort > 1) ddlb_serialPort.Items.Add("Filter->INPUT1"); // an input cannot filter itself
            if (serialPort > 2) ddlb_serialPort.Items.Add("Filter->INPUT2");
            if (serialPort > 3) ddlb_serialPort.Items.Add("Filter->INPUT3");

            // The list starts on the placeholder before cb_reset runs.
            ddlb_serialPort.SelectedIndex = 0;

            this.Text = "TELNEREX Input Configuration [ INPUT " + m_serial.ToString() + " ]";

            // Prepare Source Field precursor to enable/disable for BLOCKS
            for (int i = 0; i < 12; i++)
            {
                // Inverts each box's current Enabled state rather than setting a fixed value, so
                // the result depends on the designer setting. A box designed as enabled ends up
                // disabled, and the reverse.
                ig_srcFieldId[i].Enabled = !ig_srcFieldId[i].Enabled;
            }

            // Runs while ib_formLoading is still true and after the port list has been built.
            cb_reset();

            // Each toggle handler is called with its own button as sender, the same as a single
            // click, after cb_reset has run.
            btn_inputSource_toggle_Click(this.btn_inputSource_toggle, System.EventArgs.Empty);
            btn_inputType_toggle_Click(this.btn_inputType_toggle, System.EventArgs.Empty);

            // Triggers the form's resize handling once, after both group boxes have been toggled.
            this.OnResize(EventArgs.Empty);

            // Initialise overlay state 
            if (ig_ParentSerial != null){
                // Only a parent source that is already open ticks the live-source box and starts
                // the overlay timer; otherwise both stay as the designer left them.
                if (ig_ParentSerial.isOpen)
                {
                    cbx_liveSource.Checked = true;
                    timer_overlay.Enabled = true;
                    this.st_ovlMessage.Text = "OVL.P OnLine";
                }
            }

            // Cleared only after every programmatic change above, including cb_reset and both
            // toggle calls, has been made.
            ib_formLoading = false;

        }//SerialInputSetup2_Load


    }//class SerialInput2
  
}//namespace TELNEREX
