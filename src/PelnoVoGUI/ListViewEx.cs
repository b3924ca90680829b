using System;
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

    // SKELETON: to be completed (issue 4)
    public class ListViewEx : ListView
    {
        public event SubItemEventHandler SubItemClicked;
        public event SubItemEndEditingEventHandler SubItemEndEditing;
        public bool DoubleClickActivation;
        public void StartEditing(Control editor, ListViewItem item, int subItem) { }
        public void EndEditing(bool acceptChanges) { }
    }
}
