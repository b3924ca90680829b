using System;

namespace WelbeNex
{
    /// <summary>
    /// Serial license information for all options in the chain
    /// </summary>
	public struct PelnoVoFeatureLicense {
		/// <summary>
		/// Type of the file the licence came from, kept alongside its path in sourceLicenseFile.
		/// </summary>
		public int sourceFileType;
		public String sourceLicenseFile;
		public String featureName;
		/// <summary>
		/// Start and end are held as strings, not dates, so any comparison needs parsing first.
		/// </summary>
		public String featureStart;
		public String featureEnd;
		public String featureKey;
	};

    /// <summary>
    /// Status information of all options
    /// </summary>
	public struct PelnoVoOptionInfo {
		/// <summary>
		/// Licence file that reported this option, matching sourceLicenseFile in
		/// PelnoVoFeatureLicense.
		/// </summary>
		public String sourceLicenseFile;
		public String optName;
		/// <summary>
		/// Requirement and installed state are both held as strings rather than flags.
		/// </summary>
		public String optRequires;
		public String optInstalled;
	};
}
