using System.Collections.Generic;
using System.Windows.Forms;
using AlnoZa.AppFxApi;

namespace AlnoZa.DialogForms
{
    public partial class TagsForm
    {
        public TagsForm() : this(new string[0], null)
        {
            // The video program keeps no tags for the next files.
            checkBoxKeep.Visible = false;
        }

        /// <summary>
        /// Shows the items' tags, a field blank where they differ; OK puts each changed field into
        /// every item's tags and keeps the others' own values.
        /// </summary>
        public bool ShowModal(IWin32Window owner, IList<ConversionItem> items)
        {
            foreach (string key in Keys)
            {
                string value = null;
                foreach (ConversionItem item in items)
                {
                    string itemValue = Get(item.Info, key) ?? "";
                    value = value == null || value == itemValue ? itemValue : "";
                }
                shown[key] = fields[key].Text = value ?? "";
            }
            if (ShowDialog(owner) != DialogResult.OK)
                return false;
            foreach (string key in Keys)
                if (fields[key].Text != shown[key])
                    foreach (ConversionItem item in items)
                        Set(item.Info, key, fields[key].Text);
            return true;
        }
    }
}
