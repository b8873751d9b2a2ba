/*
 * Exercises the audio converter's file list. Files are added with the file dialog, the menu and
 * drops on either view; the tests also cover removing, clearing, select-all, saving and loading an
 * m3u list, the output folder and the choice of format. Each test shows a new MainForm over a new
 * folder and disposes it afterwards. File and folder dialog answers are set before the handler
 * that opens the dialog is called by name. Checks read the listViewFiles rows and the form's
 * fileData list, which the tests expect to stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlnoZa.Utils;
using AlnoZa.VideoFileToIPOD;
using FreeAudioConverter;
using Xunit;
using static Tests.TestSupport;

namespace Tests.FreeAudioConverterTests
{
    public class FileListTests : IDisposable
    {
        private readonly string folder = NewFolder();
        private readonly MainForm form = new MainForm();

        public FileListTests()
        {
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private ListView List
        {
            get { return Field<ListView>(form, "listViewFiles"); }
        }

        private List<ConvertInfo> Files
        {
            get { return Field<List<ConvertInfo>>(form, "fileData"); }
        }

        /// <summary>
        /// Each row becomes its path and its duration column, for example a 3-second tone gives its
        /// path followed by |00:00:03.
        /// </summary>
        private string[] Rows()
        {
            return List.Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text).ToArray();
        }

        /// <summary>
        /// The handler name is a parameter, so the same drop works against both the list view and
        /// the tree grid.
        /// </summary>
        private void Drop(string handler, params string[] files)
        {
            DataObject data = new DataObject(DataFormats.FileDrop, files);
            Call(form, handler, null, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        [Fact]
        public void AddButtonAddsNewFilesWithDurationAndTags()
        {
            string a = Tone(folder, "a.mp3", 3, "First"), b = Tone(folder, "b c.wav", 2);
            // Several files are answered as quoted names separated by a space. The quotes matter
            // because "b c.wav" contains a space.
            AnswerFileDialog("\"" + a + "\" \"" + b + "\"");
            Call(form, "ButtonAddFiles_Click", null, EventArgs.Empty);
            // Adding a again is expected to be ignored, leaving two rows in the order first added.
            AnswerFileDialog(a);
            Call(form, "ButtonAddFiles_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { a + "|00:00:03", b + "|00:00:02" }, Rows());
            Assert.Equal("First", Files[0].tags.Title);
            Assert.Equal("Band", Files[0].tags.Artist);
            // The last added row is expected to end up selected, which enables Remove.
            Assert.True(List.Items[1].Selected);
            Assert.True(Field<Button>(form, "buttonRemove").Enabled);
        }

        [Fact]
        public void MenuAddSkipsFilesAlreadyListed()
        {
            string a = Tone(folder, "a.mp3", 2, "Menu");
            Drop("ListViewFiles_DragDrop", a);
            AnswerFileDialog(a);
            Call(form, "MenuItemAddFiles_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { a + "|00:00:02" }, Rows());
            Assert.Single(Files);
        }

        [Fact]
        public void DropsOnListAndTreeGridAddFilesOnce()
        {
            string a = Tone(folder, "a.mp3", 1), b = Tone(folder, "b.wav", 2);
            // The duplicate a in one drop and again in the tree grid drop must still give a single
            // row for a.
            Drop("ListViewFiles_DragDrop", a, a);
            Drop("TreeGridViewFiles_DragDrop", a, b);
            Assert.Equal(new[] { a + "|00:00:01", b + "|00:00:02" }, Rows());
            // A tone made without a title is expected to carry the title Song.
            Assert.Equal("Song", Files[0].tags.Title);
            // Files dropped on the tree grid are expected to go to the list view, leaving the grid
            // with no rows.
            Assert.Equal(0, Field<DataGridView>(form, "treeGridViewFiles").Rows.Count);
        }

        [Fact]
        public void RemoveClearAndSelectAllKeepListAndButtonsInStep()
        {
            string a = Tone(folder, "a.wav", 1), b = Tone(folder, "b.wav", 1), c = Tone(folder, "c.wav", 1);
            Drop("ListViewFiles_DragDrop", a, b, c);
            List.Items[0].Selected = true;
            List.Items[2].Selected = true;
            // Removing the first and third rows must remove the same entries from fileData,
            // leaving only b in both.
            Call(form, "ButtonRemove_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { b }, List.Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.Equal(new[] { b }, Files.Select(f => f.fileName));
            Call(form, "MenuItemSelectAll_Click", null, EventArgs.Empty);
            Assert.Single(List.SelectedItems);
            Call(form, "MenuItemRemove_Click", null, EventArgs.Empty);
            // With the list empty, Remove and Convert are expected to be disabled.
            Assert.False(Field<Button>(form, "buttonRemove").Enabled);
            Assert.False(Field<Button>(form, "buttonConvert").Enabled);
            Drop("ListViewFiles_DragDrop", a, b, c);
            Call(form, "MenuItemClear_Click", null, EventArgs.Empty);
            Assert.Empty(List.Items);
            Assert.Empty(Files);
        }

        [Fact]
        public void SavedListLoadsBackIntoAnEmptyList()
        {
            string a = Tone(folder, "a.mp3", 1, "Alpha"), b = Tone(folder, "b.wav", 2);
            string list = Path.Combine(folder, "list.m3u");
            Drop("ListViewFiles_DragDrop", a, b);
            AnswerFileDialog(list);
            Call(form, "MenuItemSaveList_Click", null, EventArgs.Empty);
            // The saved list holds one full path per line, in list order.
            Assert.Equal(new[] { a, b }, File.ReadAllLines(list));
            Call(form, "MenuItemClear_Click", null, EventArgs.Empty);
            AnswerFileDialog(list);
            Call(form, "MenuItemLoadList_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { a + "|00:00:01", b + "|00:00:02" }, Rows());
            // Loading reads durations and tags again from the files themselves.
            Assert.Equal("Alpha|Band", Files[0].tags.Title + "|" + Files[0].tags.Artist);
        }

        [Fact]
        public void OutputFolderChosenOrTypedIsThereAtNextStart()
        {
            AnswerFolderDialog(folder);
            Call(form, "ButtonBrowse_Click", null, EventArgs.Empty);
            Assert.Equal(folder, Field<TextBox>(form, "textBoxOutput").Text);
            string typed = Directory.CreateDirectory(Path.Combine(folder, "typed")).FullName;
            // Only the text is set, with no button pressed. The new form must still show it, so
            // typing alone is expected to persist the folder.
            Field<TextBox>(form, "textBoxOutput").Text = typed;
            using (MainForm next = new MainForm())
                Assert.Equal(typed, Field<TextBox>(next, "textBoxOutput").Text);
        }

        [Fact]
        public void EachFormatLoadsItsPresetsAndExtension()
        {
            ComboBox profiles = Field<ComboBox>(form, "comboBoxProfiles");
            ComboBox presets = Field<ComboBox>(form, "comboBoxFormat");
            // The extensions follow the profile combo's index order, which matches the order
            // checked in MainFormTests.
            string[] extensions = { ".mp3", ".wav", ".flac", ".aac", ".m4a", ".wma", ".ogg", ".m4r" };
            for (int i = 0; i < extensions.Length; i++)
            {
                profiles.SelectedIndex = i;
                Assert.Equal(extensions[i], Field<string>(form, "outputExtension"));
                // The preset file is read again after each change, since the form is expected to
                // point presetFile at the selected format's file.
                List<Preset> expected = Preset.LoadPresets(Field<string>(form, "presetFile"));
                Assert.Equal(expected.Select(p => p.Name), presets.Items.Cast<ComboBoxItem<Preset>>().Select(p => p.Name));
            }
            profiles.SelectedItem = "WAV";
            // Each format is expected to select its own default preset when it is chosen.
            Assert.Equal("32-bit WAV", presets.Text);
            profiles.SelectedItem = "MP3";
            Assert.Equal("MP3 320 kbps", presets.Text);
        }
    }
}
