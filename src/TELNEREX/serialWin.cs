/*
 * Holds the serial port settings for one input channel and stores them in the registry.
 * serialConfig keeps port name, baud rate, data bits, stop bits, parity and handshake, defaulting
 * to COM1, 9600, 8 data bits, one stop bit, no parity and no handshake. Its static helpers turn
 * text such as "9600", "E" or "Xon/Xoff" into these values and back. tbl_serialConfig owns one
 * serialConfig, sets its channel to the input number, then loads the rest from a registry path
 * built from hive, base, key and input number.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TELNEREX
{
    // custom classes
    public class serialConfig
    {
        /// <summary>
        /// Channel number; tbl_serialConfig sets it from the input number, and it is written to the
        /// registry but never read back from it.
        /// </summary>
        private int ii_inputNumber = 0;

        private string is_serialPort = "COM1";
        private int ii_baudRate = 9600;
        private int ii_dataBits = 8;
        private System.IO.Ports.StopBits ie_stopBits = System.IO.Ports.StopBits.One;
        private System.IO.Ports.Parity ie_partity = System.IO.Ports.Parity.None;
        private System.IO.Ports.Handshake ie_flowControl = System.IO.Ports.Handshake.None;

        private string is_SerialStartHeader = "";

        public int channel
        {
            get { return ii_inputNumber; }
            set { this.ii_inputNumber = value; }
        }

        public string serialPort
        {
            get { return is_serialPort; }
            set { this.is_serialPort = value; }
        }
        public int sBaudRate
        {
            get { return ii_baudRate; }
            set { this.ii_baudRate = value; }
        }
        public int sDataBits
        {
            get { return ii_dataBits; }
            set { this.ii_dataBits = value; }
        }
        public System.IO.Ports.StopBits sStopBits
        {
            get { return ie_stopBits; }
            set { this.ie_stopBits = value; }
        }
        public System.IO.Ports.Parity sPartity
        {
            get { return ie_partity; }
            set { this.ie_partity = value; }
        }
        public System.IO.Ports.Handshake sFlowControl
        {
            get { return ie_flowControl; }
            set { this.ie_flowControl = value; }
        }

        public string SerialStartHeader
        {
            get { return is_SerialStartHeader; }
            set { this.is_SerialStartHeader = value; }
        }

        public serialConfig()
        {
        }

        /// <summary>
        /// Parses a decimal baud rate and falls back to 9600 when Convert.ToInt32 throws, for
        /// example on "abc" or on a number beyond the int range. A null string converts to 0
        /// without throwing, so null returns 0 rather than 9600. No range check is made, so "-5"
        /// returns -5.
        /// </summary>
        public static int string2baudrate(string sBaudrate)
        {
            try
            {
                int baudrate = Convert.ToInt32(sBaudrate);
                return baudrate;
            }
            catch
            {
                return 9600;
            }
        }

        /// <summary>
        /// Same parsing as string2baudrate with 8 as the fallback; null likewise gives 0.
        /// </summary>
        public static int string2dataBits(string sDataBits)
        {
            try
            {
                int databits = Convert.ToInt32(sDataBits);
                return databits;
            }
            catch
            {
                return 8;
            }
        }

        /// <summary>
        /// Case-sensitive match on the full name or its first letter; anything else, including
        /// lower-case "even" or null, gives no parity. parity2string maps back only to the
        /// one-letter form, so "Even" comes back as "E".
        /// </summary>
        public static System.IO.Ports.Parity string2parity(string sParity)
        {
            switch (sParity)
            {
                case "None":
                case "N":
                    return System.IO.Ports.Parity.None;
                case "Even":
                case "E":
                    return System.IO.Ports.Parity.Even;
                case "Odd":
                case "O":
                    return System.IO.Ports.Parity.Odd;
                case "Mark":
                case "M":
                    return System.IO.Ports.Parity.Mark;
                case "Space":
                case "S":
                    return System.IO.Ports.Parity.Space;
                default:
                    return System.IO.Ports.Parity.None;
            }
        }

        /// <summary>
        /// Accepts only "1", "1.5" and "2"; any other text, such as "1,5", gives one stop bit.
        /// </summary>
        public static System.IO.Ports.StopBits string2stopBits(string sStopBits)
        {
            switch (sStopBits)
            {
                case "1":
                    return System.IO.Ports.StopBits.One;
                case "1.5":
                    return System.IO.Ports.StopBits.OnePointFive;
                case "2":
                    return System.IO.Ports.StopBits.Two;
                default:
                    return System.IO.Ports.StopBits.One;
            }
        }

        /// <summary>
        /// "Hardware" maps to RTS handshaking and "Xon/Xoff" to RTS combined with XON/XOFF. Plain
        /// XOnXOff has no text form, so flowControl2string reports it as "None".
        /// </summary>
        public static System.IO.Ports.Handshake string2flowControl(string sFlowControl)
        {
            switch (sFlowControl)
            {
                case "None":
                    return System.IO.Ports.Handshake.None;
                case "Hardware":
                    return System.IO.Ports.Handshake.RequestToSend;
                case "Xon/Xoff":
                    return System.IO.Ports.Handshake.RequestToSendXOnXOff;
                default:
                    return System.IO.Ports.Handshake.None;
            }
        }

        public static string flowControl2string(System.IO.Ports.Handshake eFlowControl)
        {
            switch (eFlowControl)
            {
                case System.IO.Ports.Handshake.None:
                    return "None";
                case System.IO.Ports.Handshake.RequestToSend:
                    return "Hardware";
                case System.IO.Ports.Handshake.RequestToSendXOnXOff:
                    return "Xon/Xoff";
                default:
                    return "None";
            }
        }

        /// <summary>
        /// Inverse of string2stopBits; StopBits.None and any value not listed report "1".
        /// </summary>
        public static string stopbits2string(System.IO.Ports.StopBits eStopBits)
        {
            switch (eStopBits)
            {
                case System.IO.Ports.StopBits.One:
                    return "1";
                case System.IO.Ports.StopBits.OnePointFive:
                    return "1.5";
                case System.IO.Ports.StopBits.Two:
                    return "2";
                default:
                    return "1";
            }
        }

        public static string parity2string(System.IO.Ports.Parity eParity)
        {
            switch (eParity)
            {
                case System.IO.Ports.Parity.None:
                    return "N";
                case System.IO.Ports.Parity.Odd:
                    return "O";
                case System.IO.Ports.Parity.Even:
                    return "E";
                case System.IO.Ports.Parity.Mark:
                    return "M";
                case System.IO.Ports.Parity.Space:
                    return "S";
                default:
                    return "N";
            }
        }

    }

    // serial port config table
    public class tbl_serialConfig
    {
        /// <summary>
        /// Location used by the parameterless load and save; load with arguments replaces it, save
        /// with arguments does not.
        /// </summary>
        string m_registryHive;
        string m_registryBase;
        private serialConfig m_serialConfig;

        public serialConfig serialConfig
        {
            get { return m_serialConfig; }
            set { m_serialConfig = value; }
        }

        /// <summary>
        /// Channel is set before loading because the load never reads it; a later load with other
        /// arguments leaves channel at this constructor's input number.
        /// </summary>
        public tbl_serialConfig(string a_regHive, string a_regBase, string a_regKey, int inputNumber)
        {
            m_registryHive = a_regHive;
            m_registryBase = a_regBase + "\\" + a_regKey + "-" + inputNumber.ToString();
            m_serialConfig = new serialConfig();
            m_serialConfig.channel = inputNumber;
            loadFromRegistry(m_registryHive, m_registryBase);
        }

        public void load()
        {
            loadFromRegistry(m_registryHive, m_registryBase);
        }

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

        public void save(string a_regHive, string a_regBase, string a_regKey, int inputNumber)
        {
            saveToRegistry(a_regHive, a_regBase + "\\" + a_regKey + "-" + inputNumber.ToString());
        }

        /// <summary>
        /// Each value is read with the current value as the default argument. Stop bits, parity and
        /// handshake are stored as their enum integers, for example StopBits.One as 1, Parity.Even
        /// as 2 and Handshake.RequestToSend as 2. The cast back does not check the number, so any
        /// stored integer becomes an enum value. The parity value name is spelled partity on both
        /// sides and must stay so for existing settings to load.
        /// </summary>
        private bool loadFromRegistry(string a_registryHive, string a_registryBase)
        {
            m_serialConfig.serialPort = ZENMEREXRegistry.getString(a_registryHive, a_registryBase, "serialPort", m_serialConfig.serialPort);
            m_serialConfig.sBaudRate = (int)ZENMEREXRegistry.getInt(a_registryHive, a_registryBase, "baudRate", m_serialConfig.sBaudRate);
            m_serialConfig.sDataBits = (int)ZENMEREXRegistry.getInt(a_registryHive, a_registryBase, "dataBits", m_serialConfig.sDataBits);
            m_serialConfig.sStopBits = (System.IO.Ports.StopBits)ZENMEREXRegistry.getInt(a_registryHive, a_registryBase, "stopBits", (int)m_serialConfig.sStopBits);
            m_serialConfig.sPartity = (System.IO.Ports.Parity)ZENMEREXRegistry.getInt(a_registryHive, a_registryBase, "partity", (int)m_serialConfig.sPartity);
            m_serialConfig.sFlowControl = (System.IO.Ports.Handshake)ZENMEREXRegistry.getInt(a_registryHive, a_registryBase, "flowControl", (int)m_serialConfig.sFlowControl);
            m_serialConfig.SerialStartHeader = ZENMEREXRegistry.getString(a_registryHive, a_registryBase, "SerialStartHeader", m_serialConfig.SerialStartHeader);
            return true;
        }

        /// <summary>
        /// Writes channel as well as every value the load reads, with all numbers going through
        /// setLong. Returns true in every case.
        /// </summary>
        private bool saveToRegistry(string a_registryHive, string a_registryBase)
        {
            ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "channel", (long)m_serialConfig.channel);
            ZENMEREXRegistry.setString(a_registryHive, a_registryBase, "serialPort", m_serialConfig.serialPort);
            ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "baudRate", (long)m_serialConfig.sBaudRate);
            ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "dataBits", m_serialConfig.sDataBits);
            ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "stopBits", (int)m_serialConfig.sStopBits);
            ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "partity", (int)m_serialConfig.sPartity);
            ZENMEREXRegistry.setLong(a_registryHive, a_registryBase, "flowControl", (int)m_serialConfig.sFlowControl);
            ZENMEREXRegistry.setString(a_registryHive, a_registryBase, "SerialStartHeader", m_serialConfig.SerialStartHeader);
            return true;
        }
    }
}
