using System.Drawing;
using System.Windows.Forms;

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
            Text = "Preset name";
            ClientSize = new Size(300, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            textBoxName.SetBounds(10, 10, 280, 24);
            textBoxName.Text = presetNameText;
            Button buttonOk = new Button();
            buttonOk.Text = "OK";
            buttonOk.SetBounds(112, 45, 85, 28);
            buttonOk.Click += delegate { presetName = textBoxName.Text.Trim(); DialogResult = DialogResult.OK; };
            Button buttonCancel = new Button();
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(205, 45, 85, 28);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { textBoxName, buttonOk, buttonCancel });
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
