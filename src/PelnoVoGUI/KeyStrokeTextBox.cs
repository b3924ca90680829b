using System;
using System.Windows.Forms;

namespace PelnoVoGUI
{
    public delegate bool KeyStrokeHandler(object sender, Keys keyData);

    /// <summary>
    /// A text box that hands every key (with its modifiers, Tab included) to KeyStroke before the
    /// control handles it; a true answer swallows the key. Tab is not made an input key, so when
    /// it is not swallowed it still moves the focus like any dialog key.
    /// </summary>
    public class KeyStrokeTextBox : TextBox
    {
        public event KeyStrokeHandler KeyStroke;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (KeyStroke != null && KeyStroke(this, keyData))
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
