namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// The names of the program's settings (PN) and of the steps it tells its extender about (ACT).
    /// </summary>
    public static class Defs
    {
        public enum PN
        {
            LastCategoryIndex,
            LastPresetIndex,
            IsRelocatingControlsEnabled,
            RelocatedControls,
            Completed,
            ShutDown,
            CreateITunesPlaylist,
            OutputFolder,
            AvailableThemes,
            CurrentTheme,
            CurrentCulture,
            VersionStr
        }

        public enum ACT
        {
            SaveState,
            ModifyOptionsForm,
            OnItemComplete,
            OnAllItemsComplete,
            PostConvert,
            OnCultureChanged,
            AddItem,
            OnMainAction,
            OnCreateConversionItems,
            ItemsChanged,
            CheckButtonsState,
            BeforeConfigurationChanged,
            ConfigurationChanged
        }
    }
}
