using AlnoZa.AudioTagsEditor;

namespace FreeAudioConverter
{
    /// <summary>
    /// A file of the list: its path, whether its row is selected, and the tags it is converted
    /// with.
    /// </summary>
    public class ConvertInfo : AudioFile
    {
        public ConvertInfo(string fileName, string displayName, AudioTags tags, string sourceFile, bool isSelected)
        {
            this.fileName = fileName;
            this.tags = tags;
            this.isSelected = isSelected;
        }
    }

    /// <summary>
    /// The outcome of one file of a run.
    /// </summary>
    public class ResultInfo
    {
    }
}
