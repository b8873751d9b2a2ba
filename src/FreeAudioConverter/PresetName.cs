using System.Windows.Forms;
using AlnoZa.AppFx;

namespace FreeAudioConverter
{
    /// <summary>
    /// Asks for the name of a new preset.
    /// </summary>
    public class PresetName : Form
    {
        private readonly TextBox textBoxName = new TextBox();
        private string presetName;

        public PresetName(ref string presetNameText)
        {
            presetName = presetNameText;
            LocalizableForm.MakeDialog(this, "Preset name", 300, 80, delegate { presetName = textBoxName.Text.Trim(); });
            textBoxName.SetBounds(10, 10, 280, 24);
            textBoxName.Text = presetNameText;
            Controls.Add(textBoxName);
        }

        /// <summary>
        /// The name entered, or null when none was.
        /// </summary>
        public string getPresetName()
        {
            return string.IsNullOrEmpty(presetName) ? null : presetName;
        }
    }
}
