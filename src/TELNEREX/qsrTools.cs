using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IronPython.Modules;
using Microsoft.Scripting;
using System.IO;
using System.Web.UI;
using System.Management;
using System.Globalization;


namespace TELNEREX
{
    class qsrTools
    {
        // return an int, or a default value if the parse fails.
        public static int safeStringToInt(string src, int defaultValue)
        {
            int result=0;
            try
            {
                // Convert.ToInt32(null) returns 0, not defaultValue. Bad formats and values
                // outside the int range fall back to defaultValue.
                result = System.Convert.ToInt32(src);
            }
            catch
            {
                result = defaultValue;
            }
            return result;
        }

        public static double safeStringToDouble(string src, double defaultValue)
        {
            double result = 0.0;
            try
            {
                
                // Parses with the current culture, so the decimal separator follows the system
                // settings.
                result = System.Convert.ToDouble(src);
            }
            catch
            {
                result = defaultValue;
            }
            return result;
        }


        // a_target is a string that begins with "${" and is terminated with "}"
        // return -> 0 = error, n>0 the number of consumed characters
        static int getVarSubArg(string a_target, ref string a_variable)
        {
            int index = 0;
            
            if (a_target.Length < 3)
            {
                a_variable = "";
                return 0;
            }
            else
            {
                if (a_target[1] != '{')
                {
                    a_variable = "";
                    return 0;
                }
                else
                {
                    // The first '}' ends the name, so names cannot contain '}' and cannot be
                    // nested.
                    index = a_target.IndexOf('}');
                    if (index == -1)
                    {
                        a_variable = "";
                        return 0;
                    }
                    else
                    {
                        a_variable = a_target.Substring(2, index - 2);
                        return index;
                    }
                }
            }
        }

        public static String parseTemplateEx(string a_template, qsrPropertyBag a_bag)
        {
            // Reads the clock once, so every date and time variable in one call comes from the
            // same instant.
            System.DateTime datetime = DateTime.Now;

            // Adds these entries to the caller's bag before substituting, so the template can use
            // ${date}, ${year} and so on, and the bag keeps them afterwards.
            a_bag.add("yday", datetime.DayOfYear.ToString());
            a_bag.add("day", datetime.Day.ToString());
            a_bag.add("wday", datetime.DayOfWeek.ToString());
            // Only the month is padded to two digits. Day, hour, minute and second are not padded,
            // so 9:05 gives hr "9" and min "5".
            a_bag.add("mon", datetime.Month.ToString().PadLeft(2, '0'));
            a_bag.add("year", datetime.Year.ToString());
            a_bag.add("hr", datetime.Hour.ToString());
            a_bag.add("min", datetime.Minute.ToString());
            a_bag.add("sec", datetime.Second.ToString());
            // Both formats can be overridden through the bag keys fileDateFormat and
            // fileTimeFormat. The defaults contain no '/' or ':', which keeps them usable in file
            // names.
            a_bag.add("date", datetime.ToString(a_bag.query("fileDateFormat", "dd-MM-yyyy")));
            a_bag.add("time", datetime.ToString(a_bag.query("fileTimeFormat", "HH-mm-ss")));

            return parseTemplate(a_template, a_bag);
        }

        // values found in a_bag are substituted into the template.
        
