namespace Workstation.Base
{
    /// <summary>
    /// Stand-in for the string table EcgToHL7 looks its texts up in by number. The table itself
    /// is not part of the sources; every lookup returns an empty string.
    /// </summary>
    internal static class StringTable
    {
        internal static string Get(int id)
        {
            return string.Empty;
        }
    }
}
