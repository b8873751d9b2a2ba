using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;
using TrackSet = DVDVideoSoft.Utils.TrackSet;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region Main menu (code for options)

		/// <summary>Invokes settings dialog.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnOptionsClick(object sender, EventArgs e)
		{
			if (Log.IsDebugEnabled)
				Log.Debug(s1pqk6KiSt3bhKGjwI.wUAbfCRasY0U2DVe2f.spXB5k4YS(4188));

			string playlistEnabled = propman[iTunesPlaylistEnabled_PN];
			// iTunes detection runs only when the playlist option is set and differs from both
			// given values; otherwise the dialog is told iTunes is absent.
			if (!al(playlistEnabled)
				&& esjrhXVluW7ldwgvU31(playlistEnabled, s1pqk6KiSt3bhKGjwI.wUAbfCRasY0U2DVe2f.spXB5k4YS(4236))
				&& esjrhXVluW7ldwgvU31(playlistEnabled, s1pqk6KiSt3bhKGjwI.wUAbfCRasY0U2DVe2f.spXB5k4YS(4250)))
				qteBHjcJxq.Set(OptionsForm.ITunesInstalled_PN, ae());
			else
				qteBHjcJxq.Set(OptionsForm.ITunesInstalled_PN, false);

			qteBHjcJxq.Set(Defs.PN.AvailableThemes.ToString(), (object) availableThemes);
			qteBHjcJxq.Set(Defs.PN.CurrentTheme.ToString(), (themeLoader != null) ? themeLoader.Name : "");
			qteBHjcJxq.Set(Defs.PN.CurrentCulture.ToString(), locMgr.CurrentCulture);
			qteBHjcJxq.Set(Defs.PN.VersionStr.ToString(), versionStr);

			Jp4tJg4Df();

			if (Log.IsTraceEnabled)
				Log.Trace(s1pqk6KiSt3bhKGjwI.wUAbfCRasY0U2DVe2f.spXB5k4YS(4256));

			// BeforeConfigurationChanged and ConfigurationChanged bracket the dialog and both fire
			// even when it is cancelled.
			n.DoAction(Defs.ACT.BeforeConfigurationChanged, this, GetProvider(), null);

			// Settings are written to the registry only on OK.
			if (Jp4tJg4Df().ShowModal(qteBHjcJxq) == DialogResult.OK)
				((IPropsSaveToHelper) qteBHjcJxq).SaveTo(new RegistryPropsWriter(appRegKey));

			if (Log.IsTraceEnabled)
				Log.Trace(s1pqk6KiSt3bhKGjwI.wUAbfCRasY0U2DVe2f.spXB5k4YS(4346));

			n.DoAction(Defs.ACT.ConfigurationChanged, this, GetProvider(), null);

			if (Log.IsDebugEnabled)
				Log.Debug(s1pqk6KiSt3bhKGjwI.wUAbfCRasY0U2DVe2f.spXB5k4YS(4424));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnSaveWithExtensionClick(object sender, EventArgs e)
		{
			lawFsowWq().Extension = qyO2anlfm();
			rYrW1QVfpNC0xpMsgv0(lawFsowWq(), this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnSelectedItemsDialogClick(object sender, EventArgs e)
		{
			IList<ConversionItem> cItems = ltE84P4xQ(true);
			if (ab().ShowModal(this, cItems))
				fFEg2Dfqb(cItems);
		}
		#endregion

		#region File list menu
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdatePlayMenuItem(bool visible)
		{
			Pi3WJZVWMhDUOBUL6cN(EDhVwtH18T, visible);

			// Only the first selected row is read, and its tag is taken as the file path; callers
			// show the item only when exactly one row is selected.
			string path = (string) jSAAIDB7ogLRp4Tt6ci(AGNkfeBPJF0e1e1Y0dg(Tod7O65ob55oGWUQIY(NhKBXOYvr9), 0));
			// The item's text depends on the player state: non-playable files get one caption, an
			// open player gets a stop caption, otherwise a play caption.
			if (!DVDVideoSoft.Utils.AudioFormat.IsPlayable(path))
				l0pwvbVst4fuMJQ8jqj(EDhVwtH18T, ddyUWlV45lCddiG2swx());
			else if (r.IsOpen)
				l0pwvbVst4fuMJQ8jqj(EDhVwtH18T, eHRRebV1OdRqhnLLlNk());
			else
				l0pwvbVst4fuMJQ8jqj(EDhVwtH18T, kOR4unV2hM3UInRYEUB());

			Pi3WJZVWMhDUOBUL6cN(aa, visible);
		}
		#endregion

		#region Context menus
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnContextMenuOpening(object sender, CancelEventArgs e)
		{
			Pi3WJZVWMhDUOBUL6cN(V5sVM6LwCu, nmd5ayBhS574TPjkUjl(Tod7O65ob55oGWUQIY(NhKBXOYvr9)) == 1);
			Pi3WJZVWMhDUOBUL6cN(v, j3Zo1XVjw4PGJh6BIk7(V5sVM6LwCu) && jF6v9bB3jkB4I4jBJJa(e7cVBfF9fp));
			Pi3WJZVWMhDUOBUL6cN(KpSVtOKjTo, ao(uGYpDp8k2iP30DRlqA(NhKBXOYvr9)) > 0);
			Pi3WJZVWMhDUOBUL6cN(LR3VI4XRNf, j3Zo1XVjw4PGJh6BIk7(KpSVtOKjTo));

			bool playable = nmd5ayBhS574TPjkUjl(Tod7O65ob55oGWUQIY(NhKBXOYvr9)) == 1;
			UpdatePlayMenuItem(playable);

			// The track submenu is rebuilt on every opening; clearing it first keeps tracks of a
			// previously selected file from piling up.
			hJyrbSVSUUmekOdtilh(kbm8XXV5ZklVrqZ2gKK(yOeVNVrfux));
			if (!playable)
				return;

			// Reached only when exactly one row is selected, so index 0 is that row and its tag is
			// expected to be a ConversionItem.
			ConversionItem item = (ConversionItem) ItOaf6HdUcf2WTPtMy(AGNkfeBPJF0e1e1Y0dg(Tod7O65ob55oGWUQIY(NhKBXOYvr9), 0));
			TrackSet trackSet = item.TrackSet as TrackSet;

			// Each audio track becomes a submenu entry whose tag carries the track's internal
			// index, so the click handler can tell which track was picked.
			foreach (TrackSet.BasicTrackInfo track in trackSet.Tracks)
			{
				ToolStripItem tsi = (ToolStripItem) w4dGqvVH8PkXrqFClJH(kbm8XXV5ZklVrqZ2gKK(yOeVNVrfux), track.Name, null, new EventHandler(GmKZHI8TI));
				Cvc5BYVN4sljQP2wXvv(tsi, (object) track.InternalIndex);
			}

			ConversionInfo info = (ConversionInfo) item.Info;
			// With no selected track ids nothing is checked; otherwise only the first selected id
			// is marked in the submenu.
			if (JlaaxDVTab4O5eaxZfF(info.SelectedAudioTrackIds) <= 0)
				return;

			ToolStripMenuItem sti = j0IQwHVwqNxnx8qsGvb(kbm8XXV5ZklVrqZ2gKK(yOeVNVrfux), info.SelectedAudioTrackIds[0]) as ToolStripMenuItem;
			gIc7ooVkxgJ792M5RWv(sti, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnDvdVideoConverterClick(object sender, EventArgs e)
		{
			Process process = new Process();
			bg(I4UWljVPrD8iuoSTI8D(process), Programs.GetAppPath(appAsmName));

			// Starts the converter when its executable path exists, passing the current culture
			// name; otherwise falls back to opening its web page.
			if (G48vvGJiXQ4oowP7t2(ph7fytVCUXxkXDAkOiH(I4UWljVPrD8iuoSTI8D(process))))
			{
				nqCFoVVt7mf033heGBj(I4UWljVPrD8iuoSTI8D(process), riuyZJVUxRlNqSx0Hj2(NlfoM5VgoRjb2dwCNwY(MDJGRXVAaBDN7Wk3DyN())));
				vd9eKhVzPapifhyi49B(process);
				return;
			}

			StringBuilder sb = new StringBuilder(Programs.CompanyRootUrl);
			string lang = LocaleUtils.GetDvsLocaleId((string) riuyZJVUxRlNqSx0Hj2(NlfoM5VgoRjb2dwCNwY(MDJGRXVAaBDN7Wk3DyN())), false);
			// The locale segment is added to the page address only when a locale id was found, so
			// the default page is used for unknown cultures.
			if (!al(lang))
				uYPrGTPAH2VcrN00eL(sb, s1pqk6KiSt3bhKGjwI.wUAbfCRasY0U2DVe2f.spXB5k4YS(4474), lang);
			awN9tUU0f1GjfShCmc(sb, Programs.GetProgramPageUrlSubstring(Programs.ID.FreeDVDVideoConverter));
			bh(sb.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnRefreshItemsClick(object sender, EventArgs e)
		{
			IEnumerator enumerator = (IEnumerator) TvLwrsB0QI1UFNfMJ5r(uGYpDp8k2iP30DRlqA(NhKBXOYvr9));
			try
			{
				while (enumerator.MoveNext())
				{
					ListViewItem listViewItem = (ListViewItem) enumerator.Current;
					Gp43Su75aP510Io80f(listViewItem, true);
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnTimerTick(object sender, EventArgs e)
		{
			P3GgF6V91wGUKMAPMix(XcdVPpMd7G);
			bDeWp4jBJ();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnPlayClick(object sender, EventArgs e)
		{
			string path = (string) jSAAIDB7ogLRp4Tt6ci(Bx5Sla0Z80e0NOK288(uGYpDp8k2iP30DRlqA(NhKBXOYvr9), t0LGTYVOOt2PqaQZlCM(nS6A37B6jdisqYle7IU(NhKBXOYvr9), 0)));
			bool playable = DVDVideoSoft.Utils.AudioFormat.IsPlayable(path);

			if (playable)
			{
				// Play acts as a toggle: if the player is already open, the click stops playback
				// instead of starting the new file.
				if (r.IsOpen)
				{
					r.Close();
					return;
				}
				r.Open(path);
				// Open can fail silently, so playback starts only if the player actually opened.
				if (r.IsOpen)
					r.Play(false);
				return;
			}

			// Files the player cannot handle are handed to the shell; any running playback is
			// closed first.
			if (r.IsOpen)
				r.Close();
			bh(path);
		}
		#endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnRestartClick(object sender, EventArgs e)
		{
			Restart(true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnEmptyClick(object sender, EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnListMouseUp(object sender, MouseEventArgs e)
		{
			// On mouse-up with nothing selected in a non-empty list, the last row is selected.
			if (kL4TMtBR51fnZPmEAie(nS6A37B6jdisqYle7IU(NhKBXOYvr9)) != 0)
				return;
			if (ao(uGYpDp8k2iP30DRlqA(NhKBXOYvr9)) <= 0)
				return;
			UKXjhqrBXWQrXmcwjCG(nS6A37B6jdisqYle7IU(NhKBXOYvr9), ao(uGYpDp8k2iP30DRlqA(NhKBXOYvr9)) - 1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// The field t is disposed only on explicit disposal, not from a finalizer.
			if (disposing && t != null)
				t.Dispose();
			base.Dispose(disposing);
		}
	}
}
