using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

/// Form to represent the operating function of the following commands:
/// overlay_typewriter
/// 
/// The typewriter allows the user to type text directly onto the crawl record. 
/// Useful when fixing typos and errors in a serial print out.
///
namespace TELNEREX
{
	public partial class OverlayTypeWriter2 : Form
	{
		/// <summary>
		/// a_keyCode selects the action. keyChar is read only by Tab, where "overwrite" or "insert"
		/// set the mode, and by the typed-character default, which stores keyChar[0] for undo and
		/// writes the whole string, so it must be non-empty there. The edits assume the cursor lies
		/// inside the grid and that each m_line row is exactly ix_overlayWidth long, which the loop
		/// at the end of the method restores after every key.
		/// </summary>
		private void cf_backgroundKeyPress(int a_keyCode, string keyChar)
		{
			string tempString = "";

			// The remapping below works on this copy; the paste case later tests keyCode, so it
			// sees the remapped value, not a_keyCode.
			int keyCode = a_keyCode;

			// In insert mode Backspace and Delete trade codes, so Backspace runs the row-joining
			// delete under case 127 and Delete runs the plain step-back under case 8;
			// C_OP_TEXT_REDO and the Ctrl+Enter code 131085 trade places in the same way.
			if (ib_insertMode)
			{
				if (keyCode == 8)
					keyCode = 127;
				else
				if (keyCode == 127)
					keyCode = 8;

				else
				if (keyCode == C_OP_TEXT_REDO)
					keyCode = 131085;
				else
				if (keyCode == 131085)
					keyCode = C_OP_TEXT_REDO;

				// add a test to see if the delete is under a selection if in insert mode (shift+Del)
				// pretend it was a Ctrl+x

				if (keyCode == 127)
				{
					// Throughout this method ii_cursorX_selectEnd above zero means a selection
					// exists; here a 127 code with a selection becomes 24 and runs the Ctrl+X
					// rectangular cut instead of a character delete.
					if (ii_cursorX_selectEnd>0)
					{
						keyCode = 24;
					}
				}
			}

			// Cases that break without touching the undo fields keep the previous undo record, so
			// cursor moves such as Ctrl+A, Ctrl+E, Ctrl+F or Enter still leave Ctrl+Z able to
			// reverse the last edit.
			switch (keyCode)
			{
				case 1: // Ctrl+A - start of the line
					// cf_restoreCharacter is called in most cases before the cursor fields or rows
					// change, so it runs while the cursor is still where it was when the key
					// arrived.
					cf_restoreCharacter();
					ii_cursorX = 0;
					break;

				case 2: // Ctrl+B - back one character

					cf_restoreCharacter();
					// Stepping back drops the undo code, so a Ctrl+Z straight after this only
					// clears the saved fields.
					ii_saveStringOperation = -1;

					ii_cursorX--;

					// Wrap example on a 40 by 10 grid: (0,3) becomes (39,2), and (0,0) wraps round
					// to (39,9), the bottom-right cell.
					if (ii_cursorX < 0)
					{
						ii_cursorX = ix_overlayWidth - 1;
						ii_cursorY--;

						if (ii_cursorY < 0)
							ii_cursorY = ix_overlayHeight - 1;
					}
					break;

				case 3:  // Ctrl+C

					cf_restoreCharacter();

				// clear any save string operations
					ii_saveStringOperation = -1;

					// With a selection, rows from ii_cursorY_selectStart up to but not including
					// ii_cursorY_selectEnd are copied, each limited to the columns from
					// selectStart up to selectEnd exclusive, with trailing spaces trimmed and rows
					// joined by CRLF; the rows themselves are left unchanged.
					if (ii_cursorX_selectEnd > 0)
					{
						// selection

						// put it on the clipboard
						string pasteString = "";
						for (int y = ii_cursorY_selectStart; y < ii_cursorY_selectEnd; y++)
						{
							if (pasteString != "")
								pasteString += "\r\n";
							pasteString += m_line[y].Text.Substring(ii_cursorX_selectStart, 
								ii_cursorX_selectEnd - ii_cursorX_selectStart).TrimEnd(' ');
						}
						try
						{
							// Clipboard failures are swallowed here and in the other cases, so a
							// copy can silently put nothing on the clipboard.
							Clipboard.SetText(pasteString);
						}
						catch
						{
							// ignore any exceptions with clipboard
						}
					}
					else
					{
						// no selection

						// copying only inline text after the cursor on each line
						// stop at double space 
						// this way multiple lines of output can be cut and pasted

						tempString = m_line[ii_cursorY].Text;

						// Without a selection only the run from the cursor to the first double
						// space is copied, so text laid out in columns split by wide gaps can be
						// taken one piece at a time; for "ABC  DEF" with the cursor at 0, IndexOf
						// returns 3 and "ABC" is copied.
						tempString = tempString.Substring(ii_cursorX);

						int index = tempString.IndexOf("  ");
						// An index of 0 means the cursor already sits on two spaces and nothing is
						// copied; -1 means there is no double space, so the whole rest of the row,
						// trailing spaces included, goes to the clipboard.
						if (index != 0)
						{
							if (index > 0)
								tempString = tempString.Substring(0, index).TrimEnd(' ');

							try
							{
								Clipboard.SetText(tempString);
							}
							catch
							{
								// ignore any exceptions with clipboard
							}
						}
					}

					break;

				case 4: // Ctrl+D

					cf_restoreCharacter();

					// Ctrl+D with a selection cuts it: the copied rows are not trimmed, and on
					// each row the columns from selectStart through selectEnd inclusive are
					// replaced by the same number of spaces, so the row keeps its length.
					if (ii_cursorX_selectEnd > 0)
					{
						// selection

						// put it on the clipboard
						string pasteString = "";
						for (int y = ii_cursorY_selectStart; y < ii_cursorY_selectEnd; y++)
						{
							if (pasteString != "")
								pasteString += "\r\n";
							pasteString += m_line[y].Text.Substring(ii_cursorX_selectStart,
								ii_cursorX_selectEnd - ii_cursorX_selectStart);
							if (ii_cursorX_selectStart == 0)
							{
								// Worked example: selectStart 0 and selectEnd 4 on "ABCDEFGH" give
								// five spaces followed by "FGH", that is "     FGH".
								m_line[y].Text = new string(' ', ii_cursorX_selectEnd - ii_cursorX_selectStart + 1) +
									m_line[y].Text.Substring(ii_cursorX_selectEnd + 1);
							}
							else
							{
								m_line[y].Text =
									m_line[y].Text.Substring(0, ii_cursorX_selectStart) +
									new string(' ', ii_cursorX_selectEnd - ii_cursorX_selectStart + 1) +
									m_line[y].Text.Substring(ii_cursorX_selectEnd + 1);
							}

							// Rows are mirrored to the overlay one at a time as they change; when
							// isOverlayShm is false only the part from the selection's first
							// column to the end of the row is written.
							if (ib_writeToOSD)
							{
								if (m_overlay.isOverlayShm)
									m_overlay.updateLine(y, m_line[y].Text);
								else
									m_overlay.writeLine(ii_cursorX_selectStart, y, m_line[y].Text.Substring(ii_cursorX_selectStart));
							}
						}
						try
						{
							Clipboard.SetText(pasteString);
						}
						catch
						{
							// ignore any exceptions with clipboard
						}

						// then save the cut string for undo

						ii_saveStringOperation = 0;

						// Code 0 marks a cut whose text equals what went to the clipboard. A later
						// Ctrl+V compares the clipboard with is_savedString to recognise a move
						// (code 2), and Ctrl+Z under code 0 pastes the cut text back at
						// ii_savedStringX/Y.
						is_savedString = pasteString;
						ii_savedStringNoLines = ii_cursorY_selectEnd - ii_cursorY_selectStart;
						ii_saveStringWidth = ii_cursorX_selectEnd - ii_cursorX_selectStart; // inexact may change width
						ii_savedStringTargetX = 0;
						ii_savedStringTargetY = 0;
						ii_savedStringX = ii_cursorX_selectStart;
						ii_savedStringY = ii_cursorY_selectStart;

						// clear the selection area for future paste operations

						ii_cursorX_selectStart = ii_cursorX_selectEnd = 0;
						// Zeroing the ends makes every selectEnd > 0 test treat the selection as
						// gone; the panel is taken out of panel_overlay before it is disposed.
						ii_cursorY_selectStart = ii_cursorY_selectEnd = 0;
						if (ix_selectRect != null)
						{
							panel_overlay.Controls.Remove(ix_selectRect);
							ix_selectRect.Dispose();
							ix_selectRect = null;
						}

					}
					else
					{
						// Without a selection Ctrl+D deletes the character under the cursor and
						// puts nothing on the clipboard; the character is kept in is_savedString
						// under C_OP_DELETE_CHAR so Ctrl+Z can insert it again. For "ABCD " with
						// the cursor at 1 the row becomes "ACD  ".
						tempString = m_line[ii_cursorY].Text;
						ii_saveStringOperation = C_OP_DELETE_CHAR;
						// copy the character under the cursor

						is_savedString = tempString.Substring(ii_cursorX, 1);
						ii_savedTextLength = 1;
						ii_savedTextX = ii_cursorX;
						ii_savedTextY = ii_cursorY;

						// cut it out and shift the line forward - add a space at end...

						if (ii_cursorX > 0)
							tempString = tempString.Substring(0, ii_cursorX) +
							tempString.Substring(ii_cursorX + 1) + " ";
						else
							tempString = tempString.Substring(1) + " ";

						m_line[ii_cursorY].Text = tempString;
						if (ib_writeToOSD)
						{
							if (m_overlay.isOverlayShm)
								m_overlay.updateLine(ii_cursorY, m_line[ii_cursorY].Text);
							else
								m_overlay.writeLine(ii_cursorX, ii_cursorY,
									m_line[ii_cursorY].Text.Substring(ii_cursorX));
						}

						// reset to continue writing

						cf_editAtCursor(-1, ii_cursorX, ii_cursorY);
					}
					break;

				case 5:  // Ctrl+E - end of the line

					cf_restoreCharacter();
					// The cursor goes to the last column of the grid, wherever the text on the row
					// ends.
					ii_cursorX = ix_overlayWidth - 1;
					break;

				case 6: // Ctrl+F - forward one character

					cf_restoreCharacter();
					ii_cursorX++;

					// At the right edge the cursor moves to column 0 of the next row, but on the
					// bottom row it stays there: in a 40 by 10 grid (39,9) becomes (0,9), whereas
					// typing past that cell wraps to (0,0).
					if (ii_cursorX > (ix_overlayWidth-1))
					{
						ii_cursorX = 0;
						ii_cursorY++;

						if (ii_cursorY > (ix_overlayHeight-1))
							ii_cursorY = ix_overlayHeight - 1;
					}
					break;

				case 8: // Backspace

					// Backspace in overwrite mode steps back with the same wrap as Ctrl+B, then
					// calls cf_swapCharacter with a space and cf_clearCharacter at the new
					// position; no text in m_line is shifted here.
					cf_restoreCharacter();
					ii_saveStringOperation = -1;
					ii_cursorX--;

					if (ii_cursorX < 0)
					{
						ii_cursorX = ix_overlayWidth - 1;
						ii_cursorY--;

						if (ii_cursorY < 0)
							ii_cursorY = ix_overlayHeight - 1;
					}
					cf_swapCharacter(" ");
					cf_clearCharacter();
					// When isOverlayShm is false a single space is written at the new cell;
					// otherwise the row is sent as it stands after the two calls above.
					if (ib_writeToOSD)
					{
						if (m_overlay.isOverlayShm)
							m_overlay.updateLine(ii_cursorY, m_line[ii_cursorY].Text);
						else
							m_overlay.writeLine(ii_cursorX, ii_cursorY, " ");
					}

					break;

				case 9: // Tab - toggle insert / overwrite typing

					ii_saveStringOperation = -1;

					// A keyChar of "overwrite" or "insert" sets that mode directly; any other
					// value toggles the current mode.
					if (keyChar == "overwrite")
						ib_insertMode = false;
					else if (keyChar == "insert")
						ib_insertMode = true;
					else
						ib_insertMode = !ib_insertMode;

					if (ib_insertMode)
					{
						// The chosen mode is stored in m_appOptions.lastTypewriterMode and saved
						// at once, and the icon (image 0 for insert, 1 for overwrite), tooltip,
						// status text and cbx_overWrite are kept in step; the checkbox is checked
						// only in overwrite mode.
						m_appOptions.lastTypewriterMode = "insert";
						m_appOptions.saveOption("lastTypewriterMode");
						btn_icon_insertOverwrite.BackgroundImage = il_typeMode.Images[0];
						toolTip1.SetToolTip(btn_icon_insertOverwrite, "INSERT TEXT MODE - Press to Select OverWrite Text Typing Mode");
						st_live.Text = "LIVE *INS*";
						cbx_overWrite.Checked = false;
					}
					else
					{
						m_appOptions.lastTypewriterMode = "overwrite";
						m_appOptions.saveOption("lastTypewriterMode");
						btn_icon_insertOverwrite.BackgroundImage = il_typeMode.Images[1];
						toolTip1.SetToolTip(btn_icon_insertOverwrite, "OVERWRITE TEXT MODE - Press to Select Insert Text Typing Mode");
						st_live.Text = "LIVE";
						cbx_overWrite.Checked = true;
					}
					break;

				case 10:     // Ctrl+J
				case 14:     // Ctrl+N
				case 131146: // Ctrl+Shift+J

					// Moves down one row and keeps the column, wrapping from the bottom row to row
					// 0.
					cf_restoreCharacter();
					//  just down to the next line
					ii_cursorY++;

					if (ii_cursorY > (ix_overlayHeight-1))
						ii_cursorY = 0;
					break;

				case 11: // Ctrl+K - delete to the end of the line

					cf_restoreCharacter();

					// At column 0 on a row holding only white space, Ctrl+K removes the row
					// instead: rows below move up one, the bottom row becomes blank, and the
					// removed text is kept under code 3 so Ctrl+Z can reinsert it.
					if (ii_cursorX == 0)
					{
						if (string.IsNullOrWhiteSpace(m_line[ii_cursorY].Text))
						{
						// blank line - remove it and scroll the rest up, save the line 
						// for undo

							ii_saveStringOperation = 3;
							ii_savedStringX = ii_cursorX;
							ii_savedStringY = ii_cursorY;
							is_savedString = m_line[ii_cursorY].Text;

							for (int y = ii_cursorY + 1; y < ix_overlayHeight; y++)
							{
								m_line[y - 1].Text = m_line[y].Text;
								if (ib_writeToOSD)
								{
									if (m_overlay.isOverlayShm)
										m_overlay.updateLine(y - 1, m_line[y - 1].Text);
									else
										m_overlay.writeLine(0, y - 1, m_line[y - 1].Text);
								}
							}
							m_line[ix_overlayHeight - 1].Text = new string(' ', ix_overlayWidth);
							if (ib_writeToOSD)
							{
								if (m_overlay.isOverlayShm)
									m_overlay.updateLine(ix_overlayHeight - 1, m_line[ix_overlayHeight - 1].Text);
								else
									m_overlay.writeLine(0, ix_overlayHeight - 1, m_line[ix_overlayHeight - 1].Text);
							}

							// This break leaves the switch, so the end-of-row cut below does not
							// run for a removed row.
							cf_editAtCursor(-2, ii_cursorX, ii_cursorY);

							break;
						}
					}

					// Otherwise the text from the cursor to the end of the row is saved under code
					// 5 and replaced by spaces; with width 40 and the cursor at 10, the row keeps
					// its first 10 characters followed by 30 spaces.
					ii_saveStringOperation = 5;
					ii_savedStringX = ii_cursorX;
					ii_savedStringY = ii_cursorY;
					is_savedString = m_line[ii_cursorY].Text.Substring(ii_cursorX);


					// cut it out - and pad with spaces
					tempString = m_line[ii_cursorY].Text;
					tempString = tempString.Substring(0, ii_cursorX) +
						new string(' ', ix_overlayWidth - ii_cursorX);
					m_line[ii_cursorY].Text = tempString;

					if (ib_writeToOSD)
					{
						if (m_overlay.isOverlayShm)
							m_overlay.updateLine(ii_cursorY, m_line[ii_cursorY].Text);
						else
							m_overlay.writeLine(ii_cursorX, ii_cursorY, m_line[ii_cursorY].Text.Substring(ii_cursorX));
					}
					break;

				case 12: // Ctrl+L

			// clear all lines
					for (int i = 0; i < m_nLines; i++)
					{
						// Ctrl+L blanks m_nLines rows and leaves the cursor and the undo record as
						// they are; the overlay is cleared and refreshed in one step rather than
						// row by row.
						m_line[i].Text = new string(' ', ix_overlayWidth);
					}
					if (ib_writeToOSD)
					{
						m_overlay.cls();
						m_overlay.refresh();
					}
					break;

				case 13: // Enter

					// Enter only moves to column 0 of the next row, wrapping from the bottom row
					// to the top; it neither splits nor inserts a row, which Ctrl+Enter does.
					cf_restoreCharacter();
					ii_cursorX = 0;
					ii_cursorY++;

					if (ii_cursorY >= ix_overlayHeight)
						ii_cursorY = 0;
					break;

				case 15: // Ctrl+O - open a space at the cursor

					cf_restoreCharacter();

					// Code 16 with ii_savedTextLength 0 tells Ctrl+Z to remove the opened space;
					// that undo first captures the character at ii_cursorX so the space can be put
					// back afterwards.
					ii_saveStringOperation = 16;
					is_savedString = "";
					ii_savedTextLength = 0;
					ii_savedTextX = ii_cursorX;
					ii_savedTextY = ii_cursorY;

					// The rest of the row shifts right one cell and its last character is dropped
					// so the width holds: width 5, "ABCDE" with the cursor at 2 becomes "AB CD".
					// The cursor fields are not changed.
					tempString = m_line[ii_cursorY].Text;
					if (ii_cursorX > 0)
						tempString = tempString.Substring(0, ii_cursorX) + " " +
							tempString.Substring(ii_cursorX, ix_overlayWidth - ii_cursorX - 1);
					else
						tempString = " " + tempString.Substring(0, ix_overlayWidth - 1);

					m_line[ii_cursorY].Text = tempString;
					if (ib_writeToOSD)
					{
						if (m_overlay.isOverlayShm)
							m_overlay.updateLine(ii_cursorY, m_line[ii_cursorY].Text);
						else
							m_overlay.writeLine(ii_cursorX, ii_cursorY, m_line[ii_cursorY].Text.Substring(ii_cursorX));
					}

					cf_editAtCursor(1, ii_cursorX, ii_cursorY);
					break;

				case 16: // Ctrl+P

					cf_restoreCharacter();
				// up to the previous line...
					ii_cursorY--;

					if (ii_cursorY < 0)
						ii_cursorY = ix_overlayHeight - 1;
					break;

				case 21: // Ctrl+U

					ii_saveStringOperation = -1;

					// Ctrl+U blanks the whole row and moves to column 0; the undo record is
					// dropped first, so Ctrl+Z cannot bring the row back.
					ii_cursorX = 0;

			// replace the line with blank text
					m_line[ii_cursorY].Text = new string(' ', ix_overlayWidth);
					if (ib_writeToOSD)
					{
						if (m_overlay.isOverlayShm)
							m_overlay.updateLine(ii_cursorY, m_line[ii_cursorY].Text);
						else
							m_overlay.writeLine(0, ii_cursorY, m_line[ii_cursorY].Text);
					}
					break;

				// Ctrl+V arriving as a plain character code is ignored; the paste itself runs
				// under code 131158.
				case 22: // Ctrl+V as a character - ignored

					break;

				case 24:  // Ctrl+X
					
					cf_restoreCharacter();

					// Ctrl+X with a selection works like Ctrl+D except that trailing spaces are
					// trimmed from each copied row; the same trimmed text is stored in
					// is_savedString, so the comparison in Ctrl+V still matches when it is pasted.
					if (ii_cursorX_selectEnd > 0)
					{
						// selection

						// put it on the clipboard
						string pasteString = "";
						for (int y = ii_cursorY_selectStart; y < ii_cursorY_selectEnd; y++)
						{
							if (pasteString != "")
								pasteString += "\r\n";
							pasteString += m_line[y].Text.Substring(ii_cursorX_selectStart,
								ii_cursorX_selectEnd - ii_cursorX_selectStart).TrimEnd(' ');

							if (ii_cursorX_selectStart == 0)
							{
								m_line[y].Text = new string(' ', ii_cursorX_selectEnd - ii_cursorX_selectStart + 1) +
									m_line[y].Text.Substring(ii_cursorX_selectEnd + 1);
							}
							else
							{
								m_line[y].Text =
									m_line[y].Text.Substring(0, ii_cursorX_selectStart) +
									new string(' ', ii_cursorX_selectEnd - ii_cursorX_selectStart+1) +
									m_line[y].Text.Substring(ii_cursorX_selectEnd + 1);
							}

							if (ib_writeToOSD)
							{
								if (m_overlay.isOverlayShm)
									m_overlay.updateLine(y, m_line[y].Text);
								else
									m_overlay.writeLine(ii_cursorX_selectStart, y, m_line[y].Text.Substring(ii_cursorX_selectStart));
							}
						}
						try
						{
							Clipboard.SetText(pasteString);
						}
						catch
						{
							// ignore any exceptions with clipboard
						}

					// save the overwritten string for undo

						ii_saveStringOperation = 0;

						is_savedString = pasteString;
						ii_savedStringNoLines = ii_cursorY_selectEnd - ii_cursorY_selectStart;
						ii_saveStringWidth = ii_cursorX_selectEnd - ii_cursorX_selectStart; // inexact may change width
						ii_savedStringTargetX = 0;
						ii_savedStringTargetY = 0;
						ii_savedStringX = ii_cursorX_selectStart;
						ii_savedStringY = ii_cursorY_selectStart;

					// clear the selection area for future paste operations

						ii_cursorX_selectStart = ii_cursorX_selectEnd = 0;
						ii_cursorY_selectStart = ii_cursorY_selectEnd = 0;
						if (ix_selectRect != null)
						{
							panel_overlay.Controls.Remove(ix_selectRect);
							ix_selectRect.Dispose();
							ix_selectRect = null;
						}
					}
					else
					{
						// no selection...

						// clear any save string operations
						ii_saveStringOperation = -1;

						// copying only inline text after the cursor on each line
						// stop at double space 
						// this way multiple lines of output can be cut and pasted

						tempString = m_line[ii_cursorY].Text;
						// Without a selection the same double-space rule as Ctrl+C picks the text,
						// but without trimming; it goes to the clipboard and is then blanked on
						// the row. Code 8 is set only when that text is non-empty; otherwise the
						// record stays cleared, though the position and text fields are still
						// written.
						tempString = tempString.Substring(ii_cursorX);

						int index = tempString.IndexOf("  ");
						if (index != 0)
						{
							if (index > 0)
								tempString = tempString.Substring(0, index);

							try
							{
								Clipboard.SetText(tempString);
							}
							catch
							{
								// ignore any exceptions with clipboard
							}

					// also save the removed text for undo

							ii_savedStringX = ii_cursorX;
							ii_savedStringY = ii_cursorY;
							is_savedString = tempString;

					// replace the text and overlay with a clr string

							if (is_savedString != "")
							{
								// tempMax counts the cells from the cursor to the edge. If the cut
								// reached the edge the row becomes the prefix plus blanks;
								// otherwise the tail after the cut is kept. Width 20, cursor 3,
								// cut "HELLO": 3 prefix characters, 5 spaces and Substring(8, 12)
								// make 20.
								string clrString = new string(' ', is_savedString.Length);
								int tempMax = ix_overlayWidth - ii_cursorX;
								int clrLen = clrString.Length;

								// cut extraneous length copies off right hand side

								tempString = m_line[ii_cursorY].Text;

								if (clrLen == tempMax)
								{
									if (ii_cursorX > 0)
										tempString = tempString.Substring(0, ii_cursorX) + clrString;
									else
										tempString = clrString;
								}
								else
								{
									if (ii_cursorX > 0)
										tempString = tempString.Substring(0, ii_cursorX) + clrString + 
											tempString.Substring(ii_cursorX + clrLen, ix_overlayWidth - (ii_cursorX + clrLen));
									else
										tempString = clrString + tempString.Substring(clrLen, ix_overlayWidth - clrLen);
								}

								m_line[ii_cursorY].Text = tempString;
								if (ib_writeToOSD)
								{
									if (m_overlay.isOverlayShm)
										m_overlay.updateLine(ii_cursorY, m_line[ii_cursorY].Text);
									else
										m_overlay.writeLine(ii_cursorX, ii_cursorY, m_line[ii_cursorY].Text.Substring(ii_cursorX));
								}
						// change the last operation
								ii_saveStringOperation = 8;
							}
						}
					}
					break;

				case 26:   // Ctrl+Z

					cf_restoreCharacter();

					// Code 2 follows a paste of the text that was just cut, i.e. a move. Undoing
					// it restores what the paste covered at the target, pastes the cut text again
					// at its origin, and then swaps origin and target so a further Ctrl+Z moves it
					// back again.
					if (ii_saveStringOperation == 2)
					{
						// undo the paste operation

						// first pull the overwritten text back out of the saved string

						string[] restoreChar = null;
						int restoreNoOfLines = 0;

						// is_pasteSavedOverwrittenString holds one '\n'-ended piece per pasted
						// row. It is split into at most 64 rows, each clipped to
						// ii_saveStringWidth, and any other control character becomes '?'.
						if (is_pasteSavedOverwrittenString != "")
						{
							restoreChar = new string[64];

							try
							{
								char[] oneLineChar = is_pasteSavedOverwrittenString.ToCharArray();
								int start = 0;
								int length = 0;

								for (int cp = 0; cp < oneLineChar.Length && restoreNoOfLines < 64; cp++)
								{
									if (Char.IsControl(oneLineChar[cp]))
									{
										if (oneLineChar[cp] == '\n' && length >= 0)
										{
											if (length > ii_saveStringWidth)
											{
												length = ii_saveStringWidth;
											}

											restoreChar[restoreNoOfLines++] = new string(oneLineChar, start, length);
											start = cp + 1;
											length = 0;
										}
										else
										{
											oneLineChar[cp] = '?'; // an illegal character in crawl windows
											length++;
										}
									}
									else
									{
										length++;
									}
								}
								// The remainder after the last '\n' becomes a further row even
								// when it is empty, as it is after a trailing '\n'.
								if (restoreNoOfLines<64)
								{
									restoreChar[restoreNoOfLines++] = new string(oneLineChar, start, length);
								}																				
							}
							catch
							{
								// ignore exceptions
							}
						}
						// Cleared here because the re-paste below appends what it covers, which
						// builds the record for the next swap.
						is_pasteSavedOverwrittenString = "";

						// do it visually - also check if x,y is beyond end of line

						ii_cursorX_selectStart = ii_savedStringTargetX;
						ii_cursorX_selectEnd = ii_savedStringTargetX + ii_saveStringWidth;
						ii_cursorY_selectStart = ii_savedStringTargetY;
						ii_cursorY_selectEnd = ii_savedStringTargetY + ii_savedStringNoLines;

						for (int y = ii_cursorY_selectStart; y < ii_cursorY_selectEnd && y<ix_overlayHeight; y++)
						{
							// Only rows that have saved text are read here. A zero-length
							// row leaves that line untouched.
							if (restoreNoOfLines > y - ii_cursorY_selectStart &&
								restoreChar[y - ii_cursorY_selectStart].Length == 0)
								continue;

							// clear the entire line within the column range...


							if (ii_cursorX_selectStart == 0)
							{
								// just paste the remainder of the overwritten restore text in if available
								// otherwise blank it out.

								if (restoreNoOfLines > y - ii_cursorY_selectStart)
									m_line[y].Text = restoreChar[y - ii_cursorY_selectStart] +
										m_line[y].Text.Substring(ii_cursorX_selectEnd);
								else
									m_line[y].Text = new string(' ', ii_cursorX_selectEnd - ii_cursorX_selectStart + 1) +
										m_line[y].Text.Substring(ii_cursorX_selectEnd);
							}
							else
							{
								// Rows with saved text get it back between the column prefix and
								// the text from selectEnd on; rows beyond the saved ones are
								// blanked; the shorter-row branches keep Substring within the row.
								if (restoreNoOfLines > y - ii_cursorY_selectStart)
								{
									if (m_line[y].Text.Length > ii_cursorX_selectEnd + 1)
										m_line[y].Text =
											m_line[y].Text.Substring(0, ii_cursorX_selectStart) +
											restoreChar[y - ii_cursorY_selectStart] +
											m_line[y].Text.Substring(ii_cursorX_selectEnd);
									else
										m_line[y].Text =
											m_line[y].Text.Substring(0, ii_cursorX_selectStart) +
											restoreChar[y - ii_cursorY_selectStart];
								}
								else
								{
									if (m_line[y].Text.Length > ii_cursorX_selectEnd + 1)
										m_line[y].Text =
											m_line[y].Text.Substring(0, ii_cursorX_selectStart) +
											new string(' ', ii_cursorX_selectEnd - ii_cursorX_selectStart + 1) +
											m_line[y].Text.Substring(ii_cursorX_selectEnd);
									else
									{
										m_line[y].Text =
											m_line[y].Text.Substring(0, ii_cursorX_selectStart) +
											new string(' ', ii_cursorX_selectEnd - ii_cursorX_selectStart + 1);
									}
								}
							}

							if (ib_writeToOSD)
							{
								if (m_overlay.isOverlayShm)
									m_overlay.updateLine(y, m_line[y].Text);
								else
									m_overlay.writeLine(ii_cursorX_selectStart, y, m_line[y].Text.Substring(ii_cursorX_selectStart));
							}
						}
						// then paste the entire saveString 

						int maxTextLength = 0;
						int noOfLines = 0;

						// from overwrite etc

						ii_cursorX = ii_savedStringX;
						ii_cursorY = ii_savedStringY;


						string pasteString = is_savedString;

						// copy and calculate the longest text string and number of saved 
						// strings for a rectangular paste.

						String[] copiedText = new String[64];

						// This split matches the paste's: a '\n' ends a row only when at least two
						// characters come before it, '\r' becomes a space and other control
						// characters become '?'. "A\r\nB" gives rows "A " and "B" and a
						// maxTextLength of 2.
						try
						{
							char[] oneLineChar = pasteString.ToCharArray();
							int start = 0;
							int length = 0;

							for (int cp = 0; cp < oneLineChar.Length && noOfLines < 64; cp++)
							{
								if (Char.IsControl(oneLineChar[cp]))
								{
									if (oneLineChar[cp] == '\n' && length > 1)
									{
										copiedText[noOfLines++] = new string(oneLineChar, start, length);
										start = cp + 1;
										if (length > maxTextLength)
											maxTextLength = length;
										length = 0;
									}
									else
									{
										if (oneLineChar[cp] == '\r') // a C/R 
											oneLineChar[cp] = ' '; // replace with space
										else
											oneLineChar[cp] = '?'; // an illegal character in crawl windows
										length++;
									}
								}
								else
									length++;
							}
							if (noOfLines<64)
							{
								if (length > maxTextLength)
									maxTextLength = length;
								copiedText[noOfLines++] = new string(oneLineChar, start, length);
							}
						}
						catch
						{
							// If the split throws, the whole record is cleared and break leaves
							// the switch; the width loop and wf_updateRedo after the switch still
							// run.
							ii_saveStringOperation = 0;
							is_savedString = "";
							ii_savedStringNoLines = 0;
							ii_saveStringWidth = 0;
							ii_savedStringTargetX = 0;
							ii_savedStringTargetY = 0;
							ii_savedStringX = 0;
							ii_savedStringY = 0;
							break;
						}
						// Nothing is pasted when there are no rows or the first row is empty.
						if (noOfLines > 0 && copiedText[0] != "")
						{
							// finally pasting the lines one by one

							for (int copiedTextLine = 0; copiedTextLine < noOfLines; copiedTextLine++)
							{
								// clip horizontal pasted text if it wont fit

								int textLength = copiedText[copiedTextLine].Length;

								// i is the number of cells from the cursor to the right edge; with
								// width 40 and the cursor at 35, an 8-character row is cut to 5
								// and then takes the fits-at-the-end branch.
								int i = ix_overlayWidth - ii_cursorX;
								if (textLength > i)
								{
									copiedText[copiedTextLine] = copiedText[copiedTextLine].Substring(0, i);
									textLength = copiedText[copiedTextLine].Length;
								}

								tempString = m_line[ii_cursorY].Text;

								if (textLength == i)
								{
									// fits perfectly at end of line - just concatenate - easy...

									if (ii_cursorX > 0)
									{
										// Each covered stretch is appended with a '\n' so the next
										// undo can split it back into rows.
										is_pasteSavedOverwrittenString += tempString.Substring(ii_cursorX) + "\n";
										tempString = tempString.Substring(0, ii_cursorX) +
											copiedText[copiedTextLine];
									}
									else
									{
										is_pasteSavedOverwrittenString += tempString + "\n";
										tempString = copiedText[copiedTextLine];

									}
								}
								else
								{
									// overwrite it but save what was there

									if (ii_cursorX > 0)
									{
										is_pasteSavedOverwrittenString += tempString.Substring(ii_cursorX,
											copiedText[copiedTextLine].Length) + "\n";
										tempString = tempString.Substring(0, ii_cursorX) +
											copiedText[copiedTextLine] +
											tempString.Substring(ii_cursorX + textLength, ix_overlayWidth - (ii_cursorX + textLength));
									}
									else
									{
										is_pasteSavedOverwrittenString +=
											tempString.Substring(0, copiedText[copiedTextLine].Length) + "\n";
										tempString = copiedText[copiedTextLine] +
											tempString.Substring(textLength, ix_overlayWidth - textLength);
									}
								}
								m_line[ii_cursorY].Text = tempString;
								if (ib_writeToOSD)
								{
									if (m_overlay.isOverlayShm)
										m_overlay.updateLine(ii_cursorY, m_line[ii_cursorY].Text);
									else
										m_overlay.writeLine(ii_cursorX, ii_cursorY, m_line[ii_cursorY].Text.Substring(ii_cursorX));
								}
								// The cursor moves down one row before each further row, whatever
								// that row holds; at the bottom of the grid the remaining rows are
								// dropped.
								if (copiedTextLine + 1 < noOfLines)
									if (copiedText[copiedTextLine + 1] != "")
									{
										if (ii_cursorY + 1 < ix_overlayHeight) // >= fix undo boundary crash
										{
											ii_cursorY++;
										}
										else
											break;
									}
									else
									{
										if (ii_cursorY + 1 < ix_overlayHeight)
										{
											ii_cursorY++;
										}
										else
											break;
									}
							}
						}
						// A multi-row paste is shown as a selection. Cell counts are scaled to
						// pixels by ix_ScaleX and ix_ScaleY, so 10 columns at a scale of 8 give an
						// 80-pixel-wide panel; an existing panel is moved and resized rather than
						// built again.
						if (noOfLines > 1)
						{
							ii_cursorX_selectStart = ii_savedStringX;
							ii_cursorX_selectEnd = ii_savedStringX + maxTextLength;
							ii_cursorY_selectStart = ii_savedStringY;
							ii_cursorY_selectEnd = ii_savedStringY + noOfLines;
							int wide = (int)((ii_cursorX_selectEnd - ii_cursorX_selectStart) *
								ix_ScaleX);
							int high = (int)((ii_cursorY_selectEnd - ii_cursorY_selectStart) *
								ix_ScaleY);

							Point tempPoint = new Point(
								(int)(ii_cursorX_selectStart * ix_ScaleX),
								(int)(ii_cursorY_selectStart * ix_ScaleY));
							if (ix_selectRect == null)
							{
								ix_selectRect = new TransparentPanel();

								ix_selectRect.Location = tempPoint;
								ix_selectRect.Size = new Size(wide, high);

								ix_selectRect.Name = "panel_selection";
								ix_selectRect.TabIndex = 0;
								ix_selectRect.TabStop = false;

								// Wherever the selection panel is built in this method it gets the
								// same three mouse handlers.
								ix_selectRect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseDown);
								ix_selectRect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseMove);
								ix_selectRect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseUp);

								ix_selectRect.DrawRect(2, false);

					// add to panel overlay
								panel_overlay.Controls.Add(ix_selectRect);
								ix_selectRect.BringToFront();
							}
							else
							{
								ix_selectRect.Location = tempPoint;
								ix_selectRect.Size = new Size(wide, high);
								ix_selectRect.DrawRect(2, false);
								ix_selectRect.BringToFront();
							}
						}
						// After this swap the next Ctrl+Z, still under code 2, restores the old
						// origin from what the re-paste covered there and pastes the text at the
						// old target, so the block moves back and forth.
						int n = ii_savedStringX;
						int y2 = ii_savedStringY;
						ii_savedStringX = ii_savedStringTargetX;
						ii_savedStringY = ii_savedStringTargetY;
						ii_savedStringTargetX = n;
						ii_savedStringTargetY = y2;
						break;
					}
					else if (ii_saveStringOperation == 1)
					{
						// Code 1 follows a paste of other text. Undo restores, row by row inside
						// the pasted rectangle, what the paste covered, blanks the rest, and then
						// switches to code 9.
						ii_cursorX_selectStart = ii_savedStringX;
						ii_cursorX_selectEnd = ii_savedStringX + ii_saveStringWidth;
						ii_cursorY_selectStart = ii_savedStringY;
						ii_cursorY_selectEnd = ii_savedStringY + ii_savedStringNoLines;

						// to create a rectangular restore we need either the full width
						// of what was overwritten - or the width of the rectangle

						string[] restoreChar = null;
						int restoreNoOfLines = 0;

						if (is_pasteSavedOverwrittenString != "")
						{
							restoreChar = new string[64];

							try
							{
								char[] oneLineChar = is_pasteSavedOverwrittenString.ToCharArray();
								int start = 0;
								int length = 0;

								for (int cp = 0; cp < oneLineChar.Length && restoreNoOfLines < 64; cp++)
								{
									if (Char.IsControl(oneLineChar[cp]))
									{
										if (oneLineChar[cp] == '\n' && length >= 0)
										{
											restoreChar[restoreNoOfLines++] = new string(oneLineChar, start, length);
											start = cp + 1;
											length = 0;
										}
										else
										{
											oneLineChar[cp] = '?'; // an illegal character in crawl windows
											length++;
										}
									}
									else
									{
										length++;
									}
								}
								// Here, unlike in the code 2 branch, an empty remainder after the
								// last '\n' does not become a row.
								if (restoreNoOfLines < 64 && length > 0)
								{
									restoreChar[restoreNoOfLines++] = new string(oneLineChar, start, length);
								}
							}
							catch
							{
							}
						}

						for (int y = ii_cursorY_selectStart; y < ii_cursorY_selectEnd; y++)
						{
							// clear the entire line within the column range...

							int noChar;
							// noChar is the saved row's length, so only the cells the paste
							// covered are rewritten; rows beyond the saved ones fall back to the
							// full rectangle width.
							if (restoreNoOfLines > y - ii_cursorY_selectStart)
								noChar = restoreChar[y - ii_cursorY_selectStart].Length;
							else
								noChar = ii_cursorX_selectEnd - ii_cursorX_selectStart;

							if (ii_cursorX_selectStart == 0)
							{
								// just paste the remainder of the overwritten restore text in 
								// otherwise blank it out.

								if (restoreNoOfLines > y - ii_cursorY_selectStart)
									m_line[y].Text = restoreChar[y-ii_cursorY_selectStart]+
										m_line[y].Text.Substring(noChar);
								else
									m_line[y].Text = new string(' ', ii_cursorX_selectEnd) +
										m_line[y].Text.Substring(ii_cursorX_selectEnd);
							}
							else
							{
								if (restoreNoOfLines > y-ii_cursorY_selectStart)
									m_line[y].Text = m_line[y].Text.Substring(0, ii_cursorX_selectStart) +
										restoreChar[y - ii_cursorY_selectStart] +
										m_line[y].Text.Substring(ii_cursorX_selectStart + noChar);
								else
									m_line[y].Text = m_line[y].Text.Substring(0, ii_cursorX_selectStart) +
										new string(' ', noChar) +
										m_line[y].Text.Substring(ii_cursorX_selectStart + noChar);
							}
							if (ib_writeToOSD)
							{
								if (m_overlay.isOverlayShm)
									m_overlay.updateLine(y, m_line[y].Text);
								else
									m_overlay.writeLine(ii_cursorX_selectStart, y, m_line[y].Text.Substring(ii_cursorX_selectStart));
							}
						}

						// The selection panel is removed because the pasted block it marked is
						// gone.
						if (ix_selectRect != null)
						{
							panel_overlay.Controls.Remove(ix_selectRect);
							ix_selectRect.Dispose();
							ix_selectRect = null;
						}

						// remember this was undone so on an undo we restore the last undos cut 
						// text...

						ii_saveStringOperation = 9;
						break;
					}
					else if (ii_saveStringOperation == 9 || ii_saveStringOperation == 0)
					{
						// Code 9 (a paste just undone) and code 0 (a cut) both paste
						// is_savedString at ii_savedStringX/Y, which redoes the paste or puts the
						// cut text back. Code 1 is then set, so the next Ctrl+Z undoes that paste.
						// An empty is_savedString falls through to the reset below.
						if (is_savedString != "")
						{
							// do it visually

							int maxTextLength = 0;
							int noOfLines = 0;

							// from overwrite etc

							ii_cursorX = ii_savedStringX;
							ii_cursorY = ii_savedStringY;

							// (X, y) are already the upper left of the rectangle

							string pasteString = is_savedString;

							// copy and calculate the longest text string and number of saved strings 
							// for a rectangular paste.

							String[] copiedText = new String[64];

							try
							{
								char[] oneLineChar = pasteString.ToCharArray();
								int start = 0;
								int length = 0;

								for (int cp = 0; cp < oneLineChar.Length && noOfLines < 64; cp++)
								{
									if (Char.IsControl(oneLineChar[cp]))
									{
										if (oneLineChar[cp] == '\n' && length > 1)
										{
											copiedText[noOfLines++] = new string(oneLineChar, start, length);
											start = cp + 1;
											if (length > maxTextLength)
												maxTextLength = length;
											length = 0;
										}
										else
										{
											if (oneLineChar[cp] == '\r') // a C/R 
												oneLineChar[cp] = ' '; // replace with space
											else
												oneLineChar[cp] = '?'; // an illegal character in crawl windows
											length++;
										}
									}
									else
										length++;
								}
								// Unlike the Ctrl+V split, an empty trailing remainder is not made
								// a row.
								if (noOfLines < 64 && length > 0)
								{
									if (length > maxTextLength)
										maxTextLength = length;
									copiedText[noOfLines++] = new string(oneLineChar, start, length);
								}
							}
							catch
							{
								ii_saveStringOperation = 0;
								is_savedString = "";
								ii_savedStringNoLines = 0;
								ii_saveStringWidth = 0;
								ii_savedStringTargetX = 0;
								ii_savedStringTargetY = 0;
								ii_savedStringX = 0;
								ii_savedStringY = 0;
								break;
							}
							if (noOfLines > 0)
							{
								for (int copiedTextLine = 0; copiedTextLine < noOfLines; copiedTextLine++)
								{
									// Empty rows are skipped without writing and without moving
									// the cursor down.
									if (copiedText[copiedTextLine] == "")
										continue;

									// clip horizontal pasted text if it wont fit

									int textLength = copiedText[copiedTextLine].Length;

									int i = ix_overlayWidth - ii_cursorX;
									if (textLength > i)
									{
										// trim it if you can!
										copiedText[copiedTextLine] = copiedText[copiedTextLine].Substring(0, i);
										textLength = copiedText[copiedTextLine].Length;
									}

									tempString = m_line[ii_cursorY].Text;

									if (textLength == i)
									{
										// fits perfectly at end of line - just concatenate - easy...

										if (ii_cursorX > 0)
											tempString = tempString.Substring(0, ii_cursorX) +
												copiedText[copiedTextLine];
										else
											tempString = copiedText[copiedTextLine];
									}
									else
									{
										// split it up...

										if (ii_cursorX > 0)
										{
											tempString = tempString.Substring(0, ii_cursorX) +
												copiedText[copiedTextLine] +
												tempString.Substring(ii_cursorX + textLength, 
												ix_overlayWidth - (ii_cursorX + textLength));
										}
										else
											tempString = copiedText[copiedTextLine] +
												tempString.Substring(textLength, 
												ix_overlayWidth - textLength);
									}
									m_line[ii_cursorY].Text = tempString;
									if (ib_writeToOSD)
									{
										if (m_overlay.isOverlayShm)
											m_overlay.updateLine(ii_cursorY, m_line[ii_cursorY].Text);
										else
											m_overlay.writeLine(ii_cursorX, ii_cursorY, m_line[ii_cursorY].Text.Substring(ii_cursorX));
									}
									if (copiedTextLine + 1 < noOfLines)
										if (copiedText[copiedTextLine + 1] != "")
										{
											if (ii_cursorY + 1 < ix_overlayHeight) // >= fix undo boundary crash
											{
												ii_cursorY++;
											}
											else
												break;
										}
										else
										{
											if (ii_cursorY + 1 < ix_overlayHeight)
											{
												ii_cursorY++;
											}
											else
												break;
										}
								}
							}
							if (noOfLines > 1)
							{
								ii_cursorX_selectStart = ii_savedStringX;
								ii_cursorX_selectEnd = ii_savedStringX + maxTextLength;
								ii_cursorY_selectStart = ii_savedStringY;
								ii_cursorY_selectEnd = ii_savedStringY + noOfLines;
								int wide = (int)((ii_cursorX_selectEnd - ii_cursorX_selectStart) *
									ix_ScaleX);
								int high = (int)((ii_cursorY_selectEnd - ii_cursorY_selectStart) *
									ix_ScaleY);

								Point tempPoint = new Point(
									(int)(ii_cursorX_selectStart * ix_ScaleX),
									(int)(ii_cursorY_selectStart * ix_ScaleY));
								if (ix_selectRect == null)
								{
									ix_selectRect = new TransparentPanel();

									ix_selectRect.Location = tempPoint;
									ix_selectRect.Size = new Size(wide, high);

									ix_selectRect.Name = "panel_selection";
									ix_selectRect.TabIndex = 0;
									ix_selectRect.TabStop = false;

									ix_selectRect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseDown);
									ix_selectRect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseMove);
									ix_selectRect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseUp);

									ix_selectRect.DrawRect(2, false);

						// add to panel overlay
									panel_overlay.Controls.Add(ix_selectRect);
									ix_selectRect.BringToFront();
								}
								else
								{
									ix_selectRect.Location = tempPoint;
									ix_selectRect.Size = new Size(wide, high);
									ix_selectRect.DrawRect(2, false);
									ix_selectRect.BringToFront();
								}
							}
							ii_saveStringOperation = 1;
							break;
						}
					}
					else if (ii_saveStringOperation == 3)
					{
						// move the line down again...

						string hidden = m_line[ix_overlayHeight - 1].Text;

						// Code 3 undoes a row removal: rows from ii_savedStringY down shift one
						// lower and the removed row returns. The row pushed off the bottom is kept
						// so code 4 can remove the row again; in a 10-row grid with row 3, rows 3
						// to 8 move to 4 to 9.
						for (int y = (ix_overlayHeight - 1); y > ii_savedStringY; y--)
						{
							m_line[y].Text = m_line[y - 1].Text;
							if (ib_writeToOSD)
							{
								if (m_overlay.isOverlayShm)
									m_overlay.updateLine(y, m_line[y].Text);
								else
									m_overlay.writeLine(0, y, m_line[y].Text);
							}
						}
						m_line[ii_savedStringY].Text = is_savedString;
						if (ib_writeToOSD)
						{
							if (m_overlay.isOverlayShm)
								m_overlay.updateLine(ii_savedStringY, m_line[ii_savedStringY].Text);
							else
								m_overlay.writeLine(0, ii_savedStringY, m_line[ii_savedStringY].Text);
						}

						// A line went in at ii_savedStringY it came out of ix_overlayHeight - 1
						cf_editAtCursor(2, ii_savedStringX, ii_savedStringY);

						// Swapping the stored row and the code makes repeated Ctrl+Z presses
						// alternate between codes 3 and 4.
						is_savedString = hidden;
						ii_saveStringOperation = 4;
						break;
					}
					else if (ii_saveStringOperation == 4)
					{
						// move the line up again...

						string hidden = m_line[ii_savedStringY].Text;

						// Code 4 undoes a row insertion, from Ctrl+Ins or from an undo under code
						// 3: the row at ii_savedStringY is taken out, rows below move up, and the
						// saved bottom row returns.
						for (int y = ii_savedStringY + 1; y < ix_overlayHeight; y++)
						{
							m_line[y - 1].Text = m_line[y].Text;
							if (ib_writeToOSD)
							{
								if (m_overlay.isOverlayShm)
									m_overlay.updateLine(y - 1, m_line[y - 1].Text);
								else
									m_overlay.writeLine(0, y - 1, m_line[y - 1].Text);
							}
						}
						m_line[ix_overlayHeight - 1].Text = is_savedString;
						if (ib_writeToOSD)
						{
							if (m_overlay.isOverlayShm)
								m_overlay.updateLine(ix_overlayHeight - 1, m_line[ix_overlayHeight - 1].Text);
							else
								m_overlay.writeLine(ii_savedStringX, ix_overlayHeight - 1,
									m_line[ix_overlayHeight - 1].Text.Substring(ii_savedStringX));
						}

						cf_editAtCursor(-2, ii_savedStringX, ii_savedStringY);

						is_savedString = hidden;
						ii_saveStringOperation = 3;
						break;
					}
					else if (ii_saveStringOperation == 5)
					{
						// undo an end of line delete
						if(ii_savedStringX==0)
							m_line[ii_savedStringY].Text = is_savedString;
						else
							m_line[ii_savedStringY].Text = 
								m_line[ii_savedStringY].Text.Substring(0,ii_savedStringX) +
								is_savedString;
						// Code 5 has just written the text Ctrl+K removed back after column
						// ii_savedStringX; this branch has no break, so the record is cleared
						// below and a second Ctrl+Z does nothing.
						if (ib_writeToOSD)
						{
							if (m_overlay.isOverlayShm)
								m_overlay.updateLine(ii_savedStringY, m_line[ii_savedStringY].Text);
							else
								m_overlay.writeLine(ii_savedStringX, ii_savedStringY,
									m_line[ii_savedStringY].Text.Substring(ii_savedStringX));
						}
					}
					else
					if (ii_saveStringOperation == 6)
					{
						// Code 6 fetches the position and text of static label C_OP_TEXT_REDO into
						// the saved fields by ref, clears the label, refreshes the menu and
						// labels, and rebuilds the selection from the saved start to
						// ii_savedStringTargetX/Y; code 7 can then write the label back.
						m_overlay.getStaticLabelInfo(C_OP_TEXT_REDO,
							ref ii_savedStringX, ref ii_savedStringY, ref is_savedString);

						ii_saveStringOperation = 7;
						m_overlay.staticField_SetText(C_OP_TEXT_REDO, "");
						updateStaticMenu();
						OverlayRefreshStaticLabels(true, C_OP_TEXT_REDO);

						// restore orignal menu if it had it.
						btn_refresh_Click(null, null);

						// restore selection zone if it had one

						ii_cursorX_selectStart = ii_savedStringX;
						ii_cursorY_selectStart = ii_savedStringY;
						ii_cursorX_selectEnd = ii_savedStringTargetX;
						ii_cursorY_selectEnd = ii_savedStringTargetY;

						int xtemp = ii_cursorX_selectEnd - ii_cursorX_selectStart;
						int ytemp = ii_cursorY_selectEnd - ii_cursorY_selectStart;

						Point tempPoint = new Point(
							(int)(ii_cursorX_selectStart * ix_ScaleX),
							(int)(ii_cursorY_selectStart * ix_ScaleY));

						if (ix_selectRect == null)
						{
							ix_selectRect = new TransparentPanel();

							ix_selectRect.Location = tempPoint;
							// This panel's width adds ix_offsetX to the scaled column count,
							// unlike the other selection panels built in this method.
							ix_selectRect.Size = new Size((int)(xtemp * ix_ScaleX) + (int)ix_offsetX, (int)(ytemp * ix_ScaleY));

							ix_selectRect.Name = "panel_selection";
							ix_selectRect.TabIndex = 0;
							ix_selectRect.TabStop = false;

							ix_selectRect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseDown);
							ix_selectRect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseMove);
							ix_selectRect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseUp);

							ix_selectRect.DrawRect(2, false);

				// add to panel overlay
							panel_overlay.Controls.Add(ix_selectRect);
							ix_selectRect.BringToFront();
						}
						else
						{
							ix_selectRect.Location = tempPoint;
							ix_selectRect.Size = new Size((int)(xtemp * ix_ScaleX) + (int)ix_offsetX, (int)(ytemp * ix_ScaleY));
							ix_selectRect.DrawRect(2, false);
							ix_selectRect.BringToFront();
						}
						break;
					}
					else
					if (ii_saveStringOperation == 7)
					{
						// Only a saved text that starts with "rgn" is written back to the label
						// with its position; otherwise the record is dropped and further Ctrl+Z
						// presses do nothing.
						if (is_savedString.StartsWith("rgn"))
						{
							m_overlay.setStaticLabelInfo(C_OP_TEXT_REDO, is_savedString, ii_savedStringX, ii_savedStringY);

							OverlayRefreshStaticLabels(true, C_OP_TEXT_REDO);
							ii_saveStringOperation = 6;

				// clear any selection you had set because of refresh
							if (ix_selectRect != null)
							{
								ix_selectRect.Dispose();
								ix_selectRect = null;
							}
							break;
						}

						// no string saved - can't undo creation ...
						ii_saveStringOperation = -1;
						is_savedString = "";
						break;
					}
					else
					if (ii_saveStringOperation == 8)
					{
						// restore the text cut from the line

						if (is_savedString != "")
						{
							// Code 8 puts back text cut by Ctrl+X without a selection, using the
							// same end-of-row rule as the cut; it runs once, since this branch
							// falls through to the reset below.
							int i = ix_overlayWidth - ii_savedStringX; // mem avail
							int textLength = is_savedString.Length; // text available

							tempString = m_line[ii_savedStringY].Text;
							if (textLength == i)
							{
								if (ii_savedStringX > 0)
									tempString = tempString.Substring(0, ii_savedStringX) +
										is_savedString;
								else
									tempString = is_savedString;
							}
							else
							{
								if (ii_savedStringX > 0)
									tempString = tempString.Substring(0, ii_savedStringX) +
										is_savedString +
										tempString.Substring(ii_savedStringX + textLength,
										ix_overlayWidth - (ii_savedStringX + textLength));
								else
									tempString = is_savedString +
										tempString.Substring(textLength,
										ix_overlayWidth - textLength);
							}
							m_line[ii_savedStringY].Text = tempString;
							if (ib_writeToOSD)
							{
								if (m_overlay.isOverlayShm)
									m_overlay.updateLine(ii_savedStringY, m_line[ii_savedStringY].Text);
								else
									m_overlay.writeLine(ii_savedStringX, ii_savedStringY,
										m_line[ii_savedStringY].Text.Substring(ii_savedStringX));
							}
						}
					}
					else
					if (ii_saveStringOperation == C_OP_STATIC_MOVE)
					{
						// Code C_OP_STATIC_MOVE undoes moving a static label:
						// ii_savedStringNoLines holds the label index and is_savedString a control
						// name, and the saved cell becomes pixels as offset plus cell times scale.
						// Only indices below C_OP_TEXT_REDO are handled; others fall through to
						// the reset.
						if (is_savedString != "" && ii_savedStringNoLines < C_OP_TEXT_REDO)
						{
							int staticFieldNum = ii_savedStringNoLines;
							Point tempPoint = new Point(
								(int)ix_offsetX + (int)(ii_savedStringX * ix_ScaleX),
								(int)ix_offsetY + (int)(ii_savedStringY * ix_ScaleY));

							string cmd = is_savedString;
							switch (cmd)
							{
								case "st_comment":
									m_overlay.commentX = ii_savedStringX;
									m_overlay.commentY = ii_savedStringY;
									st_comment.Location = tempPoint;
									break;

								default:
									m_overlay.staticField_SetX(staticFieldNum, ii_savedStringX);
									m_overlay.staticField_SetY(staticFieldNum, ii_savedStringY);
									ix_staticLabels[staticFieldNum].Location = tempPoint;
									// Label indices equal to C_OP_STATIC_MOVE and C_OP_FIELD_MOVE
									// also move ix_staticLogo10 or ix_staticLogo11 when present;
									// index C_OP_TEXT_UNDO re-adds its label at the new point and
									// invalidates the form.
									if (staticFieldNum == C_OP_STATIC_MOVE)
									{
										if (ix_staticLogo10 != null)
											ix_staticLogo10.Location = tempPoint;
									}
									else
									if (staticFieldNum == C_OP_FIELD_MOVE)
									{
										if (ix_staticLogo11 != null)
											ix_staticLogo11.Location = tempPoint;
									}
									else
									if (staticFieldNum == C_OP_TEXT_UNDO)
									{
										x_OverlayRefreshStaticLabels_add(0, 0,
											ix_staticLabels[C_OP_TEXT_UNDO].Text, tempPoint);
										this.Invalidate(true);
									}
									break;
							}
							// now undo/redo the temp string

							int temp = ii_savedStringTargetX;
							int temp2 = ii_savedStringTargetY;
							ii_savedStringTargetX = ii_savedStringX;
							ii_savedStringTargetY = ii_savedStringY;
							ii_savedStringX = temp;
							ii_savedStringY = temp2;
							break;
						}
					}
					else
					if (ii_saveStringOperation == C_OP_FIELD_MOVE)
					{
						// Code C_OP_FIELD_MOVE uses the same scheme for st_label, st_time,
						// st_time2, st_event and st_comment; any other name is treated as an index
						// into ix_fields and the serial field positions.
						if (is_savedString != "" && ii_savedStringNoLines < C_OP_TEXT_REDO)
						{
							int staticFieldNum = ii_savedStringNoLines;
							Point tempPoint = new Point(
								(int)ix_offsetX + (int)(ii_savedStringX * ix_ScaleX),
								(int)ix_offsetY + (int)(ii_savedStringY * ix_ScaleY));

							string cmd = is_savedString;

							switch (cmd)
							{
								case "st_label":
									m_overlay.labelX = ii_savedStringX;
									m_overlay.labelY = ii_savedStringY;
									st_label.Location = tempPoint;
									break;

								case "st_time":
									m_overlay.datetimeX = ii_savedStringX;
									m_overlay.datetimeY = ii_savedStringY;
									st_time.Location = tempPoint;
									break;
								case "st_time2":
									m_overlay.datetime2X = ii_savedStringX;
									m_overlay.datetime2Y = ii_savedStringY;
									st_time2.Location = tempPoint;
									break;
								case "st_event":
									m_overlay.eventX = ii_savedStringX;
									m_overlay.eventY = ii_savedStringY;
									st_event.Location = tempPoint;
									break;
								case "st_comment":
									m_overlay.commentX = ii_savedStringX;
									m_overlay.commentY = ii_savedStringY;
									st_comment.Location = tempPoint;
									break;

								default:
									m_overlay.serialField_SetX(staticFieldNum, ii_savedStringX);
									m_overlay.serialField_SetY(staticFieldNum, ii_savedStringY);

									ii_savedStringNoLines = staticFieldNum;
									ix_fields[staticFieldNum].Location = tempPoint;
									break;
							}

							// now undo/redo the temp string

							int temp = ii_savedStringTargetX;
							int temp2 = ii_savedStringTargetY;
							ii_savedStringTargetX = ii_savedStringX;
							ii_savedStringTargetY = ii_savedStringY;
							ii_savedStringX = temp;
							ii_savedStringY = temp2;
							break;
						}
					}
					else
					if (ii_saveStringOperation == C_OP_DELETE_CHAR)
					{
						// C_OP_DELETE_CHAR inserts the character saved by a single-character
						// delete, shifting the row right and dropping its last cell: width 5, "ACD
						// " with "B" at 1 gives "ABCD ". Code 16 then lets the next Ctrl+Z delete
						// it again.
						if (ii_savedTextLength == 1)
						{
							// redo
							tempString = m_line[ii_savedTextY].Text;

							if (ii_savedTextX > 0)
								tempString = tempString.Substring(0, ii_savedTextX) +
									is_savedString +
									tempString.Substring(ii_savedTextX, ix_overlayWidth - ii_savedTextX - 1);
							else
								tempString = is_savedString +
									tempString.Substring(0, ix_overlayWidth - 1);
							m_line[ii_savedTextY].Text = tempString;
							if (ib_writeToOSD)
							{
								if (m_overlay.isOverlayShm)
									m_overlay.updateLine(ii_savedTextY, m_line[ii_savedTextY].Text);
								else
									m_overlay.writeLine(ii_savedTextX, ii_savedTextY, m_line[ii_savedTextY].Text.Substring(ii_savedTextX));
							}
							// go back to normal +
							cf_editAtCursor(1, ii_savedTextX, ii_savedTextY);

							ii_saveStringOperation = 16;
						}
						break;
					}
					else
					if (ii_saveStringOperation == 16)
					{
						// undo - delete the last typed character

						tempString = m_line[ii_savedTextY].Text;

					// remove the char and readd previous if it existed previously

						if (ii_savedTextLength == 0)
						{
							// With ii_savedTextLength 0, as after Ctrl+O, the character at
							// ii_cursorX is captured first so a later redo has something to
							// insert.
							is_savedString = tempString.Substring(ii_cursorX, 1);
							ii_savedTextLength = 1;
						}

						// The character at ii_savedTextX is removed and the row shifts left with a
						// trailing space; code C_OP_DELETE_CHAR then lets the next Ctrl+Z put it
						// back.
						if (ii_savedTextX > 0)
							tempString = tempString.Substring(0, ii_savedTextX) +
							tempString.Substring(ii_savedTextX + 1) + " ";
						else
							tempString = tempString.Substring(1) + " ";

						m_line[ii_savedTextY].Text = tempString;
						if (ib_writeToOSD)
						{
							if (m_overlay.isOverlayShm)
								m_overlay.updateLine(ii_savedTextY, m_line[ii_savedTextY].Text);
							else
								m_overlay.writeLine(ii_savedTextX, ii_savedTextY, m_line[ii_savedTextY].Text.Substring(ii_savedTextX));
						}

					// go back to normal but recall the char for redo

						cf_editAtCursor(-1, ii_savedTextX, ii_savedTextY);
						ii_saveStringOperation = C_OP_DELETE_CHAR;
						break;
					}
					else
					if (ii_saveStringOperation == C_OP_TEXT_UNDO ||
						ii_saveStringOperation == C_OP_TEXT_REDO)
					{
						// Typed-text undo: is_savedTextString holds what the typing covered
						// (spaces in insert mode) and is_newTextString what was typed. Swapping
						// them at the end makes the next Ctrl+Z redo the typing, so presses
						// alternate.
						if (ii_savedTextLength > 0)
						{
							// undo - delete the last typed text (or redo)

							string od = new string(is_savedTextString, 0, ii_savedTextLength);

							if (od.Length > ii_savedTextLength)
								od = od.Substring(0, ii_savedTextLength);

							// The text is cropped to end before the last column: at X 35 in a
							// 40-wide row a 10-character run is cut to 4.
							if (od.Length > ix_overlayWidth - ii_savedTextX - 1)
							{
					// crop the redo/undo text
								ii_savedTextLength = ix_overlayWidth - ii_savedTextX - 1;
								od = od.Substring(0, ii_savedTextLength);
							}

							if (ib_insertMode)
							{
								// In insert mode the saved text is all spaces after typing, so the
								// first undo takes the branch below and removes the run; after the
								// swap it holds the typed characters and the next press inserts
								// them again. With "AB" typed at 0 before "HELLO", undo turns
								// "ABHELLO" back into "HELLO" padded with two spaces.
								if (od.Trim().Length != 0)
								{
					// insert it
									tempString = m_line[ii_savedTextY].Text;

									if (ii_savedTextX == 0)
										tempString = od + tempString;
									else
										if (ii_savedTextX + od.Length >= ix_overlayWidth)
										tempString = tempString.Substring(0, ii_savedTextX) +
											od;
									else
										tempString = tempString.Substring(0, ii_savedTextX) +
										od + tempString.Substring(ii_savedTextX);
									// The row is clipped back to ix_overlayWidth and the cursor is
									// placed just after the inserted run.
									m_line[ii_savedTextY].Text = tempString.Substring(0, ix_overlayWidth);

									ii_cursorX = ii_savedTextX + ii_savedTextLength;

								}
								else
								{
					// remove the spaces

									tempString = m_line[ii_savedTextY].Text;

									if (ii_savedTextX == 0)
										tempString = tempString.Substring(ii_savedTextLength) +
											new string(' ', ii_savedTextLength);
									else
										if (ii_savedTextX + ii_savedTextLength >= ix_overlayWidth)
										tempString = tempString.Substring(0, ii_savedTextX) +
											new string(' ', ii_savedTextLength);
									else
										tempString = tempString.Substring(0, ii_savedTextX) +
										tempString.Substring(ii_savedTextX + ii_savedTextLength) +
										new string(' ', ii_savedTextLength);

									m_line[ii_savedTextY].Text = tempString.Substring(0, ix_overlayWidth);

									ii_cursorX = ii_savedTextX;
								}
							}
							else
							{
					// overwrite

					// put back the old text - but save the new

								tempString = m_line[ii_savedTextY].Text;

								// In overwrite mode the saved characters are written back in
								// place: "HELLO" overtyped with "XY" at 0 reads "XYLLO", undo
								// writes "HE" back, and after the swap the next press writes "XY"
								// again.
								if (ii_savedTextX == 0)
									tempString = od + tempString.Substring(od.Length);
								else
									if (ii_savedTextX + od.Length >= ix_overlayWidth)
									tempString = tempString.Substring(0, ii_savedTextX) +
										od;
								else
									tempString = tempString.Substring(0, ii_savedTextX) +
									od + tempString.Substring(ii_savedTextX + od.Length);
								m_line[ii_savedTextY].Text = tempString.Substring(0, ix_overlayWidth);
							}

							if (ib_writeToOSD)
							{
								if (m_overlay.isOverlayShm)
									m_overlay.updateLine(ii_savedTextY, m_line[ii_savedTextY].Text);
								else
									m_overlay.writeLine(ii_savedTextX, ii_savedTextY,
										m_line[ii_savedTextY].Text.Substring(ii_savedTextX));
							}

							char[] newText = is_newTextString;
							is_newTextString = is_savedTextString;
							is_savedTextString = newText;
							newText = null;

							break;
						}
					}

				// clear any save string operations
					ii_saveStringOperation = -1;
					// Reached by codes whose branch has no break (5 and 8), by codes with no
					// branch such as -1, and by branches whose condition failed; the whole record
					// is dropped, so Ctrl+Z has nothing left to act on.
					is_savedString = "";
					ii_savedStringNoLines = 0;
					ii_saveStringWidth = 0;
					ii_savedStringTargetX = 0;
					ii_savedStringTargetY = 0;
					ii_savedStringX = 0;
					ii_savedStringY = 0;

					ii_savedTextX = 0;
					ii_savedTextY = 0;

					break;

				case 27: // Esc

					// Esc during a drag of the selection panel puts it back at the cell where the
					// selection starts; during a drag on the background, or with no drag at all,
					// it removes the selection.
					if (ib_selectRect_RegionMouseDown == true)
					{
						if (ix_selectRect != null)
						{
							Point tempPoint = new Point(
								(int)(ii_cursorX_selectStart * ix_ScaleX),
								(int)(ii_cursorY_selectStart * ix_ScaleY));

							ix_selectRect.Location = tempPoint;
							ix_selectRect.DrawRect(2, false);
							ix_selectRect.BringToFront();
							Refresh();
						}
						ib_selectRect_RegionMouseDown = false;
					}
					else
					{
						if (ib_selectRect_bgMouseDown == true)
						{
							// dispose of old selection

							if (ix_selectRect != null)
							{
								// Zeroing the end fields makes the selectEnd > 0 tests treat the
								// selection as gone; the start fields keep their values.
								ii_cursorX_selectEnd =
									ii_cursorY_selectEnd = 0;
								panel_overlay.Controls.Remove(ix_selectRect);
								ix_selectRect.Dispose();
								ix_selectRect = null;
							}
							ib_selectRect_bgMouseDown = false;
						}
						else
						{
							// dispose of old selection

							if (ix_selectRect != null)
							{
								ii_cursorX_selectEnd =
									ii_cursorY_selectEnd = 0;
								panel_overlay.Controls.Remove(ix_selectRect);
								ix_selectRect.Dispose();
								ix_selectRect = null;
							}
						}
					}

			break;

				// Delete steps back and removes the character there, pulling the rest of the row
				// left and padding with a space: "ABCD " with the cursor at 2 becomes "ACD  ".
				// From column 0 it joins this row onto the previous one, except on row 0, where
				// the cursor only wraps to the bottom-right cell.
				case 127: // Delete

					cf_restoreCharacter();
					ii_saveStringOperation = -1;
					ii_cursorX--;

					if (ii_cursorX < 0)
					{
						if (ii_cursorY == 0)
						{
							ii_cursorX = ix_overlayWidth - 1;
							ii_cursorY = ix_overlayHeight - 1;
						}
						else
						{
							// The cursor goes to the last non-space character of the previous row;
							// if that row is blank, it is simply replaced by the current row.
							tempString = m_line[ii_cursorY - 1].Text;

					// find the last char non-C/R on the previous line
							ii_cursorX = tempString.TrimEnd(' ').Length - 1;
							if (ii_cursorX < 0)
							{
					// copy a fresh copy of the line down and use as the line
								ii_cursorX = 0;
								m_line[ii_cursorY - 1].Text = m_line[ii_cursorY].Text;
								if (ib_writeToOSD)
								{
									if (m_overlay.isOverlayShm)
										m_overlay.updateLine(ii_cursorY - 1, m_line[ii_cursorY - 1].Text);
									else
										m_overlay.writeLine(ii_cursorX, ii_cursorY - 1, m_line[ii_cursorY - 1].Text.Substring(ii_cursorX));
								}
							}
							else
							{
					// append lines because it made a single line

					// old line...

								string oldString = tempString.TrimEnd(' ');
								// The whole current row is appended to the previous row's trimmed
								// text and clipped to the width: width 5, "AB   " and "CD   " give
								// "ABCD ", with the cursor on "B" at column 1.
								tempString = m_line[ii_cursorY].Text;

								tempString = (oldString + tempString).Substring(0, 
									ix_overlayWidth);
								m_line[ii_cursorY - 1].Text = tempString;
								if (ib_writeToOSD)
								{
									if (m_overlay.isOverlayShm)
										m_overlay.updateLine(ii_cursorY - 1, m_line[ii_cursorY - 1].Text);
									else
										m_overlay.writeLine(ii_cursorX, ii_cursorY - 1, m_line[ii_cursorY - 1].Text.Substring(ii_cursorX));
								}
							}

					// delete the line and scroll
							for (int y = ii_cursorY + 1; y < ix_overlayHeight; y++)
							{
								// The current row is then removed: rows below move up, the bottom
								// row is blanked, and the cursor moves up to the joined row.
								m_line[y - 1].Text = m_line[y].Text;
								if (ib_writeToOSD)
								{
									if (m_overlay.isOverlayShm)
										m_overlay.updateLine(y - 1, m_line[y - 1].Text);
									else
										m_overlay.writeLine(0, y - 1, m_line[y - 1].Text);
								}

							}
							m_line[ix_overlayHeight - 1].Text = new string(' ', ix_overlayWidth);
							if (ib_writeToOSD)
							{
								if (m_overlay.isOverlayShm)
									m_overlay.updateLine(ix_overlayHeight - 1, m_line[ix_overlayHeight - 1].Text);
								else
									m_overlay.writeLine(ii_cursorX, ix_overlayHeight - 1, m_line[ix_overlayHeight - 1].Text.Substring(ii_cursorX));
							}

							// up to the joined line

							ii_cursorY--;
						}
					}
					else
					{
						tempString = m_line[ii_cursorY].Text;

						if (ii_cursorX > 0)
							tempString = tempString.Substring(0, ii_cursorX) +
							tempString.Substring(ii_cursorX + 1) + " ";
						else
							tempString = tempString.Substring(1) + " ";

						m_line[ii_cursorY].Text = tempString;
						if (ib_writeToOSD)
						{
							if (m_overlay.isOverlayShm)
								m_overlay.updateLine(ii_cursorY, m_line[ii_cursorY].Text);
							else
								m_overlay.writeLine(ii_cursorX, ii_cursorY, m_line[ii_cursorY].Text.Substring(ii_cursorX));
						}
					}
					break;

				case 187:    // '+' key
				case 131117: // Ctrl+Ins - insert a blank line at the cursor

					cf_restoreCharacter();
					// Ctrl+Ins inserts a blank row at the cursor and pushes the rows below down;
					// the row pushed off the bottom is kept under code 4, so Ctrl+Z removes the
					// blank row and brings that row back.
					ii_saveStringOperation = 4;

					ii_savedStringX = ii_cursorX;
					ii_savedStringY = ii_cursorY;
					is_savedString = m_line[ix_overlayHeight - 1].Text;

					for (int y = ix_overlayHeight - 1; y > ii_cursorY; y--)
					{
						m_line[y].Text = m_line[y - 1].Text;
						if (ib_writeToOSD)
						{
							if (m_overlay.isOverlayShm)
								m_overlay.updateLine(y, m_line[y].Text);
							else
								m_overlay.writeLine(0, y, m_line[y].Text);
						}
					}
					m_line[ii_cursorY].Text = new string(' ', ix_overlayWidth);
					if (ib_writeToOSD)
					{
						if (m_overlay.isOverlayShm)
							m_overlay.updateLine(ii_cursorY, m_line[ii_cursorY].Text);
						else
							m_overlay.writeLine(0, ii_cursorY, m_line[ii_cursorY].Text);
					}

					cf_editAtCursor(2, ii_cursorX, ii_cursorY);

					break;

				case 189:    // '-' key
				case 131118: // Ctrl+Del - delete the line at the cursor

					cf_restoreCharacter();
					// Ctrl+Del removes the cursor's row whatever it holds, saving it under code 3;
					// rows below move up and the bottom row becomes blank.
					ii_saveStringOperation = 3;

					ii_savedStringX = ii_cursorX;
					ii_savedStringY = ii_cursorY;
					is_savedString = m_line[ii_cursorY].Text;

					for (int y = ii_cursorY + 1; y < ix_overlayHeight; y++)
					{
						m_line[y - 1].Text = m_line[y].Text;
						if (ib_writeToOSD)
						{
							if (m_overlay.isOverlayShm)
								m_overlay.updateLine(y - 1, m_line[y - 1].Text);
							else
								m_overlay.writeLine(0, y - 1, m_line[y - 1].Text);
						}
					}
					m_line[ix_overlayHeight - 1].Text = new string(' ', ix_overlayWidth);
					if (ib_writeToOSD)
					{
						if (m_overlay.isOverlayShm)
							m_overlay.updateLine(ix_overlayHeight - 1, m_line[ix_overlayHeight - 1].Text);
						else
							m_overlay.writeLine(ii_cursorX, ix_overlayHeight - 1, m_line[ix_overlayHeight - 1].Text.Substring(ii_cursorX));
					}

					cf_editAtCursor(-2, ii_cursorX, ii_cursorY);

					break;

				case 131085: // Ctrl+Enter - split the line at the cursor

					cf_restoreCharacter();
					ii_saveStringOperation = -1;

					// take the text after the cursor off this line
					string carriedText = m_line[ii_cursorY].Text.Substring(ii_cursorX).Trim(' ');
					// Ctrl+Enter splits the row: the text after the cursor, trimmed at both ends,
					// moves to a new row opened below. Width 10, "HELLO WORL" with the cursor at 5
					// leaves "HELLO     " and carries "WORL".
					if (ii_cursorX > 0)
						m_line[ii_cursorY].Text = m_line[ii_cursorY].Text.Substring(0, ii_cursorX) +
							new string(' ', ix_overlayWidth - ii_cursorX);
					else
						m_line[ii_cursorY].Text = new string(' ', ix_overlayWidth);
					if (ib_writeToOSD)
					{
						if (m_overlay.isOverlayShm)
							m_overlay.updateLine(ii_cursorY, m_line[ii_cursorY].Text);
						else
							m_overlay.writeLine(0, ii_cursorY, m_line[ii_cursorY].Text);
					}
					ii_cursorX = 0;

					ii_cursorY++;

					// On the bottom row the cursor wraps to row 0 and the carried text is dropped;
					// otherwise rows from the new one down shift one lower and the bottom row is
					// lost.
					if (ii_cursorY > (ix_overlayHeight - 1))
						ii_cursorY = 0;
					else
					{
						// open a new line below and put the carried text on it
						for (int y = ix_overlayHeight - 1; y > ii_cursorY; y--)
						{
							m_line[y].Text = m_line[y - 1].Text;
							if (ib_writeToOSD)
							{
								if (m_overlay.isOverlayShm)
									m_overlay.updateLine(y, m_line[y].Text);
								else
									m_overlay.writeLine(0, y, m_line[y].Text);
							}
						}
						m_line[ii_cursorY].Text = carriedText + new string(' ', ix_overlayWidth - carriedText.Length);
						if (ib_writeToOSD)
						{
							if (m_overlay.isOverlayShm)
								m_overlay.updateLine(ii_cursorY, m_line[ii_cursorY].Text);
							else
								m_overlay.writeLine(0, ii_cursorY, m_line[ii_cursorY].Text);
						}
					}
					break;

				case 131158: // Ctrl+V - paste
				case 196694: // Ctrl+Shift+V - paste padded and cut in
					{
						cf_restoreCharacter();

						bool cutIn = false;
						bool padLines = false;
						string pasteString = "";
						int maxTextLength = 0;
						int noOfLines = 0;

						try
						{
							// If the clipboard cannot be read the paste stops before any row or
							// undo field changes.
							pasteString = Clipboard.GetText();
						}
						catch
						{
							break;
						}

						// Ctrl+Shift+V pads every row to the longest one and pushes existing text
						// right instead of covering it.
						if (keyCode == 196694)
						{
							cutIn = true;
							padLines = true;
						}

						// A paste right after a cut of the same text is recorded as a move (code
						// 2) with the cursor as target, keeping the cut's origin; any other paste
						// is code 1, with the cursor as origin and the clipboard text saved.
						if (ii_saveStringOperation == 0)
						{
							if (pasteString == is_savedString)
							{
								// pasting what was cut - remember where it goes
								ii_saveStringOperation = 2;
								ii_savedStringTargetX = ii_cursorX;
								ii_savedStringTargetY = ii_cursorY;
							}
							else
							{
								ii_saveStringOperation = 1;
								ii_savedStringTargetX = 0;
								ii_savedStringTargetY = 0;
								ii_savedStringX = ii_cursorX;
								ii_savedStringY = ii_cursorY;
								is_savedString = pasteString;
							}
						}
						else
						{
							ii_saveStringOperation = 1;
							ii_savedStringTargetX = 0;
							ii_savedStringTargetY = 0;
							ii_savedStringX = ii_cursorX;
							ii_savedStringY = ii_cursorY;
							is_savedString = pasteString;
						}

						// copy and calculate the longest text string and number of lines
						// for a rectangular paste

						String[] copiedText = new String[64];

						try
						{
							// The clipboard is read again for the split; the rules match the split
							// in Ctrl+Z, except that the trailing remainder always becomes a row.
							pasteString = Clipboard.GetText();
							char[] oneLineChar = pasteString.ToCharArray();
							int start = 0;
							int length = 0;

							for (int cp = 0; cp < oneLineChar.Length && noOfLines < 64; cp++)
							{
								if (Char.IsControl(oneLineChar[cp]))
								{
									if (oneLineChar[cp] == '\n' && length > 1)
									{
										copiedText[noOfLines++] = new string(oneLineChar, start, length);
										start = cp + 1;
										if (length > maxTextLength)
											maxTextLength = length;
										length = 0;
									}
									else
									{
										if (oneLineChar[cp] == '\r') // a C/R 
											oneLineChar[cp] = ' '; // replace with space
										else
											oneLineChar[cp] = '?'; // an illegal character in crawl windows
										length++;
									}
								}
								else
									length++;
							}
							if (noOfLines < 64)
								copiedText[noOfLines++] = new string(oneLineChar, start, length);
							if (length > maxTextLength)
								maxTextLength = length;
						}
						catch
						{
							// ignore exceptions to clipboard
						}

						// When no row length was measured, padding is switched off.
						if (maxTextLength <= 0)
							padLines = false;

						// Each row below appends what it covers plus a '\n', which Ctrl+Z under
						// codes 1 and 2 splits back into rows; cut-in rows that do not reach the
						// edge append nothing.
						is_pasteSavedOverwrittenString = "";

						if (noOfLines > 0 && copiedText[0] != "")
						{
							// paste the lines one by one

							for (int copiedTextLine = 0; copiedTextLine < noOfLines; copiedTextLine++)
							{
								if (padLines)
								{
									if (copiedText[copiedTextLine].Length < maxTextLength)
										copiedText[copiedTextLine] = copiedText[copiedTextLine].PadRight(maxTextLength);
								}

								// clip horizontal pasted text if it wont fit

								int textLength = copiedText[copiedTextLine].Length;

								int i = ix_overlayWidth - ii_cursorX;
								if (textLength > i)
								{
									copiedText[copiedTextLine] = copiedText[copiedTextLine].Substring(0, i);
									textLength = i;
								}

								tempString = m_line[ii_cursorY].Text;

								if (textLength == i)
								{
									// fits perfectly at end of line - just concatenate

									if (ii_cursorX > 0)
									{
										is_pasteSavedOverwrittenString += tempString.Substring(ii_cursorX) + "\n";
										tempString = tempString.Substring(0, ii_cursorX) +
											copiedText[copiedTextLine];
									}
									else
									{
										is_pasteSavedOverwrittenString += tempString + "\n";
										tempString = copiedText[copiedTextLine];
									}
								}
								else
								{
									// Cut-in keeps the covered text and drops whatever is pushed
									// past the edge: width 10, cursor 2, "XY" into "ABCDEFGHIJ"
									// gives "ABXYCDEFGH", while a plain paste gives "ABXYEFGHIJ"
									// and saves "CD".
									if (cutIn)
									{
										// push the existing text to the right

										if (ii_cursorX > 0)
											tempString = tempString.Substring(0, ii_cursorX) +
												copiedText[copiedTextLine] +
												tempString.Substring(ii_cursorX,
												ix_overlayWidth - (ii_cursorX + textLength));
										else
											tempString = copiedText[copiedTextLine] +
												tempString.Substring(0,
												ix_overlayWidth - textLength);
									}
									else
									{
										// overwrite it but save what was there

										if (ii_cursorX > 0)
										{
											is_pasteSavedOverwrittenString += tempString.Substring(ii_cursorX,
												copiedText[copiedTextLine].Length) + "\n";
											tempString = tempString.Substring(0, ii_cursorX) +
												copiedText[copiedTextLine] +
												tempString.Substring(ii_cursorX + textLength, ix_overlayWidth - (ii_cursorX + textLength));
										}
										else
										{
											is_pasteSavedOverwrittenString +=
												tempString.Substring(0, copiedText[copiedTextLine].Length) + "\n";
											tempString = copiedText[copiedTextLine] +
												tempString.Substring(textLength, ix_overlayWidth - textLength);
										}
									}
								}
								m_line[ii_cursorY].Text = tempString;
								if (ib_writeToOSD)
								{
									if (m_overlay.isOverlayShm)
										m_overlay.updateLine(ii_cursorY, m_line[ii_cursorY].Text);
									else
										m_overlay.writeLine(ii_cursorX, ii_cursorY, m_line[ii_cursorY].Text.Substring(ii_cursorX));
								}
								if (copiedTextLine + 1 < noOfLines)
									if (copiedText[copiedTextLine + 1] != "")
									{
										if (ii_cursorY + 1 < ix_overlayHeight)
										{
											ii_cursorY++;
										}
										else
											break;
									}
									else
									{
										if (ii_cursorY + 1 < ix_overlayHeight)
										{
											ii_cursorY++;
										}
										else
											break;
									}
							}
						}

						// For a move, the pasted block is shown as the selection at its target,
						// and the cursor stays on the last row written.
						if (ii_saveStringOperation == 2)
						{
							// show the pasted rectangle as the selection

							ii_cursorX_selectStart = ii_savedStringTargetX;
							ii_cursorX_selectEnd = ii_savedStringTargetX + maxTextLength;
							ii_cursorY_selectStart = ii_savedStringTargetY;
							ii_cursorY_selectEnd = ii_savedStringTargetY + noOfLines;
							int wide = (int)((ii_cursorX_selectEnd - ii_cursorX_selectStart) *
								ix_ScaleX);
							int high = (int)((ii_cursorY_selectEnd - ii_cursorY_selectStart) *
								ix_ScaleY);

							Point tempPoint = new Point(
								(int)(ii_cursorX_selectStart * ix_ScaleX),
								(int)(ii_cursorY_selectStart * ix_ScaleY));
							if (ix_selectRect == null)
							{
								ix_selectRect = new TransparentPanel();

								ix_selectRect.Location = tempPoint;
								ix_selectRect.Size = new Size(wide, high);

								ix_selectRect.Name = "panel_selection";
								ix_selectRect.TabIndex = 0;
								ix_selectRect.TabStop = false;

								ix_selectRect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseDown);
								ix_selectRect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseMove);
								ix_selectRect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.selectPanel_MouseUp);

								ix_selectRect.DrawRect(2, false);

								// add to panel overlay
								panel_overlay.Controls.Add(ix_selectRect);
								ix_selectRect.BringToFront();
							}
							else
							{
								ix_selectRect.Location = tempPoint;
								ix_selectRect.Size = new Size(wide, high);
								ix_selectRect.DrawRect(2, false);
								ix_selectRect.BringToFront();
							}
						}
						else
						{
							// For any other paste the block's size is stored for undo and the
							// cursor returns to where the paste began.
							ii_saveStringWidth = maxTextLength;
							ii_savedStringNoLines = noOfLines;
							ii_cursorY = ii_savedStringY;
							ii_cursorX = ii_savedStringX;
						}
					}
					break;

				default: // typed character

					cf_restoreCharacter();

					tempString = m_line[ii_cursorY].Text;
					// tempString2 is the character about to be covered; only overwrite mode saves
					// it for undo.
					string tempString2 = tempString.Substring(ii_cursorX, 1);

				// continue the saved text if typing carries on from the same spot

					if (ii_cursorY != ii_savedTextY || ii_cursorX != (ii_savedTextX + ii_savedTextLength)
						|| ii_savedTextLength==0)
					{
						// A new undo run starts unless the cursor sits on the saved row just after
						// the last saved character and the run is not empty: typing "AB" at column
						// 3 gives a run at X 3 of length 2, and the next key at column 5 extends
						// it.
						ii_savedTextX = ii_cursorX;
						ii_savedTextY = ii_cursorY;
						ii_savedTextLength = 0;
						if (ib_insertMode)
							is_savedTextString[ii_savedTextLength] = ' '; // don't save what won't be 
					// overwritten
						else
							is_savedTextString[ii_savedTextLength] = tempString2[0];
						is_newTextString[ii_savedTextLength++] =keyChar[0]; // save what is typed
						ii_saveStringOperation = C_OP_TEXT_UNDO;
					}
					else
					{
						// same line as before...
						if (ib_insertMode)
							is_savedTextString[ii_savedTextLength] = ' '; // don't save what won't be 
						// overwritten
						else
							is_savedTextString[ii_savedTextLength] = tempString2[0];
						is_newTextString[ii_savedTextLength++] = keyChar[0]; // save what is typed
						ii_saveStringOperation = C_OP_TEXT_UNDO;
					}

					// A run that reaches C_savedTextLengthMax is reset to length 0, so the next
					// key starts a new run at its own position.
					if (ii_savedTextLength >= C_savedTextLengthMax)
						ii_savedTextLength = 0; // just start over...


				// replace it with the character

					if (ib_insertMode)
					{
					// insert mode - change start and ends cases

						if (ii_cursorX == 0)
							tempString = keyChar + tempString.Substring(0, ix_overlayWidth - 1);
						else if (ii_cursorX == ix_overlayWidth - 1)
							tempString = tempString.Substring(0, ii_cursorX) +
								keyChar;
						else
							tempString = tempString.Substring(0, ii_cursorX) +
								keyChar + tempString.Substring(ii_cursorX, ix_overlayWidth - ii_cursorX - 1);
						// Insert mode shifts the rest of the row right and drops its last cell,
						// except at the last column, where the character replaces the cell; a
						// keyChar longer than one character is clipped by the loop after the
						// switch.
						m_line[ii_cursorY].Text = tempString;
					}
					else
					{
					// overwrite mode

						if (ii_cursorX == 0)
							tempString = keyChar + tempString.Substring(1);
						else if (ii_cursorX == ix_overlayWidth - 1)
							tempString = tempString.Substring(0, ii_cursorX) + keyChar;
						else
							tempString = tempString.Substring(0, ii_cursorX) +
								keyChar + tempString.Substring(ii_cursorX + 1);
						m_line[ii_cursorY].Text = tempString;
					}
					// When isOverlayShm is false, insert mode resends the row from the cursor and
					// overwrite mode writes only the new character; otherwise the whole row is
					// sent.
					if (ib_writeToOSD)
					{
						if (m_overlay.isOverlayShm)
							m_overlay.updateLine(ii_cursorY, m_line[ii_cursorY].Text);
						else
							m_overlay.writeLine(ii_cursorX, ii_cursorY, ib_insertMode ? m_line[ii_cursorY].Text.Substring(ii_cursorX) : keyChar);
					}

					// wrap to the next line at the end of the line

					ii_cursorX++;

					// Typing wraps from the right edge to the next row, and from the bottom row
					// back to row 0.
					if (ii_cursorX > (ix_overlayWidth-1))
					{
						ii_cursorX = 0;
						ii_cursorY++;

						if (ii_cursorY > (ix_overlayHeight-1))
							ii_cursorY = 0;
					}

				break;
			}

			// keep every line exactly the overlay width

			for (int i = 0; i < ix_overlayHeight; i++)
			{
				// Every row is clipped or padded to ix_overlayWidth after each key, which the
				// Substring arithmetic in the cases above depends on the next time a key arrives.
				if (m_line[i].Text.Length != ix_overlayWidth)
				{
					// clip or pad the string to ix_overlayWidth
					if (m_line[i].Text.Length > ix_overlayWidth)
						m_line[i].Text = m_line[i].Text.Substring(0, ix_overlayWidth);
					else
						m_line[i].Text = m_line[i].Text + new string(' ', ix_overlayWidth - m_line[i].Text.Length);
				}
			}

			// wf_updateRedo runs after every key, including keys that changed nothing.
			wf_updateRedo();
		}
	}
}
