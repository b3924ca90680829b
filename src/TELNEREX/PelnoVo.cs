using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net.Sockets;

using System.Web;
using Microsoft.Win32.SafeHandles;



// Requires
//  Connection to the microtelecom software library

namespace TELNEREX {
	/// <summary>
	/// Error codes reported by the encoder
	/// </summary>
	internal struct PelnoVoEncoderErrorCode {
		/// <summary>
		/// No error
		/// </summary>
		public const int E_SUCCESS = 0;
		/// <summary>
		/// NULL object handle error
		/// </summary>
		public const int E_NOHANDLE = 1;
		/// <summary>
		/// Interface error
		/// </summary>
		public const int E_OPENINTERFACE = 2;
		/// <summary>
		/// Connection error
		/// </summary>
		public const int E_CONNECT = 3;
		/// <summary>
		/// Stream start error
		/// </summary>
		public const int E_STREAMSTART = 4;
		/// <summary>
		/// Video signal loss detected
		/// </summary>
		public const int E_VIDEOLOSS = 5;
		/// <summary>
		/// Initialisation error
		/// </summary>
		public const int E_INITFAILED = 6;
		/// <summary>
		/// Encoder object is not open
		/// </summary>
		public const int E_NOTOPEN = 256;
		/// <summary>
		/// Encoder object is already open
		/// </summary>
		public const int E_ALREADYOPEN = 257;
		/// <summary>
		/// Could not start recording
		/// </summary>
		public const int E_RECORD_FAILED = 512;
		/// <summary>
		/// Connection is already recording
		/// </summary>
		public const int E_ALREADYRECORDING = 513;
		/// <summary>
		/// Encoder object is not recording
		/// </summary>
		public const int E_NOTRECORDING = 514;
		/// <summary>
		/// Encoder object does not support requested function
		/// </summary>
		public const int E_UNSUPPORTED = 4096;
		/// <summary>
		/// There is no preview handle or support for a preview handle
		/// </summary>
		public const int E_NOPREVIEW = 4097;
		/// <summary>
		/// Unknown error
		/// </summary>
		public const int E_UNKNOWN = 65535;
	}

	/// <summary>
	/// Encoder callback constants
	/// </summary>
	internal struct PelnoVoEncoderCallback {
		/// <summary>
		/// Asynchronous callback from connection object
		/// </summary>
		public const int MP4_CALLBACK_ASYNC_OPEN = 0;
		/// <summary>
		/// Callback is for the timecode
		/// </summary>
		public const int MP4_CALLBACK_TIMECODE = 1;
		/// <summary>
		/// Callback is for the network loss
		/// </summary>
		public const int MP4_CALLBACK_NETWORKLOSS = 2;
		/// <summary>
		/// Callback is for the video loss
		/// </summary>
		public const int MP4_CALLBACK_VIDEOLOSS = 3;
		/// <summary>
		/// Callback is for the video recovery event
		/// </summary>
		public const int MP4_CALLBACK_VIDEORECOVERY = 4;
		/// <summary>
		/// Callback for a still image captured
		/// </summary>
		public const int MP4_CALLBACK_IMAGE = 5;
		/// <summary>
		/// Callback for a motion event occured
		/// </summary>
		public const int MP4_CALLBACK_MOTION = 6;
		/// <summary>
		/// Callback for a digital input
		/// </summary>
		public const int MP4_CALLBACK_DIGITALINPUT = 7;
		/// <summary>
		/// Callback for a resolution change
		/// </summary>
		public const int MP4_CALLBACK_RESOLUTION = 8;
		/// <summary>
		/// Callback indicating record has stopped
		/// </summary>
		public const int MP4_CALLBACK_RECORDEND = 9;
		/// <summary>
		/// Callback indication record has started
		/// </summary>
		public const int MP4_CALLBACK_RECORDSTART = 10;
		/// <summary>
		/// Callback indicating schedule has stopped
		/// </summary>
		public const int MP4_CALLBACK_SCHEDULEEND = 11;
		/// <summary>
		/// Callback indicating schedule has started
		/// </summary>
		public const int MP4_CALLBACK_SCHEDULESTART = 12;
		/// <summary>
		/// Callback periodically indicating status of record
		/// </summary>
		public const int MP4_CALLBACK_RECORDPROGRESS = 13;
		/// <summary>
		/// Callback indicating clip started
		/// </summary>
		public const int MP4_CALLBACK_CLIPSTART = 14;
		/// <summary>
		/// Callback indicating clip is progressing
		/// </summary>
		public const int MP4_CALLBACK_CLIPPROGRESS = 15;
		/// <summary>
		/// Callback indicating clip has ended
		/// </summary>
		public const int MP4_CALLBACK_CLIPEND = 16;
		/// <summary>
		/// Callback indicating scip data is available
		/// </summary>
		public const int MP4_CALLBACK_CLIPDATARECEIVED = 17;
		/// <summary>
		/// Clip recording has reached the maximum duration
		/// </summary>
		public const int MP4_CALLBACK_CLIPMAXDURATION = 18;
		/// <summary>
		/// Error callback from clipping process
		/// </summary>
		public const int MP4_CALLBACK_CLIPERROR = 19;
	}

	/// <summary>
	/// Version information structure
	/// </summary>
	public struct PelnoVoEncoder_versionInfo
	{
		/// <summary>
		/// The major version identifier
		/// </summary>
		public int major;

		/// <summary>
		/// The minor release identifier
		/// </summary>
		public int minor;

