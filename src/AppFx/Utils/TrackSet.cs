using System;
using System.Collections.Generic;

namespace AlnoZa.Utils
{
    /// <summary>
    /// The tracks of one kind (e.g. audio) that a media file holds.
    /// </summary>
    public class TrackSet
    {
        public class BasicTrackInfo
        {
            public BasicTrackInfo(string name, int internalIndex)
            {
                Name = name;
                InternalIndex = internalIndex;
            }

            public string Name { get; private set; }

            /// <summary>
            /// The track's number among the tracks of its kind in the file.
            /// </summary>
            public int InternalIndex { get; private set; }
        }

        public TrackSet()
        {
            Tracks = new List<BasicTrackInfo>();
        }

        public ICollection<BasicTrackInfo> Tracks { get; private set; }
    }

    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }

    public delegate void VoidIntDelegate(int value);
}
