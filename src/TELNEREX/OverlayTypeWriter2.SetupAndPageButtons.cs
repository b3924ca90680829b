/*
 * Handles the typewriter form's setup buttons, the overlay re-layout after configuration, and
 * commands that arrive from another application as window messages. The setup handlers open modal
 * serial dialogs against the main TELNEREXForm instance. Afterwards they load the resulting block
 * configuration into its input or output object and show that object's field dump. Overlay
 * configuration runs either modally in cf_setup, which re-lays out the grid inline, or
 * non-modally, in which case wf_configureClosed re-lays out the grid when the configure form
 * reports closing. Both layouts share the ix_offset and ix_Scale fields that turn overlay
 * character cells into pixel positions, and WndProc hands message 1083 to cf_appCallback, which
 * decodes cursor, highlight, key and close commands.
 */
namespace TELNEREX
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	
	using PelnoVo.NEXUS;
	using PelnoVo.SyriTixHD;
	
	public partial class OverlayTypeWriter2 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Input 4 is held at index 3 of ix_inputs and shown in gb_input4; ShowDialog is modal, so
		/// the block refresh below runs only after the dialog has closed, and only while that
		/// input's port is not open.
		/// </summary>
		private void cb_setup_in4_Click(object sender, EventArgs e)
		{
			SerialInputSetup2 isetupForm = new SerialInputSetup2(this.m_appOptions);
			isetupForm.serialPort	= 4;
			isetupForm.ig_ParentGroupbox = ((TELNEREXForm)iw_MSTinstance).gb_input4;
			isetupForm.ig_ParentSerial = ((TELNEREXForm)iw_MSTinstance).ix_inputs[3];
			isetupForm.ShowDialog(this);
			
			// setup for downloading '[IN4]' on connect
			if (!((TELNEREXForm)iw_MSTinstance).ix_inputs[3].isOpen)
			{
				((TELNEREXForm)iw_MSTinstance).ix_inputs[3].setBlockInfo(((TELNEREXForm)iw_MSTinstance).ix_options.gx_blockIn4.dataBlockConfig);
				((TELNEREXForm)iw_MSTinstance).sle_in_fields4.Text = ((TELNEREXForm)iw_MSTinstance).ix_inputs[3].getPropertyBag().dump();
			}

			// so press key does nto activate button
			cb_setup_in4.Focus();
		}

		/// <summary>
		/// Sets up the output chosen by ii_outputNumber: 0 means the first output and any other
		/// value the second. The dialog receives the 1-based output number, the shared overlay by
		/// reference and the field lists.
		/// </summary>
		private void cb_setup_out_Click(object sender, EventArgs e)
		{
			SerialOutputSetup2 osetupForm = new SerialOutputSetup2(this.m_appOptions, ii_outputNumber + 1, ref m_overlay, this.ix_MSTinfo, this.ix_nexusFields);
			// Index 0 wires the dialog to gb_output1 and the primary typewriter; any other index
			// uses gb_output2 and the secondary typewriter.
			if (ii_outputNumber == 0)
			{
				osetupForm.ig_ParentGroupbox = ((TELNEREXForm)iw_MSTinstance).gb_output1;
				osetupForm.iw_ParentTypewriter = ((TELNEREXForm)iw_MSTinstance).iw_typewriter2;
			}
			else
			{
				osetupForm.ig_ParentGroupbox = ((TELNEREXForm)iw_MSTinstance).gb_output2;
				osetupForm.iw_ParentTypewriter = ((TELNEREXForm)iw_MSTinstance).iw_typewriter2secondary;
			}
			// The main form's iw_setup points at this dialog only while it is shown modally and is
			// cleared straight after, so main-form code can reach the dialog during that time
			// only.
			osetupForm.iw_TELNEREXForm = iw_MSTinstance;
			((TELNEREXForm)iw_MSTinstance).iw_setup = osetupForm;
			osetupForm.ShowDialog(this);
			((TELNEREXForm)iw_MSTinstance).iw_setup = null;
			
			// These four locals pick the config and text boxes for the same output index, so the
			// rest of the method treats both outputs alike.
			serialConfig nig_serialOutConfig;
			tbl_streamConfig nig_streamOutConfig;
			TextBox outFields;
			TextBox outRaw;
			if (ii_outputNumber == 0)
			{
				nig_serialOutConfig = ((TELNEREXForm)iw_MSTinstance).ix_options.gx_serialOut1.serialConfig;
				nig_streamOutConfig = ((TELNEREXForm)iw_MSTinstance).ix_options.gx_streamOut1;
				outFields			= ((TELNEREXForm)iw_MSTinstance).sle_out_fields1;
				outRaw				= ((TELNEREXForm)iw_MSTinstance).sle_out_raw1;

			}
			else
			{
				nig_serialOutConfig = ((TELNEREXForm)iw_MSTinstance).ix_options.gx_serialOut2.serialConfig;
				nig_streamOutConfig = ((TELNEREXForm)iw_MSTinstance).ix_options.gx_streamOut2;
				outFields			= ((TELNEREXForm)iw_MSTinstance).sle_out_fields2;
				outRaw				= ((TELNEREXForm)iw_MSTinstance).sle_out_raw2;
			}
			// setup for downloading '[OUT1]' or '[OUT2]' on connect
			if (!((TELNEREXForm)iw_MSTinstance).ix_outputs[ii_outputNumber].isOpen)
			{
				((TELNEREXForm)iw_MSTinstance).ix_outputs[ii_outputNumber].setBlockInfo(nig_streamOutConfig.dataStreamConfig);
				// The dump is read after setBlockInfo so the text box shows the newly applied
				// block layout; the else branch does the same when the port is already open.
				outFields.Text	= ((TELNEREXForm)iw_MSTinstance).ix_outputs[ii_outputNumber].getPropertyBag().dump();
			}
			else
			{
				((TELNEREXForm)iw_MSTinstance).ix_outputs[ii_outputNumber].setBlockInfo(nig_streamOutConfig.dataStreamConfig);
				outFields.Text	= ((TELNEREXForm)iw_MSTinstance).ix_outputs[ii_outputNumber].getPropertyBag().dump();
			}

			// A port name containing OVERLAY marks an overlay output: the overlay button appears
			// unless the main form is remote controlled, the raw box is hidden, and any open
			// typewriter for this output just refreshes its fields.
			if (nig_serialOutConfig.serialPort.Contains("OVERLAY"))
			{
				if (!((TELNEREXForm)iw_MSTinstance).ib_RemoteControlled)
					((TELNEREXForm)iw_MSTinstance).cb_overlay.Visible = true;
				outRaw.Visible = false;
				if (ii_outputNumber == 0)
				{
					if (((TELNEREXForm)iw_MSTinstance).iw_typewriter2 != null)
					{
						((TELNEREXForm)iw_MSTinstance).iw_typewriter2.requestFieldRefresh();
					}
				}
				else
				{
					if (((TELNEREXForm)iw_MSTinstance).iw_typewriter2secondary != null)
					{
						((TELNEREXForm)iw_MSTinstance).iw_typewriter2secondary.requestFieldRefresh();
					}
				}
			}
			else
			{
				((TELNEREXForm)iw_MSTinstance).cb_overlay.Visible = false;
				// For any other port the raw box is shown and the overlay button hidden, and an
				// open typewriter for this output triggers the question below.
				outRaw.Visible = true;
				if (ii_outputNumber == 0)
				{
					if (((TELNEREXForm)iw_MSTinstance).iw_typewriter2 != null)
					{
						// The question defaults to No (Button2). Yes closes the typewriter and
						// clears the main form's reference so later null checks treat it as gone;
						// No keeps it open and refreshes its fields.
						if (MessageBox.Show("You have selected a new parser output ("+nig_serialOutConfig.serialPort+")" +
							"\n\nThis output does not support the Overlay Typewriter." +
							"\n\nWould you like to close the overlay typewriter (RECOMMENDED)?", "NON-OVERLAY OUTPUT SELECTION", MessageBoxButtons.YesNo, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						{
							((TELNEREXForm)iw_MSTinstance).iw_typewriter2.requestClose();
							((TELNEREXForm)iw_MSTinstance).iw_typewriter2 = null;
						}
						else
						{
							((TELNEREXForm)iw_MSTinstance).iw_typewriter2.requestFieldRefresh();
						}
					}
				}
				else
				{
					// Same prompt and outcomes for the secondary typewriter of the second output.
					if (((TELNEREXForm)iw_MSTinstance).iw_typewriter2secondary != null)
					{
						if (MessageBox.Show("You have selected a new parser output ("+nig_serialOutConfig.serialPort+")" +
							"\n\nThis output does not support the Overlay Typewriter." +
							"\n\nWould you like to close the overlay typewriter (RECOMMENDED)?", "NON-OVERLAY OUTPUT SELECTION", MessageBoxButtons.YesNo, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						{
							((TELNEREXForm)iw_MSTinstance).iw_typewriter2secondary.requestClose();
							((TELNEREXForm)iw_MSTinstance).iw_typewriter2secondary = null;
						}
						else
						{
							((TELNEREXForm)iw_MSTinstance).iw_typewriter2secondary.requestFieldRefresh();
						}
					}
				}
			}
			cf_setTitle("");
			// so press key does not activate button
			cb_setup_out.Focus();
		}

        
        /// <summary>
        /// Re-lays out the grid after a ConfigureOverlay form closes; cf_setup subscribes this
        /// method to icb_CloseEvent on the non-modal path. Sender only feeds the name check and the
        /// DVR gate below, and a null Sender becomes the text unknown.
        /// </summary>
        public void wf_configureClosed(object Sender)
        {
			string s;
			if (Sender != null)
				s = Sender.ToString();
			else
				s = "unknown";
			if (this.ix_DVR_hWnd != IntPtr.Zero)
			{	// we've been launched via the DVR
			}
			if (s.Contains("PelnoVo.ConfigureOverlay"))
			{	// we've been launched from a separate ConfigureOverlay form
			}
			else
			{
			}

			// The size is copied from m_overlay first because every later step, from cursor
			// clamping to panel height, reads ix_overlayWidth and ix_overlayHeight.
			ix_overlayWidth = m_overlay.overlayWidth;
			ix_overlayHeight = m_overlay.overlayHeight;
			m_nLines = ix_overlayHeight;
			// Clamps the cursor into the new grid: with width 40, a cursor at X=55 moves to 39,
			// and a zero width puts it at 0.
			if (ii_cursorX >= ix_overlayWidth)
				ii_cursorX = ix_overlayWidth>0 ? ix_overlayWidth-1 : 0;
			if (ii_cursorY >= ix_overlayHeight)
				ii_cursorY = ix_overlayHeight>0 ? ix_overlayHeight-1 : 0;

			// Remove keeps the first ix_overlayWidth digits as a column ruler, so the width must
			// not exceed the ruler's length or Remove throws.
			label_X.Text = "12345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890".Remove(ix_overlayWidth);
			m_nLines = ix_overlayHeight;
			// Narrower grids get larger type: width 60 gives 11 pt, 80 gives 9 pt and 120 gives 6
			// pt.
			if (ix_overlayWidth < 66)
			    m_fontSize = 11;
			else if (ix_overlayWidth < 105)
			    m_fontSize = 9;
			else
			    m_fontSize = 6;
			// The ruler font is set before delta is read because label_X.Height plus 3 pixels
			// becomes the row pitch for every line.
			label_X.Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));

			int delta = label_X.Height + 3;
			int top = m_labels[0].Location.Y;
			int lineTop = m_line[0].Location.Y;
			// All 59 rows get the new font and are re-stacked from the first row's Y at delta
			// spacing, so row 10 sits at top+10*delta; rows that will be hidden are moved too.
			for (int ii=0 ; ii<0+59; ii++)
			{
				m_labels[ii].Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				m_labels[ii].Location = new System.Drawing.Point(m_labels[ii].Location.X,top+delta*ii);
				m_line[ii].Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				m_line[ii].Location = new System.Drawing.Point(m_line[ii].Location.X,lineTop+delta*ii);
			}

			st_time.   Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			st_time2.  Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			st_label.  Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			st_event.  Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			st_comment.Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			// Only slots of ix_fields below C_OP_TEXT_UNDO are touched, and null slots are
			// skipped.
			for (int ii=0 ; ii<C_OP_TEXT_UNDO; ii++)
			{
				if (ix_fields[ii] != null)
					ix_fields[ii].Font = new System.Drawing.Font("Lucida Sans Typewriter", m_fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			}

			// initialise the display of known lines to be blank
			// initialise the display of unknown lines to be hidden
			for (int ii=0 ; ii<0+59; ii++)
			{
				// Rows inside the height keep their text, cut or space-padded to exactly the
				// width; a 5-character line at width 80 gets 75 spaces. Rows beyond the height are
				// hidden, not cleared.
				if (ii < m_nLines)
				{
				    if (m_line[ii].Text.Length >= ix_overlayWidth)
				    {
    					m_line[ii].Text = m_line[ii].Text.Substring(0, ix_overlayWidth);
				    }
				    else
				    {
    					m_line[ii].Text = m_line[ii].Text + new string(' ', ix_overlayWidth-m_line[ii].Text.Length);
				    }
					m_line[ii].Visible   = true;
					m_labels[ii].Visible = true;
				}
				else
				{
					m_line[ii].Visible   = false;
					m_labels[ii].Visible = false;
				}
			}

			// These values convert cells to pixels for every placement below: X = 3 +
			// column*ix_ScaleX and Y = 3 + row*delta. ix_ScaleX divides label0's inner width by
			// the column count, so 640 inner pixels over 80 columns give 8.0.
			ix_offsetY = 3;
			ix_ScaleY = delta;
			ix_offsetX = 3;
			ix_ScaleX = ((double)(label0.Width - label0.Margin.Left - label0.Margin.Right))/((double)ix_overlayWidth);

			// make sure the GUI can accomodate the newly selected format
			panel_overlay.Width = label0.Width;
			// Panel height is 4 pixels plus one row pitch per overlay line.
			panel_overlay.Height = 4+ix_overlayHeight*(delta);
			// With the icon group shown, the form is 49 pixels wider; in both layouts the height
			// never drops below 550.
			if (m_appOptions.lastTypewriterIcons)
			{
				btn_showIcons.Visible = false;
				gb_icons.Visible	  = true;
				this.Width = 202+panel_overlay.Width+49;
				this.Height = 70+panel_overlay.Height;
				if (this.Height < 550)
					this.Height = 550;
			}
			else
			{
				btn_showIcons.Visible = true;
				gb_icons.Visible	  = false;
				this.Width = 202+panel_overlay.Width;
				this.Height = 70+panel_overlay.Height;
				if (this.Height < 550)
					this.Height = 550;
			}
			formReset();
			if (this.ix_DVR_hWnd != IntPtr.Zero)
			{	// we're interactive with the DVR app so update the parser resolution
				if (m_overlay != null && Sender != null)
				{
					// Width goes in the low 16 bits and height in the high bits, so 80 by 25 packs
					// to 80 + 25*65536 = 1638480 and is sent as message 101. This happens only
					// when a DVR handle exists and Sender is not null.
					int param = m_overlay.overlayWidth + (m_overlay.overlayHeight << 16);
					send2MSTDVR(101, (IntPtr)param);
					m_overlay.setOverlayFont(m_overlay.overlayWidth.ToString());
				}
			}


			// With datetimeUseSTD set, the fixed 19-character pattern gives the stamp's width;
			// otherwise the user's format string does. The checkbox turns yellow when the stamp's
			// row is past the last line or its end reaches the right edge.
			string datetimeFormatStr = m_overlay.datetimeUseSTD ? "dd/MM/yyyy HH:mm:ss" : m_overlay.datetimeFormat;
			if ((m_overlay.datetimeY < ix_overlayHeight) && ((m_overlay.datetimeX+datetimeFormatStr.Length)<ix_overlayWidth))
			{
				cbx_addDateTime.BackColor = ix_savedBackColor;
			}
			else
			{
				cbx_addDateTime.BackColor = System.Drawing.Color.Yellow;
			}
			int calY = (int) ix_offsetY + (int)(m_overlay.datetimeY*ix_ScaleY);
			// Alignment shifts the anchor left by the text length times a per-character factor: 0
			// for LEFT, ix_ScaleX for RIGHT and half of that otherwise. With X=40, ScaleX=8 and 19
			// characters, centred gives 3+320-76 = 247 and RIGHT gives 3+320-152 = 171.
			int calX = (int) ix_offsetX + (int)(m_overlay.datetimeX*ix_ScaleX - datetimeFormatStr.Length*((m_overlay.datetimeAlign == "LEFT")?0:((m_overlay.datetimeAlign == "RIGHT")?ix_ScaleX:ix_ScaleX/2)));
			st_time.Location = new System.Drawing.Point(calX, calY);

			// An empty second format falls back to HH:mm:ss. Its range check only restores the
			// saved colour, so an out-of-range second stamp leaves whatever colour the first check
			// chose.
			datetimeFormatStr = (m_overlay.datetime2Format == "") ? "HH:mm:ss" : m_overlay.datetime2Format;
			if ((m_overlay.datetime2Y < ix_overlayHeight) && ((m_overlay.datetime2X+datetimeFormatStr.Length)<ix_overlayWidth))
			{
				cbx_addDateTime.BackColor = ix_savedBackColor;
			}
			calY = (int) ix_offsetY + (int)(m_overlay.datetime2Y*ix_ScaleY);
			calX = (int) ix_offsetX + (int)(m_overlay.datetime2X*ix_ScaleX - datetimeFormatStr.Length*((m_overlay.datetime2Align == "LEFT")?0:((m_overlay.datetime2Align == "RIGHT")?ix_ScaleX:ix_ScaleX/2)));
			st_time2.Location = new System.Drawing.Point(calX, calY);

			// The label range check counts the label as 5 characters wide whatever its text, while
			// its alignment uses the real labelText length.
			if ((m_overlay.labelY < ix_overlayHeight) && ((m_overlay.labelX+5)<ix_overlayWidth))
			{
				cbx_label.BackColor = ix_savedBackColor;
			}
			else
			{
				cbx_label.BackColor = System.Drawing.Color.Yellow;
			}
			calY = (int) ix_offsetY + (int)(m_overlay.labelY*ix_ScaleY);
			calX = (int) ix_offsetX + (int)(m_overlay.labelX*ix_ScaleX - m_overlay.labelText.Length*((m_overlay.labelAlign == "LEFT")?0:((m_overlay.labelAlign == "RIGHT")?ix_ScaleX:ix_ScaleX/2)));
			st_label.Location = new System.Drawing.Point(calX, calY);
			
			// Event and comment use the same placement formula but have no range check or colour
			// warning.
			calY = (int) ix_offsetY + (int)(m_overlay.eventY*ix_ScaleY);
			calX = (int) ix_offsetX + (int)(m_overlay.eventX*ix_ScaleX - m_overlay.eventText.Length*((m_overlay.eventAlign == "LEFT")?0:((m_overlay.eventAlign == "RIGHT")?ix_ScaleX:ix_ScaleX/2)));
			st_event.Location = new System.Drawing.Point(calX, calY);
			
			calY = (int) ix_offsetY + (int)(m_overlay.commentY*ix_ScaleY);
			calX = (int) ix_offsetX + (int)(m_overlay.commentX*ix_ScaleX - m_overlay.commentText.Length*((m_overlay.commentAlign == "LEFT")?0:((m_overlay.commentAlign == "RIGHT")?ix_ScaleX:ix_ScaleX/2)));
			st_comment.Location = new System.Drawing.Point(calX, calY);
			
			// The title box is reset to its placeholder, and each element's enable flag is passed
			// to cf_overlayOptions as its bool text, True or False.
			sle_overlayLabel.Text = "*PER-CHANNEL TITLE*";
			cf_overlayOptions("overlay", m_overlay.overlayEnable.ToString());
			cf_overlayOptions("label", m_overlay.labelEnable.ToString());
			cf_overlayOptions("date", m_overlay.datetimeEnable.ToString());
			cf_overlayOptions("date2", m_overlay.datetime2Enable.ToString());
			cf_overlayOptions("event", m_overlay.eventEnable.ToString());
			cf_overlayOptions("comment", m_overlay.commentEnable.ToString());

			int thisX;
			int thisY;
			int thisLayer;
			string thisText;
			string titleIndex;
			bool fieldOffscreen = false;
			// Fields whose source is None or empty are left where they are. Each mapped field is
			// placed with the cell-to-pixel formula, and any field that starts below the last row
			// or whose text reaches the right edge sets fieldOffscreen.
			for (int ii=0; ii<C_OP_TEXT_UNDO; ii++)
			{
				titleIndex = m_outputConfig.getSrcField(ii);;
				if ((titleIndex == "None") || (titleIndex == ""))
				{
				}
				else
				{
					thisX     = m_overlay.serialField_GetX(ii);
					thisY     = m_overlay.serialField_GetY(ii);
					thisLayer = m_overlay.serialField_GetLayer(ii);
					thisText  = m_overlay.serialField_GetText(ii);
					ix_fields[ii].Location = new System.Drawing.Point((int) ix_offsetX + (int)(thisX*ix_ScaleX), (int) ix_offsetY + (int)(thisY*ix_ScaleY));

					if ((thisY >= ix_overlayHeight) || ((thisX + thisText.Length) >= ix_overlayWidth))
					{
						fieldOffscreen = true;
					}
				}
			}
			// A single offscreen field turns off both live field display controls; when all fields
			// fit, their state is left unchanged.
			if (fieldOffscreen)
			{
				cbx_showFieldData.Checked = false;
				tsmi_field_live.Checked = false;
			}
			else
			{
			}
        }

        /// <summary>
        /// Opens ConfigureOverlay on the shared m_overlay. With useDialog it runs modally and the
        /// re-layout happens inline here; otherwise the form is shown modeless and
        /// wf_configureClosed re-lays out the grid when the form raises icb_CloseEvent.
        /// </summary>
        private void cf_setup(bool useDialog)
        {
			string oldTemplate = m_overlay.templatePath;
			int oldHeight = m_overlay.overlayHeight;
			int oldWidth  = m_overlay.overlayWidth;
			
			ConfigureOverlay configureForm = new ConfigureOverlay(ref m_appOptions, m_outputConfig, ref m_overlay);
			if (useDialog)
			{
				configureForm.ShowDialog();


				// This modal path uses fixed metrics instead of the font-driven ones in
				// wf_configureClosed: rows 20 pixels apart, an X offset of 1 and ScaleX from
				// label0's full width, with no font change.
				ix_overlayWidth = m_overlay.overlayWidth;
				ix_overlayHeight = m_overlay.overlayHeight;

				label_X.Text = "12345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890".Remove(ix_overlayWidth);
				m_nLines = ix_overlayHeight;

				// initialise the display of known lines to be blank
				// initialise the display of unknown lines to be hidden
				for (int ii=0 ; ii<0+59; ii++)
				{
					if (ii < m_nLines)
					{
						// Unlike wf_configureClosed, rows in range are cleared to all spaces
						// instead of keeping their text.
						m_line[ii].Text = new string(' ', ix_overlayWidth);
						m_line[ii].Visible   = true;
						m_labels[ii].Visible = true;
					}
					else
					{
						m_line[ii].Visible   = false;
						m_labels[ii].Visible = false;
					}
				}

				ix_offsetY = 3;
				ix_ScaleY = 20;
				ix_offsetX = 1;
				ix_ScaleX = ((double)(label0.Width))/((double)ix_overlayWidth);

				// make sure the GUI can accomodate the newly selected format
				Size = new System.Drawing.Size(48+ix_overlayWidth*9+150, 76+ix_overlayHeight*20+0);
				if (this.Height < 550)
					this.Height = 550;
				panel_overlay.Width = label0.Width;
				panel_overlay.Height = 4+ix_overlayHeight*20;
				formReset();
				if (this.ix_DVR_hWnd != IntPtr.Zero)
				{	// we're interactive with the DVR app so update the parser resolution
					if (m_overlay != null)
					{
						// Here the packed size goes to the DVR whenever a handle exists, with no
						// Sender check and no setOverlayFont call.
						int param = m_overlay.overlayWidth + (m_overlay.overlayHeight << 16);
						send2MSTDVR(101, (IntPtr)param);
					}
				}

				// The date, label, event, comment and field placement below repeats
				// wf_configureClosed's rules with this path's scales, so a change to one copy
				// usually needs the same change in the other.
				string datetimeFormatStr = m_overlay.datetimeUseSTD ? "dd/MM/yyyy HH:mm:ss" : m_overlay.datetimeFormat;
				if ((m_overlay.datetimeY < ix_overlayHeight) && ((m_overlay.datetimeX+datetimeFormatStr.Length)<ix_overlayWidth))
				{
					cbx_addDateTime.BackColor = ix_savedBackColor;
				}
				else
				{
					cbx_addDateTime.BackColor = System.Drawing.Color.Yellow;
				}
				int calY = (int) ix_offsetY + (int)(m_overlay.datetimeY*ix_ScaleY);
				int calX = (int) ix_offsetX + (int)(m_overlay.datetimeX*ix_ScaleX - datetimeFormatStr.Length*((m_overlay.datetimeAlign == "LEFT")?0:((m_overlay.datetimeAlign == "RIGHT")?ix_ScaleX:ix_ScaleX/2)));
				st_time.Location = new System.Drawing.Point(calX, calY);

				datetimeFormatStr = (m_overlay.datetime2Format == "") ? "HH:mm:ss" : m_overlay.datetime2Format;
				if ((m_overlay.datetime2Y < ix_overlayHeight) && ((m_overlay.datetime2X+datetimeFormatStr.Length)<ix_overlayWidth))
				{
					cbx_addDateTime.BackColor = ix_savedBackColor;
				}
				calY = (int) ix_offsetY + (int)(m_overlay.datetime2Y*ix_ScaleY);
				calX = (int) ix_offsetX + (int)(m_overlay.datetime2X*ix_ScaleX - datetimeFormatStr.Length*((m_overlay.datetime2Align == "LEFT")?0:((m_overlay.datetime2Align == "RIGHT")?ix_ScaleX:ix_ScaleX/2)));
				st_time2.Location = new System.Drawing.Point(calX, calY);

				if ((m_overlay.labelY < ix_overlayHeight) && ((m_overlay.labelX+5)<ix_overlayWidth))
				{
					cbx_label.BackColor = ix_savedBackColor;
				}
				else
				{
					cbx_label.BackColor = System.Drawing.Color.Yellow;
				}
				calY = (int) ix_offsetY + (int)(m_overlay.labelY*ix_ScaleY);
				calX = (int) ix_offsetX + (int)(m_overlay.labelX*ix_ScaleX - m_overlay.labelText.Length*((m_overlay.labelAlign == "LEFT")?0:((m_overlay.labelAlign == "RIGHT")?ix_ScaleX:ix_ScaleX/2)));
				st_label.Location = new System.Drawing.Point(calX, calY);
			
				calY = (int) ix_offsetY + (int)(m_overlay.eventY*ix_ScaleY);
				calX = (int) ix_offsetX + (int)(m_overlay.eventX*ix_ScaleX - m_overlay.eventText.Length*((m_overlay.eventAlign == "LEFT")?0:((m_overlay.eventAlign == "RIGHT")?ix_ScaleX:ix_ScaleX/2)));
				st_event.Location = new System.Drawing.Point(calX, calY);
			
				calY = (int) ix_offsetY + (int)(m_overlay.commentY*ix_ScaleY);
				calX = (int) ix_offsetX + (int)(m_overlay.commentX*ix_ScaleX - m_overlay.commentText.Length*((m_overlay.commentAlign == "LEFT")?0:((m_overlay.commentAlign == "RIGHT")?ix_ScaleX:ix_ScaleX/2)));
				st_comment.Location = new System.Drawing.Point(calX, calY);
			
				sle_overlayLabel.Text = "*PER-CHANNEL TITLE*";
				cf_overlayOptions("overlay", m_overlay.overlayEnable.ToString());
				cf_overlayOptions("label", m_overlay.labelEnable.ToString());
				cf_overlayOptions("date", m_overlay.datetimeEnable.ToString());
				cf_overlayOptions("date2", m_overlay.datetime2Enable.ToString());
				cf_overlayOptions("event", m_overlay.eventEnable.ToString());
				cf_overlayOptions("comment", m_overlay.commentEnable.ToString());
				
				int thisX;
				int thisY;
				int thisLayer;
				string thisText;
				string titleIndex;
				bool fieldOffscreen = false;
				for (int ii=0; ii<C_OP_TEXT_UNDO; ii++)
				{
					titleIndex = m_outputConfig.getSrcField(ii);
					if ((titleIndex == "None") || (titleIndex == ""))
					{
					}
					else
					{
						thisX     = m_overlay.serialField_GetX(ii);
						thisY     = m_overlay.serialField_GetY(ii);
						thisLayer = m_overlay.serialField_GetLayer(ii);
						thisText  = m_overlay.serialField_GetText(ii);
						ix_fields[ii].Location = new System.Drawing.Point((int) ix_offsetX + (int)(thisX*ix_ScaleX), (int) ix_offsetY + (int)(thisY*ix_ScaleY));

						if ((thisY >= ix_overlayHeight) || ((thisX + thisText.Length) >= ix_overlayWidth))
						{
							fieldOffscreen = true;
						}
					}
				}
				if (fieldOffscreen)
				{
					cbx_showFieldData.Checked = false;
					tsmi_field_live.Checked = false;
				}
				else
				{
				}
			}
			else
			{
				// The handler is attached before Show so it is already in place whenever the form
				// raises the event.
				configureForm.icb_CloseEvent += new ConfigureOverlay.OverlayConfigureCallback(this.wf_configureClosed);
				configureForm.Show();
			}
        }

		// Windows MSG queue processing
		protected override void WndProc(ref Message m)
		{
			// Messages from 1024 up to but not including 1123 form the user-defined range checked
			// here; base.WndProc runs first for every message, so normal window handling is
			// unaffected.
			const int TAG_START = 1024;
			const int TAG_END   = 1123;
			IntPtr NULL_PTR2L = new IntPtr((long)0);
			IntPtr NULL_PTR1L = new IntPtr((long)1);
		
			// pass message to default handler                    
			base.WndProc(ref m);

			// check the tag part of the windows message is in the correct range
			if ((m.Msg >= TAG_START) && (m.Msg < TAG_END))
			{
                // Both parameters are narrowed to int before dispatch; only message 1083 is acted
                // on, and other messages in the range do nothing here.
                int lParam  = (int)m.LParam;
                int wParam = (int)m.WParam;
                int msg = m.Msg;

				switch(msg)
				{
                    case 1083:
                    {
                        cf_appCallback(wParam, m.LParam, lParam);
                    }
				    break;
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}

		/// <summary>
		/// Dispatches on the command code in wParam, with its argument in lParam; ll_lParam is used
		/// only to log unknown codes.
		/// </summary>
		private void cf_appCallback(int wParam, IntPtr ll_lParam, int lParam)
		{
			int param_w;
			int param_h;
			string rgnDefn;
			switch(wParam)
			{
                // Codes 4, 14, 108 and 118 all close this typewriter form.
                case 4:
                case 14:
                case 108:
                case 118:
            	    Console.WriteLine("OverlayTypeWriter2: cf_appCallback(TW-CLOSE)");
				    Close();
				    break;

				// X,Y
				case 210:
					// The column sits in the low 12 bits and the row in bits 16 to 27, so lParam
					// 327690 (5<<16 | 10) gives X=10, Y=5. After masking, both values lie between
					// 0 and 4095, so the comparisons with the overlay size decide whether the
					// command is accepted.
					param_w = (lParam)     & 0x00000FFF;
					param_h = (lParam>>16) & 0x00000FFF;
					if ((param_h >= 0) && (param_h < m_overlay.overlayHeight))
					{
						if ((param_w >= 0) && (param_w < m_overlay.overlayWidth))
						{
					    	Console.WriteLine("OverlayTypeWriter2: cf_appCallback(GOTO) X={0}, Y={1}", param_w, param_h);
							// The cursor fields change only after cf_restoreCharacter, so that
							// call still sees the previous ii_cursorX and ii_cursorY.
							cf_restoreCharacter();
							ii_cursorY = param_h;
							ii_cursorX = param_w;
						}
						else
					    	Console.WriteLine("OverlayTypeWriter2: cf_appCallback(GOTO)ERR X={0}, Y={1}", param_w, param_h);
					}
					else
					    	Console.WriteLine("OverlayTypeWriter2: cf_appCallback(GOTO)ERR X={0}, Y={1}", param_w, param_h);
				break;

				// X,Y  DEL=Highlight position
				case 211:
					param_w = (lParam    ) & 0x00000FFF;
					param_h = (lParam>>16) & 0x00000FFF;
					// X=0,Y=0 clears the highlight: static label slot C_OP_TEXT_REDO gets an empty
					// region and position -1,-1, so cell 0,0 itself cannot be highlighted through
					// this command.
					if ((param_w == 0) && (param_h == 0))
					{
						m_overlay.setStaticLabelInfo(C_OP_TEXT_REDO, "", -1, -1);
						OverlayRefreshStaticLabels(true, C_OP_TEXT_REDO);
					}
					else if ((param_h >= 0) && (param_h < m_overlay.overlayHeight))
					{
						if ((param_w >= 0) && (param_w < m_overlay.overlayWidth))
						{
							// thisLayer is C_OP_DELETE2EOL_REDO, and when it is positive the
							// highlight is shown with a countdown of 15; the region text stored
							// with the position comes from m_appOptions.defaultRegion.
							int thisLayer = C_OP_DELETE2EOL_REDO;
							rgnDefn = "rgn://8,4,2,15";
							rgnDefn = m_appOptions.defaultRegion;
							Console.WriteLine("OverlayTypeWriter2: cf_appCallback(HIGHLIGHT) X={0}, Y={1}", param_w, param_h);
							cf_restoreCharacter();
							ii_cursorY = param_h;
							ii_cursorX = param_w;
							if (thisLayer > 0)
							{
								ib_highlight_show = true;
								ii_highlight_countdown = 15;
							}
							m_overlay.setStaticLabelInfo(C_OP_TEXT_REDO, rgnDefn, param_w, param_h); 
							OverlayRefreshStaticLabels(true, C_OP_TEXT_REDO);
						}
						else
					    	Console.WriteLine("OverlayTypeWriter2: cf_appCallback(HIGHLIGHT)ERR X={0}, Y={1}", param_w, param_h);
					}
					else
					{
					    	Console.WriteLine("OverlayTypeWriter2: cf_appCallback(HIGHLIGHT)ERR X={0}, Y={1}", param_w, param_h);
					}
				break;

				// W,H  DEL=Highlight size
				case 212:
					param_w = (lParam    ) & 0x00000FFF;
					param_h = (lParam>>16) & 0x00000FFF;
					if ((param_h >= 0) && (param_h < m_overlay.overlayHeight))
					{
						if ((param_w >= 0) && (param_w < m_overlay.overlayWidth))
						{
							// thisLayer is 0, so this branch always hides the highlight and zeroes
							// its countdown.
							int thisLayer = 0;
							rgnDefn = "rgn://"+param_w+","+param_h+",2,0";
							Console.WriteLine("OverlayTypeWriter2: cf_appCallback(HIGHLIGHT-SIZE) w={0}, h={1}", param_w, param_h);
							cf_restoreCharacter();
							if (thisLayer > 0)
							{
								ib_highlight_show = true;
								ii_highlight_countdown = 15;
							}
							else
							{
								ib_highlight_show = false;
								ii_highlight_countdown = 0;
							}
							m_overlay.setStaticLabelInfo(C_OP_TEXT_REDO, rgnDefn, -1, -1); 
							OverlayRefreshStaticLabels(true, C_OP_TEXT_REDO);
						}
						else
					    	Console.WriteLine("OverlayTypeWriter2: cf_appCallback(HIGHLIGHT)ERR w={0}, h={1}", param_w, param_h);
					}
				break;

				// LP=character code
				case 202:	// LP holds the key code
					Console.WriteLine("OverlayTypeWriter2: cf_appCallback(CTRL) l={0}", lParam);
					cf_backgroundKeyPress(lParam,"");
				break;

				// LP=character code
				case 203:
					// Navigation and editing keys are translated to other codes before reaching
					// cf_backgroundKeyPress, while Back, Tab and Return pass through unchanged.
					// Keys left at 0, such as PageUp or Print, are logged as unmapped and dropped.
					int mappedCode = 0;
					switch((Keys)lParam)
					{
						case Keys.Back:		mappedCode = lParam;			break;
						case Keys.Tab:		mappedCode = lParam;			break;
						case Keys.Return:	mappedCode = lParam;			break;

						case Keys.Insert:	mappedCode = C_OP_DELETE2EOL_REDO;	// SHIFT-KEY_DELETE == KEY_INSERT on the OCS, so mapped as a single key
											break;
						case Keys.Delete:	mappedCode = 4;		break;
						case Keys.Left:		mappedCode = 2;		break;
						case Keys.Right:	mappedCode = 6;		break;
						case Keys.Up:		mappedCode = 16;	break;
						case Keys.Down:		mappedCode = C_OP_DELETE_CHAR;		break;

						case Keys.PageUp:	break;
						case Keys.PageDown:	break;

						case Keys.Home:		mappedCode = 1;		break;
						case Keys.End:		mappedCode = 5;		break;

						case Keys.Select:	break;
						case Keys.Print:	break;
						case Keys.Execute:	break;
						case Keys.Snapshot:	break;
					}
					if (mappedCode > 0)
					{
						Console.WriteLine("OverlayTypeWriter2: cf_appCallback(CURSOR) {0} maps to {1}", lParam, mappedCode);
						cf_backgroundKeyPress(mappedCode,"");
					}
					else
					{
						Console.WriteLine("OverlayTypeWriter2: cf_appCallback(CURSOR) {0} UnMapped", lParam);
					}
				break;

				// Function keys go to cf_functionKeyPress with the raw lParam.
				case 201:	// LP holds the key code (originally a bit mask value)
					Console.WriteLine("OverlayTypeWriter2: cf_appCallback(FUNC) l={0}", lParam);
					cf_functionKeyPress(lParam);
				break;

				// Printable keys reach the overlay only while ib_writeToOSD is set; the code is
				// passed both as a number and as the matching one-character string.
				case 200:	// LP holds the key code
					if (ib_writeToOSD)
					{
						Console.WriteLine("OverlayTypeWriter2: cf_appCallback(KEYPRESS) {0} as {1}", lParam, (Convert.ToChar(lParam)).ToString());
						cf_backgroundKeyPress(lParam,(Convert.ToChar(lParam)).ToString());
					}
				break;

				// These codes are accepted but only logged.
				case 0:
				case 1:
				case 2:
				case 3:
				case 5:
				case 6:
				case 666:
				    Console.WriteLine("OverlayTypeWriter2: cf_appCallback({0}) Ignored LParam={1}", wParam, lParam);
				break;

				// Unknown codes are logged with both the narrowed and the full lParam.
				default:
                      Console.WriteLine("OverlayTypeWriter2: cf_appCallback(UNKNOWN) w={0},l={1} :: LParam={2}", wParam, lParam, ll_lParam);
				break;
			}
		}

		/// <summary>
		/// Each page button selects its page index with false as the second argument; the five
		/// handlers differ only in that index.
		/// </summary>
		private void btn_page0_Click(object sender, System.EventArgs e)
		{
			cf_selectPage(0, false);
		}

		private void btn_page1_Click(object sender, System.EventArgs e)
		{
			cf_selectPage(1, false);
		}

		private void btn_page2_Click(object sender, System.EventArgs e)
		{
			cf_selectPage(2, false);
		}

		private void btn_page3_Click(object sender, System.EventArgs e)
		{
			cf_selectPage(3, false);
		}

		private void btn_page4_Click(object sender, System.EventArgs e)
		{
			cf_selectPage(4, false);
		}

		private void btn_titleEdit_Click(object sender, System.EventArgs e)
		{
			// Hide undoes the Visible assignment, leaving the panel hidden and aligned to the
			// form's right edge so AnimateWindow can reveal it over 500 ms; ib_titlesShowing
			// records that it is open.
			ib_titlesShowing = true;
			panel_titles.Visible = true;
			panel_titles.Hide();
			panel_titles.Location = new Point(this.Width - panel_titles.Width, panel_titles.Location.Y);
			Util.AnimateWindow(panel_titles.Handle, 500, 393218);	// slide in right to left and activate
		}

		/// <summary>
		/// Uses the same slide-in sequence for the labels panel, recorded in ib_labelsShowing.
		/// </summary>
		private void btn_labelEdit_Click(object sender, System.EventArgs e)
		{
			ib_labelsShowing = true;
			panel_labels.Visible = true;
			panel_labels.Hide();
			panel_labels.Location = new Point(this.Width - panel_labels.Width, panel_labels.Location.Y);
			Util.AnimateWindow(panel_labels.Handle, 500, 393218);	// slide in right to left and activate
		}


	}
}
