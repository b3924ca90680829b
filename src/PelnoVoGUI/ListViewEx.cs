using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelnoVoGUI
{
    public delegate void SubItemEventHandler(object sender, SubItemEventArgs e);
    public delegate void SubItemEndEditingEventHandler(object sender, SubItemEndEditingEventArgs e);

    public class SubItemEventArgs : EventArgs
    {
        public ListViewItem Item;
        public int SubItem;
    }

    public class SubItemEndEditingEventArgs : SubItemEventArgs
    {
        public string DisplayText;
        public bool Cancel;
    }

    /// <summary>
    /// A details ListView whose cells can be edited in place. A click (or a double click when
    /// DoubleClickActivation is set) on a cell raises SubItemClicked; the owner then calls
    /// StartEditing with the control to show over that cell. Enter or leaving the editor commits,
    /// Esc cancels; SubItemEndEditing can change the text or cancel before it is written.
    /// </summary>
    public class ListViewEx : ListView
    {
        public event SubItemEventHandler SubItemClicked;
        public event SubItemEndEditingEventHandler SubItemEndEditing;

        private bool ib_doubleClickActivation = false;
        private Control ic_editor = null;
        private ListViewItem ix_editItem = null;
        private int ii_editSubItem = -1;

        public bool DoubleClickActivation
        {
            get { return ib_doubleClickActivation; }
            set { ib_doubleClickActivation = value; }
        }

        /// <summary>
        /// Returns the column under x (list client coordinates), or -1.
        /// </summary>
        private int subItemAt(ListViewItem item, int x)
        {
            Rectangle r = item.GetBounds(ItemBoundsPortion.Entire);
            int left = r.Left;
            for (int i = 0; i < Columns.Count; i++)
            {
                if (x >= left && x < left + Columns[i].Width) return i;
                left += Columns[i].Width;
            }
            return -1;
        }

        private void cellClicked()
        {
            Point pt = PointToClient(Control.MousePosition);
            ListViewHitTestInfo hti = HitTest(pt);
            if (hti.Item == null) return;
            int subItem = -1;
            if (hti.SubItem != null) subItem = hti.Item.SubItems.IndexOf(hti.SubItem);
            if (subItem < 0) subItem = subItemAt(hti.Item, pt.X);
            if (subItem < 0) return;
            if (SubItemClicked != null)
            {
                SubItemEventArgs e = new SubItemEventArgs();
                e.Item = hti.Item;
                e.SubItem = subItem;
                SubItemClicked(this, e);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            EndEditing(true);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!ib_doubleClickActivation && e.Button == MouseButtons.Left) cellClicked();
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (ib_doubleClickActivation) cellClicked();
        }

        protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e)
        {
            EndEditing(true);
            base.OnColumnWidthChanging(e);
        }

        /// <summary>
        /// Shows editor over the cell (item, subItem) with the cell's text, and focuses it. The
        /// editor must share the list's parent (or any parent: the cell is mapped through screen
        /// coordinates).
        /// </summary>
        public void StartEditing(Control editor, ListViewItem item, int subItem)
        {
            if (editor == null || item == null || subItem < 0 || subItem >= Columns.Count) return;
            EndEditing(true);
            EnsureVisible(item.Index);

            // The cell, in list client coordinates, clipped to the visible area.
            Rectangle r = item.GetBounds(ItemBoundsPortion.Entire);
            int left = r.Left;
            for (int i = 0; i < subItem; i++) left += Columns[i].Width;
            Rectangle cell = new Rectangle(left, r.Top, Columns[subItem].Width, r.Height);
            Rectangle client = ClientRectangle;
            if (cell.Left < client.Left) { cell.Width -= client.Left - cell.Left; cell.X = client.Left; }
            if (cell.Right > client.Right) cell.Width = client.Right - cell.Left;
            if (cell.Width <= 0) return;

            string s_text = (subItem < item.SubItems.Count) ? item.SubItems[subItem].Text : "";

            // The value is set before the editor is registered, so change events it raises (a
            // combo box commits on SelectedIndexChanged) do not end this edit at once.
            if (editor is NumericUpDown)
            {
                NumericUpDown nud = (NumericUpDown)editor;
                decimal d;
                if (!decimal.TryParse(s_text, out d)) d = nud.Minimum;
                nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, d));
            }
            else if (editor is ComboBox)
            {
                ComboBox cb = (ComboBox)editor;
                int idx = cb.FindStringExact(s_text);
                if (idx >= 0) cb.SelectedIndex = idx;
                else if (cb.DropDownStyle != ComboBoxStyle.DropDownList) cb.Text = s_text;
            }
            else if (editor is DateTimePicker)
            {
                DateTime dt;
                if (DateTime.TryParse(s_text, out dt)) ((DateTimePicker)editor).Value = dt;
            }
            else
                editor.Text = s_text;

            Point p = PointToScreen(cell.Location);
            if (editor.Parent != null) p = editor.Parent.PointToClient(p);
            editor.Bounds = new Rectangle(p.X, p.Y, cell.Width, editor is TextBox && !((TextBox)editor).Multiline ? editor.Height : cell.Height);

            ic_editor = editor;
            ix_editItem = item;
            ii_editSubItem = subItem;
            hookEditor(editor, true);

            editor.Visible = true;
            editor.BringToFront();
            editor.Focus();
            if (editor is TextBox) ((TextBox)editor).SelectAll();
        }

        /// <summary>
        /// Ends the current edit: with acceptChanges the editor's text goes (through
        /// SubItemEndEditing, which may alter or cancel it) into the cell; otherwise it is dropped.
        /// The editor is hidden either way.
        /// </summary>
        public void EndEditing(bool acceptChanges)
        {
            if (ic_editor == null) return;
            Control editor = ic_editor;
            ListViewItem item = ix_editItem;
            int subItem = ii_editSubItem;
            // Cleared first: hiding the editor moves the focus, which calls back in here.
            ic_editor = null;
            ix_editItem = null;
            ii_editSubItem = -1;
            hookEditor(editor, false);

            SubItemEndEditingEventArgs e = new SubItemEndEditingEventArgs();
            e.Item = item;
            e.SubItem = subItem;
            if (editor is NumericUpDown)
                e.DisplayText = ((NumericUpDown)editor).Value.ToString();
            else if (editor is DateTimePicker)
                e.DisplayText = ((DateTimePicker)editor).Value.ToShortDateString();
            else
                e.DisplayText = editor.Text;
            e.Cancel = !acceptChanges;
            if (SubItemEndEditing != null) SubItemEndEditing(this, e);

            if (!e.Cancel && item.ListView == this)
            {
                while (item.SubItems.Count <= subItem) item.SubItems.Add("");
                item.SubItems[subItem].Text = e.DisplayText;
            }

            bool b_hadFocus = editor.ContainsFocus;
            editor.Visible = false;
            if (b_hadFocus) Focus();
        }

        private void hookEditor(Control editor, bool attach)
        {
            if (attach)
            {
                editor.Leave += new EventHandler(editor_Leave);
                editor.KeyDown += new KeyEventHandler(editor_KeyDown);
            }
            else
            {
                editor.Leave -= new EventHandler(editor_Leave);
                editor.KeyDown -= new KeyEventHandler(editor_KeyDown);
            }
            // A NumericUpDown or DateTimePicker may take the keys in an inner control.
            foreach (Control c in editor.Controls)
            {
                if (attach) c.KeyDown += new KeyEventHandler(editor_KeyDown);
                else c.KeyDown -= new KeyEventHandler(editor_KeyDown);
            }
        }

        private void editor_Leave(object sender, EventArgs e)
        {
            EndEditing(true);
        }

        private void editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                EndEditing(true);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                EndEditing(false);
            }
        }
    }
}
