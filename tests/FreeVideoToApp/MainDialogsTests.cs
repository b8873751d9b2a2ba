/*
 * Drives the Main form's dialog handlers and menu items through reflection, then checks what each
 * one leaves in the form, the presets file and the registry. Each dialog test first arms
 * WhenDialogOpens. Its timer answers the modal dialog while the handler called next is blocked
 * inside it, so the arming must come before the call. Tests that change settings, presets or the
 * UI language run inside KeepingState, which snapshots them first and puts them back even when an
 * assertion fails. Media inputs are short clips made by ffmpeg in a new temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.Utils;
using AlnoZa.VideoFileToIPOD;
using FreeVideoToApp;
using Microsoft.Win32;
using Xunit;
using static Tests.TestSupport;

namespace Tests.FreeVideoToAppTests
{
    public class MainDialogsTests
    {
        /// <summary>
        /// Registry path under HKEY_CURRENT_USER where Main keeps its settings; the tests assert on
        /// it and KeepingState snapshots it.
        /// </summary>
        private const string Key = Programs.VIDEO_TO_APP_REGISTRY_KEY;
        /// <summary>
        /// Presets file beside the test binaries; KeepingState restores its text, and the edit test
        /// reads it back to find the saved name.
        /// </summary>
        private static readonly string PresetsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VideoPresets.xml");

        [Fact]
        public void EditedPresetIsSavedAndChosen()
        {
            KeepingState(() =>
            {
                using (Main form = new Main())
                {
                    form.Show();
                    DoubleCombo presets = Field<DoubleCombo>(form, "doubleCombo");
                    // Picking the last preset also checks that editing keeps the selection at the
                    // end of the list.
                    presets.SelectedIndex = presets.Items.Count - 1;
                    WhenDialogOpens(dialog =>
                    {
                        dialog.Controls.OfType<TextBox>().First().Text = "Small phone";
                        Click(dialog, "OK");
                    });
                    // The sender is null; the handler stays blocked in the modal editor until the
                    // armed callback clicks OK.
                    Call(form, "buttonEditPreset_Click", null, EventArgs.Empty);
                    Assert.Equal(presets.Items.Count - 1, presets.SelectedIndex);
                    Assert.Equal("Small phone", ((Preset)Call(form, "GetSelectedPreset")).Name);
                    Assert.Contains("Small phone", new PresetCollection(PresetsFile).Presets.Select(p => p.Name));
                    WhenDialogOpens(dialog => Click(dialog, "Cancel"));
                    Call(form, "buttonEditPreset_Click", null, EventArgs.Empty);
                    // After two edit dialogs, exactly one handler on SystemThemeChangedEvent may
                    // target a preset editor form, so opening the editor again must not add a
                    // second one.
                    Assert.Single(Field<Delegate>(form, "SystemThemeChangedEvent").GetInvocationList(), d => d.Target is AlnoZa.PresetEditor.PresetEditorForm);
                }
            });
        }

        [Fact]
        public void OptionsAreKeptAndANewLanguageIsApplied()
        {
            KeepingState(() =>
            {
                using (Main form = new Main())
                {
                    form.Show();
                    // Blanked so that the later assertion shows the title was set again after the
                    // language change.
                    form.Text = "";
                    bool playlistEnabled = true;
                    WhenDialogOpens(dialog =>
                    {
                        // Read inside the callback, while the options dialog is still showing; the
                        // test requires it to be disabled.
                        playlistEnabled = dialog.Controls.OfType<CheckBox>().Single(c => c.Text.Contains("iTunes")).Enabled;
                        dialog.Controls.OfType<ComboBox>().First().SelectedItem = "de-DE";
                        dialog.Controls.OfType<CheckBox>().First(c => c.Text.Contains("Shut down")).Checked = true;
                        Click(dialog, "OK");
                    });
                    Call(form, "OnOptionsClick", null, EventArgs.Empty);
                    Assert.False(playlistEnabled);
                    Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
                    Assert.NotEqual("", form.Text);
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Key))
                    {
                        Assert.Equal("de-DE", key.GetValue("CurrentCulture"));
                        // The shut-down choice is stored as the integer 1, so a bool or string
                        // value would fail here.
                        Assert.Equal(1, key.GetValue("ShutDown"));
                    }
                }
            });
        }

        [Fact]
        public void TagsOfSelectedRowsAreChangedWhereEdited()
        {
            string folder = NewFolder();
            using (Main form = new Main())
            {
                form.Show();
                form.AddItemToList(Clip(folder, "a", "One"));
                form.AddItemToList(Clip(folder, "b", "Two"));
                foreach (ListViewItem row in Field<SkinListView>(form, "fileListView").Items)
                    row.Selected = true;
                WhenDialogOpens(dialog =>
                {
                    // The third text box is the album field: after OK every selected row gets
                    // Album "Trip" and keeps its own title.
                    dialog.Controls.OfType<TextBox>().ElementAt(2).Text = "Trip";
                    Click(dialog, "OK");
                });
                Call(form, "OnSelectedItemsDialogClick", null, EventArgs.Empty);
                IList<ConversionItem> items = (IList<ConversionItem>)Call(form, "GetConversionItems", false);
                Assert.Equal(new[] { "Trip", "Trip" }, items.Select(i => i.Info.Album));
                Assert.Equal(new[] { "One", "Two" }, items.Select(i => i.Info.Title));
            }
        }

        [Fact]
        public void OutputNamesFollowTheNameFormat()
        {
            KeepingState(() =>
            {
                string folder = NewFolder();
                using (Main form = new Main())
                {
                    form.Show();
                    // Output folder that the expected output path is built from.
                    Field<TextBox>(form, "textBox").Text = folder;
                    WhenDialogOpens(dialog =>
                    {
                        // The text typed here is the name format: for source a.mp4 the expected
                        // output is clip_a plus the preset's extension, inside the output folder.
                        dialog.Controls.OfType<TextBox>().First().Text = "clip";
                        Click(dialog, "OK");
                    });
                    Call(form, "OnSaveWithExtensionClick", null, EventArgs.Empty);
                    form.AddItemToList(Clip(folder, "a", "One"));
                    string extension = ((Preset)Call(form, "GetSelectedPreset")).Extension;
                    Assert.Equal(Path.Combine(folder, "clip_a" + extension), ((IList<ConversionItem>)Call(form, "GetConversionItems", false))[0].OutFileName);
                }
            });
        }

        [Fact]
        public void OtherConverterIsOpenedOnItsPageWhenNotInstalled()
        {
            using (Main form = new Main())
            {
                // Shell.Requests collects the requests made; clearing it leaves only this click's
                // request.
                Shell.Requests.Clear();
                Field<ToolStripMenuItem>(form, "dvdVideoConverterMenuItem").PerformClick();
                // Exactly one request is expected: the company root address joined with the DVD
                // converter's page part, for when that program is not installed.
                Assert.Equal(new[] { Programs.CompanyRootUrl + Programs.GetProgramPageUrlSubstring(Programs.ID.FreeDVDVideoConverter) }, Shell.Requests);
            }
        }

        [Fact]
        public void RestartKeepsTheLanguage()
        {
            KeepingState(() =>
            {
                using (Main form = new Main())
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
                    // A test's app domain has no entry assembly, so Application.Restart refuses to
                    // start it anew once the language is kept.
                    Assert.Throws<NotSupportedException>(() => Field<ToolStripMenuItem>(form, "restartMenuItem").PerformClick());
                    // The culture must reach the registry before the restart attempt throws.
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Key))
                        Assert.Equal("fr-FR", key.GetValue("CurrentCulture"));
                }
            });
        }

        [Fact]
        public void ClosingKeepsTheOutputFolder()
        {
            KeepingState(() =>
            {
                string folder = NewFolder();
                using (Main form = new Main())
                {
                    form.Show();
                    Field<TextBox>(form, "textBox").Text = folder;
                    // Closing saves the folder; the second form is never shown, so its constructor
                    // alone must load it.
                    form.Close();
                }
                using (Main form = new Main())
                    Assert.Equal(folder + "\\", Field<TextBox>(form, "textBox").Text);
            });
        }

        private static string Clip(string folder, string name, string title)
        {
            // One-second 160x120 test pattern with a sine track, cut to the shorter stream and
            // tagged with the title; the title is added unquoted, so it must be a single word.
            return Ffmpeg(Path.Combine(folder, name + ".mp4"), "-f lavfi -i testsrc=d=1:s=160x120 -f lavfi -i sine=d=1 -shortest -metadata title=" + title);
        }

        /// <summary>
        /// Runs act and puts back the program's settings, its presets file and the UI language.
        /// </summary>
        private static void KeepingState(Action act)
        {
            // The settings key and its MainFormSectionName subkey; CreateSubKey opens each one and
            // creates it if absent, so the snapshot never meets a missing key.
            string[] paths = { Key, Key + "\\MainFormSectionName" };
            Dictionary<string, object>[] saved = paths.Select(path =>
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
                    return key.GetValueNames().ToDictionary(name => name, name => key.GetValue(name));
            }).ToArray();
            // The presets text, the culture and both value sets are captured before act, so
            // finally can put them back even when act throws.
            string presets = File.ReadAllText(PresetsFile);
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                act();
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
                File.WriteAllText(PresetsFile, presets);
                for (int i = 0; i < paths.Length; i++)
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(paths[i]))
                    {
                        // Values that act wrote and that were absent before are deleted; any
                        // subkeys it added stay.
                        foreach (string name in key.GetValueNames().Except(saved[i].Keys))
                            key.DeleteValue(name);
                        // Saved values are written back over any that act changed.
                        foreach (KeyValuePair<string, object> value in saved[i])
                            key.SetValue(value.Key, value.Value);
                    }
            }
        }
    }
}
