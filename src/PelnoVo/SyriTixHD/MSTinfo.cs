using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Security;

namespace PelnoVo.SyriTixHD
{
    public class MSTinfo
    {

        /// <summary>
        /// Callback codes sent as wParam in window messages. DNG_CB_TIC and DNG_CB_SYNC share the
        /// value 0.
        /// </summary>
        public struct MSTcallbackType // our callback types
        {
            public const int DNG_CB_QUIT = 666;
            public const int DNG_CB_TIC = 0;
            public const int DNG_CB_SYNC = 0;
            public const int DNG_CB_SHOW_MAIN = 1;
            public const int DNG_CB_HIDE_MAIN = 2;
            public const int DNG_CB_SHOW_TWRITER = 3;
            public const int DNG_CB_HIDE_TWRITER = 4;
            public const int DNG_CB_SHOW_SETUP = 5;
            public const int DNG_CB_HIDE_SETUP = 6;
            public const int DNG_CB_ATTACH = 7;
            public const int DNG_CB_DETACH = 8;
            public const int DNG_CB_TW_OPENED = 100;
            public const int DNG_CB_TW_OVLSIZE = 101;
            public const int DNG_CB_TW_MINIMISED = 107;
            public const int DNG_CB_TW_CLOSE = 108;
            public const int DNG_CB_TW_CLOSED = 109;
            public const int DNG_CB_TW_KEYPRESS = 200;
            public const int DNG_CB_TW_FUNCKEY = 201;
            public const int DNG_CB_TW_CTRLKEY = 202;
            public const int DNG_CB_TW_CURSORKEY = 203;
            public const int DNG_CB_TW_GOTOXY = 210;
            public const int DNG_CB_TW_HIGHLIGHTXY = 211;
            public const int DNG_CB_TW_SHOWDATE = 220;
            public const int DNG_CB_TW_SHOWEVENT = 221;
            public const int DNG_CB_TW_SETVALUE = 222;
            public const int DNG_CB_DVR_REC = 300;
            public const int DNG_CB_DVR_CLIP = 301;
            public const int DNG_CB_DVR_STILL = 302;
            public const int DNG_CB_DVR_PREVIEW = 310;
            public const int DNG_CB_DVR_SETVALUE = 322;
            public const int DNG_CB_DVR_STATUS = 323;
            public const int DNG_CB_DVR_GETCONFIG = 324;
            public const int DNG_CB_DVR_SETCONFIG = 325;
            public const int DNG_CB_DVR_SETEVENT = 326;
        };

        public enum connectionMode_e // connection method to use when managing DVR
        {
            SHM=0,UDP=1,TCP=2
        };

        /// <summary>
        /// Bit flags for syncToSHM, which can be OR-ed together; 0 means all.
        /// </summary>
        public const int MSTSET_ALL = 0;
        public const int MSTSET_EVENT = 1;
        public const int MSTSET_LABEL = 2;
        public const int MSTSET_COMMENT = 4;
        public const int MSTSET_SHOWDATE = 8;
        public const int MSTSET_SHOWEVENT = 16;
        public const int MSTSET_SHOWLABEL = 32;
        public const int MSTSET_SHOWCOMMENT = 64;
        public const int MSTSET_EVENTDURATION = 128;
        public const int MSTSET_TRIGGER = 256;
        public const int MSTSET_ISVALID = 512;
        public const int MSTSET_EVENTCANCEL = 1024;
        public const int MSTSET_EVENTSHOWNAT = 2048;
        public const int MSTSET_EVENTSHOWING = 4096;
        public const int MSTSET_DVRSTATES = 8192;
        public const int MSTSET_DVRINFO = 16384;

        /// <summary>
        /// The DVR flags reuse the values 512, 8192 and 16384 from the TELNEREX set, so a single value
        /// can select the same groups in both.
        /// </summary>
        public const int DVRSET_ALL = 0;
        public const int DVRSET_ISVALID = 512;
        public const int DVRSET_DVRSTATES = 8192;
        public const int DVRSET_DVRINFO = 16384;
        public const int DVRSET_DVRRECINFO = 32768;
        public const int DVRSET_DVRCLIPINFO = 65536;
        public const int DVRSET_DVRSTILLINFO = 131072;
        public const int DVRSET_CMD_RETURN = 262144;
        public const int DVRSET_DVRCONFIG = 524288;
        public const int DVRSET_SHOWEVENT = 1048576;
        public const int MSTSET_MAX = 2097152;

        /// <summary>
        /// Provider limits. addProvider checks names against PARAMNAME, and the id-based
        /// setParamValue trims values using PARAMLEN.
        /// </summary>
        public const int TELNEREX_MAXPROVIDER_TPS = 4;
        public const int TELNEREX_MAXPROVIDER_PARAMS = 64;
        public const int TELNEREX_MAXPROVIDER_PARAMNAME = 64;
        public const int TELNEREX_MAXPROVIDER_PARAMLEN = 496;


