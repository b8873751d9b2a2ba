using System.Collections.Generic;

namespace AlnoZa.VideoUtils
{
    /// <summary>
    /// The video programs' texts by name; an unknown name gives the name itself.
    /// </summary>
    public static class Res
    {
        private static readonly Dictionary<string, string> Strings = new Dictionary<string, string>
        {
            { "uiProgressDlgTitleConverting", "Converting" }
        };

        public static string GetString(string name)
        {
            string value;
            return Strings.TryGetValue(name, out value) ? value : name;
        }
    }
}
