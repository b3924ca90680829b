/*
 * Drives the serial input setup form's live views and its field-definition tools. Ticking "live
 * source" opens a serial input, either the parent's or one this form creates in ix_serialInput,
 * and starts timer_overlay, whose ticks render the input's character overlay into the
 * ig_OverlayRows labels. Detect splits those rendered rows into fields at double spaces and
 * guesses each field's type with an ordered regex list, Split and Combine reshape the results, and
 * Add Selected copies them into the twelve field slots. The raw tab subscribes to block events
 * instead and echoes each block with control characters made visible. Both paths share
 * ig_ParentSerial, ix_serialInput and ib_parentSerialOpenedHere, which decide who opens and who
 * shuts an input down.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Xml.Xsl;
using System.Xml.XPath;
using PelnoVoGUI;

namespace TELNEREX
{
	public partial class SerialInputSetup2 : System.Windows.Forms.Form
	{
		//================================================================================
		private void cbx_liveSource_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checkbox changes made while the form is being filled in are ignored, so loading
			// settings never opens or closes a port.
			if(ib_formLoading) return;
			// Live overlays apply only to the text-layout input type; any other type falls to the
			// else branch, which stops the timer and releases the input.
			if(rb_inputType_tl.Checked)
			{
				if(cbx_liveSource.Checked)
				{
					serialInput.serialResult en_retVal = serialInput.serialResult.Success;

					// A parent-supplied input is preferred over one created here, and the same
					// priority is used by the timer tick and the clear button.
					if(ig_ParentSerial != null)
					{
						if(ig_ParentSerial.isOpen == false)
						{
							en_retVal = ig_ParentSerial.Open();
							if(en_retVal == serialInput.serialResult.Success)
							{
								// Client controls the timer for .NET apps
								timer_overlay.Enabled = true;
								st_ovlMessage.Text = "OVL.P OnLine";
								// Records that this form opened the parent, so unchecking later
								// shuts it down; a parent that was already open is left running.
								ib_parentSerialOpenedHere = true;
							}
							else
							{
								st_ovlMessage.Text = "ERR OVL.P Open";
							}
						}
						else
						{
							// Client controls the timer for .NET apps
							timer_overlay.Enabled = true;
							st_ovlMessage.Text = "OVL.P OnLine";
						}
					}
					else
					{
						// Even if we don't process blocks, we'll need to open the input to get overlays
						// It's OK to open the serial channel for overlays, it's just not OK to open while processing
						// is stopped, meaning a daemon is running instead
						if(ix_serialInput != null)
						{
							// An existing local input is only reported on, not reopened, and the
							// timer is not started in either branch here.
							if(ix_serialInput.isOpen)
							{
								st_ovlMessage.Text = "OVL.L OnLine";
							}
							else
							{
								st_ovlMessage.Text = "ERR OVL.L Closed";
							}
						}
						else
						{
							// Builds a private input for this form's channel from the current
							// serial, block and option settings; it lives in ix_serialInput until
							// shut down.
							ix_serialInput = new serialInput(m_serial, ix_serialConfig.serialConfig, ix_blockConfig.dataBlockConfig,ix_pOptions.tcpEcho);

							en_retVal = ix_serialInput.Open();
							if(en_retVal == serialInput.serialResult.Success)
							{
								// Client controls the timer for .NET apps
								timer_overlay.Enabled = true;
								st_ovlMessage.Text = "OVL.L OnLine";
							}
							else
							{
								st_ovlMessage.Text = "ERR OVL.L Open";
								// A failed open is shut down and the field cleared, so later
								// handlers see no local input and can try again.
								ix_serialInput.shutdown(true);
								ix_serialInput = null;
							}
						}
					}
				}
				else
				{
					// The timer is stopped before any input is released so no tick renders from an
					// input being shut down.
					timer_overlay.Enabled = false;

					if(ix_serialInput != null)
					{
						ix_serialInput.shutdown(true);
						ix_serialInput = null;
					}
					else
					{
						if(ig_ParentSerial != null)
						{
							// A parent that the form did not open is left open because another
							// owner still uses it.
							if(ib_parentSerialOpenedHere)
							{
								ig_ParentSerial.shutdown(true);
							}
						}
					}
				}
			}
			else
			{
				timer_overlay.Enabled = false;

				// If we added the serialInput ourselves, give it up
				if(ix_serialInput != null)
				{
					ix_serialInput.shutdown(true);
					ix_serialInput = null;
				}
				else
				{
					// Otherwise, release our hold on the parent
					if(ig_ParentSerial != null)
					{
						if(ib_parentSerialOpenedHere)
						{
							ig_ParentSerial.shutdown(true);
						}
					}
				}
			}
		}

		//================================================================================
		// Display the overlays in our label. 
		// We need to apply the deltas between our renders... .NET doesn't do this so we don't know the screen state per line
		//================================================================================
		private void overlayRender(vtxtOverlay aOverlay)
		{
			// Display the overlay data in the charBox lines
			//--------------------------------------
			if(aOverlay != null)
			{
				// Any exception while rendering is caught and discarded, so rows already written
				// keep their new text and the remaining rows keep their old text.
				try
				{
					byte cc=0;
					for(int row=0; row<aOverlay.height; row++)
					{
						// One spare byte holds a trailing zero, but only the first width bytes are
						// decoded.
						byte[] rowBytes = new byte[aOverlay.width + 1];
						rowBytes[aOverlay.width]=0;

						for(int col=0; col < aOverlay.width; col++)
						{
							// Reads the active character buffer; ig_OverlayRows and the overlay
							// rows must both hold at least height entries.
							cc = aOverlay.fb.row[row].col_active[col];
							// Translate our zero characters to space chars since it's using to marker empty space
							if(cc==0 || cc==0x20) rowBytes[col] = 0x20;
							else				  rowBytes[col] = cc;
						}

						// Decodes the row bytes as UTF-8; with the zero-to-space mapping, a row of
						// bytes 0,'A',0 shows as " A ".
						ig_OverlayRows[row].Text = Encoding.UTF8.GetString(rowBytes, 0, aOverlay.width);
					}

				}
				catch
				{
				}
			}
		}

		//================================================================================
		private void timer_overlay_Tick(object sender, System.EventArgs e)
		{		
			// Stops rendering whenever live source is off or the input type is no longer text
			// layout, even if the timer is still enabled.
			if(!cbx_liveSource.Checked || rb_inputType_tl.Checked == false) return;

			if(ig_ParentSerial != null)
			{
				// An input that exists but is closed is skipped and the timer keeps running, so
				// rendering resumes once it opens.
				if(ig_ParentSerial.isOpen)
					overlayRender(ig_ParentSerial.getOverlay());
			}
			else if(ix_serialInput != null)
			{
				if(ix_serialInput.isOpen)
					overlayRender(ix_serialInput.getOverlay());
			}
			else
			{
				// With no input at all there is nothing to poll, so the timer disables itself and
				// the status shows the auto-stop message.
				timer_overlay.Enabled = false;
				st_ovlMessage.Text = "OVL AutoStop";
			}
		}

		//================================================================================
		private string guessType(string fieldData)
		{
			// The patterns allow leading and trailing spaces only; "01/02/03 10:20:30" matches
			// this one, while date and time take only slashes and only colons respectively.
			string dateTime		= @"^[ ]*[0-9]+[/:][0-9]+[/:][0-9]+ [0-9]+[/:][0-9]+[/:][0-9]+[ ]*$";
			string date		 	= @"^[ ]*[0-9]+/[0-9]+/[0-9]+[ ]*$";
			string time			= @"^[ ]*[0-9]+:[0-9]+:[0-9]+[ ]*$";
			string floatVal	 	= @"^[ ]*[0-9]+[.][0-9]+[ ]*$";
            // A label is letters, hyphens or underscores followed by at least one space, so "TEMP
            // 12.5" matches but "TEMP12.5" does not.
            string floatLabel	= @"^[ ]*[a-zA-Z\-_]+[ ]+[0-9]+[.][0-9]+[ ]*$";
			string intVal	 	= @"^[ ]*[0-9]+[ ]*$";
			string intLabel	 	= @"^[ ]*[a-zA-Z\-_]+[ ]+[0-9]+[ ]*$";

			// ml_Match is used only for its length to bound the loop; the compiled regexes in r do
			// the matching in the same order as ml_Type.
			string[] ml_Match	= new string[7];
			string[] ml_Type	= new string[7];

			System.Text.RegularExpressions.Regex[] r = {
              new System.Text.RegularExpressions.Regex(dateTime, System.Text.RegularExpressions.RegexOptions.Compiled),
              new System.Text.RegularExpressions.Regex(date,     System.Text.RegularExpressions.RegexOptions.Compiled),
              new System.Text.RegularExpressions.Regex(time,     System.Text.RegularExpressions.RegexOptions.Compiled),
              new System.Text.RegularExpressions.Regex(floatVal, System.Text.RegularExpressions.RegexOptions.Compiled),
              new System.Text.RegularExpressions.Regex(floatLabel, System.Text.RegularExpressions.RegexOptions.Compiled),
              new System.Text.RegularExpressions.Regex(intVal,   System.Text.RegularExpressions.RegexOptions.Compiled),
              new System.Text.RegularExpressions.Regex(intLabel,   System.Text.RegularExpressions.RegexOptions.Compiled)};

			ml_Match[0] = dateTime;  	ml_Type[0] = "DateTime";
			ml_Match[1] = date;  		ml_Type[1] = "Date";
			ml_Match[2] = time;  		ml_Type[2] = "Time";
			ml_Match[3] = floatVal;  	ml_Type[3] = "Float";
			ml_Match[4] = floatLabel;  	ml_Type[4] = "Labeled Float";
			ml_Match[5] = intVal;  		ml_Type[5] = "Integer";
			ml_Match[6] = intLabel;  	ml_Type[6] = "Labeled Integer";

			// Order matters: DateTime is tried before Date and Time, so a combined stamp is never
			// reported as one of its parts.
			for(int id=0; id<ml_Match.Length; id++)
			{
				try
				{
					if(r[id].Match(fieldData).Success)
					{
						// First match wins
						return ml_Type[id];
					}
				}
				catch (ArgumentException ex)
				{
					 Console.WriteLine("Error: {0}", ex.Message);
				}
			}

			// Anything no pattern matches is reported as textual.
			return "Textual";
		}

		//================================================================================
		private void btn_tl_detect_Click(object sender, System.EventArgs e)
		{
			int idx = 0;
			// Starts at 64 entries and doubles when full, so a screen with many fields still fits.
			sParam[] al_rows = new sParam[64];

			// The same pattern list and order as guessType, repeated here so each detected field
			// can be classified in the second loop.
			string dateTime		= @"^[ ]*[0-9]+[/:][0-9]+[/:][0-9]+ [0-9]+[/:][0-9]+[/:][0-9]+[ ]*$";
			string date		 	= @"^[ ]*[0-9]+/[0-9]+/[0-9]+[ ]*$";
			string time			= @"^[ ]*[0-9]+:[0-9]+:[0-9]+[ ]*$";
			string floatVal	 	= @"^[ ]*[0-9]+[.][0-9]+[ ]*$";
			string floatLabel	= @"^[ ]*[a-zA-Z\-_]+[ ]+[0-9]+[.][0-9]+[ ]*$";
			string intVal	 	= @"^[ ]*[0-9]+[ ]*$";
			string intLabel	 	= @"^[ ]*[a-zA-Z\-_]+[ ]+[0-9]+[ ]*$";

			string[] ml_Match	= new string[7];
			string[] ml_Type	= new string[7];

			System.Text.RegularExpressions.Regex[] r = {
														   new System.Text.RegularExpressions.Regex(dateTime, System.Text.RegularExpressions.RegexOptions.Compiled),
														   new System.Text.RegularExpressions.Regex(date,     System.Text.RegularExpressions.RegexOptions.Compiled),
														   new System.Text.RegularExpressions.Regex(time,     System.Text.RegularExpressions.RegexOptions.Compiled),
														   new System.Text.RegularExpressions.Regex(floatVal, System.Text.RegularExpressions.RegexOptions.Compiled),
														   new System.Text.RegularExpressions.Regex(floatLabel, System.Text.RegularExpressions.RegexOptions.Compiled),
														   new System.Text.RegularExpressions.Regex(intVal,   System.Text.RegularExpressions.RegexOptions.Compiled),
														   new System.Text.RegularExpressions.Regex(intLabel,   System.Text.RegularExpressions.RegexOptions.Compiled)};

			ml_Match[0] = dateTime;  	ml_Type[0] = "DateTime";
			ml_Match[1] = date;  		ml_Type[1] = "Date";
			ml_Match[2] = time;  		ml_Type[2] = "Time";
			ml_Match[3] = floatVal;  	ml_Type[3] = "Float";
			ml_Match[4] = floatLabel;  	ml_Type[4] = "Labeled Float";
			ml_Match[5] = intVal;  		ml_Type[5] = "Integer";
			ml_Match[6] = intLabel;  	ml_Type[6] = "Labeled Integer";


			// Separate all fields into our separate array. One ROW at a time
			//------------------------------------------------------
			for(int row=0; row<ix_blockConfig.dataBlockConfig.ovl_height; row++)
			{
				string remainingData=ig_OverlayRows[row].Text;

				int startFrom=0;
				int remainingChars=remainingData.Length;
				// Example row "  12.5  ABC DEF": trimming gives start 2, the double space at 4
				// yields field 2..6 "12.5 ", start moves to 8, and the rest yields field 8..15
				// "ABC DEF".
				while(remainingData != "")
				{
					remainingData = remainingData.TrimStart(' ');
					if(remainingData == "") break;
					if(idx >= al_rows.Length) Array.Resize(ref al_rows, al_rows.Length * 2);
					// Adds the leading spaces just trimmed to the column, since remainingChars
					// still holds the length from before the trim.
					startFrom += remainingChars - remainingData.Length;
					remainingChars = remainingData.Length;

					// Fields are separated by two or more spaces; a single space stays inside a
					// field, so labeled values keep their label.
					int dblSpace = remainingData.IndexOf("  ", 0, remainingChars);
					if(dblSpace == -1)
					{
						al_rows[idx].i_yLine = row;
						al_rows[idx].i_xStart = startFrom;
						al_rows[idx].i_xEnd = startFrom + remainingChars;
						al_rows[idx].s_Value = remainingData;
						idx++;

						remainingData = "";					// We've gone through the full row
					}
					else
					{
						al_rows[idx].i_yLine = row;
						al_rows[idx].i_xStart = startFrom;
						al_rows[idx].i_xEnd = startFrom + dblSpace;
						// The stored value keeps one trailing space, which the type patterns
						// accept, while i_xEnd stops at the first separating space.
						al_rows[idx].s_Value = remainingData.Substring(0, dblSpace+1);
						idx++;

						startFrom += dblSpace+2;
						// Skips both separator spaces; startFrom was moved past them just before
						// and remainingChars is reset so the next trim counts only extra spaces.
						remainingData = remainingData.Substring(dblSpace+2);		// Remove duplicated WhiteSpace on next iteration
						remainingChars = remainingData.Length;
					}
				}
			}

			lv_params.Items.Clear();
			string r_strType = "Text";
			for(int idxOut=0; idxOut<idx; idxOut++)
			{
				// Each field starts as plain text and takes the first matching type; this fallback
				// label is "Text", not guessType's "Textual".
				r_strType = "Text";
				for(int id=0; id<ml_Match.Length; id++)
				{
					if(r[id].Match(al_rows[idxOut].s_Value).Success)
					{
						r_strType = ml_Type[id];
						break;
					}
				}

				// Column order is row, start, end, type, value, and the split, combine and add
				// handlers rely on these sub-item positions.
				ListViewItem item=new ListViewItem(al_rows[idxOut].i_yLine.ToString());
				item.SubItems.Add(al_rows[idxOut].i_xStart.ToString());
				item.SubItems.Add(al_rows[idxOut].i_xEnd.ToString());
				item.SubItems.Add(r_strType);
				item.SubItems.Add(al_rows[idxOut].s_Value.ToString());
				lv_params.Items.Add(item);
			}
		}
		//================================================================================
		private void btn_tl_split_Click(object sender, System.EventArgs e)
		{
			// Only the first selected row is split.
			if(lv_params.SelectedIndices.Count>0)
			{
				int idx=lv_params.SelectedIndices[0];
				ListViewItem item1,item2;

				item1=lv_params.Items[idx];
				string strValue = item1.SubItems[4].Text;

				int col_start=0;
				try
				{
					// Unparsable start or end columns fall back to zero rather than stopping the
					// split.
					col_start=Convert.ToInt32(item1.SubItems[1].Text);
				}
				catch
				{
				}

				int col_end=0;
				try
				{
					col_end=Convert.ToInt32(item1.SubItems[2].Text);
				}
				catch
				{
				}

				// Splits at every single space, one piece per pass; "ABC DEF GHI" spanning 8..19
				// becomes "ABC" 8..11, "DEF" 12..15 and "GHI" 16..19.
				int str_split=strValue.IndexOf(' ');
				while(str_split!=-1)
				{
					string strValue1=strValue.Substring(0,str_split);
					string strValue2=strValue.Substring(str_split+1);

					item1.SubItems[2].Text=(col_start+str_split).ToString();
					item1.SubItems[4].Text=strValue1;

					// The clone keeps row and type; only its start, end and value are rewritten
					// for the right-hand part.
					item2=(ListViewItem)item1.Clone();
					item2.SubItems[1].Text=(col_start+str_split+1).ToString();
					item2.SubItems[2].Text=col_end.ToString();
					item2.SubItems[4].Text=strValue2;

					// Inserts the right-hand part directly after the current row, then makes it
					// the row to split on the next pass.
					lv_params.Items.Insert(++idx,item2);

					item1=lv_params.Items[idx];
					strValue=item1.SubItems[4].Text;

					try
					{
						col_start=Convert.ToInt32(item1.SubItems[1].Text);
					}
					catch
					{
					}

					try
					{
						col_end=Convert.ToInt32(item1.SubItems[2].Text);
					}
					catch
					{
					}

					str_split=strValue.IndexOf(' ');

					// When we've reached the last space, there's no sense in repeating the process.
					// Otherwise we divide the last 2 characters forever
					if(str_split >= strValue.Length-1) break;
				}
			}
		}

		//================================================================================
		private void btn_tl_combine_Click(object sender, System.EventArgs e)
		{
			// Combining needs exactly two selected rows; the first keeps its start and takes the
			// second's end column.
			if(lv_params.SelectedIndices.Count==2)
			{
				int idx1=lv_params.SelectedIndices[0];
				int idx2=lv_params.SelectedIndices[1];

				ListViewItem item1=lv_params.Items[idx1];
				ListViewItem item2=lv_params.Items[idx2];

				item1.SubItems[2].Text=item2.SubItems[2].Text;
				// The values are joined with one space, mirroring what Split removes.
				item1.SubItems[4].Text=item1.SubItems[4].Text+" "+item2.SubItems[4].Text;

				lv_params.Items.Remove(item2);
			}
		}

		//================================================================================
		private void btn_tl_addSelected_Click(object sender, System.EventArgs e)
		{
			if(lv_params.SelectedIndices.Count>0)
			{
				// Adding fields changes the saved definition, so the form is marked dirty even if
				// no free slot is found.
				ib_dirty = true;

				// For each one we wish to bring into our field list
				for(int i=0; i<lv_params.SelectedIndices.Count; i++)
				{
					int idx=lv_params.SelectedIndices[i];
					ListViewItem item=lv_params.Items[idx];

					//-----------------------------------------------------
					// Discover an empty slot.
					for(int k=0; k<12; k++)
					{
						if(ig_FieldName[k].Text=="")
						{
							// Date, Time, DateTime, Float and Integer get fixed names; every other
							// type gets "TLF" plus the slot index, for example "TLF3" for slot 3.
							if(item.SubItems[3].Text == "Date")				ig_FieldName[k].Text = "DATE";
							else if(item.SubItems[3].Text == "Time")		ig_FieldName[k].Text = "TIME";
							else if(item.SubItems[3].Text == "DateTime")	ig_FieldName[k].Text = "DateTime";
							else if(item.SubItems[3].Text == "Date")		ig_FieldName[k].Text = "Float" + (Convert.ToString(i));
							else if(item.SubItems[3].Text == "Float")		ig_FieldName[k].Text = "Float";
							else if(item.SubItems[3].Text == "Integer")		ig_FieldName[k].Text = "Integer";
							else											ig_FieldName[k].Text = "TLF" + (Convert.ToString(k));

							// The source field id is set to the overlay row of the item.
							ig_srcFieldId[k].Value = Convert.ToInt32(item.SubItems[0].Text);
							ig_FieldOffset[k].Value = Convert.ToInt32(item.SubItems[1].Text);
							// Length is end minus start, so a field spanning 8..15 gets offset 8
							// and length 7.
							ig_FieldLength[k].Value = Convert.ToInt32(item.SubItems[2].Text) - Convert.ToInt32(item.SubItems[1].Text);
							// Whitespace stripping is turned off because offset and length already
							// describe exact columns.
							ig_StripWS[k].Checked = false;
							break;
						}
					}
				}
			}
		}

		//================================================================================
		private void btn_clearOverlay_Click(object sender, System.EventArgs e)
		{
			vtxtOverlay ovl = null;

			if(ig_ParentSerial != null)
			{
				if(ig_ParentSerial.isOpen)
					ovl = ig_ParentSerial.getOverlay();
			}
			else if(ix_serialInput != null)
			{
				if(ix_serialInput.isOpen)
					ovl = ix_serialInput.getOverlay();
			}

			if(ovl != null)
			{
				// After clearing, the overlay is fetched again from the same source and rendered,
				// so the labels show the empty screen at once.
				ovl.clear();

				if(ig_ParentSerial != null)
				{
					if(ig_ParentSerial.isOpen)
						overlayRender(ig_ParentSerial.getOverlay());
				}
				else if(ix_serialInput != null)
				{
					if(ix_serialInput.isOpen)
						overlayRender(ix_serialInput.getOverlay());
				}
			}
		}

		//================================================================================
		// Each of these handlers is used to mark the frame values as changed
		private void sle_inputTL_width_TextChanged(object sender, System.EventArgs e)
		{
			if(ib_formLoading) return;
			ib_dirty = true;
		}

		//================================================================================
		// Each of these handlers is used to mark the frame values as changed
		private void sle_inputTL_height_TextChanged(object sender, System.EventArgs e)
		{
			if(ib_formLoading) return;
			ib_dirty = true;
		}

		//================================================================================
		private void btn_fields_toggle_Click(object sender, System.EventArgs e)
		{
			if(ib_formLoading) return;
			// The button caption holds the state: "+" widens the form to show the field grid and
			// "-" narrows it, only while the text-layout type is selected.
			if(btn_fields_toggle.Text == "+")
			{
				if(rb_inputType_tl.Checked)
				{
					btn_fields_toggle.Text = "-";
					this.Width = 1040;
					// OnResize is raised so layout code reacts to the new width.
					this.OnResize(System.EventArgs.Empty);
				}
			}
			else
			{
				if(rb_inputType_tl.Checked)
				{
					btn_fields_toggle.Text = "+";
					this.Width = 532;
					this.OnResize(System.EventArgs.Empty);
				}
			}
		}

		//================================================================================
		private void ddlb_inputClone_source_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ib_formLoading) return;
			// Indexes 0 to 3 choose INPUT1 to INPUT4; any other index is treated as INPUT1.
			switch(ddlb_inputClone_source.SelectedIndex)
			{
				case 1:		// .Input2
					// An input cannot take its own channel as a source, so choosing the same
					// number as m_serial only shows "NOT SUPPORTED" and leaves the port untouched.
					if(m_serial == 2)
					{
						ddlb_inputClone_source.Text = "NOT SUPPORTED";
					}
					else
					{
						ddlb_inputClone_source.Text = "Filter->INPUT2";
						ddlb_serialPort.Text = "Filter->INPUT2";
						// The text box mirrors the dropdown so both show the same source name.
						sle_serialPort.Text = ddlb_serialPort.Text;
					}
					break;

				case 2:		// .Input3
					if(m_serial == 3)
					{
						ddlb_inputClone_source.Text = "NOT SUPPORTED";
					}
					else
					{
						ddlb_inputClone_source.Text = "Filter->INPUT3";
						ddlb_serialPort.Text = "Filter->INPUT3";
						sle_serialPort.Text = ddlb_serialPort.Text;
					}
					break;

				case 3:		// .Input4
					if(m_serial == 4)
					{
						ddlb_inputClone_source.Text = "NOT SUPPORTED";
					}
					else
					{
						ddlb_inputClone_source.Text = "Filter->INPUT4";
						ddlb_serialPort.Text = "Filter->INPUT4";
						sle_serialPort.Text = ddlb_serialPort.Text;
					}
					break;

				case 0:		// .Input1
				default:
					if(m_serial == 1)
					{
						ddlb_inputClone_source.Text = "NOT SUPPORTED";
					}
					else
					{
						ddlb_inputClone_source.Text = "Filter->INPUT1";
						ddlb_serialPort.Text = "Filter->INPUT1";
						sle_serialPort.Text = ddlb_serialPort.Text;
					}
					break;
			}
		}






		//================================================================================
		// When any item changes on the TCP networking area, enable the apply button
		//================================================================================
		private void cbx_ip_listener_CheckedChanged(object sender, System.EventArgs e)
		{
			if(ib_formLoading) return;
			ib_dirty = true;
			btn_tcp_apply.Visible = true;

			// Listener mode forces the wildcard address and locks the field; setting Text also
			// raises the address handler, which rebuilds the port string.
			if(cbx_ip_listener.Checked)
			{
				sle_ip_address.Text = "0.0.0.0";
				sle_ip_address.Enabled = false;
			}
			else
			{
				sle_ip_address.Enabled = true;
				// Leaving listener mode replaces the wildcard with a default address so the field
				// is not left at 0.0.0.0.
				if(sle_ip_address.Text == "0.0.0.0") sle_ip_address.Text = "192.168.0.1";
			}
		}

		//================================================================================
		// When any item changes on the TCP networking area, enable the apply button
		//================================================================================
		private void sle_ip_address_TextChanged(object sender, System.EventArgs e)
		{
			if(ib_formLoading) return;
			ib_dirty = true;
			btn_tcp_apply.Visible = true;

			if(rb_proto_udp.Checked)
			{
				sle_serialPort.Text = "UDP://" + sle_ip_address.Text + ":" + sle_ip_port.Text;
			}
			else
			{
				sle_serialPort.Text = "TCP://" + sle_ip_address.Text + ":" + sle_ip_port.Text;
			}
		}

		//================================================================================
		// When any item changes on the TCP networking area, enable the apply button
		//================================================================================
		private void sle_ip_port_TextChanged(object sender, System.EventArgs e)
		{
			if(ib_formLoading) return;
			ib_dirty = true;
			btn_tcp_apply.Visible = true;

			if(rb_proto_udp.Checked)
			{
				sle_serialPort.Text = "UDP://" + sle_ip_address.Text + ":" + sle_ip_port.Text;
			}
			else
			{
				sle_serialPort.Text = "TCP://" + sle_ip_address.Text + ":" + sle_ip_port.Text;
			}
		}


		//================================================================================
		// Apply the TCP networking settings and hide the apply button
		//================================================================================
		private void btn_tcp_apply_Click(object sender, System.EventArgs e)
		{
			// Hiding the button marks the edits as applied until another network field changes.
			btn_tcp_apply.Visible = false;

			// This is needed to sanitize and cast our "enable" checkbox into a usable address.
			if(cbx_ip_listener.Checked) sle_ip_address.Text = "0.0.0.0";

			if(rb_proto_udp.Checked)
			{
				sle_serialPort.Text = "UDP://" + sle_ip_address.Text + ":" + sle_ip_port.Text;
			}
			else
			{
				sle_serialPort.Text = "TCP://" + sle_ip_address.Text + ":" + sle_ip_port.Text;
			}

			// Now update our actual GUI source to be actual
			ddlb_serialPort.Text = sle_serialPort.Text;
		}

		#region ============================_Raw Data Tab_===========
		//================================================================================
		private void btn_clr_fields_Click(object sender, System.EventArgs e)
		{
			// Resets all twelve slots: no name, source field ids 1 to 12, zero offset and length,
			// and whitespace stripping on.
			for(int k=0; k<12; k++)
			{
				ig_FieldName[k].Text = "";
				ig_srcFieldId[k].Value = (decimal)(k+1);
				ig_FieldOffset[k].Value = (decimal)0;
				ig_FieldLength[k].Value = (decimal)0;
				ig_StripWS[k].Checked = true;
			}
		}

		//================================================================================
		// Clear our raw send data string
		//================================================================================
		private void btn_rawLive_clear_Click(object sender, System.EventArgs e)
		{
			sle_rawData.Text = "";
		}

		//================================================================================
		// Data block is passed directly from the serialInput class
		//================================================================================
		private void SSETUP_onBlockAvailable(
			int serialChannel,
			qsrPropertyBag 	DataProperties,
			byte[] 			DataBlock,
			int 			blockLength,
			int 			blockSequenceNumber,
			string[]		fieldFragments
			)
		{
			// Blocks arrive on the serial reader's thread, so the call is re-run on the UI thread
			// and this invocation returns.
			if(this.InvokeRequired)
			{
				// Serial is polled so we need to update our GUI asynchronously, otherwise
				// the serial read loop will fail because the invoke is waiting for a return
				// but GUI has been disabled by the serial reader.
				this.Invoke(new Delegate_onBlockAvailable(SSETUP_onBlockAvailable), new object[] {serialChannel, DataProperties, DataBlock, blockLength, blockSequenceNumber, fieldFragments});
				return;
			}

			// The property dump is refreshed even while paused, so field values stay current when
			// the raw text is frozen.
			sle_raw_fields.Text = DataProperties.dump();
			if(cbx_rawPause.Checked) return;

			// Once the text passes 1536 characters the view pauses itself, and new blocks are
			// dropped until the user clears or unpauses.
			if(sle_rawData.Text.Length > 1024*1.5)
			{
				cbx_rawPause.Checked = true;
				return;
			}

			string strDisplay = "";
			string strWorking = Encoding.UTF8.GetString(DataBlock, 0, blockLength);
			bool lastCharWasReturn = false;
			bool lastCharWasNewline = false;

			for(int i=0; i<strWorking.Length; i++)
			{
				if(strWorking[i] < 0x20)
				{
					// Each control character is replaced by its entry in m_specialCharacterString,
					// indexed by its code, so it shows visibly.
					strDisplay += m_specialCharacterString[strWorking[i]];
					if(strWorking[i] == 0x0d) lastCharWasReturn = true;
					else if(strWorking[i] == 0x0a)
					{
						lastCharWasNewline = true;
						// A line feed is also kept after its visible form so the display breaks
						// lines where the data does.
						strDisplay += strWorking[i];
					}
				}
				else
				{
					strDisplay += strWorking[i];
				}
			}

			// If a newline was seen, just emit the data
			if(!lastCharWasNewline)
			{
				if(!lastCharWasReturn) strDisplay += "\n";	// Emit as-is
				else strDisplay += "\n";	// Emit as-is
			}

			sle_rawData.Text += strDisplay;
			return;
		}

		//================================================================================
		private void cbx_rawLive_enable_CheckedChanged(object sender, System.EventArgs e)
		{
			if(ib_formLoading) return;
			// Mirrors the live-overlay handler for the raw type, but subscribes to block events
			// instead of starting the overlay timer.
			if(rb_inputType_raw.Checked)
			{
				if(cbx_rawLive_enable.Checked)
				{
					serialInput.serialResult en_retVal = serialInput.serialResult.Success;

					if(ig_ParentSerial != null)
					{
						if(ig_ParentSerial.isOpen == false)
						{
							en_retVal = ig_ParentSerial.Open();
							if(en_retVal == serialInput.serialResult.Success)
							{
								// Subscribes only after a successful open, so a failed open leaves
								// no handler attached.
								ig_ParentSerial.onBlockAvailable += new serialInput.BlockAvailableEvent(SSETUP_onBlockAvailable);
								st_rawMessage.Text = "OVL.P OnLine";
								ib_parentSerialOpenedHere = true;
							}
							else
							{
								st_rawMessage.Text = "ERR OVL.P Open";
							}
						}
						else
						{
							ig_ParentSerial.onBlockAvailable += new serialInput.BlockAvailableEvent(SSETUP_onBlockAvailable);
							st_rawMessage.Text = "OVL.P OnLine";
						}
					}
					else
					{
						// Even if we don't process blocks, we'll need to open the input to get overlays
						// It's OK to open the serial channel for overlays, it's just not OK to open while processing
						// is stopped, meaning a daemon is running instead
						if(ix_serialInput != null)
						{
							if(ix_serialInput.isOpen)
							{
								ix_serialInput.onBlockAvailable += new serialInput.BlockAvailableEvent(SSETUP_onBlockAvailable);
								st_rawMessage.Text = "OVL.L OnLine";
							}
							else
							{
								st_rawMessage.Text = "ERR OVL.L Closed";
							}
						}
						else
						{
							ix_serialInput = new serialInput(m_serial, ix_serialConfig.serialConfig, ix_blockConfig.dataBlockConfig,ix_pOptions.tcpEcho);

							en_retVal = ix_serialInput.Open();
							if(en_retVal == serialInput.serialResult.Success)
							{
								ix_serialInput.onBlockAvailable += new serialInput.BlockAvailableEvent(SSETUP_onBlockAvailable);
								st_rawMessage.Text = "OVL.L OnLine";
							}
							else
							{
								st_rawMessage.Text = "ERR OVL.L Open";
								ix_serialInput.shutdown(true);
								ix_serialInput = null;
							}
						}
					}
				}
				else
				{
					if(ix_serialInput != null)
					{
						// Unsubscribes before shutdown so no further blocks reach this form;
						// removal works because a new delegate to the same method and target
						// compares equal.
						ix_serialInput.onBlockAvailable -= new serialInput.BlockAvailableEvent(SSETUP_onBlockAvailable);
						ix_serialInput.shutdown(true);
						ix_serialInput = null;
					}
					else
					{
						if(ig_ParentSerial != null)
						{
							if(ib_parentSerialOpenedHere)
							{
								ig_ParentSerial.onBlockAvailable -= new serialInput.BlockAvailableEvent(SSETUP_onBlockAvailable);
								ig_ParentSerial.shutdown(true);
							}
							else
							{
								// A parent the form did not open is only unsubscribed and stays
								// open for its owner.
								ig_ParentSerial.onBlockAvailable -= new serialInput.BlockAvailableEvent(SSETUP_onBlockAvailable);
							}
						}
					}
				}
			}
			else
			{
				// If we added the serialInput ourselves, give it up
				if(ix_serialInput != null)
				{
					ix_serialInput.onBlockAvailable -= new serialInput.BlockAvailableEvent(SSETUP_onBlockAvailable);
					ix_serialInput.shutdown(true);
					ix_serialInput = null;
				}
				else
				{
					// Otherwise, release our hold on the parent
					if(ig_ParentSerial != null)
					{
						if(ib_parentSerialOpenedHere)
						{
							ig_ParentSerial.onBlockAvailable -= new serialInput.BlockAvailableEvent(SSETUP_onBlockAvailable);
							ig_ParentSerial.shutdown(true);
						}
						else
						{
							ig_ParentSerial.onBlockAvailable -= new serialInput.BlockAvailableEvent(SSETUP_onBlockAvailable);
						}
					}
				}
			}
		}

		/// <summary>
		/// Pausing works through the Checked state that SSETUP_onBlockAvailable reads; this handler
		/// does no more.
		/// </summary>
		private void cbx_rawPause_CheckedChanged(object sender, System.EventArgs e)
		{
			if(ib_formLoading) return;
		}

		//================================================================================
		// When the 'add separator to start' changes, add it or remove it here
		//================================================================================
		private void cbx_blockStartStripSeparator_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only applies while the block start is being stripped; otherwise the separator
			// setting is left alone.
			if(cbx_blockStartStrip.Checked)
			{
				if(cbx_blockStartStripSeparator.Checked)
				{
					if(sle_blockStart.Text != "" && sle_fieldSeparator.Text != "")
					{
						// Appends the separator only if it is not already there, so toggling on
						// twice does not double it.
						if(!sle_blockStart.Text.EndsWith(sle_fieldSeparator.Text))
						{
							sle_blockStart.Text += sle_fieldSeparator.Text;
							if(cbx_rawLive_enable.Checked)
							{
								// Re-applies settings only when the raw live view is running so it
								// picks up the new block start.
								cb_apply();		// only dealing with serial, no need to trigger others
							}
						}
					}
					else
					{
						// When block start or separator is empty, the separator is appended
						// without the duplicate check and without re-applying.
						sle_blockStart.Text += sle_fieldSeparator.Text;
					}
				}
				else
				{
					if(sle_blockStart.Text != "" && sle_fieldSeparator.Text != "")
					{
						if(sle_blockStart.Text.EndsWith(sle_fieldSeparator.Text))
						{
							// Removes the trailing separator; a block start made only of the
							// separator is cleared entirely.
							if(sle_blockStart.Text.Length > sle_fieldSeparator.Text.Length)
							{
								sle_blockStart.Text = sle_blockStart.Text.Substring(0, sle_blockStart.Text.Length - sle_fieldSeparator.Text.Length);
								if(cbx_rawLive_enable.Checked)
								{
									cb_apply();		// only dealing with serial, no need to trigger others
								}
							}
							else sle_blockStart.Text = "";
						}
					}
					else
					{
						// We're stripping the start block... no work for us here
					}
				}
			}
			else
			{
				// no work for us
			}
		}

		private void cbx_logToCSV_CheckedChanged(object sender, System.EventArgs e)
		{
			// Marks the settings dirty without the loading check, so this runs during form load as
			// well.
			ib_dirty = true;
		}

		#endregion ============================_Raw Data Tab_===========

		//================================================================================
		//================================================================================
		// override resource cleanup
		//================================================================================
		override protected void Dispose( bool disposing )
		{
			// Managed components are released only on explicit disposal, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


	}
}
