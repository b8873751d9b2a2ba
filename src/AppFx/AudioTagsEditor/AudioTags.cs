using System;
using AlnoZa.SimpleLogger;

namespace AlnoZa.AudioTagsEditor
{
    /// <summary>
    /// The tags of one audio file, read and written through TagLib#.
    /// </summary>
    public class AudioTags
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
        public string Album { get; set; }
        public string Artist { get; set; }
        public string Comment { get; set; }
        public string Genre { get; set; }
        public string Title { get; set; }
        public string Track { get; set; }
        public string Year { get; set; }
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
                {
                    TagLib.Tag tag = media.Tag;
                    Album = tag.Album ?? "";
                    Artist = tag.FirstPerformer ?? "";
                    Comment = tag.Comment ?? "";
                    Genre = tag.FirstGenre ?? "";
                    Title = tag.Title ?? "";
                    Track = tag.Track == 0 ? "" : tag.Track.ToString();
                    Year = tag.Year == 0 ? "" : tag.Year.ToString();
                }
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
                TagLib.Tag tag = media.Tag;
                tag.Album = Album;
                tag.Performers = string.IsNullOrEmpty(Artist) ? new string[0] : new string[] { Artist };
                tag.Comment = Comment;
                tag.Genres = string.IsNullOrEmpty(Genre) ? new string[0] : new string[] { Genre };
                tag.Title = Title;
                uint number;
                tag.Track = uint.TryParse(Track, out number) ? number : 0;
                tag.Year = uint.TryParse(Year, out number) ? number : 0;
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
