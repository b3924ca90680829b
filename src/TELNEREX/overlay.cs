/*
 * Keeps the configuration and widget state for a character overlay reached through a PelnoVoVTXT
 * object, persists it as XML, and draws template pages and widgets onto the overlay. Opening
 * creates a hidden overlayManager window whose callback calls flush when it receives message value
 * 0. flush periodically calls refresh to blank the last-drawn copies, and cf_overlayUpdateEx then
 * redraws only widgets whose text, position or layer differ from those copies. Every draw chooses
 * between shared-memory fragment calls and WriteLineVtxt according to isOverlayShm. Loading a
 * configuration closes the connection, applies the values and reopens it when enabled, so
 * connection settings take effect only through a reopen.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Forms;   // Label controls for the page editor
using System.IO;
using System.Xml;  // XmlDocument
using System.Threading;

/// <summary>
/// name      overlay.cs
/// 
/// Description
/// -----------
/// Interface with MOS Overlay manager
/// 
/// Do not assume that Height and Width are 4 x 3 as some models can have an
/// even smaller Width and the Height can be anything.
/// </summary>

namespace TELNEREX
{
    /// <summary>
    /// Widget state is held in pairs: the value callers set and a last-drawn working copy. The
    /// update pass compares each pair to decide what to erase and what to write, and refresh blanks
    /// the copies so that the next pass redraws. Field and static-label layers are bit masks. The
    /// values 1, 2, 4 and 8 are single planes chosen by page index, and 15 has all four bits set,
    /// so it matches every page.
    /// </summary>
    public class overlay
    {
        /// <summary>
        /// True once load(fileName) has parsed its XML file, or once save() has written the current
        /// file. load sets it to false when XmlDocument.Load throws. A later failed save(name)
        /// leaves it unchanged.
        /// </summary>
        public bool isOverlayLoaded 
        { 
            get { return ib_isLoaded; }
        }
        /// <summary>
        /// Reports the SDK's isSHM flag, and false while no SDK object exists, for example after
        /// cf_closeOverlay sets ix_sdk to null. The draw paths use it to choose between
        /// shared-memory fragment calls and WriteLineVtxt.
        /// </summary>
        public bool isOverlayShm
        {
            get{ if (ix_sdk != null) return ix_sdk.isSHM; else return false;}
        }
        /// <summary>
        /// Read by the overlayEnable setter: when an open overlay is disabled, cls runs before the
        /// close if this is true. The parameterless constructor sets it to true. The file
        /// constructor leaves it false unless the XML sets it, and an empty clsOnClose element sets
        /// it to true.
        /// </summary>
        public bool clsOnClose
        {
            get { return m_clsOnClose; }
            set { m_clsOnClose = value; }
        }
        /// <summary>
        /// Enabling first closes any open connection, because cf_openOverlay returns false without
        /// acting while one is open. A failed open puts the flag back to false, so reading the
        /// property afterwards shows whether the device opened. Disabling an open overlay
        /// optionally clears the screen before closing. Assigning the current value does nothing,
        /// so re-enabling an enabled overlay does not reconnect.
        /// </summary>
        public bool overlayEnable
        {
            get { return m_overlayEnable; }
            set
            {
                if (m_overlayEnable != value)
                {
                    m_overlayEnable = value;

                    if(m_overlayEnable)
                    {
                        if(ib_isOpen) cf_closeOverlay();

                        if (!cf_openOverlay())
                        {
                            m_overlayEnable = false;
                        }
                    }
                    else
                    {
                        if (ib_isOpen)
                        {
                            // cls writes only while ib_isOpen is true, so it has to run before
                            // cf_closeOverlay resets that flag.
                            if (m_clsOnClose)cls();
                            cf_closeOverlay();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Path of the XML configuration. load() and save() without arguments use it. The template
        /// load and save methods look in its folder when given a name that does not exist as given
        /// or has no folder. load(fileName) sets it only when it is still empty.
        /// </summary>
        public string currentFilename
        {
            get {return m_currentFilename; }
            set { m_currentFilename = value; }
        }
        /// <summary>
        /// Index 0 to 4 of the template page last loaded or selected. Besides choosing the cached
        /// page, it picks the layer bit in the field and static update passes: pages 0 and 1 give
        /// 1, page 2 gives 2, page 3 gives 4 and page 4 gives 8.
        /// </summary>
        public int currentOverlayPage
        {
            get { return ii_page_currentIndex; }
        }
        /// <summary>
        /// Changing the device while the overlay is enabled closes and reopens the connection on
        /// the new port, even when the value is the same. A failed reopen clears m_overlayEnable
        /// directly, so no cls is sent, unlike the overlayEnable setter, and the connection stays
        /// closed.
        /// </summary>
        public string overlayDevice
        {
            get { return m_overlayDevice; }
            set
            {
                m_overlayDevice = value;

                if (m_overlayEnable)
                {
                    if (ib_isOpen) cf_closeOverlay();

                    if (!cf_openOverlay())
                    {
                        m_overlayEnable = false;
                    }
                }
            }
        }
        /// <summary>
        /// Character columns of the overlay. Only cf_openOverlay passes it to the SDK, so a change
        /// made while open reaches the device only on the next reopen. It also caps how many cells
        /// per template line are decoded, and writeLine truncates to it.
        /// </summary>
        public int overlayWidth
        {
            get { return m_overlayWidth; }
            set { m_overlayWidth = value; }
        }
        /// <summary>
        /// Rows of the overlay. Template loading reads at most this many lines per page, and never
        /// more than 64, so changing it changes how an .ovl file splits into pages.
        /// </summary>
        public int overlayHeight
        {
            get { return m_overlayHeight; }
            set { m_overlayHeight = value; }
        }
        /// <summary>
        /// Template file that templateAutoLoad uses on open and that SelectOverlayTextPage saves
        /// the edited page to. load(fileName) resets it to a fixed default path before reading the
        /// XML, so only a templatePath element in the file keeps a custom value.
        /// </summary>
        public string templatePath
        {
            get { return m_templatePath; }
            set { m_templatePath = value; }
        }
        /// <summary>
        /// When true, cf_openOverlay loads page 0 of templatePath right after a successful open,
        /// before the widgets are forced to redraw.
        /// </summary>
        public bool templateAutoLoad
        {
            get { return m_templateAutoLoad; }
            set { m_templateAutoLoad = value; }
        }
        /// <summary>
        /// Uses 1-based numbering, unlike the staticField_ accessors: index 1 reads slot 0 and
        /// index 13 reads slot 12. An index out of range returns false and leaves the ref arguments
        /// as the caller passed them.
        /// </summary>
        public bool getStaticLabelInfo(int index, ref int xPosn, ref int yPosn, ref string value)
        {
            if (index < 1 || index > 13) return false;

            xPosn = m_labelStaticX[index - 1];
            yPosn = m_labelStaticY[index - 1];
            value = m_labelStatic[index - 1];
            return true;
        }
        /// <summary>
        /// A coordinate of -1 means keep the stored value, so this method cannot move a label to
        /// -1. The text is replaced on every successful call, with index 1 to 13 mapping to slots 0
        /// to 12. Nothing is drawn here; the next static update pass sees the difference from the
        /// last-drawn copy and writes it.
        /// </summary>
        public bool setStaticLabelInfo(int index, string value, int xPosn = -1, int yPosn = -1)
        {
            if (index < 1 || index > 13) return false;

            m_labelStatic[index - 1] = value;
            if (xPosn != -1) m_labelStaticX[index - 1] = xPosn;
            if (yPosn != -1) m_labelStaticY[index - 1] = yPosn;
            return true;
        }
        /// <summary>
        /// The staticField_ accessors use 0-based slots 0 to 12. Getters given an index out of
        /// range return 0 or an empty string, and setters given one do nothing, so a bad index is
        /// ignored rather than throwing.
        /// </summary>
        public int staticField_GetX(int fieldId)
        { if (fieldId < 0 || fieldId > 12) return 0; else return m_labelStaticX[fieldId]; }
        public int staticField_GetY(int fieldId) { if (fieldId < 0 || fieldId > 12) return 0; else return m_labelStaticY[fieldId]; }
        public string staticField_GetText(int fieldId) { if (fieldId < 0 || fieldId > 12) return ""; else return m_labelStatic[fieldId]; }

        /// <summary>
        /// The Last values record what the static update pass last drew. Changing them directly
        /// changes what that pass erases and whether it redraws.
        /// </summary>
        public int staticField_GetLastX(int fieldId) { if (fieldId < 0 || fieldId > 12) return 0; else return m_last_StaticX[fieldId]; }
        public int staticField_GetLastY(int fieldId) { if (fieldId < 0 || fieldId > 12) return 0; else return m_last_StaticY[fieldId]; }
        public string staticField_GetLastText(int fieldId) { if (fieldId < 0 || fieldId > 12) return ""; else return m_last_StaticText[fieldId]; }

        public void staticField_SetX(int fieldId, int aX) { if (fieldId < 0 || fieldId > 12) return; m_labelStaticX[fieldId] = aX; }
        public void staticField_SetY(int fieldId, int aY) { if (fieldId < 0 || fieldId > 12) return; m_labelStaticY[fieldId] = aY; }
        public void staticField_SetText(int fieldId, string aValue) { if (fieldId < 0 || fieldId > 12) return; m_labelStatic[fieldId] = aValue; }

        public void staticField_SetLastX(int fieldId, int aX) { if (fieldId < 0 || fieldId > 12) return; m_last_StaticX[fieldId] = aX; }
        public void staticField_SetLastY(int fieldId, int aY) { if (fieldId < 0 || fieldId > 12) return; m_last_StaticY[fieldId] = aY; }
        public void staticField_SetLastText(int fieldId, string aValue) { if (fieldId < 0 || fieldId > 12) return; m_last_StaticText[fieldId] = aValue; }

        /// <summary>
        /// A slot out of range reports layer 15, which has every page bit set. The static pass ANDs
        /// the layer with the page's bit and skips slots where the result is 0. For example, layer
        /// 2 is drawn only while page 2 is current.
        /// </summary>
        public int staticField_GetLayer(int fieldId) { if (fieldId < 0 || fieldId > 12) return 15; else return m_labelStaticLayer[fieldId]; }
        public void staticField_SetLayer(int fieldId, int layer) { if (fieldId < 0 || fieldId > 12) return; else m_labelStaticLayer[fieldId] = layer; }

        /// <summary>
        /// The serialField_ accessors do no range check: fieldId must be 0 to 11, or the array
        /// access throws IndexOutOfRangeException.
        /// </summary>
        public int serialField_GetX(int fieldId)
        { return m_fieldX[fieldId];  }
        public int serialField_GetLastX(int fieldId)
        { return m_last_fieldX[fieldId]; }
        public void serialField_SetX(int fieldId, int x)
        { m_fieldX[fieldId] = x;}
        public void serialField_SetLastX(int fieldId, int x)
        { m_last_fieldX[fieldId] = x; }

        public int serialField_GetY(int fieldId)
        { return m_fieldY[fieldId]; }
        public int serialField_GetLastY(int fieldId)
        { return m_last_fieldY[fieldId]; }
        public void serialField_SetY(int fieldId, int y)
        { m_fieldY[fieldId] = y; }
        /// <summary>
        /// Moves a field without touching its last-drawn copy. The next field pass therefore sees a
        /// new position, erases the old text at the last position and writes the text at the new
        /// one.
        /// </summary>
        public void serialField_SetPosn(int fieldId, int x, int y)
        { m_fieldX[fieldId] = x; m_fieldY[fieldId] = y; }
        public void serialField_SetLastY(int fieldId, int y)
        { m_last_fieldY[fieldId] = y; }

        public string serialField_GetText(int fieldId)
        { return m_fieldText[fieldId]; }
        public string serialField_GetLastText(int fieldId)
        { return m_last_fieldText[fieldId]; }
        public void serialField_SetText(int fieldId, string value)
        { m_fieldText[fieldId] = value; }
        public void serialField_SetLastText(int fieldId, string value)
        { m_last_fieldText[fieldId] = value; }

        /// <summary>
        /// Field layers are bit masks compared with the current page's layer bit, so a field on
        /// layer 3 (bits 1 and 2) shows on pages 0, 1 and 2. The Last layer is the one the field
        /// pass recorded, and serial mode erases on that plane.
        /// </summary>
        public int serialField_GetLayer(int fieldId)
        { return m_fieldLayer[fieldId]; }
        public int serialField_GetLastLayer(int fieldId)
        { return m_last_fieldLayer[fieldId]; }
        public void serialField_SetLayer(int fieldId, int layerId)
        { m_fieldLayer[fieldId] = layerId; }
        public void serialField_SetLastLayer(int fieldId, int layerId)
        { m_last_fieldLayer[fieldId] = layerId; }

        /// <summary>
        /// Stored, written to the XML as fieldWidthN and read back by load. The drawing code in
        /// this class writes field text at the text's own length.
        /// </summary>
        public int serialField_GetWidth(int fieldId) { return m_fieldWidth[fieldId]; }
        public void serialField_SetWidth(int fieldId, int width) { m_fieldWidth[fieldId] = width; }

        /// <summary>
        /// Turns the first date/time string on or off. The second string is drawn only inside the
        /// first one's branch, so disabling this erases both strings on the next full update.
        /// </summary>
        public bool datetimeEnable
        {
            get { return m_datetimeEnable; }
            set { m_datetimeEnable = value; }
        }
        /// <summary>
        /// When true, the fixed format dd/MM/yyyy HH:mm:ss is used and datetimeFormat is ignored.
        /// The default custom format adds milliseconds, which the fixed one lacks.
        /// </summary>
        public bool datetimeUseSTD
        {
            get { return m_datetimeUseSTD; }
            set { m_datetimeUseSTD = value; }
        }
        /// <summary>
        /// A DateTime custom format string passed to DateTime.ToString on each full update. A
        /// pattern that ToString rejects throws FormatException out of the update pass.
        /// </summary>
        public string datetimeFormat
        {
            get { return m_datetimeFormat; }
            set { m_datetimeFormat = value; }
        }
        /// <summary>
        /// Anchor column, read together with datetimeAlign: LEFT starts the text here, RIGHT ends
        /// it here and CENTER centres it here.
        /// </summary>
        public int datetimeX
        {
            get { return m_datetimeX; }
            set { m_datetimeX = value; }
        }
        public int datetimeY
        {
            get { return m_datetimeY; }
            set { m_datetimeY = value; }
        }
        /// <summary>
        /// Compared as exact, case-sensitive strings LEFT, RIGHT and CENTER. Any other value falls
        /// back to left alignment in the update pass.
        /// </summary>
        public string datetimeAlign
        {
            get { return m_datetimeAlign; }
            set { m_datetimeAlign = value; }
        }
        /// <summary>
        /// Has effect only while datetimeEnable is also true.
        /// </summary>
        public bool datetime2Enable
        {
            get { return m_datetime2Enable; }
            set { m_datetime2Enable = value; }
        }
        /// <summary>
        /// An empty format falls back to HH:mm:ss in the update pass.
        /// </summary>
        public string datetime2Format
        {
            get { return m_datetime2Format; }
            set { m_datetime2Format = value; }
        }
        public int datetime2X
        {
            get { return m_datetime2X; }
            set { m_datetime2X = value; }
        }
        public int datetime2Y
        {
            get { return m_datetime2Y; }
            set { m_datetime2Y = value; }
        }
        public string datetime2Align
        {
            get { return m_datetime2Align; }
            set { m_datetime2Align = value; }
        }

        /// <summary>
        /// When false, the next full or label update erases the label from where it was last drawn.
        /// </summary>
        public bool labelEnable
        {
            get { return m_labelEnable; }
            set { m_labelEnable = value; }
        }
        public int labelX
        {
            get { return m_labelX; }
            set { m_labelX = value; }
        }
        public int labelY
        {
            get { return m_labelY; }
            set { m_labelY = value; }
        }
        public string labelAlign
        {
            get { return m_labelAlign; }
            set { m_labelAlign = value; }
        }
        /// <summary>
        /// Setting the text does not redraw; the next full update writes it if it differs from the
        /// last-drawn copy. The values *PER-OVERLAY TITLE* and *PER-CHANNEL TITLE* make the pass
        /// write the labelTitle texts instead and redraw them on every pass.
        /// </summary>
        public string labelText
        {
            get { return m_label; }
            set { m_label = value; }
        }
        /// <summary>
        /// Drawn only while labelText is one of the two title markers. In shared-memory mode title
        /// N is sent with N as the layer argument. In serial mode only titles 1 to 4 are written,
        /// on planes 1, 2, 4 and 8.
        /// </summary>
        public string labelTitle1
        {
            get { return m_labelTitle1; }
            set { m_labelTitle1 = value; }
        }
        public string labelTitle2
        {
            get { return m_labelTitle2; }
            set { m_labelTitle2 = value; }
        }
        public string labelTitle3
        {
            get { return m_labelTitle3; }
            set { m_labelTitle3 = value; }
        }
        public string labelTitle4
        {
            get { return m_labelTitle4; }
            set { m_labelTitle4 = value; }
        }
        public string labelTitle5
        {
            get { return m_labelTitle5; }
            set { m_labelTitle5 = value; }
        }
        public string labelTitle6
        {
            get { return m_labelTitle6; }
            set { m_labelTitle6 = value; }
        }
        public string labelTitle7
        {
            get { return m_labelTitle7; }
            set { m_labelTitle7 = value; }
        }
        public string labelTitle8
        {
            get { return m_labelTitle8; }
            set { m_labelTitle8 = value; }
        }
        public string labelTitle9
        {
            get { return m_labelTitle9; }
            set { m_labelTitle9 = value; }
        }
        public string labelTitle10
        {
            get { return m_labelTitle10; }
            set { m_labelTitle10 = value; }
        }
        public string labelTitle11
        {
            get { return m_labelTitle11; }
            set { m_labelTitle11 = value; }
        }
        public string labelTitle12
        {
            get { return m_labelTitle12; }
            set { m_labelTitle12 = value; }
        }
        /// <summary>
        /// When false, the next full or event update erases the event from where it was last drawn.
        /// </summary>
        public bool eventEnable
        {
            get { return m_eventEnable; }
            set { m_eventEnable = value; }
        }
        public string eventAlign
        {
            get { return m_eventAlign; }
            set { m_eventAlign = value; }
        }
        public int eventX
        {
            get { return m_eventX; }
            set { m_eventX = value; }
        }
        public int eventY
        {
            get { return m_eventY; }
            set { m_eventY = value; }
        }
        /// <summary>
        /// Restarts the autoclear countdown and redraws only the event part. Unlike showEvent it
        /// never queues, so a value that arrives right after another one replaces it at once.
        /// </summary>
        public string eventText
        {
            get { return m_event; }
            set
            {
                m_event = value;
                ii_autoClearTicRemaining = m_autoclearTimeout;
                cf_overlayUpdateEx("event");
            }
        }
        public bool commentEnable
        {
            get { return m_commentEnable; }
            set { m_commentEnable = value; }
        }
        public string commentAlign
        {
            get { return m_commentAlign; }
            set { m_commentAlign = value; }
        }
        public int commentX
        {
            get { return m_commentX; }
            set { m_commentX = value; }
        }
        public int commentY
        {
            get { return m_commentY; }
            set { m_commentY = value; }
        }
        /// <summary>
        /// 0 means no limit. The limit applies only when text is assigned through commentText or
        /// showEvent. Text set by load, or by refresh with COMMENT, is not truncated. An empty
        /// commentMaxWidth element in the XML sets 20.
        /// </summary>
        public int commentMaxWidth
        {
            get { return m_commentMaxWidth; }
            set { m_commentMaxWidth = value; }
        }
        /// <summary>
        /// Truncates to commentMaxWidth when that is not 0; with a limit of 10, "Temperature high"
        /// becomes "Temperatur". It then restarts the autoclear countdown and redraws only the
        /// comment part.
        /// </summary>
        public string commentText
        {
            get { return m_comment; }
            set
            {
                m_comment = (value.Length > m_commentMaxWidth && m_commentMaxWidth != 0) ? value.Substring(0, m_commentMaxWidth) : value;
                ii_autoClearTicRemaining = m_autoclearTimeout;
                cf_overlayUpdateEx("comment");
            }
        }
        /// <summary>
        /// When true, a countdown that reaches 0 in a full update either shows a queued event and
        /// comment or blanks both. When false, the countdown still runs but clears nothing, and
        /// showEvent never queues.
        /// </summary>
        public bool autoclearEnable
        {
            get { return m_autoclearEnable; }
            set { m_autoclearEnable = value; }
        }
        /// <summary>
        /// Length of the autoclear countdown in full update passes, which normally happen once per
        /// flush. It is copied into the countdown when an event or comment is set, on refresh, and
        /// when a queued event is promoted. A value of 0 leaves the countdown at 0, so nothing is
        /// cleared automatically.
        /// </summary>
        public int autoclearTimeOut
        {
            get { return m_autoclearTimeout; }
            set { m_autoclearTimeout = value; }
        }
        /// <summary>
        /// Passes left before the autoclear fires; 0 means no countdown is running.
        /// </summary>
        public int autoclearRemaining
        {
            get { return ii_autoClearTicRemaining; }
        }
        /// <summary>
        /// When true, flush calls refresh every autoRefreshPeriod calls so that all widgets are
        /// written again. refresh also restarts the autoclear countdown. For example, with period
        /// 60 and timeout 80, each forced refresh resets the countdown to 80, it never gets below
        /// 20, and the event is never auto-cleared.
        /// </summary>
        public bool autoRefreshEnable
        {
            get { return m_autoRefreshEnable; }
            set { m_autoRefreshEnable = value; }
        }
        /// <summary>
        /// Measured in flush calls. il_refreshTic starts at 60 whatever this value is, so the first
        /// forced refresh comes after 60 flushes and later ones come after this many.
        /// </summary>
        public int autoRefreshPeriod
        {
            get { return m_autoRefreshPeriod; }
            set { m_autoRefreshPeriod = value; }
        }

        /// <summary>
        /// These limits size the page cache at five pages of up to 64 lines. Template loading and
        /// page selection stop at these bounds even when overlayHeight is larger.
        /// </summary>
        private const int ci_PAGE_MAX_PAGES = 5;
        private const int ci_PAGE_MAX_LINES = 64; // each line is 128 chars max


        // private data
        private bool ib_isOpen = false;                     // T =open, F =close
        private bool ib_isLoaded = false;                   // T = file sucessfully loaded, F = failed

        /// <summary>
        /// Passed both to the overlayManager constructor and, with the manager's window handle, to
        /// SetCallback, so the SDK's notifications and the manager use the same message ID.
        /// </summary>
        private int il_msgID = 1024;                       // unique ID to manager which window gets window handle first i.e. Process() then SdkRx()

        /// <summary>
        /// Decremented once per full update pass. When it reaches 0 with autoclear on, a queued
        /// event is shown, or else the event and comment are blanked. showEvent and clearEvent set
        /// it to small values so that this happens within one or two passes.
        /// </summary>
        private int ii_autoClearTicRemaining = 0;          // remaining 'time' before event, comment, window and time fields are set to blanks

        /// <summary>
        /// Created in cf_openOverlay and set back to null by cf_closeOverlay. The update pass runs
        /// only while ib_isOpen is true, and cf_openOverlay sets that flag only after a successful
        /// Open.
        /// </summary>
        private PelnoVoVTXT   ix_sdk = null;                  // SDK
        /// <summary>
        /// Hidden window whose callback delivers the periodic message that drives flush. Each open
        /// attempt creates a new one and cf_closeOverlay drops it.
        /// </summary>
        private overlayManager iw_OverlayManager = null;    // overlay interface thread to call back sdk

        private string m_currentFilename = "";              // used in save, saveAs and load functions

        // text level fields. MOS overlay has 5 pages of about 4000 chars each
        // each page displayed will always have the same fixed content except what
        // is changed by the task flow operator.
        // The template file defines the pages of the overlay.
        private int             ii_page_currentIndex = 0;   // default is page 0, (eg. GEN, PG, PIP, PBP)
        /// <summary>
        /// Set to the page maximum after any template load, whatever number of pages the file
        /// actually held.
        /// </summary>
        private int             ii_page_numberLoaded = 0;   // number of pages loaded
        /// <summary>
        /// Raw template lines as read from the .ovl file, with \x01 tab cells kept and an empty
        /// line stored as \x02. Entries never filled stay null, and page selection treats null as
        /// the end of the page. saveOverlayText writes these back for every page except the one
        /// being edited.
        /// </summary>
        private string[,]       is_page_lines = new string[ci_PAGE_MAX_PAGES, ci_PAGE_MAX_LINES];  // line has a max of 128 chars. Currently there are 5 Pages (PG) but each page has Max of 64 lines

        // config fields
        private string          m_overlayDevice    = "COM1:";   // data port
        /// <summary>
        /// Default rows and columns, which the XML overrides; an empty overlayHeight or
        /// overlayWidth element sets 0.
        /// </summary>
        private int             m_overlayHeight    = 19; // vertical limit of the overlay
        private int             m_overlayWidth     = 52; // horizontal limit of the overlay
        private bool            m_overlayEnable    = false;    // is the overlay currently enabled
        private bool            m_clsOnClose;                   // perform a cls when the overlay closes
        private bool            m_autoRefreshEnable = true;     // when the interface is in STD mode at 75 MiS, slower is OK
        private int             m_autoRefreshPeriod = 60;       // slow refresh down by this multiplier (ie. 60 * 75 ms = 4.5 seconds)
        /// <summary>
        /// Counts down once per flush. It is independent of m_autoRefreshPeriod until the first
        /// forced refresh copies the period into it.
        /// </summary>
        private int             il_refreshTic       = 60;       // working refresh tic
        private bool            m_templateAutoLoad  = false;    // T = autoload the overlay template on startup, F = do not autoload
        private string          m_templatePath      = "template.ovl"; // path to overlay template file to use on autoload


        // date and time fields
        private bool            m_datetimeEnable    = false;    // enable the writing of the time to the overlay at the specificied location
        private bool            m_datetimeUseSTD    = true;     // T = use the standard date format.
                                                                // F = use as per specific format
        private string          m_datetimeFormat    = "dd/MM/yyyy HH:mm:ss.fff"; // default to all options selected
        private int             m_datetimeX         = 0;        // x position of overlay field
        private int             m_datetimeY         = 0;        // y position of overlay field
        private string          m_datetimeAlign     = "LEFT";   // align LEFT, CENTER, RIGHT from specified x posn

        private bool            m_datetime2Enable   = false;    // enable the writing of the time to the overlay at the specificied location
        private string          m_datetime2Format   = "HH:mm:ss";// default to just time
        private int             m_datetime2X        = 0;        // x position of overlay field
        private int             m_datetime2Y        = 0;        // y position of overlay field
        private string          m_datetime2Align    = "LEFT";   // align LEFT, CENTER, RIGHT from specified x posn

        /// <summary>
        /// Column, row and length of the first date/time string as last drawn. A length of 0 means
        /// nothing is on screen, so no erase is sent. The update pass uses these to blank the old
        /// text when the anchor or alignment moves the string.
        /// </summary>
        private int             m_last_timeX        = 0;        // working copy
        private int             m_last_timeY        = 0;        // working copy
        private int             m_last_timeLen      = 0;        // working copy

        private int             m_last_time2X       = 0;        // working copy
        private int             m_last_time2Y       = 0;        // working copy
        private int             m_last_time2Len     = 0;        // working copy

        // static fields; 0 - 11 can replace the constant label if required
        private bool            m_staticEnable      = false;    // T = print the static labels
        // the static list contains all the info for 13 static labels
        private string[]        m_labelStatic = new string[13];
        /// <summary>
        /// Thirteen slots, while the XML names labelStatic1 to labelStatic12 cover only slots 0 to
        /// 11. Slot 12 is reachable through the setters and through a static12 element. save writes
        /// slots 0 to 11 only.
        /// </summary>
        private int[]           m_labelStaticX = new int[13];
        private int[]           m_labelStaticY = new int[13];
        private int[]           m_labelStaticLayer = new int[13];
        private int[]           m_last_StaticX = new int[13];
        private int[]           m_last_StaticY = new int[13];       // working copy
        private string[]        m_last_StaticText = new string[13];       // working copy

        // label fields. (ie. TestName, RunId, Site)
        private bool            m_labelEnable       = false;    // T = print the label defined in the attached file, F = nothing labelled
        private string          m_label             = "** LABEL **";
        private string m_labelTitle1 = "";
        private string m_labelTitle2 = "";
        private string m_labelTitle3 = "";
        private string m_labelTitle4 = "";
        private string m_labelTitle5 = "";
        private string m_labelTitle6 = "";
        private string m_labelTitle7 = "";
        private string m_labelTitle8 = "";
        private string m_labelTitle9 = "";
        private string m_labelTitle10 = "";
        private string m_labelTitle11 = "";
        private string m_labelTitle12 = "";

        private int             m_labelX            = 0;        // x position of overlay label field
        private int             m_labelY            = 0;        // y position of overlay label field
        private string          m_labelAlign        = "LEFT";   // align LEFT, CENTER, RIGHT from specified x posn

        /// <summary>
        /// Where and how long the label was last drawn, and its text. An empty m_lastLabel makes
        /// the next label pass write again.
        /// </summary>
        private int             m_last_labelX       = 0;        // working copy
        private int             m_last_labelY       = 0;        // working copy
        private int             m_last_labelLen     = 0;        // working copy
        private string          m_lastLabel;                    // working copy


        // fields (twelve)
        private int[]           m_fieldX = new int[12];
        /// <summary>
        /// Last-drawn copies for the twelve fields. The field pass compares them with the current
        /// arrays to decide what to erase and what to write.
        /// </summary>
        private int[]           m_last_fieldX = new int[12];       // working copy
        private int[]           m_fieldY = new int[12];
        private int[]           m_last_fieldY = new int[12];       // working copy
        private string[]        m_fieldText = new string[12];
        private string[]        m_last_fieldText = new string[12];    // working copy
        private int[]           m_fieldLayer = new int[12];
        private int[]           m_last_fieldLayer = new int[12];    // working copy
        private int[]           m_fieldWidth = new int[12];
               

        // event fields
        private bool            m_eventEnable       = false;    // T = print the event defined in the attached file, F = nothing event
        private string          m_event             = "** EVENT **";
        /// <summary>
        /// Event and comment queued by showEvent when a new pair arrives less than two passes after
        /// the previous one. When the countdown reaches 0, they move into m_event and m_comment.
        /// </summary>
        private string m_eventPending = "";
        private int             m_eventX            = 0;        // x position of overlay event field
        private int             m_eventY            = 0;        // y position of overlay event field
        private string          m_eventAlign        = "LEFT";   // align LEFT, CENTER, RIGHT from specified x posn

        private int             m_last_eventX       = 0;        // working copy
        private int             m_last_eventY       = 0;        // working copy
        private int             m_last_eventLen     = 0;        // working copy
        private string          m_lastEvent;                    // working copy

        // comment fields
        private bool            m_commentEnable     = false;    // T = print the comment defined in the attached file, F = nothing commented
        private string          m_comment           = "** COMMENT **";
        private string m_commentPending = "";
        private int             m_commentX          = 0;        // x position of overlay comment field
        private int             m_commentY          = 0;        // y position of overlay comment field
        private string          m_commentAlign      = "LEFT";   // align LEFT, CENTER, RIGHT from specified x posn
        private int             m_commentMaxWidth   = 0;        // max width of the comment field, 0 = no limit

        private int             m_last_commentX     = 0;        // working copy
        private int             m_last_commentY     = 0;        // working copy
        private int             m_last_commentLen   = 0;        // working copy
        private string          m_lastComment;                  // working copy

        // autoclear fields
        private bool            m_autoclearEnable   = true;     // T = autoclear the event and comment after timeout,
                                                                // F = manually clear the event and comments.
        private int             m_autoclearTimeout  = 0;        // timeout in refresh tics


        /// <summary>
        /// Sets defaults only: it reads no file and opens no device, so nothing is drawn until the
        /// overlay is enabled. Field rows default to 1 to 12, every layer to 15, and all text and
        /// last-drawn copies to empty.
        /// </summary>
        public overlay()
        {
            m_currentFilename = "";         // quick load method

            // deal with config settings
            m_autoclearEnable = true;
            m_datetimeUseSTD = true;

            m_overlayDevice = "COM1:";      // port overlay is connected to
            m_templatePath = "template.ovl";// overlay page definition

            // deal with widget settings
            m_label = "** LABEL **";
            m_labelAlign = "LEFT";

            m_datetimeFormat = "dd/MM/yyyy HH:mm:ss.fff";
            m_datetimeAlign = "LEFT";

            m_datetime2Format = "HH:mm:ss";
            m_datetime2Align = "LEFT";

            m_event = "** EVENT **";
            m_eventPending = "";
            m_eventAlign = "LEFT";

            m_comment = "** COMMENT **";
            m_commentPending = "";
            m_commentAlign = "LEFT";

            m_clsOnClose = true;

            m_autoRefreshEnable = true;
            m_autoRefreshPeriod = 60;   // set a long refresh to stop 'flushing' of COM port

            m_labelStatic = new string[13];
            m_labelStaticX = new int[13];
            m_labelStaticY = new int[13];
            m_labelStaticLayer = new int[13];
            m_last_StaticX = new int[13];
            m_last_StaticY = new int[13];
            m_last_StaticText = new string[13];

            m_fieldX = new int[12];
            m_last_fieldX = new int[12];
            m_fieldY = new int[12];
            m_last_fieldY = new int[12];
            m_fieldWidth = new int[12];
            m_fieldText = new string[12];
            m_last_fieldText = new string[12];
            m_fieldLayer = new int[12];
            m_last_fieldLayer = new int[12];

            // Fills the twelve field slots and the first twelve static slots in one loop; the
            // thirteenth static slot is set after the loop because the static arrays are one
            // longer. The last-drawn copies start equal to the current values, so nothing is
            // written until a value changes or refresh blanks the copies.
            for (int i = 0; i < 12; i++)
            {
                m_fieldX[i] = 0;
                m_last_fieldX[i] = 0;
                m_fieldY[i] = i + 1;
                m_last_fieldY[i] = i + 1;
                m_fieldWidth[i] = 0;
                m_labelStatic[i] = "";
                m_labelStaticX[i] = 0;
                m_labelStaticY[i] = 0;
                m_labelStaticLayer[i] = 15;
                m_last_StaticX[i] = 0;
                m_last_StaticY[i] = 0;
                m_last_StaticText[i] = "";
                m_fieldText[i] = "";
                m_last_fieldText[i] = "";
                m_fieldLayer[i] = 15;
                m_last_fieldLayer[i] = 15;
            }
            m_labelStatic[12] = "";
            m_labelStaticX[12] = 0;
            m_labelStaticY[12] = 0;
            m_labelStaticLayer[12] = 15;
            m_last_StaticX[12] = 0;
            m_last_StaticY[12] = 0;
            m_last_StaticText[12] = "";
        }


        /// <summary>
        /// Overlay class instantiation via configuration file.
        /// </summary>
        /// 
        public overlay(string a_filename)
        {
            // Stored first, so load sees a name already set and keeps this one as the current
            // file.
            m_currentFilename = a_filename;
            m_autoclearEnable = true;
            m_datetimeUseSTD = true;

            m_overlayDevice = "COM1:";
            // Derives the template name from the configuration name: overlay-cam1.xml becomes
            // template-cam1.ovl. load then replaces templatePath with its fixed default before
            // parsing, so the derived name survives only when the XML cannot be loaded.
            if (m_currentFilename.Contains("overlay-"))
            {
                m_templatePath = m_currentFilename.Replace("overlay-", "template-");
                m_templatePath = m_templatePath.Replace(".xml", ".ovl");
            }
            else m_templatePath = "template.ovl";

            // deal with widget settings
            m_label = "** LABEL **";
            m_labelAlign = "LEFT";

            m_datetimeFormat = "dd/MM/yyyy HH:mm:ss.fff";
            m_datetimeAlign = "LEFT";

            m_datetime2Format = "HH:mm:ss";
            m_datetime2Align = "LEFT";

            m_event = "** EVENT **";
            m_eventAlign = "LEFT";

            m_comment = "** COMMENT **";
            m_commentAlign = "LEFT";

            m_eventPending = "";
            m_commentPending = "";

            m_autoRefreshEnable = true;
            m_autoRefreshPeriod = 60;   // set a long refresh to stop 'flushing' of COM port

            m_labelStatic = new string[13];
            m_labelStaticX = new int[13];
            m_labelStaticY = new int[13];
            m_labelStaticLayer = new int[13];
            m_last_StaticX = new int[13];
            m_last_StaticY = new int[13];
            m_last_StaticText = new string[13];

            m_fieldX = new int[12];
            m_last_fieldX = new int[12];
            m_fieldY = new int[12];
            m_last_fieldY = new int[12];
            m_fieldWidth = new int[12];
            m_fieldText = new string[12];
            m_last_fieldText = new string[12];
            m_fieldLayer = new int[12];
            m_last_fieldLayer = new int[12];

            for (int i = 0; i < 12; i++)
            {
                m_fieldX[i] = 0;
                m_last_fieldX[i] = 0;
                m_fieldY[i] = i + 1;
                m_last_fieldY[i] = i + 1;
                m_fieldWidth[i] = 0;
                m_labelStatic[i] = "";
                m_labelStaticX[i] = 0;
                m_labelStaticY[i] = 0;
                m_labelStaticLayer[i] = 15;
                m_last_StaticX[i] = 0;
                m_last_StaticY[i] = 0;
                m_last_StaticText[i] = "";
                m_fieldText[i] = "";
                m_last_fieldText[i] = "";
                m_fieldLayer[i] = 15;
                m_last_fieldLayer[i] = 15;
            }
            m_labelStatic[12] = "";
            m_labelStaticX[12] = 0;
            m_labelStaticY[12] = 0;
            m_labelStaticLayer[12] = 15;
            m_last_StaticX[12] = 0;
            m_last_StaticY[12] = 0;
            m_last_StaticText[12] = "";

            // if the filename is set then update all internal values
            // otherwise assume defaults
            load(m_currentFilename);

            // load has already tried to open when the file enabled the overlay. cf_openOverlay
            // does nothing if that attempt succeeded, so this call is a second attempt only when
            // the first open failed.
            if (m_overlayEnable)
            {
                cf_openOverlay();
            }
        }

        /// <summary>
        /// Closes the connection from the finalizer, so an instance dropped while open releases the
        /// manager window and SDK object only when the garbage collector finalizes it.
        /// </summary>
        ~overlay()
        {
            cf_closeOverlay();
        }

        /// <summary>
        /// Sets the countdown to 1 and drops any queue. The full update it triggers counts down to
        /// 0 and blanks the event and comment, provided autoclear is enabled; with autoclear off,
        /// the countdown reaches 0 and the text stays.
        /// </summary>
        public void clearEvent()
        {
            ii_autoClearTicRemaining = 1;
            m_eventPending = "";
            m_commentPending = "";
            cf_overlayUpdateEx("");
        }
        /// <summary>
        /// While autoclear is on and an event is showing, a new pair that arrives less than two
        /// passes into the timeout is queued instead of replacing it. For example, timeout 20 with
        /// 19 remaining gives 1 pass elapsed, so the pair is queued and the countdown set to 2. The
        /// next two full updates bring it to 0, and the queued pair is shown with a fresh
        /// countdown.
        /// </summary>
        public void showEvent(string aEvent, string aComment)
        {
            if (m_autoclearEnable && m_event != "")
            {
                int pend = m_autoclearTimeout - ii_autoClearTicRemaining;   // time into the timeout period
                if (pend < 2)// time into the display is less than 2 tics
                {
                    ii_autoClearTicRemaining = 2;
                    m_eventPending = aEvent;
                    m_commentPending = aComment;
                    return;
                }
            }
            m_event = aEvent;
            // Same truncation rule as commentText; a null aComment throws NullReferenceException
            // here.
            m_comment = (aComment.Length > m_commentMaxWidth && m_commentMaxWidth != 0) ? aComment.Substring(0, m_commentMaxWidth) : aComment;
            ii_autoClearTicRemaining = m_autoclearTimeout;
            // The full update also counts the fresh countdown down by one, so the pair is first
            // shown with the timeout minus one pass left.
            cf_overlayUpdateEx("");
        }
        /*
         * cf_openOverlay
        *   open the overlay comm port for write.
        */
        private bool cf_openOverlay()
        {
            // Does nothing and returns false when already open. Each attempt creates a new manager
            // window and SDK object, wires the callback, then opens the device with the configured
            // device name, width and height.
            if (!ib_isOpen)
            {
                iw_OverlayManager = new overlayManager(il_msgID);

                // The window is shown and then hidden, so it exists off screen while its Handle is
                // passed to SetCallback.
                iw_OverlayManager.Show();
                iw_OverlayManager.Visible = false;

                ix_sdk = new PelnoVoVTXT();

                // overlayManagerCallback receives the manager's messages; message 0 is the one
                // that drives flush.
                OverlayManagerCallback cbMethod = new OverlayManagerCallback(overlayManagerCallback);  // build the callback object
                iw_OverlayManager.setCallback(cbMethod);

                // ix_sdk is passed by ref, so the object the manager leaves in it is the one
                // opened below.
                iw_OverlayManager.Initialise_VTXT(this, ref ix_sdk);

                if (ix_sdk.Open(overlayDevice, m_overlayWidth, m_overlayHeight))
                {
                    // Registers the hidden window and the message ID with the SDK after Open
                    // succeeds.
                    ix_sdk.SetCallback((int)iw_OverlayManager.Handle, il_msgID);

                    // Blocks the calling thread for half a second before the overlay is marked
                    // open and written to.
                    System.Threading.Thread.Sleep(500);

                    // Set before the template load and refresh because cls, updateLine and
                    // writeLine return without writing while this flag is false.
                    ib_isOpen = true;

                    if (m_templateAutoLoad) loadOverlayText(m_templatePath, 0);
                    // Blanks the last-drawn copies so that the first flush writes every enabled
                    // widget over the newly loaded page.
                    refresh();

                    // The font argument is the column count as text, for example "52" at the
                    // default width.
                    ix_sdk.SetFont(m_overlayWidth.ToString());

                    return true;
                }
                else
                {
                    // The callback is registered even when Open fails. ib_isOpen stays false, so
                    // flush and the drawing methods return without writing, and the new manager
                    // and SDK objects stay assigned.
                    ix_sdk.SetCallback((int)iw_OverlayManager.Handle, il_msgID);

                    return false;
                }
            }
            else
                return false;
        }
        /*
         * cf_closeOverlay
        *   closed comm port
        *   
        */
        private bool cf_closeOverlay()
        {
            // Acts only while open: it shuts down the manager and the SDK and drops both
            // references, so isOverlayShm reports false until the next successful open. Returns
            // false in every case.
            if (ib_isOpen)
            {
                iw_OverlayManager.Shutdown(false);
                ix_sdk.Shutdown();

                ib_isOpen = false;

                iw_OverlayManager = null;
                ix_sdk = null;
            }
            return false;
        }
        /*
         * isOverlayOpen
        *   report if the overlay hardware is open
        *   
        */
        public bool isOverlayOpen()
        {
            return ib_isOpen;
        }
        public string getOverlayStatus()
        {
            if (ib_isOpen)
                return "open";
            else
                return "closed";
        }
        /// <summary>
        /// Returns false when no SDK object exists; otherwise it returns the SDK's own result.
        /// </summary>
        public bool setOverlayFont(string asFont)
        {
            if (ix_sdk != null)
            {
                return ix_sdk.SetFont(asFont);
            }
            else return false;
        }
        /// <summary>
        /// overlay::load Method.
        /// 
        /// Reloads the XML configuration file set as the current file name.
        /// </summary>
        public void load()
        {
            // Does nothing when no configuration file has been set.
            if (m_currentFilename != "") load(m_currentFilename);
        }
        /// <summary>
        /// Parses text such as "10,3,2" into column 10, row 3 and layer 2, splitting on commas and
        /// spaces. Parsing stops at the first part that fails. For "10,3", X and Y are set, the
        /// missing third part throws, the layer stays 15 and false is returned. For "10, 3", the
        /// empty middle part throws, so Y stays 0. A null node sets X and Y to 0 but leaves the
        /// layer untouched.
        /// </summary>
        private bool extractLocation(XmlNode aNode, ref int aX, ref int aY, ref int aLayer )
        {
            if (aNode == null)
            {
                aX = aY = 0;
                return false;
            }
            string lTemp = Convert.ToString(aNode.Value);

            string[] lTemps = lTemp.Split(',', ' ');
            aX = 0;
            aY = 0;
            aLayer = 15;
            try
            {
                aX = Convert.ToInt32(lTemps[0]);
                aY = Convert.ToInt32(lTemps[1]);
                aLayer = Convert.ToInt32(lTemps[2]);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Records fileName as the current file only when none is set. An unreadable or malformed
        /// file returns false, with every setting and the connection unchanged. Otherwise the open
        /// connection is closed, the values are applied, and the overlay reopens at the end if the
        /// file left it enabled.
        /// </summary>
        public bool load(string fileName)
        {
            if (m_currentFilename == "")
            {
                m_currentFilename = fileName;
            }

            XmlDocument xDoc = new XmlDocument();
            // With a null resolver, external entities and DTDs that the file references are not
            // fetched while loading.
            xDoc.XmlResolver = null;
            try
            {
                xDoc.Load(fileName);
                ib_isLoaded = true;
            }
            catch (Exception)
            {
                ib_isLoaded = false;
                return false;
            }		
            if(ib_isOpen)cf_closeOverlay();
            // Reset before parsing, so a file without a templatePath element ends up with this
            // fixed default rather than the previous or derived path.
            m_templatePath = @"C:\PelnoVoOWTemplate.ovl";

            // Matches OverlayConfig elements anywhere in the document. If there are several, their
            // children are applied in document order and later values win.
            XmlNodeList List = xDoc.GetElementsByTagName("OverlayConfig");
            for (int n = 0; n < List.Count; n++)
            {
                foreach (XmlNode node in List[n].ChildNodes)
                {
                    // Each known element name sets one value, and an element with no child node
                    // resets that value to a default. These defaults differ in places from the
                    // constructor's: width and height become 0, datetimeUseSTD false,
                    // commentMaxWidth 20 and autoclearTimeout 20. Text that does not parse as a
                    // number or boolean makes Convert throw out of load after the connection has
                    // already been closed.
                    switch (node.Name)
                    {
                        // config
                        case "overlayDevice":   if (node.FirstChild == null)m_overlayDevice = "COM1:"; else m_overlayDevice = Convert.ToString(node.FirstChild.Value); break;
                        case "overlayHeight":   if (node.FirstChild == null)m_overlayHeight = 0; else m_overlayHeight = Convert.ToInt32(node.FirstChild.Value); break;
                        case "overlayWidth":    if (node.FirstChild == null)m_overlayWidth = 0; else m_overlayWidth = Convert.ToInt32(node.FirstChild.Value); break;
                        case "overlayEnable":   if (node.FirstChild == null)m_overlayEnable = false; else m_overlayEnable = Convert.ToBoolean(node.FirstChild.Value); break;
                        case "clsOnClose":      if (node.FirstChild == null)m_clsOnClose = true; else m_clsOnClose = Convert.ToBoolean(node.FirstChild.Value); break;
                        case "autoRefreshEnable": if (node.FirstChild == null) m_autoRefreshEnable = true; else m_autoRefreshEnable = Convert.ToBoolean(node.FirstChild.Value); break;
                        case "autoRefreshPeriod": if (node.FirstChild == null) m_autoRefreshPeriod = 60; else m_autoRefreshPeriod = Convert.ToInt32(node.FirstChild.Value); break;
                        case "templateAutoLoad": if (node.FirstChild == null)m_templateAutoLoad = false; else m_templateAutoLoad = Convert.ToBoolean(node.FirstChild.Value); break;
                        case "templatePath":    if (node.FirstChild == null)m_templatePath = @"C:\PelnoVoOWTemplate.ovl"; else m_templatePath = Convert.ToString(node.FirstChild.Value); break;

                        // widgets

                        // Date and time
                        case "datetimeEnable":  if (node.FirstChild == null)m_datetimeEnable = false; else m_datetimeEnable = Convert.ToBoolean(node.FirstChild.Value); break;
                        case "datetimeUseSTD":  if (node.FirstChild == null)m_datetimeUseSTD = false; else m_datetimeUseSTD = Convert.ToBoolean(node.FirstChild.Value); break;
                        case "datetimeFormat":  if (node.FirstChild == null)m_datetimeFormat = ""; else m_datetimeFormat = Convert.ToString(node.FirstChild.Value); break;
                        case "datetimeX":       if (node.FirstChild == null)m_datetimeX = 0; else m_datetimeX = Convert.ToInt32(node.FirstChild.Value); break;
                        case "datetimeY":       if (node.FirstChild == null)m_datetimeY = 0; else m_datetimeY = Convert.ToInt32(node.FirstChild.Value); break;
                        case "datetimeAlign":   if (node.FirstChild == null)m_datetimeAlign = "LEFT"; else m_datetimeAlign = Convert.ToString(node.FirstChild.Value); break;
                        case "datetime2Enable": if (node.FirstChild == null)m_datetime2Enable = false; else m_datetime2Enable = Convert.ToBoolean(node.FirstChild.Value); break;
                        case "datetime2Format": if (node.FirstChild == null)m_datetime2Format = ""; else m_datetime2Format = Convert.ToString(node.FirstChild.Value); break;
                        case "datetime2X":      if (node.FirstChild == null)m_datetime2X = 0; else m_datetime2X = Convert.ToInt32(node.FirstChild.Value); break;
                        case "datetime2Y":      if (node.FirstChild == null)m_datetime2Y = 0; else m_datetime2Y = Convert.ToInt32(node.FirstChild.Value); break;
                        case "datetime2Align":  if (node.FirstChild == null)m_datetime2Align = "LEFT"; else m_datetime2Align = Convert.ToString(node.FirstChild.Value); break;

                        // STATIC labels
                        case "staticEnable":    if (node.FirstChild == null)m_staticEnable = false; else m_staticEnable = Convert.ToBoolean(node.FirstChild.Value); break;
                        case "labelStatic1":    if (node.FirstChild == null)m_labelStatic[0] = ""; else m_labelStatic[0] = Convert.ToString(node.FirstChild.Value); break;
                        case "labelStatic2":    if (node.FirstChild == null)m_labelStatic[1] = ""; else m_labelStatic[1] = Convert.ToString(node.FirstChild.Value); break;
                        case "labelStatic3":    if (node.FirstChild == null)m_labelStatic[2] = ""; else m_labelStatic[2] = Convert.ToString(node.FirstChild.Value); break;
                        case "labelStatic4":    if (node.FirstChild == null)m_labelStatic[3] = ""; else m_labelStatic[3] = Convert.ToString(node.FirstChild.Value); break;
                        case "labelStatic5":    if (node.FirstChild == null)m_labelStatic[4] = ""; else m_labelStatic[4] = Convert.ToString(node.FirstChild.Value); break;
                        case "labelStatic6":    if (node.FirstChild == null)m_labelStatic[5] = ""; else m_labelStatic[5] = Convert.ToString(node.FirstChild.Value); break;
                        case "labelStatic7":    if (node.FirstChild == null)m_labelStatic[6] = ""; else m_labelStatic[6] = Convert.ToString(node.FirstChild.Value); break;
                        case "labelStatic8":    if (node.FirstChild == null)m_labelStatic[7] = ""; else m_labelStatic[7] = Convert.ToString(node.FirstChild.Value); break;
                        case "labelStatic9":    if (node.FirstChild == null)m_labelStatic[8] = ""; else m_labelStatic[8] = Convert.ToString(node.FirstChild.Value); break;
                        case "labelStatic10":    if (node.FirstChild == null)m_labelStatic[9] = ""; else m_labelStatic[9] = Convert.ToString(node.FirstChild.Value); break;
                        case "labelStatic11":    if (node.FirstChild == null)m_labelStatic[10] = ""; else m_labelStatic[10] = Convert.ToString(node.FirstChild.Value); break;
                        case "labelStatic12":    if (node.FirstChild == null)m_labelStatic[11] = ""; else m_labelStatic[11] = Convert.ToString(node.FirstChild.Value); break;
                        // The labelStaticNlocn elements hold "x,y,layer" as save writes it.
                        // extractLocation writes straight into the static arrays through ref, and
                        // its result is not checked.
                        case "labelStatic1locn": extractLocation(node.FirstChild, ref m_labelStaticX[0], ref m_labelStaticY[0], ref m_labelStaticLayer[0]); break;
                        case "labelStatic2locn": extractLocation(node.FirstChild, ref m_labelStaticX[1], ref m_labelStaticY[1], ref m_labelStaticLayer[1]); break;
                        case "labelStatic3locn": extractLocation(node.FirstChild, ref m_labelStaticX[2], ref m_labelStaticY[2], ref m_labelStaticLayer[2]); break;
                        case "labelStatic4locn": extractLocation(node.FirstChild, ref m_labelStaticX[3], ref m_labelStaticY[3], ref m_labelStaticLayer[3]); break;
                        case "labelStatic5locn": extractLocation(node.FirstChild, ref m_labelStaticX[4], ref m_labelStaticY[4], ref m_labelStaticLayer[4]); break;
                        case "labelStatic6locn": extractLocation(node.FirstChild, ref m_labelStaticX[5], ref m_labelStaticY[5], ref m_labelStaticLayer[5]); break;
                        case "labelStatic7locn": extractLocation(node.FirstChild, ref m_labelStaticX[6], ref m_labelStaticY[6], ref m_labelStaticLayer[6]); break;
                        case "labelStatic8locn": extractLocation(node.FirstChild, ref m_labelStaticX[7], ref m_labelStaticY[7], ref m_labelStaticLayer[7]); break;
                        case "labelStatic9locn": extractLocation(node.FirstChild, ref m_labelStaticX[8], ref m_labelStaticY[8], ref m_labelStaticLayer[8]); break;
                        case "labelStatic10locn": extractLocation(node.FirstChild, ref m_labelStaticX[9], ref m_labelStaticY[9], ref m_labelStaticLayer[9]); break;
                        case "labelStatic11locn": extractLocation(node.FirstChild, ref m_labelStaticX[10], ref m_labelStaticY[10], ref m_labelStaticLayer[10]); break;
                        case "labelStatic12locn": extractLocation(node.FirstChild, ref m_labelStaticX[11], ref m_labelStaticY[11], ref m_labelStaticLayer[11]); break;

                        // Test Label 
                        case "labelEnable":     if (node.FirstChild == null)m_labelEnable = false; else m_labelEnable = Convert.ToBoolean(node.FirstChild.Value); break;
                        case "label":           if (node.FirstChild == null)m_label = ""; else m_label = Convert.ToString(node.FirstChild.Value); break;
                        case "labelX":          if (node.FirstChild == null)m_labelX = 0; else m_labelX = Convert.ToInt32(node.FirstChild.Value); break;
                        case "labelY":          if (node.FirstChild == null)m_labelY = 0; else m_labelY = Convert.ToInt32(node.FirstChild.Value); break;
                        case "labelAlign":      if (node.FirstChild == null)m_labelAlign = "LEFT"; else m_labelAlign = Convert.ToString(node.FirstChild.Value); break;
                        case "labelTitle1":     if (node.FirstChild == null) m_labelTitle1 = ""; else m_labelTitle1 = Convert.ToString(node.FirstChild.Value); break;
                        case "labelTitle2":     if (node.FirstChild == null) m_labelTitle2 = ""; else m_labelTitle2 = Convert.ToString(node.FirstChild.Value); break;
                        case "labelTitle3":     if (node.FirstChild == null) m_labelTitle3 = ""; else m_labelTitle3 = Convert.ToString(node.FirstChild.Value); break;
                        case "labelTitle4":     if (node.FirstChild == null) m_labelTitle4 = ""; else m_labelTitle4 = Convert.ToString(node.FirstChild.Value); break;
                        case "labelTitle5":     if (node.FirstChild == null) m_labelTitle5 = ""; else m_labelTitle5 = Convert.ToString(node.FirstChild.Value); break;
                        case "labelTitle6":     if (node.FirstChild == null) m_labelTitle6 = ""; else m_labelTitle6 = Convert.ToString(node.FirstChild.Value); break;
                        case "labelTitle7":     if (node.FirstChild == null) m_labelTitle7 = ""; else m_labelTitle7 = Convert.ToString(node.FirstChild.Value); break;
                        case "labelTitle8":     if (node.FirstChild == null) m_labelTitle8 = ""; else m_labelTitle8 = Convert.ToString(node.FirstChild.Value); break;
                        case "labelTitle9":     if (node.FirstChild == null) m_labelTitle9 = ""; else m_labelTitle9 = Convert.ToString(node.FirstChild.Value); break;
                        case "labelTitle10":    if (node.FirstChild == null)m_labelTitle10 = ""; else m_labelTitle10 = Convert.ToString(node.FirstChild.Value); break;
                        case "labelTitle11":    if (node.FirstChild == null)m_labelTitle11 = ""; else m_labelTitle11 = Convert.ToString(node.FirstChild.Value); break;
                        case "labelTitle12":    if (node.FirstChild == null)m_labelTitle12 = ""; else m_labelTitle12 = Convert.ToString(node.FirstChild.Value); break;
                            
                        // Event
                        case "eventEnable":     if (node.FirstChild == null)m_eventEnable = false; else m_eventEnable = Convert.ToBoolean(node.FirstChild.Value); break;
                        case "event":           if (node.FirstChild == null)m_event = ""; else m_event = Convert.ToString(node.FirstChild.Value); break;
                        case "eventX":          if (node.FirstChild == null)m_eventX = 0; else m_eventX = Convert.ToInt32(node.FirstChild.Value); break;
                        case "eventY":          if (node.FirstChild == null)m_eventY = 0; else m_eventY = Convert.ToInt32(node.FirstChild.Value); break;
                        case "eventAlign":      if (node.FirstChild == null)m_eventAlign = "LEFT"; else m_eventAlign = Convert.ToString(node.FirstChild.Value); break;

                        // Comment
                        case "commentEnable":   if (node.FirstChild == null)m_commentEnable = false; else m_commentEnable = Convert.ToBoolean(node.FirstChild.Value); break;
                        case "comment":         if (node.FirstChild == null)m_comment = ""; else m_comment = Convert.ToString(node.FirstChild.Value); break;
                        case "commentX":        if (node.FirstChild == null)m_commentX = 0; else m_commentX = Convert.ToInt32(node.FirstChild.Value); break;
                        case "commentY":        if (node.FirstChild == null)m_commentY = 0; else m_commentY = Convert.ToInt32(node.FirstChild.Value); break;
                        case "commentAlign":    if (node.FirstChild == null)m_commentAlign = "LEFT"; else m_commentAlign = Convert.ToString(node.FirstChild.Value); break;
                        case "commentMaxWidth": if (node.FirstChild == null)m_commentMaxWidth = 20; else m_commentMaxWidth = Convert.ToInt32(node.FirstChild.Value); break;

                            
                        case "autoclearEnable": if (node.FirstChild == null)m_autoclearEnable = true; else m_autoclearEnable = Convert.ToBoolean(node.FirstChild.Value); break;
                        case "autoclearTimeout":if (node.FirstChild == null)m_autoclearTimeout = 20; else m_autoclearTimeout = Convert.ToInt32(node.FirstChild.Value); break;

                        // Indexed names carry a 0-based suffix after a fixed prefix: fieldX3 gives
                        // Substring(6) = "3", which is slot 3. The staticX, staticY and
                        // staticLayer tests come before the plain static test because a name such
                        // as staticX0 also contains "static". These branches expect a text child
                        // and an index within the array. Names that match no test are ignored.
                        default:
                            if (node.Name.Contains("fieldX"))
                            {
                                int i = Convert.ToInt32(node.Name.Substring(6));
                                m_fieldX[i] = Convert.ToInt32(node.FirstChild.Value);
                            }
                            else if (node.Name.Contains("fieldY"))
                            {
                                int i = Convert.ToInt32(node.Name.Substring(6));
                                m_fieldY[i] = Convert.ToInt32(node.FirstChild.Value);
                            }
                            else if (node.Name.Contains("fieldWidth"))
                            {
                                int i = Convert.ToInt32(node.Name.Substring(10));
                                m_fieldWidth[i] = Convert.ToInt32(node.FirstChild.Value);
                            }
                            else if (node.Name.Contains("fieldLayer"))
                            {
                                int i = Convert.ToInt32(node.Name.Substring(10));
                                m_fieldLayer[i] = Convert.ToInt32(node.FirstChild.Value);
                            }
                            else if (node.Name.Contains("staticX"))
                            {
                                int i = Convert.ToInt32(node.Name.Substring(7));
                                m_labelStaticX[i] = Convert.ToInt32(node.FirstChild.Value);
                            }
                            else if (node.Name.Contains("staticY"))
                            {
                                int i = Convert.ToInt32(node.Name.Substring(7));
                                m_labelStaticY[i] = Convert.ToInt32(node.FirstChild.Value);
                            }
                            else if (node.Name.Contains("staticLayer"))
                            {
                                int i = Convert.ToInt32(node.Name.Substring(11));
                                m_labelStaticLayer[i] = Convert.ToInt32(node.FirstChild.Value);
                            }
                            else if (node.Name.Contains("static"))
                            {
                                // The suffix after "static" is the slot, so static12 fills slot
                                // 12, the one way the XML reaches the thirteenth static label.
                                int i = Convert.ToInt32(node.Name.Substring(6));
                                if (node.FirstChild == null) m_labelStatic[i] = ""; else m_labelStatic[i] = Convert.ToString(node.FirstChild.Value);
                            }
                            break;
                    }
                }
            }

            // Reopens with the loaded device, width and height. The open also autoloads the
            // template when configured and forces a full redraw.
            if(m_overlayEnable)cf_openOverlay();

            return true;
        }

        /// <summary>
        /// loadOverlayText
        /// 
        /// this writes up to 5 pages defined in the overlay tempate file.
        /// the template file is usually a .ovl file
        /// 
        /// It uses the supplied fileName if found or else the same name in the folder of the current file
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="pageToLoad"></param>
        /// <returns></returns>
        public bool loadOverlayText(string filename, int pageToLoad)
        {
            // Reads all five pages of the .ovl file into the cache but draws only pageToLoad. In
            // the file, \x01 stands for a blank cell, an empty or \x02 line for a blank row, and a
            // \x03 line ends a page. A page also ends after overlayHeight lines, at most 64.
            string                  filenameOvl = filename;
            StreamReader            reader;
            string                  line, rline;
            string                  ctrlerPageBuffer = new string(' ', m_overlayWidth);
            int                     count = 0;
            bool                    tstart = false;
            string                  tbuffer = "";

            if (!File.Exists(filenameOvl))
            {
                // Fallback: the given name in the folder of the current configuration file. The
                // method returns false if neither path exists.
                filenameOvl = qsrTools.dirname(m_currentFilename) + "/" + filename;
                if (!File.Exists(filenameOvl)) return false;
            }
            reader = new StreamReader(filenameOvl);
           
            // Clears the whole screen first, because blank rows of the new page are skipped rather
            // than written.
            cls();

            // prior is true when the previous page filled all its rows without reaching a \x03
            // line; fin records that the current page did end on one.
            bool prior = false, fin = false;
            for (int p = 0; p < ci_PAGE_MAX_PAGES; p++)
            {
                line = null;
                for (int y = 0; y < m_overlayHeight && y < ci_PAGE_MAX_LINES ; y++ )
                {
                    line = reader.ReadLine();

                    // EOF?
                    if (line == null)
                    {
                        // At end of file, the rest of this page is cached as blank rows, and every
                        // later page reads null at once and is blanked the same way.
                        for (; y < m_overlayHeight; y++)
                        {
                            is_page_lines[p, y] = '\x02'.ToString();
                        }
                        break;
                    }

                    // EOL null?
                    if (line == "") 
                    {
                        // An empty line is stored as \x02, so line[0] below can be read and the
                        // row is treated as blank.
                        line = '\x02'.ToString();  // null line
                    }

                    // EOP?
                    if (line[0] == '\x03') 
                    {
                        // EOP
                        if (prior)
                        {
                            // A \x03 at the very start of a page that follows a full page belongs
                            // to that full page, so it is skipped; y-- then continue brings y back
                            // to 0 for the next line. For example, at height 19 a page of 19 lines
                            // followed by \x03 stops the row loop before \x03 is read, prior is
                            // set, and the next page discards the terminator.
                            prior = false;
                            if (y == 0)
                            {
                                y--;
                                continue;
                            }
                        }
                        // The terminator ends the page early, and the remaining rows are cached as
                        // blank.
                        for (; y < m_overlayHeight; y++)
                        {
                            is_page_lines[p, y] = '\x02'.ToString();
                        }
                        fin = true;
                        break;
                    }

                    is_page_lines[p, y] = line;

                    #region create a buffer using \x01 for tabs
                    // Blank rows are cached but not written, since cls has already cleared them.
                    if (line[0] == '\x02') 
                    {
                        // line is empty
                    }
                    else
                    {
                        #region create buffer
                        // Pages other than the requested one are only cached.
                        if (p != pageToLoad) continue;

                        rline    = "";
                        // Decides what leading \x01 cells become. In serial mode they are counted
                        // into a start column and left out of the text. In shared-memory mode
                        // tstart starts true, so they are kept as spaces. For \x01\x01AB\x01C,
                        // serial mode writes "AB C" at column 2, and shared memory writes "  AB C"
                        // as the whole row. Blanks after the last visible character stay in
                        // tbuffer, which is never flushed, so they are dropped.
                        tstart  = isOverlayShm;
                        count = 0;
                        tbuffer = "";
                        // Decoding stops at overlayWidth, so longer template lines are cut to the
                        // screen width.
                        for (int x = 0; x < m_overlayWidth && x < (int)line.Length; x++)
                        {
                            if (line[x] == '\x01')
                            {
                                if (!tstart) count++; else tbuffer += ' ';
                            }
                            else if (line[x] == ' ')
                            {
                                tbuffer += ' ';
                            }
                            else
                            {
                                if (tbuffer != "")
                                {
                                    rline += tbuffer;
                                    tbuffer = "";
                                }
                                tstart = true;
                                rline += line[x];
                            }
                        }
                        
                        #endregion
                        if(isOverlayShm)updateLine(y, rline);
                        else writeLine(count, y, rline);
                    }
                    #endregion
                }

                // prior is set for the next page only when this page ended by filling its rows.
                // fin = false is a separate statement and runs unconditionally.
                if (!fin) prior = true; fin = false;

            }
            reader.Close();

            // Records five pages as loaded whatever the file held; missing pages are blank in the
            // cache.
            ii_page_numberLoaded = ci_PAGE_MAX_PAGES;
            ii_page_currentIndex = pageToLoad;
            return true;
            
        }
        /// <summary>
        /// loadOverlayText
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="pageToLoad"></param>
        /// <param name="a_lines"></param>
        /// <param name="a_maxWidth"></param>
        /// <param name="a_maxHeight"></param>
        /// <returns></returns>
        public bool loadOverlayText(string filename, int pageToLoad, System.Windows.Forms.Label[] a_lines, int a_nLines, int a_maxWidth, int a_maxHeight, bool a_writeToOverlay)
        {
            // Editor version of the loader. It reads all five pages into the cache, fills the
            // label controls with the requested page and, when a_writeToOverlay is set, also
            // writes the page to the overlay. Pages end after a_maxHeight rows, at most 64,
            // instead of overlayHeight. A file that cannot be found or opened returns false before
            // the screen is touched.
            string                  filenameOvl = filename;
            StreamReader            reader;
            string                  line, rline, rlines;
            int                     count = 0;
            bool                    tstart = false;
            string                  tbuffer = "";

            if (!File.Exists(filenameOvl))
            {
                filenameOvl = qsrTools.dirname(m_currentFilename) + "/" + filename;
                if (!File.Exists(filenameOvl)) return false;
            }
            try
            {
                reader = new StreamReader(filenameOvl);
            }
            catch
            {
                return false;
            }
            
           
            // The screen is cleared only when writing to the overlay. In serial mode blank rows
            // are not written, so this clear is what removes old text from them.
            if (a_writeToOverlay) cls();

            bool prior = false, fin = false;
            for (int p = 0; p < ci_PAGE_MAX_PAGES; p++)
            {
                line = null;
                for (int y = 0; y < a_maxHeight && y < ci_PAGE_MAX_LINES; y++)
                {
                    line = reader.ReadLine();

                    // EOF?
                    if (line == null)
                    {
                        // At end of file, the remaining rows of the page are cached as blank. For
                        // the page being shown, the labels get a_maxWidth spaces and shared-memory
                        // rows are written blank.
                        for (; y < a_maxHeight; y++)
                        {
                            is_page_lines[p, y] = '\x02'.ToString();
                            if (p == pageToLoad)
                            {
                                if(y < a_nLines) a_lines[y].Text = new string(' ', a_maxWidth);
                                if (a_writeToOverlay)
                                {
                                    if(isOverlayShm) updateLine(y, a_lines[y].Text);
                                }
                            }
                        }
                        break;
                    }

                    // EOL null?
                    if (line == "")
                    {
                        line = '\x02'.ToString();  // null line
                    }

                    // EOP?
                    if (line[0] == '\x03')
                    {
                        // EOP
                        if (prior)
                        {
                            // A terminator that follows a full page is handled as in the other
                            // loader: it is skipped and y is reset to 0.
                            prior = false;
                            if (y == 0)
                            {
                                y--;
                                continue;
                            }
                        }
                        for (; y < a_maxHeight; y++)
                        {
                            is_page_lines[p, y] = '\x02'.ToString();
                            if (p == pageToLoad)
                            {
                                if (y < a_nLines) a_lines[y].Text = new string(' ', a_maxWidth);
                                if (a_writeToOverlay)
                                {
                                    if (isOverlayShm) updateLine(y, a_lines[y].Text);
                                }
                            }
                        }
                        fin = true;
                        break;
                    }

                    is_page_lines[p, y] = line;

                    #region create a buffer using \x01 for tabs
                    // Only the requested page goes to the labels and the overlay; the block below
                    // is plain scoping.
                    if (p != pageToLoad) continue;
                    {
                        rline = "";
                        rlines = "";
                        if (line[0] == '\x02')
                        {
                            if (y < a_nLines) a_lines[y].Text = new string(' ', a_maxWidth);
                            if (a_writeToOverlay)
                            {
                                if (isOverlayShm) updateLine(y, a_lines[y].Text);
                            }
                        }
                        else
                        {
                            // Here tstart always starts false, so leading \x01 cells are counted
                            // into the serial start column in both modes. Two strings are built.
                            // rline keeps every cell, with tabs as spaces, for the labels and
                            // shared-memory rows. rlines keeps the text from the first visible
                            // character, with interior blanks, for writeLine at column count.
                            tstart = false;
                            count = 0;
                            tbuffer = "";
                            for (int x = 0; x < a_maxWidth && x < (int)line.Length; x++)
                            {
                                if (line[x] == '\x01')
                                {
                                    rline += ' ';
                                    if (!tstart) count++; else tbuffer += ' ';
                                }
                                else if (line[x] == ' ')
                                {
                                    rline += ' ';
                                    tbuffer += ' ';
                                }
                                else
                                {
                                    if (tbuffer != "")
                                    {
                                        rlines += tbuffer;
                                        tbuffer = "";
                                    }
                                    tstart = true;
                                    rline += line[x];
                                    rlines += line[x];
                                }
                            }

                            if (y < a_nLines)
                            {
                                // Pads the label to a_maxWidth. With a width of 52 and a
                                // 10-character row, 42 spaces are added, so every label line has
                                // the length saveOverlayText indexes up to.
                                if (rline.Length < a_maxWidth) a_lines[y].Text = rline + new string(' ', a_maxWidth - rline.Length); else a_lines[y].Text = rline;
                            }
                            if (a_writeToOverlay)
                            {
                                // Shared-memory mode writes the padded label text as the row. That
                                // text is assigned only when y < a_nLines, so a_nLines must cover
                                // the rows written.
                                if (isOverlayShm) updateLine(y, a_lines[y].Text);
                                else writeLine(count, y, rlines);
                            }
                        }
                    }
                    #endregion
                }

                // Same page-boundary bookkeeping as in the other loader.
                if (!fin) prior = true; fin = false;

            }
            ii_page_currentIndex = pageToLoad; ii_page_numberLoaded = ci_PAGE_MAX_PAGES;
            reader.Close();
            // draw Page one
            if (isOverlayShm) ix_sdk.UpdateOverlayShm();
            // Blanks the widgets' last-drawn copies so that the next flush writes them over the
            // new page.
            refresh();
            return true;

        }
        /// <summary>
        /// saveOverlayText
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="currentPageToUpdate"></param>
        /// <returns></returns>
        public bool saveOverlayText(string filename, int currentPageToUpdate, System.Windows.Forms.Label[] a_lines, int a_nLines, int a_maxWidth, int a_maxHeight)
        {
            // Writes all five pages, a_nLines rows each, with a \x03 terminator line after every
            // page. Pages other than currentPageToUpdate come from the cache. The current page is
            // re-encoded from the label texts, and the cache is updated to match. A name with no
            // folder, as qsrTools.dirname reports it, is placed next to the current configuration
            // file.
            string filenameOvl = filename;

            if (filenameOvl == "") filenameOvl = m_currentFilename;

            string testDir = qsrTools.dirname(filename);
            if (testDir == "")
            {
                filenameOvl = qsrTools.dirname(m_currentFilename) + "/" + filename;
            }

            try
            {
                // Opens the file for overwrite. A failure here, such as a missing folder or a
                // locked file, falls to the outer catch and returns false.
                StreamWriter writer = new StreamWriter(filenameOvl, false);    // wont append

                string buffer, line;
                bool coll;
                bool end;
                int ftr;
                try
                {
                    for (int page = 0; page < ci_PAGE_MAX_PAGES; page++)
                    {
                        for (int y = 0; y < a_nLines; y++)
                        {
                            if (page != currentPageToUpdate)
                            {
                                line = is_page_lines[page, y];
                                // An empty cached row is saved as \x02. A null row, from a page
                                // never loaded, goes through WriteLine as an empty line, which the
                                // loaders read back as blank.
                                if (line == "")
                                {
                                    line = '\x02'.ToString();  // null line
                                }
                            }
                            else
                            {
                                // Encodes one label row. Leading spaces become \x01, an all-blank
                                // row becomes \x02, and blanks after the last visible character
                                // become \x01. For width 6 and "  AB  ", the first pass gives
                                // \x01\x01AB plus two spaces; the backward scan then stops at B in
                                // column 3 and replaces the rest, giving \x01\x01AB\x01\x01.
                                // Interior spaces stay spaces.
                                line = "";
                                buffer = a_lines[y].Text;
                                coll = true;
                                end = false;
                                // Reads buffer up to a_maxWidth, so every label text must be at
                                // least that long; the loaders' padding makes it so.
                                for (ftr = 0; ftr < a_maxWidth; ftr++)
                                {
                                    // leading spaces are written as tabs
                                    if (buffer[ftr] == ' ' && !end)
                                    {
                                        line += '\x01';
                                    }
                                    else
                                    {
                                        if (buffer[ftr] != ' ')end = true;
                                        coll = false;
                                        line += buffer[ftr];
                                    }
                                }
                                if (coll) line = '\x02'.ToString();
                                ftr = a_maxWidth - 1;
                                // The backward scan stops before column 0, so a row whose only
                                // visible character is in column 0 keeps its trailing spaces as
                                // spaces.
                                while (ftr > 0)
                                {
                                    if (buffer[ftr] != ' ')
                                    {
                                        if (ftr != (a_maxWidth - 1))
                                        {
                                            line = line.Substring(0, ftr + 1) + new String('\x01', a_maxWidth - (1 + ftr));
                                        }
                                        break;
                                    }
                                    ftr--;
                                }
                                is_page_lines[page, y] = line;                                
                            }
                            writer.WriteLine(line);
                        }
                        // Each page ends with \x03 even when it filled a_nLines rows. When
                        // a_nLines equals the loader's row limit, the loader's prior handling
                        // skips that terminator at the start of the next page.
                        line = '\x03'.ToString();      // page terminator
                        writer.WriteLine(line);
                    }
                    writer.Close();
                    return true;
                }
                catch
                {
                    // A write failure closes the file and returns false; by then the file's
                    // previous contents have already been truncated by the non-appending writer.
                    writer.Close();
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Switches the editor, and optionally the overlay, to another cached page. An index
        /// outside 0 to 4 returns the current page unchanged, and selecting the current page
        /// returns early unless a_bForce is set. Before switching, the page being left is encoded
        /// from the labels and the whole five-page file is rewritten to templatePath, so edits are
        /// kept. Returns the new page index.
        /// </summary>
        public int SelectOverlayTextPage(int a_page, System.Windows.Forms.Label[] a_lines, int a_nLines, int a_maxWidth, int a_maxHeight, bool a_writeToOverlay, bool a_bForce)
        {
            if (a_page >= ci_PAGE_MAX_PAGES || 0 > a_page) return ii_page_currentIndex;

            if (a_page == ii_page_currentIndex && !a_bForce)
            {
                return ii_page_currentIndex;
            }
            // The save goes to templatePath, which may differ from the file the pages were loaded
            // from.
            saveOverlayText(m_templatePath, ii_page_currentIndex, a_lines, a_nLines, a_maxWidth, a_maxHeight);

            string                  line, rline, cline;
            int                     count = 0;
            bool                    tstart = false;
            string                  tbuffer = "";

            for (int y = 0; y < a_maxHeight && y < ci_PAGE_MAX_LINES; y++)
            {
                line = is_page_lines[a_page, y];
                // EOF?
                if (line == null)
                {
                    // Null rows come from pages never loaded. Like \x03, they end the page and
                    // blank the remaining labels.
                    for (; y < a_maxHeight; y++)
                    {
                        if (y < a_nLines) a_lines[y].Text = new string(' ', a_maxWidth);
                        if (a_writeToOverlay)
                        {
                            if (isOverlayShm) updateLine(y, a_lines[y].Text);
                        }
                    }
                    break;
                }

                // EOP?
                if (line[0] == '\x03')
                {
                    // EOP
                    for (; y < a_maxHeight; y++)
                    {
                        if (y < a_nLines) a_lines[y].Text = new string(' ', a_maxWidth);
                        if (a_writeToOverlay)
                        {
                            if (isOverlayShm) updateLine(y, a_lines[y].Text);
                        }
                    }
                    break;
                }

                rline = "";
                cline = "";

                // EOL null?
                if (line[0] == '\x02')
                {
                    // In serial mode nothing is written for blank rows, so text from the previous
                    // page stays on them unless the screen was cleared.
                    if (y < a_nLines) a_lines[y].Text = new string(' ', a_maxWidth);
    
                    if (a_writeToOverlay)
                    {
                        if (isOverlayShm) updateLine(y, a_lines[y].Text);
                    }
                }
                else
                {
                    // Same decoding as the editor loader: rline keeps every cell for the label,
                    // and cline starts at the first visible character and keeps interior blanks
                    // for writeLine at column count.
                    tstart = false;
                    count = 0;
                    tbuffer = "";
                    for (int x = 0; x < a_maxWidth && x < (int)line.Length; x++)
                    {

                        // RLE tab (blank)
                        if (line[x] == '\x01')
                        {
                            rline += ' ';
                            if (!tstart) count++; else tbuffer += ' ';
                        }
                        else if (line[x] == ' ')
                        {
                            rline += ' ';
                            tbuffer += ' ';
                        }
                        else
                        {
                            if (tbuffer != "")
                            {
                                cline += tbuffer;
                                tbuffer = "";
                            }
                            tstart = true;
                            rline += line[x];
                            cline += line[x];
                        }
                    }

                    if (y < a_nLines)
                    {
                        if (rline.Length < a_maxWidth) a_lines[y].Text = rline + new string(' ', a_maxWidth - rline.Length); else a_lines[y].Text = rline;
                    }
                    if (a_writeToOverlay)
                    {
                        if (isOverlayShm) updateLine(y, a_lines[y].Text);
                        else writeLine(count, y, cline);  // this assumes any gap completion is complete
                    }
                }
            }
            // The page index changes only after all rows are written. It also changes the layer
            // bit that the next field and static passes use.
            ii_page_currentIndex = a_page;
            return a_page;
        }
        /// <summary>
        /// Overlay-only page switch from the cache, with no save, no label controls and no
        /// same-page check, so selecting the current page rewrites it. Shared-memory rows are
        /// written at full width. Serial rows are written from the first visible character at the
        /// counted column, and blank rows are written only in shared-memory mode.
        /// </summary>
        public int SelectOverlayTextPage(int a_page, bool a_writeToOverlay)
        {
            if (a_page >= ci_PAGE_MAX_PAGES || 0 > a_page) return ii_page_currentIndex;

            string line, newLine, cline;
            int count = 0;
            bool tstart = false;
            string tbuffer = "";

            for (int y = 0; y < m_overlayHeight && y < ci_PAGE_MAX_LINES; y++)
            {
                line = is_page_lines[a_page, y];
                // EOF?
                if (line == null)
                {
                    for (; y < m_overlayHeight; y++)
                    {
                        if (a_writeToOverlay)
                        {
                            if (isOverlayShm) updateLine(y, new string(' ', m_overlayWidth));
                        }
                    }
                    break;
                }

                // EOP?
                if (line[0] == '\x03')
                {
                    // EOP
                    for (; y < m_overlayHeight; y++)
                    {
                        if (a_writeToOverlay)
                        {
                            if (isOverlayShm) updateLine(y, new string(' ', m_overlayWidth));
                        }
                    }
                    break;
                }

                newLine = "";
                cline = "";

                // EOL null?
                if (line[0] == '\x02')
                {
                    if (a_writeToOverlay)
                    {
                        if (isOverlayShm) updateLine(y, new string(' ', m_overlayWidth));
                    }
                }
                else
                {
                    tstart = false;
                    count = 0;
                    tbuffer = "";
                    for (int x = 0; x < m_overlayWidth && x < (int)line.Length; x++)
                    {
                        // RLE tab (blank)
                        if (line[x] == '\x01')
                        {
                            newLine += ' ';
                            if(!tstart)count++; else tbuffer += ' ';
                        }
                        else if(line[x] == ' ')
                        {
                            newLine += ' ';
                            tbuffer += ' ';
                        }
                        else
                        {
                            if (tbuffer != "")
                            {
                                cline += tbuffer;
                                tbuffer = "";
                            }
                            tstart = true;
                            newLine += line[x];
                            cline += line[x];
                        }
                    }
                    if (a_writeToOverlay)
                    {
                        // Pads to overlayWidth so that the row written in shared memory covers the
                        // full width.
                        if (newLine.Length < m_overlayWidth) newLine += new string(' ', m_overlayWidth - newLine.Length);
                        if (isOverlayShm) updateLine(y, newLine);
                        else writeLine(count, y, cline);  // this assumes any gap completion is complete
                    }
                }
            }
            ii_page_currentIndex = a_page;
            return a_page;
        }
        /// <summary>
        /// Clears the screen only while open. The widgets' last-drawn copies are not blanked here,
        /// so they are not rewritten until they change or refresh runs.
        /// </summary>
        public void cls()
        {
            if (ib_isOpen) ix_sdk.Cls();
        }
        /// <summary>
        /// Removes the first entry stored at exactly (aX, aY). Returns false when no entry matches;
        /// otherwise returns the result of the index overload.
        /// </summary>
        public bool clrAdhocText(int aX, int aY, int aSz = -1)
        {
            for (int i = 0; i < m_overlay_adhocText.Count; i++)
            {
                if (m_overlay_adhocText[i].locX == aX && m_overlay_adhocText[i].locY == aY)
                {
                        return clrAdhocText(i);
                }
            }
            return false;
        }
        /// <summary>
        /// Clears the fragment at the entry's position, passing 0 as the length, then removes the
        /// entry, so later indexes shift down by one. The clear is skipped when no SDK object
        /// exists, but the entry is still removed. Returns true even for an index out of range,
        /// which is ignored.
        /// </summary>
        public bool clrAdhocText(int aIndex)
        {
            if (aIndex >= 0 && aIndex < m_overlay_adhocText.Count)
            {
                if (ix_sdk != null) ix_sdk.ClearLineFragmentShm(m_overlay_adhocText[aIndex].locX, m_overlay_adhocText[aIndex].locY, 0);
                m_overlay_adhocText.RemoveAt(aIndex);
            }
            return true;
        }
        /// <summary>
        /// Keeps at most one entry per position: an existing entry at (aX, aY) is cleared and
        /// removed first. The new entry is appended and drawn at once when an SDK object exists.
        /// Text starting with img: or rgn:, in any case, goes through the Ex call with 128 as its
        /// third argument. The draw calls are the shared-memory ones whatever isOverlayShm reports.
        /// The returned index stays valid only until an earlier entry is removed.
        /// </summary>
        public int setAdhocText(int aX, int aY, int aSz, string aMessage)
        {
            for (int i = 0; i < m_overlay_adhocText.Count; i++)
            {
                if (m_overlay_adhocText[i].locX == aX && m_overlay_adhocText[i].locY == aY)
                {
                    clrAdhocText(i);
                    break;
                }
            }

            m_overlay_adhocText.Add(new adhocText(aX, aY, aMessage));

            if (ix_sdk != null)
            {
                if (aMessage.ToLower().StartsWith("img:")) ix_sdk.UpdateLineFragmentShmEx(aX, aY, 128, aMessage, aMessage.Length);
                else if (aMessage.ToLower().StartsWith("rgn:")) ix_sdk.UpdateLineFragmentShmEx(aX, aY, 128, aMessage, aMessage.Length);
                else ix_sdk.UpdateLineFragmentShm(aX, aY, aMessage, aMessage.Length);
            }
            
            return m_overlay_adhocText.Count - 1;
        }
        /// <summary>
        /// Walks backwards so that RemoveAt in clrAdhocText never shifts an entry not yet visited.
        /// Returns false only when the list is null.
        /// </summary>
        public bool clrAdhocAll()
        {
            if (m_overlay_adhocText != null)
            {
                for (int i = m_overlay_adhocText.Count - 1; i >= 0; i--)
                {
                    clrAdhocText(i);
                }
                return true;
            }
            return false;
        }
        /*
         * updateLine
        *   writes the whole line
        */
        public bool updateLine(int y, string msg)
        {
            // Writes a whole row through the shared-memory call. Returns false without writing
            // when the overlay is closed.
            if (!ib_isOpen) return false;

            ix_sdk.WriteLineShm(y, msg);

            return true;
        }
        /*
         * writeLine
        *   writes to the overlay, at xth and yth, starting xth to y position
        *   
        */
        public bool writeLine(int x, int y, string msg)
        {
            // is the overlay open
            if (!ib_isOpen) return false;

            // limit to width of template
            if (msg.Length > (overlayWidth - x))
            {
                // Cuts the message to the columns left from x: with width 52, x of 40 and a
                // 20-character message, 12 characters are written. x must not exceed overlayWidth,
                // or the negative length makes Substring throw.
                ix_sdk.WriteLineVtxt(x, y, msg.Substring(0, overlayWidth - x), false);
            }
            else ix_sdk.WriteLineVtxt(x, y, msg, false);

            return true;
        }
        /*
         * GetPosition
        *   retrieves the text cursor position.
        *   
        */
        public bool GetPosition(ref int x, ref int y)
        {
            if (!ib_isOpen) return false;

            // Fills x and y from the SDK while open. When closed, it returns false and leaves them
            // as passed.
            ix_sdk.GetPosition(ref x, ref y);

            return true;
        }
        /* save
        *	  if the currentFilename is a valid path i.e. not "" then save to it
        */
        public void save()
        {
            if (m_currentFilename != "")
            {
                // Marks the configuration as loaded only when the write succeeds.
                if (save(m_currentFilename))ib_isLoaded = true;
            }
        }
        /*
        * save - file name
        *	   save the current class object into the given file, after renaming the last
        *      save to .old
        */
        public bool save(string a_fileName)
        {
            // Writes every setting under Overlay/OverlayConfig using the element names load reads.
            // The existing file is first renamed to name.old, replacing any older backup. Moving
            // or deleting the backup can throw out of this method, since only the final write is
            // guarded.
            string filename = a_fileName;
            XmlDocument xDoc = new XmlDocument();

            // save old file
            if (File.Exists(filename))
            {
                if (File.Exists(filename + ".old")) File.Delete(filename + ".old");
                File.Move(filename, filename + ".old");
            }
            XmlNode testDeclaration = xDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xDoc.AppendChild(testDeclaration);

            XmlNode xNode = xDoc.CreateElement("Overlay");
            xDoc.AppendChild(xNode);

            XmlNode yNode = xDoc.CreateElement("OverlayConfig");
            xNode.AppendChild(yNode);

            XmlNode node;
            // Overlay configuration
            node = xDoc.CreateElement("overlayDevice");
            node.AppendChild(xDoc.CreateTextNode(m_overlayDevice));
            yNode.AppendChild(node);
     
            node = xDoc.CreateElement("overlayHeight");
            node.AppendChild(xDoc.CreateTextNode(m_overlayHeight.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("overlayWidth");
            node.AppendChild(xDoc.CreateTextNode(m_overlayWidth.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("overlayEnable");
            node.AppendChild(xDoc.CreateTextNode(m_overlayEnable.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("clsOnClose");
            node.AppendChild(xDoc.CreateTextNode(m_clsOnClose.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("autoRefreshEnable");
            node.AppendChild(xDoc.CreateTextNode(m_autoRefreshEnable.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("autoRefreshPeriod");
            node.AppendChild(xDoc.CreateTextNode(m_autoRefreshPeriod.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("templateAutoLoad");
            node.AppendChild(xDoc.CreateTextNode(m_templateAutoLoad.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("templatePath");
            node.AppendChild(xDoc.CreateTextNode(m_templatePath));
            yNode.AppendChild(node);

            //
            //
            // Widget Props
            //
            //

            // Date and time
            node = xDoc.CreateElement("datetimeEnable");
            node.AppendChild(xDoc.CreateTextNode(m_datetimeEnable.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("datetimeUseSTD");
            node.AppendChild(xDoc.CreateTextNode(m_datetimeUseSTD.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("datetimeFormat");
            node.AppendChild(xDoc.CreateTextNode(m_datetimeFormat));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("datetimeX");
            node.AppendChild(xDoc.CreateTextNode(m_datetimeX.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("datetimeY");
            node.AppendChild(xDoc.CreateTextNode(m_datetimeY.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("datetimeAlign");
            node.AppendChild(xDoc.CreateTextNode(m_datetimeAlign));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("datetime2Enable");
            node.AppendChild(xDoc.CreateTextNode(m_datetime2Enable.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("datetime2Format");
            node.AppendChild(xDoc.CreateTextNode(m_datetime2Format));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("datetime2X");
            node.AppendChild(xDoc.CreateTextNode(m_datetime2X.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("datetime2Y");
            node.AppendChild(xDoc.CreateTextNode(m_datetime2Y.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("datetime2Align");
            node.AppendChild(xDoc.CreateTextNode(m_datetime2Align));
            yNode.AppendChild(node);

            // Static labels
            node = xDoc.CreateElement("staticEnable");
            node.AppendChild(xDoc.CreateTextNode(m_staticEnable.ToString()));
            yNode.AppendChild(node);
            // Static labels 0 to 11 are written here with 1-based names and again below with
            // 0-based names. load maps both forms to the same slots, so the later staticN elements
            // win.
            for (int i = 0; i < 12; i++)
            { 
                node = xDoc.CreateElement("labelStatic" + (i + 1).ToString());
                node.AppendChild(xDoc.CreateTextNode(m_labelStatic[i]));
                yNode.AppendChild(node);

                node = xDoc.CreateElement("labelStatic" + (i + 1).ToString() + "locn");
                // Writes "x,y,layer", the form that extractLocation parses back.
                node.AppendChild(xDoc.CreateTextNode(m_labelStaticX[i].ToString() + "," + m_labelStaticY[i].ToString() + "," + m_labelStaticLayer[i]));
                yNode.AppendChild(node);
            }



            // Label
            node = xDoc.CreateElement("labelEnable");
            node.AppendChild(xDoc.CreateTextNode(m_labelEnable.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("label");
            node.AppendChild(xDoc.CreateTextNode(m_label));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelX");
            node.AppendChild(xDoc.CreateTextNode(m_labelX.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelY");
            node.AppendChild(xDoc.CreateTextNode(m_labelY.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelAlign");
            node.AppendChild(xDoc.CreateTextNode(m_labelAlign));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelTitle1");
            node.AppendChild(xDoc.CreateTextNode(m_labelTitle1));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelTitle2");
            node.AppendChild(xDoc.CreateTextNode(m_labelTitle2));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelTitle3");
            node.AppendChild(xDoc.CreateTextNode(m_labelTitle3));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelTitle4");
            node.AppendChild(xDoc.CreateTextNode(m_labelTitle4));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelTitle5");
            node.AppendChild(xDoc.CreateTextNode(m_labelTitle5));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelTitle6");
            node.AppendChild(xDoc.CreateTextNode(m_labelTitle6));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelTitle7");
            node.AppendChild(xDoc.CreateTextNode(m_labelTitle7));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelTitle8");
            node.AppendChild(xDoc.CreateTextNode(m_labelTitle8));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelTitle9");
            node.AppendChild(xDoc.CreateTextNode(m_labelTitle9));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelTitle10");
            node.AppendChild(xDoc.CreateTextNode(m_labelTitle10));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelTitle11");
            node.AppendChild(xDoc.CreateTextNode(m_labelTitle11));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("labelTitle12");
            node.AppendChild(xDoc.CreateTextNode(m_labelTitle12));
            yNode.AppendChild(node);

            // Event
            node = xDoc.CreateElement("eventEnable");
            node.AppendChild(xDoc.CreateTextNode(m_eventEnable.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("event");
            node.AppendChild(xDoc.CreateTextNode(m_event));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("eventX");
            node.AppendChild(xDoc.CreateTextNode(m_eventX.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("eventY");
            node.AppendChild(xDoc.CreateTextNode(m_eventY.ToString()));
            yNode.AppendChild(node);
            
            node = xDoc.CreateElement("eventAlign");
            node.AppendChild(xDoc.CreateTextNode(m_eventAlign));
            yNode.AppendChild(node);


            // Comment
            node = xDoc.CreateElement("commentEnable");
            node.AppendChild(xDoc.CreateTextNode(m_commentEnable.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("comment");
            node.AppendChild(xDoc.CreateTextNode(m_comment));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("commentX");
            node.AppendChild(xDoc.CreateTextNode(m_commentX.ToString()));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("commentY");
            node.AppendChild(xDoc.CreateTextNode(m_commentY.ToString()));
            yNode.AppendChild(node);
    
            node = xDoc.CreateElement("commentAlign");
            node.AppendChild(xDoc.CreateTextNode(m_commentAlign));
            yNode.AppendChild(node);

            node = xDoc.CreateElement("commentMaxWidth");
            node.AppendChild(xDoc.CreateTextNode(m_commentMaxWidth.ToString()));
            yNode.AppendChild(node);


            // Autoclear timeout
            node = xDoc.CreateElement("autoclearEnable");
            node.AppendChild(xDoc.CreateTextNode(m_autoclearEnable.ToString()));
            yNode.AppendChild(node);
    
            node = xDoc.CreateElement("autoclearTimeout");
            node.AppendChild(xDoc.CreateTextNode(m_autoclearTimeout.ToString()));
            yNode.AppendChild(node);


            //PARA field vars
            for (int i = 0; i < 12; i++)
            {
                // save the field data
                node = xDoc.CreateElement("fieldX" + i.ToString());
                // 0-based suffixes match the Substring parsing in load's default branch, so
                // fieldX0 is slot 0.
                node.AppendChild(xDoc.CreateTextNode(m_fieldX[i].ToString()));
                yNode.AppendChild(node);

                node = xDoc.CreateElement("fieldY" + i.ToString());
                node.AppendChild(xDoc.CreateTextNode(m_fieldY[i].ToString()));
                yNode.AppendChild(node);

                node = xDoc.CreateElement("fieldWidth" + i.ToString());
                node.AppendChild(xDoc.CreateTextNode(m_fieldWidth[i].ToString()));
                yNode.AppendChild(node);

                node = xDoc.CreateElement("fieldLayer" + i.ToString());
                node.AppendChild(xDoc.CreateTextNode(m_fieldLayer[i].ToString()));
                yNode.AppendChild(node);
            }

            for (int i = 0; i < 12; i++)
            {
                //  static fields data
                node = xDoc.CreateElement("staticX" + i.ToString());
                node.AppendChild(xDoc.CreateTextNode(m_labelStaticX[i].ToString()));
                yNode.AppendChild(node);

                node = xDoc.CreateElement("staticY" + i.ToString());
                node.AppendChild(xDoc.CreateTextNode(m_labelStaticY[i].ToString()));
                yNode.AppendChild(node);

                node = xDoc.CreateElement("staticLayer" + i.ToString());
                node.AppendChild(xDoc.CreateTextNode(m_labelStaticLayer[i].ToString()));
                yNode.AppendChild(node);

                node = xDoc.CreateElement("static" + i.ToString());
                node.AppendChild(xDoc.CreateTextNode(m_labelStatic[i].ToString()));
                yNode.AppendChild(node);
            }

            // write to the file
            try
            {
                // A failed write returns false after the previous file has already been moved to
                // .old.
                xDoc.Save(filename);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// cf_overlayUpdate
        /// 
        /// Reads the labels and date_time values and writes to the screen
        /// </summary>
        private void cf_overlayUpdate()
        {
            // Full pass: every part except the ad hoc redraw, including the autoclear countdown
            // and the clocks.
            cf_overlayUpdateEx("");
        }

        /// <summary>
        /// Write Overlay updates 
        /// 
        /// Must be separated into its component sub system parts as draws to the overlay
        /// may occur at different time.
        /// Only widgets that changed are redrawn.
        /// </summary>
        private void cf_overlayUpdateEx(string ovlSubSystem)
        {
            // get time
            DateTime currentDateTime = DateTime.Now;

            // only launch when overlay is open
            if (!ib_isOpen) return;

            // moved the code blocks into their own subsystems
            string formatOut, dateTime;
            // ovlSubSystem selects what to draw. An empty string runs the countdown, clocks,
            // label, event, comment, fields and statics. label, event, comment, field and static
            // each run one part, and adhoc runs only the ad hoc redraw. The time is read before
            // the open check, and nothing is done while the overlay is closed. Each part erases
            // its old text where it was last drawn when it moved or got shorter, then writes when
            // the text differs from the last-drawn copy.
            int lenChars, x;
            string dateTimeAlign;

            // event, comment and auto-clear timeout
            if (ovlSubSystem == "")
            {
                // deal with auto-clear count down
                if (ii_autoClearTicRemaining > 0)
                {
                    // The countdown runs only on full passes. With timeout 3 and nothing queued,
                    // it goes 3, 2, 1, then 0 on the third pass and the event and comment are
                    // blanked. The event and comment parts below erase them on the same pass
                    // because their last-drawn lengths are still set.
                    ii_autoClearTicRemaining--;

                    if (m_autoclearEnable && ii_autoClearTicRemaining == 0)
                    {
                        // A queued event is promoted with a fresh countdown, so it gets a full
                        // timeout of its own.
                        if (m_eventPending != "")
                        {
                            m_event = m_eventPending;
                            m_eventPending = "";
                            m_comment = m_commentPending;
                            m_commentPending = "";
                            ii_autoClearTicRemaining = m_autoclearTimeout;
                        }
                        else
                        {
                            m_event = "";
                            m_comment = "";
                        }
                    }
                }
            }
            // deal with timers
            if (ovlSubSystem == "")
            {
                if (m_datetimeEnable)
                {
                    formatOut = m_datetimeUseSTD ? "dd/MM/yyyy HH:mm:ss" : m_datetimeFormat;
                    dateTime = currentDateTime.ToString(formatOut);

                    lenChars = dateTime.Length;
                    dateTimeAlign = m_datetimeAlign;
                    // Alignment from the anchor: LEFT uses it, RIGHT subtracts the length, and
                    // CENTER subtracts half the length with integer division; an anchor too small
                    // for the shift gives column 0. For anchor 50 and "12:34:56" (8 characters),
                    // RIGHT gives 42 and CENTER gives 46; with anchor 3, CENTER gives 0.
                    x = dateTimeAlign == "LEFT" ? m_datetimeX : (dateTimeAlign == "RIGHT" ? (m_datetimeX > lenChars ? m_datetimeX - lenChars : 0) : (dateTimeAlign == "CENTER" ? (m_datetimeX > lenChars / 2 ? m_datetimeX - lenChars / 2 : 0) : m_datetimeX));
                    // Old text is erased only when the row or start column changed. At the same
                    // place, the new string is written over it.
                    if (m_last_timeLen > 0)
                    {
                        if (m_last_timeY != m_datetimeY)
                        {
                            if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_timeX, m_last_timeY, m_last_timeLen);
                            else ix_sdk.WriteLineVtxt(m_last_timeX, m_last_timeY, new string(' ', m_last_timeLen), false);
                        }
                        else if (m_last_timeX != x)
                        {
                            if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_timeX, m_last_timeY, m_last_timeLen);
                            else ix_sdk.WriteLineVtxt(m_last_timeX, m_last_timeY, new string(' ', m_last_timeLen), false);
                        }
                    }
                    m_last_timeLen = lenChars;
                    m_last_timeX = x;
                    m_last_timeY = m_datetimeY;

                    // The clock is written on every full pass, without comparison, because its
                    // text changes each time.
                    if (isOverlayShm) ix_sdk.UpdateLineFragmentShm(x, m_datetimeY, dateTime, lenChars);
                    else ix_sdk.WriteLineVtxt(x, m_datetimeY, dateTime, false);

                    // deal with date and time 2
                    if (m_datetime2Enable)
                    {
                        formatOut = m_datetime2Format == "" ? "HH:mm:ss" : m_datetime2Format;
                        dateTime = currentDateTime.ToString(formatOut);

                        lenChars = dateTime.Length;
                        dateTimeAlign = m_datetime2Align;
                        x = dateTimeAlign == "LEFT" ? m_datetime2X : (dateTimeAlign == "RIGHT" ? (m_datetime2X > lenChars ? m_datetime2X - lenChars : 0) : (dateTimeAlign == "CENTER" ? (m_datetime2X > lenChars / 2 ? m_datetime2X - lenChars / 2 : 0) : m_datetime2X));
                        // need to update the date and time if the position has changed
                        if (m_last_time2Len > 0)
                        {
                            if (m_last_time2Y != m_datetime2Y)
                            {
                                if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_time2X, m_last_time2Y, m_last_time2Len);
                                else ix_sdk.WriteLineVtxt(m_last_time2X, m_last_time2Y, new string(' ', m_last_time2Len), false);
                            }
                            else if (m_last_time2X != x)
                            {
                                if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_time2X, m_last_time2Y, m_last_time2Len);
                                else ix_sdk.WriteLineVtxt(m_last_time2X, m_last_time2Y, new string(' ', m_last_time2Len), false);
                            }
                        }
                        m_last_time2Len = lenChars;
                        m_last_time2X = x;
                        m_last_time2Y = m_datetime2Y;

                        if (isOverlayShm) ix_sdk.UpdateLineFragmentShm(x, m_datetime2Y, dateTime, lenChars);
                        else ix_sdk.WriteLineVtxt(x, m_datetime2Y, dateTime, false);
                    }
                    else
                    {
                        // Second clock disabled: it is erased once and its length set to 0, so
                        // later passes skip the erase.
                        if (m_last_time2Len > 0)
                        {
                            if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_time2X, m_last_time2Y, m_last_time2Len);
                            else ix_sdk.WriteLineVtxt(m_last_time2X, m_last_time2Y, new string(' ', m_last_time2Len), false);
                            m_last_time2Len = 0;
                        }
                    }
                }
                else
                {
                    // First clock disabled: both clocks are erased, since the second one is drawn
                    // only inside the first one's branch.
                    if (m_last_timeLen > 0)
                    {
                        if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_timeX, m_last_timeY, m_last_timeLen);
                        else ix_sdk.WriteLineVtxt(m_last_timeX, m_last_timeY, new string(' ', m_last_timeLen), false);
                        m_last_timeLen = 0;
                    }
                    if (m_last_time2Len > 0)
                    {
                        if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_time2X, m_last_time2Y, m_last_time2Len);
                        else ix_sdk.WriteLineVtxt(m_last_time2X, m_last_time2Y, new string(' ', m_last_time2Len), false);
                        m_last_time2Len = 0;
                    }
                }
            }
            // label
            if (ovlSubSystem == "" || ovlSubSystem == "label")
            {
                if (m_labelEnable)
                {
                    // Label part. Old text is erased when the label moved or got shorter, and the
                    // copy is then blanked so that the write below runs.
                    lenChars = m_label.Length;
                    dateTimeAlign = m_labelAlign;
                    x = dateTimeAlign == "LEFT" ? m_labelX : (dateTimeAlign == "RIGHT" ? (m_labelX > lenChars ? m_labelX - lenChars : 0) : (dateTimeAlign == "CENTER" ? (m_labelX > lenChars / 2 ? m_labelX - lenChars / 2 : 0) : m_labelX));
                    // need to update the label if the position has changed
                    if (m_last_labelLen > 0)
                    {
                        if (m_last_labelY != m_labelY)
                        {
                            if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_labelX, m_last_labelY, m_last_labelLen);
                            else ix_sdk.WriteLineVtxt(m_last_labelX, m_last_labelY, new string(' ', m_last_labelLen), false);
                            m_last_labelLen = 0;
                            m_lastLabel = "";
                        }
                        else if (m_last_labelX != x)
                        {
                            if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_labelX, m_last_labelY, m_last_labelLen);
                            else ix_sdk.WriteLineVtxt(m_last_labelX, m_last_labelY, new string(' ', m_last_labelLen), false);
                            m_last_labelLen = 0;
                            m_lastLabel = "";
                        }
                        else if (m_last_labelLen > lenChars)
                        {
                            if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_labelX, m_last_labelY, m_last_labelLen);
                            else ix_sdk.WriteLineVtxt(m_last_labelX, m_last_labelY, new string(' ', m_last_labelLen), false);
                            m_last_labelLen = 0;
                            m_lastLabel = "";
                        }
                    }

                    // deal with label component
                    if (m_lastLabel != m_label || m_label == "*PER-OVERLAY TITLE*" || m_label == "*PER-CHANNEL TITLE*")
                    {
                        // Written when the text differs from the last-drawn copy, and on every
                        // pass for the two title markers. The recorded length is the marker's own
                        // length, even when titles are drawn.
                        m_last_labelLen = lenChars;
                        m_lastLabel = m_label;
                        m_last_labelX = x;
                        m_last_labelY = m_labelY;
                        if (isOverlayShm)
                        {
                            // Shared memory: each non-empty title N is sent with N as its layer
                            // argument, all at the same column and row.
                            if (m_label == "*PER-OVERLAY TITLE*" || m_label == "*PER-CHANNEL TITLE*")
                            {
                                if(m_labelTitle1 != "")
                                    ix_sdk.UpdateLineFragmentShmEx(x, m_labelY, 1, m_labelTitle1, m_labelTitle1.Length);
                                if(m_labelTitle2 != "")
                                    ix_sdk.UpdateLineFragmentShmEx(x, m_labelY, 2, m_labelTitle2, m_labelTitle2.Length);
                                if(m_labelTitle3 != "")
                                    ix_sdk.UpdateLineFragmentShmEx(x, m_labelY, 3, m_labelTitle3, m_labelTitle3.Length);
                                if(m_labelTitle4 != "")
                                    ix_sdk.UpdateLineFragmentShmEx(x, m_labelY, 4, m_labelTitle4, m_labelTitle4.Length);
                                if(m_labelTitle5 != "")
                                    ix_sdk.UpdateLineFragmentShmEx(x, m_labelY, 5, m_labelTitle5, m_labelTitle5.Length);
                                if(m_labelTitle6 != "")
                                    ix_sdk.UpdateLineFragmentShmEx(x, m_labelY, 6, m_labelTitle6, m_labelTitle6.Length);
                                if (m_labelTitle7 != "")
                                    ix_sdk.UpdateLineFragmentShmEx(x, m_labelY, 7, m_labelTitle7, m_labelTitle7.Length);
                                if(m_labelTitle8 != "")
                                    ix_sdk.UpdateLineFragmentShmEx(x, m_labelY, 8, m_labelTitle8, m_labelTitle8.Length);
                                if(m_labelTitle9 != "")
                                    ix_sdk.UpdateLineFragmentShmEx(x, m_labelY, 9, m_labelTitle9, m_labelTitle9.Length);
                                if(m_labelTitle10 != "")
                                    ix_sdk.UpdateLineFragmentShmEx(x, m_labelY, 10, m_labelTitle10, m_labelTitle10.Length);
                                if(m_labelTitle11 != "")
                                    ix_sdk.UpdateLineFragmentShmEx(x, m_labelY, 11, m_labelTitle11, m_labelTitle11.Length);
                                if(m_labelTitle12 != "")
                                    ix_sdk.UpdateLineFragmentShmEx(x, m_labelY, 12, m_labelTitle12, m_labelTitle12.Length);
                            }
                            else
                            {
                                ix_sdk.UpdateLineFragmentShm(x, m_labelY, m_label, lenChars);
                                
                            }
                        }
                        else 
                        {
                            // Serial mode: titles 1 to 4 are written on planes 1, 2, 4 and 8,
                            // matching the page layer bits, then HomeCursor(15) is sent. Titles 5
                            // to 12 are not written in this mode.
                            if (m_label == "*PER-OVERLAY TITLE*" || m_label == "*PER-CHANNEL TITLE*")
                            {
                                if(m_labelTitle1 != "")
                                {
                                    ix_sdk.selectOverlayPlane(1);
                                    ix_sdk.WriteLineExNoTrackVtxt(x, m_labelY, m_labelTitle1, false);
                                }
                                
                                if(m_labelTitle2 != "")
                                {
                                    ix_sdk.selectOverlayPlane(2);
                                    ix_sdk.WriteLineExNoTrackVtxt(x, m_labelY, m_labelTitle2, false);
                                }
                                
                                if(m_labelTitle3 != "")
                                {
                                    ix_sdk.selectOverlayPlane(4);
                                    ix_sdk.WriteLineExNoTrackVtxt(x, m_labelY, m_labelTitle3, false);
                                }
                                
                                if(m_labelTitle4 != "")
                                {
                                    ix_sdk.selectOverlayPlane(8);
                                    ix_sdk.WriteLineExNoTrackVtxt(x, m_labelY, m_labelTitle4, false);
                                }
                                ix_sdk.HomeCursor(15);
                            }
                            else ix_sdk.WriteLineVtxt(x, m_labelY, m_label, false);
                        }
                    }
                }
                else
                {
                    if (m_last_labelLen > 0)
                    {
                        // For a title label, the shared-memory erase clears each non-empty title
                        // on its own layer using the title's current length. Otherwise
                        // m_last_labelLen characters are cleared.
                        if (isOverlayShm && (m_lastLabel == "*PER-OVERLAY TITLE*" || m_lastLabel == "*PER-CHANNEL TITLE*"))
                        {
                            if (m_labelTitle1 != "") ix_sdk.ClearLineFragmentShmEx(m_last_labelX, m_last_labelY, 1, m_labelTitle1.Length);
                            if (m_labelTitle2 != "") ix_sdk.ClearLineFragmentShmEx(m_last_labelX, m_last_labelY, 2, m_labelTitle2.Length);
                            if (m_labelTitle3 != "") ix_sdk.ClearLineFragmentShmEx(m_last_labelX, m_last_labelY, 3, m_labelTitle3.Length);
                            if (m_labelTitle4 != "") ix_sdk.ClearLineFragmentShmEx(m_last_labelX, m_last_labelY, 4, m_labelTitle4.Length);
                            if (m_labelTitle5 != "") ix_sdk.ClearLineFragmentShmEx(m_last_labelX, m_last_labelY, 5, m_labelTitle5.Length);
                            if (m_labelTitle6 != "") ix_sdk.ClearLineFragmentShmEx(m_last_labelX, m_last_labelY, 6, m_labelTitle6.Length);
                            if (m_labelTitle7 != "") ix_sdk.ClearLineFragmentShmEx(m_last_labelX, m_last_labelY, 7, m_labelTitle7.Length);
                            if (m_labelTitle8 != "") ix_sdk.ClearLineFragmentShmEx(m_last_labelX, m_last_labelY, 8, m_labelTitle8.Length);
                            if (m_labelTitle9 != "") ix_sdk.ClearLineFragmentShmEx(m_last_labelX, m_last_labelY, 9, m_labelTitle9.Length);
                            if (m_labelTitle10 != "") ix_sdk.ClearLineFragmentShmEx(m_last_labelX, m_last_labelY, 10, m_labelTitle10.Length);
                            if (m_labelTitle11 != "") ix_sdk.ClearLineFragmentShmEx(m_last_labelX, m_last_labelY, 11, m_labelTitle11.Length);
                            if (m_labelTitle12 != "") ix_sdk.ClearLineFragmentShmEx(m_last_labelX, m_last_labelY, 12, m_labelTitle12.Length);
                        }
                        else if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_labelX, m_last_labelY, m_last_labelLen);
                        else ix_sdk.WriteLineVtxt(m_last_labelX, m_last_labelY, new string(' ', m_last_labelLen), false);
                        m_last_labelLen = 0;
                        m_lastLabel = "";
                    }
                }
            }

            // event
            if (ovlSubSystem == "" || ovlSubSystem == "event")
            {
                if (m_eventEnable)
                {
                    // Event part, with the same erase-then-write rules as the label but no title
                    // markers. When the countdown sets m_event to an empty string, the old text is
                    // erased here because the last length is still above 0.
                    lenChars = m_event.Length;
                    dateTimeAlign = m_eventAlign;
                    x = dateTimeAlign == "LEFT" ? m_eventX : (dateTimeAlign == "RIGHT" ? (m_eventX > lenChars ? m_eventX - lenChars : 0) : (dateTimeAlign == "CENTER" ? (m_eventX > lenChars / 2 ? m_eventX - lenChars / 2 : 0) : m_eventX));

                    // need to update the event if the position has changed
                    if (m_last_eventLen > 0)
                    {
                        if (m_last_eventY != m_eventY)
                        {
                            if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_eventX, m_last_eventY, m_last_eventLen);
                            else ix_sdk.WriteLineVtxt(m_last_eventX, m_last_eventY, new string(' ', m_last_eventLen), false);
                            m_lastEvent = "";
                            m_last_eventLen = 0;
                        }
                        else if (m_last_eventX != x)
                        {
                            if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_eventX, m_last_eventY, m_last_eventLen);
                            else ix_sdk.WriteLineVtxt(m_last_eventX, m_last_eventY, new string(' ', m_last_eventLen), false);
                            m_lastEvent = "";
                            m_last_eventLen = 0;
                        }
                        else if (m_last_eventLen > m_event.Length)
                        {
                            if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_eventX, m_last_eventY, m_last_eventLen);
                            else ix_sdk.WriteLineVtxt(m_last_eventX, m_last_eventY, new string(' ', m_last_eventLen), false);
                            m_lastEvent = "";
                            m_last_eventLen = 0;
                        }
                    }

                    // deal with event component
                    if (m_lastEvent != m_event)
                    {
                        m_last_eventLen = lenChars;
                        m_lastEvent = m_event;
                        m_last_eventX = x;
                        m_last_eventY = m_eventY;
                        if (isOverlayShm) ix_sdk.UpdateLineFragmentShm(x, m_eventY, m_event, lenChars);
                        else ix_sdk.WriteLineVtxt(x, m_eventY, m_event, false);
                    }
                }
                else
                {
                    if (m_last_eventLen > 0)
                    {
                        if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_eventX, m_last_eventY, m_last_eventLen);
                        else ix_sdk.WriteLineVtxt(m_last_eventX, m_last_eventY, new string(' ', m_last_eventLen), false);
                        m_last_eventLen = 0;
                        m_lastEvent = "";
                    }
                }
            }
            // comment
            if (ovlSubSystem == "" || ovlSubSystem == "comment")
            {
                if (m_commentEnable)
                {
                    // Comment part, the same in shape as the event part.
                    lenChars = m_comment.Length;
                    dateTimeAlign = m_commentAlign;
                    x = dateTimeAlign == "LEFT" ? m_commentX : (dateTimeAlign == "RIGHT" ? (m_commentX > lenChars ? m_commentX - lenChars : 0) : (dateTimeAlign == "CENTER" ? (m_commentX > lenChars / 2 ? m_commentX - lenChars / 2 : 0) : m_commentX));

                    // need to update the comment if the position has changed
                    if (m_last_commentLen > 0)
                    {
                        if (m_last_commentY != m_commentY)
                        {
                            if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_commentX, m_last_commentY, m_last_commentLen);
                            else ix_sdk.WriteLineVtxt(m_last_commentX, m_last_commentY, new string(' ', m_last_commentLen), false);
                            m_lastComment = "";
                            m_last_commentLen = 0;
                        }
                        else if (m_last_commentX != x)
                        {
                            if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_commentX, m_last_commentY, m_last_commentLen);
                            else ix_sdk.WriteLineVtxt(m_last_commentX, m_last_commentY, new string(' ', m_last_commentLen), false);
                            m_lastComment = "";
                            m_last_commentLen = 0;
                        }
                        else if (m_last_commentLen > m_comment.Length)
                        {
                            if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_commentX, m_last_commentY, m_last_commentLen);
                            else ix_sdk.WriteLineVtxt(m_last_commentX, m_last_commentY, new string(' ', m_last_commentLen), false);
                            m_lastComment = "";
                            m_last_commentLen = 0;
                        }
                    }

                    // deal with comment component
                    if (m_comment != m_lastComment)
                    {
                        m_last_commentLen = lenChars;
                        m_lastComment = m_comment;
                        m_last_commentX = x;
                        m_last_commentY = m_commentY;
                        if (isOverlayShm) ix_sdk.UpdateLineFragmentShm(x, m_commentY, m_comment, lenChars);
                        else ix_sdk.WriteLineVtxt(x, m_commentY, m_comment, false);
                    }
                }
                else
                {
                    if (m_last_commentLen > 0)
                    {
                        if (isOverlayShm) ix_sdk.ClearLineFragmentShm(m_last_commentX, m_last_commentY, m_last_commentLen);
                        else ix_sdk.WriteLineVtxt(m_last_commentX, m_last_commentY, new string(' ', m_last_commentLen), false);
                        m_lastComment = "";
                        m_last_commentLen = 0;
                    }
                }
            }
            if (ovlSubSystem == "" || ovlSubSystem == "field")
            {
                // layer of the current page
                int layerSelected = ii_page_currentIndex < 2 ? 1 : ii_page_currentIndex == 2 ? 2 : ii_page_currentIndex == 3 ? 4 : 8;
                // Page layer bit as in the static part: pages 0 and 1 use 1, page 2 uses 2, page 3
                // uses 4 and page 4 uses 8. pLayerSelected records the plane last selected in
                // serial mode, so selectOverlayPlane is sent only on a change. Shared-memory mode
                // never changes it, so no plane is reselected at the end.
                int pLayerSelected = 15;
                // deal with dynamic fields
                for (int i = 0; i < 12; i++)
                {
                    // If it is not on the selected layer, don't print it.
                    if(((serialField_GetLayer(i) & layerSelected) == 0) &&  
                        ((serialField_GetLastLayer(i) & layerSelected) == 0))continue;

                    // need to update the field if the position has changed
                    if (((serialField_GetLayer(i) & layerSelected) == 0) || serialField_GetLastText(i) != serialField_GetText(i) || serialField_GetX(i) != serialField_GetLastX(i) || serialField_GetY(i) != serialField_GetLastY(i))
                    {
                        // A field whose layer bit for this page changed, including one leaving the
                        // page, is erased on the plane it was last drawn on. For example, a field
                        // on this page's layer with last text ABCDE and new text AB at the same
                        // place reaches the shorter-text branch, which erases five cells; AB is
                        // then written below.
                        if ((serialField_GetLayer(i) & layerSelected) != (serialField_GetLastLayer(i) & layerSelected))
                        {
                            if (serialField_GetLastLayer(i) != pLayerSelected && !isOverlayShm)
                            {
                                ix_sdk.selectOverlayPlane(serialField_GetLastLayer(i));
                                pLayerSelected = serialField_GetLastLayer(i);
                            }
                            if(isOverlayShm)ix_sdk.ClearLineFragmentShm(serialField_GetLastX(i), serialField_GetLastY(i), serialField_GetLastText(i).Length);
                            else ix_sdk.WriteLineVtxt(serialField_GetLastX(i), serialField_GetLastY(i), new string(' ', serialField_GetLastText(i).Length), false);
                            serialField_SetLastText(i, "");
                        }
                        else if (serialField_GetY(i) != serialField_GetLastY(i))
                        {
                            if (serialField_GetLastLayer(i) != pLayerSelected && !isOverlayShm)
                            {
                                ix_sdk.selectOverlayPlane(serialField_GetLastLayer(i));
                                pLayerSelected = serialField_GetLastLayer(i);
                            }
                            if(isOverlayShm) ix_sdk.ClearLineFragmentShm(serialField_GetLastX(i), serialField_GetLastY(i), serialField_GetLastText(i).Length);
                            else ix_sdk.WriteLineVtxt(serialField_GetLastX(i), serialField_GetLastY(i), new string(' ', serialField_GetLastText(i).Length), false);
                            serialField_SetLastText(i, "");
                        }
                        else if (serialField_GetX(i) != serialField_GetLastX(i))
                        {
                            if (serialField_GetLastLayer(i) != pLayerSelected && !isOverlayShm)
                            {
                                ix_sdk.selectOverlayPlane(serialField_GetLastLayer(i));
                                pLayerSelected = serialField_GetLastLayer(i);
                            }
                            if(isOverlayShm)ix_sdk.ClearLineFragmentShm(serialField_GetLastX(i), serialField_GetLastY(i), serialField_GetLastText(i).Length);
                            else ix_sdk.WriteLineVtxt(serialField_GetLastX(i), serialField_GetLastY(i), new string(' ', serialField_GetLastText(i).Length), false);
                            serialField_SetLastText(i, "");
                        }
                        else if (serialField_GetLastText(i).Length > serialField_GetText(i).Length)
                        {
                            if (serialField_GetLastLayer(i) != pLayerSelected && !isOverlayShm)
                            {
                                ix_sdk.selectOverlayPlane(serialField_GetLastLayer(i));
                                pLayerSelected = serialField_GetLastLayer(i);
                            }
                            if(isOverlayShm)ix_sdk.ClearLineFragmentShm(serialField_GetLastX(i), serialField_GetLastY(i), serialField_GetLastText(i).Length);
                            else ix_sdk.WriteLineVtxt(serialField_GetLastX(i), serialField_GetLastY(i), new string(' ', serialField_GetLastText(i).Length), false);
                            serialField_SetLastText(i, "");
                        }
                    }

                    // deal with field component
                    if ((serialField_GetLayer(i) & layerSelected) == 0)
                    {
                        // Fields off this page's layer are recorded as drawn without writing. Only
                        // a later change, or refresh blanking the last text, makes them write once
                        // their layer is shown.
                        serialField_SetLastX(i, serialField_GetX(i));
                        serialField_SetLastY(i, serialField_GetY(i));
                        serialField_SetLastText(i, serialField_GetText(i));
                        serialField_SetLastLayer(i, serialField_GetLayer(i));
                    }
                    else if (serialField_GetLastText(i) != serialField_GetText(i) || serialField_GetX(i) != serialField_GetLastX(i) || serialField_GetY(i) != serialField_GetLastY(i))
                    {
                        if (serialField_GetLayer(i) != pLayerSelected && !isOverlayShm)
                        {
                            ix_sdk.selectOverlayPlane(serialField_GetLayer(i));
                            pLayerSelected = serialField_GetLayer(i);
                        }
                        // Each erase above also blanks the last text, so this write runs after
                        // every erase.
                        if(isOverlayShm)ix_sdk.UpdateLineFragmentShm(serialField_GetX(i), serialField_GetY(i), serialField_GetText(i), serialField_GetText(i).Length);
                        else ix_sdk.WriteLineVtxt(serialField_GetX(i), serialField_GetY(i), serialField_GetText(i), false);
                        serialField_SetLastX(i, serialField_GetX(i));
                        serialField_SetLastY(i, serialField_GetY(i));
                        serialField_SetLastText(i, serialField_GetText(i));
                        serialField_SetLastLayer(i, serialField_GetLayer(i));
                    }
                }
                // Puts serial output back on plane 15 after any plane change in the loop.
                if (pLayerSelected != 15)
                {
                    ix_sdk.selectOverlayPlane(15);
                }
            }
            if(ovlSubSystem == "" || ovlSubSystem == "static")
            {
                // Static part. A slot whose layer lacks the page bit is skipped entirely, erase
                // included, and slots whose current and last text are both empty are skipped too.
                int  selectedLayer = ii_page_currentIndex < 2 ? 1 : ii_page_currentIndex == 2 ? 2 : ii_page_currentIndex == 3 ? 4 : 8;
                // Plane 15 is selected unconditionally, even in shared-memory mode. The SDK object
                // exists here because the pass returned early when the overlay was closed.
                ix_sdk.selectOverlayPlane(15);
                for (int i = 0; i < 13; i++)
                {
                    if ((staticField_GetLayer(i) & selectedLayer) == 0) continue;

                    if (staticField_GetText(i) == "" && staticField_GetLastText(i) == "") continue;

                    // need to update the static label if the position has changed
                    if (staticField_GetLastText(i) != staticField_GetText(i) || staticField_GetX(i) != staticField_GetLastX(i) || staticField_GetY(i) != staticField_GetLastY(i))
                    {
                        if (staticField_GetY(i) != staticField_GetLastY(i))
                        {
                            if(isOverlayShm) ix_sdk.ClearLineFragmentShm(staticField_GetLastX(i), staticField_GetLastY(i), staticField_GetLastText(i).Length);
                            else ix_sdk.WriteLineVtxt(staticField_GetLastX(i), staticField_GetLastY(i), new string(' ', staticField_GetLastText(i).Length), false);
                            staticField_SetLastText(i, "");
                        }
                        else if (staticField_GetX(i) != staticField_GetLastX(i))
                        {
                            if (isOverlayShm) ix_sdk.ClearLineFragmentShm(staticField_GetLastX(i), staticField_GetLastY(i), staticField_GetLastText(i).Length);
                            else ix_sdk.WriteLineVtxt(staticField_GetLastX(i), staticField_GetLastY(i), new string(' ', staticField_GetLastText(i).Length), false);
                            staticField_SetLastText(i, "");
                        }
                        else if (staticField_GetLastText(i).Length > staticField_GetText(i).Length)
                        {
                            if (isOverlayShm) ix_sdk.ClearLineFragmentShm(staticField_GetLastX(i), staticField_GetLastY(i), staticField_GetLastText(i).Length);
                            else ix_sdk.WriteLineVtxt(staticField_GetLastX(i), staticField_GetLastY(i), new string(' ', staticField_GetLastText(i).Length), false);
                            staticField_SetLastText(i, "");
                        }
                    }

                    // deal with static component
                    if (staticField_GetLastText(i) != staticField_GetText(i) || staticField_GetX(i) != staticField_GetLastX(i) || staticField_GetY(i) != staticField_GetLastY(i))
                    {
                        string staticLabel = staticField_GetText(i);
                        if (isOverlayShm)
                        {
                            // Text starting with img: or rgn:, in any case, goes through the Ex
                            // call with 128 as its third argument, as ad hoc text does; other text
                            // uses the plain fragment call. Serial mode writes every text as
                            // characters.
                            if (staticLabel.ToLower().StartsWith("img:")) ix_sdk.UpdateLineFragmentShmEx(staticField_GetX(i), staticField_GetY(i), 128, staticLabel, staticLabel.Length);
                            else if (staticLabel.ToLower().StartsWith("rgn:")) ix_sdk.UpdateLineFragmentShmEx(staticField_GetX(i), staticField_GetY(i), 128, staticLabel, staticLabel.Length);
                            else ix_sdk.UpdateLineFragmentShm(staticField_GetX(i), staticField_GetY(i), staticLabel, staticLabel.Length);
                        }
                        else ix_sdk.WriteLineVtxt(staticField_GetX(i), staticField_GetY(i), staticLabel, false);
                        staticField_SetLastX(i, staticField_GetX(i));
                        staticField_SetLastY(i, staticField_GetY(i));
                        staticField_SetLastText(i, staticLabel);
                    }
                }
            }
            // adhoc write
            if (ovlSubSystem == "adhoc")
            {
                // The ad hoc redraw runs only when adhoc is passed. In shared-memory mode each
                // entry's fragment is cleared and written again in list order; in serial mode
                // nothing is written here.
                if (m_overlay_adhocText != null && m_overlay_adhocText.Count > 0)
                {
                    if (isOverlayShm)
                    {
                        for (int i = 0; i < m_overlay_adhocText.Count; i++)
                        {
                            ix_sdk.ClearLineFragmentShm(m_overlay_adhocText[i].locX, m_overlay_adhocText[i].locY, 0);

                            if (m_overlay_adhocText[i].overlayText.ToLower().StartsWith("img:")) ix_sdk.UpdateLineFragmentShmEx(m_overlay_adhocText[i].locX, m_overlay_adhocText[i].locY, 128, m_overlay_adhocText[i].overlayText, m_overlay_adhocText[i].overlayText.Length);
                            else if (m_overlay_adhocText[i].overlayText.ToLower().StartsWith("rgn:")) ix_sdk.UpdateLineFragmentShmEx(m_overlay_adhocText[i].locX, m_overlay_adhocText[i].locY, 128, m_overlay_adhocText[i].overlayText, m_overlay_adhocText[i].overlayText.Length);
                            else ix_sdk.UpdateLineFragmentShm(m_overlay_adhocText[i].locX, m_overlay_adhocText[i].locY, m_overlay_adhocText[i].overlayText, m_overlay_adhocText[i].overlayText.Length);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forces the next update to write the label, event, comment, fields and static labels by
        /// blanking their last-drawn text and lengths. The clocks need nothing because they are
        /// written on every pass. Positions are not touched, so erasing still happens at the
        /// recorded places. A field or static label whose current text is empty is not redrawn,
        /// since it equals the blanked copy. The autoclear countdown is also restarted.
        /// </summary>
        public void refresh()
        {
            // these fields are forced to update and write to the overlay
            m_lastLabel = "";
            m_last_labelLen = 0;

            m_lastComment = "";
            m_last_commentLen = 0;

            m_lastEvent = "";
            m_last_eventLen = 0;

            for (int i = 0; i < 12; i++)
            {
                serialField_SetLastText(i, "");
            }
            for (int i = 0; i < 13; i++)
            {
                staticField_SetLastText(i, "");
            }

            // start the auto clear tic
            ii_autoClearTicRemaining = m_autoclearTimeout;
        }

        /// <summary>
        /// Targets one part by upper-case name. LABEL, COMMENT and EVENT blank that part's
        /// last-drawn copy and, when value is not empty, replace its text without applying the
        /// commentMaxWidth limit. FIELD and any other name change nothing, but the countdown is
        /// restarted in every case. Nothing is drawn here; the next update writes the part.
        /// </summary>
        public void refresh(string subsystem, string value)
        {
            switch (subsystem)
            {

                case "LABEL":
                    m_lastLabel = "";
                    m_last_labelLen = 0;
                    if (value != "") m_label = value;
                    break;
                case "COMMENT":
                    m_lastComment = "";
                    m_last_commentLen = 0;
                    if (value != "") m_comment = value;
                    break;
                case "EVENT":
                    m_lastEvent = "";
                    m_last_eventLen = 0;
                    if (value != "") m_event = value;
                    break;
                case "FIELD":
                    break;
            }

            // start the auto clear tic
            ii_autoClearTicRemaining = m_autoclearTimeout;
        }
        /// <summary>
        /// Shows or hides the manager window while open, swallowing any exception from the window;
        /// nothing happens while closed.
        /// </summary>
        public void overlayManager(bool showManager)
        {
            if (ib_isOpen)
            {
                // show overlay
                if (showManager)
                {
                    try
                    {
                        iw_OverlayManager.Visible = true;
                    }
                    catch
                    { }
                }
                else
                {
                    try
                    {
                        iw_OverlayManager.Visible = false;
                    }
                    catch
                    { }
                }
            }
        }
        /// <summary>
        /// Called for each periodic manager message. With period 60, the counter starts at 60 and
        /// reaches 0 on the 60th call, which forces a refresh and resets it to 60. Each call then
        /// runs a full update, so the countdown and clocks advance once per call, and in
        /// shared-memory mode UpdateOverlayShm follows the writes. Returns false, doing nothing,
        /// while closed.
        /// </summary>
        public bool flush()
        {
            if (ib_isOpen)
            {
                // periodic forced refresh
                if (m_autoRefreshEnable)
                {
                    il_refreshTic--;
                    if (il_refreshTic <= 0)
                    {
                        il_refreshTic = m_autoRefreshPeriod;
                        refresh();
                    }
                }
                cf_overlayUpdate();
                if(isOverlayShm)ix_sdk.UpdateOverlayShm();
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Only lParam 0 does work, by calling flush. Values 1 and 999, with either wParam, are
        /// accepted and ignored, as are all other values. Returns true in every case.
        /// </summary>
        public bool overlayManagerCallback(Object Sender, int lParam, int wParam)
        {
            switch (lParam)
            {
                case 0:	// this is a periodic timeout that indicates write data to controller
                    flush();
                    break;
                case 1:	// window expanded to full screen
                    break;
                case 999:
                    switch (wParam)
                    {
                        case 0:	// tExecution paused
                            break;
                        case 1:	// tExecution completed
                            break;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// ADHOC text message storage for instant update of overlay RLE
        /// </summary>
        private class adhocText
        {
            /// <summary>
            /// Position and text of one ad hoc entry. The text is kept so that the adhoc pass can
            /// write it again.
            /// </summary>
            public adhocText(int x, int y, string txt)
            {
                locX = x;
                locY = y;
                overlayText = txt;
            }
            public int locX = 0;
            public int locY = 0;
            public string overlayText = "";
        }
        /// <summary>
        /// Created with the object and kept across close and reopen, so its entries outlast a
        /// connection. clrAdhocAll empties it.
        /// </summary>
        private List<adhocText> m_overlay_adhocText = new List<adhocText>();

    }
}
