/*
 * Runs the overlay editor form's page switching, keyboard routing, option check boxes, field
 * placement checks and close handling, all against the shared m_overlay object. Keys typed on the
 * hidden sle_panelFocus control are logged to sle_info and turned into codes for
 * cf_backgroundKeyPress, while function keys select pages, open setup or go to send2MSTDVR. Check
 * box handlers write enable flags into m_overlay, keep the preview labels and menu ticks in step,
 * and offer to pull fields lying outside ix_overlayWidth by ix_overlayHeight back inside. Several
 * handlers test ib_formLoading so that filling controls during load does not write back, and
 * setting a check box's Checked from code fires its own handler again.
 */
using System;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Concurrent;

namespace TELNEREX
{
    public partial class OverlayTypeWriter2 : Form
    {
        // set up the active page of the overlay's memory, and screen
        private void cf_selectPage(int a_pageNumber, bool bForce)
        {
            int iPage = a_pageNumber;

            // cf_restoreCharacter runs before the page changes, so it acts while the page being
            // left is still the selected one.
            cf_restoreCharacter();

            // With ib_ignorePage0 set, a request for page 1 is sent to page 0 instead; every other
            // page number passes through unchanged, and the mapped number is the one stored and
            // shown.
            if (ib_ignorePage0 && iPage == 1)
            {
                iPage = 0;
            }

            // While the form is loading, both trailing flags are forced true; afterwards the force
            // argument is true whenever ib_writeToOSD is set and otherwise follows bForce, and the
            // last flag is false.
            if (ib_formLoading)
                m_overlay.SelectOverlayTextPage(iPage, m_line, m_nLines, ix_overlayWidth, ix_overlayHeight, true, true);
            else
            {
                m_overlay.SelectOverlayTextPage(iPage, m_line, m_nLines, ix_overlayWidth, ix_overlayHeight, (ib_writeToOSD ? true : bForce), false);
            }

            // m_overlayPage must be set before cf_setTitle, because cf_setTitle reads it to decide
            // which page button to highlight.
            m_overlayPage = iPage;

            cf_setTitle();
            // After the switch, the menu, field labels and static labels are rebuilt for the new
            // page, and the overlay is then refreshed once.
            updateStaticMenu();
            OverlayRefreshFields();
            OverlayRefreshStaticLabels(false);
            m_overlay.refresh();
        }

        // This control gets focus when the mouse enters/exits the overlay Panel, isn't visible
        private void sle_panelFocus_KeyPress(object sender, KeyPressEventArgs e)
        {
            // e.KeyChar gives the typed character, and its numeric value is what is logged and
            // passed on.
            string s = e.KeyChar.ToString();
            int code = (int)(e.KeyChar);
            sle_info.Text += "KEY-PRES " + code + " = " + code;

            // A character whose code equals C_OP_STATIC_MOVE is logged but never forwarded to
            // cf_backgroundKeyPress.
            if (code != C_OP_STATIC_MOVE)
                cf_backgroundKeyPress(code, s);

            // stop the base handling this character, we expect to patch the pseudo keyboard into the name field ourselves
            ((Control)sle_panelFocus).Text = "";
            e.Handled = true;
        }

        // This control gets focus when the mouse enters/exits the overlay Panel, isn't visible
        private void sle_panelFocus_KeyEvent(object sender, KeyEventArgs e)
        {
            int key = (int)(e.KeyCode);

            // Key codes strictly between 31 and C_savedTextLengthMax return before anything is
            // logged; only codes outside that range are examined here.
            if (key > 31 && key < C_savedTextLengthMax)   // let form know to not handle these keys
                return;

            sle_info.Text += "KEY-PKE " + (int)(e.KeyCode) + " = " + (e.KeyCode);

            // Only keys arriving with exactly Control held are forwarded, and only the cases
            // listed below; every other Control combination falls to default and is dropped.
            if (e.Modifiers == Keys.Control)
            {
                /* CTRL sequence combinations {, |, } , ~ and DEL require fiddling around
                 * because .Net won't pass them to us like this,  we look for '=' but get '+'
                 * */
                switch (key)
                {
                    case (int)Keys.Oemplus:
                    case (int)Keys.OemMinus:
                    // These literals equal the Keys flag sums: Control (131072) plus Insert (45)
                    // gives 131117, plus Delete (46) gives 131118, plus V (86) gives 131158, and
                    // with Shift (65536) added to Control plus V it gives 196694.
                    case (131117):      // INSERT + CTRL
                    case (131118):      // DELETE + CTRL
                    case (131158):      // V + CTRL
                    case (196694):      // V + SHIFT + CTRL
                        cf_backgroundKeyPress(key, "");
                        break;
                    default:
                        break;
                }
            }
        }

