/*
 * The progress window is created once and reused. SetCaptionBase with clear starts a run,
 * AddProcessString adds a colored line for each file with an icon cached by key, SetProgress moves
 * the bar, and DisplayMode switches between Stop and Close. When the user closes it, by the
 * caption button or by Close, it is only hidden, and while the run is not completed the stop
 * callback is also called. captionBase is shared with the other part of the class, which puts the
 * total percent in front of it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;

namespace AlnoZa.DialogForms
{
    public enum ProgressDisplayMode
    {
        ProgressDetailed,
        ProgressSimple,
        Completed
    }

    /// <summary>
    /// Kinds that GetColor turns into a line color.
    /// </summary>
    public enum ProgressColorKind
    {
        Success,
        Error,
        Current
    }

    /// <summary>
    /// The progress window of a conversion: a line a file, the progress of the current file,
    /// Stop while running and Close when done.
    /// </summary>
    public partial class FormProgress : LocalizableForm
    {
        public delegate void StopProgressHandler();

        /// <summary>
        /// Called by the Stop button and by closing during a run; when it is null, both do nothing.
        /// </summary>
        private readonly StopProgressHandler onStop;
        private readonly Form owner;
        private readonly ListView listViewProcess = new ListView();
        private readonly ImageList images = new ImageList();
        private readonly ProgressBar progressBar = new ProgressBar();
        private readonly Button buttonStop = new Button();
        public Button buttonClose = new Button();
        /// <summary>
        /// The caption without a percent; SetProgress and SetTotalProgress put "N% - " before it
        /// each time, so repeated calls don't pile up.
        /// </summary>
        private string captionBase = "";
        private ProgressDisplayMode displayMode;

        public FormProgress(StopProgressHandler onStop, Form owner)
        {
            this.onStop = onStop;
            this.owner = owner;
            ClientSize = new Size(480, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            listViewProcess.SetBounds(10, 10, 460, 200);
            listViewProcess.View = View.Details;
            listViewProcess.HeaderStyle = ColumnHeaderStyle.None;
            listViewProcess.Columns.Add("", 435);
            listViewProcess.SmallImageList = images;
            progressBar.SetBounds(10, 220, 460, 20);
            buttonStop.SetBounds(290, 260, 85, 28);
            buttonStop.Text = "Stop";
            buttonStop.Click += delegate { OnStopClick(); };
            buttonClose.SetBounds(385, 260, 85, 28);
            buttonClose.Text = "Close";
            buttonClose.Click += delegate { Hide(); };
            Controls.AddRange(new Control[] { listViewProcess, progressBar, buttonStop, buttonClose });
            FormClosing += OnFormClosing;
        }

        public bool ShowProgressInCaption { get; set; }

        public string OutputFolder { get; private set; }

        public ProgressDisplayMode DisplayMode
        {
            get { return displayMode; }
            // Any mode but Completed enables Stop and disables Close, so only a finished run can
            // be dismissed with the button; Completed also fills the bar.
            set
            {
                displayMode = value;
                buttonStop.Enabled = value != ProgressDisplayMode.Completed;
                buttonClose.Enabled = value == ProgressDisplayMode.Completed;
                if (value == ProgressDisplayMode.Completed)
                    SetProgress(100);
            }
        }

        public void SetPosition(bool manual, FormStartPosition position, int x, int y)
        {
            // With manual set, the window opens at (x, y); otherwise position is used and x and y
            // are ignored.
            StartPosition = manual ? FormStartPosition.Manual : position;
            if (manual)
                Location = new Point(x, y);
        }

        public void SetCaptionBase(string caption, bool clear)
        {
            captionBase = caption;
            Text = caption;
            if (clear)
            {
                listViewProcess.Items.Clear();
                SetProgress(0);
                DisplayMode = ProgressDisplayMode.ProgressDetailed;
            }
        }

        /// <summary>
        /// Shows the current file's progress in percent, and in the caption when asked to.
        /// </summary>
        public void SetProgress(int percent)
        {
            // The bar takes only 0 to 100, so 150 shows as 100 and -5 shows as 0.
            progressBar.Value = Math.Max(0, Math.Min(100, percent));
            if (ShowProgressInCaption)
                Text = percent + "% - " + captionBase;
        }

        public Color GetColor(ProgressColorKind kind)
        {
            switch (kind)
            {
                case ProgressColorKind.Success:
                    return Color.Green;
                case ProgressColorKind.Error:
                    return Color.Red;
                default:
                    return SystemColors.WindowText;
            }
        }

        public void AddProcessString(string text, Image image, string imageKey, Color color)
        {
            // The image list keeps one image per key: the first image added under a key is used
            // for every later line with that key. A line with no image gets no key.
            if (image != null && !images.Images.ContainsKey(imageKey))
                images.Images.Add(imageKey, image);
            ListViewItem item = listViewProcess.Items.Add(text, image == null ? null : imageKey);
            item.ForeColor = color;
            // Scrolls so the newest line is visible.
            item.EnsureVisible();
        }

        public void RemoveLastProcessString()
        {
            if (listViewProcess.Items.Count != 0)
                listViewProcess.Items.RemoveAt(listViewProcess.Items.Count - 1);
        }

        public void ShowProgressForm(string outputFolder)
        {
            OutputFolder = outputFolder;
            // Shown modeless over the owner given to the constructor; a window that is already
            // visible is just kept, with the new output folder.
            if (!Visible)
                Show(owner);
        }

        private void OnStopClick()
        {
            if (onStop != null)
                onStop();
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // The window is kept for the next run: closing it stops a running conversion and hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Other close reasons, such as the program ending, are let through and close the
                // window.
                if (displayMode != ProgressDisplayMode.Completed)
                    OnStopClick();
                e.Cancel = true;
                Hide();
            }
        }
    }
}
