using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELNEREX
{
    public partial class OverlayTypeWriter2 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the editor: the text grid (label0..label58, one fixed-size label per overlay row)
        /// with the clock, title, event and comment labels inside panel_overlay, the row numbers
        /// vl1..vl59 and the ruler label_X beside it, the template, content and page boxes on the
        /// right, the icon bar, the hidden setup, titles, labels and fields panels, and the menus.
        /// m_overlay must be set before this runs: the grid width follows its columns.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            // The grid rows are fixed-size labels (Mono's auto-size drops trailing spaces, and the
            // code takes the column scale from label0.Width). Their width is the overlay's columns
            // in the fixed-pitch font that the constructor picks for that width (11pt under 66
            // columns, 9pt under 105, else 6pt) plus the 3px margins the scale leaves out; they are
            // re-sized with the ruler label_X (label_X_Changed).
            int l_cols = m_overlay.overlayWidth;
            float l_fontSize = (l_cols < 66) ? 11 : ((l_cols < 105) ? 9 : 6);
            System.Drawing.Font l_gridFont = new System.Drawing.Font("Lucida Sans Typewriter", l_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            int l_gridWidth = cf_gridRowWidth(l_cols, l_gridFont);

            this.label_X = new System.Windows.Forms.Label();
            this.label_X.AutoSize = true;
            this.label_X.Font = l_gridFont;
            this.label_X.Name = "label_X";
            this.label_X.Text = "1234567890";
            int l_rowHeight = this.label_X.PreferredHeight;
            int l_pitch = l_rowHeight + 3;

            const int l_gridLeft = 28;          // panel_overlay's left, the row numbers sit left of it
            const int l_gridTop = 26;           // panel_overlay's top, the ruler sits above it
            int l_right = l_gridLeft + l_gridWidth + 6;     // the right-hand column
            int l_clientWidth = l_right + 152;
            int l_clientHeight = Math.Max(510, l_gridTop + m_overlay.overlayHeight * l_pitch + 16);

            this.panel_overlay = new System.Windows.Forms.Panel();
            this.st_label = new System.Windows.Forms.Label();
            this.st_time = new System.Windows.Forms.Label();
            this.st_time2 = new System.Windows.Forms.Label();
            this.st_event = new System.Windows.Forms.Label();
            this.st_comment = new System.Windows.Forms.Label();
            this.sle_static_InPlaceEdit = new System.Windows.Forms.TextBox();
            System.Windows.Forms.Label[] l_lines = new System.Windows.Forms.Label[] {
                this.label0 = new System.Windows.Forms.Label(), this.label1 = new System.Windows.Forms.Label(),
                this.label2 = new System.Windows.Forms.Label(), this.label3 = new System.Windows.Forms.Label(),
                this.label4 = new System.Windows.Forms.Label(), this.label5 = new System.Windows.Forms.Label(),
                this.label6 = new System.Windows.Forms.Label(), this.label7 = new System.Windows.Forms.Label(),
                this.label8 = new System.Windows.Forms.Label(), this.label9 = new System.Windows.Forms.Label(),
                this.label10 = new System.Windows.Forms.Label(), this.label11 = new System.Windows.Forms.Label(),
                this.label12 = new System.Windows.Forms.Label(), this.label13 = new System.Windows.Forms.Label(),
                this.label14 = new System.Windows.Forms.Label(), this.label15 = new System.Windows.Forms.Label(),
                this.label16 = new System.Windows.Forms.Label(), this.label17 = new System.Windows.Forms.Label(),
                this.label18 = new System.Windows.Forms.Label(), this.label19 = new System.Windows.Forms.Label(),
                this.label20 = new System.Windows.Forms.Label(), this.label21 = new System.Windows.Forms.Label(),
                this.label22 = new System.Windows.Forms.Label(), this.label23 = new System.Windows.Forms.Label(),
                this.label24 = new System.Windows.Forms.Label(), this.label25 = new System.Windows.Forms.Label(),
                this.label26 = new System.Windows.Forms.Label(), this.label27 = new System.Windows.Forms.Label(),
                this.label28 = new System.Windows.Forms.Label(), this.label29 = new System.Windows.Forms.Label(),
                this.label30 = new System.Windows.Forms.Label(), this.label31 = new System.Windows.Forms.Label(),
                this.label32 = new System.Windows.Forms.Label(), this.label33 = new System.Windows.Forms.Label(),
                this.label34 = new System.Windows.Forms.Label(), this.label35 = new System.Windows.Forms.Label(),
                this.label36 = new System.Windows.Forms.Label(), this.label37 = new System.Windows.Forms.Label(),
                this.label38 = new System.Windows.Forms.Label(), this.label39 = new System.Windows.Forms.Label(),
                this.label40 = new System.Windows.Forms.Label(), this.label41 = new System.Windows.Forms.Label(),
                this.label42 = new System.Windows.Forms.Label(), this.label43 = new System.Windows.Forms.Label(),
                this.label44 = new System.Windows.Forms.Label(), this.label45 = new System.Windows.Forms.Label(),
                this.label46 = new System.Windows.Forms.Label(), this.label47 = new System.Windows.Forms.Label(),
                this.label48 = new System.Windows.Forms.Label(), this.label49 = new System.Windows.Forms.Label(),
                this.label50 = new System.Windows.Forms.Label(), this.label51 = new System.Windows.Forms.Label(),
                this.label52 = new System.Windows.Forms.Label(), this.label53 = new System.Windows.Forms.Label(),
                this.label54 = new System.Windows.Forms.Label(), this.label55 = new System.Windows.Forms.Label(),
                this.label56 = new System.Windows.Forms.Label(), this.label57 = new System.Windows.Forms.Label(),
                this.label58 = new System.Windows.Forms.Label() };
            System.Windows.Forms.Label[] l_rowNumbers = new System.Windows.Forms.Label[] {
                this.vl1 = new System.Windows.Forms.Label(), this.vl2 = new System.Windows.Forms.Label(),
                this.vl3 = new System.Windows.Forms.Label(), this.vl4 = new System.Windows.Forms.Label(),
                this.vl5 = new System.Windows.Forms.Label(), this.vl6 = new System.Windows.Forms.Label(),
                this.vl7 = new System.Windows.Forms.Label(), this.vl8 = new System.Windows.Forms.Label(),
                this.vl9 = new System.Windows.Forms.Label(), this.vl10 = new System.Windows.Forms.Label(),
                this.vl11 = new System.Windows.Forms.Label(), this.vl12 = new System.Windows.Forms.Label(),
                this.vl13 = new System.Windows.Forms.Label(), this.vl14 = new System.Windows.Forms.Label(),
                this.vl15 = new System.Windows.Forms.Label(), this.vl16 = new System.Windows.Forms.Label(),
                this.vl17 = new System.Windows.Forms.Label(), this.vl18 = new System.Windows.Forms.Label(),
                this.vl19 = new System.Windows.Forms.Label(), this.vl20 = new System.Windows.Forms.Label(),
                this.vl21 = new System.Windows.Forms.Label(), this.vl22 = new System.Windows.Forms.Label(),
                this.vl23 = new System.Windows.Forms.Label(), this.vl24 = new System.Windows.Forms.Label(),
                this.vl25 = new System.Windows.Forms.Label(), this.vl26 = new System.Windows.Forms.Label(),
                this.vl27 = new System.Windows.Forms.Label(), this.vl28 = new System.Windows.Forms.Label(),
                this.vl29 = new System.Windows.Forms.Label(), this.vl30 = new System.Windows.Forms.Label(),
                this.vl31 = new System.Windows.Forms.Label(), this.vl32 = new System.Windows.Forms.Label(),
                this.vl33 = new System.Windows.Forms.Label(), this.vl34 = new System.Windows.Forms.Label(),
                this.vl35 = new System.Windows.Forms.Label(), this.vl36 = new System.Windows.Forms.Label(),
                this.vl37 = new System.Windows.Forms.Label(), this.vl38 = new System.Windows.Forms.Label(),
                this.vl39 = new System.Windows.Forms.Label(), this.vl40 = new System.Windows.Forms.Label(),
                this.vl41 = new System.Windows.Forms.Label(), this.vl42 = new System.Windows.Forms.Label(),
                this.vl43 = new System.Windows.Forms.Label(), this.vl44 = new System.Windows.Forms.Label(),
                this.vl45 = new System.Windows.Forms.Label(), this.vl46 = new System.Windows.Forms.Label(),
                this.vl47 = new System.Windows.Forms.Label(), this.vl48 = new System.Windows.Forms.Label(),
                this.vl49 = new System.Windows.Forms.Label(), this.vl50 = new System.Windows.Forms.Label(),
                this.vl51 = new System.Windows.Forms.Label(), this.vl52 = new System.Windows.Forms.Label(),
                this.vl53 = new System.Windows.Forms.Label(), this.vl54 = new System.Windows.Forms.Label(),
                this.vl55 = new System.Windows.Forms.Label(), this.vl56 = new System.Windows.Forms.Label(),
                this.vl57 = new System.Windows.Forms.Label(), this.vl58 = new System.Windows.Forms.Label(),
                this.vl59 = new System.Windows.Forms.Label() };
            this.sle_panelFocus = new PelnoVoGUI.KeyStrokeTextBox();
            this.cbx_enable = new System.Windows.Forms.CheckBox();
            this.st_live = new System.Windows.Forms.Label();
            this.gb_template = new System.Windows.Forms.GroupBox();
            this.btn_load = new System.Windows.Forms.Button();
            this.btn_save = new System.Windows.Forms.Button();
            this.btn_refresh = new System.Windows.Forms.Button();
            this.btn_cls = new System.Windows.Forms.Button();
            this.gp_content = new System.Windows.Forms.GroupBox();
            this.cbx_addDateTime = new System.Windows.Forms.CheckBox();
            this.cbx_label = new System.Windows.Forms.CheckBox();
            this.sle_overlayLabel = new System.Windows.Forms.TextBox();
            this.btn_titleEdit = new System.Windows.Forms.Button();
            this.btn_labelEdit = new System.Windows.Forms.Button();
            this.btn_fieldEdit = new System.Windows.Forms.Button();
            this.cbx_overWrite = new System.Windows.Forms.CheckBox();
            this.gb_page = new System.Windows.Forms.GroupBox();
            this.btn_page0 = new System.Windows.Forms.Button();
            this.btn_page1 = new System.Windows.Forms.Button();
            this.btn_page2 = new System.Windows.Forms.Button();
            this.btn_page3 = new System.Windows.Forms.Button();
            this.btn_page4 = new System.Windows.Forms.Button();
            this.btn_show_setup = new System.Windows.Forms.Button();
            this.btn_showIcons = new System.Windows.Forms.Button();
            this.sle_info = new System.Windows.Forms.TextBox();
            this.btn_close = new System.Windows.Forms.Button();
            this.gb_icons = new System.Windows.Forms.GroupBox();
            this.btn_icon_save = new System.Windows.Forms.Button();
            this.btn_icon_load = new System.Windows.Forms.Button();
            this.btn_icon_undo = new System.Windows.Forms.Button();
            this.btn_icon_redo = new System.Windows.Forms.Button();
            this.btn_icon_cut = new System.Windows.Forms.Button();
            this.btn_icon_copy = new System.Windows.Forms.Button();
            this.btn_icon_paste = new System.Windows.Forms.Button();
            this.btn_icon_insertLine = new System.Windows.Forms.Button();
            this.btn_icon_deleteLine = new System.Windows.Forms.Button();
            this.btn_icon_insertOverwrite = new System.Windows.Forms.Button();
            this.btn_hide_icons = new System.Windows.Forms.Button();
            this.il_typeMode = new System.Windows.Forms.ImageList(this.components);
            this.pb_noImage = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);

            this.panel_setup = new System.Windows.Forms.Panel();
            this.label43x = new System.Windows.Forms.Label();
            this.ddlb_setup_overlaySize = new System.Windows.Forms.ComboBox();
            this.label44x = new System.Windows.Forms.Label();
            this.rb_setup_RTCoff = new System.Windows.Forms.RadioButton();
            this.rb_setup_RTCsingle = new System.Windows.Forms.RadioButton();
            this.rb_setup_RTCsplit = new System.Windows.Forms.RadioButton();
            this.st_setup_clk1 = new System.Windows.Forms.Label();
            this.sle_setup_clock1format = new System.Windows.Forms.TextBox();
            this.btn_setup_resetClk1 = new System.Windows.Forms.Button();
            this.st_setup_clk2 = new System.Windows.Forms.Label();
            this.sle_setup_clock2format = new System.Windows.Forms.TextBox();
            this.btn_setup_resetClk2 = new System.Windows.Forms.Button();
            this.label45x = new System.Windows.Forms.Label();
            this.gb_setup_eInspect = new System.Windows.Forms.GroupBox();
            this.cbx_addEvent = new System.Windows.Forms.CheckBox();
            this.cbx_addComment = new System.Windows.Forms.CheckBox();
            this.cbx_autoClear = new System.Windows.Forms.CheckBox();
            this.sle_autoClearTimeout = new System.Windows.Forms.TextBox();
            this.label46x = new System.Windows.Forms.Label();
            this.btn_setup_ShowEventFields = new System.Windows.Forms.Button();
            this.gb_setup_parser = new System.Windows.Forms.GroupBox();
            this.cb_setup_in1 = new System.Windows.Forms.Button();
            this.cb_setup_in2 = new System.Windows.Forms.Button();
            this.cb_setup_in3 = new System.Windows.Forms.Button();
            this.cb_setup_in4 = new System.Windows.Forms.Button();
            this.cb_setup_out = new System.Windows.Forms.Button();
            this.cbx_in1enable = new System.Windows.Forms.CheckBox();
            this.cbx_in2enable = new System.Windows.Forms.CheckBox();
            this.cbx_in3enable = new System.Windows.Forms.CheckBox();
            this.cbx_in4enable = new System.Windows.Forms.CheckBox();
            this.cbx_out1enable = new System.Windows.Forms.CheckBox();
            this.cbx_showFieldData = new System.Windows.Forms.CheckBox();
            this.cbx_setup_live = new System.Windows.Forms.CheckBox();
            this.btn_setup_apply = new System.Windows.Forms.Button();
            this.btn_setup_close = new System.Windows.Forms.Button();

            this.panel_titles = new System.Windows.Forms.Panel();
            this.st_editTitles = new System.Windows.Forms.Label();
            System.Windows.Forms.Label[] l_titleNames = new System.Windows.Forms.Label[] {
                this.st_title_01 = new System.Windows.Forms.Label(), this.st_title_02 = new System.Windows.Forms.Label(),
                this.st_title_03 = new System.Windows.Forms.Label(), this.st_title_04 = new System.Windows.Forms.Label(),
                this.st_title_05 = new System.Windows.Forms.Label(), this.st_title_06 = new System.Windows.Forms.Label(),
                this.st_title_07 = new System.Windows.Forms.Label(), this.st_title_08 = new System.Windows.Forms.Label(),
                this.st_title_09 = new System.Windows.Forms.Label(), this.st_title_10 = new System.Windows.Forms.Label(),
                this.st_title_11 = new System.Windows.Forms.Label(), this.st_title_12 = new System.Windows.Forms.Label() };
            System.Windows.Forms.TextBox[] l_titles = new System.Windows.Forms.TextBox[] {
                this.sle_title_ch1 = new System.Windows.Forms.TextBox(), this.sle_title_ch2 = new System.Windows.Forms.TextBox(),
                this.sle_title_ch3 = new System.Windows.Forms.TextBox(), this.sle_title_ch4 = new System.Windows.Forms.TextBox(),
                this.sle_title_ch5 = new System.Windows.Forms.TextBox(), this.sle_title_ch6 = new System.Windows.Forms.TextBox(),
                this.sle_title_ch7 = new System.Windows.Forms.TextBox(), this.sle_title_ch8 = new System.Windows.Forms.TextBox(),
                this.sle_title_ch9 = new System.Windows.Forms.TextBox(), this.sle_title_ch10 = new System.Windows.Forms.TextBox(),
                this.sle_title_ch11 = new System.Windows.Forms.TextBox(), this.sle_title_ch12 = new System.Windows.Forms.TextBox() };
            this.btn_tedit_close = new System.Windows.Forms.Button();

            this.panel_labels = new System.Windows.Forms.Panel();
            this.label71 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label[] l_labelNumbers = new System.Windows.Forms.Label[] {
                this.label59 = new System.Windows.Forms.Label(), this.label60 = new System.Windows.Forms.Label(),
                this.label61 = new System.Windows.Forms.Label(), this.label62 = new System.Windows.Forms.Label(),
                this.label63 = new System.Windows.Forms.Label(), this.label64 = new System.Windows.Forms.Label(),
                this.label65 = new System.Windows.Forms.Label(), this.label66 = new System.Windows.Forms.Label(),
                this.label67 = new System.Windows.Forms.Label(), this.label68 = new System.Windows.Forms.Label(),
                this.label69 = new System.Windows.Forms.Label(), this.label70 = new System.Windows.Forms.Label() };
            System.Windows.Forms.TextBox[] l_labelTexts = new System.Windows.Forms.TextBox[] {
                this.sle_label_1 = new System.Windows.Forms.TextBox(), this.sle_label_2 = new System.Windows.Forms.TextBox(),
                this.sle_label_3 = new System.Windows.Forms.TextBox(), this.sle_label_4 = new System.Windows.Forms.TextBox(),
                this.sle_label_5 = new System.Windows.Forms.TextBox(), this.sle_label_6 = new System.Windows.Forms.TextBox(),
                this.sle_label_7 = new System.Windows.Forms.TextBox(), this.sle_label_8 = new System.Windows.Forms.TextBox(),
                this.sle_label_9 = new System.Windows.Forms.TextBox(), this.sle_label_10 = new System.Windows.Forms.TextBox(),
                this.sle_label_11 = new System.Windows.Forms.TextBox(), this.sle_label_12 = new System.Windows.Forms.TextBox() };
            System.Windows.Forms.CheckBox[] l_labelPages = new System.Windows.Forms.CheckBox[] {
                this.cbx_label_showOnPage1 = new System.Windows.Forms.CheckBox(), this.cbx_label_showOnPage2 = new System.Windows.Forms.CheckBox(),
                this.cbx_label_showOnPage3 = new System.Windows.Forms.CheckBox(), this.cbx_label_showOnPage4 = new System.Windows.Forms.CheckBox(),
                this.cbx_label_showOnPage5 = new System.Windows.Forms.CheckBox(), this.cbx_label_showOnPage6 = new System.Windows.Forms.CheckBox(),
                this.cbx_label_showOnPage7 = new System.Windows.Forms.CheckBox(), this.cbx_label_showOnPage8 = new System.Windows.Forms.CheckBox(),
                this.cbx_label_showOnPage9 = new System.Windows.Forms.CheckBox(), this.cbx_label_showOnPage10 = new System.Windows.Forms.CheckBox(),
                this.cbx_label_showOnPage11 = new System.Windows.Forms.CheckBox(), this.cbx_label_showOnPage12 = new System.Windows.Forms.CheckBox() };
            // the image column: only labels 11 and 12 can be images, rows 1 to 10 keep a disabled box
            System.Windows.Forms.CheckBox[] l_labelImages = new System.Windows.Forms.CheckBox[] {
                this.checkBox1 = new System.Windows.Forms.CheckBox(), this.checkBox2 = new System.Windows.Forms.CheckBox(),
                this.checkBox3 = new System.Windows.Forms.CheckBox(), this.checkBox4 = new System.Windows.Forms.CheckBox(),
                this.checkBox5 = new System.Windows.Forms.CheckBox(), this.checkBox6 = new System.Windows.Forms.CheckBox(),
                this.checkBox7 = new System.Windows.Forms.CheckBox(), this.checkBox8 = new System.Windows.Forms.CheckBox(),
                this.checkBox9 = new System.Windows.Forms.CheckBox(), this.checkBox10 = new System.Windows.Forms.CheckBox(),
                this.cbx_label_isImage_11 = new System.Windows.Forms.CheckBox(), this.cbx_label_isImage_12 = new System.Windows.Forms.CheckBox() };
            this.btn_ledit_close = new System.Windows.Forms.Button();

            this.panel_fields = new System.Windows.Forms.Panel();
            this.label104 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label[] l_fieldNumbers = new System.Windows.Forms.Label[] {
                this.label92 = new System.Windows.Forms.Label(), this.label93 = new System.Windows.Forms.Label(),
                this.label94 = new System.Windows.Forms.Label(), this.label95 = new System.Windows.Forms.Label(),
                this.label96 = new System.Windows.Forms.Label(), this.label97 = new System.Windows.Forms.Label(),
                this.label98 = new System.Windows.Forms.Label(), this.label99 = new System.Windows.Forms.Label(),
                this.label100 = new System.Windows.Forms.Label(), this.label101 = new System.Windows.Forms.Label(),
                this.label102 = new System.Windows.Forms.Label(), this.label103 = new System.Windows.Forms.Label() };
            System.Windows.Forms.TextBox[] l_fieldTexts = new System.Windows.Forms.TextBox[] {
                this.sle_field_1 = new System.Windows.Forms.TextBox(), this.sle_field_2 = new System.Windows.Forms.TextBox(),
                this.sle_field_3 = new System.Windows.Forms.TextBox(), this.sle_field_4 = new System.Windows.Forms.TextBox(),
                this.sle_field_5 = new System.Windows.Forms.TextBox(), this.sle_field_6 = new System.Windows.Forms.TextBox(),
                this.sle_field_7 = new System.Windows.Forms.TextBox(), this.sle_field_8 = new System.Windows.Forms.TextBox(),
                this.sle_field_9 = new System.Windows.Forms.TextBox(), this.sle_field_10 = new System.Windows.Forms.TextBox(),
                this.sle_field_11 = new System.Windows.Forms.TextBox(), this.sle_field_12 = new System.Windows.Forms.TextBox() };
            System.Windows.Forms.CheckBox[] l_fieldPages = new System.Windows.Forms.CheckBox[] {
                this.cbx_field_showOnPage1 = new System.Windows.Forms.CheckBox(), this.cbx_field_showOnPage2 = new System.Windows.Forms.CheckBox(),
                this.cbx_field_showOnPage3 = new System.Windows.Forms.CheckBox(), this.cbx_field_showOnPage4 = new System.Windows.Forms.CheckBox(),
                this.cbx_field_showOnPage5 = new System.Windows.Forms.CheckBox(), this.cbx_field_showOnPage6 = new System.Windows.Forms.CheckBox(),
                this.cbx_field_showOnPage7 = new System.Windows.Forms.CheckBox(), this.cbx_field_showOnPage8 = new System.Windows.Forms.CheckBox(),
                this.cbx_field_showOnPage9 = new System.Windows.Forms.CheckBox(), this.cbx_field_showOnPage10 = new System.Windows.Forms.CheckBox(),
                this.cbx_field_showOnPage11 = new System.Windows.Forms.CheckBox(), this.cbx_field_showOnPage12 = new System.Windows.Forms.CheckBox() };
            this.btn_fedit_close = new System.Windows.Forms.Button();

            this.cms_panel_menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmi_field_live = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_field_resetPositions = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.iNPUTSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_input_in1enable = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_input_in2enable = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_input_in3enable = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_input_in4enable = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_showTitles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_output_enable = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.eDITToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_output_edit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_inputEdit1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_inputEdit2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_inputEdit3 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_inputEdit4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_showClock = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.fONTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_font_default = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_font_medium = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_font_small = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_addStaticText = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_addStaticImage = new System.Windows.Forms.ToolStripMenuItem();
            this.tss_fieldMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_dataField_show = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_dataField_show1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_dataField_show2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_dataField_show3 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_dataField_show4 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_dataField_show5 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_dataField_show6 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_dataField_show7 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_dataField_show8 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_dataField_show9 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_dataField_show10 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_dataField_show11 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_dataField_show12 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_dataField_remove = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_addStaticRegion = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_paste = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_pasteInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_fieldItem_menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmi_fieldShow_None = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fieldShow_1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fieldShow_2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fieldShow_3 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fieldShow_4 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fieldShow_All = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_staticItem_menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmi_static_add = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_static_addTextLabel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_static_addImageLabel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_static_edit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_static_delete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_static_hide = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_static_imageChooser = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_selectRegion_menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmi_selectRegion_copy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_selectRegion_cut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_selectRegion_marker = new System.Windows.Forms.ToolStripMenuItem();

            this.panel_overlay.SuspendLayout();
            this.gb_template.SuspendLayout();
            this.gp_content.SuspendLayout();
            this.gb_page.SuspendLayout();
            this.gb_icons.SuspendLayout();
            this.panel_setup.SuspendLayout();
            this.gb_setup_eInspect.SuspendLayout();
            this.gb_setup_parser.SuspendLayout();
            this.panel_titles.SuspendLayout();
            this.panel_labels.SuspendLayout();
            this.panel_fields.SuspendLayout();
            this.cms_panel_menu.SuspendLayout();
            this.cms_fieldItem_menu.SuspendLayout();
            this.cms_staticItem_menu.SuspendLayout();
            this.cms_selectRegion_menu.SuspendLayout();
            this.SuspendLayout();

            //
            // label_X - the column ruler over the grid, in the grid's font
            //
            this.label_X.ForeColor = System.Drawing.Color.DimGray;
            this.label_X.Location = new System.Drawing.Point(l_gridLeft + 3, l_gridTop - l_rowHeight - 2);
            this.label_X.TabIndex = 1;
            //
            // the text grid: label0..label58, one row of the overlay each, inside panel_overlay
            //
            for (int i = 0; i < l_lines.Length; i++)
            {
                l_lines[i].AutoSize = false;
                l_lines[i].BackColor = System.Drawing.Color.Transparent;
                l_lines[i].Font = l_gridFont;
                l_lines[i].ForeColor = System.Drawing.Color.White;
                l_lines[i].Location = new System.Drawing.Point(3, 3 + l_pitch * i);
                l_lines[i].Name = "label" + i;
                l_lines[i].Size = new System.Drawing.Size(l_gridWidth, l_rowHeight);
                l_lines[i].TabIndex = 0;
                l_lines[i].UseMnemonic = false;
                l_lines[i].MouseDown += new System.Windows.Forms.MouseEventHandler(this.background_MouseDown);
                l_lines[i].MouseMove += new System.Windows.Forms.MouseEventHandler(this.background_MouseMove);
                l_lines[i].MouseUp += new System.Windows.Forms.MouseEventHandler(this.background_MouseUp);
            }
            // the rows follow the ruler when wf_configureClosed changes the columns or the font
            this.label_X.TextChanged += new System.EventHandler(this.label_X_Changed);
            this.label_X.FontChanged += new System.EventHandler(this.label_X_Changed);
            //
            // row numbers vl1..vl59, left of the grid and level with its rows
            //
            for (int i = 0; i < l_rowNumbers.Length; i++)
            {
                l_rowNumbers[i].AutoSize = false;
                l_rowNumbers[i].Font = l_gridFont;
                l_rowNumbers[i].ForeColor = System.Drawing.Color.DimGray;
                l_rowNumbers[i].Location = new System.Drawing.Point(0, l_gridTop + 3 + l_pitch * i);
                l_rowNumbers[i].Name = "vl" + (i + 1);
                l_rowNumbers[i].Size = new System.Drawing.Size(l_gridLeft - 1, l_rowHeight);
                l_rowNumbers[i].TabIndex = 0;
                l_rowNumbers[i].Text = (i + 1).ToString();
                l_rowNumbers[i].TextAlign = System.Drawing.ContentAlignment.TopRight;
            }
            //
            // the clock, second clock, title, event and comment labels: dragged over the grid
            //
            this.st_label.AutoSize = true;
            this.st_label.BackColor = System.Drawing.Color.Transparent;
            this.st_label.Font = l_gridFont;
            this.st_label.ForeColor = System.Drawing.Color.Cyan;
            this.st_label.Location = new System.Drawing.Point(3, 3);
            this.st_label.Name = "st_label";
            this.st_label.Text = "*PER-CHANNEL TITLE*";
            this.st_label.MouseDown += new System.Windows.Forms.MouseEventHandler(this.item_MouseDown);
            this.st_label.MouseMove += new System.Windows.Forms.MouseEventHandler(this.item_MouseMove);
            this.st_label.MouseUp += new System.Windows.Forms.MouseEventHandler(this.item_MouseUp);
            this.st_time.AutoSize = true;
            this.st_time.BackColor = System.Drawing.Color.Transparent;
            this.st_time.Font = l_gridFont;
            this.st_time.ForeColor = System.Drawing.Color.Yellow;
            this.st_time.Location = new System.Drawing.Point(3, 3);
            this.st_time.Name = "st_time";
            this.st_time.Text = "dd/MM/yyyy HH:mm:ss";
            this.st_time.MouseDown += new System.Windows.Forms.MouseEventHandler(this.item_MouseDown);
            this.st_time.MouseMove += new System.Windows.Forms.MouseEventHandler(this.item_MouseMove);
            this.st_time.MouseUp += new System.Windows.Forms.MouseEventHandler(this.item_MouseUp);
            this.st_time2.AutoSize = true;
            this.st_time2.BackColor = System.Drawing.Color.Transparent;
            this.st_time2.Font = l_gridFont;
            this.st_time2.ForeColor = System.Drawing.Color.Yellow;
            this.st_time2.Location = new System.Drawing.Point(3, 3);
            this.st_time2.Name = "st_time2";
            this.st_time2.Text = "HH:mm:ss";
            this.st_time2.Visible = false;
            this.st_time2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.item_MouseDown);
            this.st_time2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.item_MouseMove);
            this.st_time2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.item_MouseUp);
            this.st_event.AutoSize = true;
            this.st_event.BackColor = System.Drawing.Color.Transparent;
            this.st_event.Font = l_gridFont;
            this.st_event.ForeColor = System.Drawing.Color.Orange;
            this.st_event.Location = new System.Drawing.Point(3, 3);
            this.st_event.Name = "st_event";
            this.st_event.MouseDown += new System.Windows.Forms.MouseEventHandler(this.item_MouseDown);
            this.st_event.MouseMove += new System.Windows.Forms.MouseEventHandler(this.item_MouseMove);
            this.st_event.MouseUp += new System.Windows.Forms.MouseEventHandler(this.item_MouseUp);
            this.st_comment.AutoSize = true;
            this.st_comment.BackColor = System.Drawing.Color.Transparent;
            this.st_comment.Font = l_gridFont;
            this.st_comment.ForeColor = System.Drawing.Color.Orange;
            this.st_comment.Location = new System.Drawing.Point(3, 3);
            this.st_comment.Name = "st_comment";
            this.st_comment.MouseDown += new System.Windows.Forms.MouseEventHandler(this.item_MouseDown);
            this.st_comment.MouseMove += new System.Windows.Forms.MouseEventHandler(this.item_MouseMove);
            this.st_comment.MouseUp += new System.Windows.Forms.MouseEventHandler(this.item_MouseUp);
            //
            // sle_static_InPlaceEdit
            //
            this.sle_static_InPlaceEdit.Font = l_gridFont;
            this.sle_static_InPlaceEdit.Location = new System.Drawing.Point(3, 3);
            this.sle_static_InPlaceEdit.Name = "sle_static_InPlaceEdit";
            this.sle_static_InPlaceEdit.Size = new System.Drawing.Size(120, 20);
            this.sle_static_InPlaceEdit.TabIndex = 0;
            this.sle_static_InPlaceEdit.Visible = false;
            //
            // panel_overlay
            //
            this.panel_overlay.BackColor = System.Drawing.Color.DarkGreen;
            this.panel_overlay.Controls.Add(this.sle_static_InPlaceEdit);
            this.panel_overlay.Controls.Add(this.st_label);
            this.panel_overlay.Controls.Add(this.st_time);
            this.panel_overlay.Controls.Add(this.st_time2);
            this.panel_overlay.Controls.Add(this.st_event);
            this.panel_overlay.Controls.Add(this.st_comment);
            this.panel_overlay.Controls.AddRange(l_lines);
            this.panel_overlay.Location = new System.Drawing.Point(l_gridLeft, l_gridTop);
            this.panel_overlay.Name = "panel_overlay";
            this.panel_overlay.Size = new System.Drawing.Size(l_gridWidth, m_overlay.overlayHeight * l_pitch + 6);
            this.panel_overlay.TabIndex = 2;
            this.panel_overlay.MouseDown += new System.Windows.Forms.MouseEventHandler(this.background_MouseDown);
            this.panel_overlay.MouseMove += new System.Windows.Forms.MouseEventHandler(this.background_MouseMove);
            this.panel_overlay.MouseUp += new System.Windows.Forms.MouseEventHandler(this.background_MouseUp);
            //
            // sle_panelFocus - takes the typing; it sits behind the grid, visible and focusable
            //
            this.sle_panelFocus.Location = new System.Drawing.Point(l_gridLeft + 4, l_gridTop + 4);
            this.sle_panelFocus.Name = "sle_panelFocus";
            this.sle_panelFocus.Size = new System.Drawing.Size(20, 20);
            this.sle_panelFocus.TabIndex = 0;
            this.sle_panelFocus.KeyDown += new System.Windows.Forms.KeyEventHandler(this.sle_panelFocus_KeyEvent);
            this.sle_panelFocus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.sle_panelFocus_KeyPress);
            //
            // cbx_enable, st_live
            //
            this.cbx_enable.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.cbx_enable.Location = new System.Drawing.Point(l_right, 4);
            this.cbx_enable.Name = "cbx_enable";
            this.cbx_enable.Size = new System.Drawing.Size(100, 20);
            this.cbx_enable.TabIndex = 3;
            this.cbx_enable.Text = "Write to OSD";
            this.cbx_enable.CheckedChanged += new System.EventHandler(this.cbx_enable_CheckedChanged);
            this.st_live.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.st_live.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.st_live.ForeColor = System.Drawing.Color.Red;
            this.st_live.Location = new System.Drawing.Point(l_right + 100, 6);
            this.st_live.Name = "st_live";
            this.st_live.Size = new System.Drawing.Size(50, 16);
            this.st_live.Text = "LIVE";
            this.st_live.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // gb_template
            //
            this.gb_template.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.gb_template.Controls.Add(this.btn_load);
            this.gb_template.Controls.Add(this.btn_save);
            this.gb_template.Controls.Add(this.btn_refresh);
            this.gb_template.Controls.Add(this.btn_cls);
            this.gb_template.Location = new System.Drawing.Point(l_right, 28);
            this.gb_template.Name = "gb_template";
            this.gb_template.Size = new System.Drawing.Size(150, 82);
            this.gb_template.TabIndex = 4;
            this.gb_template.TabStop = false;
            this.gb_template.Text = "Template";
            this.btn_load.Location = new System.Drawing.Point(6, 18);
            this.btn_load.Name = "btn_load";
            this.btn_load.Size = new System.Drawing.Size(66, 26);
            this.btn_load.TabIndex = 0;
            this.btn_load.Text = "Load";
            this.btn_load.Click += new System.EventHandler(this.btn_load_Click);
            this.btn_save.Location = new System.Drawing.Point(78, 18);
            this.btn_save.Name = "btn_save";
            this.btn_save.Size = new System.Drawing.Size(66, 26);
            this.btn_save.TabIndex = 1;
            this.btn_save.Text = "Save";
            this.btn_save.Click += new System.EventHandler(this.btn_save_Click);
            this.btn_refresh.Location = new System.Drawing.Point(6, 48);
            this.btn_refresh.Name = "btn_refresh";
            this.btn_refresh.Size = new System.Drawing.Size(66, 26);
            this.btn_refresh.TabIndex = 2;
            this.btn_refresh.Text = "Refresh";
            this.btn_refresh.Click += new System.EventHandler(this.btn_refresh_Click);
            this.btn_cls.Location = new System.Drawing.Point(78, 48);
            this.btn_cls.Name = "btn_cls";
            this.btn_cls.Size = new System.Drawing.Size(66, 26);
            this.btn_cls.TabIndex = 3;
            this.btn_cls.Text = "CLS";
            this.btn_cls.Click += new System.EventHandler(this.btn_cls_Click);
            //
            // gp_content
            //
            this.gp_content.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.gp_content.Controls.Add(this.cbx_addDateTime);
            this.gp_content.Controls.Add(this.cbx_label);
            this.gp_content.Controls.Add(this.sle_overlayLabel);
            this.gp_content.Controls.Add(this.btn_titleEdit);
            this.gp_content.Controls.Add(this.btn_labelEdit);
            this.gp_content.Controls.Add(this.btn_fieldEdit);
            this.gp_content.Controls.Add(this.cbx_overWrite);
            this.gp_content.Location = new System.Drawing.Point(l_right, 114);
            this.gp_content.Name = "gp_content";
            this.gp_content.Size = new System.Drawing.Size(150, 172);
            this.gp_content.TabIndex = 5;
            this.gp_content.TabStop = false;
            this.gp_content.Text = "Content";
            this.cbx_addDateTime.Location = new System.Drawing.Point(8, 18);
            this.cbx_addDateTime.Name = "cbx_addDateTime";
            this.cbx_addDateTime.Size = new System.Drawing.Size(134, 20);
            this.cbx_addDateTime.TabIndex = 0;
            this.cbx_addDateTime.Text = "Clock";
            this.cbx_addDateTime.CheckedChanged += new System.EventHandler(this.cbx_addDateTime_CheckedChanged);
            this.cbx_label.Location = new System.Drawing.Point(8, 40);
            this.cbx_label.Name = "cbx_label";
            this.cbx_label.Size = new System.Drawing.Size(134, 20);
            this.cbx_label.TabIndex = 1;
            this.cbx_label.Text = "Channel title";
            this.cbx_label.CheckedChanged += new System.EventHandler(this.cbx_label_CheckedChanged);
            this.sle_overlayLabel.Location = new System.Drawing.Point(8, 62);
            this.sle_overlayLabel.Name = "sle_overlayLabel";
            this.sle_overlayLabel.Size = new System.Drawing.Size(134, 20);
            this.sle_overlayLabel.TabIndex = 2;
            this.sle_overlayLabel.TextChanged += new System.EventHandler(this.sle_overlayLabel_TextChanged);
            this.btn_titleEdit.Location = new System.Drawing.Point(8, 88);
            this.btn_titleEdit.Name = "btn_titleEdit";
            this.btn_titleEdit.Size = new System.Drawing.Size(64, 24);
            this.btn_titleEdit.TabIndex = 3;
            this.btn_titleEdit.Text = "Titles";
            this.btn_titleEdit.Click += new System.EventHandler(this.btn_titleEdit_Click);
            this.btn_labelEdit.Location = new System.Drawing.Point(78, 88);
            this.btn_labelEdit.Name = "btn_labelEdit";
            this.btn_labelEdit.Size = new System.Drawing.Size(64, 24);
            this.btn_labelEdit.TabIndex = 4;
            this.btn_labelEdit.Text = "Labels";
            this.btn_labelEdit.Click += new System.EventHandler(this.btn_labelEdit_Click);
            this.btn_fieldEdit.Location = new System.Drawing.Point(8, 116);
            this.btn_fieldEdit.Name = "btn_fieldEdit";
            this.btn_fieldEdit.Size = new System.Drawing.Size(64, 24);
            this.btn_fieldEdit.TabIndex = 5;
            this.btn_fieldEdit.Text = "Fields";
            this.cbx_overWrite.Location = new System.Drawing.Point(8, 144);
            this.cbx_overWrite.Name = "cbx_overWrite";
            this.cbx_overWrite.Size = new System.Drawing.Size(134, 20);
            this.cbx_overWrite.TabIndex = 6;
            this.cbx_overWrite.Text = "Overwrite";
            //
            // gb_page - page 1 is page 0 while ib_ignorePage0 holds, so btn_page1 stays hidden
            //
            this.gb_page.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.gb_page.Controls.Add(this.btn_page0);
            this.gb_page.Controls.Add(this.btn_page1);
            this.gb_page.Controls.Add(this.btn_page2);
            this.gb_page.Controls.Add(this.btn_page3);
            this.gb_page.Controls.Add(this.btn_page4);
            this.gb_page.Location = new System.Drawing.Point(l_right, 290);
            this.gb_page.Name = "gb_page";
            this.gb_page.Size = new System.Drawing.Size(150, 52);
            this.gb_page.TabIndex = 6;
            this.gb_page.TabStop = false;
            this.gb_page.Text = "Page";
            this.btn_page0.Location = new System.Drawing.Point(6, 18);
            this.btn_page0.Name = "btn_page0";
            this.btn_page0.Size = new System.Drawing.Size(32, 26);
            this.btn_page0.TabIndex = 0;
            this.btn_page0.Text = "1";
            this.btn_page0.UseVisualStyleBackColor = false;
            this.btn_page0.Click += new System.EventHandler(this.btn_page0_Click);
            this.btn_page1.Location = new System.Drawing.Point(6, 18);
            this.btn_page1.Name = "btn_page1";
            this.btn_page1.Size = new System.Drawing.Size(32, 26);
            this.btn_page1.TabIndex = 1;
            this.btn_page1.Text = "1";
            this.btn_page1.UseVisualStyleBackColor = false;
            this.btn_page1.Visible = false;
            this.btn_page1.Click += new System.EventHandler(this.btn_page1_Click);
            this.btn_page2.Location = new System.Drawing.Point(40, 18);
            this.btn_page2.Name = "btn_page2";
            this.btn_page2.Size = new System.Drawing.Size(32, 26);
            this.btn_page2.TabIndex = 2;
            this.btn_page2.Text = "2";
            this.btn_page2.UseVisualStyleBackColor = false;
            this.btn_page2.Click += new System.EventHandler(this.btn_page2_Click);
            this.btn_page3.Location = new System.Drawing.Point(74, 18);
            this.btn_page3.Name = "btn_page3";
            this.btn_page3.Size = new System.Drawing.Size(32, 26);
            this.btn_page3.TabIndex = 3;
            this.btn_page3.Text = "3";
            this.btn_page3.UseVisualStyleBackColor = false;
            this.btn_page3.Click += new System.EventHandler(this.btn_page3_Click);
            this.btn_page4.Location = new System.Drawing.Point(108, 18);
            this.btn_page4.Name = "btn_page4";
            this.btn_page4.Size = new System.Drawing.Size(32, 26);
            this.btn_page4.TabIndex = 4;
            this.btn_page4.Text = "4";
            this.btn_page4.UseVisualStyleBackColor = false;
            this.btn_page4.Click += new System.EventHandler(this.btn_page4_Click);
            //
            // btn_show_setup, btn_showIcons, sle_info, btn_close
            //
            this.btn_show_setup.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btn_show_setup.Location = new System.Drawing.Point(l_right, 348);
            this.btn_show_setup.Name = "btn_show_setup";
            this.btn_show_setup.Size = new System.Drawing.Size(72, 26);
            this.btn_show_setup.TabIndex = 7;
            this.btn_show_setup.Text = "Setup F1";
            this.btn_show_setup.Click += new System.EventHandler(this.btn_show_setup_Click);
            this.btn_showIcons.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btn_showIcons.Location = new System.Drawing.Point(l_right + 78, 348);
            this.btn_showIcons.Name = "btn_showIcons";
            this.btn_showIcons.Size = new System.Drawing.Size(72, 26);
            this.btn_showIcons.TabIndex = 8;
            this.btn_showIcons.Text = "Icons";
            this.sle_info.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.sle_info.Location = new System.Drawing.Point(l_right, 380);
            this.sle_info.Multiline = true;
            this.sle_info.Name = "sle_info";
            this.sle_info.ReadOnly = true;
            this.sle_info.Size = new System.Drawing.Size(150, 60);
            this.sle_info.TabIndex = 9;
            this.sle_info.TabStop = false;
            this.btn_close.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btn_close.Location = new System.Drawing.Point(l_right, 446);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(150, 30);
            this.btn_close.TabIndex = 10;
            this.btn_close.Text = "Close";
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            //
            // il_typeMode - [0] insert, [1] overwrite: blank placeholders
            //
            this.il_typeMode.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.il_typeMode.ImageSize = new System.Drawing.Size(32, 32);
            this.il_typeMode.Images.Add(new System.Drawing.Bitmap(32, 32));
            this.il_typeMode.Images.Add(new System.Drawing.Bitmap(32, 32));
            //
            // gb_icons - the icon bar between the grid and the right-hand column; showing it
            // widens the form by 49px, and the right-hand column follows the right edge
            //
            this.gb_icons.Controls.Add(this.btn_icon_save);
            this.gb_icons.Controls.Add(this.btn_icon_load);
            this.gb_icons.Controls.Add(this.btn_icon_undo);
            this.gb_icons.Controls.Add(this.btn_icon_redo);
            this.gb_icons.Controls.Add(this.btn_icon_cut);
            this.gb_icons.Controls.Add(this.btn_icon_copy);
            this.gb_icons.Controls.Add(this.btn_icon_paste);
            this.gb_icons.Controls.Add(this.btn_icon_insertLine);
            this.gb_icons.Controls.Add(this.btn_icon_deleteLine);
            this.gb_icons.Controls.Add(this.btn_icon_insertOverwrite);
            this.gb_icons.Controls.Add(this.btn_hide_icons);
            this.gb_icons.Location = new System.Drawing.Point(l_gridLeft + l_gridWidth + 2, l_gridTop - 6);
            this.gb_icons.Name = "gb_icons";
            this.gb_icons.Size = new System.Drawing.Size(45, 424);
            this.gb_icons.TabIndex = 11;
            this.gb_icons.TabStop = false;
            this.gb_icons.Visible = false;
            System.Windows.Forms.Button[] l_icons = new System.Windows.Forms.Button[] {
                this.btn_icon_save, this.btn_icon_load, this.btn_icon_undo, this.btn_icon_redo,
                this.btn_icon_cut, this.btn_icon_copy, this.btn_icon_paste, this.btn_icon_insertLine,
                this.btn_icon_deleteLine, this.btn_icon_insertOverwrite, this.btn_hide_icons };
            string[] l_iconTexts = new string[] { "Sav", "Lod", "Und", "Red", "Cut", "Cpy", "Pst", "+Ln", "-Ln", "", "<<" };
            for (int i = 0; i < l_icons.Length; i++)
            {
                l_icons[i].Font = new System.Drawing.Font(this.Font.FontFamily, 7F);
                l_icons[i].Location = new System.Drawing.Point(4, 14 + 37 * i);
                l_icons[i].Size = new System.Drawing.Size(37, 34);
                l_icons[i].TabIndex = i;
                l_icons[i].TabStop = false;
                l_icons[i].Text = l_iconTexts[i];
            }
            this.btn_icon_save.Name = "btn_icon_save";
            this.btn_icon_load.Name = "btn_icon_load";
            this.btn_icon_undo.Name = "btn_icon_undo";
            this.btn_icon_undo.Visible = false;
            this.btn_icon_undo.Click += new System.EventHandler(this.btn_icon_undo_Click);
            this.btn_icon_redo.Name = "btn_icon_redo";
            this.btn_icon_redo.Visible = false;
            this.btn_icon_redo.Click += new System.EventHandler(this.btn_icon_redo_Click);
            this.btn_icon_cut.Name = "btn_icon_cut";
            this.btn_icon_cut.Click += new System.EventHandler(this.btn_icon_cut_Click);
            this.btn_icon_copy.Name = "btn_icon_copy";
            this.btn_icon_copy.Click += new System.EventHandler(this.btn_icon_copy_Click);
            this.btn_icon_paste.Name = "btn_icon_paste";
            this.btn_icon_paste.Click += new System.EventHandler(this.btn_icon_paste_Click);
            this.btn_icon_insertLine.Name = "btn_icon_insertLine";
            this.btn_icon_insertLine.Click += new System.EventHandler(this.btn_icon_insertLine_Click);
            this.btn_icon_deleteLine.Name = "btn_icon_deleteLine";
            this.btn_icon_deleteLine.Click += new System.EventHandler(this.btn_icon_deleteLine_Click);
            this.btn_icon_insertOverwrite.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_icon_insertOverwrite.Name = "btn_icon_insertOverwrite";
            this.btn_hide_icons.Name = "btn_hide_icons";
            //
            // pb_noImage - stands in for a logo whose image file is missing
            //
            System.Drawing.Bitmap l_noImage = new System.Drawing.Bitmap(71, 52);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(l_noImage))
            {
                g.Clear(System.Drawing.Color.DarkGray);
                g.DrawLine(System.Drawing.Pens.Red, 0, 0, 70, 51);
                g.DrawLine(System.Drawing.Pens.Red, 0, 51, 70, 0);
            }
            this.pb_noImage.Image = l_noImage;
            this.pb_noImage.Location = new System.Drawing.Point(0, 0);
            this.pb_noImage.Name = "pb_noImage";
            this.pb_noImage.Size = new System.Drawing.Size(71, 52);
            this.pb_noImage.TabStop = false;
            this.pb_noImage.Visible = false;
            //
            // timer1 - blinks the cursor and keeps the clock labels current
            //
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);

            //
            // panel_setup (F1): overlay size, the built-in clock, events and the parser in/outputs
            //
            this.panel_setup.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.panel_setup.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_setup.Controls.Add(this.label43x);
            this.panel_setup.Controls.Add(this.ddlb_setup_overlaySize);
            this.panel_setup.Controls.Add(this.label44x);
            this.panel_setup.Controls.Add(this.rb_setup_RTCoff);
            this.panel_setup.Controls.Add(this.rb_setup_RTCsingle);
            this.panel_setup.Controls.Add(this.rb_setup_RTCsplit);
            this.panel_setup.Controls.Add(this.st_setup_clk1);
            this.panel_setup.Controls.Add(this.sle_setup_clock1format);
            this.panel_setup.Controls.Add(this.btn_setup_resetClk1);
            this.panel_setup.Controls.Add(this.st_setup_clk2);
            this.panel_setup.Controls.Add(this.sle_setup_clock2format);
            this.panel_setup.Controls.Add(this.btn_setup_resetClk2);
            this.panel_setup.Controls.Add(this.label45x);
            this.panel_setup.Controls.Add(this.gb_setup_eInspect);
            this.panel_setup.Controls.Add(this.gb_setup_parser);
            this.panel_setup.Controls.Add(this.cbx_setup_live);
            this.panel_setup.Controls.Add(this.btn_setup_apply);
            this.panel_setup.Controls.Add(this.btn_setup_close);
            this.panel_setup.Location = new System.Drawing.Point(l_clientWidth - 204, 0);
            this.panel_setup.Name = "panel_setup";
            this.panel_setup.Size = new System.Drawing.Size(204, 504);
            this.panel_setup.TabIndex = 12;
            this.panel_setup.Visible = false;
            this.label43x.Location = new System.Drawing.Point(6, 9);
            this.label43x.Name = "label43x";
            this.label43x.Size = new System.Drawing.Size(86, 16);
            this.label43x.Text = "Overlay size";
            this.ddlb_setup_overlaySize.Location = new System.Drawing.Point(96, 6);
            this.ddlb_setup_overlaySize.Name = "ddlb_setup_overlaySize";
            this.ddlb_setup_overlaySize.Size = new System.Drawing.Size(100, 21);
            this.ddlb_setup_overlaySize.TabIndex = 0;
            this.label44x.Location = new System.Drawing.Point(6, 37);
            this.label44x.Name = "label44x";
            this.label44x.Size = new System.Drawing.Size(40, 16);
            this.label44x.Text = "Clock";
            this.rb_setup_RTCoff.Location = new System.Drawing.Point(48, 34);
            this.rb_setup_RTCoff.Name = "rb_setup_RTCoff";
            this.rb_setup_RTCoff.Size = new System.Drawing.Size(46, 20);
            this.rb_setup_RTCoff.TabIndex = 1;
            this.rb_setup_RTCoff.Text = "Off";
            this.rb_setup_RTCsingle.Location = new System.Drawing.Point(96, 34);
            this.rb_setup_RTCsingle.Name = "rb_setup_RTCsingle";
            this.rb_setup_RTCsingle.Size = new System.Drawing.Size(50, 20);
            this.rb_setup_RTCsingle.TabIndex = 2;
            this.rb_setup_RTCsingle.Text = "One";
            this.rb_setup_RTCsplit.Location = new System.Drawing.Point(148, 34);
            this.rb_setup_RTCsplit.Name = "rb_setup_RTCsplit";
            this.rb_setup_RTCsplit.Size = new System.Drawing.Size(50, 20);
            this.rb_setup_RTCsplit.TabIndex = 3;
            this.rb_setup_RTCsplit.Text = "Two";
            this.st_setup_clk1.Location = new System.Drawing.Point(6, 63);
            this.st_setup_clk1.Name = "st_setup_clk1";
            this.st_setup_clk1.Size = new System.Drawing.Size(52, 16);
            this.st_setup_clk1.Text = "Clock 1";
            this.sle_setup_clock1format.Location = new System.Drawing.Point(60, 60);
            this.sle_setup_clock1format.Name = "sle_setup_clock1format";
            this.sle_setup_clock1format.Size = new System.Drawing.Size(108, 20);
            this.sle_setup_clock1format.TabIndex = 4;
            this.btn_setup_resetClk1.Location = new System.Drawing.Point(170, 59);
            this.btn_setup_resetClk1.Name = "btn_setup_resetClk1";
            this.btn_setup_resetClk1.Size = new System.Drawing.Size(26, 22);
            this.btn_setup_resetClk1.TabIndex = 5;
            this.btn_setup_resetClk1.Text = "R";
            this.st_setup_clk2.Location = new System.Drawing.Point(6, 89);
            this.st_setup_clk2.Name = "st_setup_clk2";
            this.st_setup_clk2.Size = new System.Drawing.Size(52, 16);
            this.st_setup_clk2.Text = "Clock 2";
            this.sle_setup_clock2format.Location = new System.Drawing.Point(60, 86);
            this.sle_setup_clock2format.Name = "sle_setup_clock2format";
            this.sle_setup_clock2format.Size = new System.Drawing.Size(108, 20);
            this.sle_setup_clock2format.TabIndex = 6;
            this.btn_setup_resetClk2.Location = new System.Drawing.Point(170, 85);
            this.btn_setup_resetClk2.Name = "btn_setup_resetClk2";
            this.btn_setup_resetClk2.Size = new System.Drawing.Size(26, 22);
            this.btn_setup_resetClk2.TabIndex = 7;
            this.btn_setup_resetClk2.Text = "R";
            this.label45x.Location = new System.Drawing.Point(6, 112);
            this.label45x.Name = "label45x";
            this.label45x.Size = new System.Drawing.Size(190, 16);
            this.label45x.Text = "e.g. dd/MM/yyyy HH:mm:ss";
            this.gb_setup_eInspect.Controls.Add(this.cbx_addEvent);
            this.gb_setup_eInspect.Controls.Add(this.cbx_addComment);
            this.gb_setup_eInspect.Controls.Add(this.cbx_autoClear);
            this.gb_setup_eInspect.Controls.Add(this.sle_autoClearTimeout);
            this.gb_setup_eInspect.Controls.Add(this.label46x);
            this.gb_setup_eInspect.Controls.Add(this.btn_setup_ShowEventFields);
            this.gb_setup_eInspect.Location = new System.Drawing.Point(4, 130);
            this.gb_setup_eInspect.Name = "gb_setup_eInspect";
            this.gb_setup_eInspect.Size = new System.Drawing.Size(194, 114);
            this.gb_setup_eInspect.TabIndex = 8;
            this.gb_setup_eInspect.TabStop = false;
            this.gb_setup_eInspect.Text = "Events";
            this.cbx_addEvent.Location = new System.Drawing.Point(8, 18);
            this.cbx_addEvent.Name = "cbx_addEvent";
            this.cbx_addEvent.Size = new System.Drawing.Size(178, 20);
            this.cbx_addEvent.TabIndex = 0;
            this.cbx_addEvent.Text = "Show event";
            this.cbx_addEvent.CheckedChanged += new System.EventHandler(this.cbx_addEvent_CheckedChanged);
            this.cbx_addComment.Location = new System.Drawing.Point(8, 40);
            this.cbx_addComment.Name = "cbx_addComment";
            this.cbx_addComment.Size = new System.Drawing.Size(178, 20);
            this.cbx_addComment.TabIndex = 1;
            this.cbx_addComment.Text = "Show comment";
            this.cbx_addComment.CheckedChanged += new System.EventHandler(this.cbx_addComment_CheckedChanged);
            this.cbx_autoClear.Location = new System.Drawing.Point(8, 62);
            this.cbx_autoClear.Name = "cbx_autoClear";
            this.cbx_autoClear.Size = new System.Drawing.Size(118, 20);
            this.cbx_autoClear.TabIndex = 2;
            this.cbx_autoClear.Text = "Auto clear after";
            this.sle_autoClearTimeout.Location = new System.Drawing.Point(128, 61);
            this.sle_autoClearTimeout.Name = "sle_autoClearTimeout";
            this.sle_autoClearTimeout.Size = new System.Drawing.Size(40, 20);
            this.sle_autoClearTimeout.TabIndex = 3;
            this.label46x.Location = new System.Drawing.Point(170, 64);
            this.label46x.Name = "label46x";
            this.label46x.Size = new System.Drawing.Size(20, 16);
            this.label46x.Text = "s";
            this.btn_setup_ShowEventFields.Location = new System.Drawing.Point(8, 86);
            this.btn_setup_ShowEventFields.Name = "btn_setup_ShowEventFields";
            this.btn_setup_ShowEventFields.Size = new System.Drawing.Size(178, 22);
            this.btn_setup_ShowEventFields.TabIndex = 4;
            this.btn_setup_ShowEventFields.Text = "Event fields";
            this.gb_setup_parser.Controls.Add(this.cb_setup_in1);
            this.gb_setup_parser.Controls.Add(this.cbx_in1enable);
            this.gb_setup_parser.Controls.Add(this.cb_setup_in2);
            this.gb_setup_parser.Controls.Add(this.cbx_in2enable);
            this.gb_setup_parser.Controls.Add(this.cb_setup_in3);
            this.gb_setup_parser.Controls.Add(this.cbx_in3enable);
            this.gb_setup_parser.Controls.Add(this.cb_setup_in4);
            this.gb_setup_parser.Controls.Add(this.cbx_in4enable);
            this.gb_setup_parser.Controls.Add(this.cb_setup_out);
            this.gb_setup_parser.Controls.Add(this.cbx_out1enable);
            this.gb_setup_parser.Controls.Add(this.cbx_showFieldData);
            this.gb_setup_parser.Location = new System.Drawing.Point(4, 248);
            this.gb_setup_parser.Name = "gb_setup_parser";
            this.gb_setup_parser.Size = new System.Drawing.Size(194, 184);
            this.gb_setup_parser.TabIndex = 9;
            this.gb_setup_parser.TabStop = false;
            this.gb_setup_parser.Text = "Parser";
            System.Windows.Forms.Button[] l_ioButtons = new System.Windows.Forms.Button[] { this.cb_setup_in1, this.cb_setup_in2, this.cb_setup_in3, this.cb_setup_in4, this.cb_setup_out };
            System.Windows.Forms.CheckBox[] l_ioEnables = new System.Windows.Forms.CheckBox[] { this.cbx_in1enable, this.cbx_in2enable, this.cbx_in3enable, this.cbx_in4enable, this.cbx_out1enable };
            for (int i = 0; i < l_ioButtons.Length; i++)
            {
                l_ioButtons[i].Location = new System.Drawing.Point(8, 16 + 28 * i);
                l_ioButtons[i].Size = new System.Drawing.Size(70, 24);
                l_ioButtons[i].TabIndex = 2 * i;
                l_ioButtons[i].Text = (i < 4) ? ("IN#" + (i + 1)) : "OUT#1";
                l_ioEnables[i].Location = new System.Drawing.Point(86, 18 + 28 * i);
                l_ioEnables[i].Size = new System.Drawing.Size(100, 20);
                l_ioEnables[i].TabIndex = 2 * i + 1;
                l_ioEnables[i].Text = "enabled";
            }
            this.cb_setup_in1.Name = "cb_setup_in1";
            this.cb_setup_in1.Click += new System.EventHandler(this.cb_setup_in1_Click);
            this.cb_setup_in2.Name = "cb_setup_in2";
            this.cb_setup_in2.Click += new System.EventHandler(this.cb_setup_in2_Click);
            this.cb_setup_in3.Name = "cb_setup_in3";
            this.cb_setup_in3.Click += new System.EventHandler(this.cb_setup_in3_Click);
            this.cb_setup_in4.Name = "cb_setup_in4";
            this.cb_setup_in4.Click += new System.EventHandler(this.cb_setup_in4_Click);
            this.cb_setup_out.Name = "cb_setup_out";
            this.cb_setup_out.Click += new System.EventHandler(this.cb_setup_out_Click);
            this.cbx_in1enable.Name = "cbx_in1enable";
            this.cbx_in2enable.Name = "cbx_in2enable";
            this.cbx_in3enable.Name = "cbx_in3enable";
            this.cbx_in4enable.Name = "cbx_in4enable";
            this.cbx_out1enable.Name = "cbx_out1enable";
            this.cbx_showFieldData.Checked = true;
            this.cbx_showFieldData.Location = new System.Drawing.Point(8, 158);
            this.cbx_showFieldData.Name = "cbx_showFieldData";
            this.cbx_showFieldData.Size = new System.Drawing.Size(178, 20);
            this.cbx_showFieldData.TabIndex = 10;
            this.cbx_showFieldData.Text = "Show live field data";
            this.cbx_showFieldData.CheckedChanged += new System.EventHandler(this.cbx_showFieldData_CheckedChanged);
            this.cbx_setup_live.Location = new System.Drawing.Point(8, 438);
            this.cbx_setup_live.Name = "cbx_setup_live";
            this.cbx_setup_live.Size = new System.Drawing.Size(186, 20);
            this.cbx_setup_live.TabIndex = 10;
            this.cbx_setup_live.Text = "Live (write to the overlay)";
            this.btn_setup_apply.Location = new System.Drawing.Point(8, 464);
            this.btn_setup_apply.Name = "btn_setup_apply";
            this.btn_setup_apply.Size = new System.Drawing.Size(88, 28);
            this.btn_setup_apply.TabIndex = 11;
            this.btn_setup_apply.Text = "Apply";
            this.btn_setup_close.Location = new System.Drawing.Point(106, 464);
            this.btn_setup_close.Name = "btn_setup_close";
            this.btn_setup_close.Size = new System.Drawing.Size(88, 28);
            this.btn_setup_close.TabIndex = 12;
            this.btn_setup_close.Text = "Close";
            this.btn_setup_close.Click += new System.EventHandler(this.btn_setup_close_Click);

            //
            // panel_titles: one title per video channel
            //
            this.panel_titles.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.panel_titles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_titles.Controls.Add(this.st_editTitles);
            this.panel_titles.Controls.AddRange(l_titleNames);
            this.panel_titles.Controls.AddRange(l_titles);
            this.panel_titles.Controls.Add(this.btn_tedit_close);
            this.panel_titles.Location = new System.Drawing.Point(l_clientWidth - 204, 0);
            this.panel_titles.Name = "panel_titles";
            this.panel_titles.Size = new System.Drawing.Size(204, 376);
            this.panel_titles.TabIndex = 13;
            this.panel_titles.Visible = false;
            this.st_editTitles.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.st_editTitles.Location = new System.Drawing.Point(6, 6);
            this.st_editTitles.Name = "st_editTitles";
            this.st_editTitles.Size = new System.Drawing.Size(190, 18);
            this.st_editTitles.Text = "Per-channel titles";
            for (int i = 0; i < l_titles.Length; i++)
            {
                l_titleNames[i].Location = new System.Drawing.Point(6, 31 + 26 * i);
                l_titleNames[i].Name = "st_title_" + (i + 1).ToString("00");
                l_titleNames[i].Size = new System.Drawing.Size(72, 18);
                l_titleNames[i].Text = "CH" + (i + 1);
                l_titles[i].Location = new System.Drawing.Point(80, 28 + 26 * i);
                l_titles[i].Name = "sle_title_ch" + (i + 1);
                l_titles[i].Size = new System.Drawing.Size(116, 20);
                l_titles[i].TabIndex = i;
            }
            this.btn_tedit_close.Location = new System.Drawing.Point(6, 342);
            this.btn_tedit_close.Name = "btn_tedit_close";
            this.btn_tedit_close.Size = new System.Drawing.Size(190, 28);
            this.btn_tedit_close.TabIndex = 12;
            this.btn_tedit_close.Text = "Close";
            this.btn_tedit_close.Click += new System.EventHandler(this.btn_tedit_close_Click);

            //
            // panel_labels: the static labels, the pages they show on, and image labels 11 and 12
            //
            this.panel_labels.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.panel_labels.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_labels.Controls.Add(this.label71);
            this.panel_labels.Controls.AddRange(l_labelNumbers);
            this.panel_labels.Controls.AddRange(l_labelTexts);
            this.panel_labels.Controls.AddRange(l_labelPages);
            this.panel_labels.Controls.AddRange(l_labelImages);
            this.panel_labels.Controls.Add(this.btn_ledit_close);
            this.panel_labels.Location = new System.Drawing.Point(l_clientWidth - 244, 0);
            this.panel_labels.Name = "panel_labels";
            this.panel_labels.Size = new System.Drawing.Size(244, 376);
            this.panel_labels.TabIndex = 14;
            this.panel_labels.Visible = false;
            this.label71.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.label71.Location = new System.Drawing.Point(6, 6);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(230, 18);
            this.label71.Text = "Static labels (text, page, image)";
            for (int i = 0; i < l_labelTexts.Length; i++)
            {
                l_labelNumbers[i].Location = new System.Drawing.Point(4, 31 + 26 * i);
                l_labelNumbers[i].Name = "label" + (59 + i);
                l_labelNumbers[i].Size = new System.Drawing.Size(22, 18);
                l_labelNumbers[i].Text = (i + 1).ToString();
                l_labelNumbers[i].TextAlign = System.Drawing.ContentAlignment.TopRight;
                l_labelTexts[i].Location = new System.Drawing.Point(28, 28 + 26 * i);
                l_labelTexts[i].Name = "sle_label_" + (i + 1);
                l_labelTexts[i].Size = new System.Drawing.Size(136, 20);
                l_labelTexts[i].TabIndex = i;
                l_labelPages[i].Location = new System.Drawing.Point(174, 29 + 26 * i);
                l_labelPages[i].Name = "cbx_label_showOnPage" + (i + 1);
                l_labelPages[i].Size = new System.Drawing.Size(20, 20);
                l_labelPages[i].TabStop = false;
                l_labelImages[i].Location = new System.Drawing.Point(206, 29 + 26 * i);
                l_labelImages[i].Size = new System.Drawing.Size(20, 20);
                l_labelImages[i].TabStop = false;
                l_labelImages[i].Enabled = (i >= 10);
            }
            this.checkBox1.Name = "checkBox1";
            this.checkBox2.Name = "checkBox2";
            this.checkBox3.Name = "checkBox3";
            this.checkBox4.Name = "checkBox4";
            this.checkBox5.Name = "checkBox5";
            this.checkBox6.Name = "checkBox6";
            this.checkBox7.Name = "checkBox7";
            this.checkBox8.Name = "checkBox8";
            this.checkBox9.Name = "checkBox9";
            this.checkBox10.Name = "checkBox10";
            this.cbx_label_isImage_11.Name = "cbx_label_isImage_11";
            this.cbx_label_isImage_12.Name = "cbx_label_isImage_12";
            this.btn_ledit_close.Location = new System.Drawing.Point(6, 342);
            this.btn_ledit_close.Name = "btn_ledit_close";
            this.btn_ledit_close.Size = new System.Drawing.Size(230, 28);
            this.btn_ledit_close.TabIndex = 12;
            this.btn_ledit_close.Text = "Close";
            this.btn_ledit_close.Click += new System.EventHandler(this.btn_ledit_close_Click);

            //
            // panel_fields: the live data fields and the pages they show on
            //
            this.panel_fields.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.panel_fields.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_fields.Controls.Add(this.label104);
            this.panel_fields.Controls.AddRange(l_fieldNumbers);
            this.panel_fields.Controls.AddRange(l_fieldTexts);
            this.panel_fields.Controls.AddRange(l_fieldPages);
            this.panel_fields.Controls.Add(this.btn_fedit_close);
            this.panel_fields.Location = new System.Drawing.Point(l_clientWidth - 214, 0);
            this.panel_fields.Name = "panel_fields";
            this.panel_fields.Size = new System.Drawing.Size(214, 376);
            this.panel_fields.TabIndex = 15;
            this.panel_fields.Visible = false;
            this.label104.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.label104.Location = new System.Drawing.Point(6, 6);
            this.label104.Name = "label104";
            this.label104.Size = new System.Drawing.Size(200, 18);
            this.label104.Text = "Data fields (source, page)";
            for (int i = 0; i < l_fieldTexts.Length; i++)
            {
                l_fieldNumbers[i].Location = new System.Drawing.Point(4, 31 + 26 * i);
                l_fieldNumbers[i].Name = "label" + (92 + i);
                l_fieldNumbers[i].Size = new System.Drawing.Size(22, 18);
                l_fieldNumbers[i].Text = (i + 1).ToString();
                l_fieldNumbers[i].TextAlign = System.Drawing.ContentAlignment.TopRight;
                l_fieldTexts[i].Location = new System.Drawing.Point(28, 28 + 26 * i);
                l_fieldTexts[i].Name = "sle_field_" + (i + 1);
                l_fieldTexts[i].Size = new System.Drawing.Size(140, 20);
                l_fieldTexts[i].TabIndex = i;
                l_fieldPages[i].Location = new System.Drawing.Point(180, 29 + 26 * i);
                l_fieldPages[i].Name = "cbx_field_showOnPage" + (i + 1);
                l_fieldPages[i].Size = new System.Drawing.Size(20, 20);
                l_fieldPages[i].TabStop = false;
            }
            this.btn_fedit_close.Location = new System.Drawing.Point(6, 342);
            this.btn_fedit_close.Name = "btn_fedit_close";
            this.btn_fedit_close.Size = new System.Drawing.Size(200, 28);
            this.btn_fedit_close.TabIndex = 12;
            this.btn_fedit_close.Text = "Close";

            //
            // cms_panel_menu - the grid's menu (right click on the grid or on a field)
            //
            this.cms_panel_menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsmi_field_live, this.tsmi_field_resetPositions, this.toolStripSeparator1,
                this.iNPUTSToolStripMenuItem, this.toolStripSeparator2, this.tsmi_showTitles, this.toolStripSeparator3,
                this.tsmi_output_enable, this.toolStripSeparator4, this.eDITToolStripMenuItem, this.toolStripSeparator5,
                this.tsmi_showClock, this.toolStripSeparator6, this.fONTToolStripMenuItem, this.toolStripSeparator7,
                this.tsmi_addStaticText, this.tsmi_addStaticImage, this.tss_fieldMenuSeparator,
                this.tsmi_dataField_show, this.tsmi_dataField_remove, this.tsmi_addStaticRegion,
                this.toolStripSeparator12, this.tsmi_paste, this.tsmi_pasteInsert });
            this.cms_panel_menu.Name = "cms_panel_menu";
            this.tsmi_field_live.Checked = true;
            this.tsmi_field_live.Name = "tsmi_field_live";
            this.tsmi_field_live.Text = "Live field data";
            this.tsmi_field_resetPositions.Name = "tsmi_field_resetPositions";
            this.tsmi_field_resetPositions.Text = "Reset field positions";
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.iNPUTSToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsmi_input_in1enable, this.tsmi_input_in2enable, this.tsmi_input_in3enable, this.tsmi_input_in4enable });
            this.iNPUTSToolStripMenuItem.Name = "iNPUTSToolStripMenuItem";
            this.iNPUTSToolStripMenuItem.Text = "INPUTS";
            this.tsmi_input_in1enable.Name = "tsmi_input_in1enable";
            this.tsmi_input_in1enable.Text = "Input 1";
            this.tsmi_input_in2enable.Name = "tsmi_input_in2enable";
            this.tsmi_input_in2enable.Text = "Input 2";
            this.tsmi_input_in3enable.Name = "tsmi_input_in3enable";
            this.tsmi_input_in3enable.Text = "Input 3";
            this.tsmi_input_in4enable.Name = "tsmi_input_in4enable";
            this.tsmi_input_in4enable.Text = "Input 4";
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.tsmi_showTitles.Name = "tsmi_showTitles";
            this.tsmi_showTitles.Text = "Show channel title";
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.tsmi_output_enable.Name = "tsmi_output_enable";
            this.tsmi_output_enable.Text = "OUTPUT";
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.eDITToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsmi_output_edit, this.tsmi_inputEdit1, this.tsmi_inputEdit2, this.tsmi_inputEdit3, this.tsmi_inputEdit4 });
            this.eDITToolStripMenuItem.Name = "eDITToolStripMenuItem";
            this.eDITToolStripMenuItem.Text = "EDIT";
            this.tsmi_output_edit.Name = "tsmi_output_edit";
            this.tsmi_output_edit.Text = "Output";
            this.tsmi_inputEdit1.Name = "tsmi_inputEdit1";
            this.tsmi_inputEdit1.Text = "Input 1";
            this.tsmi_inputEdit2.Name = "tsmi_inputEdit2";
            this.tsmi_inputEdit2.Text = "Input 2";
            this.tsmi_inputEdit3.Name = "tsmi_inputEdit3";
            this.tsmi_inputEdit3.Text = "Input 3";
            this.tsmi_inputEdit4.Name = "tsmi_inputEdit4";
            this.tsmi_inputEdit4.Text = "Input 4";
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.tsmi_showClock.Name = "tsmi_showClock";
            this.tsmi_showClock.Text = "Show clock";
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.fONTToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsmi_font_default, this.tsmi_font_medium, this.tsmi_font_small });
            this.fONTToolStripMenuItem.Name = "fONTToolStripMenuItem";
            this.fONTToolStripMenuItem.Text = "FONT";
            this.tsmi_font_default.Name = "tsmi_font_default";
            this.tsmi_font_default.Text = "Default";
            this.tsmi_font_medium.Name = "tsmi_font_medium";
            this.tsmi_font_medium.Text = "Medium";
            this.tsmi_font_small.Name = "tsmi_font_small";
            this.tsmi_font_small.Text = "Small";
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.tsmi_addStaticText.Name = "tsmi_addStaticText";
            this.tsmi_addStaticText.Text = "Add static text";
            this.tsmi_addStaticImage.Name = "tsmi_addStaticImage";
            this.tsmi_addStaticImage.Text = "Add static image";
            this.tss_fieldMenuSeparator.Name = "tss_fieldMenuSeparator";
            this.tsmi_dataField_show.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsmi_dataField_show1, this.tsmi_dataField_show2, this.tsmi_dataField_show3, this.tsmi_dataField_show4,
                this.tsmi_dataField_show5, this.tsmi_dataField_show6, this.tsmi_dataField_show7, this.tsmi_dataField_show8,
                this.tsmi_dataField_show9, this.tsmi_dataField_show10, this.tsmi_dataField_show11, this.tsmi_dataField_show12 });
            this.tsmi_dataField_show.Name = "tsmi_dataField_show";
            this.tsmi_dataField_show.Text = "Show data field";
            this.tsmi_dataField_show1.Name = "tsmi_dataField_show1";
            this.tsmi_dataField_show2.Name = "tsmi_dataField_show2";
            this.tsmi_dataField_show3.Name = "tsmi_dataField_show3";
            this.tsmi_dataField_show4.Name = "tsmi_dataField_show4";
            this.tsmi_dataField_show5.Name = "tsmi_dataField_show5";
            this.tsmi_dataField_show6.Name = "tsmi_dataField_show6";
            this.tsmi_dataField_show7.Name = "tsmi_dataField_show7";
            this.tsmi_dataField_show8.Name = "tsmi_dataField_show8";
            this.tsmi_dataField_show9.Name = "tsmi_dataField_show9";
            this.tsmi_dataField_show10.Name = "tsmi_dataField_show10";
            this.tsmi_dataField_show11.Name = "tsmi_dataField_show11";
            this.tsmi_dataField_show12.Name = "tsmi_dataField_show12";
            // item_MouseDown enables this item for a field label and sets cms_fieldItem_menu.Tag to
            // it: the page items read the label back through their Owner, this drop-down
            this.tsmi_dataField_remove.DropDown = this.cms_fieldItem_menu;
            this.tsmi_dataField_remove.Name = "tsmi_dataField_remove";
            this.tsmi_dataField_remove.Text = "Field shows on page";
            this.tsmi_addStaticRegion.Name = "tsmi_addStaticRegion";
            this.tsmi_addStaticRegion.Text = "Add static region";
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.tsmi_paste.Name = "tsmi_paste";
            this.tsmi_paste.Text = "Paste";
            this.tsmi_paste.Click += new System.EventHandler(this.tsmi_paste_Click);
            this.tsmi_pasteInsert.Name = "tsmi_pasteInsert";
            this.tsmi_pasteInsert.Text = "Paste (insert)";
            this.tsmi_pasteInsert.Click += new System.EventHandler(this.tsmi_pasteInsert_Click);
            //
            // cms_fieldItem_menu - a field's pages; the code indexes Items[1..4] as pages 1 to 4
            //
            this.cms_fieldItem_menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsmi_fieldShow_None, this.tsmi_fieldShow_1, this.tsmi_fieldShow_2,
                this.tsmi_fieldShow_3, this.tsmi_fieldShow_4, this.tsmi_fieldShow_All });
            this.cms_fieldItem_menu.Name = "cms_fieldItem_menu";
            this.tsmi_fieldShow_None.Name = "tsmi_fieldShow_None";
            this.tsmi_fieldShow_None.Text = "None";
            this.tsmi_fieldShow_None.Click += new System.EventHandler(this.tsmi_fieldShow_None_Click);
            this.tsmi_fieldShow_1.Name = "tsmi_fieldShow_1";
            this.tsmi_fieldShow_1.Text = "Page 1";
            this.tsmi_fieldShow_1.Click += new System.EventHandler(this.tsmi_fieldShow_1_Click);
            this.tsmi_fieldShow_2.Name = "tsmi_fieldShow_2";
            this.tsmi_fieldShow_2.Text = "Page 2";
            this.tsmi_fieldShow_2.Click += new System.EventHandler(this.tsmi_fieldShow_2_Click);
            this.tsmi_fieldShow_3.Name = "tsmi_fieldShow_3";
            this.tsmi_fieldShow_3.Text = "Page 3";
            this.tsmi_fieldShow_3.Click += new System.EventHandler(this.tsmi_fieldShow_3_Click);
            this.tsmi_fieldShow_4.Name = "tsmi_fieldShow_4";
            this.tsmi_fieldShow_4.Text = "Page 4";
            this.tsmi_fieldShow_4.Click += new System.EventHandler(this.tsmi_fieldShow_4_Click);
            this.tsmi_fieldShow_All.Name = "tsmi_fieldShow_All";
            this.tsmi_fieldShow_All.Text = "All pages";
            this.tsmi_fieldShow_All.Click += new System.EventHandler(this.tsmi_fieldShow_All_Click);
            //
            // cms_staticItem_menu - a static label's menu
            //
            this.cms_staticItem_menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsmi_static_add, this.toolStripSeparator9, this.tsmi_static_edit, this.toolStripSeparator10,
                this.tsmi_static_delete, this.tsmi_static_hide, this.toolStripSeparator13, this.tsmi_static_imageChooser });
            this.cms_staticItem_menu.Name = "cms_staticItem_menu";
            this.tsmi_static_add.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsmi_static_addTextLabel, this.toolStripSeparator8, this.tsmi_static_addImageLabel });
            this.tsmi_static_add.Name = "tsmi_static_add";
            this.tsmi_static_add.Text = "Add";
            this.tsmi_static_addTextLabel.Name = "tsmi_static_addTextLabel";
            this.tsmi_static_addTextLabel.Text = "Text label";
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.tsmi_static_addImageLabel.Name = "tsmi_static_addImageLabel";
            this.tsmi_static_addImageLabel.Text = "Image label";
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.tsmi_static_edit.Name = "tsmi_static_edit";
            this.tsmi_static_edit.Text = "Edit";
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.tsmi_static_delete.Name = "tsmi_static_delete";
            this.tsmi_static_delete.Text = "Delete";
            this.tsmi_static_hide.Name = "tsmi_static_hide";
            this.tsmi_static_hide.Text = "Hide on this page";
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.tsmi_static_imageChooser.Name = "tsmi_static_imageChooser";
            this.tsmi_static_imageChooser.Text = "Choose image";
            //
            // cms_selectRegion_menu - the selection frame's menu
            //
            this.cms_selectRegion_menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsmi_selectRegion_copy, this.tsmi_selectRegion_cut, this.toolStripSeparator11, this.tsmi_selectRegion_marker });
            this.cms_selectRegion_menu.Name = "cms_selectRegion_menu";
            this.tsmi_selectRegion_copy.Name = "tsmi_selectRegion_copy";
            this.tsmi_selectRegion_copy.Text = "Copy";
            this.tsmi_selectRegion_copy.Click += new System.EventHandler(this.tsmi_selectRegion_copy_Click);
            this.tsmi_selectRegion_cut.Name = "tsmi_selectRegion_cut";
            this.tsmi_selectRegion_cut.Text = "Cut";
            this.tsmi_selectRegion_cut.Click += new System.EventHandler(this.tsmi_selectRegion_cut_Click);
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.tsmi_selectRegion_marker.Name = "tsmi_selectRegion_marker";
            this.tsmi_selectRegion_marker.Text = "Mark region";
            this.tsmi_selectRegion_marker.Click += new System.EventHandler(this.tsmi_selectRegion_marker_Click);

            //
            // OverlayTypeWriter2
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(l_clientWidth, l_clientHeight);
            // the pop-up panels first: they sit above everything when shown
            this.Controls.Add(this.panel_setup);
            this.Controls.Add(this.panel_titles);
            this.Controls.Add(this.panel_labels);
            this.Controls.Add(this.panel_fields);
            this.Controls.Add(this.label_X);
            this.Controls.Add(this.panel_overlay);
            this.Controls.AddRange(l_rowNumbers);
            this.Controls.Add(this.gb_icons);
            this.Controls.Add(this.cbx_enable);
            this.Controls.Add(this.st_live);
            this.Controls.Add(this.gb_template);
            this.Controls.Add(this.gp_content);
            this.Controls.Add(this.gb_page);
            this.Controls.Add(this.btn_show_setup);
            this.Controls.Add(this.btn_showIcons);
            this.Controls.Add(this.sle_info);
            this.Controls.Add(this.btn_close);
            this.Controls.Add(this.pb_noImage);
            // last, so below the grid that covers it
            this.Controls.Add(this.sle_panelFocus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "OverlayTypeWriter2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "OverlayWriter";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OverlayTypeWriter2_FormClosing);
            this.Load += new System.EventHandler(this.OverlayTypeWriter2_Load);
            this.Resize += new System.EventHandler(this.OverlayTypeWriter2_Resize);

            this.panel_overlay.ResumeLayout(false);
            this.panel_overlay.PerformLayout();
            this.gb_template.ResumeLayout(false);
            this.gp_content.ResumeLayout(false);
            this.gp_content.PerformLayout();
            this.gb_page.ResumeLayout(false);
            this.gb_icons.ResumeLayout(false);
            this.panel_setup.ResumeLayout(false);
            this.panel_setup.PerformLayout();
            this.gb_setup_eInspect.ResumeLayout(false);
            this.gb_setup_eInspect.PerformLayout();
            this.gb_setup_parser.ResumeLayout(false);
            this.panel_titles.ResumeLayout(false);
            this.panel_titles.PerformLayout();
            this.panel_labels.ResumeLayout(false);
            this.panel_labels.PerformLayout();
            this.panel_fields.ResumeLayout(false);
            this.panel_fields.PerformLayout();
            this.cms_panel_menu.ResumeLayout(false);
            this.cms_fieldItem_menu.ResumeLayout(false);
            this.cms_staticItem_menu.ResumeLayout(false);
            this.cms_selectRegion_menu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
