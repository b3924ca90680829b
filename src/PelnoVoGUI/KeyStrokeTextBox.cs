using System;
using System.Windows.Forms;

namespace PelnoVoGUI
{
    public delegate bool KeyStrokeHandler(object sender, Keys keyData);

    /// <summary>
    /// A text box that hands every key (with its modifiers) to KeyStroke before the control
    /// handles it; a true answer swallows the key. Tab stays a dialog key.
    /// </summary>
    public class KeyStrokeTextBox : TextBox
    {
        public event KeyStrokeHandler KeyStroke;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData & Keys.KeyCode) != Keys.Tab && KeyStroke != null && KeyStroke(this, keyData))
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
