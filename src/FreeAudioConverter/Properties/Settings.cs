/*
 * Gives one shared, synchronized settings object for the application, reached through Default.
 */
using System.Configuration;

namespace FreeAudioConverter.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }
    }
}
