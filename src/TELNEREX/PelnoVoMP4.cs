using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Security;
using TELNEREX;
namespace TELNEREX {
	/// <summary>
	/// This implements the PelnoVoEncoder base class and wraps 
	/// MicroDisplays mp4sdk.dll into mostly a drop-in replacement for mcapi.dll
	/// 
	/// since April 2013 this now also wraps the MicroDisplays clip API, which allows
	/// independent control of the clip subsystem from the continuous record and still subsystems
	/// </summary>
	class PelnoVoMP4 : PelnoVoEncoder {

		// this is the encoder settings struct.
		public struct mp4enc_config_t {
			private int dwBrightness;
			private int dwContrast;
			private int dwSaturation;
			private int dwHue;
			private int dwGeometry;
			private int dwGeometry_x;
			private int dwGeometry_y;
			private int dwFrameRate;
			private int dwBitRate;
			private int dwVideoStandard;
		}

#region constants and imports

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern String mp4api_version();

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_init();

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_shutdown(Int32 apiHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_error_GetLastCode(Int32 apiHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern String mp4api_error_GetLastMessage(Int32 apiHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_SetCallback(Int32 apiHandle, Int32 CallbackWindowHandle, Int32 CallbackMessageID);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_encoder_open(Int32 apiHandle, String EncoderHostIP, String EncoderUID, String EncoderPWD, Int32 PreviewWHnd, Int32 CallbackWindowHandle, Int32 CallbackMessageID);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_encoder_openEx2(Int32 apiHandle, String EncoderHostIP, String EncoderMulticastIP, String EncoderUID, String EncoderPWD,
										Int32 EncCmdPort, Int32 EncAuthPort, Int32 EncVideoPort, Int32 EncAudioPort,
										Int32 PreviewWHnd, Int32 CallbackWindowHandle, Int32 CallbackMessageID);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_encoder_asyncopen(Int32 apiHandle, String EncoderHostIP, String EncoderUID, String EncoderPWD, Int32 PreviewWHnd, Int32 CallbackWindowHandle, Int32 CallbackMessageID);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern String mp4api_encoder_version(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_encoder_GetConfig(Int32 EncoderHandle, ref mp4enc_config_t EncConfig);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_encoder_GetFileInfo(Int32 EncoderHandle, StringBuilder pFileName, ref Int32 FileStartTime);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_encoder_templateEval(Int32 EncoderHandle, String pTemplate, StringBuilder pFileName);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_templateEval(String pTemplate, String pFileExtension, Int32 fileNumber, StringBuilder pFileName);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_encoder_SetConfig(Int32 EncoderHandle, ref mp4enc_config_t EncConfig);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_encoder_SetCallback(Int32 EncoderHandle, Int32 CallbackWindowHandle, Int32 CallbackMessageID);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_encoder_SetSynchronise(Int32 EncoderHandle, Int32 bUseFileSynchronisation);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_encoder_close(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_SetWindow(Int32 EncoderHandle, Int32 PreviewWindowHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_ReSize(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_Stretch(Int32 EncoderHandle, Int32 bStretch);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_Play(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_PlaySpeed(Int32 EncoderHandle, double rSpeed);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_FullScreen(Int32 EncoderHandle, Int32 bFullScreen);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_PlayForward(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_PlayReverse(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_Pause(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_FrameForward(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_FrameBackward(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_Stop(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_GetVolume(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_Mute(Int32 EncoderHandle, Int32 bMute);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_SetVolume(Int32 EncoderHandle, Int32 NewVolume);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_preview_DecodeIFrameOnly(Int32 EncoderHandle, Int32 bIFrameOnly);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_image_GrabStill(Int32 EncoderHandle, Int32 bWait);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_image_IsStillValid(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_image_GetStillInfo(Int32 EncoderHandle, ref Int32 TimeStamp, ref Int32 iWidth, ref Int32 iHeight, ref Int32 iDepth);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_image_SaveStill(Int32 EncoderHandle, String fileName);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_record_SetFileType(Int32 EncoderHandle, Int32 bAVI);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_record_Start(Int32 EncoderHandle, String filename, Int32 userFileID);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_record_Stop(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_record_ScheduleStart(Int32 EncoderHandle, String fileTemplate, Int32 duration, Int32 initialFileNumber, Int32 nFiles);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_record_ScheduleStop(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_clip_Start(Int32 EncoderHandle, String filename, Int32 clipFIleNumber, Int32 clipMaxDuration, Int32 clipPreRoll);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_clip_Stop(Int32 EncoderHandle);

		[DllImport("mp4sdk.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		private static extern Int32 mp4api_clip_GetFileInfo(Int32 EncoderHandle, StringBuilder pFileName, ref Int32 FileStartTime, ref Int32 FileDuration, ref Int32 FileId, ref Int32 PreRollGops, ref Int32 MaxDurationSecs);

#endregion

		private bool ib_useClipSDK = true;
		private int ii_mute = 1;

		public PelnoVoMP4(Int32 appHandle, Int32 msgID, Int32 clipMsgID, Int32 blackboxMsgID) : base(appHandle, msgID, clipMsgID, blackboxMsgID)
		{
			m_version = "PelnoVoMP4,"+mp4api_version();
			m_type = "PelnoVoMP4";

			m_encoderIP = "203.0.113.10";
			m_encoderCmd = 80;
			m_encoderUser = "Admin";
			m_encoderPwd = "<encoder-password>";

			m_mediaType = "avi";
			m_mediaCodec = "MP4";
		}

		/// <summary>
		/// The encoder connection is closed before the SDK is shut down, because the encoder handle
		/// belongs to the SDK instance. Both handles are zeroed so a later Shutdown call does
		/// nothing twice.
		/// </summary>
		~PelnoVoMP4()
		{
			if(m_hSdk !=0)
			{
				if (m_encoderHandle != 0)
				{
					mp4api_encoder_close(m_encoderHandle);
					m_encoderHandle = 0;
				}
				mp4api_shutdown(m_hSdk);
				m_hSdk = 0;
			}
		}

    //@{
	public override string Version
	{ 
		get{ 
			string s = mp4api_version();
			return s;
		}
	}

	/*!
    @brief Close the API and destroy an instance of the object.
    */
	public override void Shutdown()
	{
		if (m_hSdk != 0)
		{
			if (m_encoderHandle != 0)
			{
				mp4api_encoder_close(m_encoderHandle);
				m_encoderHandle = 0;
			}
			mp4api_shutdown(m_hSdk);
			m_hSdk = 0;
			m_status = "OFFLINE";
		}
	}


	/*!
	@brief Returns a part of the API version in the form X.X(.XX)
	*/
	private double VersionAsFloat(String a_VersionPart)
	{
		String s = Version;
		// The major part runs up to the first '.' found from index 2 on, so it keeps one dot. For
		// "1.1.17-3" the major part is "1.1", the build is "17" and the revision is "3".
		var m_decimalpoint = s.IndexOf('.', 2);
		var m_decimalsubb = s.IndexOf('-', 0);
		var s_major = s.Substring(0, m_decimalpoint);
		var s_minor = "";
		var s_revision = s.Substring(m_decimalsubb + 1, s.Length - m_decimalsubb - 1);
		s_minor = s.Substring(m_decimalpoint + 1, m_decimalsubb - m_decimalpoint - 1);
		// A part that does not convert to a number returns 0.0, which makes Open take the older
		// open call.
		try 
		{ 
			switch(a_VersionPart)
			{
			case "rev":
				return System.Convert.ToDouble(s_revision);
			case "build":
				return System.Convert.ToDouble(s_minor);
			default:
				return System.Convert.ToDouble(s_major);
			}
		}
		catch{
			return 0.0;
		}
	}

	/*!
	@brief Set the view window handle
	*/
    public override int previewHwnd
    {
		set { 
			m_w1Hnd = value;
			// A zero window pauses the preview instead of stopping it. A new window is attached
			// first and then played.
			if(m_encoderHandle != 0)
			{
				if(m_w1Hnd == 0)
				{	
					mp4api_preview_Pause(m_encoderHandle);
				}else
				{
					mp4api_preview_SetWindow(m_encoderHandle, m_w1Hnd);
					mp4api_preview_Play(m_encoderHandle);
				}
			}
		}
    }

	/*!
	@brief Get the name of the file being recorded to
	*/
	public override string fileName
	{ 
		get{ 
			long l_Now = System.DateTime.Now.ToFileTime() / c_FileTimeMultipler;
			StringBuilder l_buffer;

			// avoid doing this too often
			if (l_Now > m_recLastQueryTime)
			{
				l_buffer = new StringBuilder(256);
				m_recLastQueryTime = l_Now;
				mp4api_encoder_GetFileInfo(m_encoderHandle, l_buffer, ref m_fileStartTime);
				m_fileName = l_buffer.ToString();
			}
			return m_fileName; 
		}
	}

	/*!
	@brief Guess the name of the next file that would be recorded
	*/
	public override String guessFilename(String asFileTemplate)
	{
		StringBuilder fname = new StringBuilder(256);
		mp4api_encoder_templateEval(m_encoderHandle, asFileTemplate, fname);
		return fname.ToString();
	}

	/*!
	@brief Return the time now measured relative to the start of the recording file
	*/
	public override double recTimecode 
	{
		get{
			long l_Now = System.DateTime.Now.ToFileTime() / c_FileTimeMultipler;
			StringBuilder l_buffer;

			// avoid doing this too often
			if (l_Now > m_recLastQueryTime)
			{
				l_buffer = new StringBuilder(256);
				m_recLastQueryTime = l_Now;
				mp4api_encoder_GetFileInfo(m_encoderHandle, l_buffer, ref m_fileStartTime);
				m_fileName = l_buffer.ToString();
			}

			// The current UTC time is taken as seconds since the Unix epoch, minus the file start
			// time the SDK reported. For example, if the file started at 1000 and it is now
			// 1012.5, the result is 12.5. A cached start time can be up to one query interval old.
			m_Timecode = ((double)(System.DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / c_FileTimeMultipler) - m_fileStartTime;
			return m_Timecode;
		}
	}

	/*!
	@brief Return the time now measured relative to the start of the clip file
	*/
	public override double clipRecTimecode 
	{
		get{
			// since March 2013 this has used GetFileInfo rather than the old last name so its consistent with the record and still

				StringBuilder l_buffer;
				long l_Now;
				int n;

			// Without the clip SDK, the clip has its own encoder connection and is queried like a
			// record file.
			if(!ib_useClipSDK){
				l_Now = System.DateTime.Now.ToFileTime();
				l_buffer = new StringBuilder(256);
				mp4api_encoder_GetFileInfo(m_clipEncoderHandle, l_buffer, ref m_clipStartTime);
				// FILETIME counts 100 ns ticks, so dividing by c_FileTimeMultipler (10000000) gives seconds.
				m_clipTimecode = ((double)(System.DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / c_FileTimeMultipler) - m_clipStartTime;
				m_clipName = l_buffer.ToString();
				return m_clipTimecode;
			}else{
				n = 0;
				l_Now = System.DateTime.Now.ToFileTime();
				l_buffer = new StringBuilder(512); // clip filenames need a longer stringbuffer than record filenames
				// The single n receives duration, id, pre-roll and max duration, and all of them
				// are discarded. Only the name and start time are kept.
				mp4api_clip_GetFileInfo(m_clipEncoderHandle, l_buffer, ref m_clipStartTime, ref n, ref n, ref n, ref n);
				m_clipTimecode = ((double)(System.DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / c_FileTimeMultipler) - m_clipStartTime;
				m_clipName = l_buffer.ToString();
				return m_clipTimecode;
			}
		}
	}

	/*!
	@brief Return the name of the current clip
	*/
	public override String clipName 
	{
		get{
				// since March 2013 this has used GetFileInfo rather than the old last name so its consistent with the record and still
				StringBuilder l_buffer;
			
			if(!ib_useClipSDK){
				int n = 0;
				l_buffer = new StringBuilder(256);
				mp4api_encoder_GetFileInfo(m_clipEncoderHandle, l_buffer, ref n);
				m_clipName = l_buffer.ToString();
				return m_clipName;
			}else{
				// as this is designed to work with the clip SDK tho, duplicate name as well as timecode.
				int n;
				long l_Now;
				n = 0;
				l_Now = System.DateTime.Now.ToFileTime();
				l_buffer = new StringBuilder(512); // clip filenames need a longer stringbuffer than record filenames
				// This also refreshes m_clipStartTime and m_clipTimecode, so reading clipName
				// updates the clip timecode as a side effect.
				mp4api_clip_GetFileInfo(m_clipEncoderHandle, l_buffer, ref m_clipStartTime, ref n, ref n, ref n, ref n);
				m_clipTimecode = ((double)(System.DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / c_FileTimeMultipler) - m_clipStartTime;
				m_clipName = l_buffer.ToString();
				return m_clipName;
			}
		}
	}
    //@}

	/*!
    @name Encoder Management
    @brief These functions manage connection to the encoder
    */
    //@{
	public override bool Open()
	{
		if(m_hSdk==0) {
			// Clip and record both share m_hSdk, so this runs only while no SDK handle exists.
			// ClipOpen follows the same rule.
			m_hSdk = mp4api_init();		// API MUST BE INITIALISED ONCE AND ONLY ONCE
			m_status = "INITIALISED";
		}
		if(m_hSdk!=0) 
		{
			// openEx2 is used from SDK 1.1 build 17 on. The encoder IP is passed as both host and
			// multicast address, along with the separate command, RTSP, video and audio ports.
			if(VersionAsFloat("major") > 1.1 || (VersionAsFloat("major") == 1.1 &&  VersionAsFloat("build") > 16))
				m_encoderHandle = mp4api_encoder_openEx2(m_hSdk, m_encoderIP, m_encoderIP, m_encoderUser, m_encoderPwd, m_encoderCmd,m_encoderRtspCmd,m_encoderVideo, m_encoderAudio,m_w1Hnd, m_appHandle, m_callbackMsgID);
			else
				m_encoderHandle = mp4api_encoder_open(m_hSdk, m_encoderIP, m_encoderUser, m_encoderPwd, m_w1Hnd, m_appHandle, m_callbackMsgID);

			// uses local IP because cable IP doesnt work if the encoder is then connected to a domain :-(

			if (m_encoderHandle != 0)
			{
				m_status = "CONNECTED";
				m_errMessage = "OK";
				m_errCode = (int)0;
				return true;
			} else
			{
				// A zero handle means the connection failed. The SDK's own last error code and
				// message are copied so callers see the real cause.
				m_status = "ENCODER BUSY";
				m_errMessage = mp4api_error_GetLastMessage(m_hSdk);
				m_errCode = mp4api_error_GetLastCode(m_hSdk);
				return false;
			}
		}else
		{
			m_errMessage = "Encoder Init Failed";
			m_errCode = (int)SdkErrorFlags.initFailed;
			m_status = "INIT ERR";
			return false;
		}
	}

	public override void Close()
	{
		if((m_hSdk != 0) && (m_encoderHandle != 0))
		{
			mp4api_encoder_close(m_encoderHandle);
			m_encoderHandle = 0;
			ib_isFileRecording = false;
			m_status = "CLOSED";
			m_errMessage = "OK";
			m_errCode = (int)0;	
		}else
		{
			m_errMessage = "OK";
			m_errCode = (int)0;	
		}
	}
    //@}

	/*!
    @name Recording
    @brief These functions deal with recording and stopping recording
    */
    //@{
	/*!
	@brief Open a file and start recording
	*/
	public override bool Record()
	{
		if(m_encoderHandle != 0)
		{
			m_bScheduleRecord = false;
			// With 1 the file type is AVI. It is set before every start, because the start call
			// takes no type argument.
			mp4api_record_SetFileType(m_encoderHandle, 1);
			// The SDK reports success with 1, and any other value counts as failure.
			if(mp4api_record_Start(m_encoderHandle, m_fileTemplate, m_fileNumber) == 1)
			{
				// This stores the template, not the real name. The fileName getter later replaces
				// it with the name the encoder reports.
				m_fileName = m_fileTemplate;
				ib_isFileRecording = true;
				m_errMessage = "OK";
				m_errCode = (int)0;	
				return true;
			}else{
				m_errMessage = "Record Failed";
				m_errCode = (int)SdkErrorFlags.detailedError;	
				return false;
			}
		}else
		{

			m_errMessage = "Not Open";
			m_errCode = (int)SdkErrorFlags.notOpen;	
			return false;
		}

	}

	/*!
	@brief Opel a file, set a max duration, a start number and start recording
	*/
	public override bool Record(String fileTemplate, int durationSeconds, int fileNumber)
	{
		if(m_encoderHandle != 0)
		{
			// The template and number are kept so that Record() and Record(int) reuse them later.
			m_fileNumber = fileNumber;
			m_fileTemplate = fileTemplate;
			m_bScheduleRecord = true;
			mp4api_record_SetFileType(m_encoderHandle, 1);
			// The last argument, 0, is the number of files. Clip recording passes 1 instead.
			if(mp4api_record_ScheduleStart(m_encoderHandle, m_fileTemplate, durationSeconds, m_fileNumber, 0) == 1)
			{
				m_fileName = m_fileTemplate;
				ib_isFileRecording = true;
				m_errMessage = "OK";
				m_errCode = (int)0;	
				return true;
			}else{
				m_errMessage = "Record Failed";
				m_errCode = (int)SdkErrorFlags.detailedError;	
				return false;
			}	
		}else
		{
			m_errMessage = "Not Open";
			m_errCode = (int)SdkErrorFlags.notOpen;	
			return false;
		}
	}

	/*!
	@brief Open a file with a preset max duration
	*/
	public override bool Record(int durationSeconds)
	{
		if(m_encoderHandle != 0)
		{
			m_bScheduleRecord = true;
			mp4api_record_SetFileType(m_encoderHandle, 1);
			if(mp4api_record_ScheduleStart(m_encoderHandle, m_fileTemplate, durationSeconds, m_fileNumber, 0) == 1)
			{
				m_fileName = m_fileTemplate;
				ib_isFileRecording = true;
				m_errMessage = "OK";
				m_errCode = (int)0;	
				return true;
			}else{
				m_errMessage = "Record Failed";
				m_errCode = (int)SdkErrorFlags.detailedError;	
				return false;
			}
		}else
		{
			m_errMessage = "Not Open";
			m_errCode = (int)SdkErrorFlags.notOpen;	
			return false;
		}
	}


	/*!
	@brief Pause recording - not supported on MicroDisplays platforms
	*/
	public override bool Pause()
	{
		m_errMessage = "Not Supported";
		m_errCode = (int)SdkErrorFlags.unsupported;	
		return false;
	}

	/*!
	@brief Stop recording
	*/
	public override bool Stop()
	{
		if(m_encoderHandle != 0)
		{
			if(ib_isFileRecording)
			{
				// The stop call has to match how recording was started, which m_bScheduleRecord
				// records.
				if (m_bScheduleRecord)
				{
					mp4api_record_ScheduleStop(m_encoderHandle);
				}else
				{
					mp4api_record_Stop(m_encoderHandle);
				}
				ib_isFileRecording = false;
				m_errMessage = "OK";
				m_errCode = (int)0;	
				return true;
			}else
			{
				m_errMessage = "Not Recording";
				m_errCode = (int)(SdkErrorFlags.notRecording);	
				return false;
			}
		}else
		{
			m_errMessage = "Not Open";
			m_errCode = (int)SdkErrorFlags.notOpen;	
			return false;
		}
	}

	/*!
	@brief Take a still frame and return as a jpg

	*/
	public override bool Still(String a_filename)
	{
		if(m_encoderHandle != 0)
		{
			StillRequest(a_filename);
			// This blocks the calling thread, polling every 40 ms until the encoder reports a
			// valid still, for at most 3 s, the time the DVR gives its still command.
			int l_polls = 0;
			while(mp4api_image_IsStillValid(m_encoderHandle) == 0)
			{
				if (++l_polls > 75)
				{
					m_errMessage = "Still Failed";
					m_errCode = (int)SdkErrorFlags.detailedError;
					return false;
				}
				System.Threading.Thread.Sleep(40);
			}
			m_errMessage = "OK";
			m_errCode = (int)0;	
			return StillSave(a_filename);
		}else
		{
			m_errMessage = "Not Open";
			m_errCode = (int)SdkErrorFlags.notOpen;	
			return false;
		}
	}

	/*!
	@brief Take a still frame and store in the code, then return success
	can be used in a delay thread to speed up Still operation
	*/
	public override bool StillRequest(String a_filename)
	{
		m_stillName = a_filename;
		if(m_encoderHandle != 0)
		{
			// bWait is 0, so this returns at once. StillSave or Still must wait for IsStillValid
			// before saving.
			mp4api_image_GrabStill(m_encoderHandle, 0);
			m_errMessage = "OK";
			m_errCode = (int)0;	
			return true;
		}else
		{
			m_errMessage = "Not Open";
			m_errCode = (int)SdkErrorFlags.notOpen;	
			return false;
		}
	}

	/*!
	@breif Save a still image
	*/
	public override bool StillSave(String a_filename)
	{
		if(m_encoderHandle != 0)
		{
			// check that the directory exists and try making it if not
			string p = qsrTools.dirname(a_filename);
			if (!(System.IO.Directory.Exists(p)))
			{
				try
				{
					System.IO.Directory.CreateDirectory(qsrTools.dirname(a_filename));
				}
				catch { }
			}

			System.Drawing.Image l_img;
			// The SDK first writes a bitmap, and System.Drawing converts it to JPEG. The temporary
			// file goes in the target folder when that path can be built, and otherwise in the
			// working directory.
			String l_tmppath = ".tmp.bmp";
			try	{
				l_tmppath = qsrTools.dirname(a_filename) + "\\.tmp.bmp";
			}catch{}
			mp4api_image_SaveStill(m_encoderHandle, l_tmppath);
			// Image.FromFile keeps the file locked until Dispose. The delete further down
			// therefore has to come after Dispose.
			l_img = System.Drawing.Image.FromFile(l_tmppath);
			l_img.Save(a_filename,System.Drawing.Imaging.ImageFormat.Jpeg);
			l_img.Dispose();
			l_img = null;
			l_img = null;
			m_stillName = a_filename;
			m_stillNumber++;
			// The time is stored as Unix-epoch seconds, on the same scale as recTimecode.
			m_stillLastQueryTime = (long)((double)(System.DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / c_FileTimeMultipler);

			// A failed delete is ignored, and the still is still reported as saved.
			try {
				System.IO.File.Delete(l_tmppath);
			} 
			catch (System.Exception excpt) {
				String l_A = excpt.Message;
				String l_B = excpt.ToString();
			}

			m_errMessage = "OK";
			m_errCode = (int)0;	
			return true;
		} 
		else
		{
			m_errMessage = "Not Open";
			m_errCode = (int)SdkErrorFlags.notOpen;	
			return false;
		}
	}
    //@}

    /*!
    @name Clip Recording 
    @brief These functions deal with the Clipping sub system - added in firmware release 9th feb 2010
	@note On FPGA this had to use the same physical connection (and sdk handle) as the other subsystems (record and view)
	@note March 2013 PelnoVoMP4.CS added support for new clip API which connects via a new port however the version of 
	@note the sample still has the same m-encoderHandle and therefore controls over the same connection.  This turned 
	@note out to be quite the wrong thing to do.
    */
    //@{


	/*!
	@brief Open the clip subsystem.
	this works -mostly- on MicroDisplays systems but the encoder has to be reset and the systems power cycled
	between using the MC API directly and using MC though PelnoVo.
	The real problem though is the new SketchBox software which uses SDKAPI commands.  This is because the original mcapi
	included a watchdog timer which the new SDK (9th June 2011 release) doesnt have.  The problem is that the code that
	checks whether the timer has expired isnt called if the editor interface is off.

	This whole subsystem needs proper thinking about because the implications are far reaching - e.g. what happens to a good recording
	at the same time as a clip start?  Who wins?  This is also related to the scheduling problems in the firmware.
	*/
	public override bool ClipOpen()
	{
		if (m_hSdk == 0)
		{
			m_hSdk = mp4api_init();
		}

		if (m_hSdk != 0)
		{
			if (!ib_useClipSDK)
			{
				// Without the clip SDK, the clip gets its own connection with no preview window
				// and a separate callback message ID.
				m_clipEncoderHandle = mp4api_encoder_open(m_hSdk, m_encoderIP, m_encoderUser, m_encoderPwd, 0, m_appHandle, m_clipCallbackMsgID);
				if (m_clipEncoderHandle != 0) {
					m_errMessage = "OK";
					m_errCode = (int)0;
					return true;
				} else
				{
					m_errMessage = mp4api_error_GetLastMessage(m_hSdk);
					m_errCode = mp4api_error_GetLastCode(m_hSdk);
					return false;
				}
			}else
			{
				if (m_encoderHandle == 0)
				{
					m_errMessage = "ENC NOT OPEN";
					m_errCode = (int)SdkErrorFlags.notOpen;
					return false;
				}else
				{
					// With the clip SDK, the clip subsystem reuses the main encoder connection, so
					// Open must already have succeeded.
					m_clipEncoderHandle = m_encoderHandle;
					m_errMessage = "OK";
					m_errCode = (int)0;
					return true;										
				}
			}
		} else
		{
			m_errMessage = "Encoder Init Failed";
			m_errCode = (int)SdkErrorFlags.notOpen;
			return false;
		}
	}

	/*!
	@brief Close the clip subsystem
	*/
	public override bool ClipClose()
	{
		if (!ib_useClipSDK) {
			if ((m_hSdk != 0) && (m_clipEncoderHandle != 0)) {
				mp4api_encoder_close(m_clipEncoderHandle);
				m_clipEncoderHandle = 0;
				ib_isClipRecording = false;
				m_errCode = 0;
				m_errMessage = "OK";
				return true;
			} else
			{
				m_errCode = (int)SdkErrorFlags.notOpen;
				m_errMessage = "Not Open";
				return false;
			}
		}else
		{
			if ((m_hSdk != 0) && (m_clipEncoderHandle != 0)) {
				// The handle is shared with the main connection, so it is only dropped here and
				// never closed. Closing it would end live preview and recording.
				m_clipEncoderHandle = 0;
				ib_isClipRecording = false;
				m_errCode = 0;
				m_errMessage = "OK";
				return true;
			} else
			{
				m_errCode = (int)SdkErrorFlags.notOpen;
				m_errMessage = "Not Open";
				return false;
			}
		}
	}

	/*!
	@brief Start recording a clip 
	*/
	public override bool ClipRecord(){
		// The default clip length is 7200 seconds.
		return ClipRecord(m_clipTemplate, 7200, m_clipNumber);
	}

	/*!
	@brief Start recording a clip, set the duration
	*/
	public override bool ClipRecord(int durationSeconds){
		return ClipRecord(m_clipTemplate, durationSeconds, m_clipNumber);
	}

	/*!
	@brief Start recording a clip, set the duration, a file start and a file length
	*/
	public override bool ClipRecord(String fileTemplate, int durationSeconds, int fileNumber)
	{
		if (!ib_useClipSDK) {
			if (m_clipEncoderHandle != 0) {
				m_clipNumber = fileNumber;
				m_clipTemplate = fileTemplate;
				m_bClipScheduleRecord = true;
				mp4api_record_SetFileType(m_clipEncoderHandle, 1);
				// nFiles is 1, so the scheduled clip produces exactly one file.
				if (mp4api_record_ScheduleStart(m_clipEncoderHandle, m_clipTemplate, durationSeconds, m_clipNumber, 1) == 1) 
				{
					m_clipName = m_clipTemplate;
					
					ib_isClipRecording = true;
					m_errCode = 0;
					m_errMessage = "OK";
					return true;
				} else
				{
					m_errMessage = "Record Failed";
					m_errCode = (int)SdkErrorFlags.detailedError;	
					ib_isClipRecording = false;
					return false;
				}
			} else
			{
				m_errCode = (int)SdkErrorFlags.notOpen;
				m_errMessage = "Not Open";
				return false;
			}

		}else
		{
			if (m_clipEncoderHandle != 0)
			{
				int n = 0;
				m_clipNumber = fileNumber;
				m_clipTemplate = fileTemplate;
				// The clip SDK path ignores this flag, because ClipStop always calls clip_Stop in
				// that mode.
				m_bClipScheduleRecord = false;
				// no need to call set file type, fixed in clip SDK
				if (mp4api_clip_Start(m_clipEncoderHandle, m_clipTemplate, m_clipNumber, durationSeconds, clipPreRoll) == 1)
				{
					// Important note here
					// mp4api_encoder_GetFileInfo() returns the name of the current file in the data subsystem
					// bug was not updating this variable correctly which resulted in swapped around filenames on clipping from recording
					// This command is called in ::clipTimecode and ::clipName.  At the moment its only called from
					// mctaskmgr.cs' _taskProcessor.Process_bbtest() and therefore not critical, but worth remembering
					// neterrata documents this bug has been fixed - it was actually caused by the clipname not being updated
					// mp4api_clip_GetFileInfo returns both the clip name and the clip start time
					
					StringBuilder l_buffer = new StringBuilder(512); // clip filenames need a longer stringbuffer than record filenames
					// The name is read right after the start so that m_clipName holds the clip
					// file, not the file of the running record.
					mp4api_clip_GetFileInfo(m_clipEncoderHandle, l_buffer, ref n, ref n, ref n, ref n, ref n);
					m_clipName = l_buffer.ToString();
					
					ib_isClipRecording = true;
					m_errCode = 0;
					m_errMessage = "OK";
					return true;
				} else
				{
					m_errMessage = "Record Failed";
					m_errCode = (int)SdkErrorFlags.detailedError;	
					ib_isClipRecording = false;
					return false;
				}
			} else
			{
				m_errCode = (int)SdkErrorFlags.notOpen;
				m_errMessage = "Not Open";
				return false;
			}

		}
	}

	/*!
	@brief Stop recording a clip
	*/
	public override bool ClipStop()
	{
		if (!ib_useClipSDK) {
			if (m_clipEncoderHandle != 0)
			{
				if (m_bClipScheduleRecord) {
					mp4api_record_ScheduleStop(m_clipEncoderHandle);
				} else
				{
					mp4api_record_Stop(m_clipEncoderHandle);
				}
				ib_isClipRecording = false;
				m_errCode = 0;
				m_errMessage = "OK";
				return true;
			}else
			{
				m_errCode = (int)SdkErrorFlags.notOpen;
				m_errMessage = "Not Open";
				return false;
			}
		}else
		{
			if (m_clipEncoderHandle != 0)
			{
				mp4api_clip_Stop(m_clipEncoderHandle);
				ib_isClipRecording = false;
				m_errCode = 0;
				m_errMessage = "OK";
				return true;
			}else
			{
				m_errCode = (int)SdkErrorFlags.notOpen;
				m_errMessage = "Not Open";
				return false;
			}

		}
	}
    //@}

    /*!
    @name BlackBox Recording
    @brief These functions deal with the BlackBox subsystem - added in firmware release 9th feb 2010
    */
    //@{
	/*!
	@brief Open a connection to the blackbox subsystem
	*/
	public override bool BlackBoxOpen()
	{
		m_errCode = (int) SdkErrorFlags.unsupported;
		m_errMessage = "Unsupported";
		return false;
	}

	/*!
	@brief Start recording a blackbox
	*/
	public override bool BlackBoxRecord()
	{
		m_errCode = (int)SdkErrorFlags.unsupported;
		m_errMessage = "Unsupported";
		return false;
	}

	/*!
	@brief Stop recording a blackbox
	*/
	public override bool BlackBoxStop()
	{
		m_errCode = (int)SdkErrorFlags.unsupported;
		m_errMessage = "Unsupported";
		return false;
	}

	/*!
	@brief Close the connection to the blackbox subsystem
	*/
	public override bool BlackBoxClose()
	{
		m_errCode = (int)SdkErrorFlags.unsupported;
		m_errMessage = "Unsupported";
		return false;
	}

	/*!
	@brief Indicate whether the blackbox is supported on this encoder
	*/
	public override bool isBlackBoxSupported()
	{
		return false;
	}
    //@}


	public override bool SetProperty(String aProperty, int aValue)
	{
		// Properties the base class handles take priority, and only unknown names reach this
		// switch.
		if (base.SetProperty(aProperty, aValue)){
			return true;
		}else{
			switch (aProperty){
				// Changing this while a clip connection is open changes which close and stop path
				// is used. Set it before ClipOpen.
				case "useClipSDK": ib_useClipSDK =  (aValue != 0?true:false);  return true;
				case "volume": mp4api_preview_SetVolume(m_encoderHandle, aValue); return true;
				// The state is stored locally because the SDK offers no call to read it back.
				case "mute": mp4api_preview_Mute(m_encoderHandle, aValue); ii_mute = aValue; return true;
				case "clipPreRoll": 
				case "clipPreRollSecs":
				// All three names set the same value, so the unit is whatever the clip SDK reads
				// it as.
				case "clipPreRollGops":  m_clipPreRollGops = aValue; return true;
				default: break;
			}			
		}
		return false;
	}

	public override bool GetProperty(String aProperty, ref int aValue)
	{
		if (base.GetProperty(aProperty, ref aValue)){
			return true;
		}

		switch (aProperty){
			case "useClipSDK": aValue = (ib_useClipSDK?1:0); return true;
			// The value is whatever the encoder returns, which can be an error code on encoders
			// without volume support.
			case "volume": aValue = mp4api_preview_GetVolume(m_encoderHandle); return true;					// some versions of the encoder dont support this command
			case "mute": aValue = ii_mute; return true;														// Mute state cant be determined but we can keep track of it
			case "clipPreRoll":
			case "clipPreRollSecs":
			case "clipPreRollGops":	aValue = m_clipPreRollGops; return true;
		}
		return false;
	}




	}
}
