using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.Controls
{
    /// <summary>
    /// A list view that can show a picture behind its rows (the part of the window's background
    /// that it covers).
    /// </summary>
    public class SkinListView : ListView
    {
        private Image background;
        private bool drawBackgroundImage;

        public bool DrawBackgroundImage
        {
            get { return drawBackgroundImage; }
            set
            {
                drawBackgroundImage = value;
                BackgroundImage = value ? background : null;
            }
        }

        public void SetBackground(Image image)
        {
            background = image;
            DrawBackgroundImage = drawBackgroundImage;
        }

        /// <summary>
        /// Redraws the list; with redrawBackground the background picture is put in again first.
        /// </summary>
        public void Refresh(bool redrawBackground)
        {
            if (redrawBackground)
                DrawBackgroundImage = drawBackgroundImage;
            Refresh();
        }
    }
}
