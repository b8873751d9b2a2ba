using System;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Text;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Controls;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Resources;
using DVDVideoSoft.Utils;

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

			// The controller may complete the main action itself. A null result counts as not
			// handled, and the normal conversion below then runs.
			object actionResult = n.DoAction(Defs.ACT.OnMainAction, this, GetSelectedFileNames(), null);
			bool mainActionResult = (null == actionResult) ? false : (bool) actionResult;

			if (mainActionResult)
			{
				if (Log.IsInfoEnabled)
				{
					Log.Info("OnBtnConvert: Main action has been completed by the controller.");
				}
				return;
			}

			PrepareProgressForm(GetProgressOwner());

			// This display mode is provisional and based on the selected rows only. It is set
			// again once the conversion items exist.
			bool changeByDragN = (NhKBXOYvr9.SelectedItems.Count > 1);
			GetProgressForm().DisplayMode = changeByDragN ? 
				ProgressDisplayMode.ProgressDetailed :
				ProgressDisplayMode.ProgressSimple;

			UPdBQIDSCv = CreateConversionItems(false);

			StringBuilder sb = new StringBuilder();

			#region log block
			if (Log.IsDebugEnabled)
			{
				Log.Debug("OnBtnConvert: Conversion items created:");
			}

			foreach (ConversionItem ci in UPdBQIDSCv)
			{
				sb.Remove(0, sb.Length);
				sb.AppendFormat("OutFile = {0}", ci.OutFileName);

				TrackSet trackSet = ci.TrackSet as TrackSet;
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

			n.DoAction(Defs.ACT.OnCreateConversionItems, this, UPdBQIDSCv, null);

			// The controller may have changed the item list, so the mode is recomputed from the
			// final count. For example, 3 items give the detailed view and 1 gives the simple
			// view.
			GetProgressForm().DisplayMode = (UPdBQIDSCv.Count > 1) ? 
				ProgressDisplayMode.ProgressDetailed :
				ProgressDisplayMode.ProgressSimple;

			CheckInfo(UPdBQIDSCv);

			GetProgressForm().ShowProgressForm(GetProgressOwner());
			// The field holds the items only while this handler builds and hands them over.
			UPdBQIDSCv = null;
		}

		void OnBtnAdd(object sender, EventArgs e)
		{
			AddItems(null);
		}

		void AddItems(IList<string> fileNames)
		{
			StringBuilder sb = new StringBuilder();

			DialogResult dialogResult;

			/*
			 * Select file(s) iff fileNames argument is null. Otherwise, use the list given.
			 */
			if (null == fileNames)
			{
				dialogResult = AWnB3twcSj.ShowDialog();
				fileNames = AWnB3twcSj.FileNames;
			}
			else
			{
				// An empty list is treated like a cancelled dialog, so nothing is added.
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

				if (fileNames.Count > 10 || (fileNames.Count + NhKBXOYvr9.Items.Count) > 10)
				{
					NhKBXOYvr9.Visible = false;
				}

				foreach(string fileName in fileNames)
				{
					try
					{
						AddItemToList(fileName);
					}
					catch(FileAdditionException fae)
					{

						// Failed files are collected and reported together in one message after
						// the loop. Duplicates get an extra note.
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

			// Visibility is restored on every path, including when the dialog was cancelled.
			NhKBXOYvr9.Visible = true;

			// The last row is selected and scrolled into view, which is normally the most recently
			// added file.
			if (NhKBXOYvr9.Items.Count > 0)
			{
				NhKBXOYvr9.SelectedItems.Clear();
				NhKBXOYvr9.Items[NhKBXOYvr9.Items.Count -1].Selected = true;
				NhKBXOYvr9.Select();
				NhKBXOYvr9.Items[NhKBXOYvr9.Items.Count -1].Focused = true;
				NhKBXOYvr9.EnsureVisible(NhKBXOYvr9.Items.Count -1);
				U7eBh1OXgs.UpdateFileListItemsMovedState();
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

			// The controller is notified after every add attempt, even if nothing was added.
			n.DoAction(Defs.ACT.ItemsChanged, this, null, null);
		}

		private void UpdatePlayedFileIndex()
		{
			// The played index stays -1 unless exactly one row is selected.
			GSlBZdBWoA = -1;

			if (NhKBXOYvr9.Items.Count != 0 && NhKBXOYvr9.SelectedItems.Count == 1)
			{
				GSlBZdBWoA = NhKBXOYvr9.SelectedItems[0].Index;
			}

			UpdateAudioControls();
		}

		private void OnBtnRemove(object sender, EventArgs e)
		{
			NhKBXOYvr9.BeginUpdate();

			int count = NhKBXOYvr9.SelectedItems.Count;
			if (count < 1)
			{
				// EndUpdate must balance the BeginUpdate above, even on this early return.
				NhKBXOYvr9.EndUpdate();
				return;
			}

			// The first selected index is remembered so that a neighbouring row can be selected
			// after removal.
			int index = NhKBXOYvr9.SelectedItems[0].Index;

			// The count is captured before the loop because each removal shrinks SelectedItems.
			// Index 0 is always the next selected row.
			for (int i = 0; i < count; i++)
			{
				// The row being played is toggled through the play handler before it is removed.
				if (r.FileName == NhKBXOYvr9.SelectedItems[0].Name)
				{
					OnPlayAudioClick(EDhVwtH18T, new EventArgs());
				}

				NhKBXOYvr9.SelectedItems[0].Remove();
			}

			if (NhKBXOYvr9.Focused && NhKBXOYvr9.FocusedItem != null)
			{
				NhKBXOYvr9.FocusedItem.Selected = true;
				NhKBXOYvr9.FocusedItem.EnsureVisible();
			}
			else if (NhKBXOYvr9.Items.Count != 0)
			{
				// The index is clamped when the removed rows were at the end. For example, with 5
				// rows, removing rows 3 and 4 leaves 3 rows, so index 3 becomes 2.
				if (index >= NhKBXOYvr9.Items.Count)
				{
					index = NhKBXOYvr9.Items.Count - 1;
				}

				NhKBXOYvr9.Items[index].Focused = true;
				NhKBXOYvr9.Items[index].Selected = true;
			}

			NhKBXOYvr9.EndUpdate();
			NhKBXOYvr9.Select();

			U7eBh1OXgs.UpdateFileListItemsMovedState();
			UpdatePlayedFileIndex();

			if (Log.IsTraceEnabled)
			{
				Log.Trace("Main.OnBtnRemove: Requesting controller to continue with removed files...");
			}

			n.DoAction(Defs.ACT.ItemsChanged, this, null, null);
		}

		private void OnStopAudio(object sender, EventArgs e)
		{
			XcdVPpMd7G.Stop();
			// Stopping and then starting the timer restarts its interval.
			XcdVPpMd7G.Start();

			NhKBXOYvr9.Refresh(false);

			// Closing is skipped when nothing is open, and the menu text is then left unchanged.
			if (!r.IsOpen)
			{
				return;
			}

			r.Close();
			EDhVwtH18T.Text = GetPlayMenuText();
		}

		private void OnAudioTrackClick(object sender, EventArgs e)
		{
			ConversionItem item = GetSelectedConversionItem();
			if (item == null)
			{
				return;
			}

			int trackId = 0;
			ConversionInfo info = (ConversionInfo) item.Info;
			info.SelectedAudioTrackIds[0] = trackId;

			(sender as ToolStripMenuItem).Checked = true;
		}

		private void OnBtnClear(object sender, EventArgs e)
		{
			NhKBXOYvr9.Items.Clear();
			U7eBh1OXgs.UpdateFileListItemsMovedState();
			UpdatePlayedFileIndex();
		}

		private void OnBtnSaveClick(object sender, EventArgs e)
		{
			if (this.gShV5toPQO.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}

			StreamWriter sw = new StreamWriter(gShV5toPQO.FileName);
			StringBuilder sb = new StringBuilder();
			int count = NhKBXOYvr9.Items.Count;
			for (int i = 0; i < count; i++)
			{
				// Each row's input path is written as one line, in list order. The load handler
				// reads this format back.
				sb.Append(((ConversionItem) NhKBXOYvr9.Items[i].Tag).InFileName);
				sw.WriteLine(sb.ToString());
				sb.Length = 0;
			}
			sw.Close();
		}

		private void OnLoadFormatsClick(object sender, EventArgs e)
		{
			if (this.sQRVmMHxPR.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}

			// The current list is emptied before loading, so the loaded file replaces it rather
			// than appending to it.
			OnBtnClear(sender, e);

			StringBuilder sb = new StringBuilder();
			TextReader sr = new StreamReader(sQRVmMHxPR.FileName);
			
			string fileName = sr.ReadLine();
			// Reading stops at the end of the file or at the first empty line. Any lines after an
			// empty line are ignored.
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
