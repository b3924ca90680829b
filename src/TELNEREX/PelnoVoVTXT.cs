/*
 * Drives a text overlay either through the native vtxtsdk library or through a shared-memory
 * instance (PelnoVo.dngSHM_instance), behind one object. Open parses a device string, opens the
 * matching back end and stores either a native handle or the sentinel 998 in m_hSdk. Later calls
 * check m_initialised and a nonzero m_hSdk. They then branch on 998, calling the native raw_
 * functions on overlay 1 or the shared-memory instance. Open must succeed before any write, and
 * Shutdown releases whichever back end was opened. The finalizer also calls Shutdown while the
 * object is still initialised.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TELNEREX
{
	public class PelnoVoVTXT
	{
		/// <summary>
		/// Window handle and message ID passed to vtxt_set_callback; Open and SetCallback register
		/// them only when both are nonzero and the back end is native.
		/// </summary>
		int m_appHandle = 0;
		int m_callbackMsgID = 0;
		/// <summary>
		/// Native handle from vtxt_openNoQuery, 998 while a shared-memory device is open, or 0 when
		/// closed. Open uses 999 only briefly, to mark a failed shared-memory open.
		/// </summary>
		int m_hSdk = 0;
		/// <summary>
		/// Server-side counterparts, set by the constructors; Shutdown closes m_svr_hSdk only when
		/// the device type is VTXTDEVICE_SERVER.
		/// </summary>
		int m_svr_appHandle = 0;
		int m_svr_callbackMsgID = 0;
		IntPtr m_svr_hSdk = IntPtr.Zero;
		/// <summary>
		/// Set with the device path and parsed device part when a shared-memory open fails.
		/// </summary>
		public string m_errorMessage = "";
		public int m_errorNo = 0;
		/// <summary>
		/// Set by a successful Open and cleared by Shutdown for shared-memory and COM devices;
		/// guards every later call and the finalizer.
		/// </summary>
		bool m_initialised = false;
		string m_devicePath;
		VTXTDEVICETYPE m_deviceType;
		string m_device;
		string m_device_firmware;
		string m_device_info;
		/// <summary>
		/// Non-null only while a shared-memory device is open; the Shm methods dereference it
		/// directly.
		/// </summary>
		PelnoVo.dngSHM_instance m_hSdk_shm = null;

		/// <summary>
		/// Overlay geometry starts at 0. Open may seed width and height, then overwrites them from
		/// the device or from shared-memory defaults. The padding in WriteLineVtxt uses
		/// m_overlay_width.
		/// </summary>
		int m_overlay_nChannels;
		int m_overlay_videoSystem;
		int m_overlay_width;
		int m_overlay_height;
		int m_overlay_x;
		int m_overlay_y;
		public string firmware { get { return m_device_firmware; } }
		public string devinfo { get { return m_device_info; } }
		public bool isSHM { get { if (m_deviceType == VTXTDEVICETYPE.VTXTDEVICE_SHM)return true; else return false; } }


		#region "dll"
		/// <summary>
		/// Per its use in Open, vtxt_get_status returns 1 when it has filled the status struct; the
		/// open functions return 0 on failure.
		/// </summary>
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_get_status(int sdkHandle, ref vtxtsdk_status_t status);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_get_overlayData(int sdkHandle, int overlayID, ref vtxtsdk_overlay_t pOverlay);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_set_overlayData(int sdkHandle, int overlayID, ref vtxtsdk_overlay_t pOverlay);
		[DllImport("vtxtsdk.dll")]
		static extern string vtxt_version();
		[DllImport("vtxtsdk.dll")]
		static extern bool vtxt_set_callback(int winHandle, int winEvent);
		[DllImport("vtxtsdk.dll")]
		static extern bool vtxt_svr_setCallback(int winHandle, int winEvent);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_shutdown();
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_open(int port);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_openEx(int port, int ovlWidth, int ovlHeight);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_openNoQuery(int port, int ovlWidth, int ovlHeight);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_close(int sdkHandle);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_svr_open(int port);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_svr_openEx(int SerialPort, int svrMode, int nChannel, string FWmaster, string FWslave, int videoSystem, int oWidth, int oHeight);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_svr_close(int sdkHandle);
		[DllImport("vtxtsdk.dll")]
		static extern string vtxt_get_ioSummary(int sdkHandle);
        [DllImport("vtxtsdk.dll")]
        static extern string vtxt_get_ioMessage(int sdkHandle, int lParam);

		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_svr_peekIOB(int sdkHandle, System.Text.StringBuilder pString, int maxChars);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_svr_readIOB(int sdkHandle, System.Text.StringBuilder pString, int maxChars);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_svr_peekCTL(int sdkHandle, System.Text.StringBuilder pString, int maxChars);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_svr_readCTL(int sdkHandle, System.Text.StringBuilder pString, int maxChars);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_svr_peekCMD(int sdkHandle, System.Text.StringBuilder pString, int maxChars);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_svr_readCMD(int sdkHandle, System.Text.StringBuilder pString, int maxChars);

		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_svr_write(int sdkHandle, string pString, int nChar);
		[DllImport("vtxtsdk.dll")]
		static extern string vtxt_get_serial(int sdkHandle);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_set_serial(int sdkHandle, string pSerial);

		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_set_status(int sdkHandle, ref vtxtsdk_status_t status);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_get_overlayStatus(int sdkHandle, int overlayID, ref vtxtsdk_overlayStatus_t status);

		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_raw_write(int sdkHandle, int overlayID, int cursorX, int cursorY, string msg);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_raw_writeXY(int sdkHandle, int overlayID, int cursorX, int cursorY, string msg);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_raw_cls(int sdkHandle, int overlayID);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_raw_homeCursor(int sdkHandle, int overlayID);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_raw_selectOverlay(int sdkHandle, int overlayID, int overlaySelected);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_raw_writeNoXYUpdate(int sdkHandle, int overlayID, int cursorX, int cursorY, string msg);

		// deprecated - use raw_ functions:-
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_writeXY(int sdkHandle, int overlayID, int cursorX, int cursorY, string msg);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_cls(int sdkHandle, int overlayID);

		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_serial_open(int port);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_serial_write(int handle, string data, int nchars);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_serial_SetDTR(int port, int bSet);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_serial_SetRTS(int port, int bSet);
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_serial_close(int port);
		
		[DllImport("vtxtsdk.dll")]
		static extern int vtxt_setclipboard(int hWnd, string NewText);

        #endregion

        // structs
        [StructLayout(LayoutKind.Sequential)]
		private unsafe struct vtxtsdk_status_t
		{
			/// <summary>
			/// Null-terminated byte strings of at most 128 bytes, copied into firmware and devinfo
			/// by Open.
			/// </summary>
			public fixed byte fw_master[128];
			public fixed byte fw_slave[128];
			public int nChannel;
			public int videoSystem;
		}

		/// <summary>
		/// Filled by vtxt_get_overlayStatus for overlay 1 during Open.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private unsafe struct vtxtsdk_overlayStatus_t
		{
			public int channel;
			public int width;
			public int height;
			public int cursorX;
			public int cursorY;
		}

		/// <summary>
		/// Overlay description with a 4096-byte frame buffer, matching the native get/set
		/// overlay-data signatures.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private unsafe struct vtxtsdk_overlay_t
		{
			public int channel;
			public int width;
			public int height;
			public int cursorX;
			public int cursorY;
			public fixed byte fb[4096];
		}

		[StructLayout(LayoutKind.Sequential)]
		private unsafe struct vtxtsdk_line_t
		{
			public int dirty;
			public fixed byte active[80];
			public fixed byte pending[80];
		}

		[StructLayout(LayoutKind.Sequential)]
		private unsafe struct vtxtsdk_page_t
		{
			public int dirty;
			public fixed byte row[4092];
		}

		[StructLayout(LayoutKind.Sequential)]
		private unsafe struct clipboard_string_t
		{
			public fixed char chr[80];
		}

		/// <summary>
		/// Leaves both callback IDs at 0, so Open registers no callback until SetCallback supplies
		/// them.
		/// </summary>
		public PelnoVoVTXT()
		{
			m_devicePath = "";
			m_deviceType = VTXTDEVICETYPE.VTXTDEVICE_UNKNOWN;
			m_device_firmware = "";
			m_device_info = "";
			m_appHandle = 0;
			m_callbackMsgID = 0;
			m_hSdk = 0;

			m_svr_appHandle = 0;
			m_svr_callbackMsgID = 0;
			m_svr_hSdk = IntPtr.Zero;
		}

		/// <summary>
		/// Stores the same window handle and message ID for both the direct and the server
		/// callback.
		/// </summary>
		public PelnoVoVTXT(int appHandle, int msgID)
		{
			m_device_firmware = "";
			m_device_info = "";
			m_devicePath = "";
			m_deviceType = VTXTDEVICETYPE.VTXTDEVICE_UNKNOWN;

			m_appHandle = appHandle;
			m_callbackMsgID = msgID;
			m_hSdk = 0;

			m_svr_appHandle = appHandle;
			m_svr_callbackMsgID = msgID;
			m_svr_hSdk = IntPtr.Zero;
		}

		/// <summary>
		/// Runs on the finalizer thread and releases the native or shared-memory device if Shutdown
		/// was not called.
		/// </summary>
		~PelnoVoVTXT()
		{
			if (m_initialised)
			{
				Shutdown();
			}
		}

		public bool Open(string a_devicePath)
		{
			// Passing 0 for both sizes keeps whatever overlay width and height are already stored.
			return Open(a_devicePath, 0, 0);
		}

		public unsafe bool Open(string a_devicePath, int a_width, int a_height)
		{
			// A zero argument leaves the stored size unchanged, so on a fresh object the open call
			// receives 0.
			if (a_width != 0)
				m_overlay_width = a_width;
			if (a_height != 0)
				m_overlay_height = a_height;
			m_devicePath = a_devicePath;

            // look for SHM:         (SHM:1)
            //          com[n]:[00000] (COM1:115200, COM2:57600)
            //          tcp[:nnn.nnn.nnn.nnn:nnnn] (TCP:0.0.0.0:4321)
            // if [00000] & string starts with "com"
            // if [nnn.nnn.nnn.nnn:aaaa] & string starts with "tcp"
            if (m_devicePath.StartsWith("shm:", true, null))
            {
                m_deviceType = VTXTDEVICETYPE.VTXTDEVICE_SHM;
                try
                {
                    // "SHM:1" becomes "1", the name handed to the shared-memory open; the prefix
                    // test is case-insensitive.
                    m_device = m_devicePath.Substring(4);
                }
                catch
                {
                    m_device = "NMCOSHM";
                }
            }
            else
            if (m_devicePath.StartsWith("COM", true, null))
            {
                m_deviceType = VTXTDEVICETYPE.VTXTDEVICE_COM;
                try
                {
                    // For "COM2:57600", delimPos is 4, so m_device becomes "2". Without a colon
                    // IndexOf gives -1, Substring throws and the catch keeps everything after
                    // "COM", for example "COM3" gives "3".
                    int delimPos = m_devicePath.IndexOf(':');
                    m_device = m_devicePath.Substring(3, delimPos - 3);
                }
                catch
                {
                    m_device = m_devicePath.Substring(3);
                }
            }
            else if (m_devicePath.StartsWith("tcp", true, null))
            {
                m_deviceType = VTXTDEVICETYPE.VTXTDEVICE_TCP;
                m_devicePath = m_devicePath.Substring(4);
            }

			// On a fresh object, a path with none of the three prefixes leaves the type UNKNOWN
			// and Open returns false. Convert.ToInt32 throws FormatException if the COM port part
			// is not numeric.
			if (m_deviceType == VTXTDEVICETYPE.VTXTDEVICE_COM)
			{
				// try to setup a serial port *
				if ((m_hSdk = vtxt_openNoQuery(Convert.ToInt32(m_device), m_overlay_width, m_overlay_height)) == 0)
				    return false;
  			}
			else if (m_deviceType == VTXTDEVICETYPE.VTXTDEVICE_TCP)
			{
				// A TCP path is opened as serial port 1 and its type is recorded as COM, so
				// Shutdown takes the COM branch.
				m_deviceType = VTXTDEVICETYPE.VTXTDEVICE_COM;
				m_devicePath = "COM1:";
				m_device = "1";
				if ((m_hSdk = vtxt_openNoQuery(Convert.ToInt32(m_device), m_overlay_width, m_overlay_height)) == 0)
					return false;
			}
            else if (m_deviceType == VTXTDEVICETYPE.VTXTDEVICE_SHM)
            {
                // Success stores the 998 sentinel. Failure stores 999 and drops the instance so
                // that the check below reports the error.
                m_hSdk_shm = new PelnoVo.dngSHM_instance();
                if (m_hSdk_shm.open(m_device, 2, m_overlay_width, m_overlay_height))
                    m_hSdk = 998;
                else
                {
                    m_hSdk = 999;
                    m_hSdk_shm = null;
                }
            }
            else
				return false;

            // Only the failed shared-memory case reaches here with 999; native failures have
            // already returned false.
            if (m_hSdk == 999)
			{
				m_hSdk = 0;
				m_errorMessage = "Unable to open Device(" + m_devicePath + ") [" + m_device + "].";
				return false;
			}
			else
			{
				// A callback is registered only for a native handle and only when both IDs are
				// nonzero.
				if ((m_appHandle != 0) && (m_callbackMsgID != 0))
				{
                    if (m_hSdk != 998)
                        vtxt_set_callback(m_appHandle, m_callbackMsgID);
				}

				m_initialised = true;

                if (m_hSdk != 998)
                {
                    // get device details
                    vtxtsdk_status_t tStat = new vtxtsdk_status_t();
                    // Each 128-byte firmware field is copied byte by byte until the first zero
                    // byte, with each byte cast directly to char.
                    if (vtxt_get_status(m_hSdk, ref tStat) == 1)
                    {
                        System.Text.StringBuilder strTemp;
                        System.Text.StringBuilder strTemp2;
                        strTemp = new System.Text.StringBuilder(128);
                        strTemp2 = new System.Text.StringBuilder(128);
                        for (int ii = 0; ii < 128; ii++)
                        {
                            if (tStat.fw_master[ii] == 0)
                            {
                                break;
                            }
                            strTemp.Append((char)tStat.fw_master[ii]);
                        }
                        m_device_firmware = strTemp.ToString();
                        for (int ii = 0; ii < 128; ii++)
                        {
                            if (tStat.fw_slave[ii] == 0)
                            {
                                break;
                            }
                            strTemp2.Append((char)tStat.fw_slave[ii]);
                        }
                        m_device_info = strTemp2.ToString();

                        m_overlay_nChannels = tStat.nChannel;
                        m_overlay_videoSystem = tStat.videoSystem;
                    }

                    // get status
                    vtxtsdk_overlayStatus_t ptOvlStatus = new vtxtsdk_overlayStatus_t();
                    // The return value is not checked. Overlay 1's size, channel and cursor
                    // replace the values above, including any width and height passed to Open.
                    vtxt_get_overlayStatus(m_hSdk, 1, ref ptOvlStatus);
                    m_overlay_height = ptOvlStatus.height;
                    m_overlay_width = ptOvlStatus.width;
                    m_overlay_nChannels = ptOvlStatus.channel;
                    m_overlay_x = ptOvlStatus.cursorX;
                    m_overlay_y = ptOvlStatus.cursorY;
                }
                else
                {
                    // use default public values for SHM (overlays not supported)
                    m_device_info = "PelnoVo-SHMoverlay";
                    // Fixed geometry of 79 columns by 30 rows for shared memory; WriteLineVtxt
                    // pads to this width.
                    m_overlay_nChannels = 1;
                    m_overlay_videoSystem = 0;
                    m_overlay_height = 30;
                    m_overlay_width = 79;
                    m_overlay_nChannels = 1;
                    m_overlay_x = 0;
                    m_overlay_y = 0;
                }
				// Each successful Open ends by clearing overlay 1 or the shared-memory screen.
				if (m_hSdk != 998)
                    vtxt_raw_cls(m_hSdk, 1);
                else
                    m_hSdk_shm.cls();
                return true;
			}
		}

		/// <summary>
		/// The IDs are stored even when nothing is open, so a later Open registers them. It returns
		/// true only for an open device, and for shared memory the IDs are only stored.
		/// </summary>
		public bool SetCallback(int hWnd, int msgID)
		{
			m_appHandle = hWnd;
			m_callbackMsgID = msgID;

			if ( (m_initialised) && (m_hSdk != 0) )
			{
                if (m_hSdk != 998)
                    vtxt_set_callback(m_appHandle, m_callbackMsgID);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same test every drawing method uses before touching the device.
		/// </summary>
		public bool isOpen()
		{
			if ((m_initialised) && (m_hSdk != 0))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Does nothing unless Open succeeded. Each branch releases only its own back end.
		/// </summary>
		public void Shutdown()
		{
			if (m_initialised)
			{
				if (m_deviceType == VTXTDEVICETYPE.VTXTDEVICE_SHM)
				{
                    if (m_hSdk_shm != null)
                    {
                        m_hSdk_shm.close();
                        m_hSdk_shm = null;
                    }
                    m_hSdk = 0;
					m_initialised = false;
				}
				else if (m_deviceType == VTXTDEVICETYPE.VTXTDEVICE_TCP)
				{
				}
				else if (m_deviceType == VTXTDEVICETYPE.VTXTDEVICE_COM)
				{
					if (m_hSdk != 0)
					{
                        vtxt_close(m_hSdk);
                        // Closes the handle first, then shuts down the library, and clears the
                        // handle so a second Shutdown skips this.
                        vtxt_shutdown();
						m_hSdk = 0;
					}
					m_initialised = false;
				}
                else if (m_deviceType == VTXTDEVICETYPE.VTXTDEVICE_SERVER)
				{
					if (m_svr_hSdk != System.IntPtr.Zero)
					{
						vtxt_svr_close((int)m_svr_hSdk);
						m_svr_hSdk = System.IntPtr.Zero;
					}
				}
			}
		}

		/// <summary>
		/// Returns false when nothing is open; otherwise it clears overlay 1 natively or through
		/// the shared-memory instance.
		/// </summary>
		public bool Cls()
		{
			if ((m_initialised) && (m_hSdk != 0))
			{
                if (m_hSdk != 998)
                    vtxt_raw_cls(m_hSdk, 1);
                else
                    m_hSdk_shm.cls();
                return true;
			}
			return false;
		}

		/// <summary>
		/// Natively, selects the given plane on overlay 1 and then homes its cursor. With shared
		/// memory it does nothing but still returns true.
		/// </summary>
		public bool HomeCursor(int overlayPlane)
		{
            if ((m_initialised) && (m_hSdk != 0))
			{
                if (m_hSdk != 998)
				{
					vtxt_raw_selectOverlay(m_hSdk, 1, overlayPlane);
					vtxt_raw_homeCursor(m_hSdk, 1);
				}
				return true;
			}
			return false;
		}

        /// <summary>
        /// Native only; with shared memory it returns true without any effect.
        /// </summary>
        public bool selectOverlayPlane(int overlayPlane)
        {
            if ((m_initialised) && (m_hSdk != 0))
            {
                if (m_hSdk != 998)
                    vtxt_raw_selectOverlay(m_hSdk, 1, overlayPlane);
                return true;
            }
            else
                return false;
        }

		/// <summary>
		/// Uses the older vtxt_cls call on overlay 1 for native handles.
		/// </summary>
		public bool QueueCls()
		{
			if ((m_initialised) && (m_hSdk != 0))
			{
				if (m_hSdk != 998)
					vtxt_cls(m_hSdk, 1);
				else
					m_hSdk_shm.cls();
			}
			return true;
		}

		public bool ClearLine(int x, int y)
		{
			if ((m_initialised) && (m_hSdk != 0))
			{
				return false;
			}
			return false;
		}

		public bool GetPosition(ref int a_x, ref int a_y)
		{
			vtxtsdk_status_t stat = new vtxtsdk_status_t();
			
			if (m_hSdk != 998)
				vtxt_get_status(m_hSdk, ref stat);

			return true;
		}

		/// <summary>
		/// Acts only with an open shared-memory instance. The name is lowercased, so "Medium" maps
		/// to 64, and an unrecognised name returns false with the font unchanged.
		/// </summary>
		public bool SetFont(string asFont)
		{
			if ((m_initialised) && (m_hSdk_shm != null))
			{
				int val = 0;
				switch (asFont.ToLower())
				{
					case "default":
					case "64":
					case "standard":
						val = 32;
						break;
					case "medium":
					case "96":
					case "98":
						val = 64;
						break;
					case "high":
					case "150":
					case "152":
					case "157":
					case "160":
						val = 96;
						break;
					default:
						return false;
				}

                m_hSdk_shm.overlayFont = val;
				return true;
			}
			return false;
		}

        #region shm

        /// <summary>
        /// Requires an open shared-memory device; with a native handle m_hSdk_shm is null and the
        /// call throws NullReferenceException. It returns the instance's result, or 0 when closed.
        /// </summary>
        public int WriteLineShm(int y, string buffer)
		{
			if ((m_initialised) && (m_hSdk != 0))
			{
                return m_hSdk_shm.UpdateLine(y, buffer);
            }
			else
            return 0;
		}

		/// <summary>
		/// Passes position, text and length straight to the shared-memory instance; 0 when nothing
		/// is open.
		/// </summary>
		public int UpdateLineFragmentShm(int x, int y, string msg, int len)
		{
			if ((m_initialised) && (m_hSdk != 0))
			{
				return m_hSdk_shm.UpdateLineFragment(x, y, msg, len);
			}
			else
				return 0;
		}

		/// <summary>
		/// Same as UpdateLineFragmentShm, with an overlay layer argument passed through.
		/// </summary>
		public int UpdateLineFragmentShmEx(int x, int y, int oLayer, string msg, int len)
		{
			if ((m_initialised) && (m_hSdk != 0))
			{
				return m_hSdk_shm.UpdateLineFragmentEx(x, y, oLayer, msg, len);
			}
			else
				return 0;
        }

        /// <summary>
        /// Clears len characters from (x, y) in shared memory; 0 when nothing is open.
        /// </summary>
        public int ClearLineFragmentShm(int x, int y, int len)
		{
			if ((m_initialised) && (m_hSdk != 0))
			{
				return m_hSdk_shm.ClearLineFragment(x, y, len);
			}
			else
				return 0;
		}

        public int ClearLineFragmentShmEx(int x, int y, int chan, int len)
		{
			if ((m_initialised) && (m_hSdk != 0))
			{
				return m_hSdk_shm.ClearLineFragment(x, y, len);
			}
			else
				return 0;
		}

		/// <summary>
		/// Returns the shared-memory instance's result, or 0 when closed.
		/// </summary>
		public int UpdateOverlayShm()
		{
			if ((m_initialised) && (m_hSdk != 0))
			{
				return m_hSdk_shm.UpdateOverlay();
			}
			else
				return 0;
        }
        #endregion
               

        #region vtxt8k

        /// <summary>
        /// When clearing, three writes to overlay 1 blank the whole row. With width 79, x=5 and 10
        /// characters: 5 spaces at column 0, the text at column 5, then 64 spaces from column 15.
        /// Substring throws if startIndex plus numberCharacters runs past the buffer.
        /// </summary>
        public bool WriteLineVtxt(int x, int y, string buffer, int startIndex, int numberCharacters, bool clearLineBeforeWrite)
		{
			if ((m_initialised) && (m_hSdk != 0))
			{
				if (clearLineBeforeWrite)
				{
					string tmpFill;
					if (x > 0)
					{
						tmpFill = new string(' ', x);
						vtxt_raw_writeXY(m_hSdk, 1, 0, y, tmpFill);
					}
					vtxt_raw_writeXY(m_hSdk, 1, x, y, buffer.Substring(startIndex, numberCharacters));
					int margin = m_overlay_width - (x + numberCharacters);
					if (margin > 0)
					{
						tmpFill = new string(' ', margin);
						vtxt_raw_writeXY(m_hSdk, 1, x + numberCharacters, y, tmpFill);
					}
				}
				else
				{
					// Without clearing, the whole buffer is written and startIndex and
					// numberCharacters are not applied; nothing is written if x is at or beyond
					// the overlay width.
					if (x < m_overlay_width)
						vtxt_raw_writeXY(m_hSdk, 1, x, y, buffer);
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes the entire buffer from index 0.
		/// </summary>
		public bool WriteLineVtxt(int x, int y, string buffer, bool clearLineBeforeWrite)
		{
			return WriteLineVtxt(x, y, buffer, 0, buffer.Length, clearLineBeforeWrite);
		}

		/// <summary>
		/// Builds the full row as one string and writes it from column 0 in a single call. For
		/// width 79, x=3 and "ABC", it sends 3 spaces, "ABC" and 73 spaces, 79 characters in all.
		/// </summary>
		public bool WriteLineExNoTrackVtxt(int x, int y, string buffer, bool clearLineBeforeWrite)
		{
			if ((m_initialised) && (m_hSdk != 0))
			{
				if (clearLineBeforeWrite)
				{
					int dataLen = buffer.Length;
					string msg;
					if (x > 0)
						msg = new string(' ', x) + buffer;
					else
						msg = buffer;

					int margin = m_overlay_width - (x + dataLen);
					if (margin > 0)
						msg += new string(' ', margin);
					vtxt_raw_writeXY(m_hSdk, 1, 0, y, msg);
				}
				else
				{
					if (x < m_overlay_width)
						vtxt_raw_writeXY(m_hSdk, 1, x, y, buffer);
				}

				return true;
			}
			return false;
        }
        #endregion
    }

}
