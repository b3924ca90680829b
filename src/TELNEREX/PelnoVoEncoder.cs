/*
 * Provides an abstract base for encoder classes, holding connection settings, recording templates,
 * counters and state flags in protected fields behind virtual properties. SetProperty and
 * GetProperty map string keys onto those same properties, so both access paths share one set of
 * fields, and GetProperty(string) wraps the ref overload. The recording, blackbox and clip
 * timecodes are worked out on each read from the system clock: seconds since the Unix epoch minus
 * a stored start second, using two constants set by the constructor. The open checks need m_hSdk
 * and a per-mode encoder handle to be non-zero. The constructor zeroes those handles, and the
 * actual open, record, clip and blackbox operations are abstract for derived classes.
 */
using PelnoVo;
using System;
using System.Collections.Generic;

namespace TELNEREX {
    //
    // The following interface supports encoders by specification of basic 'abstract' interface properties
    internal abstract class PelnoVoEncoder : INETmcEncoder {

        /// <summary>
        /// Version and type start as null, so encoderVersion, getEncoderInfo, encoderType and
        /// getEncoderType all return null until something assigns them.
        /// </summary>
        protected string m_version = null;
        protected string m_type = null;
        protected string m_errMessage = null;
        protected int m_errCode;
        protected string m_status = null;
        protected int m_appHandle;
        /// <summary>
        /// The three callback message IDs come from the constructor and are not used by any code in
        /// this class.
        /// </summary>
        protected int m_callbackMsgID;
        protected int m_w1Hnd = 0;
        /// <summary>
        /// Library and encoder handles. Zero means not open, and isOpen, isClipOpen and
        /// isBlackBoxOpen test them.
        /// </summary>
        protected int m_hSdk = 0;
        protected int m_encoderHandle = 0;
        protected int m_clipCallbackMsgID;
        protected int m_clipEncoderHandle = 0;
        protected int m_blackboxCallbackMsgID;
        protected int m_blackboxEncoderHandle = 0;
        //
        protected int m_encoderCmd = 0;
        protected int m_encoderRtspCmd;
        protected int m_encoderVideo;
        protected int m_encoderAudio;
        //
        // timing information for this instance
        protected int m_fileStartTime;
        /// <summary>
        /// Last value computed by recTimecode. It is overwritten on every read.
        /// </summary>
        protected double m_Timecode;
        protected double m_maxFileDuration;
        protected int m_maxFileSize;
        protected int m_fileNumber;
        protected bool m_bScheduleRecord;
        //
        protected double m_clipTimecode;
        protected int m_clipNumber;
        protected bool m_bClipScheduleRecord;
        protected int m_clipStartTime;
        //
        protected int m_bbStartTime;
        protected double m_bbTimecode;
        protected double m_maxBBDuration;
        protected int m_maxBBSize;
        protected int m_bbNumber;
        //
        protected int m_stillNumber;
        //
        // global encoder timing reference
        protected long c_UnixTimeOffset;
        /// <summary>
        /// Together with c_UnixTimeOffset, this divisor turns FILETIME ticks (100 ns units) into
        /// Unix seconds. Both are set in the constructor, and all the timecode properties rely on
        /// them.
        /// </summary>
        protected long c_FileTimeMultipler;

        /// <summary>
        /// Stores the window handle and the three callback message IDs, and zeroes every handle so
        /// the open checks report false. It also resets the status, error fields and templates.
        /// </summary>
        public PelnoVoEncoder(int appHandle, 
                            int msgID, 
                            int clipMsgID, 
                            int blackboxMsgID ) {
            // The epoch DateTime has Kind Unspecified, which ToFileTimeUtc treats as UTC. This
            // value is therefore the FILETIME tick count of the Unix epoch.
            c_UnixTimeOffset = (new DateTime(1970, 1, 1)).ToFileTimeUtc();
            // There are 10,000,000 ticks of 100 ns in one second.
            c_FileTimeMultipler = (long)(10 * 1000 * 1000);
            //
            m_hSdk = 0;
            m_w1Hnd = 0;
            m_appHandle = appHandle;
            m_encoderHandle = 0;
            m_clipEncoderHandle = 0;
            m_blackboxEncoderHandle = 0;
            m_mediaType = "avi";
            m_mediaCodec = "MP4";
            m_callbackMsgID = msgID;
            m_clipCallbackMsgID = clipMsgID;
            m_blackboxCallbackMsgID = blackboxMsgID;
            m_errCode = 0;
            m_errMessage = "OK";
            m_status = "OFFLINE";
            m_fileTemplate = "";
            m_clipTemplate = "";
            m_stillTemplate = "";
            m_encoderCmd = 0;
        }

