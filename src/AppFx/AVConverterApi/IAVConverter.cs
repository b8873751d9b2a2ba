using System.Collections.Generic;
using AlnoZa.AppFxApi;
using AlnoZa.VideoFileToIPOD;

namespace AlnoZa.AVConverterApi
{
    /// <summary>
    /// The media engine: opens a file to read its length and tracks, and converts files with a
    /// preset.
    /// </summary>
    public interface IAVConverter
    {
        void Open(string fileName);

        void Close();

        /// <summary>
        /// The index of the open file's first video track, -1 when it has none.
        /// </summary>
        int FirstVideoTrackIndex { get; }

        /// <summary>
        /// The open file's audio tracks, a TrackSet.
        /// </summary>
        object GetAudioTracks();

        /// <summary>
        /// What the engine can write, for the preset editor.
        /// </summary>
        object GetCapability();

        /// <summary>
        /// Converts the items one after another; with createITunesPlaylist the outputs are also
        /// added to a playlist.
        /// </summary>
        void Convert(IList<ConversionItem> items, Preset preset, bool createITunesPlaylist);

        /// <summary>
        /// For each item of the last conversion, why it failed, or null when it did not.
        /// </summary>
        IList<BasicErrorInfo> ErrorInfos { get; }
    }

    /// <summary>
    /// The progress of a conversion, in percent: of the current file, or of all files (IsTotal).
    /// </summary>
    public class ProgressState
    {
        public ProgressState(bool isTotal, double value)
        {
            IsTotal = isTotal;
            Value = value;
        }

        public bool IsTotal { get; private set; }
        public double Value { get; private set; }
    }
}
