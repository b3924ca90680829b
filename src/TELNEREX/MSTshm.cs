using PelnoVo.SyriTixHD;

namespace TELNEREX
{
    /// <summary>
    /// Messages the main window sends to the DVR through MSTinfo.sendDvrMessage; the numbers are
    /// MSTinfo's DVR callback codes.
    /// </summary>
    public static class MSTshm
    {
        public enum GlobalMsgs
        {
            TOGGLE_RECORDSTATE = MSTinfo.MSTcallbackType.DNG_CB_DVR_REC,
            WRITESTILLTODISK = MSTinfo.MSTcallbackType.DNG_CB_DVR_STILL
        }
    }
}
