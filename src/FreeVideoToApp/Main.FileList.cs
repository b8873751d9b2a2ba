/*
 * Event handlers for the main form's file list: adding files from a dialog or a given list,
 * removing and clearing rows, saving the input paths to a text file and loading them back, and
 * starting a conversion. Conversion first offers the selected file names to the extender. Only
 * when it returns null or false does the form build conversion items, pass them to the extender,
 * convert them and show the progress form. Adding and removing report to the extender with
 * ItemsChanged. Removing and clearing refresh the played-file index and the play menu text.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Text;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region Event handlers

		void OnBtnConvert(object sender, EventArgs e)
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace("OnBtnConvert: Started.");
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace("OnBtnConvert: Requesting controller to perform the main action...");
			}

			// A null result counts as false, so the form converts the items itself unless the
			// extender returns true.
			object actionResult = extender.DoAction(Defs.ACT.OnMainAction, this, GetSelectedFileNames(), null);
			bool mainActionResult = (null == actionResult) ? false : (bool) actionResult;

			if (mainActionResult)
			{
				if (Log.IsInfoEnabled)
				{
					Log.Info("OnBtnConvert: Main action has been completed by the controller.");
				}
				return;
			}

			// The progress form is hidden and cleared and given this form as owner before any
			// display mode is set on it.
			PrepareProgressForm(GetProgressOwner());

			bool manySelected = (fileListView.SelectedItems.Count > 1);
			GetProgressForm().DisplayMode = manySelected ? 
				ProgressDisplayMode.ProgressDetailed :
				ProgressDisplayMode.ProgressSimple;

			conversionItems = GetConversionItems(false);

			StringBuilder sb = new StringBuilder();

			#region log block
			if (Log.IsDebugEnabled)
			{
				Log.Debug("OnBtnConvert: Conversion items created:");
			}

			foreach (ConversionItem ci in conversionItems)
			{
				// One builder is reused, so it is emptied at the start of each item's log line.
				sb.Remove(0, sb.Length);
				sb.AppendFormat("OutFile = {0}", ci.OutFileName);

				TrackSet trackSet = ci.TrackSet as TrackSet;
				// The track count is logged only when a track set exists and has other than
				// exactly one track.
				if (trackSet != null && trackSet.Tracks.Count != 1)
				{
					sb.AppendFormat(", Tracks = {0}", trackSet.Tracks.Count);
				}

				if (Log.IsDebugEnabled)
				{
					Log.Debug(sb.ToString());
				}
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace("OnCreateConversionItemsCompleted: Requesting controller to continue with created conversion items...");
			}
			#endregion log block

			extender.DoAction(Defs.ACT.OnCreateConversionItems, this, conversionItems, null);

			// The display mode is chosen again from the number of conversion items as they stand
			// after the extender call, not from the selected row count.
			GetProgressForm().DisplayMode = (conversionItems.Count > 1) ? 
				ProgressDisplayMode.ProgressDetailed :
				ProgressDisplayMode.ProgressSimple;

			ConvertItems(conversionItems);

			GetProgressForm().ShowProgressForm(GetProgressOwner());
			conversionItems = null;
		}

		void OnBtnAdd(object sender, EventArgs e)
		{
			AddItems(null);
		}

		/// <summary>
		/// A null list opens the file dialog. A non-empty list counts as OK and an empty one as
		/// Cancel. On Cancel nothing is added, but the list is still made visible and ItemsChanged
		/// is still raised.
		/// </summary>
		void AddItems(IList<string> fileNames)
		{
			StringBuilder sb = new StringBuilder();

			DialogResult dialogResult;

			/*
			 * Select file(s) iff fileNames argument is null. Otherwise, use the list given.
			 */
			if (null == fileNames)
			{
				dialogResult = openFileDialog.ShowDialog();
				fileNames = openFileDialog.FileNames;
			}
			else
			{
				dialogResult = (fileNames.Count > 0) ? DialogResult.OK : DialogResult.Cancel;
			}

			if (dialogResult == DialogResult.OK)
			{
				UseWaitCursor = true;
				Refresh();

				Cursor.Current = Cursors.WaitCursor;

				/*
				 * Avoid drawing the controls each time we add an item. This avoids flickering effect we get
				 * moving up/down as the list is long.
				 */

				if (fileNames.Count > 10 || (fileNames.Count + fileListView.Items.Count) > 10)
				{
					fileListView.Visible = false;
				}

				// Each file is tried on its own, so one failure does not stop the rest. Failed
				// names go into the message text, and only the AlreadyExist case gets a reason
				// appended.
				foreach(string fileName in fileNames)
				{
					try
					{
						AddItemToList(fileName);
					}
					catch(FileAdditionException fae)
					{

						sb.AppendFormat("\r\n\t{0}", Path.GetFileName(fileName));

						if (fae.ErrorType == FileAdditionException.ErrorTypeEnum.AlreadyExist)
						{
							sb.Append(": File exists in the list.");
						}
						else
						{
							if (Log.IsErrorEnabled)
							{
								Log.Error("OpenClick: FileAdditionException in the openFileDialog_FileOk(): " + fae.Message);
							}
						}
					}
					catch(Exception x)
					{
						sb.AppendFormat("\r\n\t{0}", Path.GetFileName(fileName));

						if (Log.IsErrorEnabled)
						{
							Log.Error("OpenClick: Unknown exception in the openFileDialog_FileOk(): ("+ fileName +") "+ x.Message);
						}
					}
				}
			}

			// This runs even when the dialog was cancelled, so the list is never left hidden.
			fileListView.Visible = true;

			// The last row, normally the newest one, is selected, focused and scrolled into view.
			if (fileListView.Items.Count > 0)
			{
				fileListView.SelectedItems.Clear();
				fileListView.Items[fileListView.Items.Count -1].Selected = true;
				fileListView.Select();
				fileListView.Items[fileListView.Items.Count -1].Focused = true;
				fileListView.EnsureVisible(fileListView.Items.Count -1);
				layoutAdjuster.AdjustListView();
			}

			Cursor.Current = Cursors.Default;
			UseWaitCursor = false;

			if (sb.Length > 0)
			{
				MessageBox.Show(this, CommonData.FilesNotOpened + ":\r\n" + sb.ToString(), CommonData.Error, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace("Main.OpenClick: Requesting controller to continue with added files...");
			}

			extender.DoAction(Defs.ACT.ItemsChanged, this, null, null);
		}

		private void UpdatePlayedFileIndex()
		{
			// -1 stands for no file, used whenever zero or several rows are selected.
			playedFileIndex = -1;

			if (fileListView.Items.Count != 0 && fileListView.SelectedItems.Count == 1)
			{
				playedFileIndex = fileListView.SelectedItems[0].Index;
			}

			UpdateAudioControls();
		}

		private void UpdateAudioControls()
		{
			menuItem1.Text = audioPlayer.IsOpen ? Resources.MENU_STOP : GetPlayMenuText();
		}

		private static string GetPlayMenuText()
		{
			return Resources.MENU_PLAY;
		}

		private IList<string> GetSelectedFileNames()
		{
			List<string> fileNames = new List<string>();
			foreach (ListViewItem item in fileListView.SelectedItems)
				fileNames.Add(item.Text);
			return fileNames;
		}

		private Form GetProgressOwner()
		{
			return this;
		}

		private void PrepareProgressForm(Form owner)
		{
			GetProgressForm().HideAndClear();
			GetProgressForm().Owner = owner;
		}

		/// <summary>
		/// Each pass removes SelectedItems[0], because removing a row shrinks the selection. The
		/// count is therefore read once, before the loop.
		/// </summary>
		private void OnBtnRemove(object sender, EventArgs e)
		{
			fileListView.BeginUpdate();

			int count = fileListView.SelectedItems.Count;
			if (count < 1)
			{
				// EndUpdate must match the BeginUpdate above on this early return as well.
				fileListView.EndUpdate();
				return;
			}

			// The first selected index is kept so a nearby row can be selected afterwards. For
			// example, removing rows 3 and 4 of 5 leaves 3 rows, and index 3 is clamped to 2.
			int index = fileListView.SelectedItems[0].Index;

			for (int i = 0; i < count; i++)
			{
				// If the row being removed is the file open in the audio player, the play handler
				// runs first.
				if (audioPlayer.FileName == fileListView.SelectedItems[0].Text)
				{
					OnPlayClick(menuItem1, new EventArgs());
				}

				fileListView.SelectedItems[0].Remove();
			}

			// A focused row that survived the removal takes precedence over the remembered index.
			if (fileListView.Focused && fileListView.FocusedItem != null)
			{
				fileListView.FocusedItem.Selected = true;
				fileListView.FocusedItem.EnsureVisible();
			}
			else if (fileListView.Items.Count != 0)
			{
				if (index >= fileListView.Items.Count)
				{
					index = fileListView.Items.Count - 1;
				}

				fileListView.Items[index].Focused = true;
				fileListView.Items[index].Selected = true;
			}

			fileListView.EndUpdate();
			fileListView.Select();

			layoutAdjuster.AdjustListView();
			UpdatePlayedFileIndex();

			if (Log.IsTraceEnabled)
			{
				Log.Trace("Main.OnBtnRemove: Requesting controller to continue with removed files...");
			}

			extender.DoAction(Defs.ACT.ItemsChanged, this, null, null);
		}

		private void OnStopAudio(object sender, EventArgs e)
		{
			// timer1 is restarted from zero, and the list is redrawn even when no audio is open.
			timer1.Stop();
			timer1.Start();

			fileListView.Refresh(false);

			if (!audioPlayer.IsOpen)
			{
				return;
			}

			audioPlayer.Close();
			menuItem1.Text = GetPlayMenuText();
		}

		private void OnAudioTrackClick(object sender, EventArgs e)
		{
			ConversionItem item = GetSelectedConversionItem();
			if (item == null)
			{
				return;
			}

			// The clicked menu item's Tag holds the track id as an int, which becomes the first
			// selected audio track.
			int trackId = (int)(sender as ToolStripItem).Tag;
			ConversionInfo info = item.Info;
			info.SelectedAudioTrackIds[0] = trackId;

			(sender as ToolStripMenuItem).Checked = true;
		}

		private void OnBtnClear(object sender, EventArgs e)
		{
			fileListView.Items.Clear();
			layoutAdjuster.AdjustListView();
			UpdatePlayedFileIndex();
		}

		private void OnBtnSaveClick(object sender, EventArgs e)
		{
			if (this.saveFileDialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}

			// Writes one input path per line, in list order, taken from the ConversionItem in each
			// row's Tag. The finally block closes the writer even if a row fails.
			StreamWriter sw = new StreamWriter(saveFileDialog.FileName);
			StringBuilder sb = new StringBuilder();
			int count = fileListView.Items.Count;
			try
			{
				for (int i = 0; i < count; i++)
				{
					sb.Append(((ConversionItem) fileListView.Items[i].Tag).InFileName);
					sw.WriteLine(sb.ToString());
					sb.Length = 0;
				}
			}
			finally
			{
				sw.Close();
			}
		}

		private void OnLoadFormatsClick(object sender, EventArgs e)
		{
			if (this.openFileDialog2.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}

			// The list is cleared first, so the loaded file replaces the current rows.
			OnBtnClear(sender, e);

			StringBuilder sb = new StringBuilder();
			TextReader sr = new StreamReader(openFileDialog2.FileName);
			
			string fileName = sr.ReadLine();
			// Reading stops at end of file or at the first empty line, so lines after a blank line
			// are not loaded.
			while(!string.IsNullOrEmpty(fileName))
			{
				try
				{
					AddItemToList(fileName);
				}
				catch(FileAdditionException fae)
				{
					sb.AppendFormat("\r\n\t{0}", Path.GetFileName(fileName));

					if (fae.ErrorType == FileAdditionException.ErrorTypeEnum.AlreadyExist)
					{
						sb.Append(": File exists in the list.");
					}
					else
					{
						if (Log.IsErrorEnabled)
						{
							Log.Error("OpenClick: FileAdditionException in the openFileDialog_FileOk(): " + fae.Message);
						}
					}
				}
				catch(Exception)
				{
					// Unlike in AddItems, other exceptions here only record the file name and are
					// not logged.
					sb.AppendFormat("\r\n\t{0}", Path.GetFileName(fileName));
				}

				fileName = sr.ReadLine();
			}

			sr.Close();

			if (sb.Length > 0)
			{
				MessageBox.Show(CommonData.FilesNotOpened + ":\r\n" + sb.ToString(), CommonData.Error);
			}
		}
		#endregion Event handlers
	}
}
