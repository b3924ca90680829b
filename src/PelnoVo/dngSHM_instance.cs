/*
 * Wraps a native shared-memory overlay library so callers can place text lines and fragments onto
 * a named overlay of a given size. open attaches to the shared overlay through dngSHM_overlayOpen,
 * creating it if it does not exist yet, reads back its real width and height, and creates one
 * local frame. The edit methods change only that frame, and UpdateOverlay hands it to the overlay
 * with dngSHM_overlayFrameAdd. Every text call uses m_lineColour, which the overlayColour and
 * overlayFont setters build from a colour bit and a size field. close releases both native handles
 * and the finalizer calls it, so open must come before any edit and close may safely run more than
 * once.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Windows.Forms;
using TELNEREX;



namespace PelnoVo
{
    public class dngSHM_instance
    {
        // OVL_FONT defines the font attributes for the overlay
        public const int OVL_FONT_WHITEonBLACK = 16;
        /// <summary>
        /// The colour is the single bit 16 (white on black) or 0 (black on white). The size values
        /// 32, 64 and 96 sit in the two bits above it, so adding a colour to a size never carries
        /// into the other field.
        /// </summary>
        public const int OVL_FONT_BLACKonWHITE = 0x00;
        //
        public const int OVL_FONT_SZ_DEFAULT = 0;
        public const int OVL_FONT_SZ_W64 = (1 << 5);   // width = 64px  height = 128px
        public const int OVL_FONT_SZ_W96 = (2 << 5);  // width = 96px  height = 180px
        /// <summary>
        /// Its value 96 has both size bits set, which is why the overlayFont getter reads the size
        /// by masking with this constant.
        /// </summary>
        public const int OVL_FONT_SZ_W150 = (3 << 5);  // width = 150px  height = 300px
        //
        private bool m_bInitialised = false;
        /// <summary>
        /// Handle returned by dngSHM_overlayOpen. Zero means not attached, and both isOpen and cls
        /// test it.
        /// </summary>
        private IntPtr m_hSdk = IntPtr.Zero;
        /// <summary>
        /// Local editable frame from dngSHM_frameCreate. Every text method writes into it, and
        /// UpdateOverlay publishes it.
        /// </summary>
        private IntPtr m_frame = IntPtr.Zero;
        /// <summary>
        /// open replaces this default with its shmName argument.
        /// </summary>
        private string m_shmName = "NMCTOVL";
        /// <summary>
        /// Ring size that open passes to dngSHM_overlayOpen. Set it through overlayRingSize before
        /// open for it to have any effect.
        /// </summary>
        private int m_ringSize = 2;
        /// <summary>
        /// Width and height are only hints for creating the overlay. After a successful open they
        /// hold the dimensions the library reports.
        /// </summary>
        private int m_width = 1920;
        private int m_height = 1080;
        //
        private int m_fontColour = OVL_FONT_WHITEonBLACK;
        /// <summary>
        /// Holds 0 or a value that the overlayFont setter accepted.
        /// </summary>
        private int m_fontSize = 0;
        //
        private int m_lineColour = OVL_FONT_WHITEonBLACK;
        /// <summary>
        /// Multipliers applied to every x and y before they reach the library. Nothing in this
        /// class changes them from 1, so coordinates pass through as given.
        /// </summary>
        private int m_xScale = 1;
        private int m_yScale = 1;
        private IntPtr m_hWnd = IntPtr.Zero;
        //
#region access to private properties

        public int overlayWidth
        {
            get { return m_width; }
            set { m_width = value; }
        }
        //
        public int overlayHeight
        {
            get { return m_height; }
            set { m_height = value; }
        }
        //
        public int overlayRingSize
        {
            get { return m_ringSize; }
            // Changing this after open does not affect the overlay that is already attached.
            set { m_ringSize = value; }
        }
        //
        public string overlaySHM
        {
            get { return m_shmName; }
            set
            {
                // Ignored once open has succeeded, so a live instance keeps the name it attached
                // with.
                if (!m_bInitialised)
                    m_shmName = value;
            }
        }
        //
        public int overlayFont
        {
            // Masks out the size bits of m_lineColour. For example, white-on-black (16) plus W96
            // (64) gives 80, and 80 & 96 = 64.
            get { return (m_lineColour & OVL_FONT_SZ_W150); }
            set
            {
                // Accepts 0 or anything from 32 to 96. Other values leave m_fontSize unchanged,
                // but m_lineColour is still rebuilt from the stored colour and size.
                if ((value == 0) || ((value >= OVL_FONT_SZ_W64) && value <= OVL_FONT_SZ_W150))
                    m_fontSize = value;
                m_lineColour = m_fontColour + m_fontSize;
            }
        }
        //
        public int overlayColour
        {
            // Keeps only the colour bit, so with m_lineColour 80 this returns 80 & 16 = 16.
            get { return (m_lineColour & OVL_FONT_WHITEonBLACK); }
            set
            {
                // Only 16 or 0 are stored. Any other value is ignored, and m_lineColour is rebuilt
                // from the current parts.
                if ((value == OVL_FONT_WHITEonBLACK) || (value == 0))
                    m_fontColour = value;
                m_lineColour = m_fontColour + m_fontSize;
            }
        }
#endregion

#region interface to dngSHMsdk.dll library (32bit)

        // access to SDLL routines

        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_overlayExists(string pShmToken);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern IntPtr dngSHM_overlayOpen(string pShmToken, int hint_ringSize, int hint_overlayWidth, int hint_overlayHeight);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_overlayGetWidth(IntPtr pInstance);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_overlayGetHeight(IntPtr pInstance);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_overlayGetFrameIndex(IntPtr pInstance);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_overlayClear(IntPtr pInstance);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_overlayFrameAdd(IntPtr pInstance, IntPtr pFrame);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_frameAddFont(IntPtr pFrame, string fontName, int fontHeight, int fontWidth, StringBuilder fontData);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_frameAddFontFromFile(IntPtr pFrame, string fontFile);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_frameSaveFontToFile(IntPtr pFrame, int fontIndex, string fontFile);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern string dngSHM_frameGetFontName(IntPtr pFrame, int fontIndex);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_frameRemoveFont(IntPtr pFrame, int fontIndex, string fontName);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_overlayFrameNoFragments(IntPtr pInstance);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern IntPtr dngSHM_overlayFrameGetCurrent(IntPtr pInstance);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern IntPtr dngSHM_overlayFrameGetNth(IntPtr pInstance, int frameIndex);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_overlayClose(IntPtr pInstance);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern IntPtr dngSHM_frameCreate();
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern IntPtr dngSHM_frameClone(IntPtr pFrame);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_frameDestroy(IntPtr pFrame);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_frameClear(IntPtr pFrame);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_frameAddFragment(IntPtr pFrame, int offsetY, int offsetX, int lineColour, int nChars, string lineCharacters);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_frameRemoveFragment(IntPtr pFrame, int offsetY, int offsetX);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_frameRemoveLine(IntPtr pFrame, int offsetY);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_frameUpdateLine(IntPtr pFrame, int offsetY, int lineColour, string sLine);
        //
        [DllImport("dngSHMsdk.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        private static extern int dngSHM_frameUpdateFragment(IntPtr pFrame, int offsetY, int offsetX, int lineColour, int nChars, string lineCharacters);

        #endregion interface to dngSHMsdk.dll library (32bit)
        //
        public dngSHM_instance()
        {
            // Nothing is attached here. open must succeed before any text method is used.
            m_bInitialised = false;
            m_hSdk = IntPtr.Zero;
        }
        //
        ~dngSHM_instance()
        {
            // Releases the native handles if the caller never closed the instance. After an
            // explicit close this only returns -1.
            close();
        }

        #region top-level control methods

        /// <summary>
        /// Returns true at once if already open, without reconnecting or applying the new
        /// arguments. On a zero handle it returns false and leaves the instance uninitialised with
        /// no frame created, although the name and hint fields already hold the new values.
        /// </summary>
        public bool open(string shmName, int ringSize, int hintWidth, int hintHeight)
        {
            // create an external overlay one ring element would be sufficient for streamed data
            // but use 2 in case of start-up race conditions
            // WIDTH and HEIGHT are mandatory ONLY for creation when shm does not previously exist
            // ignored for any process that is not the first to connect to inter-prozess RAM cache
            // width and height will be re-set to correct values on return from create
            //
            if (m_bInitialised)
                return true;
            m_shmName = shmName;
            m_width = hintWidth;
            m_height = hintHeight;
            m_hSdk = dngSHM_overlayOpen(m_shmName, m_ringSize, m_width, m_height);
            if (m_hSdk == IntPtr.Zero)
                return false;
            m_bInitialised = true;
            // Read back the real size, because an overlay created earlier by another process keeps
            // its own dimensions and the hints are ignored.
            m_width = dngSHM_overlayGetWidth(m_hSdk);
            m_height = dngSHM_overlayGetHeight(m_hSdk);
            // create an instance of the overlay for editing in dynamic memory
            m_frame = dngSHM_frameCreate();
            return true;
        }

        public bool isOpen()
        {
            // Needs both the flag and a non-zero handle. open sets them together, and close clears
            // them together.
            if ((m_bInitialised == true) && (m_hSdk != IntPtr.Zero))
                return true;
            else
                return false;
        }
        //
        public int close()
        {
            // destroy the frame in dynamic ram
            // destroy all observers of the output ring buffer
            if (m_bInitialised)
            {
                // Holds the result of dngSHM_overlayClose, or 0 if there was no handle. The -1
                // result is used only when the instance was not open.
                int rta = 0;
                if (m_hSdk != IntPtr.Zero)
                    rta = dngSHM_overlayClose(m_hSdk);
                // The frame is destroyed after the overlay is closed, and its result is not
                // returned.
                if (m_frame != IntPtr.Zero)
                    dngSHM_frameDestroy(m_frame);
                // Resetting the fields makes a second close, such as the finalizer after an
                // explicit close, return -1 without calling the library.
                m_bInitialised = false;
                m_hSdk = IntPtr.Zero;
                m_frame = IntPtr.Zero;
                return rta;
            }
            else
            {
                return -1;
            }
        }
        //

        public void cls()
        {
            // Tests only the overlay handle. The frame is cleared first and then published, so the
            // shared overlay receives an empty frame.
            if (m_hSdk != IntPtr.Zero)
            {
                // clear the OVL frame register
                dngSHM_frameClear(m_frame);
                // flush the frame, removing all the strings
                UpdateOverlay();
            }
        }
        //
        public int UpdateOverlay()
        {
            // Publishes the current local frame to the shared overlay. Edits made through the
            // other methods are not sent until this is called, and the library's result is
            // returned unchanged.
            return dngSHM_overlayFrameAdd(m_hSdk, m_frame);
        }

        public int UpdateLineFragmentEx(int x, int y, int oLayer, string msg, int len)
        {
            // An empty msg removes the fragment at that position instead of writing one. The
            // library takes y before x. oLayer is added to the colour and size code, so with
            // m_lineColour 80 and oLayer 1 the library receives 81.
            if (msg == "")
                return dngSHM_frameRemoveFragment(m_frame, y * m_yScale, x * m_xScale);
            else
                return dngSHM_frameUpdateFragment(m_frame, y * m_yScale, x * m_xScale, m_lineColour+oLayer, len, msg);
        }
        //
        public int UpdateLineFragment(int x, int y, string msg, int len)
        {
            // Same as UpdateLineFragmentEx without a layer offset. len is passed to the library as
            // the character count.
            if (msg == "")
                return dngSHM_frameRemoveFragment(m_frame, y * m_yScale, x * m_xScale);
            else
                return dngSHM_frameUpdateFragment(m_frame, y * m_yScale, x * m_xScale, m_lineColour, len, msg);
        }
        //
        public int ClearLineFragment(int x, int y, int len)
        {
            // Removal goes by position only.
            return dngSHM_frameRemoveFragment(m_frame, y * m_yScale, x * m_xScale);
        }
        //
        public int UpdateLine(int y, string sLine)
        {
            // An empty line deletes row y. Otherwise sLine is sent for row y with the current
            // colour and size.
            if (sLine == "")
                return dngSHM_frameRemoveLine(m_frame, y * m_yScale);
            else
                return dngSHM_frameUpdateLine(m_frame, y * m_yScale, m_lineColour, sLine);
        }
        //
        public int DeleteLine(int y)
        {
            // Removes row y, the same as calling UpdateLine with an empty string.
            return dngSHM_frameRemoveLine(m_frame, y * m_yScale);
        }

        #endregion top-level control methods 
    }//
}
