// Stands in for the shell that FreeVideoToApp starts other programs and web pages with: every
// request is recorded; a program that exists is started, a web page is not opened (there is no
// browser here).
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace AlnoZa.Utils
{
    public static class Shell
    {
        public static readonly List<string> Requests = new List<string>();

        public static void Start(string fileName, string arguments)
        {
            Requests.Add((fileName + " " + arguments).Trim());
            if (File.Exists(fileName))
                Process.Start(fileName, arguments);
        }
    }
}
