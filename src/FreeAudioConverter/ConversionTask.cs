/*
 * Holds the settings of one conversion run as read-only properties, all set once by the
 * constructor from the choices made in the main window.
 */
using System.Collections.Generic;
using AlnoZa.Utils;
using AlnoZa.VideoFileToIPOD;

namespace FreeAudioConverter
{
    /// <summary>
    /// What one run converts: the files, the output folder, format and preset, and how the
    /// output files are named.
    /// </summary>
    public class ConversionTask
    {
        /// <summary>
        /// Each argument that is kept is stored as given, with no checks, so empty strings or a
        /// null folder reach the run unchanged.
        /// </summary>
        public ConversionTask(List<ConvertInfo> files, List<ResultInfo> results, string outputFolder, ComboBoxItem<Preset> preset, object selectedTag, string outputExtension, string namePrefix, string nameSuffix, string separator, bool addNumbers, bool replaceSpaces, string uiCultureName)
        {
            // The list is copied, so adding or removing files in the caller's list afterwards
            // doesn't change this run's files; the ConvertInfo objects themselves are shared.
            Files = new List<ConvertInfo>(files);
            OutputFolder = outputFolder;
            // Only the Value of the combo-box item is kept, not the item itself.
            Preset = preset.Value;
            OutputExtension = outputExtension;
            NamePrefix = namePrefix;
            NameSuffix = nameSuffix;
            Separator = separator;
            AddNumbers = addNumbers;
            ReplaceSpaces = replaceSpaces;
            UICultureName = uiCultureName;
        }

        /// <summary>
        /// The private setters stop outside code from replacing a setting, but the Files list can
        /// still be changed through its reference.
        /// </summary>
        public List<ConvertInfo> Files { get; private set; }
        public string OutputFolder { get; private set; }
        public Preset Preset { get; private set; }
        public string OutputExtension { get; private set; }
        public string NamePrefix { get; private set; }
        public string NameSuffix { get; private set; }
        public string Separator { get; private set; }
        public bool AddNumbers { get; private set; }
        public bool ReplaceSpaces { get; private set; }
        public string UICultureName { get; private set; }
    }
}
