using System;
using System.Collections.Generic;
using System.ComponentModel;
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
        /// The folders that OpenDirectory could not show, for want of a file manager (none here).
        /// </summary>
        public static readonly List<string> UnopenedDirectories = new List<string>();

        /// <summary>
        /// Shows the folder in the system's file manager; where there is none, the request is
        /// recorded in UnopenedDirectories.
        /// </summary>
        public static void OpenDirectory(string folder)
        {
            try
            {
                Process.Start(folder);
            }
            catch (Win32Exception)
            {
                UnopenedDirectories.Add(folder);
            }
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
