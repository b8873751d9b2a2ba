using System.IO;

namespace AlnoZa.DialogForms
{
    public partial class NameFormatForm
    {
        private static readonly string[] Separators = { " ", "_", "-", ".", ",", "" };

        /// <summary>
        /// The settings are kept in the sub-key sectionName of registryKey.
        /// </summary>
        public NameFormatForm(string sectionName, string registryKey, bool showExtension)
            : this(registryKey + "\\" + sectionName, showExtension)
        {
            // The video's names have no running number.
            checkBoxAddNumbers.Visible = false;
            checkBoxReplaceSpaces.Top = checkBoxAddNumbers.Top;
        }

        /// <summary>
        /// The extension (with its dot) that MakeName gives the names.
        /// </summary>
        public string Extension { get; set; }

        /// <summary>
        /// The output name of fileName: prefix, name and suffix joined by the separator, spaces
        /// replaced by it when asked; with changeExtension it ends in Extension.
        /// </summary>
        public string MakeName(string fileName, bool changeExtension)
        {
            int index = registry.GetValue("SeparatorIndex", 1);
            string separator = index >= 0 && index < Separators.Length ? Separators[index] : "_";
            string name = Path.GetFileNameWithoutExtension(fileName);
            string prefix = registry.GetValue("NamePrefix", "");
            string suffix = registry.GetValue("NameSuffix", "");
            if (prefix.Length != 0)
                name = prefix + separator + name;
            if (suffix.Length != 0)
                name = name + separator + suffix;
            if (registry.GetValue("ReplaceSpaces", false))
                name = name.Replace(" ", separator);
            return name + (changeExtension ? Extension : Path.GetExtension(fileName));
        }
    }
}
