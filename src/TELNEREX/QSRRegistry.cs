/*
 * Each public call resolves a hive name to a RegistryKey through hiveOf, opens or creates the key
 * path, and catches exceptions, returning the caller's default or false instead. Values pass
 * through two shared helpers: putString decides whether a string is stored as text or as bytes,
 * and readValue turns stored bytes back into a string. The XML export walks a key recursively
 * through writeKey, writing numbers as decimal text and other values as text or base64. readKey
 * walks the same element tree back, creating subkeys and writing strings through putString, so
 * blank strings are stored as bytes again.
 */
using System;
using System.Text;
using System.Xml;
using Microsoft.Win32;

namespace TELNEREX
{
    /// <summary>
    /// Static helper over Microsoft.Win32.Registry (Mono keeps HKCU in ~/.mono/registry). Every
    /// getter returns its default when the key or the value is missing or does not convert;
    /// numbers convert across types, so a value written by setLong reads back through getInt.
    /// loadRegFromXMLFile and saveRegToXMLfile move one key branch (values and subkeys) to and
    /// from an XML file with names relative to the branch, so a branch saved from one key loads
    /// into another. Mono's registry reads a string made only of white space (such as the end
    /// token "\r\n") back as "", so such strings are stored as their UTF-8 bytes (Binary) and
    /// read back as strings.
    /// </summary>
    public class QSRRegistry
    {
        /// <summary>
        /// hiveOf(QSR_REGKEY) matches on ToString(), so each member name must equal a short case
        /// label in hiveOf(string); a cast number outside 0 to 3 prints as digits and resolves to
        /// null.
        /// </summary>
        public enum QSR_REGKEY
        {
            HKCR = 0,
            HKCU = 1,
            HKLM = 2,
            HKU = 3,
        }

        /// <summary>
        /// loadRegFromXMLFile and readKey match elements by these names, so a file reads back only
        /// under the same names it was written with.
        /// </summary>
        private const string XML_ROOT = "QSRRegistry";
        private const string XML_KEY = "key";
        private const string XML_VALUE = "value";

        private static RegistryKey hiveOf(string a_hive)
        {
            // Short or long hive names in any case; null is treated as "" and, like any unknown
            // name, yields null, which every caller turns into its default or false.
            switch ((a_hive == null ? "" : a_hive).ToUpperInvariant())
            {
                case "HKCU":
                case "HKEY_CURRENT_USER":
                    return Registry.CurrentUser;
                case "HKLM":
                case "HKEY_LOCAL_MACHINE":
                    return Registry.LocalMachine;
                case "HKCR":
                case "HKEY_CLASSES_ROOT":
                    return Registry.ClassesRoot;
                case "HKU":
                case "HKEY_USERS":
                    return Registry.Users;
                default:
                    return null;
            }
        }

        private static RegistryKey hiveOf(QSR_REGKEY a_hive)
        {
            return hiveOf(a_hive.ToString());
        }

        // the stored object, or null when the hive, key or value is missing
        private static object getValue(string a_hive, string a_keyPath, string a_name)
        {
            // Any exception, such as a denied read, surfaces as a missing value, so the getters
            // fall back to their defaults.
            try
            {
                RegistryKey lx_hive = hiveOf(a_hive);
                if (lx_hive == null) return null;
                // Opened read-only and closed by the using block; a missing path gives null.
                using (RegistryKey lx_key = lx_hive.OpenSubKey(a_keyPath, false))
                {
                    if (lx_key == null) return null;
                    return readValue(lx_key, a_name);
                }
            }
            catch
            {
                return null;
            }
        }

        // a value as stored, with a string kept as bytes (see putString) given back as the string
        private static object readValue(RegistryKey a_key, string a_name)
        {
            // DoNotExpandEnvironmentNames keeps %NAME% references in ExpandString values as
            // written instead of substituting them.
            object lo_value = a_key.GetValue(a_name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            byte[] lc_bytes = lo_value as byte[];
            // Every Binary value is decoded as UTF-8, not only those putString wrote, so any
            // Binary value comes back as a string.
            if (lc_bytes != null) return Encoding.UTF8.GetString(lc_bytes);
            return lo_value;
        }

