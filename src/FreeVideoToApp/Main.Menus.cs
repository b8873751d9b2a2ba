/*
 * Wires the main window's option dialogs, the file-list context menu and audio playback to menu
 * and mouse events. Before the options form opens, the click handler copies current state into
 * appProps: iTunes availability, themes, culture and version. It raises the extender's before- and
 * after-configuration actions around the modal form and writes to the registry only on OK. The
 * context menu is rebuilt from the current selection on each opening, including an audio-track
 * submenu. The play handler uses the built-in player for playable files and hands other paths to
 * the shell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;
using TrackSet = AlnoZa.Utils.TrackSet;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region Main menu (code for options)

		/// <summary>Invokes settings dialog.</summary>
		private void OnOptionsClick(object sender, EventArgs e)
		{
			if (Log.IsDebugEnabled)
				Log.Debug(HiddenStrings.StringTable.Lookup(4188));

			// The iTunes-installed flag is computed only when the playlist property holds a value
			// other than the two looked-up strings; an empty value or either of those strings
			// forces it to false.
			string playlistEnabled = propman[iTunesPlaylistEnabled_PN];
			if (!IsNullOrEmpty(playlistEnabled)
				&& playlistEnabled != HiddenStrings.StringTable.Lookup(4236)
				&& playlistEnabled != HiddenStrings.StringTable.Lookup(4250))
				appProps.Set(OptionsForm.ITunesInstalled_PN, IsItunesAllowed());
			else
				appProps.Set(OptionsForm.ITunesInstalled_PN, false);

			appProps.Set(Defs.PN.AvailableThemes.ToString(), availableThemes);
			appProps.Set(Defs.PN.CurrentTheme.ToString(), (themeLoader != null) ? themeLoader.Name : "");
			appProps.Set(Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture);
			appProps.Set(Defs.PN.VersionStr.ToString(), versionStr);

			GetOptionsForm();

			if (Log.IsTraceEnabled)
				Log.Trace(HiddenStrings.StringTable.Lookup(4256));

			// ConfigurationChanged is raised after the form closes even when it was cancelled, but
			// settings are written to the registry only when the result is OK.
			extender.DoAction(Defs.ACT.BeforeConfigurationChanged, this, GetProvider(), null);

			if (GetOptionsForm().ShowModal(appProps) == DialogResult.OK)
				appProps.SaveTo(new RegistryPropsWriter(appRegKey));

			if (Log.IsTraceEnabled)
				Log.Trace(HiddenStrings.StringTable.Lookup(4346));

			extender.DoAction(Defs.ACT.ConfigurationChanged, this, GetProvider(), null);

			if (Log.IsDebugEnabled)
				Log.Debug(HiddenStrings.StringTable.Lookup(4424));
		}

		private void OnOptionsCultureChanged(string culture)
		{
			// The culture is applied to everything before WriteCurrentCulture runs, so what gets
			// written follows the culture just applied.
			locMgr.ApplyCultureForAll(culture);
			locMgr.WriteCurrentCulture();
		}

		private void OnOptionsThemeChanged(object sender, EventArgs e)
		{
			SetTheme(true);
		}

		private void OnCheckUpdatesClicked(object sender, EventArgs e)
		{
			UpdateChecker.CheckForUpdates();
		}

		private void OnSaveWithExtensionClick(object sender, EventArgs e)
		{
			GetNameFormatForm().Extension = GetMakenameExtension();
			GetNameFormatForm().ShowDialog(this);
		}

		private void OnSelectedItemsDialogClick(object sender, EventArgs e)
		{
			IList<ConversionItem> cItems = GetConversionItems(true);
			// ApplyConvertedItems receives the same list passed to the tags form, and only when
			// ShowModal returns true.
			if (GetTagsForm().ShowModal(this, cItems))
				ApplyConvertedItems(cItems);
		}
		#endregion

		#region File list menu
		private void UpdatePlayMenuItem(bool visible)
		{
			SetToolStripItemVisible(menuItem1, visible);

			// When the item is hidden, the path is an empty string, but the text below is still
			// chosen. A non-playable path gets the Open text, a playable one gets Stop while the
			// player is open, and otherwise it gets the play text.
			string path = visible ? (string) GetListViewItemText(GetSelectedItemAt(GetSelectedListViewItems(fileListView), 0)) : "";
			if (!AlnoZa.Utils.AudioFormat.IsPlayable(path))
				menuItem1.Text = Resources.MENU_OPEN;
			else if (audioPlayer.IsOpen)
				menuItem1.Text = Resources.MENU_STOP;
			else
				menuItem1.Text = GetPlayMenuText();

			SetToolStripItemVisible(separator1, visible);
		}
		#endregion

		#region Context menus
		private void OnContextMenuOpening(object sender, CancelEventArgs e)
		{
			SetToolStripItemVisible(separator3, GetSelectedItemsCount(GetSelectedListViewItems(fileListView)) == 1);
			// This reads separator3.Available as set on the previous line, so the two lines must
			// keep this order. The copy item needs exactly one selection and an enabled copy
			// button.
			SetToolStripItemVisible(copyParametersMenuItem, separator3.Available && copyParametersButton.Enabled);
			SetToolStripItemVisible(menuItem3, GetListViewItemCount(GetListViewItems(fileListView)) > 0);
			SetToolStripItemVisible(separator4, menuItem3.Available);

			bool playable = GetSelectedItemsCount(GetSelectedListViewItems(fileListView)) == 1;
			UpdatePlayMenuItem(playable);

			// The submenu is cleared on every opening so tracks from an earlier selection never
			// remain. With zero or several selections it stays empty.
			menuItem2.DropDownItems.Clear();
			if (!playable)
				return;

			ConversionItem item = (ConversionItem) GetListViewItemTag(GetSelectedItemAt(GetSelectedListViewItems(fileListView), 0));
			TrackSet trackSet = item.TrackSet as TrackSet;

			foreach (TrackSet.BasicTrackInfo track in trackSet.Tracks)
			{
				ToolStripItem tsi = menuItem2.DropDownItems.Add(track.Name, null, new EventHandler(OnAudioTrackClick));
				// The Tag keeps the track's InternalIndex for OnAudioTrackClick.
				tsi.Tag = track.InternalIndex;
			}

			ConversionInfo info = item.Info;
			if (info.SelectedAudioTrackIds.Count <= 0)
				return;

			// The first selected audio track id is used as a position in the submenu: an id of 1
			// checks the second entry.
			ToolStripMenuItem sti = menuItem2.DropDownItems[info.SelectedAudioTrackIds[0]] as ToolStripMenuItem;
			sti.Checked = true;
		}

		private void OnDvdVideoConverterClick(object sender, EventArgs e)
		{
			Process process = new Process();
			process.StartInfo.FileName = Programs.GetAppPath(Programs.ID.FreeDVDVideoConverter.ToString());

			// When the converter exists it is started with the UI culture name, such as "de-DE",
			// as its argument. Otherwise a page URL is built from CompanyRootUrl, an optional
			// locale segment and the program's page substring.
			if (FileExists(process.StartInfo.FileName))
			{
				process.StartInfo.Arguments = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
				Shell.Start(process.StartInfo.FileName, process.StartInfo.Arguments);
				return;
			}

			StringBuilder sb = new StringBuilder(Programs.CompanyRootUrl);
			string lang = LocaleUtils.GetDvsLocaleId(System.Threading.Thread.CurrentThread.CurrentUICulture.Name, false);
			if (!IsNullOrEmpty(lang))
				AppendFormatOne(sb, HiddenStrings.StringTable.Lookup(4474), lang);
			AppendText(sb, Programs.GetProgramPageUrlSubstring(Programs.ID.FreeDVDVideoConverter));
			Shell.Start(sb.ToString(), "");
		}

		private void OnRefreshItemsClick(object sender, EventArgs e)
		{
			IEnumerator enumerator = (IEnumerator) GetListViewItemsEnumerator(GetListViewItems(fileListView));
			try
			{
				while (enumerator.MoveNext())
				{
					ListViewItem listViewItem = (ListViewItem) enumerator.Current;
					SetListViewItemSelected(listViewItem, true);
				}
			}
			finally
			{
				// The enumerator is disposed in finally only if it implements IDisposable, as a
				// foreach loop would do.
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			// Stopping first makes each start of the timer produce a single delayed
			// UpdateAudioControls call.
			timer1.Stop();
			UpdateAudioControls();
		}

		private void OnPlayClick(object sender, EventArgs e)
		{
			// The first selected index is used, so at least one item must be selected.
			string path = (string) GetListViewItemText(GetListViewItemAt(GetListViewItems(fileListView), fileListView.SelectedIndices[0]));
			bool playable = AlnoZa.Utils.AudioFormat.IsPlayable(path);

			if (playable)
			{
				// For playable files the click toggles playback: an open player is closed,
				// otherwise the file is opened and played only if opening succeeded.
				if (audioPlayer.IsOpen)
				{
					audioPlayer.Close();
					return;
				}
				audioPlayer.Open(path);
				if (audioPlayer.IsOpen)
					audioPlayer.Play(false);
				return;
			}

			// Any playing audio is closed before the non-playable path is passed to the shell.
			if (audioPlayer.IsOpen)
				audioPlayer.Close();
			Shell.Start(path, "");
		}
		#endregion

		private void OnRestartClick(object sender, EventArgs e)
		{
			Restart(true);
		}

		private void OnEmptyClick(object sender, EventArgs e)
		{
		}

		private void OnListMouseUp(object sender, MouseEventArgs e)
		{
			// If a mouse-up leaves nothing selected in a non-empty list, the last item is
			// selected: with 5 items, index 4.
			if (GetSelectedIndicesCount(GetSelectedIndices(fileListView)) != 0)
				return;
			if (GetListViewItemCount(GetListViewItems(fileListView)) <= 0)
				return;
			fileListView.SelectedIndices.Add(GetListViewItemCount(GetListViewItems(fileListView)) - 1);
		}

		protected override void Dispose(bool disposing)
		{
			// The field components is disposed only on explicit disposal, not from a finalizer.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
