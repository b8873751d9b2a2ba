/*
 * Shows and edits a main window's options on a PropsProvider it is given. ShowModal loads each
 * control from the settings and opens the dialog. The OK button runs Apply, which writes the
 * changes back into the same provider and raises CultureChanged or AppThemeChanged only for a
 * value that differs from the stored one. Cancel leaves the settings untouched, and saving them to
 * the registry is left to whoever owns the provider.
 */
using System;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// The options of a main window: language, theme, shut down when done and the iTunes playlist.
    /// ShowModal shows the settings it is given; OK puts the changes back into them and announces
    /// a new language or theme.
    /// </summary>
    public class OptionsForm : LocalizableForm
    {
        /// <summary>
        /// Name of the setting whose string value must equal "True" for the playlist box to be
        /// usable.
        /// </summary>
        public static string ITunesInstalled_PN = "ITunesInstalled";
        private readonly ComboBox comboBoxLanguage = new ComboBox();
        private readonly ComboBox comboBoxTheme = new ComboBox();
        private readonly CheckBox checkBoxShutDown = new CheckBox();
        private readonly CheckBox checkBoxPlaylist = new CheckBox();
        private PropsProvider props;

        public event FormOptions.CurrentCultureChangedHandler CultureChanged;
        public event EventHandler AppThemeChanged;
        public event EventHandler CheckUpdatesClicked;

        public OptionsForm(Form owner)
        {
            Owner = owner;
            // Apply runs on OK before the dialog closes with OK; OK and Cancel sit at the bottom
            // right, on the same row as the updates button.
            MakeDialog(this, "Options", 340, 200, Apply);
            AddRow("Language:", comboBoxLanguage, 10);
            comboBoxLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxLanguage.Items.AddRange(FormOptions.Cultures);
            AddRow("Theme:", comboBoxTheme, 40);
            comboBoxTheme.DropDownStyle = ComboBoxStyle.DropDownList;
            checkBoxShutDown.Text = "Shut down the computer when done";
            checkBoxShutDown.SetBounds(10, 72, 315, 24);
            checkBoxPlaylist.Text = "Make an iTunes playlist of the converted files";
            checkBoxPlaylist.SetBounds(10, 100, 315, 24);
            Button buttonUpdates = new Button();
            buttonUpdates.Text = "Check for updates";
            buttonUpdates.SetBounds(10, 165, 130, 28);
            // Only raises the event; the dialog stays open.
            buttonUpdates.Click += delegate { if (CheckUpdatesClicked != null) CheckUpdatesClicked(this, EventArgs.Empty); };
            Controls.AddRange(new Control[] { checkBoxShutDown, checkBoxPlaylist, buttonUpdates });
        }

        public DialogResult ShowModal(PropsProvider props)
        {
            this.props = props;
            // A stored culture that is not in the list leaves no selection, so the first culture
            // is chosen instead.
            comboBoxLanguage.SelectedItem = props.Get(Defs.PN.CurrentCulture.ToString(), "");
            if (comboBoxLanguage.SelectedIndex == -1)
                comboBoxLanguage.SelectedIndex = 0;
            // Cleared on every show so the themes are not listed twice; for example, "Dark,,Light"
            // gives two entries.
            comboBoxTheme.Items.Clear();
            foreach (string name in props.Get(Defs.PN.AvailableThemes.ToString(), "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                comboBoxTheme.Items.Add(name);
            // A stored theme that is not listed leaves no selection, and Apply then keeps the
            // stored theme.
            comboBoxTheme.SelectedItem = props.Get(Defs.PN.CurrentTheme.ToString(), "");
            comboBoxTheme.Enabled = comboBoxTheme.Items.Count != 0;
            // Stored as 1 for on; a missing setting counts as off.
            checkBoxShutDown.Checked = props.Get(Defs.PN.ShutDown, 0) == 1;
            // The playlist can be chosen only where iTunes is installed.
            checkBoxPlaylist.Enabled = props.Get(ITunesInstalled_PN, "") == bool.TrueString;
            // Shown unchecked whenever the box is disabled.
            checkBoxPlaylist.Checked = checkBoxPlaylist.Enabled && props.Get(Defs.PN.CreateITunesPlaylist, 0) == 1;
            return ShowDialog(Owner);
        }

        private void Apply()
        {
            props.Set(Defs.PN.ShutDown, checkBoxShutDown.Checked ? 1 : 0);
            // A disabled box leaves the stored playlist setting as it was.
            if (checkBoxPlaylist.Enabled)
                props.Set(Defs.PN.CreateITunesPlaylist, checkBoxPlaylist.Checked ? 1 : 0);
            string culture = (string)comboBoxLanguage.SelectedItem;
            // Compared with the stored string; when none is stored, any choice counts as a change
            // and raises the event.
            if (culture != props.Get(Defs.PN.CurrentCulture.ToString(), ""))
            {
                props.Set(Defs.PN.CurrentCulture, culture);
                if (CultureChanged != null)
                    CultureChanged(culture);
            }
            string theme = (string)comboBoxTheme.SelectedItem;
            // Null when no theme is selected, which changes nothing.
            if (theme != null && theme != props.Get(Defs.PN.CurrentTheme.ToString(), ""))
            {
                props.Set(Defs.PN.CurrentTheme, theme);
                if (AppThemeChanged != null)
                    AppThemeChanged(this, EventArgs.Empty);
            }
        }
    }
}
