/*
 * Handles the part of the main form that turns rows in the file list into conversion jobs. It also
 * re-applies culture and theme settings. AddItemToList opens each file with the converter to read
 * its video track, duration, frame rate, audio tracks and tags. It stores these as a
 * ConversionItem in the row's Tag. GetConversionItems later reads those Tags and gives each one a
 * unique output path with the selected preset's extension. ConvertItems passes a list of items and
 * the selected preset to the converter, together with a flag for iTunes playlist creation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using AlnoZa.AVConverter;
using AlnoZa.DialogForms;
using AlnoZa.VideoFileToIPOD;


namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Reapplies every culture-dependent piece of the form: the title, the format combo layout,
		/// the progress caption and the category and preset lists. Layout steps run only once the
		/// layout adjuster is initialized.
		/// </summary>
		public override void SetCulture(string culture)
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace(string.Concat("Culture changed for ", culture));
			}
			Text = GetAppTitleWithVersion();
			if (this.layoutAdjuster.Initialized)
			{
				// The flag passed here is true only when exactly one category exists and it
				// matches the looked-up table string.
				this.layoutAdjuster.AdjustFormatCombo(presetCollection.Categories.Count == 1 && presetCollection.Categories[0] == HiddenStrings.StringTable.Lookup(2560));
			}
			GetProgressForm().SetCaptionBase(Res.GetString("uiProgressDlgTitleConverting"), true);
			// The handler is detached while UpdateLists runs and attached again afterwards, so the
			// list refill does not fire it.
			comboBox.SelectedIndexChanged -= new EventHandler(this.comboBoxCategory_SelectedIndexChanged);
			UpdateLists();
			comboBox.SelectedIndexChanged += new EventHandler(this.comboBoxCategory_SelectedIndexChanged);
			if (this.layoutAdjuster.Initialized)
			{
				this.layoutAdjuster.SetTheme(themeLoader.IsBorderless);
				this.layoutAdjuster.AdjustOnDpiChange();
			}
			if (Log.IsTraceEnabled)
			{
				Log.Trace(HiddenStrings.StringTable.Lookup(2566));
			}
			// Extensions get the culture-change action before the list is refreshed. When rows
			// exist, the file-progress timer handler is then called directly, without waiting for
			// the timer.
			extender.DoAction(Defs.ACT.OnCultureChanged, this, hasShown, null);
			if (fileListView.Items.Count > 0)
			{
				OnTimerFilesProgress(fileListView, new EventArgs());
			}
		}

		public override void SetTheme(bool createBackgrounds)
		{
			// Nothing changes until a theme is loaded, and the base SetTheme is not called either
			// in that case.
			if (!themeLoader.Loaded)
			{
				return;
			}
			fileListView.BorderStyle = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;
			textBox.BorderStyle = (themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D);
			base.SetTheme(createBackgrounds);
		}

		/// <summary>
		/// Playlist creation needs all four of these conditions: iTunes is allowed, the
		/// CreateITunesPlaylist property equals 1, the playlist-enabled property is true, and the
		/// preset extension is MP3 or the looked-up extension. Any exception while reading a
		/// property leaves that part false.
		/// </summary>
		private void ConvertItems(IList<ConversionItem> items)
		{
			if (Log.IsDebugEnabled)
			{
				Log.Debug("ConvertItems.");
			}
			bool isMp3 = GetSelectedPreset().Extension.ToLower() == AudioFormat.GetFormatExt(AudioFormat.ID.MP3);
			bool useItunesPlaylistCreation = false;
			try
			{
				useItunesPlaylistCreation = IsItunesAllowed()
					&& appProps.GetInt(Defs.PN.CreateITunesPlaylist.ToString()) == 1;
			}
			catch
			{
			}

			bool itunesPlaylistEnabled = false;
			try
			{
				itunesPlaylistEnabled = FormattingFunctions.IsTrueValue(propman[Main.iTunesPlaylistEnabled_PN]);
			}
			catch
			{
			}

			useItunesPlaylistCreation &= itunesPlaylistEnabled;
			useItunesPlaylistCreation &= isMp3
				|| GetSelectedPreset().Extension.ToLower() == HiddenStrings.StringTable.Lookup(2666);

			// Progress starts at 1 for both the current and the total bar before the converter
			// begins.
			conversionProgressForm = GetProgressForm();
			conversionProgressForm.SetProgress(1);
			conversionProgressForm.SetTotalProgress(1);
			Preset selectedPreset = GetSelectedPreset();
			if (Log.IsInfoEnabled)
			{
				Log.Info(string.Format("\r\nFile added by extension to conversion list\r\nPreset: {0}\r\nDestination: {1}", selectedPreset.Name, selectedPreset.Description));
			}
			GetConverter().Convert(items, selectedPreset, useItunesPlaylistCreation);
			if (Log.IsDebugEnabled)
			{
				Log.Debug("ConvertItems done.");
			}
		}

		/// <summary>
		/// Returns null when nothing is selected in the preset combo.
		/// </summary>
		private Preset GetSelectedPreset()
		{
			if (doubleCombo.SelectedItem == null)
			{
				return null;
			}
			return (doubleCombo.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
		}

		/// <summary>
		/// Builds the output path from the output directory and a safe name made by the name-format
		/// form. The item is changed in place and returned.
		/// </summary>
		private ConversionItem ApplyDefaultOutFilename(ConversionItem conversionItem)
		{
			conversionItem.OutFileName = Path.Combine(GetOutputDirectory(), FileUtils.MakeSafeName(GetNameFormatForm().MakeName(Path.GetFileName(conversionItem.FileName), true)));
			return conversionItem;
		}

		/// <summary>
		/// Index i counts within the selected items or within all items, depending on
		/// selectedItemsOnly. The ConversionItem taken from the row's Tag is changed in place. For
		/// example, if "clip.mp4" already exists on disk, it gets an index appended. If that name's
		/// stem was already used earlier in this batch, an index is appended to the stem again.
		/// Finally, the extension is replaced when it differs, ignoring case, from the preset's
		/// extension.
		/// </summary>
		private ConversionItem PreProcessConvertedItem(int i, string extension, bool selectedItemsOnly, List<string> addedNames)
		{
			ConversionItem conversionItem = selectedItemsOnly ? (ConversionItem)fileListView.SelectedItems[i].Tag : (ConversionItem)fileListView.Items[i].Tag;
			ApplyDefaultOutFilename(conversionItem);
			if (File.Exists(conversionItem.OutFileName))
			{
				conversionItem.OutFileName = FileUtils.AppendIndexToFileName(conversionItem.OutFileName);
			}
			string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(conversionItem.OutFileName);
			if (addedNames.Contains(fileNameWithoutExtension))
			{
				conversionItem.OutFileName = Path.GetDirectoryName(conversionItem.OutFileName) + "\\" + FileUtils.AppendIndexToFileName(fileNameWithoutExtension) + Path.GetExtension(conversionItem.OutFileName);
			}
			if (Path.GetExtension(conversionItem.OutFileName).ToLower() != extension.ToLower())
			{
				conversionItem.OutFileName = Path.ChangeExtension(conversionItem.OutFileName, extension);
			}
			return conversionItem;
		}

		/// <summary>
		/// Assigns items to the selected rows by position, so items must hold at least as many
		/// entries as there are selected rows.
		/// </summary>
		private void ApplyConvertedItems(IList<ConversionItem> items)
		{
			for (int i = 0; i < fileListView.SelectedItems.Count; i++)
			{
				fileListView.SelectedItems[i].Tag = items[i];
			}
		}

		/// <summary>
		/// usedOutputNames collects each finished stem in list order, so later rows whose name
		/// would clash get an index. list[i] is always the item just added, because the list grows
		/// by one per pass.
		/// </summary>
		private IList<ConversionItem> GetConversionItems(bool selectedItemsOnly)
		{
			List<ConversionItem> list = new List<ConversionItem>();
			Preset preset = GetSelectedPreset();
			List<string> usedOutputNames = new List<string>();
			if (selectedItemsOnly)
			{
				for (int i = 0; i < fileListView.SelectedItems.Count; i++)
				{
					list.Add(PreProcessConvertedItem(i, preset.Extension, selectedItemsOnly, usedOutputNames));
					usedOutputNames.Add(Path.GetFileNameWithoutExtension(list[i].OutFileName));
				}
			}
			else
			{
				for (int itemIndex = 0; itemIndex < fileListView.Items.Count; itemIndex++)
				{
					list.Add(PreProcessConvertedItem(itemIndex, preset.Extension, selectedItemsOnly, usedOutputNames));
					usedOutputNames.Add(Path.GetFileNameWithoutExtension(list[itemIndex].OutFileName));
				}
			}
			return list;
		}

		public void AddItemToList(string fileName)
		{
			// Duplicates are found by a case-insensitive comparison between each row Tag's
			// ToString and the new file name.
			foreach (ListViewItem existingItem in fileListView.Items)
			{
				if (string.Compare(existingItem.Tag.ToString(), fileName, true) == 0)
				{
					throw new FileAdditionException("", FileAdditionException.ErrorTypeEnum.AlreadyExist);
				}
			}

			GetConverter().Open(fileName);
			// -1 marks "duration unknown". It stays -1 when reading it throws, and then the
			// placeholder text is shown.
			double durationSeconds = -1d;
			ConversionInfo conversionInfo = new ConversionInfo();
			try
			{
				conversionInfo.SelectedVideoTrackId = GetConverter().FirstVideoTrackIndex;
			}
			catch (Exception trackError)
			{
				if (Log.IsErrorEnabled)
				{
					Log.Error(string.Concat("\r\nSetting selected video track error:", trackError.Message));
				}
			}
			try
			{
				durationSeconds = avConverter.Duration;
				conversionInfo.Duration = durationSeconds;
				conversionInfo.OriginalFrameRate = avConverter.OriginalFrameRate;
			}
			catch (Exception ex)
			{
				if (Log.IsErrorEnabled)
				{
					Log.Error(string.Concat(HiddenStrings.StringTable.Lookup(2814), ex.Message));
				}
			}

			string text;
			if (durationSeconds == -1d)
			{
				text = HiddenStrings.StringTable.Lookup(2914);
			}
			else
			{
				// Seconds are converted to 100-ns ticks and cut to hh:mm:ss. For example, 83.5 s
				// gives 835,000,000 ticks, which prints as "00:01:23.5000000" and is shown as
				// "00:01:23".
				TimeSpan duration = new TimeSpan((long)(durationSeconds * Math.Pow(10d, 7d)));
				text = duration.ToString().Substring(0, 8);
			}

			if (Log.IsInfoEnabled)
			{
				StringBuilder message = new StringBuilder();
				// File size in bytes divided twice by 1024 gives MB, for example 5,242,880 bytes
				// becomes 5.
				double sizeMb = new FileInfo(fileName).Length / 1024f / 1024f;
				message.AppendFormat("\r\nFile3 added to list:\r\nfileName:{0}\r\nduration:{1}\r\nsize:{2}MB", fileName, durationSeconds.ToString(), sizeMb);
				Log.Info(message.ToString());
			}

			ListViewItem listViewItem = fileListView.Items.Add(fileName);
			listViewItem.SubItems.Add(text);
			GetNameFormatForm().Extension = GetMakenameExtension();
			// The audio tracks are read before Close, while the file is still open in the
			// converter.
			TrackSet tracks = GetConverter().GetAudioTracks() as TrackSet;
			GetConverter().Close();
			// When any audio track exists, the first one (index 0) is selected. Otherwise the
			// selection list is cleared.
			if (tracks.Tracks.Count > 0)
			{
				conversionInfo.SelectedAudioTrackIds[0] = 0;
			}
			else
			{
				ClearIntList(conversionInfo.SelectedAudioTrackIds);
			}

			// Tags are read only when a tags writer exists and the format is taggable. A read
			// error is logged, and the item then keeps empty tag fields.
			if (GetTagsWriter() != null && AlnoZa.Utils.VideoDefs.IsTaggableFormat(fileName))
			{
				try
				{
					TagsInfo tagsInfo = (GetTagsWriter() as IMediaTagsReader).Read(fileName);
					if (tagsInfo != null)
					{
						conversionInfo.Album = tagsInfo.Album;
						conversionInfo.Artist = tagsInfo.Artist;
						conversionInfo.ArtworkFileName = tagsInfo.ArtworkFileName;
						conversionInfo.Comment = tagsInfo.Comment;
						conversionInfo.Genre = tagsInfo.Genre;
						conversionInfo.Title = tagsInfo.Title;
						conversionInfo.Track = tagsInfo.Track;
						conversionInfo.Year = tagsInfo.Year;
					}
				}
				catch (Exception tagsError)
				{
					if (Log.IsErrorEnabled)
					{
						Log.Error(string.Concat("\r\nGetting tags from file error:", tagsError.Message));
					}
				}
			}

			listViewItem.Tag = new ConversionItem(fileName, Path.GetFileName(fileName), conversionInfo, tracks);
			// The newly added row becomes the played file, and extensions are notified after the
			// Tag is set.
			playedFileIndex = GetListViewItemIndex(listViewItem);
			if (Log.IsTraceEnabled)
			{
				Log.Trace("~AddItemToList()");
			}
			extender.DoAction(Defs.ACT.AddItem, this, null, null);
		}

		/// <summary>
		/// The result is cached in itunesAllowed after the first call. An exception while checking
		/// the installation is cached as false.
		/// </summary>
		private bool IsItunesAllowed()
		{
			if (itunesAllowed != null)
			{
				return (bool)itunesAllowed;
			}
			itunesAllowed = false;
			try
			{
				itunesAllowed = iTunesHelper.IsITtunesInstalled;
			}
			catch
			{
			}
			return (bool)itunesAllowed;
		}

		private string GetMakenameExtension()
		{
			Preset selectedPreset = GetSelectedPreset();
			string result;
			if (selectedPreset != null)
			{
				result = selectedPreset.Extension;
			}
			else
			{
				result = "";
			}
			return result;
		}

		/// <summary>
		/// Returns null unless exactly one row is selected.
		/// </summary>
		private ConversionItem GetSelectedConversionItem()
		{
			if (fileListView.SelectedItems.Count != 1)
			{
				return null;
			}
			return (ConversionItem)fileListView.SelectedItems[0].Tag;
		}

		/// <summary>
		/// When the preset is not in the current preset list, it is looked up in the whole
		/// collection. If found there, its category is selected and the preset list is searched
		/// again. A preset that is in neither list leaves the selection unchanged.
		/// </summary>
		private void SelectPreset(Preset selPreset)
		{
			int index = doubleCombo.IndexOf(selPreset);
			if (index == -1)
			{
				index = presetCollection.Presets.IndexOf(selPreset);
				if (index == -1)
				{
					return;
				}
				comboBox.SelectedIndex = GetCategoryIndex(selPreset.Category);
				index = doubleCombo.IndexOf(selPreset);
			}
			doubleCombo.SelectedIndex = index;
			RefreshControl(doubleCombo);
		}

		private void dlgPath_Click(object sender, EventArgs e)
		{
			// The text box is updated only when the dialog returns OK.
			if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			textBox.Text = folderBrowserDialog.SelectedPath;
			textBox.Focus();
		}

		private void btnOpenFolder_Click(object sender, EventArgs e)
		{
			string text = GetOutputDirectory();
			// The directory is created first, which does nothing when it already exists, so
			// opening a folder that is not there yet still works.
			Directory.CreateDirectory(text);
			FileUtils.OpenDirectory(text);
		}
	}
}
