/*
 * Drives an external recorder by sending text commands such as "record", "still", "clipstart" and
 * "bbstart" as UDP datagrams and matching its replies against fixed "CINSP:" strings, turning each
 * encoder call into a bool result plus m_errMessage and m_errCode. Open must succeed first: it
 * pings the host, sets m_hSdk and m_encoderHandle, reads the media type, negotiates preview, backs
 * up the recorder's settings and pushes the file, clip and still templates. The file, still and
 * clip operations refuse with "Not Open" (256) while either handle is zero, and the blackbox
 * operations check m_blackboxEncoderHandle instead. Every path sent or received is mapped between
 * m_localBasePath and m_remoteBasePath, so a recorder on another machine writes where this process
 * reads. Whether the recorder is local is decided by looking for its window title among running
 * processes, and that choice picks the preview command and the address given for UDP signalling.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;

namespace TELNEREX
{
	internal class PelnoVoDVR : PelnoVoEncoder
	{
	/// <summary>
	/// Native entry points of the recorder network and media libraries, plus two user32 message
	/// calls. SuppressUnmanagedCodeSecurity lets each call skip the runtime's security stack walk.
	/// Of the native calls, this class uses mnapi_udp_openEx, mnapi_udp_close, mnapi_send_udpcmdEx
	/// and mp4api_templateEval.
	/// </summary>
	[DllImport("mnetsdk.dll", EntryPoint="mnapi_version")]
	[SuppressUnmanagedCodeSecurity]
	private static extern string mnapi_version();

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_set_callback")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_set_callback(int winHandle, int winEvent);

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_shutdown")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_shutdown();

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_getlasterror")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_getlasterror();

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_getmsg_handle")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_getmsg_handle(int a_msgid);

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_getmsg_event")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_getmsg_event(int a_msgid);

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_debugmode")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_debugmode(int a_mode);

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_sleep")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_sleep(int a_timeMilliSecs);

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_time2str")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_time2str(int timeVal, StringBuilder buffer);

	[DllImport("mnetsdk.dll", EntryPoint = "mnapi_tic2str")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_tic2str(int timeVal, StringBuilder buffer);

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_gettime")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_gettime();

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_ping")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_ping(string ipAddres, int port, int timeOut);

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_open_udplistener")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_open_udplistener(int port, int hWnd, int msgId);

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_udplisten_reply")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_udplisten_reply(int hTcp, string szMsg);

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_udplisten_getdata")]
	[SuppressUnmanagedCodeSecurity]
	private static extern string mnapi_udplisten_getdata(int hTcp);

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_open_udpQlistener")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_open_udpQlistener(int port, int hWnd, int msgId);

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_udpQlisten_reply")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_udpQlisten_reply(int hTcp, int qIndex, string szMsg);

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_udpQlisten_getdata")]
	[SuppressUnmanagedCodeSecurity]
	private static extern string mnapi_udpQlisten_getdata(int hTcp, ref int pQindex);

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_udp_open")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_udp_open();

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_udp_openEx")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_udp_openEx(string HostName, int PortNo);

	[DllImport("mnetsdk.dll", EntryPoint = "mnapi_udp_close")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_udp_close(int hSdk);

	[DllImport("mnetsdk.dll", EntryPoint = "mnapi_udp_parse")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_udp_parse(int hSdk, string szCmdResult);

	[DllImport("mnetsdk.dll", EntryPoint = "mnapi_send_udpcmd")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_send_udpcmd(string HostName, string szCmd, int wTimeOut, StringBuilder szRval);

	[DllImport("mnetsdk.dll", EntryPoint="mnapi_send_udpcmdEx")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mnapi_send_udpcmdEx(string HostName, int PortNo, string szCmd, int wTimeOut, StringBuilder szRval);

	/// <summary>
	/// Expands a clip template into a file name for the given extension and number. The ClipRecord
	/// overloads pass m_mediaType as the extension and m_clipNumber as the number, and read the
	/// result from a 1024-character buffer.
	/// </summary>
	[DllImport("mp4sdk.dll", EntryPoint = "mp4api_templateEval")]
	[SuppressUnmanagedCodeSecurity]
	private static extern int mp4api_templateEval(string pTemplate, string pFileExtension, int fileNumber, StringBuilder pFileName);

	[DllImport("user32.dll")]
	[SuppressUnmanagedCodeSecurity]
	private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

	[DllImport("user32.dll")]
	[SuppressUnmanagedCodeSecurity]
	private static extern IntPtr PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// UDP port the recorder is told to signal to in Open. It is only used when m_encoderUseUdp
        /// is true.
        /// </summary>
        private int			m_encoderUdpPort = 0;
        /// <summary>
        /// Set by the constructor when useWinMsg is 0. Open then sends a "signal udp" command so
        /// the recorder reports events to m_encoderUdpPort.
        /// </summary>
        private bool			m_encoderUseUdp = false;

	/// <summary>
	/// Path prefix as seen by the recorder. It is paired with m_localBasePath in every
	/// local2remoteFileName and remote2localFileName call, and can be set through
	/// SetProperty("remoteBasePath").
	/// </summary>
	private string			m_remoteBasePath = "";
	private string			m_localBasePath  = "";

	/// <summary>
	/// True when no recorder window was found among local processes. It is refreshed by
	/// _isDVR_remote(true) during Open and read without a rescan elsewhere.
	/// </summary>
	private bool			m_isDVRremote = false;


        /// <summary>
        /// Passes zeros for the last two base arguments and fills in defaults for a recorder on the
        /// loopback address. Port 1259 in m_encoderCmd serves both as the native open port and as
        /// the destination port for every UDP command.
        /// </summary>
        public PelnoVoDVR(int appHandle, int msgID, int useWinMsg, int udpPort) : base (appHandle, msgID, 0, 0)
	{
		m_version = "PelnoVoDVRi,1.0";

		m_type = "DVRi";

		m_mediaType = "mpg";
		m_mediaCodec = "MP2";

		m_encoderIP   = "127.0.0.1";
		m_encoderUser = "";
		m_encoderPwd = "";
		m_encoderCmd = 1259;

                // The process scan runs once here, so m_isDVRremote is valid before Open, which
                // scans again.
                if (this._check4DVR()) { m_isDVRremote = false; }
                else { m_isDVRremote = true; };

                // Only useWinMsg equal to 0 selects UDP signalling. For example, (h, id, 0, 5000)
                // makes Open send "signal udp 5000 ..." and (h, id, 1, 5000) sends no signal
                // command.
                if (useWinMsg == 0)
                {
                    m_encoderUseUdp = true;
                    m_encoderUdpPort = udpPort;
                }
                else
                {
                    m_encoderUdpPort = 0;
                    m_encoderUseUdp = false;
                }
	}

	/// <summary>
	/// When the connection is still marked open at finalization, this runs Close, which sends stop,
	/// restore and preview-off commands to the recorder over the network.
	/// </summary>
	~PelnoVoDVR()
	{
		if (m_hSdk != 0) 
		{
			if (m_encoderHandle != 0) 
			{
				this.Close();
			}
			m_hSdk = 0;
		}
	}

#region overrides

	/// <summary>
	/// Reports "1.0", not the "PelnoVoDVRi,1.0" string stored in m_version by the constructor.
	/// </summary>
	public override string Version
	{
		get
		{
			string version = "1.0";
			return version;
		}
	}

	/// <summary>
	/// Clears both handles locally without sending anything to the recorder, so recording, preview
	/// and the settings backup are left as they are on the recorder side. Close is the path that
	/// restores them.
	/// </summary>
	public override void Shutdown()
	{
		if (m_hSdk != 0) 
		{
			if (m_encoderHandle != 0) 
			{
				m_encoderHandle = 0;
			}
                        m_hSdk = 0;
		}
	}

	/// <summary>
	/// Default command path with a 1500 ms receive timeout. Open uses the two-argument overload
	/// with 200 or 500 ms for quick handshakes.
	/// </summary>
	private string SendMediaNET(string szCommand)
	{
		return this.SendMediaNETex(szCommand, 1500);
	}

	private string SendMediaNET(string szCommand, int timeOutMilliSeconds)
	{
		return this.SendMediaNETex(szCommand, timeOutMilliSeconds);
	}

	/// <summary>
	/// Alternative sender through the native library, with a 4096-character reply buffer and
	/// trailing CR/LF removed. The native return code is not inspected, so a failed call yields
	/// whatever text is in the buffer.
	/// </summary>
	private string SendMediaNETex_DLL(string szCommand, int timeOutMilliSeconds)
	{
	  	StringBuilder resultBuffer = new StringBuilder(4096);
		String tempResult;

		if (m_encoderHandle != 0)
		{
			int res = mnapi_send_udpcmdEx(m_encoderIP, m_encoderCmd, szCommand, timeOutMilliSeconds, resultBuffer);

			tempResult = resultBuffer.ToString();
			tempResult = tempResult.TrimEnd('\r', '\n');
			return tempResult;
		}

		return "";
	}

	/// <summary>
	/// Sends one ASCII command and waits for one reply datagram. It returns "" when the connection
	/// is not marked open, and also when connect, send or receive throws, which includes the
	/// receive timeout expiring. Callers rely on that empty string to mean no response.
	/// </summary>
	private string SendMediaNETex(string szCommand, int timeOutMilliSeconds)
	{
		IPEndPoint ep;
		IPEndPoint rep;

		if (m_encoderHandle != 0)
		{
			byte[] pBuff;
			byte[] bytCtrl = Encoding.ASCII.GetBytes(szCommand);

			ep = new IPEndPoint(0, 0);
			rep = new IPEndPoint(0, 0);

			IPHostEntry ipHostInfo;
			IPAddress ipAddress;

			ipHostInfo = Dns.GetHostEntry(m_encoderIP);
			ipAddress = ipHostInfo.AddressList[0];
			ep = new IPEndPoint(ipAddress, this.m_encoderCmd);

			UdpClient ucSend = new UdpClient(AddressFamily.InterNetwork);
			// The receive timeout bounds how long Receive blocks. Without it, a silent recorder
			// would hang the caller indefinitely.
			ucSend.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, timeOutMilliSeconds); 

			try
			{
				ucSend.Connect(ep);
				ucSend.Send(bytCtrl, bytCtrl.Length);
				pBuff = ucSend.Receive(ref rep);
			}
			catch
			{
				ucSend.Close();
				return "";
			}

			// Trailing CR and NUL bytes are stripped, so a reply of "CINSP: RECORD ok\r" compares
			// equal to "CINSP: RECORD ok" in the callers.
			String s = Encoding.ASCII.GetString(pBuff);
			s = s.TrimEnd('\r', '\0');
			ucSend.Close();
			return s;
		}
		else return "";
	}

	/// <summary>
	/// Pass true to rescan running processes and update m_isDVRremote. Pass false to reuse the last
	/// result, which avoids enumerating every process on each command.
	/// </summary>
	private bool _isDVR_remote(bool forceCheck)
	{
		if (forceCheck) m_isDVRremote = !this._check4DVR();
		return m_isDVRremote;
	}

	/// <summary>
	/// Returns true as soon as any process main window title starts with one of the three recorder
	/// titles. The length checks keep Substring from throwing on shorter titles, including the
	/// empty titles of processes without windows.
	/// </summary>
	private bool _check4DVR()
	{
		String dvrTitle;

		String dvrName1 = "PelnoVo Marine - Digital Video Inspector";
		String dvrName2 = "PelnoVo Marine : DVRiHD";
		String dvrName3 = "PelnoVo Marine : XOPS";

		Process[] allProcesses = Process.GetProcesses();

		foreach(Process theProcess in allProcesses)
		{
		dvrTitle = theProcess.MainWindowTitle;
		if (dvrTitle.Length >= dvrName1.Length) if (dvrTitle.Substring(0,dvrName1.Length) == dvrName1) return true;
		if (dvrTitle.Length >= dvrName2.Length) if (dvrTitle.Substring(0,dvrName2.Length) == dvrName2) return true;
		if (dvrTitle.Length >= dvrName3.Length) if (dvrTitle.Substring(0,dvrName3.Length) == dvrName3) return true;
		}
		return false;
	}

	#region fileName

	/// <summary>
	/// Both this getter and recTimecode parse the same "get store_now" reply and update both
	/// m_Timecode and m_fileName.
	/// </summary>
	public override String fileName
	{

	  get 
	    {
		string str, arg1, arg2, arg3;
                // Dividing by c_FileTimeMultipler coarsens the clock, so the recorder is asked at
                // most once per resulting time unit. Repeated reads within one unit return the
                // cached name.
                var fileTime = DateTime.Now.ToFileTime() / c_FileTimeMultipler;
                // An empty cached name forces a query even inside the current unit, so the first
                // read always asks the recorder.
                if ((fileTime > m_recLastQueryTime) || m_fileName == "")
		{
			arg2 = "";
			arg3 = "";

			// The query time is stamped before sending. A failed or short reply therefore still
			// suppresses further queries until the next time unit, unlike recTimecode, which
			// stamps only after a good reply.
			m_recLastQueryTime = fileTime; 
                          str = "get store_now";
                          arg1 = this.SendMediaNET(str);
			
			// Replies of 30 characters or fewer, including the empty string on timeout, leave the
			// cached name and timecode untouched.
			if (arg1.Length > 30)
			{
			    // The first f_getarg1 result is discarded. The second is split into attribute and
			    // value, and the value becomes the timecode.
			    str = qsrTools.f_getarg1(ref arg1);
			    
			    str = qsrTools.f_getarg1(ref arg1);
			    qsrTools.f_pop_atrval(str, ref arg2, ref arg3);
                            try
                            {
			      // A value that does not parse as a double sets the timecode to 0.0 instead of
			      // letting the getter throw.
			      m_Timecode = Convert.ToDouble(arg3);
                            }
                            catch
                            {
                              m_Timecode = 0.0;
                            }
			  
			    // The remainder of the reply is split the same way, and only the base name of its
			    // value is kept, so a reply path of a\b\rec01.mpg leaves rec01.mpg.
			    qsrTools.f_pop_atrval(arg1, ref arg2, ref arg3);
			    m_fileName = qsrTools.basename(arg3);
			} else
			{
			}
		}

		return m_fileName;
	    }
	}

	/// <summary>
	/// Returns the template unchanged, without evaluating any placeholders in it.
	/// </summary>
	public override String guessFilename(string asTemplate)
	{
		return asTemplate;
	}

	public override double recTimecode
	{
	  get
	  {
            long fileTime;
		String strCmd, strArg1, strArg2, strArg3, s;

                fileTime = DateTime.Now.ToFileTime() / c_FileTimeMultipler;
                // Unlike fileName, an empty cached name does not force a query. Only the passage
                // of a time unit does.
                if (fileTime > m_recLastQueryTime)
		{
				strArg2 = "";
				strArg3 = "";
				strCmd = "get store_now";
				s = this.SendMediaNET(strCmd);
				if (s.Length > 30)
				{
                                    // The timestamp is set only after a reply longer than 30
                                    // characters, so after a timeout the next read asks again.
                                    m_recLastQueryTime = fileTime;

				    strArg1 = qsrTools.f_getarg1(ref s);
				    
				    strArg1 = qsrTools.f_getarg1(ref s);
                              
				  qsrTools.f_pop_atrval(strArg1, ref strArg2, ref strArg3);
                                  try
                                  {
				    m_Timecode = Convert.ToDouble(strArg3);
                                  }
                                  catch
                                  {
                                    m_Timecode = 0.0;
                                  }
				  
				  qsrTools.f_pop_atrval(s, ref strArg2, ref strArg3);
				  m_fileName = qsrTools.basename(strArg3);
				} else
				{ 
                                }
		}
		return m_Timecode;
	  }

	  // A value lower than the current timecode is stored without touching the query time, so a
	  // later read in a new time unit can replace it from the recorder. A value equal or higher
	  // also stamps the query time, so reads in the same time unit return exactly this value.
	  set
	  {
	    if (m_Timecode > value)
	    {
		m_Timecode = value;
            }
            else
            {
                m_recLastQueryTime = DateTime.Now.ToFileTime() / c_FileTimeMultipler;
	        m_Timecode = value;
            }
	  }
	}

	public override double blackboxTimecode
	{
	  set
	  {
		// Setting a timecode also marks the blackbox as open and recording locally, without
		// sending bbstart.
		if (m_blackboxEncoderHandle==0)
		{
			m_blackboxEncoderHandle=1;
				ib_isBlackboxRecording = true;
		}

		m_bbLastQueryTime = DateTime.Now.ToFileTime() / c_FileTimeMultipler;
		m_bbTimecode = value;
		// The start time is now, in seconds measured from c_UnixTimeOffset (file time /
		// c_FileTimeMultipler), minus the timecode given.
		m_bbStartTime = (int) ((DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / c_FileTimeMultipler) - (int) m_bbTimecode;
	  }
	}

	#endregion

	//
	// Preview ----------
	//
	public override int previewRedraw(int wHnd)
	{
	  // Zeroing m_w1Hnd first makes the previewHwnd setter see a change, so the preview command is
	  // sent again even when wHnd equals the current handle.
	  int retVal = this.m_w1Hnd;
	  this.m_w1Hnd = 0;
	  this.previewHwnd = wHnd;
	  return wHnd;
	}

	public override int previewHwnd
	{
	  get
	  {
	    return this.m_w1Hnd;
	  }

	  // An unchanged handle sends nothing and reports "Encoder Preview AlreadyOpen" with code 0.
	  set
	  {
	    if (this.m_w1Hnd != value)
	    {
		this.m_w1Hnd = value;


		if (this.m_encoderHandle != 0)
		{
			string arg1;
			// A remote recorder cannot draw into this machine's window, so it gets "preview
			// emulate" with the default 1500 ms. A local recorder gets the window handle with a
			// 500 ms timeout.
			if (this._isDVR_remote(false)) arg1 = this.SendMediaNET("preview emulate");
			else 
			  arg1 = this.SendMediaNET("preview " + this.m_w1Hnd, 500);
			  // The reply check applies to both branches. Only REMOTE OK yields code 0, LOCAL OK
			  // and FAILED yield 4097, and any other reply, including "" on timeout, yields 256.
			  switch (arg1)
			  {
			  case "CINSP: set preview REMOTE OK":
				this.m_errMessage = "Encoder Open OK";
				this.m_errCode = (int) 0;
				break;
			  case "CINSP: set preview LOCAL OK":
				this.m_errMessage = "Encoder Open OK : PreviewDisabled";
				this.m_errCode = (int) (4096 + 1);
				break;
			  case "CINSP: set preview FAILED":
				this.m_errMessage = "Encoder Open OK : PreviewFailed";
				this.m_errCode = (int) (4096 + 1);
				break;
			  default: // fail
				this.m_errMessage = "No Response";
				this.m_errCode = (int) (256);
				break;
			  }
		} else
		{
			this.m_errMessage = "Not Open";    			//error 			:Not Open 
			this.m_errCode = (int) 256;
		}

	    } else
	    {
		this.m_errMessage = "Encoder Preview AlreadyOpen";
		this.m_errCode = (int) 0;
	    }
	  }
	}



	//
	// Encoder Setup -----------
	//

	public override bool Open()
	{
		String str;
		String arg1;

		// The first Open marks the SDK as present by setting m_hSdk to 1. Later calls find it
		// already set.
		if (this.m_hSdk == 0) 
		{
			this.m_hSdk = 1;
			this.m_encoderHandle = 0;
		}

		if (m_hSdk != 0)
		{
			if (this.m_encoderHandle != 0)
			{
				this.m_errMessage = "Encoder Already Open";
				this.m_errCode = (int) 257;
				return false;
			} else if (!PelnoVoLanProbe.ping(this.m_encoderIP))
			{
				this.m_errMessage = "Encoder NotResponding";
				this.m_errCode = (int )3;
				return false;
			} else {
			  m_encoderHandle = mnapi_udp_openEx(this.m_encoderIP, this.m_encoderCmd);
			  // A zero native handle is replaced with 1, so the connection is marked open and
			  // commands go through SendMediaNETex regardless of the native result.
			  if (this.m_encoderHandle == 0) m_encoderHandle = 1;
			  if (this.m_encoderHandle != 0)
			  {
			        str = "get mediaType";
			        arg1 = this.SendMediaNET(str, 200);
			        // The media type reply selects the extension and codec used later. avi maps to
			        // MP4, which makes the duration-taking ClipRecord overloads send "clipfor". An
			        // unknown reply or a timeout falls back to mpg with MP2.
			        switch (arg1)
				{
				case "CINSP: mediaType=asf":
					this.m_mediaType  = "asf";
					this.m_mediaCodec = "H264";
					break;
  				case "CINSP: mediaType=avi":
					this.m_mediaType  = "avi";
					this.m_mediaCodec = "MP4";
					break;

  				case "CINSP: mediaType=mp4":
					this.m_mediaType  = "mp4";
					this.m_mediaCodec = "H264";
					break;
  				case "CINSP: mediaType=ts":
					this.m_mediaType  = "ts";
					this.m_mediaCodec = "H264";
					break;
  				case "CINSP: mediaType=mpg":
					this.m_mediaType  = "mpg";
					this.m_mediaCodec = "MP2";
					break;
				default:
					this.m_mediaType  = "mpg";
					this.m_mediaCodec = "MP2";
					break;
				}


				// Passing true rescans processes here, so a recorder started or stopped since
				// construction is detected before preview is negotiated.
				if (this._isDVR_remote(true))
				{
				  str = "preview emulate";
			          arg1 = this.SendMediaNET(str);
				}
				else
				{
			          str = "preview " + this.m_w1Hnd;
			          arg1 = this.SendMediaNET(str, 200);
				}

				// Only "set preview REMOTE OK" lets Open continue. Every other outcome closes the
				// native handle, clears m_encoderHandle and returns false, with 4097 for LOCAL OK
				// or FAILED and 3 for garbled or empty replies.
				switch (arg1)
				{
				case "CINSP: set preview REMOTE OK":
					this.m_errMessage = "Encoder Open OK";
					this.m_errCode = (int) 0;
					break;
				case "CINSP: set preview LOCAL OK":
					this.m_errMessage = "Encoder GetPreview(" + this.m_w1Hnd + ") Refused";
					this.m_errCode = (int) (4096 + 1);
				  	mnapi_udp_close(this.m_encoderHandle);
				  	this.m_encoderHandle = 0;
					return false;
				case "CINSP: set preview FAILED":
					this.m_errMessage = "Encoder GetPreview Failed";
					this.m_errCode = (int) (4096 + 1);
				  	mnapi_udp_close(this.m_encoderHandle);
				  	this.m_encoderHandle = 0;
					return false;
				default:
					if (arg1.Length > 0) 
					{
						this.m_errMessage = "Encoder Garbled Response [" + arg1 + "]";
						this.m_errCode = (int) 3;
				  		mnapi_udp_close(this.m_encoderHandle);
				  		this.m_encoderHandle = 0;
						return false;
					} else 
		  	 		  if (!this._isDVR_remote(false))
		  	 		  {
		  	 		    this.m_errMessage = "Encoder OffLine";
		  	 		    this.m_errCode = (int) 0;
		  	 		    this.m_errMessage = "Encoder OffLine";
		  	 		    this.m_errCode = (int) 3;
		  	 		    mnapi_udp_close(this.m_encoderHandle);
		  	 		    this.m_encoderHandle = 0;
						return false;
		  	 		  } else
		  	 		  {
		  	 		    this.m_errMessage = "Encoder OffLine";
		  	 		    this.m_errCode = (int) 3;
		  	 		    mnapi_udp_close(this.m_encoderHandle);
		  	 		    this.m_encoderHandle = 0;
                                            return false;
					  }
				}

				// Asks the recorder to back up its settings before this class changes them. Close
				// sends "set loadRegBackup" to restore them.
				str = "set saveRegBackup";
			        arg1 = this.SendMediaNET(str, 200);
				
				if (arg1 == "")
				{
					arg1 = "ERROR";
				}

                                // Each template is split into a directory, which is mapped to the
                                // recorder's path view, and a base name, which is sent as the
                                // prefix.
                                string mountedFileTemplatePath = qsrTools.dirname(m_fileTemplate);
                                string mountedFileTemplate = qsrTools.basename(m_fileTemplate);
                                string mountedClipTemplatePath = qsrTools.dirname(m_clipTemplate);
                                string mountedClipTemplate = qsrTools.basename(m_clipTemplate);
                                string mountedStillTemplatePath = qsrTools.dirname(m_stillTemplate);
                                string mountedStillTemplate = qsrTools.basename(m_stillTemplate);


                                // Turning off the recorder's automatic session, sequence, date and
                                // time additions keeps its file names equal to the templates, so
                                // later local lookups find the files.
                                str = "set setup store_path=\"" + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, mountedFileTemplatePath) + "\" store_prefix=\"" + mountedFileTemplate + "\" store_add_ssno=false store_add_seqno=false store_add_date=false store_add_time=false clip_path=\"" + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, mountedClipTemplatePath) + "\" clip_prefix=\"" + mountedClipTemplate + "\" clip_add_seqno=false clip_add_date=false clip_add_time=false still_path=\"" + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, mountedStillTemplatePath) + "\" still_prefix=\"" + mountedStillTemplate + "\" still_add_seqno=false still_add_date=false still_add_time=false";
			        arg1 = this.SendMediaNET(str, 200);
				
				// Open reports "Encoder Ready" and returns true whatever the replies to the
				// backup, setup and signal commands were.
				if (arg1 == "")
				{
					arg1 = "ERROR";
				}
				this.m_errMessage = "Encoder Ready";
				this.m_errCode = (int) 0;

				if (this.m_encoderUseUdp)
				{
				  if (this._isDVR_remote(false)) str = "signal udp " + this.m_encoderUdpPort + " " + PelnoVoMNET.GetLocalIPAddress();
				  else str = "signal udp " + this.m_encoderUdpPort + " 127.0.0.1";
			          arg1 = this.SendMediaNET(str, 200);
				
				  if (arg1 == "")
				  {
					arg1 = "ERROR";
				  }
				}
                                
				return true;
			  } else
			  {
				this.m_errMessage = "Could not initialise UDP Port";
				this.m_errCode = (int) 3;
				return false;
			  }
			}

		} else
		{
			this.m_errMessage = "Encoder SDK Failed to Initialise";
			this.m_errCode = (int) 6;
			return false;
		}
	}

	/// <summary>
	/// The order matters: stop any file recording, restore the settings saved by Open, then switch
	/// preview off, and only after that clear the handle, since commands are sent only while
	/// m_encoderHandle is nonzero.
	/// </summary>
	public override void Close()
	{
		if (this.m_hSdk != 0 && this.m_encoderHandle != 0)
		{
			String arg1;

			if (this.ib_isFileRecording)
			{
			  arg1 = this.SendMediaNET("stop");
			  this.ib_isFileRecording = false;
			}
                        arg1 = this.SendMediaNET("set loadRegBackup");
		        arg1 = this.SendMediaNET("preview 0");
			
			this.m_encoderHandle = 0;

			ib_isFileRecording = false;

			this.m_errMessage = "OK";
			this.m_errCode = (int) 0;
			
		} else
		{
			this.m_errMessage = "Not Open";    			//error 			:Not Open 
			this.m_errCode = (int) 256;
		}

	}

	/// <summary>
	/// Sends the same path and prefix settings as Open, without the automatic-naming flags. When
	/// the connection is not open it does nothing and leaves the error fields unchanged.
	/// </summary>
	public override void SyncFileTemplates(string a_fileExample, string a_clipExample, string a_stillExample)
	{
		if (this.m_encoderHandle != 0)
		{
			string mountedFileTemplatePath = qsrTools.dirname(a_fileExample);
			string mountedFileTemplate = qsrTools.basename(a_fileExample);
			string mountedClipTemplatePath = qsrTools.dirname(a_clipExample);
			string mountedClipTemplate = qsrTools.basename(a_clipExample);
			string mountedStillTemplatePath = qsrTools.dirname(a_stillExample);
			string mountedStillTemplate = qsrTools.basename(a_stillExample);

			string str = "set setup store_path=\"" + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, mountedFileTemplatePath) + "\" store_prefix=\"" + mountedFileTemplate + "\" clip_path=\"" + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, mountedClipTemplatePath) + "\" clip_prefix=\"" + mountedClipTemplate + "\" still_path=\"" + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, mountedStillTemplatePath) + "\" still_prefix=\"" + mountedStillTemplate + "\"";
		        string arg1 = this.SendMediaNET(str);
		}
	}

	//
	// Record to File -----------
	//

	public override bool Record()
	{
		// A second Record while one is active is refused with 513 instead of being sent to the
		// recorder.
		if (this.m_hSdk != 0 && this.m_encoderHandle != 0)
		{
			if (this.ib_isFileRecording)
			{
				this.m_errMessage = "Record Already Active";
				this.m_errCode = (int) (256 + 256 + 1);

				return false;
			} else
			{
				String str;
				String arg1;


                                string mountedFileTemplatePath = qsrTools.dirname(m_fileTemplate);
                                string mountedFileTemplate = qsrTools.basename(m_fileTemplate);


                                // The store path and prefix are pushed before each recording, so a
                                // changed m_fileTemplate takes effect on the next Record. The
                                // reply to this setup command is not checked.
                                arg1 = "set setup store_path=\"" + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, mountedFileTemplatePath) + "\" store_prefix=\"" + mountedFileTemplate + "\"";
				str = this.SendMediaNET(arg1);
				
				arg1 = "record";
				str = this.SendMediaNET(arg1);
				// Success requires an exact match with "CINSP: RECORD ok". Any other reply,
				// including "" on timeout, becomes the error message with code 512.
				if (str != "CINSP: RECORD ok")
				{
					this.m_errMessage = str;
					this.m_errCode = (int) (256 + 256);
					return false;
				} else 
				{

				  this.ib_isFileRecording = true;
				  this.m_errCode = (int) 0;
				  this.m_errMessage = str;
				  this.m_errCode = (int) 0;
				  return true;
				}
			}
		} else
		{
			this.m_errMessage = "Not Open";    			//error 			:Not Open 
			this.m_errCode = (int) 256;
			return false;
		}
	}

	/// <summary>
	/// The store path and prefix come from asFilename alone. The recording is started with the same
	/// "record" command as the other overloads.
	/// </summary>
	public override bool Record(String asFilename, int aDuration, int aFilenumber)
	{
		if (this.m_hSdk != 0 && this.m_encoderHandle != 0)
		{
			if (this.ib_isFileRecording)
			{
				this.m_errMessage = "Record Already Active";
				this.m_errCode = (int) (256 + 256 + 1);

				return false;
			} else
			{
				String str;
				String arg1;
				
                                string mountedFileTemplatePath = qsrTools.dirname(asFilename);
                                string mountedFileTemplate = qsrTools.basename(asFilename);


                                arg1 = "set setup store_path=\"" + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, mountedFileTemplatePath) + "\" store_prefix=\"" + mountedFileTemplate + "\"";
				str = this.SendMediaNET(arg1);
				
				arg1 = "record";
				str = this.SendMediaNET(arg1);
				if (str == "CINSP: RECORD ok")
				{
				  this.ib_isFileRecording = true;
				  this.m_errMessage = "OK";
				  this.m_errCode = (int) 0;
				  return true;
				} else 
				{
				  this.ib_isFileRecording = false;
				  this.m_errMessage = str;
				  this.m_errCode = (int) (256 + 256);
				  return false;
			
				}
			}
		} else
		{
			this.m_errMessage = "Not Open";    			//error 			:Not Open 
			this.m_errCode = (int) 256;
			return false;
		}
	}

	/// <summary>
	/// Uses m_fileTemplate for path and prefix and then sends "record", like the parameterless
	/// overload.
	/// </summary>
	public override bool Record(int aDuration)
	{
		if (this.m_hSdk != 0 && this.m_encoderHandle != 0)
		{
			if (this.ib_isFileRecording)
			{
				this.m_errMessage = "Record Already Active";
				this.m_errCode = (int) (256 + 256 + 1);

				return false;
			} else
			{
				String str;
				String arg1;
                                string mountedFileTemplatePath = qsrTools.dirname(m_fileTemplate);
                                string mountedFileTemplate = qsrTools.basename(m_fileTemplate);
                                arg1 = "set setup store_path=\"" + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, mountedFileTemplatePath) + "\" store_prefix=\"" + mountedFileTemplate + "\"";
				str = this.SendMediaNET(arg1);
				
				str = this.SendMediaNET("record");
				if (str != "CINSP: RECORD ok")
				{
					this.m_errMessage = str;
					this.m_errCode = (int) (256 + 256);
					return false;
				} else
				{
				this.ib_isFileRecording = true;
				this.m_errMessage = "OK";
				this.m_errCode = (int) 0;
				return true;
				}
			}

		}
                else 
		{
			this.m_errMessage = "Not Open";    			//error 			:Not Open 
			this.m_errCode = (int) 256;
			return false;
		}
	}

	public override bool Pause()
	{
		this.m_errMessage = "Not Supported";
		this.m_errCode = (int) 4096;
		return false;
	}

	/// <summary>
	/// The recording flag is cleared and true is returned whatever the recorder replies to "stop".
	/// Calling Stop when not recording returns false with 514.
	/// </summary>
	public override bool Stop()
	{
		if (this.m_hSdk != 0 && this.m_encoderHandle != 0)
		{
			if (this.ib_isFileRecording)
			{
				String str;

				str = this.SendMediaNET("stop");
				this.ib_isFileRecording = false;
				this.m_errMessage = "OK";
				this.m_errCode = (int) 0;
				return true;
			} else
			{
				this.m_errMessage = "Not Recording";
				this.m_errCode = (int) (256 + 256 + 2);
				return false;
			}
		} else
		{
			this.m_errMessage = "Not Open";    			//error 			:Not Open 
			this.m_errCode = (int) 256;
			return false;
		}
	}

	//
	// Stills -----------
	//
	public override bool Still(String asFilename)
	{
		if (this.m_hSdk != 0 && this.m_encoderHandle != 0)
		{
			String str;
			String arg1;
                        string mountedFileTemplatePath = qsrTools.dirname(asFilename);
                        string mountedFileTemplate = qsrTools.basename(asFilename);
                        // The still path and prefix are set with automatic numbering, date and
                        // time disabled, so the recorder writes exactly the requested name.
                        arg1 = "set setup still_path=\"" + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, mountedFileTemplatePath) + "\" still_prefix=\"" + mountedFileTemplate + "\" still_add_seqno=false still_add_date=false still_add_time=false";
			str = this.SendMediaNET(arg1);
				
                        // The full requested path is mapped to the recorder's view and sent with
                        // the command, using the default 1500 ms timeout.
                        arg1 = "still " + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, asFilename);
			str = this.SendMediaNET(arg1);
			// Only this exact critical-failure reply returns false, with code 5. Every other
			// reply, including "", counts as success.
			if (str == "CINSP: ERR STILL failed - Critical ENCODER failure. Please RESTART")
			{
				this.m_errMessage = str;
				this.m_errCode = (int) 5;
				return false;
			} else
			{

                          // The 13-character prefix "CINSP: STILL " is skipped, so "CINSP: STILL
                          // X\a.jpg" yields the recorder path X\a.jpg, which is then mapped back
                          // to a local path. A reply of 13 characters or fewer clears m_stillName.
                          if (str.Length > 13)
                          {
                            this.m_stillName = qsrTools.remote2localFileName(m_localBasePath, m_remoteBasePath, str.Substring(13));

                            FileInfo f = new FileInfo(this.m_stillName);
			    // When the JPEG is missing but a .bmp with the same name exists, the bitmap is
			    // converted to JPEG at the expected path and then deleted. Replace changes every
			    // ".jpg" in the path, not only the extension.
			    if (!(f.Exists)) 
			    {
                                string bmpValue = this.m_stillName;
                                bmpValue = bmpValue.Replace(".jpg", ".bmp");
                                f = new FileInfo(bmpValue);
				if (f.Exists) 
				{
					Image bmpImage;
		                        bmpImage = Image.FromFile(bmpValue);
					bmpImage.Save(this.m_stillName, System.Drawing.Imaging.ImageFormat.Jpeg);
					bmpImage.Dispose();
					bmpImage = null;
					bmpImage = null;
					try
					{
					// A failed delete is swallowed, so the still still counts as taken and a
					// leftover .bmp may remain.
					System.IO.File.Delete(bmpValue);
					}
					catch (System.Exception ex)
					{
					string ex_Message = ex.Message;
					string ex_toString = ex.ToString();
					}
				}
			    }
                          } else this.m_stillName = "";

				this.m_errMessage = str;
		                
				str = this.SendMediaNET("get sequence_no");


				// The 19-character prefix "CINSP: sequence_no=" is skipped, so "CINSP:
				// sequence_no=42" gives 42 and a shorter reply gives 0. A non-numeric tail makes
				// Convert.ToInt32 throw out of this method.
				if (str.Length > 19) m_stillNumber = Convert.ToInt32(str.Substring(19)); else m_stillNumber = 0;
				this.m_errCode = (int) 0;
				return true;
			

			}
			

		} else
		{
			this.m_errMessage = "Not Open";    			//error 			:Not Open 
			this.m_errCode = (int) 256;
			return false;
		}
	}
	
	/// <summary>
	/// Works like Still, but sets only still path and prefix and allows 3000 ms for the still
	/// command to reply.
	/// </summary>
	public override bool StillRequest(String asFilename)
	{
		if (this.m_hSdk != 0 && this.m_encoderHandle != 0)
		{
			String str;
			String arg1;
                        string mountedFileTemplatePath = qsrTools.dirname(asFilename);
                        string mountedFileTemplate = qsrTools.basename(asFilename);
                        arg1 = "set setup still_path=\"" + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, mountedFileTemplatePath) + "\" still_prefix=\"" + mountedFileTemplate + "\"";
			str = this.SendMediaNET(arg1);
				
                        arg1 = "still " + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, asFilename);
			str = this.SendMediaNETex(arg1, 3000);
			if (str == "CINSP: ERR STILL failed - Critical ENCODER failure. Please RESTART")
			{
				this.m_errMessage = str;
				this.m_errCode = (int) 5;
				return false;
			} else
			{

                          if (str.Length > 13)
                          {
                            this.m_stillName = qsrTools.remote2localFileName(m_localBasePath, m_remoteBasePath, str.Substring(13));

                            FileInfo f = new FileInfo(this.m_stillName);
			    if (!(f.Exists)) 
			    {
                                string bmpValue = this.m_stillName;
                                bmpValue = bmpValue.Replace(".jpg", ".bmp");
                                f = new FileInfo(bmpValue);
				if (f.Exists) 
				{
					Image bmpImage;
		                        bmpImage = Image.FromFile(bmpValue);
					bmpImage.Save(this.m_stillName, System.Drawing.Imaging.ImageFormat.Jpeg);
					bmpImage.Dispose();
					bmpImage = null;
					bmpImage = null;
					try
					{
					System.IO.File.Delete(bmpValue);
					}
					catch (System.Exception ex)
					{
					string ex_Message = ex.Message;
					string ex_toString = ex.ToString();
					}
				}
			    }
                          } else this.m_stillName = "";
                          
				this.m_errCode = (int) 0;
				this.m_errMessage = str;
		                
				str = this.SendMediaNET("get sequence_no");



				if (str.Length > 19) m_stillNumber = Convert.ToInt32(str.Substring(19)); else  m_stillNumber = 0;
				this.m_errCode = (int) 0;
				return true;
			

			}
			

		} else
		{
			this.m_errMessage = "Not Open";    			//error 			:Not Open 
			this.m_errCode = (int) 256;
			return false;
		}
	}
	
	/// <summary>
	/// Moves the last still to asFilename. A failed move returns false with its message.
	/// </summary>
	public override bool StillSave(String asFilename)
	{
	  // When the still is already at asFilename nothing is moved. Otherwise File.Move throws if
	  // the target already exists or the source is missing, and that failure returns code 5.
	  if (this.m_stillName != asFilename) 
	  {
		try
		{
		System.IO.File.Move( this.m_stillName, asFilename);
		}
		catch (System.Exception ex)
		{
		this.m_errMessage = ex.Message;
		this.m_errCode = (int) 5;
		return false;
		}
	  }
	  this.m_errMessage = "OK";
	  this.m_errCode = (int) 0;
	  return true;
	}


	//
	// Clip to File -----------
	//
	public override bool ClipOpen()
	{
		// The error fields are set to OK before the check, so a false return also carries message
		// "OK" and code 0.
		this.m_errMessage = "OK";
		this.m_errCode = (int) 0;
	  // A clip handle of 1 means already open, so a second ClipOpen returns false. The handle is
	  // only a local flag, and no command is sent.
	  if (this.m_hSdk != 0 && this.m_encoderHandle != 0 && this.m_clipEncoderHandle != 1)
	  {
		this.m_clipEncoderHandle = 1;
		return true;
	  } else
	  {
		return false;
	  }
	}

	public override bool ClipRecord()
	{
		if (this.m_hSdk != 0 && this.m_encoderHandle != 0)
		{
			if (this.ib_isClipRecording)
			{
				this.m_errMessage = "Record Already Active";
				this.m_errCode = (int) (256 + 256 + 1);

				return false;
			} else
			{
				String str, arg1, filename;
				
				StringBuilder evalBuffer = new StringBuilder(1024);
				// The clip file name is built from m_clipTemplate, the media type chosen in Open
				// and m_clipNumber. The recorder gets its directory as clip_path and its base name
				// as clip_prefix.
				mp4api_templateEval(m_clipTemplate, m_mediaType, m_clipNumber, evalBuffer);
				filename = evalBuffer.ToString();
                                string mountedClipTemplatePath = qsrTools.dirname(filename);
                                string mountedClipTemplate = qsrTools.basename(filename);


                                arg1 = "set setup clip_path=\"" + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, mountedClipTemplatePath) + "\" clip_prefix=\"" + mountedClipTemplate + "\"";
                                str = this.SendMediaNET(arg1);
				
                                arg1 = "clipstart " + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, filename);
				str = this.SendMediaNET(arg1);
				// Clip replies are matched by ordinal prefix, so text after "CINSP: CLIPSTART ok"
				// does not cause a failure.
				if (!str.StartsWith("CINSP: CLIPSTART ok", StringComparison.Ordinal))
				{
					this.m_errMessage = str;
					this.m_errCode = (int) (256 + 256);
					return false;
				} else 
				{
				  this.ib_isClipRecording = true;
				  // The clip start time uses the same offset and divisor as the blackbox start
				  // time, so both are counted on the same scale.
				  this.m_clipStartTime = (int) ((DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / c_FileTimeMultipler);
				  // m_clipName keeps the local evaluated name, not the remote path sent to the
				  // recorder.
				  this.m_clipName = filename;
				  this.m_errCode = (int) 0;
				  this.m_errMessage = str;
				  this.m_errCode = (int) 0;
				  return true;
				}
			}
		} else
		{
			this.m_errMessage = "Not Open";    			//error 			:Not Open 
			this.m_errCode = (int) 256;
			return false;
		}
	}

	public override bool ClipRecord(String asFilename, int aDuration, int aFilenumber)
	{
		if (this.m_hSdk != 0 && this.m_encoderHandle != 0)
		{
			if (this.ib_isClipRecording)
			{
				this.m_errMessage = "Record Already Active";
				this.m_errCode = (int) (256 + 256 + 1);

				return false;
			} else
			{
				String str, arg1, filename;
				
				StringBuilder evalBuffer = new StringBuilder(1024);
				// asFilename is used as the template, but the clip number is still m_clipNumber.
				mp4api_templateEval(asFilename, m_mediaType, m_clipNumber, evalBuffer);
				filename = evalBuffer.ToString();
                                string mountedClipTemplatePath = qsrTools.dirname(filename);
                                string mountedClipTemplate = qsrTools.basename(filename);


                                arg1 = "set setup clip_path=\"" + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, mountedClipTemplatePath) + "\" clip_prefix=\"" + mountedClipTemplate + "\"";
				str = this.SendMediaNET(arg1);
				
				// With an MP4 codec the recorder is sent "clipfor" with the duration, and
				// otherwise "clipstart". Either way, success requires a reply starting with
				// "CINSP: CLIPSTART ok".
				if (this.m_mediaCodec.ToUpper() == "MP4")
				{
				  arg1 = "clipfor " + aDuration + " " + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, filename);
				} else
				{
                                        arg1 = "clipstart " + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, filename);
				}
				str= this.SendMediaNET(arg1);
				if (str.StartsWith("CINSP: CLIPSTART ok", StringComparison.Ordinal))
				{
				  this.ib_isClipRecording = true;
				  this.m_clipStartTime = (int) ((DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / c_FileTimeMultipler);
				  this.m_clipName = filename;
				  this.m_errMessage = "OK";
				  this.m_errCode = (int) 0;
				  return true;
			
				} else 
				{
				  this.ib_isClipRecording = false;
				  this.m_errMessage = str;
				  this.m_errCode = (int) (256 + 256);
				  return false;
			
				}
			}
		} else
		{
			this.m_errMessage = "Not Open";    			//error 			:Not Open 
			this.m_errCode = (int) 256;
			return false;
		}
	}

	/// <summary>
	/// Same flow as the three-argument overload, but the template comes from m_clipTemplate.
	/// </summary>
	public override bool ClipRecord(int aDuration)
	{
		if (this.m_hSdk != 0 && this.m_encoderHandle != 0)
		{
			if (this.ib_isClipRecording)
			{
				this.m_errMessage = "Record Already Active";
				this.m_errCode = (int) (256 + 256 + 1);

				return false;
			} else
			{
				String str, arg1, filename;

				StringBuilder evalBuffer = new StringBuilder(1024);
				mp4api_templateEval(m_clipTemplate, m_mediaType, m_clipNumber, evalBuffer);
				filename = evalBuffer.ToString();
                                string mountedClipTemplatePath = qsrTools.dirname(filename);
                                string mountedClipTemplate = qsrTools.basename(filename);


                                arg1 = "set setup clip_path=\"" + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, mountedClipTemplatePath) + "\" clip_prefix=\"" + mountedClipTemplate + "\"";
								str = this.SendMediaNET(arg1);
				if (this.m_mediaCodec.ToUpper() == "MP4")
				{
				  arg1 = "clipfor " + aDuration + " " + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, filename);
				} else
				{
                                        arg1 = "clipstart " + qsrTools.local2remoteFileName(m_localBasePath, m_remoteBasePath, filename);
				}
				str = this.SendMediaNET(arg1);
				if (!str.StartsWith("CINSP: CLIPSTART ok", StringComparison.Ordinal))
				{
					this.m_errMessage = str;
					this.m_errCode = (int) (256 + 256);
					return false;
				} else 
				{
				  this.ib_isClipRecording = true;
				  this.m_clipStartTime = (int) ((DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / c_FileTimeMultipler);
				  this.m_clipName = filename;
				  this.m_errMessage = "OK";
				  this.m_errCode = (int) 0;
				  return true;
				}
			}

		} else
		{
			this.m_errMessage = "Not Open";    			//error 			:Not Open 
			this.m_errCode = (int) 256;
			return false;
		}
	}

	public override bool ClipStop()
	{
		if (this.m_hSdk != 0 && this.m_encoderHandle != 0)
		{
			if (this.ib_isClipRecording)
			{
				String str;

				// The flag is cleared and true is returned whatever the recorder replies to
				// "clipstop".
				str = this.SendMediaNET("clipstop");
				this.ib_isClipRecording = false;
				this.m_errMessage = "OK";
				this.m_errCode = (int) 0;
				return true;
			} else
			{
				this.m_errMessage = "Not Recording";
				this.m_errCode = (int) (256 + 256 + 2);
				return false;
			}

		} else
		{
			this.m_errMessage = "Not Open";    			//error 			:Not Open 
			this.m_errCode = (int) 256;
			return false;
		}
	}

	/// <summary>
	/// Only clears the local clip handle. No clipstop is sent and ib_isClipRecording is left as it
	/// is.
	/// </summary>
	public override bool ClipClose()
	{
		this.m_errMessage = "OK";
		this.m_errCode = (int) 0;
		this.m_clipEncoderHandle = 0;
		return true;
	}


	//
	// Blackbox to File -----------
	//
	public override bool BlackBoxOpen()
	{
	  // Opening the blackbox requires only m_hSdk, not an open encoder connection, and sends
	  // nothing to the recorder.
	  if (this.m_hSdk != 0 && this.m_blackboxEncoderHandle == 0)
	  {
		m_blackboxEncoderHandle = 1;
		this.m_errMessage = "OK";
		this.m_errCode = (int) 0;
		return true;
	  } else
	  {
		// A second open returns 257. A zero m_hSdk, meaning Open has never run, returns 4096.
		if (this.m_blackboxEncoderHandle != 0)
		{
			this.m_errMessage = "BlackBox Already Open";    			//error 			:Already Open 
			this.m_errCode = (int) 256 + 1;
			return false;
		} else
		{
			this.m_errMessage = "Unsupported";    			//error 			:Unsupported 
			this.m_errCode = (int) (256 * 16);
			return false;
		}

	  }
	}

	public override bool BlackBoxRecord()
	{
		if (this.m_hSdk != 0 && this.m_blackboxEncoderHandle != 0)
		{
			if (this.ib_isBlackboxRecording)
			{
				this.m_errMessage = "BlackBox Already Active";
				this.m_errCode = (int) (256 + 256 + 1);

				return false;
			} else
			{
				String str, arg1;
				
				arg1 = "bbstart";
				str = this.SendMediaNET(arg1);
				if (!str.StartsWith("CINSP: BBSTART ok", StringComparison.Ordinal))
				{
					this.m_errMessage = str;
					this.m_errCode = (int) (256 + 256);
					return false;
				} else 
				{
				  this.ib_isBlackboxRecording = true;
				  this.m_bbStartTime = (int) ((DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / c_FileTimeMultipler);
				  // The 17-character prefix "CINSP: BBSTART ok" is skipped, so a reply "CINSP:
				  // BBSTART ok X" stores " X" as m_bbName, including the separator.
				  this.m_bbName = str.Substring(17);
				  this.m_errCode = (int) 0;
				  this.m_errMessage = str;
				  return true;
				}
			}

		} else
		{
			this.m_errMessage = "Not Open";    			//error 			:Not Open 
			this.m_errCode = (int) 256;
			return false;
		}
	}

	public override bool BlackBoxStop()
	{
		if (this.m_hSdk != 0 && this.m_blackboxEncoderHandle != 0)
		{
			if (!this.ib_isBlackboxRecording)
			{
				this.m_errMessage = "Not Recording";
				this.m_errCode = (int) (256 + 256 + 2);

				return false;
			} else
			{
				String str, arg1;
				
				arg1 = "bbstop";
				str = this.SendMediaNET(arg1);
				// An unexpected bbstop reply leaves the blackbox marked as recording and reports
				// 65535.
				if (!str.StartsWith("CINSP: BBSTOP ok", StringComparison.Ordinal))
				{
					this.m_errMessage = str;
					this.m_errCode = 65535;
					return false;
				} else 
				{
				    this.ib_isBlackboxRecording = false;
				    this.m_errCode = (int) 0;
				    this.m_errMessage = "OK";
				  return true;
				}
			}
		} else
		{
			this.m_errMessage = "Not Open";    			//error 			:Not Open 
			this.m_errCode = (int) 256;
			return false;
		}
	}

	/// <summary>
	/// Clears only the handle. ib_isBlackboxRecording keeps its value, so a later BlackBoxRecord
	/// after reopening is refused until the flag is cleared.
	/// </summary>
	public override bool BlackBoxClose()
	{
		this.m_errMessage = "OK";
		this.m_errCode = (int) 0;
		m_blackboxEncoderHandle = 0;
		return true;
	}

	public override bool SetProperty(String aProperty, String aValue)
	{
	  // Base class properties are checked first, so a base property with the same name would take
	  // precedence over the two path properties here.
	  if (base.SetProperty(aProperty, aValue)) return true;
	  else {
		switch (aProperty)
		{
		  case "remoteBasePath":
		    this.m_remoteBasePath = aValue;
		    return true;
		  case "localBasePath":
		    this.m_localBasePath = aValue;
		    return true;

		  default:
			return false;
		}
	  }
	}

	/// <summary>
	/// Unknown names return false and leave aValue as passed in.
	/// </summary>
	public override bool GetProperty(String aProperty, ref String aValue)
	{
	  if (base.GetProperty(aProperty, ref aValue)) return true;
	  else
	  {
		switch (aProperty)
		{
		  case "remoteBasePath":
		    aValue = this.m_remoteBasePath;
		    return true;

		  case "localBasePath":
		    aValue = this.m_localBasePath;
		    return true;

		  default:
			return false;
		}
	  }
	}

#endregion
	}

}
