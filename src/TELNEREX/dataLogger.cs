using System;
using System.IO;
using System.Text;

namespace TELNEREX
{
    /// <summary>
    /// CSV data log of the main window: one line per call (time, tag, text when given, fields).
    /// log does nothing while no file is open.
    /// </summary>
    public class dataLogger
    {
        private readonly object m_lock = new object();
        private StreamWriter m_writer = null;
        private string m_logfile = "";

        public bool isOpen { get { lock (m_lock) { return m_writer != null; } } }
        public string logfile { get { return m_logfile; } }

        /// <summary>Opens a_file as a new log (Start Log keeps old data only by renaming it first); a file already open is closed first.</summary>
        public bool open(string a_file)
        {
            lock (m_lock)
            {
                closeWriter();
                try
                {
                    m_writer = new StreamWriter(a_file, false, new UTF8Encoding(false));
                    m_writer.AutoFlush = true;
                    m_logfile = a_file;
                    return true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("dataLogger open({0}) ERR = {1}", a_file, ex.Message);
                    m_writer = null;
                    return false;
                }
            }
        }

        public void close()
        {
            lock (m_lock) { closeWriter(); }
        }

        public void log(string a_tag, string a_text, string[] a_fields)
        {
            lock (m_lock)
            {
                if (m_writer == null) return;
                StringBuilder lx_line = new StringBuilder();
                lx_line.Append(csv(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                lx_line.Append(',').Append(csv(a_tag));
                if (!String.IsNullOrEmpty(a_text)) lx_line.Append(',').Append(csv(a_text));
                if (a_fields != null)
                    foreach (string ls_field in a_fields) lx_line.Append(',').Append(csv(ls_field));
                m_writer.WriteLine(lx_line.ToString());
            }
        }

        private void closeWriter()
        {
            if (m_writer != null) { m_writer.Close(); m_writer = null; }
        }

        // Quotes a value holding a comma, quote or line break, doubling its quotes.
        private static string csv(string a_value)
        {
            if (a_value == null) return "";
            if (a_value.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0) return a_value;
            return "\"" + a_value.Replace("\"", "\"\"") + "\"";
        }
    }
}