        // This control gets focus when the mouse enters/exits the overlay Panel, isn't visible
        private bool sle_panelFocus_KeyStroke(object sender, Keys e)
        {
            int key;

            // This assignment replaces sle_info's text, unlike the other two key handlers, which
            // append to it.
            sle_info.Text = "KEY-PKS " + (int)(e) + " = " + (e);

            // Matching is done on the Keys enum's string form, so combined keys appear as
            // comma-separated names such as "Insert, Control" and must be listed in that exact
            // order.
            switch (e.ToString())
            {
                // F1 opens setup through the button handler with null arguments, and F3, PageUp,
                // Next and the bare modifier keys map to 0, so nothing is forwarded for them.
                case "F1": btn_show_setup_Click(null, null); key = 0; break;
                case "F2": key = C_OP_TEXT_UNDO; break;
                case "F3": key = 0; break;
                // F4 to F8 pick pages 0 to 4 without forcing; with ib_ignorePage0 set, F5 lands on
                // page 0 as well.
                case "F4": cf_selectPage(0, false); key = 0; break;
                case "F5": cf_selectPage(1, false); key = 0; break;
                case "F6": cf_selectPage(2, false); key = 0; break;
                case "F7": cf_selectPage(3, false); key = 0; break;
                case "F8": cf_selectPage(4, false); key = 0; break;
                // F9 to F12 are not turned into codes; each sends message 201 to send2MSTDVR, with
                // the raw Keys value packed into the IntPtr argument.
                case "F9": send2MSTDVR(201, (IntPtr)(int)e); key = 0; break;
                case "F10": send2MSTDVR(201, (IntPtr)(int)e); key = 0; break;
                case "F11": send2MSTDVR(201, (IntPtr)(int)e); key = 0; break;
                case "F12": send2MSTDVR(201, (IntPtr)(int)e); key = 0; break;
                case "Ctrl": key = 0; break;
                case "ShiftKey": key = 0; break;
                case "Menu": key = 0; break;
                // Tab maps to 9, and the other editing keys map to fixed codes or C_OP constants
                // that cf_backgroundKeyPress interprets.
                case "Tab": key = 9; break;
                case "Insert": key = C_OP_DELETE2EOL_REDO; break;
                case "Delete": key = 4; break;
                case "Left": key = 2; break;
                case "Right": key = 6; break;
                case "Up": key = 16; break;
                case "Down": key = C_OP_DELETE_CHAR; break;
                case "PageUp": key = 0; break;
                case "Next": key = 0; break;
                case "Home": key = 1; break;
                case "End": key = 5; break;
                // Control combinations map to the same summed values that sle_panelFocus_KeyEvent
                // uses, so either path reaches cf_backgroundKeyPress with an identical code.
                case "Insert, Control": key = 131117; break;
                case "Delete, Control": key = 131118; break;
                case "V, Shift, Control": key = 196694; break;
                case "V, Control": key = 131158; break;
                case "J, Control": key = 131146; break;
                case "Return, Control": key = 131085; break;

                default: key = 0; break;
            }

            // A zero code means the key has no action, so only positive codes reach
            // cf_backgroundKeyPress.
            if (key > 0)
                cf_backgroundKeyPress(key, "");
            return false;     // we don't handle these, replays will be unable to continue control
        }

        private void cbx_enable_CheckedChanged(object sender, EventArgs e)
        {
            // While the form is loading, the overlay's enable flag is not written and nothing is
            // saved; the visibility updates below still run.
            if (!(ib_formLoading))     // prevent race with init options
            {
                m_overlay.overlayEnable = cbx_enable.Checked;   //  seems to be an inheritance issue needing glue code
                m_overlay.save();
            }
            ((Control)sle_panelFocus).Focus();  // take focus back to avoid annoying flashes of color from check boxes

            // The enable flag is read back after it is assigned, which is how a failed open shows
            // up: it stays false while the box is checked.
            if ((!m_overlay.overlayEnable) && (cbx_enable.Checked))
            {   // unable to enable overlay, advise the user
                MessageBox.Show("Unable to open the Overlay. Check Overlay Device Settings", "Overlay Open Error");
                // Unchecking from code fires this handler again with Checked false, which writes
                // false to the overlay, saves, and takes the grey branch below.
                cbx_enable.Checked = false;
                cf_setTitle();
            }
            else
            {
                // Both branches call cf_setTitle with an empty message, so the title shows only
                // the base title and the device state.
                if (m_overlay.isOverlayOpen())
                    cf_setTitle("");
                else
                    cf_setTitle("");

                // Only labels whose option box is checked are shown or hidden; labels for
                // unchecked options keep their current visibility.
                if (cbx_enable.Checked)
                {
                    panel_overlay.BackColor = Color.DarkGreen;
                    // tsmi_showTitles is ticked only when the overlay is enabled and cbx_label is
                    // checked; in the disabled branch it is always cleared.
                    if (cbx_addComment.Checked)
                        st_comment.Visible = true;
                    if (cbx_addDateTime.Checked)
                        st_time.Visible = true;
                    if (cbx_addEvent.Checked)
                        st_event.Visible = true;
                    if (cbx_label.Checked)
                    {
                        st_label.Visible = true;
                        tsmi_showTitles.Checked = true;
                    }
                    else
                        tsmi_showTitles.Checked = false;
                }
                else
                {
                    panel_overlay.BackColor = Color.Gray;
                    if (cbx_addComment.Checked)
                        st_comment.Visible = false;
                    if (cbx_addDateTime.Checked)
                        st_time.Visible = false;
                    if (cbx_addEvent.Checked)
                        st_event.Visible = false;
                    if (cbx_label.Checked)
                    {
                        st_label.Visible = false;
                        tsmi_showTitles.Checked = false;
                    }
                    else
                        tsmi_showTitles.Checked = false;
                }
            }
        }

