using System;

namespace AlnoZa.Utils
{
    public partial class Regedit
    {
        /// <summary>
        /// Writes the value; false instead of an exception when it can't be written.
        /// </summary>
        public bool SetValueSafe(string name, string value)
        {
            try
            {
                SetValue(name, value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
