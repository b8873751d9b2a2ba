using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Controls;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.PresetEditor;
using DVDVideoSoft.Utils;
using PN = DVDVideoSoft.AppFxApi.Defs.PN;
using ACT = DVDVideoSoft.AppFxApi.Defs.ACT;

namespace FreeVideoToApp
{
    #region Class: Main

    public sealed partial class Main : DvsMain
    {
        #region Private

        private void buttonFilesOutput_Click(object sender, EventArgs e)
        {
            if (!OnCheckOutputFolder())
            {
                OwdBnsCKq1.Focus();
            }
        }

        private bool OnCheckOutputFolder()
        {
            string fallbackFolder, outputFolder;

            // The saved folder from the provider; an empty default when none is stored.
            outputFolder = GetProvider().Get(PN.OutputFolder.ToString(), string.Empty);
            // Case-insensitive match against the saved folder means nothing changed, so no
            // directory is created and nothing is written back.
            if (string.Compare(outputFolder, OwdBnsCKq1.Text, true) == 0)
            {
                return true;
            }

            try
            {
                // Called only for its exception: an invalid path character throws
                // ArgumentException here, which restores the saved folder before any later Path
                // call can throw.
                Path.IsPathRooted(OwdBnsCKq1.Text);
            }
            catch (ArgumentException e)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error(Resources.IDS_ERR_OUTPUT_FOLDER_PATH_INCORRECT + e.Message);
                }
                OwdBnsCKq1.Text = outputFolder;
                return false;
            }

            // An empty or relative entry falls back to the saved folder instead of being resolved
            // against the working directory.
            if (OwdBnsCKq1.Text == string.Empty || !Path.IsPathRooted(OwdBnsCKq1.Text))
            {
                OwdBnsCKq1.Text = outputFolder;
            }
            // The stored folder always ends with a backslash, e.g. "C:\Out" becomes "C:\Out\".
            if (!OwdBnsCKq1.Text.EndsWith("\\"))
            {
                OwdBnsCKq1.Text = OwdBnsCKq1.Text + "\\";
            }

            fallbackFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Only a successful create persists the text to the registry and the provider; on
            // failure the Documents folder is used for this session only and is not written to the
            // registry.
            if (FileUtils.CreateDirectoryWithAlternate(OwdBnsCKq1.Text, fallbackFolder))
            {
                registry.SetValueSafe(PN.OutputFolder.ToString(), OwdBnsCKq1.Text);
                GetProvider().Set(PN.OutputFolder, OwdBnsCKq1.Text);
                return true;
            }

