/*
 * Dialog implementing IPresetEditor. ShowModal loads the preset into the fields and shows the
 * dialog, offering the categories of Presets and the distinct extensions of all its presets as
 * choices. Apply, handed to MakeDialog, writes the fields back into that same preset object.
 * Presets must be set before ShowModal, which reads from it.
 */
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.VideoFileToIPOD;

namespace AlnoZa.PresetEditor
{
    /// <summary>
    /// Edits a video preset: its name, description, category, output extension and picture size
    /// (0 x 0 for sound only). OK puts the changes into the preset, and a new preset into Presets.
    /// </summary>
    public class PresetEditorForm : LocalizableForm, IPresetEditor
    {
        private readonly TextBox textBoxName = new TextBox();
        private readonly TextBox textBoxDescription = new TextBox();
        private readonly ComboBox comboBoxCategory = new ComboBox();
        private readonly ComboBox comboBoxExtension = new ComboBox();
        private readonly NumericUpDown numericWidth = new NumericUpDown();
        private readonly NumericUpDown numericHeight = new NumericUpDown();
        /// <summary>
        /// The preset being edited; Apply changes this object in place.
        /// </summary>
        private Preset preset;

        public PresetEditorForm()
        {
            MakeDialog(this, "Preset", 340, 230, Apply);
            AddRow("Name:", textBoxName, 10);
            AddRow("Description:", textBoxDescription, 40);
            AddRow("Category:", comboBoxCategory, 70);
            comboBoxCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            AddRow("Extension:", comboBoxExtension, 100);
            AddRow("Width:", numericWidth, 130);
            AddRow("Height:", numericHeight, 160);
            // Both sizes run from 0, the NumericUpDown minimum, to 7680.
            numericWidth.Maximum = numericHeight.Maximum = 7680;
        }

        /// <summary>
        /// Fixed names, the same for every instance.
        /// </summary>
        public string CapabilityKey
        {
            get { return "Capability"; }
        }

        public string ExtenderKey
        {
            get { return "Extender"; }
        }

        public PresetCollection Presets { get; set; }

        public bool ShowModal(IWin32Window owner, PropsProvider props, Preset preset, out Preset editedPreset)
        {
            this.preset = preset;
            textBoxName.Text = preset.Name;
            textBoxDescription.Text = preset.Description;
            comboBoxCategory.Items.Clear();
            comboBoxExtension.Items.Clear();
            foreach (string category in Presets.Categories)
                comboBoxCategory.Items.Add(category);
            // Each extension is listed once, so three ".mp4" presets give one entry; the box stays
            // editable, so a new extension can be typed.
            foreach (Preset other in Presets.Presets)
                if (!comboBoxExtension.Items.Contains(other.Extension))
                    comboBoxExtension.Items.Add(other.Extension);
            // The category list takes no typed text, so a preset with no category gets the default
            // one.
            comboBoxCategory.SelectedItem = preset.Category ?? Presets.DefaultCategory;
            comboBoxExtension.Text = preset.Extension;
            numericWidth.Value = preset.VideoWidth;
            numericHeight.Value = preset.VideoHeight;
            // On OK, editedPreset is the same object as preset, already changed by Apply;
            // otherwise it is null and false is returned.
            editedPreset = ShowDialog(owner) == DialogResult.OK ? preset : null;
            return editedPreset != null;
        }

        public void SetIcon(Icon icon)
        {
            Icon = icon;
        }

        private void Apply()
        {
            preset.Name = textBoxName.Text;
            preset.Description = textBoxDescription.Text;
            preset.Category = (string)comboBoxCategory.SelectedItem;
            preset.Extension = comboBoxExtension.Text;
            preset.VideoWidth = (int)numericWidth.Value;
            preset.VideoHeight = (int)numericHeight.Value;
            // A new preset joins the collection once; an edited one that is already in it is not
            // added again.
            if (!Presets.Presets.Contains(preset))
                Presets.Presets.Add(preset);
        }
    }
}