        private void cbx_showFieldData_CheckedChanged(object sender, EventArgs e)
        {
            if (!ib_formLoading)
            {
                if (cbx_showFieldData.Checked)
                {
                    // Set only when a field is off the overlay yet no wider than one line; fields
                    // longer than a whole line only raise the SPLIT/CUT warning and the scan
                    // continues.
                    bool dataExceedsMaximumBounds = false;

                    // C_OP_TEXT_UNDO serves as the field count here; fields whose source is "None"
                    // or empty are skipped because they are unused.
                    for (int n = 0; n < C_OP_TEXT_UNDO; ++n)
                    {
                        string src;
                        src = m_outputConfig.getSrcField(n);
                        if (src == "None" || src == "")
                            continue;

                        // A field counts as outside when its row is at or past ix_overlayHeight or
                        // its end column reaches ix_overlayWidth; for example, with width 40, x 30
                        // and 12 characters, 42 >= 40 fails the check.
                        if (m_overlay.serialField_GetY(n) >= ix_overlayHeight ||
                            m_overlay.serialField_GetX(n) + m_overlay.serialField_GetText(n).Length >= ix_overlayWidth)
                        {
                            // Ensure Field is not too long, SPLIT may be used
                            if (m_overlay.serialField_GetText(n).Length > ix_overlayWidth)
                                MessageBox.Show("Field " + (n + 1) + " has more characters than can be displayed on a line.\n\n" +
                                            "Consider using SPLIT or CUT to display this field on\nmultiple lines.\n" +
                                            "CUT slices fields at a specific column, SPLIT is like CUT\nbut will not break up words.\n\n" +
                                            "Add :Snn or :Cnn to to your field to Split or Cut at a\nspecific column nn\n" +
                                            "Add Fn to select a specific field, and + to the end\nto select all remaining fields.\n\n" +
                                            "EG: ${myField:S60F2+}\n    Splits myField at column 60 and Selects Field 2 onwards.\n\n" +
                                            "EG: ${myField:C42F3}\n    Cuts myField at column 42 and Selects Field 3 only.\n",
                                "WARNING LONG SOURCE FIELD", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            else
                            {
                                // The scan stops at the first field that can be moved, and the
                                // fix-up loop below then recomputes every field.
                                dataExceedsMaximumBounds = true;
                                break;
                            }
                        }
                    }

                    if (dataExceedsMaximumBounds)
                    {
                        // Unchecking here fires this handler again with Checked false, which skips
                        // the checks and draws the placeholder labels before the question appears.
                        cbx_showFieldData.Checked = false;        // uncheck
                        tsmi_field_live.Checked = false;
                        DialogResult ba;
                        ba = MessageBox.Show("One of your DATA fields is currently not visible.\nIts position is such that it would be drawn outside the\nvisible area of the current overlay.\n\n" +
                            "I can automatically bring this field into view\nor you can change its position manually yourself then re-select.\n" +
                            "NOTE: to manually reposition you may need to change to a larger overlay first!\n" +
                            "Would you like me to automatically bring into you ?",
                            "FIELD NOT VISIBLE ON OVERLAY ", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

                        // On Yes, every used field is pulled back inside, and the box is rechecked
                        // so the handler runs the bounds test again on the new positions.
                        if (ba == DialogResult.Yes)
                        {
                            // bring it on screen
                            for (int n = 0; n < C_OP_TEXT_UNDO; ++n)
                            {
                                string src;
                                src = m_outputConfig.getSrcField(n);
                                if (src == "None" || src == "")
                                    continue;

                                int px = m_overlay.serialField_GetX(n);
                                int py = m_overlay.serialField_GetY(n);
                                string tt = m_overlay.serialField_GetText(n);

                                // Text that is a whole line wide or longer, or shorter than 4
                                // characters, is placed as if it were the 4-character "TEST", so
                                // the moved field always keeps a few columns clear.
                                if (tt.Length >= ix_overlayWidth || tt.Length < 4)
                                    tt = "TEST";

                                // A field below the overlay is moved to the last row,
                                // ix_overlayHeight - 1.
                                if (py >= ix_overlayHeight)
                                {
                                    m_overlay.serialField_SetY(n, ix_overlayHeight - 1);
                                }

                                if (px + tt.Length >= ix_overlayWidth)
                                {
                                    // For example, with width 40, "TEST", and x = 38, the new x is
                                    // 35, so the text covers columns 35 to 38.
                                    m_overlay.serialField_SetX(n, ix_overlayWidth - tt.Length - 1);
                                }
                            }
                            // Rechecking runs this handler again, and because the fields now fit
                            // it passes straight to cf_refreshFieldData.
                            cbx_showFieldData.Checked = true;
                            tsmi_field_live.Checked = true;
                            OverlayRefreshFields();
                        }
                        else
                        {
                            cbx_showFieldData.Checked = false;        // uncheck
                            tsmi_field_live.Checked = false;
                        }
                    }
                }
                // Runs on every change once loading is over, so the labels switch between live
                // text and FIELD-n placeholders.
                cf_refreshFieldData();
                cbx_showFieldData.Focus();  // get focus
            }
        }

        private void cf_refreshFieldData()
        {
            int width;
            // In live mode each label shows the field's current text, padded with '*' to the field
            // width; for example, width 8 and text "AB" gives "AB******".
            if (cbx_showFieldData.Checked)
            {
                for (int n = 0; n < C_OP_TEXT_UNDO; ++n)
                {
                    if (ix_fields[n] != null)
                    {
                        string msg;
                        int layer = m_overlay.serialField_GetLayer(n);
                        width = m_overlay.serialField_GetWidth(n);
                        msg = m_overlay.serialField_GetText(n);

                        // Text at or beyond the width is shown whole without trimming, and it can
                        // only be empty here when the width is 0 or less, which shows "Fn EMPTY".
                        if (msg.Length < width)
                            ix_fields[n].Text = msg.PadRight(width, '*');
                        else
                        {
                            if (msg.Length == 0)
                                ix_fields[n].Text = "F" + (n + 1) + " EMPTY";
                            else
                                ix_fields[n].Text = msg;
                        }
                    }
                }
            }
            else
            {
                // In placeholder mode each label shows "FIELD-n" roughly centred in '*' across the
                // field's width.
                for (int n = 0; n < C_OP_TEXT_UNDO; ++n)
                {
                    if (ix_fields[n] != null)
                    {
                        width = m_overlay.serialField_GetWidth(n);
                        // A zero width falls back to the text length, and an empty text falls back
                        // to C_OP_STATIC_MOVE columns, so the placeholder always has some size.
                        if (width == 0)
                        {
                            width = m_overlay.serialField_GetText(n).Length;
                            if (width == 0)
                                width = C_OP_STATIC_MOVE;
                        }

                        string label;
                        label = "FIELD-" + (n + 1);
                        // For width 12, "FIELD-1" has 7 characters, odd is 5, PadLeft to 9 gives
                        // "**FIELD-1", and PadRight to 12 gives "**FIELD-1***"; when the width is
                        // not larger than the label, the label is shown bare.
                        int odd = width - label.Length;
                        if (odd > 0)
                        {
                            int cols = label.Length + odd / 2;
                            string temp = label.PadLeft(cols, '*');
                            ix_fields[n].Text = temp.PadRight(width, '*');
                        }
                        else
                        {
                            ix_fields[n].Text = label;
                        }
                    }
                }
            }
        }

        private void cbx_addDateTime_CheckedChanged(object sender, EventArgs e)
        {
            if (cbx_addDateTime.Checked)
            {
                //check that the field is visible on the current overlay
                int length = "dd/MM/yyyy HH:mm:ss".Length;
                // With a custom format, the length is measured by formatting the current time, so
                // formats whose output length varies with the date are measured as of now.
                if (!m_overlay.datetimeUseSTD)
                {
                    length = (DateTime.Now).ToString(m_overlay.datetimeFormat).Length;
                }

                // Uses the same rule as the data fields: the last row is ix_overlayHeight - 1, and
                // the text must end before column ix_overlayWidth.
                if (m_overlay.datetimeY >= ix_overlayHeight || m_overlay.datetimeX + length >= ix_overlayWidth)
                {
                    DialogResult b;
                    // warn user that the string is not visible
                    b = MessageBox.Show("The CLOCK field is currently not visible.\nIts position is such that it would be drawn outside the\nvisible area of the current overlay.\n\n" +
                        "I can automatically bring this field into view\nor you can change its position manually yourself the re-select.\n" +
                        "Would you like me to automatically bring into you ?",
                        "FIELD NOT VISIBLE ON OVERLAY ", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    if (b == DialogResult.Yes)
                    {
                        // bring it on screen
                        if (m_overlay.datetimeY >= ix_overlayHeight)
                        {
                            m_overlay.datetimeY = ix_overlayHeight - 1;
                        }
                        // For width 40 and a 19-character clock, X becomes 20, so the text covers
                        // columns 20 to 38 and leaves the last column free.
                        if (m_overlay.datetimeX + length >= ix_overlayWidth)
                        {
                            m_overlay.datetimeX = ix_overlayWidth - length - 1;
                        }

                        // The screen offset uses the format string's length as the text width, not
                        // the length of the formatted time measured above.
                        string stf = (m_overlay.datetimeUseSTD) ? "dd/MM/yyyy HH:mm:ss" : m_overlay.datetimeFormat;
                        int sy = (int)ix_offsetY + (int)(m_overlay.datetimeY * ix_ScaleY);
                        // Screen X is the overlay column times ix_ScaleX, shifted left by the text
                        // width times 0 for LEFT, a full column for RIGHT, and half a column
                        // otherwise; for example, X 20, scale 8 and 19 characters with RIGHT gives
                        // 160 - 152 = 8 plus ix_offsetX.
                        int sx = (int)ix_offsetX + (int)((m_overlay.datetimeX * ix_ScaleX) - stf.Length * ((m_overlay.datetimeAlign == "LEFT") ? 0.0 : ((m_overlay.datetimeAlign == "RIGHT") ? ix_ScaleX : (ix_ScaleX / 2.0))));
                        st_time.Location = new System.Drawing.Point(sx, sy);
                        // The check box colour goes back to ix_savedBackColor once the clock is in
                        // view.
                        cbx_addDateTime.BackColor = ix_savedBackColor;
                    }
                    else
                    {
                        // Unchecking from code fires this handler again with Checked false, which
                        // hides both clock labels and clears the menu tick.
                        cbx_addDateTime.Checked = false;        // uncheck
                        tsmi_showClock.Checked = false;
                    }
                }
            }

            // The overlay's clock flag is written only when ib_writeToOSD is set; the preview
            // labels below follow the check box either way.
            if (ib_writeToOSD)
                m_overlay.datetimeEnable = cbx_addDateTime.Checked;

            ((Control)sle_panelFocus).Focus();  // take focus back to avoid annoying flashes of color from check boxes

            if (cbx_addDateTime.Checked)
            {
                st_time.Visible = true;
                // The second clock label is shown only while the main clock is shown and
                // datetime2Enable is set; unchecking the box hides both.
                if (m_overlay.datetime2Enable)
                {
                    st_time2.Visible = true;
                }
                else
                {
                    st_time2.Visible = false;
                }
            }
            else
            {
                st_time.Visible = false;
                st_time2.Visible = false;
            }
            // Keeps the menu tick matching the check box on every path through this handler.
            tsmi_showClock.Checked = cbx_addDateTime.Checked;
        }

        private void cbx_label_CheckedChanged(object sender, EventArgs e)
        {
            if (cbx_label.Checked)
            {
                //check that the field is visible on the current overlay
                int length = 5;
                // If reading the label text's length throws, as it does when labelText is null,
                // the length stays 5 for the bounds test.
                try
                {
                    length = m_overlay.labelText.Length;
                }
                catch
                {
                }
                // Same bounds rule as the clock; the fix-up below moves the title to the last row
                // and to ix_overlayWidth - length - 1.
                if (m_overlay.labelY >= ix_overlayHeight || m_overlay.labelX + length >= ix_overlayWidth)
                {
                    DialogResult b;
                    // warn user that the string is not visible
                    b = MessageBox.Show("The TITLE field is currently not visible.\nIts position is such that it would be drawn outside the\nvisible area of the current overlay.\n\n" +
                        "I can automatically bring this field into view\nor you can change its position manually yourself the re-select.\n" +
                        "Would you like me to automatically bring into you ?",
                        "FIELD NOT VISIBLE ON OVERLAY ", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    if (b == DialogResult.Yes)
                    {
                        // bring it on screen
                        if (m_overlay.labelY >= ix_overlayHeight)
                        {
                            m_overlay.labelY = ix_overlayHeight - 1;
                        }
                        if (m_overlay.labelX + length >= ix_overlayWidth)
                        {
                            m_overlay.labelX = ix_overlayWidth - length - 1;
                        }

                        int sy = (int)ix_offsetY + (int)(m_overlay.labelY * ix_ScaleY);
                        // Placement follows the clock's formula, with labelAlign choosing no
                        // shift, a full column or half a column per character of label text.
                        int sx = (int)ix_offsetX + (int)((m_overlay.labelX * ix_ScaleX) - m_overlay.labelText.Length * ((m_overlay.labelAlign == "LEFT") ? 0.0 : ((m_overlay.labelAlign == "RIGHT") ? ix_ScaleX : ix_ScaleX / 2.0)));
                        st_label.Location = new Point(sx, sy);
                        cbx_label.BackColor = ix_savedBackColor;
                    }
                    else
                    {
                        // Unchecking from code fires this handler again, which skips the bounds
                        // test and, once loading is over, writes false and hides the label.
                        cbx_label.Checked = false;        // uncheck
                    }
                }
                else
                {
                    cbx_label.BackColor = ix_savedBackColor;
                }
            }

            // During loading neither the overlay flag nor the label visibility is touched, so the
            // loaded options are not written back.
            if (!(ib_formLoading))     // prevent race with init options
            {
                m_overlay.labelEnable = cbx_label.Checked;
                ((Control)sle_panelFocus).Focus();  // take focus back to avoid annoying flashes of color from check boxes
                if (cbx_label.Checked)
                    st_label.Visible = true;
                else
                    st_label.Visible = false;
            }
        }

        private void cbx_addComment_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike the title handler, this writes the overlay flag even while the form is
            // loading.
            m_overlay.commentEnable = cbx_addComment.Checked;
            ((Control)sle_panelFocus).Focus();  // take focus back to avoid annoying flashes of color from check boxes
            if (cbx_addComment.Checked)
                st_comment.Visible = true;
            else
                st_comment.Visible = false;
            // Focus passes to the hidden panel control and then back to this check box, so the box
            // keeps focus afterwards.
            cbx_addComment.Focus();
        }

        private void cbx_addEvent_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the event flag on every change, including changes made from code by
            // cf_overlayOptions.
            m_overlay.eventEnable = cbx_addEvent.Checked;
            ((Control)sle_panelFocus).Focus();  // take focus back to avoid annoying flashes of color from check boxes
            if (cbx_addEvent.Checked)
                st_event.Visible = true;
            else
                st_event.Visible = false;
            cbx_addEvent.Focus();
        }

        private void btn_cls_Click(object sender, EventArgs e)
        {
            // Event and comment text are emptied in both branches before the overlay is cleared.
            m_overlay.eventText = "";
            m_overlay.commentText = "";

            if (ib_writeToOSD)
            {
                m_overlay.cls();
                // With ib_writeToOSD set, each of the m_nLines editor lines is also blanked to
                // ix_overlayWidth spaces, so the editor matches the cleared overlay.
                for (int n = 0; n < m_nLines; ++n)
                {
                    m_line[n].Text = new string(' ', ix_overlayWidth);
                }
                if (ib_writeToOSD)
                    m_overlay.refresh();
            }
            else
            {
                // Without ib_writeToOSD, only the overlay is cleared and refreshed, and the editor
                // lines keep their text.
                m_overlay.cls();
                m_overlay.refresh();
            }
        }

        private void sle_overlayLabel_TextChanged(object sender, EventArgs e)
        {
            m_overlay.labelText = sle_overlayLabel.Text;
            st_label.Text = m_overlay.labelText;
            int sy = (int)ix_offsetY + (int)(m_overlay.labelY * ix_ScaleY);
            int sx = (int)ix_offsetX + (int)((m_overlay.labelX * ix_ScaleX) - m_overlay.labelText.Length * ((m_overlay.labelAlign == "LEFT") ? 0.0 : ((m_overlay.labelAlign == "RIGHT") ? ix_ScaleX : ix_ScaleX / 2.0)));
            st_label.Location = new Point(sx, sy);
        }

        private void btn_refresh_Click(object sender, EventArgs e)
        {
            // cf_restoreCharacter runs before saving, so the saved text is taken after it has
            // acted.
            cf_restoreCharacter();
            // Saving the current page first and then clearing and reloading from the same file
            // redraws the overlay with the text that was on screen.
            m_overlay.saveOverlayText(m_currentOverlayTextFilename, m_overlayPage, m_line, m_nLines, ix_overlayWidth, ix_overlayHeight);
            m_overlay.cls();
            // The trailing true asks the loader to act as part of this reload; the preview event
            // and comment labels are emptied afterwards.
            m_overlay.loadOverlayText(m_currentOverlayTextFilename, m_overlayPage, m_line, m_nLines, ix_overlayWidth, ix_overlayHeight, true);
            m_overlay.refresh();
            st_event.Text = "";
            st_comment.Text = "";
        }

        public void requestClose()
        {
            // ib_closing is set before Close so that the FormClosing handler skips message 109 and
            // does not call icb_CloseEvent a second time.
            ib_closing = true;
            cf_restoreCharacter();
            // The close callback receives this form before it closes, so the owner is notified
            // while the form still exists.
            if (icb_CloseEvent != null)
                icb_CloseEvent(this);
            Close();
        }

        public void requestFieldRefresh()
        {
            // Public entry for other code to redraw field and static labels and then push the
            // result to the overlay.
            OverlayRefreshFields();
            OverlayRefreshStaticLabels(false);
            m_overlay.refresh();
        }

        private void OverlayTypeWriter2_Resize(object sender, EventArgs e)
        {
            // Only minimising acts: message 107 with this form's handle goes to send2MSTDVR, and
            // only when a DVR window handle is known.
            if (WindowState == FormWindowState.Minimized) {
                if (ix_DVR_hWnd != System.IntPtr.Zero)
                    send2MSTDVR(107, this.Handle);
            }
        }

        private void OverlayTypeWriter2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saving and cf_restoreCharacter run on every close, whether it started here or
            // through requestClose.
            m_overlay.save();
            cf_restoreCharacter();

            // Only a close that did not come through requestClose notifies the DVR window with
            // message 109 and calls the close callback, so each path notifies once.
            if (!ib_closing)
            {
                if (ix_DVR_hWnd != System.IntPtr.Zero)
                    send2MSTDVR(109, this.Handle);
                if (icb_CloseEvent != null)
                    icb_CloseEvent(this);
            }
        }

        private void tsmi_fieldShow_None_Click(object sender, EventArgs e)
        {
            Label tp;

            // The clicked item's owner menu carries the field's Label in its Tag, and that Label's
            // Tag carries the field index as a boxed int; any other Tag content makes the casts
            // throw.
            tp = (Label)((ToolStripDropDownItem)sender).Owner.Tag;
            int n = (int)(tp.Tag);
            // Layer 0 clears all four layer bits for this field.
            m_overlay.serialField_SetLayer(n, 0);
        }

        private void tsmi_fieldShow_1_Click(object sender, EventArgs e)
        {
            Label tp;
            tp = (Label)((ToolStripDropDownItem)sender).Owner.Tag;
            int n = (int)(tp.Tag);

            int layer = m_overlay.serialField_GetLayer(n);
            // Layers are bits 1, 2, 4 and 8 of one mask, and each menu item toggles its own bit;
            // for example, mask 5 toggled by item 2 becomes 7, and toggled by item 1 becomes 4.
            if ((layer & 1) == 1)
            {
                layer &= ~1;
            }
            else
            {
                layer |= 1;
            }
            m_overlay.serialField_SetLayer(n, layer);
        }

        private void tsmi_fieldShow_2_Click(object sender, EventArgs e)
        {
            Label tp;

            tp = (Label)((ToolStripDropDownItem)sender).Owner.Tag;
            int n = (int)(tp.Tag);

            int layer = m_overlay.serialField_GetLayer(n);
            if ((layer & 2) == 2)
            {
                layer &= ~2;
            }
            else
            {
                layer |= 2;
            }
            m_overlay.serialField_SetLayer(n, layer);
        }

        private void tsmi_fieldShow_3_Click(object sender, EventArgs e)
        {
            Label tp;

            tp = (Label)((ToolStripDropDownItem)sender).Owner.Tag;
            int n = (int)(tp.Tag);

            int layer = m_overlay.serialField_GetLayer(n);
            if ((layer & 4) == 4)
            {
                layer &= ~4;
            }
            else
            {
                layer |= 4;
            }
            m_overlay.serialField_SetLayer(n, layer);
        }

        private void tsmi_fieldShow_4_Click(object sender, EventArgs e)
        {
            Label tp;

            tp = (Label)((ToolStripDropDownItem)sender).Owner.Tag;
            int n = (int)(tp.Tag);

            int layer = m_overlay.serialField_GetLayer(n);
            if ((layer & 8) == 8)
            {
                layer &= ~8;
            }
            else
            {
                layer |= 8;
            }
            m_overlay.serialField_SetLayer(n, layer);
        }

        private void tsmi_fieldShow_All_Click(object sender, EventArgs e)
        {
            Label tp;
            tp = (Label)((ToolStripDropDownItem)sender).Owner.Tag;
            int n = (int)(tp.Tag);
            // 15 sets all four layer bits, 1 + 2 + 4 + 8, at once.
            m_overlay.serialField_SetLayer(n, 15);
        }

        private void cf_overlayOptions(string a_option, string a_value)
        {
            // Options come as name and value strings; Convert.ToBoolean accepts "True" or "False"
            // in any case and throws FormatException for other text.
            switch (a_option)
            {
                case "date":
                    // Setting the check box from code fires its CheckedChanged handler, which may
                    // run the clock bounds test and show its question.
                    m_overlay.datetimeEnable = Convert.ToBoolean(a_value);
                    cbx_addDateTime.Checked = m_overlay.datetimeEnable;
                    tsmi_showClock.Checked = cbx_addDateTime.Checked;
                    // The three radio buttons record one state: off when the clock is disabled,
                    // split when datetime2Enable is also set, and single otherwise.
                    if (m_overlay.datetimeEnable)
                    {
                        if (m_overlay.datetime2Enable)
                            rb_setup_RTCsplit.Checked = true;
                        else
                            rb_setup_RTCsingle.Checked = true;
                    }
                    else
                        rb_setup_RTCoff.Checked = true;
                    break;

                case "date2":
                    m_overlay.datetime2Enable = Convert.ToBoolean(a_value);
                    // The second clock flag changes the radio buttons only while the main clock is
                    // enabled; otherwise it is just stored.
                    if (m_overlay.datetimeEnable)
                    {
                        if (m_overlay.datetime2Enable)
                            rb_setup_RTCsplit.Checked = true;
                        else
                            rb_setup_RTCsingle.Checked = true;
                    }
                    break;

                case "label":
                    m_overlay.labelEnable = Convert.ToBoolean(a_value);
                    cbx_label.Checked = m_overlay.labelEnable;
                    break;

                case "overlay":
                    // The flag is read back after assignment, and a mismatch with the requested
                    // value means the overlay could not be opened or closed as asked.
                    m_overlay.overlayEnable = Convert.ToBoolean(a_value);
                    if (m_overlay.overlayEnable != Convert.ToBoolean(a_value)) {
                        if (Convert.ToBoolean(a_value))
                            MessageBox.Show("Overlay could not be Opened", "Unable to Set Overlay Enable/Disable");
                        else
                            MessageBox.Show("Overlay could not be Closed", "Unable to Set Overlay Enable/Disable");
                    }
                    // The check box follows the actual result, and its handler then runs as well.
                    cbx_enable.Checked = m_overlay.overlayEnable;
                    break;

                case "event":
                    m_overlay.eventEnable = Convert.ToBoolean(a_value);
                    cbx_addEvent.Checked = m_overlay.eventEnable;
                    break;

                case "comment":
                    m_overlay.commentEnable = Convert.ToBoolean(a_value);
                    cbx_addComment.Checked = m_overlay.commentEnable;
                    break;

                default:
                    break;
            }
            // The overlay is saved after every option, including unknown option names, which
            // change nothing.
            m_overlay.save();
        }

        private void cf_setTitle(string msg = "")
        {
            string t = "";
            string s = Path.GetFileNameWithoutExtension(m_currentOverlayTextFilename);
            // Pages 1 to 4 highlight their own button; page 0 and any other value highlight
            // btn_page0.
            switch (m_overlayPage)
            {
                case 1:
                    btn_page0.BackColor = System.Drawing.SystemColors.Control;
                    btn_page1.BackColor = System.Drawing.SystemColors.Highlight;
                    btn_page2.BackColor = System.Drawing.SystemColors.Control;
                    btn_page3.BackColor = System.Drawing.SystemColors.Control;
                    btn_page4.BackColor = System.Drawing.SystemColors.Control;
                    break;
                case 2:
                    btn_page0.BackColor = System.Drawing.SystemColors.Control;
                    btn_page1.BackColor = System.Drawing.SystemColors.Control;
                    btn_page2.BackColor = System.Drawing.SystemColors.Highlight;
                    btn_page3.BackColor = System.Drawing.SystemColors.Control;
                    btn_page4.BackColor = System.Drawing.SystemColors.Control;
                    break;
                case 3:
                    btn_page0.BackColor = System.Drawing.SystemColors.Control;
                    btn_page1.BackColor = System.Drawing.SystemColors.Control;
                    btn_page2.BackColor = System.Drawing.SystemColors.Control;
                    btn_page3.BackColor = System.Drawing.SystemColors.Highlight;
                    btn_page4.BackColor = System.Drawing.SystemColors.Control;
                    break;
                case 4:
                    btn_page0.BackColor = System.Drawing.SystemColors.Control;
                    btn_page1.BackColor = System.Drawing.SystemColors.Control;
                    btn_page2.BackColor = System.Drawing.SystemColors.Control;
                    btn_page3.BackColor = System.Drawing.SystemColors.Control;
                    btn_page4.BackColor = System.Drawing.SystemColors.Highlight;
                    break;
                default:
                    btn_page0.BackColor = System.Drawing.SystemColors.Highlight;
                    btn_page1.BackColor = System.Drawing.SystemColors.Control;
                    btn_page2.BackColor = System.Drawing.SystemColors.Control;
                    btn_page3.BackColor = System.Drawing.SystemColors.Control;
                    btn_page4.BackColor = System.Drawing.SystemColors.Control;
                    break;
            }
            if (m_overlay != null)
            {
                    string dev = m_overlay.overlayDevice;
                    // String.Contains is case-sensitive, so the tests are distinct and are tried
                    // in order, with only the first match adding a prefix; names matching none are
                    // shown unchanged.
                    if (dev.Contains("NMCoSHM"))
                    {
                        dev = "SECONDARY:" + dev;
                    }
                    else
                        if (dev.Contains("NMCPSHM"))
                    {
                        dev = "OVL3:" + dev;
                    }
                    else
                        if (dev.Contains("NMCQSHM"))
                    {
                        dev = "OVL4:" + dev;
                    }
                    else
                        if (dev.Contains("NMCOSHM"))
                    {
                        dev = "OVL1:" + dev;
                    }
                // The bracketed part shows the device name and whether the overlay is open; a null
                // m_overlay shows " [N/A Closed]".
                if (m_overlay.isOverlayOpen())
                    t = " [" + dev + " Open]";
                else
                    t = " [" + dev + " Closed]";
            }
            else
            {
                t = " [N/A Closed]";
            }
            // A space is inserted before msg unless it already starts with one; for example,
            // "Saving" yields "title [dev Open] Saving".
            if (msg != "")
                this.Text = is_title + t + (msg[0] != ' ' ? " " : "") + msg;
            else
                this.Text = is_title + t;
        }

        private void cb_setup_in1_Click(object sender, EventArgs e)
        {
            // Opens the setup dialog modally for serial port 1, linked to the main form's first
            // input group box and ix_inputs[0].
            SerialInputSetup2 serialInput1Setup = new SerialInputSetup2(m_appOptions) { serialPort = 1, ig_ParentGroupbox = ((TELNEREXForm)iw_MSTinstance).gb_input1, ig_ParentSerial = ((TELNEREXForm)iw_MSTinstance).ix_inputs[0] };
            serialInput1Setup.ShowDialog(this);
            // After the dialog closes, a closed input gets its block config reapplied from
            // ix_options and its field list redisplayed from the property bag dump.
            if (((TELNEREXForm)iw_MSTinstance) != null)
            {
                if (!(((TELNEREXForm)iw_MSTinstance).ix_inputs[0].isOpen))
                {
                    ((TELNEREXForm)iw_MSTinstance).ix_inputs[0].setBlockInfo(((TELNEREXForm)iw_MSTinstance).ix_options.gx_blockIn1.dataBlockConfig);
                    ((TELNEREXForm)iw_MSTinstance).sle_in_fields1.Text = ((TELNEREXForm)iw_MSTinstance).ix_inputs[0].getPropertyBag().dump();
                }
            }
            ((Control)sle_panelFocus).Focus();
            // Focus passes through the hidden panel control and ends on the setup button.
            cb_setup_in1.Focus();
        }

        private void cb_setup_in2_Click(object sender, EventArgs e)
        {
            // Same flow as input 1, for port 2, using ix_inputs[1] and gx_blockIn2.
            SerialInputSetup2 serialInput2Setup = new SerialInputSetup2(m_appOptions) { serialPort = 2, ig_ParentGroupbox = ((TELNEREXForm)iw_MSTinstance).gb_input2, ig_ParentSerial = ((TELNEREXForm)iw_MSTinstance).ix_inputs[1] };
            serialInput2Setup.ShowDialog(this);

            if (((TELNEREXForm)iw_MSTinstance) != null)
            {
                if (!(((TELNEREXForm)iw_MSTinstance).ix_inputs[1].isOpen))
                {
                    ((TELNEREXForm)iw_MSTinstance).ix_inputs[1].setBlockInfo(((TELNEREXForm)iw_MSTinstance).ix_options.gx_blockIn2.dataBlockConfig);
                    ((TELNEREXForm)iw_MSTinstance).sle_in_fields2.Text = ((TELNEREXForm)iw_MSTinstance).ix_inputs[1].getPropertyBag().dump();
                }
            }
            cb_setup_in2.Focus();
        }

        private void cb_setup_in3_Click(object sender, EventArgs e)
        {
            SerialInputSetup2 serialInput3Setup = new SerialInputSetup2(m_appOptions) { serialPort = 3, ig_ParentGroupbox = ((TELNEREXForm)iw_MSTinstance).gb_input3, ig_ParentSerial = ((TELNEREXForm)iw_MSTinstance).ix_inputs[2] };
            serialInput3Setup.ShowDialog(this);
            // Same flow for port 3 and ix_inputs[2], with the block config taken from gx_blockIn3.
            if (!(((TELNEREXForm)iw_MSTinstance).ix_inputs[2].isOpen))
            {
                ((TELNEREXForm)iw_MSTinstance).ix_inputs[2].setBlockInfo(((TELNEREXForm)iw_MSTinstance).ix_options.gx_blockIn3.dataBlockConfig);
                ((TELNEREXForm)iw_MSTinstance).sle_in_fields3.Text = ((TELNEREXForm)iw_MSTinstance).ix_inputs[2].getPropertyBag().dump();
            }
            cb_setup_in3.Focus();
        }
    }
}
