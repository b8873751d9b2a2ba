// Stands in for the shell that FreeVideoToApp starts other programs, documents and web pages
// with: every request is recorded; a program (.exe) that exists is started, a document or web
// page is not opened (there is no file viewer or browser here).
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
            if (File.Exists(fileName) && Path.GetExtension(fileName).ToLowerInvariant() == ".exe")
                Process.Start(fileName, arguments);
        }
    }
}
