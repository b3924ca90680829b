/*
 * Finds the drive that carries a PelnoVoLIC folder, reads a hardware serial for it through WMI,
 * and then loads and checks XML license files against that serial. The ref overload of
 * getSerialNumber drives the flow. It resolves the app and user license paths, walks the
 * logical-disk-to-partition associations and picks a serial from the matching Win32_DiskDrive. It
 * then calls cf_load on the drive, app and user files in that order, and finally asks
 * cf_checkLicense whether the BASE feature holds. Keys are recomputed by cf_makeKey from the
 * device serial, unit serial, model, feature name and dates, and compared with each stored
 * featureKey. cf_save writes the same XML layout that cf_load and cf_loadLicenseFromFile read
 * back.
 */
using System;
using System.Management;
using System.Windows.Forms;
using System.IO;

using System.Xml;
using System.Globalization;

using System.Collections.Generic;


namespace WelbeNex {
    /// <summary>
    /// An instance carries only the last drive letter and serial between calls; all license data
    /// lives in the PelnoVoLicenseInfo passed by ref, so results reach the caller through that
    /// object.
    /// </summary>
    public class PelnoVoLicense        {
        /// <summary>
        /// Serial from the latest lookup. It is written by matchDriveLetterWithSerial and by the
        /// ref overload of getSerialNumber, and both getSerialNumber overloads return it.
        /// </summary>
        String _serialNumber;
        /// <summary>
        /// Upper-case drive with a trailing colon, e.g. "E:", compared as text against the
        /// Dependent drive reported by WMI.
        /// </summary>
        String _driveLetter;

        public PelnoVoLicense() {
            _serialNumber = "";
            _driveLetter = "";
        }

        /// <summary>
        /// Pure pass-through to getSerialNumber(String); it does no normalization of its own.
        /// </summary>
        public string getSerialNumberFromDriveLetter(String driveLetter) {
            return getSerialNumber(driveLetter);
        }

        /// <summary>
        /// Normalizes the input before the WMI search, so both "e" and "e:" become "E:" and can
        /// equal the Dependent value. A null argument throws on ToUpper.
        /// </summary>
        public string getSerialNumber(String driveLetter) {
            _driveLetter = driveLetter.ToUpper();
            if (!_driveLetter.Contains(":")) {
                _driveLetter += ":";
            }

            // This call must follow the normalization, because matchDriveLetterWithSerial reads
            // _driveLetter instead of taking a parameter. That method assigns _serialNumber only
            // when a USB disk matches. With no match, the value left by an earlier call on this
            // instance is returned.
            matchDriveLetterWithSerial();

            if (this._serialNumber == null)
                return "";
            else
                return _serialNumber;

        }

        // attempting to load any updated license(s) from the USB drive through this method
        public string getSerialNumber(ref PelnoVoLicenseInfo a_info,string a_appLicPath,string a_userLicPath) {

            // An explicit path always wins. Otherwise a path already stored in a_info is kept, and
            // only an empty or null one gets the default next to the executable. The user path
            // below follows the same precedence, with its default under the roaming
            // ApplicationData folder.
            if (a_appLicPath != "") {
                // force specified in left pane
                a_info.appLicenseFile = a_appLicPath;
            } else if(a_info.appLicenseFile == "" || a_info.appLicenseFile == null ) {
                // defaults to the source file loading the drive  					
                a_info.appLicenseFile = Path.Combine( Application.StartupPath ,"license.xml");
            }

            // userlicenseFile
            if (a_userLicPath != "") {
                // force specified in left pane
                a_info.userLicenseFile = a_userLicPath;
            } else if(a_info.userLicenseFile == "" || a_info.userLicenseFile == null ) {
                // defaults to license.xml in the user's application data directory
                a_info.userLicenseFile = Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                                            "DMRi2"),
                                         "license.xml");
            }

            // Cleared before the scan so that a drive whose disk reports no serial leaves it empty
            // rather than carrying a value from an earlier call.
            _serialNumber = "";