        public static System.String parseTemplate(System.String a_template, qsrPropertyBag a_bag)
        {

            System.String tmpl;
            System.String workingBatch;//The workingBatch is the batch the tool is going to deal with
            workingBatch = "";

            System.String variable = "";   // this is the variable to look up - for example runStr or projFile
            bool skip = false;   // do not substitute if "\" - but do copy the rest of the string
            bool goFlag = true;
            tmpl = a_template;
            int n = tmpl.Length;
            String ch = "";

            for (int i = 0; i < n; i++)
            {
                ch = tmpl[i].ToString();

                switch (tmpl[i])
                {
                    case '\\':
                        if (skip)
                        {
                            goFlag = true;
                            skip = false;
                        }
                        else
                        {
                            goFlag = false;
                            skip = true;
                        }
                        break;
                    case '$':
                        if (skip)
                        {
                            skip = false;
                            goFlag = true;
                        }
                        else
                        {
                            goFlag = false;
                            // Hands the rest of the template, from the '$' on, to getVarSubArg.
                            // Its return is the index of the first '}' in that rest, so "i +
                            // consumed" lands on the '}' and the loop's i++ steps past it.
                            int consumed = qsrTools.getVarSubArg(tmpl.Substring(i, n - i), ref variable);      //we get the keyword right after the sign $
                            // A '$' not followed by a well-formed "${...}" is copied through as a
                            // literal '$'.
                            if (consumed == 0)
                            {
                                goFlag = true;
                            }
                            else
                            {
                                // "${}" produces no output at all.
                                if (variable == "")
                                {
                                    ch = "";
                                }
                                else
                                {
                                    // A name not found in the bag is replaced by an empty string,
                                    // not left in the text.
                                    ch = a_bag.query(variable, "");//recover the actual variable, for example the actual path
                                    goFlag = true;
                                }
                            }

                            i = i + consumed;
                        }
                        break;
                    default:
                        if (skip)
                            ch = "\\" + tmpl[i];//keep the slash
                        skip = false;
                        goFlag = true;
                        break;
                }
                if (goFlag)
                {
                    workingBatch = workingBatch + ch;//transform the $ keyword
                }
            }
            return workingBatch;

        }


        public static System.String local2remoteFileName(System.String localBasePath, System.String remoteBasePath, System.String filename)
        {
            int base1len = localBasePath.Length;
            // Maps a path only when it is strictly longer than the base path and a remote base is
            // set. The prefix test is exact and case-sensitive. Example: with local "C:\a" and
            // remote "\\srv\b", "C:\a\x.srt" becomes "\\srv\b\x.srt". Any other path is returned
            // unchanged.
            if (filename.Length > base1len && remoteBasePath != "")
            {
                if (filename.Substring(0, base1len) == localBasePath)
                {
                    System.String tName;
                    tName = filename.Substring(base1len);
                    return remoteBasePath + tName;
                }
            }

            return filename;
        }


        public static System.String remote2localFileName(System.String localBasePath, System.String remoteBasePath, System.String filename)
        {
            int base1len = remoteBasePath.Length;
            // Mirrors local2remoteFileName. With an empty remote base, paths are returned
            // unchanged.
            if (filename.Length > base1len && remoteBasePath != "")
            {
                if (filename.Substring(0, base1len) == remoteBasePath)
                    return localBasePath + filename.Substring(base1len);
            }

            return filename;
        }


        public static bool LoadListFromDirectory(System.String a_path, System.String a_filter, System.Object a_list)
        {
            DirectoryInfo da = new DirectoryInfo(a_path);
            // The cast comes before the folder check, so a non-ListBox argument throws even when
            // the folder is missing. Only file names are added, and they are appended to the items
            // already in the list.
            ListBox ls = (ListBox)a_list;
            if (!da.Exists)
            {
                return false;
            }
            else
            {
                FileInfo[] fi = da.GetFiles(a_filter);

                foreach (FileInfo f in fi)
                {
                    ls.Items.Add(f.Name);
                }
                return true;
            }
        }



        ///Converts a timecode expressed in seconds into a string of the form Hours:Minutes:Seconds:Frames (hh:mm:ss:ff),
        /// this is a 24 hour digital system, use to return running timecode only.
        ///Should work for up to 90 hours at 25 frames per second.
        public static System.String tc2string(System.Double tc)
        {
            int hours;
            int minutes;
            int seconds;
            int tframes;
            // The parts are truncated, not rounded. For example, 3725.5 s gives 1 h, 2 min, 5 s
            // and 0.5*25 = 12.5, shown as 01:02:05:12. Hours past 99 print with more than two
            // digits.
            decimal dtc = (decimal)tc;
            hours = (int)(dtc / 3600);
            dtc -= hours * 3600;
            minutes = (int)(dtc / 60);
            dtc -= minutes * 60;
            seconds = (int)(dtc);
            tframes = (int)((dtc - seconds) * 25);
            System.String tcstr = hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00") + ":" + tframes.ToString("00");
            return tcstr;
        }


