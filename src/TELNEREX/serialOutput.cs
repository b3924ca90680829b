/*
 * Collects field values pushed from up to eight inputs and builds one output string from a
 * twelve-slot stream configuration. It sends that string to an RS232 port, a UDP target, an HTTP
 * overlay client or on-screen overlay fields. Inputs call dataUpdate, which stores the input's
 * property bag, sets a bit for that input and signals a background worker started by Open. The
 * worker wakes on that signal, takes the pending bit mask under a shared mutex and runs
 * writeOutputBlock once per flagged input; that method copies changed values into the output bag,
 * expands ${...} templates and sends a block only when something changed or a send was forced.
 * Both configs must be supplied, by setPort and setBlockInfo or by the three-argument constructor,
 * before Open. A shutdown call or the terminate event ends the worker, which blanks the fields,
 * releases the transport and signals completion.
 */
namespace TELNEREX
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.IO;
    using System.IO.Ports;

    /*
     * Class to configure and manage the output serial port
     * This class is used to combine input data from multiple inputs and send a single
     * output serial string
     */
    public class serialOutput
    {
        #region variables

        /// <summary>
        /// Channel number handed back to every onBlockAvailable listener as serialChannel, so
        /// listeners can tell several outputs apart.
        /// </summary>
        private int m_channelID;
        /// <summary>
        /// Port settings read by Open to choose the transport and by writeOutputHeader for the
        /// start header. They must be set, by the constructor or setPort, before Open runs.
        /// </summary>
        private serialConfig m_serialInfo = null;
        /// <summary>
        /// Stream layout: twelve source slots with their pads, before and after text, and start and
        /// end tokens. resetPropertyBag, setBlockInfo and writeOutputBlock all dereference it, so
        /// it must be non-null before Open.
        /// </summary>
        private streamConfig m_streamInfo = null;

        /// <summary>
        /// True from a successful Open until the worker finishes its teardown. While it is set,
        /// Open returns AlreadyOpen and setOverlay refuses to swap the overlay.
        /// </summary>
        private bool m_bSerialOpen = false;
        /// <summary>
        /// Passed as the block sequence number in every onBlockAvailable event.
        /// </summary>
        private int m_dataBlockNumber = 0;
        /// <summary>
        /// Guards m_inputPropertyBags, m_DataAvailableFrom and m_DataAvailableOutputTrigger between
        /// callers of dataUpdate and the worker thread.
        /// </summary>
        private Mutex m_lock = new Mutex();

        /* Access the serial port for TCP/IP instead of RS232 */
        private bool ib_useTCPIP = true;
        /// <summary>
        /// Selects datagram sending inside the network branch; it only has meaning while
        /// ib_useTCPIP is set.
        /// </summary>
        private bool ib_useUDP = false;
        /// <summary>
        /// Set when the port name makes the on-screen overlay fields the only destination.
        /// </summary>
        private bool ib_useOVERLAY = false;
        /// <summary>
        /// Overlay whose twelve serial fields receive the per-slot text. It is supplied by
        /// setOverlay or Open(ref overlay), is required when the port name selects the overlay, and
        /// a serial output mirrors into it when it is enabled.
        /// </summary>
        private overlay m_overlay = null;

        /// <summary>
        /// Set once a TCP socket has been connected in Open.
        /// </summary>
        private bool ib_tcpKeepAlive = false;
        /// <summary>
        /// Socket created by Open for UDP or TCP targets and dropped by the worker when it exits.
        /// </summary>
        private System.Net.Sockets.Socket ix_tcpipSocket = null;
        /// <summary>
        /// Destination endpoint used by every UDP SendTo, for the header and for blocks.
        /// </summary>
        private System.Net.IPEndPoint ix_tcpTarget = null;
        /// <summary>
        /// Selects the HTTP overlay client as the destination; Open and the worker teardown both
        /// clear it.
        /// </summary>
        private bool ib_useHTTP = false;
        /// <summary>
        /// Camera number given to the HTTP overlay client on each send; Open copies it from the
        /// decoded port string.
        /// </summary>
        private int il_useHTTP_camera = 1;
        /// <summary>
        /// HTTP overlay client built in Open from the decoded address, port and camera.
        /// </summary>
        private SyriTixOverlay ix_httpSocket = null;

        /// <summary>
        /// RS232 port used when the port name matches none of the network or overlay prefixes.
        /// </summary>
        private SerialPort m_serialPort = null;
        /// <summary>
        /// Thread running _SerialWorker; a new one is created on each Open.
        /// </summary>
        private Thread m_WorkerThread = null;

        /* Store incoming data from up to 8 data blocks in their property bags. */
        private qsrPropertyBag[] m_inputPropertyBags = new qsrPropertyBag[8];
        /// <summary>
        /// Holds the current value of every configured slot, keyed by the source field name or by
        /// TEXTnn. writeOutputBlock compares input values against it to decide whether a new block
        /// must be sent.
        /// </summary>
        private qsrPropertyBag m_outputPropertyBag = new qsrPropertyBag(1024);

        /* Wait for any data to arrive on any input (Up to 8) */
        private ManualResetEvent m_DataAvailable = new ManualResetEvent(false);
        /// <summary>
        /// Bit mask of inputs with pending data: bit n stands for input n+1, so an update from
        /// input 3 sets bit 2 (value 4). The worker reads and clears it under m_lock.
        /// </summary>
        private int m_DataAvailableFrom = 0;
        /// <summary>
        /// Ors together the force flags of every update since the worker last woke, so one forced
        /// update makes every input scanned in that batch send.
        /// </summary>
        private bool m_DataAvailableOutputTrigger = false;

        /* Wait until the worker thread tells us that it is time to say goodbye */
        private ManualResetEvent m_Terminate = new ManualResetEvent(false);
        /// <summary>
        /// The worker sets this as its very last step, after it has released the transport;
        /// shutdown and the destructor wait on it.
        /// </summary>
        private ManualResetEvent m_TerminateD = new System.Threading.ManualResetEvent(false);
        /// <summary>
        /// True while a worker is meant to be running; shutdown returns at once when it is false.
        /// </summary>
        private bool m_bWorkerActive = false;
        /// <summary>
        /// Set by the worker when it sees m_Terminate. It ends the worker loop, suppresses
        /// onBlockAvailable events and makes the overlay destination receive blank text.
        /// </summary>
        private bool m_bTerminateRequested = false;
        #endregion

        #region events

        // Delegate used to handle block available events.

        public delegate void BlockAvailableEvent(
            int serialChannel,
            qsrPropertyBag DataProperties,
            String DataBlock,
            int blockLength,
            int blockSequenceNumber,
            string[] fieldFragments);

       
        // Declare the event.
        public event BlockAvailableEvent onBlockAvailable;

        /// <summary>
        /// Reports whether a transport was opened and its worker has not yet finished its teardown.
        /// </summary>
        public bool isOpen
        {
            get { return this.m_bSerialOpen; }
        }

        public bool isLogging
        {
            // Reflects the stream config's logging switch.
            get
            {
                // Without a stream config, logging counts as disabled.
                if (m_streamInfo != null)
                    return m_streamInfo.StreamLogEnabled;
                else
                    return false;
            }
        }

        /// <summary>
        /// Returns the live output bag the worker writes into, not a snapshot, so its values can
        /// change while the caller holds it.
        /// </summary>
        public qsrPropertyBag getPropertyBag()
        {
            return this.m_outputPropertyBag;
        }

        public void resetOnBlockAvailable()
        {
            // Detaches every subscribed handler at once.
            onBlockAvailable = null;
        }

        //
        //  Clear the outputBag and create entries based on the values given in m_StreamInfo
        //
        private void resetPropertyBag()
        {
            string sValue;
            int i;
            m_outputPropertyBag.clear();
            for (i = 0; i < 12; ++i)
            {
                sValue = m_streamInfo.getSrcField(i);
                // Slots configured as "None" get no entry, and every later scan skips them too.
                if (sValue == "None")
                    continue;
                if (sValue.Length > 4 && sValue.Substring(0, 1) == "I" && sValue.Substring(2, 1) == "F")
                {
                    m_outputPropertyBag.add(sValue, "", false);
                }
                else
                {
                    m_outputPropertyBag.add("TEXT" + (i + 1).ToString("00"), "", false);
                }
            }
        }
        // 
        // Constructor and destructors

        public serialOutput(int serialId)
        {
            // Leaves both configs null, so setPort and setBlockInfo must be called before Open;
            // the output bag stays empty until then.
            m_channelID = serialId;
            m_serialPort = new SerialPort();
            m_bTerminateRequested = false;
            m_bWorkerActive = false;
            m_WorkerThread = null;
            m_bSerialOpen = false;
            // All eight input slots start empty, so parseMultipleInputs reports NOT AVAILABLE for
            // any input that has not yet called dataUpdate.
            m_inputPropertyBags[0] = null;
            m_inputPropertyBags[1] = null;
            m_inputPropertyBags[2] = null;
            m_inputPropertyBags[3] = null;
            m_inputPropertyBags[4] = null;
            m_inputPropertyBags[5] = null;
            m_inputPropertyBags[6] = null;
            m_inputPropertyBags[7] = null;
            m_overlay = null;
        }

        // 
        // Constructor and destructors
        public serialOutput(int serialId, serialConfig aSerialConfig, streamConfig aDataStreamConfig)
        {
            m_channelID = serialId;
            m_serialPort = new SerialPort();
            m_serialInfo = aSerialConfig;
            m_streamInfo = aDataStreamConfig;

            m_bTerminateRequested = false;
            m_bWorkerActive = false;
            m_WorkerThread = null;
            m_bSerialOpen = false;
            m_inputPropertyBags[0] = null;
            m_inputPropertyBags[1] = null;
            m_inputPropertyBags[2] = null;
            m_inputPropertyBags[3] = null;
            m_inputPropertyBags[4] = null;
            m_inputPropertyBags[5] = null;
            m_inputPropertyBags[6] = null;
            m_inputPropertyBags[7] = null;
            m_overlay = null;

            // Builds the output bag keys now, so getPropertyBag shows the configured fields even
            // before Open.
            resetPropertyBag();
        }

        // 
        // Class destructor. 

        ~serialOutput()
        {
            int iEvent;

            // Only an open output can still have a worker. If a terminate is already under way,
            // this waits in one-second slices until the worker sets m_TerminateD. Otherwise it
            // asks shutdown to stop the worker and wait for it.
            if (this.m_bSerialOpen)
            {
                if (this.m_bTerminateRequested)
                {
                    // Worker is terminating. Wait for TerminateD signal.
                    System.Threading.WaitHandle[] eventList = new WaitHandle[] { this.m_TerminateD };
                    while (this.m_bWorkerActive)
                    {
                        iEvent = System.Threading.WaitHandle.WaitAny(eventList, TimeSpan.FromSeconds(1), false);
                        if (iEvent == WaitHandle.WaitTimeout)
                        {
                            continue;
                        }
                        switch (iEvent)
                        {
                            case 0:
                                this.m_bWorkerActive = false;
                                break;
                        }
                    }
                    // OK, now the Worker is finished - nothing more to do here.
                }
                else
                {
                    // Terminate now.
                    if (this.m_bWorkerActive)
                        shutdown(true);
                }
            }
        }

        // Shutdown stream on forced termination
        // Return True if Shutdown successful

        public bool shutdown(bool bWait)
        {
            // There is nothing to stop when no worker runs; this also covers a second call after
            // the worker has finished.
            if (!this.m_bWorkerActive)
                return true;
            // Signals the worker once. The worker sees it on its next WaitAny, where it takes
            // priority over pending data because it is the first handle.
            if (!this.m_bTerminateRequested)
            {
                this.m_Terminate.Set();
            }
            // With bWait set, the call blocks until the worker sets m_TerminateD. A five-second
            // wait without that signal marks the worker inactive anyway, and the call still
            // returns true.
            if (bWait)
            {
                int iEvent;
                // Wait for TerminateD signal, or time out after 5 seconds.
                System.Threading.WaitHandle[] eventList = new WaitHandle[] { this.m_TerminateD };
                while (this.m_bWorkerActive)
                {
                    iEvent = System.Threading.WaitHandle.WaitAny(eventList, TimeSpan.FromSeconds(5), false);
                    if (iEvent == WaitHandle.WaitTimeout)
                    {
                        this.m_bWorkerActive = false;
                        break;
                    }
                    switch (iEvent)
                    {
                        case 0:
                            this.m_bWorkerActive = false;
                            break;
                    }
                }
                return true;
            }
            // Without waiting, the result is normally false, because the worker is still running
            // right after the signal; callers can check isOpen later.
            return !this.m_bWorkerActive;
        }

        public void setPort(serialConfig aConfig)
        {
            m_serialInfo = aConfig;
        }

        public void setBlockInfo(streamConfig aConfig)
        {
            string sValue;
            string sTwicked;
            int i;
            // Replaces the stream layout and rebuilds the output bag with the same key scheme as
            // resetPropertyBag: direct fields by their own name, other sources as TEXTnn.
            m_streamInfo = aConfig;

            /* 
             * Initialise the output block from current output values
             */
            m_outputPropertyBag.clear();
            for (i = 0; i < 12; ++i)
            {
                sValue = m_streamInfo.getSrcField(i);
                    if (sValue == "None")
                        continue;
                if (sValue.Length > 4 && sValue.Substring(0, 1) == "I" && sValue.Substring(2, 1) == "F")
                {
                    sTwicked = m_outputPropertyBag.query(sValue, "", false);
                    m_outputPropertyBag.add(sValue, sTwicked, false);
                }
                else
                {
                    m_outputPropertyBag.add("TEXT" + (i + 1).ToString("00"), "", false);
                }
            }
        }

        public serialResult setOverlay(ref overlay aOverlay)
        {
            // The overlay can only be swapped while the output is closed, because the worker reads
            // m_overlay on every block.
            if (this.m_bSerialOpen) return serialResult.AlreadyOpen;
            this.m_overlay = aOverlay ;
            return serialResult.Success;
        }

        private static bool decodeIPAddress(String aTargetUrl, ref String aTargetIP, ref int aTargetPort, ref int aTargetCamera)
        {
            int iStart;
            /*
             * Find the output address
             * Accept ":\\"
             * Accept "://"
             */
            if ((iStart = aTargetUrl.IndexOf(":\\\\", 0)) == -1)
            {
                if ((iStart = aTargetUrl.IndexOf("://", 0)) == -1)
                {
                    return false;
                }
            }
            // With no colon after the separator, the rest of the string is the host, and the
            // caller's port and camera defaults stay as they are.
            if (aTargetUrl.IndexOf(':', iStart + 3) == -1)
            {
                aTargetIP = aTargetUrl.Substring(iStart + 3);
            }
            else
            {
                // Everything after the colon that follows the host: the port, optionally followed
                // by a comma and the camera.
                String sPort = aTargetUrl.Substring(aTargetUrl.IndexOf(':', iStart + 3) + 1);
                // Position of the comma that divides port from camera; -1 when no camera is given.
                int iColon = sPort.IndexOf(",");
                aTargetIP = aTargetUrl.Substring(iStart + 3, aTargetUrl.IndexOf(':', iStart + 3) - (iStart + 3));
                if (iColon == -1)
                {
                    try
                    {
                        // A non-numeric port leaves the caller's default in place.
                        aTargetPort = Convert.ToInt32(sPort);
                    }
                    catch { }
                }
                else
                {
                    String sCamera = sPort.Substring(iColon + 1);
                    try
                    {
                        aTargetPort = Convert.ToInt32(sPort.Substring(0, iColon));
                    }
                    catch { }
                    try
                    {
                        aTargetCamera = Convert.ToInt32(sCamera);
                    }
                    catch { }
                }
            }
            return true;
        }

        // 
        // Open the Serial Port
        public serialResult Open(ref overlay a_overlay)
        {
            // Stores the overlay first, so the OVERLAY: branch and the serial mirror in
            // writeOutputBlock can use it.
            this.m_overlay = a_overlay;
            return Open();
        }

        public serialResult Open()
        {

            if (this.m_bSerialOpen)
                return serialResult.AlreadyOpen;

            // Clears both events and the flags left over from a previous run, so a reopened output
            // starts with a fresh worker handshake.
            this.m_Terminate.Reset();
            this.m_TerminateD.Reset();
            this.m_bTerminateRequested = false;
            this.m_bWorkerActive = false;
            /*
             * Reset all output devices
             */
            this.ib_useHTTP = false;
            // Every transport flag is cleared first. Exactly one branch below sets its own flag
            // and the serial branch sets none; writeOutputBlock, writeOutputHeader and the worker
            // teardown test the flags in this same order.
            this.ib_useTCPIP = false;
            this.ib_useUDP = false;
            this.ib_useOVERLAY = false;
            // Needs m_streamInfo. It rebuilds the output bag so that the worker's first forced
            // block starts from empty fields.
            this.resetPropertyBag();
            /*
                * Open the serial port
                * and start the worker thread.
                */
            if (m_serialInfo.serialPort.Contains("TCP") || m_serialInfo.serialPort.Contains("UDP"))
            {
                /* Decode TCP stream */
                /* We choose to accept a number of target types */

                /*
                 * Find the output address
                 * Accept ":\\"
                 * Accept "://"
                 * Otherwise default
                 */
                String sIP = "";
                // Defaults used when the port string omits them: port 2000 and camera 0. The
                // branches are tested in order, so a name containing TCP or UDP is treated as a
                // network target even if it also contains another prefix.
                int iPort = 2000;
                int iCamera = 0;
                // A name containing TCP or UDP but no :// or :\\ separator fails to open.
                if (!decodeIPAddress(m_serialInfo.serialPort, ref sIP, ref iPort, ref iCamera))
                {
                    return serialResult.PortUnavailable;
                }
                try
                {
                    // IPAddress.Parse accepts only a literal address, not a host name. A parse
                    // failure lands in the catch below and reports PortUnavailable.
                    ix_tcpTarget = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(sIP), iPort);
                    // UDP takes precedence when the name contains both UDP and TCP.
                    if (m_serialInfo.serialPort.Contains("UDP"))
                    {
                        ib_useUDP = true;
                        ix_tcpipSocket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, ProtocolType.Udp);
                    }
                    else
                    {
                        ib_useUDP = false;
                        ix_tcpipSocket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, ProtocolType.Tcp);
                    }
                }
                catch
                {
                    ix_tcpipSocket = null;
                    ix_tcpTarget = null;
                    return serialResult.PortUnavailable;
                }

                // A TCP socket is connected here only when RTS flow control is configured.
                if ((m_serialInfo.sFlowControl == System.IO.Ports.Handshake.RequestToSend) && (m_serialInfo.serialPort.Contains("TCP")))
                {
                    try
                    {
                        ix_tcpipSocket.Connect(ix_tcpTarget);
                        // Records that the TCP socket is connected.
                        ib_tcpKeepAlive = true;
                    }
                    catch
                    {
                        ix_tcpipSocket = null;
                        ix_tcpTarget = null;
                        ib_useUDP = false;
                        return serialResult.PortUnavailable;
                    }
                }
                // Set for UDP and TCP alike; ib_useUDP tells them apart when sending.
                ib_useTCPIP = true;
                this.m_bSerialOpen = true;
            }
            else if (m_serialInfo.serialPort.Contains("SyriTix:"))
            {
                /*
                 * Find the output address
                 * Accept ":\\"
                 * Accept "://"
                 * Otherwise default
                 */
                String sIP = "203.0.113.10";
                // Defaults for the HTTP overlay: port 80 and camera 1, replaced by any values the
                // port string carries.
                int iPort = 80;
                int iCamera = 1;
                if (!decodeIPAddress(m_serialInfo.serialPort, ref sIP, ref iPort, ref iCamera))
                {
                    return serialResult.PortUnavailable;
                }
                try
                {
                    // The port is passed to the client as text.
                    ix_httpSocket = new SyriTixOverlay(sIP, iPort.ToString(), iCamera);
                }
                catch
                {
                    ix_httpSocket = null;
                    ib_useHTTP = false;
                    return serialResult.PortUnavailable;
                }
                ib_useHTTP = true;
                il_useHTTP_camera = iCamera;
                this.m_bSerialOpen = true;
            }
            /*
                 * Attach to the on-screen text overlays
                 * 
                 */
            else if (m_serialInfo.serialPort.Contains("OVERLAY:"))
            {
                // The overlay must have been supplied by setOverlay or Open(ref overlay)
                // beforehand.
                if (m_overlay == null)
                {
                    return serialResult.PortUnavailable;
                }
                ib_useOVERLAY = true;
                // No device is opened; writeOutputBlock writes straight into the overlay fields.
                this.m_bSerialOpen = true;
            }
            else
            {
                ib_useTCPIP = false;
                // Any other name is taken as a local serial port name and configured from the
                // serial settings, with the RTS and DTR lines held off.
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
                    // The timeouts are set after opening. A write blocked longer than one second
                    // throws, and writeOutputBlock handles that by discarding the output buffer.
                    m_serialPort.ReadTimeout = 1000; // 1 second
                    m_serialPort.WriteTimeout = 1000; // 1 second
                }
                catch
                {
                    return serialResult.PortUnavailable;
                }
                this.m_bSerialOpen = true;
            }

            // All OK - Create the Worker Thread and finish.
            m_WorkerThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(_SerialWorker));
            // The worker thread runs in the multithreaded apartment.
            this.m_WorkerThread.SetApartmentState(System.Threading.ApartmentState.MTA);
            // Marked active before Start, so a shutdown issued right after Open sees a running
            // worker.
            this.m_bWorkerActive = true;
            this.m_bTerminateRequested = false;
            try
            {
                m_WorkerThread.Start(null);
                return serialResult.Success;
            }
            catch
            {
                // If the thread cannot start, the network socket or the serial port is released
                // and the output reports WorkerFailed.
                if (ib_useTCPIP)
                {
                    ix_tcpipSocket = null;
                    ix_tcpTarget = null;
                    ib_useTCPIP = false;
                }
                else
                {
                    this.m_serialPort.Close();
                }
                this.m_bSerialOpen = false;
                return serialResult.WorkerFailed;
            }
        }

        /*
         * DataUpdate()
         * Called by an input to update the serial output
         * with its current property bag
         * 
         */

        public bool dataUpdate(int aInputNumber, ref qsrPropertyBag aProperties, bool aForceTrigger)
        {

            // Input numbers are 1-based and limited to 1..8; anything else is rejected without
            // touching any state.
            if (aInputNumber <= 0 || aInputNumber >= 9)
                return false;
            int iInputNumber = aInputNumber - 1;
            m_lock.WaitOne();
            // Each caller's input is marked, so inputs that update before the worker wakes are
            // all scanned.
            this.m_inputPropertyBags[iInputNumber] = aProperties;
            this.m_DataAvailableFrom |= 1 << iInputNumber;
            this.m_DataAvailableOutputTrigger |= aForceTrigger;
            // The event is set inside the lock, and the worker resets it inside the same lock. An
            // update therefore cannot slip between the worker reading the mask and clearing the
            // event.
            this.m_DataAvailable.Set();
            this.m_lock.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Results of Open and setOverlay: Success is 1, and the failure cases are zero or
        /// negative.
        /// </summary>
        public enum serialResult
        {
            Success = 1,
            PortUnavailable = 0,
            AlreadyOpen = -1,
            WorkerFailed = -2
        };

        void _SerialEventHandler(
            int blockSequenceNumber, qsrPropertyBag propertyBag, string dataBlock, int nChars, string[] fieldFragments)
        {
            /* dataBlock event sent to listeners */
            if (onBlockAvailable != null)
            {
                // Listeners are skipped once a terminate is in progress, so the blanking block
                // sent at shutdown reaches the transport but not the listeners.
                if (!this.m_bTerminateRequested)
                    onBlockAvailable(this.m_channelID, propertyBag, dataBlock, nChars, blockSequenceNumber, fieldFragments);
                return;
            }
            return;
        }

        /// <summary>
        /// Runs on its own thread for the life of one Open. It first sends the configured header
        /// and one forced block built from the current bag. It then loops on the terminate and data
        /// events with a one-second timeout, and on exit releases the transport and sets
        /// m_TerminateD.
        /// </summary>
        void _SerialWorker(object obj)
        {
            int aEvent;
            System.Threading.WaitHandle[] waitEvents;
            int dataFrom = 0;
            bool dataTrigger = false;
            byte[] in_byte4Array = new byte[4096];
            this.m_bWorkerActive = true;
            this.m_bTerminateRequested = false;

            waitEvents = new System.Threading.WaitHandle[] {
                this.m_Terminate, this.m_DataAvailable };

            this.m_bWorkerActive = true;
            this.writeOutputHeader();
            // Index -1 means no input is scanned, and true forces a send, so the destination
            // starts out showing the current, initially empty, fields.
            this.writeOutputBlock(-1, true);

            while (this.m_bWorkerActive && !this.m_bTerminateRequested)
            {
                // WaitAny reports the lowest signalled index, so a pending terminate (index 0) is
                // handled before pending data.
                aEvent = System.Threading.WaitHandle.WaitAny(
                    waitEvents, TimeSpan.FromSeconds(1), false);

                /* Periodic Data Update Timeout */
                if (aEvent == WaitHandle.WaitTimeout) continue;

                switch (aEvent)
                {

                    /*
                     * All done - prepare to terminate!
                     * Immediately clear and send the output fields.
                     */
                    case 0:
                        // Setting the flag first ends the loop and makes the overlay destination
                        // receive blank text. Every output field is then cleared, and one more
                        // block is forced so the destination shows empty fields.
                        this.m_bTerminateRequested = true;
                        this.m_outputPropertyBag.updateAll("");
                        this.writeOutputBlock(-1,true);
                        System.Console.WriteLine("_SerialWorker Terminate Requested");
                        break;
                    /*
                     * Data Available event is signalled when new data is pushed to the Serial channel
                     */
                    case 1:
                        this.m_lock.WaitOne();

                        // The mask and the trigger are copied and cleared under the lock, so
                        // updates that arrive during the scan start a new batch.
                        dataFrom = this.m_DataAvailableFrom;
                        dataTrigger = m_DataAvailableOutputTrigger;
                        this.m_DataAvailableFrom = 0;
                        this.m_DataAvailableOutputTrigger = false;
                        // Reset here rather than at the top of the loop, so any update made after
                        // the lock is released sets the event again and triggers another pass.
                        m_DataAvailable.Reset();
                        System.Console.WriteLine("RX data from INPUT mask " + dataFrom.ToString());
                        this.m_lock.ReleaseMutex();
                        // Each flagged input is scanned in order 0..7 and may send its own block,
                        // with the batch's force flag applied to each one. For example, mask 5
                        // scans inputs 0 and 2.
                        for (int i = 0; i < 8; i++)
                            if ((dataFrom & (1 << i)) != 0) writeOutputBlock(i, dataTrigger);
                        break;
                }
            }

            // Teardown follows the same transport order as sending: network, then HTTP, then
            // overlay, else the serial port.
            if (ib_useTCPIP)
            {
                ib_useTCPIP = false;
                ib_tcpKeepAlive = false;
                ib_useUDP = false;
                ix_tcpTarget = null;
                ix_tcpipSocket = null;
            }
            else if (ib_useHTTP)
            {
                ix_httpSocket = null;
                ib_useHTTP = false;
            }
            else if (ib_useOVERLAY)
            {
                m_overlay = null;
                ib_useOVERLAY = false;
            }
            else
            {
                this.m_serialPort.Close();
            }
            // The flags are cleared before m_TerminateD is set, so anyone woken by it sees a
            // closed, idle output.
            this.m_bSerialOpen = false;
            this.m_bWorkerActive = false;
            this.m_bTerminateRequested = false;
            this.m_TerminateD.Set();
        }

        // Detemplate the incoming serial string
        // Options are ${field:format}

        String parseMultipleInputs(String sTemplate)
        {
            // Copies sTemplate into the result, replacing each ${field} or ${field:format} with
            // the field's value from the input bag whose number is the field's second character,
            // so ${I2F05} reads input slot 1. For example, "T=${I1F02:C4}!" with I1F02 holding
            // "123456" gives "T=1234!". An unclosed ${ is copied literally.
            String sResult = "";
            String sProcess = sTemplate;
            int iStart = 0;
            int iStop;
            int iTerm;
            int iIndex;
            int iLength = 0;

            while (sProcess.Length > 0)
            {
                iStop = sProcess.IndexOf("${");
                if (iStop < 0)
                {
                    sResult += sProcess;
                    return sResult;
                }
                if (iStop > 0)
                {
                    // Literal text before the token is copied unchanged.
                    sResult += sProcess.Substring(0, iStop);
                }
                // The first } after ${ closes the token.
                iTerm = sProcess.IndexOf("}", iStop);
                if (iTerm < 0)
                {   // no closing brace: the rest is plain text
                    sResult += sProcess.Substring(iStop);
                    return sResult;
                }
                // The text between ${ and }; a colon in it separates the field name from the
                // format.
                String sVariable = sProcess.Substring(iStop + 2, iTerm - iStop - 2);
                int iSeparator = sVariable.IndexOf(":");
                String sField;
                String iFormat;
                if (iSeparator < 0)
                {
                    sField = sVariable;
                    iFormat = "";
                }
                else
                {
                    sField = sVariable.Substring(0, iSeparator);
                    iFormat = sVariable.Substring(iSeparator + 1);
                }
                String sValue;
                try
                {
                    // The second character picks the input slot. A non-digit throws, and '0' gives
                    // index -1, which the array access rejects; both cases are caught and yield
                    // NOT AVAILABLE, as does an input that has never sent data.
                    iIndex = Convert.ToInt32(sField.Substring(1, 1)) - 1;
                    if (m_inputPropertyBags[iIndex] != null)
                    {
                        sValue = m_inputPropertyBags[iIndex].query(sField, "", true);
                    }
                    else
                    {
                        sValue = "NOT AVAILABLE";
                    }
                }
                catch
                {
                    sValue = "NOT AVAILABLE";
                }
                // Formats apply only to non-empty values. They start with C (fixed-size character
                // chunks) or S (chunks broken at separators); any other leading letter leaves the
                // value unchanged.
                if (iFormat != "" && sValue != "")
                {
                    String iLimit;
                    String iLengthS;
                    bool isSkip;
                    if (iFormat[0] == 'C')
                    {
                        iStart = 0;
                        // A plain Cn reads n from position 1 up to the last digit and cuts the
                        // value to at most n characters.
                        if ((iIndex = iFormat.IndexOf("F")) < 0)
                        {
                            iStart = 0;
                            iIndex = iFormat.LastIndexOfAny("0123456789".ToCharArray());
                            if (iIndex > 0)
                            {
                                try
                                {
                                    iLength = Convert.ToInt32(iFormat.Substring(1, iIndex));
                                }
                                catch { }
                                if (sValue.Length > iLength)
                                    sValue = sValue.Substring(0, iLength);
                            }
                        }
                        else
                        {
                            // CnFk selects 1-based chunk k of length n. For example, C10F2 on a
                            // 25-character value gives characters 11 to 20, and C10F2+ gives
                            // everything from character 11. A value of 10 characters or fewer
                            // gives empty text.
                            iIndex = iFormat.IndexOf("F");
                            iLimit = iFormat.Substring(iIndex + 1);
                            iLengthS = iFormat.Substring(1, iIndex - 1);
                            isSkip = false;

                            // First, strip off any trailing characters...

                            iIndex = iLengthS.LastIndexOfAny("0123456789".ToCharArray()) + 1;
                            if (iIndex != iLengthS.Length)
                                iLengthS = iLengthS.Substring(0, iIndex);

                            // ...then find field start.

                            if (iLimit.EndsWith("+"))
                            {
                                // A trailing + keeps everything from the chunk's start instead of
                                // a single chunk.
                                iLimit = iLimit.Substring(0, iLimit.Length - 1);
                                isSkip = true;
                            }
                            // An empty chunk number means the first chunk.
                            if (iLimit == "")
                                iLimit = "1";
                            try
                            {
                                iLength = Convert.ToInt32(iLengthS);
                            }
                            catch
                            { }
                            try
                            {
                                iStart = Convert.ToInt32(iLimit) - 1;
                            }
                            catch
                            { }
                            // Chunk numbers below 1 are treated as the first chunk.
                            if (iStart < 0)
                                iStart = 0;
                            // When the value is too short to reach the requested chunk, the field
                            // becomes empty.
                            if (sValue.Length > iLength * iStart)
                            {
                                if (iStart == 0)
                                {
                                    if (sValue.Length > iLength)
                                        sValue = sValue.Substring(0, iLength);
                                }
                                else
                                {
                                    if (isSkip)
                                        sValue = sValue.Substring(iLength * iStart);
                                    else
                                    {
                                        if (sValue.Length > iLength * (iStart + 1))
                                            sValue = sValue.Substring(iLength * iStart, iLength);
                                        else
                                            sValue = sValue.Substring(iLength * iStart);
                                    }
                                }
                            }
                            else
                            {
                                sValue = "";
                            }
                        }
                    }
                    else if (iFormat[0] == 'S')
                    {
                        // S formats cut at separators, space and tab by default, so that words are
                        // not split where this can be avoided.
                        iStart = 0;
                        String sSeparator = " \t";
                        int iIdx;
                        int lastTrim;
                        if (iFormat.IndexOf("[") < 0) // THIS IS FOR [xxx] DEFINED DELIMITERS
                        {
                            if ((iIndex = iFormat.IndexOf("F")) < 0)
                            {
                                // A plain Sn keeps at most n characters, backing up to the last
                                // separator when the cut would fall inside a word. For example, S8
                                // on "HELLO WORLD AGAIN": character 8 is R, so the first 8
                                // characters "HELLO WO" are cut back to "HELLO".
                                iLengthS = iFormat.Substring(1);
                                if (iLengthS != "")
                                {
                                    try
                                    {
                                        iLength = Convert.ToInt32(iLengthS);
                                    }
                                    catch
                                    { }
                                    iStart = 0;
                                    if (sValue.Length > iLength)
                                    {
                                        // Extended to allow a field to be truncated at character
                                        // IF IT IS NOT AT start OF field

                                        if (sValue.Substring(iLength, 1).IndexOfAny(sSeparator.ToCharArray()) == 0)
                                        {
                                            sValue = sValue.Substring(0, iLength);
                                        }
                                        else
                                        {
                                            sValue = sValue.Substring(0, iLength);
                                            iIdx = sValue.LastIndexOfAny(sSeparator.ToCharArray());
                                            // A separator at index 0 is not used as a cut point,
                                            // so a value with no earlier break is cut at exactly
                                            // n, even mid-word.
                                            if (iIdx > 0)
                                                sValue = sValue.Substring(0, iIdx);
                                        }
                                    }
                                }
                            }
                            else // Only S without C here
                            {
                                // SnFk skips k-1 word-aligned chunks of up to n characters, then
                                // cuts the remainder the same way. For example, S8F2 on "HELLO
                                // WORLD AGAIN": the first chunk ends after "HELLO ", which leaves
                                // "WORLD AGAIN", and that is then cut to "WORLD".
                                iIndex = iFormat.IndexOf("F");
                                iLengthS = iFormat.Substring(1, iIndex - 1);
                                iLimit = iFormat.Substring(iIndex + 1);
                                isSkip = false;
                                if (iLimit.EndsWith("+"))
                                {
                                    iLimit = iLimit.Substring(0, iLimit.Length - 1);
                                    isSkip = true;
                                }
                                if (iLimit == "")
                                    iLimit = "1";
                                try
                                {
                                    iLength = Convert.ToInt32(iLengthS);
                                }
                                catch
                                { }

                                try
                                {
                                    iStart = Convert.ToInt32(iLimit) - 1;
                                }
                                catch
                                { }
                                if (iStart < 0)
                                    iStart = 0;

                                // Each pass removes one chunk. The cut falls after the separator
                                // that follows position n, after the last separator before it, or
                                // at exactly n characters when the chunk holds no separator.
                                while (iStart > 0)
                                {
                                    iStart--;
                                    // When the value fits in one fragment, there is no later
                                    // fragment, so the field empties.
                                    if (sValue.Length <= iLength)
                                    {
                                        sValue = "";
                                        iStart = 0;
                                    }
                                    else
                                    {
                                        if (sValue.Substring(iLength, 1).IndexOfAny(sSeparator.ToCharArray()) != -1)
                                        {
                                            // THE CHARACTER AFTER THE TRUNCATION IS A SEPARATOR
                                            sValue = sValue.Substring(iLength + 1);
                                        }
                                        else
                                        {
                                            // THE CHARACTER AFTER THE TRUNCATI0N IS NOT A SEPARATOR
                                            // TRUNCATE THE FIELD TO THE NEXT INDEX  
                                            lastTrim = sValue.Substring(0, iLength).LastIndexOfAny(sSeparator.ToCharArray());
                                            if (lastTrim < 0)
                                            {
                                                sValue = sValue.Substring(iLength);
                                            }
                                            else
                                            {
                                                sValue = sValue.Substring(lastTrim + 1);
                                            }
                                        }
                                    }
                                }
                                // With + the rest after the skipped chunks is kept whole;
                                // otherwise it is cut to one chunk, ending at the last separator
                                // inside it.
                                if (sValue.Length > iLength && !isSkip)
                                {
                                    if (sValue.Substring(iLength, 1).IndexOfAny(sSeparator.ToCharArray()) != -1)
                                        sValue = sValue.Substring(0, iLength);
                                    else
                                    {
                                        lastTrim = sValue.Substring(0, iLength).LastIndexOfAny(sSeparator.ToCharArray());
                                        if (lastTrim < 0)
                                            sValue = sValue.Substring(0, iLength);
                                        else
                                            sValue = sValue.Substring(0, lastTrim);
                                    }
                                }
                            }
                        }
                        /*
                         * Field with start and end-stops
                         * handle the exception without length specifier
                         */
                        else
                        {
                            // In the S[...] form, the characters inside the brackets replace space
                            // and tab as separators; for example, S8[/]F2 splits on '/' only. The
                            // length n is read up to its last digit.
                            int iOpen = iFormat.IndexOf("[");
                            iLengthS = iFormat.Substring(1, iOpen - 1);
                            String iClose = iFormat.Substring(iOpen);
                            // Without a length before the bracket, the value is left unchanged.
                            if (iLengthS != "")
                            {
                                int leng = iLengthS.LastIndexOfAny("0123456789".ToCharArray());
                                if (leng < iLengthS.Length)
                                {
                                    iLengthS = iLengthS.Substring(0, leng + 1);
                                }
                                try
                                {
                                    iLength = Convert.ToInt32(iLengthS);
                                }
                                catch
                                { }

                                iIndex = iClose.IndexOf("]");
                                // Without a closing ], the default separators stay in force.
                                if (iIndex >= 0)
                                {
                                    sSeparator = iClose.Substring(1, iIndex - 1);
                                }
                                isSkip = false;
                                iStart = 0;
                                iIndex = iFormat.IndexOf("F");
                                // The chunk number after F is optional here; without F the first
                                // chunk is taken.
                                if (iIndex != -1)
                                {
                                    iLimit = iFormat.Substring(iIndex + 1);
                                    if (iLimit.EndsWith("+"))
                                    {
                                        iLimit = iLimit.Substring(0, iLimit.Length - 1);
                                        isSkip = true;
                                    }
                                    if (iLimit == "")
                                        iLimit = "1";
                                    try
                                    {
                                        iStart = Convert.ToInt32(iLimit) - 1;
                                    }
                                    catch
                                    { }
                                    if (iStart < 0)
                                        iStart = 0;
                                }

                                /*
                                 * Here is where fields with variable length are truncated
                                 * based on length of source fragment..
                                 */
                                while (iStart > 0)
                                {
                                    iStart--;
                                    if (sValue.Length > iLength)
                                    {
                                        if (sValue.Substring(iLength, 1).IndexOfAny(sSeparator.ToCharArray()) != -1)
                                        {
                                            sValue = sValue.Substring(iLength + 1);
                                        }
                                        else
                                        {
                                            lastTrim = sValue.Substring(0, iLength).LastIndexOfAny(sSeparator.ToCharArray());
                                            if (lastTrim < 0)
                                            {
                                                sValue = sValue.Substring(iLength);
                                            }
                                            else
                                            {
                                                sValue = sValue.Substring(lastTrim + 1);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Running out of text empties the field: the remainder
                                        // fits in the fragment being skipped.
                                        sValue = "";
                                        iStart = 0;
                                    }
                                }

                                /* OK now at the field start - truncate the field */
                                if (sValue.Length > iLength && !isSkip)
                                {
                                    if (sValue.Substring(iLength, 1).IndexOfAny(sSeparator.ToCharArray()) != -1)
                                        sValue = sValue.Substring(0, iLength);
                                    else
                                    {
                                        lastTrim = sValue.Substring(0, iLength).LastIndexOfAny(sSeparator.ToCharArray());
                                        if (lastTrim < 0)
                                            sValue = sValue.Substring(0, iLength);
                                        else
                                            sValue = sValue.Substring(0, lastTrim);
                                    }
                                }
                            }
                        }
                    }
                }
                // The value, or NOT AVAILABLE, replaces the whole ${...} token, and scanning
                // resumes after the closing brace.
                sResult += sValue;
                // When the brace is the last character, nothing remains and the loop ends.
                if (iTerm + 1 < sProcess.Length)
                    sProcess = sProcess.Substring(iTerm + 1);
                else
                    sProcess = "";
            }
            return sResult;
        }

        /* 
         * writeOutputBlock()
         * Accumulate and send the serial data
         */
        bool writeOutputBlock(int a_dataFrom, bool forceTrigger)
        {
            // Starts from the caller's force flag; any field found changed below also sets it, and
            // only then is a block built and sent.
            bool isSerialTrigger = forceTrigger;
            // Prefix that marks the fields belonging to the scanned input: index 1 gives "I2".
            // With -1 the scan below is skipped entirely.
            String sInput = "I" + (a_dataFrom + 1).ToString();
            String sValue;
            String sOldValue;
            String sNewValue;
            String serialOutput;

            // One piece of text per configured slot, passed to overlays and listeners; "None"
            // slots stay empty.
            String[] overlayFields = new String[12];
            int zi;

            /* We accept no data from InputProcessor if dataFrom <0 */
            if (a_dataFrom >= 0)
            {
                System.Console.WriteLine("Scanning INPUT " + a_dataFrom.ToString());

                /*
                 * Take any field from the input that is specified 
                 * in the output...
                 */
                zi = 0;
                // Scans all twelve configured slots for fields that this input feeds.
                while (zi < 12)
                {
                    sValue = m_streamInfo.getSrcField(zi);
                    System.Console.WriteLine("SCAN " + sInput + " in FIELD[" + zi.ToString() + "] " + sValue);
                    if (sValue == "None")
                    {
                        zi++;
                        continue;
                    }
                    else if (sValue.Length > 4 && sValue.Substring(0, 1) == "I" && sValue.Substring(2, 1) == "F")
                    {
                        // Direct fields are taken only from the input named in their first two
                        // characters.
                        if (sValue.Substring(0,2) != sInput)
                        {
                            zi++;
                            continue;
                        }
                        
                        /*
                         * Always take the inputProperty if exists
                         */
                        sOldValue = m_outputPropertyBag.query(sValue, "", false);
                        // The new value is copied only when it differs from what the output bag
                        // holds, so repeated identical updates send nothing unless the send is
                        // forced.
                        if (m_inputPropertyBags[a_dataFrom] != null)
                        {
                            sNewValue = m_inputPropertyBags[a_dataFrom].query(sValue, "", false);
                            if (sOldValue != sNewValue)
                            {
                                m_outputPropertyBag.add(sValue, sNewValue, false);
                                isSerialTrigger = true;
                                System.Console.WriteLine("OUTPUT " + sValue + " =" + sNewValue);
                            }
                            else
                            {
                                System.Console.WriteLine("OUTPUT " + sValue + " InputBag has same value = " + sNewValue);
                            }
                        }
                        else
                        {
                            System.Console.WriteLine("OUTPUT " + sValue + " Not found in InputBag");
                        }
                    }
                    else if (sValue.Contains("${" + sInput))
                    {
                        // Template slots that mention this input are fully re-expanded, including
                        // parts read from other inputs' last bags, and stored under TEXTnn for
                        // their 1-based slot.
                        String outField = "TEXT" + (zi + 1).ToString("00");

                        // The previous expansion for this slot, used to detect a change.
                        sOldValue = m_outputPropertyBag.query(outField, "", false);
                        sNewValue = parseMultipleInputs(sValue);
                        if (sOldValue != sNewValue)
                        {
                            m_outputPropertyBag.add(outField, sNewValue, false);
                            isSerialTrigger = true;
                            System.Console.WriteLine("OUTPUT " + outField + " =" + sNewValue);
                        }
                        else
                        {
                            System.Console.WriteLine("OUTPUT " + outField + " InputBag has same value = " + sNewValue);
                        }
                    }
                    else
                    {
                        zi++;
                        continue;
                    }
                    zi++;
                }
            }

            /* 
             * No new data arrived... 
             * Do not refer to DataBlock as it may contain nothing
             */
            if (!isSerialTrigger) return false;

            /*
             * A new data dataBlock arrived OR we need to clear the on-screen fields..
             * 
             */
            serialOutput = "";
            // The block is rebuilt from the whole output bag, not just the changed field: start
            // token, each slot in order, then the end token and an optional CR LF.
            if (m_streamInfo.StreamStartToken != "")
            {
                serialOutput = m_streamInfo.StreamStartToken;
            }
            zi = 0;
            while (zi < 12)
            {
                // Each slot is reset first, so "None" slots are empty in the per-slot array.
                overlayFields[zi] = "";
                sValue = m_streamInfo.getSrcField(zi);

                if (sValue == "None")
                {
                    zi++;
                    continue;
                }
                else if (sValue.Length > 4 && sValue.Substring(0, 1) == "I" && sValue.Substring(2, 1) == "F")
                {
                    sNewValue = m_outputPropertyBag.query(sValue, "", false);
                    // A positive pad widens the value with trailing spaces; for example, pad 6
                    // turns "AB" into "AB    ". PadRight never shortens a longer value.
                    if (m_streamInfo.getFieldPad(zi) > 0)
                    {
                        sNewValue = sNewValue.PadRight(m_streamInfo.getFieldPad(zi), ' ');
                    }
                    // Only direct fields get the slot's before and after text; template slots are
                    // used exactly as expanded.
                    overlayFields[zi] = m_streamInfo.getAddBefore(zi) + sNewValue + m_streamInfo.getAddAfter(zi);
                    serialOutput += overlayFields[zi];
                }
                else
                {
                    sNewValue = m_outputPropertyBag.query("TEXT" + (zi + 1).ToString("00"), "", false);
                    if (m_streamInfo.getFieldPad(zi) > 0)
                    {
                        sNewValue = sNewValue.PadRight(m_streamInfo.getFieldPad(zi), ' ');
                    }
                    overlayFields[zi] = sNewValue;
                    serialOutput += sNewValue;
                }
                zi++;
            }
            if (m_streamInfo.StreamEndToken != "")
            {
                serialOutput += m_streamInfo.StreamEndToken;
            }
            if (m_streamInfo.StreamEndAddCRLF)
            {
                serialOutput += "\r\n";
            }

            /* 
             * Dispatch data to Serial Output module
             */
            if (ib_useTCPIP)
            {
                // UDP sends the whole block as one UTF-8 datagram to the endpoint set in Open;
                // send errors are only logged.
                if (ib_useUDP)
                {
                    try
                    {
                        ix_tcpipSocket.SendTo(UTF8Encoding.UTF8.GetBytes(serialOutput), ix_tcpTarget);
                    }
                    catch (System.Exception e)
                    {
                        System.Console.WriteLine("SerialSend: UDP: " + e.Message);

                    }
                }
                else
                {
                    System.Console.WriteLine("SerialWrite: TCP: not yet supported");
                }
            }
            else if (ib_useHTTP)
            {

                try
                {
                    // The HTTP overlay client receives the full string and the camera number
                    // decoded in Open.
                    ix_httpSocket.setOverlayText(serialOutput, il_useHTTP_camera);
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine("SerialSend: SyriTix: " + e.Message);
                }
            }
            else if (ib_useOVERLAY)
            {
                // The overlay receives one text per slot; during termination it gets blanks
                // instead.
                if (!m_bTerminateRequested)
                {
                    zi = 0;
                    while (zi < 12)
                    {
                        m_overlay.serialField_SetText(zi, overlayFields[zi]);
                        zi++;
                    }
                }
                else
                {
                    zi = 0;
                    while (zi < 12)
                    {
                        m_overlay.serialField_SetText(zi, "");
                        zi++;
                    }
                }
            }
            else
            {
                try
                {
                    // A failed or timed-out write drops whatever is still queued in the port's
                    // output buffer, so the next block starts clean.
                    m_serialPort.Write(serialOutput);
                }
                catch
                {
                    m_serialPort.DiscardOutBuffer();
                    System.Console.WriteLine("OUTPUT: Discarded " + serialOutput);
                }
                // A serial output also mirrors its fields to an attached overlay when that overlay
                // is enabled.
                if (m_overlay != null)
                {
                    if (m_overlay.overlayEnable)
                    {
                        zi = 0;
                        while (zi < 12)
                        {
                            m_overlay.serialField_SetText(zi, overlayFields[zi]);
                            zi++;
                        }
                    }
                }
            }
            // Listeners receive the output bag, the full string, its length and the per-slot
            // texts.
            _SerialEventHandler(
                this.m_dataBlockNumber,
                m_outputPropertyBag,
                serialOutput,
                serialOutput.Length,
                overlayFields);
            return false;
        }
        /// <summary>
        /// The header is sent once when the worker starts; an overlay-only output writes no
        /// header.
        /// </summary>
        private bool writeOutputHeader()
        {
            System.Console.WriteLine("Writing Serial Header");
            
            // An empty header sends nothing and returns false. Otherwise the header goes out over
            // the active transport, and the result is true whatever the send outcome.
            if (m_serialInfo.SerialStartHeader.Length > 0)
            {
                if (ib_useTCPIP)
                {
                    if (ib_useUDP)
                    {
                        try
                        {
                            // Sent as a UTF-8 datagram, the same way as blocks.
                            ix_tcpipSocket.SendTo(UTF8Encoding.UTF8.GetBytes(m_serialInfo.SerialStartHeader), ix_tcpTarget);
                        }
                        catch (System.Exception e)
                        {
                            System.Console.WriteLine("SerialSend: UDP: " + e.Message);

                        }
                    }
                    else
                    {
                        System.Console.WriteLine("SerialWrite: TCP: not yet supported");
                    }
                }
                else if (ib_useHTTP)
                {

                    try
                    {
                        ix_httpSocket.setOverlayText(m_serialInfo.SerialStartHeader, il_useHTTP_camera);
                    }
                    catch (System.Exception e)
                    {
                        System.Console.WriteLine("SerialSend: SyriTix: " + e.Message);
                    }
                }
                else if (!ib_useOVERLAY)
                {
                    try
                    {
                        // A failed header write discards queued output, just as a failed block
                        // write does.
                        m_serialPort.Write(m_serialInfo.SerialStartHeader);
                    }
                    catch
                    {
                        m_serialPort.DiscardOutBuffer();
                        System.Console.WriteLine("OUTPUT: Discarded " + m_serialInfo.SerialStartHeader);
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
