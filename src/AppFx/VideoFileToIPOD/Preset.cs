using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace AlnoZa.VideoFileToIPOD
{
    /// <summary>
    /// One conversion preset. Audio presets are kept in XML files of the shape
    /// /autoupdater/profile, one profile a preset, with the children name, audioformat,
    /// bitrate (bits/s), channels (0 as the source, 1 mono, 2 stereo) and samplerate (Hz).
    /// </summary>
    public partial class Preset
    {
        public string Name { get; set; }
        public int AudioFormat { get; set; }
        public int AudioBitrate { get; set; }
        public int AudioChannels { get; set; }
        public int AudioSampleRate { get; set; }

        /// <summary>
        /// Reads the presets of an XML preset file; null when the file can't be read.
        /// </summary>
        public static List<Preset> LoadPresets(string xmlPath)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlPath);
                List<Preset> presets = new List<Preset>();
                foreach (XmlNode node in doc.SelectNodes("/autoupdater/profile"))
                {
                    Preset preset = new Preset();
                    preset.Name = Text(node, "name");
                    preset.AudioFormat = Number(node, "audioformat");
                    preset.AudioBitrate = Number(node, "bitrate");
                    preset.AudioChannels = Number(node, "channels");
                    preset.AudioSampleRate = Number(node, "samplerate");
                    presets.Add(preset);
                }
                return presets;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string Text(XmlNode node, string name)
        {
            XmlElement child = node[name];
            return child == null ? "" : child.InnerText.Trim();
        }

        private static int Number(XmlNode node, string name)
        {
            int value;
            return int.TryParse(Text(node, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}
