using System.Drawing;

namespace FreeVideoToApp.Properties
{
    /// <summary>
    /// The program's pictures: the window icon (a blank placeholder).
    /// </summary>
    internal static class Resources
    {
        public static Icon FormIcon
        {
            get { return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("FreeVideoToApp.Properties.FormIcon.ico")); }
        }
    }
}
