using System;
using System.IO;

namespace AlnoZa.AppFx
{
    public static partial class Programs
    {
        public const string VIDEO_TO_APP_REGISTRY_KEY = @"Software\AlnoZa\VideoToApp";
        public const string CompanyRootUrl = "https://www.example.com/";

        public enum ID
        {
            FreeVideoToAndroidConverter,
            FreeDVDVideoConverter
        }

        /// <summary>
        /// The path of another program of the suite, installed beside this one.
        /// </summary>
        public static string GetAppPath(string asmName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, asmName + ".exe");
        }

        /// <summary>
        /// The part of the web site's address that leads to the program's page.
        /// </summary>
        public static string GetProgramPageUrlSubstring(ID id)
        {
            return id.ToString().ToLowerInvariant() + ".htm";
        }
    }
}
