using System.Collections.Generic;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using TagKeys = AlnoZa.AudioUtils.AudioTags;

namespace AlnoZa.DialogForms
{
    public partial class TagsForm
    {
        public TagsForm() : this(new string[0], null)
        {
        }

        /// <summary>
        /// Shows the tags of the first item; OK puts the values shown into every item's tags.
        /// </summary>
        public bool ShowModal(IWin32Window owner, IList<ConversionItem> items)
        {
            ConversionInfo first = items.Count == 0 ? new ConversionInfo() : items[0].Info;
            fields[TagKeys.title_PN].Text = first.Title;
            fields[TagKeys.artist_PN].Text = first.Artist;
            fields[TagKeys.album_PN].Text = first.Album;
            fields[TagKeys.year_PN].Text = first.Year;
            fields[TagKeys.track_PN].Text = first.Track;
            fields[TagKeys.genre_PN].Text = first.Genre;
            fields[TagKeys.comment_PN].Text = first.Comment;
            if (ShowDialog(owner) != DialogResult.OK)
                return false;
            foreach (ConversionItem item in items)
            {
                item.Info.Title = fields[TagKeys.title_PN].Text;
                item.Info.Artist = fields[TagKeys.artist_PN].Text;
                item.Info.Album = fields[TagKeys.album_PN].Text;
                item.Info.Year = fields[TagKeys.year_PN].Text;
                item.Info.Track = fields[TagKeys.track_PN].Text;
                item.Info.Genre = fields[TagKeys.genre_PN].Text;
                item.Info.Comment = fields[TagKeys.comment_PN].Text;
            }
            return true;
        }
    }
}
