/*
 * Checks that constructing Main fills the category list and a preset list for the selected
 * category, and that the chosen category and preset are selected again after a close and a new
 * start.
 */
using System.Linq;
using System.Windows.Forms;
using AlnoZa.Controls;
using AlnoZa.VideoFileToIPOD;
using FreeVideoToApp;
using Xunit;
using static Tests.TestSupport;

namespace Tests.FreeVideoToAppTests
{
    public class MainTests
    {
        [Fact]
        public void StartFillsCategoriesAndTheirPresets()
        {
            // The form is never shown, so the lists and selections come from the constructor
            // alone.
            using (Main form = new Main())
            {
                ComboBox categories = Field<ComboBox>(form, "comboBox");
                DoubleCombo presets = Field<DoubleCombo>(form, "doubleCombo");
                Assert.Equal(new[] { "Android", "Apple", "Web", "Audio" }, categories.Items.Cast<object>().Select(i => i.ToString()));
                Assert.NotEqual(-1, categories.SelectedIndex);
                Assert.NotEqual(-1, presets.SelectedIndex);
                // Each preset item wraps a Preset whose Category must equal the selected category.
                Assert.All(presets.Items.Cast<CustomListItem<CustomListItemRow>>(), i => Assert.Equal(categories.SelectedItem, ((Preset)i.Object).Category));
            }
        }

        [Fact]
        public void ChosenCategoryAndPresetAreChosenAgainAtNextStart()
        {
            int category, preset;
            using (Main form = new Main())
            {
                form.Show();
                ComboBox categories = Field<ComboBox>(form, "comboBox");
                DoubleCombo presets = Field<DoubleCombo>(form, "doubleCombo");
                // Moves to the next category and wraps at the end: with four categories, index 3
                // gives 0.
                category = (categories.SelectedIndex + 1) % categories.Items.Count;
                categories.SelectedIndex = category;
                // The last preset of the list filled for the new category.
                preset = presets.Items.Count - 1;
                presets.SelectedIndex = preset;
                // Closing stores both indexes, and the next form's constructor restores them
                // without being shown.
                form.Close();
            }
            using (Main form = new Main())
            {
                Assert.Equal(category, Field<ComboBox>(form, "comboBox").SelectedIndex);
                Assert.Equal(preset, Field<DoubleCombo>(form, "doubleCombo").SelectedIndex);
            }
        }
    }
}