            // Each association links a logical drive (Dependent) to a disk partition (Antecedent);
            // this is how a drive letter is traced back to a physical disk.
            ManagementObjectSearcher deviceList = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDiskToPartition");
            // Without WMI (Mono throws NotImplementedException) no drive is listed: "noSERIAL" below.
            ManagementObjectCollection deviceListResult = null;
            try { deviceListResult = deviceList.Get(); } catch (NotImplementedException) { }
            if (deviceListResult != null) foreach (ManagementObject obj in deviceListResult) {
                #region foreach
                string[] parts = null;
                string partition;
                // Dependent is a WMI object path whose quoted part is the drive, e.g.
                // DeviceID="E:" gives "E:", so licPath becomes "E:\PelnoVoLIC".
                String driveDependent= getValueInQuotes(obj["Dependent"].ToString());
                string licPath = driveDependent + @"\PelnoVoLIC";
                // Set for every drive visited, so after a fruitless scan it names the last drive
                // tried until it is cleared at the end of the method.
                a_info.licenseFile = Path.Combine(licPath, "license.xml");
                if (File.Exists(a_info.licenseFile)) {
                    // The quoted part of Antecedent looks like "Disk #1, Partition #0". Splitting
                    // on the comma gives "Disk #1", and removing the six characters "Disk #"
                    // leaves "1", which is then compared against "\\.\PHYSICALDRIVE1".
                    parts = getValueInQuotes(obj["Antecedent"].ToString()).Split(new char[] { ',' });
                    partition = parts[0].Remove(0, 6).Trim();
                    // Every physical disk is listed and compared by Name; only the disk whose
                    // number came from the partition above takes part.
                    ManagementObjectSearcher diSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
                    foreach (ManagementBaseObject di_m in diSearcher.Get()) {
                        var di = (ManagementObject)di_m;
                        if (di["Name"].ToString() == @"\\.\PHYSICALDRIVE" + partition) {
                            // The serial source depends on the bus. USB disks take it from the
                            // PNPDeviceID. Other disks fall back to the trimmed SerialNumber, then
                            // to Signature, and if neither is present _serialNumber stays empty.
                            if (di["InterfaceType"].ToString() == "USB") {
                                _serialNumber = parseSerialFromDeviceID(di["PNPDeviceID"].ToString());
                                a_info.USBserialNumber = _serialNumber;
                                Console.WriteLine("{0} getSerialNumber Drive={1} IF={2} SN={3}",
                                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                    driveDependent,
                                    (String)di["InterfaceType"].ToString(),
                                    _serialNumber);

                            } else {
                                if (di["SerialNumber"] != null) {
                                    _serialNumber = parseSerialFromDeviceSerial(di["SerialNumber"].ToString());
                                    a_info.USBserialNumber = _serialNumber;
                                    Console.WriteLine("{0} getSerialNumber Drive={1} IF={2} SN={3}",
                                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                        driveDependent,
                                         (String)di["InterfaceType"].ToString(),
                                        _serialNumber);
                                } else if (di["Signature"] != null) {
                                    _serialNumber = di["Signature"].ToString();
                                    a_info.USBserialNumber = _serialNumber;
                                    Console.WriteLine("{0} getSerialNumber Drive={1} IF={2} SN={3}",
                                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                        driveDependent,
                                        (String)di["InterfaceType"].ToString(),
                                        _serialNumber);
                                } else {
                                    Console.WriteLine("{0} getSerialNumber Drive={1} IF={2} SN=NOT-SET",
                                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                        driveDependent,
                                         (String)di["InterfaceType"].ToString());
                                }
                            }
                        }
                    }

                    // check any mounted drives for the master license file ....
                    a_info.USBserialNumber = _serialNumber;

                    // Recorded before the loads, so the log lines and later readers of a_info know
                    // which drive supplied the license.
                    a_info.licDrive = driveDependent;
                    // Reset here and set true only after the BASE check below passes.
                    a_info.productIsLicensed = false;
                    // Type 0 with reset true clears the unit serial, model, revision and
                    // manufacture date first, so values from the drive's master file win. The app
                    // file (type 1) loaded later only fills fields that are still empty, and the
                    // user file (type 2) only adds options and licenses. A result of 1 means a
                    // unit serial was found; only then is the app license file seeded when it does
                    // not exist yet.
                    if (cf_load(a_info.licenseFile, ref a_info,0,true) == 1) {
                        // got back a license file...

                        // see if appStart licenseFile exists!
                        if (!File.Exists(a_info.appLicenseFile)) {
                            //see if we can save it ....
                            if (!cf_save(1,a_info.appLicenseFile, ref a_info,true)) {
                                Console.WriteLine(@"{0} getSerialNumber ERR could not save appLicenseFile({1}) !",
                                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                    a_info.appLicenseFile);
                            } else {
                                Console.WriteLine(@"{0} getSerialNumber OK saved appLicenseFile({1})",
                                 DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                 a_info.appLicenseFile);
                            }
                        }
                    }



                    // need to load / update the full license
                    if (File.Exists(a_info.appLicenseFile)) {
                        // OLD method ... but this will LOAD the main product files
                        if (cf_load(a_info.appLicenseFile, ref a_info, 1, false) == 1) {
                            Console.WriteLine(@"{0} getSerialNumber LoadAppMaster File={1} SN={2} OK",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                            a_info.appLicenseFile,
                            a_info.unitSerial);
                        } else {
                            Console.WriteLine(@"{0} getSerialNumber LoadAppMaster File={1} SN=n/a NEW",
                                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                a_info.appLicenseFile);
                        }
                    } else {
                        Console.WriteLine(@"{0} getSerialNumber LoadAppMaster File={1} NOT FOUND",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                            a_info.appLicenseFile);
                    }

                    // also load the USER OVERRIDE LICENSE FILE  ******************
                    if (File.Exists(a_info.userLicenseFile)) {
                        // OLD method ... but this will LOAD the main product files
                        if (cf_load(a_info.userLicenseFile, ref a_info, 2, false) >= 0)
                            Console.WriteLine(@"{0} getSerialNumber LoadUserLicenses File={1} OK",
                                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                a_info.userLicenseFile);
                        else
                            Console.WriteLine(@"{0} getSerialNumber LoadUserLicenses File={1} FAILED",
                                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                a_info.userLicenseFile);
                    } else {
                        Console.WriteLine(@"{0} getSerialNumber LoadUserLicenses File={1} NOT FOUND",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                            a_info.userLicenseFile);
                    }

                    // Decided only after all three files are merged into a_info, so a BASE license
                    // stored in any of them can satisfy the check. Only exactly 1 counts. A result
                    // of 0 (option present, no valid key) or -1 (option undefined) leaves the
                    // product unlicensed.
                    if (cf_checkLicense(ref a_info, "BASE",false) == 1) {
                        a_info.productIsLicensed = true;

                        Console.WriteLine(@"{0} getSerialNumber LICok Drive={1} USBsn={2} SN={3} File={4}",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                            driveDependent,
                            a_info.USBserialNumber,
                            a_info.unitSerial,
                            a_info.appLicenseFile);

                    } else {
                        Console.WriteLine(@"{0} getSerialNumber noLIC Drive={1} USBsn={2} SN={3} File={4}",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                            driveDependent,
                            a_info.USBserialNumber,
                            a_info.unitSerial,
                            a_info.appLicenseFile);
                    }
                    // Returns the disk serial, not the license outcome; callers read
                    // a_info.productIsLicensed for the latter.
                    return _serialNumber;
                } else if (Directory.Exists(licPath)) {
                    // The folder exists but holds no license.xml. The serial is found the same
                    // way, but no master file is loaded and the unit fields are not reset, so they
                    // keep whatever a_info already held before the app and user files are merged
                    // in.
                    parts = getValueInQuotes(obj["Antecedent"].ToString()).Split(new char[] { ',' });
                    partition = parts[0].Remove(0, 6).Trim();
                    ManagementObjectSearcher diSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
                    foreach (ManagementBaseObject di_m in diSearcher.Get()) {
                        var di = (ManagementObject)di_m;
                        if (di["Name"].ToString() == @"\\.\PHYSICALDRIVE" + partition) {
                            if (di["InterfaceType"].ToString() == "USB") {
                                _serialNumber = parseSerialFromDeviceID(di["PNPDeviceID"].ToString());
                                a_info.USBserialNumber = _serialNumber;
                                Console.WriteLine("{0} getSerialNumber Drive={1} IF={2} SN={3}",
                                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                    driveDependent,
                                    (String)di["InterfaceType"].ToString(),
                                    _serialNumber);
                            } else {
                                // For non-USB disks, every non-null WMI property, and its
                                // Description qualifier where one exists, is written to the
                                // console before the serial is chosen. This only logs and changes
                                // no state.
                                PropertyDataCollection properties = di.Properties;
                                foreach (PropertyData p in properties) {
                                    if (p.Value == null)
                                        continue;
                                    Console.WriteLine("A: " + p.Name + " V: " + p.Value.ToString());
                                    foreach (QualifierData qualifier in p.Qualifiers) {
                                        if (qualifier.Name.Equals("Description")) {
                                            Console.WriteLine(di.GetPropertyQualifierValue(p.Name, qualifier.Name));
                                        }
                                    }
                                }
                                if (di["SerialNumber"] != null) {
                                    _serialNumber = parseSerialFromDeviceSerial(di["SerialNumber"].ToString());
                                    a_info.USBserialNumber = _serialNumber;
                                    Console.WriteLine("{0} getSerialNumber Drive={1} IF={2} SN={3}",
                                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                        driveDependent,
                                        (String)di["InterfaceType"].ToString(),
                                        _serialNumber);
                                } else if (di["Signature"] != null) {
                                    _serialNumber = di["Signature"].ToString();
                                    a_info.USBserialNumber = _serialNumber;
                                    Console.WriteLine("{0} getSerialNumber Drive={1} IF={2} SN={3}",
                                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                        driveDependent,
                                        (String)di["InterfaceType"].ToString(),
                                        _serialNumber);

                                } else {
                                    Console.WriteLine("{0} getSerialNumber Drive={1} IF={2} SN=NOT-SET",
                                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                        driveDependent,
                                         (String)di["InterfaceType"].ToString());
                                }
                            }
                        }
                    }
                    // Same bookkeeping as in the master-file branch, except that
                    // a_info.licenseFile still points at the absent PelnoVoLIC\license.xml path,
                    // which is also what the result log below prints.
                    a_info.USBserialNumber = _serialNumber;
                    a_info.licDrive = driveDependent;
                    a_info.productIsLicensed = false;

                    // also load the app license if it exists ...
                    if (File.Exists(a_info.appLicenseFile)) {
                        // OLD method ... but this will LOAD the main product files
                        if (cf_load(a_info.appLicenseFile, ref a_info,1, false) == 1)
                            Console.WriteLine(@"{0} getSerialNumber LoadAppMaster File={1} SN={2} OK",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                            a_info.appLicenseFile,
                            a_info.unitSerial);
                        else
                            Console.WriteLine(@"{0} getSerialNumber LoadAppMaster File={1} SN=n/a NEW",
                                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                a_info.appLicenseFile);
                    } else {
                        Console.WriteLine(@"{0} getSerialNumber LoadAppMaster File={1} NOT FOUND",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                            a_info.appLicenseFile);
                    }

                    // still load the USER OVERRIDE LICENSE FILE  ******************
                    if (File.Exists(a_info.userLicenseFile)) {
                        // OLD method ... but this will LOAD the main product files
                        if (cf_load(a_info.userLicenseFile, ref a_info,2, false) >= 0)
                            Console.WriteLine(@"{0} getSerialNumber LoadUserLicenses File={1} OK",
                                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                a_info.userLicenseFile);
                        else
                            Console.WriteLine(@"{0} getSerialNumber LoadUserLicenses File={1} FAILED",
                                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                a_info.userLicenseFile);
                    } else {
                        Console.WriteLine(@"{0} getSerialNumber LoadUserLicenses File={1} NOT FOUND",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                            a_info.userLicenseFile);
                    }

                    // Same BASE decision as above. With no master file loaded, it rests only on
                    // the app and user files and on the unit fields already present.
                    if (cf_checkLicense(ref a_info, "BASE",false) == 1) {
                        a_info.productIsLicensed = true;

                        Console.WriteLine(@"{0} getSerialNumber LICok Drive={1} USBsn={2} SN={3} File={4}",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                            driveDependent,
                            a_info.USBserialNumber,
                            a_info.unitSerial,
                            a_info.licenseFile);

                    } else {
                        Console.WriteLine(@"{0} getSerialNumber noLIC Drive={1} USBsn={2} SN={3} File={4}",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                            driveDependent,
                            a_info.USBserialNumber,
                            a_info.unitSerial,
                            a_info.licenseFile);
                    }

                    // Returns here whatever the license result, so a folder-only drive also stops
                    // the scan.
                    return _serialNumber;
                }
                #endregion
            }
            // Reached when WMI is unavailable or no drive carries a PelnoVoLIC folder. The
            // drive-related fields of a_info are cleared so no drive or serial from an earlier
            // call survives, while unit fields, options and licenses are left as they were.
            Console.WriteLine("{0} getSerialNumber noSERIAL ERROR",
             DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            a_info.licenseFile = "";
            a_info.USBserialNumber = "";

            a_info.licDrive = "";
            a_info.productIsLicensed = false;
            return "";
        }


