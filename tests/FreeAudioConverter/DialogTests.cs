/*
 * Drives the audio converter's MainForm through its modal dialogs. Each test first queues a
 * callback with WhenDialogOpens. It then calls a private click handler by name, and the queued
 * callback fills in and closes the dialog that handler opens. The callback must be queued before
 * the call, because the call only returns once the dialog is closed. Each test gets a new folder
 * and a shown form, which is disposed afterwards. Results are read back from the form's fileData
 * list, its fields and the Regedit settings key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using AlnoZa.VideoFileToIPOD;
using FreeAudioConverter;
using Xunit;
using static Tests.TestSupport;

namespace Tests.FreeAudioConverterTests
{
    public class DialogTests : IDisposable
    {
        private readonly string folder = NewFolder();
        private readonly MainForm form = new MainForm();
        /// <summary>
        /// Opens the same registry key the converter keeps its settings in, so tests can check what
        /// a dialog saved and reset it afterwards.
        /// </summary>
        private readonly Regedit settings = new Regedit(Programs.WORK_AUDIO_CONVERTER_REGISTRY_KEY);

        public DialogTests()
        {
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>
        /// Read again on every access, so it always reflects the form's current list after a
        /// handler has run.
        /// </summary>
        private List<ConvertInfo> Files
        {
            get { return Field<List<ConvertInfo>>(form, "fileData"); }
        }

        /// <summary>
        /// Feeds the paths to the list view's drop handler as a file drop, then selects every row
        /// so the tag commands act on all added files.
        /// </summary>
        private void AddAndSelect(params string[] files)
        {
            Call(form, "ListViewFiles_DragDrop", null, new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            Call(form, "MenuItemSelectAll_Click", null, EventArgs.Empty);
        }

        /// <summary>
        /// The tag dialog keeps its editors in a dictionary keyed by tag name; an unknown key
        /// throws KeyNotFoundException from the indexer.
        /// </summary>
        private static Control Tag(Form dialog, string key)
        {
            return Field<Dictionary<string, Control>>(dialog, "fields")[key];
        }

        [Fact]
        public void TagsOfSeveralFilesShowSharedValuesAndChangeOnlyWhatWasEdited()
        {
            // The two files get different titles. The assertions below expect the same artist,
            // Band, for both.
            AddAndSelect(Tone(folder, "a.mp3", 1, "First"), Tone(folder, "b.mp3", 1, "Second"));
            string title = null, artist = null;
            WhenDialogOpens(dialog =>
            {
                title = Tag(dialog, "Title").Text;
                artist = Tag(dialog, "Artist").Text;
                Tag(dialog, "Album").Text = "Best of";
                Click(dialog, "OK");
            });
            // Blocks until the queued callback has pressed OK.
            Call(form, "ButtonTags_Click", null, EventArgs.Empty);
            // A tag that differs between the selected files is shown empty, and one they share is
            // shown with its value.
            Assert.Equal("", title);
            Assert.Equal("Band", artist);
            // Only the edited Album field is written. Each file keeps its own title even though
            // the Title box was left empty.
            Assert.Equal(new[] { "First|Best of", "Second|Best of" }, Files.Select(f => f.tags.Title + "|" + f.tags.Album));
        }

        [Fact]
        public void MenuEditTagsChangesTheSelectedFiles()
        {
            AddAndSelect(Tone(folder, "a.mp3", 1, "First"), Tone(folder, "b.mp3", 1, "Second"));
            WhenDialogOpens(dialog =>
            {
                Tag(dialog, "Album").Text = "X";
                Click(dialog, "OK");
            });
            // PerformClick goes through the menu item's wired Click event, so this also checks
            // that the item is connected to the tag dialog.
            Field<ToolStripMenuItem>(form, "menuItemEditTags").PerformClick();
            Assert.Equal(new[] { "First|X", "Second|X" }, Files.Select(f => f.tags.Title + "|" + f.tags.Album));
        }

        [Fact]
        public void NameFormatIsKeptForTheConversion()
        {
            WhenDialogOpens(dialog =>
            {
                Field<TextBox>(dialog, "textBoxPrefix").Text = "my";
                Field<ComboBox>(dialog, "comboBoxSeparator").SelectedIndex = 2;
                Field<CheckBox>(dialog, "checkBoxAddNumbers").Checked = true;
                Click(dialog, "OK");
            });
            Call(form, "ButtonNameFormat_Click", null, EventArgs.Empty);
            // Pressing OK persists the three choices under NamePrefix, SeparatorIndex and
            // AddNumbers.
            Assert.Equal("my", settings.GetValue("NamePrefix", ""));
            Assert.Equal(2, settings.GetValue("SeparatorIndex", 0));
            Assert.True(settings.GetValue("AddNumbers", false));
            bool shown = false;
            // Reopening must show the saved prefix. Cancel closes the dialog without saving
            // anything more.
            WhenDialogOpens(dialog => { shown = Field<TextBox>(dialog, "textBoxPrefix").Text == "my"; Click(dialog, "Cancel"); });
            Call(form, "ButtonNameFormat_Click", null, EventArgs.Empty);
            Assert.True(shown);
        }

        [Fact]
        public void OptionsSetLanguageAndKeepItAtNextStart()
        {
            // The language and the temp-file option change both the thread culture and the
            // registry, so the finally block always puts them back for later tests.
            try
            {
                WhenDialogOpens(dialog =>
                {
                    Field<ComboBox>(dialog, "comboBoxLanguage").SelectedItem = "de-DE";
                    Field<CheckBox>(dialog, "checkBoxSaveTempFiles").Checked = false;
                    Click(dialog, "OK");
                });
                Call(form, "ButtonOptions_Click", null, EventArgs.Empty);
                // OK applies the chosen culture to the current UI thread at once.
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.False(Field<FormOptions>(form, "formOptions").SaveTempFiles);
                form.Close();
                // The culture is reset before the new form is built, so the next assertion only
                // passes if the constructor reads de-DE back from the settings.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                using (new MainForm())
                    Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                // Writes fixed defaults rather than the values found before the test.
                settings.SetValue("CurrentCulture", "en-US");
                settings.SetValue("SaveTempFiles", true);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            }
        }

        [Fact]
        public void PresetEditorShowsPresetsAndDeletesAndRestoresThem()
        {
            string presets = Field<string>(form, "presetFile");
            // Overwrites the preset file with the pattern file, so the editor starts from the full
            // built-in set.
            File.Copy(Field<string>(form, "patternFile"), presets, true);
            string[] channels = null, before = null;
            int sampleRate = -1, bitrates = 0, rebuilt = 0;
            WhenDialogOpens(dialog =>
            {
                ComboBox list = Field<ComboBox>(dialog, "presetComboBox");
                // With the fourth preset selected, the test expects channels index 1, sample-rate
                // index 2 and 11 bitrates.
                list.SelectedIndex = 3;
                channels = new[] { Field<ComboBox>(dialog, "channelsComboBox").SelectedIndex.ToString() };
                sampleRate = Field<ComboBox>(dialog, "sampleRateComboBox").SelectedIndex;
                bitrates = Field<ComboBox>(dialog, "bitrateComboBox").Items.Count;
                // Changing the sample rate rebuilds the bitrate list; index 0 is expected to leave
                // 8 entries.
                Field<ComboBox>(dialog, "sampleRateComboBox").SelectedIndex = 0;
                rebuilt = Field<ComboBox>(dialog, "bitrateComboBox").Items.Count;
                // The names are captured before any delete. They are used to check that before[1]
                // is removed and that restore brings back the same names in the same order.
                before = list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                list.SelectedIndex = 1;
                // Delete asks for confirmation in its own modal dialog, so an answer is queued
                // inside the outer callback before deleteButton_Click runs.
                WhenDialogOpens(confirm => Click(confirm, "OK"));
                Call(dialog, "deleteButton_Click", null, EventArgs.Empty);
                Click(dialog, "Cancel");
            });
            Call(form, "ButtonEditPresets_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "1" }, channels);
            Assert.Equal(2, sampleRate);
            Assert.Equal(11, bitrates);
            Assert.Equal(8, rebuilt);
            // The delete is already in the preset file even though the editor was then closed with
            // Cancel.
            Assert.DoesNotContain(before[1], Preset.LoadPresets(presets).Select(p => p.Name));
            Assert.Equal(before.Length - 1, Preset.LoadPresets(presets).Count);
            // Restore rewrites the full preset list, again without needing OK.
            WhenDialogOpens(dialog => { Call(dialog, "restoreButton_Click", null, EventArgs.Empty); Click(dialog, "Cancel"); });
            Call(form, "ButtonEditPresets_Click", null, EventArgs.Empty);
            Assert.Equal(before, Preset.LoadPresets(presets).Select(p => p.Name));
            Exception deleteError = null;
            WhenDialogOpens(dialog =>
            {
                try
                {
                    // Deletes once per preset, answering each confirmation. An exception is caught
                    // and stored so the editor is still cancelled and the outer call can return.
                    for (int n = before.Length; n > 0; n--)
                    {
                        WhenDialogOpens(confirm => Click(confirm, "OK"));
                        Call(dialog, "deleteButton_Click", null, EventArgs.Empty);
                    }
                }
                catch (Exception x)
                {
                    deleteError = x;
                }
                Click(dialog, "Cancel");
            });
            Call(form, "ButtonEditPresets_Click", null, EventArgs.Empty);
            int left = Preset.LoadPresets(presets).Count;
            // The pattern file is copied back before the assertions, so a failing check does not
            // leave an empty preset file for later tests.
            File.Copy(Field<string>(form, "patternFile"), presets, true);
            Assert.Null(deleteError);
            Assert.Equal(0, left);
        }
    }
}
