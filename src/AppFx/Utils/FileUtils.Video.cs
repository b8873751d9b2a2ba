using System;
using System.Diagnostics;
using System.IO;

namespace AlnoZa.Utils
{
    public static partial class FileUtils
    {
        /// <summary>
        /// The name with every character that a file name can't hold replaced by '_'.
        /// </summary>
        public static string MakeSafeName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            return name;
        }

        /// <summary>
        /// The first of "name (1).ext", "name (2).ext" … beside fileName that is not an existing
        /// file.
        /// </summary>
        public static string AppendIndexToFileName(string fileName)
        {
            string folder = Path.GetDirectoryName(fileName);
            string name = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            string result;
            int index = 1;
            do
                result = Path.Combine(folder, name + " (" + index++ + ")" + extension);
            while (File.Exists(result));
            return result;
        }

        /// <summary>
        /// Shows the folder in the system's file manager.
        /// </summary>
        public static void OpenDirectory(string folder)
        {
            Process.Start(folder);
        }

        /// <summary>
        /// Creates folder; when it can't be made, creates alternateFolder instead and gives false.
        /// </summary>
        public static bool CreateDirectoryWithAlternate(string folder, string alternateFolder)
        {
            try
            {
                Directory.CreateDirectory(folder);
                return true;
            }
            catch (Exception)
            {
                Directory.CreateDirectory(alternateFolder);
                return false;
            }
        }
    }
}
