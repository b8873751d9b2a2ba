using System;
using AlnoZa.SimpleLogger;
using AlnoZa.Utils;

namespace AlnoZa.AudioTagsEditor
{
    /// <summary>
    /// The tags of one audio file, read and written through TagLib#.
    /// </summary>
    public class AudioTags : TagsInfo
    {
        private readonly Log log;

        public AudioTags(string[] genres)
        {
            Genres = genres;
        }

        public AudioTags(Log log)
        {
            this.log = log;
        }

        public string[] Genres { get; private set; }
        /// <summary>
        /// Keep the source's cover art in the converted file.
        /// </summary>
        public bool Artwork { get; set; }

        /// <summary>
        /// Reads the tags of file; a file without readable tags gives empty values.
        /// </summary>
        public void Open(string file)
        {
            Album = Artist = Comment = Genre = Title = Track = Year = "";
            try
            {
                using (TagLib.File media = TagLib.File.Create(file))
                    ReadFrom(media.Tag);
            }
            catch (Exception ex)
            {
                if (log != null)
                    log.err("Tags not read from " + file + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Writes these tags into file.
        /// </summary>
        public void Save(string file)
        {
            using (TagLib.File media = TagLib.File.Create(file))
            {
                WriteTo(media.Tag);
                media.Save();
            }
        }
    }

    /// <summary>
    /// A file of the program's list with the tags it will be converted with.
    /// </summary>
    public class AudioFile
    {
        public string fileName;
        public bool isSelected;
        public AudioTags tags;
    }
}
