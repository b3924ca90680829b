using System;
using System.Collections.Generic;
using System.Text;

namespace TELNEREX
{
    /// <summary>
    /// Named values of one channel (an input's fields, an output's slots), in insertion order.
    /// An output keeps a reference to the live bag of an input while the input's worker writes
    /// it, so every member locks.
    /// </summary>
    public class qsrPropertyBag
    {
        private List<string> m_keys;
        private Dictionary<string, string> m_values;

        public qsrPropertyBag(int capacity)
        {
            m_keys = new List<string>(capacity);
            m_values = new Dictionary<string, string>(capacity);
        }

        public void add(string name, string value)
        {
            add(name, value, false);
        }

        // adds the entry, or replaces the value of an existing key in place
        public void add(string name, string value, bool unused)
        {
            lock (this)
            {
                if (!m_values.ContainsKey(name)) m_keys.Add(name);
                m_values[name] = value;
            }
        }

        public string query(string name, string defaultValue)
        {
            return query(name, defaultValue, false);
        }

        // byPrefix: exact key first, else the first key that starts with name,
        // so ${I1F02} finds "I1F02 Speed"
        public string query(string name, string defaultValue, bool byPrefix)
        {
            lock (this)
            {
                string value;
                if (m_values.TryGetValue(name, out value)) return value;
                if (byPrefix)
                    foreach (string key in m_keys)
                        if (key.StartsWith(name)) return m_values[key];
                return defaultValue;
            }
        }

        public void clear()
        {
            lock (this)
            {
                m_keys.Clear();
                m_values.Clear();
            }
        }

        // sets every value, keeping the keys
        public void updateAll(string value)
        {
            lock (this)
            {
                foreach (string key in m_keys) m_values[key] = value;
            }
        }

        // one key=value line per entry, in insertion order
        public string dump()
        {
            lock (this)
            {
                StringBuilder sb = new StringBuilder();
                foreach (string key in m_keys) sb.Append(key).Append('=').Append(m_values[key]).Append("\r\n");
                return sb.ToString();
            }
        }
    }
}
