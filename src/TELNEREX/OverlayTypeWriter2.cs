/*
 * Holds part of a Windows Forms form class: the fields for its many controls, the state it keeps
 * about an overlay, and two sets of integer codes for edits and operations. getLayerFromPage turns
 * the current page number in m_overlayPage into a single-bit layer value of 1, 2, 4 or 8. Three
 * public callback fields let owning code react to the close button and to a secondary
 * configuration view opening or closing. send2MSTDVR passes a message code and a raw pointer on to
 * a stored instance, which must be a TELNEREXForm, and does nothing when none is stored.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.IO.Ports;
using System.Security;
using System.Security.Policy;
using System.Media;
using System.Security.Cryptography;

using PelnoVoGUI;

namespace TELNEREX
	{
	public partial class OverlayTypeWriter2 : System.Windows.Forms.Form
		{
		/// <summary>
		/// Turns m_overlayPage into a power-of-two layer value so the result can serve as one bit
		/// in a mask. Pages at or below 1 give 1, page 2 gives 2, page 3 gives 4, and every page
		/// above 3 gives 8. Tracing page 4: it fails the tests for below 2, for 2 and for 3, so it
		/// reaches the final else and returns 8. Pages 5, 6 and so on also return 8, so no page
		/// above 3 gets a layer of its own.
		/// </summary>
		private int getLayerFromPage {
			get {
				// Because this test is less-than rather than equality, page 0, page 1 and any
				// negative page value all map to layer 1, and the result cannot tell them apart.
				if (m_overlayPage < 2) 
					return 1;
				else if (m_overlayPage == 2)
					return 2;
				else if (m_overlayPage == 3)
					return 4;
				else
					return 8;
				}
			}

		/// <summary>
		/// These are signed edit deltas. The sign separates deleting (negative) from inserting
		/// (positive), and a magnitude of 1 or 2 separates a character from a whole line. Negating
		/// one gives its opposite: -C_EDIT_INSERTLINE is -2, which equals C_EDIT_DELETELINE. They
		/// share values with the C_OP codes below (1 equals C_OP_PASTE, -1 equals C_OP_NONE), so a
		/// variable holding one kind cannot be told apart from the other kind by its value alone.
		/// </summary>
		const int C_EDIT_DELETECHAR = -1;
		const int C_EDIT_INSERTCHAR = 1;
		const int C_EDIT_DELETELINE = -2;
		const int C_EDIT_INSERTLINE = 2;

		/// <summary>
		/// Operation codes run without gaps from -1 to 16. C_OP_NONE is the only negative value, so
		/// any code of zero or more names a real operation. A new code needs a value not already
		/// used here; if two operations shared a value, a comparison against either constant would
		/// match both.
		/// </summary>
		private const int C_OP_NONE			= -1;
		private const int C_OP_DELETE		= 0;
		private const int C_OP_PASTE		= 1;
		private const int C_OP_MOVE			= 2;
		private const int C_OP_DELETELINE	= 3;
		private const int C_OP_INSERTLINE	= 4;
		private const int C_OP_DELETE2EOL	= 5;
		private const int C_OP_CREATEREGION	= 6;
		private const int C_OP_DELETEREGION	= 7;
		private const int C_OP_DELETE_WORD	= 8;
		private const int C_OP_UNPASTE		= 9;
		/// <summary>
		/// The static, field and plain move operations each have their own code (10, 11 and 2), so
		/// a handler that switches on the code can treat the three kinds of move differently.
		/// </summary>
		private const int C_OP_STATIC_MOVE	= 10;
		private const int C_OP_FIELD_MOVE	= 11;
		/// <summary>
		/// Text undo and redo get their own codes (12 and 13), separate from the single-step edit
		/// codes above.
		/// </summary>
		private const int C_OP_TEXT_UNDO	= 12;
		private const int C_OP_TEXT_REDO    = 13;
		/// <summary>
		/// C_OP_DELETE_CHAR (14) is a different value from C_OP_DELETE (0), so a comparison against
		/// one constant never matches an operation stored under the other.
		/// </summary>
		private const int C_OP_DELETE_CHAR  = 14;
		/// <summary>
		/// The redo form of delete-to-end-of-line (15) has a code separate from the plain operation
		/// (5), so a stored code tells which of the two took place.
		/// </summary>
		private const int C_OP_DELETE2EOL_REDO  = 15;
		private const int C_OP_INSERT_CHAR  = 16;

		/// <summary>
		/// Both arrays have no initialiser, so they stay null until assigned. Any code that indexes
		/// them or reads their Length must run after they have been filled, or it throws a
		/// NullReferenceException.
		/// </summary>
		System.Windows.Forms.Label[] ix_staticLabels;
		System.Windows.Forms.Label[] ix_fields;

		// variables used to retain in-place editting of the text field while moving it
		const int C_savedTextLengthMax = 128;
		/// <summary>
		/// Color is a value type, so this field holds its own copy of a colour rather than a
		/// reference to a control's setting. Until it is assigned it holds default(Color), which
		/// equals Color.Empty rather than a visible colour.
		/// </summary>
		System.Drawing.Color ix_savedBackColor;

		/// <summary>
		/// Starts out null, so any member that reads the overlay before one is assigned must check
		/// for null first.
		/// </summary>
		private overlay m_overlay = null;
		/// <summary>
		/// Null until a filename is stored. Code that builds a path from it or compares it must
		/// allow for the case where nothing has been loaded or saved yet.
		/// </summary>
		private string m_currentOverlayTextFilename;

		/// <summary>
		/// Set to null explicitly. Options read through it are only available after a reference has
		/// been given to the form.
		/// </summary>
		dvrOptions m_appOptions = null;

		/// <summary>
		/// Defaults to 0, so a loop bounded by this count does nothing until a count is stored. If
		/// the count is ever larger than m_line.Length, indexing m_line by it goes out of range.
		/// </summary>
		private int m_nLines;
		/// <summary>
		/// Null until assigned, like m_labels below. The count in m_nLines is not tied to this
		/// array's length by anything shown here, so the two have to be set consistently.
		/// </summary>
		private Label[] m_line;
		private Label[] m_labels;
		/// <summary>
		/// Held by reference and null until assigned, so reading its members before then throws.
		/// </summary>
		private streamConfig m_outputConfig;


		// button callbacks
		public delegate void OverlayTypeWriter2Callback (Object sender);

		// if the parent needs to do anything in response to the close button
		public OverlayTypeWriter2Callback icb_CloseEvent;

		// if the parent needs to do anything in response to the open Overlay Config
		public OverlayTypeWriter2Callback icb_OpenSecondaryEvent;

		// if the parent needs to do anything in response to the open Overlay Config close
		public OverlayTypeWriter2Callback icb_CloseSecondaryEvent;

		/// <summary>
		/// Each Label field here and in the long list that follows refers to a single control and
		/// is null until a control is assigned to it. Field order has no effect on behaviour, so
		/// these numbered fields are declared out of sequence (19, 15, 7, ...) without harm.
		/// </summary>
		private System.Windows.Forms.Label vl19;
		private System.Windows.Forms.Label vl15;
		private System.Windows.Forms.Label vl7;
		private System.Windows.Forms.Label vl18;
		private System.Windows.Forms.Label vl14;
		private System.Windows.Forms.Label vl6;
		private System.Windows.Forms.Label vl17;
		private System.Windows.Forms.Label vl13;
		private System.Windows.Forms.Label vl5;
		private System.Windows.Forms.Label vl16;
		private System.Windows.Forms.Label vl12;
		private System.Windows.Forms.Label vl11;
		private System.Windows.Forms.Label vl4;
		private System.Windows.Forms.Label vl10;
		private System.Windows.Forms.Label vl3;
		private System.Windows.Forms.Label vl9;
		private System.Windows.Forms.Label vl2;
		private System.Windows.Forms.Label vl8;
		private System.Windows.Forms.Label vl1;
		/// <summary>
		/// Panels act as parent containers. A control's Location is measured from its parent panel,
		/// not from the form, so moving a control into a different panel changes where the same
		/// coordinates put it on screen.
		/// </summary>
		private System.Windows.Forms.Panel panel_overlay;
		private System.Windows.Forms.Panel panel_titles;
		private System.Windows.Forms.Panel panel_setup;

		/// <summary>
		/// The type is written with its full namespace, so it resolves without relying on the using
		/// directive for that namespace at the top.
		/// </summary>
		private PelnoVoGUI.KeyStrokeTextBox sle_panelFocus;
		private System.Windows.Forms.Label st_comment;
		private System.Windows.Forms.Label st_event;
		private System.Windows.Forms.Label st_label;
		private System.Windows.Forms.Label st_time;
		private System.Windows.Forms.Label label_X;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.CheckBox cbx_label;
		private System.Windows.Forms.CheckBox cbx_addDateTime;
		private System.Windows.Forms.CheckBox cbx_addEvent;
		private System.Windows.Forms.CheckBox cbx_addComment;
		private System.Windows.Forms.Button btn_close;
		private System.Windows.Forms.Button btn_load;
		private System.Windows.Forms.Button btn_save;
		private System.Windows.Forms.CheckBox cbx_enable;
		private System.Windows.Forms.TextBox sle_info;
		/// <summary>
		/// A Windows Forms Timer raises Tick on the UI thread. Its handler can therefore update
		/// these controls directly without marshalling across threads, but a long handler blocks
		/// the form while it runs.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Button btn_cls;
		private System.Windows.Forms.Label label0;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox sle_overlayLabel;
		private System.Windows.Forms.Button btn_refresh;
		/// <summary>
		/// A ContextMenuStrip only appears when it is set as a control's ContextMenuStrip or when
		/// its Show method is called. Declaring it does not attach it to anything.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip cms_fieldItem_menu;
		private System.Windows.Forms.ToolStripMenuItem tsmi_fieldShow_None;
		private System.Windows.Forms.ToolStripMenuItem tsmi_fieldShow_1;
		private System.Windows.Forms.ToolStripMenuItem tsmi_fieldShow_2;
		private System.Windows.Forms.ToolStripMenuItem tsmi_fieldShow_3;
		private System.Windows.Forms.ToolStripMenuItem tsmi_fieldShow_4;
		private System.Windows.Forms.ToolStripMenuItem tsmi_fieldShow_All;
		private System.Windows.Forms.Button cb_setup_in1;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label vl29;
		private System.Windows.Forms.Label vl25;
		private System.Windows.Forms.Label vl28;
		private System.Windows.Forms.Label vl24;
		private System.Windows.Forms.Label vl27;
		private System.Windows.Forms.Label vl23;
		private System.Windows.Forms.Label vl26;
		private System.Windows.Forms.Label vl22;
		private System.Windows.Forms.Label vl21;
		private System.Windows.Forms.Label vl20;
		private System.Windows.Forms.Label vl30;
		private System.Windows.Forms.GroupBox gb_template;
		private System.Windows.Forms.GroupBox gp_content;
		private System.Windows.Forms.Button btn_titleEdit;
		private System.Windows.Forms.GroupBox gb_page;
		/// <summary>
		/// The page buttons are numbered 0 to 4. For the same page numbers, getLayerFromPage
		/// returns 1, 1, 2, 4 and 8.
		/// </summary>
		private System.Windows.Forms.Button btn_page4;
		private System.Windows.Forms.Button btn_page3;
		private System.Windows.Forms.Button btn_page2;
		private System.Windows.Forms.Button btn_page1;
		private System.Windows.Forms.Button btn_page0;
		private System.Windows.Forms.Label st_title_12;
		private System.Windows.Forms.Label st_title_11;
		private System.Windows.Forms.Label st_title_10;
		private System.Windows.Forms.Label st_title_09;
		private System.Windows.Forms.Label st_title_08;
		private System.Windows.Forms.Label st_title_07;
		private System.Windows.Forms.Label st_title_06;
		private System.Windows.Forms.Label st_title_05;
		private System.Windows.Forms.Label st_title_04;
		private System.Windows.Forms.Label st_title_03;
		private System.Windows.Forms.Label st_title_02;
		private System.Windows.Forms.Label st_title_01;
		/// <summary>
		/// The twelve title text boxes are declared out of numeric order (ch2 to ch6, then ch10,
		/// ch9, ch12, ...). Code that pairs them with the twelve st_title labels must therefore
		/// match them by their number, not by where they are declared.
		/// </summary>
		private System.Windows.Forms.TextBox sle_title_ch2;
		private System.Windows.Forms.TextBox sle_title_ch3;
		private System.Windows.Forms.TextBox sle_title_ch4;
		private System.Windows.Forms.TextBox sle_title_ch5;
		private System.Windows.Forms.TextBox sle_title_ch6;
		private System.Windows.Forms.TextBox sle_title_ch10;
		private System.Windows.Forms.TextBox sle_title_ch9;
		private System.Windows.Forms.TextBox sle_title_ch12;
		private System.Windows.Forms.TextBox sle_title_ch8;
		private System.Windows.Forms.TextBox sle_title_ch7;
		private System.Windows.Forms.TextBox sle_title_ch11;
		private System.Windows.Forms.TextBox sle_title_ch1;
		private System.Windows.Forms.Label st_editTitles;
		private System.Windows.Forms.Button btn_tedit_close;
		private System.Windows.Forms.Label st_time2;
		private System.Windows.Forms.Label label43x;
		private System.Windows.Forms.ComboBox ddlb_setup_overlaySize;
		private System.Windows.Forms.Button btn_setup_close;
		private System.Windows.Forms.Button btn_setup_apply;
		private System.Windows.Forms.Label st_setup_clk2;
		private System.Windows.Forms.TextBox sle_setup_clock2format;
		private System.Windows.Forms.TextBox sle_setup_clock1format;
		/// <summary>
		/// When one radio button is checked, Windows Forms unchecks the others in the same parent
		/// container. If these buttons and rb_setup_RTCsplit share a parent, at most one of the
		/// three settings can be on at a time.
		/// </summary>
		private System.Windows.Forms.RadioButton rb_setup_RTCsingle;
		private System.Windows.Forms.RadioButton rb_setup_RTCoff;
		private System.Windows.Forms.Label label45x;
		private System.Windows.Forms.Label label44x;
		private System.Windows.Forms.Button btn_show_setup;
		private System.Windows.Forms.CheckBox cbx_setup_live;
		private System.Windows.Forms.Label st_live;
		private System.Windows.Forms.Button btn_setup_resetClk2;
		private System.Windows.Forms.Button btn_setup_resetClk1;
		private System.Windows.Forms.RadioButton rb_setup_RTCsplit;
		private System.Windows.Forms.Label st_setup_clk1;
		private System.Windows.Forms.CheckBox cbx_autoClear;
		private System.Windows.Forms.GroupBox gb_setup_eInspect;
		private System.Windows.Forms.Button btn_setup_ShowEventFields;
		/// <summary>
		/// A TextBox holds a string, so any numeric timeout has to be parsed from Text. That parse
		/// can fail when the box is empty or holds characters that are not digits.
		/// </summary>
		private System.Windows.Forms.TextBox sle_autoClearTimeout;
		private System.Windows.Forms.Label label46x;
		private System.Windows.Forms.GroupBox gb_setup_parser;
		private System.Windows.Forms.Button cb_setup_out;
		private System.Windows.Forms.Button cb_setup_in4;
		private System.Windows.Forms.Button cb_setup_in2;
		private System.Windows.Forms.Button cb_setup_in3;
		/// <summary>
		/// These check boxes keep their own Checked state, apart from the similarly named
		/// tsmi_input and tsmi_output menu items. Nothing in the declarations links them, so the
		/// two only agree if code copies one state to the other.
		/// </summary>
		private System.Windows.Forms.CheckBox cbx_out1enable;
		private System.Windows.Forms.CheckBox cbx_in4enable;
		private System.Windows.Forms.CheckBox cbx_in2enable;
		private System.Windows.Forms.CheckBox cbx_in3enable;
		private System.Windows.Forms.CheckBox cbx_in1enable;
		private System.Windows.Forms.CheckBox cbx_showFieldData;
		/// <summary>
		/// Besides the field-visibility menu, the form declares separate context menus for the
		/// panel, static items and region selection. Each keeps its own set of items.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip cms_panel_menu;
		private System.Windows.Forms.ToolStripMenuItem tsmi_field_live;
		private System.Windows.Forms.ToolStripMenuItem tsmi_field_resetPositions;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem iNPUTSToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tsmi_input_in1enable;
		private System.Windows.Forms.ToolStripMenuItem tsmi_input_in2enable;
		private System.Windows.Forms.ToolStripMenuItem tsmi_input_in3enable;
		private System.Windows.Forms.ToolStripMenuItem tsmi_input_in4enable;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem tsmi_showTitles;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem tsmi_output_enable;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem eDITToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tsmi_output_edit;
		private System.Windows.Forms.ToolStripMenuItem tsmi_inputEdit1;
		private System.Windows.Forms.ToolStripMenuItem tsmi_inputEdit2;
		private System.Windows.Forms.ToolStripMenuItem tsmi_inputEdit3;
		private System.Windows.Forms.ToolStripMenuItem tsmi_inputEdit4;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem tsmi_showClock;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripMenuItem fONTToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tsmi_font_default;
		private System.Windows.Forms.ToolStripMenuItem tsmi_font_medium;
		private System.Windows.Forms.ToolStripMenuItem tsmi_font_small;
		private System.Windows.Forms.Label vl40;
		private System.Windows.Forms.Label vl39;
		private System.Windows.Forms.Label vl35;
		private System.Windows.Forms.Label vl38;
		private System.Windows.Forms.Label vl34;
		private System.Windows.Forms.Label vl37;
		private System.Windows.Forms.Label vl33;
		private System.Windows.Forms.Label vl36;
		private System.Windows.Forms.Label vl32;
		private System.Windows.Forms.Label vl31;
		private System.Windows.Forms.Label label39;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.Label label37;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.Label label54;
		private System.Windows.Forms.Label label53;
		private System.Windows.Forms.Label label49;
		private System.Windows.Forms.Label label48;
		private System.Windows.Forms.Label label52;
		private System.Windows.Forms.Label label47;
		private System.Windows.Forms.Label label51;
		private System.Windows.Forms.Label label46;
		private System.Windows.Forms.Label label50;
		private System.Windows.Forms.Label label45;
		private System.Windows.Forms.Label label44;
		private System.Windows.Forms.Label label43;
		private System.Windows.Forms.Label label42;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.Label label40;
		private System.Windows.Forms.Label vl50;
		private System.Windows.Forms.Label vl49;
		private System.Windows.Forms.Label vl45;
		private System.Windows.Forms.Label vl48;
		private System.Windows.Forms.Label vl44;
		private System.Windows.Forms.Label vl47;
		private System.Windows.Forms.Label vl43;
		private System.Windows.Forms.Label vl46;
		private System.Windows.Forms.Label vl42;
		private System.Windows.Forms.Label vl41;
		private System.Windows.Forms.Label vl55;
		private System.Windows.Forms.Label vl54;
		private System.Windows.Forms.Label vl53;
		private System.Windows.Forms.Label vl52;
		private System.Windows.Forms.Label vl51;
		private System.Windows.Forms.Label label58;
		private System.Windows.Forms.Label label57;
		private System.Windows.Forms.Label label56;
		private System.Windows.Forms.Label label55;
		private System.Windows.Forms.Label vl59;
		private System.Windows.Forms.Label vl58;
		private System.Windows.Forms.Label vl57;
		private System.Windows.Forms.Label vl56;
		/// <summary>
		/// Like panel_titles, panel_fields and panel_setup, this panel groups a set of controls. A
		/// whole set can be shown or hidden by changing one panel's Visible property instead of
		/// each child's.
		/// </summary>
		private System.Windows.Forms.Panel panel_labels;
		private System.Windows.Forms.Label label59;
		private System.Windows.Forms.Label label60;
		private System.Windows.Forms.Label label61;
		private System.Windows.Forms.Label label62;
		private System.Windows.Forms.Label label63;
		private System.Windows.Forms.Label label64;
		private System.Windows.Forms.Label label65;
		private System.Windows.Forms.Label label66;
		private System.Windows.Forms.Label label67;
		private System.Windows.Forms.Label label68;
		private System.Windows.Forms.Label label69;
		private System.Windows.Forms.Label label70;
		/// <summary>
		/// There are twelve label text boxes, and their declaration order is shuffled the same way
		/// as the title boxes. Match them by number, not by position.
		/// </summary>
		private System.Windows.Forms.TextBox sle_label_2;
		private System.Windows.Forms.TextBox sle_label_3;
		private System.Windows.Forms.TextBox sle_label_4;
		private System.Windows.Forms.TextBox sle_label_5;
		private System.Windows.Forms.TextBox sle_label_6;
		private System.Windows.Forms.TextBox sle_label_10;
		private System.Windows.Forms.TextBox sle_label_9;
		private System.Windows.Forms.TextBox sle_label_12;
		private System.Windows.Forms.TextBox sle_label_8;
		private System.Windows.Forms.TextBox sle_label_7;
		private System.Windows.Forms.TextBox sle_label_11;
		private System.Windows.Forms.TextBox sle_label_1;
		private System.Windows.Forms.Label label71;
		private System.Windows.Forms.Button btn_ledit_close;
		/// <summary>
		/// Only labels 11 and 12 have an is-image check box among these declarations. The other ten
		/// labels have no such control here.
		/// </summary>
		private System.Windows.Forms.CheckBox cbx_label_isImage_12;
		private System.Windows.Forms.CheckBox cbx_label_isImage_11;
		private System.Windows.Forms.Button btn_labelEdit;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripMenuItem tsmi_addStaticText;
		private System.Windows.Forms.ToolStripMenuItem tsmi_addStaticImage;
		private System.Windows.Forms.ContextMenuStrip cms_staticItem_menu;
		private System.Windows.Forms.ToolStripMenuItem tsmi_static_add;
		private System.Windows.Forms.ToolStripMenuItem tsmi_static_addTextLabel;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripMenuItem tsmi_static_addImageLabel;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private System.Windows.Forms.ToolStripMenuItem tsmi_static_edit;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
		private System.Windows.Forms.ToolStripMenuItem tsmi_static_delete;
		/// <summary>
		/// Only one control is declared for in-place editing, so at most one static item can be
		/// edited in place at a time through it.
		/// </summary>
		private System.Windows.Forms.TextBox sle_static_InPlaceEdit;
		private System.Windows.Forms.ToolStripSeparator tss_fieldMenuSeparator;
		/// <summary>
		/// The data-field menu has one show item for each number from 1 to 12, matching the twelve
		/// field text boxes and the twelve per-page field check boxes.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem tsmi_dataField_show;
		private System.Windows.Forms.ToolStripMenuItem tsmi_dataField_show1;
		private System.Windows.Forms.ToolStripMenuItem tsmi_dataField_show2;
		private System.Windows.Forms.ToolStripMenuItem tsmi_dataField_show3;
		private System.Windows.Forms.ToolStripMenuItem tsmi_dataField_show4;
		private System.Windows.Forms.ToolStripMenuItem tsmi_dataField_show5;
		private System.Windows.Forms.ToolStripMenuItem tsmi_dataField_show6;
		private System.Windows.Forms.ToolStripMenuItem tsmi_dataField_show7;
		private System.Windows.Forms.ToolStripMenuItem tsmi_dataField_show8;
		private System.Windows.Forms.ToolStripMenuItem tsmi_dataField_show9;
		private System.Windows.Forms.ToolStripMenuItem tsmi_dataField_show10;
		private System.Windows.Forms.ToolStripMenuItem tsmi_dataField_show11;
		private System.Windows.Forms.ToolStripMenuItem tsmi_dataField_show12;
		private System.Windows.Forms.ToolStripMenuItem tsmi_dataField_remove;
		private System.Windows.Forms.Panel panel_fields;
		private System.Windows.Forms.Label label92;
		private System.Windows.Forms.Label label93;
		private System.Windows.Forms.Label label94;
		private System.Windows.Forms.Label label95;
		private System.Windows.Forms.Label label96;
		private System.Windows.Forms.Label label97;
		private System.Windows.Forms.Label label98;
		private System.Windows.Forms.Label label99;
		private System.Windows.Forms.Label label100;
		private System.Windows.Forms.Label label101;
		private System.Windows.Forms.Label label102;
		private System.Windows.Forms.Label label103;
		private System.Windows.Forms.TextBox sle_field_2;
		private System.Windows.Forms.TextBox sle_field_3;
		private System.Windows.Forms.TextBox sle_field_4;
		private System.Windows.Forms.TextBox sle_field_5;
		private System.Windows.Forms.TextBox sle_field_6;
		private System.Windows.Forms.TextBox sle_field_10;
		private System.Windows.Forms.TextBox sle_field_9;
		private System.Windows.Forms.TextBox sle_field_12;
		private System.Windows.Forms.TextBox sle_field_8;
		private System.Windows.Forms.TextBox sle_field_7;
		private System.Windows.Forms.TextBox sle_field_11;
		private System.Windows.Forms.TextBox sle_field_1;
		private System.Windows.Forms.Label label104;
		private System.Windows.Forms.Button btn_fedit_close;
		/// <summary>
		/// The per-page field check boxes are declared from 12 down to 1, while the label check
		/// boxes further down start at 10 and then list 12 and 11. As with the other numbered
		/// controls, declaration order does not matter.
		/// </summary>
		private System.Windows.Forms.CheckBox cbx_field_showOnPage12;
		private System.Windows.Forms.CheckBox cbx_field_showOnPage11;
		private System.Windows.Forms.CheckBox cbx_field_showOnPage10;
		private System.Windows.Forms.CheckBox cbx_field_showOnPage9;
		private System.Windows.Forms.CheckBox cbx_field_showOnPage8;
		private System.Windows.Forms.CheckBox cbx_field_showOnPage7;
		private System.Windows.Forms.CheckBox cbx_field_showOnPage6;
		private System.Windows.Forms.CheckBox cbx_field_showOnPage5;
		private System.Windows.Forms.CheckBox cbx_field_showOnPage4;
		private System.Windows.Forms.CheckBox cbx_field_showOnPage3;
		private System.Windows.Forms.CheckBox cbx_field_showOnPage2;
		private System.Windows.Forms.CheckBox cbx_field_showOnPage1;
		private System.Windows.Forms.Button btn_fieldEdit;
		private System.Windows.Forms.CheckBox cbx_label_showOnPage10;
		private System.Windows.Forms.CheckBox cbx_label_showOnPage9;
		private System.Windows.Forms.CheckBox cbx_label_showOnPage8;
		private System.Windows.Forms.CheckBox cbx_label_showOnPage7;
		private System.Windows.Forms.CheckBox cbx_label_showOnPage6;
		private System.Windows.Forms.CheckBox cbx_label_showOnPage5;
		private System.Windows.Forms.CheckBox cbx_label_showOnPage4;
		private System.Windows.Forms.CheckBox cbx_label_showOnPage3;
		private System.Windows.Forms.CheckBox cbx_label_showOnPage2;
		private System.Windows.Forms.CheckBox cbx_label_showOnPage1;
		private System.Windows.Forms.CheckBox cbx_label_showOnPage12;
		private System.Windows.Forms.CheckBox cbx_label_showOnPage11;
		/// <summary>
		/// These ten check boxes have only generic numeric names. Their meaning comes from where
		/// they are placed and what their text says, not from their field names.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBox7;
		private System.Windows.Forms.CheckBox checkBox8;
		private System.Windows.Forms.CheckBox checkBox9;
		private System.Windows.Forms.CheckBox checkBox10;
		private System.Windows.Forms.CheckBox checkBox5;
		private System.Windows.Forms.CheckBox checkBox6;
		private System.Windows.Forms.CheckBox checkBox3;
		private System.Windows.Forms.CheckBox checkBox4;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.ToolStripMenuItem tsmi_static_hide;
		/// <summary>
		/// A PictureBox shows whatever Image is assigned to it, and shows nothing while Image is
		/// null.
		/// </summary>
		private System.Windows.Forms.PictureBox pb_noImage;
		private System.Windows.Forms.ToolStripMenuItem tsmi_addStaticRegion;
		private System.Windows.Forms.ContextMenuStrip cms_selectRegion_menu;
		private System.Windows.Forms.ToolStripMenuItem tsmi_selectRegion_copy;
		private System.Windows.Forms.ToolStripMenuItem tsmi_selectRegion_cut;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
		/// <summary>
		/// Its Checked state is separate from any state the insert/overwrite icon button shows, so
		/// the two agree only if code keeps them in step.
		/// </summary>
		private System.Windows.Forms.CheckBox cbx_overWrite;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
		private System.Windows.Forms.ToolStripMenuItem tsmi_paste;
		private System.Windows.Forms.ToolStripMenuItem tsmi_pasteInsert;
		private System.Windows.Forms.GroupBox gb_icons;
		private System.Windows.Forms.Button btn_icon_save;
		private System.Windows.Forms.Button btn_icon_load;
		private System.Windows.Forms.Button btn_icon_undo;
		private System.Windows.Forms.Button btn_icon_copy;
		private System.Windows.Forms.Button btn_icon_paste;
		private System.Windows.Forms.Button btn_icon_cut;
		private System.Windows.Forms.Button btn_showIcons;
		private System.Windows.Forms.Button btn_hide_icons;
		private System.Windows.Forms.Button btn_icon_deleteLine;
		private System.Windows.Forms.Button btn_icon_insertLine;
		/// <summary>
		/// A ToolTip component only shows tip text for controls that were given text through
		/// SetToolTip. Adding a new icon button does not give it a tooltip automatically.
		/// </summary>
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ToolStripMenuItem tsmi_selectRegion_marker;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
		private System.Windows.Forms.Button btn_icon_insertOverwrite;
		/// <summary>
		/// Images in an ImageList are chosen by index or key. A button bound to this list changes
		/// its picture when its ImageIndex or ImageKey changes, without loading a new image.
		/// </summary>
		private System.Windows.Forms.ImageList il_typeMode;
		/// <summary>
		/// The redo button stands alongside the undo button declared in the icon group above.
		/// </summary>
		private System.Windows.Forms.Button btn_icon_redo;
		private System.Windows.Forms.ToolStripMenuItem tsmi_static_imageChooser;


		/// <summary>
		/// Passes a message code and an unmanaged pointer through to send2DVR unchanged. When no
		/// instance is stored, the message is dropped and nothing tells the caller, so a skipped
		/// message cannot be told apart from a delivered one. Since only the pointer is passed on,
		/// the memory it points to must stay valid at least until the call returns.
		/// </summary>
		private void send2MSTDVR(int msgType, IntPtr data)
			{
			// The cast throws InvalidCastException if the stored instance is not a TELNEREXForm,
			// so only that form type should ever be stored there.
			if (iw_MSTinstance != null)
				{
				((TELNEREXForm)iw_MSTinstance).send2DVR(msgType,data);
				}
			}

		}
	}
