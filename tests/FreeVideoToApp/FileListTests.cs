/*
 * Exercises the video converter's file list in Main. The tests cover adding by button, handler and
 * drop, duplicate messages, removal while playing, moving rows, selecting with the mouse, saving
 * and loading lists, the output folder box and the list's context menu. Each test uses a new
 * folder and a shown form. The OutputFolder value is read before the form is built and is restored
 * or deleted in Dispose, because the folder tests change it. AnswerMessage closes a message box
 * and keeps its text in message, so a test can check which files it named.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.AVConverter;
using AlnoZa.Utils;
using FreeVideoToApp;
using Microsoft.Win32;
using Xunit;
using static Tests.TestSupport;

namespace Tests.FreeVideoToAppTests
{
    public class FileListTests : IDisposable
    {
        private readonly string folder = NewFolder();
        /// <summary>
        /// Field initializers run in text order, so this reads the value before Main is
        /// constructed.
        /// </summary>
        private readonly object savedFolder = Registry.CurrentUser.CreateSubKey(Programs.VIDEO_TO_APP_REGISTRY_KEY).GetValue("OutputFolder");
        private readonly Main form = new Main();
        private string message;

        public FileListTests()
        {
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Programs.VIDEO_TO_APP_REGISTRY_KEY))
                if (savedFolder != null)
                    key.SetValue("OutputFolder", savedFolder);
                else
                    key.DeleteValue("OutputFolder", false);
        }

        private ListView List
        {
            get { return Field<ListView>(form, "fileListView"); }
        }

        private string[] Rows()
        {
            // Shows only the file name rather than the full path, so expected rows do not depend
            // on the test folder.
            return List.Items.Cast<ListViewItem>().Select(i => Path.GetFileName(i.Text) + "|" + i.SubItems[1].Text).ToArray();
        }

        /// <summary>
        /// A video with two audio tracks, a title and an artist.
        /// </summary>
        private string Video(string name)
        {
            // Each -map keeps one input's stream, so the output holds video plus two separate
            // audio tracks, cut to three seconds by -shortest.
            return Ffmpeg(Path.Combine(folder, name), "-f lavfi -i testsrc=d=3:s=160x120 -f lavfi -i sine=d=3 -f lavfi -i sine=f=880:d=3 -map 0 -map 1 -map 2 -metadata title=Clip -metadata artist=Band -shortest");
        }

        private void AnswerMessage()
        {
            // The callback reads the message box's text field and closes it without pressing a
            // button. It answers a single dialog.
            WhenDialogOpens(d => { message = Field<string>(d, "msgbox_text"); d.Close(); });
        }

        private void On(string handler)
        {
            Call(form, handler, null, EventArgs.Empty);
        }

        private void Add(params string[] files)
        {
            Call(form, "AddItems", (IList<string>)files);
        }

        private void Select(params int[] rows)
        {
            // Clears first so only the given rows are selected; calling it with no rows leaves
            // nothing selected.
            List.SelectedItems.Clear();
            foreach (int row in rows)
                List.Items[row].Selected = true;
        }

        [Fact]
        public void AddButtonShowsDurationsAndKeepsTracksAndTags()
        {
            string v = Video("v.mp4"), a = Tone(folder, "a.mp3", 2);
            AnswerFileDialog("\"" + v + "\" \"" + a + "\"");
            On("OnBtnAdd");
            Assert.Equal(new[] { "v.mp4|00:00:03", "a.mp3|00:00:02" }, Rows());
            ConversionItem item = (ConversionItem)List.Items[0].Tag;
            Assert.Equal(2, item.TrackSet.Tracks.Count);
            Assert.Equal("Clip", item.Info.Title);
            Assert.Equal("Band", item.Info.Artist);
        }

        [Fact]
        public void AddItemsNamesFilesAlreadyListedInOneMessage()
        {
            string a = Tone(folder, "a.mp3", 1), b = Tone(folder, "b.mp3", 1);
            Add(a);
            AnswerMessage();
            // b is added once, and a and the repeated b are expected to be named together in a
            // single message.
            Add(b, a, b);
            Assert.Equal(new[] { "a.mp3|00:00:01", "b.mp3|00:00:01" }, Rows());
            Assert.Contains("a.mp3: File exists in the list.", message);
            Assert.Contains("b.mp3: File exists in the list.", message);
        }

        [Fact]
        public void DropAddsOnlyTheFilterExtensionsAndNamesDuplicates()
        {
            // The file with the .mp extension, the folder itself, and the second a are not
            // expected to add rows. Only the duplicate a is named in the message.
            string a = Tone(folder, "a.mp3", 1), text = Path.Combine(folder, "notes.mp");
            File.WriteAllText(text, "");
            AnswerMessage();
            DataObject data = new DataObject(DataFormats.FileDrop, new[] { a, folder, text, a });
            Call(form, "listView_DragDrop", null, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            // A text drop that is not a file drop is expected to add nothing.
            Call(form, "listView_DragDrop", null, new DragEventArgs(new DataObject(DataFormats.Text, a), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            Assert.Equal(new[] { "a.mp3|00:00:01" }, Rows());
            Assert.Contains("a.mp3: File exists in the list.", message);
        }

        [Fact]
        public void RemoveStopsThePlayedFile()
        {
            string a = Tone(folder, "a.mp3", 1), b = Tone(folder, "b.mp3", 1);
            Add(a, b);
            Select(0);
            // Playing the selected first row opens the audio player on it; removing that row is
            // expected to close the player.
            On("OnPlayClick");
            Assert.True(Field<AudioPlayer>(form, "audioPlayer").IsPlaying);
            On("OnBtnRemove");
            Assert.Equal(new[] { "b.mp3|00:00:01" }, Rows());
            Assert.False(Field<AudioPlayer>(form, "audioPlayer").IsOpen);
            On("OnBtnClear");
            Assert.Empty(Rows());
        }

        [Fact]
        public void UpAndDownMoveTheSelectedRows()
        {
            string a = Tone(folder, "a.mp3", 1), b = Tone(folder, "b.mp3", 2), c = Tone(folder, "c.mp3", 3);
            Add(a, b, c);
            Select(2);
            // Moving the third row up swaps it with the second.
            On("buttonUp_Click");
            Assert.Equal(new[] { a, c, b }, List.Items.Cast<ListViewItem>().Select(i => ((ConversionItem)i.Tag).FileName));
            Select(0, 1);
            // Moving the first two rows down shifts the block by one place, and the selection
            // follows them to indices 1 and 2.
            On("buttonDown_Click");
            Assert.Equal(new[] { "b.mp3|00:00:02", "a.mp3|00:00:01", "c.mp3|00:00:03" }, Rows());
            Assert.Equal(new[] { 1, 2 }, List.SelectedIndices.Cast<int>());
        }

        [Fact]
        public void MouseUpOnNoSelectionChoosesTheLastRow()
        {
            Add(Tone(folder, "a.mp3", 1), Tone(folder, "b.mp3", 1));
            Select();
            // With nothing selected, a left mouse-up at (5,150) is expected to select the last
            // row.
            Call(form, "OnListMouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 5, 150, 0));
            Assert.Equal(new[] { 1 }, List.SelectedIndices.Cast<int>());
        }

        [Fact]
        public void LoadedListReplacesTheSavedOneAndNamesFilesNotOpened()
        {
            string a = Tone(folder, "a.mp3", 1), b = Tone(folder, "b.mp3", 2), list = Path.Combine(folder, "list.txt");
            Add(b, a);
            AnswerFileDialog(list);
            On("OnBtnSaveClick");
            // The saved list holds full paths in list order.
            Assert.Equal(new[] { b, a }, File.ReadAllLines(list));
            On("OnBtnClear");
            // c is listed before loading, and the expected rows show that loading replaces the
            // list rather than appending to it.
            Add(Tone(folder, "c.mp3", 3));
            string junk = Path.Combine(folder, "junk.mp4");
            File.WriteAllText(junk, "not a video");
            File.WriteAllLines(list, new[] { b, Path.Combine(folder, "gone.mp4"), junk, a });
            AnswerFileDialog(list);
            // The message is queued from FileOk, so it is only in place once the file dialog has
            // been accepted and before the load reports the files it could not open.
            Field<OpenFileDialog>(form, "openFileDialog2").FileOk += delegate { AnswerMessage(); };
            On("OnLoadFormatsClick");
            // The missing file and the unreadable one are left out, the rest keep the file's
            // order, and both skipped names appear in the message.
            Assert.Equal(new[] { "b.mp3|00:00:02", "a.mp3|00:00:01" }, Rows());
            Assert.Contains("gone.mp4", message);
            Assert.Contains("junk.mp4", message);
        }

        [Fact]
        public void FolderTypedInTheBoxIsCheckedWhenTheBoxIsLeft()
        {
            TextBox box = Field<TextBox>(form, "textBox");
            string typed = Path.Combine(folder, "out");
            box.Text = typed;
            // Leaving the box is expected to append a backslash to the path and create the folder
            // if it is missing.
            Call(box, "OnLeave", EventArgs.Empty);
            Assert.Equal(typed + "\\", box.Text);
            Assert.True(Directory.Exists(typed));
        }

        [Fact]
        public void BrowseAndOpenFolder()
        {
            AnswerFolderDialog(folder);
            On("dlgPath_Click");
            Assert.Equal(folder, Field<TextBox>(form, "textBox").Text);
            // The folder is deleted first, so opening it must create it again and add it as the
            // last entry of FileUtils.UnopenedDirectories.
            Directory.Delete(folder);
            On("btnOpenFolder_Click");
            Assert.True(Directory.Exists(folder));
            Assert.Equal(folder, FileUtils.UnopenedDirectories.Last());
        }

        [Fact]
        public void ContextMenuFitsTheSelectionPlaysAndChoosesTheClickedTrack()
        {
            string v = Video("v.mp4"), a = Tone(folder, "a.mp3", 1);
            ToolStripMenuItem play = Field<ToolStripMenuItem>(form, "menuItem1"), tracks = Field<ToolStripMenuItem>(form, "menuItem2");
            Call(form, "OnContextMenuOpening", null, new CancelEventArgs());
            // With the list empty, the play item is not available.
            Assert.False(play.Available);
            Add(v, a);
            // Refresh is expected to leave every row selected.
            On("OnRefreshItemsClick");
            Assert.Equal(2, List.SelectedItems.Count);
            Select(1);
            On("OnPlayClick");
            Call(form, "OnContextMenuOpening", null, new CancelEventArgs());
            Assert.True(play.Available);
            // While the selected audio row plays, the item is available and reads Stop.
            Assert.Equal("Stop", play.Text);
            // Clicking the item with itself as sender while playing is expected to stop and close
            // the player.
            Call(form, "OnPlayClick", play, EventArgs.Empty);
            Assert.False(Field<AudioPlayer>(form, "audioPlayer").IsOpen);
            Select(0);
            Call(form, "OnContextMenuOpening", null, new CancelEventArgs());
            // For the video row the same item reads Open instead.
            Assert.Equal("Open", play.Text);
            // The second entry in the tracks submenu selects audio track id 1 for that item.
            tracks.DropDownItems[1].PerformClick();
            Assert.Equal(1, ((ConversionItem)List.Items[0].Tag).Info.SelectedAudioTrackIds[0]);
            On("OnBtnClear");
            Add(a);
            Select(0);
            Call(form, "OnContextMenuOpening", null, new CancelEventArgs());
            // After a clear, a lone audio row leaves the play item enabled.
            Assert.True(play.Enabled);
        }
    }
}
