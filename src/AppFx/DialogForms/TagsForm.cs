/*
 * Tag editor built from one row per key in Keys: a genre combo box filled from the given list, and
 * text boxes for the rest. The second constructor fills the fields and records each shown text in
 * shown. Apply then writes only the fields whose text differs from it: into all selected files'
 * tags when two or more are selected, otherwise into the one file at fileNumber. Get and Set map a
 * key to a property of the tags object and are shared with the video part of the class.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AudioTagsEditor;
using AlnoZa.SimpleLogger;
using AlnoZa.Utils;
using TagKeys = AlnoZa.AudioUtils.AudioTags;

namespace AlnoZa.DialogForms
{
    /// <summary>
    /// Edits the tags of one file, or of several files at once: a field left blank where the
    /// files differ keeps each file's own value. OK puts the changes into the files' tags; with
    /// "Keep these tags" the values are also kept in the settings for the next files.
    /// </summary>
    public partial class TagsForm : LocalizableForm
    {
        /// <summary>
        /// Rows appear in this order, 30 pixels apart.
        /// </summary>
        private static readonly string[] Keys = { TagKeys.title_PN, TagKeys.artist_PN, TagKeys.album_PN, TagKeys.year_PN, TagKeys.track_PN, TagKeys.genre_PN, TagKeys.comment_PN };
        private readonly Dictionary<string, Control> fields = new Dictionary<string, Control>();
        private readonly CheckBox checkBoxKeep = new CheckBox();
        private readonly IReadOnlyList<AudioFile> files;
        private readonly int fileNumber;
        private readonly int selectedCount;
        /// <summary>
        /// The text each field started with, per key; Apply compares against it to find changes.
        /// </summary>
        private readonly Dictionary<string, string> shown = new Dictionary<string, string>();
        private Log log;

        public TagsForm(string[] genres, Log log)
        {
            this.log = log;
            Build(genres);
        }

        public TagsForm(IReadOnlyList<AudioFile> files, int fileNumber, int selectedCount, Dictionary<string, string> multiTags, int profileIndex, string[] genres)
        {
            this.files = files;
            this.fileNumber = fileNumber;
            this.selectedCount = selectedCount;
            Build(genres);
            // A fileNumber past the end of files leaves tags null, and then every field not taken
            // from multiTags shows blank.
            AudioTags tags = files.Count > fileNumber ? files[fileNumber].tags : null;
            foreach (string key in Keys)
            {
                string value;
                // With two or more files selected, a key found in multiTags shows that value;
                // other keys fall back to the file at fileNumber.
                if (selectedCount >= 2 && multiTags.ContainsKey(key))
                    value = multiTags[key];
                else
                    value = tags == null ? "" : Get(tags, key);
                // A null tag value shows as blank.
                shown[key] = value ?? "";
                fields[key].Text = shown[key];
            }
        }

        private void Build(string[] genres)
        {
            MakeDialog(this, "Tags", 360, 295, Apply);
            for (int i = 0; i < Keys.Length; i++)
            {
                Control field;
                if (Keys[i] == TagKeys.genre_PN)
                {
                    ComboBox comboBox = new ComboBox();
                    comboBox.Items.AddRange(genres);
                    field = comboBox;
                }
                else
                {
                    field = new TextBox();
                }
                AddRow(Keys[i] + ":", field, 10 + i * 30);
                fields[Keys[i]] = field;
            }
            checkBoxKeep.Text = "Keep these tags";
            checkBoxKeep.SetBounds(10, 222, 330, 24);
            Controls.Add(checkBoxKeep);
        }

        private void Apply()
        {
            // With the first constructor, files is null, so OK changes nothing, not even the
            // stored Keep setting.
            if (files == null)
                return;
            List<AudioTags> targets = new List<AudioTags>();
            if (selectedCount >= 2)
            {
                // Files without tags are left out of the targets.
                foreach (AudioFile file in files)
                    if (file.isSelected && file.tags != null)
                        targets.Add(file.tags);
            }
            else if (files.Count > fileNumber && files[fileNumber].tags != null)
            {
                targets.Add(files[fileNumber].tags);
            }
            Regedit registry = new Regedit(Programs.WORK_AUDIO_CONVERTER_REGISTRY_KEY);
            registry.SetValue("SaveTags", checkBoxKeep.Checked);
            foreach (string key in Keys)
            {
                string value = fields[key].Text;
                // With Keep checked, every field is stored whether or not it changed; its flag,
                // named "Use" plus the key, is true only for a non-blank value.
                if (checkBoxKeep.Checked)
                {
                    registry.SetValue(key, value);
                    registry.SetValue("Use" + key, value.Length != 0);
                }
                // Only what was changed is written, so a blank shown for differing files keeps them.
                if (value == shown[key])
                    continue;
                foreach (AudioTags tags in targets)
                    Set(tags, key, value);
            }
        }

        /// <summary>
        /// Any key not matched above maps to Comment; of the seven keys in Keys, the comment key is
        /// the one reached through this default.
        /// </summary>
        private static string Get(TagsInfo tags, string key)
        {
            switch (key)
            {
                case TagKeys.title_PN: return tags.Title;
                case TagKeys.artist_PN: return tags.Artist;
                case TagKeys.album_PN: return tags.Album;
                case TagKeys.year_PN: return tags.Year;
                case TagKeys.track_PN: return tags.Track;
                case TagKeys.genre_PN: return tags.Genre;
                default: return tags.Comment;
            }
        }

        private static void Set(TagsInfo tags, string key, string value)
        {
            switch (key)
            {
                case TagKeys.title_PN: tags.Title = value; break;
                case TagKeys.artist_PN: tags.Artist = value; break;
                case TagKeys.album_PN: tags.Album = value; break;
                case TagKeys.year_PN: tags.Year = value; break;
                case TagKeys.track_PN: tags.Track = value; break;
                case TagKeys.genre_PN: tags.Genre = value; break;
                default: tags.Comment = value; break;
            }
        }
    }
}