            if (Directory.Exists(fallbackFolder))
            {
                GetProvider().Set(PN.OutputFolder, fallbackFolder);
                OwdBnsCKq1.Text = fallbackFolder;
            }
            return false;
        }

        private void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The category is reloaded before its index is stored, matching the order used after
            // preset editing.
            fs1xpqk6i((sender as ComboBox).SelectedIndex);
            GetProvider().Set(PN.LastCategoryIndex, (sender as ComboBox).SelectedIndex);
        }

        private void OnTimerFilesProgress(object sender, EventArgs e)
        {
            switch (Log.IsTraceEnabled)
            {
                case true:
                    Log.Trace(Resources.IDS_TMR_PAINT_BUTTONS);
                    break;
            }
            n.DoAction(ACT.CheckButtonsState, null, null, null);
        }

        private void OnTimerUpdateWaitPictureTick(object sender, EventArgs e)
        {
        }

        private void listView_DragDrop(object sender, DragEventArgs e)
        {
            string[] filePaths = (string[]) e.Data.GetData(DataFormats.FileDrop);
            foreach (string filePath in filePaths)
            {
                // The extension is lowered before lookup, so "A.MP3" matches the same filter entry
                // as "a.mp3"; files of other types are silently skipped.
                if (AWnB3twcSj.Filter.Contains(Path.GetExtension(filePath).ToLower()))
                {
                    AddItemToList(filePath);
                }
            }
            if (NhKBXOYvr9.Items.Count > 0)
            {
                NhKBXOYvr9.EnsureVisible(NhKBXOYvr9.Items.Count - 1);
            }
            U7eBh1OXgs.Refresh();
            NsG00VKtA();
        }

        private void listView_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            int count, selectedIndex;
            ListViewItem item;

            NhKBXOYvr9.BeginUpdate();
            count = NhKBXOYvr9.SelectedIndices.Count;
            // With a multi-selection, only the highest selected index is checked; if it is the
            // last or next-to-last-beyond row (index > Count - 2), nothing moves, so the block
            // keeps its shape.
            if (count != 0 && NhKBXOYvr9.SelectedIndices[count - 1] > NhKBXOYvr9.Items.Count - 2)
            {
                // Last Item is Selected
                // Unable to Move
                NhKBXOYvr9.EndUpdate();
                NhKBXOYvr9.Focus();
                return;
            }

            // Walks the selection from the bottom up so each swap pushes a row into a slot that is
            // not yet visited; going top-down would move the same row twice in a contiguous block.
            for (int i = count - 1; i >= 0; i--)
            {
                selectedIndex = NhKBXOYvr9.SelectedIndices[i];
                item = NhKBXOYvr9.Items[selectedIndex].Clone() as ListViewItem;
                NhKBXOYvr9.Items[selectedIndex] = NhKBXOYvr9.Items[selectedIndex + 1].Clone() as ListViewItem;
                NhKBXOYvr9.Items[selectedIndex + 1] = item;
                NhKBXOYvr9.Focus();
                NhKBXOYvr9.Items[selectedIndex].Selected = false;
                NhKBXOYvr9.Items[selectedIndex + 1].Focused = true;
                NhKBXOYvr9.Items[selectedIndex + 1].Selected = true;
                NhKBXOYvr9.Items[selectedIndex + 1].EnsureVisible();
            }
            NhKBXOYvr9.EndUpdate();
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            ListViewItem item;

            NhKBXOYvr9.BeginUpdate();
            // Only the first selected index is checked; if it is row 0, no row moves at all.
            if (NhKBXOYvr9.SelectedIndices.Count != 0 && NhKBXOYvr9.SelectedIndices[0] < 1)
            {
                // First Item is Selected
                // Unable to Move
                NhKBXOYvr9.EndUpdate();
                NhKBXOYvr9.Focus();
                return;
            }

            // Walks the selection top-down, so each row swaps into a slot already vacated by the
            // row above it.
            foreach (int selectedIndex in NhKBXOYvr9.SelectedIndices)
            {
                item = NhKBXOYvr9.Items[selectedIndex].Clone() as ListViewItem;
                NhKBXOYvr9.Items[selectedIndex] = NhKBXOYvr9.Items[selectedIndex - 1].Clone() as ListViewItem;
                NhKBXOYvr9.Items[selectedIndex - 1] = item;
                NhKBXOYvr9.Focus();
                NhKBXOYvr9.Items[selectedIndex].Selected = false;
                NhKBXOYvr9.Items[selectedIndex - 1].Focused = true;
                NhKBXOYvr9.Items[selectedIndex - 1].Selected = true;
                NhKBXOYvr9.Items[selectedIndex - 1].EnsureVisible();
            }
            NhKBXOYvr9.EndUpdate();
        }

        private void buttonEditPreset_Click(object sender, EventArgs e)
        {
            IPresetEditor presetEditor;
            int categoryIndex, presetIndex;
            Preset preset, editedPreset;

            presetEditor = uXdKWk0Xs();
            if (presetEditor == null)
            {
                return;
            }

            categoryIndex = XX4VpZQK28.SelectedIndex;
            presetIndex = s9qVeStBPj.SelectedIndex;
            xgpB2I5uqr.Set(presetEditor.CapabilityKey, rhTIug42P().GetCapability());
            // The extender is added only once and never for a DummyExtender.
            if (!(n is DummyExtender) && !xgpB2I5uqr.ContainsKey(presetEditor.ExtenderKey))
            {
                xgpB2I5uqr.Set(presetEditor.ExtenderKey, n);
            }
            presetEditor.Presets = m;

            if (s9qVeStBPj.SelectedItem != null)
            {
                preset = (s9qVeStBPj.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
            }
            else
            {
                preset = new Preset();
            }

            if (presetEditor.ShowModal(this, xgpB2I5uqr, preset, out editedPreset))
            {
                m = presetEditor.Presets;
                m.Save();
                fs1xpqk6i(XX4VpZQK28.SelectedIndex);

                XX4VpZQK28.Items.Clear();
                foreach (string category in m.Categories)
                {
                    XX4VpZQK28.Items.Add(category);
                }
                // The edited preset set may have fewer categories; an index past the end resets to
                // the first category.
                if (categoryIndex >= XX4VpZQK28.Items.Count)
                {
                    categoryIndex = 0;
                }
                Y0UA2DVe2();
                XX4VpZQK28.SelectedIndex = categoryIndex;

                // Index 0 goes to the else branch, which also selects 0 when items exist; an empty
                // list gets -1.
                if (presetIndex < s9qVeStBPj.Items.Count && presetIndex > 0)
                {
                    s9qVeStBPj.SelectedIndex = presetIndex;
                }
                else
                {
                    s9qVeStBPj.SelectedIndex = s9qVeStBPj.Items.Count > 0 ? 0 : -1;
                }
                s9qVeStBPj.Refresh();
                XX4VpZQK28.Refresh();
            }

            // Checked outside the ShowModal result, so an edited preset is applied even when the
            // dialog returns false.
            if (editedPreset != null)
            {
                QM8QlKO0h(editedPreset);
            }
        }

        private void OnFileTimerProgressTick(object sender, EventArgs e)
        {
            // Accumulates elapsed milliseconds by the timer's own interval; the window closes once
            // the total exceeds s, e.g. 500 ms ticks with s = 3000 close on the seventh tick.
            EYFBW5UR1U += (sender as Timer).Interval;
            if (EYFBW5UR1U > s)
            {
                Close();
            }
        }

        #endregion Private
    }

    #endregion Class: Main
}
