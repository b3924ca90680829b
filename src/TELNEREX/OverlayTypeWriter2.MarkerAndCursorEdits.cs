/*
 * Lets the user edit the overlay grid by dragging a selection rectangle on the select panel,
 * turning a selected cursor region into a region marker, dispatching function-key codes, and
 * shifting overlay items around the cursor. Each item's position is kept twice and both must stay
 * in step: as a grid cell in m_overlay and as the pixel location of its on-screen control, linked
 * by ix_ScaleX and ix_ScaleY. cf_editAtCursor applies one edit to each kind of item in turn: the
 * fixed label, date/time, second date/time, event and comment items, then the serial fields, then
 * the static labels. For each item it changes the model cell first and then moves the control by
 * one scale step. Vertical edits hide items that leave the edited range, and for fields and static
 * labels they clear the current page's layer bit rather than deleting the item.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;

using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using IronPython.Hosting;


namespace TELNEREX
{
    public partial class OverlayTypeWriter2 : Form
    {
        /// <summary>
        /// Drags the selection rectangle in whole grid steps while ib_selectRect_RegionMouseDown is
        /// set, so the rectangle always sits on cell boundaries relative to its current location.
        /// </summary>
        private void selectPanel_MouseMove(object sender, MouseEventArgs e)
        {
            int mousex;
            int mousey;

            // The flag selects dragging; when it is clear the pointer position is only converted
            // to grid cells relative to ix_offsetX and ix_offsetY.
            if (ib_selectRect_RegionMouseDown)
            {
                // Pointer travel since the stored press point, converted to whole cells by
                // truncating the division. Example: with ix_ScaleX at 8 and the pointer 19 pixels
                // right of ii_selectRect_MouseCursorX, the result is 2 cells; a travel of -7
                // pixels gives 0, so small jitter does not move the rectangle.
                int lx_deltaX = (int)((e.X -  ii_selectRect_MouseCursorX) / ix_ScaleX);
                int lx_deltaY = (int)((e.Y -  ii_selectRect_MouseCursorY) / ix_ScaleY);

                // Converts the cell delta back to pixels so the rectangle moves by whole cells; in
                // the example 2 cells become 16 pixels, added to the rectangle's current location.
                int lx_x = (int)( lx_deltaX * ix_ScaleX) + ix_selectRect.Location.X;
                int lx_y = (int)( lx_deltaY * ix_ScaleY) + ix_selectRect.Location.Y;
                // Nothing is redrawn until the pointer has crossed at least one whole cell on
                // either axis.
                if (Math.Abs(lx_deltaX) > 0 || Math.Abs(lx_deltaY) > 0)
                {
                    // A move that would put the top-left corner at a negative pixel coordinate on
                    // either axis is ignored completely rather than clamped, so the rectangle
                    // stops at the left and top edges.
                    if (lx_x >= 0 && lx_y >= 0)
                    {
                        // Shows the new pixel position and both cell deltas in the status text
                        // box.
                        sle_info.Text = "SP-MV X=" + lx_x.ToString() + " Y=" + lx_y.ToString() + " DELTA-X=" + lx_deltaX.ToString() + " DELTA-Y=" + lx_deltaY.ToString();

                        Point loc_new = new Point(lx_x, lx_y);
                        if (ix_selectRect != null)
                        {
                            // The location is set before DrawRect so the outline is drawn at the
                            // new place; BringToFront then puts the rectangle on top of its
                            // sibling controls.
                            ix_selectRect.Location = loc_new; 
                            ix_selectRect.DrawRect(2, false);
                            ix_selectRect.BringToFront();
                        }
                    }
                }
            }
            else
            {
                mousex = (int)((e.X - ix_offsetX) / ix_ScaleX);
                mousey = (int)((e.Y - ix_offsetY) / ix_ScaleY);
            }
        }

        /// <summary>
        /// Turns the current cursor selection into a region marker and stores it as the static
        /// label in slot C_OP_TEXT_REDO, anchored at the selection's start cell.
        /// </summary>
        private void tsmi_selectRegion_marker_Click(object sender, EventArgs e)
        {
            // The size in cells runs from start to end. A height under 2 is raised to 2 and a
            // width under 4 is raised to 4, so a single-cell or reversed selection still gives a
            // visible marker. Example: start (10,3) and end (30,4) give width 20 and height 1,
            // which is raised to 2.
            int lx_height = ii_cursorY_selectEnd - ii_cursorY_selectStart;
            if (lx_height < 2)
                lx_height = 2;

            int lx_width = ii_cursorX_selectEnd - ii_cursorX_selectStart;
            if (lx_width < 4)
                lx_width = 4;

            string ls_marker = "rgn://" + lx_width.ToString() + "," + lx_height.ToString() + ",2,0";
            // The marker is placed at the start cell only, so the end cell is kept solely in the
            // saved-operation fields set below.
            m_overlay.setStaticLabelInfo(C_OP_TEXT_REDO, ls_marker, ii_cursorX_selectStart, ii_cursorY_selectStart);
            // Records operation code 6 with both corners and the marker text in the ii_saved* and
            // is_savedString fields; this method only writes them.
            ii_saveStringOperation   = 6;
            ii_savedStringX = ii_cursorX_selectStart;
            ii_savedStringY = ii_cursorY_selectStart;
            ii_savedStringTargetX = ii_cursorX_selectEnd;
            ii_savedStringTargetY = ii_cursorY_selectEnd;
            is_savedString = ls_marker;
            // Disposes the dragged selection rectangle and clears the reference once the marker
            // has replaced it.
            if(  ix_selectRect != null )
            {
                ix_selectRect.Dispose();
                ix_selectRect = null;
            }
            // The refresh runs last, after the marker has been stored in slot C_OP_TEXT_REDO, so
            // the rebuilt labels include it.
            OverlayRefreshStaticLabels(true, C_OP_TEXT_REDO);
        }



        /// <summary>
        /// Maps a key code to an action. 112 reruns cf_setup(false), 113 sends an undo key press,
        /// and 115 through 119 select pages 0 through 4 with the flag true. 114 and 120 through 123
        /// do nothing, and neither does any code outside 112 to 123.
        /// </summary>
        private void cf_functionKeyPress(int functionKeyCode)
        {
            switch (functionKeyCode)
            {
                case 112:
                    cf_setup(false);
                break;
                case 113:
                    // The undo code is passed both as its number and as the one-character string
                    // made from that number.
                    cf_backgroundKeyPress(C_OP_TEXT_UNDO, Convert.ToChar(C_OP_TEXT_UNDO).ToString());
                break;
                case 114:
                break;
                case 115:
                    cf_selectPage(0, true);
                    break;
                case 116:
                    cf_selectPage(1, true);
                    break;
                case 117:
                    cf_selectPage(2, true);
                    break;
                case 118:
                    cf_selectPage(3, true);
                    break;
                case 119:
                    cf_selectPage(4, true);
                    break;
                case 120:
                break;
                case 121:
                break;
                case 122:
                    break;
                case 123:
                break;
            }
        }

        /// <summary>
        /// Shifts every overlay item affected by a cursor edit by one cell. aEditMode -1 and 1 act
        /// horizontally on the cursor row only. -2 and 2 act vertically on the cursor row and every
        /// row below it. Any other value changes nothing.
        /// </summary>
        private void cf_editAtCursor(int aEditMode, int  ii_cursorX, int ii_cursorY)
        {
            //--------------------------------------------------
            // Label
            //--------------------------------------------------
            Point p;
            // Within each case the item checks are independent, so all items that meet the test
            // move in the same call, even several on one row.
            switch (aEditMode)
            {
                // The left shift works like deleting a character at the cursor: only items on the
                // cursor row that start strictly right of the cursor column move one cell left.
                // Because the test is X greater than the cursor X, an item exactly at the cursor
                // stays put and none is pushed past it. Example: with the cursor at column 5, a
                // label at 9 goes to 8 and a label at 5 stays.
                case -1: //  move left
                    if (m_overlay.labelY == ii_cursorY)
                    {
                        // The label, both date/time items, the event and the comment each repeat
                        // this same row test, column test and one-cell shift.
                        if (m_overlay.labelX > ii_cursorX)
                        {
                            p = new Point();
                            m_overlay.labelX--;

                            // The control moves left by one cell width, truncated to whole pixels,
                            // to match the single-cell change in the model.
                            p.X = st_label.Location.X - (int)ix_ScaleX;
                            p.Y = st_label.Location.Y;
                            st_label.Location = p;
                        }
                    }
                    //--------------------------------------------------
                    // Datum
                    //--------------------------------------------------
                    if (m_overlay.datetimeY == ii_cursorY)
                    {
                        if (m_overlay.datetimeX > ii_cursorX)
                        {
                            p = new Point();
                            m_overlay.datetimeX--;

                            p.X = st_time.Location.X - (int)ix_ScaleX;
                            p.Y = st_time.Location.Y;
                            st_time.Location = p;
                        }
                    }
                    //--------------------------------------------------
                    // Datum 2
                    //--------------------------------------------------
                    if (m_overlay.datetime2Y == ii_cursorY)
                    {
                        if (m_overlay.datetime2X > ii_cursorX)
                        {
                            p = new Point();
                            m_overlay.datetime2X--;

                            p.X = st_time2.Location.X - (int)ix_ScaleX;
                            p.Y = st_time2.Location.Y;
                            st_time2.Location = p;
                        }
                    }

                    //--------------------------------------------------
                    // Event
                    //--------------------------------------------------
                    if (m_overlay.eventY == ii_cursorY)
                    {
                        if (m_overlay.eventX > ii_cursorX)
                        {
                            p = new Point();
                            m_overlay.eventX--;

                            p.X = st_event.Location.X - (int)ix_ScaleX;
                            p.Y = st_event.Location.Y;
                            st_event.Location = p;
                        }
                    }


                    //--------------------------------------------------
                    // Kommentar
                    //--------------------------------------------------
                    if (m_overlay.commentY == ii_cursorY)
                    {
                        if (m_overlay.commentX > ii_cursorX)
                        {
                            p = new Point();
                            m_overlay.commentX--;

                            p.X = st_comment.Location.X - (int)ix_ScaleX;
                            p.Y = st_comment.Location.Y;;
                            st_comment.Location = p;
                        }
                    }


                    //--------------------------------------------------
                    // Fields
                    //--------------------------------------------------
                    for (int i = 0; i < C_OP_TEXT_UNDO; i++)
                    {
                        // Serial fields are checked for indices below C_OP_TEXT_UNDO. A null slot
                        // has no control, so it is skipped and its model coordinates are never
                        // read.
                        if (ix_fields[i] != null)
                        {
                            if (m_overlay.serialField_GetY(i) == ii_cursorY)
                            {
                                if (m_overlay.serialField_GetX(i) > ii_cursorX)
                                {
                                    p = new Point();
                                    // The field's X is read and written back through the
                                    // serialField accessors instead of being changed in place.
                                    m_overlay.serialField_SetX(i, m_overlay.serialField_GetX(i) - 1);

                                    p.X = ix_fields[i].Location.X - (int)ix_ScaleX;
                                    p.Y = ix_fields[i].Location.Y;
                                    ix_fields[i].Location = p;
                                }
                            }
                        }
                    }

                    //--------------------------------------------------
                    // static labels
                    //--------------------------------------------------
                    for (int i = 0; i < C_OP_TEXT_REDO; i++)
                    {

                        // Static labels are checked for indices below C_OP_TEXT_REDO, and null
                        // slots are skipped.
                        if (ix_staticLabels[i] != null)
                        {
                            if (m_overlay.staticField_GetY(i) == ii_cursorY)
                            {
                                if (m_overlay.staticField_GetX(i) > ii_cursorX)
                                {
                                    p = new Point();
                                    m_overlay.staticField_SetX(i, m_overlay.staticField_GetX(i) - 1);

                                    p.X = ix_staticLabels[i].Location.X - (int)ix_ScaleX;
                                    p.Y = ix_staticLabels[i].Location.Y;
                                    ix_staticLabels[i].Location = p;

                                    // Some slots carry a companion along. Slot C_OP_STATIC_MOVE
                                    // moves ix_staticLogo10 and slot C_OP_FIELD_MOVE moves
                                    // ix_staticLogo11 to the label's new pixel point, if those
                                    // logos exist. Slot C_OP_TEXT_UNDO instead re-adds its text at
                                    // the new point through x_OverlayRefreshStaticLabels_add and
                                    // invalidates the form and its children. That branch is
                                    // reached only if C_OP_TEXT_UNDO is below the loop bound
                                    // C_OP_TEXT_REDO.
                                    if (i == C_OP_STATIC_MOVE)
                                    {
                                        if (ix_staticLogo10 != null)
                                            ix_staticLogo10.Location = p;
                                    }
                                    else if (i == C_OP_FIELD_MOVE)
                                    {
                                        if (ix_staticLogo11 != null)
                                            ix_staticLogo11.Location = p;
                                    }
                                    else if (i == C_OP_TEXT_UNDO)
                                    {
                                        x_OverlayRefreshStaticLabels_add(0, 0, ix_staticLabels[i].Text, p);
                                        this.Invalidate(true);
                                    }
                                }
                            }
                        }
                    }

                // The left shift never changes rows, visibility or layer masks.
                break;
                // The right shift works like inserting a character: items on the cursor row at or
                // right of the cursor column move one cell right, so unlike the left shift the
                // cursor column itself is included. An item moves only while X + 2 is below
                // ix_overlayWidth. With a width of 40, an item at 37 goes to 38 and an item at 38
                // stays, so the furthest column reached is the width minus 2.
                case 1: //  move right
                    if (m_overlay.labelY == ii_cursorY)
                    {
                        if (m_overlay.labelX >= ii_cursorX)
                        {
                            // The edge bound is checked for each item on its own, so an item near
                            // the right edge is held back while items to its left still move.
                            if ((m_overlay.labelX + 2) < this.ix_overlayWidth)
                            {
                                p = new Point();
                                m_overlay.labelX++;

                                // The control moves right by one cell width in whole pixels,
                                // matching the model increment.
                                p.X = st_label.Location.X + (int)ix_ScaleX;
                                p.Y = st_label.Location.Y;
                                st_label.Location = p;
                            }
                        }
                    }
                    //--------------------------------------------------
                    // Datum
                    //--------------------------------------------------
                    if (m_overlay.datetimeY == ii_cursorY)
                    {
                        if (m_overlay.datetimeX >= ii_cursorX)
                        {
                            if ((m_overlay.datetimeX + 2) < this.ix_overlayWidth)
                            {
                                p = new Point();
                                m_overlay.datetimeX++;

                                p.X = st_time.Location.X + (int)ix_ScaleX;
                                p.Y = st_time.Location.Y;
                                st_time.Location = p;
                            }
                        }
                    }

                    //--------------------------------------------------
                    // Datum 2
                    //--------------------------------------------------
                    if (m_overlay.datetime2Y == ii_cursorY)
                    {
                        if (m_overlay.datetime2X >= ii_cursorX)
                        {
                            if ((m_overlay.datetime2X + 2) < this.ix_overlayWidth)
                            {
                                p = new Point();
                                m_overlay.datetime2X++;

                                p.X = st_time2.Location.X + (int)ix_ScaleX;
                                p.Y = st_time2.Location.Y;
                                st_time2.Location = p;
                            }
                        }
                    }

                    //--------------------------------------------------
                    // Event
                    //--------------------------------------------------
                    if (m_overlay.eventY == ii_cursorY)
                    {
                        if (m_overlay.eventX >= ii_cursorX)
                        {
                            if ((m_overlay.eventX + 2) < this.ix_overlayWidth)
                            {
                                p = new Point();
                                m_overlay.eventX++;

                                p.X = st_event.Location.X + (int)ix_ScaleX;
                                p.Y = st_event.Location.Y;
                                st_event.Location = p;
                            }
                        }
                    }


                    //--------------------------------------------------
                    // Kommentar
                    //--------------------------------------------------
                    if (m_overlay.commentY == ii_cursorY)
                    {
                        if (m_overlay.commentX >= ii_cursorX)
                        {
                            if ((m_overlay.commentX + 2) < this.ix_overlayWidth)
                            {
                                p = new Point();
                                m_overlay.commentX++;

                                p.X = st_comment.Location.X + (int)ix_ScaleX;
                                p.Y = st_comment.Location.Y;
                                st_comment.Location = p;
                            }
                        }
                    }


                    //--------------------------------------------------
                    // Fields
                    //--------------------------------------------------
                    for (int i = 0; i < C_OP_TEXT_UNDO; i++)
                    {
                        // Fields use the same edge bound as the fixed items, applied through the
                        // serialField accessors.
                        if (ix_fields[i] != null)
                        {
                            if (m_overlay.serialField_GetY(i) == ii_cursorY)
                            {
                                if (m_overlay.serialField_GetX(i) >= ii_cursorX)
                                {
                                    if ((m_overlay.serialField_GetX(i) + 2) < this.ix_overlayWidth)
                                    {
                                        p = new Point();
                                        m_overlay.serialField_SetX(i, m_overlay.serialField_GetX(i) + 1);

                                        p.X = ix_fields[i].Location.X + (int)ix_ScaleX;
                                        p.Y = ix_fields[i].Location.Y;
                                        ix_fields[i].Location = p;
                                    }
                                }
                            }
                        }
                    }

                    //--------------------------------------------------
                    // static labels
                    //--------------------------------------------------
                    for (int i = 0; i < C_OP_TEXT_REDO; i++)
                    {
                        if (ix_staticLabels[i] != null)
                        {
                            if (m_overlay.staticField_GetY(i) == ii_cursorY)
                            {
                                if (m_overlay.staticField_GetX(i) >= ii_cursorX)
                                {
                                    // Static labels use the same right-edge bound, then the same
                                    // companion handling as in the left shift.
                                    if ((m_overlay.staticField_GetX(i) + 2) < this.ix_overlayWidth)
                                    {
                                        p = new Point();
                                        m_overlay.staticField_SetX(i, m_overlay.staticField_GetX(i) + 1);

                                        p.X = ix_staticLabels[i].Location.X + (int)ix_ScaleX;
                                        p.Y = ix_staticLabels[i].Location.Y;
                                        ix_staticLabels[i].Location = p;

                                        if (i == C_OP_STATIC_MOVE)
                                        {
                                            if (ix_staticLogo10 != null)
                                                ix_staticLogo10.Location = p;
                                        }
                                        else if (i == C_OP_FIELD_MOVE)
                                        {
                                            if (ix_staticLogo11 != null)
                                                ix_staticLogo11.Location = p;
                                        }
                                        else if (i == C_OP_TEXT_UNDO)
                                        {
                                            x_OverlayRefreshStaticLabels_add(0, 0, ix_staticLabels[i].Text, p);
                                            this.Invalidate(true);
                                        }
                                    }
                                }
                            }
                        }
                    }


                break;
                // The upward shift works like deleting the cursor row. Items on that row are
                // hidden, items below it move up one row, and rows above the cursor are untouched.
                // Hidden items keep their Y value. Example: with the cursor on row 4, a comment on
                // row 4 is disabled and an event on row 7 moves to row 6.
                case -2: //  move up

                    if (m_overlay.labelY >= ii_cursorY)
                    {
                        // For the fixed items, hiding clears the model's enable flag and the
                        // control's visibility together, so the two stay consistent.
                        if (m_overlay.labelY == ii_cursorY)
                        {
                            m_overlay.labelEnable = false;
                            st_label.Visible = false;
                        }
                        else
                        {
                            p = new Point();
                            m_overlay.labelY--;

                            p.X = st_label.Location.X;
                            // The control moves up by one row height, truncated to whole pixels.
                            p.Y = st_label.Location.Y - (int)ix_ScaleY;
                            st_label.Location = p;
                        }
                    }

                    //--------------------------------------------------
                    // Zeit UP
                    //--------------------------------------------------
                    if (m_overlay.datetimeY >= ii_cursorY)
                    {
                        if (m_overlay.datetimeY == ii_cursorY)
                        {
                            m_overlay.datetimeEnable = false;
                            st_time.Visible = false;
                        }
                        else
                        {
                            p = new Point();
                            m_overlay.datetimeY--;

                            p.X = st_time.Location.X;
                            p.Y = st_time.Location.Y - (int)ix_ScaleY;
                            st_time.Location = p;
                        }
                    }

                    //--------------------------------------------------
                    // Zeit Up 2
                    //--------------------------------------------------
                    if (m_overlay.datetime2Y >= ii_cursorY)
                    {
                        if (m_overlay.datetime2Y == ii_cursorY)
                        {
                            m_overlay.datetime2Enable = false;
                            st_time2.Visible = false;
                        }
                        else
                        {
                            p = new Point();
                            m_overlay.datetime2Y--;

                            p.X = st_time2.Location.X;
                            p.Y = st_time2.Location.Y - (int)ix_ScaleY;
                            st_time2.Location = p;
                        }
                    }

                    //--------------------------------------------------
                    // EVENT
                    //--------------------------------------------------
                    if (m_overlay.eventY >= ii_cursorY)
                    {
                        if (m_overlay.eventY == ii_cursorY)
                        {
                            m_overlay.eventEnable = false;
                            st_event.Visible = false;
                        }
                        else
                        {
                            p = new Point();
                            m_overlay.eventY--;

                            p.X = st_event.Location.X;
                            p.Y = st_event.Location.Y - (int)ix_ScaleY;
                            st_event.Location = p;
                        }
                    }

                    //--------------------------------------------------
                    // Kommentar
                    //--------------------------------------------------
                    if (m_overlay.commentY >= ii_cursorY)
                    {
                        if (m_overlay.commentY == ii_cursorY)
                        {
                            m_overlay.commentEnable = false;
                            st_comment.Visible = false;
                        }
                        else
                        {
                            p = new Point();
                            m_overlay.commentY--;

                            p.X = st_comment.Location.X;
                            p.Y = st_comment.Location.Y - (int)ix_ScaleY;
                            st_comment.Location = p;
                        }
                    }

                    //--------------------------------------------------
                    // Felder
                    //--------------------------------------------------
                    for (int i = 0; i < C_OP_TEXT_UNDO; i++)
                    {
                        if (ix_fields[i] != null)
                        {
                            // Fields on or below the cursor row are handled: those on the row are
                            // taken off the current page and the rest move up.
                            if (m_overlay.serialField_GetY(i) >= ii_cursorY)
                            {
                                if (m_overlay.serialField_GetY(i) == ii_cursorY)
                                {
                                    // Removal clears only the current page's bit from the field's
                                    // layer mask, so the field stays on other pages. Example:
                                    // layer 0b0111 with page bit 0b0010 becomes 0b0101.
                                    // updateFieldMenu and OverlayRefreshFields run once for each
                                    // removed field, inside the loop.
                                    int ii_page = getLayerFromPage;
                                    m_overlay.serialField_SetLayer(i, m_overlay.serialField_GetLayer(i) & ~ii_page);
                                    ix_fields[i].Visible = false;
                                    updateFieldMenu(ii_page, false);

                                    OverlayRefreshFields();
                                }
                                else
                                {
                                    p = new Point();
                                    m_overlay.serialField_SetY(i, m_overlay.serialField_GetY(i) - 1);
                                    p.X = ix_fields[i].Location.X;
                                    p.Y = ix_fields[i].Location.Y - (int)ix_ScaleY;
                                    ix_fields[i].Location = p;
                                }
                            }
                        }
                    }

                    //--------------------------------------------------
                    // static labels
                    //--------------------------------------------------
                    for (int i = 0; i < C_OP_TEXT_REDO; i++)
                    {
                        if (ix_staticLabels[i] != null)
                        {
                            if (m_overlay.staticField_GetY(i) >= ii_cursorY)
                            {
                                // Static labels on the cursor row lose the current page's layer
                                // bit and are hidden together with any companion logo. Slot
                                // C_OP_TEXT_UNDO is removed through
                                // x_OverlayRefreshStaticLabels_remove, and then the form is
                                // repainted.
                                if (m_overlay.staticField_GetY(i) == ii_cursorY)
                                {
                                    int ii_Layer = getLayerFromPage;
                                    m_overlay.staticField_SetLayer(i, m_overlay.staticField_GetLayer(i) & ~ii_Layer);
                                    ix_staticLabels[i].Visible = false;

                                    if (i == C_OP_STATIC_MOVE)
                                    {
                                        if (ix_staticLogo10 != null)
                                            ix_staticLogo10.Visible = false;
                                    }
                                    else if (i == C_OP_FIELD_MOVE)
                                    {
                                        if (ix_staticLogo11 != null)
                                            ix_staticLogo11.Visible = false;
                                    }
                                    else if (i == C_OP_TEXT_UNDO)
                                    {
                                        x_OverlayRefreshStaticLabels_remove();
                                        this.Invalidate(true);
                                    }

                                }
                                else
                                {
                                    // Static labels below the cursor move up one row, and
                                    // companions follow to the same pixel point as in the
                                    // horizontal cases.
                                    p = new Point();
                                    m_overlay.staticField_SetY(i, m_overlay.staticField_GetY(i) - 1);
                                    p.X = ix_staticLabels[i].Location.X;
                                    p.Y = ix_staticLabels[i].Location.Y - (int)ix_ScaleY;
                                    ix_staticLabels[i].Location = p;


                                    if (i == C_OP_STATIC_MOVE)
                                    {
                                        if (ix_staticLogo10 != null)
                                            ix_staticLogo10.Location = p;
                                    }
                                    else if (i == C_OP_FIELD_MOVE)
                                    {
                                        if (ix_staticLogo11 != null)
                                            ix_staticLogo11.Location = p;
                                    }
                                    else if (i == C_OP_TEXT_UNDO)
                                    {
                                        x_OverlayRefreshStaticLabels_add(0, 0, ix_staticLabels[i].Text, p);
                                        this.Invalidate(true);
                                    }
                                }
                            }
                        }
                    }


                    break;

                
                // The downward shift works like inserting a row at the cursor: every item at or
                // below the cursor row moves down one row. An item already on the last row, where
                // Y + 1 equals ix_overlayHeight, is hidden instead of being pushed out, and keeps
                // its Y. Example: with a height of 25, an item on row 23 goes to 24 and an item on
                // row 24 is hidden.
                case 2: //  move down

                    if (m_overlay.labelY >= ii_cursorY)
                    {
                        // Only the exact last row is tested, so the item hidden is the one that
                        // would fall off the bottom, not the one on the cursor row.
                        if (m_overlay.labelY + 1 == ix_overlayHeight)
                        {
                            m_overlay.labelEnable = false;
                            st_label.Visible = false;
                        }
                        else
                        {
                            p = new Point();
                            m_overlay.labelY++;

                            p.X = st_label.Location.X;
                            // The control moves down by one row height in whole pixels, matching
                            // the model increment.
                            p.Y = st_label.Location.Y + (int)ix_ScaleY;
                            st_label.Location = p;
                        }
                    }

                    //--------------------------------------------------
                    // Datum
                    //--------------------------------------------------
                    if (m_overlay.datetimeY >= ii_cursorY)
                    {
                        if (m_overlay.datetimeY + 1 == ix_overlayHeight)
                        {
                            m_overlay.datetimeEnable = false;
                            st_time.Visible = false;
                        }
                        else
                        {
                            p = new Point();
                            m_overlay.datetimeY++;

                            p.X = st_time.Location.X;
                            p.Y = st_time.Location.Y + (int)ix_ScaleY;
                            st_time.Location = p;
                        }
                    }

                    //--------------------------------------------------
                    // Datum 2
                    //--------------------------------------------------
                    if (m_overlay.datetime2Y >= ii_cursorY)
                    {
                        if (m_overlay.datetime2Y + 1 == ix_overlayHeight)
                        {
                            m_overlay.datetime2Enable = false;
                            st_time2.Visible = false;
                        }
                        else
                        {
                            p = new Point();
                            m_overlay.datetime2Y++;

                            p.X = st_time2.Location.X;
                            p.Y = st_time2.Location.Y + (int)ix_ScaleY;
                            st_time2.Location = p;
                        }
                    }

                    //--------------------------------------------------
                    // Event
                    //--------------------------------------------------
                    if (m_overlay.eventY >= ii_cursorY)
                    {
                        if (m_overlay.eventY + 1 == ix_overlayHeight)
                        {
                            m_overlay.eventEnable = false;
                            st_event.Visible = false;
                        }
                        else
                        {
                            p = new Point();
                            m_overlay.eventY++;

                            p.X = st_event.Location.X;
                            p.Y = st_event.Location.Y + (int)ix_ScaleY;
                            st_event.Location = p;
                        }
                    }

                    //--------------------------------------------------
                    // Kommentar
                    //--------------------------------------------------
                    if (m_overlay.commentY >= ii_cursorY)
                    {
                        if (m_overlay.commentY + 1 == ix_overlayHeight)
                        {
                            m_overlay.commentEnable = false;
                            st_comment.Visible = false;
                        }
                        else
                        {
                            p = new Point();
                            m_overlay.commentY++;

                            p.X = st_comment.Location.X;
                            p.Y = st_comment.Location.Y + (int)ix_ScaleY;
                            st_comment.Location = p;
                        }
                    }

                    //--------------------------------------------------
                    // Felder
                    //--------------------------------------------------
                    for (int i = 0; i < C_OP_TEXT_UNDO; i++)
                    {
                        if (ix_fields[i] != null)
                        {
                            // Fields follow the same rule. A field on the last row loses the
                            // current page's layer bit as in the upward case, with the menu update
                            // and field refresh run for each removed field.
                            if (m_overlay.serialField_GetY(i) >= ii_cursorY)
                            {
                                if (m_overlay.serialField_GetY(i) + 1 == ix_overlayHeight)
                                {
                                    int ii_page = getLayerFromPage;
                                    m_overlay.serialField_SetLayer(i, m_overlay.serialField_GetLayer(i) & ~ii_page);
                                    ix_fields[i].Visible = false;
                                    updateFieldMenu(ii_page, false);

                                    OverlayRefreshFields();
                                }
                                else
                                {
                                    p = new Point();
                                    m_overlay.serialField_SetY(i, m_overlay.serialField_GetY(i) + 1);
                                    p.X = ix_fields[i].Location.X;
                                    p.Y = ix_fields[i].Location.Y + (int)ix_ScaleY;
                                    ix_fields[i].Location = p;
                                }
                            }
                        }
                    }

                    //--------------------------------------------------
                    // static labels
                    //--------------------------------------------------
                    for (int i = 0; i < C_OP_TEXT_REDO; i++)
                    {
                        if (ix_staticLabels[i] != null)
                        {
                            if (m_overlay.staticField_GetY(i) >= ii_cursorY)
                            {
                                // Static labels on the last row are taken off the current page and
                                // hidden together with any companion logo, and slot C_OP_TEXT_UNDO
                                // is removed from the refreshed static set.
                                if (m_overlay.staticField_GetY(i) + 1 == ix_overlayHeight)
                                {
                                    int ii_Layer = getLayerFromPage;
                                    m_overlay.staticField_SetLayer(i, m_overlay.staticField_GetLayer(i) & ~ii_Layer);
                                    ix_staticLabels[i].Visible = false;

                                    if (i == C_OP_STATIC_MOVE)
                                    {
                                        if (ix_staticLogo10 != null)
                                        {
                                            ix_staticLogo10.Visible = false;
                                        }
                                    }
                                    else if (i == C_OP_FIELD_MOVE)
                                    {
                                        if (ix_staticLogo11 != null)
                                        {
                                            ix_staticLogo11.Visible = false;
                                        }
                                    }
                                    else if (i == C_OP_TEXT_UNDO)
                                    {
                                        x_OverlayRefreshStaticLabels_remove();
                                        this.Invalidate(true);
                                    }
                                }
                                else
                                {
                                    // The remaining static labels move down one row height, and
                                    // logos and the C_OP_TEXT_UNDO text follow to the new point.
                                    p = new Point();
                                    m_overlay.staticField_SetY(i, m_overlay.staticField_GetY(i) + 1);
                                    p.X = ix_staticLabels[i].Location.X;
                                    p.Y = ix_staticLabels[i].Location.Y + (int)ix_ScaleY;
                                    ix_staticLabels[i].Location = p;

                                    if (i == C_OP_STATIC_MOVE)
                                    {
                                        if (ix_staticLogo10 != null)
                                        {
                                            ix_staticLogo10.Location = p;
                                        }
                                    }
                                    else if (i == C_OP_FIELD_MOVE)
                                    {
                                        if (ix_staticLogo11 != null)
                                        {
                                            ix_staticLogo11.Location = p;
                                        }
                                    }
                                    else if (i == C_OP_TEXT_UNDO)
                                    {
                                        x_OverlayRefreshStaticLabels_add(0, 0, ix_staticLabels[i].Text, p);
                                        this.Invalidate(true);
                                    }
                                }
                            }
                        }
                    }

                break;
            }
        }
    }

}
