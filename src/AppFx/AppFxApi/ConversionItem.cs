using System.Collections.Generic;
using AlnoZa.Utils;

namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// What a file of the list is converted with: its tracks, length and tags.
    /// </summary>
    public class ConversionInfo : TagsInfo
    {
        public ConversionInfo()
        {
            // The first audio track is chosen until another one is.
            SelectedAudioTrackIds = new List<int> { 0 };
        }

        public int SelectedVideoTrackId { get; set; }
        public double Duration { get; set; }
        public double OriginalFrameRate { get; set; }
        public List<int> SelectedAudioTrackIds { get; private set; }
    }

    /// <summary>
    /// One file of the list: its path, the name shown, the output path and how it is converted.
    /// </summary>
    public class ConversionItem
    {
        public ConversionItem(string fileName, string name, ConversionInfo info, TrackSet trackSet)
        {
            FileName = fileName;
            Name = name;
            Info = info;
            TrackSet = trackSet;
        }

        public string FileName { get; private set; }

        public string InFileName
        {
            get { return FileName; }
        }

        public string Name { get; private set; }
        public string OutFileName { get; set; }
        public ConversionInfo Info { get; private set; }
        public TrackSet TrackSet { get; private set; }

        public override string ToString()
        {
            return FileName;
        }
    }
}
