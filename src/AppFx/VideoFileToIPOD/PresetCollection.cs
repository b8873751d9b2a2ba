/*
 * Loads video presets and categories from an XML file once, in the constructor, into lists that
 * callers can edit. Save then rebuilds the whole file at the same path from those lists.
 * Categories and presets keep their file order, and the default category is stored as an attribute
 * of the root element.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace AlnoZa.VideoFileToIPOD
{
    /// <summary>
    /// The video presets and their categories, kept in an XML file of the shape
    /// &lt;presets default="category"&gt; with &lt;category name=""/&gt; and
    /// &lt;preset name="" description="" category="" extension=".mp4" width="" height=""/&gt;
    /// children.
    /// </summary>
    public class PresetCollection
    {
        private readonly string fileName;

        public PresetCollection(string fileName)
        {
            this.fileName = fileName;
            Categories = new List<string>();
            Presets = new List<Preset>();
            XmlDocument doc = new XmlDocument();
            // With no resolver, no external DTDs or entities are fetched while the file loads.
            doc.XmlResolver = null;
            doc.Load(fileName);
            // GetAttribute returns "" rather than null for a missing attribute, so a root without
            // default leaves DefaultCategory empty.
            DefaultCategory = doc.DocumentElement.GetAttribute("default");
            foreach (XmlElement node in doc.DocumentElement.SelectNodes("category"))
                Categories.Add(node.GetAttribute("name"));
            foreach (XmlElement node in doc.DocumentElement.SelectNodes("preset"))
            {
                Preset preset = new Preset();
                preset.Name = node.GetAttribute("name");
                preset.Description = node.GetAttribute("description");
                preset.Category = node.GetAttribute("category");
                preset.Extension = node.GetAttribute("extension");
                // A missing or non-numeric width or height makes int.Parse throw. The whole
                // constructor then fails instead of skipping just that preset.
                preset.VideoWidth = int.Parse(node.GetAttribute("width"), CultureInfo.InvariantCulture);
                preset.VideoHeight = int.Parse(node.GetAttribute("height"), CultureInfo.InvariantCulture);
                Presets.Add(preset);
            }
        }

        public IList<string> Categories { get; private set; }
        public string DefaultCategory { get; set; }
        public IList<Preset> Presets { get; private set; }

        public void Save()
        {
            // Builds a fresh document instead of reusing the loaded one, so any other elements or
            // attributes in the file are not written back.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("presets");
            root.SetAttribute("default", DefaultCategory);
            doc.AppendChild(root);
            foreach (string category in Categories)
            {
                XmlElement node = doc.CreateElement("category");
                node.SetAttribute("name", category);
                root.AppendChild(node);
            }
            foreach (Preset preset in Presets)
            {
                XmlElement node = doc.CreateElement("preset");
                node.SetAttribute("name", preset.Name);
                node.SetAttribute("description", preset.Description);
                node.SetAttribute("category", preset.Category);
                node.SetAttribute("extension", preset.Extension);
                // Writing with the invariant culture matches the invariant parse in the
                // constructor, so the numbers round-trip whatever the user's locale.
                node.SetAttribute("width", preset.VideoWidth.ToString(CultureInfo.InvariantCulture));
                node.SetAttribute("height", preset.VideoHeight.ToString(CultureInfo.InvariantCulture));
                root.AppendChild(node);
            }
            doc.Save(fileName);
        }
    }
}
