/*
 * Checks the converter's start state. A new MainForm, never shown, lists the eight output formats
 * in a fixed order, selects MP3, fills the preset box with MP3 presets only, and selects MP3 320
 * kbps.
 */
using System.Linq;
using System.Windows.Forms;
using FreeAudioConverter;
using Xunit;
using static Tests.TestSupport;

namespace Tests.FreeAudioConverterTests
{
    public class MainFormTests
    {
        [Fact]
        public void StartShowsFormatsAndMp3Presets()
        {
            using (MainForm form = new MainForm())
            {
                ComboBox profiles = Field<ComboBox>(form, "comboBoxProfiles");
                ComboBox presets = Field<ComboBox>(form, "comboBoxFormat");
                Assert.Equal(new[] { "MP3", "WAV", "FLAC", "AAC", "M4A", "WMA", "OGG", "M4R" }, profiles.Items.Cast<object>().Select(i => i.ToString()));
                Assert.Equal("MP3", profiles.SelectedItem);
                Assert.True(presets.Items.Count > 1);
                Assert.All(presets.Items.Cast<object>(), i => Assert.StartsWith("MP3", i.ToString()));
                Assert.Equal("MP3 320 kbps", presets.SelectedItem.ToString());
            }
        }
    }
}
