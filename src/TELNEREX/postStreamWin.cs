/*
 * Holds the output settings for one stream and stores them in the registry. streamConfig keeps
 * stream-level start and end tokens, a CR LF flag and a log flag. It also keeps twelve indexed
 * slots, each pairing a source field name with text added before and after it, a pad value and a
 * width. tbl_streamConfig owns one streamConfig, builds the registry path from hive, base, key and
 * input number, loads it in its constructor and writes it back with save, in the same pattern as
 * the block settings.
 */
using System.Windows.Forms;
using Microsoft.Win32;

namespace TELNEREX
{
    // custom classes
    public class streamConfig
    {     
        /// <summary>
        /// Stream tokens start empty and both flags off until a registry load replaces them.
        /// </summary>
        private string is_StreamStartToken = "";
        private string is_StreamEndToken = "";
        private bool ib_StreamEndAddCRLF = false;
        private bool ib_LogData = false;

        /// <summary>
        /// Parallel per-slot arrays of twelve entries, allocated by the constructor; entry f of
        /// each describes output slot f. Any index outside 0 to 11 throws in the accessors below,
        /// and the string arrays hold null until set.
        /// </summary>
        private string[] is_addBefore;
        private string[] is_srcField;
        private int[] ii_fieldPad;
        private int[] ii_fieldWidth;
        private string[] is_addAfter;

        // stream data
        public string StreamStartToken
        {
            get { return is_StreamStartToken; }
            set { this.is_StreamStartToken = value; }
        }
        public string StreamEndToken
        {
            get { return is_StreamEndToken; }
            set { this.is_StreamEndToken = value; }
        }
        public bool StreamEndAddCRLF
        {
            get { return ib_StreamEndAddCRLF; }
            set { this.ib_StreamEndAddCRLF = value; }
        }
        public bool StreamLogEnabled
        {
            get { return ib_LogData; }
            set { this.ib_LogData = value; }
        }

        // field data
        public string getAddBefore(int aField)
        {
            return is_addBefore[aField];
        }

        public void setAddBefore(int aField, string aAddBefore)
        {
            is_addBefore[aField] = aAddBefore;
        }


        public string getSrcField(int aField)
        {
            return is_srcField[aField];
        }

        public void setSrcField(int aField, string aFieldName)
        {
            is_srcField[aField] = aFieldName;
        }

        public int getFieldPad(int aField)
        {
            return ii_fieldPad[aField];
        }

        public void setFieldPad(int aField, int aPad)
        {
            ii_fieldPad[aField] = aPad;
        }

        public int getFieldWidth(int aField)
        {
            return ii_fieldWidth[aField];
        }

        public void setFieldWidth(int aField, int aWidth)
        {
            ii_fieldWidth[aField] = aWidth;
        }

        public string getAddAfter(int aField)
        {
            return is_addAfter[aField];
        }

        public void setAddAfter(int aField, string aAddAfter)
        {
            is_addAfter[aField] = aAddAfter;
        }

        public streamConfig()
        {
            this.is_addBefore = new string[12];
            this.is_srcField = new string[12];
            this.ii_fieldPad = new int[12];
            this.ii_fieldWidth = new int[12];
            this.is_addAfter = new string[12];
        }
    }

    public class tbl_streamConfig
    {
        /// <summary>
        /// Location used by the parameterless load and save; the constructor and load with
        /// arguments set it, save with arguments does not.
        /// </summary>
        string m_registryHive;
        string m_registryBase;
        private streamConfig m_dataStreamConfig;

        public streamConfig dataStreamConfig
        {
            get { return m_dataStreamConfig; }
            set { m_dataStreamConfig = value; }
        }

        public tbl_streamConfig(string a_regHive, string a_regBase, string a_regKey, int inputNumber)
        {
            m_registryHive = a_regHive;
            m_registryBase = a_regBase + "\\" + a_regKey + "-" + inputNumber.ToString();
            m_dataStreamConfig = new streamConfig();
            loadFromRegistry(m_registryHive, m_registryBase);
        }

        public void load()
        {
            loadFromRegistry(m_registryHive, m_registryBase);
        }

