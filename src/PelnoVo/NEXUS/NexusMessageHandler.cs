/*
 * Pairs a message string with one of two handler kinds, a stream callback or a socket callback;
 * each constructor sets the other callback to null.
 */
namespace PelnoVo.NEXUS
{
    public struct NexusMessageHandler
    {
        public string msg;
        public NexusStreamCallback callback;
        public NexusSocketCallback socketCallback;
        /// <summary>
        /// True only after the socket-callback constructor, so it tells which of the two callback
        /// fields is set.
        /// </summary>
        public bool isSocketCallback;

        public NexusMessageHandler(string aMsg, NexusStreamCallback aCallback)
        {
            msg = aMsg;
            callback = aCallback;
            socketCallback = null;            
            isSocketCallback = false;
        }

        public NexusMessageHandler(string aMsg, NexusSocketCallback aCallback)
        {
            msg = aMsg;
            socketCallback = aCallback;
            callback = null;
            isSocketCallback = true;

        }
    }
}