        #region access to properties

        //
        // PelnoVo.dll [1.57] added properties for OVERLAY in preparation for future development of overlays support
        // NMC host service version [1.73] will spawn an instance of PelnoVo.dll for each physical service connexion using SHM as an RTOS
        //  -- this permits deconflicting multiple remote clients writing to the same encoder service
        //    and 
        //  -- serialised (re-buffered and streamed) access
        protected string m_overlayDevice = "";
        /// <summary>
        /// Default configuration string. This class stores and returns it without parsing it.
        /// </summary>
        protected string m_overlayConfig = "9600,8,N,1,-";

        public virtual string overlayDevice
        {
            get
            {
                return m_overlayDevice;
            }
            set
            {
                m_overlayDevice = value;
            }
        }
        //
        public virtual string overlayConfig
        {
            get
            {
                return m_overlayConfig;
            }
            set
            {
                m_overlayConfig = value;
            }
        }

        //
        // PelnoVo.dll [1.57] 
        // string properties extended to include
        //  unit_type  .. some derivatives of BE1080A now available
        //  firmware_version .. some devices are now using 'textual' firmware references in form 'yymmdd_s'
        protected int m_clipPreRollGops = 0;

        public virtual string encoderType
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }
        //
        public virtual string encoderVersion
        {
            get
            {
                return m_version;
            }
            set
            {
                m_version = value;
            }
        }

        // presentation setters and getters
        protected string m_encoderIP = "";
        public virtual string encoderIP 
        {
            get
            {
                return m_encoderIP;
            }
            set
            {
                m_encoderIP = value;
            }
        }
        //
        protected string m_encoderPwd = "";
        public virtual string encoderPwd 
        {
            get
            {
                return m_encoderPwd;
            }
            set
            {
                m_encoderPwd = value;
            }
        }
        //
        protected string m_encoderUser = "";
        public virtual string encoderUser 
        {
            get
            {
                return m_encoderUser;
            }
            set
            {
                m_encoderUser = value;
            }
        }
        //
        // display window redraw should be repeated after resize!
        public virtual int previewRedraw(int wHnd)
        {
            // Goes through the virtual previewHwnd setter, so a derived override sees the new
            // handle. Returns the handle it was given.
            previewHwnd = wHnd;
            return wHnd;
        }
        //
        public virtual int previewHwnd
        {
            get
            {
                return m_w1Hnd;
            }
            set
            {
                m_w1Hnd = value;
            }
        }

        //
        protected string m_mediaType = "avi";
        //
        public virtual string mediaType {
            get {
                return m_mediaType;
            }
            set {
                m_mediaType = value;
            }
        }

        //
        protected string m_mediaCodec = "MP4";
        //
        public virtual string mediaCodec {
            get {
                return m_mediaCodec;
            }
            set {
                m_mediaCodec = value;
            }
        }

        public virtual int encoderCmdPort {
            get {
                return m_encoderCmd;
            }
            set {
                m_encoderCmd = value;
            }
        }

        public virtual int encoderRtspPort {
            get {
                return m_encoderRtspCmd;
            }
            set {
                m_encoderRtspCmd = value;
            }
        }

        public virtual int encoderVideoPort {
            get {
                return m_encoderVideo;
            }
            set {
                m_encoderVideo = value;
            }
        }

        public virtual int encoderAudioPort {
            get {
                return m_encoderAudio;
            }
            set {
                m_encoderAudio = value;
            }
        }

        //
        protected string m_fileTemplate = "";
        //
        public virtual string fileTemplate {
            get {
                return m_fileTemplate;
            }
            set {
                m_fileTemplate = value;            }
        }

        //
        protected string m_fileName = "";
        //
        public virtual double fileMaxDuration {
            get {
                return m_maxFileDuration;
            }
            set {
                m_maxFileDuration = value;
            }
        }

        public virtual int fileMaxSize {
            get {
                return m_maxFileSize;
            }
            set {
                m_maxFileSize = value;
            }
        }

