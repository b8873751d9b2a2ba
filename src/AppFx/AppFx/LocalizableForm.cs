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
    }
}
