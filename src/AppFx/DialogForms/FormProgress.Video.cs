using System.Drawing;
using System.Windows.Forms;
using AlnoZa.Resources;

namespace AlnoZa.DialogForms
{
    /// <summary>
    /// A line of the progress window: a file name in a color, or one of the standard lines.
    /// </summary>
    public class ProcessingString
    {
        public enum StringKind
        {
            InProgress,
            Success
        }

        public ProcessingString(string text, Color color)
        {
            Text = text;
            Color = color;
        }

        public ProcessingString(StringKind kind)
        {
            Text = kind == StringKind.Success ? CommonData.ConversionCompleteSuccessful : CommonData.Processing;
            Color = kind == StringKind.Success ? Color.Green : SystemColors.WindowText;
        }

        public string Text { get; private set; }
        public Color Color { get; private set; }
    }

    public partial class FormProgress
    {
        public enum CommonIcons
        {
            Info,
            Error
        }

        /// <summary>
        /// Shows the progress of all files in percent in the caption.
        /// </summary>
        public void SetTotalProgress(int percent)
        {
            Text = percent + "% - " + captionBase;
        }

        public void HideAndClear()
        {
            Hide();
            listViewProcess.Items.Clear();
            SetProgress(0);
        }

        public void AddProcessString(ProcessingString line)
        {
            AddProcessString(line.Text, null, null, line.Color);
        }

        public void AddProcessString(string text, CommonIcons icon, Color color)
        {
            Icon image = icon == CommonIcons.Error ? SystemIcons.Error : SystemIcons.Information;
            AddProcessString(text, image.ToBitmap(), icon.ToString(), color);
        }

        /// <summary>
        /// Shows the window modally: the caller goes on once the run is over and the window is
        /// hidden, so what it handed to the run stays in place until then.
        /// </summary>
        public void ShowProgressForm(IWin32Window owner)
        {
            if (!Visible)
            {
                ShowDialog(owner);
                // Mono leaves the other windows disabled when a modal window ends by being hidden.
                ((Control)owner).Enabled = true;
            }
        }
    }
}
