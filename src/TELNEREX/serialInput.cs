/*
 * Collects bytes from one input source (a serial port, a TCP or UDP socket acting as client or
 * single-connection listener, or a logical "Filter" input fed by injectSerialTestData) into one
 * shared line buffer, then turns them into named field values. The receive callbacks append under
 * m_LB_lock, set m_DataAvailable and hand each raw chunk to onSerialAvailable subscribers; one
 * worker thread started by Open waits on m_Terminate and m_DataAvailable and drains the buffer.
 * For block sources the worker cuts blocks with serialGetLine and splits them in parseSerialData,
 * optionally evaluating IronPython expressions over variables s0..sN, then writes values to the
 * property bag and raises onBlockAvailable. For SourceType 2 the worker instead paints a character
 * screen (vtxtOverlay), whose fields are read out later through scanOverlay. Open needs both a
 * serialConfig and a blockConfig set; shutdown signals the worker, which closes the source and
 * sets m_TerminateD.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.Net.Sockets;

using System.Net.NetworkInformation;

using IronPython;
using IronPython.Compiler;
using IronPython.Hosting;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using Microsoft.Scripting.Utils;

using PelnoVo.NEXUS;

namespace TELNEREX
{
    /// <summary>
    /// One instance serves one input channel; m_channelID is embedded in every property name it
    /// writes, as "I&lt;channel&gt;F&lt;slot&gt;" followed by the field name.
    /// </summary>
    public class serialInput
    {
        /// <summary>
        /// Initial capacity handed to the m_srcFIFO queue; a Queue grows past its initial capacity,
        /// so this is not an upper bound.
        /// </summary>
        private const int m_srcFIFOcapacity = 10;
        /// <summary>
        /// Channel number passed to onBlockAvailable and used as the prefix of property names, e.g.
        /// channel 3 slot 5 gives "I3F05 &lt;name&gt;".
        /// </summary>
        private int m_channelID;
        private serialConfig m_serialInfo;
        /// <summary>
        /// Block and field layout. SourceType 2 switches to the overlay screen parser, SourceType 3
        /// enables scanNexusOverlay, and other values use token-delimited blocks.
        /// </summary>
        private blockConfig m_blockInfo;
        /// <summary>
        /// Latest value of every field, keyed by the "I&lt;channel&gt;F&lt;nn&gt; &lt;name&gt;"
        /// property name; cleared by Open and setBlockInfo and handed by reference to each block
        /// event.
        /// </summary>
        private qsrPropertyBag m_propertyBag;

        /// <summary>
        /// True from a successful Open until the worker finishes its teardown; injectSerialTestData
        /// refuses data while it is false.
        /// </summary>
        private bool m_bSerialOpen = false;
        /// <summary>
        /// Sent as the sequence number with each onBlockAvailable event.
        /// </summary>
        private int m_dataBlockNumber = 0;

        /// <summary>
        /// parseNexusOverlay returns false without doing anything unless all three of these objects
        /// are non-null.
        /// </summary>
        nexus_listener ix_nexus = null;
        nexusFields ix_nexusFields = null;
        nexusOverlayLayout ix_nexusOverlayLayout = null;

        /// <summary>
        /// Python hosting objects, created by the usePython setter; py_scope carries s0..sN, sTIME
        /// and sTime from field extraction into the evaluation of computed-field expressions.
        /// </summary>
        ScriptEngine py_engine;
        ScriptScope py_scope;
        ScriptSource py_source;
        /// <summary>
        /// Backing field of usePython; reading it skips the engine setup the property setter
        /// performs.
        /// </summary>
        bool m_bUsePython = false;
        /// <summary>
        /// When true, _IPTCPDataReceived sends every received TCP chunk back to the peer; UDP echo
        /// in _IPUDPDataReceived does not consult this flag.
        /// </summary>
        bool m_tcpEcho = true;

        /// <summary>
        /// Created in each constructor but configured and opened only when the port string names
        /// neither a socket nor a filter.
        /// </summary>
        System.IO.Ports.SerialPort m_serialPort;

        Socket m_ipSocket = null;
        /// <summary>
        /// Connected socket: the outgoing connection in client mode, or the single accepted
        /// connection in listener mode; it is set to null when the peer disconnects so a new
        /// connection can be accepted.
        /// </summary>
        Socket m_ipClient = null;
        Socket m_ipListener = null;

        /// <summary>
        /// Async arguments for the pending accept, UDP receive or client receive; the accept and
        /// client paths replace it with a fresh instance after every completion.
        /// </summary>
        SocketAsyncEventArgs m_ipEventArgs = null;
        /// <summary>
        /// Async arguments reused for every receive on an accepted TCP connection; created by
        /// _TcpReceiveWorker.
        /// </summary>
        SocketAsyncEventArgs m_ipEventReplyArgs = null;

        /// <summary>
        /// Thread polling the current accepted connection; _IPConnectCallback joins it before
        /// taking a new connection.
        /// </summary>
        Thread m_TcpWorkerThread;

        /// <summary>
        /// Guards m_lineBuffer, m_LB_readIndex and m_LB_writeIndex; every producer callback and
        /// every consumer in the worker takes it around its buffer work.
        /// </summary>
        Mutex m_LB_lock = new Mutex();
        /// <summary>
        /// Pending bytes are m_lineBuffer[m_LB_readIndex .. m_LB_writeIndex). Producers append at
        /// the write index; when a chunk would not fit, both indexes drop to zero and pending data
        /// is discarded, e.g. write index 63900 plus a 200-byte chunk exceeds the remaining 100, so
        /// the chunk is stored at 0..199.
        /// </summary>
        int m_LB_maxChars = 64000;
        byte[] m_lineBuffer = new byte[64000];
        int m_LB_readIndex = 0;
        int m_LB_writeIndex = 0;

        /// <summary>
        /// Screen used by the overlay parser; Open always creates one sized from ovl_width and
        /// ovl_height.
        /// </summary>
        vtxtOverlay ix_overlay;
        /// <summary>
        /// Partial command state of the overlay parser, kept across calls because a command can
        /// start at the end of one chunk and finish in the next; the 8-byte buffer holds the
        /// longest command (6 bytes) plus a terminator.
        /// </summary>
        int il_vtxt_cmdbuf_nChar = 0;
        bool ib_vtxt_inCommand = false;
        byte[] ic_vtxt_cmdbuf = new byte[8];

        /// <summary>
        /// Pairs a byte array with the count of bytes in use.
        /// </summary>
        private struct s_srcBlock
        {
            public int nBytes;
            public byte[] cBlock;
        }

        /// <summary>
        /// Cleared by Open.
        /// </summary>
        Queue<s_srcBlock> m_srcFIFO = new Queue<s_srcBlock>(m_srcFIFOcapacity);

        /// <summary>
        /// Manual-reset signal set by producers; the worker resets it before draining, so bytes
        /// arriving while a drain runs set it again and cause another pass.
        /// </summary>
        ManualResetEvent m_DataAvailable = new ManualResetEvent(false);
        /// <summary>
        /// Set once by shutdown; the worker sees it as WaitAny index 0 and leaves its loop.
        /// </summary>
        ManualResetEvent m_Terminate = new ManualResetEvent(false);
        /// <summary>
        /// Set by the worker as the last step of teardown; shutdown and the finalizer wait on it.
        /// </summary>
        ManualResetEvent m_TerminateD = new ManualResetEvent(false);

        /// <summary>
        /// Source kind chosen by Open: 0 serial port, 1 TCP, 2 UDP; the worker picks its teardown
        /// path from it.
        /// </summary>
        private int m_bIPsource = 0;
        /// <summary>
        /// Raised when the current network connection ends; stops the _TcpReceiveWorker loop and
        /// stops the TCP handler from posting another receive.
        /// </summary>
        private bool m_bIPsourceTerminateRequested = false;

        /// <summary>
        /// m_bWorkerActive is set true by Open before the thread starts and false by the worker at
        /// the end of teardown; m_bTerminateRequested also stops block events from being raised.
        /// </summary>
        Thread m_WorkerThread;
        bool m_bWorkerActive = false;
        bool m_bTerminateRequested = false;

        /// <summary>
        /// Arguments are the channel, the shared property bag, the block bytes and their length,
        /// the sequence number, and a 12-entry array of field texts indexed by field slot, where
        /// unfilled slots stay null.
        /// </summary>
        public delegate void BlockAvailableEvent(int serialChannel,
                                                  qsrPropertyBag DataProperties,
                                                  byte[] DataBlock,
                                                  int blockLength,
                                                  int blockSequenceNumber,
                                                  string[] fieldFragments);
        public event BlockAvailableEvent onBlockAvailable;

        /// <summary>
        /// Receives each raw chunk as it arrived, so another input can be chained behind this one;
        /// the return value is not used here.
        /// </summary>
        public delegate bool DownStreamFilter(byte[] aBuffer, int nBytes);
        public event DownStreamFilter onSerialAvailable;


        /// <summary>
        /// Result of Open; Success is the only positive value.
        /// </summary>
        public enum serialResult {
            PortUnavailable = 0,
            Success         = 1,
            AlreadyOpen     = -1,
            WorkerFailed    = -2,
        }

        /// <summary>
        /// Leaves both configurations null, so setPort and setBlockInfo must be called before Open;
        /// Python stays off until setBlockInfo turns it on.
        /// </summary>
        public serialInput(int serialId, bool bTcpEcho= true)
        {
            m_channelID = serialId;
            m_serialPort = new System.IO.Ports.SerialPort();
            m_tcpEcho = bTcpEcho;
            m_blockInfo = null;
            m_serialInfo = null;
            m_bTerminateRequested = false;
            m_bWorkerActive = false;
            m_WorkerThread = null;
            m_bSerialOpen = false;
            m_propertyBag = new qsrPropertyBag(256);
            ix_overlay = null;
        }

        /// <summary>
        /// A non -1 result from getFieldFromSrcId(0, 0) means at least one slot takes its value
        /// from source 0, i.e. a computed field, and that starts a Python engine; aDataBlockConfig
        /// must not be null here.
        /// </summary>
        public serialInput(int serialId, serialConfig aSerialConfig, blockConfig aDataBlockConfig, bool bTcpEcho=true)
        {
            m_channelID = serialId;
            m_serialPort = new System.IO.Ports.SerialPort();
            m_serialInfo = aSerialConfig;
            m_blockInfo = aDataBlockConfig;
            m_tcpEcho = bTcpEcho;
            m_bTerminateRequested = false;
            m_bWorkerActive = false;
            m_WorkerThread = null;
            m_bSerialOpen = false;
            m_propertyBag = new qsrPropertyBag(256);

            if (m_blockInfo.getFieldFromSrcId(0, 0) != -1)
            {   // USE PYTHON FOR FIELDS
                usePython = true;
            }
            else
            {   // NO PYTHON USED
                usePython = false;
            }

        }

        /// <summary>
        /// If termination is already under way, polls m_TerminateD each second until the worker
        /// marks itself inactive; otherwise asks the worker to stop and waits for it through
        /// shutdown.
        /// </summary>
        ~serialInput()
        {
            if (m_bSerialOpen)
            {
                if (m_bTerminateRequested)
                {
                    int rc;
                    WaitHandle[] waitHandles = new WaitHandle[] { m_TerminateD };
                    // If already terminate requested, wait for it...
                    while (m_bWorkerActive)
                    {
                        // The loop ends either on the signal or when the worker clears
                        // m_bWorkerActive itself, which the condition re-reads after every
                        // one-second timeout.
                        rc = WaitHandle.WaitAny(waitHandles, TimeSpan.FromSeconds(1), false);
                        if (rc == WaitHandle.WaitTimeout)
                        {
                            continue;    // Keep waiting
                        }
                        switch (rc)
                        {
                            case 0: // Termination Finished, exit loop
                                m_bWorkerActive = false;
                                break;
                        }
                    }

                }
                else
                {   // Not terminating, So tell worker to shutdown
                    if (m_bWorkerActive)
                        shutdown(true);
                }
            }
        }

        /// <summary>
        /// Drops all subscribers of both events at once.
        /// </summary>
        public void resetOnBlockAvailable()
        {
            onBlockAvailable = null;
            onSerialAvailable = null;
        }

        public bool isOpen { get { return m_bSerialOpen; } }
        /// <summary>
        /// False when no block configuration has been set.
        /// </summary>
        public bool isLogging { get { if (m_blockInfo != null) return m_blockInfo.BlockLogEnabled; else return false; } }


        public qsrPropertyBag getPropertyBag()
        {
            return m_propertyBag;
        }

        /// <summary>
        /// parseOverlay is reached only through this method, so overlay fields are extracted when a
        /// caller polls, not by the worker.
        /// </summary>
        public void scanOverlay()
        {
            if (m_blockInfo.SourceType == 2)
                parseOverlay();
        }

        /// <summary>
        /// parseNexusOverlay is reached only through this method and only for SourceType 3.
        /// </summary>
        public void scanNexusOverlay()
        {
            if (m_blockInfo.SourceType == 3)
                parseNexusOverlay();
        }


        /// <summary>
        /// Setting true builds a new engine and scope every time, even if one exists, so all
        /// earlier Python variables are lost; the executing assembly is loaded so expressions can
        /// reach its types. Setting false drops both objects.
        /// </summary>
        public bool usePython
        {   
            get
            {
                return m_bUsePython;
            }
            set
            {   
                m_bUsePython = value;
                if (m_bUsePython)
                {   // Create a python engine
                    py_engine = Python.CreateEngine();
                    ICollection<string> paths = py_engine.GetSearchPaths();
                    paths.Add("C:\\Python261\\Lib");
                    paths.Add("C:\\Python261\\Lib\\site-packages");
                    py_engine.SetSearchPaths(paths);
                    py_scope = py_engine.CreateScope();
                    py_engine.Runtime.LoadAssembly(System.Reflection.Assembly.GetExecutingAssembly());
                }
                else
                {
                    py_scope = null;
                    py_engine = null;
                }
            }
        }

        /// <summary>
        /// Returns true at once when no worker runs. With bWait it waits on m_TerminateD in rounds
        /// of five seconds and returns true; without it, it returns whether the worker is already
        /// inactive, which is normally false right after signalling.
        /// </summary>
        public bool shutdown(bool bWait)
        {
            // NO SHUTDOWN IF WORKER IS INACTIVE
            if (!m_bWorkerActive)
                return true;

            // GIVE ME A TERMINATION SIGNAL ONLY ONCE
            if (!m_bTerminateRequested)
            {
                m_bTerminateRequested = true;
                m_Terminate.Set();
            }

            if (bWait)
            {
                int rc;
                WaitHandle[] waitHandles = new WaitHandle[] { m_TerminateD };  // Terminate Completed

                while (m_bWorkerActive)
                {
                    // If Terminate was requested, wait for the channel to shut down or 5 seconds to expire
                    rc = WaitHandle.WaitAny(waitHandles, TimeSpan.FromSeconds(5), false);
                    // After five seconds without the completion signal the worker is marked
                    // inactive anyway and the wait ends, even though its teardown may still be
                    // running.
                    if (rc == WaitHandle.WaitTimeout)
                    {
                        m_bWorkerActive = false;
                        Console.WriteLine("serialInput Shutdown: Aborting Wait for Worker to shutdown");
                        break;
                    }
                    switch (rc)
                    {
                        case 0: // Termination Finished, exit loop
                            m_bWorkerActive = false;
                            break;
                    }
                }
                Console.WriteLine("serialInput Shutdown Done.");
                return true;
            }
            Console.WriteLine("serialInput Shutdown (noWait) Done.");
            return !m_bWorkerActive;
        }

        /// <summary>
        /// Takes effect at the next Open; an open source keeps its current settings.
        /// </summary>
        public void setPort(serialConfig aConfig)
        {
            m_serialInfo = aConfig;
        }

        /// <summary>
        /// Replaces the layout and clears the bag; an open channel gets its overlay kept, recreated
        /// or removed to match the new SourceType and size, and the bag is re-seeded with one empty
        /// entry per named slot.
        /// </summary>
        public void setBlockInfo(blockConfig aConfig)
        {
            m_blockInfo = aConfig;
            m_propertyBag.clear();

            if (m_bSerialOpen)
            {   // We are open so operational
                if (m_blockInfo.SourceType == 2)
                {   // Setup for Taylor Lann
                    if (ix_overlay != null)
                    {   // Overlay already open
                        // The existing screen is kept, contents and cursor included, unless width
                        // or height changed.
                        if (m_blockInfo.ovl_width != ix_overlay.width ||
                            m_blockInfo.ovl_height != ix_overlay.height)
                        {   // Format changed, so reinit overlay
                            ix_overlay = new vtxtOverlay(m_blockInfo.ovl_width, m_blockInfo.ovl_height);
                        }
                    }
                    else
                    {   // If overlay is not open, then open it
                        ix_overlay = new vtxtOverlay(m_blockInfo.ovl_width, m_blockInfo.ovl_height);
                    }
                }
                else
                {   // Ensure no overlay is open
                    ix_overlay = null;
                }
            }

            string str0;
            string str1;
            // Twelve field slots; a slot named "None" or "" is not configured.
            for (int idx = 0; idx < 12; idx++)
            {
                str1 = m_blockInfo.getFieldName(idx);
                if (str1 == "None" || str1 == "")
                {   // No field defined
                    continue;
                }

                // Source id 0 outside overlay mode marks a computed field whose name is a Python
                // expression; its property name uses the text after '#', e.g. "s1+s2#Total" in
                // slot 5 of channel 3 becomes "I3F05 Total".
                if (m_blockInfo.getFieldSrcId(idx) == 0 &&
                    m_blockInfo.SourceType != 2)
                {   // Computed field: name follows '#'
                    str1 = "I" + m_channelID.ToString() + "F" + (idx + 1).ToString("00") + " " + getNameFromPython(str1);
                }
                else
                {
                    str1 = "I" + m_channelID.ToString() + "F" + (idx + 1).ToString("00") + " " + str1;
                }
                // The bag was cleared above, so each entry is re-added with the query default ""
                // and every configured name is listed before the first block arrives.
                str0 = m_propertyBag.query(str1, "", false);
                m_propertyBag.add(str1, str0,false);
            }

            // Re-evaluated on every call, so a new engine is built each time the new layout has a
            // computed field.
            if (m_blockInfo.getFieldFromSrcId(0, 0) != -1)
            {   // USE PYTHON FOR FIELDS
                usePython = true;
            }
            else
            {   // NO PYTHON USED
                usePython = false;
            }
        }

        /// <summary>
        /// Returns the text after the first '#': "a#b" gives "b" and "x#y#z" gives "y#z"; with no
        /// '#', or '#' as the last character, it returns "ComputedValue".
        /// </summary>
        public static string getNameFromPython(string aExpression)
        {
            int pos = aExpression.IndexOf('#');
            if (pos == -1)
                return "ComputedValue";
            if (aExpression.Length == pos + 1)
                return "ComputedValue";
            return aExpression.Substring(pos + 1);
        }

        public blockConfig getBlockInfo()
        {
            return m_blockInfo;
        }

        public vtxtOverlay getOverlay()
        {
            return ix_overlay;
        }

        private void _x()
        {
        }


        /// <summary>
        /// Resets signals, buffer indexes, flags and the bag, opens the source described by the
        /// port string, creates the overlay and starts the worker; on any open failure it returns
        /// PortUnavailable and no worker runs.
        /// </summary>
        public serialInput.serialResult Open()
        {
            if (m_bSerialOpen)
                return serialInput.serialResult.AlreadyOpen;

            m_Terminate.Reset();
            m_TerminateD.Reset();

            // RESET TERMINATION SIGNALS
            m_bTerminateRequested = false;
            m_bIPsourceTerminateRequested = false;

            // WORKER STARTS UP INACTIVE
            m_bWorkerActive = false;

            // Initialize
            m_bIPsource = 0;
            m_srcFIFO.Clear();

            m_LB_readIndex = 0;
            m_LB_writeIndex = 0;

            m_propertyBag.clear();

            // Connection source is either TCP, UDP or Physical Serial Port
            if (!m_serialInfo.serialPort.Contains("Filter"))
            {
                if (m_serialInfo.serialPort.StartsWith("TCP://") || m_serialInfo.serialPort.StartsWith("UDP://"))
                {
                    bool bIsTCP = m_serialInfo.serialPort.StartsWith("TCP://");
                    bool bIsDFQDN = false;
                    int port = 2001;
                    if (bIsTCP)
                        m_bIPsource = 1;     // TCP
                    else
                        m_bIPsource = 2;     // UDP

                    string IP = m_serialInfo.serialPort.Substring(6);
                    string[] IPP = IP.Split(':');
                    string[] IPOCTs;
                    string sPort;

                    // "host:port" splits into two parts; with more parts the last one is the port
                    // and the remaining colons become dots, e.g. "a:b:c:d:5000" gives port "5000"
                    // and address "a.b.c.d".
                    if (IPP.Length > 1)
                    {
                        if (IPP.Length > 2)
                        {
                            sPort = IPP[IPP.Length - 1];
                            IP = IP.Substring(0, IP.Length - sPort.Length - 1);
                            IP = IP.Replace(':', '.');
                        }
                        else
                        {
                            sPort = IPP[1];
                            IP = IPP[0];
                        }
                    }
                    else
                    {   // NO PORT SPECIFIED ON STRING USE DEFAULT 2001
                        // Without a colon the port defaults to 2001.
                        sPort = "2001";
                        IP = IP;
                    }

                    // Exactly four dot-separated parts are taken as a numeric address; anything
                    // else is resolved through DNS.
                    IPOCTs = IP.Split('.');
                    if (IPOCTs.Length == 4)
                    {   // TEST FOR IP ADDRESS FIRST
                        bIsDFQDN = false;
                    }
                    else
                    {   // DFQDN : Convert using DNS
                        bIsDFQDN = true;
                    }

                    // A port string that is not a number leaves port at its default of 2001,
                    // because the conversion error is swallowed.
                    try
                    {   // CONVERT PORT STRING TO NUMBER
                        port = Convert.ToInt32(sPort);
                    }
                    catch
                    { }

                    //******************************************
                    // START TCP SERVER LISTENER
                    if (IP == "0.0.0.0")
                    {
                        // The all-zero address selects listener mode on every interface; any other
                        // address connects out as a client.
                        IPAddress serverIpAddress = IPAddress.Parse(IP);
                        IPEndPoint serverEndPoint = new IPEndPoint(serverIpAddress, port);

                        if (m_bIPsource == 1)
                        {   // TCP LISTENER
                            // TCP listener with a backlog of 20; each accept completion goes to
                            // _IPConnectCallback, which re-arms the next accept itself.
                            m_ipListener = new Socket(serverIpAddress.AddressFamily, SocketType.Stream,
                                ProtocolType.Tcp);

                            m_ipEventArgs = new SocketAsyncEventArgs();
                            m_ipEventArgs.UserToken = this;
                            m_ipEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(_IPConnectCallback);

                            m_ipListener.Bind(serverEndPoint);
                            m_ipListener.Listen(20);

                            // Begin listening for connections.
                            m_ipListener.AcceptAsync(m_ipEventArgs);
                        }
                        else
                        {   // UDP LISTENER
                            // UDP listener; a bind failure, e.g. a port already in use, returns
                            // PortUnavailable before any receive is posted.
                            m_ipListener = new Socket(serverIpAddress.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
                            try
                            {
                                m_ipListener.Bind(serverEndPoint);
                            }
                            catch
                            {
                                m_bSerialOpen = false;
                                return serialInput.serialResult.PortUnavailable;
                            }


                            m_ipEventArgs = new SocketAsyncEventArgs();
                            m_ipEventArgs.UserToken = this;
                            // Setup the buffer and specify the remote endpoint.
                            m_ipEventArgs.RemoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
                            // RemoteEndPoint Any:0 accepts datagrams from any sender and is filled
                            // with the sender's endpoint on completion, which the echo in
                            // _IPUDPDataReceived uses as its destination.
                            m_ipEventArgs.SetBuffer(new byte[1024], 0, 1024);
                            // Specify the method that gets called when the receive completes.
                            m_ipEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(_IPUDPDataReceived);
                            // Start the receive operation.  There is no guarantee that this will return.
                            if (!m_ipListener.ReceiveMessageFromAsync(m_ipEventArgs))
                            {
                                // A false return means the receive finished synchronously and
                                // Completed will not be raised, so the handler is called directly.
                                _IPUDPDataReceived(m_ipListener, m_ipEventArgs);
                            }
                        }

                        // Listener mode counts as open before any peer has sent data or connected.
                        m_bSerialOpen = true;
                    }
                    else
                    {
                        //******************************************
                        // START TCP CLIENT (CONNECT TO SERVER)
                        m_bSerialOpen = false;
                        // Client mode: resolve, connect synchronously, then start reading.
                        Console.WriteLine("IPCONNECT OPEN({0})", IP);
                        IPHostEntry IPHE;
                        IPAddress IPA;
                        try
                        {
                            if (bIsDFQDN)
                            {   // Convert using DNS
                                // Only the first address that DNS returns is tried.
                                IPHE = Dns.GetHostEntry(IP);
                                IPA = IPHE.AddressList[0];
                            }
                            else
                            {
                                IPA = IPAddress.Parse(IP);
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("IPCONNECT OPEN({0}) ERR = {1}", IP, e.Message);
                            return serialInput.serialResult.PortUnavailable;
                        }
                        IPEndPoint serverEndPoint = new IPEndPoint(IPA, port);

                        if (m_serialInfo.serialPort.StartsWith("TCP://"))
                            m_ipClient = new Socket(IPA.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                        else
                            m_ipClient = new Socket(IPA.AddressFamily, SocketType.Dgram, ProtocolType.Udp);

                        try
                        {
                            // Blocks until connected or failed; any failure releases m_ipClient
                            // and reports PortUnavailable.
                            m_ipClient.Connect(serverEndPoint);
                            Console.WriteLine("IPCONNECT: Connect OK");
                        }
                        catch (Exception e)
                        {
                            if (e is System.Net.Sockets.SocketException)
                            {
                                Console.WriteLine("IPCONNECT OPEN({0}) ERR = SocketException : {1}", IP, e.Message);
                            }
                            else
                            {
                                Console.WriteLine("IPCONNECT OPEN({0}) ERR = {1}", IP, e.Message);
                            }
                            m_ipClient = null;
                            return serialInput.serialResult.PortUnavailable;
                        }
                        Console.WriteLine("IPCONNECT OPEN({0}) STARTING READs to _IPDataReceived", IP);
                        m_ipEventArgs = new SocketAsyncEventArgs();
                        // The count is 4095 on a 4096-byte array, so a single receive delivers at
                        // most 4095 bytes.
                        m_ipEventArgs.SetBuffer(new byte[4096], 0, (4096 - 1));
                        m_ipEventArgs.UserToken = this;
                        m_ipEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(_IPDataReceived);

                        // First receive only; each later receive is posted by _IPDataReceived
                        // after it handles the previous one.
                        m_ipClient.ReceiveAsync(m_ipEventArgs);
                        m_bSerialOpen = true;
                    }
                }
                else
                {
                    // Port properties are set before Open; RTS and DTR are held low.
                    Console.WriteLine("SERIAL OPEN({0}) STANDARD SERIAL PORT", m_serialInfo.serialPort);
                    // STANDARD SERIAL PORT
                    m_serialPort.PortName = m_serialInfo.serialPort;
                    m_serialPort.BaudRate = m_serialInfo.sBaudRate;
                    m_serialPort.DataBits = m_serialInfo.sDataBits;
                    m_serialPort.StopBits = m_serialInfo.sStopBits;
                    m_serialPort.Parity = m_serialInfo.sPartity;
                    m_serialPort.Handshake = m_serialInfo.sFlowControl;
                    m_serialPort.RtsEnable = false;
                    m_serialPort.DtrEnable = false;

                    try
                    {
                        m_serialPort.Open();
                        // Timeouts are applied and DataReceived attached only after Open succeeds,
                        // so a failed Open leaves no handler behind.
                        m_serialPort.ReadTimeout = 4000;    // Allow 4 seconds max between character received
                        m_serialPort.WriteTimeout = 6000;    // Allow 6 seconds max to write
                        m_serialPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(_SerialDataReceived);

                        m_bSerialOpen = true;
                    }
                    catch
                    {
                        return serialInput.serialResult.PortUnavailable;
                    }
                }
            }
            else
            {   // LOGICAL OPEN OF FILTER MEANS OPENINPUTS PROPERLY  
                // No device is opened for a filter input; marking it open lets the worker run and
                // lets injectSerialTestData accept bytes.
                m_bSerialOpen = true;
            }

            // Both branches create the screen, so every open channel has an overlay sized from
            // ovl_width and ovl_height.
            if (m_blockInfo.SourceType == 2)
            {   // Setup for Taylor Lann
                ix_overlay = new vtxtOverlay(m_blockInfo.ovl_width, m_blockInfo.ovl_height);
            }
            else
            {
                ix_overlay = null;
                ix_overlay = new vtxtOverlay(m_blockInfo.ovl_width, m_blockInfo.ovl_height);
            }

            // START  WORKER HERE
            m_WorkerThread = new Thread(new ParameterizedThreadStart(_SerialWorker));
            // m_bWorkerActive is raised before Start so shutdown and injectSerialTestData already
            // see a running worker.
            m_WorkerThread.SetApartmentState(System.Threading.ApartmentState.MTA);
            m_bWorkerActive = true;
            m_bTerminateRequested = false;
              
            try
            {
                 // If Start throws, the catch below closes whatever source was just opened and
                 // returns WorkerFailed.
                 m_WorkerThread.Start();
                return serialInput.serialResult.Success;

            }
            catch
            {
                // If the worker failed to start, close the connection to the serial port and notify the error.
                if (!m_serialInfo.serialPort.Contains("Filter"))
                {
                    if (m_serialInfo.serialPort.StartsWith("TCP://") || m_serialInfo.serialPort.StartsWith("UDP://"))
                    {   //  IP SOURCE
                        Console.WriteLine("TCP FILTER CHAIN: SerialStart Aborted: NoClose Indicated");
                        if (m_ipListener != null)
                        {
                            try
                            {
                                m_ipListener.Shutdown(SocketShutdown.Both);
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine("TCP FILTER CHAIN: IP LSTN Shutdown ERR = {0}", e.Message);
                            }
                            try
                            {
                                m_ipListener.Close();
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine("TCP FILTER CHAIN: IP LSTN Close ERR = {0}", e.Message);
                            }
                            m_ipListener = null;
                        }
                        if (m_ipClient != null)
                        {
                            try
                            {
                                m_ipClient.Shutdown(SocketShutdown.Both);
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine("TCP FILTER CHAIN: IP CON Shutdown ERR = {0}", e.Message);
                            }
                            try
                            {
                                m_ipClient.Close();
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine("TCP FILTER CHAIN: IP CON Close ERR = {0}", e.Message);
                            }
                            m_ipClient = null;
                        }
                    }
                    else
                        m_serialPort.Close();
                }
                m_bSerialOpen = false;
                return serialInput.serialResult.WorkerFailed;
            }
        }

        /// <summary>
        /// Runs on the worker thread, so subscribers that block delay parsing of the next block;
        /// nothing is raised once termination is requested.
        /// </summary>
        private void _SerialEventHandler(int blockSequenceNumber,
                                         qsrPropertyBag propertyBag,
                                         byte[] dataBlock,
                                         int nChars,
                                         string[] fieldFragments)
        {
            if (onBlockAvailable != null && m_bTerminateRequested == false)
            {
                onBlockAvailable(m_channelID,
                                propertyBag,
                                dataBlock,
                                nChars,
                                blockSequenceNumber,
                                fieldFragments);
            }
        }

        /// <summary>
        /// Runs on the serial port's event thread; only Chars events are handled. Bytes are read
        /// straight into the line buffer at the write index, capped at 64000, then copied into
        /// cBuffer for the downstream filters.
        /// </summary>
        private void _SerialDataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            int bRead;
            int mRead;
            byte[] cBuffer = new byte[4096];

            // Check event type is really Data
            if (e.EventType != System.IO.Ports.SerialData.Chars)
                return;

            // LOCK THE EVENT LOOP
            m_LB_lock.WaitOne();

            bRead = m_serialPort.BytesToRead;
            if (bRead > m_LB_maxChars)
                bRead = m_LB_maxChars;
            // cBuffer grows past 4096 when more bytes are waiting, so the whole read fits in the
            // copy.
            if (bRead > cBuffer.Length)
                cBuffer = new byte[bRead];

            // Flush rule: if the waiting bytes do not fit behind the write index, pending data is
            // discarded and the read starts at zero.
            if (bRead > (m_LB_maxChars - m_LB_writeIndex))
            {   // WE ARE FULL : FLUSH
                m_LB_readIndex = 0;
                m_LB_writeIndex = 0;
            }
            // Read can return fewer bytes than requested; the actual count mRead drives the copy
            // and the index advance.
            mRead = m_serialPort.Read(m_lineBuffer, m_LB_writeIndex, bRead);
            bRead = mRead;

            System.Buffer.BlockCopy(m_lineBuffer, m_LB_writeIndex, cBuffer, 0, bRead);

            m_LB_writeIndex += mRead;
            m_LB_lock.ReleaseMutex();

            Console.WriteLine("_SerialWorker BUF[" + m_LB_writeIndex.ToString() + "] RX " + bRead.ToString() + "Bytes");
            // Without an end token the worker is woken only once more than 4000 bytes are pending;
            // smaller blocks wait for the worker's idle timeout. With an end token every chunk
            // wakes the worker so it can search for the token.
            if (m_blockInfo.SourceType != 2)
            {
                if (m_blockInfo.BlockEndToken.Length == 0)
                {
                    if ((m_LB_writeIndex - m_LB_readIndex) > 4000)
                    {   // IF NO subsequent data stream and HaveData
                        m_DataAvailable.Set();
                    }
                }
                else
                {
                    m_DataAvailable.Set();
                }

                // Filters get the private copy in cBuffer and are called after the mutex is
                // released, so later writes to m_lineBuffer do not change what they see.
                if (onSerialAvailable != null)
                {   // Pass buffer to the next filter in chain
                    int nClients = onSerialAvailable.GetInvocationList().Length;
                    Console.WriteLine("PASS2FILTER: NumberOfRegisteredFilters=" + nClients.ToString());
                    onSerialAvailable(cBuffer, bRead);
                }
            }
            else
            {   // Using Overlays instead of Datablocks
                m_DataAvailable.Set();
                if (onSerialAvailable != null)
                {   // Pass buffer to the next filter in chain
                    int nClients = onSerialAvailable.GetInvocationList().Length;
                    Console.WriteLine("PASS2FILTER: NumberOfRegisteredFilters=" + nClients.ToString());
                    onSerialAvailable(cBuffer, bRead);
                }
            }
        }

        /// <summary>
        /// Handles one datagram: appends it, echoes it to its sender outside overlay mode whatever
        /// m_tcpEcho says, wakes the worker, passes it to filters, then posts the next receive.
        /// </summary>
        private void _IPUDPDataReceived(object sender, SocketAsyncEventArgs e)
        {
            int bRead;
            int mRead;
            byte[] cBuffer = new byte[4096];

            // LOCK THE EVENT LOOP
            m_LB_lock.WaitOne();

            byte[] eBuffer = e.Buffer;
            // A single trailing zero byte is dropped below, e.g. a datagram "AB\0" has 3 bytes
            // transferred and stores 2.
            bRead = e.BytesTransferred;

            // Drop a trailing zero byte
            if (bRead > 0 && e.Buffer[bRead - 1] == 0)
                bRead--;

            // Same flush rule as the serial path: a datagram that does not fit discards all
            // pending bytes.
            if (bRead > (m_LB_maxChars - m_LB_writeIndex))
            {   // WE ARE FULL : FLUSH
                m_LB_readIndex = 0;
                m_LB_writeIndex = 0;
            }

            mRead = bRead;
            System.Buffer.BlockCopy(eBuffer, 0, m_lineBuffer, m_LB_writeIndex, bRead);
            System.Buffer.BlockCopy(eBuffer, 0, cBuffer, 0, bRead);

            m_LB_writeIndex += mRead;
            m_LB_lock.ReleaseMutex();

            Console.WriteLine("_UDP RX BUF[" + m_LB_writeIndex.ToString() + "] RX " + bRead.ToString() + "Bytes");

            if (m_blockInfo.SourceType != 2)
            {
                if (m_blockInfo.BlockEndToken.Length == 0)
                {
                    // Both branches of this test echo and signal, so for UDP the 4000-byte
                    // threshold changes only which branch runs, not the result.
                    if ((m_LB_writeIndex - m_LB_readIndex) > 4000)
                    {   // Echo and make data available
                        Socket listener = (Socket)sender;
                        try
                        { // ECHO RECEIVED MESSAGE
                            // The echo uses BytesTransferred, so a trailing zero dropped from the
                            // buffer is still sent back.
                            listener.SendTo(e.Buffer, e.BytesTransferred, SocketFlags.None, e.RemoteEndPoint);
                        }
                        catch
                        {
                        }
                        m_DataAvailable.Set();
                    }
                    else
                    {   // Echo and make data available
                        Socket listener = (Socket)sender;
                        try
                        { // ECHO RECEIVED MESSAGE
                            listener.SendTo(e.Buffer, e.BytesTransferred, SocketFlags.None, e.RemoteEndPoint);
                        }
                        catch
                        {
                        }
                        m_DataAvailable.Set();
                    }
                }
                else
                {
                        Socket listener = (Socket)sender;
                        try
                        { // ECHO RECEIVED MESSAGE
                            listener.SendTo(e.Buffer, e.BytesTransferred, SocketFlags.None, e.RemoteEndPoint);
                        }
                        catch
                        {
                        }
                    m_DataAvailable.Set();
                }

                if (onSerialAvailable != null)
                {   // Pass buffer to the next filter in chain
                    int nClients = onSerialAvailable.GetInvocationList().Length;
                    Console.WriteLine("PASS2FILTER: NumberOfRegisteredFilters=" + nClients.ToString());
                    onSerialAvailable(cBuffer, bRead);
                }
            }
            else
            {   // Using Overlays instead of Datablocks
                m_DataAvailable.Set();
                if (onSerialAvailable != null)
                {   // Pass buffer to the next filter in chain
                    int nClients = onSerialAvailable.GetInvocationList().Length;
                    Console.WriteLine("PASS2FILTER: NumberOfRegisteredFilters=" + nClients.ToString());
                    onSerialAvailable(cBuffer, bRead);
                }
            }

            // Restart the receive for the next datagram
            try
            {
                // The endpoint is reset before every receive so the next sender's address is
                // filled in fresh. Once teardown has nulled or disposed m_ipListener the call
                // throws, the exception is swallowed and no further receive is posted, which ends
                // the chain.
                m_ipEventArgs.RemoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
                if (!m_ipListener.ReceiveMessageFromAsync(m_ipEventArgs))
                    _IPUDPDataReceived(m_ipListener, m_ipEventArgs);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Receive handler for client mode. A zero-length or failed receive means the peer closed
        /// or the socket failed: the client socket is closed and nulled and the connection is
        /// flagged as ended.
        /// </summary>
        private void _IPDataReceived(object sender, SocketAsyncEventArgs e)
        {
            if (e.BytesTransferred <= 0 || e.SocketError != SocketError.Success)
            {
                if (m_ipClient != null)
                {
                    try
                    {
                        m_ipClient.Shutdown(SocketShutdown.Both);
                    }
                    catch (Exception eI)
                    {
                        Console.WriteLine("_IPDataReceived: Shutdown Err {0}", eI.Message);
                    }
                    try
                    {
                        m_ipClient.Close();
                    }
                    catch (Exception eI)
                    {
                        Console.WriteLine("_IPDataReceived: Close Err {0}", eI.Message);
                    }
                    m_ipClient = null;
                }
                m_bIPsourceTerminateRequested = true;
                return;
            }


            int bRead;
            int mRead;
            byte[] cBuffer = new byte[4096];
            // LOCK THE EVENT LOOP
            m_LB_lock.WaitOne();

              // Same zero-byte trim as the UDP path; 4095 bytes received ending in a zero store
              // 4094.
              bRead = e.BytesTransferred;  

            // Drop a trailing zero byte
            if (bRead > 0 && e.Buffer[bRead - 1] == 0)
                bRead--;

            // Flush rule: a chunk that does not fit behind the write index discards all pending
            // bytes first.
            if (bRead > (m_LB_maxChars - m_LB_writeIndex))
            {   // WE ARE FULL : FLUSH
                m_LB_readIndex = 0;
                m_LB_writeIndex = 0;
            }

            byte[] cData = e.Buffer;
            mRead = bRead;
            System.Buffer.BlockCopy(cData, 0, m_lineBuffer, m_LB_writeIndex, bRead);
            // The filter copy is taken from the line buffer, where the chunk was just written.
            System.Buffer.BlockCopy(m_lineBuffer, m_LB_writeIndex, cBuffer, 0, bRead);

            m_LB_writeIndex += mRead;
            m_LB_lock.ReleaseMutex();

            Console.WriteLine("_IPDataReceived BUF[" + m_LB_writeIndex.ToString() + "] RX " + bRead.ToString() + "Bytes");
            if (m_blockInfo.SourceType != 2)
            {
                if (m_blockInfo.BlockEndToken.Length == 0)
                {
                    // Threshold example: with 3000 bytes pending nothing is signalled and the
                    // worker's idle timeout picks the bytes up; at 4001 the worker is woken at
                    // once.
                    if ((m_LB_writeIndex - m_LB_readIndex) > 4000)
                    {   // IF NO subsequent data stream and HaveData
                        Console.WriteLine("_IPDataReceived NO BlockEndToken : SetAvailable");
                        m_DataAvailable.Set();
                    }
                    else
                    {
                        Console.WriteLine("_IPDataReceived NO BlockEndToken : Wait for Flush PENDING={0}", (m_LB_writeIndex - m_LB_readIndex));
                    }
                }
                else
                {
                    Console.WriteLine("_IPDataReceived BlockEndToken : SetAvailable");
                    m_DataAvailable.Set();
                }

                if (onSerialAvailable != null)
                {   // Pass buffer to the next filter in chain
                    int nClients = onSerialAvailable.GetInvocationList().Length;
                    Console.WriteLine("PASS2FILTER: NumberOfRegisteredFilters=" + nClients.ToString());
                    onSerialAvailable(cBuffer, bRead);
                }
            }
            else
            {   // Using Overlays instead of Datablocks
                m_DataAvailable.Set();
                if (onSerialAvailable != null)
                {   // Pass buffer to the next filter in chain
                    int nClients = onSerialAvailable.GetInvocationList().Length;
                    Console.WriteLine("PASS2FILTER: NumberOfRegisteredFilters=" + nClients.ToString());
                    onSerialAvailable(cBuffer, bRead);
                }
            }

            // Read for the next block in a FIFO Style until terminated, 

            if (m_ipClient != null)
            {
                // Get the old user token
                object oToken = m_ipEventArgs.UserToken;

                // Each receive gets a fresh SocketAsyncEventArgs carrying the old user token; a
                // synchronous completion calls this handler directly, and the chain stops once
                // m_ipClient is null.
                m_ipEventArgs = new SocketAsyncEventArgs();
                m_ipEventArgs.SetBuffer(new byte[4096], 0, (4096 - 1));
                m_ipEventArgs.UserToken = oToken;
                m_ipEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(_IPDataReceived);
                if (!m_ipClient.ReceiveAsync(m_ipEventArgs))
                    _IPDataReceived(m_ipClient, m_ipEventArgs);
            }
        }



        /// <summary>
        /// Accept completion for the TCP listener. Only one connection is served at a time; every
        /// path except teardown posts a new accept so later connections are still seen.
        /// </summary>
        private void _IPConnectCallback(object sender, SocketAsyncEventArgs e)
        {
            
            object oToken=null;

            if (e.SocketError == SocketError.Success)
            {
                // Only One Connection is accepted, Bumping all others
                if (m_ipClient != null)
                {
                    Console.WriteLine("_IPConnectCallback: NEW Connection Refused while still connected");
                    // A second connection while one is active is closed immediately and the
                    // listener goes back to accepting.
                    e.SocketError = SocketError.ConnectionRefused;
                    try
                    {
                        e.AcceptSocket.Close();
                    }
                    catch (Exception bE)
                    {
                        Console.WriteLine("_IPConnectCallback: Remote close failed: {0}", bE.Message);
                    }
                    // Get the old user token
                    oToken = m_ipEventArgs.UserToken;
                    // RESET THE ASYNC EVENT
                    m_ipEventArgs = new SocketAsyncEventArgs();
                    m_ipEventArgs.UserToken = oToken;
                    m_ipEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(_IPConnectCallback);
                    // Begin listening for connections.
                    m_ipListener.AcceptAsync(m_ipEventArgs);
                }
                else
                {
                    // The last client's worker lets go of m_ipClient before the next one takes it
                    if (m_TcpWorkerThread != null)
                        m_TcpWorkerThread.Join();
                    // The accepted socket becomes the channel's client; _TcpReceiveWorker reads
                    // from it and clears it again when the connection ends.
                    m_ipClient = e.AcceptSocket;
                    Console.WriteLine("{0} _IPConnectCallback : OK Accepted connection {1}",
                        DateTime.Now.ToString(),
                        ((IPEndPoint)m_ipClient.RemoteEndPoint).Address.ToString());

                    // START WORKER THREAD TO RECEIVE ON THIS NEW SOCKETCONNECTION
                    m_TcpWorkerThread = new Thread(this._TcpReceiveWorker);
                    // The thread receives this instance as its argument and reaches all state
                    // through it.
                    m_TcpWorkerThread.SetApartmentState(System.Threading.ApartmentState.MTA);
                    // pass "this" to the worker for access
                    m_TcpWorkerThread.Start(this);


                    // Get the old user token
                    oToken = m_ipEventArgs.UserToken;
                    // RESET THE ASYNC EVENT
                    m_ipEventArgs = new SocketAsyncEventArgs();
                    // When teardown has already nulled m_ipListener the fresh arguments are
                    // discarded and the accept chain ends here.
                    m_ipEventArgs.UserToken = oToken;
                    m_ipEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(_IPConnectCallback);
                    // Begin listening for connections.
                    if (m_ipListener != null)
                    {
                        m_ipListener.AcceptAsync(m_ipEventArgs);
                    }
                    else
                        m_ipEventArgs = null;
                }
            }
            else
            {
                // A failed accept is logged and retried; closing the listener during teardown also
                // lands here, and the null check below keeps that case from re-arming.
                Console.WriteLine("{0} _IPConnectCallback : Error accepting connection {1}",
                    DateTime.Now.ToString(), e.SocketError.ToString());

                _x();

                // Get the old user token
                oToken = m_ipEventArgs.UserToken;
                // RESET THE ASYNC EVENT
                m_ipEventArgs = new SocketAsyncEventArgs();
                m_ipEventArgs.UserToken = oToken;
                m_ipEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(_IPConnectCallback);
                // Begin listening for connections.
                if (m_ipListener != null)
                {
                    Console.WriteLine("{0} _IPConnectCallback : Restarted Accept",
                        DateTime.Now.ToString(), e.SocketError.ToString());
                    m_ipListener.AcceptAsync(m_ipEventArgs);
                }
                else
                {
                    Console.WriteLine("{0} _IPConnectCallback : Error ipListener is NULL !",
                        DateTime.Now.ToString());
                    m_ipEventArgs = null;
                }
            }

 
        }

        /// <summary>
        /// Starts the first receive on the accepted socket, then polls every 100 ms until the
        /// connection drops, termination is requested or the socket is gone; on exit it closes the
        /// socket and nulls m_ipClient so the next accept can proceed past its Join.
        /// </summary>
        private void _TcpReceiveWorker(object obj)
        {
            serialInput pInstance = (serialInput)obj;

            if (pInstance.m_ipClient == null)
                return;

            // Cleared per connection, so a flag left from the previous peer does not end this one
            // at once.
            pInstance.m_bIPsourceTerminateRequested = false;

            pInstance.m_ipEventReplyArgs = new SocketAsyncEventArgs();
            pInstance.m_ipEventReplyArgs.SetBuffer(new byte[4096], 0, (4096 - 1));
            pInstance.m_ipEventReplyArgs.Completed += new EventHandler<SocketAsyncEventArgs>(_IPTCPDataReceived);
            pInstance.m_ipEventReplyArgs.UserToken = this;
            // A synchronous completion runs the data handler here, on this thread, before the
            // polling loop starts.
            if (!pInstance.m_ipClient.ReceiveAsync(pInstance.m_ipEventReplyArgs))
            {
                _IPTCPDataReceived(pInstance.m_ipClient, pInstance.m_ipEventReplyArgs);
            }

            Console.WriteLine("_TcpReceiveWorker: Started. ReadAsync Started");

            while (pInstance.m_ipClient != null &&
                  pInstance.m_bTerminateRequested == false &&
                  pInstance.m_bIPsourceTerminateRequested == false)
            {    

                try {
                    // Connected reflects the last socket operation, so a quiet peer can stay
                    // "connected" until a receive or echo fails.
                    if (!pInstance.m_ipClient.Connected)
                    {
                        Console.WriteLine("_TcpReceiveWorker: IP Client Disconnection");
                        break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("_TcpReceiveWorker: Check Connected Exception : {0}", e.Message);
                    break;
                }
                Thread.Sleep(100);

            }

            Console.WriteLine("_TcpReceiveWorker: Terminated Loop");

            // The data handler may already have closed and nulled the socket on a remote
            // disconnect, hence the null check.
            if (pInstance.m_ipClient != null)
            {
                try
                {
                    pInstance.m_ipClient.Shutdown(SocketShutdown.Both);
                }
                catch (Exception e)
                {
                    Console.WriteLine("pInstance.m_ipClient.Shutdown ERR {0}", e.Message);
                }
                try
                {
                    pInstance.m_ipClient.Close();
                }
                catch (Exception e)
                {
                    Console.WriteLine("pInstance.m_ipClient.Close ERR {0}", e.Message);
                }
                pInstance.m_ipClient = null;
            }
            else
                Console.WriteLine("_TcpReceiveWorker: Connection ALREADY closed");

            Console.WriteLine("{0} _TcpReceiveWorker : Terminated",
                    DateTime.Now.ToString());
        }



        // CALLBACK FOR TCP STYLE MESSAGES
        private void _IPTCPDataReceived(object sender, SocketAsyncEventArgs e)
        {
            // Receive handler for the accepted TCP connection; it reuses m_ipEventReplyArgs for
            // every receive instead of allocating new arguments.
            Socket socket = (Socket)sender;
            // Check if we received any data.
            if (e.BytesTransferred > 0 )
            {
                int bRead;
                int mRead;
                byte[] cBuffer = new byte[4096];
                SocketError sendError;
                // LOCK THE EVENT LOOP
                m_LB_lock.WaitOne();

                // Same zero-byte trim as the other socket paths; the echo below still sends the
                // untrimmed count.
                bRead = e.BytesTransferred;  

                // Drop a trailing zero byte
                if (bRead > 0 && e.Buffer[bRead - 1] == 0)
                    bRead--;

                // Flush rule: a chunk that does not fit behind the write index discards all
                // pending bytes first.
                if (bRead > (m_LB_maxChars - m_LB_writeIndex))
                {   // WE ARE FULL : FLUSH
                    m_LB_readIndex = 0;
                    m_LB_writeIndex = 0;
                }

                byte[] cData = e.Buffer;
                mRead = bRead;
                System.Buffer.BlockCopy(cData, 0, m_lineBuffer, m_LB_writeIndex, bRead);
                System.Buffer.BlockCopy(cData, 0, cBuffer, 0, bRead);

                m_LB_writeIndex += mRead;
                m_LB_lock.ReleaseMutex();

                Console.WriteLine("_TCP RX BUF[" + m_LB_writeIndex.ToString() + "] RX " + bRead.ToString() + "Bytes");

                if (m_blockInfo.SourceType != 2)
                {
                    if (m_blockInfo.BlockEndToken.Length == 0)
                    {
                        // All three branches echo (when enabled) and signal, so the 4000-byte
                        // threshold does not delay TCP listener data.
                        if ((m_LB_writeIndex - m_LB_readIndex) > 4000)
                        {   // IF NO subsequent data stream and HaveData, ECHO OK
                            try
                            {
                                if (m_tcpEcho)
                                {
                                    // Send blocks until the data is queued; its sendError result
                                    // is not examined, and a thrown error is only logged.
                                    socket.Send(e.Buffer, 0, e.BytesTransferred, SocketFlags.None, out sendError);
                                }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("_IPTCPDataReceived: Send Err={0}", ex.Message);
                            }
                            m_DataAvailable.Set();
                        }
                        else
                        {   // IF NO subsequent data stream and HaveData, ECHO OK
                            try
                            {
                                if (m_tcpEcho)
                                {
                                    socket.Send(e.Buffer, 0, e.BytesTransferred, SocketFlags.None, out sendError);
                                }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("_IPTCPDataReceived: Send Err={0}", ex.Message);
                            }
                            m_DataAvailable.Set();
                        }
                    }
                    else
                    {   // IF NO subsequent data stream and HaveData, ECHO OK
                        try
                        {
                            if (m_tcpEcho)
                            {
                                socket.Send(e.Buffer, 0, e.BytesTransferred, SocketFlags.None, out sendError);
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("_IPTCPDataReceived: Send Err={0}", ex.Message);
                        }
                        m_DataAvailable.Set();
                    }

                    if (onSerialAvailable != null)
                    {   // Pass buffer to the next filter in chain
                        int nClients = onSerialAvailable.GetInvocationList().Length;
                        Console.WriteLine("PASS2FILTER: NumberOfRegisteredFilters=" + nClients.ToString());
                        onSerialAvailable(cBuffer, bRead);
                    }
                }
                else
                {   // Using Overlays instead of Datablocks
                    m_DataAvailable.Set();
                    if (onSerialAvailable != null)
                    {   // Pass buffer to the next filter in chain
                        int nClients = onSerialAvailable.GetInvocationList().Length;
                        Console.WriteLine("PASS2FILTER: NumberOfRegisteredFilters=" + nClients.ToString());
                        onSerialAvailable(cBuffer, bRead);
                    }
                }



                // The next receive is posted only while the connection is live and no termination
                // has been requested; a synchronous completion recurses into this handler.
                if (m_ipClient != null && 
                    m_bTerminateRequested==false &&
                    m_bIPsourceTerminateRequested==false)
                {
                    // Read for the next block in a FIFO Style until terminated
                    if (!m_ipClient.ReceiveAsync(m_ipEventReplyArgs))
                    {
                        _IPTCPDataReceived(m_ipClient, m_ipEventReplyArgs);
                    }
                }
            }

            // Didn't read anything, socket has closed
            else
            {
                // Zero bytes means the peer closed its side; the socket is closed and nulled here
                // and _TcpReceiveWorker leaves its loop on its next poll.
                Console.WriteLine("_IPTCPDataReceived: Remote Disconnect Received");

                // Close Connection, Allow Reopen when working module stops.

                 if (m_ipClient != null)
                {
                    try
                    {
                        m_ipClient.Shutdown(SocketShutdown.Both);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("m_ipClient.Shutdown ERR {0}", ex.Message);
                    }
                    try
                    {
                        m_ipClient.Close();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("m_ipClient.Close ERR {0}", ex.Message);
                    }
                    m_ipClient = null;
                    Console.WriteLine("_IPTCPDataReceived: connection closed");
                }
                m_bIPsourceTerminateRequested = true;
            }

        }

        /// <summary>
        /// Appends caller bytes as if received; returns false unless the channel is open with a
        /// running worker. It always wakes the worker, with no 4000-byte threshold, and passes the
        /// caller's own array to the filters.
        /// </summary>
        public bool injectSerialTestData(byte[] aBuffer, int nBytes)
        {
            if (!m_bSerialOpen || !m_bWorkerActive)
                return false;

            // LOCK SHARED DATA
            m_LB_lock.WaitOne();

            if (nBytes > (m_LB_maxChars - m_LB_writeIndex))
            {   //  WE ARE FULL : FLUSH
                m_LB_readIndex = 0;
                m_LB_writeIndex = 0;
            }

            System.Buffer.BlockCopy(aBuffer, 0, m_lineBuffer, m_LB_writeIndex, nBytes);

            m_LB_writeIndex += nBytes;

            m_LB_lock.ReleaseMutex();

            Console.WriteLine("_SerialWorker BUF[" + m_LB_writeIndex.ToString() + "] INJECTED " + nBytes.ToString() + "Bytes");
            if (m_blockInfo.SourceType != 2)
            {
                m_DataAvailable.Set();
                if (onSerialAvailable != null)
                {   // Pass buffer to the next filter in chain
                    int nClients = onSerialAvailable.GetInvocationList().Length;
                    Console.WriteLine("PASS2FILTER: NumberOfRegisteredFilters=" + nClients.ToString());
                    onSerialAvailable(aBuffer, nBytes);
                }
            }
            else
            {   // Using Overlays instead of Datablocks
                m_DataAvailable.Set();
                if (onSerialAvailable != null)
                {   // Pass buffer to the next filter in chain
                    int nClients = onSerialAvailable.GetInvocationList().Length;
                    Console.WriteLine("PASS2FILTER: NumberOfRegisteredFilters=" + nClients.ToString());
                    onSerialAvailable(aBuffer, nBytes);
                }
            }

            return true;
        }

        /// <summary>
        /// Treats pending bytes as a terminal stream drawn onto ix_overlay: bytes 32..122 and
        /// 124..128 are written at the cursor, '{', BEL and ESC begin commands, and other control
        /// codes move the cursor or clear. Returns false only when nothing was pending; unconsumed
        /// bytes are moved to the start of the buffer.
        /// </summary>
        private bool serialGetAndParseTaylorLann()
        {
            bool rValue = true;

            // LOCK DATA
            m_LB_lock.WaitOne();

            // Nothing pending: indexes are reset to zero so later appends start at the front.
            if (m_LB_writeIndex <= m_LB_readIndex)
            {
                m_LB_readIndex = 0;
                m_LB_writeIndex = 0;
                m_LB_lock.ReleaseMutex();
                return false;  // NO PENDING CHARS
            }


            // One pass handles an open command and then plain characters; a command start byte
            // sets bRestart so the next pass reads the rest of the command.
            while (true)
            {
                bool bCommandDone = false;

                if (ib_vtxt_inCommand)
                {   // LOAD COMMAND INTO COMMAND BUFFER

                    // Only the start byte is held, so the next byte is read as the command's
                    // second byte; BEL and ESC sequences finish in this block, '{' commands
                    // continue in the switch below.
                    if (il_vtxt_cmdbuf_nChar == 1)
                    {
                        ic_vtxt_cmdbuf[1] = m_lineBuffer[m_LB_readIndex++];
                        il_vtxt_cmdbuf_nChar = 2;

                        if (ic_vtxt_cmdbuf[0] != (byte)'{')
                        {   // ESC CHARS ARE BEL, ESC
                            switch (ic_vtxt_cmdbuf[0])
                            {
                                // BEL takes exactly one parameter byte, tested as four flag bits;
                                // the command always ends after these two bytes.
                                case 0x07:
                                    if ((ic_vtxt_cmdbuf[1] & 0x01) != 0)
                                    {   // F1
                                    }
                                    if ((ic_vtxt_cmdbuf[1] & 0x02) != 0)
                                    {   // F2
                                    }
                                    if ((ic_vtxt_cmdbuf[1] & 0x04) != 0)
                                    {   // F3
                                    }
                                    if ((ic_vtxt_cmdbuf[1] & 0x08) != 0)
                                    {   // F4
                                    }
                                    // Reset Cmd Len
                                    il_vtxt_cmdbuf_nChar = 0;
                                    ib_vtxt_inCommand = false;
                                    break;
                                // If ESC is not followed by '[', the read index steps back so that
                                // byte is processed as ordinary data. After "ESC [" the following
                                // byte A, B, C, D, H or K is rewritten in place to control code
                                // 18, 19, 17, 20, 21 or 26, which the character loop then
                                // executes; e.g. "ESC [ A" becomes cursor up. Any other byte is
                                // skipped.
                                case 0x1B:
                                    if (ic_vtxt_cmdbuf[1] != (byte)'[')
                                    {   // Not an escape sequence, reprocess the character
                                        m_LB_readIndex--;
                                        il_vtxt_cmdbuf_nChar = 0;
                                        ib_vtxt_inCommand = false;
                                    }
                                    else
                                    {
                                        switch ((char)m_lineBuffer[m_LB_readIndex])
                                        {
                                            case 'A':
                                                m_lineBuffer[m_LB_readIndex] = (byte)18;   // Cursor Up
                                                break;
                                            case 'B':
                                                m_lineBuffer[m_LB_readIndex] = (byte)19;   // Cursor Down
                                                break;
                                            case 'C':
                                                m_lineBuffer[m_LB_readIndex] = (byte)17;   // Cursor Right
                                                break;
                                            case 'D':
                                                m_lineBuffer[m_LB_readIndex] = (byte)20;   // Cursor Left
                                                break;
                                            case 'H':
                                                m_lineBuffer[m_LB_readIndex] = (byte)21;   // Home
                                                break;
                                            case 'K':
                                                m_lineBuffer[m_LB_readIndex] = (byte)26;   // End
                                                break;
                                            default:
                                                m_LB_readIndex++;
                                                break;
                                        }

                                        // Reset Cmd Len
                                        il_vtxt_cmdbuf_nChar = 0;
                                        ib_vtxt_inCommand = false;
                                    }
                                    break;

                                default:
                                    il_vtxt_cmdbuf_nChar = 0;
                                    ib_vtxt_inCommand = false;
                                    break;
                            }
                            // Marks the BEL or ESC sequence as handled so the '{' dispatch below
                            // is skipped.
                            bCommandDone = true;
                        }
                        else if (m_LB_readIndex >= m_LB_writeIndex)
                            break;
                    }

                    // '{' commands dispatch on their second byte; each case waits for the whole
                    // command, counting bytes already held in ic_vtxt_cmdbuf: 'A' needs 4 bytes,
                    // 'C' 6 and 'Z' 3.
                    if (!bCommandDone)
                    {
                        switch ((char)(ic_vtxt_cmdbuf[1]))
                        {
                            case 'A':   // BEGINOVERLAY N200
                                // Example: with "{A" held (2 bytes) at least 2 more pending bytes
                                // are needed before the command is copied in.
                                if ((m_LB_writeIndex - m_LB_readIndex) >= 4 - il_vtxt_cmdbuf_nChar)
                                {   // LETS ASSUME COMMAND CANNOT SPLIT ACROSS BLOCKS

                                    while (il_vtxt_cmdbuf_nChar < 4)
                                    {   // FLUSH BUFFERED COMMAND
                                        ic_vtxt_cmdbuf[il_vtxt_cmdbuf_nChar++] = m_lineBuffer[m_LB_readIndex++];
                                    }
                                    ic_vtxt_cmdbuf[4] = (byte)0; // TERMINATE STRING

                                    // Only "{A17" and "{A19" clear every active flag and home the
                                    // cursor; other 'A' variants are consumed with no effect.
                                    switch (System.Text.Encoding.ASCII.GetString(ic_vtxt_cmdbuf, 0, 4))
                                    {
                                        case "{A17":
                                        case "{A19":        // Start New Overlay : Clear Overlay
                                            for (int r = 0; r < ix_overlay.height; r++)
                                            {
                                                for (int c = 0; c < ix_overlay.width; c++)
                                                    ix_overlay.fb.row[r].col_active[c] = 0;
                                            }
                                            ix_overlay.cury = 0;
                                            ix_overlay.curx = 0;
                                            break;
                                        default:
                                            break;

                                    }

                                    il_vtxt_cmdbuf_nChar = 0;
                                    ib_vtxt_inCommand = false;
                                }
                                break;
                            // Layout is "{C" then two digits for the column and two for the row,
                            // e.g. "{C0922" sets column 9 and row 22; a value past the screen edge
                            // is replaced by 0.
                            case 'C':   // POSCUR 09:22
                                if ((m_LB_writeIndex - m_LB_readIndex) >= 6 - il_vtxt_cmdbuf_nChar)
                                {   // LETS ASSUME COMMAND CANNOT SPLIT ACROSS BLOCKS

                                    while (il_vtxt_cmdbuf_nChar < 6)
                                    {   // FLUSH BUFFERED COMMAND
                                        ic_vtxt_cmdbuf[il_vtxt_cmdbuf_nChar++] = m_lineBuffer[m_LB_readIndex++];
                                    }
                                    ic_vtxt_cmdbuf[6] = (byte)0; // TERMINATE STRING
                                    string NN = System.Text.Encoding.ASCII.GetString(ic_vtxt_cmdbuf, 2, 2);
                                    string DD = System.Text.Encoding.ASCII.GetString(ic_vtxt_cmdbuf, 4, 2);
                                    ix_overlay.curx = Convert.ToInt32(NN);

                                    if (ix_overlay.curx >= ix_overlay.width)
                                    {
                                        ix_overlay.curx = 0;
                                    }

                                    ix_overlay.cury = Convert.ToInt32(DD);
                                    if (ix_overlay.cury >= ix_overlay.height)
                                    {
                                        ix_overlay.cury = 0;
                                    }
                                    il_vtxt_cmdbuf_nChar = 0;
                                    ib_vtxt_inCommand = false;
                                }
                                break;
                            // The third byte selects a fixed reply written to the serial port: 'A'
                            // sends two text lines, 'B' two short numeric lines, other values
                            // nothing. Unlike 'A' and 'C', an incomplete 'Z' command is discarded
                            // rather than kept for the next call.
                            case 'Z':
                                // CheckStatus
                                if ((m_LB_writeIndex - m_LB_readIndex) >= 3 - il_vtxt_cmdbuf_nChar)
                                {   // LETS ASSUME COMMAND CANNOT SPLIT ACROSS BLOCKS

                                    while (il_vtxt_cmdbuf_nChar < 3)
                                    {   // FLUSH BUFFERED COMMAND
                                        ic_vtxt_cmdbuf[il_vtxt_cmdbuf_nChar++] = m_lineBuffer[m_LB_readIndex++];
                                    }
                                    ic_vtxt_cmdbuf[3] = (byte)0;

                                    // The reply goes back on the serial port: a network source gets none
                                    switch (m_serialPort.IsOpen ? (char)(ic_vtxt_cmdbuf[2]) : '\0')
                                    {
                                         case 'A':
                                            string sResponseStr;
                                            sResponseStr="Master firmware V1.0, 25 June 2020\r\n";
                                            m_serialPort.Write(sResponseStr.ToCharArray(),0,sResponseStr.Length);
                                            sResponseStr="Slave firmware V1.0, 25th June 2020\r\n";
                                            m_serialPort.Write(sResponseStr.ToCharArray(),0,sResponseStr.Length);
                                            break;
                                         case 'B':
                                            sResponseStr="1\r\n";
                                            m_serialPort.Write(sResponseStr.ToCharArray(),0,sResponseStr.Length);
                                            sResponseStr="4\r\n";
                                            m_serialPort.Write(sResponseStr.ToCharArray(),0,sResponseStr.Length);
                                            break;
                                    }

                                    il_vtxt_cmdbuf_nChar = 0;
                                    ib_vtxt_inCommand = false;
                                }
                                else
                                {   // INCOMPLETE COMMAND: DROP IT
                                    il_vtxt_cmdbuf_nChar = 0;
                                    ib_vtxt_inCommand = false;
                                }
                                break;
                            case 'B':   // BLANKPX
                                break;
                            default:
                                break;

                        }
                    }
                }

                // Stops when the buffer is exhausted and no command finished on this pass.
                if (!bCommandDone && m_LB_readIndex >= m_LB_writeIndex)
                    break;

                // CAPTURE STANDARD CHARS

                bool bRestart = false;
                // Character loop; a command start breaks out before the loop increment, having
                // already advanced the index past the start byte itself.
                for (;m_LB_readIndex < m_LB_writeIndex;m_LB_readIndex++)
                {
                    // Byte 123 is excluded because '{' begins a command. A written character
                    // advances the cursor, wraps to column 0 of the next row at the right edge,
                    // and wraps from the last row to row 0; e.g. on a 40-wide screen writing at
                    // column 39 moves to column 0 of the next row.
                    if ((m_lineBuffer[m_LB_readIndex] >= ((byte)32) && m_lineBuffer[m_LB_readIndex] <= ((byte)122)) ||
                        (m_lineBuffer[m_LB_readIndex] >= ((byte)124) && m_lineBuffer[m_LB_readIndex] <= ((byte)128)))                  
                    {  // Standard Character
                        ix_overlay.fb.set(ix_overlay.cury, ix_overlay.curx++, m_lineBuffer[m_LB_readIndex]);
                        if (ix_overlay.curx >= ix_overlay.width)
                        {
                            ix_overlay.curx = 0;
                            ix_overlay.cury += 1;
                            if (ix_overlay.cury >= ix_overlay.height)
                                ix_overlay.cury = 0;
                        }
                    }
                    else
                    {   // COMMAND CHARACTER: EXECUTE OR LOAD IF COMPLETE COMMAND
                        switch (m_lineBuffer[m_LB_readIndex])
                        {
                            // The start byte is consumed and the state primed with one command
                            // byte; bRestart is always set here because the index was below the
                            // write index before the increment.
                            case 0x7B:     // '{' Command start
                                m_LB_readIndex++;
                                ib_vtxt_inCommand = true;
                                il_vtxt_cmdbuf_nChar = 1;
                                ic_vtxt_cmdbuf[0] = 0x7B;
                                if (m_LB_readIndex <= m_LB_writeIndex)
                                    bRestart = true;
                                break;
                            case 0x07:     // Command start
                                m_LB_readIndex++;
                                ib_vtxt_inCommand = true;
                                il_vtxt_cmdbuf_nChar = 1;
                                ic_vtxt_cmdbuf[0] = 0x07;
                                if (m_LB_readIndex <= m_LB_writeIndex)
                                    bRestart = true;
                                break;
                            // ESC starts a command only when at least one byte follows it; an ESC
                            // that is the last pending byte is dropped.
                            case 0x1B:     // ESC
                                m_LB_readIndex++;
                                if (m_LB_readIndex + 1 <= m_LB_writeIndex)
                                {
                                    ib_vtxt_inCommand = true;
                                    il_vtxt_cmdbuf_nChar = 1;
                                    ic_vtxt_cmdbuf[0] = 0x1B;
                                    bRestart = true;
                                }
                                break;

                            // Tab, 0x0E, 0x0F, 0x16 and any byte not listed, including 129..255,
                            // are consumed with no effect.
                            case 0x09:
                                break;
                       
                            // Line feed moves down one row without returning to column 0; carriage
                            // return (0x0D) is handled separately.
                            case 0x0A:     // Line Feed
                                ix_overlay.cury += 1;
                                if (ix_overlay.cury >= ix_overlay.height)
                                    ix_overlay.cury = 0;
                                break;
                            // Backspace only moves the cursor, without erasing; from column 0 it
                            // wraps to the last column of the previous row, and from row 0 to the
                            // last row.
                            case 0x08:     // Backspace
                                ix_overlay.curx -= 1;
                                if (ix_overlay.curx < 0)
                                {
                                    ix_overlay.curx = ix_overlay.width - 1;
                                    ix_overlay.cury -= 1;
                                    if (ix_overlay.cury < 0)
                                        ix_overlay.cury = ix_overlay.height - 1;
                                }
                                break;
                            
                            // Clears the screen but leaves the cursor where it is; 0x10 below
                            // clears and homes.
                            case 0x0C:     // ClearScreen
                                ix_overlay.fb.clear();
                                break;

                            case 0x0E:
                                break;
                            case 0x0f:
                                break;
                            case 0x0D:     // CR
                                ix_overlay.curx = 0;
                                break;
                            case 0x10:      // Home and Clear
                                ix_overlay.fb.clear();
                                ix_overlay.cury = 0;
                                ix_overlay.curx = 0;
                                break;
                            case 0x11:      // Cursor Right
                                ix_overlay.curx++;
                                if (ix_overlay.curx >= ix_overlay.width)
                                {
                                    ix_overlay.curx = 0;
                                    ix_overlay.cury += 1;
                                    if (ix_overlay.cury >= ix_overlay.height)
                                        ix_overlay.cury = 0;
                                }
                                break;
                            case 0x12:       // Cursor Up
                                ix_overlay.cury -= 1;
                                if (ix_overlay.cury < 0)
                                    ix_overlay.cury = ix_overlay.height - 1;
                                break;
                            case 0x13:       // Cursor Down
                                ix_overlay.cury += 1;
                                if (ix_overlay.cury >= ix_overlay.height)
                                    ix_overlay.cury = 0;
                                break;
                            case 0x14:          // Cursor Left
                                ix_overlay.curx -= 1;
                                if (ix_overlay.curx < 0)
                                {
                                    ix_overlay.curx = ix_overlay.width - 1;
                                    ix_overlay.cury -= 1;
                                    if (ix_overlay.cury < 0)
                                        ix_overlay.cury = ix_overlay.height - 1;
                                }
                                break;
                            case 0x15:         // Home
                                ix_overlay.cury = 0;
                                ix_overlay.curx = 0;
                                break;

                            case 0x16:
                                break;

                            case 0x1A:         // End
                                ix_overlay.cury = ix_overlay.height - 1;
                                ix_overlay.curx = ix_overlay.width - 1;
                                break;

                            default:
                            
                                break;
                        }

                        if (bRestart)
                            break;
                    }
                } // next char in block

                if (!bRestart)
                    break;
            }

            // Leftover bytes, e.g. a command still waiting for its remaining characters, are moved
            // to the start so the next call continues where this one stopped.
            if (m_LB_writeIndex > m_LB_readIndex)
            {   // Not all processed, starts mid buffer
                Array.Copy(m_lineBuffer, m_LB_readIndex, m_lineBuffer, 0, m_LB_writeIndex - m_LB_readIndex);
                m_LB_writeIndex -= m_LB_readIndex;
                m_LB_readIndex = 0;
            }
            else
            {   // All Processed, so reset Read/Write Pointers
                m_LB_readIndex = 0;
                m_LB_writeIndex = 0;
            }
            m_LB_lock.ReleaseMutex();
            return rValue;
        }


        /// <summary>
        /// Cuts one block from the pending bytes into sBuffer and returns its length in nBytesRead.
        /// With an end token, it returns the bytes before the token and keeps the rest; without
        /// one, it returns everything from the first start token (or first byte) to the end and
        /// empties the buffer. Returns false with nBytesRead 0 when no block is available.
        /// </summary>
        private bool serialGetLine(byte[] sBuffer, ref int nBytesRead)
        {
            // Fixed Length Line Read

            if (nBytesRead == 0)
                nBytesRead = 1024;

            // LOCK DATA
            m_LB_lock.WaitOne();

            if (m_LB_writeIndex <= m_LB_readIndex)
            {
                m_LB_readIndex = 0;
                m_LB_writeIndex = 0;
                m_LB_lock.ReleaseMutex();
                nBytesRead = 0;
                return false;  // NO PENDING CHARS
            }

            
            
          
            if (m_blockInfo.BlockEndToken.Length > 0)
            {   // USE THE END TOKEN
                // Example with end token "\r\n" and pending "AB\r\nCD": the token completes at i =
                // 3, so blockLen = (3 - 0) - 1 = 2 gives "AB", the read index moves to 4 and "CD"
                // stays pending.
                byte[] eToken = System.Text.Encoding.UTF8.GetBytes(m_blockInfo.BlockEndToken);
                int etLen = eToken.Length;
                int cmp2 = 0;

                for (int i = m_LB_readIndex; i < m_LB_writeIndex; i++)
                {
                    if (m_lineBuffer[i] == eToken[cmp2])
                    {
                        cmp2++;
                        if (cmp2 == etLen)
                        {   // END OF BLOCK FOUND
                            int blockLen = (i - m_LB_readIndex) - (etLen - 1);
                            // A block longer than sBuffer is cut to fit; the excess is lost
                            // because the read index still moves past the token.
                            if (blockLen > sBuffer.Length)
                                blockLen = sBuffer.Length;
                            System.Buffer.BlockCopy(m_lineBuffer, m_LB_readIndex, sBuffer, 0, blockLen);
                            nBytesRead = blockLen;
                            m_LB_readIndex = i + 1;
                            if (m_LB_readIndex == m_LB_writeIndex)
                            {
                                m_LB_readIndex = 0;
                                m_LB_writeIndex = 0;
                            }
                            m_LB_lock.ReleaseMutex();
                            return true;
                        }
                    }
                    else
                        cmp2 = 0;
                }


                // NEED TO COMPACT
                 if (m_LB_writeIndex > m_LB_readIndex)
                {
                    // No end token yet: the partial block is moved to the front and kept; if it
                    // keeps growing until a chunk no longer fits, the producers' flush discards
                    // it.
                    Array.Copy(m_lineBuffer, m_LB_readIndex, m_lineBuffer, 0, m_LB_writeIndex - m_LB_readIndex);
                    m_LB_writeIndex -= m_LB_readIndex;
                    m_LB_readIndex = 0;
                }
                m_LB_lock.ReleaseMutex();
                nBytesRead = 0;
                return false;
            }

            byte[] sToken;

            // Without a start token, the zero byte in sToken acts as a match-anything marker, so
            // the first pending byte starts the block.
            if (m_blockInfo.BlockUseStartToken == false ||
                m_blockInfo.BlockStartToken.Length == 0)
            {   // NO START TOKEN, Use test for any character
                sToken = new byte[1];
                sToken[0] = (byte)0;
            }
            else
            {
                sToken = System.Text.Encoding.UTF8.GetBytes(m_blockInfo.BlockStartToken);
            }

            int sLen = sToken.Length;
            int cmp = 0;
            int chkIdx;

            for (int i = m_LB_readIndex; i < m_LB_writeIndex; i++)
            {
                if (m_lineBuffer[i] == sToken[0] || sToken[0]==(byte)0)
                {
                    if (m_blockInfo.BlockUseStartToken == false || m_blockInfo.BlockStartToken.Length==0)
                    {   // NO START TOKEN USED
                        chkIdx = i;
                        cmp = sLen;
                    }
                    else
                    {   // Using Start Token
                        chkIdx = i;
                        cmp = 0;
                        // Compares the whole token; a token running past the pending data leaves
                        // cmp below sLen and that position is skipped.
                        for (; (chkIdx < m_LB_writeIndex) && cmp < sLen; chkIdx++, cmp++)
                        {
                            if (m_lineBuffer[chkIdx] != sToken[cmp])
                                break;
                        }
                    }
                    if (cmp == sLen)    // Found all characters in buffer
                    {   // FOUND START, COPY FROM START TOKEN TO END OF BUFFER
                        // Everything from the start token to the end is returned and the buffer
                        // emptied, e.g. pending "xx$ABC" with start token "$" returns "$ABC" and
                        // drops "xx".
                        m_LB_readIndex = i;
                        int copyLen = m_LB_writeIndex - m_LB_readIndex;
                        if (copyLen > sBuffer.Length)
                            copyLen = sBuffer.Length;
                        System.Buffer.BlockCopy(m_lineBuffer, m_LB_readIndex, sBuffer, 0, copyLen);
                        nBytesRead = copyLen;
                        m_LB_readIndex = 0;
                        m_LB_writeIndex = 0;
                        m_LB_lock.ReleaseMutex();
                        return true;
                    }
                }
            }

            // BAD BLOCK : FLUSH
            m_LB_readIndex = 0;
            // No start token anywhere in the pending bytes: all of them are discarded.
            m_LB_writeIndex = 0;
            m_LB_lock.ReleaseMutex();
            nBytesRead = 0;
            return false;    
        }

        /// <summary>
        /// Worker loop: waits on termination or data, parses blocks, and when told to stop closes
        /// the source and signals m_TerminateD. The wait timeout is BlockEndTimeout in
        /// milliseconds, clamped so values under 40 or over 5000 become 1000, e.g. 20 gives 1000
        /// and 300 stays 300.
        /// </summary>
        private void _SerialWorker(object obj)
        {
            int rc;
            WaitHandle[] waitHandles = new WaitHandle[] { m_Terminate, m_DataAvailable };

            double sD = m_blockInfo.BlockEndTimeout;
            byte[] lBuffer = new byte[4096];
            int lLen=4096;

            Console.WriteLine("_SerialWorker STARTED");

            // Set again here because Open raised them before the thread existed; the loop depends
            // on these values.
            m_bWorkerActive = true;
            m_bTerminateRequested = false;
            m_bIPsourceTerminateRequested = false;

            // Sanitize timeout
            if (sD < 40 || sD > 5000)
                sD = 1000d;

            while (m_bWorkerActive && m_bTerminateRequested==false)
            {
                // IF NO BLOCK END TOKEN, WAIT FOR DATA AVAILABLE SIGNAL WITH A TIMEOUT
                // TO IMPLEMENT A COMPLETE BLOCK

                rc = WaitHandle.WaitAny(waitHandles, TimeSpan.FromMilliseconds(sD), false);
                // Without an end token, a timeout after sD ms of silence turns any leftover
                // pending bytes into a data signal, which is how blocks below the 4000-byte
                // threshold get processed; with an end token a timeout does nothing.
                if (rc == WaitHandle.WaitTimeout)
                {  // TIMEOUT: Test for any data pending, since not all HWs us End Tokens (i/f Taylor Lann eqpt)
                    if (m_blockInfo.BlockEndToken.Length == 0)
                    {
                        m_LB_lock.WaitOne();

                        if (m_LB_writeIndex <= m_LB_readIndex)
                        {   // Buffer already processed, flush
                            m_LB_readIndex = 0;
                            m_LB_writeIndex = 0;
                            m_LB_lock.ReleaseMutex();
                            Console.WriteLine("_SerialWorker TIMEOUT: Flush Data");
                        }
                        else
                        {   // SIGNAL FOR NEXT BLOCK PROCESS
                            m_DataAvailable.Set();
                            m_LB_lock.ReleaseMutex();
                            Console.WriteLine("_SerialWorker TIMEOUT: SetDataAvailable");

                        }
                    }
                    
                    continue;
                }
                // Index 0 is m_Terminate and index 1 is m_DataAvailable, matching the order of
                // waitHandles.
                switch (rc)
                {
                    case 0: // Terminate Serial IO
                        m_bTerminateRequested = true;
                        Console.WriteLine("_SerialWorker Terminate Requested");
                        break;

                    case 1: // Process Data
                        // Reset before draining so bytes that arrive during processing set the
                        // signal again and trigger another pass.
                        m_DataAvailable.Reset();
                        Console.WriteLine("_SerialWorker Process Data");

                        // Overlay sources only update the screen here; their fields are read later
                        // through scanOverlay.
                        if (m_blockInfo.SourceType == 2)
                        {   // EXTRACT DATA FROM OVERLAY : TAYLOR LANN ONLY
                            if (serialGetAndParseTaylorLann())
                            { }
                        }
                        else
                        {
                            // lLen is reset before each call; with an end token one wake-up can
                            // yield several blocks, while without one the first call returns all
                            // pending bytes.
                            lLen = 4096;
                            while (serialGetLine(lBuffer, ref lLen) && m_bTerminateRequested == false)
                            {   // Exit after TERMINATION Signal Only

                                // A false result means the block lacked the required start token;
                                // it is logged and dropped.
                                if (parseSerialData(lBuffer, lLen) == false)
                                {   // ParseData will filter to Start Token
                                    Console.WriteLine("IGN: " + System.Text.Encoding.UTF8.GetString(lBuffer, 0, lLen));
                                }
                                else
                                {
                                    Console.WriteLine("GOT: " + System.Text.Encoding.UTF8.GetString(lBuffer, 0, lLen));
                                }

                                lLen = 4096;
                            }
                        }
                        Console.WriteLine("_SerialWorker Process Data Done");
                        break;
                }

            } // Next worker loop iteration

            // TO TERMINATE : REMOVE EVENT CALLBACK AND CLOSE SERIAL PORT
            if (!m_serialInfo.serialPort.Contains("Filter"))
            {
                // Teardown follows the source kind chosen in Open; a filter input has nothing to
                // close.
                if (m_bIPsource == 0)
                {
                    // Removing a newly built delegate works because delegates compare equal by
                    // target and method.
                    m_serialPort.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(_SerialDataReceived);
                    m_serialPort.Close();
                }
                else
                    if (m_bIPsource == 1)
                    {   // TCP CONNECTION : CLOSE
                        if (m_ipListener != null)
                        {
                            // The field is nulled before the listener is closed, so the accept
                            // that completes with an error on close finds m_ipListener null in
                            // _IPConnectCallback and does not re-arm.
                            Socket listener = m_ipListener;
                            m_ipListener = null;
                            try { listener.Shutdown(SocketShutdown.Both); Console.WriteLine("m_ipListener.Shutdown OK"); }
                            catch (Exception e) { Console.WriteLine("m_ipListener.Shutdown ERR {0}", e.Message); }
                            try { listener.Close(); Console.WriteLine("m_ipListener.Close OK"); }
                            catch (Exception e) { Console.WriteLine("m_ipListener.Close ERR {0}", e.Message); }
                            try { listener.Dispose(); }
                            catch (Exception e) { Console.WriteLine("m_ipListener.Dispose ERR {0}", e.Message); }
                            Console.WriteLine("m_ipListener Disposed OK");
                        }
                        // Closing the client here also ends _TcpReceiveWorker, which stops polling
                        // once m_ipClient is null.
                        if (m_ipClient != null)
                        {
                            try { m_ipClient.Shutdown(SocketShutdown.Both); Console.WriteLine("m_ipClient.Shutdown OK"); }
                            catch(Exception e){ Console.WriteLine("m_ipClient.Shutdown ERR {0}", e.Message); }
                            try { m_ipClient.Close(); Console.WriteLine("m_ipClient.Close OK"); }
                            catch (Exception e) { Console.WriteLine("m_ipClient.Close ERR {0}", e.Message); }
                            Console.WriteLine("m_ipClient Disposed OK");
                            m_ipClient = null;
                        }
                    }
                    else
                    {   // UDP CONNECTION : CLOSE
                        Console.WriteLine("m_ipListener UDP Closing...");
                        if (m_ipListener != null)
                            m_ipListener.Dispose();
                        m_ipListener = null;
                        Console.WriteLine("m_ipListener UDP Disposed OK");
                    }
            }

            m_bSerialOpen = false;

            Console.WriteLine("_SerialWorker TERMINATE Completed");
            m_bWorkerActive = false;
            m_bTerminateRequested = false;
            // Set last, after m_bWorkerActive is false, so a waiter woken by it finds the worker
            // inactive and leaves its loop.
            m_TerminateD.Set();
        }


        /// <summary>
        /// True for a logical filter input, whose bytes arrive through injectSerialTestData instead
        /// of a device.
        /// </summary>
        public bool isInputFilter()
        {
            return m_serialInfo.serialPort.Contains("Filter");
        }

        /// <summary>
        /// Maps "INPUT1".."INPUT4" in a filter port string to 0..3, a filter string with none of
        /// them to 0, and a non-filter port to -1; "INPUT1" is tested first, so "INPUT10" gives 0.
        /// </summary>
        public int InputFilterNo()
        {
            if (m_serialInfo.serialPort.Contains("Filter"))
            {
                if (m_serialInfo.serialPort.Contains("INPUT1")) return 0;
                else 
                    if (m_serialInfo.serialPort.Contains("INPUT2")) return 1;
                else
                    if (m_serialInfo.serialPort.Contains("INPUT3")) return 2;
                else
                    if (m_serialInfo.serialPort.Contains("INPUT4")) return 3;
                else
                    return 0;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Turns one block into field values: checks and strips the start token, splits by fixed
        /// offsets or by separator, evaluates computed fields in Python, stores every value in the
        /// bag and fragment array, then raises the block event. Returns false only when a required
        /// start token is missing.
        /// </summary>
        private bool parseSerialData(byte[] aBuffer, int nBytes)
        {
            
            // An empty start token matches anything, and a mismatch is ignored unless
            // BlockUseStartToken is set.
            if (!matchToken(aBuffer, nBytes, m_blockInfo.BlockStartToken) &&
                m_blockInfo.BlockUseStartToken == true)
                return false;  // Return if Start Token is not matched

            string xData = System.Text.Encoding.UTF8.GetString(aBuffer, 0, nBytes);
            string pStr = "";
            string propName = "";
            string[] FragmentArray = new string[12];

            // if stripping token is possible... remove it from buffer
            if (m_blockInfo.BlockStripStartToken)
            {
                // The strip removes as many characters as the token has from the front of the
                // decoded text.
                xData = xData.Substring(m_blockInfo.BlockStartToken.Length);
            }

            if (m_blockInfo.FieldUseFixedWidth)
            {
                int mIndex;
                int iLen;
                int bLen;
                int iVar = 0;
                int iSrc = 0;

                // sTIME holds the current time in TimeFormat; sTime is a function taking its own
                // format string.
                if (m_bUsePython)
                {
                    py_scope.SetVariable("sTIME", DateTime.Now.ToString(m_blockInfo.TimeFormat));
                    // FUNCTIONS OPERATING WITH DATA BUFFERS
                    py_scope.SetVariable("sTime", new Func<string, string>(timeNow));
                }

                if (m_bUsePython)
                { // s0 = whole entire buffer, from which fields are extracted
                    py_scope.SetVariable("s0", xData);
                }

                iSrc = 0;
                // Slot i becomes Python variable s(i+1), since iVar is incremented first; s0 is
                // the whole block. Computed slots get the text "NA-Computed" so every variable
                // exists before any expression runs.
                for (int i = 0; i < 12; i++)
                {
                    iVar++;
                    if (m_blockInfo.getFieldSrcId(i) == 0)
                    { // Python Computed value, not direct buffer view
                        pStr = "NA-Computed";
                        if (usePython)
                        {   // FIRST DECLARE ALL PYTHON VARS 
                            py_scope.SetVariable("s" + iVar.ToString(), pStr);
                        }
                    }
                    else
                    {
                        // GET FIXED WIDTH FIELD 
                        mIndex = m_blockInfo.getFieldOffset(i);
                        iLen = m_blockInfo.getFieldLength(i);
                        bLen = xData.Length;

                        // Example with block "ABCDEFGH": offset 2 length 3 gives "CDE", offset 6
                        // length 3 gives the short tail "GH", and offset 10 gives "".
                        if (mIndex < bLen)
                        {
                            if (bLen - mIndex > iLen)
                                pStr = xData.Substring(mIndex, iLen);
                            else
                                pStr = xData.Substring(mIndex);
                        }
                        else
                            pStr = "";


                        if (m_blockInfo.getFieldStripWS(i))
                        {
                            pStr = pStr.Trim();
                        }

                        if (usePython)
                        {   // FIRST DECLARE ALL PYTHON VARS 
                            py_scope.SetVariable("s" + iVar.ToString(), pStr);
                        }
                        FragmentArray[i] = pStr;
                        propName = "I" + m_channelID.ToString() + "F" + (i + 1).ToString("00") + " " + m_blockInfo.getFieldName(i);
                        m_propertyBag.add(propName, pStr,false);
                    }
                }

                if (usePython)
                {
                    string pExpr = "";
                    iVar = 0;
                    iSrc = 0;
                    // getFieldFromSrcId is used as an iterator here: each call returns the next
                    // slot tied to source 0, searching from iSrc, or -1, and iSrc++ steps past the
                    // slot just handled.
                    while ((iSrc = m_blockInfo.getFieldFromSrcId(iVar, iSrc)) != -1)
                    {
                        pExpr = m_blockInfo.getFieldName(iSrc);

                        if (pExpr != "")
                        {
                            // The field name is evaluated as a Python expression; in Python '#'
                            // starts a comment, so "s1+s2#Total" evaluates s1+s2 while the
                            // property is named "Total".
                            py_source = py_engine.CreateScriptSourceFromString(pExpr, SourceCodeKind.Expression);
                            try
                            {
                                // A failing expression leaves an empty string as the field value.
                                pStr = (py_source.Execute(py_scope)).ToString();
                            }
                            catch (Exception e)
                            {
                                pStr = "ER " + e.Message;
                                pStr = "";
                            }

                            if (m_blockInfo.getFieldStripWS(iSrc))
                            {
                                pStr = pStr.Trim();  // Strip white space
                            }

                            //FIELD$NAME-OFFSET$LENGTH
                            if (m_blockInfo.getFieldOffset(iSrc) != 0)
                            {
                                if (pStr.Length > m_blockInfo.getFieldOffset(iSrc))
                                {
                                    if (m_blockInfo.getFieldLength(iSrc) != 0)
                                    {
                                        if (pStr.Length >= (m_blockInfo.getFieldOffset(iSrc) + m_blockInfo.getFieldLength(iSrc)))
                                            pStr = pStr.Substring(m_blockInfo.getFieldOffset(iSrc), m_blockInfo.getFieldLength(iSrc));
                                        else
                                            pStr = pStr.Substring(m_blockInfo.getFieldOffset(iSrc));
                                    }
                                    else
                                        pStr = pStr.Substring(m_blockInfo.getFieldOffset(iSrc));
                                }
                            }
                            else
                            {
                                if (m_blockInfo.getFieldLength(iSrc) != 0)
                                {
                                    if (pStr.Length > m_blockInfo.getFieldLength(iSrc))
                                        pStr = pStr.Substring(0, m_blockInfo.getFieldLength(iSrc));
                                }
                            }

                            // The result replaces the slot's variable, so computed slots later in
                            // ascending order can use earlier results.
                            py_scope.SetVariable("s" + (iSrc + 1).ToString(), pStr);
                            FragmentArray[iSrc] = pStr;
                            propName = "I" + m_channelID.ToString() + "F" + (iSrc + 1).ToString("00") + " " + getNameFromPython(pExpr);
                            m_propertyBag.add(propName, pStr,false);
                        }
                        iSrc++;
                    }
                }
            }
            else
            {   // Field Width Must be variable due to separator 
                string propVal;
                // Separator mode: qsrTools.f_getField returns a nonzero position and the field
                // text through pStr until it returns 0; iVar numbers the fields from 1 and also
                // names their Python variables.
                string sep = m_blockInfo.FieldSeparator;
                int ixNext = 0;
                string pStr2;

                int iVar = 0;
                int iSrc = 0;

                if (usePython)
                {
                    py_scope.SetVariable("sTIME", DateTime.Now.ToString(m_blockInfo.TimeFormat));
                    // FUNCTIONS OPERATING WITH DATA BUFFERS
                    py_scope.SetVariable("sTime", new Func<string, string>(timeNow));
                }

                if (m_bUsePython)
                { // s0 = whole entire buffer, from which fields are extracted
                    py_scope.SetVariable("s0", xData);
                }

                while ((ixNext = qsrTools.f_getField(xData, ixNext, sep, ref pStr)) != 0)
                {
                    iVar++;
                    if (usePython)
                    {   // FIRST DECLARE ALL PYTHON VARS 
                        py_scope.SetVariable("s" + iVar.ToString(), pStr);
                    }


                    iSrc = 0;
                    // One separated field can feed several slots: each slot tied to field iVar
                    // gets its own trimmed and cut copy, e.g. field text " 12345 " with stripping,
                    // offset 1 and length 2 becomes "23".
                    while ((iSrc = m_blockInfo.getFieldFromSrcId(iVar, iSrc)) != -1)
                    {
                        pStr2 = pStr;
                        if (m_blockInfo.getFieldName(iSrc) != "")
                        {
                            if (m_blockInfo.getFieldStripWS(iSrc))
                            {
                                pStr2 = pStr2.Trim();  // Strip white space
                            }
                            if (m_blockInfo.getFieldOffset(iSrc) != 0)
                            {
                                if (pStr2.Length > m_blockInfo.getFieldOffset(iSrc))
                                {
                                    if (m_blockInfo.getFieldLength(iSrc) != 0)
                                    {   // OFFSET 4 LENGTH 8
                                        if (pStr2.Length >= (m_blockInfo.getFieldOffset(iSrc) + m_blockInfo.getFieldLength(iSrc)))
                                            pStr2 = pStr2.Substring(m_blockInfo.getFieldOffset(iSrc), m_blockInfo.getFieldLength(iSrc));
                                        else
                                            pStr2 = pStr2.Substring(m_blockInfo.getFieldOffset(iSrc));
                                    }
                                    else
                                        pStr2 = pStr2.Substring(m_blockInfo.getFieldOffset(iSrc));
                                }
                            }
                            else
                            {   // NO OFFSET
                                if (m_blockInfo.getFieldLength(iSrc) != 0)
                                {   // OFFSET 0 LENGTH 8
                                    if (pStr2.Length > m_blockInfo.getFieldLength(iSrc))
                                    {
                                        pStr2 = pStr2.Substring(0, m_blockInfo.getFieldLength(iSrc));
                                    }
                                }
                            }

                            FragmentArray[iSrc] = pStr2;
                            propName = "I" + m_channelID.ToString() + "F" + (iSrc + 1).ToString("00") + " " + m_blockInfo.getFieldName(iSrc);
                            m_propertyBag.add(propName, pStr2,false);
                        }
                        iSrc++;
                    }
                }
                // NOW PROCESS PYTHON 
                if (usePython)
                {
                    // Computed slots are evaluated after every separated field is in scope, using
                    // the same rules as fixed-width mode.
                    iVar = 0;
                    iSrc = 0;
                    while ((iSrc = m_blockInfo.getFieldFromSrcId(iVar, iSrc)) != -1)
                    {
                        propVal = m_blockInfo.getFieldName(iSrc);
                        if (propVal != "")
                        {
                            py_source = py_engine.CreateScriptSourceFromString(propVal,
                                                                               SourceCodeKind.Expression);
                            try
                            {
                                pStr = (py_source.Execute(py_scope)).ToString();
                            }
                            catch (Exception e)
                            {
                                pStr = "ER " + e.Message;
                                pStr = "";
                            }

                            if (m_blockInfo.getFieldStripWS(iSrc))
                            {
                                pStr = pStr.Trim();  // Strip white space
                            }

                            //FIELD$NAME-OFFSET$LENGTH
                            if (m_blockInfo.getFieldOffset(iSrc) != 0)
                            {
                                if (pStr.Length > m_blockInfo.getFieldOffset(iSrc))
                                {
                                    if (m_blockInfo.getFieldLength(iSrc) != 0)
                                    {
                                        if (pStr.Length >= (m_blockInfo.getFieldOffset(iSrc) + m_blockInfo.getFieldLength(iSrc)))
                                            pStr = pStr.Substring(m_blockInfo.getFieldOffset(iSrc), m_blockInfo.getFieldLength(iSrc));
                                        else
                                            pStr = pStr.Substring(m_blockInfo.getFieldOffset(iSrc));
                                    }
                                    else
                                        pStr = pStr.Substring(m_blockInfo.getFieldOffset(iSrc));
                                }
                            }
                            else
                            {
                                if (m_blockInfo.getFieldLength(iSrc) != 0)
                                {
                                    if (pStr.Length > m_blockInfo.getFieldLength(iSrc))
                                        pStr = pStr.Substring(0, m_blockInfo.getFieldLength(iSrc));
                                }
                            }
                            FragmentArray[iSrc] = pStr;
                            propName = "I" + m_channelID.ToString() + "F" + (iSrc + 1).ToString("00") + " " + getNameFromPython(propVal);
                            m_propertyBag.add(propName, pStr,false);
                        }
                        iSrc++;
                    }
                }
            }
            // The event below is raised only while no termination is requested, even though the
            // bag has already been updated.
            Console.WriteLine("INPUT " + m_channelID.ToString() + " Posting Event callback :: parseSerialData(Processed {0} Bytes)",nBytes);

            // SEND ONLY DATA FROM TERMINATION SIGNAL
            if (m_bTerminateRequested==false)
                _SerialEventHandler(m_dataBlockNumber, m_propertyBag, aBuffer, nBytes, FragmentArray);

            return true;
        }

        /// <summary>
        /// Reads each of the 12 slots off the screen, with source id as row, offset as column and
        /// length as width; named slots go to the bag and fragments. Python variables here are
        /// s0..s11, zero-based, and no expressions are evaluated. The event carries a two-byte
        /// zeroed array as its block; values travel in the fragments and the bag.
        /// </summary>
        private bool parseOverlay()
        {
            if (ix_overlay == null)
                return false;

            string pStr;
            byte[] vBuffer = new byte[2];
            vBuffer[0] = 0;
            vBuffer[1] = 0;
            string propName;
            string[] FragmentArray = new string[12];

            int FragCount =0;

            pStr = "";

            propName = "";

            if (m_bUsePython)
            {
                py_scope.SetVariable("sTIME", DateTime.Now.ToString(m_blockInfo.TimeFormat));
                // FUNCTIONS OPERATING WITH DATA BUFFERS
                py_scope.SetVariable("sTime", new Func<string, string>(timeNow));
            }

            for (int i = 0; i < 12; i++)
            {
                int rLine = m_blockInfo.getFieldSrcId(i); // as row number
                int rStart = m_blockInfo.getFieldOffset(i); // as start char
                int rLen = m_blockInfo.getFieldLength(i);
                pStr = ix_overlay.fb.extract(rLine, rStart, rLen);

                if (m_blockInfo.getFieldStripWS(i))
                {
                    pStr = pStr.Trim();  // Strip white space
                }

                if (usePython)
                {   // FIRST DECLARE ALL PYTHON VARS 
                    py_scope.SetVariable("s" + i.ToString(), pStr);
                }

                // Slots without a name are read but neither stored nor counted.
                if (m_blockInfo.getFieldName(i) != "")
                {
                    FragmentArray[i] = pStr;
                    FragCount++;
                    propName = "I" + m_channelID.ToString() + "F" + (i + 1).ToString("00") + " " + m_blockInfo.getFieldName(i);
                    m_propertyBag.add(propName, pStr,false);
                }
            }

            Console.WriteLine("INPUT " + m_channelID.ToString() + " Posting Event callback : (Overlay) {0} Fragments",FragCount);
            if(m_bTerminateRequested==false)
                _SerialEventHandler(m_dataBlockNumber, m_propertyBag, vBuffer, vBuffer.Length, FragmentArray);
          
            return true;
        }

        /// <summary>
        /// Same screen read-out as parseOverlay, gated on the three nexus objects; here every
        /// slot's text enters the fragment array, while only named slots enter the bag.
        /// </summary>
        private bool parseNexusOverlay()
        {
            if (ix_nexus == null || ix_nexusFields == null || ix_nexusOverlayLayout == null)
                return false;

            string pStr;
            byte[] vBuffer = new byte[2];
            vBuffer[0] = 0;
            vBuffer[1] = 0;
            string propName;
            string[] FragmentArray = new string[12];

            pStr = "";

            propName = "";

            if (m_bUsePython)
            {
                py_scope.SetVariable("sTIME", DateTime.Now.ToString(m_blockInfo.TimeFormat));
                // FUNCTIONS OPERATING WITH DATA BUFFERS
                py_scope.SetVariable("sTime", new Func<string, string>(timeNow));
            }

            for (int i = 0; i < 12; i++)
            {
                int rLine = m_blockInfo.getFieldSrcId(i); // as row number
                int rStart = m_blockInfo.getFieldOffset(i); // as start char
                int rLen = m_blockInfo.getFieldLength(i);
                pStr = ix_overlay.fb.extract(rLine, rStart, rLen);

                if (m_blockInfo.getFieldStripWS(i))
                {
                    pStr = pStr.Trim();  // Strip white space
                }

                if (usePython)
                {   // FIRST DECLARE ALL PYTHON VARS 
                    py_scope.SetVariable("s" + i.ToString(), pStr);
                }


                FragmentArray[i] = pStr;
                if (m_blockInfo.getFieldName(i) != "")
                {
                    propName = "I" + m_channelID.ToString() + "F" + (i + 1).ToString("00") + " " + m_blockInfo.getFieldName(i);
                    m_propertyBag.add(propName, pStr,false);
                }
            }

            Console.WriteLine("INPUT " + m_channelID.ToString() + " Posting Event callback (NEXUS OVERLAY)");
            if (m_bTerminateRequested == false)
                _SerialEventHandler(m_dataBlockNumber, m_propertyBag, vBuffer, vBuffer.Length, FragmentArray);

            return true;
        }

        /// <summary>
        /// Decodes the whole buffer and tests the token as a prefix with StartsWith(string), which
        /// compares using the current culture; an empty token always matches.
        /// </summary>
        private bool matchToken(byte[] aBuffer, int nBytes, string aStartToken)
        {
            string strCheck = System.Text.Encoding.UTF8.GetString(aBuffer, 0, nBytes);
            if (aStartToken.Length == 0)
                return true;                // No StartToken Configured, take any data

            if (strCheck.StartsWith(aStartToken))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Exposed to Python as sTime, so an expression can format the current time with any format
        /// string.
        /// </summary>
        public static string timeNow(string sTimeFormat)
        {
            return (System.DateTime.Now.ToString(sTimeFormat));
        }
    }
}
