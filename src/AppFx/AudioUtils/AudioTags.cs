namespace AlnoZa.AudioUtils
{
    /// <summary>
    /// The names under which each tag is passed to the tags dialog and kept in the settings.
    /// </summary>
    public class AudioTags
    {
        public const string album_PN = "Album";
        public const string artist_PN = "Artist";
        public const string genre_PN = "Genre";
        public const string title_PN = "Title";
        public const string comment_PN = "Comment";
        public const string year_PN = "Year";
        public const string track_PN = "Track";
    }
}
