/*
 * Lets the user edit one input's source (COM port, TCP/UDP address or another input) and its
 * block/field parsing, and moves those settings between the form's controls and two config
 * objects. cb_reset copies ix_serialConfig and ix_blockConfig into the controls and clears the
 * dirty flags. Most change handlers set ib_dirty. cb_apply writes the controls back and saves both
 * configs, and returns false when a port was picked from the dropdown (ib_dirty_com). The
 * collapse/expand toggles and the radio handlers change visibility or height and then call
 * OnResize, where the group boxes are stacked again. Templates load or save this input's registry
 * subtree as an XML file, and a template load rebinds the config objects and reruns the form's
 * Load handler.
 */
using System;
using System.Drawing;
using System.Management;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TELNEREX
{
    public partial class SerialInputSetup2 : System.Windows.Forms.Form
    {



        /// <summary>
        /// Cancelling the unsaved-changes prompt sets e.Cancel and returns at once, so the form
        /// stays open and nothing is shut down. Otherwise the overlay timer stops and the input is
        /// shut down only if this form owns it: the stand-alone ix_serialInput, or the parent
        /// serial when ib_parentSerialOpenedHere says it was opened here.
        /// </summary>
        private void SerialInputSetup2_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ib_dirty)
            {
                if (MessageBox.Show("You have made changes but have not yet saved them.\n\nIf you continue you will loose your changes.\n\nContinue anyway ?", "Unsaved Changes", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.OK)
                {
                    e.Cancel = true;
                    return;
                }
            }

            timer_overlay.Enabled = false;
            if (ig_ParentSerial == null)
            { // normal stand-alone operation.
                if (ix_serialInput != null)
                {
                    if (ix_serialInput.isOpen) ix_serialInput.shutdown(true);
                    ix_serialInput = null;
                }
            }
            else
            {
                if (ib_parentSerialOpenedHere)
                { // we opened it here so we need to close it here.
                    ig_ParentSerial.shutdown(true);
                }
            }

            // The parent caption is built from the saved config, not from unsaved control values.
            // For example input 1 on COM3 at 9600 baud with 8 data bits gives "Input 1
            // [COM3:9600-8-<parity>-<stop bits>]".
            if (ig_ParentGroupbox != null) ig_ParentGroupbox.Text = "Input " + m_serial + " [" + ix_serialConfig.serialConfig.serialPort + ":" + ix_serialConfig.serialConfig.sBaudRate + "-" + ix_serialConfig.serialConfig.sDataBits + "-" + serialConfig.parity2string(ix_serialConfig.serialConfig.sPartity) + "-" + serialConfig.stopbits2string(ix_serialConfig.serialConfig.sStopBits) + "]";
        }

        /// <summary>
        /// Width is 1040 while any of the three section toggles shows "-" (expanded) and 532
        /// otherwise, in both modes. The two branches differ only in the raw panel's visibility and
        /// in the column labels.
        /// </summary>
        private void SerialInputSetup2_Resize(object sender, EventArgs e)
        {
            if (rb_inputType_tl.Checked)
            {
                panel_raw.Visible = false;
                lbl_length_to.Text = "TO";
                lbl_offset_from.Text = "FROM";
                lbl_srcField_line.Text = "LINE";
                if (btn_inputType_toggle.Text == "-" || btn_inputSource_toggle.Text == "-" || btn_fields_toggle.Text == "-")
                    this.Width = 1040;
                else
                    this.Width = 532;
            }
            else
            {

                panel_raw.Visible = true;
                lbl_length_to.Text = "Length";
                lbl_offset_from.Text = "Offset";
                lbl_srcField_line.Text = "SrcField";
                if (btn_inputType_toggle.Text == "-" || btn_inputSource_toggle.Text == "-" || btn_fields_toggle.Text == "-")
                    this.Width = 1040;
                else
                    this.Width = 532;
            }


            // Stacks the sections from the top: gb_inputType starts below gb_inputSource plus both
            // margins. For example Y=10, height 100 and margins of 3 give t_raw = 10 + 3 + 100 + 3
            // = 116. gb_dataFields and the button row follow in the same way.
            int t_raw = gb_inputSource.Location.Y + gb_inputSource.Margin.Bottom + gb_inputSource.Height + gb_inputType.Margin.Top;
            int t_fields = t_raw + gb_inputType.Margin.Bottom + gb_inputType.Height + gb_dataFields.Margin.Top;
            int t_bottom = t_fields + gb_dataFields.Height + gb_dataFields.Margin.Bottom + btn_apply.Margin.Top;

            // Despite its name, tm_width is the bottom edge of gb_taylorLann. tm_height is the
            // minimum form height for the TL layout. C# has no octal literals, so 050 here and 054
            // below are plain 50 and 54.
            int tm_width = gb_taylorLann.Location.Y + gb_taylorLann.Height;
            int tm_height = tm_width + 050 - lv_params.Height + 136;

            gb_inputType.Location = new Point(gb_inputType.Location.X, t_raw);
            gb_dataFields.Location = new Point(gb_dataFields.Location.X, t_fields);

            btn_apply.Location = new Point(btn_apply.Location.X, t_bottom);
            btn_reset.Location = new Point(btn_reset.Location.X, t_bottom);
            btn_close.Location = new Point(btn_close.Location.X, t_bottom);

            int t_bottom2 = t_bottom + btn_apply.Height + btn_apply.Margin.Bottom;
            int tm_height2 = t_bottom2 + 054;
            // In raw mode, or when the button row needs more room than the TL minimum, the height
            // is set exactly to the button-row bottom plus 54. Otherwise the height only grows to
            // tm_height and is never reduced. Example: t_bottom2 = 400 gives tm_height2 = 454; in
            // TL mode with tm_height = 500 the form becomes at least 500 tall.
            if ((tm_height2 > tm_height) || (!rb_inputType_tl.Checked))
                this.Height = tm_height2;
            else
            {
                if (this.Height < tm_height) this.Height = tm_height;
            }
        }

        private void cb_reset()
        {
            sle_serialPort.Text = ix_serialConfig.serialConfig.serialPort;
            // An empty stored port leaves the dropdown's current text unchanged, while
            // sle_serialPort is still set to empty.
            if (ix_serialConfig.serialConfig.serialPort != "") ddlb_serialPort.Text = ix_serialConfig.serialConfig.serialPort;
            ddlb_baudRate.Text = ix_serialConfig.serialConfig.sBaudRate.ToString();
            ddlb_dataBits.Text = ix_serialConfig.serialConfig.sDataBits.ToString();
            ddlb_parity.Text = ix_serialConfig.serialConfig.sPartity.ToString();
            ddlb_stopBits.Text = serialConfig.stopbits2string(ix_serialConfig.serialConfig.sStopBits);
            ddlb_flowControl.Text = serialConfig.flowControl2string(ix_serialConfig.serialConfig.sFlowControl);

            // The "Filter" test comes first, so a port containing "Filter" anywhere is treated as
            // another input even if it also has a network prefix.
            if (sle_serialPort.Text.Contains("Filter"))
            {
                ddlb_baudRate.Enabled = false;
                ddlb_parity.Enabled = false;
                ddlb_dataBits.Enabled = false;
                ddlb_stopBits.Enabled = false;
                ddlb_flowControl.Enabled = false;
                ddlb_inputClone_source.Text = sle_serialPort.Text;
                rb_InputAnother.Checked = true;
            }
            else
                if (sle_serialPort.Text.StartsWith("TCP://") || sle_serialPort.Text.StartsWith("UDP://"))
                {
                    ddlb_baudRate.Enabled = false;
                    ddlb_parity.Enabled = false;
                    ddlb_dataBits.Enabled = false;
                    ddlb_stopBits.Enabled = false;
                    ddlb_flowControl.Enabled = false;
                    // Substring(6) removes the six-character prefix, and the number of
                    // ':'-separated pieces then decides how the rest is split. "host:4000" has 2
                    // pieces and gives address "host" and port "4000". With 1 or 4 pieces, or any
                    // other count not handled, the whole text becomes the address and the port
                    // defaults to 2001.
                    string tipaddr = sle_serialPort.Text.Substring(6);
                    string[] tarr = tipaddr.Split(':');
                    switch (tarr.Length)
                    {
                        case 1: // just address
                            sle_ip_address.Text = tipaddr;
                            sle_ip_port.Text = "2001";
                            break;
                        case 2: // address and port.
                            sle_ip_address.Text = tipaddr.Substring(0, tipaddr.IndexOf(':'));
                            sle_ip_port.Text = tipaddr.Substring(tipaddr.IndexOf(':') + 1);
                            break;
                        case 4: // IPV6 address?
                            sle_ip_address.Text = tipaddr;
                            sle_ip_port.Text = "2001";
                            break;
                        case 5: // IPV6 address + port?
                            sle_ip_port.Text = tarr[4];
                            // With 5 pieces the last piece is the port and the address is the text
                            // before the final colon. For "a:b:c:d:4000" (length 12) that is 12 -
                            // 4 - 1 = 7 characters, "a:b:c:d".
                            sle_ip_address.Text = tipaddr.Substring(0, tipaddr.Length - tarr[4].Length - 1);
                            break;
                        default:
                            sle_ip_address.Text = tipaddr;
                            sle_ip_port.Text = "2001";
                            break;
                    }
                    if (sle_ip_address.Text == "0.0.0.0")
                    {
                        cbx_ip_listener.Checked = true;
                        sle_ip_address.Enabled = false;
                    }
                    else
                    {
                        cbx_ip_listener.Checked = false;
                        sle_ip_address.Enabled = true;
                    }
                    // The stored port decides: on Reset the address handlers above have already
                    // rewritten sle_serialPort with the protocol shown before.
                    if (ix_serialConfig.serialConfig.serialPort.StartsWith("TCP://"))
                    {
                        rb_proto_udp.Checked = false;
                        rb_proto_tcp.Checked = true;
                    }
                    else
                    {
                        rb_proto_tcp.Checked = false;
                        rb_proto_udp.Checked = true;
                    }
                    // The TCP radio is set last, so its CheckedChanged handler shows the TCP/IP
                    // group and the TCP apply button.
                    rb_inputTcp.Checked = true;
                }
                else
                {
                    ddlb_baudRate.Enabled = true;
                    ddlb_parity.Enabled = true;
                    ddlb_dataBits.Enabled = true;
                    ddlb_stopBits.Enabled = true;
                    ddlb_flowControl.Enabled = true;
                    rb_inputCom.Checked = true;
                }

            sle_inputTL_width.Text = ix_blockConfig.dataBlockConfig.ovl_width.ToString();
            sle_inputTL_height.Text = ix_blockConfig.dataBlockConfig.ovl_height.ToString();

            // SourceType 0 or 1 shows the raw panel, 3 checks neither radio and hides both panels,
            // and any other value shows the TL panel. cb_apply writes only 0 or 2, so 1 and 3 can
            // only come from stored config.
            if (ix_blockConfig.dataBlockConfig.SourceType == 0 || ix_blockConfig.dataBlockConfig.SourceType == 1)
            {
                rb_inputType_tl.Checked = false;
                rb_inputType_raw.Checked = true;
                gb_inputType_tl.Visible = false;
                gb_inputType_raw.Visible = true;
            }
            else if (ix_blockConfig.dataBlockConfig.SourceType == 3)
            {
                rb_inputType_raw.Checked = false;
                rb_inputType_tl.Checked = false;
                gb_inputType_raw.Visible = false;
                gb_inputType_tl.Visible = false;
            }
            else
            {
                rb_inputType_raw.Checked = false;
                rb_inputType_tl.Checked = true;
                gb_inputType_raw.Visible = false;
                gb_inputType_tl.Visible = true;
            }

            // decodeString turns the stored token into editable text, and cb_apply stores it back
            // through encodeString. The dropdown mirrors the text box, but cb_apply saves the text
            // box.
            sle_blockEnd.Text = blockConfig.decodeString(ix_blockConfig.dataBlockConfig.BlockEndToken);
            ddlb_blockEnd.Text = sle_blockEnd.Text;

            sle_blockStart.Text = blockConfig.decodeString(ix_blockConfig.dataBlockConfig.BlockStartToken);
            cbx_blockStartStrip.Checked = ix_blockConfig.dataBlockConfig.BlockStripStartToken;

            if (ix_blockConfig.dataBlockConfig.BlockUseStartToken)
            {
                rb_selectBlocksAll.Checked = false;
                rb_selectBlocksStarting.Checked = true;
            }
            else
            {
                rb_selectBlocksStarting.Checked = false;
                rb_selectBlocksAll.Checked = true;
            }

            if (ix_blockConfig.dataBlockConfig.FieldUseFixedWidth)
            {
                rb_separatorToken.Checked = false;
                rb_separatorFixed.Checked = true;
            }
            else
            {
                rb_separatorFixed.Checked = false;
                rb_separatorToken.Checked = true;
            }

            // is_lastFieldSeparator starts as the loaded separator so that
            // sle_fieldSeparator_TextChanged can later strip the old separator from the start
            // token.
            is_lastFieldSeparator = sle_fieldSeparator.Text = blockConfig.decodeString(ix_blockConfig.dataBlockConfig.FieldSeparator);
            // String.EndsWith("") is true, so an empty separator always checks the strip-separator
            // box here.
            if (sle_blockStart.Text.EndsWith(sle_fieldSeparator.Text))
                cbx_blockStartStripSeparator.Checked = true;
            else
                cbx_blockStartStripSeparator.Checked = false;
            // This line only enables the box. Nothing in cb_reset disables it again.
            if (cbx_blockStartStrip.Checked) cbx_blockStartStripSeparator.Enabled = true;

            cbx_logToCSV.Checked = ix_blockConfig.dataBlockConfig.BlockLogEnabled;

            // Every field array is read at indexes 0 through 11, so each must hold at least 12
            // controls.
            for (int i = 0; i < 12; i++)
            {
                ig_FieldName[i].Text = ix_blockConfig.dataBlockConfig.getFieldName(i);
                ig_srcFieldId[i].Value = ix_blockConfig.dataBlockConfig.getFieldSrcId(i);
                ig_FieldOffset[i].Value = ix_blockConfig.dataBlockConfig.getFieldOffset(i);
                ig_FieldLength[i].Value = ix_blockConfig.dataBlockConfig.getFieldLength(i);
                ig_StripWS[i].Checked = ix_blockConfig.dataBlockConfig.getFieldStripWS(i);
            }
            // The flags are cleared last because the control setters above fire change handlers
            // that set ib_dirty, and a port selection can also set ib_dirty_com.
            ib_dirty = false;
            ib_dirty_com = false;
        }

        /// <summary>
        /// Writes back only when ib_dirty is set: the serial settings are converted from the
        /// dropdown text and saved first, then the block and field settings. The return value does
        /// not depend on whether anything was saved. It is false exactly once after a dropdown port
        /// change, which lets the caller ask whether to close, and true otherwise.
        /// </summary>
        private bool cb_apply()
        {
            if (ib_dirty)
            {

                ix_serialConfig.serialConfig.serialPort = sle_serialPort.Text;
                ix_serialConfig.serialConfig.sBaudRate = serialConfig.string2baudrate(ddlb_baudRate.Text);
                ix_serialConfig.serialConfig.sDataBits = serialConfig.string2dataBits(ddlb_dataBits.Text);
                ix_serialConfig.serialConfig.sStopBits = serialConfig.string2stopBits(ddlb_stopBits.Text);
                ix_serialConfig.serialConfig.sPartity = serialConfig.string2parity(ddlb_parity.Text);
                ix_serialConfig.serialConfig.sFlowControl = serialConfig.string2flowControl(ddlb_flowControl.Text);
                ix_serialConfig.save();
                // Width or height text that does not parse as an integer keeps the stored value.
                int t_ovl;
                if (int.TryParse(sle_inputTL_height.Text, out t_ovl)) ix_blockConfig.dataBlockConfig.ovl_height = t_ovl;
                if (int.TryParse(sle_inputTL_width.Text, out t_ovl)) ix_blockConfig.dataBlockConfig.ovl_width = t_ovl;
                // Any state other than raw checked stores 2, including the case where neither type
                // radio is checked.
                ix_blockConfig.dataBlockConfig.SourceType = rb_inputType_raw.Checked ? 0 : 2;
                ix_blockConfig.dataBlockConfig.BlockEndToken = blockConfig.encodeString(sle_blockEnd.Text);

                ix_blockConfig.dataBlockConfig.BlockStripStartToken = cbx_blockStartStrip.Checked;
                ix_blockConfig.dataBlockConfig.BlockUseStartToken = rb_selectBlocksStarting.Checked;
                ix_blockConfig.dataBlockConfig.BlockStartToken = blockConfig.encodeString(sle_blockStart.Text);
                ix_blockConfig.dataBlockConfig.BlockLogEnabled = cbx_logToCSV.Checked;
                ix_blockConfig.dataBlockConfig.FieldUseFixedWidth = rb_separatorFixed.Checked;
                ix_blockConfig.dataBlockConfig.FieldSeparator = blockConfig.encodeString(sle_fieldSeparator.Text);

                for (int i = 0; i < 12; i++)
                {
                    ix_blockConfig.dataBlockConfig.setFieldName(i, ig_FieldName[i].Text);
                    ix_blockConfig.dataBlockConfig.setFieldSrcId(i, (int)(ig_srcFieldId[i].Value));
                    ix_blockConfig.dataBlockConfig.setFieldOffset(i, (int)(ig_FieldOffset[i].Value));
                    ix_blockConfig.dataBlockConfig.setFieldLength(i, (int)(ig_FieldLength[i].Value));
                    ix_blockConfig.dataBlockConfig.setFieldStripWS(i, ig_StripWS[i].Checked);
                }
                ix_blockConfig.save();
                ib_dirty = false;
            }
            if (ib_dirty_com)
            {
                ib_dirty_com = false;
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Handles a port typed into the dropdown, using the same keyword rules as
        /// SelectedIndexChanged. "Filter" copies and locks the text, "Other" unlocks the free-text
        /// box and leaves its text, "Select" clears it, and anything else copies it. Unlike a
        /// selection, this path never sets ib_dirty_com and never sets the clone source.
        /// </summary>
        private void ddlb_serialPort_LostFocus(object sender, EventArgs e)
        {
            if (ib_formLoading) return;
            if (ddlb_serialPort.Text.Contains("Filter"))
            {
                sle_serialPort.Enabled = false;
                sle_serialPort.Text = ddlb_serialPort.Text;
            }
            else
                if (ddlb_serialPort.Text.Contains("Other"))
                    sle_serialPort.Enabled = true;
                else
                {
                    sle_serialPort.Enabled = false;
                    if (ddlb_serialPort.Text.Contains("Select"))
                    {
                        sle_serialPort.Text = "";
                    }
                    else
                    {
                        sle_serialPort.Text = ddlb_serialPort.Text;
                    }
                }
            ib_dirty = true;
        }

        /// <summary>
        /// Unlike LostFocus, this handler has no loading guard, so it marks ib_dirty even while the
        /// form loads. Only ib_dirty_com is guarded.
        /// </summary>
        private void ddlb_serialPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlb_serialPort.Text.Contains("Filter"))
            {
                sle_serialPort.Enabled = false;
                sle_serialPort.Text = ddlb_serialPort.Text;
                ddlb_inputClone_source.Text = sle_serialPort.Text;
            }
            else
                if (ddlb_serialPort.Text.Contains("Other"))
                    sle_serialPort.Enabled = true;
                else
                {
                    sle_serialPort.Enabled = false;
                    if (ddlb_serialPort.Text.Contains("Select"))
                    {
                        sle_serialPort.Text = "";
                    }
                    else
                    {
                        // ib_dirty_com makes the next cb_apply return false, so btn_apply_Click
                        // asks whether to close rather than closing.
                        if (!ib_formLoading) ib_dirty_com = true;
                        sle_serialPort.Text = ddlb_serialPort.Text;
                    }
                }
            ib_dirty = true;
        }

        /// <summary>
        /// The start-token box and its strip option are usable only in "starting with" mode.
        /// rb_selectBlocksStarting_CheckedChanged applies the same rule from the other radio.
        /// </summary>
        private void rb_selectBlocksAll_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_selectBlocksAll.Checked)
            {
                sle_blockStart.Enabled = false;
                cbx_blockStartStrip.Enabled = false;
            }
            else
            {
                cbx_blockStartStrip.Enabled = true;
                sle_blockStart.Enabled = true;
            }
            ib_dirty = true;
        }

        /// <summary>
        /// The separator text is usable only in token mode. rb_separatorToken_CheckedChanged
        /// applies the same rule from the other radio.
        /// </summary>
        private void rb_separatorFixed_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_separatorFixed.Checked)
                sle_fieldSeparator.Enabled = false;
            else
                sle_fieldSeparator.Enabled = true;
            ib_dirty = true;
        }

        private void rb_selectBlocksStarting_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_selectBlocksStarting.Checked)
            {
                cbx_blockStartStrip.Enabled = true;
                sle_blockStart.Enabled = true;
            }
            else
            {
                cbx_blockStartStrip.Enabled = false;
                sle_blockStart.Enabled = false;
            }
            ib_dirty = true;
        }

        private void rb_separatorToken_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_separatorToken.Checked)
                sle_fieldSeparator.Enabled = true;

            else
                sle_fieldSeparator.Enabled = false;
            ib_dirty = true;
        }

        private void ddlb_blockEnd_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Setting the text box also fires sle_blockEnd_TextChanged. The text box value is the
            // one cb_apply saves.
            sle_blockEnd.Text = ddlb_blockEnd.Text;
            ib_dirty = true;
        }

        private void sle_blockEnd_TextChanged(object sender, EventArgs e)
        {
            ib_dirty = true;
        }

        /// <summary>
        /// While the start token is stripped, keeps the strip-separator box in step with whether
        /// the start token ends with the separator. An empty start token with a non-empty separator
        /// clears the box. An empty separator leaves the box as it is.
        /// </summary>
        private void sle_blockStart_TextChanged(object sender, EventArgs e)
        {
            ib_dirty = true;
            if (cbx_blockStartStrip.Checked)
            {
                if (sle_blockStart.Text != "" && sle_fieldSeparator.Text != "")
                {
                    if (sle_blockStart.Text.EndsWith(sle_fieldSeparator.Text))
                        cbx_blockStartStripSeparator.Checked = true;
                    else
                        cbx_blockStartStripSeparator.Checked = false;
                }
                else
                {
                    if (sle_fieldSeparator.Text != "") cbx_blockStartStripSeparator.Checked = false;
                }
            }
        }

        /// <summary>
        /// When both strip options are on, the old separator suffix on the start token is replaced
        /// by the new one. Example: start "HDR,", old ",", new ";". The "," is removed, giving
        /// "HDR", which briefly clears the box through sle_blockStart_TextChanged. Appending then
        /// gives "HDR;" and checks the box again.
        /// </summary>
        private void sle_fieldSeparator_TextChanged(object sender, EventArgs e)
        {
            ib_dirty = true;
            if (cbx_blockStartStrip.Checked)
            {
                if (cbx_blockStartStripSeparator.Checked)
                {
                    if (is_lastFieldSeparator != "" && is_lastFieldSeparator != sle_fieldSeparator.Text)
                    { // remove the old field separator before we add the new one
                        if (sle_blockStart.Text != "")
                        {
                            if (sle_blockStart.Text.EndsWith(is_lastFieldSeparator))
                            {
                                // If the start token is only the old separator, it becomes empty
                                // instead of taking a zero-length substring.
                                if (sle_blockStart.Text.Length > is_lastFieldSeparator.Length)
                                    sle_blockStart.Text = sle_blockStart.Text.Substring(0, sle_blockStart.Text.Length - is_lastFieldSeparator.Length);
                                else
                                    sle_blockStart.Text = "";
                            }
                        }
                    }
                    sle_blockStart.Text += sle_fieldSeparator.Text;
                }
            }
            else
            {
            }
            // This runs on every edit, even with stripping off, so the next edit compares against
            // the latest separator.
            is_lastFieldSeparator = sle_fieldSeparator.Text;
        }

        private void sle_serialPort_TextChanged(object sender, EventArgs e)
        {
            ib_dirty = true;
        }

        private void ddlb_baudRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            ib_dirty = true;
        }

        private void ddlb_dataBits_SelectedIndexChanged(object sender, EventArgs e)
        {
            ib_dirty = true;
        }

        private void ddlb_parity_SelectedIndexChanged(object sender, EventArgs e)
        {
            ib_dirty = true;
        }

        private void ddlb_stopBits_SelectedIndexChanged(object sender, EventArgs e)
        {
            ib_dirty = true;
        }

        private void ddlb_flowControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            ib_dirty = true;
        }

        private void btn_reset_Click(object sender, EventArgs e)
        {
            // Discards edits by reloading the controls from ix_serialConfig and ix_blockConfig.
            cb_reset();
        }

        private void btn_apply_Click(object sender, EventArgs e)
        {
            // The TCP apply handler runs first, in TCP mode with its button visible, so any
            // changes it makes count before the dirty flags are read.
            if (btn_tcp_apply.Visible && rb_inputTcp.Checked) btn_tcp_apply_Click(null, null);
            bool Exit = false;
            // Exit is decided before applying. A click with pending changes saves and stays open,
            // and a click with nothing pending closes the form. After a dropdown port change, the
            // Yes/No prompt decides instead.
            if (!ib_dirty && !ib_dirty_com) Exit = true;
            if (cb_apply())
            {
                if (Exit) this.Close();
            }
            else
            {
                if (MessageBox.Show("COM Port Changes have been applied.\n\nHave you finished setting up this input?\n\nSelect NO to continue with configuration changes\nusing the new COM port without closing.", "COM CHANGES APPLIED", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes) this.Close();
            }
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            timer_overlay.Enabled = false;
            // Close raises FormClosing, which still prompts if ib_dirty is set.
            this.Close();
        }

        private void nud_len_ValueChanged(object sender, EventArgs e)
        {
            ib_dirty = true;
        }

        private void nud_offset_ValueChanged(object sender, EventArgs e)
        {
            ib_dirty = true;
        }

        private void nud_srcFieldId_ValueChanged(object sender, EventArgs e)
        {
            ib_dirty = true;
        }

        private void sle_name_TextChanged(object sender, EventArgs e)
        {
            ib_dirty = true;
        }

        private void cbx_strip_CheckedChanged(object sender, EventArgs e)
        {
            ib_dirty = true;
        }

        /// <summary>
        /// Ignored while the form loads. Turning stripping on appends the separator to the start
        /// token if the strip-separator box is checked and the token does not already end with it;
        /// otherwise it checks that box when the token already ends with the separator. Turning
        /// stripping off removes a trailing separator. Example: start "HDR", separator ",": on
        /// gives "HDR,", off gives "HDR" again.
        /// </summary>
        private void cbx_blockStartStrip_CheckedChanged(object sender, EventArgs e)
        {
            if (ib_formLoading) return;
            ib_dirty = true;
            if (cbx_blockStartStrip.Checked)
            {
                cbx_blockStartStripSeparator.Enabled = true;
                if (cbx_blockStartStripSeparator.Checked)
                {
                    // EndsWith("") is true, so an empty separator appends nothing.
                    if (!sle_blockStart.Text.EndsWith(sle_fieldSeparator.Text))
                        sle_blockStart.Text += sle_fieldSeparator.Text;
                }
                else
                    if (sle_fieldSeparator.Text != "")
                    {
                        if (sle_blockStart.Text.EndsWith(sle_fieldSeparator.Text))
                            cbx_blockStartStripSeparator.Checked = true;
                    }
            }
            else
            {
                cbx_blockStartStripSeparator.Enabled = false;

                if (cbx_blockStartStripSeparator.Checked)
                {
                    if (sle_blockStart.Text != "" && sle_fieldSeparator.Text != "")
                    {
                        if (sle_blockStart.Text.EndsWith(sle_fieldSeparator.Text))
                        {
                            if (sle_blockStart.Text.Length > sle_fieldSeparator.Text.Length)
                                sle_blockStart.Text = sle_blockStart.Text.Substring(0, sle_blockStart.Text.Length - sle_fieldSeparator.Text.Length);
                            else
                                sle_blockStart.Text = "";
                        }
                    }
                }
            }
            // With live raw preview on, every pending change is saved at once. The return value is
            // ignored, so no close prompt appears.
            if (cbx_rawLive_enable.Checked)
            {
                cb_apply();
            }
        }

        private void groupBox5_DoubleClick(object sender, EventArgs e)
        {
            // Each of the 12 source-field spinners flips its own Enabled state, so spinners that
            // start out different stay different.
            for (int i = 0; i < 12; i++)
            {
                ig_srcFieldId[i].Enabled = !ig_srcFieldId[i].Enabled;    
            }
        }

        private void ddlb_template_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlb_template.Text == "NONE")
                btn_useTemplate.Visible = false;
            else
                btn_useTemplate.Visible = true;
        }

        private void ddlb_template_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typing is swallowed, so a template can only be picked from the list.
            e.Handled = true;
        }

        /// <summary>
        /// The template file name is the text before the first ':' plus "_template.msx". For
        /// example "ABC: description" gives "ABC_template.msx", a relative path checked against the
        /// current directory. The file is loaded into this input's registry subtree under HKCU,
        /// named by REGISTRY_BASE and m_serial.
        /// </summary>
        private void btn_useTemplate_Click(object sender, EventArgs e)
        {
            string g_template = ddlb_template.Text;
            if (g_template.StartsWith("NONE"))
            {
                btn_useTemplate.Visible = false;
                return;
            }
            else if(g_template.IndexOf(':') < 0)
            {
                MessageBox.Show("Selected template is not valid", "BAD TEMPLATE SELECTED", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }
            string s_template = g_template.Substring(0, g_template.IndexOf(':')) + "_template.msx";
            string p_regbase = this.ix_pOptions.REGISTRY_BASE + "\\DBLOCK-" + m_serial.ToString();

            if (!File.Exists(s_template))
            {
                MessageBox.Show("The selected template is missing or can not be opened.\n\nPlease check the template folder or contact your supplier for assistance", "TEMPLATE MISSING", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
            else {
                if (MessageBox.Show("Applying this template will take immediate effect and can not be un-done.\n\nAll changes will be lost and replaced with the saved template.\nAre you sure you wish to continue ?", "APPLY TEMPLATE", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                {
                    // ib_formLoading is set before reloading so that guarded handlers neither mark
                    // the form dirty nor apply while controls are refilled. Only the failure
                    // branch clears it here.
                    ib_formLoading = true;
                    if (QSRRegistry.loadRegFromXMLFile(s_template, QSRRegistry.QSR_REGKEY.HKCU, p_regbase, false))
                    {
                        ix_pOptions.loadREG(false);
                        // The options are reloaded from the registry, so the config references
                        // must be taken again for this input. An m_serial outside 1 to 4 keeps the
                        // old references.
                        switch (m_serial)
                        {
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
                        }
                        SerialInputSetup2_Load(null, null);
                        // The toggle is invoked with its own button as sender because the handler
                        // reads the GroupBoxContainer from the sender's Tag.
                        btn_inputSource_toggle_Click(btn_inputSource_toggle, System.EventArgs.Empty);
                        btn_useTemplate.Visible = false;
                        ddlb_template.Text = "NONE";
                    }
                    else ib_formLoading = false;
                }
            }
            
        }

        /// <summary>
        /// Exports this input's registry subtree under HKCU to a template file. A name ending in
        /// "_template" gets ".msx", a name already ending in "_template.msx" is kept, and any other
        /// name gets "_template.msx" appended.
        /// </summary>
        private void btn_saveAs_Click(object sender, EventArgs e)
        {
            string p_regbase = this.ix_pOptions.REGISTRY_BASE + "\\DBLOCK-" + m_serial.ToString();
            string t_filename = "new_template.msx";

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "MSX Template File|*.msx";
            dlg.Title = "Select the MSX Template File (should end in _template)";
            dlg.FileName = t_filename;
            if (t_filename != "") dlg.InitialDirectory = Path.GetDirectoryName(t_filename);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                t_filename = dlg.FileName;
            }
            else return;

            if (t_filename.EndsWith("_template"))
                t_filename += ".msx";
            else if (!t_filename.EndsWith("_template.msx"))
                t_filename += "_template.msx";

            QSRRegistry.saveRegToXMLfile(t_filename, QSRRegistry.QSR_REGKEY.HKCU, p_regbase, true, true, false);
        }
        /// <summary>
        /// Whole seconds since 1970-01-01 UTC. The cast truncates the fraction.
        /// </summary>
        public Int64 UnixTimeNow()
        {
            return (Int64)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
        }
        /// <summary>
        /// Clicks whose whole-second timestamps differ by less than 2 raise last_count, and a
        /// slower click resets it to 0. From the third quick follow-up on, each further quick click
        /// toggles the save-as button. Example: clicks at 100, 100, 101 and 101 give counts 0, 1, 2
        /// and 3, so the fourth click shows the button.
        /// </summary>
        private void gb_template_click(object sender, EventArgs e)
        {
            Int64 t = UnixTimeNow();
            if ((t - last_ut) < 2)
            {
                last_ut = t;
                last_count++;
                if (last_count >= 3)
                {
                    btn_saveAs.Visible = !btn_saveAs.Visible;
                }
            }
            else
            {
                last_count = 0;
                last_ut = t;
            }

        }

        /// <summary>
        /// The handler does not test Checked, so it runs when the radio is cleared as well as when
        /// it is checked. Outside loading, copying the dropdown into the port text also marks the
        /// form dirty through sle_serialPort_TextChanged.
        /// </summary>
        private void rb_inputCom_CheckedChanged(object sender, EventArgs e)
        {
            if (!ib_formLoading)
            {
                if (sle_serialPort.Text != ddlb_serialPort.Text) sle_serialPort.Text = ddlb_serialPort.Text;
            }
            gb_inputProperty_another.Visible = false;
            gb_inputProperty_tcpip.Visible = false;
            gb_inputProperty_serial.Visible = true;
        }

        private void rb_inputTcp_CheckedChanged(object sender, EventArgs e)
        {

            gb_inputProperty_another.Visible = false;
            gb_inputProperty_serial.Visible = false;
            gb_inputProperty_tcpip.Visible = true;
            // Showing this button makes btn_apply_Click run the TCP apply handler first while TCP
            // mode is selected.
            btn_tcp_apply.Visible = true;
        }

        private void rb_InputAnother_CheckedChanged(object sender, EventArgs e)
        {
            gb_inputProperty_tcpip.Visible = false;
            gb_inputProperty_serial.Visible = false;
            gb_inputProperty_another.Visible = true;
        }

        private void rb_inputNexus_CheckedChanged(object sender, EventArgs e)
        {
            gb_inputProperty_tcpip.Visible = false;
            gb_inputProperty_serial.Visible = false;
            // All three property groups are hidden, so this source shows no settings.
            gb_inputProperty_another.Visible = false;
        }


        /// <summary>
        /// "+" means collapsed. Expanding restores the base title and normal height, and collapses
        /// the input-type section if it is open. The nested call takes the collapse branch, so the
        /// two handlers never loop. The sender must be a Button whose Tag holds a
        /// GroupBoxContainer.
        /// </summary>
        private void btn_inputSource_toggle_Click(object sender, EventArgs e)
        {
            Button sB = (Button)sender;
            GroupBoxContainer groupBox = (GroupBoxContainer)(sB.Tag);
            if (sB.Text == "+")
            {
                groupBox.gb.Text = groupBox.gb_baseTitle;
                sB.Text = "-";
                groupBox.gb.Height = groupBox.heightNormal;
                if (btn_inputType_toggle.Text == "-")
                {
                    btn_inputType_toggle_Click(btn_inputType_toggle, System.EventArgs.Empty);
                }
            }
            else
            {
                // The collapsed title summarises the choice, for example "<title> : COM-PORT :
                // COM3", or without the COM label in other modes.
                groupBox.gb.Text = groupBox.gb_baseTitle + " : " + (rb_inputCom.Checked ? "COM-PORT : " : "") + ddlb_serialPort.Text;
                sB.Text = "+";
                groupBox.gb.Height = groupBox.heightMinimised;
            }
            this.OnResize(EventArgs.Empty);
        }

        private void rb_proto_udp_CheckedChanged(object sender, EventArgs e)
        {
            if (ib_formLoading) return;
            if (rb_proto_udp.Checked)
            {
                ib_dirty = true;
                btn_tcp_apply.Visible = true;
                sle_serialPort.Text = "UDP://" + sle_ip_address.Text + ":" + sle_ip_port.Text;
            }

        }

        private void rb_proto_tcp_CheckedChanged(object sender, EventArgs e)
        {
            if (ib_formLoading) return;
            if (rb_proto_tcp.Checked)
            {
                ib_dirty = true;
                btn_tcp_apply.Visible = true;
                sle_serialPort.Text = "TCP://" + sle_ip_address.Text + ":" + sle_ip_port.Text;
            }
        }

        /// <summary>
        /// Mirrors btn_inputSource_toggle_Click: expanding this section collapses the input-source
        /// section, and the collapsed title names the selected protocol.
        /// </summary>
        private void btn_inputType_toggle_Click(object sender, EventArgs e)
        {
            Button sB = (Button)sender;
            GroupBoxContainer groupBox = (GroupBoxContainer)(sB.Tag);
            if (sB.Text == "+")
            {
                groupBox.gb.Text = groupBox.gb_baseTitle;
                sB.Text = "-";
                groupBox.gb.Height = groupBox.heightNormal;

                if (btn_inputSource_toggle.Text == "-")
                {
                    btn_inputSource_toggle_Click(btn_inputSource_toggle,System.EventArgs.Empty);
                }
            }
            else
            {
                groupBox.gb.Text = groupBox.gb_baseTitle + " : " + (rb_inputType_raw.Checked ? "RAW-SERIAL-DATA" : "TAYLOR-LANN OVERLAY PROTOCOL");
                sB.Text = "+";
                groupBox.gb.Height = groupBox.heightMinimised;
            }
            this.OnResize(EventArgs.Empty);
        }

        /// <summary>
        /// Switches the panel, hides the fields toggle and renames the column labels, then lays the
        /// form out again. Outside loading, the apply step runs whether the radio was checked or
        /// cleared, so all pending settings are saved, not only the input type.
        /// </summary>
        private void rb_inputType_raw_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_inputType_raw.Checked)
            {
                gb_inputType_tl.Visible = false;
                gb_inputType_raw.Visible = true;
                btn_fields_toggle.Visible = false;
                ib_dirty = true;
                lbl_length_to.Text = "Length";
                lbl_offset_from.Text = "Offset";
                lbl_srcField_line.Text = "SrcField";
                this.OnResize(EventArgs.Empty);
            }

            if (ib_formLoading) return;

            ib_dirty = true;
            cb_apply();
        }

        /// <summary>
        /// Mirrors the raw handler for the TL protocol and shows the fields toggle. Outside loading
        /// it also saves all pending settings whether the radio was checked or cleared.
        /// </summary>
        private void rb_inputType_tl_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_inputType_tl.Checked)
            {
                gb_inputType_raw.Visible = false;
                gb_inputType_tl.Visible = true;
                btn_fields_toggle.Visible = true;
                lbl_length_to.Text = "TO";
                lbl_offset_from.Text = "FROM";
                lbl_srcField_line.Text = "LINE";
                this.OnResize(EventArgs.Empty);
            }
            if (ib_formLoading) return;
            ib_dirty = true;
            cb_apply();
        }
    }
}
