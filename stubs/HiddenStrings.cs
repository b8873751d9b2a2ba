// Stands in for the obfuscator's hidden strings of FreeVideoToApp: every key gives an empty
// string. The strings are not decoded and no text is put in their place.
namespace s1pqk6KiSt3bhKGjwI
{
    public static class wUAbfCRasY0U2DVe2f
    {
        public static string spXB5k4YS(int key)
        {
            return string.Empty;
        }
    }
}
