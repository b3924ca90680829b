using System;
using System.Runtime.InteropServices;
using System.Globalization;
namespace TELNEREX {
  class PelnoVoESDK {
  [DllImport("esdk.dll")]
  private static extern IntPtr esdk_version();

  [DllImport("esdk.dll")]
  private static extern int esdk_gettime();

  [DllImport("esdk.dll")]
  private static extern IntPtr esdk_time2datestr(int aiDate);

#region .NET Interface
    public PelnoVoESDK() { } // constructor
    ~PelnoVoESDK() { } // destructor (deconstructor)

    public static string version() {return Marshal.PtrToStringAnsi(esdk_version());}
    public static int gettime() {return esdk_gettime();}
    /// <summary>
    /// The cast keeps only the low 32 bits of ai_date, so values outside the int range do not reach
    /// the library unchanged.
    /// </summary>
    public static string time2datestr(long ai_date) {return Marshal.PtrToStringAnsi(esdk_time2datestr((int) ai_date));}

    public static double f_get_version_parts(
        string as_eVersion,
        ref int ai_major,
        ref int ai_minor
        ) {
    // Purpose: Version number string in into major and minor integers
    //          and return x.y value as a double
    // Inputs: as_eVersion is a string containing a Major dot Minor version text
    //         ai_major is an integer to contain the Major part of the version.
    //         ai_minor is an integer to contain the Minor part of the version.
    // Requires: Strings as_eVersion must at least contain a Major version number
    //           full stop and a minor version number e.g. "x.y"
    double ld_return;
    int i1 = -1;
    int i2 = -1;
    // A null as_eVersion throws here; none of the catches below cover it.
    i1 = as_eVersion.IndexOf('.',0);
    if (i1 == -1) { // This means there is no period in the version string
      // "7" gives major 7, minor 0 and returns 7.0; text that is not a whole number gives 0.
      try {ai_major
        = Convert.ToInt32(as_eVersion);
      } catch { ai_major = 0; }
      ld_return = ai_major;
    ai_minor = 0;
    return ld_return;
    }
    else
    { // position of first period is known.
    try {ai_major
      = Convert.ToInt32(as_eVersion.Substring(0,i1));
    } catch { ai_major = 0; }
   // Now find the position of the second period (if any)
    i2 = as_eVersion.IndexOf('.', i1+1);
    if(i2==-1) {// No more periods, so the rest of the string is the minor part
       // "3." leaves an empty minor part, which becomes 0.
       try {ai_minor
       = Convert.ToInt32(as_eVersion.Substring(i1+1,(as_eVersion.Length-i1-1)));
      } catch { ai_minor = 0; }
      // Parsed with the invariant culture's number format.
      try {ld_return = Convert.ToDouble(as_eVersion, CultureInfo.InvariantCulture);
        } catch { ld_return = 0.0; }
      return ld_return;
      }
    else
      {
    try {ai_minor
      = Convert.ToInt32(as_eVersion.Substring(i1+1,i2-i1-1));
    } catch { ai_minor = 0; }
      // "2.10.3" gives major 2, minor 10 and returns 2.1, the same value as "2.1".
      try {ld_return = Convert.ToDouble(as_eVersion.Substring(0,i2), CultureInfo.InvariantCulture);
        } catch { ld_return = 0.0; }
      return ld_return;
    }
    }
  }
#endregion
  }
}