        /// <summary>
        /// Looks up the USB serial for _driveLetter alone, without touching any license file. It
        /// visits every association rather than stopping at the first match, and it ignores non-USB
        /// disks, so for a drive on another bus nothing is assigned.
        /// </summary>
        private void matchDriveLetterWithSerial() {
            ManagementObjectSearcher deviceList = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDiskToPartition");
            foreach (ManagementObject obj in deviceList.Get()) {
                string[] parts = null;
                string partition, dependent;

                parts = null;
                dependent = getValueInQuotes(obj["Dependent"].ToString());
                parts = getValueInQuotes(obj["Antecedent"].ToString()).Split(new char[] { ',' });
                // Same Antecedent parsing as in getSerialNumber: "Disk #2, Partition #1" yields
                // "2".
                partition = parts[0].Remove(0, 6).Trim();
                if (dependent == _driveLetter) {
                    ManagementObjectSearcher diSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
                    foreach (ManagementObject di in diSearcher.Get()) {
                        // The single & evaluates both comparisons for every disk; the serial is
                        // taken only when the disk number matches and the bus is USB.
                        if (di["Name"].ToString() == @"\\.\PHYSICALDRIVE" + partition & di["InterfaceType"].ToString() == "USB") {
                            _serialNumber = parseSerialFromDeviceID(di["PNPDeviceID"].ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the last backslash-separated segment of the PNP device ID and keeps the text
        /// before its first ampersand. For example,
        /// "USBSTOR\DISK&amp;VEN_A&amp;PROD_B\ABC123&amp;0" has the last segment "ABC123&amp;0" and
        /// gives the serial "ABC123". A segment without '&amp;' is returned whole.
        /// </summary>
        private string parseSerialFromDeviceID(String devicePNPdeviceId) {
            string deviceIdOriginal = devicePNPdeviceId;
            string[] deviceIdParts, usbDeviceIdParts;
            string serial;
            char[] delimiter = { '\\' };
            char[] delimiter2 = { '&' };
            deviceIdParts = deviceIdOriginal.Split(delimiter);
            int msgArrayLength = deviceIdParts.Length - 1;
            String usbDeviceId = deviceIdParts[msgArrayLength];
            usbDeviceIdParts = usbDeviceId.Split(delimiter2);
            serial = usbDeviceIdParts[0];
            return serial;
        }

        /// <summary>
        /// Only trims surrounding whitespace from the WMI SerialNumber value.
        /// </summary>
        private String parseSerialFromDeviceSerial(String deviceSerialNumber) {
            String serial = deviceSerialNumber.Trim();
            return serial;
        }

        /// <summary>
        /// Returns the text between the first two double quotes, e.g. a"b"c gives b. With fewer
        /// than two quotes, the computed length is negative and Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private String getValueInQuotes(String inValue) {
            String outValue = "";
            int index1 = 0;
            int index2 = 0;
            index1 = inValue.IndexOf("\"");
            index2 = inValue.IndexOf("\"", index1 + 1);
            outValue = inValue.Substring(index1 + 1, index2 - index1 - 1);
            return outValue;
        }

        /// <summary>
        /// Builds a random unit serial of four five-character groups joined by dashes, 23
        /// characters in all. This layout is what the private cf_makeKey(string, string) expects,
        /// since its rotor skips positions 5, 11 and 17 where the dashes sit.
        /// </summary>
        public string cf_makeSerial( ) {
            //cf_makeSerial . made into a single function call that returns the serial number
            string m_Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            int i_Size1 = 4;
            int i_Size2 = 5;

            Random r = new Random();

            string str = "";
            int ii;

            for (int Counter = 1; Counter <= i_Size1; Counter++) {
                for (int Counter2 = 0; Counter2 < i_Size2; Counter2++) {
                    ii = r.Next(0, 35);
                    str += m_Chars.Substring(ii, 1);
                }
                // A dash follows every group except the fourth.
                if (Counter < i_Size1)
                    str += "-";
            }
            return str;
        }

        /// <summary>
        /// Derives a key of the same dashed 4x5 shape from a serial in that format and a device id.
        /// Each output character comes from adding the index in vector of the serial character, of
        /// the pad character at the same position and of a device-id character, taking the sum
        /// modulo 36, and mapping it back into vector. a_serial needs at least 23 characters, and
        /// an empty a_deviceId makes the modulo divide by zero.
        /// </summary>
        private string cf_makeKey(string a_serial, string a_deviceId) {
            string pad = "ZH81A6HUEQPEWK181hFJ5HGSMC9KGURDLXQO";
            string vector = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            int size1 = 4;
            int size2 = 5;
            int rotor;

            int ix, ixSerial, ixPad, ixDeviceId;
            string sKey = "";


            for (int i = 0; i < size1; i++) {
                if (i != 0)
                    sKey += "-";
                for (int j = 0; j < size2; j++) {
                    // Position in the dashed serial. Group i starts at i*6, so i=1, j=2 gives
                    // rotor 8, the third character of the second group, and dash positions are
                    // never read.
                    rotor = ((i * (size2 + 1)) + j);
                    ixSerial = vector.IndexOf(a_serial.Substring(rotor, 1));
                    ix = ixSerial + vector.IndexOf(pad.Substring(rotor, 1));

                    //handle when serial < devideid!
                    ixDeviceId = vector.IndexOf(a_deviceId.Substring(rotor % a_deviceId.Length, 1));
                    // Device-id characters repeat cyclically through rotor % length, so a
                    // six-character id supplies its character 2 at rotor 8. The final % 36 keeps
                    // the index inside vector.
                    sKey += vector.Substring(((ix + ixDeviceId) % 36), 1);
                }
            }
            return sKey;
        }

        /// <summary>
        /// Rewrites a_key in place, one character per position, using a_message, the substitution
        /// alphabet a_crypt and the lookup alphabet a_index. It returns the advanced rotor so the
        /// next call continues from it, which chains each message onto the key left by the previous
        /// one. a_message must not be longer than a_key, because a_key is read at every message
        /// position.
        /// </summary>
        private int cf_crypt(ref string a_key, string a_crypt, string a_index, int a_rotor, string a_message) {
            string a_String = "";


            int iy = a_crypt.Length;
            int iz = a_key.Length;
            int im = a_message.Length;
            int ir = a_rotor;
            int ix, ipw, ipx;


            // Runs over the longer of message and key. Positions past the end of the message copy
            // the key character unchanged, so the key keeps its length, which is 24 for the
            // callers below.
            for (int ix2 = 0; ix2 < im || ix2 < iz; ix2++) {
                if (ix2 >= im) {
                    a_String += a_key[ix2];
                    continue;
                }
                // scramble the key slightly
                ix = a_index.IndexOf(a_key.Substring(ix2, 1));
                // The message character's index shifted by the current rotor picks a character of
                // a_crypt. The wrap resets to 0 instead of taking a modulo, so an overshoot of any
                // size lands on position 0.
                ipw = a_index.IndexOf(a_message.Substring(ix2, 1));

                //rotor along the scrambled crypt
                ipw += ir;
                if (ipw >= iy)
                    ipw = 0;
                // The rotor advances once per message character only. Starting at 7, a
                // 24-character message leaves it at 31.
                ir++;
                if (ir >= iy)
                    ir = 0;

                // The a_index position of the chosen crypt character plus the key character's
                // position gives the output index. For the alphabets passed by cf_makeKey,
                // subtracting iy once keeps it inside a_index, which has 68 characters against
                // a_crypt's 62.
                ipx = a_index.IndexOf(a_crypt.Substring(ipw, 1));
                ipx += ix;
                if (ipx >= iy)
                    ipx -= iy;
                a_String += a_index[ipx];
            }
            a_key = a_String;
            // Returned so that chained calls keep rotating from where this one stopped instead of
            // restarting.
            return ir;
        }

        /// makeKey is used to create the uniqueID for a license 
        //USED BY LICENSE SERVER PROGRAM...
        public string cf_makeKey(string a_USBserialNumber, string a_unitSerial, string a_unitModel,
                               string a_feature, long l_start, long l_end, long l_now) {

            //24 char* 62 = 150k
            //12 * ( 62 ** 12 ) * 52 ** 12 = 1.95e37.. 
            string encHash = "8MWLSGlri274L1LfwT2TR55D"; // 24 char
            string encCrypt = "ZHt81A6jUEQPeWsKf2khFJ5GmSMqCzX9vYguR3cpioTaDb0LwVxO7nIyBdN4rl"; // 62 characters
            // The 68-character lookup alphabet; every key character is drawn from it, so generated
            // keys contain only these characters plus the dashes added at the end.
            string encIndex = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz -._()";

            string devString = a_USBserialNumber;
            string serial = a_unitSerial;

            // basically a License Upgrade ....
            string modelno = a_unitModel;
            string feature = a_feature;


            // FILETIME values count 100-nanosecond ticks, so dividing by 10,000,000 gives whole
            // seconds, written as 12 zero-padded digits. A zero start or end, used when a license
            // has no date, becomes "000000000000".
            string skBegins = (l_start / 10000000).ToString("000000000000");
            string skExpires = (l_end / 10000000).ToString("000000000000");

            string skNow = (l_now / 10000000).ToString("000000000000");

            int rotor;

            // An empty USB serial yields a fixed error string as the key. A null one throws on
            // Length, since only the unit serial and model are checked for null.
            if (a_USBserialNumber.Length == 0) {
                return "ERR-INVALID-SERIAL";
            }
            // Defaults let an empty unit serial or model still feed the fixed-width padding below:
            // sixteen zeros, or the fixed model name.
            if (a_unitSerial == null || a_unitSerial.Length == 0) {
                serial = "0000000000000000";
            }
            if (a_unitModel == null || a_unitModel.Length == 0) {
                modelno = "PelnoVoDVRNETmcDVR";
            }

            // Each field is stretched by repetition and cut to a fixed width: 24 for the dates and
            // the device serial, 16 for the unit serial and model, and 8 for the feature. The
            // 12-digit dates double once to exactly 24, and a six-character device serial such as
            // "ABC123" repeats four times to reach 24.
            while (skBegins.Length < 24)
                skBegins += skBegins;
            if (skBegins.Length > 24)
                skBegins = skBegins.Remove(24);

            while (skExpires.Length < 24)
                skExpires += skExpires;
            if (skExpires.Length > 24)
                skExpires = skExpires.Remove(24);

            while (devString.Length < 24)
                devString += a_USBserialNumber;
            if (devString.Length > 24)
                devString = devString.Remove(24);

            // Repeats a_unitSerial rather than the default. When the default was applied, serial
            // is already 16 long, so the loop does not run.
            while (serial.Length < 16)
                serial += a_unitSerial;
            if (serial.Length > 16)
                serial = serial.Remove(16);

            // The default model name is 18 characters, so it skips the loop and is only cut to 16.
            while (modelno.Length < 16)
                modelno += a_unitModel;
            if (modelno.Length > 16)
                modelno = modelno.Remove(16);

            // a_feature needs at least one character, since this loop grows feature only by
            // appending a_feature. "BASE" becomes "BASEBASE".
            while (feature.Length < 8)
                feature += a_feature;
            if (feature.Length > 8)
                feature = feature.Remove(8);


            // S(n) =F (s(n-1) + rotor(n)),
            //where "D" is a substitution function of "C", and 
            //"s(0)" is a pad built from static  parameters. 


            // encHash  is a PAD against s(n-1)
            //our keyString is a pad string....
            rotor = 7;// 7 inits rotor
            // Six chained passes run over the 24-character encHash, and each rotor result seeds
            // the next, so swapping any two calls changes every key. The inputs are 24, 24, 24
            // (model 16 plus feature 8), 24, 24 and 16 characters long, none longer than encHash.
            // The current time is not an input, so a key depends only on the device serial, dates,
            // model, feature and unit serial.
            rotor = cf_crypt(ref encHash, encCrypt, encIndex, rotor, devString);
            rotor = cf_crypt(ref encHash, encCrypt, encIndex, rotor, skBegins);
            rotor = cf_crypt(ref encHash, encCrypt, encIndex, rotor, modelno + feature);
            rotor = cf_crypt(ref encHash, encCrypt, encIndex, rotor, feature + feature + feature);
            rotor = cf_crypt(ref encHash, encCrypt, encIndex, rotor, skExpires);
            rotor = cf_crypt(ref encHash, encCrypt, encIndex, rotor, serial);


            // break into 4 char segs   ... rather than 5
            string sKey = encHash.Substring(0, 6) + "-" + encHash.Substring(6, 4) + "-" + encHash.Substring(10, 4) + "-" +
                encHash.Substring(14, 4) + "-" + encHash.Substring(18, 6);
            // Cut as 6-4-4-4-6, so a key is 24 hashed characters plus 4 dashes, 28 in all.
            return sKey;
        }

        /// <summary>
        /// Returns 1 when some license entry named a_feature lies inside its date window and its
        /// stored key equals the recomputed one. Otherwise it returns 0 when an option of that name
        /// exists and -1 when none does. With bCheckInstalledOnly it only reports whether the
        /// option exists (1 or -1), whatever its installed value. A valid key returns 1 even when
        /// no option of that name is defined.
        /// </summary>
        public int cf_checkLicense(ref PelnoVoLicenseInfo a_info, string a_feature
            ,bool bCheckInstalledOnly
            ) {
            bool b_optionDefined = false;

            // Start and end may carry a time to seconds, a time to minutes, or no time at all;
            // DateTimeStyles.AllowWhiteSpaces also accepts surrounding spaces.
            string[] legalFormats = new string[3] {"yyyy-MM-dd hh:mm:ss",
                                               "yyyy-MM-dd hh:mm",
                                               "yyyy-MM-dd"};
            #region bCheckInstalledOnly
            // now check to see if optionName is installed first...
            for (int j = 0; j < a_info.unitNoOptions; j++) {
                // The name match is exact and case-sensitive, and the first match is enough.
                if (a_info.unitOptions[j].optName == a_feature) {
                    b_optionDefined = true;
                    break;
                }
            }
            if (bCheckInstalledOnly)
                return b_optionDefined == true ? 1 : -1;
            #endregion

            // Dates are compared as FILETIME values. The same value is passed to cf_makeKey, which
            // does not put it into the key.
            long lNow = DateTime.Now.ToFileTimeUtc();

            // Several entries may share a feature name, for example when they come from different
            // files. Each is tried in turn and the first valid one wins.
            for (int i = 0; i < a_info.unitNoLicenses; i++) {
                if (a_info.unitLicenses[i].featureName == a_feature) {
                    #region foreach
                    //got a match ....
                    string skBegins = a_info.unitLicenses[i].featureStart;
                    long lBegin = 0;
                    // An empty start leaves lBegin at 0, meaning no lower bound, and the key is
                    // then computed with a zero start. An unparsable date skips just this entry.
                    if (skBegins != "") {
                        DateTime dtBegin ;
                        if (DateTime.TryParseExact(skBegins, legalFormats, CultureInfo.InvariantCulture,
                                                  DateTimeStyles.AllowWhiteSpaces, out dtBegin)) {
                            lBegin = dtBegin.ToFileTimeUtc();
                        } else {
                            continue;
                        }

                        //check to see if the beginning date is great than the current (too soon)...
                        if (lBegin > lNow) {
                            // Not started yet: this entry is skipped, but another entry with the
                            // same name may still be valid.
                            continue;
                        }
                    }

                    string skExpires = a_info.unitLicenses[i].featureEnd;
                    long lEnds = 0;

                    // The end follows the same rules: empty means open-ended with lEnds at 0, and
                    // an expired entry is skipped.
                    if (skExpires != "") {
                        DateTime dtExpires;
                        if (DateTime.TryParseExact(skExpires, legalFormats, CultureInfo.InvariantCulture,
                                                  DateTimeStyles.AllowWhiteSpaces, out dtExpires)) {
                            lEnds = dtExpires.ToFileTimeUtc();
                        } else {
                            continue;
                        }
                        if (lNow > lEnds) {
                            continue;
                        }
                    }

                    //ok in the range ... might still be invalild ...
                    string nKey = cf_makeKey(a_info.USBserialNumber,
                                             a_info.unitSerial,
                                             a_info.unitModel, a_feature,
                                             lBegin, lEnds, lNow);
                    // The key comparison is exact and case-sensitive on the dashed 28-character
                    // form built from the parsed dates, so changing a date in the file makes the
                    // stored key stop matching.
                    if (nKey == a_info.unitLicenses[i].featureKey) {
                        return 1; // valid ;
                    }
                    #endregion
                }
            }
            // if we didn't find the option then don't check ...
            return b_optionDefined == false ? -1 : 0;
        }
        #region cf_checkLicenseKey
        /// <summary>
        /// Tests one candidate license a_lic against a key string. Unlike cf_checkLicense, it never
        /// compares the dates with the current time, and it reports failures by code: -1 option not
        /// installed, -2 bad start date, -3 bad end date, 0 key mismatch, 1 valid.
        /// </summary>
        public int cf_checkLicenseKey(ref PelnoVoLicenseInfo a_info,
                                      ref PelnoVoFeatureLicense a_lic,
                                      string a_key, bool bIgnoreOptions
                                      ) {
            string[] legalFormats = new string[3] {"yyyy-MM-dd hh:mm:ss",
                                               "yyyy-MM-dd hh:mm",
                                               "yyyy-MM-dd"};
            bool b_optionDefined;
            int i_optmatch;

            // With bIgnoreOptions true the installed check is skipped, so a key can be tested for
            // an option the unit does not list.
            if (!bIgnoreOptions) {
                #region !bIgnoreOpitons
                // added 10-27-16 because we might want to test for a license on a NON_INSTALLED OPTION 
                // for example:: testing the SPEEDY UPLOADER on a given physical machine

                // now check to see if optionName is installed first...
                b_optionDefined = false;
                for (int j = 0; j < a_info.unitNoOptions; j++) {
                    // Installed means optInstalled equals YES or FEATURE, ignoring case. An option
                    // under this name with any other value does not count, and the search goes on
                    // to later entries with the same name.
                    if (a_info.unitOptions[j].optName == a_lic.featureName) {
                        // only consider as installed if it is "YES" or "FEATURE"
                        if (a_info.unitOptions[j].optInstalled.ToUpper() == "YES" ||
                            a_info.unitOptions[j].optInstalled.ToUpper() == "FEATURE") {
                            b_optionDefined = true;
                            break;
                        }
                    }
                }
                if (!b_optionDefined)
                    return -1;
                #endregion
            }

            long lNow = DateTime.Now.ToFileTimeUtc();


            string skBegins = a_lic.featureStart;
            long lBegin = 0;

            DateTime dtBegin;

            // Empty dates stay 0, matching how cf_checkLicense feeds open-ended licenses to
            // cf_makeKey, so both methods compute the same key for the same entry.
            if (skBegins != "") {
                if (DateTime.TryParseExact(skBegins, legalFormats, CultureInfo.InvariantCulture,
                                           DateTimeStyles.AllowWhiteSpaces, out dtBegin)) {
                    lBegin = dtBegin.ToFileTimeUtc();
                } else {
                    return -2;
                }
            }

            string skExpires = a_lic.featureEnd;
            long lEnds = 0;

            DateTime dtExpires;
            if (skExpires != "") {
                if (DateTime.TryParseExact(skExpires, legalFormats, CultureInfo.InvariantCulture,
                                           DateTimeStyles.AllowWhiteSpaces, out dtExpires)) {
                    lEnds = dtExpires.ToFileTimeUtc();
                } else {
                    return -3;
                }
            }

            string nKey = cf_makeKey(a_info.USBserialNumber,
                                     a_info.unitSerial,
                                     a_info.unitModel, a_lic.featureName,
                                     lBegin, lEnds, lNow);
            if (nKey == a_key) {
                return 1; // valid ;
            } else {
                return 0;
            }

        }
        #endregion
        /// <summary>
        /// Merges one license XML file into a_info; a_fileType is 0 for the drive's master file, 1
        /// for the app file and 2 for the user file. It returns -1 when the file is missing or not
        /// well-formed XML, 1 when a unit serial was taken from this file, and 0 otherwise. For
        /// type 2 the unit fields are never read, so success gives 0, which is why the user-file
        /// callers test for &gt;= 0.
        /// </summary>
        private int cf_load(string a_XmlFilename, ref PelnoVoLicenseInfo a_info, int a_fileType, bool a_bResetPhysical) {

            bool isValidLic = false;
            // Resetting lets this file's unit fields replace any held earlier. Without it, every
            // unit field below is written only while it is still empty.
            if (a_bResetPhysical) {
                a_info.unitSerial = "";
                a_info.unitModel = "";
                a_info.unitVersion = "";
                a_info.unitDateOfManufacture = "";
            }

            if (!File.Exists(a_XmlFilename)) {
                return -1;
            }
            XmlDocument xmlDoc = new XmlDocument();
            // A null XmlResolver stops XmlDocument from resolving external DTDs or entities while
            // loading.
            xmlDoc.XmlResolver = null;
            try {
                xmlDoc.Load(a_XmlFilename);
            } catch {
                //doesnt exist or is empty
                Console.WriteLine(@"{0} cf_load ERR File={1}",
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                    a_XmlFilename);
                return -1;
            }
            // Unit elements are found anywhere in the document; the root element's name is not
            // checked.
            XmlNodeList list = xmlDoc.GetElementsByTagName("Unit");
            for (int i = 0; i < list.Count; i++) {

                XmlNode n = list[i];
                XmlAttributeCollection attr = n.Attributes;

                if (a_fileType != 2) {
                    // case 0: isMaster Boot lic
                    // case 1: MAster appStart
                    // reserved FileType 2 = Upgrade ( can only UPGRADE not REMOVE licenses
                    if (a_info.unitSerial == "") {

                        // The attribute form on the Unit element is read first, and only while no
                        // unit serial is held. A serial attribute makes the file count as valid.
                        XmlAttribute serialAttribute = attr["serial"];
                        if (serialAttribute != null) {
                            a_info.unitSerial = serialAttribute.Value.ToString();
                            isValidLic = true;

                            // Model, revision and manufacture date attributes are read only
                            // together with a serial attribute, and each fills its field only when
                            // that field is empty.
                            XmlAttribute modelAttribute = attr["model"];
                            if (modelAttribute != null && a_info.unitModel == "")
                                a_info.unitModel = modelAttribute.Value.ToString();

                            XmlAttribute revAttribute = attr["revision"];
                            if (revAttribute != null && a_info.unitVersion == "")
                                a_info.unitVersion = revAttribute.Value.ToString();

                            XmlAttribute domAttribute = attr["dateOfManufacture"];
                            if (domAttribute != null && a_info.unitDateOfManufacture == "")
                                a_info.unitDateOfManufacture = domAttribute.Value.ToString();
                        }
                    }
                }
                // Child elements are an alternative to the attributes. Each fills its field only
                // when it is empty and the file is not type 2, so when both forms are present the
                // attribute values win. An element without content sets its field to an empty
                // string.
                foreach (XmlNode children in n.ChildNodes) {

                    switch (children.Name) {
                        #region unitModel
                        case "unitModel":
                            if (a_fileType != 2 && a_info.unitModel == "") {
                                if (children.FirstChild == null)
                                    a_info.unitModel = "";
                                else
                                    a_info.unitModel = children.FirstChild.Value;
                            }
                            break;
                        #endregion

                        #region unitRevision
                        case "unitRevision":
                            if (a_fileType != 2 && a_info.unitVersion == "") {
                                if (children.FirstChild == null)
                                    a_info.unitVersion = "";
                                else
                                    a_info.unitVersion = children.FirstChild.Value;
                            }
                            break;
                        #endregion

                        #region unitSerial
                        case "unitSerial":
                            if (a_fileType != 2 && a_info.unitSerial == "") {


                                if (children.FirstChild == null)
                                    a_info.unitSerial = "";
                                else {
                                    // Only a unitSerial element with content marks the file as
                                    // valid.
                                    isValidLic = true;
                                    a_info.unitSerial = children.FirstChild.Value;

                                }

                            }
                            break;
                        #endregion

                        #region unitdateOfManufacture
                        case "dateOfManufacture":
                            if (a_fileType != 2 && a_info.unitDateOfManufacture == "") {


                                if (children.FirstChild == null)
                                    a_info.unitDateOfManufacture = "";
                                else
                                    a_info.unitDateOfManufacture = children.FirstChild.Value;

                            }
                            break;
                        #endregion

                        #region OptionList
                        case "OptionList":
                            foreach (XmlNode option in children.ChildNodes) {
                                switch (option.Name) {
                                    case "Option": //option
                                        // An Option needs a name to be read. Once it has one, the
                                        // requires and installed attributes must also exist,
                                        // because their Value is read without a null check and a
                                        // missing one throws a NullReferenceException out of this
                                        // method.
                                        XmlAttributeCollection optionAttributes = option.Attributes;

                                        XmlAttribute optionAttribute = optionAttributes["name"];
                                        if (optionAttribute != null) {
                                            string name = optionAttribute.Value.ToString();

                                            optionAttribute = optionAttributes["requires"];
                                            string requires = optionAttribute.Value.ToString();

                                            optionAttribute = optionAttributes["installed"];
                                            string installed = optionAttribute.Value.ToString();

                                            // adds the option, but wont remove/overwrite an existing one...
                                            a_info.addOption(a_XmlFilename,name, requires, installed);

                                        }
                                        break;
                                }
                            }
                            break;
                        // Feature entries follow the same rule: once named, they must also carry
                        // startDate, endDate and featureKey. The file type goes to addLicense
                        // along with the path, and cf_save later filters on each entry's
                        // sourceFileType.
                        case "Licenses":  //license
                            foreach (XmlNode license in children.ChildNodes) {
                                switch (license.Name) {
                                    case "Feature":
                                        XmlAttributeCollection licenseAttributes = license.Attributes;

                                        XmlAttribute licenseAttribute = licenseAttributes["name"];
                                        if (licenseAttribute != null) {
                                            string name = licenseAttribute.Value.ToString();

                                            licenseAttribute = licenseAttributes["startDate"];
                                            string startDate = licenseAttribute.Value.ToString();

                                            licenseAttribute = licenseAttributes["endDate"];
                                            string endDate = licenseAttribute.Value.ToString();

                                            licenseAttribute = licenseAttributes["featureKey"];
                                            string featureKey = licenseAttribute.Value.ToString();

                                            // this will not overwrite.... only add new licenses to the existing set
                                            a_info.addLicense(a_fileType, a_XmlFilename, name, startDate, endDate, featureKey, false);
                                        }
                                        break;

                                }
                            }
                            break;
                            // if not one of these,just ignore it.
                            #endregion
                    }
                }
                // only the first Unit is read
                break;
            }

            // Reaching here means the XML was loaded, so only 1 or 0 is possible; -1 is returned
            // solely by the two early exits above.
            return isValidLic == true ? 1 : 0;
        }


        // allows multiple license files to be read
        public int cf_loadLicenseFromFile(string a_XmlFilename, ref PelnoVoLicenseInfo a_info, int a_fileType, string a_sourceFile) {

            // Reads only OptionList and Licenses from the first Unit and ignores the unit serial,
            // model and date fields. Entries are recorded under a_sourceFile rather than the path
            // read, and addLicense gets true as its last argument where cf_load passes false.
            // Returns -1 for a missing or unreadable file, 1 when at least one named Feature was
            // found, and 0 otherwise.
            bool isValidLic = false;



            if (!File.Exists(a_XmlFilename)) {
                return -1;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try {
                xmlDoc.Load(a_XmlFilename);
            } catch {
                //doesnt exist or is empty
                Console.WriteLine(@"{0} cf_load ERR File={1}",
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                    a_XmlFilename);
                return -1;
            }
            XmlNodeList list = xmlDoc.GetElementsByTagName("Unit");
            for (int i = 0; i < list.Count; i++) {


                XmlNode n = list[i];


                foreach (XmlNode children in n.ChildNodes) {

                    switch (children.Name) {


                        #region OptionList
                        case "OptionList":
                            foreach (XmlNode option in children.ChildNodes) {
                                switch (option.Name) {
                                    case "Option": //option
                                        XmlAttributeCollection optionAttributes = option.Attributes;

                                        XmlAttribute optionAttribute = optionAttributes["name"];
                                        if (optionAttribute != null) {
                                            string name = optionAttribute.Value.ToString();

                                            optionAttribute = optionAttributes["requires"];
                                            string requires = optionAttribute.Value.ToString();

                                            optionAttribute = optionAttributes["installed"];
                                            string installed = optionAttribute.Value.ToString();

                                            // Options need the same three attributes as in
                                            // cf_load; a named Option missing requires or
                                            // installed throws here too.
                                            a_info.addOption(a_sourceFile,name, requires, installed);

                                        }
                                        break;
                                }
                            }
                            break;
                        case "Licenses":  //license
                            foreach (XmlNode license in children.ChildNodes) {
                                switch (license.Name) {
                                    case "Feature":
                                        XmlAttributeCollection licenseAttributes = license.Attributes;

                                        XmlAttribute licenseAttribute = licenseAttributes["name"];
                                        if (licenseAttribute != null) {
                                            isValidLic = true;

                                            string name = licenseAttribute.Value.ToString();

                                            licenseAttribute = licenseAttributes["startDate"];
                                            string startDate = licenseAttribute.Value.ToString();

                                            licenseAttribute = licenseAttributes["endDate"];
                                            string endDate = licenseAttribute.Value.ToString();

                                            licenseAttribute = licenseAttributes["featureKey"];
                                            string featureKey = licenseAttribute.Value.ToString();

                                            // The file type is forwarded unchanged, so cf_save
                                            // treats these entries like those loaded by cf_load
                                            // with the same type.
                                            a_info.addLicense(a_fileType, a_sourceFile, name, startDate, endDate, featureKey, true);
                                        }
                                        break;

                                }
                            }
                            break;
                            // if not one of these,just ignore it.
                            #endregion
                    }
                }
                // only the first Unit is read
                break;
            }
            return isValidLic == true ? 1 : 0;
        }

        // basic dump function to check that the 
        //        information in unitInfo is consistent
        public void cf_dump(ref PelnoVoLicenseInfo a_info) {
            // Prints the unit fields, then every option and license with the file that defined it,
            // for checking the merged state after loading.
            if (a_info == null)
                return;

            Console.WriteLine(@"{0} cf_dump model={1} rev={2} dom={3} unitSN={4} usbSN={5}",
            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
            a_info.unitModel,
            a_info.unitVersion,
            a_info.unitDateOfManufacture,
            a_info.unitSerial,
            a_info.USBserialNumber);

            for (int i = 0; i < a_info.unitNoOptions; i++) {
                Console.WriteLine(@"{0} cf_dump OPT {1} requires='{2}' isInstalled={3} definedIn={4}",
            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                     a_info.unitOptions[i].optName,
                     a_info.unitOptions[i].optRequires,
                     a_info.unitOptions[i].optInstalled,
                     a_info.unitOptions[i].sourceLicenseFile
                     );
            }

            for (int i = 0; i < a_info.unitNoLicenses; i++) {
                Console.WriteLine(@"{0} cf_dump LIC {1} Start={2} End={3} Key={4} definedIn={5}",
            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                     a_info.unitLicenses[i].featureName,
                     a_info.unitLicenses[i].featureStart,
                     a_info.unitLicenses[i].featureEnd,
                     a_info.unitLicenses[i].featureKey,
                     a_info.unitLicenses[i].sourceLicenseFile);
            }

        }

        /// <summary>
        /// Writes a_info as a license file of type a_FileType in the layout cf_load reads: a
        /// Product root with one Unit carrying model, serial, revision and dateOfManufacture
        /// attributes, then OptionList and Licenses children. It returns false only when the final
        /// Save throws; errors from deleting an old file propagate to the caller.
        /// </summary>
        public bool cf_save(
            int a_FileType,
            string a_XmlFilename, ref PelnoVoLicenseInfo a_info, bool a_includeDeviceSerial) {

            // An existing file is deleted before the document is built. When there is none, its
            // directory is created from qsrTools.dirname, with any failure ignored so that Save
            // reports it instead.
            if (File.Exists(a_XmlFilename))
                File.Delete(a_XmlFilename);
            else { // hunt for dir existance
                string dir = TELNEREX.qsrTools.dirname(a_XmlFilename);
                try {
                    System.IO.Directory.CreateDirectory(dir);
                } catch { }
            }

            XmlDocument xmlDoc = new XmlDocument();

            XmlNode x = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);

            xmlDoc.AppendChild(x);

            XmlNode ProductNode = xmlDoc.CreateElement("Product");
            xmlDoc.AppendChild(ProductNode);

            XmlNode unitNode = xmlDoc.CreateElement("Unit");
            XmlNode XlstNode, DataNode, SerialNode;
            XmlAttribute NameNode;
            // Unit values are written as attributes, which cf_load reads before child elements, so
            // a saved file reloads its unit data through the attribute path.
            XmlAttribute unitAttributes = xmlDoc.CreateAttribute("model");
            unitAttributes.Value = a_info.unitModel;
            unitNode.Attributes.Append(unitAttributes);

            // set the Serial NUmber
            unitAttributes = xmlDoc.CreateAttribute("serial");
            unitAttributes.Value = a_info.unitSerial;
            unitNode.Attributes.Append(unitAttributes);

            unitAttributes = xmlDoc.CreateAttribute("revision");
            unitAttributes.Value = a_info.unitVersion;
            unitNode.Attributes.Append(unitAttributes);

            unitAttributes = xmlDoc.CreateAttribute("dateOfManufacture");
            unitAttributes.Value = a_info.unitDateOfManufacture;
            unitNode.Attributes.Append(unitAttributes);

            ProductNode.AppendChild(unitNode);

            // Type 2 files carry no OptionList. For other types, every option entry is written,
            // whichever file it was loaded from.
            if (a_FileType != 2) {
                XlstNode = xmlDoc.CreateElement("OptionList");
                unitNode.AppendChild(XlstNode);
                for (int i = 0; i < a_info.unitNoOptions; i++) {
                    DataNode = xmlDoc.CreateElement("Option");
                    NameNode = xmlDoc.CreateAttribute("name");
                    NameNode.Value = a_info.unitOptions[i].optName;
                    DataNode.Attributes.Append(NameNode);

                    NameNode = xmlDoc.CreateAttribute("requires");
                    NameNode.Value = a_info.unitOptions[i].optRequires;
                    DataNode.Attributes.Append(NameNode);

                    NameNode = xmlDoc.CreateAttribute("installed");
                    NameNode.Value = a_info.unitOptions[i].optInstalled;
                    DataNode.Attributes.Append(NameNode);

                    XlstNode.AppendChild(DataNode);
                }
            }

            XlstNode = xmlDoc.CreateElement("Licenses");
            unitNode.AppendChild(XlstNode);
            // Licenses are filtered by source. A type 2 save keeps only entries loaded as type 2,
            // and a type 0 or 1 save drops them. Entries from type 0 are written only into a type
            // 0 file, and entries keyed REMOVED are never written. So a type 1 save keeps entries
            // whose source type is neither 0 nor 2.
            for (int i = 0; i < a_info.unitNoLicenses; i++) {
                // cannot save the  EMBEDED files, ( would overwrite)
                if (a_info.unitLicenses[i].sourceFileType != 2 &&
                    a_FileType == 2) {
                    continue;
                } else if (a_info.unitLicenses[i].sourceFileType == 2 &&
                       a_FileType != 2) {
                    continue;
                } else if (a_info.unitLicenses[i].sourceFileType == 0 &&
                      a_FileType != 0) {
                    continue;
                } else if (a_info.unitLicenses[i].featureKey == "REMOVED") {
                    continue;
                }
                DataNode = xmlDoc.CreateElement("Feature");
                NameNode = xmlDoc.CreateAttribute("name");
                NameNode.Value = a_info.unitLicenses[i].featureName;
                DataNode.Attributes.Append(NameNode);

                // desc and comment are always written empty, and cf_load never reads them back.
                NameNode = xmlDoc.CreateAttribute("desc");
                NameNode.Value = "";
                DataNode.Attributes.Append(NameNode);

                NameNode = xmlDoc.CreateAttribute("comment");
                NameNode.Value = "";
                DataNode.Attributes.Append(NameNode);

                NameNode = xmlDoc.CreateAttribute("startDate");
                NameNode.Value = a_info.unitLicenses[i].featureStart;
                DataNode.Attributes.Append(NameNode);

                NameNode = xmlDoc.CreateAttribute("endDate");
                NameNode.Value = a_info.unitLicenses[i].featureEnd;
                DataNode.Attributes.Append(NameNode);

                NameNode = xmlDoc.CreateAttribute("featureKey");
                NameNode.Value = a_info.unitLicenses[i].featureKey;
                DataNode.Attributes.Append(NameNode);

                XlstNode.AppendChild(DataNode);

            }
            // The USB serial element is written only on request and never into a type 2 file;
            // cf_load skips this element when reading.
            if (a_includeDeviceSerial && a_FileType != 2) {
                SerialNode = xmlDoc.CreateElement("USBserialNumber");
                SerialNode.AppendChild(xmlDoc.CreateTextNode(a_info.USBserialNumber));
                unitNode.AppendChild(SerialNode);
            }

            // Any exception from Save, such as an unwritable path, is turned into false.
            try {
                xmlDoc.Save(a_XmlFilename);
                return true;
            } catch {
                return false;
            }

        }
    }
}
