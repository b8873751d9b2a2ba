/*
 * Keeps named values under one subkey of HKEY_CURRENT_USER. Each GetValue opens the key and falls
 * back to the default when the key or the value is missing. Each SetValue creates the key if
 * needed, and booleans are stored as DWORD 1 or 0 and read back as non-zero.
 */
using System;
using Microsoft.Win32;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Reads and writes the program's settings under HKEY_CURRENT_USER\registryKey.
    /// </summary>
    public partial class Regedit
    {
        private readonly string registryKey;

        public Regedit(string registryKey)
        {
            this.registryKey = registryKey;
        }

        private object Read(string name)
        {
            // OpenSubKey returns null for a missing subkey, so a missing key reads as a missing
            // value instead of throwing.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKey))
                return key == null ? null : key.GetValue(name);
        }

        private void Write(string name, object value, RegistryValueKind kind)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKey))
                key.SetValue(name, value, kind);
        }

        public string GetValue(string name, string defaultValue)
        {
            object value = Read(name);
            return value == null ? defaultValue : value.ToString();
        }

        public bool GetValue(string name, bool defaultValue)
        {
            object value = Read(name);
            // A value stored as a string, such as "1", also goes through Convert.ToInt32; a
            // non-numeric string throws FormatException instead of returning the default.
            return value == null ? defaultValue : Convert.ToInt32(value) != 0;
        }

        public int GetValue(string name, int defaultValue)
        {
            object value = Read(name);
            return value == null ? defaultValue : Convert.ToInt32(value);
        }

        public void SetValue(string name, string value)
        {
            // A null value is stored as "", so a later GetValue returns "" and not the default.
            Write(name, value ?? "", RegistryValueKind.String);
        }

        public void SetValue(string name, bool value)
        {
            Write(name, value ? 1 : 0, RegistryValueKind.DWord);
        }

        public void SetValue(string name, int value)
        {
            Write(name, value, RegistryValueKind.DWord);
        }
    }
}
