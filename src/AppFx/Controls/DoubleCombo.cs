using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.Controls
{
    /// <summary>
    /// A drop-down list of two-line entries (CustomListItem): the first row in Line1Font, the
    /// second under it in Line2Font and grey.
    /// </summary>
    public class DoubleCombo : ComboBox
    {
        public DoubleCombo()
        {
            Line1Font = Font;
            Line2Font = Font;
        }

        /// <summary>
        /// The entries of the opened list are as high as their two lines; otherwise PreciseHeight.
        /// </summary>
        public bool DynamicItemHeight { get; set; }

        public Font Line1Font { get; set; }
        public Font Line2Font { get; set; }

        /// <summary>
        /// The height of the box's entry.
        /// </summary>
        public int PreciseHeight
        {
            get { return ItemHeight; }
            set { ItemHeight = value; }
        }

        public void SetItems(IList<CustomListItem<CustomListItemRow>> items)
        {
            BeginUpdate();
            Items.Clear();
            foreach (CustomListItem<CustomListItemRow> item in items)
                Items.Add(item);
            EndUpdate();
        }

        /// <summary>
        /// The index of the entry that stands for value, -1 when there is none.
        /// </summary>
        public int IndexOf(object value)
        {
            for (int i = 0; i < Items.Count; i++)
                if (((CustomListItem<CustomListItemRow>)Items[i]).Object == value)
                    return i;
            return -1;
        }

        public void AdjustTheme()
        {
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            Invalidate();
        }

        public void OnSystemThemeChanged(bool visualStylesEnabled)
        {
            FlatStyle = visualStylesEnabled ? FlatStyle.Standard : FlatStyle.Flat;
            AdjustTheme();
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            e.ItemHeight = DynamicItemHeight ? Line1Font.Height + Line2Font.Height + 4 : PreciseHeight;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                CustomListItem<CustomListItemRow> item = (CustomListItem<CustomListItemRow>)Items[e.Index];
                bool selected = (e.State & DrawItemState.Selected) != 0;
                TextRenderer.DrawText(e.Graphics, item.Rows[0].Text, Line1Font, new Point(e.Bounds.X + 2, e.Bounds.Y + 1), e.ForeColor);
                // The second row is drawn only where the entry is high enough for it.
                if (item.Rows.Count > 1 && e.Bounds.Height >= Line1Font.Height + Line2Font.Height)
                    TextRenderer.DrawText(e.Graphics, item.Rows[1].Text, Line2Font, new Point(e.Bounds.X + 2, e.Bounds.Y + Line1Font.Height + 2), selected ? e.ForeColor : SystemColors.GrayText);
            }
            e.DrawFocusRectangle();
        }
    }
}
