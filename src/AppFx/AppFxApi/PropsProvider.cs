/*
 * Keeps a program's settings in memory between registry reads and writes. A PropsProvider reads
 * every value under its key once, when it is made. Get and Set then work only on that copy, and
 * SaveTo hands the whole copy to a RegistryPropsWriter, which creates the key when needed. The
 * enum and string overloads key by the same name, so Set(Defs.PN.ShutDown, 1) and Get("ShutDown",
 * "") reach the same entry.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace AlnoZa.AppFxApi
{
    public interface IPropsSaveToHelper
    {
        void SaveTo(RegistryPropsWriter writer);
    }

    /// <summary>
    /// Reads every value kept under HKEY_CURRENT_USER\registryKey.
    /// </summary>
    public class RegistryPropsReader
    {
        private readonly string registryKey;

        public RegistryPropsReader(string registryKey)
        {
            this.registryKey = registryKey;
        }

        public Dictionary<string, object> Read()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKey))
            {
                // A missing key gives an empty set, so every Get returns its default.
                if (key != null)
                    foreach (string name in key.GetValueNames())
                        values[name] = key.GetValue(name);
            }
            return values;
        }
    }

    /// <summary>
    /// Writes values under HKEY_CURRENT_USER\registryKey; a bool is kept as 0 or 1.
    /// </summary>
    public class RegistryPropsWriter
    {
        private readonly string registryKey;

        public RegistryPropsWriter(string registryKey)
        {
            this.registryKey = registryKey;
        }

        public void Write(IDictionary<string, object> values)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKey))
            {
                foreach (KeyValuePair<string, object> pair in values)
                    key.SetValue(pair.Key, pair.Value is bool ? ((bool)pair.Value ? 1 : 0) : pair.Value);
            }
        }
    }

    /// <summary>
    /// The program's settings while it runs: read once from the registry, changed in memory and
    /// written back with SaveTo.
    /// </summary>
    public class PropsProvider : IPropsSaveToHelper
    {
        private readonly Dictionary<string, object> values;

        public PropsProvider(RegistryPropsReader reader)
        {
            values = reader.Read();
        }

        public int Get(Defs.PN name, int defaultValue)
        {
            object value;
            // Convert.ToInt32 accepts a stored number or numeric text; any other text throws.
            return values.TryGetValue(name.ToString(), out value) ? Convert.ToInt32(value) : defaultValue;
        }

        public string Get(string name, string defaultValue)
        {
            object value;
            // A value set in memory as a bool gives "True" or "False" here until it is saved.
            return values.TryGetValue(name, out value) ? value.ToString() : defaultValue;
        }

        /// <summary>
        /// The value as a number; a missing or non-numeric value throws.
        /// </summary>
        public int GetInt(string name)
        {
            return Convert.ToInt32(values[name]);
        }

        public void Set(Defs.PN name, object value)
        {
            Set(name.ToString(), value);
        }

        public void Set(string name, object value)
        {
            values[name] = value;
        }

        public bool ContainsKey(string name)
        {
            return values.ContainsKey(name);
        }

        public void SaveTo(RegistryPropsWriter writer)
        {
            // Every value is written, unchanged ones included; none is removed from the registry.
            writer.Write(values);
        }
    }
}
