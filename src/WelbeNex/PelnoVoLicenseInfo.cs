/*
 * Holds one unit's identity details plus two tables, one of options and one of feature licenses,
 * each with a live count beside it. addOption and addLicense fill the tables and create each array
 * on first use, 32 option slots and 128 license slots. getKey, getExpiry and getType then scan the
 * stored licenses in insertion order against a list of alternative feature names. addLicense
 * passes this object by ref to PelnoVoLicense.cf_checkLicenseKey, so the check sees the tables as
 * they stand before the new entry is stored.
 */
using System;
using System.Windows.Forms;
using System.Management;

namespace WelbeNex
{
    public class PelnoVoLicenseInfo
    {
        public string licDrive;
        public string licenseFile;
        public string appLicenseFile;
        public string userLicenseFile;
        public string USBserialNumber;
        public bool productIsLicensed;
        public string unitModel;
        public string unitVersion;
        public string unitSerial;
        public string unitDateOfManufacture;

        public PelnoVoOptionInfo[] unitOptions;
        public PelnoVoFeatureLicense[] unitLicenses;

        /// <summary>
        /// Each count is the number of filled slots. Each Alloc field is the array length, which is
        /// 0 until the first add.
        /// </summary>
        public int unitNoOptions = 0;
        int unitNoOptionsAlloc = 0;

        public int unitNoLicenses = 0;
        int unitNoLicensesAlloc = 0;

        public PelnoVoLicenseInfo()
        {
            unitNoOptions = 0;
            unitNoOptionsAlloc = 0;

            unitNoLicenses = 0;
            unitNoLicensesAlloc = 0;
        }

        /// <summary>
        /// Merges options by name. Capacity is checked before the name search, so once 32 options
        /// are stored, even a repeated name returns false.
        /// </summary>
        public bool addOption( string sourceLicenseFile, string optionName, string optionRequires, string optionInstalled)
        {
            if (unitNoOptions >= unitNoOptionsAlloc)
            {
                if (unitNoOptionsAlloc == 0)
                {
                    unitNoOptionsAlloc = 32;
                    unitOptions = new PelnoVoOptionInfo[unitNoOptionsAlloc];
                }
                else
                    return false;
            }

            for (int i = 0; i < unitNoOptions; i++)
            {
                if (unitOptions[i].optName == optionName)
                {
                    // The comparison ignores case. An existing NO entry is replaced by any new
                    // state. A FEATURE entry is replaced only by YES. For example, existing
                    // "Feature" with new "yes" is replaced, while existing "YES" with new "NO" is
                    // kept. optRequires is never updated for a repeated name.
                    if (unitOptions[i].optInstalled.ToUpper() == "NO" || (unitOptions[i].optInstalled.ToUpper() == "FEATURE" && optionInstalled.ToUpper() == "YES"))
                    {
                        unitOptions[i].optInstalled = optionInstalled;
                        unitOptions[i].sourceLicenseFile = sourceLicenseFile;
                    }
                    return true;
                }
            }

            // A name not found is appended at the slot just past the filled ones.
            unitOptions[unitNoOptions].optName = optionName;
            unitOptions[unitNoOptions].optRequires = optionRequires;
            unitOptions[unitNoOptions].optInstalled = optionInstalled;
            unitOptions[unitNoOptions].sourceLicenseFile = sourceLicenseFile;

            unitNoOptions = unitNoOptions + 1;

            return true;
        }

