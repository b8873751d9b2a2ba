/*
 * The options dialog loads its values each time it becomes visible and writes them through
 * Regedit, under the key given to the constructor, when Apply runs. It changes no culture itself;
 * it raises CultureChanged with the chosen name and leaves the switch to the subscriber. ShutDown
 * and SaveTempFiles read the stored values, not the check boxes, so callers see what was last
 * applied.
 */
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Utils;

namespace AlnoZa.DialogForms
{
    /// <summary>
    /// The options dialog: language, shut down when done, keep the source files. OK keeps them in
    /// the program's settings and announces a new language.
    /// </summary>
    public partial class FormOptions : LocalizableForm
    {
        public delegate void CurrentCultureChangedHandler(string culture);

        public event CurrentCultureChangedHandler CultureChanged;

        /// <summary>
        /// Culture names listed in the language box; the first is the fallback when the current UI
        /// culture is not among them.
        /// </summary>
        internal static readonly string[] Cultures = { "en-US", "de-DE", "es-ES", "fr-FR", "it-IT", "ru-RU" };
        private readonly Regedit registry;
        private readonly ComboBox comboBoxLanguage = new ComboBox();
        private readonly CheckBox checkBoxShutDown = new CheckBox();
        private readonly CheckBox checkBoxSaveTempFiles = new CheckBox();

        public FormOptions(Programs.ProgramID programId, string registryKey, Form owner)
        {
            registry = new Regedit(registryKey);
            Owner = owner;
            MakeDialog(this, "Options", 340, 145, Apply);
            AddRow("Language:", comboBoxLanguage, 10);
            comboBoxLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxLanguage.Items.AddRange(Cultures);
            checkBoxShutDown.Text = "Shut down the computer when done";
            checkBoxShutDown.SetBounds(10, 45, 315, 24);
            checkBoxSaveTempFiles.Text = "Keep the source files after converting";
            checkBoxSaveTempFiles.SetBounds(10, 75, 315, 24);
            Controls.AddRange(new Control[] { checkBoxShutDown, checkBoxSaveTempFiles });
            // Settings are reloaded on every show, so edits left in a cancelled dialog are not
            // kept.
            VisibleChanged += delegate { if (Visible) ShowSettings(); };
        }

        public bool ShutDown
        {
            // False is passed as the value to use when nothing is stored; SaveTempFiles passes
            // true instead.
            get { return registry.GetValue("ShutDown", false); }
        }

        public bool SaveTempFiles
        {
            get { return registry.GetValue("SaveTempFiles", true); }
        }

        private void ShowSettings()
        {
            // Selecting a name that is not in the list leaves SelectedIndex at -1; a current
            // culture of "pt-BR" thus ends with "en-US" selected.
            comboBoxLanguage.SelectedItem = Thread.CurrentThread.CurrentUICulture.Name;
            if (comboBoxLanguage.SelectedIndex == -1)
                comboBoxLanguage.SelectedIndex = 0;
            checkBoxShutDown.Checked = ShutDown;
            checkBoxSaveTempFiles.Checked = SaveTempFiles;
        }

        private void Apply()
        {
            registry.SetValue("ShutDown", checkBoxShutDown.Checked);
            registry.SetValue("SaveTempFiles", checkBoxSaveTempFiles.Checked);
            string culture = (string)comboBoxLanguage.SelectedItem;
            // The event is raised only when the chosen culture differs from the current UI culture
            // and something is listening.
            if (culture != Thread.CurrentThread.CurrentUICulture.Name && CultureChanged != null)
                CultureChanged(culture);
        }
    }
}
