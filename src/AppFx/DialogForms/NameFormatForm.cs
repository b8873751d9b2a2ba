/*
 * Settings dialog for output names that keeps its values through Regedit: Read fills the fields
 * from the stored values each time the window becomes visible, and Save, handed to MakeDialog,
 * writes them back. The separator is stored as its index in the list, and MakeName in the other
 * part of the class maps that index to the separator text in a list of the same order.
 */
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Utils;

namespace AlnoZa.DialogForms
{
    /// <summary>
    /// Sets how output files are named: prefix, suffix, the separator between the parts, a
    /// running number and spaces replaced by the separator. OK keeps them in the settings.
    /// </summary>
    public partial class NameFormatForm : LocalizableForm
    {
        /// <summary>
        /// Shown names of the separators; each index must match the separator text at the same
        /// index, since only the index is stored.
        /// </summary>
        private static readonly string[] SeparatorNames = { "Space", "_", "-", ".", ",", "None" };
        private readonly Regedit registry;
        private readonly TextBox textBoxPrefix = new TextBox();
        private readonly TextBox textBoxSuffix = new TextBox();
        private readonly ComboBox comboBoxSeparator = new ComboBox();
        private readonly CheckBox checkBoxAddNumbers = new CheckBox();
        private readonly CheckBox checkBoxReplaceSpaces = new CheckBox();

        public NameFormatForm(string registryKey, bool showExtension)
        {
            registry = new Regedit(registryKey);
            MakeDialog(this, "Output file names", 340, 190, Save);
            AddRow("Prefix:", textBoxPrefix, 10);
            AddRow("Suffix:", textBoxSuffix, 40);
            AddRow("Separator:", comboBoxSeparator, 70);
            comboBoxSeparator.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSeparator.Items.AddRange(SeparatorNames);
            checkBoxAddNumbers.Text = "Add numbers";
            checkBoxAddNumbers.SetBounds(10, 100, 315, 24);
            checkBoxReplaceSpaces.Text = "Replace spaces with the separator";
            checkBoxReplaceSpaces.SetBounds(10, 125, 315, 24);
            Controls.AddRange(new Control[] { checkBoxAddNumbers, checkBoxReplaceSpaces });
            // Reading on every show discards edits left in a dialog that was not confirmed.
            VisibleChanged += delegate { if (Visible) Read(); };
        }

        private void Read()
        {
            textBoxPrefix.Text = registry.GetValue("NamePrefix", "");
            textBoxSuffix.Text = registry.GetValue("NameSuffix", "");
            int index = registry.GetValue("SeparatorIndex", 1);
            // A stored index outside the list, such as 9, selects "_" at index 1, the same as when
            // nothing is stored.
            comboBoxSeparator.SelectedIndex = index >= 0 && index < SeparatorNames.Length ? index : 1;
            checkBoxAddNumbers.Checked = registry.GetValue("AddNumbers", false);
            checkBoxReplaceSpaces.Checked = registry.GetValue("ReplaceSpaces", false);
        }

        private void Save()
        {
            registry.SetValue("NamePrefix", textBoxPrefix.Text);
            registry.SetValue("NameSuffix", textBoxSuffix.Text);
            // The position in SeparatorNames is what is stored, not the name shown.
            registry.SetValue("SeparatorIndex", comboBoxSeparator.SelectedIndex);
            registry.SetValue("AddNumbers", checkBoxAddNumbers.Checked);
            registry.SetValue("ReplaceSpaces", checkBoxReplaceSpaces.Checked);
        }
    }
}
