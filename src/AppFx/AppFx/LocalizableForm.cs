using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// A window that the localization manager can re-localize and re-theme.
    /// </summary>
    public interface ILocalizable
    {
        void SetCulture(string culture);

        void OnSystemThemeChanged(bool visualStylesEnabled);
    }

    public class LocalizableForm : Form, ILocalizable
    {
        public virtual void SetCulture(string culture)
        {
        }

        public virtual void OnSystemThemeChanged(bool visualStylesEnabled)
        {
        }

        /// <summary>
        /// Makes form a fixed dialog with the caption and client size, and OK and Cancel at the
        /// bottom right; OK runs onOk and closes the dialog with OK.
        /// </summary>
        public static void MakeDialog(Form form, string caption, int width, int height, Action onOk)
        {
            form.Text = caption;
            form.ClientSize = new Size(width, height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = form.MinimizeBox = form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
            Button buttonOk = new Button();
            buttonOk.Text = "OK";
            buttonOk.SetBounds(width - 188, height - 35, 85, 28);
            buttonOk.Click += delegate { onOk(); form.DialogResult = DialogResult.OK; };
            Button buttonCancel = new Button();
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(width - 95, height - 35, 85, 28);
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;
            form.Controls.AddRange(new Control[] { buttonOk, buttonCancel });
        }

        /// <summary>
        /// Adds a row of the dialog: the caption on the left, the control beside it.
        /// </summary>
        protected void AddRow(string caption, Control control, int top)
        {
            Label label = new Label();
            label.Text = caption;
            label.SetBounds(10, top + 4, 90, 20);
            control.SetBounds(100, top, 225, 24);
            Controls.Add(label);
            Controls.Add(control);
        }
    }
}