        /// <summary>
        ///Convert a timecode string into a timecode number as used by STL related programming.
        /// </summary>
        public static System.Double string2tc(System.String stc)
        {
            int hours, mins, secs, frames;
            System.String[] parsedTC = stc.Split(new Char[] { ':' });
            System.Double result = 0;
            // A string with fewer than four ':'-separated fields gives 0. Non-numeric fields throw
            // from Convert.ToInt32.
            if (parsedTC.Length < 4) return 0;
            hours = Convert.ToInt32(parsedTC[0]);
            result = result + hours * 3600;

            mins= Convert.ToInt32(parsedTC[1]);
            result = result + mins * 60;

            secs = Convert.ToInt32(parsedTC[2]);
            result = result + secs;

            frames = Convert.ToInt32(parsedTC[3]);
            // Frames are counted at 25 per second. For example, "01:02:05:12" gives 3600 + 120 + 5
            // + 12/25 = 3725.48.
            result = result + frames / 25.0;

            return result;

        }


        /// <summary>
        /// Converts a date to a string to be used with the messaging functions of the software.
        /// </summary>
        /// <param name="aDateTime"></param>
        /// <returns></returns>
        public static System.String date2str(System.Int64 aDateTime)
        {
            // The input is a Windows file time: 100-ns ticks counted from 1601 UTC. It is shown in
            // local time with milliseconds.
            return DateTime.FromFileTime(aDateTime).ToString("dd/MM/yyyy HH:mm:ss.fff");
        }



        /// <summary>
        /// Converts a string of the form dd/MM/yyyy HH:mm:ss into an Int64 to be used with the messaging
        /// functions of the software.
        /// </summary>
        /// <param name="aDateAsString"></param>
        /// <returns></returns>
        public static long str2date(String aDateAsString)
        {
            // Reads the day-first layout written by date2str, else falls back to the current
            // culture's date rules, and converts the local time back to a
            // file time. Milliseconds in the text survive the round trip through date2str.
            DateTime parsed;
            if (DateTime.TryParseExact(aDateAsString, new string[] { "dd/MM/yyyy HH:mm:ss.fff", "dd/MM/yyyy HH:mm:ss" }, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed))
                return parsed.ToFileTime();
            return DateTime.Parse(aDateAsString).ToFileTime();
        }



    /// <summary>
    /// Get the job name, from the path or file name (without the extension)
    /// Make up for the discrepancies between the way windows forms handles paths/fii1es
    /// and the way this does
    /// </summary>
    /// <param name="pathname"></param>
    /// <returns></returns>
    public static System.String basename(System.String pathname)
    {
        if (pathname == null) return "";
        if (pathname == "") return "";

        // Cuts at whichever separator, '\' or '/', occurs last, so mixed-separator paths work.
        // With no separator, the whole string is the name.
        int pos = pathname.LastIndexOf('\\');
        if (pos == -1)
            pos = pathname.LastIndexOf('/');
        else
            if (pathname.LastIndexOf('/') > pos)
                pos = pathname.LastIndexOf('/');

        if (pos == -1)
            return pathname; // cwd
        return pathname.Substring(pos + 1);
    }

    /// <summary>
    /// Get the job name, from the parent directory and the filename
    /// Make up for the discrepancies between the way windows forms handles paths/fii1es
    /// and the way this does
    /// </summary>
    /// <param name="pathname"></param>
    /// <returns></returns>
    public static System.String basenameWithLastPath(System.String pathname)
    {
        if (pathname == null) return "";
        if (pathname == "") return "";

        int pos = pathname.LastIndexOf('\\');
        if (pos == -1)
            pos = pathname.LastIndexOf('/');
        else if (pathname.LastIndexOf('/') > pos)
            pos = pathname.LastIndexOf('/');

        if (pos == -1)
            return pathname; // cwd

        String result = pathname.Substring(pos + 1);

        String a_path = pathname.Substring(0, pos - 1);

        // Looks for the separator before the last one. If there is none, only the final name is
        // returned.
        pos = a_path.LastIndexOf('\\');
        if (pos == -1)
            pos = a_path.LastIndexOf('/');
        else if (a_path.LastIndexOf('/') > pos)
            pos = a_path.LastIndexOf('/');

        if (pos == -1)
            return result;

        return pathname.Substring(pos + 1);
    }



    public static System.String dirname(System.String pathname)
    {

        if (pathname == "")
            return "";
        return System.IO.Path.GetDirectoryName(pathname);
    }


