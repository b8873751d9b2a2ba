// Stands in for the obfuscator's hidden strings of FreeVideoToApp: every key gives an empty
// string. The strings are not decoded and no text is put in their place.
namespace HiddenStrings
{
    public static class StringTable
    {
        public static string Lookup(int key)
        {
            return string.Empty;
        }
    }
}
