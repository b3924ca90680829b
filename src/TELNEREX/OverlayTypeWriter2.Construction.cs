/*
 * Builds and opens a typewriter-style editor window for one overlay. The window has a fixed set of
 * 59 text rows, and their visibility, font size and pixel scaling come from the overlay's width
 * and height. The constructor copies the options, stream config and overlay, then sizes the form
 * and places the clock, title, event and comment labels from character coordinates. It then loads
 * the saved overlay text into the rows and switches off live field data if any configured field
 * lies outside the grid. The Load handler copies channel titles and input/output open states from
 * the owning TELNEREXForm, restores the typing mode and icon bar from the options, clears the
 * loading flag and refreshes fields and static labels. ProcessCmdKey gives Tab and Escape their
 * own meaning while the title, label or setup editor is showing, using the shared grid size, pixel
 * scale, cursor, selection, paste and undo fields declared at the end.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using IronPython.Hosting;
using Microsoft.Scripting.Hosting;

namespace TELNEREX
{
    /// <summary>
    /// Summary description for OverlayTypeWriter2.
    /// </summary>
    public partial class OverlayTypeWriter2 : System.Windows.Forms.Form
    {
        #region MAIN: Constructors and Dispose()
        /// <summary>
        /// Nothing is ever assigned back through the ref parameters a_options and a_overlay; the
        /// constructor only stores what they hold into m_appOptions and m_overlay. When writeToOSD
        /// is false the editor opens in the edit-only mode set up below. The MST and NEXUS
        /// arguments are optional and may stay null.
        /// </summary>
        public OverlayTypeWriter2(ref dvrOptions a_options, int aOutputNumber, streamConfig aDataStreamConfig, ref overlay a_overlay, bool writeToOSD, PelnoVo.SyriTixHD.MSTinfo aMSTinfo = null, PelnoVo.NEXUS.nexusFields aNEXUSfields = null)
        {
            Int32 l_x, l_y, l_i;

            // The caller's output number is one-based and is stored zero-based so it can index
            // ix_outputs directly. For example, output 2 is stored as 1, which Load also uses to
            // relabel the setup box as OUT#2.
            ii_outputNumber = aOutputNumber - 1;
            ix_MSTinfo = aMSTinfo;
            ix_nexusFields = aNEXUSfields;

            m_appOptions = a_options;
            m_outputConfig = aDataStreamConfig;
            m_overlay = a_overlay;
            m_currentOverlayTextFilename = m_overlay.templatePath;
            // With no template path, the name is the current overlay file's with the extension
            // "ovl".
            if (m_currentOverlayTextFilename == "")
                m_currentOverlayTextFilename = System.IO.Path.ChangeExtension(m_overlay.currentFilename, "ovl");
            System.Drawing.Font a_font;
            // The font here only tests whether the typeface can be created. If the constructor
            // throws, a message box warns and construction carries on, and the same family is
            // created again below for each row and label.
            try
            {
                a_font = new System.Drawing.Font("Lucida Sans Typewriter", 11, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("ERROR: The Lucida Sans Typewriter Fonts have not been correctly installed. Please contact PelnoVo Support with reference 'OverlayTypeWriter2:MissingFonts'\n\nYou may continue at your own risk.");
            }

            // The designer-created controls exist only after InitializeComponent, so every
            // tooltip, text, font and location assignment below must come after this call.
            InitializeComponent();

            toolTip1.SetToolTip(this.btn_icon_copy, "Copy Selected REGION to ClipBoard");
            toolTip1.SetToolTip(this.btn_icon_cut, "Copy then Delete Selected REGION");
            toolTip1.SetToolTip(this.btn_icon_deleteLine, "Delete the currently selected LINE");
            toolTip1.SetToolTip(this.btn_icon_insertLine, "insert a blank LINE at the current cursor position");
            toolTip1.SetToolTip(this.btn_icon_load, "Load a new Overlay Configuration (including input parsing) from a file");
            toolTip1.SetToolTip(this.btn_icon_paste, "Paste the ClipBoard at the current cursor position");
            toolTip1.SetToolTip(this.btn_icon_save, "Save the current Overlay Configuration to a file");
            toolTip1.SetToolTip(this.btn_icon_undo, "Undo the last cut/paste action");

            toolTip1.SetToolTip(this.btn_load, "Load a new Overlay Configuration (including input parsing) from a file");
            toolTip1.SetToolTip(this.btn_save, "Save the current Overlay Configuration to a file");
            toolTip1.SetToolTip(this.btn_cls, "Clear Overlay Screen (fields, labels, and titles are kept)");
            toolTip1.SetToolTip(this.btn_refresh, "Force a refresh of the Overlay, or Send the offline overlay to the live overlay");
            toolTip1.SetToolTip(this.btn_page0, "Select the default Overlay Page (Page1)");
            toolTip1.SetToolTip(this.btn_page2, "Select alternate Overlay Page 2");
            toolTip1.SetToolTip(this.btn_page3, "Select alternate Overlay Page 3");
            toolTip1.SetToolTip(this.btn_page4, "Select alternate Overlay Page 4");
            toolTip1.SetToolTip(this.cbx_overWrite, "Select Overwrite typing. Test is over-written instead of inserted at the current cursor position. Note. This setting is persistant");
            toolTip1.SetToolTip(this.cbx_addDateTime, "Show the Built-In real-time clock on the overlay");
            toolTip1.SetToolTip(this.btn_show_setup, "Configure the overlay size, bult-in clock, and input/output parsing");
            toolTip1.SetToolTip(this.btn_fieldEdit, "Select which live parsed data fields are shown on this page");
            toolTip1.SetToolTip(this.btn_titleEdit, "Define titles that are shown differently depending upon the video source the overlay is displayed on");
            toolTip1.SetToolTip(this.btn_labelEdit, "Define text and image block labels that can be moved around the overlay independantly of written text");
            toolTip1.SetToolTip(this.cbx_label, "Enable/Disable displaying the per-channel titles");
            toolTip1.SetToolTip(this.btn_showIcons, "Display the editing icon bar.  Note. This setting is persistant");
            toolTip1.SetToolTip(this.btn_hide_icons, "Hide the editing icon bar.  Note. This setting is persistant");

            // The check box's normal back colour is kept so the yellow out-of-range warnings for
            // the clock and the title can be set back to it.
            ix_savedBackColor = cbx_addDateTime.BackColor;



            ix_overlayWidth = m_overlay.overlayWidth;
            ix_overlayHeight = m_overlay.overlayHeight;
            // The setup size list shows the current size as width x height, for example "64 x 19".
            ddlb_setup_overlaySize.Text = m_overlay.overlayWidth.ToString() + " x " + m_overlay.overlayHeight.ToString();

            // This only ticks the font-size menu items: 96 columns ticks medium, 150 or 152 ticks
            // small, and every other width, including 64 and 151, ticks default. The font size
            // actually applied is chosen further down from width ranges, not from this switch.
            switch (ix_overlayWidth)
            {
                case 64:
                case 151:
                default:
                    tsmi_font_default.Checked = true;
                    tsmi_font_medium.Checked = false;
                    tsmi_font_small.Checked = false;
                    break;
                case 96:
                    tsmi_font_default.Checked = false;
                    tsmi_font_medium.Checked = true;
                    tsmi_font_small.Checked = false;
                    break;
                case 150:
                case 152:
                    tsmi_font_default.Checked = false;
                    tsmi_font_medium.Checked = false;
                    tsmi_font_small.Checked = true;
                    break;
            }

            // Remove(width) keeps only the first width characters of the digit ruler, so a
            // 64-column overlay shows 1234567890 repeated up to column 64. A width longer than the
            // ruler string would make Remove throw.
            label_X.Text = "12345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890".Remove(ix_overlayWidth);

            //
            // When the OverlayWriter is opened with "writeToOSD" False, it is treated like as being in "EDIT SAVED OVERLAY" mode, this disables "Write to OSD"
            // and replaces the title with a fixed string.
            //
            if (!writeToOSD)
            {
                ib_writeToOSD = false;
                this.Text = "OverlayWriter : EDIT SAVED OVERLAY";
                cbx_enable.Visible = false;
                btn_load.Visible = false;
                btn_save.Visible = false;
                btn_refresh.Visible = false;
                cbx_setup_live.Checked = false;
                st_live.Visible = false;
            }
            else
            {
                cbx_setup_live.Checked = true;
                st_live.Visible = true;
            }
            // is_title is read after the edit-mode choice, so it holds the fixed EDIT SAVED
            // OVERLAY caption when writeToOSD is false and the designer caption otherwise.
            is_title = this.Text;

            sle_panelFocus.KeyStroke += new PelnoVoGUI.KeyStrokeHandler(sle_panelFocus_KeyStroke);

            //
            // Set visible size
            //
            m_nLines = ix_overlayHeight;

            //
            // Build arrays of rich text objects
            //
            m_line = new System.Windows.Forms.Label[60];
            // Both arrays have 60 slots, but only indices 0 to 58 are assigned below, and every
            // loop in this constructor stops at 59, so slot 59 stays null. m_labels[i] is
            // positioned and shown or hidden together with text row m_line[i].
            m_labels = new System.Windows.Forms.Label[60];

            m_line[0] = label0;
            m_line[1] = label1;
            m_line[2] = label2;
            m_line[3] = label3;
            m_line[4] = label4;
            m_line[5] = label5;
            m_line[6] = label6;
            m_line[7] = label7;
            m_line[8] = label8;
            m_line[9] = label9;
            m_line[10] = label10;
            m_line[11] = label11;
            m_line[12] = label12;
            m_line[13] = label13;
            m_line[14] = label14;
            m_line[15] = label15;
            m_line[16] = label16;
            m_line[17] = label17;
            m_line[18] = label18;
            m_line[19] = label19;
            m_line[20] = label20;
            m_line[21] = label21;
            m_line[22] = label22;
            m_line[23] = label23;
            m_line[24] = label24;
            m_line[25] = label25;
            m_line[26] = label26;
            m_line[27] = label27;
            m_line[28] = label28;
            m_line[29] = label29;
            m_line[30] = label30;
            m_line[31] = label31;
            m_line[32] = label32;
            m_line[33] = label33;
            m_line[34] = label34;
            m_line[35] = label35;
            m_line[36] = label36;
            m_line[37] = label37;
            m_line[38] = label38;
            m_line[39] = label39;
            m_line[40] = label40;
            m_line[41] = label41;
            m_line[42] = label42;
            m_line[43] = label43;
            m_line[44] = label44;
            m_line[45] = label45;
            m_line[46] = label46;
            m_line[47] = label47;
            m_line[48] = label48;
            m_line[49] = label49;
            m_line[50] = label50;
            m_line[51] = label51;
            m_line[52] = label52;
            m_line[53] = label53;
            m_line[54] = label54;
            m_line[55] = label55;
            m_line[56] = label56;
            m_line[57] = label57;
            m_line[58] = label58;



            m_labels[0] = vl1;
            m_labels[1] = vl2;
            m_labels[2] = vl3;
            m_labels[3] = vl4;
            m_labels[4] = vl5;
            m_labels[5] = vl6;
            m_labels[6] = vl7;
            m_labels[7] = vl8;
            m_labels[8] = vl9;
            m_labels[9] = vl10;
            m_labels[10] = vl11;
            m_labels[11] = vl12;
            m_labels[12] = vl13;
            m_labels[13] = vl14;
            m_labels[14] = vl15;
            m_labels[15] = vl16;
            m_labels[16] = vl17;
            m_labels[17] = vl18;
            m_labels[18] = vl19;
            m_labels[19] = vl20;
            m_labels[20] = vl21;
            m_labels[21] = vl22;
            m_labels[22] = vl23;
            m_labels[23] = vl24;
            m_labels[24] = vl25;
            m_labels[25] = vl26;
            m_labels[26] = vl27;
            m_labels[27] = vl28;
            m_labels[28] = vl29;
            m_labels[29] = vl30;
            m_labels[30] = vl31;
            m_labels[31] = vl32;
            m_labels[32] = vl33;
            m_labels[33] = vl34;
            m_labels[34] = vl35;
            m_labels[35] = vl36;
            m_labels[36] = vl37;
            m_labels[37] = vl38;
            m_labels[38] = vl39;
            m_labels[39] = vl40;
            m_labels[40] = vl41;
            m_labels[41] = vl42;
            m_labels[42] = vl43;
            m_labels[43] = vl44;
            m_labels[44] = vl45;
            m_labels[45] = vl46;
            m_labels[46] = vl47;
            m_labels[47] = vl48;
            m_labels[48] = vl49;
            m_labels[49] = vl50;
            m_labels[50] = vl51;
            m_labels[51] = vl52;
            m_labels[52] = vl53;
            m_labels[53] = vl54;
            m_labels[54] = vl55;
            m_labels[55] = vl56;
            m_labels[56] = vl57;
            m_labels[57] = vl58;
            m_labels[58] = vl59;

            // ix_fields gets one slot per serial field index, the same C_OP_TEXT_UNDO count that
            // the field range check near the end loops over. ix_staticLabels gets 13 slots.
            ix_fields = new Label[C_OP_TEXT_UNDO];
            ix_staticLabels = new Label[13];

            // Point size steps down as the grid widens: under 66 columns gives 11, 66 to 104 gives
            // 9, and 105 or more gives 6. For example, 64 columns gives 11, 96 gives 9 and 150
            // gives 6.
            if (ix_overlayWidth < 66) m_fontSize = 11;
            else if (ix_overlayWidth < 105) m_fontSize = 9;
            else m_fontSize = 6;
            // The ruler gets the new font before lineY is read from its height below, so any
            // height change caused by the new font is included in the row pitch.
            label_X.Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

            // lineY is the pixel pitch between rows, the ruler height plus 3. labelY and fieldY
            // are the designer positions of the first row, and row i lands at base + lineY * i.
            // For example, with lineY 20, row 3 sits 60 pixels below row 0.
            Int32 lineY = label_X.Height + 3;
            Int32 labelY = m_labels[0].Location.Y;
            Int32 fieldY = m_line[0].Location.Y;
            for (l_i = 0; l_i < 59; l_i++)
            {
                m_labels[l_i].Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                m_labels[l_i].Location = new System.Drawing.Point(m_labels[l_i].Location.X, labelY + lineY * l_i);
                m_line[l_i].Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                m_line[l_i].Location = new System.Drawing.Point(m_line[l_i].Location.X, fieldY + lineY * l_i);
            }
            st_time.Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            st_time2.Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            st_label.Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            st_event.Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            st_comment.Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));


            // Set Lines text to be typed
            for (l_i = 0; l_i < 59; l_i++)
            {
                // Rows inside the overlay height are filled with exactly one space per column, so
                // every row starts blank at full width. Rows past the height are hidden along with
                // their paired m_labels control. With a height of 19, rows 0 to 18 are shown and
                // 19 to 58 are hidden.
                if (l_i < m_nLines)
                {
                    m_line[l_i].Text = new string(' ', ix_overlayWidth);
                    m_line[l_i].Visible = true;
                    m_labels[l_i].Visible = true;
                }
                else
                {
                    m_line[l_i].Visible = false;
                    m_labels[l_i].Visible = false;
                }
            }

            // These four values turn character coordinates into panel pixels: x = offsetX + column
            // * ScaleX and y = offsetY + row * ScaleY. ScaleX is the row label's inner width
            // divided by the column count, and the 1.0 factor keeps the division fractional. For
            // example, a 600-pixel label with 3-pixel margins and 64 columns gives 594 / 64, about
            // 9.28 pixels per column.
            ix_offsetY = 3;
            ix_ScaleY = lineY;
            ix_offsetX = label0.Margin.Left;
            ix_ScaleX = (1.0 * label0.Width - label0.Margin.Left - label0.Margin.Right) / ix_overlayWidth;

            panel_overlay.Width = label0.Width;
            // Panel height is the row count times the pitch plus 6 pixels, so 19 rows at 20 pixels
            // give 386. The form adds fixed borders of 202 pixels across and 70 down around the
            // panel and is held to at least 550 pixels high, so that example form is 550 high.
            panel_overlay.Height = ix_overlayHeight * lineY + 6;
            this.Width = 202 + panel_overlay.Width;
            this.Height = 70 + panel_overlay.Height;
            if (this.Height < 550) this.Height = 550;

            formReset();



            // display 'date/time' label & event/comment labels... as set when overlay's connection instance was created
            string l_datetimeFormat = m_overlay.datetimeUseSTD ? "dd/MM/yyyy HH:mm:ss" : m_overlay.datetimeFormat;
            // The clock check box turns yellow when the clock text would not fit the grid. Its row
            // must be below the height, and its column plus the format length must be under the
            // width, with the column taken as the start whatever the alignment. With 64 columns,
            // column 50 and the 19-character standard format gives 69, which is flagged. Because
            // the test is strict, text ending exactly on the last column is flagged too.
            if (m_overlay.datetimeY < ix_overlayHeight && m_overlay.datetimeX + l_datetimeFormat.Length < ix_overlayWidth)
                cbx_addDateTime.BackColor = ix_savedBackColor;
            else
                cbx_addDateTime.BackColor = System.Drawing.Color.Yellow;
            l_y = (Int32)ix_offsetY + (Int32)(m_overlay.datetimeY * ix_ScaleY);
            // Alignment moves the pixel X back by the text length times 0 for LEFT, a full column
            // width for RIGHT and half a column for any other value. So the stored column is the
            // text's left edge, right edge or centre. For example, RIGHT at column 40 with length
            // 19 and ScaleX 9 gives 360 - 171 = 189 pixels past offsetX, and the cast truncates
            // any fraction.
            l_x = (Int32)ix_offsetX + (Int32)(m_overlay.datetimeX * ix_ScaleX
                - l_datetimeFormat.Length * (m_overlay.datetimeAlign == "LEFT" ? 0 : m_overlay.datetimeAlign == "RIGHT" ? ix_ScaleX : ix_ScaleX / 2));
            st_time.Location = new System.Drawing.Point(l_x, l_y);

            // The per-channel title gets the same fit test and yellow warning, using the length of
            // labelText in place of the clock format.
            if (m_overlay.labelY < ix_overlayHeight && m_overlay.labelX + m_overlay.labelText.Length < ix_overlayWidth)
                cbx_label.BackColor = ix_savedBackColor;
            else
                cbx_label.BackColor = System.Drawing.Color.Yellow;
            l_y = (Int32)ix_offsetY + (Int32)(m_overlay.labelY * ix_ScaleY);
            l_x = (Int32)ix_offsetX + (Int32)(m_overlay.labelX * ix_ScaleX
                - m_overlay.labelText.Length * (m_overlay.labelAlign == "LEFT" ? 0 : m_overlay.labelAlign == "RIGHT" ? ix_ScaleX : ix_ScaleX / 2));
            st_label.Location = new System.Drawing.Point(l_x, l_y);


            //
            // position the event & comment labels
            //
            l_y = (Int32)ix_offsetY + (Int32)(m_overlay.eventY * ix_ScaleY);
            // Event and comment labels use the same alignment arithmetic as the clock but get no
            // fit test and no warning colour.
            l_x = (Int32)ix_offsetX + (Int32)(m_overlay.eventX * ix_ScaleX
                - m_overlay.eventText.Length * (m_overlay.eventAlign == "LEFT" ? 0 : m_overlay.eventAlign == "RIGHT" ? ix_ScaleX : ix_ScaleX / 2));
            st_event.Location = new System.Drawing.Point(l_x, l_y);

            l_y = (Int32)ix_offsetY + (Int32)(m_overlay.commentY * ix_ScaleY);
            l_x = (Int32)ix_offsetX + (Int32)(m_overlay.commentX * ix_ScaleX
                - m_overlay.commentText.Length * (m_overlay.commentAlign == "LEFT" ? 0 : m_overlay.commentAlign == "RIGHT" ? ix_ScaleX : ix_ScaleX / 2));
            st_comment.Location = new System.Drawing.Point(l_x, l_y);

            //
            // Load Overlay
            //
            sle_overlayLabel.Text = "*PER-CHANNEL TITLE*";
            // When a template path is set, this assigns the same name chosen at the top of the
            // constructor; without one, the derived .ovl name from there stays in place.
            if (m_overlay.templatePath != "")
                m_currentOverlayTextFilename = m_overlay.templatePath;
            // The page saved with the overlay becomes the page that is loaded and edited.
            m_overlayPage = m_overlay.currentOverlayPage;



            //
            // read the overlay from the saved  dvrOSD_xxxxx.ovl   file
            //
            m_overlay.loadOverlayText(m_currentOverlayTextFilename, m_overlayPage, m_line, m_nLines, ix_overlayWidth, ix_overlayHeight, true);
            if (m_overlay.isOverlayOpen())
                cf_setTitle("");
            else
                cf_setTitle("");

            //
            // Check Serial Data Fields, switch off live field data if any fields are not shown on the chosen overlay page
            //
            bool l_warning = false;
            // This scans every serial field index below C_OP_TEXT_UNDO, skipping any whose source
            // is "None" or empty. A field is out of range when its row is at or past the height,
            // or its column plus text length reaches the width, such as row 20 on a 19-row grid.
            // The first such field ends the scan, and live field data is then switched off in both
            // the setup check box and the menu item.
            for (l_i = 0; l_i < C_OP_TEXT_UNDO; l_i++)
            {
                String l_srcField = m_outputConfig.getSrcField(l_i);
                if (l_srcField == "None" || l_srcField == "")
                    continue;
                l_x = m_overlay.serialField_GetX(l_i);
                l_y = m_overlay.serialField_GetY(l_i);
                String l_text = m_overlay.serialField_GetText(l_i);
                if (l_y >= ix_overlayHeight || l_x + l_text.Length >= ix_overlayWidth)
                {
                    l_warning = true;
                    break;
                }
            }
            if (l_warning)
            {
                cbx_showFieldData.Checked = false;
                tsmi_field_live.Checked = false;
            }

            // As label is not positioned yet... temporarily remove to fix positional issues
            if (!m_overlay.labelEnable)
            {
                st_label.Visible = false;
            }

            // Fixup Auto-Clear time out
            cbx_autoClear.Checked = m_overlay.autoclearEnable;
            sle_autoClearTimeout.Text = m_overlay.autoclearTimeOut.ToString();

            // The form stays topmost from here until the end of Load, where TopMost is set back to
            // false.
            TopMost = true;
        }

        /// <summary>
        /// Copies the per-channel titles and the input and output open states from the owning TELNEREX
        /// form, then restores the typing mode and icon bar settings saved in the options.
        /// </summary>
        private void OverlayTypeWriter2_Load(object sender, EventArgs e)
        {
            // ii_outputNumber is zero-based here, so 1 means the second output. For any other
            // value the designer text of the setup box stays.
            if (ii_outputNumber == 1)
            {
                this.cb_setup_out.Text = "OUT#2";
            }
            // iw_MSTinstance is cast to TELNEREXForm without a type check, so when set it must be
            // that form; when it is null, titles and open states keep their designer values. The
            // twelve titles come from eight m_sdN_label and four m_hdN_label fields, and any title
            // containing N/A is greyed.
            if (this.iw_MSTinstance != null)
            {
                this.st_title_01.Text = ((TELNEREXForm)this.iw_MSTinstance).m_sd1_label;
                this.st_title_02.Text = ((TELNEREXForm)this.iw_MSTinstance).m_sd2_label;
                this.st_title_03.Text = ((TELNEREXForm)this.iw_MSTinstance).m_sd3_label;
                this.st_title_04.Text = ((TELNEREXForm)this.iw_MSTinstance).m_sd4_label;
                this.st_title_05.Text = ((TELNEREXForm)this.iw_MSTinstance).m_sd5_label;
                this.st_title_06.Text = ((TELNEREXForm)this.iw_MSTinstance).m_sd6_label;
                this.st_title_07.Text = ((TELNEREXForm)this.iw_MSTinstance).m_sd7_label;
                this.st_title_08.Text = ((TELNEREXForm)this.iw_MSTinstance).m_sd8_label;
                this.st_title_09.Text = ((TELNEREXForm)this.iw_MSTinstance).m_hd1_label;
                this.st_title_10.Text = ((TELNEREXForm)this.iw_MSTinstance).m_hd2_label;
                this.st_title_11.Text = ((TELNEREXForm)this.iw_MSTinstance).m_hd3_label;
                this.st_title_12.Text = ((TELNEREXForm)this.iw_MSTinstance).m_hd4_label;
                if (this.st_title_01.Text.Contains("N/A")) this.st_title_01.BackColor = System.Drawing.Color.LightGray;
                if (this.st_title_02.Text.Contains("N/A")) this.st_title_02.BackColor = System.Drawing.Color.LightGray;
                if (this.st_title_03.Text.Contains("N/A")) this.st_title_03.BackColor = System.Drawing.Color.LightGray;
                if (this.st_title_04.Text.Contains("N/A")) this.st_title_04.BackColor = System.Drawing.Color.LightGray;
                if (this.st_title_05.Text.Contains("N/A")) this.st_title_05.BackColor = System.Drawing.Color.LightGray;
                if (this.st_title_06.Text.Contains("N/A")) this.st_title_06.BackColor = System.Drawing.Color.LightGray;
                if (this.st_title_07.Text.Contains("N/A")) this.st_title_07.BackColor = System.Drawing.Color.LightGray;
                if (this.st_title_08.Text.Contains("N/A")) this.st_title_08.BackColor = System.Drawing.Color.LightGray;
                if (this.st_title_09.Text.Contains("N/A")) this.st_title_09.BackColor = System.Drawing.Color.LightGray;
                if (this.st_title_10.Text.Contains("N/A")) this.st_title_10.BackColor = System.Drawing.Color.LightGray;
                if (this.st_title_11.Text.Contains("N/A")) this.st_title_11.BackColor = System.Drawing.Color.LightGray;
                if (this.st_title_12.Text.Contains("N/A")) this.st_title_12.BackColor = System.Drawing.Color.LightGray;
            }
            if (this.iw_MSTinstance != null)
            {
                // Each input check box and its menu item are only ever ticked here, never cleared,
                // and only for a non-null input that reports isOpen. ix_inputs must therefore have
                // at least four entries, and the output check picks its entry with the zero-based
                // ii_outputNumber.
                if (((TELNEREXForm)this.iw_MSTinstance).ix_inputs[0] != null)
                {
                    if (((TELNEREXForm)this.iw_MSTinstance).ix_inputs[0].isOpen)
                    {
                        this.cbx_in1enable.Checked = true;
                        this.tsmi_input_in1enable.Checked = true;
                    }
                }
                if (((TELNEREXForm)this.iw_MSTinstance).ix_inputs[1] != null)
                {
                    if (((TELNEREXForm)this.iw_MSTinstance).ix_inputs[1].isOpen)
                    {
                        this.cbx_in2enable.Checked = true;
                        this.tsmi_input_in2enable.Checked = true;
                    }
                }
                if (((TELNEREXForm)this.iw_MSTinstance).ix_inputs[2] != null)
                {
                    if (((TELNEREXForm)this.iw_MSTinstance).ix_inputs[2].isOpen)
                    {
                        this.cbx_in3enable.Checked = true;
                        this.tsmi_input_in3enable.Checked = true;
                    }
                }
                if (((TELNEREXForm)this.iw_MSTinstance).ix_inputs[3] != null)
                {
                    if (((TELNEREXForm)this.iw_MSTinstance).ix_inputs[3].isOpen)
                    {
                        this.cbx_in4enable.Checked = true;
                        this.tsmi_input_in4enable.Checked = true;
                    }
                }
                if (((TELNEREXForm)this.iw_MSTinstance).ix_outputs[ii_outputNumber] != null)
                {
                    if (((TELNEREXForm)this.iw_MSTinstance).ix_outputs[ii_outputNumber].isOpen)
                    {
                        this.cbx_out1enable.Checked = true;
                        this.tsmi_output_enable.Checked = true;
                    }
                }
            }


            // Fixup for the case the overlay gets "closed"
            if (!m_overlay.overlayEnable)
            {
                // Opening the editor always leaves overlayEnable true, whatever state it was in
                // before.
                m_overlay.overlayEnable = true;
            }

            // Only the exact string "insert" selects insert mode; any other saved value, including
            // empty, gives overwrite. Image 0 of il_typeMode is the insert icon and image 1 the
            // overwrite icon, and the LIVE caption gains *INS* only in insert mode.
            if (m_appOptions.lastTypewriterMode == "insert")
            {
                ib_insertMode = true;
                cbx_overWrite.Checked = false;
                this.btn_icon_insertOverwrite.BackgroundImage = this.il_typeMode.Images[0];
                toolTip1.SetToolTip(this.btn_icon_insertOverwrite, "INSERT TEXT MODE - Press to Select OverWrite Text Typing Mode");
                st_live.Text = "LIVE *INS*";
            }
            else
            {
                ib_insertMode = false;
                cbx_overWrite.Checked = true;
                this.btn_icon_insertOverwrite.BackgroundImage = this.il_typeMode.Images[1];
                toolTip1.SetToolTip(this.btn_icon_insertOverwrite, "OVERWRITE TEXT MODE - Press to Select Insert Text Typing Mode");
                st_live.Text = "LIVE";
            }

            // With the icon bar shown, the form is 49 pixels wider than the size set in the
            // constructor. Both branches reapply the 70-pixel height border and the 550-pixel
            // minimum.
            if (m_appOptions.lastTypewriterIcons)
            {
                this.btn_showIcons.Visible = false;
                gb_icons.Visible = true;
                this.Width = 202 + this.panel_overlay.Width + 49;
                this.Height = 70 + panel_overlay.Height;
                if (this.Height < 550) this.Height = 550;
            }
            else
            {
                this.btn_showIcons.Visible = true;
                gb_icons.Visible = false;
                this.Width = 202 + panel_overlay.Width;
                this.Height = 70 + panel_overlay.Height;
                if (this.Height < 550) this.Height = 550;
            }

            // The flag is cleared before the two refresh calls, so from here on anything that
            // tests ib_formLoading sees the form as loaded.
            ib_formLoading = false;

            OverlayRefreshFields();
            OverlayRefreshStaticLabels(false, 0);

            TopMost = false;
        }
        #endregion


        #region Event processing
        /////////////////////////////////////
        /// 
        /// Event processing
        /// 
        /////////////////////////////////////

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only one editor panel is handled, checked in the order titles, labels, setup, so if
            // several flags are true the first one wins. While a panel is showing, Tab moves focus
            // through its controls in a fixed ring and Escape runs its close handler, and both
            // return true so the default tab order is not applied. Shift+Tab does not equal
            // Keys.Tab, so it and every other key fall through to the base class.
            if (ib_titlesShowing)
            {
                if (keyData == Keys.Tab)
                {
                    // Tab moves through channel title boxes 1 to 12 and wraps from 12 back to 1;
                    // if focus is on any other control it goes to box 1.
                    if (this.sle_title_ch1.Focused) sle_title_ch2.Focus();
                    else if (this.sle_title_ch2.Focused) sle_title_ch3.Focus();
                    else if (this.sle_title_ch3.Focused) sle_title_ch4.Focus();
                    else if (this.sle_title_ch4.Focused) sle_title_ch5.Focus();
                    else if (this.sle_title_ch5.Focused) sle_title_ch6.Focus();
                    else if (this.sle_title_ch6.Focused) sle_title_ch7.Focus();
                    else if (this.sle_title_ch7.Focused) sle_title_ch8.Focus();
                    else if (this.sle_title_ch8.Focused) sle_title_ch9.Focus();
                    else if (this.sle_title_ch9.Focused) sle_title_ch10.Focus();
                    else if (this.sle_title_ch10.Focused) sle_title_ch11.Focus();
                    else if (this.sle_title_ch11.Focused) sle_title_ch12.Focus();
                    else if (this.sle_title_ch12.Focused) sle_title_ch1.Focus();
                    else sle_title_ch1.Focus();
                    return (true);
                }
                else if (keyData == Keys.Escape)
                {
                    // Escape calls the close handler directly, with the close button as sender,
                    // just as a click would.
                    btn_tedit_close_Click(btn_tedit_close, new EventArgs());
                    return (true);
                }
            }
            else if (ib_labelsShowing)
            {
                if (keyData == Keys.Tab)
                {
                    // The twelve label boxes use the same ring: 1 to 12, back to 1, and to box 1
                    // when focus is elsewhere.
                    if (this.sle_label_1.Focused) sle_label_2.Focus();
                    else if (this.sle_label_2.Focused) sle_label_3.Focus();
                    else if (this.sle_label_3.Focused) sle_label_4.Focus();
                    else if (this.sle_label_4.Focused) sle_label_5.Focus();
                    else if (this.sle_label_5.Focused) sle_label_6.Focus();
                    else if (this.sle_label_6.Focused) sle_label_7.Focus();
                    else if (this.sle_label_7.Focused) sle_label_8.Focus();
                    else if (this.sle_label_8.Focused) sle_label_9.Focus();
                    else if (this.sle_label_9.Focused) sle_label_10.Focus();
                    else if (this.sle_label_10.Focused) sle_label_11.Focus();
                    else if (this.sle_label_11.Focused) sle_label_12.Focus();
                    else if (this.sle_label_12.Focused) sle_label_1.Focus();
                    else sle_label_1.Focus();
                    return (true);
                }
                else if (keyData == Keys.Escape)
                {
                    btn_ledit_close_Click(btn_ledit_close, new EventArgs());
                    return (true);
                }
            }
            else if (ib_setupShowing)
            {
                if (keyData == Keys.Tab)
                {
                    // The setup ring runs from the size list through the clock choices, clock
                    // formats, event, comment, auto-clear, inputs, output, field data, apply and
                    // close, then back to the size list. A disabled clock format box is skipped:
                    // from the split option or the first reset button, focus jumps to the event
                    // check box instead.
                    if (this.ddlb_setup_overlaySize.Focused) rb_setup_RTCoff.Focus();
                    else if (this.rb_setup_RTCoff.Focused) rb_setup_RTCsingle.Focus();
                    else if (this.rb_setup_RTCsingle.Focused) rb_setup_RTCsplit.Focus();
                    else if (this.rb_setup_RTCsplit.Focused)
                    {
                        if (this.sle_setup_clock1format.Enabled)
                            sle_setup_clock1format.Focus();
                        else
                            this.cbx_addEvent.Focus();
                    }
                    else if (this.sle_setup_clock1format.Focused) btn_setup_resetClk1.Focus();
                    else if (this.btn_setup_resetClk1.Focused)
                    {
                        if (this.sle_setup_clock2format.Enabled)
                            sle_setup_clock2format.Focus();
                        else
                            this.cbx_addEvent.Focus();
                    }
                    else if (this.sle_setup_clock2format.Focused) btn_setup_resetClk2.Focus();
                    else if (this.btn_setup_resetClk2.Focused) cbx_addEvent.Focus();
                    else if (this.cbx_addEvent.Focused) cbx_addComment.Focus();
                    else if (this.cbx_addComment.Focused) cbx_autoClear.Focus();
                    else if (this.cbx_autoClear.Focused) sle_autoClearTimeout.Focus();
                    else if (this.sle_autoClearTimeout.Focused) btn_setup_ShowEventFields.Focus();
                    else if (this.btn_setup_ShowEventFields.Focused) cb_setup_in1.Focus();
                    else if (this.cb_setup_in1.Focused) cbx_in1enable.Focus();
                    else if (this.cbx_in1enable.Focused) cb_setup_in2.Focus();
                    else if (this.cb_setup_in2.Focused) cbx_in2enable.Focus();
                    else if (this.cbx_in2enable.Focused) cb_setup_in3.Focus();
                    else if (this.cb_setup_in3.Focused) cbx_in3enable.Focus();
                    else if (this.cbx_in3enable.Focused) cb_setup_in4.Focus();
                    else if (this.cb_setup_in4.Focused) cbx_in4enable.Focus();
                    else if (this.cbx_in4enable.Focused) cb_setup_out.Focus();
                    else if (this.cb_setup_out.Focused) cbx_out1enable.Focus();
                    else if (this.cbx_out1enable.Focused) cbx_showFieldData.Focus();
                    else if (this.cbx_showFieldData.Focused) btn_setup_apply.Focus();
                    else if (this.btn_setup_apply.Focused) btn_setup_close.Focus();
                    else if (this.btn_setup_close.Focused) ddlb_setup_overlaySize.Focus();
                    else ddlb_setup_overlaySize.Focus();
                    return (true);
                }
                else if (keyData == Keys.Escape)
                {
                    btn_setup_close_Click(btn_setup_close, new EventArgs());
                    return (true);
                }
            }
            // Call the base class
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
    }

    #region Class Definition


    //
    //
    //    Class Definition
    //
    //
    public partial class OverlayTypeWriter2 : System.Windows.Forms.Form
    {
        #region Fields
        /// <summary>
        /// ib_formLoading starts true and is cleared near the end of Load, just before the refresh
        /// calls.
        /// </summary>
        private Boolean ib_formLoading = true;
        private Boolean ib_closing = false;
        private Boolean ib_setupDirty = false;
        private String is_title = "";
        private Boolean ib_ignorePage0 = true;      // FALSE == page 1 IS visible.  TRUE = page 1 IS NOT visible
        /// <summary>
        /// The default 1 is replaced in the constructor by the zero-based output index.
        /// </summary>
        private Int32 ii_outputNumber = 1;

        /// <summary>
        /// ProcessCmdKey reads these flags in the order titles, labels, setup, and only the first
        /// true one decides the key handling.
        /// </summary>
        private bool ib_titlesShowing = false;
        private bool ib_labelsShowing = false;
        private bool ib_fieldsShowing = false;
        private bool ib_setupShowing = false;
        private bool ib_inPlaceEditActive = false;
        private bool ib_refreshAfterLoad = false;
        private PictureBox ix_staticLogo10 = null;
        private PictureBox ix_staticLogo11 = null;
        /// <summary>
        /// The default 9 is replaced in the constructor by 11, 9 or 6, chosen from the overlay
        /// width.
        /// </summary>
        private float m_fontSize = 9;
        private float m_fontSizeLogo = 6;
        private Int32 m_overlayPage = 0;

        private Int32 ix_SetupSelectedWidth = 52;
        private Int32 ix_SetupSelectedHeight = 19;

        private Boolean ib_writeToOSD = true;

        // Text manipulation
        private Int32 ix_overlayWidth = 52;
        /// <summary>
        /// These defaults are replaced from the overlay in the constructor, and the values then
        /// decide row visibility, font size, ScaleX and every range check.
        /// </summary>
        private Int32 ix_overlayHeight = 19;

        /// <summary>
        /// These hold the pixel origin and per-character step that turn a column and row into panel
        /// coordinates. All four are set in the constructor, and ScaleX stays fractional because it
        /// is a Double.
        /// </summary>
        private Double ix_offsetX = 0;
        private Double ix_offsetY = 0;
        private Double ix_ScaleX = 0;
        private Double ix_ScaleY = 0;

        /// <summary>
        /// The cursor position is held in character columns and rows, not in pixels.
        /// </summary>
        private Int32 ii_cursorX = 0;
        private Int32 ii_cursorY = 0;
        private Char ic_savedCharacter = '\0';

        private Boolean ib_selectRect_bgMouseDown = false;
        private Int32 ii_cursorX_selectStart = 0;
        private Int32 ii_cursorY_selectStart = 0;
        private Int32 ii_cursorX_selectEnd = 0;
        private Int32 ii_cursorY_selectEnd = 0;
        private TransparentPanel ix_selectRect = null;
        private Int32 ii_selectRect_MouseCursorX = 0;
        private Int32 ii_selectRect_MouseCursorY = 0;
        private Boolean ib_selectRect_RegionMouseDown = false;

        // Insert/Overwite mode
        private Boolean ib_insertMode = false;

        // Save/Paste
        private Int32 ii_savedStringX = 0;
        private Int32 ii_savedStringY = 0;
        private Int32 ii_savedStringNoLines = 0;
        private Int32 ii_saveStringWidth = 0;
        private Int32 ii_saveStringOperation = -1;
        private Int32 ii_savedStringTargetX = 0;
        private Int32 ii_savedStringTargetY = 0;
        private String is_savedString = "";
        private String is_pasteSavedOverwrittenString = "";

        // Undo/Redo
        private Int32 ii_savedTextX = 0;
        private Int32 ii_savedTextY = 0;
        private Int32 ii_savedTextLength = 0;
        /// <summary>
        /// Each undo buffer is a fixed 128-character array, so a saved span longer than 128
        /// characters cannot be held in it.
        /// </summary>
        private Char[] is_newTextString = new Char[128];
        private Char[] is_savedTextString = new Char[128];

        // Highlight Box
        private bool ib_highlight_show = false;
        private Int32 ii_highlight_countdown = 15;
        private Int32 ii_highlight_countdownDefault = 15;
        private TransparentPanel ix_highlight = null;
        private Int32 ix_mouse_x = 0;
        private Int32 ix_mouse_y = 0;
        private String ix_mouseObject = "";

        /// <summary>
        /// The handle stays IntPtr.Zero, the null window handle, until a caller assigns it.
        /// </summary>
        public IntPtr ix_DVR_hWnd = IntPtr.Zero;
        /// <summary>
        /// This must be set before the form loads for Load to copy titles and open states. Load
        /// casts it to TELNEREXForm, so any other type would throw an InvalidCastException there.
        /// </summary>
        public object iw_MSTinstance = null;
        /// <summary>
        /// Both come from optional constructor arguments and may stay null.
        /// </summary>
        private PelnoVo.SyriTixHD.MSTinfo ix_MSTinfo = null;
        private PelnoVo.NEXUS.nexusFields ix_nexusFields = null;


        #region COMPONENTS BLOCK
        private System.ComponentModel.IContainer components = null;
        #endregion
        #endregion

    }
    #endregion
}
