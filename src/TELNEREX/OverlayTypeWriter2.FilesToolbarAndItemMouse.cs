/*
 * Runs the overlay editor's file load and save, its edit toolbar, the blinking cursor marker, the
 * timer that places the clock and caption labels, and mouse handling for static labels, logo
 * pictures and data fields. Load and save each work on a chosen .ovl file plus two companion
 * files, keeping the stored autoRun options and the input and output checkboxes in step. The
 * cursor marker is spliced into m_line with ic_savedCharacter holding the covered character, so
 * cf_restoreCharacter must run before any text is saved or reloaded. A drag starts in a MouseDown
 * handler, which records the press point and the object name in ix_mouseObject. MouseMove clamps
 * the new cell position to the overlay, writes it to m_overlay and records it in the
 * ii_savedString fields. MouseUp clears ix_mouseObject, which timer1_Tick checks so it does not
 * move a clock label that is being dragged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace TELNEREX
{
    public partial class OverlayTypeWriter2 : Form
    {
        /// <summary>
        /// Opens a file dialog that starts in the folder of the last overlay file, with that file's
        /// name already selected. If the user confirms, it reloads the output config, overlay
        /// settings and overlay text, then resets the form and sets the input and output enable
        /// controls from the stored autoRun options. Cancelling changes nothing except focus.
        /// </summary>
        private void btn_load_Click(object sender, EventArgs e)
        {
            // Stays false here and is passed through to loadOutputConfigFile unchanged.
            bool a = false;

            OpenFileDialog open_file_dialog = new OpenFileDialog();
            string sFile, outputConfigFile, overlayConfigFile;
            string path;
            path = qsrTools.dirname(m_appOptions.lastOverlayConfig);
            open_file_dialog.FileName = qsrTools.basename(m_appOptions.lastOverlayConfig);
            open_file_dialog.InitialDirectory = path;
            open_file_dialog.Title = "Load Overlay Data";
            open_file_dialog.DefaultExt = "ovl";
            open_file_dialog.Filter = "Overlay Data Files (*.ovl)|*.ovl|All Files|*.*";

            if (open_file_dialog.ShowDialog() == DialogResult.OK)
            {
                // The companion files share the chosen file's base name, e.g. "show.ovl" gives
                // "show.xml" for the overlay settings and "show.telnerex" for the output settings.
                overlayConfigFile = System.IO.Path.ChangeExtension(open_file_dialog.FileName, ".xml");
                outputConfigFile = System.IO.Path.ChangeExtension(open_file_dialog.FileName, ".telnerex");
                sFile = open_file_dialog.FileName;
                // Puts back the character under the blinking marker before the text is replaced.
                // Otherwise ic_savedCharacter would stay set, and the next timer tick's
                // cf_swapCharacter would write that old character into the newly loaded text at
                // the cursor.
                cf_restoreCharacter();
                if (iw_MSTinstance != null)
                {
                    // Only runs when a main form instance is attached. The output number is passed
                    // 1-based, so ii_outputNumber 0 becomes 1, and the returned config replaces
                    // m_outputConfig.
                    m_outputConfig = ((TELNEREXForm)iw_MSTinstance).loadOutputConfigFile(outputConfigFile, (ii_outputNumber + 1), a, m_outputConfig);
                }
                // The chosen file is remembered and saved at once, so the next load or save dialog
                // opens on it.
                m_appOptions.lastOverlayConfig = sFile;
                m_appOptions.saveOption("lastOverlayConfig");
                m_overlay.refresh();
                // Overlay settings come from the .xml companion, while the text grid comes from
                // the .ovl file itself, using the current page, line labels and overlay size.
                m_overlay.load(overlayConfigFile);
                m_overlay.cls();
                m_overlay.loadOverlayText(sFile, m_overlayPage, m_line, m_nLines, ix_overlayWidth, ix_overlayHeight, true);
                m_overlay.save();
                m_overlay.saveOverlayText("", m_overlayPage, m_line, m_nLines, ix_overlayWidth, ix_overlayHeight);
                // Clearing these makes them differ from m_overlay.eventText and commentText
                // whenever those are not empty, so the next timer tick rewrites and repositions
                // both labels from the loaded settings.
                st_event.Text = "";
                st_comment.Text = "";
                formReset();
                OverlayRefreshFields();
                OverlayRefreshStaticLabels(false, 0);
                cf_setTitle("");

                if (iw_MSTinstance != null)
                {
                    // The flag is saved and put back, not just cleared, so it stays true if this
                    // load runs while the form is still loading. Code that tests ib_formLoading
                    // sees it set during the checkbox changes below.
                    bool boolTemp = ib_formLoading;
                    ib_formLoading = true;
                    // Each input's checkbox and its matching menu item are set together from the
                    // stored autoRun option, so the two controls never disagree after a load.
                    if (m_appOptions.serialIn1_autoRun)
                    {
                        cbx_in1enable.Checked = true;
                        tsmi_input_in1enable.Checked = true;
                    }
                    else
                    {
                        cbx_in1enable.Checked = false;
                        tsmi_input_in1enable.Checked = false;
                    }
                    if (m_appOptions.serialIn2_autoRun)
                    {
                        cbx_in2enable.Checked = true;
                        tsmi_input_in2enable.Checked = true;
                    }
                    else
                    {
                        cbx_in2enable.Checked = false;
                        tsmi_input_in2enable.Checked = false;
                    }
                    if (m_appOptions.serialIn3_autoRun)
                    {
                        cbx_in3enable.Checked = true;
                        tsmi_input_in3enable.Checked = true;
                    }
                    else
                    {
                        cbx_in3enable.Checked = false;
                        tsmi_input_in3enable.Checked = false;
                    }
                    if (m_appOptions.serialIn4_autoRun)
                    {
                        cbx_in4enable.Checked = true;
                        tsmi_input_in4enable.Checked = true;
                    }
                    else
                    {
                        cbx_in4enable.Checked = false;
                        tsmi_input_in4enable.Checked = false;
                    }
                    // There is a single output checkbox. It follows serialOut1_autoRun when this
                    // window drives output 0 and serialOut2_autoRun when it drives output 1. Any
                    // other ii_outputNumber leaves it unchecked.
                    if ((ii_outputNumber == 0 && m_appOptions.serialOut1_autoRun) ||
                        (ii_outputNumber == 1 && m_appOptions.serialOut2_autoRun))
                    {
                        cbx_out1enable.Checked = true;
                        tsmi_output_enable.Checked = true;
                    }
                    else
                    {
                        cbx_out1enable.Checked = false;
                        tsmi_output_enable.Checked = false;
                    }
                    ib_formLoading = boolTemp;
                }
                // timer1_Tick picks this flag up, clears it and runs btn_refresh_Click 500 ms
                // later.
                ib_refreshAfterLoad = true;
            }
            // Focus goes back to sle_panelFocus whether or not the dialog was confirmed.
            sle_panelFocus.Focus();
            return;
        }


        /// <summary>
        /// Copies the text of the overlay lines into the caller's labels, up to whichever is
        /// smaller of m_nLines and a_maxLines. Any exception, such as aLines being shorter than
        /// that count or holding a null entry, is swallowed and gives false. Lines copied before
        /// the failure keep their new text. The marker is not restored first, so a copied line can
        /// carry it if it is showing at that moment.
        /// </summary>
        public bool cf_copyOverlay(ref Label[] aLines, int a_maxLines)
        {
            int i;

            try
            {
                for (i = 0; i < m_nLines && i < a_maxLines; i++)
                {
                    aLines[i].Text = m_line[i].Text;
                }
                return true;
            }
            catch
            {
            }
            return false;
        }


        /// <summary>
        /// Restores the character under the marker before writing, so the file never holds the
        /// marker, and returns saveOverlayText's result.
        /// </summary>
        public bool cf_saveOverlay(string filename)
        {
            cf_restoreCharacter();
            return m_overlay.saveOverlayText(filename, m_overlayPage, m_line, m_nLines, ix_overlayWidth, ix_overlayHeight);
        }

        /// <summary>
        /// Opens a save dialog that starts on the last overlay file. If the user confirms, it
        /// stores the current enable checkboxes as autoRun options, then writes the output config,
        /// overlay settings and overlay text under the chosen base name.
        /// </summary>
        private void btn_save_Click(object sender, EventArgs e)
        {
            SaveFileDialog save_file_dialog = new SaveFileDialog();
            string outputConfigFile;
            string overlayConfigFile;
            string overlayFile;
            string currentOverlayFile;
            string path;

            currentOverlayFile = m_appOptions.lastOverlayConfig;
            path = qsrTools.dirname(m_appOptions.lastOverlayConfig);
            save_file_dialog.FileName = qsrTools.basename(currentOverlayFile);
            save_file_dialog.InitialDirectory = path;
            save_file_dialog.Filter = "Overlay Data Files (*.ovl;)|*.ovl|All Files|*.*";
            save_file_dialog.AddExtension = true;
            save_file_dialog.DefaultExt = ".ovl";
            save_file_dialog.ValidateNames = true;
            save_file_dialog.Title = "Save Overlay Data";

            if (save_file_dialog.ShowDialog() == DialogResult.OK)
            {
                // The companion names are derived the same way as in btn_load_Click, so a later
                // load finds all three files.
                overlayConfigFile = System.IO.Path.ChangeExtension(save_file_dialog.FileName, ".xml");
                outputConfigFile = System.IO.Path.ChangeExtension(save_file_dialog.FileName, ".telnerex");
                overlayFile = save_file_dialog.FileName;
                // The current checkbox states become the autoRun options, so loading this overlay
                // later re-enables the same inputs and output.
                m_appOptions.serialIn1_autoRun = cbx_in1enable.Checked;
                m_appOptions.serialIn2_autoRun = cbx_in2enable.Checked;
                m_appOptions.serialIn3_autoRun = cbx_in3enable.Checked;
                m_appOptions.serialIn4_autoRun = cbx_in4enable.Checked;
                // When saving, any ii_outputNumber other than 0 writes serialOut2_autoRun. When
                // loading, only 1 reads it.
                if (ii_outputNumber == 0)
                    m_appOptions.serialOut1_autoRun = cbx_out1enable.Checked;
                else
                    m_appOptions.serialOut2_autoRun = cbx_out1enable.Checked;
                m_appOptions.saveOption("autoRun");
                if (iw_MSTinstance != null)
                {
                    ((TELNEREXForm)iw_MSTinstance).saveOutputConfigFile(outputConfigFile, (ii_outputNumber + 1), false);
                }
                m_overlay.save(overlayConfigFile);
                m_appOptions.lastOverlayConfig = overlayFile;
                m_appOptions.saveOption("lastOverlayConfig");
                // Run after m_overlay.save but before the text is written, so the character under
                // the marker goes into the .ovl file instead of the marker.
                cf_restoreCharacter();
                m_overlay.saveOverlayText(overlayFile, m_overlayPage, m_line, m_nLines, ix_overlayWidth, ix_overlayHeight);
                cf_setTitle("");
            }
            sle_panelFocus.Focus();
        }

        /// <summary>
        /// The toolbar buttons do not edit m_line themselves. Each passes a key code to
        /// cf_backgroundKeyPress.
        /// </summary>
        private void btn_icon_cut_Click(object sender, EventArgs e)
        {
            cf_backgroundKeyPress(24, "");
        }

        private void btn_icon_copy_Click(object sender, EventArgs e)
        {
            cf_backgroundKeyPress(3, "");
        }

        private void btn_icon_paste_Click(object sender, EventArgs e)
        {
            // Paste passes a Keys enum combination rather than a plain number.
            cf_backgroundKeyPress((int)(Keys.Control | Keys.V), "");
        }

        private void btn_icon_undo_Click(object sender, EventArgs e)
        {
            cf_backgroundKeyPress(26, "");
            // After an undo the redo button is shown. wf_updateRedo hides it again on the next
            // tick if ii_saveStringOperation is -1.
            btn_icon_redo.Visible = true;
        }

        private void btn_icon_redo_Click(object sender, EventArgs e)
        {
            cf_backgroundKeyPress(26, "");
        }

        private void btn_icon_insertLine_Click(object sender, EventArgs e)
        {
            // Insert line and delete line pass the OEM plus and minus key codes.
            cf_backgroundKeyPress((int)(Keys.Oemplus), "");
        }

        private void btn_icon_deleteLine_Click(object sender, EventArgs e)
        {
            cf_backgroundKeyPress((int)(Keys.OemMinus), "");
        }

        /// <summary>
        /// Clamps the cursor into the grid, then stores the character at the cursor in
        /// ic_savedCharacter. For example, with width 40 a cursorX of 45 becomes 39, and a zero
        /// width or height clamps to 0. If the row or column is out of range of m_line or its text,
        /// the exception is swallowed and ic_savedCharacter keeps its old value.
        /// </summary>
        private void cf_saveCharacter()
        {
            if (!(ii_cursorX < ix_overlayWidth))
            {
                ii_cursorX = (ix_overlayWidth > 0 ? ix_overlayWidth - 1 : 0);
            }
            if (!(ii_cursorY < ix_overlayHeight))
            {
                ii_cursorY = (ix_overlayHeight > 0 ? ix_overlayHeight - 1 : 0);
            }
            try
            {
                string srcStr = m_line[ii_cursorY].Text.Substring(ii_cursorX, 1);
                ic_savedCharacter = Convert.ToChar(srcStr);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Toggles the cursor marker each time it is called. If nothing is saved, it saves the
        /// covered character and writes a_cursorChar in its place; if something is saved, it
        /// restores it. The character value 0 stands for nothing saved, so a cell that really holds
        /// character 0 cannot be told apart.
        /// </summary>
        private void cf_swapCharacter(string a_cursorChar)
        {
            string aStr;

            if ((ii_cursorX >= ix_overlayWidth))
            {
                ii_cursorX = (ix_overlayWidth > 0 ? ix_overlayWidth - 1 : 0);
            }
            if ((ii_cursorY >= ix_overlayHeight))
            {
                ii_cursorY = (ix_overlayHeight > 0 ? ix_overlayHeight - 1 : 0);
            }
            aStr = m_line[ii_cursorY].Text;
            if ((ic_savedCharacter != 0))
            {
                cf_restoreCharacter();
            }
            else
            {
                cf_saveCharacter();
                // Splices the marker in for one of three cases. For example, with text "ABCDEF"
                // and width 6, cursorX 0 gives "#BCDEF", cursorX 3 gives "ABC#EF", and cursorX 5
                // gives "ABCDE#". The last-column case drops anything past the width. Each line
                // must be at least cursorX+1 characters long, because these Substring calls are
                // not guarded.
                if (ii_cursorX == 0)
                {
                    aStr = a_cursorChar + aStr.Substring(1);
                }
                else if (ii_cursorX == (ix_overlayWidth - 1))
                {
                    aStr = aStr.Substring(0, ii_cursorX) + a_cursorChar;
                }
                else
                {
                    aStr = aStr.Substring(0, ii_cursorX) + a_cursorChar + aStr.Substring(ii_cursorX + 1);
                }
                m_line[ii_cursorY].Text = aStr;
            }
        }

        /// <summary>
        /// Writes ic_savedCharacter back at the current cursor position and resets it to 0. The
        /// character lands in the right cell only if the cursor has not moved since
        /// cf_swapCharacter saved it. The splicing follows the same three cases as
        /// cf_swapCharacter.
        /// </summary>
        private void cf_restoreCharacter()
        {
            string aStr;

            if ((ii_cursorX >= ix_overlayWidth))
            {
                ii_cursorX = (ix_overlayWidth > 0 ? ix_overlayWidth - 1 : 0);
            }
            if ((ii_cursorY >= ix_overlayHeight))
            {
                ii_cursorY = (ix_overlayHeight > 0 ? ix_overlayHeight - 1 : 0);
            }
            aStr = m_line[ii_cursorY].Text;
            if ((ic_savedCharacter != 0))
            {
                if (ii_cursorX == 0)
                {
                    aStr = ic_savedCharacter.ToString() + aStr.Substring(1);
                }
                else if (ii_cursorX == (ix_overlayWidth - 1))
                {
                    aStr = aStr.Substring(0, ii_cursorX) + ic_savedCharacter.ToString();
                }
                else
                {
                    aStr = aStr.Substring(0, ii_cursorX) + ic_savedCharacter.ToString() + aStr.Substring(ii_cursorX + 1);
                }
                m_line[ii_cursorY].Text = aStr;
                ic_savedCharacter = (char)0;
            }
        }

        /// <summary>
        /// Forgets the saved character without writing it back, so any marker already in m_line
        /// stays until that cell is overwritten.
        /// </summary>
        private void cf_clearCharacter()
        {
            ic_savedCharacter = (char)0;
        }

        /// <summary>
        /// Runs on every tick. If ii_saveStringOperation is -1 there is no recorded operation, and
        /// both buttons are hidden. Otherwise undo is shown and redo is left as it is.
        /// </summary>
        private void wf_updateRedo()
        {
            if ((ii_saveStringOperation != -1))
            {
                btn_icon_undo.Visible = true;
            }
            else
            {
                btn_icon_redo.Visible = false;
                btn_icon_undo.Visible = false;
            }
        }

        /// <summary>
        /// Runs the editor's periodic work. In order, it updates the undo and redo buttons, counts
        /// down the highlight, schedules a post-load refresh, places both clocks, toggles the
        /// cursor marker, repositions any caption whose text changed, and refreshes the field data.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            int aInt, aInt2;
            string aStr, bStr;
            DateTime aDateTime;

            wf_updateRedo();
            if (ib_highlight_show == true)
            {
                // The countdown is in ticks. For example, a countdown of 3 clears the
                // C_OP_TEXT_REDO static label on the third tick and redraws only that label.
                ii_highlight_countdown--;
                if (ii_highlight_countdown < 1)
                {
                    ib_highlight_show = false;
                    m_overlay.setStaticLabelInfo(OverlayTypeWriter2.C_OP_TEXT_REDO, "", -1, -1);
                    OverlayRefreshStaticLabels(true, OverlayTypeWriter2.C_OP_TEXT_REDO);
                }
            }
            if (ib_refreshAfterLoad == true)
            {
                ib_refreshAfterLoad = false;
                // The flag is cleared first so the refresh runs once per load.
                // FromCurrentSynchronizationContext makes the delayed btn_refresh_Click run back
                // on the UI thread that owns the controls.
                System.Threading.Tasks.Task.Delay(500).ContinueWith(t => btn_refresh_Click(null, null), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
            aDateTime = DateTime.Now;
            // The first clock uses the fixed pattern when datetimeUseSTD is set and the overlay's
            // own format otherwise. The second clock falls back to "HH:mm:ss" when its format is
            // empty.
            if (m_overlay.datetimeUseSTD == true)
            {
                aStr = "dd/MM/yyyy HH:mm:ss";
            }
            else
            {
                aStr = m_overlay.datetimeFormat;
            }
            if ((m_overlay.datetime2Format == ""))
            {
                bStr = "HH:mm:ss";
            }
            else
            {
                bStr = m_overlay.datetime2Format;
            }

            // A clock label is skipped while it is the dragged object, so the tick does not fight
            // the mouse.
            if (ix_mouseObject != "st_time")
            {
                st_time.Text = aDateTime.ToString(aStr);
                aInt2 = (int)ix_offsetY + (int)(m_overlay.datetimeY * ix_ScaleY);
                // Overlay coordinates are cells, and multiplying by the scale gives pixels. LEFT
                // keeps x as the left edge, RIGHT shifts left by the whole text width, and any
                // other value centres the text. For example, datetimeX 20, ix_ScaleX 10 and an
                // 8-character time aligned RIGHT give 200-80=120.
                aInt = (int)(m_overlay.datetimeX * ix_ScaleX - st_time.Text.Length * (m_overlay.datetimeAlign == "LEFT" ? 0 :
                    (m_overlay.datetimeAlign == "RIGHT" ? ix_ScaleX : ix_ScaleX / 2)));
                // The value is clamped before ix_offsetX is added, so a clock never starts left of
                // the overlay's origin.
                if (!(aInt > 0))
                {
                    aInt = 0;
                }
                aInt += (int)ix_offsetX;
                st_time.Location = new Point(aInt, aInt2);
            }
            if (ix_mouseObject != "st_time2")
            {
                st_time2.Text = aDateTime.ToString(bStr);
                aInt2 = (int)ix_offsetY + (int)(m_overlay.datetime2Y * ix_ScaleY);
                aInt = (int)(m_overlay.datetime2X * ix_ScaleX - st_time2.Text.Length * (m_overlay.datetime2Align == "LEFT" ? 0 :
                    (m_overlay.datetime2Align == "RIGHT" ? ix_ScaleX : ix_ScaleX / 2)));
                if (!(aInt > 0))
                {
                    aInt = 0;
                }
                aInt += (int)ix_offsetX;
                st_time2.Location = new Point(aInt, aInt2);
            }

            // Because each tick flips the marker on or off, one blink cycle takes two timer
            // periods.
            cf_swapCharacter("#");

            // Event, comment and label captions are only re-placed when their text changes. They
            // use the same anchor formula as the clocks, but without the clamp at zero.
            if ((st_event.Text != m_overlay.eventText))
            {
                st_event.Text = m_overlay.eventText;
                aInt2 = (int)ix_offsetY + (int)(m_overlay.eventY * ix_ScaleY);
                aInt = (int)ix_offsetX + (int)(m_overlay.eventX * ix_ScaleX - m_overlay.eventText.Length * (m_overlay.eventAlign == "LEFT" ? 0 :
                    (m_overlay.eventAlign == "RIGHT" ? ix_ScaleX : ix_ScaleX / 2)));
                st_event.Location = new Point(aInt, aInt2);
            }
            if ((st_comment.Text != m_overlay.commentText))
            {
                st_comment.Text = m_overlay.commentText;
                aInt2 = (int)ix_offsetY + (int)(m_overlay.commentY * ix_ScaleY);
                aInt = (int)ix_offsetX + (int)(m_overlay.commentX * ix_ScaleX - m_overlay.commentText.Length * (m_overlay.commentAlign == "LEFT" ? 0 :
                    (m_overlay.commentAlign == "RIGHT" ? ix_ScaleX : ix_ScaleX / 2)));
                st_comment.Location = new Point(aInt, aInt2);
            }
            if ((st_label.Text != m_overlay.labelText))
            {
                st_label.Text = m_overlay.labelText;
                aInt2 = (int)ix_offsetY + (int)(m_overlay.labelY * ix_ScaleY);
                aInt = (int)ix_offsetX + (int)(m_overlay.labelX * ix_ScaleX - m_overlay.labelText.Length * (m_overlay.labelAlign == "LEFT" ? 0 :
                    (m_overlay.labelAlign == "RIGHT" ? ix_ScaleX : ix_ScaleX / 2)));
                st_label.Location = new Point(aInt, aInt2);
            }
            // cf_refreshFieldData runs on every tick, whatever cbx_showFieldData holds.
            if (cbx_showFieldData.Checked == true)
            {
                cf_refreshFieldData();
            }
            else
            {
                cf_refreshFieldData();
            }
        }

        /// <summary>
        /// A left press records the press point in the label's own coordinates and names the label
        /// as the dragged object. A right press opens a context menu at the click point.
        /// </summary>
        private void itemStatic_MouseDown(object sender, MouseEventArgs e)
        {
            string buttonStr;
            int x, y;

            x = e.X;
            y = e.Y;
            buttonStr = e.Button.ToString();
            if (buttonStr == "Left")
            {
                ix_mouse_x = x;
                ix_mouse_y = y;
                ix_mouseObject = ((Label)sender).Name;
                // Resetting a finished static-move record makes the next MouseMove capture this
                // item's starting position afresh in ii_savedStringX and ii_savedStringY.
                if (ii_saveStringOperation == OverlayTypeWriter2.C_OP_STATIC_MOVE) ii_saveStringOperation = -1;
            }
            else if (buttonStr == "Right")
            {
                ix_mouse_x = x;
                ix_mouse_y = y;
                // Labels whose name contains "STATIC" get the static item menu, with the label in
                // its Tag. The image chooser is enabled only for text starting with "img:" in any
                // case. All other labels get the panel menu with no Tag.
                if (((Label)sender).Name.Contains("STATIC") == true)
                {
                    cms_staticItem_menu.Tag = sender;

                    Label aLabel = (Label)sender;
                    int aInt = (int)aLabel.Tag;
                    if (aLabel.Text.ToLower().StartsWith("img:") == true)
                        tsmi_static_imageChooser.Enabled = true;
                    else
                        tsmi_static_imageChooser.Enabled = false;
                    cms_staticItem_menu.Show((Label)sender, x, y);
                }
                else
                {
                    cms_panel_menu.Tag = null;
                    cms_panel_menu.Show((Control)sender, x, y);
                }
            }
        }

        /// <summary>
        /// While the left button is held, moves the item by whole cells, keeps it inside the
        /// overlay, writes the new position to m_overlay and places the label. It then records the
        /// move in the ii_savedString fields for undo.
        /// </summary>
        private void itemStatic_MouseMove(object sender, MouseEventArgs e)
        {
            string textField, alignField, buttonStr;
            int x, y, lengthField;

            x = e.X;
            y = e.Y;
            buttonStr = e.Button.ToString();
            // The Tag is read before the button is checked, so every label using this handler must
            // carry an int Tag, even for moves with no button pressed.
            int itemNo = (int)(((Label)sender).Tag);
            if (buttonStr == "Left")
            {
                int distX, distY, textX, textY;
                Point p = new Point();
                // The label is moved along with the item, so e.X is local to its new place and
                // this delta is the movement since the last reposition. It is truncated to whole
                // cells, so a 27-pixel move at ix_ScaleX 10 gives 2 cells and the leftover pixels
                // wait for the next event.
                distX = (int)((x - ix_mouse_x) / ix_ScaleX);
                distY = (int)((y - ix_mouse_y) / ix_ScaleY);
                switch (((Label)sender).Name)
                {
                    // The comment keeps its own alignment. Every other label is treated as a
                    // static field aligned LEFT.
                    case "st_comment":
                        alignField = m_overlay.commentAlign;
                        lengthField = m_overlay.commentText.Length;
                        textX = m_overlay.commentX + distX;
                        textY = m_overlay.commentY + distY;
                        break;
                    default:
                        textX = m_overlay.staticField_GetX(itemNo) + distX;
                        textY = m_overlay.staticField_GetY(itemNo) + distY;
                        textField = m_overlay.staticField_GetText(itemNo);
                        // Image items count as at most 8 cells wide for clamping. For example, the
                        // 12-character "img:logo.png" counts as 8.
                        if (textField.ToLower().StartsWith("img:"))
                        {
                            lengthField = textField.Length;
                            if (lengthField > 8) lengthField = 8;
                        }
                        else
                            lengthField = textField.Length;
                        alignField = "LEFT";
                        break;
                }

                // For the two move items, X is snapped down to an even cell, so 7 becomes 6. An
                // odd negative such as -1 becomes -2, and then the clamp below raises it to 0.
                if (itemNo == OverlayTypeWriter2.C_OP_STATIC_MOVE || itemNo == OverlayTypeWriter2.C_OP_FIELD_MOVE)
                {
                    if ((textX % 2) != 0)
                    {
                        textX--;
                    }
                }
                // Keeps the text inside the grid according to its anchor. For LEFT with width 40
                // and length 8, X 35 becomes 32. RIGHT keeps X between the length and width-1. For
                // centred text with width 40 and length 9, X 38 becomes 35. Y is always kept
                // within 0 and height-1.
                switch (alignField)
                {
                    case "LEFT":
                        if ((textX + lengthField) > ix_overlayWidth) textX = ix_overlayWidth - lengthField;
                        if (textX < 0) textX = 0;
                        if (textY > (ix_overlayHeight - 1)) textY = (ix_overlayHeight - 1);
                        if (textY < 0) textY = 0;
                        break;
                    case "RIGHT":
                        if (textX > (ix_overlayWidth - 1)) textX = (ix_overlayWidth - 1);
                        if ((textX - lengthField) < 0) textX = lengthField;
                        if (textY > (ix_overlayHeight - 1)) textY = (ix_overlayHeight - 1);
                        if (textY < 0) textY = 0;
                        break;
                    default:
                        if ((textX + lengthField / 2) > (ix_overlayWidth - 1)) textX = ix_overlayWidth - 1 - (int)(lengthField / 2.0);
                        if ((textX - lengthField / 2) < 0) textX = lengthField / 2;
                        if (textY > (ix_overlayHeight - 1)) textY = (ix_overlayHeight - 1);
                        if (textY < 0) textY = 0;
                        break;
                }
                p.X = (int)(textX * ix_ScaleX);
                p.Y = (int)(textY * ix_ScaleY);
                // Converts cells back to pixels with the same anchor formula timer1_Tick uses. The
                // value is clamped at zero before ix_offsetX is added.
                distX = (int)(textX * ix_ScaleX - lengthField * (alignField == "LEFT" ? 0 :
                    (alignField == "RIGHT" ? ix_ScaleX : ix_ScaleX / 2)));
                if (distX < 0) distX = 0;
                p.X = (int)ix_offsetX + distX;
                p.Y = (int)ix_offsetY + (int)(textY * ix_ScaleY);

                switch (((Label)sender).Name)
                {
                    // The comment returns early, so dragging it leaves no undo record.
                    case "st_comment":
                        m_overlay.commentX = textX;
                        m_overlay.commentY = textY;
                        st_comment.Location = p;
                        return;
                    default:
                        m_overlay.staticField_SetX(itemNo, textX);
                        m_overlay.staticField_SetY(itemNo, textY);
                        ((Label)sender).Location = p;
                        // The two move items also carry their logo picture boxes, if those exist.
                        // The undo text item re-adds its static label at the new point and
                        // repaints the whole form.
                        if (itemNo == OverlayTypeWriter2.C_OP_STATIC_MOVE)
                        {
                            if (ix_staticLogo10 != null) ix_staticLogo10.Location = p;
                        }
                        else if (itemNo == OverlayTypeWriter2.C_OP_FIELD_MOVE)
                        {
                            if (ix_staticLogo11 != null) ix_staticLogo11.Location = p;
                        }
                        else if (itemNo == OverlayTypeWriter2.C_OP_TEXT_UNDO)
                        {
                            x_OverlayRefreshStaticLabels_add(0, 0, ix_staticLabels[OverlayTypeWriter2.C_OP_TEXT_UNDO].Text, p);
                            this.Invalidate(true);
                        }
                        break;
                }
                // ii_savedStringX and ii_savedStringY take the original position only on the first
                // move after MouseDown reset the operation. The target position, the item index
                // and the object name are updated on every move.
                if (ii_saveStringOperation != OverlayTypeWriter2.C_OP_STATIC_MOVE)
                {
                    ii_savedStringX = (int)textX;
                    ii_savedStringY = (int)textY;
                }
                ii_saveStringOperation = OverlayTypeWriter2.C_OP_STATIC_MOVE;
                ii_savedStringNoLines = itemNo;
                ii_savedStringTargetX = (int)textX;
                ii_savedStringTargetY = (int)textY;
                is_savedString = ix_mouseObject;
            }
        }

        /// <summary>
        /// The left-button branch only reads the final position into locals. The undo text item
        /// gets a repaint, and clearing ix_mouseObject lets timer1_Tick place the clocks again.
        /// </summary>
        private void itemStatic_MouseUp(object sender, MouseEventArgs e)
        {
            string buttonStr;
            int x, y;
            int newX = 0, newY = 0;

            x = e.X;
            y = e.Y;
            buttonStr = e.Button.ToString();
            int itemNo = (int)(((Label)sender).Tag);
            if (buttonStr == "Left")
            {
                switch (((Label)sender).Name)
                {
                    case "st_comment":
                        newX = m_overlay.commentX;
                        newY = m_overlay.commentY;
                        break;
                    default:
                        newX = ((Label)sender).Location.X;
                        newY = ((Label)sender).Location.Y;
                        break;
                }
            }
            if (itemNo == OverlayTypeWriter2.C_OP_TEXT_UNDO)
            {
                this.Invalidate(true);
            }
            ix_mouseObject = "";
        }

        /// <summary>
        /// Does the same as itemStatic_MouseDown for picture boxes. For a right press on a STATIC
        /// picture, the Tag indexes ix_staticLabels, and the static menu opens on that label with
        /// the label as its Tag, so the menu acts on the label, not the picture.
        /// </summary>
        private void itemStaticLogo_MouseDown(object sender, MouseEventArgs e)
        {
            string buttonStr;
            int x, y;

            x = e.X;
            y = e.Y;
            buttonStr = e.Button.ToString();
            if (buttonStr == "Left")
            {
                ix_mouse_x = x;
                ix_mouse_y = y;
                ix_mouseObject = ((PictureBox)sender).Name;
                if (ii_saveStringOperation == OverlayTypeWriter2.C_OP_STATIC_MOVE) ii_saveStringOperation = -1;
            }
            else if (buttonStr == "Right")
            {
                ix_mouse_x = x;
                ix_mouse_y = y;
                if (((PictureBox)sender).Name.Contains("STATIC") == true)
                {
                    int aNo = (int)((PictureBox)sender).Tag;
                    cms_staticItem_menu.Tag = ix_staticLabels[aNo];
                    cms_staticItem_menu.Show((Label)ix_staticLabels[aNo], x, y);
                }
                else
                {
                    cms_panel_menu.Tag = null;
                    cms_panel_menu.Show((Control)sender, x, y);
                }
            }
        }

        /// <summary>
        /// Follows itemStatic_MouseMove, with two differences: X is always snapped to an even cell,
        /// and the matching static label from ix_staticLabels moves with the picture.
        /// </summary>
        private void itemStaticLogo_MouseMove(object sender, MouseEventArgs e)
        {
            string textField, alignField, buttonStr;
            int textX, textY, lengthField;
            int x, y;

            x = e.X;
            y = e.Y;
            buttonStr = e.Button.ToString();
            if (buttonStr == "Left")
            {
                int distX, distY;
                Point p = new Point();
                distX = (int)((x - ix_mouse_x) / ix_ScaleX);
                distY = (int)((y - ix_mouse_y) / ix_ScaleY);
                int itemNo;
                switch (((PictureBox)sender).Name)
                {
                    case "st_comment":
                        alignField = m_overlay.commentAlign;
                        lengthField = m_overlay.commentText.Length;
                        textX = m_overlay.commentX + distX;
                        textY = m_overlay.commentY + distY;
                        break;
                    default:
                        // The Tag is only read for non-comment senders, and the comment branch
                        // returns before itemNo is used.
                        itemNo = (int)((PictureBox)sender).Tag;
                        textX = m_overlay.staticField_GetX(itemNo) + distX;
                        textY = m_overlay.staticField_GetY(itemNo) + distY;
                        textField = m_overlay.staticField_GetText(itemNo);
                        if (textField.ToLower().StartsWith("img:"))
                        {
                            lengthField = textField.Length;
                            if (lengthField > 8) lengthField = 8;
                        }
                        else
                            lengthField = textField.Length;
                        alignField = "LEFT";
                        break;
                }

                if ((textX % 2) != 0)
                {
                    textX--;
                }
                switch (alignField)
                {
                    case "LEFT":
                        if ((textX + lengthField) > ix_overlayWidth) textX = ix_overlayWidth - lengthField;
                        if (textX < 0) textX = 0;
                        if (textY > (ix_overlayHeight - 1)) textY = (ix_overlayHeight - 1);
                        if (textY < 0) textY = 0;
                        break;
                    case "RIGHT":
                        if (textX > (ix_overlayWidth - 1)) textX = (ix_overlayWidth - 1);
                        if ((textX - lengthField) < 0) textX = lengthField;
                        if (textY > (ix_overlayHeight - 1)) textY = (ix_overlayHeight - 1);
                        if (textY < 0) textY = 0;
                        break;
                    default:
                        if ((textX + lengthField / 2) > (ix_overlayWidth - 1)) textX = ix_overlayWidth - 1 - (int)(lengthField / 2.0);
                        if ((textX - lengthField / 2) < 0) textX = lengthField / 2;
                        if (textY > (ix_overlayHeight - 1)) textY = (ix_overlayHeight - 1);
                        if (textY < 0) textY = 0;
                        break;
                }
                p.X = (int)(textX * ix_ScaleX);
                p.Y = (int)(textY * ix_ScaleY);
                distX = (int)(textX * ix_ScaleX - lengthField * (alignField == "LEFT" ? 0 :
                    (alignField == "RIGHT" ? ix_ScaleX : ix_ScaleX / 2)));
                if (distX < 0) distX = 0;
                p.X = (int)ix_offsetX + distX;
                p.Y = (int)ix_offsetY + (int)(textY * ix_ScaleY);
                switch (((PictureBox)sender).Name)
                {
                    case "st_comment":
                        m_overlay.commentX = textX;
                        m_overlay.commentY = textY;
                        st_comment.Location = p;
                        return;
                    default:
                        itemNo = (int)((PictureBox)sender).Tag;
                        m_overlay.staticField_SetX(itemNo, textX);
                        m_overlay.staticField_SetY(itemNo, textY);
                        ((PictureBox)sender).Location = p;
                        ix_staticLabels[itemNo].Location = p;
                        break;
                }
                if (ii_saveStringOperation != OverlayTypeWriter2.C_OP_STATIC_MOVE)
                {
                    ii_savedStringX = (int)textX;
                    ii_savedStringY = (int)textY;
                }
                ii_saveStringOperation = OverlayTypeWriter2.C_OP_STATIC_MOVE;
                ii_savedStringNoLines = itemNo;
                ii_savedStringTargetX = (int)textX;
                ii_savedStringTargetY = (int)textY;
                is_savedString = ix_mouseObject;
            }
        }

        /// <summary>
        /// Clearing ix_mouseObject ends the drag. The position read into locals is not used further
        /// here.
        /// </summary>
        private void itemStaticLogo_MouseUp(object sender, MouseEventArgs e)
        {
            string buttonStr;
            int x, y;
            int newX = 0, newY = 0;

            x = e.X;
            y = e.Y;
            buttonStr = e.Button.ToString();
            if (buttonStr == "Left")
            {
                switch (((PictureBox)sender).Name)
                {
                    case "st_comment":
                        newX = m_overlay.commentX;
                        newY = m_overlay.commentY;
                        break;
                    default:
                        newX = ((PictureBox)sender).Location.X;
                        newY = ((PictureBox)sender).Location.Y;
                        break;
                }
            }
            ix_mouseObject = "";
        }

        /// <summary>
        /// Maps a field index from 0 to 11 to its show menu item. Any other index returns the first
        /// item rather than null.
        /// </summary>
        private ToolStripMenuItem tsmiField_get(int fieldId)
        {
            switch (fieldId)
            {
                case 0:
                    return tsmi_dataField_show1;
                case 1:
                    return tsmi_dataField_show2;
                case 2:
                    return tsmi_dataField_show3;
                case 3:
                    return tsmi_dataField_show4;
                case 4:
                    return tsmi_dataField_show5;
                case 5:
                    return tsmi_dataField_show6;
                case 6:
                    return tsmi_dataField_show7;
                case 7:
                    return tsmi_dataField_show8;
                case 8:
                    return tsmi_dataField_show9;
                case 9:
                    return tsmi_dataField_show10;
                case 10:
                    return tsmi_dataField_show11;
                case 11:
                    return tsmi_dataField_show12;
            }
            return tsmi_dataField_show1;
        }

        /// <summary>
        /// Field labels work like the static ones. A left press resets a finished field-move
        /// record, and a right press opens the panel menu.
        /// </summary>
        private void item_MouseDown(object sender, MouseEventArgs e)
        {
            string buttonStr;
            int x, y;

            x = e.X;
            y = e.Y;
            buttonStr = e.Button.ToString();
            if (buttonStr == "Left")
            {
                ix_mouse_x = x;
                ix_mouse_y = y;
                ix_mouseObject = ((Label)sender).Name;
                if (ii_saveStringOperation == OverlayTypeWriter2.C_OP_FIELD_MOVE) ii_saveStringOperation = -1;
            }
            else if (buttonStr == "Right")
            {
                int layerFromPage = getLayerFromPage;
                ix_mouse_x = x;
                ix_mouse_y = y;
                // The four layer items are cleared before being set, so checks left over from the
                // previously clicked field do not carry over. Bits 1, 2, 4 and 8 of the layer
                // check items 1 to 4; for example, layer 5 checks items 1 and 3. Item 0 is left
                // untouched.
                if (((Label)sender).Name.Contains("FIELD") == true)
                {
                    int aInt = (int)(((Label)sender).Tag);
                    int layerField = m_overlay.serialField_GetLayer(aInt);
                    cms_fieldItem_menu.Tag = sender;
                    ((ToolStripMenuItem)cms_fieldItem_menu.Items[1]).Checked = false;
                    ((ToolStripMenuItem)cms_fieldItem_menu.Items[2]).Checked = false;
                    ((ToolStripMenuItem)cms_fieldItem_menu.Items[3]).Checked = false;
                    ((ToolStripMenuItem)cms_fieldItem_menu.Items[4]).Checked = false;
                    if ((layerField & 1) == 1)
                    {
                        ((ToolStripMenuItem)cms_fieldItem_menu.Items[1]).Checked = true;
                    }
                    if ((layerField & 2) == 2)
                    {
                        ((ToolStripMenuItem)cms_fieldItem_menu.Items[2]).Checked = true;
                    }
                    if ((layerField & 4) == 4)
                    {
                        ((ToolStripMenuItem)cms_fieldItem_menu.Items[3]).Checked = true;
                    }
                    if ((layerField & 8) == 8)
                    {
                        ((ToolStripMenuItem)cms_fieldItem_menu.Items[4]).Checked = true;
                    }
                    updateFieldMenu(1, true);
                    // cms_fieldItem_menu is only tagged here. The menu actually shown is
                    // cms_panel_menu, which also gets the field label as its Tag.
                    cms_panel_menu.Tag = sender;
                    cms_panel_menu.Show((Control)sender, x, y);
                }
                else
                {
                    // Non-field labels get the panel menu with no Tag, after updateFieldMenu is
                    // called with false.
                    updateFieldMenu(1, false);
                    cms_panel_menu.Tag = null;
                    cms_panel_menu.Show((Control)sender, x, y);
                }
            }
        }
    }
}
