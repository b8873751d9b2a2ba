/*
 * Runs whole conversions through the video converter's Main form. Files are added under a named
 * preset, the convert handler is called, and the outputs are probed for codec, size and title tag.
 * The constructor points the output box at an out folder and sets the ShutDown property to 0. It
 * also sets the registry NamePrefix to new, so outputs are named new_ plus the source name.
 * Dispose restores the earlier prefix, or deletes it if there was none.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.VideoFileToIPOD;
using FreeVideoToApp;
using Microsoft.Win32;
using Xunit;
using static Tests.TestSupport;

namespace Tests.FreeVideoToAppTests
{
    public class ConvertTests : IDisposable
    {
        private readonly string folder = NewFolder();
        private readonly string output;
        private readonly Main form = new Main();
        private readonly RegistryKey nameFormat = Registry.CurrentUser.CreateSubKey(Programs.VIDEO_TO_APP_REGISTRY_KEY + @"\MainFormSectionName");
        /// <summary>
        /// Holds the NamePrefix found before the test, or null if the value was absent.
        /// </summary>
        private readonly object prefix;

        public ConvertTests()
        {
            output = Path.Combine(folder, "out");
            prefix = nameFormat.GetValue("NamePrefix");
            nameFormat.SetValue("NamePrefix", "new");
            form.Show();
            Field<TextBox>(form, "textBox").Text = output;
            Field<PropsProvider>(form, "appProps").Set(Defs.PN.ShutDown, 0);
        }

        public void Dispose()
        {
            form.Dispose();
            if (prefix == null)
                nameFormat.DeleteValue("NamePrefix", false);
            else
                nameFormat.SetValue("NamePrefix", prefix);
            nameFormat.Close();
        }

        private ConversionItem[] Add(string preset, params string[] files)
        {
            // The preset is looked up by name; First throws if no preset has that name.
            Call(form, "SelectPreset", Field<PresetCollection>(form, "presetCollection").Presets.First(p => p.Name == preset));
            Call(form, "AddItems", files.ToList());
            // Returns the ConversionItem stored in each row's Tag, so a test can edit an item's
            // info before converting.
            return Field<ListView>(form, "fileListView").Items.Cast<ListViewItem>().Select(i => (ConversionItem)i.Tag).ToArray();
        }

        /// <summary>
        /// Converts the list; the progress window is modal, so its lines are read and it is closed
        /// once the run is over.
        /// </summary>
        private string[] Convert()
        {
            FormProgress progress = (FormProgress)Call(form, "GetProgressForm");
            string[] lines = null;
            // The 60-second limit lets the timer close the window even if the run never completes,
            // so a hang fails an assertion instead of blocking the test.
            DateTime end = DateTime.Now.AddSeconds(60);
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // Every 100 ms tick returns early until the window reports Completed or the
                // deadline passes.
                if (progress.DisplayMode != ProgressDisplayMode.Completed && DateTime.Now < end)
                    return;
                // The timer is disposed before the window is closed, so no further tick runs
                // against it.
                timer.Dispose();
                lines = Field<ListView>(progress, "listViewProcess").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                Click(progress, "Close");
            };
            timer.Start();
            // Returns only after the timer has closed the modal window, by which point lines has
            // been filled.
            Call(form, "OnBtnConvert", null, EventArgs.Empty);
            return lines;
        }

        private static string Probe(string file)
        {
            return TestSupport.Probe(file, "stream=codec_name,width,height:format_tags=title");
        }

        private string Video(string name)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, name)));
            // Makes a one-second 320x240 test pattern with a one-second sine track; -shortest ends
            // the file at the shorter stream.
            return Ffmpeg(Path.Combine(folder, name), "-f lavfi -i testsrc=d=1:s=320x240 -f lavfi -i sine=d=1 -shortest");
        }

        [Fact]
        public void ConvertsVideosAndAudioToThePresetsFormatSizeAndNamesWithTags()
        {
            // Both sources are named clip but sit in different folders. The second output is
            // expected as "new_clip (1).mp4" rather than overwriting the first, and the Android
            // phone preset as 480x320 H.264 with AAC.
            ConversionItem[] items = Add("Android phone", Video("clip.mp4"), Video(Path.Combine("other", "clip.mkv")));
            // The edited title is expected in the first output's title tag.
            items[0].Info.Title = "Edited";
            Assert.Equal(CommonData.ConversionCompleteSuccessful, Convert().Last());
            Assert.Equal("codec_name=h264\nwidth=480\nheight=320\ncodec_name=aac\nTAG:title=Edited\n", Probe(Path.Combine(output, "new_clip.mp4")));
            Assert.StartsWith("codec_name=h264\nwidth=480\nheight=320\ncodec_name=aac", Probe(Path.Combine(output, "new_clip (1).mp4")));
            Assert.Equal("PlayFinishSound Success", Functions.Requests.Last());

            Call(form, "OnBtnClear", null, EventArgs.Empty);
            // An existing empty new_tone.mp3 makes the converter pick "new_tone (1).mp3" instead.
            File.WriteAllText(Path.Combine(output, "new_tone.mp3"), "");
            Add("MP3", Tone(folder, "tone.wav", 1));
            Convert();
            Assert.Equal("codec_name=mp3\n", Probe(Path.Combine(output, "new_tone (1).mp3")));
        }

        [Fact]
        public void FailedItemsGetTheirErrorLinesAndTheOthersConvert()
        {
            // silent has a video stream only. broken is a real tone when added and is overwritten
            // afterwards, so it passes the add step and fails only at conversion.
            string broken = Tone(folder, "broken.mp3", 1), silent = Ffmpeg(Path.Combine(folder, "silent.mp4"), "-f lavfi -i testsrc=d=1");
            Add("MP3", Tone(folder, "tone.wav", 1), broken, silent);
            File.WriteAllText(broken, "not audio any more");
            string[] lines = Convert();
            // The expected lines are the path of each finished file, an error suffix for the file
            // the preset does not suit, and a summary line. broken shows only its path.
            Assert.Equal(new[] { Path.Combine(folder, "tone.wav"), broken, silent + " - Error: the preset does not suit this file", "Conversion completed, but some files were not converted." }, lines);
            Assert.True(File.Exists(Path.Combine(output, "new_tone.mp3")));
            Assert.False(File.Exists(Path.Combine(output, "new_broken.mp3")));
            // The finish sound reports Stopped, not Success, when any file fails.
            Assert.Equal("PlayFinishSound Stopped", Functions.Requests.Last());
        }
    }
}
