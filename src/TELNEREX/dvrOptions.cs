/*
 * Holds the program's settings in memory and moves them to and from registry values through
 * QSRRegistry, under a base path chosen by the overlay name given to the constructor. The
 * constructor only picks paths, so a loadREG call must come before saveREG, saveRegBackup or the
 * table fields are used, because loadFromRegistry is what creates the serial, block and stream
 * table objects. loadFromRegistry and saveToRegistry mirror each other: plain options are read and
 * written under their field names, and each table loads or saves itself with a key prefix and an
 * index. A second path ending in .BAK holds a backup marked by bInUse; saveRegBackup fills it, and
 * loadREG or loadRegBackup copies it back to the main path. saveOption writes one named value
 * without touching the rest.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Timers;

namespace TELNEREX {
		/// <summary>
		/// Each option is a public field and is also wrapped by a property, so callers may change
		/// either. Changes stay in memory until one of the save methods runs.
		/// </summary>
		public class dvrOptions {
            public const string productVersion = "3.0.53";
            public const string productDate = "28 Mar 2025";

            public const string productCode = "MultiSerialTranslator";
            public const string productName = "TELNEREX - MultiSerialTranslator";

            /// <summary>
            /// Passed as the first argument of every QSRRegistry call until loadREG(string, string)
            /// replaces gs_registry_key. regDefaultKey returns this constant, never the
            /// replacement.
            /// </summary>
            public readonly string CONST_REGISTRY_KEY = "HKCU";
            /// <summary>
            /// Unsuffixed base path. The constructor appends "-" and the overlay name for
            /// non-default overlays, and the backup path is whichever base is current plus ".BAK".
            /// </summary>
            private readonly string CONST_REGISTRY_BASE = "Software\\PelnoVo\\TELNEREX";

            /// <summary>
            /// Prefixes handed to the tables' load and save calls. Serial tables get SERIAL and
            /// block or stream tables get DBLOCK, so a serial table and a block table with the same
            /// index are given different prefixes.
            /// </summary>
            public readonly string CONST_REGISTRY_SERIALKEY = "SERIAL";
            public readonly string CONST_REGISTRY_DBLOCKKEY = "DBLOCK";

            /// <summary>
            /// The constructor copies this into gs_file_base. A full load then replaces it, passing
            /// C:\\video as the default to getString rather than this empty value.
            /// </summary>
            public readonly string CONST_FILE_BASE = "";

            /// <summary>
            /// Private copies behind the read-only appBasePath and varBasePath properties. They are
            /// filled only by the constructor.
            /// </summary>
            private string gs_appBasePath = "";
            private string gs_varBasePath = "";

            /// <summary>
            /// Current registry target used by saveREG, saveOption and both backup methods. It is
            /// set by the constructor and replaced by loadREG(string, string).
            /// </summary>
            private string gs_registry_key;
            private string gs_registry_base;
			private string gs_serial_key;
        	private string gs_dblock_key;

            public string gs_file_base;
            private int gl_lastrun = 0;

            // Window location and size
            public int gl_startX = 0;
			public int gl_startY = 0;
			public int gl_startHeight = 0;
			public int gl_startWidth = 0;
			public bool gb_useFullScreen = false;

            // Common
            public string gs_module_name = "TELNEREX";
            /// <summary>
            /// Initialised from the class constants, so they match productVersion, productDate and
            /// productName unless a caller changes them. None of these is loaded or saved in this
            /// class.
            /// </summary>
            public string gs_module_version = productVersion;
            public string gs_module_date = productDate;
            public string gs_product_name = productName;
            public string gs_licensed_to = "PelnoVo Marine";

            // SMART parameters
            public long gl_powerOnHours = 0;
            public long gl_powerCycleCount = 0;
            public long gl_encodeHours = 0;
            public long gl_recordHours = 0;
            /// <summary>
            /// Starts at 1, unlike the other counters which start at 0, both here and as the
            /// default passed to getLong during a load.
            /// </summary>
            public long gl_serviceInterval = 1;
            public long gl_lastService = 0;

            // Video
            public string gs_logoImage = "";
            /// <summary>
            /// Persisted as gs_recordTemplate. When that value is missing, a load keeps this text
            /// because it passes the current field as the default.
            /// </summary>
            public string gs_recordTemplate = "${year}-${mon:Z2}-${day:Z2} ${hr:Z2}${min:Z2}${sec:Z2}${channel}${rov}";
            
            // Window behavior
            public bool gb_alwaysOnTop = false;
            /// <summary>
            /// Of these, only gb_allowResize has a saveOption case. The others reach the registry
            /// only through a full save.
            /// </summary>
            public bool gb_allowResize = false;
            public bool gb_showTestButtons = false;
            public bool gb_show3PTYmenu = false;
            public bool gb_show3PTYpanel = false;

            // Logging
            public bool gb_showLogOptions = false;
            /// <summary>
            /// Both flags persist only through a full save. gb_log_enabled, further down, has its
            /// own saveOption case, "log".
            /// </summary>
            public bool gb_logOpt_includeUTC = false;

            // Nexus options
            public string gs_nexus_ipAddress = "0.0.0.0";
            /// <summary>
            /// These defaults survive a load when the registry has no value, because the load
            /// passes each current field as the default. The port is held as a string, not a
            /// number.
            /// </summary>
            public string gs_nexus_ipPort = "4500";
            public bool gb_nexus_fixProjectPath = false;
            public string gs_nexus_projectPathOverride = "";

            // Misc
            public bool gb_tcpEcho = true;
            /// <summary>
            /// Private, but readable and writable through defaultRegion. Only a full load and save
            /// persist it, because saveOption has no case for it.
            /// </summary>
            private string gs_defaultRegion = "rgn://8,4,2,15";
            private bool gb_log_enabled = false;
            
            // Interfaces and their options...
            public bool gb_serialIn1_autoRun = false;
            /// <summary>
            /// saveOption("autoRun") writes these six flags together. A load resets any missing
            /// flag to false rather than keeping the current value.
            /// </summary>
            public bool gb_serialIn2_autoRun = false;
            public bool gb_serialIn3_autoRun = false;
            public bool gb_serialIn4_autoRun = false;
            public bool gb_serialOut1_autoRun = false;
            public bool gb_serialOut2_autoRun = false;

            /// <summary>
            /// Table fields stay null until the first loadFromRegistry creates them. Later loads
            /// reuse the same instances through load, so references taken earlier still point at
            /// the objects that receive the new values.
            /// </summary>
            public tbl_serialConfig gx_serialIn1 = null;
            public tbl_serialConfig gx_serialIn2 = null;
            public tbl_serialConfig gx_serialIn3 = null;
            public tbl_serialConfig gx_serialIn4 = null;
            public tbl_serialConfig gx_serialOut1 = null;

            public tbl_blockConfig gx_blockIn1 = null;
            public tbl_blockConfig gx_blockIn2 = null;
            public tbl_blockConfig gx_blockIn3 = null;
            public tbl_blockConfig gx_blockIn4 = null;
            public tbl_streamConfig gx_streamOut1 = null;

            /// <summary>
            /// The second output pair uses index 10 in both load and save, while the first output
            /// pair uses index 0.
            /// </summary>
            public tbl_serialConfig gx_serialOut2 = null;
            public tbl_streamConfig gx_streamOut2 = null;

            // typewriter/_c options
            private string gs_overlayName = "";
            /// <summary>
            /// gs_overlayName is set only when the constructor picks a suffixed key. The other
            /// three persist through saveOption or a full save and keep their current value when
            /// the registry lacks them.
            /// </summary>
            private string gs_lastTypewriterMode = "";
            private bool gb_lastTypewriterIcons = false;
            private string gs_lastOverlayConfig = "";

			/// <summary>
			/// An empty overlay name, or "default" or "primary" in any letter case, uses the shared
			/// base key. Any other name gets its own key, for example "Left" gives
			/// "Software\\PelnoVo\\TELNEREX-Left". The overlay name must not be null, because ToLower
			/// is called on it.
			/// </summary>
			public dvrOptions(string sOverlayName) {
                // Paths are captured once, so varBasePath reports the working directory at
                // construction even if the directory changes later.
                gs_appBasePath = Application.StartupPath;
                gs_varBasePath = System.IO.Directory.GetCurrentDirectory();

                gs_registry_key = CONST_REGISTRY_KEY;
                // Only an exact match after lowering counts. "Primary" uses the shared key, but "
                // primary" with a leading space gets "-" plus " primary" appended to the base.
                if (sOverlayName != "" && sOverlayName.ToLower() != "default" && sOverlayName.ToLower() != "primary") {
                    gs_registry_base = CONST_REGISTRY_BASE + "-" + sOverlayName;
                    gs_overlayName = sOverlayName;
                } else
                    gs_registry_base = CONST_REGISTRY_BASE;

                gs_serial_key = CONST_REGISTRY_SERIALKEY;
                gs_dblock_key = CONST_REGISTRY_DBLOCKKEY;

                // gs_file_base stays empty until a full load reads it.
                gs_file_base = CONST_FILE_BASE;                
            }

            /// <summary>
            /// Reports the current base, which includes any overlay suffix or a path set by
            /// loadREG(string, string). regDefaultBase always gives the unsuffixed constant.
            /// </summary>
            public string REGISTRY_BASE { get { return gs_registry_base; } }
            public string regDefaultBase { get { return CONST_REGISTRY_BASE; } }
            public string regDefaultKey { get { return CONST_REGISTRY_KEY; } }
            /// <summary>
            /// Setters change memory only. Nothing reaches the registry until saveREG,
            /// saveRegBackup or a matching saveOption call runs.
            /// </summary>
            public int startX { get { return gl_startX; } set { gl_startX = value; } }
            public int startY { get { return gl_startY; } set { gl_startY = value; } }
            public int startHeight { get { return gl_startHeight; } set { gl_startHeight = value; } }
            public int startWidth { get { return gl_startWidth; } set { gl_startWidth = value; } }
            public bool useFullScreen { get { return gb_useFullScreen; } set { gb_useFullScreen = value; } }
            public int lastRun { get { return gl_lastrun; } set { gl_lastrun = value; } }
            /// <summary>
            /// Computed on every read and not stored. ToFileTimeUtc counts 100-nanosecond ticks
            /// since 1601 UTC, so dividing by 100000000 gives ten-second units: 300000000 ticks,
            /// which is 30 seconds, becomes 3. The long result is then narrowed to int.
            /// </summary>
            public int thisRun { get {
                    Int64 alRunTime = DateTime.Now.ToFileTimeUtc() / 100000000;
                    int thisRun = (int)alRunTime;
                    return thisRun;
                } 
            }

            public string logoImage { get { return gs_logoImage;  } set { gs_logoImage = value; } }
            public string recordTemplate { get { return gs_recordTemplate; } set { gs_recordTemplate = value; } }
            public bool alwaysOnTop { get { return gb_alwaysOnTop; } set { gb_alwaysOnTop = value; } }
            public bool allowResize { get { return gb_allowResize; } set { gb_allowResize = value; } }
            public bool showTestButtons { get { return gb_showTestButtons; } set { gb_showTestButtons = value; } }
            public bool show3PTY { get { return gb_show3PTYmenu; } set { gb_show3PTYmenu = value; } }
            public bool show3PTYpanel { get { return gb_show3PTYpanel; } set { gb_show3PTYpanel = value; } }
            public bool showLogOptions { get { return gb_showLogOptions; } set { gb_showLogOptions = value; } }
            public bool logOpt_includeUTC { get { return gb_logOpt_includeUTC;  } set { gb_logOpt_includeUTC = value; } }
            public string nexus_ipAddress { get { return gs_nexus_ipAddress; } set { gs_nexus_ipAddress = value; } }
            public string nexus_ipPort { get { return gs_nexus_ipPort; } set { gs_nexus_ipPort = value; } }
            public string nexus_projectPathOverride { get { return gs_nexus_projectPathOverride; } set { gs_nexus_projectPathOverride = value; } }
            public bool nexus_fixProjectPath { get { return gb_nexus_fixProjectPath;  } set { gb_nexus_fixProjectPath = value; } }
            public bool tcpEcho { get { return gb_tcpEcho;  } set { gb_tcpEcho = value; } }
            public string defaultRegion { get { return gs_defaultRegion; } set { gs_defaultRegion = value; } }
            public bool log_enabled { get { return gb_log_enabled; } set { gb_log_enabled = value; } }
            public bool serialIn1_autoRun { get { return gb_serialIn1_autoRun;  } set { gb_serialIn1_autoRun = value; } }
            public bool serialIn2_autoRun { get { return gb_serialIn2_autoRun;  } set { gb_serialIn2_autoRun = value; } }
            public bool serialIn3_autoRun { get { return gb_serialIn3_autoRun;  } set { gb_serialIn3_autoRun = value; } }
            public bool serialIn4_autoRun { get { return gb_serialIn4_autoRun;  } set { gb_serialIn4_autoRun = value; } }
            public bool serialOut1_autoRun { get { return gb_serialOut1_autoRun;  } set { gb_serialOut1_autoRun = value; } }
            public bool serialOut2_autoRun { get { return gb_serialOut2_autoRun;  } set { gb_serialOut2_autoRun = value; } }

            // Typewriter settings that need to persist after session
            public string lastTypewriterMode { get { return gs_lastTypewriterMode; } set { gs_lastTypewriterMode = value; } }
            public bool lastTypewriterIcons { get { return gb_lastTypewriterIcons; } set { gb_lastTypewriterIcons = value; } }
            public string lastOverlayConfig { get { return gs_lastOverlayConfig; } set { gs_lastOverlayConfig = value; } }

            public string appBasePath { get { return gs_appBasePath; } }
            public string varBasePath { get { return gs_varBasePath; } }

            public bool loadXML(string fileName) {
                return false;
			}

			/// <summary>
			/// Loads the main path first, then restores a flagged backup over it. The restore is
			/// always called with false, so a backup brings back every value even when
			/// abLoadOutputOnly asked for outputs only.
			/// </summary>
			public void loadREG(bool abLoadOutputOnly = false) {
				loadFromRegistry(gs_registry_key, gs_registry_base, abLoadOutputOnly);
                // check for previous-run backup
                if (QSRRegistry.getBool(gs_registry_key, gs_registry_base + ".BAK", "bInUse", false)) {
                    loadRegBackup(false);
                }
            }

            /// <summary>
            /// Retargets this object before loading, so later saves, saveOption and backup calls
            /// use the new key and base. Unlike loadREG(bool), it never looks for a backup and
            /// always loads everything.
            /// </summary>
            public void loadREG(string a_regKey, string a_registryBase) {
                gs_registry_key = a_regKey;
                gs_registry_base = a_registryBase;
                loadFromRegistry(a_regKey, a_registryBase, false);
            }

            /// <summary>
            /// Reads the backup path into memory, writes it to the main path, then loads the main
            /// path again. The bInUse check is repeated here, so a direct call with no flagged
            /// backup does nothing.
            /// </summary>
            public void loadRegBackup(bool abLoadOutputOnly = false) {
                if (QSRRegistry.getBool(gs_registry_key, gs_registry_base + ".BAK", "bInUse", false)) {
                    loadFromRegistry(gs_registry_key, gs_registry_base + ".BAK", abLoadOutputOnly);
                    // once loaded, save to main registry area and remove the backup
                    saveToRegistry(gs_registry_key, gs_registry_base, abLoadOutputOnly);
                    // The tables were retargeted to the backup by the load above: point them back at the main key.
                    loadFromRegistry(gs_registry_key, gs_registry_base, abLoadOutputOnly);
                    // If deleteKey removes bInUse, the getBool checks fall back to their default
                    // false, so the same backup is not restored on the next loadREG.
                    QSRRegistry.deleteKey(gs_registry_key, gs_registry_base + ".BAK", "bInUse");
                }
            }

            /// <summary>
            /// Always returns true. With abLoadOutputOnly set, it skips the screen options and the
            /// four input pairs and loads only the output tables. If the first load on a new object
            /// is output-only, the input table fields therefore stay null.
            /// </summary>
            private bool loadFromRegistry(string a_regKey, string a_registryBase, bool abLoadOutputOnly = false) {
                if (!abLoadOutputOnly) {
                    // main screen options...
                    gl_startX = QSRRegistry.getInt(a_regKey, a_registryBase, "gl_startX", 0);
                    gl_startY = QSRRegistry.getInt(a_regKey, a_registryBase, "gl_startY", 0);
                    gl_startHeight = QSRRegistry.getInt(a_regKey, a_registryBase, "gl_startHeight", 0);
                    gl_startWidth = QSRRegistry.getInt(a_regKey, a_registryBase, "gl_startWidth", 0);
                    gb_useFullScreen = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_useFullScreen", false);
                    gl_lastrun = QSRRegistry.getInt(a_regKey, a_registryBase, "gl_lastRun", 90213);

                    gl_powerOnHours = QSRRegistry.getLong(a_regKey, a_registryBase, "gl_powerOnHours", 0);
                    gl_powerCycleCount = QSRRegistry.getLong(a_regKey, a_registryBase, "gl_powerCycleCount", 0);
                    gl_encodeHours = QSRRegistry.getLong(a_regKey, a_registryBase, "gl_encodeHours", 0);
                    gl_recordHours = QSRRegistry.getLong(a_regKey, a_registryBase, "gl_recordHours", 0);
                    gl_serviceInterval = QSRRegistry.getLong(a_regKey, a_registryBase, "gl_serviceInterval", 1);
                    gl_lastService = QSRRegistry.getLong(a_regKey, a_registryBase, "gl_lastService", 0);

                    gs_file_base = QSRRegistry.getString(a_regKey, a_registryBase, "gs_file_base", "C:\\video");
                    gs_lastOverlayConfig = QSRRegistry.getString(a_regKey, a_registryBase, "gs_lastOverlayConfig", gs_lastOverlayConfig);

                    gs_lastTypewriterMode = QSRRegistry.getString(a_regKey, a_registryBase, "gs_lastTypewriterMode", gs_lastTypewriterMode);
                    gb_lastTypewriterIcons = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_lastTypewriterIcons", gb_lastTypewriterIcons);

                    gb_showTestButtons = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_showTestButtons", gb_showTestButtons);
                    gb_show3PTYmenu = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_show3PTYmenu", gb_show3PTYmenu);
                    gb_show3PTYpanel = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_show3PTYpanel", gb_show3PTYpanel);
                    gb_showLogOptions = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_showLogOptions", gb_showLogOptions);
                    gb_logOpt_includeUTC = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_logOpt_includeUTC", gb_logOpt_includeUTC);

                    // network hooks
                    gs_nexus_ipAddress = QSRRegistry.getString(a_regKey, a_registryBase, "gs_nexus_ipAddress", gs_nexus_ipAddress);
                    gs_nexus_ipPort = QSRRegistry.getString(a_regKey, a_registryBase, "gs_nexus_ipPort", gs_nexus_ipPort);
                    gb_nexus_fixProjectPath = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_nexus_fixProjectPath", gb_nexus_fixProjectPath);
                    gs_nexus_projectPathOverride = QSRRegistry.getString(a_regKey, a_registryBase, "gs_nexus_projectPathOverride", gs_nexus_projectPathOverride);

                    gb_tcpEcho = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_tcpEcho", gb_tcpEcho);

                    gb_alwaysOnTop = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_alwaysOnTop", false);
                    gs_logoImage = QSRRegistry.getString(a_regKey, a_registryBase,"gs_logoImage","");

                    gs_defaultRegion = QSRRegistry.getString(a_regKey, a_registryBase, "gs_defaultRegion", gs_defaultRegion);
                    gs_recordTemplate = QSRRegistry.getString(a_regKey, a_registryBase, "gs_recordTemplate", gs_recordTemplate);

                    gb_log_enabled = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_log_enabled", gb_log_enabled);

                    gb_serialIn1_autoRun = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_serialIn1_autoRun", false);
                    gb_serialIn2_autoRun = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_serialIn2_autoRun", false);
                    gb_serialIn3_autoRun = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_serialIn3_autoRun", false);
                    gb_serialIn4_autoRun = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_serialIn4_autoRun", false);
                    gb_serialOut1_autoRun = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_serialOut1_autoRun", false);
                    gb_serialOut2_autoRun = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_serialOut2_autoRun", false);

                    gb_allowResize = QSRRegistry.getBool(a_regKey, a_registryBase, "gb_allowResize", false);

                    // Each input pair is loaded serial first, then block, with the same index from
                    // 1 to 4. A new table receives its arguments through its constructor, and an
                    // existing one receives the same arguments through load.
                    if (gx_serialIn1 == null)
                        gx_serialIn1 = new tbl_serialConfig(a_regKey, a_registryBase, gs_serial_key, 1);
                    else
                        gx_serialIn1.load(a_regKey, a_registryBase, gs_serial_key, 1);

                    if (gx_blockIn1 == null)
                        gx_blockIn1 = new tbl_blockConfig(a_regKey, a_registryBase, gs_dblock_key, 1);
                    else
                        gx_blockIn1.load(a_regKey, a_registryBase, gs_dblock_key, 1);

                    if (gx_serialIn2 == null)
                        gx_serialIn2 = new tbl_serialConfig(a_regKey, a_registryBase, gs_serial_key, 2);
                    else
                        gx_serialIn2.load(a_regKey, a_registryBase, gs_serial_key, 2);

                    if (gx_blockIn2 == null)
                        gx_blockIn2 = new tbl_blockConfig(a_regKey, a_registryBase, gs_dblock_key, 2);
                    else
                        gx_blockIn2.load(a_regKey, a_registryBase, gs_dblock_key, 2);

                    if (gx_serialIn3 == null)
                        gx_serialIn3 = new tbl_serialConfig(a_regKey, a_registryBase, gs_serial_key, 3);
                    else
                        gx_serialIn3.load(a_regKey, a_registryBase, gs_serial_key, 3);

                    if (gx_blockIn3 == null)
                        gx_blockIn3 = new tbl_blockConfig(a_regKey, a_registryBase, gs_dblock_key, 3);
                    else
                        gx_blockIn3.load(a_regKey, a_registryBase, gs_dblock_key, 3);

                    if (gx_serialIn4 == null)
                        gx_serialIn4 = new tbl_serialConfig(a_regKey, a_registryBase, gs_serial_key, 4);
                    else
                        gx_serialIn4.load(a_regKey, a_registryBase, gs_serial_key, 4);

                    if (gx_blockIn4 == null)
                        gx_blockIn4 = new tbl_blockConfig(a_regKey, a_registryBase, gs_dblock_key, 4);
                    else
                        gx_blockIn4.load(a_regKey, a_registryBase, gs_dblock_key, 4);
                }

                // Output tables are loaded on every call, whether full or output-only.
                if (gx_serialOut1 == null)
                    gx_serialOut1 = new tbl_serialConfig(a_regKey, a_registryBase, gs_serial_key, 0);
                else
                    gx_serialOut1.load(a_regKey, a_registryBase, gs_serial_key, 0);

                if (gx_streamOut1 == null)
                    gx_streamOut1 = new tbl_streamConfig(a_regKey, a_registryBase, gs_dblock_key, 0);
                else
                    gx_streamOut1.load(a_regKey, a_registryBase, gs_dblock_key, 0);

                if (gx_serialOut2 == null)
                    gx_serialOut2 = new tbl_serialConfig(a_regKey, a_registryBase, gs_serial_key, 10);
                else
                    gx_serialOut2.load(a_regKey, a_registryBase, gs_serial_key, 10);

                if (gx_streamOut2 == null)
                    gx_streamOut2 = new tbl_streamConfig(a_regKey, a_registryBase, gs_dblock_key, 10);
                else
                    gx_streamOut2.load(a_regKey, a_registryBase, gs_dblock_key, 10);

                return true;
            }

            public bool saveXML(string fileName) {
				return false;
			}

            
            /// <summary>
            /// Writes one value to the current key and base, chosen by a property-style name.
            /// Options with no case here, such as tcpEcho or the nexus settings, are persisted only
            /// by a full save. An unknown name shows a message box and writes nothing.
            /// </summary>
            public void saveOption(string a_option) {
                    switch (a_option) {
                        case "startWidth":
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_startWidth", gl_startWidth);
                            break;
                        case "startHeight":
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_startHeight", gl_startHeight);
                            break;
                        case "startX":
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_startX", gl_startX);
                            break;
                        case "startY":
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_startY", gl_startY);
                            break;
                        case "lastRun":
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_lastRun", gl_lastrun);
                            break;
                        case "allowResize":
                            QSRRegistry.setBool(gs_registry_key, gs_registry_base, "gb_allowResize", gb_allowResize);
                            break;
                        case "useFullScreen":
                            QSRRegistry.setBool(gs_registry_key, gs_registry_base, "gb_useFullScreen", gb_useFullScreen);
                            break;

                        // "smart" writes all six counters in one call. Each counter also has its
                        // own case, reachable with or without its gl_ prefix, so "powerOnHours"
                        // and "gl_powerOnHours" do the same thing.
                        case "smart":
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_powerCycleCount", gl_powerCycleCount);
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_lastService", gl_lastService);
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_powerOnHours", gl_powerOnHours);
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_serviceInterval", gl_serviceInterval);
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_recordHours", gl_recordHours);
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_encodeHours", gl_encodeHours);
                            break;
                        case "gl_powerCycleCount":
                        case "powerCycleCount":
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_powerCycleCount", gl_powerCycleCount);
                            break;
                        case "gl_lastService":
                        case "lastService":
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_lastService", gl_lastService);
                            break;
                        case "gl_powerOnHours":
                        case "powerOnHours":
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_powerOnHours", gl_powerOnHours);
                            break;
                        case "gl_serviceInterval":
                        case "serviceInterval":
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_serviceInterval", gl_serviceInterval);
                            break;
                        case "gl_recordHours":
                        case "recordHours":
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_recordHours", gl_recordHours);
                            break;
                        case "gl_encodeHours":
                        case "encodeHours":
                            QSRRegistry.setLong(gs_registry_key, gs_registry_base, "gl_encodeHours", gl_encodeHours);
                            break;

                        case "lastOverlayConfig":
                            QSRRegistry.setString(gs_registry_key, gs_registry_base, "gs_lastOverlayConfig", gs_lastOverlayConfig);
                            break;

                        case "lastTypewriterMode":
                            QSRRegistry.setString(gs_registry_key, gs_registry_base, "gs_lastTypewriterMode", gs_lastTypewriterMode);
                            break;
                        case "lastTypewriterIcons":
                            QSRRegistry.setBool(gs_registry_key, gs_registry_base, "gb_lastTypewriterIcons", gb_lastTypewriterIcons);
                            break;

                        case "log":
                            QSRRegistry.setBool(gs_registry_key, gs_registry_base, "gb_log_enabled", gb_log_enabled);
                            break;
                        
                        // Writes the six interface flags together. The table objects for those
                        // interfaces are not written here.
                        case "autoRun":
                            QSRRegistry.setBool(gs_registry_key, gs_registry_base, "gb_serialIn1_autoRun", gb_serialIn1_autoRun);
                            QSRRegistry.setBool(gs_registry_key, gs_registry_base, "gb_serialIn2_autoRun", gb_serialIn2_autoRun);
                            QSRRegistry.setBool(gs_registry_key, gs_registry_base, "gb_serialIn3_autoRun", gb_serialIn3_autoRun);
                            QSRRegistry.setBool(gs_registry_key, gs_registry_base, "gb_serialIn4_autoRun", gb_serialIn4_autoRun);
                            QSRRegistry.setBool(gs_registry_key, gs_registry_base, "gb_serialOut1_autoRun", gb_serialOut1_autoRun);
                            QSRRegistry.setBool(gs_registry_key, gs_registry_base, "gb_serialOut2_autoRun", gb_serialOut2_autoRun);
                            break;
                        
                        default:
                            MessageBox.Show("Unknown Option '" + a_option);
                            break;
                    }
            }

            /// <summary>
            /// With abSaveOutputOnly set, only the four output tables are written. The screen
            /// options and input tables already in the registry are left as they were.
            /// </summary>
            public void saveREG(bool abSaveOutputOnly = false) {
                saveToRegistry(gs_registry_key, gs_registry_base, abSaveOutputOnly);
            }

            
            /// <summary>
            /// Does nothing while a backup is still flagged, so a backup that has not yet been
            /// restored is never overwritten by a newer snapshot. The flag is set only after
            /// saveToRegistry returns, so a call that throws leaves no backup marked in use.
            /// </summary>
            public void saveRegBackup(bool abSaveOutputOnly = false) {
                if (!QSRRegistry.getBool(gs_registry_key, gs_registry_base + ".BAK", "bInUse", false)) {
                    // save current settings as backup and flag it in use
                    saveToRegistry(gs_registry_key, gs_registry_base + ".BAK", abSaveOutputOnly);
                    QSRRegistry.setBool(gs_registry_key, gs_registry_base + ".BAK", "bInUse", true);
                }
            }
            
            /// <summary>
            /// All table objects must already exist, which means a load must have run first.
            /// Otherwise the save calls below throw NullReferenceException. The screen values and
            /// the tables all go to a_keyPath.
            /// </summary>
            private bool saveToRegistry(string a_key, string a_keyPath, bool abSaveOutputOnly = false) {
                // Main screen options...
                if (!abSaveOutputOnly) {
                    QSRRegistry.setLong(a_key, a_keyPath, "gl_startX", gl_startX);
                    QSRRegistry.setLong(a_key, a_keyPath, "gl_startY", gl_startY);
                    QSRRegistry.setLong(a_key, a_keyPath, "gl_startHeight", gl_startHeight);
                    QSRRegistry.setLong(a_key, a_keyPath, "gl_startWidth", gl_startWidth);
                    QSRRegistry.setBool(a_key, a_keyPath, "gb_useFullScreen", gb_useFullScreen);
                    QSRRegistry.setLong(a_key, a_keyPath, "gl_lastRun", gl_lastrun);

                    QSRRegistry.setLong(a_key, a_keyPath, "gl_powerOnHours", gl_powerOnHours);
                    QSRRegistry.setLong(a_key, a_keyPath, "gl_powerCycleCount", gl_powerCycleCount);
                    QSRRegistry.setLong(a_key, a_keyPath, "gl_encodeHours", gl_encodeHours);
                    QSRRegistry.setLong(a_key, a_keyPath, "gl_recordHours", gl_recordHours);
                    QSRRegistry.setLong(a_key, a_keyPath, "gl_serviceInterval", gl_serviceInterval);
                    QSRRegistry.setLong(a_key, a_keyPath, "gl_lastService", gl_lastService);

                    QSRRegistry.setString(a_key, a_keyPath, "gs_file_base", gs_file_base);
                    QSRRegistry.setString(a_key, a_keyPath, "gs_lastOverlayConfig", gs_lastOverlayConfig);

                    QSRRegistry.setString(a_key, a_keyPath, "gs_lastTypewriterMode", gs_lastTypewriterMode);
                    QSRRegistry.setBool(a_key, a_keyPath, "gb_lastTypewriterIcons", gb_lastTypewriterIcons);

                    QSRRegistry.setBool(a_key, a_keyPath, "gb_showTestButtons", gb_showTestButtons);

                    QSRRegistry.setBool(a_key, a_keyPath, "gb_show3PTYmenu", gb_show3PTYmenu);
                    QSRRegistry.setBool(a_key, a_keyPath, "gb_show3PTYpanel", gb_show3PTYpanel);
                    QSRRegistry.setBool(a_key, a_keyPath, "gb_showLogOptions", gb_showLogOptions);
                    QSRRegistry.setBool(a_key, a_keyPath, "gb_logOpt_includeUTC", gb_logOpt_includeUTC);

                    // network hooks
                    QSRRegistry.setString(a_key, a_keyPath, "gs_nexus_ipAddress", gs_nexus_ipAddress);
                    QSRRegistry.setString(a_key, a_keyPath, "gs_nexus_ipPort", gs_nexus_ipPort);
                    QSRRegistry.setBool(a_key, a_keyPath, "gb_nexus_fixProjectPath", gb_nexus_fixProjectPath);
                    QSRRegistry.setString(a_key, a_keyPath, "gs_nexus_projectPathOverride", gs_nexus_projectPathOverride);
                    
                    QSRRegistry.setBool(a_key, a_keyPath, "gb_tcpEcho", gb_tcpEcho);

                    QSRRegistry.setBool(a_key, a_keyPath, "gb_alwaysOnTop", gb_alwaysOnTop);
                    QSRRegistry.setString(a_key, a_keyPath, "gs_logoImage", gs_logoImage);
                    QSRRegistry.setBool(a_key, a_keyPath, "gb_allowResize", gb_allowResize);

                    QSRRegistry.setString(a_key, a_keyPath, "gs_defaultRegion", gs_defaultRegion);
                    QSRRegistry.setString(a_key, a_keyPath, "gs_recordTemplate", gs_recordTemplate);

                    QSRRegistry.setBool(a_key, a_keyPath, "gb_log_enabled", gb_log_enabled);

                    QSRRegistry.setBool(a_key, a_keyPath, "gb_serialIn1_autoRun", gb_serialIn1_autoRun);
                    QSRRegistry.setBool(a_key, a_keyPath, "gb_serialIn2_autoRun", gb_serialIn2_autoRun);
                    QSRRegistry.setBool(a_key, a_keyPath, "gb_serialIn3_autoRun", gb_serialIn3_autoRun);
                    QSRRegistry.setBool(a_key, a_keyPath, "gb_serialIn4_autoRun", gb_serialIn4_autoRun);
                    QSRRegistry.setBool(a_key, a_keyPath, "gb_serialOut1_autoRun", gb_serialOut1_autoRun);
                    QSRRegistry.setBool(a_key, a_keyPath, "gb_serialOut2_autoRun", gb_serialOut2_autoRun);


                    // Input pairs are written in the same serial-then-block order, with the same
                    // prefixes and indices as the load, so each table saves where it will be read
                    // back.
                    gx_serialIn1.save(a_key, a_keyPath, gs_serial_key, 1);
                    gx_blockIn1.save(a_key, a_keyPath, gs_dblock_key, 1);

                    gx_serialIn2.save(a_key, a_keyPath, gs_serial_key, 2);
                    gx_blockIn2.save(a_key, a_keyPath, gs_dblock_key, 2);

                    gx_serialIn3.save(a_key, a_keyPath, gs_serial_key, 3);
                    gx_blockIn3.save(a_key, a_keyPath, gs_dblock_key, 3);

                    gx_serialIn4.save(a_key, a_keyPath, gs_serial_key, 4);
                    gx_blockIn4.save(a_key, a_keyPath, gs_dblock_key, 4);
                }

                // The output tables are written even for output-only saves, using indices 0 and 10
                // as in the load.
                gx_serialOut1.save(a_key, a_keyPath, gs_serial_key, 0);
                gx_streamOut1.save(a_key, a_keyPath, gs_dblock_key, 0);
                
                gx_serialOut2.save(a_key, a_keyPath, gs_serial_key, 10);
                gx_streamOut2.save(a_key, a_keyPath, gs_dblock_key, 10);

                // Returns true on every path that completes. No result from the calls above is
                // checked.
                return true;
            }            
        } // class: dvrOptions
} // namespace: TELNEREX
