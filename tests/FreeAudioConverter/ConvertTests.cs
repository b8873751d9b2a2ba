/*
 * Drives the audio converter's main window end to end. Each test shows a fresh MainForm with its
 * output box pointed at a new folder. It then fills the file list and starts conversion through
 * the form's private handlers, and waits for the progress window to report completion. Results are
 * checked by probing the output files, reading the progress list and the window title, and looking
 * at the finish-sound and shutdown requests the stubs record.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.Utils;
using FreeAudioConverter;
using Xunit;
using static Tests.TestSupport;

namespace Tests.FreeAudioConverterTests
{
    public class ConvertTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder and form.
        /// </summary>
        private readonly string folder = NewFolder();
        private readonly string output;
        private readonly MainForm form = new MainForm();

        public ConvertTests()
        {
            output = Path.Combine(folder, "out");
            form.Show();
            // Pointing the output box into the test's folder keeps converted files apart from
            // other tests.
            Field<TextBox>(form, "textBoxOutput").Text = output;
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private FormProgress Progress
        {
            get { return Field<FormProgress>(form, "formProgress"); }
        }

        private string[] Lines()
        {
            return Field<ListView>(Progress, "listViewProcess").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        /// <summary>
        /// Selects the preset by name, drops the files on the list as a file drop, and clicks
        /// Convert. It then pumps the message loop until the progress window shows Completed or 60
        /// seconds pass, so a hung run ends the wait instead of blocking the test.
        /// </summary>
        private void Convert(string profile, params string[] files)
        {
            Field<ComboBox>(form, "comboBoxProfiles").SelectedItem = profile;
            Call(form, "ListViewFiles_DragDrop", null, new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            Call(form, "ButtonConvert_Click", null, EventArgs.Empty);
            DateTime end = DateTime.Now.AddSeconds(60);
            while (Progress.DisplayMode != ProgressDisplayMode.Completed && DateTime.Now < end)
                Application.DoEvents();
        }

        [Fact]
        public void ConvertsTheListWithPresetNamesAndTags()
        {
            // The space in the first file name is there for ReplaceSpaces to act on.
            string a = Tone(folder, "a b.wav", 2, "First"), b = Tone(folder, "c.mp3", 1, "Second");
            Regedit settings = new Regedit(Programs.WORK_AUDIO_CONVERTER_REGISTRY_KEY);
            settings.SetValue("NamePrefix", "new");
            settings.SetValue("ReplaceSpaces", true);
            // With prefix "new", spaces replaced and separator index 1, "a b.wav" is expected as
            // new_a_b.mp3, so index 1 gives "_" between prefix and name.
            settings.SetValue("SeparatorIndex", 1);
            Convert("MP3", a, b);
            string mp3 = Path.Combine(output, "new_a_b.mp3");
            Assert.Contains("codec_name=mp3", Probe(mp3, "stream=codec_name,bit_rate"));
            Assert.Contains("bit_rate=320000", Probe(mp3, "stream=codec_name,bit_rate"));
            Assert.Contains("TAG:title=First", Probe(mp3, "format_tags=title"));
            Assert.Contains("TAG:title=Second", Probe(Path.Combine(output, "new_c.mp3"), "format_tags=title"));
            // After a finished run the window title is expected to start with the final
            // percentage.
            Assert.StartsWith("100% - ", form.Text);
            Assert.Contains(Functions.FinishSound.Success.ToString(), Functions.Requests.Last());
            Assert.Equal(Progress.GetColor(ProgressColorKind.Success), Field<ListView>(Progress, "listViewProcess").Items.Cast<ListViewItem>().Last().ForeColor);
            // A fully successful run leaves the file list empty.
            Assert.Empty(Field<ListView>(form, "listViewFiles").Items);
            // The registry settings still apply to this second run; for WAV with the MP3 settings
            // kept, 32-bit PCM is the expected codec.
            Convert("WAV", a);
            Assert.Contains("codec_name=pcm_s32le", Probe(Path.Combine(output, "new_a_b.wav"), "stream=codec_name"));
        }

        [Fact]
        public void BrokenInputGetsItsErrorLineAndTheOthersConvert()
        {
            // A text file named .mp3 serves as an input that can't be read as audio.
            string broken = Path.Combine(folder, "broken.mp3");
            File.WriteAllText(broken, "not audio");
            string good = Tone(folder, "good.wav", 1);
            Convert("MP3", broken, good);
            Assert.Contains(Lines(), l => l.StartsWith("broken.mp3: "));
            Assert.True(File.Exists(Path.Combine(output, "good.mp3")));
            // One failure out of two files gives this summary line and the Stopped finish sound
            // rather than Success.
            Assert.Equal("1 of 2 file(s) were not converted", Lines().Last());
            Assert.Contains(Functions.FinishSound.Stopped.ToString(), Functions.Requests.Last());
            Field<TextBox>(form, "textBoxOutput").Text = "";
            // The handler is set before the click, since the dialog opens inside
            // ButtonConvert_Click.
            WhenDialogOpens(box => Click(box, "OK"));
            Call(form, "ButtonConvert_Click", null, EventArgs.Empty);
            // With the output folder empty and the dialog confirmed, the run ends with a
            // conversion-error line.
            Assert.Equal(CommonData.ConversionError + ". " + CommonData.ProcessStopped, Lines().Last());
        }
    
        [Fact]
        public void StopEndsTheRunAndShutDownIsRequestedAfterASuccessfulRun()
        {
            // A ten-minute sine tone at a low bitrate gives a run long enough to be stopped before
            // it ends.
            string longFile = Ffmpeg(Path.Combine(folder, "long.mp3"), "-f lavfi -i sine=d=600 -b:a 32k");
            // Stop is clicked as soon as the progress window is shown, so it lands during the
            // conversion.
            Field<FormProgress>(form, "formProgress").Shown += delegate { Click(Progress, "Stop"); };
            Convert("MP3", longFile);
            Assert.Equal("Process stopped", Lines().Last());
            // With ShutDown set, a successful run asks for a shutdown, which the stub records as
            // "Shoot False True".
            new Regedit(Programs.WORK_AUDIO_CONVERTER_REGISTRY_KEY).SetValue("ShutDown", true);
            Convert("WAV", Tone(folder, "short.wav", 1));
            Assert.Equal("Shoot False True", Functions.Requests.Last());
        }
    }
}
