/*
 * The partial main form reacts to converter events and keeps its category and preset pickers
 * filled. Per-item completion and progress events are moved onto the UI thread, optionally write
 * tags into the output file, notify the extender and rewrite the trailing lines of the progress
 * window. The background worker's completion counts errors, plays a sound, runs the extender's
 * post-convert actions, and then shuts down, closes through the finish timer, or leaves the
 * progress window in completed mode. UpdateLists refills the category combo, and UpdatePresetList
 * fills the preset combo with the presets of one category index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.Utils;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.VideoFileToIPOD;
using AlnoZa.AppFxApi;
using AlnoZa.AppFx;
namespace FreeVideoToApp
{
    /// <summary>
    /// Form for main screen.
    /// </summary>
    public sealed partial class Main : DvsMain
    {
        #region Event handling
        /// <summary>
        /// Handles one finished item; when raised off the UI thread it re-posts itself with
        /// BeginInvoke, so the converter thread does not wait for the UI.
        /// </summary>
        private void OnConvertItemFinished(object sender, ItemProcessedEventArgs e)
        {
            ConversionItem item = null; ConversionInfo info = null; BasicErrorInfo stateError = null;
            System.Text.StringBuilder errorText = null;
            MediaConverterException exception = null;
            if (InvokeRequired)
            {
                EventHandler<ItemProcessedEventArgs> dlgt = new EventHandler<ItemProcessedEventArgs>(OnConvertItemFinished);
                BeginInvoke(dlgt, sender, e);
                return;
            }
            // Tags are written only when a tags writer is available; the output directory is given
            // to it as its temp path, and for the Android converter id SetOptions(true) is applied
            // before writing into the item's output file.
            if (GetTagsWriter() != null)
            {
                item = sender as ConversionItem;
                info = item.Info as ConversionInfo;
                tagsWriter.SetTempPath(GetOutputDirectory());
                if (legacyDvsProgId == Programs.ID.FreeVideoToAndroidConverter)
                    tagsWriter.SetOptions(true);
                tagsWriter.Write(item.OutFileName, info);
            }
            if (Log.IsTraceEnabled)
                Log.Trace("Received Item completed event");
            // The last argument tells the extender whether this item failed, which is true when
            // the event state carries a BasicErrorInfo.
            extender.DoAction(Defs.ACT.OnItemComplete, null, conversionItems[e.Index], e.State as BasicErrorInfo != null);
            stateError = e.State as BasicErrorInfo;
            if (stateError != null)
            {
                // The two removed lines are the current-file line and the in-progress marker that
                // OnProgressChanged appended; they are replaced by an error-coloured line and a
                // fresh marker, while successful items leave both lines untouched.
                conversionProgressForm.RemoveLastProcessString();
                conversionProgressForm.RemoveLastProcessString();
                errorText = new System.Text.StringBuilder(conversionItems[e.Index].FileName);
                exception = stateError.Exc as MediaConverterException;
                // A reason is appended only for the invalid-preset error code; any other failure
                // shows just the file name.
                if (exception != null && exception.Code == (int)DVSConverterError.INVALID_PRESET)
                    errorText.AppendFormat(" - Error: {0}", Resources.ERROR_CONVERT_REASON);
                conversionProgressForm.AddProcessString(new ProcessingString(errorText.ToString(),
                    conversionProgressForm.GetColor(ProgressColorKind.Error)));
                conversionProgressForm.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
            }
            if (Log.IsTraceEnabled)
                Log.Trace("Item completed event processed");
        }
        /// <summary>
        /// e.Value is the index of the item now starting; unlike the completion handler this one
        /// marshals with the blocking Invoke.
        /// </summary>
        private void OnProgressChanged(object sender, EventArgs<int> e)
        {
            if (InvokeRequired)
            {
                EventHandler<EventArgs<int>> dlgt = new EventHandler<EventArgs<int>>(OnProgressChanged);
                Invoke(dlgt, sender, e);
                return;
            }

            // Dropping the trailing in-progress marker before adding the file name and a new
            // marker keeps exactly one marker at the end of the list.
            conversionProgressForm.RemoveLastProcessString();
            conversionProgressForm.SetProgress(1);
            conversionProgressForm.AddProcessString(new ProcessingString(conversionItems[e.Value].FileName,
                conversionProgressForm.GetColor(ProgressColorKind.Current)));
            conversionProgressForm.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
        }

        private void OnAppFinished(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            int cErrorsCount = 0;
            object completed;
            Functions.FinishSound sound;
            System.Text.StringBuilder errorText = null;
            if (Log.IsTraceEnabled)
                Log.Trace("Convert process completed");
            conversionProgressForm.RemoveLastProcessString();
            Text = GetAppTitleWithVersion();
            ChangeProgressState(UIProgressState.NoProgress);
            // A cancelled run only hides the progress window and suppresses the offer screen,
            // skipping the sound, the extender actions and the summary.
            if (e.Cancelled)
            {
                GetProgressForm().HideAndClear();
                showOfferScreen = false;
                return;
            }
            showOfferScreen = true;
            // Only non-null entries count; for example three entries with one non-null error give
            // cErrorsCount 1, the stopped sound, and CONVERT_COMPLETED formatted with 1 and the
            // output folder.
            foreach (BasicErrorInfo info in GetConverter().ErrorInfos)
                if (info != null)
                    cErrorsCount++;
            errorText = new System.Text.StringBuilder();
            if (cErrorsCount > 0)
            {
                sound = Functions.FinishSound.Stopped;
                errorText.AppendFormat(Resources.CONVERT_COMPLETED, cErrorsCount.ToString(), GetOutputDirectory());
                if (Log.IsErrorEnabled) Log.Error(errorText.ToString());
            }
            else
            {
                sound = Functions.FinishSound.Success;
                errorText.Append(Resources.CONVERT_COMPLETED_SUCCESS);
                if (Log.IsInfoEnabled) Log.Info(errorText.ToString());
            }
            Functions.PlayFinishSound(sound);
            if (Log.IsTraceEnabled)
                Log.Trace("Finishing audio converter plugin");
            // The extender receives the selected preset's video width and height packed into a
            // Point.
            extender.DoAction(Defs.ACT.OnAllItemsComplete, null,
                new Point(GetSelectedPreset().VideoWidth, GetSelectedPreset().VideoHeight), null);
            if (Log.IsTraceEnabled)
                Log.Trace("Extender post convert is processing.");
            extender.DoAction(Defs.ACT.PostConvert, this, GetOutputDirectory(), cErrorsCount);
            completed = extender.Get(Defs.PN.Completed);
            // Closing stays requested only if it already was and the extender reports Completed as
            // true.
            closeWhenCompleted = closeWhenCompleted && completed != null && (bool)completed;
            // When the shutdown option equals 1, the shutdown call and a finish timer limit of 50
            // replace the summary line and the completed display.
            if (appProps.Get(Defs.PN.ShutDown, 0) == 1)
            {
                GetProgressForm().HideAndClear();
                if (Log.IsTraceEnabled) Log.Trace("Shutdown timer activation");
                Functions.Shutdown(false, true);
                StartFinishTimer(50);
                return;
            }
            // The summary depends on how errors compare with the file list: none gives success,
            // fewer than the item count (say 2 of 5) gives the partial message, and any other
            // count gives the all-failed message.
            if (cErrorsCount == 0)
                GetProgressForm().AddProcessString(new ProcessingString(ProcessingString.StringKind.Success));
            else if (cErrorsCount < fileListView.Items.Count)
                GetProgressForm().AddProcessString(Resources.CONVERT_COMPLETED_PARTIAL, FormProgress.CommonIcons.Info,
                    GetProgressForm().GetColor(ProgressColorKind.Current));
            else
                GetProgressForm().AddProcessString(Resources.CONVERT_COMPLETED_ERR, FormProgress.CommonIcons.Error,
                    GetProgressForm().GetColor(ProgressColorKind.Error));
            GetProgressForm().DisplayMode = ProgressDisplayMode.Completed;
            if (closeWhenCompleted)
            {
                GetProgressForm().HideAndClear();
                if (Log.IsTraceEnabled)
                    Log.Trace("Closing progress window");
                StartFinishTimer(0);
            }
            if (Log.IsTraceEnabled)
                Log.Trace("Convert completion handled.");
        }

        /// <summary>
        /// Resets the elapsed counter, stores the limit and enables timer2, re-posting itself to
        /// the UI thread when needed.
        /// </summary>
        private void StartFinishTimer(int value)
        {
            if (InvokeRequired)
            {
                VoidIntDelegate dlgt = new VoidIntDelegate(StartFinishTimer);
                BeginInvoke(dlgt, value);
                return;
            }
            finishTimerElapsed = 0;
            finishTimerLimit = value;
            timer2.Enabled = true;
        }
        #endregion

        #region Methods - Various
        /// <summary>
        /// Rebuilds the category combo while trying to keep the current selection; clearing the
        /// items resets SelectedIndex, so the previous value is read first.
        /// </summary>
        private void UpdateLists()
        {
            int n;
            string localized;
            n = comboBox.SelectedIndex;
            comboBox.Items.Clear();
            foreach (string category in presetCollection.Categories)
            {
                localized = mainResources.GetString(category);
                // A category without a localized string keeps its raw name, so combo positions
                // stay aligned with presetCollection.Categories.
                comboBox.Items.Add(string.IsNullOrEmpty(localized) ? category : localized);
            }
            // With no earlier selection the stored LastCategoryIndex is used; an out-of-range or
            // -1 value falls back to the default category's index.
            if (n == -1)
                n = GetProvider().Get(Defs.PN.LastCategoryIndex, comboBox.SelectedIndex);
            if (n >= comboBox.Items.Count || n == -1)
                comboBox.SelectedIndex = GetCategoryIndex(presetCollection.DefaultCategory);
            else
                comboBox.SelectedIndex = n;
        }
        private void UpdatePresetList(int index)
        {
            IList<Preset> presets;
            string categoryName;
            int oldIndex;
            int lastIndex;
            // An index past the last category wraps to the first, while -1 means no category and
            // leaves the list unchanged.
            if (index >= presetCollection.Categories.Count)
                index = 0;
            if (index == -1)
                return;
            oldIndex = doubleCombo.SelectedIndex;
            categoryName = presetCollection.Categories[index];
            presets = new List<Preset>();
            // Presets keep the collection's order, filtered by exact category name.
            foreach (Preset p in presetCollection.Presets)
                if (p.Category == categoryName)
                    presets.Add(p);
            doubleCombo.SetItems(GuiLib.CreateCustomItemsList(presets));
            // The previous preset position is kept when the new list is long enough; otherwise the
            // stored LastPresetIndex is tried, then the first item, so an old index 4 in a
            // three-preset category falls back to the stored index.
            if (oldIndex < doubleCombo.Items.Count && oldIndex != -1)
                doubleCombo.SelectedIndex = oldIndex;
            else if (doubleCombo.Items.Count > 0)
            {
                lastIndex = GetProvider().Get(Defs.PN.LastPresetIndex, 0);
                if (lastIndex != -1 && doubleCombo.Items.Count > lastIndex)
                    doubleCombo.SelectedIndex = lastIndex;
                else
                    doubleCombo.SelectedIndex = 0;
            }
            doubleCombo.Refresh();
        }
        /// <summary>
        /// The output folder is whatever text the box holds, unchecked.
        /// </summary>
        private string GetOutputDirectory()
        {
            return textBox.Text;
        }
        /// <summary>
        /// Returns -1 when the category is not in the list.
        /// </summary>
        private int GetCategoryIndex(string category)
        {
            return presetCollection.Categories.IndexOf(category);
        }
        #endregion
    }
}
