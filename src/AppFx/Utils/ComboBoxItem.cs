namespace AlnoZa.Utils
{
    /// <summary>
    /// A combo box entry that shows Name and carries Value.
    /// </summary>
    public class ComboBoxItem<T>
    {
        public ComboBoxItem(string name, T value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public T Value { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
