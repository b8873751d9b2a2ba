using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AlnoZa.Utils;

namespace AlnoZa.VideoFileToIPOD
{
    public static partial class MediaFunctions
    {
        /// <summary>
        /// Replaces the combo's items with one entry a preset.
        /// </summary>
        public static void LoadPresetsToComboBox(ComboBox comboBox, List<Preset> presets)
        {
            comboBox.BeginUpdate();
            comboBox.Items.Clear();
            foreach (Preset preset in presets)
                comboBox.Items.Add(new ComboBoxItem<Preset>(preset.Name, preset));
            comboBox.EndUpdate();
        }

        /// <summary>
        /// Creates the output folder when it is missing; false when it can't be made.
        /// </summary>
        public static bool CheckOutputFolder(string folder)
        {
            try
            {
                Directory.CreateDirectory(folder);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