        public virtual int fileNumber {
            get {
                return m_fileNumber;
            }
            set {
                m_fileNumber = value;
            }
        }

        public virtual string fileName {
            get {
                return m_fileName;
            }
            set {
                m_fileName = value;
            }
        }

        //"simplest thing that could possibly work"
        public virtual string guessFilename(string asFileTemplate) {
            // Returns the template unchanged. A derived class can override this to expand it.
            return asFileTemplate;
        }

        /// <summary>
        /// Whole local-clock second at which recTimecode last refreshed. It limits the start-second
        /// check to at most once per second.
        /// </summary>
        protected long m_recLastQueryTime = 0;
        /// <summary>
        /// Returns elapsed seconds since m_fileStartTime, with a fraction. If the start is 1000 and
        /// the clock reads 1012.5 Unix seconds, the result is 12.5. A reset of m_fileStartTime to 0
        /// takes effect at the first read in a later second; a read within the same second returns
        /// the full Unix seconds.
        /// </summary>
        public virtual double recTimecode {
            get {
                // Local FILETIME divided by 10,000,000 gives whole seconds. This is compared only
                // with m_recLastQueryTime, never with the UTC values used below.
                long workTimeAsFileTime = (System.DateTime.Now.ToFileTime() / c_FileTimeMultipler);
                // m_fileStartTime is checked only on the first read in a new second. When it is 0,
                // it is set to the current Unix second, so that read returns a value under one
                // second.
                if (workTimeAsFileTime > m_recLastQueryTime) 
                {
                    //
                    m_recLastQueryTime = workTimeAsFileTime;
                    // encode currently serves as reliable start-of-file reference
                    if (m_fileStartTime == 0)
                        // we should reset this for each new file start event
                        m_fileStartTime = (int)((System.DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / c_FileTimeMultipler);
                }//
                // current time is always just the current time
                m_Timecode = (((double)(System.DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / (double)c_FileTimeMultipler) - m_fileStartTime);
                //
                return m_Timecode;
            }
            // Assignments are discarded. The value always comes from the clock.
            set {
                ;
            }
        }//



        //
        // blackbox buffer size properties
        protected string m_bbTemplate = "";
        //
        public virtual string blackboxTemplate
        {
            get
            {
                return m_bbTemplate;
            }
            set
            {
                m_bbTemplate = value;
            }
        }

        //
        // blackbox buffer size properties
        public virtual int blackboxNumber
        {
            get
            {
                return m_bbNumber;
            }
            set
            {
                m_bbNumber = value;
            }
        }

        //
        // blackbox buffer size properties
        public virtual double blackboxMaxDuration
        {
            get
            {
                return m_maxBBDuration;
            }
            set
            {
                m_maxBBDuration = value;
            }
        }

        //
        // blackbox buffer size properties
        public virtual int blackboxMaxSize
        {
            get
            {
                return m_maxBBSize;
            }
            set
            {
                m_maxBBSize = value;
            }
        }


        //
        // file name as built by SDK is returned to presentation event handler
        protected string m_bbName = "";
        //
        public virtual string blackboxName
        {
            get
            {
                return m_bbName;
            }
            set
            {
                m_bbName = value;
            }
        }

        //
        protected long m_bbLastQueryTime = 0;
        /// <summary>
        /// Works like recTimecode, but uses m_bbStartTime and m_bbLastQueryTime. Unlike
        /// recTimecode, it can also be set.
        /// </summary>
        public virtual double blackboxTimecode
        {
            get
            {
                long workTimeAsFileTime = (System.DateTime.Now.ToFileTime() / c_FileTimeMultipler);
                if (workTimeAsFileTime > m_bbLastQueryTime)
                {
                    //
                    m_bbLastQueryTime = workTimeAsFileTime;
                    // A zero start is replaced by the current Unix second, so the first read after
                    // a reset returns under one second.
                    if (m_bbStartTime == 0)
                        // we should reset this for each new file start event
                        m_bbStartTime = (int)((System.DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / c_FileTimeMultipler);
                }//
                // current time is always just the current time
                m_bbTimecode = (((double)(System.DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / (double)c_FileTimeMultipler) - m_bbStartTime);
                //
                return m_bbTimecode;
            }
            // Back-dates m_bbStartTime so that reads continue from the given value. Setting 30 at
            // Unix second 5000 stores 4970, and a read two seconds later returns about 32. The
            // fraction of the value is dropped when the start is computed.
            set
            {
                m_bbLastQueryTime = System.DateTime.Now.ToFileTime() / c_FileTimeMultipler;
                m_bbTimecode = value;
                m_bbStartTime = ((int)((System.DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / c_FileTimeMultipler)) - (int)m_bbTimecode;
            }
        }//



        // standard clip properties
        public virtual int clipPreRoll {
            get {
                return m_clipPreRollGops;
            }
            set {
                m_clipPreRollGops = value;
            }
        }

        protected long m_clipLastQueryTime = 0;
        protected string m_clipTemplate = "";
        //
        public virtual string clipTemplate {
            get {
                return m_clipTemplate;
            }
            set {
                m_clipTemplate = value;
            }
        }

        //
        // file name as built by SDK
        protected string m_clipName = "";
        //
        public virtual string clipName {
            get
            {
                return m_clipName;
            }
            set
            {
                m_clipName = value;
            }
        }

        //
        public virtual double clipRecTimecode {
            get {
                // Unlike the recording and blackbox timecodes, there is no start seeding. While
                // m_clipStartTime is 0, this returns the full Unix seconds. Here 1e7 is the same
                // divisor as c_FileTimeMultipler.
                m_clipTimecode = (((double)(System.DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / (double)1e7) - m_clipStartTime);
                return m_clipTimecode;
            }
            set {
                // Sets the start second so the getter continues from the value. Setting 0 makes
                // later reads count the seconds since this call. The int cast truncates the
                // fraction of the difference toward zero.
                m_clipStartTime = (int)(((double)(System.DateTime.Now.ToFileTimeUtc() - c_UnixTimeOffset) / (double)1e7) - value);
            }
        }//

        public virtual int clipNumber {
            get {
                return m_clipNumber;
            }
            set {
                m_clipNumber = value;
            }
        }

        protected string m_stillTemplate = "";
        //
        public virtual string stillTemplate {
            get {
                return m_stillTemplate;
            }
            set {
                m_stillTemplate = value;
            }
        }

        //
        protected string m_stillName = "";
        public virtual string stillName
        {
            get
            {
                return m_stillName;
            }
            set
            {
                m_stillName = value;
            }
        }

        //
        // still_number related functions
        public virtual int stillNumber {
            get {
                return m_stillNumber;
            }
            set {
                m_stillNumber = value;
            }
        }

        protected long m_stillLastQueryTime = 0;
        //
        public virtual int stillTimecode {
            get {
                // Returns whatever was last assigned, 0 by default. Nothing in this class updates
                // it from the clock.
                return (int)m_stillLastQueryTime;
            }
            set {
                m_stillLastQueryTime = (int)value;
            }
        }


        #endregion access to properties


        #region interface methods

        /// <summary>
        /// Maps integer keys onto properties, with 'window' and 'preview' as aliases for the same
        /// handle. Unknown keys return false and change nothing. Matching is case-sensitive, as in
        /// any C# string switch.
        /// </summary>
        public virtual bool SetProperty(string aProperty, int aValue) {
            switch (aProperty) {
                default:
                    return false;

                case "window":
                    previewHwnd = aValue;
                    return true;
                case "preview":
                    previewHwnd = aValue;
                    return true;
                case "cmdport":
                    encoderCmdPort = aValue;
                    return true;
                case "rtspport":
                    encoderRtspPort = aValue;
                    return true;
                case "videoport":
                    encoderVideoPort = aValue;
                    return true;
                case "audioport":
                    encoderAudioPort = aValue;
                    return true;
            }
        }
        //
        public virtual bool SetProperty(string aProperty, string aValue)
        {
            // 'type' and 'version' are recognised but refused here and return false. They can only
            // be set through their properties.
            switch (aProperty)
            {
                default:
                    return false;

                case "type":
                    return false;
                case "version":
                    return false;
                case "encoderIP":
                    encoderIP = aValue;
                    return true;
                case "server":
                    encoderIP = aValue;
                    return true;
                case "password":
                    encoderPwd = aValue;
                    return true;
                case "encoderPwd":
                    encoderPwd = aValue;
                    return true;
                case "username":
                    encoderUser = aValue;
                    return true;
                case "encoderUser":
                    encoderUser = aValue;
                    return true;
                case "cmdport":
                    // A value that Convert.ToInt32 cannot parse, or that overflows int, falls back
                    // to a default port (80 here, then 6000, 6001 and 6002 below) and still
                    // returns true. A null string converts to 0 and never reaches the fallback.
                    try {
                        encoderCmdPort = Convert.ToInt32(aValue);
                    } catch {
                        encoderCmdPort = 80;
                    }
                    return true;
                case "rtspport":
                    try {
                        encoderRtspPort = Convert.ToInt32(aValue);
                    } catch {
                        encoderRtspPort = 6000;
                    }
                    return true;
                case "videoport":
                    try {
                        encoderVideoPort = Convert.ToInt32(aValue);
                    } catch {
                        encoderVideoPort = 6001;
                    }
                    return true;
                case "audioport":
                    try {
                        encoderAudioPort = Convert.ToInt32(aValue);
                    } catch {
                        encoderAudioPort = 6002;
                    }
                    return true;
            }
        }

        //
        public virtual bool GetProperty(string aProperty,ref int aValue)
        {
            // Uses the same keys as the integer SetProperty. aValue is left untouched when the key
            // is unknown.
            switch (aProperty)
            {
                default:
                    return false;

                case "window":
                    aValue = this.previewHwnd;
                    return true;
                case "preview":
                    aValue = this.previewHwnd;
                    return true;
                case "cmdport":
                    aValue = this.encoderCmdPort;
                    return true;
                case "rtspport":
                    aValue = this.encoderRtspPort;
                    return true;
                case "videoport":
                    aValue = this.encoderVideoPort;
                    return true;
                case "audioport":
                    aValue = this.encoderAudioPort;
                    return true;
            }
        }//

        //
        public virtual bool GetProperty(string aProperty, ref string aValue)
        {
            // Accepts the same aliases as the string SetProperty except 'server', which reaches
            // default and returns false. Ports are returned as decimal text. type and version can
            // come back as null, because their fields start as null.
            switch (aProperty)
            {
                default:
                    return false;

                case "type":
                    aValue = encoderType;
                    return true;
                case "version":
                    aValue = encoderVersion;
                    return true;
                case "encoderIP":
                    aValue = encoderIP;
                    return true;
                case "encoderPwd":
                    aValue = encoderPwd;
                    return true;
                case "password":
                    aValue = encoderPwd;
                    return true;
                case "encoderUser":
                    aValue = encoderUser;
                    return true;
                case "username":
                    aValue = encoderUser;
                    return true;
                case "cmdport":
                    aValue = "" + this.encoderCmdPort;
                    return true;
                case "rtspport":
                    aValue = "" + this.encoderRtspPort;
                    return true;
                case "videoport":
                    aValue = "" + this.encoderVideoPort;
                    return true;
                case "audioport":
                    aValue = "" + this.encoderAudioPort;
                    return true;
            }
        }//
        //
        public virtual string GetProperty(string aProperty)
        {
            // Unknown keys give "". A known key whose value is null, such as type before it is
            // set, gives null.
            string aValue = "";
            if (!this.GetProperty(aProperty, ref aValue))
            {
                return "";
            }
            return aValue;
        }
        //
        public virtual List<string[]> ListProperties() {
            // The base class lists nothing and returns null rather than an empty list, so callers
            // must check for null.
            return null;
        }
        //
        //
        public virtual void SyncFileTemplates() {
            // Passes the current three templates to the overload, which does nothing here. A
            // derived override of the three-argument form takes effect through this call.
            SyncFileTemplates(m_fileTemplate, m_clipTemplate, m_stillTemplate);
        }
        //
        public virtual void SyncFileTemplates(string fileExample, string clipExample, string stillExample) {
            // Does nothing in the base class; only an override gives this any effect.
            ; //from PelnoVoEncoder instance since does nothing
        }
        #endregion interface methods



        #region operational control

        //Settings properties

        // base operational method
        public virtual bool isOpen() {
            // Both the library handle and the main encoder handle must be non-zero. The base class
            // never sets them to non-zero values, so this stays false unless a derived class
            // assigns them.
            if (m_hSdk == 0)
                return false;
            //
            if (m_encoderHandle == 0)
                return false;

            return true;
        }

        //Encoder properties

        // state information
        protected bool ib_isFileRecording = false;
        protected bool ib_isClipRecording = false;


        // additional file record methods
        public virtual bool isFileRecording() {
            // isFileRecording(), isFileRecording(bool) and fileRecording all read or write the
            // same flag. The base class never changes that flag on its own.
            return ib_isFileRecording;
        }
        //
        public virtual bool isFileRecording(bool newRecordingState) {
            // Stores the new state and returns it, so the result always equals the argument.
            return ib_isFileRecording = newRecordingState;
        }
        public virtual bool isRecordSupported() {
            // The base class reports recording, stills, clips and blackbox as supported. A derived
            // class can override these to report otherwise.
            return true;
        }
        public virtual bool fileRecording {
            get {
                return ib_isFileRecording;
            }
            set {
                ib_isFileRecording = value;
            }
        }
        public virtual bool isStillSupported() {
            return true;
        }

        // clip open/close methods
        public virtual bool isClipOpen() {
            // Same check as isOpen, but with the clip encoder handle instead of the main one.
            if (m_hSdk == 0)
                return false;
            //
            if (m_clipEncoderHandle == 0)
                return false;

            return true;
        }

        // additional clip record methods
        public virtual bool isClipRecording() {
            // isClipRecording(), isClipRecording(bool) and clipRecording share the single flag
            // ib_isClipRecording.
            return ib_isClipRecording;
        }
        //
        public virtual bool isClipRecording(bool newRecordingState) {
            return ib_isClipRecording = newRecordingState;
        }
        public virtual bool isClipSupported() {
            return true;
        }
        public virtual bool clipRecording {
            get {
                return ib_isClipRecording;
            }
            set {
                ib_isClipRecording = value;
            }
        }

        // state information
        protected bool ib_isBlackboxRecording = false;
        //
        // blackbox open/close methods
        public virtual bool isBlackBoxOpen() {
            // Same check as isOpen, but with the blackbox encoder handle.
            if (m_hSdk == 0)
                return false;
            //
            if (m_blackboxEncoderHandle == 0)
                return false;

            return true;
        }

        // additional clip record methods
        public virtual bool isBlackBoxRecording() {
            return ib_isBlackboxRecording;
        }

        public virtual bool isBlackBoxSupported() {
            return true;
        }


        /// <summary>
        /// Unlike isFileRecording(bool) and isClipRecording(bool), this setter form returns
        /// nothing.
        /// </summary>
        public virtual void isBlackBoxRecording(bool newRecordingState) {
            ib_isBlackboxRecording = newRecordingState;
        }

        #endregion operational control


        // top-level system control methods
        public virtual string getErrorMessage() {
            return m_errMessage;
        }

        public virtual int getErrorCode() {
            return m_errCode;
        }

        public virtual string getEncoderInfo() {
            // Returns the same field as encoderVersion.
            return m_version;
        }

        public virtual string getEncoderType() {
            return m_type;
        }

        public virtual string getEncoderStatus() {
            return m_status;
        }

        public virtual string getMediaType() {
            return m_mediaType;
        }

        public virtual string getMediaCodec() {
            return m_mediaCodec;
        }

        // top level construction and destruction methods
        // these must be defined in specialised encoder implementation
        public abstract string Version { get; }
        /// <summary>
        /// Each concrete encoder must implement these members. The handles read by the open checks
        /// are not set anywhere in this class.
        /// </summary>
        public abstract void Shutdown();

        // iPelnoVoEncoder methods for primary recording
        public abstract bool Open();
        public abstract void Close();
        public abstract bool Record();
        //
        public abstract bool Record(string fileTemplate, int durationSeconds, int fileNumber);
        public abstract bool Record(int durationSeconds);
        public abstract bool Pause();
        public abstract bool Stop();
        public abstract bool Still(string asFilename);
        public abstract bool StillRequest(string asFilename);
        public abstract bool StillSave(string asFilename);

        // iPelnoVoEncoder methods for clip recording
        public abstract bool ClipOpen();
        public abstract bool ClipClose();
        public abstract bool ClipRecord();
        public abstract bool ClipRecord(string fileTemplate, int durationSeconds, int fileNumber);
        public abstract bool ClipRecord(int durationSeconds);
        public abstract bool ClipStop();
        //
        // iPelnoVoEncoder methods for blackbox recording
        public abstract bool BlackBoxOpen();
        public abstract bool BlackBoxClose();
        public abstract bool BlackBoxRecord();
        public abstract bool BlackBoxStop();
    }
}
