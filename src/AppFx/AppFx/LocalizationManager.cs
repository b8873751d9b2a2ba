using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Keeps the program's windows and applies the chosen UI culture to all of them. The culture
    /// is kept in the registry value "CurrentCulture".
    /// </summary>
    public partial class LocalizationManager
    {
        private const string CultureValue = "CurrentCulture";
        private readonly List<ILocalizable> items = new List<ILocalizable>();
        private readonly Regedit registry;

        public LocalizationManager(string registryKey)
        {
            registry = new Regedit(registryKey);
        }

        public string CurrentCulture
        {
            get { return Thread.CurrentThread.CurrentUICulture.Name; }
        }

        public void Add(ILocalizable item)
        {
            if (item != null && !items.Contains(item))
                items.Add(item);
        }

        /// <summary>
        /// Sets the UI culture (null keeps the current one) and lets every window apply it.
        /// </summary>
        public void ApplyCultureForAll(string culture)
        {
            if (!string.IsNullOrEmpty(culture))
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            foreach (ILocalizable item in items.ToArray())
                item.SetCulture(CurrentCulture);
        }

        public string ReadCurrentCulture()
        {
            return registry.GetValue(CultureValue, CurrentCulture);
        }

        public void WriteCurrentCulture()
        {
            registry.SetValue(CultureValue, CurrentCulture);
        }
    }
}
