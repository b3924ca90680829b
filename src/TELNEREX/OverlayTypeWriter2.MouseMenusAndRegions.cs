using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELNEREX
{
	public partial class OverlayTypeWriter2 : Form
	{
		/// <summary>
		/// Drags an overlay item label while the left button is held. The mouse travel since
		/// ix_mouse_x/ix_mouse_y becomes a cell offset, which is added to the item's stored cell
		/// position. The position is clamped so the text stays on the grid for its alignment, then
		/// written back to m_overlay and to the label's Location. Labels other than the five named
		/// ones are serial fields, identified by an int in the label's Tag and always treated as
		/// left-aligned.
		/// </summary>
		private void item_MouseMove(Object sender, MouseEventArgs e)
		{
			string button;
			int length, X, Y;
			string align_x;
			int saveX = e.X, saveY = e.Y;
			button = e.Button.ToString();

			Point location = new Point();
			if (button == "Left")
			{
				int offset_x, offset_y;
				// The cast truncates toward zero: with ix_ScaleX 8, a 13-pixel move gives an
				// offset of 1 and a -13-pixel move gives -1.
				offset_x = (int)((saveX - ix_mouse_x) / ix_ScaleX);
				offset_y = (int)((saveY - ix_mouse_y) / ix_ScaleY);

				string ss;
				switch (((Label)sender).Name)
				{
					case "st_label":
						align_x = m_overlay.labelAlign;
						length = m_overlay.labelText.Length;
						X = m_overlay.labelX + offset_x;
						Y = m_overlay.labelY + offset_y;
						break;
					case "st_time":
						align_x = m_overlay.datetimeAlign;
						// The length used for clamping is the format pattern's length, not the
						// rendered text; with datetimeUseSTD the fixed 19-character pattern is
						// used.
						ss = (m_overlay.datetimeUseSTD) ? "dd/MM/yyyy HH:mm:ss" : m_overlay.datetimeFormat;
						length = ss.Length;
						X = m_overlay.datetimeX + offset_x;
						Y = m_overlay.datetimeY + offset_y;
						break;
					case "st_time2":
						align_x = m_overlay.datetime2Align;
						// An empty second format falls back to an 8-character pattern for the
						// length.
						ss = (m_overlay.datetime2Format == "") ? "HH:mm:ss" : m_overlay.datetime2Format;
						length = ss.Length;
						X = m_overlay.datetime2X + offset_x;
						Y = m_overlay.datetime2Y + offset_y;
						break;
					case "st_event":
						align_x = m_overlay.eventAlign;
						length = m_overlay.eventText.Length;
						X = m_overlay.eventX + offset_x;
						Y = m_overlay.eventY + offset_y;
						break;
					case "st_comment":
						align_x = m_overlay.commentAlign;
						length = m_overlay.commentText.Length;
						X = m_overlay.commentX + offset_x;
						Y = m_overlay.commentY + offset_y;
						break;
					default:
						int field = (int)((Label)sender).Tag;
						X = m_overlay.serialField_GetX(field) + offset_x;
						Y = m_overlay.serialField_GetY(field) + offset_y;
						length = m_overlay.serialField_GetText(field).Length;
						align_x = "LEFT";
						break;
				}

				// X is the left edge for LEFT, the right edge for RIGHT and the middle for any
				// other alignment, and each case keeps the whole text inside 0..ix_overlayWidth-1.
				// Y is clamped to 0..ix_overlayHeight-1 in all three cases. Example, LEFT with
				// width 40, length 10 and X 35: 35+10 > 40, so X becomes 30.
				switch(align_x)
				{
					case "LEFT": // LEFT - align
						if(X + length > ix_overlayWidth) X = ix_overlayWidth - length;
						if(X<0) X = 0;
						if(Y > (ix_overlayHeight-1)) Y = ix_overlayHeight-1;
						if(Y<0) Y = 0;
						break;
					case "RIGHT": // RIGHT - align
						if(X > (ix_overlayWidth-1)) X = ix_overlayWidth - 1;
						// RIGHT example: length 6 dragged to X 3 gives 3-6 < 0, so X becomes 6.
						if((X-length)<0) X = length;
						if(Y > (ix_overlayHeight-1)) Y = ix_overlayHeight-1;
						if(Y<0) Y = 0;
						break;
					default: // CENTER - align
						if((X + length/2) > (ix_overlayWidth - 1)) X = ix_overlayWidth - 1 - (int)(length/2);
						// CENTER example: length 10 at X 2 gives 2-5 < 0, so X becomes 5.
						if((X - length/2) < 0) X = (int)(length/2);
						if(Y > (ix_overlayHeight-1)) Y = ix_overlayHeight-1;
						if(Y<0) Y = 0;
						break;
				}

				location.X = (int)(X * ix_ScaleX); location.Y = (int)(Y * ix_ScaleY);

				// Moves the label's pixel left edge back by the whole text width for RIGHT and by
				// half of it for centered text. Example, RIGHT with X 20, length 5 and ix_ScaleX
				// 8: 160 - 40 = 120 pixels, then ix_offsetX is added.
				offset_x = (int)(X * ix_ScaleX - length * (align_x == "LEFT" ? 0 :  align_x == "RIGHT" ? ix_ScaleX : ix_ScaleX/2));
				if (offset_x < 0) offset_x = 0;
				location.X = (int)ix_offsetX + offset_x;
				location.Y = (int)ix_offsetY + (int)(Y * ix_ScaleY);

				switch (((Label)sender).Name)
				{
					case "st_label":
						m_overlay.labelX = X; m_overlay.labelY = Y;
						st_label.Location = location;
						break;
					case "st_time":
						m_overlay.datetimeX = X; m_overlay.datetimeY = Y;
						st_time.Location = location;
						break;
					case "st_time2":
						m_overlay.datetime2X = X; m_overlay.datetime2Y = Y;
						st_time2.Location = location;
						break;
					case "st_event":
						m_overlay.eventX = X; m_overlay.eventY = Y;
						st_event.Location = location;
						break;
					case "st_comment":
						m_overlay.commentX = X; m_overlay.commentY = Y;
						st_comment.Location = location;
						break;
					default:
						// Serial-field drags also store the field index in ii_savedStringNoLines.
						int field = (int)((Label)sender).Tag;
						m_overlay.serialField_SetX(field, X); m_overlay.serialField_SetY(field, Y);
						ii_savedStringNoLines = field;
						((Label)sender).Location = location;
						break;
				}

				// Only the first move event after a different operation records ii_savedStringX/Y.
				// Later events of the same drag update just the target fields, so the pair keeps
				// the first position the drag reached.
				if(ii_saveStringOperation != C_OP_FIELD_MOVE)
				{
					ii_savedStringX = X; ii_savedStringY = Y;
				}
				ii_saveStringOperation = C_OP_FIELD_MOVE;
				ii_savedStringTargetX = X; ii_savedStringTargetY = Y;
				// The dragged item's name held in ix_mouseObject is kept in is_savedString.
				is_savedString = this.ix_mouseObject;

			}
		}

		/// <summary>
		/// Reports the released item's position in sle_info, with the raw mouse coordinates in
		/// brackets. The five named items show their stored cell coordinates and serial fields show
		/// the label's pixel Location. ix_mouseObject is cleared on every button release, not only
		/// the left one.
		/// </summary>
		private void item_MouseUp(Object sender, MouseEventArgs e)
		{
			string button;
			int saveX = 0, saveY = 0, y;
			int x = e.X; y = e.Y;
			button = e.Button.ToString();
			if (button == "Left")
			{
				switch (((Label)sender).Name)
				{
					case "st_label":
						saveX = m_overlay.labelX; saveY = m_overlay.labelY;
						break;
					case "st_time":
						saveX = m_overlay.datetimeX; saveY = m_overlay.datetimeY;
						break;
					case "st_time2":
						saveX = m_overlay.datetime2X; saveY = m_overlay.datetime2Y;
						break;
					case "st_event":
						saveX = m_overlay.eventX; saveY = m_overlay.eventY;
						break;
					case "st_comment":
						saveX = m_overlay.commentX; saveY = m_overlay.commentY;
						break;
					default:
						saveX = ((Label)sender).Location.X; saveY = ((Label)sender).Location.Y;
						break;
				}
				sle_info.Text = ((Label)sender).Name
					+ " U X=" + saveX.ToString() + "[" + x.ToString() + "]"
					+ " Y=" + saveY.ToString() + "[" + y.ToString() + "]";
			}
			ix_mouseObject = "";
		}

		/// <summary>
		/// Copies the twelve static field texts into their text boxes and sets each field's page
		/// checkbox from its layer bitmask. ib_formLoading is true for the whole update and false
		/// again at the end.
		/// </summary>
		private void updateStaticMenu()
		{
			ib_formLoading = true;
			// update static field text
			sle_label_1.Text = m_overlay.staticField_GetText(0);
			sle_label_2.Text = m_overlay.staticField_GetText(1);
			sle_label_3.Text = m_overlay.staticField_GetText(2);
			sle_label_4.Text = m_overlay.staticField_GetText(3);
			sle_label_5.Text = m_overlay.staticField_GetText(4);
			sle_label_6.Text = m_overlay.staticField_GetText(5);
			sle_label_7.Text = m_overlay.staticField_GetText(6);
			sle_label_8.Text = m_overlay.staticField_GetText(7);
			sle_label_9.Text = m_overlay.staticField_GetText(8);
			sle_label_10.Text = m_overlay.staticField_GetText(9);
			sle_label_11.Text = m_overlay.staticField_GetText(10);
			sle_label_12.Text = m_overlay.staticField_GetText(11);

			if (sle_label_11.Text.ToLower().StartsWith("img://")) cbx_label_isImage_11.Checked = true; else cbx_label_isImage_11.Checked = false;
			if (sle_label_12.Text.ToLower().StartsWith("img://")) cbx_label_isImage_12.Checked = true; else cbx_label_isImage_12.Checked = false;

			// update page checkboxes on the static menu
			int this_layer = getLayerFromPage;
			bool this_checked;
			for (int p=0; p< 12; p++)
			{
				// Layers are bit flags. A field whose layer is 5 (bits 1 and 4) is checked on a
				// page whose layer is 4, and unchecked on a page whose layer is 2.
				if ((m_overlay.staticField_GetLayer(p) & this_layer) != 0) this_checked = true; else this_checked = false;
				switch (p)
				{
					case 0: cbx_label_showOnPage1.Checked = this_checked; break;
					case 1: cbx_label_showOnPage2.Checked = this_checked; break;
					case 2: cbx_label_showOnPage3.Checked = this_checked; break;
					case 3: cbx_label_showOnPage4.Checked = this_checked; break;
					case 4: cbx_label_showOnPage5.Checked = this_checked; break;
					case 5: cbx_label_showOnPage6.Checked = this_checked; break;
					case 6: cbx_label_showOnPage7.Checked = this_checked; break;
					case 7: cbx_label_showOnPage8.Checked = this_checked; break;
					case 8: cbx_label_showOnPage9.Checked = this_checked; break;
					case 9: cbx_label_showOnPage10.Checked = this_checked; break;
					case 10: cbx_label_showOnPage11.Checked = this_checked; break;
					case 11: cbx_label_showOnPage12.Checked = this_checked; break;
				}
			}
			ib_formLoading = false;
		}

		/// <summary>
		/// Fills the twelve data-field menu items from the output configuration, and a source of
		/// "None" or empty hides the item. A field already on this_layer (its bitmask overlaps) is
		/// shown checked and disabled, and other fields are enabled only when showRemove is false.
		/// showRemove also decides which one of the remove and show entries is enabled.
		/// </summary>
		private void updateFieldMenu(int this_layer, bool showRemove = false)
		{
			this.tsmi_dataField_remove.Enabled = showRemove;
			this.tsmi_dataField_show.Enabled = !showRemove;

			for(int i=0; i<12; i++)
			{
				ToolStripMenuItem item = tsmiField_get(i);
				string str = m_outputConfig.getSrcField(i);
				if(str == "None" || str == "")
				{
					item.Text = "N/A";
					item.Checked = false;
					item.Enabled = false;
					item.Visible = false;
				}else{
					item.Text = str;
					item.Visible = true;
					if((m_overlay.serialField_GetLayer(i) & this_layer) != 0)
					{
						item.Checked = true;
						item.Enabled = false;
					}else{
						item.Checked = false;
						item.Enabled = !showRemove;
					}
				}

			}
		}


		/// <summary>
		/// Sets the cursor cell from a press on the grid, then starts or extends the selection on a
		/// left click or shows the panel menu on a right click.
		/// </summary>
		private void background_MouseDown(Object sender, MouseEventArgs e)
		{
			string sender_type = sender.GetType().ToString();
			bool isShiftPressed = false;
			cf_restoreCharacter();

			if (sender_type == "System.Windows.Forms.Label")
			{
				string name = ((Label)sender).Name;
				// Row labels carry their row number after the first five characters of their Name,
				// and Convert.ToInt32 throws if the rest is not a number. X uses the label's own
				// coordinates, so no ix_offsetX is subtracted here.
				ii_cursorY = Convert.ToInt32(name.Substring(5));
				ii_cursorX = (int)(e.X / ix_ScaleX);
			}else{
				ii_cursorY = (int)((e.Y- ix_offsetY) / ix_ScaleY);
				ii_cursorX = (int)((e.X- ix_offsetX) / ix_ScaleX);
			}

			if(e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// Clamps the cursor cell to 0..ix_overlayWidth-1 and 0..ix_overlayHeight-1.
				if(!(ii_cursorY < ix_overlayHeight)) ii_cursorY = ix_overlayHeight-1;
				if(ii_cursorX > (ix_overlayWidth-1)) ii_cursorX = ix_overlayWidth-1;
				if(ii_cursorX < 0) ii_cursorX = 0;
				if(ii_cursorY < 0) ii_cursorY = 0;

				// Shift-click turns the previous start and the clicked cell into a rectangle,
				// swapping each axis so that start is never greater than end. Example: start
				// (10,5) and a click at (4,8) give start (4,5) and end (10,8).
				if ((ModifierKeys & Keys.Shift) != 0)
				{
					isShiftPressed = true;
					int tmpPointStartX = ii_cursorX_selectStart;
					int tmpPointStartY = ii_cursorY_selectStart;
					int tmpPointEndX = ii_cursorX;
					int tmpPointEndY = ii_cursorY;
					if(tmpPointStartX > tmpPointEndX)
					{
						tmpPointStartX = tmpPointEndX;	tmpPointEndX = ii_cursorX_selectStart;
					}
					if(tmpPointStartY > tmpPointEndY)
					{
						tmpPointStartY = tmpPointEndY;	tmpPointEndY = ii_cursorY_selectStart;
					}
					ii_cursorX_selectStart = tmpPointStartX;
					ii_cursorX_selectEnd = tmpPointEndX;
					ii_cursorY_selectStart = tmpPointStartY;
					ii_cursorY_selectEnd = tmpPointEndY;
					
				}else{
					// select start point
					ii_cursorX_selectStart = ii_cursorX;
					ii_cursorY_selectStart = ii_cursorY;
					// An end column of 0 is the "no selection" marker tested below, so a plain
					// click removes any rectangle.
					ii_cursorX_selectEnd = 0;
					ii_cursorY_selectEnd = 0; 
				}

			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// A right click leaves the selection unchanged and shows the menu with its field
				// items checked against layer 1.
				updateFieldMenu( 1 );
				this.cms_panel_menu.Tag = null;
				this.cms_panel_menu.Show((Control)sender, e.X, ii_cursorY);
			}

			// draw select rectangle
			if(ii_cursorX_selectEnd != 0)
			{
				// Draws or resizes the selection panel from the start cell and the cell span times
				// the scale. The panel is created only once, wired to the selectPanel_* handlers,
				// added to panel_overlay and brought to the front.
				int offset_x, offset_y;
				Point location = new Point((int)(ii_cursorX_selectStart * ix_ScaleX), (int)(ii_cursorY_selectStart*ix_ScaleY));
				offset_x = (int)((ii_cursorX_selectEnd - ii_cursorX_selectStart) * ix_ScaleX);
				offset_y = (int)((ii_cursorY_selectEnd - ii_cursorY_selectStart) * ix_ScaleY);

				if (this.ix_selectRect== null)
				{
					this.ix_selectRect = new TELNEREX.TransparentPanel();
					this.ix_selectRect.Location = location;
					this.ix_selectRect.Size = new System.Drawing.Size(offset_x, offset_y);
					this.ix_selectRect.Name = "panel_selection";
					this.ix_selectRect.TabIndex = 0;
					this.ix_selectRect.TabStop = false;
					this.ix_selectRect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseDown);
					this.ix_selectRect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseMove);
					this.ix_selectRect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseUp);
					this.ix_selectRect.DrawRect(2, false);
					this.panel_overlay.Controls.Add(this.ix_selectRect);
					this.ix_selectRect.BringToFront();
				}else{
					this.ix_selectRect.Location = location;
					this.ix_selectRect.Size = new System.Drawing.Size(offset_x, offset_y);
					this.ix_selectRect.DrawRect(2, false);
					this.ix_selectRect.BringToFront();
				}
				sle_info.Text = "BGMouseDown  X=" + ii_cursorX.ToString() + " Y=" + ii_cursorY.ToString() + " : [From X=" + ii_cursorX_selectStart.ToString() + " Y=" + ii_cursorY_selectEnd.ToString() + "]";
			}else{
				// Without a selection the panel is removed from panel_overlay and disposed, and
				// the field is set to null so a later drag creates a new one.
				if(this.ix_selectRect != null)
				{	this.panel_overlay.Controls.Remove(this.ix_selectRect);
					this.ix_selectRect.Dispose();
					this.ix_selectRect = null;
				}
				sle_info.Text = "BGMouseDown X=" + ii_cursorX.ToString() + " Y=" + ii_cursorY.ToString();
			}
			// This flag lets background_MouseMove grow the rectangle until background_MouseUp
			// clears it.
			ib_selectRect_bgMouseDown = true;
			sle_panelFocus.Focus();
		}

		/// <summary>
		/// Ends a background drag. If a selection panel exists, start and end are swapped on each
		/// axis so that start is not greater than end. A panel with a negative width or height is
		/// also moved and resized from the swapped corners.
		/// </summary>
		private void background_MouseUp(Object sender, MouseEventArgs e)
		{

			sle_info.Text =  "BGMouseUP X=" + e.X.ToString() + " Y=" + e.Y.ToString()
				+ " SsX=" + ii_cursorX_selectStart.ToString() + " SsY=" + ii_cursorY_selectStart.ToString()
				+ " SeX=" + ii_cursorX_selectEnd.ToString() + " SeY=" + ii_cursorY_selectEnd.ToString();

			// finish any selection
			int pointStartX, pointStartY;
			int pointEndX, pointEndY;
			if(this.ix_selectRect != null)
			{
				pointStartX = ii_cursorX_selectStart;
				pointStartY = ii_cursorY_selectStart;
				pointEndX = ii_cursorX_selectEnd;
				pointEndY = ii_cursorY_selectEnd;

				if(this.ix_selectRect.Width < 0 || this.ix_selectRect.Height < 0)
				{
					// select back ward
					if(pointStartX > pointEndX)
					{	pointStartX = pointEndX;	pointEndX = ii_cursorX_selectStart;
					}
					if(pointStartY > pointEndY)
					{	pointStartY = pointEndY;	pointEndY = ii_cursorY_selectStart;
					}
					ii_cursorX_selectStart = pointStartX;
					ii_cursorX_selectEnd = pointEndX;
					ii_cursorY_selectStart = pointStartY;
					ii_cursorY_selectEnd = pointEndY;

					Point location = new Point((int)(ii_cursorX_selectStart * ix_ScaleX), (int)(ii_cursorY_selectStart*ix_ScaleY));
					int offset_x = (int)((ii_cursorX_selectEnd - ii_cursorX_selectStart) * ix_ScaleX);
					int offset_y = (int)((ii_cursorY_selectEnd - ii_cursorY_selectStart) * ix_ScaleY);

					if (this.ix_selectRect== null)
					{
						this.ix_selectRect = new TELNEREX.TransparentPanel();
						this.ix_selectRect.Location = location;
						this.ix_selectRect.Size = new System.Drawing.Size(offset_x, offset_y);
						this.ix_selectRect.Name = "panel_selection";
						this.ix_selectRect.TabIndex = 0;
						this.ix_selectRect.TabStop = false;
						this.ix_selectRect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseDown);
						this.ix_selectRect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseMove);
						this.ix_selectRect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseUp);
						this.ix_selectRect.DrawRect(2, false);
						this.panel_overlay.Controls.Add(this.ix_selectRect);
						this.ix_selectRect.BringToFront();
					}else{
						this.ix_selectRect.Location = location;
						this.ix_selectRect.Size = new System.Drawing.Size(offset_x, offset_y);
						this.ix_selectRect.DrawRect(2, false);
						this.ix_selectRect.BringToFront();
					}
				}else{
					if(pointStartX > pointEndX)
					{	pointStartX = pointEndX;	pointEndX = ii_cursorX_selectStart;
					}
					if(pointStartY > pointEndY)
					{	pointStartY = pointEndY;	pointEndY = ii_cursorY_selectStart;
					}
					ii_cursorX_selectStart = pointStartX;
					ii_cursorX_selectEnd = pointEndX;
					ii_cursorY_selectStart = pointStartY;
					ii_cursorY_selectEnd = pointEndY;
				}
			}
			// Clearing the flag stops background_MouseMove from changing the selection.
			ib_selectRect_bgMouseDown = false;
		}

		/// <summary>
		/// While the button is held after a background press, converts the pointer into a clamped
		/// cell and redraws the selection panel between the start cell and that cell.
		/// </summary>
		private void background_MouseMove(Object sender, MouseEventArgs e)
		{

			int X;
			int Y;

			if(ib_selectRect_bgMouseDown)
			{
				X= (int)(((double)e.X - ix_offsetX) / ix_ScaleX);
				// When the press began on a row label, that label keeps receiving the drag's
				// events and e.Y is relative to it, so the start row is added to the row computed
				// from e.Y.
				if (sender.ToString().Contains("Label")) Y = (int)(((double)e.Y - ix_offsetY)/ix_ScaleY) + ii_cursorY_selectStart; else Y = (int)(((double)e.Y - ix_offsetY)/ix_ScaleY);
				if (!(Y < ix_overlayHeight)) Y = ix_overlayHeight - 1;
				if(X > (ix_overlayWidth-1)) X = ix_overlayWidth-1;
				if(X < 0) X = 0;
				if(Y < 0) Y = 0;

				int offset_x = X - ii_cursorX_selectStart;
				int offset_y = Y - ii_cursorY_selectStart;

				// The rectangle is redrawn only once the pointer is at least one cell away on both
				// axes, so a move along a single row or column changes nothing.
				if(Math.Abs(offset_x) >= 1 && Math.Abs(offset_y) >= 1)
				{
					int tmpPointStartX = 0, tmpPointStartY = 0;
					int tmpPointEndX, tmpPointEndY;
					// selectEnd holds the raw pointer cell, which can be less than the start.
					// background_MouseUp swaps the two later, while the drawing below uses swapped
					// copies.
					ii_cursorX_selectEnd = X;
					ii_cursorY_selectEnd = Y;

					// if happen to draw backward
					tmpPointStartX = ii_cursorX_selectStart;
					tmpPointStartY = ii_cursorY_selectStart;
					tmpPointEndX = X;
					tmpPointEndY = Y;
					if(tmpPointStartX > tmpPointEndX)
					{	tmpPointStartX = tmpPointEndX;	tmpPointEndX = ii_cursorX_selectStart;
					}
					if(tmpPointStartY > tmpPointEndY)
					{	tmpPointStartY = tmpPointEndY;	tmpPointEndY = ii_cursorY_selectStart;
					}

					Point location = new Point((int)(tmpPointStartX * ix_ScaleX), (int)(tmpPointStartY * ix_ScaleY));
					offset_x = tmpPointEndX - tmpPointStartX;
					offset_y = tmpPointEndY - tmpPointStartY;
					if (this.ix_selectRect== null)
					{
						this.ix_selectRect = new TELNEREX.TransparentPanel();
						this.ix_selectRect.Location = location;
						// The panel width includes ix_offsetX on top of the scaled cell span.
						this.ix_selectRect.Size = new System.Drawing.Size((int)(offset_x*ix_ScaleX)+(int)ix_offsetX, (int)(offset_y*ix_ScaleY));
						this.ix_selectRect.Name = "panel_selection";
						this.ix_selectRect.TabIndex = 0;
						this.ix_selectRect.TabStop = false;
						this.ix_selectRect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseDown);
						this.ix_selectRect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseMove);
						this.ix_selectRect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseUp);
						this.ix_selectRect.DrawRect(2, false);
						this.panel_overlay.Controls.Add(this.ix_selectRect);
						this.ix_selectRect.BringToFront();
					}else{
						this.ix_selectRect.Location = location;
						this.ix_selectRect.Size = new System.Drawing.Size((int)(offset_x*ix_ScaleX)+(int)ix_offsetX, (int)(offset_y*ix_ScaleY));
						this.ix_selectRect.DrawRect(2, false);
						this.ix_selectRect.BringToFront();
					}
					sle_info.Text = "BGMM (" + sender.ToString() + " X=" + X.ToString() + "[" + e.X.ToString() + "] Y=" + Y.ToString() + "[" + e.Y.ToString() + "]";
				}else{
					sle_info.Text = "BGMM (" + sender.ToString() + " X=" + X.ToString() + "[" + e.X.ToString() + "] Y=" + Y.ToString() + "[" + e.Y.ToString() + "]";
				}
			}else{
				X= (int)(((double)e.X - ix_offsetX) / ix_ScaleX);
				Y= (int)(((double)e.Y - ix_offsetY) / ix_ScaleY);
			}

			// Focus returns to sle_panelFocus unless ib_inPlaceEditActive is set.
			if(!ib_inPlaceEditActive) sle_panelFocus.Focus();
		}
		/// <summary>
		/// The four selection-menu commands each pass a fixed code to cf_backgroundKeyPress, so
		/// they run through the same handler as keyboard input.
		/// </summary>
		private void tsmi_selectRegion_copy_Click(Object sender, EventArgs e)
		{
			this.cf_backgroundKeyPress(0x03, "");
		}

		private void tsmi_selectRegion_cut_Click(Object sender, EventArgs e)
		{
			this.cf_backgroundKeyPress(0x18, "");
		}

		private void tsmi_paste_Click(Object sender, EventArgs e)
		{
			this.cf_backgroundKeyPress(131158, "");
		}

		private void tsmi_pasteInsert_Click(Object sender, EventArgs e)
		{
			this.cf_backgroundKeyPress(196694, "");
		}


		/// <summary>
		/// Stores the press position inside the selection panel. A left press arms the region drag
		/// that selectPanel_MouseUp completes, and a right press opens the region menu at the
		/// pointer.
		/// </summary>
		private void selectPanel_MouseDown(Object sender, MouseEventArgs e)
		{
			string sender_type = sender.GetType().ToString();

			cf_restoreCharacter();
			ii_selectRect_MouseCursorY = e.Y;
			ii_selectRect_MouseCursorX = e.X;
			if(e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				this.ib_selectRect_RegionMouseDown = true;

				sle_info.Text =  "SPMouseDOWN X=" + e.X.ToString() + " Y=" + e.Y.ToString();
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				this.cms_selectRegion_menu.Tag = null;
				this.cms_selectRegion_menu.Show((Control)sender, e.X, e.Y);
			}
		}

		/// <summary>
		/// On release after a region press, moves or copies the selected block to the cell under
		/// the panel's current top-left corner. Text is read from m_line and spliced into m_line,
		/// and the result is recorded for later operations.
		/// </summary>
		private void selectPanel_MouseUp(Object sender, MouseEventArgs e)
		{
			int X, Y;
			int offset_x, offset_y;
			bool isHightlight = true;
			// A plain drag erases the source (a move). Holding Ctrl sets isMove to false, which
			// leaves the source intact (a copy).
			bool isMove = true;

			if(this.ix_selectRect != null)
			{
				if(this.ib_selectRect_RegionMouseDown)
				{
					if ((ModifierKeys & Keys.Control) != 0)
					{ // copy from the region: new place position always point at same place;
						isMove = false;
					}

					// calculate back the new position of the select region
					X = (int)(((double)ix_selectRect.Location.X + ix_offsetX) / ix_ScaleX) ;
					// The target column adds ix_offsetX back before dividing, while the target row
					// uses the panel's Y directly.
					Y = (int)(((double)ix_selectRect.Location.Y) / ix_ScaleY) ;

					sle_info.Text =  "SPMouseUP X=" + e.X.ToString() + " Y=" + e.Y.ToString()
					+ " Move (" + ii_cursorX_selectStart.ToString() + "," + ii_cursorY_selectStart
					+ " x " + ii_cursorX_selectEnd.ToString() + "," + ii_cursorY_selectEnd
					+ ") -> (" + X.ToString() + "," + Y.ToString()
					+ ")";

					// clear the old shadow to create CUT effect
					cf_restoreCharacter();
					// update source and destination space
					string savedString = "";
					// Holds one entry per selected row and has room for 64 rows.
					string[] savedStringMultiline = new string[64];
					int savedStringRowsCount = 0;
					// Rows run from selectStart up to but not including selectEnd, and columns
					// likewise. A selection (2,1)-(6,3) copies rows 1 and 2, four characters each.
					// The Substring calls expect every row to reach column selectEnd.
					for(int i = ii_cursorY_selectStart; i < ii_cursorY_selectEnd; i++)
					{
						if (savedString != "") savedString += "\r\n";
						savedString += m_line[i].Text.Substring(ii_cursorX_selectStart, (ii_cursorX_selectEnd - ii_cursorX_selectStart));
						savedStringMultiline[savedStringRowsCount++] = m_line[i].Text.Substring( ii_cursorX_selectStart, (ii_cursorX_selectEnd - ii_cursorX_selectStart));
						if (isMove)
						{	// erase the old one
							// The erase writes selectEnd - selectStart spaces and resumes the
							// text at selectEnd, so it covers exactly the copied columns. The
							// line length stays the same, because both branches keep the
							// characters from selectEnd on.
							if(ii_cursorX_selectStart == 0)
							{
								m_line[i].Text = new string(' ', (ii_cursorX_selectEnd- ii_cursorX_selectStart))
									+ m_line[i].Text.Substring(ii_cursorX_selectEnd);
							}else{
								m_line[i].Text = m_line[i].Text.Substring(0, ii_cursorX_selectStart)
									+ new string(' ', (ii_cursorX_selectEnd- ii_cursorX_selectStart))
									+ m_line[i].Text.Substring(ii_cursorX_selectEnd);
							}
							// With shared memory the whole line is updated; otherwise only the
							// text from selectStart to the line end is written.
							if (ib_writeToOSD)
							{
								if (m_overlay.isOverlayShm) m_overlay.updateLine(i, m_line[i].Text); else m_overlay.writeLine(ii_cursorX_selectStart, i, m_line[i].Text.Substring(ii_cursorX_selectStart));
							}
						}

					}

					// Rows are joined with CRLF.
					this.is_savedString = savedString; // string for highlight: all in single string
					this.ii_savedStringNoLines = ii_cursorY_selectEnd - ii_cursorY_selectStart;
					this.ii_saveStringWidth = ii_cursorX_selectEnd - ii_cursorX_selectStart;
					// A move is recorded as operation 2 with the source and target corners, and a
					// copy as operation 1 with only the target corner.
					if (isMove)
					{
						this.ii_saveStringOperation = 2;
						this.ii_savedStringX = ii_cursorX_selectStart; // start of source
						this.ii_savedStringY = ii_cursorY_selectStart;
						this.ii_savedStringTargetX = X;
						this.ii_savedStringTargetY = Y;
					}else{
						this.ii_saveStringOperation = 1;
						this.ii_savedStringX = X; // start of target
						this.ii_savedStringY = Y;
						this.ii_savedStringTargetX = 0;
						this.ii_savedStringTargetY = 0;
					}

					// restore at new space
					if(savedStringRowsCount > 0 && savedStringMultiline[0] != "")
					{
						// Pastes the rows one under another starting at (X,Y) and keeps the
						// replaced text in is_pasteSavedOverwrittenString, one line per row. For a
						// move the source is blanked first, so where target and source overlap the
						// saved text for that part is spaces.
						bool isCopyOnTop = false;
						this.is_pasteSavedOverwrittenString = "";
						for(int i = 0; i < savedStringRowsCount; i++)
						{
							int localLength = savedStringMultiline[i].Length;
							int available_space = ix_overlayWidth - X;
							if(localLength > available_space)
							{
								// Clips a row at the right edge. Example: width 40, X 36 and
								// length 6 keep 4 characters.
								savedStringMultiline[i] = savedStringMultiline[i].Substring(0, available_space);
								localLength = available_space;
							}

							string str = m_line[Y].Text;
							// When the row reaches the right edge, everything from X on is
							// replaced and the old tail is saved.
							if(localLength == available_space)
							{
								if(X>0)
								{
									is_pasteSavedOverwrittenString += str.Substring(X) + "\n";
									str = str.Substring(0, X) + savedStringMultiline[i];
								}else{
									is_pasteSavedOverwrittenString  += str+ "\n";
									str =savedStringMultiline[i];
								}
							}else{
								if(isCopyOnTop)
								{
									if(X > 0)
									{
										str = str.Substring(0, X) + savedStringMultiline[i] + str.Substring(X, (ix_overlayWidth-(X+ localLength)));
									}else{
										str = savedStringMultiline[i] + str.Substring(0, (ix_overlayWidth-localLength));
									}
								}else{
									if(X > 0)
									{
										// Otherwise the covered characters are saved and the line
										// is rebuilt to ix_overlayWidth characters. Example: width
										// 40, X 10 and length 5 give 10 kept + 5 pasted + 25 kept.
										is_pasteSavedOverwrittenString += str.Substring(X, savedStringMultiline[i].Length) + "\n";
										str = str.Substring(0, X) + savedStringMultiline[i] + str.Substring(X+localLength, (ix_overlayWidth-(X+ localLength)));
									}else{
										is_pasteSavedOverwrittenString += str.Substring(0, savedStringMultiline[i].Length) + "\n";
										str = savedStringMultiline[i] + str.Substring(localLength, (ix_overlayWidth-localLength));
									}
								}
							}
							m_line[Y].Text = str;
							if (ib_writeToOSD)
							{
								if (m_overlay.isOverlayShm) m_overlay.updateLine(Y, m_line[Y].Text); else m_overlay.writeLine(X, Y, m_line[Y].Text.Substring(X));
							}

							// Each further source row goes one grid row lower. At the last grid
							// row the loop stops and the remaining rows are dropped.
							if(i+1 < savedStringRowsCount)
							{
								if(savedStringMultiline[i+1] != "")
								{
									if(Y+1 < this.ix_overlayHeight) Y = Y+1; else break;
								}else{
									if(Y+1 < this.ix_overlayHeight) Y = Y+1; else break;
								}
							}
						}
					}

					if(isHightlight)
					{

						// recalc X,Y at top-left
						X = (int)(((double)ix_selectRect.Location.X + ix_offsetX) / ix_ScaleX);
						Y = (int)(((double)ix_selectRect.Location.Y) / ix_ScaleY);
						offset_x	= ii_cursorX_selectEnd - ii_cursorX_selectStart;
						offset_y	= ii_cursorY_selectEnd - ii_cursorY_selectStart;

						ii_cursorX_selectStart = X;
						ii_cursorX_selectEnd = X+offset_x;
						if(!(ii_cursorX_selectEnd < ix_overlayWidth)) ii_cursorX_selectEnd = ix_overlayWidth-1;

						ii_cursorY_selectStart = Y;
						ii_cursorY_selectEnd = Y+offset_y;
						if(!(ii_cursorY_selectEnd < ix_overlayHeight)) ii_cursorY_selectEnd = ix_overlayHeight-1;

						ix_selectRect.DrawRect(2, false);
						ix_selectRect.BringToFront();

					}else{
						ii_cursorX_selectStart = ii_cursorX_selectEnd = 0;
						ii_cursorY_selectStart = ii_cursorY_selectEnd = 0;
						if(this.ix_selectRect != null)
						{	this.panel_overlay.Controls.Remove(this.ix_selectRect);
							this.ix_selectRect.Dispose();
							this.ix_selectRect = null;
						}
					}
				}
			} // if(this.ix_selectRect != null)
			// Reset on every release, so the next release only moves text after a new left press
			// on the panel.
			ib_selectRect_RegionMouseDown = false;
		}
	}
}
