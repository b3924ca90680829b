/*
 * Runs a TCP server for a tag-based text protocol: it accepts one client at a time on a background
 * thread, reads ASCII text, strips the ServerMessages wrapper and splits the rest into tag-style
 * requests. Each request becomes a nexusServerRequest, with a verb taken from the tag name and
 * arguments taken from its attributes, and is passed to the first handler in MessageHandlers
 * registered for that verb. While the connection is idle the worker sends status heartbeats, and
 * it reports connection changes to the object in ix_main. The expected call order is: construct,
 * register handlers with addWorker, set ix_main, call nexusStart, and finally call shutdown. The
 * nexusRequestHandler_* methods are handlers that forward each request to the form object in
 * ix_main and write any reply to the client's stream.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Net;

using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Security.Principal;
using System.Management;

namespace PelnoVo.NEXUS
{
    /// <summary>
    /// The listener, its worker thread and the text parsers all share this instance, including the
    /// handler list, the shutdown flag and the TcpListener.
    /// </summary>
    public class nexus_listener
    {
        /// <summary>
        /// Recorder states accepted by the nexusSendHeartbeat overload that takes a state; that
        /// method also maps -2 to "Offline" and any other unlisted value to "Idle".
        /// </summary>
        public const int NEXUS_STATE_IDLE = 0;
        public const int NEXUS_STATE_READY = 1;
        public const int NEXUS_STATE_RECORDING = 2;
        public const int NEXUS_STATE_STOPPED = 3;

        public const int NEXUS_STATE_ERROR = -1;

        /// <summary>
        /// Connection states the worker passes to nexusUpdateStatus: LISTENING before each accept,
        /// OPENED with the client endpoint, CLOSED after a SocketException, and SHUTDOWN when it
        /// stops.
        /// </summary>
        public const int NEXUS_CONNECT_LISTENING = 1;
        public const int NEXUS_CONNECT_OPENED = 2;
        public const int NEXUS_CONNECT_CLOSED = 3;
        public const int NEXUS_CONNECT_SHUTDOWN = 0;

        /// <summary>
        /// Same signature as pcf_nexusRequestHandler_Generic and the two generic handlers, with the
        /// transport (Socket or NetworkStream) passed as Object.
        /// </summary>
        delegate bool df_nexusRequestHandler_Generic(nexus_listener ax_listenerHandle, string as_requestVerb, nexusServerRequest ax_request, Object ax_Object);
        /// <summary>
        /// Verb-to-callback registrations filled by addWorker; dispatch scans this list in order
        /// and stops at the first verb match, so a later duplicate registration is never called.
        /// </summary>
        public List<NexusMessageHandler> MessageHandlers;


 
        private Thread m_nexusThread;

        /// <summary>
        /// Set by a successful nexusStart; nothing in this class clears it, so each instance can
        /// start only once.
        /// </summary>
        private bool m_listernerActive = false;
        /// <summary>
        /// Read by the worker thread on each loop pass; set by shutdown and by the finalizer just
        /// before they stop the listener.
        /// </summary>
        private bool m_shutdownRequested = false;
        /// <summary>
        /// Every handler and status call casts this to the form type, so it has to be assigned
        /// before nexusStart.
        /// </summary>
        public Object ix_main = null;

        /// <summary>
        /// Created in nexusStart and blocked on by the worker in AcceptTcpClient; stopping it is
        /// how shutdown interrupts that blocking accept.
        /// </summary>
        private TcpListener m_nexusServer = null;

        /// <summary>
        /// Defaults used by the parameterless constructor: the loopback address and port 4500.
        /// </summary>
        private string m_IPaddress = "127.0.0.1";
        private int m_IPport = 4500;




        /// <summary>
        /// Uses the field defaults for address and port; only the handler list is created here.
        /// </summary>
        public nexus_listener()
        {
            MessageHandlers = new List<NexusMessageHandler>();
        }
        /// <summary>
        /// The address text is kept unchecked until nexusStart parses it.
        /// </summary>
        public nexus_listener(String address, String port)
        {
            m_IPaddress = address;
            try
            {
                // A port string that cannot be converted (bad format or overflow) falls back to
                // 4500, while a null string converts to 0 without throwing.
                m_IPport = Convert.ToInt32(port);
            }
            catch
            {
                m_IPport = 4500;
            }

            MessageHandlers = new List<NexusMessageHandler>();

        }
        /// <summary>
        /// The port is stored without any range check; TcpListener validates it later in
        /// nexusStart.
        /// </summary>
        public nexus_listener(string address, int port)
        {
            m_IPport = port;
            m_IPaddress = address;
            MessageHandlers = new List<NexusMessageHandler>();
        }
        /// <summary>            
        /// destructor     
        /// </summary>    
        ~nexus_listener()
        {
            // After shutdown the server field is null, so the finalizer only acts when the
            // listener was never shut down.
            if (m_nexusServer != null)
            {
                m_shutdownRequested = true;
                m_nexusServer.Stop();
            }
        }



        /// <summary>
        /// Registers a handler that the worker thread calls with the connection's NetworkStream; it
        /// never rejects a registration and always returns true.
        /// </summary>
        public bool addWorker (string nexusMsg, NexusStreamCallback callback)
        {
            MessageHandlers.Add( new NexusMessageHandler(nexusMsg, callback));
            return true;
        }
        /// <summary>
        /// Registers a Socket-based handler, which nexusPollSocketConnection calls when the entry
        /// reports isSocketCallback.
        /// </summary>
        public bool addWorker (string nexusMsg, NexusSocketCallback callback)
        {
            MessageHandlers.Add( new NexusMessageHandler(nexusMsg, callback));
            return true;
        }

        /// <summary>    
        /// Starts NEXUS listener (Non-Blocking)   
        /// </summary>    
        /// 
        public bool nexusStart()
        {
            // A second start on the same instance is refused, including after shutdown, since the
            // flag is never reset.
            if (m_listernerActive)
                return false;
            
            // IPAddress.Parse throws on malformed text; this happens outside the try, so the
            // exception reaches the caller.
            IPAddress localAddr = IPAddress.Parse(m_IPaddress);
            m_nexusServer = new TcpListener(localAddr, m_IPport);

            // A failed bind (for example, the port is already in use) returns false and leaves the
            // instance inactive, so nexusStart can be tried again.
            try { m_nexusServer.Start(); }
            catch { return false; }

            // The flag is set before the thread starts, so a concurrent second nexusStart sees it.
            m_listernerActive = true;


            // The instance is passed as the thread argument; the worker casts it back and reads
            // the shutdown flag and handlers through it.
            m_nexusThread = new Thread(new ParameterizedThreadStart(this._nexusStartWorker));

            m_nexusThread.SetApartmentState(System.Threading.ApartmentState.MTA);
            m_nexusThread.Start(  this );
            Console.WriteLine("{0} nexusStart : Worker thread started", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));

            return true;
        }
        /// <summary>            
        /// Shuts down listener threads    
        /// </summary>   
        /// 
        public bool shutdown()
        {


            // stop server   
            if (m_nexusServer != null)
            {
                // The flag has to be set before Stop, because Stop makes the blocked
                // AcceptTcpClient throw a SocketException and the worker's catch checks this flag
                // to choose between exiting and accepting again.
                m_shutdownRequested = true;
                m_nexusServer.Stop();
                // Clearing the reference makes a repeated shutdown, and the later finalizer, do
                // nothing.
                m_nexusServer = null;
            }



            return true;

        }

        /// <summary>
        /// Takes the first tag from a_src and consumes it through the ref: a_verb gets the tag
        /// name, a_block gets the attribute text or inner content, and a_src keeps the text after
        /// the element. For example, `&lt;Foo A="1"/&gt; &lt;Bar&gt;x&lt;/Bar&gt;` gives verb Foo,
        /// block A="1" and remainder ` &lt;Bar&gt;x&lt;/Bar&gt;`; the next call gives verb Bar,
        /// block x and an empty remainder. It returns false only when no opening '&lt;' is left.
        /// </summary>
        private bool getBlockFromString(ref string a_src, ref string a_verb, ref string a_block)
        {
            // An empty source means nothing is left to parse; the ref outputs are left untouched.
            if (a_src == "")
                return false;

            // Text with no '<' at all is thrown away, so stray text between elements is dropped.
            int i = a_src.IndexOf('<');
            if (i == -1)
            {
                a_src = "";
                return false;
            }

            //the request is a close ... > and then get new request...
            if (i + 1 < a_src.Length && a_src[i + 1] == '/')
            {
                // A leading closing tag is skipped up to its '>'; if nothing follows it, the
                // source is emptied and false is returned.
                i = a_src.IndexOf('>');
                if (i == -1 || (i + 1) == a_src.Length)
                {
                    a_src = "";
                    return false;
                }
                a_src = a_src.Substring(i + 1);
                i = a_src.IndexOf('<');
                if (i == -1)
                {
                    a_src = "";
                    return false;
                }
            }

            // j is the first space and k is the first '>' after the '<'; which one comes first
            // decides whether the tag carries attributes.
            int j = a_src.IndexOf(' ', i);
            int k = a_src.IndexOf('>', i);
            // This branch covers a bare tag name with no space before '>', such as `<Bar>` or
            // `<Y/>`; a space in the content after '>' also leads here, as in `<Bar>x y</Bar>`.
            if ((j > k && k != -1) || (j == -1 && k != -1))
            {
                // For a self-closing bare tag like `<Y/>` the verb is the name without the slash,
                // and the block is empty.
                if (a_src[k - 1] == '/')
                {
                    a_verb = a_src.Substring(i + 1, (k - 1) - (i + 1));
                    a_block = "";
                    if ((k + 1) < a_src.Length) a_src = a_src.Substring(k + 1); else a_src = "";
                }
                else
                {
                    // For an open tag the content runs up to the first matching `</name>`. If that
                    // closing tag is missing, the block and the source are both emptied.
                    a_verb = a_src.Substring(i + 1, k - (i + 1));
                    string ls_s = "</" + a_verb + ">";

                    // The search for the closing tag is plain text matching, so a nested element
                    // with the same name ends the block at the inner closing tag.
                    int p = a_src.IndexOf(ls_s, i);
                    if (p == -1)
                    {
                        a_block = "";
                        a_src = "";
                    }
                    else
                    {
                        a_block = a_src.Substring(k + 1, p - (k + 1));
                        if (a_src.Length > p + ls_s.Length) a_src = a_src.Substring(p + ls_s.Length); else a_src = "";
                    }
                }
            }
            else
            {
                // With no '>' at all, a tag with a space gives the name and the rest of the text
                // as its block. With no space either, the whole remaining text becomes the verb,
                // and a_block keeps the value passed in.
                if (k == -1)
                {
                    if (j != -1)
                    {
                        a_verb = a_src.Substring(i + 1, j - (i + 1));
                        a_block = a_src.Substring(j + 1);
                        a_src = "";

                    }
                    else
                    {
                        a_verb = a_src;
                        a_src = "";

                    }
                }
                else
                {
                    // This branch covers a tag with attributes: the verb is the text before the
                    // first space, and the block is the text from there up to the next "/>". The
                    // remainder starts after that "/>", or is empty if no "/>" is found.
                    a_verb = a_src.Substring(i + 1, j - (i + 1));
                    string ls_s = "/>";
                    int p = a_src.IndexOf(ls_s, i);
                    if (p == -1)
                    {
                        a_block = a_src.Substring(j + 1);
                        a_src = "";
                    }
                    else
                    {
                        a_block = a_src.Substring(j + 1, p - (j + 1));
                        if (a_src.Length > p + ls_s.Length) a_src = a_src.Substring(p + ls_s.Length); else a_src = "";
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Adds each attribute=value pair in a_block to the request. It returns false, adding
        /// nothing, when the trimmed block starts with '&lt;', which marks nested element content
        /// rather than attributes. An empty block adds nothing and returns true.
        /// </summary>
        private bool getArgsFromBlock(string a_block, ref nexusServerRequest ax_request)
        {
            string a_remainingB = a_block.Trim();
            if (a_remainingB != "")
            {
                if (a_remainingB[0] == '<')
                {
                    return false;
                }
            }
            string a_attr = "";
            string a_value = "";
            a_remainingB = popNextAttrValue(a_remainingB, ref a_attr, ref a_value);

            // popNextAttrValue clears the attribute when the next token has no '=', so the first
            // bare token or the end of the text stops the loop.
            while (a_attr != "")
            {
                ax_request.addArgument(a_attr, a_value);
                a_remainingB = popNextAttrValue(a_remainingB, ref a_attr, ref a_value);

            }
            return true;
        }
        /// <summary>
        /// Scans the attributes for two named ones and adds a single argument whose key is the
        /// value of attributeNameField and whose value is the value of attributeValueField. For
        /// example, `FieldName="Depth" RegionType="Text"` with those two names adds Depth -&gt;
        /// Text.
        /// </summary>
        private bool getLabeledArgsFromBlock(string a_block, string attributeNameField, string attributeValueField, ref nexusServerRequest ax_request)
        {

 
            string a_remainingB = a_block.Trim();

            if (a_remainingB != "")
            {
                if (a_remainingB[0] == '<')
                {
                    return false;
                }
            }
            string a_attr = "";
            string a_value = "";

            string a_field = "";
            string a_region = "";
            a_remainingB = popNextAttrValue(a_remainingB, ref a_attr, ref a_value);

            while (a_attr != "")
            {
                // The two attributes may come in either order; if either name repeats, the later
                // value replaces the earlier one until the pair is complete.
                if (a_attr == attributeNameField)
                    a_field = a_value;
                else if (a_attr == attributeValueField)
                    a_region = a_value;

                // The argument is added as soon as both values are non-empty, so any attributes
                // after the pair are not read, and an empty value never completes the pair.
                if (a_field != "" && a_region != "")
                {
                    ax_request.addArgument(a_field, a_region);
                    return true;
                }
                a_remainingB = popNextAttrValue(a_remainingB, ref a_attr, ref a_value);

            }
            // Reaching the end without a complete pair adds nothing.
            return false;
        }
        /// <summary>
        /// Returns the next space-separated token of a_src, keeping a quoted run as one token. For
        /// example, `ab cd` returns "ab" and leaves "cd", and `x="a b" c` returns `x="a b"` and
        /// leaves "c". When preserveOriginal is true, a_src is left unchanged, so repeated calls
        /// return the same token.
        /// </summary>
        public string getNextArg(ref string a_src, bool preserveOriginal)
        {
            //make a copy
            int i, j, k, l, m;
            string a_substr;
            string a_copy = a_src;

            char ac_msg = '"';


            l = a_copy.Length;
            if (l == 0) return "";

            j = 0;


            i = a_copy.IndexOf(' ');
            k = i;

            // Double quotes are looked for first; single quotes count only when the text contains
            // no double quote.
            m = a_copy.IndexOf(ac_msg);
            if (m == -1)
            {
                ac_msg = '\'';
                m = a_copy.IndexOf(ac_msg);
            }

            // A quote before the first space changes where the token ends: a token that opens with
            // a quote drops the quote, and a quote inside a token stretches the token to the first
            // space after the closing quote.
            if ((i > m) && m != -1)
            {
                if (m != 0)
                {
                    int n = a_copy.IndexOf(ac_msg, m + 1);
                    if (n == -1)
                    {
                        i = -1;
                    }
                    else
                    {
                        if (n > i)
                        {
                            i = a_copy.IndexOf(' ', n);
                            if (i != -1) k = i; else k = l;
                        }
                        else
                        {
                        }
                    }
                }
                else
                {
                    // For a token that starts with a quote, the token is the text between the
                    // quotes. For example, `"a b" c` returns "a b" and leaves " c", with its
                    // leading space kept.
                    j = 1;
                    i = a_copy.IndexOf(ac_msg, 1);
                    k = i - 1;
                }

            }
            else
            {
            }

            // A negative i means no usable separator was found, so the whole text is returned and
            // the source becomes empty.
            if (i >= 0)
            {
                a_substr = a_copy.Substring(j, k);
                a_copy = a_copy.Substring(i + 1, l - (i + 1));
                if (!preserveOriginal) a_src = a_copy;
                return a_substr;
            }
            else
            {
                a_substr = a_copy;
                a_copy = "";
                if (!preserveOriginal) a_src = a_copy;
                return a_substr;
            }
        }
        /// <summary>
        /// Removes one item from the front of line_buffer and returns what remains, with leading
        /// spaces and tabs removed. An attribute=value item sets both outputs. Any other item
        /// clears attribute and sets value, which is what ends the loops in the two block readers.
        /// Positions are stored as index+1, so 0 means "not found".
        /// </summary>
        public static string popNextAttrValue(string line_buffer, ref string attribute, ref string value)
        {
            string buffer;
            // i becomes the first space or tab, whichever comes earlier.
            int i = line_buffer.IndexOf(' ') + 1;
            int j = line_buffer.IndexOf('\t') + 1;
            int k = line_buffer.IndexOf('=') + 1;
            int m = line_buffer.IndexOf('"') + 1;
            int n = line_buffer.IndexOf('\'') + 1;

            if (j < i && j > 0)
            {
                i = j;
            }


            // This branch runs when '=' comes before the first whitespace, or when there is '='
            // but no whitespace. For example, `A="1 2" B=3` gives attribute A and value 1 2 and
            // returns "B=3"; the next call gives B and 3 and returns "".
            if ((i > k && i > 0 && k > 0) || (i == 0 && k > 0))
            {

                attribute = line_buffer.Substring(0, k - 1);
                value = line_buffer.Substring(k + 1 - 1, line_buffer.Length - k);

                if (value.Length == 0) return "";

                // In a quoted value, the value ends at the next quote of the same kind, so
                // whitespace inside the quotes is kept. If there is no closing quote, the rest of
                // the text becomes the value and the returned remainder is empty.
                if ((value.Substring(0, 1) == "\"") || (value.Substring(0, 1) == "'"))
                {
                    if (value.Substring(0, 1) == "'")
                    {
                        value = value.Substring(1, value.Length - 1);
                        i = value.IndexOf("'") + 1;
                    }
                    else
                    {
                        value = value.Substring(1, value.Length - 1);
                        i = value.IndexOf("\"") + 1;
                    }
                    // i is 0 when no closing quote was found.
                    if (i == 0)
                    {
                        buffer = "";
                    }
                    else
                    {
                        buffer = value.Substring(i + 1 - 1, value.Length - i);
                        if (i == 1)
                        {
                            value = "";
                        }
                        else
                        {
                            value = value.Substring(0, i - 1);
                        }
                        // Spaces and tabs after the closing quote are removed so the next call
                        // starts at the next attribute name.
                        if (buffer != "")
                        {
                            while ((buffer.Substring(0, 1) == " ") || (buffer.Substring(0, 1) == "\t"))
                            {
                                if (buffer.Length > 1)
                                {
                                    buffer = buffer.Substring(1, buffer.Length - 1);
                                }
                                else
                                {
                                    buffer = "";
                                    break;
                                }
                            }
                        }
                    }
                    return buffer;

                }

                // An unquoted value ends at the first space or tab.
                i = value.IndexOf(" ") + 1;
                j = value.IndexOf("\t") + 1;
                if (j < i && j > 0)
                    i = j;

                if (i == 0)
                    buffer = "";
                else
                {
                    buffer = value.Substring(i + 1 - 1, value.Length - i);
                    value = value.Substring(0, i - 1);
                    while ((buffer.Substring(0, 1) == " ") || (buffer.Substring(0, 1) == "\t"))
                    {
                        if (buffer.Length > 1) buffer = buffer.Substring(1, buffer.Length - 1); else { buffer = ""; break; }
                    }
                }
                return buffer;

            }
            else
            {
                // With no '=' before the whitespace, the item is a bare value. Clearing the
                // attribute tells the callers to stop reading pairs.
                attribute = "";

                // When the bare value starts with a quote, the value runs to the next double quote
                // that is not preceded by a backslash; the backslashes stay in the value.
                if ((m == 1) || (n == 1))
                {
                    if (m == 1)
                    {
                        int o = line_buffer.IndexOf('"', m) + 1;
                        // o starts as the index+1 of the next double quote, and the loop moves
                        // past each one that has a backslash right before it.
                        for (; o != 0; o = line_buffer.IndexOf('"', o) + 1)
                        {
                            if (line_buffer.Substring(o - 2, 1) != "\\")
                            {
                                break;
                            }
                        }
                        if (o == 0)
                        {
                            value = line_buffer.Substring(1);
                            buffer = "";
                        }
                        else
                        {
                            value = line_buffer.Substring(1, o - 2);
                            buffer = line_buffer.Substring(o + 1 - 1, line_buffer.Length - o);

                            if (buffer.Length > 0)
                            {
                                while ((buffer.Substring(0, 1) == " ") || (buffer.Substring(0, 1) == "\t"))
                                {
                                    if (buffer.Length > 1) buffer = buffer.Substring(1, buffer.Length - 1);
                                    else { buffer = ""; break; }
                                }
                            }
                        }
                    }
                    else
                    {
                        int o = line_buffer.IndexOf('"', n) + 1;

                        //search for non "\" 
                        for (; o != 0; o = line_buffer.IndexOf('"', o) + 1)
                        {
                            if (line_buffer.Substring(o - 2, 1) != "\\")
                            {
                                break;
                            }
                        }
                        if (o == 0)
                        {
                            value = line_buffer.Substring(1);
                            buffer = "";
                        }
                        else
                        {
                            value = line_buffer.Substring(1, o - 2);
                            buffer = line_buffer.Substring(o + 1 - 1, line_buffer.Length - o);

                            if (buffer.Length > 0)
                            {
                                while ((buffer.Substring(0, 1) == " ") || (buffer.Substring(0, 1) == "\t"))
                                {
                                    if (buffer.Length > 1) buffer = buffer.Substring(1, buffer.Length - 1);
                                    else { buffer = ""; break; }
                                }
                            }
                        }
                    }


                }
                else
                {
                    // An unquoted bare value is cut at the first whitespace; with no whitespace,
                    // the whole buffer is the value and nothing remains.
                    if (i > 0)
                    {
                        value = line_buffer.Substring(0, i - 1);
                        buffer = line_buffer.Substring(i + 1 - 1, line_buffer.Length - i);
                        if (buffer.Length > 0)
                        {
                            while ((buffer.Substring(0, 1) == " ") || (buffer.Substring(0, 1) == "\t"))
                            {
                                if (buffer.Length > 1) buffer = buffer.Substring(1, buffer.Length - 1);
                                else { buffer = ""; break; }
                            }
                        }
                    }
                    else
                    {
                        value = line_buffer;
                        buffer = "";

                    }
                }

                return buffer;

            }

        }
        /// <summary>
        /// Takes one request from the front of as_data and advances as_data past it, so callers
        /// loop until this returns false. False is returned for empty input, for text with no tag,
        /// or for a tag with an empty name; an empty request is still created for the first two
        /// cases.
        /// </summary>
        private bool nexus_parse(ref string as_data, out nexusServerRequest ax_request)
        {
            string ls_verb = "", ls_block = "";


            if (as_data == "")
            {
                ax_request = new nexusServerRequest("");
                return false;
            }

            // The request is created with the tag name as its verb, and the attributes in the
            // block become its arguments.
            if (getBlockFromString(ref as_data, ref ls_verb, ref ls_block))
            {
                ax_request = new nexusServerRequest(ls_verb);

                // A block that begins with a nested element cannot be read as attributes. The
                // request is marked undecoded and keeps raw text in requestBlock, for handlers to
                // parse later with parseXMLBlock2Attrs.
                if (!getArgsFromBlock(ls_block, ref ax_request))
                {
                    ax_request.bDecoded = false;
                    // When the block is empty, the rest of the incoming data is stored instead, so
                    // any content that follows the tag is still available to the handler.
                    if (ls_block == "")
                        ax_request.requestBlock = as_data; //could be one more label deep to strip off...
                    else
                        ax_request.requestBlock = ls_block;
                }
            }
            else
            {
                ax_request = new nexusServerRequest("");
                return false;
            }
            // A request whose tag name came out empty is reported as false, which also ends the
            // caller's dispatch loop.
            if (ls_verb == "")
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// Walks the elements in as_requestBlock. For each element named xmlToken, it adds one
        /// argument pair built from the two named attributes. Into every other element it recurses
        /// on that element's content, so matching elements at any depth are found. It sets bDecoded
        /// when a pair is added and always returns true.
        /// </summary>
        private bool parseXMLBlock2Attrs(string as_requestBlock, nexusServerRequest ax_request, string xmlToken, string attributeNameField, string attributeValueField)
        {
            string ls_verb = "", ls_block = "";
            string ls_buffer = as_requestBlock;


            while (ls_buffer != "")
            {
                if (!getBlockFromString(ref ls_buffer, ref ls_verb, ref ls_block))
                {
                    break;
                }
                else
                {
                    // The recursive call gets a copy of the block and works on its own local
                    // buffer, so the outer loop keeps going from its own remainder.
                    if (ls_verb != xmlToken)
                    {
                        parseXMLBlock2Attrs(ls_block, ax_request, xmlToken, attributeNameField, attributeValueField);
                    }
                    else
                    {
                        if (getLabeledArgsFromBlock(ls_block, attributeNameField, attributeValueField, ref ax_request)) ax_request.bDecoded = true;
                    }
                }

            }
            return true;

        }
        /// <summary>
        /// Sends a status reply for a state given by the caller rather than read from the form. The
        /// text values are placed directly between double quotes. If the send fails, the socket is
        /// shut down in both directions and false is returned.
        /// </summary>
        public bool nexusSendHeartbeat(Socket ax_socket, int ai_nexusState, string as_projectPath, string as_filename, string as_duration, string as_channelName= "DEFAULT", string as_diskSpace ="100 GB")
        {
            string ls_state;

            // NEXUS_STATE_IDLE is not listed, so it falls through to the "Idle" default along with
            // any other unknown value.
            switch (ai_nexusState)
            {
                case NEXUS_STATE_READY: ls_state = "Ready"; break;
                case NEXUS_STATE_RECORDING: ls_state = "Recording"; break;
                case NEXUS_STATE_STOPPED: ls_state = "Stopped"; break;
                case NEXUS_STATE_ERROR: ls_state = "Error"; break;
                case -2: ls_state = "Offline";  break;
                default: ls_state = "Idle"; break;
            }




            string body_status = "<ServerMessages> <ServerRequestReply State=\"" + ls_state + "" +
                       "\" ProjectPath=\"" + as_projectPath + "\" HardDiskSpace=\"" + as_diskSpace + "" +
                       "\" ChannelName=\"" + as_channelName + "\" Duration=\"" + as_duration + "\" Filename=\"" + as_filename + "\"/> </ServerMessages>";

            // Encoding.ASCII replaces any character outside 7-bit ASCII with '?', so non-ASCII
            // paths or names arrive altered.
            byte[] data = System.Text.Encoding.ASCII.GetBytes(body_status);

            try
            {
                ax_socket.Send(data);
                return true;

            }
            catch
            {
                ax_socket.Shutdown(SocketShutdown.Both);
                return false;
            }

        }
        /// <summary>
        /// ix_main must be the TELNEREX.TELNEREXForm before the worker starts. Otherwise this cast throws.
        /// The worker calls this on every state change.
        /// </summary>
        public bool nexusUpdateStatus(int NEXUS_CONNECT_state, string as_endpoint)
        {
            return ((TELNEREX.TELNEREXForm)ix_main).pcf_updateNexusStatus( NEXUS_CONNECT_state, as_endpoint);
        }

        /// <summary>
        /// Sends the heartbeat status reply during idle periods. The values come from the form's
        /// pcf_status, which returns the state text and fills the other fields through ref; the
        /// initial values here are what gets sent for any field it leaves unchanged.
        /// </summary>
        public bool nexusSendHeartbeat(Socket ax_socket)
        {
            bool asynch = false;
            Console.WriteLine("{0} NEXUS Worker : nexusSendHeartbeat", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));

            string ls_state = "Recording";
            string ls_projectPath = "C:\\Temp\\Recording";
            string ls_diskSpace = "100 GB";
            string ls_channelName = "DEFAULT";
            string ls_filename = "2019-05-30 060542 - DEFAULT.ts";
            string ls_duration = "00:00:00";
            string ls_sampleRate = "300";
            // This runs on the listener thread, so pcf_status is called from that thread and not
            // from the form's UI thread.
            ls_state = ((TELNEREX.TELNEREXForm)ix_main).pcf_status(ref ls_projectPath, ref ls_diskSpace, ref ls_channelName, ref ls_sampleRate, ref ls_filename, ref ls_duration);

            string body_status = "<ServerMessages> <ServerRequestReply State=\"" + ls_state + "" +
                    "\" ProjectPath=\"" + ls_projectPath + "\" HardDiskSpace=\"" + ls_diskSpace + "" +
                    "\" ChannelName=\"" + ls_channelName + "\" Duration=\"" + ls_duration + "\" Filename=\"" + ls_filename + "\"/> </ServerMessages>";

            byte[] data = System.Text.Encoding.ASCII.GetBytes(body_status);


            // The reply is sent only if the socket has no readable data within 1000 microseconds
            // (1 ms); if the client has data pending, the method returns false without sending, so
            // incoming requests are served first.
            if (!ax_socket.Poll(1000, SelectMode.SelectRead))
            {
                if (asynch)
                {
                    SocketAsyncEventArgs e = new SocketAsyncEventArgs();
                    e.SetBuffer(data, 0, data.Length);
                    ax_socket.SendAsync(e);
                }
                else
                {
                    try
                    {
                        ax_socket.Send(data);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("{0} NEXUS Worker : SEND ERR={1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), ex.Message);
                    }
                }
                // A send error is only logged; the method still returns true, and the worker does
                // not check the result.
                return true;
            }
            return false;


        }


        /// <summary>
        /// Returns the result of nexusRequestHandler_GenericStream, so ax_object must be a
        /// NetworkStream.
        /// </summary>
        public bool pcf_nexusRequestHandler_Generic(nexus_listener ax_listenerHandle, string as_requestVerb, nexusServerRequest ax_request, Object ax_object)
        {
            bool bSocket = false;
            if (bSocket)
            {
                return nexusRequestHandler_GenericSocket(ax_listenerHandle, as_requestVerb, ax_request, ax_object);
            }
            else
            {
                return nexusRequestHandler_GenericStream(ax_listenerHandle, as_requestVerb, ax_request, ax_object);
            }
        }

        /// <summary>
        /// Sends the capability list over a raw Socket. The Version attribute of the request is
        /// echoed back, or "1.0.0" if it has none.
        /// </summary>
        public bool nexusRequestHandler_GenericSocket(nexus_listener ax_listenerHandle, string as_requestVerb, nexusServerRequest ax_request, Object ax_object)
        {
            Socket ax_socket = (Socket)ax_object;

            Console.WriteLine("{0} NEXUS ServerCaps Exectued", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            string version = ax_request.get("Version", "1.0.0");

            string body_caps = "<ServerMessages>"
                        + "<ServerCapabilitiesReply Version=\"" + version + "\" DVRProduct=\"PelnoVo DVR\" DVRVersion=\"1.6.35\">"
                        + "<ServerStrings object-name=\"Capabilities\">"
                        + "<string value=\"Stop\"/> "
                        + "<string value=\"Record\"/> "
                        + "<string value=\"Status\"/>"
                        + "<string value=\"InstantFrame\"/>"
                        + "<string value=\"RecordFolder\"/>"
                        + "<string value=\"ChangeChannel\"/>"
                        + "<string value=\"ReceiveROV\"/>"
                        + "<string value=\"ReceiveDeviceName\"/>"
                        + "<string value=\"ReceiveSurveyTime\"/>"
                        + "<string value=\"ReceiveOverlayRegions\"/>"
                        + "<string value=\"ReceiveOverlay\"/>"
                        + "<string value=\"ChangeOverlay\"/>"
                        + "<string value=\"ReceiveOverlayRegions\"/>"
                        + "</ServerStrings> </ServerCapabilitiesReply> </ServerMessages>";

            byte[] data = System.Text.Encoding.ASCII.GetBytes(body_caps);
            try
            {
                ax_socket.Send(data);
            }
            catch (Exception ex)
            {
                Console.WriteLine("{0} NEXUS Worker : nexusRequestHandler_GenericSocket ERR = {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), ex.Message);
                // On a send error the socket is shut down, yet the method still returns true.
                ax_socket.Shutdown(SocketShutdown.Both);
            }
            return true;


        }

        /// <summary>
        /// Stream version of the capability reply; a write error is logged and returns false.
        /// </summary>
        public bool nexusRequestHandler_GenericStream(nexus_listener ax_listenerHandle, string as_requestVerb, nexusServerRequest ax_request, Object ax_object)
        {
            NetworkStream ax_stream = (NetworkStream)ax_object;
            Console.WriteLine("{0} NEXUS ServerCaps Exectued", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            string version = ax_request.get("Version", "1.0.0");

            string body_caps = "<ServerMessages>"
                        + "<ServerCapabilitiesReply Version=\"" + version + "\" DVRProduct=\"PelnoVo DVR\" DVRVersion=\"1.6.35\">"
                        + "<ServerStrings object-name=\"Capabilities\">"
                        + "<string value=\"Stop\"/> "
                        + "<string value=\"Record\"/> "
                        + "<string value=\"Status\"/>"
                        + "<string value=\"InstantFrame\"/>"
                        + "<string value=\"RecordFolder\"/>"
                        + "<string value=\"ChangeChannel\"/>"
                        + "<string value=\"ReceiveROV\"/>"
                        + "<string value=\"ReceiveDeviceName\"/>"
                        + "<string value=\"ReceiveSurveyTime\"/>"
                        + "<string value=\"ReceiveOverlayRegions\"/>"
                        + "<string value=\"ReceiveOverlay\"/>"
                        + "<string value=\"ChangeOverlay\"/>"
                        + "<string value=\"ReceiveOverlayRegions\"/>"
                        + "</ServerStrings> </ServerCapabilitiesReply> </ServerMessages>";

            byte[] data = System.Text.Encoding.ASCII.GetBytes(body_caps);

            //send 

            try
            {
                ax_stream.Write(data, 0, data.Length);
            }
            catch (Exception ex)
            {
                Console.WriteLine("{0} NEXUS Worker : nexusRequestHandler_GenericStream ERR = {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), ex.Message);
                return false;
            }
            return true;


        }

        /// <summary>
        /// Handles one poll-and-receive pass on a Socket owned by the caller, using the same
        /// parsing as the worker. It returns 0 when no data arrives within 50 ms or the peer
        /// closed, -1 on a receive error, 2 when no request matched a handler, and 1 when at least
        /// one did.
        /// </summary>
        public int nexusPollSocketConnection(Socket ax_socket)
        {
            Int32 i_timeout = 50000;// microseconds 1000000 = 1 second ; 500000 = 0.5 sec
            Byte[] rx_bytes = new Byte[4096];
            string rx_string = null;
            Console.WriteLine("{0} NEXUS nexusPollConnection", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));

            // 50000 microseconds is 50 ms; Poll reports readable both for pending data and for a
            // closed connection, and the closed case is then detected as a 0-byte read.
            if (!ax_socket.Poll(i_timeout, SelectMode.SelectRead))
            {
                return 0;
            }

            // Blocking
            Int32 i_bytesRead = 0;
            try
            {
                i_bytesRead = ax_socket.Receive(rx_bytes, rx_bytes.Length, SocketFlags.None);
                // A 0-byte receive means the peer closed the connection, and it is reported the
                // same way as a timeout.
                if (i_bytesRead == 0) return 0;

            }
            catch
            {
                return -1;
            }
            bool bHandledAndValid = false;



            rx_string = System.Text.Encoding.ASCII.GetString(rx_bytes, 0, i_bytesRead);

            string preserve = rx_string;

            // Every wrapper tag in the received chunk is removed, so several requests in one chunk
            // are parsed as a flat sequence. Each call parses only the bytes returned by this one
            // Receive, up to 4096.
            rx_string = rx_string.Replace("<ServerMessages>", "");
            rx_string = rx_string.Replace("</ServerMessages>", "");

            preserve = rx_string;


            nexusServerRequest request;


            while (true)
            {

                bool bCalled = false;
                // nexus_parse consumes rx_string through the ref; the loop ends at the first chunk
                // that yields no tag or an empty verb.
                if (!nexus_parse(ref rx_string, out request))
                {

                    break;
                }


                for (int i = 0; i < MessageHandlers.Count; i++)
                {
                    if (request.requestVerb == MessageHandlers[i].msg)
                    {
                        bCalled = true;
                        bHandledAndValid = true;
                        // A matching stream-only handler counts as handled but is not invoked
                        // here; only entries flagged as socket callbacks are called.
                        if (MessageHandlers[i].isSocketCallback)
                            MessageHandlers[i].socketCallback(this, request.requestVerb, request, ax_socket);
                        break;
                    }
                }


                // An unhandled survey-time verb is not logged, so the log is not filled by that
                // message.
                if (request.requestVerb != "ServerSendSurveyTimeMessage")
                {
                    if (!bCalled)
                        Console.WriteLine("{0} NEXUS NOT-HANDLED VERB {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), request.requestVerb);
                }
               



            }

            // In the log, rx_string is the part left over after parsing, not the full received
            // text.
            if (!bHandledAndValid)
            {
                Console.WriteLine("RX UNPARSED: {0}", rx_string);
                return 2;
            }
            return 1;




        }

        /// <summary>
        /// Listener thread body. The outer loop waits for one client; the inner loop then serves it
        /// until the client disconnects, a read fails, or shutdown is requested. The thread ends
        /// only on shutdown, or when a status report fails during the shutdown check.
        /// </summary>
        private void _nexusStartWorker(object obj)
        {

            // obj is the instance passed by nexusStart, so lObj and this refer to the same object.
            nexus_listener lObj = (nexus_listener)obj;

            Byte[] rx_bytes = new Byte[4096];
            string rx_string = null;
            string last_endpoint = "";

            Console.WriteLine("{0} NEXUS Worker : starting", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));


            // Clients are served one at a time; a second client can connect at the TCP level, but
            // it is not accepted until the current one disconnects.
            while (true)
            {
                try
                {
                    // The try also covers the status call, so a failing nexusUpdateStatus during
                    // shutdown ends the thread quietly.
                    if (lObj.m_shutdownRequested)
                    {
                        nexusUpdateStatus(NEXUS_CONNECT_SHUTDOWN, "");
                        return;
                    }

                }
                catch
                {
                    return;
                }
                Console.WriteLine("{0} NEXUS Worker : WAITING for connection...", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                try
                {



                    bool bCnx = true;
                    // Status calls inside this try reach the form from the listener thread, and
                    // the catch below only handles SocketException.
                    nexusUpdateStatus(NEXUS_CONNECT_LISTENING, "");



                    // This blocks until a client connects. When shutdown stops the listener, the
                    // call throws a SocketException, and the catch below uses it to exit.
                    TcpClient client = m_nexusServer.AcceptTcpClient();
                    Console.WriteLine("{0} NEXUS Worker : CONNECTED", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                    // The endpoint is kept so that a CLOSED report after a SocketException can
                    // name the client that was lost.
                    last_endpoint = client.Client.RemoteEndPoint.ToString();
                    nexusUpdateStatus(NEXUS_CONNECT_OPENED, last_endpoint);


                    // Buffer for reading data
                    rx_string = null;
                    NetworkStream stream = client.GetStream();

                    // Each idle poll waits 50000 microseconds (50 ms).
                    Int32 i_timeout = 50000;// microseconds 1000000 = 1 second ; 500000 = 0.5 sec
                    Int32 i_noPacketCount = 0;
                    Int32 i_noPacketMax = 10000000;
                    // Heartbeat threshold in poll passes: 10000000 / 50000 = 200, so an idle
                    // connection gets a heartbeat after 201 passes, which is about 10 seconds of
                    // 50 ms polls.
                    Int32 i_noPacketBlocks = i_noPacketMax / i_timeout;

                    // A heartbeat send that cannot finish within 1500 ms throws.
                    // nexusSendHeartbeat catches and logs this, and the connection stays open.
                    client.Client.SendTimeout = 1500; // ms  
                    while (bCnx) // Loop to receive all the data sent by the client.
                    {   //i_timeout = microseconds ; 1000000 = 1 second ; 5000 = 5 mS
                        try
                        {
                            // The flag is checked once per pass, so a shutdown during a connection
                            // is noticed within one 50 ms poll, unless a blocking read or a
                            // handler is running.
                            if (lObj.m_shutdownRequested)
                            {
                                break;
                            }
                        }
                        catch
                        {
                            break;
                        }

                        // The counter goes up on every pass, including passes that read data, and
                        // it is reset only when a heartbeat is sent, so busy traffic does not hold
                        // heartbeats back.
                        i_noPacketCount++;


                        // Not readable within 50 ms means the client is idle; readable means data
                        // is pending or the peer has closed.
                        if (!client.Client.Poll(i_timeout, SelectMode.SelectRead))
                        {
                            if (i_noPacketCount > i_noPacketBlocks)
                            {



                                // Data that arrives right at the threshold takes priority: the
                                // pass starts again so it is read, and the heartbeat waits until
                                // the next idle moment.
                                if (!client.Client.Poll(1000, SelectMode.SelectRead))
                                {

                                    nexusSendHeartbeat(client.Client);
                                    
                                    i_noPacketCount = 0;
                                }
                                else
                                {


                                    // The continue skips the threshold check at the end of the
                                    // pass, because that check would poll again for the same
                                    // pending data.
                                    continue;
                                }
                            }


                        }
                        else
                        {
                            int i = 0;
                            //Blocking
                            try
                            {
                                // Poll reported readable, so this Read returns without waiting for
                                // more data; it delivers at most 4096 bytes, and a message longer
                                // than that is parsed in pieces.
                                i = stream.Read(rx_bytes, 0, rx_bytes.Length);

                                // A 0-byte read after a readable poll means the client closed its
                                // side; this ends the session without a CLOSED status report.
                                if (i == 0)
                                {
                                    Console.WriteLine("{0} NEXUS Worker : stream.Read() = {1} Shutdown", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), i);
                                    bCnx = false;
                                    break;
                                }
                            }
                            catch
                            {
                                // An IOException from the stream is caught here and ends the
                                // session; stream errors are not SocketException, so the outer
                                // catch does not see them.
                                bCnx = false;
                                break;
                            }


                            if (i != 0)
                            {
                                bool bHandledAndValid = false;

                                rx_string = System.Text.Encoding.ASCII.GetString(rx_bytes, 0, i);

                                string preserve = rx_string;

                                // Both wrapper tags are removed wherever they appear, so several
                                // requests in one read are parsed in sequence.
                                rx_string = rx_string.Replace("<ServerMessages>", "");
                                rx_string = rx_string.Replace("</ServerMessages>", "");


                                preserve = rx_string;

                                nexusServerRequest request;


                                while (true)
                                {

                                    bool bCalled = false;
                                    // nexus_parse consumes rx_string, and an undecoded request
                                    // keeps the rest of the text in requestBlock, so that
                                    // remainder is passed to the handler and parsing ends.
                                    if (!nexus_parse(ref rx_string, out request))
                                    {

                                        break;
                                    }


                                    // Only the first registration for a verb is called; its
                                    // boolean result is ignored.
                                    for (int j = 0; j < lObj.MessageHandlers.Count; j++)
                                    {
                                        if (request.requestVerb == lObj.MessageHandlers[j].msg)
                                        {
                                            bCalled = true;
                                            bHandledAndValid = true;
                                            // Handlers run on this thread and get the live
                                            // NetworkStream, so a handler that writes a reply does
                                            // so before the next read.
                                            lObj.MessageHandlers[j].callback(this, request.requestVerb, request, stream);
                                            break;
                                        }
                                    }

                                    // Unhandled survey-time and region verbs are not logged, to
                                    // keep these messages out of the log.
                                    if (request.requestVerb != "ServerSendSurveyTimeMessage" && request.requestVerb != "ServerSendRegionsMessage")
                                    {
                                        
                                        if (!bCalled)
                                            Console.WriteLine("{0} NEXUS NOT-HANDLED VERB {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), request.requestVerb);
                                    }


                                }

                                // In this log line, rx_string is the text left over after parsing
                                // stopped.
                                if (!bHandledAndValid)
                                {
                                    Console.WriteLine("RX UNPARSED: Len={0} : {1}", rx_string.Length, rx_string);
                                }
                            }
                        }
                        

                        // When passes that read data push the counter past the threshold, a
                        // heartbeat is still sent as soon as no input is pending.
                        if (i_noPacketCount > i_noPacketBlocks)
                        {
                            if (!client.Client.Poll(1000, SelectMode.SelectRead))
                            {

                                nexusSendHeartbeat(client.Client);
                                i_noPacketCount = 0;
                            }


                        }

                    }



                    // After a normal disconnect no CLOSED status is reported; the next report is
                    // LISTENING from the next pass of the outer loop.
                    stream.Close();
                    client.Close();
                }
                catch (SocketException e)
                {
                    // A SocketException after shutdown is the expected result of stopping the
                    // listener, so the thread reports SHUTDOWN and exits instead of waiting for
                    // another client.
                    if (lObj.m_shutdownRequested)
                    {
                        try
                        {
                            nexusUpdateStatus(NEXUS_CONNECT_SHUTDOWN, "");
                        }
                        catch
                        {
                            return;
                        }

                        return;
                    }

                    // Any other SocketException ends only the current session: CLOSED is reported
                    // with the saved endpoint, and the outer loop then waits for the next client.
                    Console.WriteLine("SocketException: {0}", e);
                    try
                    {
                        // A failing status report is ignored here so that the listener keeps
                        // running.
                        nexusUpdateStatus(NEXUS_CONNECT_CLOSED, last_endpoint);
                    }
                    catch
                    {

                    }
                    last_endpoint = "";
                }



                Console.WriteLine("{0} NEXUS CONNECTION closed", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));

            }

        }

        /// <summary>
        /// Lets the form accept the capabilities request first. Only on success is the capability
        /// list written back, with the client's Version echoed (default "1.0.0"); on refusal, only
        /// a log line is written and the client gets no reply.
        /// </summary>
        public bool nexusRequestHandler_ServerCapabilitiesMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {
            if (((TELNEREX.TELNEREXForm)ix_main).pcf_nexusRequestHandler_ServerCapabilitiesMessage( lx_listenerHandle, lx_request, lx_stream))
            {
                Console.WriteLine("{0} NEXUS ServerCaps Exectued", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                string version = lx_request.get("Version", "1.0.0");

                string body_caps = "<ServerMessages>"
                            + "<ServerCapabilitiesReply Version=\"" + version + "\" DVRProduct=\"PelnoVo DVR\" DVRVersion=\"1.6.35\">"
                            + "<ServerStrings object-name=\"Capabilities\">"
                            + "<string value=\"Stop\"/> "
                            + "<string value=\"Record\"/> "
                            + "<string value=\"Status\"/>"
                            + "<string value=\"InstantFrame\"/>"
                            + "<string value=\"RecordFolder\"/>"
                            + "<string value=\"ChangeChannel\"/>"
                            + "<string value=\"ReceiveROV\"/>"   
                            + "<string value=\"ReceiveDeviceName\"/>"
                            + "<string value=\"ReceiveSurveyTime\"/>"
                            + "<string value=\"ReceiveOverlayRegions\"/>"   
                            + "<string value=\"ReceiveOverlay\"/>"
                            + "<string value=\"ChangeOverlay\"/>"
                            + "<string value=\"ReceiveOverlayRegions\"/>"
                            + "</ServerStrings> </ServerCapabilitiesReply> </ServerMessages>";

            
                byte[] data = System.Text.Encoding.ASCII.GetBytes(body_caps);

                //send 
            
                try
                {
                    lx_stream.Write(data, 0, data.Length);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("{0} NEXUS Worker : nexusRequestHandler_ServerCapabilitiesMessage ERR = {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),ex.Message);
                    return false;
                }
                return true;
            }


            // Reached only when the form refuses; no reply is written to the stream.
            Console.WriteLine("{0} NEXUS ServerCaps Failed", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));




            return false;
        }
        /// <summary>
        /// The form produces the still image when it can. If it cannot, this handler writes a
        /// fallback frame reply with state Idle and a single ERROR string, so the client still
        /// receives an answer.
        /// </summary>
        public bool nexusRequestHandler_ServerFrameMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        { 
            if( ((TELNEREX.TELNEREXForm)ix_main).pcf_nexusRequestHandler_Still( lx_listenerHandle, lx_request, true, lx_stream))
            {
                return true;

            }
            else
            {
                Console.WriteLine("{0} NEXUS STILL Failed", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                string body_nope = "<ServerMessages><ServerFrameReply State=\"Idle\" ImageFormat=\"PNG\"> <ServerStrings object-name=\"EncodedImages\">"
                    + "<string value=\"ERROR\"/> </ServerStrings> </ServerFrameReply> </ServerMessages>";

                byte[] data = System.Text.Encoding.ASCII.GetBytes(body_nope);
                try
                {
                    lx_stream.Write(data, 0, data.Length);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("{0} NEXUS Worker : nexusRequestHandler_ServerFrameMessage ERR = {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), ex.Message);
                }

                // False is returned even after the fallback reply has been written successfully;
                // it reports the form's failure, not the outcome of the write.
                return false;
            }


            

        }
        /// <summary>
        /// After the form accepts the record request, the reply is a status reply read from
        /// pcf_status, so the client sees the state as it is after the command. If the form
        /// refuses, nothing is written.
        /// </summary>
        public bool nexusRequestHandler_ServerRecordMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {

            if (((TELNEREX.TELNEREXForm)ix_main).pcf_nexusRequestHandler_Record(lx_listenerHandle, lx_request, lx_stream))
            {
                Console.WriteLine("{0} NEXUS RECORD Exectued", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                string ls_state = "Recording";
                string ls_projectPath = "C:\\Temp\\Recording";
                string ls_diskSpace = "100 GB";
                string ls_channelName = "DEFAULT";
                string ls_filename = "2019-05-30 060542 - DEFAULT.ts";
                string ls_duration = "00:00:00";
                string ls_sampleRate = "300";
                // The initial values above are sent for any field that pcf_status leaves
                // unchanged; the sample rate is read but not placed in the reply.
                ls_state = ((TELNEREX.TELNEREXForm)ix_main).pcf_status(ref ls_projectPath, ref ls_diskSpace, ref ls_channelName, ref ls_sampleRate, ref ls_filename, ref ls_duration);


                string body_status = "<ServerMessages> <ServerRequestReply State=\"" + ls_state + "" +
                        "\" ProjectPath=\"" + ls_projectPath + "\" HardDiskSpace=\"" + ls_diskSpace + "" +
                        "\" ChannelName=\"" + ls_channelName + "\" Duration=\"" + ls_duration + "\" Filename=\"" + ls_filename + "\"/> </ServerMessages>";

                byte[] data = System.Text.Encoding.ASCII.GetBytes(body_status);

                //send 

                try
                {
                    lx_stream.Write(data, 0, data.Length);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("{0} NEXUS Worker : nexusRequestHandler_ServerRecordMessage ERR = {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),ex.Message);
                    return false;
                }
                return true;
            }
            else
            {
                Console.WriteLine("{0} NEXUS RECORD Failed", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                return false;

            }




        }

        /// <summary>
        /// Same flow as the record handler: the form acts on the stop request first, then a fresh
        /// status reply is written. A refusal writes nothing and returns false.
        /// </summary>
        public bool nexusRequestHandler_ServerStopMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {
            if (((TELNEREX.TELNEREXForm)ix_main).pcf_nexusRequestHandler_Stop(lx_listenerHandle, lx_request, lx_stream))
            {
                Console.WriteLine("{0} NEXUS STOP Exectued", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                string ls_state = "Recording";
                string ls_projectPath = "C:\\Temp\\Recording";
                string ls_diskSpace = "100 GB";
                string ls_channelName = "DEFAULT";
                string ls_filename = "2019-05-30 060542 - DEFAULT.ts";
                string ls_duration = "00:00:00";
                string ls_sampleRate = "300";
                // The state text comes from the form after the stop, overwriting the initial
                // "Recording".
                ls_state = ((TELNEREX.TELNEREXForm)ix_main).pcf_status(ref ls_projectPath, ref ls_diskSpace, ref ls_channelName, ref ls_sampleRate, ref ls_filename, ref ls_duration);
 

                string body_status = "<ServerMessages> <ServerRequestReply State=\"" + ls_state + "" +
                        "\" ProjectPath=\"" + ls_projectPath + "\" HardDiskSpace=\"" + ls_diskSpace + "" +
                        "\" ChannelName=\"" + ls_channelName + "\" Duration=\"" + ls_duration + "\" Filename=\"" + ls_filename + "\"/> </ServerMessages>";

                byte[] data = System.Text.Encoding.ASCII.GetBytes(body_status);

                //send 

                try
                {
                    lx_stream.Write(data, 0, data.Length);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("{0} NEXUS Worker : nexusRequestHandler_ServerStopMessage ERR = {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),ex.Message);
                    return false;
                }
                return true;
            }
            else
            {
                Console.WriteLine("{0} NEXUS STOP Failed", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                return false;

            }

        }

        /// <summary>
        /// Passes the survey time to the form and writes no reply; failures are only logged.
        /// </summary>
        public bool nexusRequestHandler_ServerSendSurveyTimeMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {
            if (((TELNEREX.TELNEREXForm)ix_main).pcf_nexusRequestHandler_SetSurveyTime(lx_listenerHandle, lx_request, lx_stream))
            {
                return true;
            }
            else
            {
                Console.WriteLine("{0} NEXUS SetSurveyTime Failed", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                return false;
            }
        }
        /// <summary>
        /// Passes the ROV name to the form; the reply, if any, is left to the form.
        /// </summary>
        public bool nexusRequestHandler_ServerSendROVNameMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {
            if (((TELNEREX.TELNEREXForm)ix_main).pcf_nexusRequestHandler_SetROV( lx_listenerHandle, lx_request, lx_stream))
            {
                Console.WriteLine("{0} NEXUS SetROV Exectued", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                return true;

            }
            else
            {
                Console.WriteLine("{0} NEXUS SetROV Failed", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                return false;

            }
        }

        /// <summary>
        /// Passes the channel change to the form; this handler writes nothing to the stream.
        /// </summary>
        public bool nexusRequestHandler_ServerChangeChannelMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {


            if (((TELNEREX.TELNEREXForm)ix_main).pcf_nexusRequestHandler_SetChannelName(lx_listenerHandle, lx_request, lx_stream))
            {
                Console.WriteLine("{0} NEXUS SetChannelName Exectued", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                return true;

            }
            else
            {
                Console.WriteLine("{0} NEXUS SetChannelName Failed", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                return false;
            }
        }
        /// <summary>
        /// Passes the device name to the form; failures only produce a log line.
        /// </summary>
        public bool nexusRequestHandler_ServerSendDeviceNameMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {
            if (((TELNEREX.TELNEREXForm)ix_main).pcf_nexusRequestHandler_SetDeviceName(lx_listenerHandle, lx_request, lx_stream))
            {
                Console.WriteLine("{0} NEXUS SetDeviceName Exectued", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                return true;

            }
            else
            {
                Console.WriteLine("{0} NEXUS SetDeviceName Failed", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                return false;
            }
        }
        /// <summary>
        /// Passes the new record folder to the form; there is no reply from this handler either
        /// way.
        /// </summary>
        public bool nexusRequestHandler_ServerChangeRecordFolder(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {
            if (((TELNEREX.TELNEREXForm)ix_main).pcf_nexusRequestHandler_SetRecordFolder(lx_listenerHandle, lx_request, lx_stream))
            {
                Console.WriteLine("{0} NEXUS SetRecordFolder Exectued", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                return true;

            }
            else
            {
                Console.WriteLine("{0} NEXUS SetRecordFolder Failed", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                return false;
            }




        }

        /// <summary>
        /// Reads the available overlay fields and always returns true. Only a request marked
        /// undecoded, meaning its body held nested elements, is parsed and passed on; a request
        /// whose attributes were already read is just logged.
        /// </summary>
        public bool nexusRequestHandler_ServerAvailableFieldsMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {
            if (!lx_request.bDecoded)
            {

                // Each OverlayField element, at any depth, adds an argument mapping its FieldName
                // value to its RegionType value. For example, `<OverlayField FieldName="Depth"
                // RegionType="Text"/>` adds Depth -> Text.
                parseXMLBlock2Attrs(lx_request.requestBlock, lx_request, "OverlayField", "FieldName", "RegionType");
                


                if (((TELNEREX.TELNEREXForm)ix_main).pcf_nexusRequestHandler_UpdateAvailableFields(lx_listenerHandle, lx_request, lx_stream))
                {

                }

                else
                    Console.WriteLine("{0} ServerAvailableFieldsMessage {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), lx_request.ToString());
            }
            else
                Console.WriteLine("{0} ServerAvailableFieldsMessage {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), lx_request.ToString());
            // The form's result only controls logging; the caller always sees success.
            return true;

        }
        /// <summary>
        /// Parses the region list without checking bDecoded and always returns true; the form's
        /// result only decides whether the request is logged.
        /// </summary>
        public bool nexusRequestHandler_ServerSendRegionsMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {

            // Each TServerRegion element adds an argument mapping its OverlayKey value to its
            // DisplayText value.
            parseXMLBlock2Attrs(lx_request.requestBlock, lx_request, "TServerRegion", "OverlayKey", "DisplayText");



            if (((TELNEREX.TELNEREXForm)ix_main).pcf_nexusRequestHandler_UpdateFields(lx_listenerHandle, lx_request, lx_stream))
            {

            }

            else
                Console.WriteLine("{0} ServerSendRegionsMessage {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), lx_request.ToString());

            return true;
        }
        /// <summary>
        /// The overlay layout arrives as HTML-encoded markup in the Layout attribute. The markup is
        /// decoded, its outer element's attributes and its Region entries are added as arguments,
        /// and the form receives the request. A missing or empty Layout is logged and returns
        /// false.
        /// </summary>
        public bool nexusRequestHandler_ServerSendOverlayMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {

            string layoutNexusHTML = lx_request.get("Layout", "");
            // The raw layout is checked before decoding because an empty attribute has nothing to
            // parse.
            if (layoutNexusHTML == "")
            {
                Console.WriteLine("{0} ServerSendOverlayMessage {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), lx_request.ToString());
                return false;
            }
            // HtmlDecode turns entity text back into markup, so for example &lt;Region
            // FieldKey=&quot;A&quot;/&gt; becomes <Region FieldKey="A"/>.
            string decode = System.Net.WebUtility.HtmlDecode(layoutNexusHTML);
            string decode2 = decode;

            string _tag = "";
            string _block = "";

            // getBlockFromString consumes its ref argument, so it works on the copy in decode2 and
            // leaves decode whole for the region scan below. The first element's attributes are
            // added as arguments.
            getBlockFromString(ref decode2, ref _tag, ref _block);
            getArgsFromBlock(_block, ref lx_request);
            
            
            // Each Region element adds an argument mapping its FieldKey value to its Top value.
            parseXMLBlock2Attrs(decode, lx_request, "Region", "FieldKey", "Top");

            // The raw Layout argument is removed so the form receives only the decoded arguments.
            lx_request.removeArgument("Layout");



            
            if (((TELNEREX.TELNEREXForm)ix_main).pcf_nexusRequestHandler_UpdateOverlayLayout(lx_listenerHandle, lx_request, lx_stream))
            {
                return true;
            }
            else
            {
                Console.WriteLine("{0} ServerSendOverlayMessage {1} -- {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), lx_request.ToString(), layoutNexusHTML);
                return false;
            }

            
            
        }
        /// <summary>
        /// Accepts the end-of-overlay notice without any action or reply, so the verb counts as
        /// handled.
        /// </summary>
        public bool nexusRequestHandler_ServerOverlaySendCompleteMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {
            return true;
        }
        /// <summary>
        /// Logs the change request and reports success; nothing is passed to the form.
        /// </summary>
        public bool nexusRequestHandler_ServerChangeOverlayMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {
            Console.WriteLine("{0} ServerChangeOverlayMessage {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), lx_request.ToString());
            return true;
        }
        /// <summary>
        /// Logs the clear request only; no form call or reply.
        /// </summary>
        public bool nexusRequestHandler_ServerClearOverlayMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {

            Console.WriteLine("{0} ServerClearOverlayMessage {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), lx_request.ToString());
            return true;
        }
        /// <summary>
        /// Logs the delete request only and always returns true.
        /// </summary>
        public bool nexusRequestHandler_ServerDeleteOverlayMessage(nexus_listener lx_listenerHandle, string as_requestVerb, nexusServerRequest lx_request, NetworkStream lx_stream)
        {
            Console.WriteLine("{0} ServerDeleteOverlayMessage {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), lx_request.ToString());
            return true;
        }

    }
}