        private static bool isBlank(string a_text)
        {
            // Non-empty and only white space: "" gives false, " " and "\r\n" give true. The
            // argument must not be null; setString turns null into "" before it gets here.
            return a_text.Length > 0 && a_text.Trim().Length == 0;
        }

        private static void putString(RegistryKey a_key, string a_name, string a_value)
        {
            // An empty string is not blank and stays a String value.
            if (isBlank(a_value))
                a_key.SetValue(a_name, Encoding.UTF8.GetBytes(a_value), RegistryValueKind.Binary);
            else
                a_key.SetValue(a_name, a_value, RegistryValueKind.String);
        }

        private static bool setValue(string a_hive, string a_keyPath, string a_name, object a_value, RegistryValueKind a_kind)
        {
            try
            {
                RegistryKey lx_hive = hiveOf(a_hive);
                if (lx_hive == null) return false;
                // CreateSubKey opens the key or creates it with any missing parents, so a set can
                // write into a path that did not exist yet.
                using (RegistryKey lx_key = lx_hive.CreateSubKey(a_keyPath))
                {
                    if (lx_key == null) return false;
                    // Strings always go through putString, so a_kind is used only for non-string
                    // values.
                    if (a_value is string)
                        putString(lx_key, a_name, (string)a_value);
                    else
                        lx_key.SetValue(a_name, a_value, a_kind);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        public static string getString(string a_hive, string a_keyPath, string a_name, string a_default)
        {
            object lo_value = getValue(a_hive, a_keyPath, a_name);
            if (lo_value == null) return a_default;
            // Any stored type is turned into text with ToString, e.g. a DWord 5 reads as "5".
            return lo_value.ToString();
        }

        public static long getLong(string a_hive, string a_keyPath, string a_name, long a_default)
        {
            object lo_value = getValue(a_hive, a_keyPath, a_name);
            if (lo_value == null) return a_default;
            try
            {
                // Convert parses text too: a stored "42" gives 42, while "abc" throws and falls
                // back to the default.
                return Convert.ToInt64(lo_value);
            }
            catch
            {
                return a_default;
            }
        }

        public static int getInt(string a_hive, string a_keyPath, string a_name, int a_default)
        {
            object lo_value = getValue(a_hive, a_keyPath, a_name);
            if (lo_value == null) return a_default;
            try
            {
                // A number outside the Int32 range makes Convert throw, so e.g. setLong of
                // 5000000000 reads back through getInt as the default.
                return Convert.ToInt32(lo_value);
            }
            catch
            {
                return a_default;
            }
        }

        // numbers are true when not 0; strings "true"/"false" or a number
        public static bool getBool(string a_hive, string a_keyPath, string a_name, bool a_default)
        {
            object lo_value = getValue(a_hive, a_keyPath, a_name);
            if (lo_value == null) return a_default;
            // bool.TryParse ignores case, so "True" as bool.ToString writes it and " true " both
            // parse.
            string ls_value = lo_value.ToString().Trim();
            bool lb_value;
            if (bool.TryParse(ls_value, out lb_value)) return lb_value;
            long ll_value;
            // setBool stores a DWord 1 or 0, which reads as "1" or "0" and lands here; any other
            // integer such as -3 also counts as true.
            if (long.TryParse(ls_value, out ll_value)) return ll_value != 0;
            return a_default;
        }

        public static bool setString(string a_hive, string a_keyPath, string a_name, string a_value)
        {
            // A null value is written as an empty String value.
            return setValue(a_hive, a_keyPath, a_name, a_value == null ? "" : a_value, RegistryValueKind.String);
        }

        public static bool setLong(string a_hive, string a_keyPath, string a_name, long a_value)
        {
            return setValue(a_hive, a_keyPath, a_name, a_value, RegistryValueKind.QWord);
        }

        public static bool setBool(string a_hive, string a_keyPath, string a_name, bool a_value)
        {
            // Stored as a DWord 1 or 0, so getInt reads it back as 1 or 0 and getBool takes its
            // number branch.
            return setValue(a_hive, a_keyPath, a_name, a_value ? 1 : 0, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Removes the value a_valueName from the key (the key itself stays). True when the value
        /// is gone afterwards.
        /// </summary>
        public static bool deleteKey(string a_hive, string a_keyPath, string a_valueName)
        {
            try
            {
                RegistryKey lx_hive = hiveOf(a_hive);
                if (lx_hive == null) return false;
                // Opened writable, since deleting a value needs write access.
                using (RegistryKey lx_key = lx_hive.OpenSubKey(a_keyPath, true))
                {
                    // A missing key counts as success: the value is gone either way.
                    if (lx_key == null) return true;
                    // With false a missing value is not an error, so deleting twice also returns
                    // true.
                    lx_key.DeleteValue(a_valueName, false);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the branch a_keyPath to a_fileName: its values (with abValues) and, with
        /// abSubKeys, its subkeys nested below it. Names are relative to a_keyPath. a_reserved is
        /// not used. False when the key is missing or the file cannot be written.
        /// </summary>
        public static bool saveRegToXMLfile(string a_fileName, QSR_REGKEY a_hive, string a_keyPath, bool abSubKeys, bool abValues, bool a_reserved)
        {
            try
            {
                RegistryKey lx_hive = hiveOf(a_hive);
                if (lx_hive == null) return false;
                using (RegistryKey lx_key = lx_hive.OpenSubKey(a_keyPath, false))
                {
                    if (lx_key == null) return false;
                    XmlWriterSettings lx_settings = new XmlWriterSettings();
                    lx_settings.Indent = true;
                    // UTF-8 without a byte order mark.
                    lx_settings.Encoding = new UTF8Encoding(false);
                    // XmlWriter.Create replaces an existing file of that name.
                    using (XmlWriter lx_writer = XmlWriter.Create(a_fileName, lx_settings))
                    {
                        lx_writer.WriteStartElement(XML_ROOT);
                        // The key's own values and subkeys go directly under the root element, so
                        // the root stands for a_keyPath and every name in the file is relative to
                        // it.
                        writeKey(lx_writer, lx_key, abSubKeys, abValues);
                        lx_writer.WriteEndElement();
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("saveRegToXMLfile({0}) ERR {1}", a_fileName, e.Message);
                return false;
            }
        }

        private static void writeKey(XmlWriter a_writer, RegistryKey a_key, bool abSubKeys, bool abValues)
        {
            if (abValues)
            {
                foreach (string ls_name in a_key.GetValueNames())
                {
                    // readValue hands back Binary values as strings, so they are exported with
                    // type String.
                    object lo_value = readValue(a_key, ls_name);
                    if (lo_value == null) continue;
                    // Only non-string values need their kind looked up; a decoded Binary or any
                    // string is written as String.
                    RegistryValueKind le_kind = lo_value is string ? RegistryValueKind.String : a_key.GetValueKind(ls_name);
                    string ls_text;
                    bool lb_base64 = false;
                    switch (le_kind)
                    {
                        case RegistryValueKind.DWord:
                        case RegistryValueKind.QWord:
                            // Both integer kinds are written as decimal text, e.g. a DWord 7 as
                            // "7".
                            ls_text = Convert.ToInt64(lo_value).ToString();
                            break;
                        default:
                            // Every other kind, such as MultiString or ExpandString, is written as
                            // String with the text from ToString.
                            le_kind = RegistryValueKind.String;
                            ls_text = lo_value.ToString();
                            // control characters (tokens such as CR LF or ESC) and blank text do
                            // not survive XML text
                            if (hasControlChars(ls_text) || isBlank(ls_text))
                            {
                                // E.g. "\r\n" becomes "DQo=" with encoding="base64".
                                ls_text = Convert.ToBase64String(Encoding.UTF8.GetBytes(ls_text));
                                lb_base64 = true;
                            }
                            break;
                    }
                    // Each value is one element with name and type attributes and its text as
                    // content, plus the encoding attribute only when that text is base64.
                    a_writer.WriteStartElement(XML_VALUE);
                    a_writer.WriteAttributeString("name", ls_name);
                    a_writer.WriteAttributeString("type", le_kind.ToString());
                    if (lb_base64) a_writer.WriteAttributeString("encoding", "base64");
                    a_writer.WriteString(ls_text);
                    a_writer.WriteEndElement();
                }
            }
            if (abSubKeys)
            {
                // Subkeys are written depth-first as nested key elements with the same flags, so
                // abValues governs values at every level.
                foreach (string ls_sub in a_key.GetSubKeyNames())
                {
                    using (RegistryKey lx_sub = a_key.OpenSubKey(ls_sub, false))
                    {
                        // A subkey that cannot be opened is left out of the file.
                        if (lx_sub == null) continue;
                        a_writer.WriteStartElement(XML_KEY);
                        a_writer.WriteAttributeString("name", ls_sub);
                        writeKey(a_writer, lx_sub, abSubKeys, abValues);
                        a_writer.WriteEndElement();
                    }
                }
            }
        }

        private static bool hasControlChars(string a_text)
        {
            // char.IsControl is true for CR, LF, tab and ESC among others.
            foreach (char c in a_text)
                if (char.IsControl(c)) return true;
            return false;
        }

        /// <summary>
        /// Writes the values and subkeys of a file made by saveRegToXMLfile under a_keyPath,
        /// replacing values of the same name. With abClearFirst the branch is deleted first.
        /// False when the file is missing or is not such a file; nothing is written then.
        /// </summary>
        public static bool loadRegFromXMLFile(string a_fileName, QSR_REGKEY a_hive, string a_keyPath, bool abClearFirst)
        {
            XmlDocument lx_doc = new XmlDocument();
            try
            {
                // A missing or malformed file fails here, before any registry key is touched.
                lx_doc.Load(a_fileName);
            }
            catch (Exception e)
            {
                Console.WriteLine("loadRegFromXMLFile({0}) ERR {1}", a_fileName, e.Message);
                return false;
            }
            if (lx_doc.DocumentElement == null || lx_doc.DocumentElement.Name != XML_ROOT)
                return false;
            try
            {
                RegistryKey lx_hive = hiveOf(a_hive);
                if (lx_hive == null) return false;
                if (abClearFirst)
                    lx_hive.DeleteSubKeyTree(a_keyPath, false);
                using (RegistryKey lx_key = lx_hive.CreateSubKey(a_keyPath))
                {
                    // readKey writes in document order; an exception partway, such as bad number
                    // text, ends the load with false and keeps the values already written.
                    readKey(lx_doc.DocumentElement, lx_key);
                }
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("loadRegFromXMLFile({0}) ERR {1}", a_fileName, e.Message);
                return false;
            }
        }

        private static void readKey(XmlElement a_element, RegistryKey a_key)
        {
            foreach (XmlNode lx_node in a_element.ChildNodes)
            {
                XmlElement lx_child = lx_node as XmlElement;
                if (lx_child == null) continue;
                string ls_name = lx_child.GetAttribute("name");
                if (lx_child.Name == XML_VALUE)
                {
                    string ls_text = lx_child.InnerText;
                    RegistryValueKind le_kind;
                    // A missing or unknown type attribute falls back to String.
                    if (!Enum.TryParse(lx_child.GetAttribute("type"), out le_kind))
                        le_kind = RegistryValueKind.String;
                    if (lx_child.GetAttribute("encoding") == "base64")
                        ls_text = Encoding.UTF8.GetString(Convert.FromBase64String(ls_text));
                    switch (le_kind)
                    {
                        case RegistryValueKind.DWord:
                            // DWord text is parsed as Int32; text that is out of range or not a
                            // number throws and ends the whole load with false.
                            a_key.SetValue(ls_name, Convert.ToInt32(ls_text), le_kind);
                            break;
                        case RegistryValueKind.QWord:
                            a_key.SetValue(ls_name, Convert.ToInt64(ls_text), le_kind);
                            break;
                        default:
                            // Strings go through putString, so blank text restored from base64 is
                            // stored as Binary again.
                            putString(a_key, ls_name, ls_text);
                            break;
                    }
                }
                else if (lx_child.Name == XML_KEY && ls_name != "")
                {
                    // CreateSubKey opens an existing subkey, so loaded values merge with what is
                    // there unless abClearFirst cleared the branch.
                    using (RegistryKey lx_sub = a_key.CreateSubKey(ls_name))
                    {
                        readKey(lx_child, lx_sub);
                    }
                }
            }
        }
    }
}
