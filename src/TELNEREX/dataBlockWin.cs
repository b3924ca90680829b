/*
 * Holds the settings for one data block input and stores them in the registry. blockConfig keeps
 * block-level tokens, a timeout and an overlay size, plus twelve indexed field slots. Its
 * encodeString and decodeString convert tokens between an editable display form and raw
 * characters. tbl_blockConfig owns one blockConfig, builds a registry path from hive, base, key
 * and input number, fills the object from that path in its constructor, and writes it back with
 * save. Field slots are reached only through index-based get and set pairs, so every index must
 * lie in 0 to 11.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TELNEREX
{
    // custom classes
    public class blockConfig
    {
        /// <summary>
        /// Source type codes are kept in SourceType and saved as a number, so their values must
        /// stay fixed for stored settings to read back the same.
        /// </summary>
        public const int BLK_SOURCETYPE_RAW = 0;    // raw source - 'old' direct text display
        public const int BLK_SOURCETYPE_DATA = 1;   // data source - new data capture and conversion
        public const int BLK_SOURCETYPE_OVERLAY = 2;// custom screen overlay
        public const int BLK_SOURCETYPE_NEXUS = 3;  // ZENMEREX Nexus data conversion
        public const int BLK_SOURCETYPE_UNKNOWN = 1;// unknown data

        // field specific data
        private string[] is_fieldName;
        /// <summary>
        /// Parallel per-field arrays, one entry per slot 0 to 11, allocated by both constructors;
        /// entry f of each array describes the same field.
        /// </summary>
        private int[] ii_fieldSrcId;
        private int[] ii_fieldOffset;
        private int[] ii_fieldLength;
        private bool[] ib_fieldStripWS;

        public int SourceType { get { return ii_SourceType; } set { ii_SourceType = value;} }
        public int ovl_height { get { return ii_overlay_height; } set { ii_overlay_height = value; } }
        public int ovl_width { get { return ii_overlay_width; } set { ii_overlay_width = value; } }

        // block data
        private int ii_SourceType = BLK_SOURCETYPE_UNKNOWN;
        /// <summary>
        /// Overlay size defaults to 52 wide by 19 high, and both are saved as integers.
        /// </summary>
        private int ii_overlay_width = 52;
        private int ii_overlay_height = 19;
        private string is_TimeFormat = "dd/MM/yyyy HH:mm:ss";
        private string is_BlockEndToken = "\r\n";
        private double id_BlockEndTimeout = 400;
        private bool ib_BlockLogEnable = false;
        /// <summary>
        /// Start-token detection is on by default, with "$" as the token, while the end token
        /// defaults to CR LF.
        /// </summary>
        private bool ib_BlockUseStartToken = true;
        private string is_BlockStartToken = "$";
        private bool ib_BlockStripStartToken = false;

        // field data
        private bool ib_FieldFixedWidth = false;
        private string is_FieldSeparator = ",";

        public string TimeFormat
        {
            get { return is_TimeFormat; }
            set { this.is_TimeFormat = value; }
        }

        public string BlockEndToken
        {
            get { return is_BlockEndToken; }
            set { this.is_BlockEndToken = value; }
        }

        public double BlockEndTimeout
        {
            get { return id_BlockEndTimeout; }
            set { this.id_BlockEndTimeout = value; }
        }

        public bool BlockUseStartToken
        {
            get { return ib_BlockUseStartToken; }
            set { this.ib_BlockUseStartToken = value; }
        }

        public string BlockStartToken
        {
            get { return is_BlockStartToken; }
            set { this.is_BlockStartToken = value; }
        }

        public bool BlockStripStartToken
        {
            get { return ib_BlockStripStartToken; }
            set { this.ib_BlockStripStartToken = value; }
        }

        public bool BlockLogEnabled
        {
            get { return ib_BlockLogEnable; }
            set { this.ib_BlockLogEnable = value; }
        }

        public bool FieldUseFixedWidth
        {
            get { return ib_FieldFixedWidth; }
            set { this.ib_FieldFixedWidth = value; }
        }

        public string FieldSeparator
        {
            get { return is_FieldSeparator; }
            set { this.is_FieldSeparator = value; }
        }

        /// <summary>
        /// Scans slots from aStartFieldId up to 11 and returns the first slot whose source id
        /// equals aSrcFieldId, or -1 when none does; passing the previous hit plus one finds the
        /// next match. With the load defaults slot f has source id f+1, so getFieldFromSrcId(3, 0)
        /// returns 2. A start below 0 throws, and a start of 12 or more returns -1 at once.
        /// </summary>
        public int getFieldFromSrcId(int aSrcFieldId, int aStartFieldId)
        {
            for (int a = aStartFieldId; a < 12; a++)
                if (ii_fieldSrcId[a] == aSrcFieldId) return a;
            return -1;
        }

        /// <summary>
        /// All field accessors index the arrays directly, so an index outside 0 to 11 throws
        /// IndexOutOfRangeException; names are null until set, because the constructors only
        /// allocate the array.
        /// </summary>
        public string getFieldName(int aField)
        {
            return is_fieldName[aField];
        }

        public void setFieldName(int aField, string aFieldName)
        {
            is_fieldName[aField] = aFieldName;
        }

        public int getFieldSrcId(int aField)
        {
            return ii_fieldSrcId[aField];
        }

        public void setFieldSrcId(int aField, int aSrcField)
        {
            ii_fieldSrcId[aField] = aSrcField;
        }

        public int getFieldOffset(int aField)
        {
            return ii_fieldOffset[aField];
        }

        public void setFieldOffset(int aField, int aOffset)
        {
            ii_fieldOffset[aField] = aOffset;
        }

        public int getFieldLength(int aField)
        {
            return ii_fieldLength[aField];
        }

        public void setFieldLength(int aField, int aLength)
        {
            ii_fieldLength[aField] = aLength;
        }

        public bool getFieldStripWS(int aField)
        {
            bool result = ib_fieldStripWS[aField];
            return result;
        }

        public void setFieldStripWS(int aField, bool aStrip)
        {
            ib_fieldStripWS[aField] = aStrip;
        }

        // block config
        public blockConfig()
        {
            // Both constructors allocate the five field arrays with twelve entries each; numeric
            // entries start at 0 and flags at false.
            this.is_fieldName = new string[12];
            this.ii_fieldSrcId = new int[12];
            this.ii_fieldLength = new int[12];
            this.ii_fieldOffset = new int[12];
            this.ib_fieldStripWS = new bool[12];
        }
        /// <summary>
        /// Same allocation as the parameterless constructor, then the given start and end tokens
        /// replace the defaults.
        /// </summary>
        public blockConfig(string aStartToken, string aEndToken)
        {
            this.is_fieldName = new string[12];
            this.ii_fieldSrcId = new int[12];
            this.ii_fieldLength = new int[12];
            this.ii_fieldOffset = new int[12];
            this.ib_fieldStripWS = new bool[12];
            this.is_BlockStartToken = aStartToken;
            this.is_BlockEndToken = aEndToken;
        }
        /// <summary>
        /// Turns the display form of a token into raw characters. &lt;CR&gt; and &lt;LF&gt; become
        /// CR and LF, and \esc, \0, \b, \f, \n, \r and \t become ESC, NUL, backspace, form feed,
        /// LF, CR and tab. \xHH becomes the character with that hex code, and a doubled backslash
        /// yields one literal backslash.
        /// </summary>
        public static string encodeString(string displayString)
        {
            string result = displayString;
            // <CR> and <LF> are replaced first; the backslash escapes follow, read only in the
            // pieces between doubled backslashes.
            result = result.Replace("<CR>", "\r");
            result = result.Replace("<LF>", "\n");
            // Splitting on two backslashes before any escape is read keeps a doubled backslash
            // literal: the three characters \\n split into an empty piece and n, which rejoin as
            // the two characters \ and n, not as a line feed.
            string[] parts = result.Split(new string[] { "\\\\" }, StringSplitOptions.None);
            for (int part = 0; part < parts.Length; part++)
            {
                result = parts[part];
                // \esc is replaced before the single-letter escapes, and escapes are matched only
                // inside one piece, so none can span a doubled backslash.
                result = result.Replace("\\esc", ((char)27).ToString());
                result = result.Replace("\\0", ((char)0).ToString());
                result = result.Replace("\\b", ((char)8).ToString());
                result = result.Replace("\\f", ((char)12).ToString());
                result = result.Replace("\\n", ((char)10).ToString());
                result = result.Replace("\\r", ((char)13).ToString());
                result = result.Replace("\\t", ((char)9).ToString());
                // Each \x is read with the two characters after it as hex, so \x41 becomes A, and
                // the result lies in 0 to 255. If fewer than two characters follow, or they are
                // not hex, Substring or Parse throws and the search resumes one character later
                // with the text unchanged. After a successful replacement the search restarts at
                // the inserted character.
                int position = 0;
                while (position != -1)
                {
                    position = result.IndexOf("\\x", position);
                    if (position != -1)
                    {
                        try
                        {
                            result = result.Substring(0, position) + ((char)Int16.Parse(result.Substring(position + 2, 2), System.Globalization.NumberStyles.HexNumber)).ToString() + result.Substring(position + 4);
                        }
                        catch
                        {
                            position++;
                        }
                    }
                }
                parts[part] = result;
            }
            // Pieces are rejoined with a single backslash, which is how each doubled backslash in
            // the input comes out.
            result = String.Join("\\", parts);
            return result;
        }
        /// <summary>
        /// Turns raw characters into the display form that encodeString reads, so a token can be
        /// shown and edited as text; for example CR LF becomes &lt;CR&gt;&lt;LF&gt; and ESC becomes
        /// \esc.
        /// </summary>
        public static string decodeString(string encodedString)
        {
            string result = encodedString;
            // CR and LF are turned into <CR> and <LF> first, so the later \n and \r replacements
            // find nothing left to change.
            result = result.Replace("\r", "<CR>");
            result = result.Replace("\n", "<LF>");
            // Backslashes are doubled before any escape is inserted; in the other order the
            // backslashes written by the escapes below would be doubled too, and encodeString
            // would read them back as literal backslashes.
            result = result.Replace("\\", "\\\\");
            result = result.Replace(((char)0).ToString(), "\\0");
            result = result.Replace(((char)27).ToString(), "\\esc");
            result = result.Replace(((char)8).ToString(), "\\b");
            result = result.Replace(((char)12).ToString(), "\\f");
            result = result.Replace(((char)10).ToString(), "\\n");
            result = result.Replace(((char)13).ToString(), "\\r");
            result = result.Replace(((char)9).ToString(), "\\t");
            // Any control character still left, such as character 1 or DEL, is written as \x plus
            // two uppercase hex digits, so character 1 becomes \x01; char.IsControl is true only
            // up to 0x9F, so two digits always suffice. The scan runs from the end, so lengthening
            // the string never shifts a position still to be checked.
            for (int position = result.Length - 1; position >= 0; position--)
            {
                if (char.IsControl(result, position))
                {
                    if (position == result.Length - 1)
                        result = result.Substring(0, position) + String.Format("\\x{0:X2}", (int)result[position]);
                    else
                        result = result.Substring(0, position) + String.Format("\\x{0:X2}", (int)result[position]) + result.Substring(position + 1);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Binds one blockConfig to a registry location of the form base\key-n, so base B, key Block
    /// and input 2 give B\Block-2, and loads from it when constructed.
    /// </summary>
    public class tbl_blockConfig
    {
        /// <summary>
        /// Location used by the parameterless load and save; only the constructor and load with
        /// arguments change it.
        /// </summary>
        string m_registryHive;
        string m_registryBase;
        private blockConfig m_dataBlockConfig;

        /// <summary>
        /// Replacing the object through this setter changes what save writes, and a later load
        /// fills the new object.
        /// </summary>
        public blockConfig dataBlockConfig
        {
            get { return m_dataBlockConfig; }
            set { m_dataBlockConfig = value; }
        }

        public tbl_blockConfig(string a_regHive, string a_regBase, string a_regKey, int inputNumber)
        {
            m_registryHive = a_regHive;
            m_registryBase = a_regBase + "\\" + a_regKey + "-" + inputNumber.ToString();
            m_dataBlockConfig = new blockConfig();
            loadFromRegistry(m_registryHive, m_registryBase);
        }

        public void load()
        {
            loadFromRegistry(m_registryHive, m_registryBase);
        }

        /// <summary>
        /// Switches the stored location to the given one and loads from it, so later parameterless
        /// save calls write there too.
        /// </summary>
        public void load(string a_regHive, string a_regBase, string a_regKey, int inputNumber)
        {
            m_registryHive = a_regHive;
            m_registryBase = a_regBase + "\\" + a_regKey + "-" + inputNumber.ToString();                       
            loadFromRegistry(m_registryHive, m_registryBase);
        }

        public void save()
        {
            saveToRegistry(m_registryHive, m_registryBase);
        }

        /// <summary>
        /// Writes once to the given location without changing the stored one, so a following
        /// parameterless load or save still uses the earlier location.
        /// </summary>
        public void save(string a_regHive, string a_regBase, string a_regKey, int inputNumber)
        {
            saveToRegistry(a_regHive, a_regBase + "\\" + a_regKey + "-" + inputNumber.ToString());
        }

        /// <summary>
        /// Block-level reads pass the object's current value as the default argument. Field reads
        /// pass fixed defaults: an empty name, source id f+1, offset and length 0, and no
        /// whitespace stripping. Returns true in every case.
        /// </summary>
        private bool loadFromRegistry(string a_registryHive, string a_registryBase)
        {
            // custom source config
            m_dataBlockConfig.SourceType = (int)ZENMEREXRegistry.getInt(a_registryHive, a_registryBase, "SourceType", m_dataBlockConfig.SourceType);
            m_dataBlockConfig.ovl_height = (int)ZENMEREXRegistry.getInt(a_registryHive, a_registryBase, "ovl_height", m_dataBlockConfig.ovl_height);
            m_dataBlockConfig.ovl_width = (int)ZENMEREXRegistry.getInt(a_registryHive, a_registryBase, "ovl_width", m_dataBlockConfig.ovl_width);
            m_dataBlockConfig.TimeFormat = ZENMEREXRegistry.getString(a_registryHive, a_registryBase, "TimeFormat", m_dataBlockConfig.TimeFormat); 
            m_dataBlockConfig.BlockEndToken = ZENMEREXRegistry.getString(a_registryHive, a_registryBase, "BlockEndToken", m_dataBlockConfig.BlockEndToken);
            // The timeout goes through a long in both directions, so its fractional part is
            // dropped: 400.7 is saved and read back as 400.
            m_dataBlockConfig.BlockEndTimeout = (double)ZENMEREXRegistry.getLong(a_registryHive, a_registryBase, "BlockEndTimeout", (long)m_dataBlockConfig.BlockEndTimeout);
            m_dataBlockConfig.BlockUseStartToken = ZENMEREXRegistry.getBool(a_registryHive, a_registryBase, "BlockUseStartToken", m_dataBlockConfig.BlockUseStartToken);
            m_dataBlockConfig.BlockStartToken = ZENMEREXRegistry.getString(a_registryHive, a_registryBase, "BlockStartToken", m_dataBlockConfig.BlockStartToken);
            m_dataBlockConfig.BlockStripStartToken = ZENMEREXRegistry.getBool(a_registryHive, a_registryBase, "BlockStripStartToken", m_dataBlockConfig.BlockStripStartToken);            
            m_dataBlockConfig.BlockLogEnabled = ZENMEREXRegistry.getBool(a_registryHive, a_registryBase, "BlockLogEnabled", m_dataBlockConfig.BlockLogEnabled);
            m_dataBlockConfig.FieldUseFixedWidth = ZENMEREXRegistry.getBool(a_registryHive, a_registryBase, "FieldUseFixedWidth", m_dataBlockConfig.FieldUseFixedWidth);
            m_dataBlockConfig.FieldSeparator = ZENMEREXRegistry.getString(a_registryHive, a_registryBase, "FieldSeparator", m_dataBlockConfig.FieldSeparator);

            for (int f = 0; f < 12; f++)
            {
                m_dataBlockConfig.setFieldName(f, ZENMEREXRegistry.getString(a_registryHive, a_registryBase, "FieldName" + f.ToString(), ""));
                m_dataBlockConfig.setFieldSrcId(f, (int)ZENMEREXRegistry.getInt(a_registryHive, a_registryBase, "FieldSrcId" + f.ToString(), f+1));
                m_dataBlockConfig.setFieldOffset(f, (int)ZENMEREXRegistry.getInt(a_registryHive, a_registryBase, "FieldOffset" + f.ToString(), 0));
                m_dataBlockConfig.setFieldLength(f, (int)ZENMEREXRegistry.getInt(a_registryHive, a_registryBase, "FieldLength" + f.ToString(), 0));
                m_dataBlockConfig.setFieldStripWS(f, (bool)ZENMEREXRegistry.getBool(a_registryHive, a_registryBase, "FieldStripWS" + f.ToString(), false));
            }

            return true;
        }

        /// <summary>
        /// Writes the same value names that loadFromRegistry reads, with integers and the timeout
        /// going through setLong and booleans through setBool; the two name lists must stay in step
        /// or saved values will not be read back. Returns true in every case.
        /// </summary>
        private bool saveToRegistry(string a_registryHive, string a_registryBase)
        {
            // custom source config
            ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "SourceType", (long)m_dataBlockConfig.SourceType);
            ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "ovl_height", (long)m_dataBlockConfig.ovl_height);
            ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "ovl_width", (long)m_dataBlockConfig.ovl_width);
            ZENMEREXRegistry.setString(a_registryHive, a_registryBase, "TimeFormat", m_dataBlockConfig.TimeFormat);
            ZENMEREXRegistry.setString(a_registryHive, a_registryBase, "BlockEndToken", m_dataBlockConfig.BlockEndToken);
            ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "BlockEndTimeout", (long)m_dataBlockConfig.BlockEndTimeout);
            ZENMEREXRegistry.setBool(a_registryHive, a_registryBase, "BlockUseStartToken", m_dataBlockConfig.BlockUseStartToken);
            ZENMEREXRegistry.setString(a_registryHive, a_registryBase, "BlockStartToken", m_dataBlockConfig.BlockStartToken);
            ZENMEREXRegistry.setBool(a_registryHive, a_registryBase, "BlockStripStartToken", m_dataBlockConfig.BlockStripStartToken);            
            ZENMEREXRegistry.setBool(a_registryHive, a_registryBase, "BlockLogEnabled", m_dataBlockConfig.BlockLogEnabled);
            ZENMEREXRegistry.setBool(a_registryHive, a_registryBase, "FieldUseFixedWidth", m_dataBlockConfig.FieldUseFixedWidth);
            ZENMEREXRegistry.setString(a_registryHive, a_registryBase, "FieldSeparator", m_dataBlockConfig.FieldSeparator);

            // Field values are written under the value name plus the slot index, FieldName0 to
            // FieldName11 and likewise for the other four, matching the load loop.
            for (int f = 0; f < 12; f++)
            {
                ZENMEREXRegistry.setString(a_registryHive, a_registryBase, "FieldName" + f.ToString(), m_dataBlockConfig.getFieldName(f));
                ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "FieldSrcId" + f.ToString(), m_dataBlockConfig.getFieldSrcId(f));
                ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "FieldOffset" + f.ToString(), m_dataBlockConfig.getFieldOffset(f));
                ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "FieldLength" + f.ToString(), m_dataBlockConfig.getFieldLength(f));
                ZENMEREXRegistry.setBool(a_registryHive, a_registryBase, "FieldStripWS" + f.ToString(), m_dataBlockConfig.getFieldStripWS(f));
            }

            return true;
        }
    }
}
