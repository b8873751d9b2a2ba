/*
 * Gives the program's status and button images, each a blank 16×16 bitmap.
 */
using System.Drawing;

namespace FreeAudioConverter.Properties
{
    /// <summary>
    /// The program's images: blank placeholders.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Success
        {
            // A new Bitmap is made on every read, so each caller gets its own object to own and
            // dispose.
            get { return new Bitmap(16, 16); }
        }

        internal static Bitmap Error
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Bitmap deleteBtn
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Bitmap restoreBtn
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
