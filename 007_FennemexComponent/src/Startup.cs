// Stand-in: the string table Startup.Strings is absent from the source. Lookup returns an empty
// string for every offset; no text is put in its place.
namespace Fennemex.Component
{
    internal static class Startup
    {
        internal static class Strings
        {
            internal static void Initialize()
            {
            }

            internal static string Lookup(int offset)
            {
                return string.Empty;
            }
        }
    }
}
