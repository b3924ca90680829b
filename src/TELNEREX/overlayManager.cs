/*
 * Gives an overlay a window kept out of the taskbar, and funnels two things into one callback: the
 * SDK messages posted to the window's handle, and the ticks of a flush timer. The constructor
 * starts the 75 ms timer at once, but ticks do nothing until setCallback supplies a callback.
 * Initialise_VTXT only stores the overlay and SDK references. Shutdown stops the timer, drops the
 * callback and closes the window, always on the UI thread.
 */
using System;
using System.Windows.Forms;

namespace TELNEREX
{
    /// <summary>
    /// Hidden window of an open overlay: the SDK posts message msgID to its handle, and its 75 ms
    /// timer drives the overlay's flush (callback lParam 0).
    /// </summary>
    public class overlayManager : Form
    {
        private int il_msgID;
        private OverlayManagerCallback icb_callback = null;
        private overlay ix_overlay = null;
        private PelnoVoVTXT ix_sdk = null;
        private Timer t_flush;

        public overlayManager(int msgID)
        {
            il_msgID = msgID;
            ShowInTaskbar = false;
            Text = "overlayManager";
            t_flush = new Timer();
            t_flush.Interval = 75;
            t_flush.Tick += new EventHandler(t_flush_Tick);
            t_flush.Start();
        }

        public void setCallback(OverlayManagerCallback callback)
        {
            icb_callback = callback;
        }

        public void Initialise_VTXT(overlay ax_overlay, ref PelnoVoVTXT ax_sdk)
        {
            ix_overlay = ax_overlay;
            ix_sdk = ax_sdk;
        }

        public void Shutdown(bool unused)
        {
            if (InvokeRequired)
            {
                // Called from another thread, Shutdown re-posts itself to the window's thread and
                // returns at once. Any exception from BeginInvoke is swallowed, so a window that
                // cannot be reached is left as it is.
                try { BeginInvoke(new Action<bool>(Shutdown), unused); } catch { }
                return;
            }
            // The timer is stopped and the callback cleared before Close, so no tick or late
            // message can reach the callback while the window is torn down.
            t_flush.Stop();
            icb_callback = null;
            Close();
        }

        private void t_flush_Tick(object sender, EventArgs e)
        {
            if (icb_callback != null) icb_callback(this, 0, 0);
        }

        protected override void WndProc(ref Message m)
        {
            // Only the registered message number reaches the callback, with lParam as the first
            // value and wParam as the second. Every message, matched or not, still goes on to
            // base.WndProc.
            if (m.Msg == il_msgID && icb_callback != null)
                icb_callback(this, (int)m.LParam, (int)m.WParam);
            base.WndProc(ref m);
        }
    }
}
