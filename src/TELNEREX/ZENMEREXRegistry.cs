namespace TELNEREX
{
    /// <summary>
    /// The same registry helper as QSRRegistry under the name the config tables use
    /// (serialWin, dataBlockWin, postStreamWin): same call shapes and the same keys.
    /// </summary>
    public class ZENMEREXRegistry : QSRRegistry
    {
    }
}