		/// <summary>
		/// Build edition number
		/// </summary>
		public int build;        
	}

	/// <summary>
	/// Serial number / product licensing information
	/// </summary>
	public struct PelnoVoLicenseInfo
	{
		/// <summary>
		/// The drive the current license file is located on
		/// </summary>
		public string licDrive;

		/// <summary>
		/// The license filename
		/// </summary>
		public string licenseFile;

		/// <summary>
		/// The serial number of the license
		/// </summary>
		public string serialNumber;
        
		/// <summary>
		/// The product name of the license
		/// </summary>
		public string productName;

		/// <summary>
		/// The product features of the license
		/// </summary>
		public string productFeature;

		/// <summary>
		/// The product revision of the license
		/// </summary>
		public string productRevision;

		/// <summary>
		/// The product license type of the license
		/// </summary>
		public string productLicenseType;

		/// <summary>
		/// The product serial number of the license
		/// </summary>
		public string productSerial;

		/// <summary>
		/// The product key of the license
		/// </summary>
		public string productKey;

		/// <summary>
		/// The expiry date of the license
		/// </summary>
		public string productExpiryDate;

		/// <summary>
		/// The product encoder list
		/// </summary>
		public string productEncoderList;

		/// <summary>
		/// Boolean indication as to wheter or not the product is licensed
		/// </summary>
		public bool productIsLicensed;

		/// <summary>
		/// Boolean indication as to wheter not the product has authority
		/// </summary>
		public bool productIsAuthority;
	}

	/// <summary>
	/// Callback method for the overlay manager.
	/// </summary>
	/// <param name="Sender">Handle to the object (this) raising the event</param>
	/// <param name="lParam">Message parameter</param>
	/// <param name="wParam">Message parameter</param>
	/// <returns>True if successful</returns>
	public delegate bool OverlayManagerCallback(Object Sender, int lParam, int wParam);

    /// <summary>
    /// Structure to hold preview states
    /// </summary>
    internal struct THPSTATE
    {
        /// <summary>
        /// Error constant
        /// </summary>
        public const int ERROR = -1;
        /// <summary>
        /// idle constant
        /// </summary>
        public const int IDLE = 0;
        /// <summary>
        /// play constant
        /// </summary>
        public const int PLAY = 1;
        /// <summary>
        /// stop constant
        /// </summary>
        public const int STOP = 2;
    }

    /// <summary>
    /// Window style options for the preview window. The three WS_ values are distinct single bits,
    /// so they can be combined with bitwise OR; for example WS_CHILD | WS_CLIPCHILDREN gives 0x05.
    /// DEFAULT (-1) has every bit set, so it must be tested as a whole value before any bit test.
    /// </summary>
    internal struct THPWINSTYLE
    {
        public const int DEFAULT = -1;
        public const int NOSTYLE = 0;
        public const int WS_CHILD = 0x01;
        public const int WS_CLIPSIBLINGS = 0x02;
        public const int WS_CLIPCHILDREN = 0x04;
    }


    /// <summary>
    /// Window message numbers for the preview window. Custom messages are offsets from WM_USER, so
    /// PB_CUSTOMn is WM_USER + (n - 1); for example PB_CUSTOM71 is 0x0400 + 70 = 0x0446.
    /// </summary>
    internal struct WINPROC
    {
        /// <summary>
        /// WM_USER_MAX is WM_USER + 99, so every PB_CUSTOM value from 1 to 79 lies within this
        /// range.
        /// </summary>
        public const int WM_USER = 0X0400;
        public const int WM_USER_MAX = 0X0463;
        public const int WM_NOTIFY = 0x004E;
        
        /// <summary>
        /// Keep the n - 1 offset pattern when adding entries, so the name and the value stay in
        /// step.
        /// </summary>
        public const int PB_CUSTOM1 = WM_USER + 0;
        public const int PB_CUSTOM2 = WM_USER + 1;

        public const int PB_CUSTOM60 = WM_USER + 59;
        public const int PB_CUSTOM70 = WM_USER + 69;

        /// <summary>
        /// PB_CUSTOM71 to PB_CUSTOM79 are consecutive messages, 0x0446 to 0x044E.
        /// </summary>
        public const int PB_CUSTOM71 = WM_USER + 70; // microtelecom encoder frame size 704
        public const int PB_CUSTOM72 = WM_USER + 71;
        public const int PB_CUSTOM73 = WM_USER + 72;
        public const int PB_CUSTOM74 = WM_USER + 73;
        public const int PB_CUSTOM75 = WM_USER + 74;
        public const int PB_CUSTOM76 = WM_USER + 75;
        public const int PB_CUSTOM77 = WM_USER + 76; // microtelecom encoder frame size 768
        public const int PB_CUSTOM78 = WM_USER + 77;
        public const int PB_CUSTOM79 = WM_USER + 78;


    }

    /// <summary>
    /// The possible options for the microtelecom interface for connecting to video encoders.
    /// </summary>
    enum VTXTDEVICETYPE
    {
        /// <summary>
        /// Values run 0 to 6 in declaration order, with UNKNOWN fixed at 0 as the default of an
        /// unset field. Inserting a member in the middle would renumber all the later members.
        /// </summary>
        VTXTDEVICE_UNKNOWN = 0,
        VTXTDEVICE_COM,
        VTXTDEVICE_TCP,
        VTXTDEVICE_SHM,
        VTXTDEVICE_UDP,
        VTXTDEVICE_IP,
        VTXTDEVICE_SERVER
    };


    
}
