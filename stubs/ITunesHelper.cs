// Stands in for the iTunes detection of FreeVideoToApp: there is no iTunes here, so it is
// never installed.
namespace AlnoZa.Utils
{
    public static class iTunesHelper
    {
        public static bool IsITtunesInstalled
        {
            get { return false; }
        }
    }
}