        /// <summary>
        /// Returns the table index of the stored or matching entry, or -1 when the key check
        /// rejects it.
        /// </summary>
        public int addLicense(
                int a_fileType,
                string sourceLicenseFile, 
                string featureName, 
                string featureStart,
                string featureEnd,
                string featureKey,
                bool bLoadExpired)
        {

            if (unitNoLicenses >= unitNoLicensesAlloc)
            {
                if (unitNoLicensesAlloc == 0)
                {
                    unitNoLicensesAlloc = 128;
                    unitLicenses = new PelnoVoFeatureLicense[unitNoLicensesAlloc];
                }
            }

            // With bLoadExpired false, an entry is a duplicate only when both name and key match.
            // The same name with a different key is checked and stored as a new entry.
            if (!bLoadExpired)
            {
                for (int i = 0; i < unitNoLicenses; i++)
                {
                    if (featureName == unitLicenses[i].featureName)
                    {
                        if (featureKey == unitLicenses[i].featureKey)
                            return i;
                    }
                }

                // Builds a candidate record so the key check can inspect it before it enters the
                // table.
                PelnoVoFeatureLicense fl = new PelnoVoFeatureLicense();
                fl.featureName = featureName;
                fl.featureStart = featureStart;
                fl.featureEnd = featureEnd;
                fl.featureKey = featureKey;
                fl.sourceFileType = a_fileType;
                fl.sourceLicenseFile = sourceLicenseFile;

                PelnoVoLicense lic = new PelnoVoLicense();
                PelnoVoLicenseInfo info = this;
                int isValid = lic.cf_checkLicenseKey(ref info, ref fl, fl.featureKey, true);
                // Only a result of exactly 1 stores the entry. Any other value returns -1 and
                // leaves the table and count unchanged.
                if (isValid == 1)
                {
                    unitLicenses[unitNoLicenses].featureName = featureName;
                    unitLicenses[unitNoLicenses].featureStart = featureStart;
                    unitLicenses[unitNoLicenses].featureEnd = featureEnd;
                    unitLicenses[unitNoLicenses].featureKey = featureKey;
                    unitLicenses[unitNoLicenses].sourceFileType = a_fileType;
                    unitLicenses[unitNoLicenses].sourceLicenseFile = sourceLicenseFile;

                    unitNoLicenses = unitNoLicenses + 1;
                    // Worked example: with 3 stored, the entry goes to slot 3, the count becomes
                    // 4, and 3 is returned.
                    return unitNoLicenses - 1;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                // With bLoadExpired true, there is no duplicate search and no key check, so every
                // call appends.
                unitLicenses[unitNoLicenses].featureName = featureName;
                unitLicenses[unitNoLicenses].featureStart = featureStart;
                unitLicenses[unitNoLicenses].featureEnd = featureEnd;
                unitLicenses[unitNoLicenses].featureKey = featureKey;
                unitLicenses[unitNoLicenses].sourceFileType = a_fileType;
                unitLicenses[unitNoLicenses].sourceLicenseFile = sourceLicenseFile;
                unitNoLicenses = unitNoLicenses + 1;

                return unitNoLicenses - 1;
            }

        }

        /// <summary>
        /// The outer loop runs over stored licenses, so the earliest stored license matching any
        /// alternative name wins, not the first name in altNames. Only the first nAltNames names
        /// are read. Returns an empty string when nothing matches.
        /// </summary>
        public string getKey(int nAltNames, string[] altNames)
        {

            for (int i = 0; i < unitNoLicenses; i++)
            {
                for (int j = 0; j < nAltNames; j++)
                {
                    if (unitLicenses[i].featureName == altNames[j])
                    {
                        return unitLicenses[i].featureKey;
                    }
                }
            }

            return "";
        }

        public string getExpiry(int nAltNames, string[] altNames)
        {
            for (int i = 0; i < unitNoLicenses; i++)
            {
                for (int j = 0; j < nAltNames; j++)
                {
                    if (unitLicenses[i].featureName == altNames[j])
                    {
                        // An empty end date is reported as NEVER, which keeps it distinct from the
                        // empty string returned when no name matches.
                        if (unitLicenses[i].featureEnd == "")
                            return "NEVER";

                        return unitLicenses[i].featureEnd;
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Classifies the first matching license as PERPETUAL when it has no end date and TIMED
        /// otherwise. Returns an empty string when no name matches.
        /// </summary>
        public string getType(int nAltNames, string[] altNames)
        {
            for (int i = 0; i < unitNoLicenses; i++)
            {
                for (int j = 0; j < nAltNames; j++)
                {
                    if (unitLicenses[i].featureName == altNames[j])
                    {
                        if (unitLicenses[i].featureEnd == "")
                            return "PERPETUAL";

                        return "TIMED";
                    }
                }
            }

            return "";
        }

    }


}
