/*
 * Declares three callback signatures sharing a listener handle, request verb and request; they
 * differ only in the last argument, which is an arbitrary object, a NetworkStream or a raw Socket,
 * and each returns a bool.
 */
using System;
using System.Net.Sockets;

namespace PelnoVo.NEXUS
{
    /// <summary>
    /// Only this first delegate carries the Serializable attribute.
    /// </summary>
    [Serializable()]
    public delegate bool NexusCallback(nexus_listener ax_listenerHandle, string as_requestVerb, nexusServerRequest ax_request, Object ax_object);
    public delegate bool NexusStreamCallback(nexus_listener ax_listenerHandle, string as_requestVerb, nexusServerRequest ax_request, NetworkStream ax_stream);
    public delegate bool NexusSocketCallback(nexus_listener ax_listenerHandle, string as_requestVerb, nexusServerRequest ax_request, Socket ax_socket);
}
