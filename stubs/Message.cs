// Stand-in for the program's hidden string table: the texts are not in the sources, so every
// key gives an empty string. Nothing here decodes them.
namespace FreeAudioConverter
{
    public static class Message
    {
        public static string GetString(int id)
        {
            return string.Empty;
        }
    }
}