        // These external functions are contained in the dngMSTsdk.dll class library
        #region externalSdkFunctions

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_Exists(string pShmToken);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern IntPtr dngTELNEREX_Open(String pShmToken,Int32 bOpenAsMaster,IntPtr hWnd,Int32 msgId);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_Close(IntPtr pInstance);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_setHWnd(IntPtr pInstance, Int32 bMaster, IntPtr hWnd, Int32 msgId,Int32 userData);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_getHWnd(IntPtr pInstance, Int32 bMaster, ref IntPtr hWnd, ref Int32 msgId, ref Int32 userData);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_sendWndMsg(IntPtr pInstance, Int32 bMaster, Int64 wParam, Int64 lParam);
        
        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_getIsValid(IntPtr pInstance);



        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_getAll(IntPtr pInstance, ref Int32 bEnabled,
            ref Int32 bShowDate, ref Int32 bShowEvent, ref Int32 bShowLabel, ref Int32 bShowComment,
            ref Int32 iEventDisplayMs, ref Int32 bEventIsShowing, ref Int64 iEventDisplayedAt,
            StringBuilder szEvent, StringBuilder szLabel, StringBuilder szComment);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_getSettings(IntPtr pInstance, ref Int32 bEnabled,
            ref Int32 bShowDate, ref Int32 bShowEvent, ref Int32 bShowLabel, ref Int32 bShowComment,
            ref Int32 iEventDisplayMs);
        
        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_getEvent(IntPtr pInstance, ref Int32 bEventIsShowing, ref Int64 bEventShownAt, StringBuilder szEvent, StringBuilder szLabel, StringBuilder szComment);



        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_setIsValid(IntPtr pInstance, Int32 bIsValid);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_setAll(IntPtr pInstance, Int32 bEnabled,
            Int32 bShowDate, Int32 bShowEvent, Int32 bShowLabel, Int32 bShowComment,
            Int32 iEventDisplayMs, Int32 bEventIsShowing, Int64 iEventDisplayedAt,
            string szEvent, string szLabel, string szComment);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_setSettings(IntPtr pInstance, Int32 bEnabled,
            Int32 bShowDate, Int32 bShowEvent, Int32 bShowLabel, Int32 bShowComment,
            Int32 iEventDisplayMs);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_setEvent(IntPtr pInstance, Int32 bEventIsShowing,
            Int64 bEventShownAt, string szEvent, string szLabel, string szComment);



        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern IntPtr dngTELNEREX_OpenDVR(IntPtr pInstance, string dvrUrl, Int32 bOpenAsMaster, IntPtr hWnd, Int32 msgId,Int32 ipPortNumber);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_CloseDVR(IntPtr pInstance, Int32 bCloseAsMaster);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_getDVRIsValid(IntPtr pInstance);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_getDVRConfig(
            IntPtr pInstance,
            ref Int32 dwCaptureNumber,
            StringBuilder sbCaptureConfig,
            ref Int32 dwEncoderNumber,
            StringBuilder sbEncoderConfig,
            ref Int32 dwDisplayMode,
            StringBuilder sbDisplayList
            );
    
        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_getDVREncoderConfig(
            IntPtr pInstance,
            StringBuilder sbEncoderConfig,
            int dwMaxLength
            );
    
        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_getDVRSettings(
            IntPtr pInstance, 
            ref Int32 dwRecFileDuration,
            ref Int32 bRecAddDate,
            ref Int32 bRecAddTime,
            ref Int32 bRecAddFileno,
            StringBuilder sbRecPath,
            StringBuilder sbRecTemplate,
            StringBuilder sbRecFirstFile,
            StringBuilder sbClipPath,
            StringBuilder sbClipTemplate,
            StringBuilder sbClipFirstFile,
            StringBuilder sbStillPath,
            StringBuilder sbStillTemplate,
            StringBuilder sbStillFirstFile
            );
    

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_getDVRState(
            IntPtr pInstance,
            ref Int32 bRecState,
            ref Int32 iRecFileNo,
            ref Int32 dwRecTimecode,
            StringBuilder sbRecFilename,
            ref Double dRecFileTimecode,
            ref Int32 bClipState,
            ref Int32 iClipFileNo,
            StringBuilder sbClipFilename,
            ref Double dClipFileTimecode,
            ref Int32 iStillFileNo,
            StringBuilder sbStillFile
            );

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_getDVRCmdReturn(IntPtr pInstance, ref Int32 iCommandId, ref Int32 iCommandStatus, StringBuilder sbReturnMessage);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_getDVRInspectionEvent(
            IntPtr pInstance, ref Int32 iTimeRemainingMs,
            ref Int64 lTimeShown, ref Int32 iDisplayMs,
            ref Int32 bShowEvent, StringBuilder sbEventName,
            ref Int32 bShowComment, StringBuilder sbEventComment);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_setDVRIsValid(IntPtr pInstance, Int32 bIsValid);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_setDVRConfig(
            IntPtr pInstance,
            Int32 dwCaptureNumber,
            [MarshalAs(UnmanagedType.LPStr)]String szCaptureConfig,
            Int32 dwEncoderNumber,
            [MarshalAs(UnmanagedType.LPStr)]String szEncoderConfig,
            Int32 bSetMode,
            Int32 dwDisplayMode,
            [MarshalAs(UnmanagedType.LPStr)]String szDisplayList
            );

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_setDVREncoderConfig(
            IntPtr pInstance,
            string szEncoderConfig
            );
    
        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_setDVRSettings(
            IntPtr pInstance,
            Int32 dwRecFileDuration,
            Int32 bRecAddDate,
            Int32 bRecAddTime,
            Int32 bRecAddFileno,
            string sbRecPath,
            string sbRecTemplate,
            string sbRecFirstFile,
            string sbClipPath,
            string sbClipTemplate,
            string sbClipFirstFile,
            string sbStillPath,
            string sbStillTemplate,
            string sbStillFirstFile
            );
    
        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_setDVRState(
            IntPtr pInstance,
            Int32 bRecState,
            Int32 iRecFileNo,
            Int32 dwRecTimecode,
            string sbRecFilename,
            Double dRecFileTimecode,
            Int32 bClipState,
            Int32 iClipFileNo,
            string sbClipFilename,
            Double dClipFileTimecode,
            Int32 iStillFileNo,
            string sbStillFile
            );

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_setDVRCmdReturn(IntPtr pInstance, Int32 iCommandId, Int32 iCommandStatus, string sbReturnMessage);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_setDVRHWnd(IntPtr pInstance, Int32 bMaster, IntPtr hWnd, Int32 msgId,Int32 userData);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_getDVRHWnd(IntPtr pInstance, Int32 bMaster, ref IntPtr hWnd, ref Int32 msgId, ref Int32 userData);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_sendDVRWndMsg(IntPtr pInstance, Int32 bMaster, Int64 wParam, Int64 lParam);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_setDVRInspectionEvent(IntPtr pInstance, Int32 iDuration, Int64 lTimeShown, Int32 iDisplayMs,
            Int32 bShowEvent, string sbEventName, Int32 bShowComment, string sbEventComment,Int32 bSignalDVR);


        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_clrDVRInspectionEvent(IntPtr pInstance, Int32 bSignalDVR);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern IntPtr dngDVR_Open(String pDVRurl, Int32 bOpenAsMaster);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngDVR_Close(IntPtr pInstance);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngDVR_getLiveImage(string szSource, IntPtr pBuffer, Int32 bufferMaxSz, string szImageFormat);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_registerProvider(
            System.IntPtr hSdk,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName,
            Int32 nParams,
            [MarshalAs(UnmanagedType.LPStr)]String pParamList);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_getProviderId(
            System.IntPtr hSdk,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_getProviderIssueNumber(
            System.IntPtr hSdk,
            Int32 providerId,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_setProviderIssueNumber(
            System.IntPtr hSdk,
            Int32 providerId,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName,
            Int32 issueNumber,
            Int32 bResetAllParams);
            

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_listProviders(
            System.IntPtr hSdk, Int32 maxListSize, StringBuilder pProviderList);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_unRegisterProvider(
            System.IntPtr hSdk,
            Int32 providerId,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName
            );

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_registerParams(
            System.IntPtr hSdk,
            Int32 providerId,
        [MarshalAs(UnmanagedType.LPStr)]String ProvidereName,
            Int32 nParams, [MarshalAs(UnmanagedType.LPStr)]String pParamList);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_registerParam(
            System.IntPtr hSdk, 
            Int32 providerId,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName,
            [MarshalAs(UnmanagedType.LPStr)]String pParam,
            [MarshalAs(UnmanagedType.LPStr)]String pValue);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_getParamId(
            System.IntPtr hSdk,
            Int32 providerId,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName,
            [MarshalAs(UnmanagedType.LPStr)]String pParamName);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_getParamValue(
            System.IntPtr hSdk, 
            Int32 providerId,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName,
            Int32 paramId,
            [MarshalAs(UnmanagedType.LPStr)]String pParamName,
            Int32 maxSize,
            StringBuilder pValue);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_listParams(
            System.IntPtr hSdk,
            Int32 providerId,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName,
            Int32 maxParamListSize,
            StringBuilder pParamList);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_getParamIssueNumber(
            System.IntPtr hSdk,
            Int32 providerId,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName,
            Int32 paramId,
            [MarshalAs(UnmanagedType.LPStr)]String paramName);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_setParamIssueNumber(
            System.IntPtr hSdk,
            Int32 providerId,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName,
            Int32 paramId,
            [MarshalAs(UnmanagedType.LPStr)]String paramName,
            Int32 issueNumber);
    


        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_listUpdatedParams(
            System.IntPtr hSdk,
            Int32 providerId,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName,
            Int32 lastIssueNumber,
            Int32 maxParamListSize,
            StringBuilder pParamList);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_listUpdatedParamsById(
            System.IntPtr hSdk,
            Int32 providerId,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName,
            Int32 lastIssueNumber,
            Int32 maxParamListSize,
            StringBuilder ParamIdList);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_updateParam(
            System.IntPtr hSdk,
            Int32 providerId,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName,
            Int32 paramId,
            [MarshalAs(UnmanagedType.LPStr)]String pParamName,
            [MarshalAs(UnmanagedType.LPStr)]String pParamValue);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_unRegisterParam(
            System.IntPtr hSdk,
            Int32 providerId,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName,
            Int32 paramId,
            [MarshalAs(UnmanagedType.LPStr)]String pParamName);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_unRegisterParams(
            System.IntPtr hSdk,
            Int32 providerId,
            [MarshalAs(UnmanagedType.LPStr)]String ProvidereName,
            Int32 nParams,
            [MarshalAs(UnmanagedType.LPStr)]String pParamList);


        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_registerOverlay(
            System.IntPtr hSdk,
            [MarshalAs(UnmanagedType.LPStr)]String pOverlayName,
            [MarshalAs(UnmanagedType.LPStr)]String pOverlayDefinition);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_listOverlays(
            System.IntPtr hSdk,
            Int32 maxSize,
            StringBuilder pList);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_getOverlayDefinition(
            System.IntPtr hSdk,
            [MarshalAs(UnmanagedType.LPStr)]String pOverlayName,
            Int32 maxSize,
            StringBuilder pDefinition);

        [DllImport("dngMSTsdk.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        private static extern Int32 dngTELNEREX_TPS_unRegisterOverlay(
            System.IntPtr hSdk,
            [MarshalAs(UnmanagedType.LPStr)]String pOverlayName);
        #endregion
        
        /// <summary>
        /// m_hSdk is non-zero only between a successful open and close, and m_hDVR is non-zero only
        /// while the DVR is open.
        /// </summary>
        private bool m_bInitialised = false;
        private System.IntPtr m_hSdk = System.IntPtr.Zero;
        private Int32 m_bIsMaster = 0;
        private IntPtr m_hDVR = System.IntPtr.Zero;
        private Int32 m_bDVRIsMaster = 0;
        private String m_shmName = "MSTinfo";

        // The following variables are the domain data, (which also mimicks the sdk data)
        // this data is of importance to applications that create an instance of the TELNEREX class 	
        // and stores the shared memory data for easy access - it is updated after syncFromSHM & DVR requests 
        public bool bIsValid;
        public bool bEnabled;
        public bool bShowDate;
        public bool bShowEvent;
        public bool bShowLabel;
        public bool bShowComment;
        public bool bEventIsShowing;
        public Int32 iEventShowRemaining;
        public String szEvent;
        public String szLabel;
        public String szComment;
        public Int32 iEventDisplayMs;
        public Int64 lEventDisplayedAt;

        public connectionMode_e m_ConnectionMode;   // method used to open and manage dvr
        public bool m_bDVRisOpen;   // local flag, no parallel var in sdk TELNEREX library

        // The following variables contain data of use with DVR monitor mode
        public bool bIsDvrValid;

        // DVRSET_DVRSTATES MSTSET_EVENT|DVRSET_DEVICE
        public Int32 dwDisplayMode;
        public String szDisplayList;
        public Int32 dwSourceNumber;
        public String szSourceList;
        public Int32 dwEncoderNumber;       // Not to be confused with - DWORD iEncoderCfgSync;
        public String szEncoderList;
        public String szEncoderConfig;

        // MSTSET_EVENT DVR command
        public Int32 iDVRCmdStatus;
        public Int32 iDVRCmdId;
        public String szDVRCmdMessage; /* return value */

        // DVRSET_DVRINFO DVR record/clip/still information 
        public Int32 dwRecFileDuration;
        public Int32 bRecAddTime;
        public Int32 bRecAddDate;
        public Int32 bRecAddFileno;
        public String szRecPath;
        public String szRecTemplate;
        public String szRecFirstFile;

        public String szClipPath;
        public String szClipTemplate;
        public String szClipFirstFile;

        public String szStillPath;
        public String szStillTemplate;
        public String szStillFirstFile;

        // DVRSET_DVRSTATES DVR MonState
        public bool bRecState;             // Enable/Disable Recording
        public Int32 iRecFileNo;            // index to currentRecFilename==0?(last file):(currentClipFilename)
        public Int32 dwRecTimecode;         // Recording time since record start
        public String szRecFilename;

        public Double dRecFileTimecode;

        public bool bClipState;            // Enable/Disable Recording
        public Int32 iClipFileNo;           // index to currentRecFilename==0?(last file):(currentClipFilename)
        public String szClipFilename;

        public Double dClipFileTimecode;

        public String szStillFilename;
        public Int32 iStillFileNo;


        public MSTinfo() {
            m_bInitialised      =false;
            m_ConnectionMode    =connectionMode_e.SHM;
            m_bDVRisOpen        =false;
            m_hSdk              =IntPtr.Zero;

            // domain data
            bIsValid            =false;
            m_bDVRIsMaster      =0;
            m_bIsMaster         =0;

            // overlay domain items from MSTsdk
            bEnabled            =false;
            bShowDate           =false;
            bShowEvent          =false;
            bShowLabel          =false;
            bShowComment        =false;
            bEventIsShowing     =false;
            szEvent             ="DefaultEvent";
            szLabel             ="DefaultLabel";
            szComment           ="NoComment";
            iEventDisplayMs     =1000;
            lEventDisplayedAt   =0;

            // DVR domain items
            bIsDvrValid         = false;

            iDVRCmdStatus       = 0;
            szDVRCmdMessage = "";

            dwDisplayMode       =0;
            szDisplayList = "";
            dwSourceNumber      =0;
            szSourceList        = "";
            dwEncoderNumber     =0;
            szEncoderList       = "";
            szEncoderConfig = "";

            dwRecFileDuration   =300;
            bRecAddDate         =0;
            bRecAddTime         =0;
            bRecAddFileno       =0;
            szRecPath       = "";
            szRecTemplate       = "";
            szRecFirstFile = "";
            szClipPath = "";
            szClipTemplate = "";
            szClipFirstFile = "";
            szStillPath = "";
            szStillTemplate = "";
            szStillFirstFile    = "";

            bRecState           =false;
            iRecFileNo          =0;
            dwRecTimecode       =0;
            szRecFilename       = "";
            dRecFileTimecode    =0;

            bClipState          =false;
            iClipFileNo         =0;
            szClipFilename      = "";
            dClipFileTimecode   =0;

            iStillFileNo        =0;
            szStillFilename     = "";
        }


        /// <summary>
        /// The finalizer releases the native handles if close was not called.
        /// </summary>
        ~MSTinfo() {
            close();
        }


/// <summary>
/// Tries to create the TELNEREX sdk as the specified mode
/// </summary>
/// <param name="shmName">TELNEREX shared memory token string</param>
/// <param name="bOpenAsMaster">flag to set this process as separate from TELNEREX sdk</param>
/// <param name="hWnd">Window handle for notification</param>
/// <param name="msgId">TELNEREX sdk message WM_USER offset</param>
/// <param name="userData">passed back with message</param>
/// <returns></returns>
        public bool open(String shmName, bool bOpenAsMaster, IntPtr hWnd, Int32 msgId, Int32 userData) {
            Int32 i_master = (bOpenAsMaster) ? (Int32)1 : (Int32)0;

            // A second open returns true without changing the name, window or master mode, so call
            // close first to reopen differently.
            if (m_bInitialised)
                return true;

            // An empty name keeps the current m_shmName, which starts as "MSTinfo".
            if (shmName != "")
                m_shmName = shmName;

            m_hSdk = MSTinfo.dngTELNEREX_Open(m_shmName, i_master, hWnd, msgId);

            if (m_hSdk == IntPtr.Zero)
                return false;

            m_bInitialised = true;

            // A master seeds shared memory from this object's defaults; a client loads what is
            // already there.
            if (bOpenAsMaster == true)      // if master open then push default settings to the sdk class
                this.syncToSHM(0);          // default init of the dll
            else                            // if child open then initialise the info from dll class
                this.syncFromSHM();         // dll might not even exist yet, this will fail in that situation

            // The master flag is stored only after the first sync.
            m_bIsMaster = i_master;

            return true;
        }


/// <summary>
/// As per TELNEREX interface, but allowing for TCP/UDP specification of shm
/// 
/// If the master is running via the TELNEREX_SDK then we use the OpenDefault settings
/// to create the class in TELNEREX, if its not we have to create the TELNEREX class first.
/// 
/// NB. the bOpenAsMaster must be set to false if the SDK is attached to TELNEREX_sdk
/// </summary>
/// <param name="shmName"></param>
/// <param name="bOpenAsMaster"></param>
/// <param name="hwnd"></param>
/// <param name="msgId"></param>
/// <param name="userData"></param>
/// <returns></returns>
        public bool openDVR(
                            String shmName,
                            bool bOpenAsMaster,
                            IntPtr hwnd,
                            Int32 msgId,
                            Int32 userData) {
            Int32   i_master = (bOpenAsMaster)?1:0;

            m_ConnectionMode = connectionMode_e.SHM;  // default to shared memory
            // A "shm:", "tcp:" or "udp:" prefix picks the connection mode and the rest becomes the
            // shared memory name; the prefix match ignores case. A name without a prefix, or an
            // empty one, leaves the mode at SHM and keeps the previous m_shmName.
            if (shmName != "") {
                if (shmName.ToLower().StartsWith("shm:")) {
                    m_ConnectionMode = connectionMode_e.SHM;
                    m_shmName = shmName.Substring(4);
                }else if (shmName.ToLower().StartsWith("tcp:")) {
                    m_ConnectionMode = connectionMode_e.TCP;
                    m_shmName = shmName.Substring(4);
                }else if (shmName.ToLower().StartsWith("udp:")) {
                    m_ConnectionMode = connectionMode_e.UDP;
                    m_shmName = shmName.Substring(4);
                }else {
                    m_ConnectionMode = connectionMode_e.SHM;
                }
            }

            // only needed if we are not attached to a running TELNEREX_server
            if (!m_bInitialised) {   // if not already initialised ... use default values
                m_hSdk = MSTinfo.dngTELNEREX_Open(m_shmName, 0, IntPtr.Zero, 0);
                if (m_hSdk == IntPtr.Zero) return false;
                m_bInitialised  = true;
                m_bIsMaster     = 0;
                this.syncFromSHM();
            }

            if (m_ConnectionMode == connectionMode_e.SHM) { // shared memory connection by default at present
                // The userData argument is passed in the native ipPortNumber position.
                m_hDVR = MSTinfo.dngTELNEREX_OpenDVR(m_hSdk, "", i_master, hwnd, msgId, userData);
                if (m_hDVR == IntPtr.Zero) return false;
                    
                m_bDVRisOpen    =true;
                if (bOpenAsMaster) {
                    // A DVR master pushes its own values into shared memory, while a client loads
                    // the current ones.
                    this.syncDVRToSHM(0);
                }else {
                    this.syncDVRFromSHM();
                }
                m_bDVRIsMaster  = i_master;

                return true;
            } else {
                // Only SHM mode gets this far without an exception, so TCP and UDP callers must be
                // ready for NotImplementedException.
                throw new System.NotImplementedException("OpenDVR Remote not implemented");
            }
        }

/// <summary>
/// check if open
/// </summary>
/// <returns>true on success</returns>
        public bool isOpen() {
            // Open means both the initialised flag is set and the handle is non-zero.
            if ((m_bInitialised)
            &&  (m_hSdk != (System.IntPtr)0))
                return true;
            return false;
        }


/// <summary>
/// close the DVR connection associated with this engine
/// </summary>
/// <returns>true on success</returns>
        public bool closeDVR() {
            // Every path returns true, so the result does not show whether anything was closed.
            if (m_bInitialised) {
                Int32	i_res = (Int32)0;

                if (m_hSdk != (System.IntPtr)0 ) {
                    if (m_bDVRisOpen) {
                        i_res = MSTinfo.dngTELNEREX_CloseDVR(m_hSdk, m_bDVRIsMaster);
                        // Only the DVR master clears the shared DVR valid flag; a client closing
                        // leaves it as it is.
                        if (m_bDVRIsMaster != 0) {
                            bIsDvrValid = false;
                            MSTinfo.dngTELNEREX_setDVRIsValid(m_hSdk, (Int32)0);
                        }
                        m_bDVRisOpen    = false;
                        m_bDVRIsMaster  = (Int32)0;
                        return true;
                    } else {
                        return true;
                    }

                } else {
                    return true;
                }

            } else {
                return true;
            }
        }


/// <summary>
/// close the TELNEREX connection associated with this engine
/// </summary>
/// <returns>true on success</returns>
        public bool close() {
            if (m_bInitialised) {
                Int32	i_res = (Int32)0;

                if (m_hSdk != (System.IntPtr)0 ) {
                    // The DVR link is closed before the sdk handle it was opened on.
                    if (m_bDVRisOpen) {
                        this.closeDVR();
                    }

                    i_res = MSTinfo.dngTELNEREX_Close(m_hSdk);
                }
                // The state is reset even when the handle was already zero, so close can be called
                // more than once.
                m_bInitialised  = false;
                m_hSdk          = (System.IntPtr)0;
                return true;

            } else {
                return true;
            }
        }


/// <summary>
/// Set the message window to be informed when TELNEREX shm updates
/// </summary>
/// <param name="bMaster">true if master to shm, false if slave to shm</param>
/// <param name="hWnd">handle to the window to be informed</param>
/// <param name="msgId">WM_USER index to use for messages</param>
/// <param name="userData">param buffer to be passed back in msg</param>
/// <returns></returns>
        public bool setMsgInfo(bool bMaster, IntPtr hWnd, Int32 msgId, Int32 userData) {
            if (m_hSdk == System.IntPtr.Zero) return false;
            // The native set and get calls signal success only with exactly 1.
            if (MSTinfo.dngTELNEREX_setHWnd(m_hSdk, (bMaster==true)?1:0, hWnd, msgId, userData) == 1)
                return true;
            return false;
        }


/// <summary>
/// Retreives the msg info to be used
/// </summary>
/// <param name="bMaster">Access type with respect to shm</param>
/// <param name="hWnd">Window handle to be sent messages</param>
/// <param name="msgId">WM_USER index to use for notifications</param>
/// <param name="userData">pass back data for the message</param>
/// <returns></returns>
        public bool getMsgInfo(bool bMaster, ref IntPtr hWnd, ref Int32 msgId, ref Int32 userData) {
            if (m_hSdk == System.IntPtr.Zero) return false;
            if (MSTinfo.dngTELNEREX_getHWnd(m_hSdk, (bMaster == true) ? 1 : 0, ref hWnd, ref msgId, ref userData) == 1)
                return true;
            return false;
        }


/// <summary>
/// Sends a message to be picked up by other instances, normally set to other app
/// </summary>
/// <param name="bSendToMaster">Send to master or slaves</param>
/// <param name="wParam">general purpose message parameter</param>
/// <param name="lParam">general purpose message parameter</param>
/// <returns>true on success</returns>
        public bool sendMessage(Int32 bSendToMaster, Int64 wParam, Int64 lParam) {
            if (m_hSdk == System.IntPtr.Zero) return false;
            // For the send calls, any non-zero native result counts as success.
            if (MSTinfo.dngTELNEREX_sendWndMsg(m_hSdk, bSendToMaster, wParam, lParam) != 0) return true;
            return false;
        }


/// <summary>
/// Attempt to update internal values by snapshot of the process shared memory
/// </summary>
/// <returns>true on success</returns>
        public bool syncFromSHM() {
            if (m_hSdk == System.IntPtr.Zero) return false;

            if (this.isOpen()) {

                // Check that shm is valid at this time                
                bIsValid        = ( dngTELNEREX_getIsValid(m_hSdk) == 1);
 
                // Update the class independant variables from the library class
                StringBuilder sbEvent = new StringBuilder(256);
                StringBuilder sbLabel = new StringBuilder(256);
                StringBuilder sbComment = new StringBuilder(256);
 
                Int32 lEnabled=0,
                       lShowDate=0,
                       lShowEvent=0,
                       lShowLabel=0,
                       lShowComment=0;
                Int32 eventShowing = 0;

                // iEventDisplayMs and lEventDisplayedAt are filled directly by the native call.
                // The flags go through locals first because the native side uses ints.
                dngTELNEREX_getAll( m_hSdk, ref lEnabled,
                    ref lShowDate, ref lShowEvent, ref lShowLabel, ref lShowComment,
                    ref iEventDisplayMs, ref eventShowing, ref lEventDisplayedAt,
                    sbEvent, sbLabel, sbComment);


                try {
                    // The following variables mimick the contents of the TELNEREX sdk dll 
                    bEnabled        = (lEnabled==1);
                    bShowDate       = (lShowDate==1);
                    bShowEvent      = (lShowEvent==1);
                    bShowLabel      = (lShowLabel==1);
                    bShowComment    = (lShowComment==1);
                    // Any positive value counts as showing, and the same number is kept as the
                    // remaining time so syncToSHM can send it back.
                    bEventIsShowing = (eventShowing>0);
                    iEventShowRemaining = eventShowing;
                    szEvent         = sbEvent.ToString();
                    szLabel         = sbLabel.ToString();
                    szComment       = sbComment.ToString();
                }catch {

                }

                return true;
            }
            return false;
        }


/// <summary>
/// Attempts to wrap and update the shared memory, use masterMode flag to check permissions
/// </summary>
/// <param name="shmValuesToSync">The region of memory to update, 0 for all</param>
/// <returns>true on success</returns>
        public bool syncToSHM(Int32 shmValuesToSync) {
            if (m_hSdk == System.IntPtr.Zero) return false;

            if (this.isOpen()) {

                // A value of 0 (MSTSET_ALL) writes every overlay field in one call, and the
                // selective branch is skipped.
                if (shmValuesToSync == 0) {     // Update all shared memory base values
                    dngTELNEREX_setAll(m_hSdk, bEnabled ? 1 : 0,
                                 bShowDate ? 1 : 0, bShowEvent ? 1 : 0, bShowLabel ? 1 : 0, bShowComment ? 1 : 0,
                                 iEventDisplayMs,
                                 bEventIsShowing ? (iEventShowRemaining!=0?iEventShowRemaining:1) : 0,
                                 lEventDisplayedAt, // Ensures display trigger for sdk
                                 szEvent, szLabel, szComment);

                    return true; // current library implementation can not limit sync attempts
                } else {                        // Update selected region of shared memory
                    if ((shmValuesToSync & MSTinfo.MSTSET_ISVALID) != 0) {
                        dngTELNEREX_setIsValid(m_hSdk, bIsValid?1:0);
                    }

                    if ((shmValuesToSync  & (MSTinfo.MSTSET_EVENT| MSTinfo.MSTSET_LABEL | MSTinfo.MSTSET_COMMENT | MSTinfo.MSTSET_EVENTSHOWNAT | MSTinfo.MSTSET_EVENTSHOWING )) != 0) {
                        // Variables (events) are sent as a single group must update all (to version etc)
                        dngTELNEREX_setEvent(m_hSdk, bEventIsShowing ? (iEventShowRemaining!=0?iEventShowRemaining:1) : 0,
                                               lEventDisplayedAt,
                                               szEvent, szLabel, szComment);
                    }

                    if ((shmValuesToSync & (MSTinfo.MSTSET_SHOWDATE | MSTinfo.MSTSET_SHOWEVENT | MSTinfo.MSTSET_SHOWLABEL | MSTinfo.MSTSET_SHOWCOMMENT | MSTinfo.MSTSET_EVENTDURATION)) != 0) {
                        // Variables (settings) are sent as a single group must update all (to version etc)
                        dngTELNEREX_setSettings(m_hSdk, bEnabled?1:0, bShowDate?1:0, bShowEvent?1:0, bShowLabel?1:0, bShowComment?1:0,
                                             iEventDisplayMs);
                    }

                    return true; // current library implementation can not limit sync attempts
                }
            }
            return false;
        }
        
        // ---------------------------------
        // DVR functions
        // ---------------------------------


/// <summary>
/// Attempt to update internal DVR values by snapshot of the process shared memory
/// </summary>
/// <returns>true on success</returns>
        public bool syncDVRFromSHM() {
            if (m_hSdk == System.IntPtr.Zero) return false;
            if (this.isOpen()) {

                // Check that shm/dvr is valid at this time                
                bIsDvrValid     = ( dngTELNEREX_getDVRIsValid(m_hSdk) == 1);
 
                // Update the class independant variables from the library class
                StringBuilder sbRecPath         = new StringBuilder(512);
                StringBuilder sbRecTemplate     = new StringBuilder(512);
                StringBuilder sbRecFirstFile    = new StringBuilder(512);
                StringBuilder sbClipPath        = new StringBuilder(512);
                StringBuilder sbClipTemplate    = new StringBuilder(512);
                StringBuilder sbClipFirstFile   = new StringBuilder(512);
                StringBuilder sbStillPath       = new StringBuilder(512);
                StringBuilder sbStillTemplate   = new StringBuilder(512);
                StringBuilder sbStillFirstFile  = new StringBuilder(512);

                StringBuilder sbRecFile         = new StringBuilder(512);
                StringBuilder sbClipFile        = new StringBuilder(512);
                StringBuilder sbStillFile       = new StringBuilder(512);

                dngTELNEREX_getDVRSettings(m_hSdk, ref dwRecFileDuration,
                    ref bRecAddDate, ref bRecAddTime, ref bRecAddFileno,
                    sbRecPath, sbRecTemplate, sbRecFirstFile,
                    sbClipPath, sbClipTemplate, sbClipFirstFile,
                    sbStillPath, sbStillTemplate, sbStillFirstFile);

                Int32   lRecState=0;
                Int32   lClipState=0;

                // Record and clip states are returned as ints. Any non-zero value is treated as
                // on.
                dngTELNEREX_getDVRState(m_hSdk, ref lRecState, ref iRecFileNo,
                   ref dwRecTimecode, sbRecFile, ref dRecFileTimecode,
                   ref lClipState, ref iClipFileNo, sbClipFile, ref dClipFileTimecode,
                   ref iStillFileNo, sbStillFile);


                try {
                    // The following variables mimick the contents of the TELNEREX sdk dll
                    bRecState           = (lRecState == 0)?false:true;
                    bClipState          = (lClipState == 0)?false:true;

                    szRecPath           = sbRecPath.ToString();
                    szRecTemplate       = sbRecTemplate.ToString();
                    szRecFirstFile      = sbRecFirstFile.ToString();
                    szClipPath          = sbClipPath.ToString();
                    szClipTemplate      = sbClipTemplate.ToString();
                    szClipFirstFile     = sbClipFirstFile.ToString();
                    szStillPath         = sbStillPath.ToString();
                    szStillTemplate     = sbStillTemplate.ToString();
                    szStillFirstFile    = sbStillFirstFile.ToString();

                    szRecFilename       = sbRecFile.ToString();
                    szClipFilename      = sbClipFile.ToString();
                    szStillFilename     = sbStillFile.ToString();
                }catch {

                }
 
                // Return values from DVR commands
                StringBuilder szText   = new StringBuilder(512);
                // The command id, status and message are read on every sync, not just after a
                // command.
                dngTELNEREX_getDVRCmdReturn(m_hSdk, ref iDVRCmdId, ref iDVRCmdStatus, szText);
                szDVRCmdMessage     = szText.ToString();

                // Dvr config information
                StringBuilder sbDisplayList = new StringBuilder(512);
                StringBuilder sbSourceConfig = new StringBuilder(512);
                StringBuilder sbEncoderConfig = new StringBuilder(512);

                dngTELNEREX_getDVRConfig(m_hSdk, ref dwSourceNumber, sbSourceConfig,
                                    ref dwEncoderNumber, sbEncoderConfig,
                                    ref dwDisplayMode, sbDisplayList);
                try {                                        
                    szSourceList         = sbSourceConfig.ToString();
                    szEncoderList        = sbEncoderConfig.ToString();
                    szDisplayList        = sbDisplayList.ToString();
                }catch {

                }
                
                // Load encoder config
                StringBuilder sbEncoderConfigText = new StringBuilder(512);
                // The encoder config has its own getter, so it is fetched separately from the
                // other DVR config.
                dngTELNEREX_getDVREncoderConfig(m_hSdk, sbEncoderConfigText, 512);

                try {                                        
                    szEncoderConfig     = sbEncoderConfigText.ToString();
                }catch {

                }
                return true;
            }
            return false;

        }
        //=======

/// <summary>
/// Attempts to wrap and update internal DVR values in shared memory, use masterMode flag to check permissions
/// </summary>
/// <param name="shmValuesToSync">The region of memory to update</param>
/// <returns>true on success</returns>
        public bool syncDVRToSHM(Int32 shmValuesToSync) {
            if (m_hSdk == System.IntPtr.Zero) return false;

            if (this.isOpen()) {
                Int32 lRecState     = (bRecState)?(Int32)1:(Int32)0;
                Int32 lClipState    = (bClipState)?(Int32)1:(Int32)0;

                // For every DVR group, shmValuesToSync == 0 means write everything, the same as
                // setting all the bits.
                if (((shmValuesToSync & MSTinfo.DVRSET_ISVALID) != 0) || (shmValuesToSync == 0)) {
                    dngTELNEREX_setDVRIsValid(m_hSdk, bIsDvrValid?1:0);
                }

                if (((shmValuesToSync & MSTinfo.DVRSET_CMD_RETURN)!=0) || (shmValuesToSync == 0)) {
                    dngTELNEREX_setDVRCmdReturn(m_hSdk, iDVRCmdId, iDVRCmdStatus, szDVRCmdMessage);
                }

                // The argument 1 is passed as bSetMode. The encoder config is written by its own
                // call right after.
                if (((shmValuesToSync & MSTinfo.DVRSET_DVRCONFIG)!=0) || (shmValuesToSync == 0)) {
                    dngTELNEREX_setDVRConfig(m_hSdk, dwSourceNumber, szSourceList,
                                        dwEncoderNumber, szEncoderList, 1,
                                        dwDisplayMode, szDisplayList);
                    
                    dngTELNEREX_setDVREncoderConfig(m_hSdk, szEncoderConfig); // encoder config has a seperate function
                }    
                
                // Record state is written when the states bit, the record bit or the clip bit is
                // set, so the record and clip bits also write the settings below.
                if (((shmValuesToSync & (MSTinfo.DVRSET_DVRSTATES | MSTinfo.DVRSET_DVRRECINFO | MSTinfo.DVRSET_DVRCLIPINFO))!=0) || (shmValuesToSync == 0)) {
                    dngTELNEREX_setDVRState(m_hSdk, lRecState, iRecFileNo, dwRecTimecode, szRecFilename, dRecFileTimecode,
                                        lClipState, iClipFileNo, szClipFilename, dClipFileTimecode,
                                        iStillFileNo, szStillFilename);
                }

                if (((shmValuesToSync & (MSTinfo.DVRSET_DVRINFO | MSTinfo.DVRSET_DVRRECINFO | MSTinfo.DVRSET_DVRCLIPINFO | MSTinfo.DVRSET_DVRSTILLINFO))!=0) || (shmValuesToSync == 0)) {
                    dngTELNEREX_setDVRSettings(m_hSdk, dwRecFileDuration,
                        bRecAddDate, bRecAddTime, bRecAddFileno,
                        szRecPath, szRecTemplate, szRecFirstFile,
                        szClipPath, szClipTemplate, szClipFirstFile,
                        szStillPath, szStillTemplate, szStillFirstFile
                        );
                }

                return true;
            }
            return false;

        }
        //=======


/// <summary>
/// Writes the encoder config to shared memory (used to store current encoder settings)
/// </summary>
/// <param name="a_szEncoderConfig">string describing encoder config settings</param>
/// <returns>true on success</returns>
        public bool setDVREncoderConfig(String a_szEncoderConfig) {
            if (m_hSdk == System.IntPtr.Zero) return false;

            if (this.isOpen()) {
                this.szEncoderConfig = a_szEncoderConfig;
                dngTELNEREX_setDVREncoderConfig(m_hSdk, a_szEncoderConfig);
                return true;
            }
            return false;
        }


/// <summary>
/// Gets the current encoder setting from shared memory
/// </summary>
/// <param name="a_szEncoderConfig">Reference to string insert current encoder config.</param>
/// <returns>true on success</returns>
        public bool getDVREncoderConfig(ref String a_szEncoderConfig) {
            if (m_hSdk == System.IntPtr.Zero) return false;

            if (this.isOpen()) {
                StringBuilder sbEncoderConfigText = new StringBuilder(512);
                // The cached and returned config change only on a positive result; the method
                // still returns true when it is open.
                if (dngTELNEREX_getDVREncoderConfig(m_hSdk, sbEncoderConfigText, 512) > 0) {
                    this.szEncoderConfig = sbEncoderConfigText.ToString();
                    a_szEncoderConfig    = this.szEncoderConfig;
                }
                return true;
            }
            return false;
        }



// ---------------

/// <summary>
/// Writes an event duration and type to the message buffer for display.
/// This will activate a plugin to inject an OSD on the stream.
/// 
/// Only one event will exist at any one time, so attempts to set will overwrite.
/// 
/// Set the iTimeRemainingMs to 0/-ve to cancel the event display.
/// 
/// Triggers event handlers in TELNEREX.
/// </summary>
/// <param name="aiTimeRemainingMs">Duration to display over in ms.</param>
/// <param name="alTimeShown">Timer to open event, 0 is now</param>
/// <param name="aiShowDuration">Time to display folr</param>
/// <param name="aiShowEvent">type of event to be shown</param>
/// <param name="aszEventName">Name of event(default: "Event")</param>
/// <param name="aiShowComment">type of event to be shown</param>
/// <param name="aszEventComment">Comment to include after comma (CSV fragment)</param>
/// <returns>true on success</returns>
        public bool setDVRInspectionEvent(Int32 aiTimeRemainingMs, Int64 alTimeShown, Int32 aiShowDuration,
                       Int32 aiShowEvent, String aszEventName,
                       Int32 aiShowComment, String aszEventComment) {
            if (m_hSdk == System.IntPtr.Zero) return false;
            if (this.isOpen()) {
                // The last argument 1 is passed as bSignalDVR on set and on clear.
                if (dngTELNEREX_setDVRInspectionEvent(m_hSdk, aiTimeRemainingMs, alTimeShown, aiShowDuration,
                    aiShowEvent, aszEventName, aiShowComment, aszEventComment, 1) > 0) return true;
                else return false;
            }
            return false;
        }



/// <summary>
/// Clear event in shared memory.
/// </summary>
/// <returns>true on success</returns>
        public bool clrDVRInspectionEvent() {
            if (m_hSdk == System.IntPtr.Zero) return false;
            if (this.isOpen()) {
                if (dngTELNEREX_clrDVRInspectionEvent(m_hSdk, 1) > 0) return true;
                else return false;
            }
            return false;
        }



/// <summary>
/// Get current DVR inspection event
/// </summary>
/// <param name="aiTimeRemainingMs">timeout for displaying message</param>
/// <param name="alTimeShown">Ms since 1970 when event was opened</param>
/// <param name="aiDisplayMs">how long to show the event (normally 0)</param>
/// <param name="aiShowEvent">variable for flag on if event should be shown</param>
/// <param name="aszEventName">event name text</param>
/// <param name="aiShowComment">variable for flag on if comment should be shown</param>
/// <param name="aszEventComment">event comment text</param>
/// <returns>true on success</returns>
        public bool getDVRInspectionEvent( ref Int32 aiTimeRemainingMs, ref Int64 alTimeShown, ref Int32 aiDisplayMs,
                       ref Int32 aiShowEvent, ref String aszEventName,
                       ref Int32 aiShowComment, ref String aszEventComment) {
            
            if (m_hSdk == System.IntPtr.Zero) return false;
            if (this.isOpen()) {
                var sbEventName = new StringBuilder(512);
                var sbEventComment = new StringBuilder(512);

                if (dngTELNEREX_getDVRInspectionEvent(m_hSdk, ref aiTimeRemainingMs, ref alTimeShown, ref aiDisplayMs,
                    ref aiShowEvent, sbEventName, ref aiShowComment, sbEventComment)>0) {
                    
                    aszEventName    = sbEventName.ToString();
                    aszEventComment = sbEventComment.ToString();
                    return true;
                }else return false;
            }
            return false;
        }



/// <summary>
/// Provide the return value of a command requested of this process.
/// </summary>
/// <param name="iCommandId">The DVRSET_XXX command ID</param>
/// <param name="iCommandStatus">The return value for the command</param>
/// <param name="szCommandMessage">Message for detailed information</param>
/// <returns>true on success</returns>
        public bool setDVRCommandRval(Int32 iCommandId, Int32 iCommandStatus, String szCommandMessage) {
            if (m_hSdk == System.IntPtr.Zero) return false;
            if (this.isOpen()) {
                this.iDVRCmdId      = iCommandId;
                this.iDVRCmdStatus  = iCommandStatus;
                this.szDVRCmdMessage    = szCommandMessage;

                dngTELNEREX_setDVRCmdReturn(m_hSdk, iCommandId, iCommandStatus, szCommandMessage); // DVRSET_CMD_RETURN
                
                return true;
            }
            return false;
        }



/// <summary>
/// Get the return value of a command requested of this process.
/// </summary>
/// <param name="iCommandId">The DVRSET_XXX command ID</param>
/// <param name="iCommandStatus">The return value for the command</param>
/// <param name="szCommandMessage">Message for detailed information</param>
/// <returns>1 on success, 0 if not open, -1 if no sdk handle</returns>
        public Int32 getDVRCommandRval(ref Int32 iCommandId, ref Int32 iCommandStatus, ref String szCommandMessage) {
            // Returns -1 when there is no handle, 0 when it is not initialised and 1 after a read.
            if (m_hSdk == System.IntPtr.Zero) {
                return -1;
            } else if (this.isOpen()) {
                StringBuilder sbText   = new StringBuilder(512);

                dngTELNEREX_getDVRCmdReturn(m_hSdk, ref iCommandId, ref iCommandStatus, sbText);

                szCommandMessage = sbText.ToString();
                this.iDVRCmdId      = iCommandId;
                this.iDVRCmdStatus  = iCommandStatus;
                this.szDVRCmdMessage =  szCommandMessage;
                return 1;
            }
            return 0;
        }



/// <summary>
/// Set DVR connection of an attached dvr for messages to app - uses hwnd, msg, and data values
/// Note: can be set by external or interal processes (internal changes are picked up periodically)
/// </summary>
/// <param name="bMaster">True for master access to DVR (Note: input device master NOT SDK master)</param>
/// <param name="hWnd">A window handle to post messages to</param>
/// <param name="msgId">The message index to use for WM_USER+x</param>
/// <param name="userData">The userdata buffer to be passed back</param>
/// <returns>true on success</returns>
        public bool setDvrMsgInfo(bool bMaster, IntPtr hWnd, Int32 msgId, Int32 userData) {
            if (m_hSdk == System.IntPtr.Zero) return false;
            if (dngTELNEREX_setDVRHWnd(m_hSdk, (bMaster==true)?1:0, hWnd, msgId, userData) == 1)
                return true;
            return false;
        }



/// <summary>
/// Get DVR connection of an attached dvr for messages to app - uses hwnd, msg, and data values
/// Note: can be set by external or interal processes (internal changes are picked up periodically)
/// </summary>
/// <param name="bMaster">True for master access to DVR (Note: input device master NOT SDK master)</param>
/// <param name="hWnd">A reference to the window handle to be returned</param>
/// <param name="msgId">A reference to the message index to use for WM_USER+x to be returned</param>
/// <param name="userData">A reference to the userdata buffer to be returned</param>
/// <returns>true on success</returns>
        public bool getDvrMsgInfo(bool bMaster, ref IntPtr hWnd, ref Int32 msgId, ref Int32 userData) {
            if (m_hSdk == System.IntPtr.Zero) return false;
            if (MSTinfo.dngTELNEREX_getDVRHWnd(m_hSdk, (bMaster == true) ? 1 : 0, ref hWnd, ref msgId, ref userData) == 1)
                return true;
            return false;
        }



/// <summary>
/// Sends message to current registered window, message args are generic and context specific
/// </summary>
/// <param name="bSendToMaster">True to send to DVR master, false to send to client app</param>
/// <param name="wParam">general available msg param I</param>
/// <param name="lParam">general available msg param II</param>
/// <returns>true on success</returns>
        public bool sendDvrMessage(Int32 bSendToMaster, Int64 wParam, Int64 lParam) {
            if (m_hSdk == System.IntPtr.Zero) return false;
            if (MSTinfo.dngTELNEREX_sendDVRWndMsg(m_hSdk, bSendToMaster, wParam, lParam) != 0) return true;
            return false;
        }

#region HelperMethods
        // ========================== HelperMethods

/// <summary>
/// Helper method to save typing and checks.
/// This method sends a value to the registered client window to announce the result of a dvr command
/// </summary>
/// <param name="cmdId">The command identifyer - relates to the DVR command control constants</param>
/// <param name="rval">The return value indicating success or failure</param>
/// <param name="msg">The additional return message describing the operations (DefaultString)</param>
/// <returns>true on success</returns>
        public bool signal_DVRCmdReturn(Int32 cmdId, Int32 rval, String msg) {
            if (m_hSdk == System.IntPtr.Zero) return false;

            // The command result is stored and pushed to shared memory before the client is
            // notified, so the client reads the new values.
            this.iDVRCmdStatus      = rval;
            this.iDVRCmdId          = cmdId;
            this.szDVRCmdMessage    = msg;
            this.syncDVRToSHM(MSTinfo.DVRSET_CMD_RETURN);

            // A first argument of 0 sends to the client window, not the DVR master. wParam carries
            // the callback type and lParam carries the command id.
            this.sendDvrMessage(0, MSTcallbackType.DNG_CB_DVR_STATUS, cmdId);
            return true;
        }


/// <summary>
/// This method sends a value to the registered client window to announce the result of a dvr command
/// </summary>
/// <param name="rval">The return value indicating success or failure</param>
/// <param name="msg">The additional return message describing the operations (DefaultString)</param>
/// <param name="eventSetType">Controls for what level the event data was set</param>
/// <returns>true on success</returns>
        public bool signal_DVREventReturn(Int32 rval, String msg, Int32 eventSetType) {
            if (m_hSdk == System.IntPtr.Zero) return false;

            this.iDVRCmdStatus      = rval;
            // The event set type is stored in the command id field so the client can match the
            // reply.
            this.iDVRCmdId          = eventSetType;
            this.szDVRCmdMessage    = msg;
            this.syncDVRToSHM(MSTinfo.DVRSET_CMD_RETURN);

            this.sendDvrMessage(0, MSTcallbackType.DNG_CB_DVR_SETEVENT, eventSetType);
            return true;
        }


/// <summary>
/// Send a custom message command, normally used as remote triggers to the media processor
/// </summary>
/// <param name="wParam">Message content I</param>
/// <param name="lParam">Message content II</param>
/// <returns>true on success</returns>
        public bool signal_DVRClient_Event(Int64 wParam, Int64 lParam ) {
            if (m_hSdk == System.IntPtr.Zero) return false;

            this.sendDvrMessage(0, wParam, lParam);
            return true;
        }


/// <summary>
/// Resizes a bitmap
/// </summary>
/// <param name="image">The source bitmap</param>
/// <param name="width">The required width of the bitmap</param>
/// <param name="height">The required height of the bitmap</param>
/// <returns>Resized bitmap</returns>
        public static System.Drawing.Bitmap ResizeImage(System.Drawing.Image image, Int32 width, Int32 height ) {
            var destRect = new System.Drawing.Rectangle(0, 0, width, height);
            var destImage = new System.Drawing.Bitmap(width, height);

            // The copy keeps the source DPI so its physical size is reported the same way.
            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (var graphics = System.Drawing.Graphics.FromImage(destImage)) {
                // SourceCopy overwrites pixels, alpha included, instead of blending them with the
                // new bitmap's empty background.
                graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                using (var wrapMode = new System.Drawing.Imaging.ImageAttributes()) {
                    // Mirrored tiling makes the filter sample real image pixels at the borders,
                    // which avoids a faint edge around the resized image.
                    wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel, wrapMode);
                }
            }

            return destImage;
        }
#endregion
        // --------- end of HelperMethods ========


#region OverlaySendMethods

        public bool ovlAddText(Int32 x, Int32 y, String as_overlayString, String as_fontDescription,
                        String as_fontColour,
                        bool bBlend,
                        bool bSignal) {
            return false;
        }



        public bool ovlRemoveText(Int32 x, Int32 y, Int32 len, bool bSignal) {
            return false;
        }



        public bool ovlClearLine(Int32 y, bool bSignal) {
            return false;
        }



        public bool ovlAddImage(Int32 x, Int32 y, String as_imageFile, bool bScaleToFit, Int32 width, Int32 height, bool bBlend, bool bSignal) {
            return false;
        }

        
        public bool ovlAddImage(System.Drawing.Bitmap ax_Image, Int32 x, Int32 y, bool bScaleToFit, Int32 width, Int32 height, bool bBlend, bool bSignal) {
            return false;
        }


        public bool ovlRemoveImage(Int32 x, Int32 y, bool bSignal) {
            return false;
        }
#endregion
        // ------ end of OverlaySendMethods



        // ---------------
        // DVR Preview/still functions


        // Fetch a live image bitmap from dvr when userspecified via event trigger param 1 or control

/// <summary>
/// Fetch a live image bitmap 
/// </summary>
/// <param name="sourceIdent">the source identifier - normally "Input 1" or "IP 1"</param>
/// <param name="imageWidth">The width of the image</param>
/// <param name="imageHeight">The height of the image</param>
/// <param name="imageFormat">The short text for encode format, normally "Bitmap"</param>
/// <returns>the image or null on failure</returns>
        public System.Drawing.Image getDVRstill(String sourceIdent, Int32 imageWidth, Int32 imageHeight, String imageFormat) {
            bool bFitImage = false;
            // Resizing happens only when both dimensions are non-zero. If either is 0, the image
            // keeps the size the recorder delivered.
            if (imageWidth!=0 && imageHeight!=0) bFitImage = true;
            // The buffer is sized for one 1920x1080 image at 3 bytes per pixel plus 1024 bytes of
            // headroom: 1920 * 1080 * 3 = 6220800, and 6220800 + 1024 = 6221824. The native call
            // is told this maximum, so a larger frame must come back as a non-positive result.
            Int32 iBitmapSize = 6221824;   // 1920 * 1080 * 3 + 1024
            Int32 iBmpBufSize = 0;
            System.IntPtr pBuffer = Marshal.AllocHGlobal(iBitmapSize);

            // A positive return is the number of encoded bytes written into pBuffer. Zero or a
            // negative value means no image, and the method returns null.
            iBmpBufSize = MSTinfo.dngDVR_getLiveImage(sourceIdent, pBuffer, iBitmapSize, imageFormat);

            if (iBmpBufSize>0) {
                var byteArray = new Byte[iBmpBufSize];

                Marshal.Copy(pBuffer, byteArray, 0, iBmpBufSize);
                // The unmanaged buffer is freed on both branches once its bytes have been copied
                // into managed memory.
                Marshal.FreeHGlobal(pBuffer);

                // GDI+ needs the stream behind Image.FromStream to stay open for as long as the
                // image is used, so this stream is not disposed here.
                var imageStream = new System.IO.MemoryStream(byteArray);
                if (!bFitImage)
                    return System.Drawing.Image.FromStream(imageStream);
                else{
                    return ResizeImage(System.Drawing.Image.FromStream(imageStream), imageWidth, imageHeight);
                }
            } else {
                Marshal.FreeHGlobal(pBuffer);
                return null;
            }
        }


        // -------- end of DVR Preview/still functions



#region TPSsetup
        // ---------------------------- TPS Functions

/// <summary>
/// Get the list of providers in shared memory
/// </summary>
/// <returns>The list of params in \r\n separated string, empty on failure or none found</returns>
        public String getProviderList() {
            if (m_hSdk == System.IntPtr.Zero) return "";

            StringBuilder pProviderList = new StringBuilder(512);
            Int32 res = dngTELNEREX_TPS_listProviders(m_hSdk, 512, pProviderList);
            // The native list is separated by \n; it is turned into \r\n for display in Windows
            // controls.
            if (res > 0) return pProviderList.ToString().Replace("\n","\r\n");
            return "";
        }


/// <summary>
/// Get the list of providers in shared memory
/// </summary>
/// <returns>The list of params in string array separated by \n, empty array on failure or none found</returns>
        public string[] getProviderListAsArray() {
            if (m_hSdk == System.IntPtr.Zero) return new string[0];

            StringBuilder pProviderList = new StringBuilder(512);
            Int32 res = dngTELNEREX_TPS_listProviders(m_hSdk, 512, pProviderList);
            // An empty trailing entry is kept here, unlike in the param list, which removes empty
            // entries.
            if (res > 0) return pProviderList.ToString().Split(new char[] { (char)10 });
            return new string[0];
        }



/// <summary>
/// Get the list of parameters for a specific provider in shared memory
/// </summary>
/// <param name="provider">provider name</param>
/// <returns>The list of params in \r\n separated string, empty on failure of none found</returns>
        public String getParamList(String provider) {
            if (m_hSdk == System.IntPtr.Zero) return "";

            StringBuilder pParamList = new StringBuilder(2048);
            // In these calls, providerId 0 means the provider is looked up by name.
            Int32 res = dngTELNEREX_TPS_listParams(m_hSdk, 0, provider, 2048, pParamList);
                
            if (res > 0) return pParamList.ToString().Replace("\n","\r\n");
            return "";
        }


/// <summary>
/// Get the list of parameters for a specific provider in shared memory
/// </summary>
/// <param name="provider">provider name</param>
/// <param name="namePrefix">a prefix or leave empty</param>
/// <returns>The list of params in string array, empty on failure or none found</returns>
        public string[] getParamListAsArray(String provider, string namePrefix="") {
            if (m_hSdk == System.IntPtr.Zero) return new string[0];

            StringBuilder pParamList = new StringBuilder(2048);
            Int32 res = dngTELNEREX_TPS_listParams(m_hSdk, 0, provider, 2048, pParamList);
                
            if (res > 0) {
                // Empty entries are dropped, and namePrefix is then added to the front of every
                // name.
                string[] sa = pParamList.ToString().Split( new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries);
                if (namePrefix == "") return sa;
                for (int i=0; i<sa.Length; i++) sa[i]= namePrefix+sa[i];
                return sa;
            }
            return new string[0];
        }



/// <summary>
/// Get the list of updated parameters, uses the issueNumber to quantise the parameters in the list
/// for a specific provider in shared memory
/// </summary>
/// <param name="provider">provider name</param>
/// <param name="issueNumber">version number to take previous changes into account</param>
/// <returns>The list of params in the version string format, empty on failure or none found</returns>
        public String getUpdatedParamList(String provider, Int32 issueNumber) {
            if (m_hSdk == System.IntPtr.Zero) return "";

            StringBuilder pParamList = new StringBuilder(2048);
            Int32 res = dngTELNEREX_TPS_listUpdatedParams(m_hSdk, 0, provider, issueNumber, 2048, pParamList);
                
            if (res > 0) return pParamList.ToString().Replace("\n","\r\n");
            return "";
        }


/// <summary>
/// Get the list of updated parameters, uses the issueNumber to quantise the parameters in the list
/// for a specific provider in shared memory
/// </summary>
/// <param name="provider">provider name</param>
/// <param name="issueNumber">version number to take previous changes into account</param>
/// <returns>The list of params in the version string format in a string array, empty on failure or none found</returns>
        public string[] getUpdatedParamListAsArray(String provider, Int32 issueNumber) {
            if (m_hSdk == System.IntPtr.Zero) return new string[0];

            StringBuilder pParamList = new StringBuilder(2048);
            Int32 res = dngTELNEREX_TPS_listUpdatedParams(m_hSdk, 0, provider, issueNumber, 2048, pParamList);
                
            if (res > 0) return pParamList.ToString().Split( new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries);
            return new string[0];
        }



/// <summary>
/// Get the list of updated parameter ids, uses the issueNumber to quantise the parameters in the list
/// for a specific provider based on issueNumber in shared memory
/// </summary>
/// <param name="provider">provider name</param>
/// <param name="issueNumber">version number to take previous changes into account</param>
/// <returns>The param ids as an array, empty array on failure or none found</returns>
        public int[] getUpdatedParamIdListAsArray(String provider, Int32 issueNumber) {
            if (m_hSdk == System.IntPtr.Zero) return new int[0];

            StringBuilder pParamIdList = new StringBuilder(2048);
            Int32 res = dngTELNEREX_TPS_listUpdatedParamsById(m_hSdk, 0, provider, issueNumber, 2048, pParamIdList);
                
            // Each char of the returned text is one parameter id, and res is the count of ids.
            // Only 1 to 63 ids are accepted; any other count gives an empty array.
            if (res > 0 && res < 64) {
                char[] ca = pParamIdList.ToString().ToCharArray();
                int[] ia = new int[res];
                // The ids come back as raw char codes, not as decimal digits. A char with code 5
                // becomes id 5.
                for (int i=0; i<res; i++) ia[i] =(int) ca[i];  
                return ia;
            }
            return new int[0];
        }


/// <summary>
/// Get the derivation-specific parameter value from within the shareed memory
/// </summary>
/// <param name="provider">The name of the provider to get the parameter from</param>
/// <param name="param">The name of the parameter to get the value of</param>
/// <returns>The value of the parameter identified empty string on failure or not found</returns>
        public String getParamValue(String provider, String param) {
            if (m_hSdk == System.IntPtr.Zero) return "";

                // The name lookup uses a 1024-character buffer; the id lookup below uses 512.
                StringBuilder pValue = new StringBuilder(1024);
                if (dngTELNEREX_TPS_getParamValue(m_hSdk, 0, provider,
                            0, param, 1024, pValue) > 0)
                    return pValue.ToString();
                else return "";
        }


/// <summary>
/// Get the derivation-specific parameter value from within the shareed memory
/// </summary>
/// <param name="provider">The name of the provider to get the parameter from</param>
/// <param name="paramId">The id of the parameter (see TPS) to get the value of</param>
/// <returns>The value of the parameter identified, empty string on failure or not found</returns>
        public String getParamValue(String provider, Int32 paramId) {
            if (m_hSdk == System.IntPtr.Zero) return "";

                StringBuilder pValue = new StringBuilder(512);
                if (dngTELNEREX_TPS_getParamValue(m_hSdk, 0, provider,
                            paramId,"", 512, pValue) > 0)
                    return pValue.ToString();
                else return "";
        }


/// <summary>
/// Set the derivation-specific parameter value from within the shared memory, places message on
/// the en-mass registered message queue for all interested parties
/// </summary>
/// <param name="provider">The provider data to be adjusted</param>
/// <param name="param">The param within this provider to be adjusted</param>
/// <param name="value">The value the parameter is to be set to</param>
/// <returns>0 on failure, the issue number on success</returns>
        public Int32 setParamValue(String provider, String param, String value) {
            if (m_hSdk == System.IntPtr.Zero) return 0;
            return dngTELNEREX_TPS_updateParam(m_hSdk, 0, provider, 0, param, value);
        }


/// <summary>
/// Set the derivation-specific parameter value from within the shared memory, places message on
/// the en-mass registered message queue for all interested parties
/// </summary>
/// <param name="provider">The name of the provider</param>
/// <param name="paramId">The id of the parameter being adjusted</param>
/// <param name="value">The value the parameter is to be set to</param>
/// <returns>0 on failure, the issue number on success</returns>
        public Int32 setParamValue(String provider, Int32 paramId, String value) {
            if (m_hSdk == System.IntPtr.Zero) return 0;
            // Longer values are cut to TELNEREX_MAXPROVIDER_PARAMLEN - 1 characters. For example, a
            // 600-character value is sent as its first 495 characters, and a value of exactly 496
            // is sent unchanged.
            if (value.Length >TELNEREX_MAXPROVIDER_PARAMLEN)
                return dngTELNEREX_TPS_updateParam(m_hSdk, 0, provider, paramId, "", value.Substring(0,TELNEREX_MAXPROVIDER_PARAMLEN-1));
            else return dngTELNEREX_TPS_updateParam(m_hSdk, 0, provider, paramId, "", value);
        }



/// <summary>
/// Create a provider using the global TPS method into shared memory
/// </summary>
/// <param name="provider">The provider data to be adjusted</param>
/// <returns>0 on failure, the issue number on success/returnMessage (use getDVRCommandRval after return to get change queue issue number) on success/returnEntityNotFound/returnNotSupported (already exists with list) /errorInvalidArguement/exceededLimit/alreadyExists</returns>
        public int addProvider(String provider) {
            if (m_hSdk == System.IntPtr.Zero) return 0;
            // Provider names longer than TELNEREX_MAXPROVIDER_PARAMNAME (64) characters are refused
            // before calling the library, and 0 is returned.
            if (provider.Length > TELNEREX_MAXPROVIDER_PARAMNAME) return 0;
            return dngTELNEREX_TPS_registerProvider(m_hSdk, provider, 0, "");
        }
 


/// <summary>
/// Create a provider using the global TPS method into shared memory
/// and register its parameters
/// </summary>
/// <param name="provider">The provider data to be adjusted</param>
/// <param name="paramList">A list of strings containing the parameter names</param>
/// <param name="paramValue">An equal sized list of strings containing parameter values</param>
/// <param name="nParams">To control the purification process nParams is ignored at present, [default=0]</param>
/// <returns>0 on failure, -1 if the provider was not registered, otherwise the number of parameters registered</returns>
        public int addProvider(String provider, String[] paramList, String[] paramValue, Int32 nParams=0) {
            int count  = 0;

            if (m_hSdk == System.IntPtr.Zero) return 0;
            if (provider.Length > TELNEREX_MAXPROVIDER_PARAMNAME) return 0;

            // The two arrays must have the same length; otherwise nothing is registered and 0 is
            // returned.
            if (paramList.Length!=paramValue.Length) return 0;

            // A positive result is an issue number; each parameter is then registered by provider
            // name. Zero or a negative result returns -1.
            if (dngTELNEREX_TPS_registerProvider(m_hSdk, provider, 0, "") > 0) {
                count = 0;
                for (int i=0; i<paramList.Length; i++) {
                    if (dngTELNEREX_TPS_registerParam(m_hSdk,
                                                        0,
                                                        provider,
                                                        paramList[i],
                                                        paramValue[i])>0) count++;
                }
                // The count includes only the parameters whose registration returned a positive
                // value.
                return count;
            }else return -1;
        }



/// <summary>
/// Get the current issue number for a provider in shared memory
/// </summary>
/// <param name="provider">The provider data to be checked</param>
/// <returns>-1:not found/-2:not initialised</returns>
        public Int32 getProviderIssueNumber(String provider) {
            // Without a handle this returns 0, which is not one of the negative library codes.
            if (m_hSdk == System.IntPtr.Zero) return 0;
            return dngTELNEREX_TPS_getProviderIssueNumber(m_hSdk, 0, provider);
        }



/// <summary>
/// Set the specific issue number for a provider in shared memory, parameters can be reset if the
/// issue number returns to zero and starts again at one
/// </summary>
/// <param name="provider">The provider data to be checked</param>
/// <param name="issueNumber">Issue number to be set</param>
/// <param name="bResetParams">Resets issue numbers of all parameters (for wrap around)</param>
/// <returns>-1:Not Found/-2:Not Initialised/0/issue number on success</returns>
        public Int32 setProviderIssueNumber(String provider, Int32 issueNumber, Int32 bResetParams=0) {
            if (m_hSdk == System.IntPtr.Zero) return 0;
            return dngTELNEREX_TPS_setProviderIssueNumber(m_hSdk, 0, provider, issueNumber, bResetParams);
        }



/// <summary>
/// Get the current issue number for a parameter in shared memory
/// </summary>
/// <param name="provider">The provider data to be checked</param>
/// <param name="paramName">Parameter name to be found</param>
/// <returns>-1:provider not found/-2:not initialised/-3:pparam not found/value</returns>
        public Int32 getParamIssueNumber(String provider, String paramName) {
            if (m_hSdk == System.IntPtr.Zero) return 0;
            return dngTELNEREX_TPS_getParamIssueNumber(m_hSdk, 0, provider, 0, paramName);
        }



/// <summary>
/// Get the current issue number for a parameter in shared memory
/// </summary>
/// <param name="provider">The provider data to be checked</param>
/// <param name="paramId">Parameter id/offset to be found</param>
/// <returns>-1:not found/-2:not initialised/value</returns>
        public Int32 getParamIssueNumber(String provider, Int32 paramId) {
            if (m_hSdk == System.IntPtr.Zero) return 0;
            return dngTELNEREX_TPS_getParamIssueNumber(m_hSdk, 0, provider, paramId, "");
        }



/// <summary>
/// Set the specific issue number for a parameter in shared memory
/// </summary>
/// <param name="provider">The provider data to be adjusted</param>
/// <param name="paramName">The param name to be adjusted</param>
/// <param name="issueNumber">Issue to be set for the param</param>
/// <returns>-1:not found/-2:not initialised/0/1:OK</returns>
        public Int32 setParamIssueNumber(String provider, String paramName, Int32 issueNumber) {
            if (m_hSdk == System.IntPtr.Zero) return 0;
            return dngTELNEREX_TPS_setParamIssueNumber(m_hSdk, 0, provider, 0, paramName, issueNumber);
        }



/// <summary>
/// Set the specific issue number for a parameter in shared memory
/// </summary>
/// <param name="provider">The provider data to be adjusted</param>
/// <param name="paramId">The param id/offset to be adjusted</param>
/// <param name="issueNumber">Issue to be set for the param</param>
/// <returns>-1:not found/-2:not initialised/0/issue number OK</returns>
        public Int32 setParamIssueNumber(String provider, Int32 paramId, Int32 issueNumber) {
            if (m_hSdk == System.IntPtr.Zero) return 0;
            return dngTELNEREX_TPS_setParamIssueNumber(m_hSdk, 0, provider, paramId, "", issueNumber);
        }



/// <summary>
/// Destroy a provider using the global method in shared memory
/// </summary>
/// <param name="provider">The provider data to be removed</param>
/// <returns>issue number of the change queue on success, negative number on error</returns>
        public Int32 removeProvider(String provider) {
            if (m_hSdk == System.IntPtr.Zero) return 0;
            return dngTELNEREX_TPS_unRegisterProvider(m_hSdk, 0, provider);
        }



/// <summary>
/// Create a parameter using the global method in shared memory
/// </summary>
/// <param name="provider">The provider to create the parameter in</param>
/// <param name="param">Name for the param</param>
/// <param name="value">Value to set the param to</param>
/// <returns>issue number</returns>
        public Int32 addParam(String provider, String param, String value="") {
            if (m_hSdk == System.IntPtr.Zero) return 0;
            return dngTELNEREX_TPS_registerParam(m_hSdk, 0, provider, param, value);
        }


/// <summary>
/// Delete a parameter using the global method in shared memory
/// </summary>
/// <param name="provider">The provider to remove the parameter from</param>
/// <param name="param">The name of the param to be removed</param>
/// <returns>positive number on success, negative number on failure</returns>
        public Int32 removeParam(String provider, String param) {
            if (m_hSdk == System.IntPtr.Zero) return 0;
            return dngTELNEREX_TPS_unRegisterParam(m_hSdk, 0, provider, 0, param);
        }
#endregion
        // ---------------------------- end of TPS Functions
    }
}