    public static System.String f_getarg1(ref String a_src, bool preserveOriginal)
    {
        int separator = 0;
        int opening_q, spacepointer;
        int open_offset = 0;
        int closing_q;
        String field;

        String src = a_src;

        int source_len = src.Length;
        // An empty source gives an empty argument and leaves a_src as it is.
        if (source_len == 0) return "";

        // spacepointer is index to the first space in the string
        // opening_q is index to the first double quote
        spacepointer = src.IndexOf(' ');
        separator = spacepointer;
        opening_q = src.IndexOf('\"');
        // The quote handling applies only when a '"' comes before the first space. Otherwise the
        // argument ends at the first space.
        if ((spacepointer > opening_q) && (opening_q != -1))
        {
            if (opening_q != 0)
            {
                // process before opening quote
                closing_q = src.IndexOf('\"', opening_q + 1);
                if (closing_q == -1)
                {
                    spacepointer = -1;
                }
                else
                {

                    if (closing_q > spacepointer)
                    {
                        // The quote opens inside the word, so the argument runs to the first space
                        // after the closing quote and keeps its quotes.
                        spacepointer = src.IndexOf(' ', closing_q);
                        if (spacepointer != -1)
                            separator = spacepointer;
                        else
                            separator = source_len;
                    }
                    else
                    {
                    }

                }

            }
            else
            {
                // The argument starts with a quote. The field skips the opening quote, and
                // separator becomes the closing quote's index minus 1, which is the length of the
                // quoted text. For example, "\"a b\" c" yields "a b".
                open_offset = 1;
                spacepointer = src.IndexOf('\"', 1);
                separator = spacepointer - 1;
            }
        }
        else
        {

        }


        if (spacepointer >= 0)
        {
            //cut out the field, spaces, and closing quote, if there is one.
            //move the rest of the string down
            field = src.Substring(open_offset, separator);
            // The remainder starts just after the space or closing quote. For example, "abc def"
            // returns "abc" and leaves "def".
            src = src.Substring(spacepointer + 1, source_len - (spacepointer + 1));

            if (!preserveOriginal) a_src = src;
            return field;
        }
        else
        {
            // With no space and no usable quote, the whole string is the argument and the
            // remainder is empty.
            field = src;
            src = "";
            if (!preserveOriginal) a_src = src;
            return field;
        }

    }

    /// <summary>
    /// Consumes the argument from src.
    /// </summary>
    public static string f_getarg1(ref string src)
    {
        return f_getarg1(ref src,false);
    }

    /// <summary>
    /// Leaves the caller's string untouched and only returns the first argument.
    /// </summary>
    public static string f_getarg1(string src)
    {
        return f_getarg1(ref src, true);
    }

