/*
 * Event handlers for the main window. They check and store the output folder typed into a text
 * box, refresh presets when the category changes, and add dropped files whose extension matches
 * the open-file dialog's filter. They also move selected list rows up or down, run the preset
 * editor and rebuild the category and preset lists afterwards, and handle timer ticks. The output
 * folder is kept in two places: the registry and the provider returned by GetProvider.
 * OnCheckOutputFolder keeps both in step.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;
using AlnoZa.VideoFileToIPOD;
using PN = AlnoZa.AppFxApi.Defs.PN;
using ACT = AlnoZa.AppFxApi.Defs.ACT;

namespace FreeVideoToApp
{
    #region Class: Main

    public sealed partial class Main : DvsMain
    {
        #region Private

        private void buttonFilesOutput_Click(object sender, EventArgs e)
        {
            // A false result means the folder was rejected or replaced, so focus goes back to the
            // text box for the user to correct it.
            if (!OnCheckOutputFolder())
            {
                textBox.Focus();
            }
        }

        /// <summary>
        /// Returns true when the text matches the stored folder ignoring case, or when the folder
        /// can be created. Otherwise it returns false after putting the stored folder or the
        /// fallback folder back into the text box.
        /// </summary>
        private bool OnCheckOutputFolder()
        {
            string fallbackFolder, outputFolder;

            outputFolder = GetProvider().Get(PN.OutputFolder.ToString(), string.Empty);
            if (string.Compare(outputFolder, textBox.Text, true) == 0)
            {
                return true;
            }

            try
            {
                // The result is discarded; the call is there only so that the ArgumentException it
                // can raise for a malformed path is caught.
                Path.IsPathRooted(textBox.Text);
            }
            catch (ArgumentException e)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error(Resources.IDS_ERR_OUTPUT_FOLDER_PATH_INCORRECT + e.Message);
                }
                textBox.Text = outputFolder;
                return false;
            }

            // An empty or relative entry such as "videos" falls back to the stored folder instead
            // of being created relative to the working directory.
            if (textBox.Text == string.Empty || !Path.IsPathRooted(textBox.Text))
            {
                textBox.Text = outputFolder;
            }
            // Appends a trailing separator, so "C:\Out" becomes "C:\Out\", the form that is saved
            // and compared on the next check.
            if (!textBox.Text.EndsWith("\\"))
            {
                textBox.Text = textBox.Text + "\\";
            }

            // The user's Personal folder is passed as the alternate. The typed folder is saved to
            // the registry and the provider only when CreateDirectoryWithAlternate reports
            // success.
            fallbackFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (FileUtils.CreateDirectoryWithAlternate(textBox.Text, fallbackFolder))
            {
                registry.SetValueSafe(PN.OutputFolder.ToString(), textBox.Text);
                GetProvider().Set(PN.OutputFolder, textBox.Text);
                return true;
            }

            // When creation fails, the provider and text box switch to the fallback folder, but
            // only if it exists. The method still returns false either way.
            if (Directory.Exists(fallbackFolder))
            {
                GetProvider().Set(PN.OutputFolder, fallbackFolder);
                textBox.Text = fallbackFolder;
            }
            return false;
        }

        private void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The preset list is rebuilt for the new category before the index is stored as the
            // last category.
            UpdatePresetList((sender as ComboBox).SelectedIndex);
            GetProvider().Set(PN.LastCategoryIndex, (sender as ComboBox).SelectedIndex);
        }

        private void OnTimerFilesProgress(object sender, EventArgs e)
        {
            if (Log.IsTraceEnabled)
            {
                Log.Trace(Resources.IDS_TMR_PAINT_BUTTONS);
            }
            // Each tick hands the button-state check to the extender; this handler does no work of
            // its own.
            extender.DoAction(ACT.CheckButtonsState, null, null, null);
        }

        private void OnTimerUpdateWaitPictureTick(object sender, EventArgs e)
        {
        }

        private void listView_DragDrop(object sender, DragEventArgs e)
        {
            // Data other than files (such as dropped text) gives no paths.
            string[] filePaths = (string[]) e.Data.GetData(DataFormats.FileDrop) ?? new string[0];
            System.Collections.Generic.List<string> fileNames = new System.Collections.Generic.List<string>();
            foreach (string filePath in filePaths)
            {
                // The filter is split on '|' and ';' so each "*.ext" pattern becomes its own
                // entry. A file is kept only when "*" plus its lower-cased extension equals one of
                // them, e.g. "Clip.AVI" gives "*.avi".
                if (Array.IndexOf(openFileDialog.Filter.Split('|', ';'), "*" + Path.GetExtension(filePath).ToLower()) >= 0)
                {
                    fileNames.Add(filePath);
                }
            }
            AddItems(fileNames);
            // Scrolls to the last row after adding; the layout and played-file index are then
            // recomputed for the changed list.
            if (fileListView.Items.Count > 0)
            {
                fileListView.EnsureVisible(fileListView.Items.Count - 1);
            }
            layoutAdjuster.AdjustListView();
            UpdatePlayedFileIndex();
        }

        private void listView_DragEnter(object sender, DragEventArgs e)
        {
            // Copy is offered for any dragged data; filtering happens only on drop.
            e.Effect = DragDropEffects.Copy;
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            int count, selectedIndex;
            ListViewItem item;

            fileListView.BeginUpdate();
            count = fileListView.SelectedIndices.Count;
            // The last selected index is checked against Count - 2. With 5 rows, a selection
            // ending at index 4 exceeds 3, so nothing moves.
            if (count != 0 && fileListView.SelectedIndices[count - 1] > fileListView.Items.Count - 2)
            {
                // Last Item is Selected
                // Unable to Move
                fileListView.EndUpdate();
                fileListView.Focus();
                return;
            }

            // Walks from the bottom selected row upward. With rows 1 and 2 selected, row 2 first
            // swaps with 3, then row 1 swaps with 2, ending with rows 2 and 3 selected.
            for (int i = count - 1; i >= 0; i--)
            {
                selectedIndex = fileListView.SelectedIndices[i];
                // Clones are swapped in rather than the items themselves, because a ListViewItem
                // still held at one index can't also be assigned to another.
                item = fileListView.Items[selectedIndex].Clone() as ListViewItem;
                fileListView.Items[selectedIndex] = fileListView.Items[selectedIndex + 1].Clone() as ListViewItem;
                fileListView.Items[selectedIndex + 1] = item;
                fileListView.Focus();
                fileListView.Items[selectedIndex].Selected = false;
                fileListView.Items[selectedIndex + 1].Focused = true;
                fileListView.Items[selectedIndex + 1].Selected = true;
                fileListView.Items[selectedIndex + 1].EnsureVisible();
            }
            fileListView.EndUpdate();
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            ListViewItem item;

            fileListView.BeginUpdate();
            // If the first selected index is 0, the top row is selected and the whole move is
            // refused.
            if (fileListView.SelectedIndices.Count != 0 && fileListView.SelectedIndices[0] < 1)
            {
                // First Item is Selected
                // Unable to Move
                fileListView.EndUpdate();
                fileListView.Focus();
                return;
            }

            // Goes top-down, so each row moves into the slot just freed by the row above. With
            // rows 1 and 2 selected, row 1 swaps with 0, then row 2 swaps with 1.
            foreach (int selectedIndex in fileListView.SelectedIndices)
            {
                item = fileListView.Items[selectedIndex].Clone() as ListViewItem;
                fileListView.Items[selectedIndex] = fileListView.Items[selectedIndex - 1].Clone() as ListViewItem;
                fileListView.Items[selectedIndex - 1] = item;
                fileListView.Focus();
                fileListView.Items[selectedIndex].Selected = false;
                fileListView.Items[selectedIndex - 1].Focused = true;
                fileListView.Items[selectedIndex - 1].Selected = true;
                fileListView.Items[selectedIndex - 1].EnsureVisible();
            }
            fileListView.EndUpdate();
        }

        private void buttonEditPreset_Click(object sender, EventArgs e)
        {
            IPresetEditor presetEditor;
            int categoryIndex, presetIndex;
            Preset preset, editedPreset;

            presetEditor = GetPresetEditor();
            if (presetEditor == null)
            {
                return;
            }

            categoryIndex = comboBox.SelectedIndex;
            presetIndex = doubleCombo.SelectedIndex;
            // The capability is refreshed on every open. The extender is added only once and never
            // when it is a DummyExtender.
            presetEditorProps.Set(presetEditor.CapabilityKey, GetConverter().GetCapability());
            if (!(extender is DummyExtender) && !presetEditorProps.ContainsKey(presetEditor.ExtenderKey))
            {
                presetEditorProps.Set(presetEditor.ExtenderKey, extender);
            }
            presetEditor.Presets = presetCollection;

            // With no preset selected, the editor starts from a new empty Preset.
            if (doubleCombo.SelectedItem != null)
            {
                preset = (doubleCombo.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
            }
            else
            {
                preset = new Preset();
            }

            // On acceptance the edited collection is saved, and the category combo is refilled
            // from its categories.
            if (presetEditor.ShowModal(this, presetEditorProps, preset, out editedPreset))
            {
                presetCollection = presetEditor.Presets;
                presetCollection.Save();
                UpdatePresetList(comboBox.SelectedIndex);

                comboBox.Items.Clear();
                foreach (string category in presetCollection.Categories)
                {
                    comboBox.Items.Add(category);
                }
                // If categories were removed and the old index is out of range, the first category
                // is selected instead.
                if (categoryIndex >= comboBox.Items.Count)
                {
                    categoryIndex = 0;
                }
                UpdateLists();
                comboBox.SelectedIndex = categoryIndex;

                // A stored index of 0 or an out-of-range one picks the first preset, or -1 when
                // the list is empty.
                if (presetIndex < doubleCombo.Items.Count && presetIndex > 0)
                {
                    doubleCombo.SelectedIndex = presetIndex;
                }
                else
                {
                    doubleCombo.SelectedIndex = doubleCombo.Items.Count > 0 ? 0 : -1;
                }
                doubleCombo.Refresh();
                comboBox.Refresh();
            }

            // The edited preset is selected whenever the editor returns one, whatever ShowModal
            // returned.
            if (editedPreset != null)
            {
                SelectPreset(editedPreset);
            }
        }

        private void OnFileTimerProgressTick(object sender, EventArgs e)
        {
            // Accumulates elapsed milliseconds by the timer's own interval; the window closes once
            // the total exceeds finishTimerLimit, e.g. 500 ms ticks with a limit of 3000 close on the
            // seventh tick.
            finishTimerElapsed += (sender as Timer).Interval;
            if (finishTimerElapsed > finishTimerLimit)
            {
                Close();
            }
        }

        #endregion Private
    }

    #endregion Class: Main
}