        /// <summary>
        /// Changes the stored location and loads from it, so the parameterless save then writes to
        /// the new location.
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
        /// One-off write to another location; the stored location is left unchanged.
        /// </summary>
        public void save(string a_regHive, string a_regBase, string a_regKey, int inputNumber)
        {
            saveToRegistry(a_regHive, a_regBase + "\\" + a_regKey + "-" + inputNumber.ToString());
        }

        /// <summary>
        /// Stream-level reads pass the object's current value as the default argument. Slot reads
        /// pass fixed defaults: an empty prefix, source field "None", pad and width 0, and a comma
        /// as the suffix. Returns true in every case.
        /// </summary>
        private bool loadFromRegistry(string a_registryHive, string a_registryBase)
        {
            // custom source config
            m_dataStreamConfig.StreamStartToken = ZENMEREXRegistry.getString(a_registryHive, a_registryBase, "StreamStartToken", m_dataStreamConfig.StreamStartToken);
            m_dataStreamConfig.StreamEndToken = ZENMEREXRegistry.getString(a_registryHive, a_registryBase, "StreamEndToken", m_dataStreamConfig.StreamEndToken);
            m_dataStreamConfig.StreamEndAddCRLF = ZENMEREXRegistry.getBool(a_registryHive, a_registryBase, "StreamEndAddCRLF", m_dataStreamConfig.StreamEndAddCRLF);
            m_dataStreamConfig.StreamLogEnabled = ZENMEREXRegistry.getBool(a_registryHive, a_registryBase, "StreamLogEnabled", m_dataStreamConfig.StreamLogEnabled);

            // Slot values use names with the slot index appended, from AddBefore0 through
            // AddAfter11, and match the save loop name for name.
            for (int f = 0; f < 12; f++)
            {
                m_dataStreamConfig.setAddBefore(f, ZENMEREXRegistry.getString(a_registryHive, a_registryBase, "AddBefore" + f.ToString(),""));
                m_dataStreamConfig.setSrcField(f, ZENMEREXRegistry.getString(a_registryHive, a_registryBase, "SrcField" + f.ToString(), "None"));
                m_dataStreamConfig.setFieldPad(f, (int)ZENMEREXRegistry.getInt(a_registryHive, a_registryBase, "FieldPad" + f.ToString(), 0));
                m_dataStreamConfig.setFieldWidth(f, (int)ZENMEREXRegistry.getInt(a_registryHive, a_registryBase, "FieldWidth" + f.ToString(), 0));
                m_dataStreamConfig.setAddAfter(f, ZENMEREXRegistry.getString(a_registryHive, a_registryBase, "AddAfter" + f.ToString(), ","));
            }

            return true;
        }

        /// <summary>
        /// Mirror of loadFromRegistry with the same value names; pad and width are written through
        /// setLong. Returns true in every case.
        /// </summary>
        private bool saveToRegistry(string a_registryHive, string a_registryBase)
        {
            // custom data config
            ZENMEREXRegistry.setString(a_registryHive, a_registryBase, "StreamStartToken", m_dataStreamConfig.StreamStartToken);
            ZENMEREXRegistry.setString(a_registryHive, a_registryBase, "StreamEndToken", m_dataStreamConfig.StreamEndToken);
            ZENMEREXRegistry.setBool(a_registryHive, a_registryBase, "StreamEndAddCRLF", m_dataStreamConfig.StreamEndAddCRLF);
            ZENMEREXRegistry.setBool(a_registryHive, a_registryBase, "StreamLogEnabled", m_dataStreamConfig.StreamLogEnabled);

            for (int f = 0; f < 12; f++)
            {
                ZENMEREXRegistry.setString(a_registryHive, a_registryBase, "AddBefore" + f.ToString(), m_dataStreamConfig.getAddBefore(f));
                ZENMEREXRegistry.setString(a_registryHive, a_registryBase, "SrcField" + f.ToString(), m_dataStreamConfig.getSrcField(f));
                ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "FieldPad" + f.ToString(), m_dataStreamConfig.getFieldPad(f));
                ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "FieldWidth" + f.ToString(), m_dataStreamConfig.getFieldWidth(f));
                ZENMEREXRegistry.setString(a_registryHive, a_registryBase, "AddAfter" + f.ToString(), m_dataStreamConfig.getAddAfter(f));
            }
            return true;
        }
    }

}
