using System;
using System.IO;

namespace AlnoZa.Utils
{
    public static partial class FileUtils
    {
        /// <summary>
        /// The folder beside the executable that holds the preset and profile files.
        /// </summary>
        public static string ProfilesFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Profiles"); }
        }

        /// <summary>
        /// A folder of that name in the user's documents folder.
        /// </summary>
        public static string GetOutputFolderPersonal(string subFolderName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), subFolderName);
        }
    }
}
