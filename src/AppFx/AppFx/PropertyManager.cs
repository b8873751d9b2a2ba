using System;
using System.Collections.Generic;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// The program's named properties. A code object (e.g. the preset editor) is made from the
    /// type whose name its property holds; a name that was never set gives null.
    /// </summary>
    public class PropertyManager
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();

        public string this[string name]
        {
            get
            {
                string value;
                properties.TryGetValue(name, out value);
                return value;
            }
            set { properties[name] = value; }
        }

        public object GetCodeObject(string name)
        {
            string typeName = this[name];
            Type type = typeName == null ? null : Type.GetType(typeName);
            return type == null ? null : Activator.CreateInstance(type);
        }
    }

    /// <summary>
    /// The window theme in use. No theme ships with the programs, so none is loaded and the
    /// windows keep the system look.
    /// </summary>
    public class ThemeLoader
    {
        public ThemeLoader()
        {
            Name = "";
        }

        public bool Loaded { get; private set; }
        public bool IsBorderless { get; private set; }
        public string Name { get; private set; }
    }

    /// <summary>
    /// Prefixes of the property names through which an extension turns parts of the window on.
    /// </summary>
    public static class Controller
    {
        public const string UI_EN = "UI_EN_";
    }
}