    public static int f_getField(string a_src, int a_index, string a_delimiter, ref string a_field)
    {
        // Returns the start index of the next field, or 0 when a_index is past the end. Callers
        // stop on 0, or on a_src.Length after the last field.
        if (a_src.Length == 0 || a_index >= a_src.Length) return 0;
        int delSpot = a_src.IndexOf(a_delimiter, a_index);
        if (delSpot == -1)
        {
            a_field = a_src.Substring(a_index);
            return a_src.Length;
        }
        else if (delSpot == a_index)
        {
            a_field = "";
            // The index moves forward by one character, so this only steps correctly over
            // single-character delimiters. For example, with "a,,b" and ",", index 0 gives "a" and
            // returns 2. Index 2 gives "" and returns 3.
            return delSpot + 1; ;
        }
        else
        {
            a_field = a_src.Substring(a_index, delSpot - a_index);
            return delSpot + 1;
        }
    }

        
        /// <summary>
        /// Extracts attribute-value pair from a STL variable declaration.
        /// From line buffer "${Result=a/b/c.jpg}", will split the pair "Result=a/b/c.jpg" into attribute="Result" 
        /// and var_value = "a/b/c.jpg"
        /// </summary>
        /// <param name="line_buffer">String containing the STL declaration.</param>
        /// <param name="attribute">Variable that will contain the attribute part.</param>
        /// <param name="value">Variable that will contain the value part.</param>
        /// <returns></returns>
        public static System.String f_pop_atrval(System.String line_buffer, ref System.String attribute, ref System.String value)
        {
            int sppos;
            int tmp;
            int eqpos;
            System.String junk;
            // These positions are 1-based, so 0 means not found. A tab counts as a separator when
            // it comes before the first space.
            sppos = line_buffer.IndexOf(' ') + 1;
            tmp = line_buffer.IndexOf('\t') + 1;
            eqpos = line_buffer.IndexOf('=') + 1;
            if ((tmp < sppos) && (tmp > 0))
                sppos = tmp;

            // A name/value pair is taken only when '=' comes before the first blank, or when there
            // is no blank at all.
            if (((eqpos < sppos) && (sppos > 0) && (eqpos > 0)) || ((sppos == 0) && (eqpos > 0)))
            {
                attribute = line_buffer.Substring(0, eqpos - 1);
                value = line_buffer.Substring(eqpos+1 - 1, line_buffer.Length - eqpos);
                // A quoted value may contain blanks. It ends at the matching quote of the same
                // kind, and whatever follows, with leading blanks stripped, is returned. For
                // example, "k=\"a b\"  rest" gives attribute k, value a b and return "rest".
                if ((value != "") && ((value.Substring(0, 1) == "\"") || (value.Substring(0, 1) == "'")))
                {
                    if (value.Substring(0, 1) == "'")
                    {
                        value = value.Substring(1, value.Length - 1);
                        sppos = value.IndexOf("'") + 1;
                    }
                    else
                    {
                        value = value.Substring(1, value.Length - 1);
                        sppos = value.IndexOf("\"") + 1;
                    }
                    // With no closing quote, the value keeps everything after the opening quote.
                    if (sppos == 0)
                        junk = "";
                    else
                    {
                        junk = value.Substring(sppos + 1 - 1, value.Length - sppos);
                        if (sppos == 1)
                            value = "";
                        else
                            value = value.Substring(0, sppos - 1);

                        if (junk != "")
                        {
                            while ((junk.Substring(0, 1) == " ") || (junk.Substring(0, 1) == "\t"))
                            {
                                if (junk.Length > 1)
                                    junk = junk.Substring(1, junk.Length - 1);
                                else
                                { junk = ""; break; }
                            }
                        }
                    }
                    return junk;
                }
                else //it isn't a quoted string, so check for spaces to cut off value and return rest as "junk"
                {

                    // An unquoted value ends at the first blank. For example, "k=v tail" gives
                    // value "v" and returns "tail".
                    sppos = value.IndexOf(" ") + 1;
                    tmp = value.IndexOf("\t") + 1;
                    if ((tmp < sppos) && (tmp > 0))
                        sppos = tmp;

                    if (sppos == 0)
                        junk = "";
                    else
                    {
                        junk = value.Substring(sppos + 1 - 1, value.Length - sppos);
                        value = value.Substring(0, sppos - 1);

                        while ((junk != "") && ((junk.Substring(0, 1) == " ") || (junk.Substring(0, 1) == "\t")))
                        {
                            if (junk.Length > 1) junk = junk.Substring(1, junk.Length - 1); else { junk = ""; break; }
                        }
                    }
                    return junk;
                }

            }
            else
            {
                // Without an '=', attribute is empty and value is the first word.
                attribute = "";
                if (sppos > 0)
                {
                    value = line_buffer.Substring(0, sppos - 1);
                    junk = line_buffer.Substring(sppos + 1 - 1, line_buffer.Length - sppos);

                    while ((junk != "") && ((junk.Substring(0, 1) == " ") || (junk.Substring(0, 1) == "\t")))
                    {
                        if (junk.Length > 1) junk = junk.Substring(1, junk.Length - 1); else { junk = ""; break; }
                    }
                }
                else
                {
                    value = line_buffer;
                    junk = "";
                }
                return junk;
            }
        }


        public static bool DirectoryCopy(
            string sourceDirName, string destDirName, bool copySubDirs)
        {
            return DirectoryCopyEx(sourceDirName, destDirName, copySubDirs, false);
        }
        public static bool DirectoryCopyEx(
            string sourceDirName, string destDirName, bool copySubDirs,bool overWriteExisting)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                return false;
            }

            // Get the subdirectories for the specified directory.
            DirectoryInfo[] dirs = dir.GetDirectories();

            // If the destination directory doesn't exist, create it. 
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                try
                {
                    // A failure on one file is ignored and the copy goes on. When
                    // overWriteExisting is false, existing files are kept without an error.
                    file.CopyTo(temppath, overWriteExisting);
                }
                catch
                {
                }
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    // The result of each subfolder copy is not checked. The method returns false
                    // only when the top source folder is missing.
                    DirectoryCopyEx(subdir.FullName, temppath, copySubDirs,overWriteExisting);
                }
            }
            return true;
        }
    }
}
