using System;
using System.IO;

namespace AlnoZa.Utils
{
    public static class AudioFormat
    {
        public enum ID
        {
            MP3
        }

        private static readonly string[] PlayableExtensions = { ".mp3", ".wav", ".ogg", ".m4a", ".aac", ".flac", ".wma" };

        public static string GetFormatExt(ID id)
        {
            return "." + id.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Whether the program's audio player can play the file (by its extension).
        /// </summary>
        public static bool IsPlayable(string fileName)
        {
            return Array.IndexOf(PlayableExtensions, Path.GetExtension(fileName).ToLowerInvariant()) >= 0;
        }
    }

    public static class VideoDefs
    {
        private static readonly string[] TaggableExtensions = { ".mp4", ".m4v", ".m4a", ".mov", ".mp3" };

        /// <summary>
        /// Whether tags (title, artist …) can be kept in a file of this kind (by its extension).
        /// </summary>
        public static bool IsTaggableFormat(string fileName)
        {
            return Array.IndexOf(TaggableExtensions, Path.GetExtension(fileName).ToLowerInvariant()) >= 0;
        }
    }

    public static class FormattingFunctions
    {
        /// <summary>
        /// "1", "true" and "yes" in any case are true; anything else is false.
        /// </summary>
        public static bool IsTrueValue(string value)
        {
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "yes", StringComparison.OrdinalIgnoreCase);
        }
    }

    public static class LocaleUtils
    {
        /// <summary>
        /// The locale part of the web site's addresses for a culture name: "de" for "de-DE", or the
        /// whole name with withRegion.
        /// </summary>
        public static string GetDvsLocaleId(string cultureName, bool withRegion)
        {
            return withRegion ? cultureName : cultureName.Split('-')[0];
        }
    }
}
