using System;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// The options of a main window: language, theme and shut down when done. ShowModal shows the
    /// settings it is given; OK puts the changes back into them and announces a new language or
    /// theme.
    /// </summary>
    public class OptionsForm : LocalizableForm
    {
        public static string ITunesInstalled_PN = "ITunesInstalled";
        private static readonly string[] Cultures = { "en-US", "de-DE", "es-ES", "fr-FR", "it-IT", "ru-RU" };
        private readonly ComboBox comboBoxLanguage = new ComboBox();
        private readonly ComboBox comboBoxTheme = new ComboBox();
        private readonly CheckBox checkBoxShutDown = new CheckBox();

        public event FormOptions.CurrentCultureChangedHandler CultureChanged;
        public event EventHandler AppThemeChanged;
        public event EventHandler CheckUpdatesClicked;

        public OptionsForm(Form owner)
        {
            Owner = owner;
            Text = "Options";
            ClientSize = new Size(340, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AddRow("Language:", comboBoxLanguage, 10);
            comboBoxLanguage.Items.AddRange(Cultures);
            AddRow("Theme:", comboBoxTheme, 40);
            checkBoxShutDown.Text = "Shut down the computer when done";
            checkBoxShutDown.SetBounds(10, 72, 315, 24);
            Button buttonUpdates = new Button();
            buttonUpdates.Text = "Check for updates";
            buttonUpdates.SetBounds(10, 130, 130, 28);
            buttonUpdates.Click += delegate { if (CheckUpdatesClicked != null) CheckUpdatesClicked(this, EventArgs.Empty); };
            Button buttonOk = new Button();
            buttonOk.Text = "OK";
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.SetBounds(150, 130, 85, 28);
            Button buttonCancel = new Button();
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(243, 130, 85, 28);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { checkBoxShutDown, buttonUpdates, buttonOk, buttonCancel });
        }

        private void AddRow(string caption, ComboBox comboBox, int top)
        {
            Label label = new Label();
            label.Text = caption;
            label.SetBounds(10, top + 4, 90, 20);
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.SetBounds(100, top, 225, 24);
            Controls.Add(label);
            Controls.Add(comboBox);
        }

        public DialogResult ShowModal(PropsProvider props)
        {
            string culture = props.Get(Defs.PN.CurrentCulture.ToString(), "");
            string theme = props.Get(Defs.PN.CurrentTheme.ToString(), "");
            comboBoxLanguage.SelectedItem = culture;
            if (comboBoxLanguage.SelectedIndex == -1)
                comboBoxLanguage.SelectedIndex = 0;
            comboBoxTheme.Items.Clear();
            foreach (string name in props.Get(Defs.PN.AvailableThemes.ToString(), "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                comboBoxTheme.Items.Add(name);
            comboBoxTheme.SelectedItem = theme;
            comboBoxTheme.Enabled = comboBoxTheme.Items.Count != 0;
            checkBoxShutDown.Checked = props.Get(Defs.PN.ShutDown, 0) == 1;
            DialogResult result = ShowDialog(Owner);
            if (result != DialogResult.OK)
                return result;
            props.Set(Defs.PN.ShutDown, checkBoxShutDown.Checked ? 1 : 0);
            string newCulture = (string)comboBoxLanguage.SelectedItem;
            props.Set(Defs.PN.CurrentCulture, newCulture);
            if (newCulture != culture && CultureChanged != null)
                CultureChanged(newCulture);
            if (comboBoxTheme.SelectedItem != null && (string)comboBoxTheme.SelectedItem != theme)
            {
                props.Set(Defs.PN.CurrentTheme, comboBoxTheme.SelectedItem);
                if (AppThemeChanged != null)
                    AppThemeChanged(this, EventArgs.Empty);
            }
            return result;
        }
    }
}
