namespace TELNEREX
{
    /// <summary>
    /// Error codes of the encoder SDK wrappers; PelnoVoDVR.cs sets the same numbers by hand.
    /// </summary>
    public enum SdkErrorFlags
    {
        initFailed = 6,
        notOpen = 256,
        detailedError = 512,
        notRecording = 514,
        unsupported = 4096,
    }
}
