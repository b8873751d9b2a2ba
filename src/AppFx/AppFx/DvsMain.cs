using AlnoZa.SimpleLogger;
using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Base of the programs' main windows: the log, the settings and the localization manager.
    /// </summary>
    public partial class DvsMain : LocalizableForm
    {
        protected Log log;
        protected Regedit registry;
        protected LocalizationManager locMgr;

        /// <summary>
        /// Sets up the log, settings and localization for the program kept under registryKey,
        /// and registers this window for re-localization.
        /// </summary>
        protected void Init(string registryKey)
        {
            log = Log;
            registry = new Regedit(registryKey);
            locMgr = new LocalizationManager(registryKey);
            locMgr.Add(this);
            locMgr.ApplyCultureForAll(locMgr.ReadCurrentCulture());
        }
    }
}
