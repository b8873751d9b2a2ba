// Stands in for FreeVideoToApp's audio player: there is no sound device here, so it opens and
// closes the file and plays it to no device.
using System;
using System.IO;

namespace AlnoZa.AVConverter
{
    public class AudioPlayer
    {
        public string FileName { get; private set; }

        public bool IsOpen
        {
            get { return FileName != null; }
        }

        public bool IsPlaying { get; private set; }

        /// <summary>
        /// Opens the file; a file that doesn't exist leaves the player closed.
        /// </summary>
        public void Open(string fileName)
        {
            if (File.Exists(fileName))
                FileName = fileName;
        }

        public void Close()
        {
            FileName = null;
            IsPlaying = false;
        }

        public void Play(bool loop)
        {
            if (!IsOpen)
                throw new InvalidOperationException("No file is open.");
            IsPlaying = true;
        }
    }
}
