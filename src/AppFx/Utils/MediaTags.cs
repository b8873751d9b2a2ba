using System.IO;
using AlnoZa.AppFxApi;

namespace AlnoZa.Utils
{
    public class TagsInfo
    {
        public string Album { get; set; }
        public string Artist { get; set; }
        public string ArtworkFileName { get; set; }
        public string Comment { get; set; }
        public string Genre { get; set; }
        public string Title { get; set; }
        public string Track { get; set; }
        public string Year { get; set; }

        /// <summary>
        /// Takes the tags that TagLib# read from a file; a tag the file lacks gives "".
        /// </summary>
        public void ReadFrom(TagLib.Tag tag)
        {
            Album = tag.Album ?? "";
            Artist = tag.FirstPerformer ?? "";
            Comment = tag.Comment ?? "";
            Genre = tag.FirstGenre ?? "";
            Title = tag.Title ?? "";
            Track = tag.Track == 0 ? "" : tag.Track.ToString();
            Year = tag.Year == 0 ? "" : tag.Year.ToString();
        }

        /// <summary>
        /// Puts these tags into the TagLib# tag of a file.
        /// </summary>
        public void WriteTo(TagLib.Tag tag)
        {
            tag.Album = Album;
            tag.Performers = string.IsNullOrEmpty(Artist) ? new string[0] : new string[] { Artist };
            tag.Comment = Comment;
            tag.Genres = string.IsNullOrEmpty(Genre) ? new string[0] : new string[] { Genre };
            tag.Title = Title;
            uint number;
            tag.Track = uint.TryParse(Track, out number) ? number : 0;
            tag.Year = uint.TryParse(Year, out number) ? number : 0;
        }
    }

    public interface IMediaTagsReader
    {
        TagsInfo Read(string fileName);
    }

    public interface IMediaTagsWriter
    {
        void Write(string fileName, ConversionInfo info);
    }

    /// <summary>
    /// Reads and writes the tags of media files through TagLib#. Tags are written into a copy in
    /// the temp folder that then replaces the file, so a failed write leaves the file as it was.
    /// </summary>
    public class MediaTagsWriter : IMediaTagsWriter, IMediaTagsReader
    {
        private string tempPath = Path.GetTempPath();
        private bool writeArtwork;

        public bool Initialized { get; private set; }

        /// <summary>
        /// TagLib# needs no key: the writer is ready whatever it is given.
        /// </summary>
        public void Init(string key)
        {
            Initialized = true;
        }

        public void SetTempPath(string path)
        {
            tempPath = path;
        }

        /// <summary>
        /// With writeArtwork the item's artwork file is put into the file as its picture.
        /// </summary>
        public void SetOptions(bool writeArtwork)
        {
            this.writeArtwork = writeArtwork;
        }

        public TagsInfo Read(string fileName)
        {
            using (TagLib.File media = TagLib.File.Create(fileName))
            {
                TagsInfo info = new TagsInfo();
                info.ReadFrom(media.Tag);
                return info;
            }
        }

        /// <summary>
        /// Writes the tags into the file where it exists (a failed item has no output) and its format
        /// takes tags. The copy gets a name of its own, as the temp folder may be the file's folder.
        /// </summary>
        public void Write(string fileName, ConversionInfo info)
        {
            if (!File.Exists(fileName) || !VideoDefs.IsTaggableFormat(fileName))
                return;
            string copy = Path.Combine(tempPath, "~tags" + Path.GetExtension(fileName));
            File.Copy(fileName, copy, true);
            using (TagLib.File media = TagLib.File.Create(copy))
            {
                info.WriteTo(media.Tag);
                if (writeArtwork && File.Exists(info.ArtworkFileName))
                    media.Tag.Pictures = new TagLib.IPicture[] { new TagLib.Picture(info.ArtworkFileName) };
                media.Save();
            }
            File.Copy(copy, fileName, true);
            File.Delete(copy);
        }
    }
}
