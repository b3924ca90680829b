using System;
using System.Windows.Forms;

namespace TELNEREX
{
    /// <summary>
    /// Window helpers.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Stands in for user32's AnimateWindow, which does not exist here: the control behind
        /// hWnd is shown at once and brought to the front (and focused with AW_ACTIVATE), or hidden
        /// when AW_HIDE is set. timeMs is not used. Returns false when hWnd is not a control of
        /// this program.
        /// </summary>
        public static bool AnimateWindow(IntPtr hWnd, int timeMs, int flags)
        {
            Control ctl = Control.FromHandle(hWnd);
            if (ctl == null)
                return false;

            if ((flags & (int)AW_FLAG.AW_HIDE) != 0)
            {
                ctl.Hide();
                return true;
            }
            ctl.Show();
            ctl.BringToFront();
            // activating a container puts the focus on its first control
            if ((flags & (int)AW_FLAG.AW_ACTIVATE) != 0)
            {
                if (ctl.CanSelect)
                    ctl.Select();
                else
                    ctl.SelectNextControl(null, true, true, true, false);
            }
            return true;
        }
    }
}
