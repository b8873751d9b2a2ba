using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.Controls
{
    /// <summary>
    /// Moves a window's controls for a theme, the screen's DPI or a language, always starting from
    /// the sizes and places that Init recorded, so that repeated calls don't add up.
    /// </summary>
    public abstract class LayoutAdjusterBase
    {
        protected Dictionary<string, int> initialDimensions = new Dictionary<string, int>();
        protected Dictionary<string, Point> initialLocations = new Dictionary<string, Point>();

        public bool Initialized { get; private set; }

        public virtual void Init(Form form)
        {
            Initialized = true;
        }

        public void SetTheme(bool lightThemeToBeApplied)
        {
            AdjustOnThemeChange(lightThemeToBeApplied);
        }

        protected abstract void AdjustOnThemeChange(bool lightThemeToBeApplied);

        public abstract void AdjustOnDpiChange();

        public abstract void Adjust(bool lightThemeToBeApplied, bool visualStylesEnabled);
    }

    public static class GraphicsUtils
    {
        /// <summary>
        /// The part of bitmap inside the rectangle (cut to the bitmap's edges); null without a
        /// bitmap.
        /// </summary>
        public static Bitmap GetBitmapClip(Bitmap bitmap, int x, int y, int width, int height)
        {
            if (bitmap == null)
                return null;
            Rectangle clip = Rectangle.Intersect(new Rectangle(x, y, width, height), new Rectangle(Point.Empty, bitmap.Size));
            return bitmap.Clone(clip, bitmap.PixelFormat);
        }
    }
}
