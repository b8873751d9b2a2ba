using System.Collections.Generic;
using AlnoZa.VideoFileToIPOD;

namespace AlnoZa.Controls
{
    /// <summary>
    /// One line of text of a custom list entry.
    /// </summary>
    public class CustomListItemRow
    {
        public CustomListItemRow(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// An entry of a custom-drawn list: its rows and the object it stands for.
    /// </summary>
    public class CustomListItem<T>
    {
        public CustomListItem(object obj, IList<T> rows)
        {
            Object = obj;
            Rows = rows;
        }

        public object Object { get; private set; }
        public IList<T> Rows { get; private set; }

        public override string ToString()
        {
            return Rows.Count == 0 ? "" : Rows[0].ToString();
        }
    }

    public static class GuiLib
    {
        /// <summary>
        /// One entry a preset, with its name and its description as the two rows.
        /// </summary>
        public static IList<CustomListItem<CustomListItemRow>> CreateCustomItemsList(IList<Preset> presets)
        {
            List<CustomListItem<CustomListItemRow>> items = new List<CustomListItem<CustomListItemRow>>();
            foreach (Preset preset in presets)
                items.Add(new CustomListItem<CustomListItemRow>(preset, new CustomListItemRow[] { new CustomListItemRow(preset.Name), new CustomListItemRow(preset.Description) }));
            return items;
        }
    }
}
