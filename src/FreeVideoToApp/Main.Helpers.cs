/*
 * Each static helper on Main wraps one framework call: it takes and returns object and casts each
 * argument to the concrete WinForms, string, file, path, resource or collection type when it is
 * used. Callers pass untyped values in and cast results back. A wrong argument type therefore
 * raises InvalidCastException inside the helper, not at the call site. A null argument passes the
 * cast, and the member access that follows throws NullReferenceException unless the wrapped call
 * accepts null. Enumerator, layout and graphics helpers must be called in the sequences noted on
 * them.
 */
namespace FreeVideoToApp
{
    using AlnoZa.AVConverter;
    using AlnoZa.AppFx;
    using AlnoZa.DialogForms;
    using AlnoZa.Resources;
    using AlnoZa.Utils;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Windows.Forms.Layout;
    using AlnoZa.PresetEditor;

    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Forwards to ReadSubscriptionInfo with its flag set to true; what the flag changes is
        /// decided inside that method.
        /// </summary>
        private void RefreshSubscriptionInfo()
        {
            ReadSubscriptionInfo(true);
        }

        /// <summary>
        /// Runs once, before the first static member access or instance of Main, so the field
        /// assigned below is ready before any instance code reads it.
        /// </summary>
        static Main()
        {
            // Module initialization runs first, so the string table lookup on the next line
            // happens after it.
            InitializeModule();
            // Appends the looked-up table entry to Controller.UI_EN. string.Concat treats a null
            // part as empty, so a null entry leaves just the prefix.
            iTunesPlaylistEnabled_PN = (string)ConcatStrings(Controller.UI_EN, HiddenStrings.StringTable.Lookup(7628));
        }

        internal static void InitializeModule()
        {
            ObfuscatorRuntime.Initialize();
        }

        /// <summary>
        /// Resolves a runtime handle to its Type; a default, empty handle yields null instead of
        /// throwing.
        /// </summary>
        internal static Type TypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// Takes no input and returns true on every call, so a condition built on it always takes
        /// the same branch.
        /// </summary>
        internal static bool AlwaysTrue()
        {
            return true;
        }

        /// <summary>
        /// Takes no input and returns false on every call.
        /// </summary>
        internal static bool AlwaysFalse()
        {
            return false;
        }

        /// <summary>
        /// Performs the same assignment as AssignFormIcon; a non-Icon value throws before the form
        /// changes.
        /// </summary>
        internal static void SetFormIcon(object form, object icon)
        {
            ((Form)form).Icon = (Icon)icon;
        }

        internal static void SetControlText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        internal static object GetFailedToLoadPresetsText()
        {
            return CommonData.FailedToLoadPresets;
        }

        /// <summary>
        /// A null argument casts to a null string and returns true, so null and "" are treated
        /// alike.
        /// </summary>
        internal static bool IsNullOrEmpty(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        /// <summary>
        /// Uses a culture-sensitive, case-sensitive comparison, so EndsWith("clip.MP4", ".mp4") is
        /// false; a null suffix throws ArgumentNullException.
        /// </summary>
        internal static bool EndsWith(object text, object suffix)
        {
            return ((string)text).EndsWith((string)suffix);
        }

        /// <summary>
        /// A null part counts as empty: ConcatStrings(null, "x") returns "x".
        /// </summary>
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        /// <summary>
        /// The handler fires on both user and programmatic index changes;
        /// RemoveComboSelectedIndexChanged detaches it again.
        /// </summary>
        internal static void AddComboSelectedIndexChanged(object comboBox, object handler)
        {
            ((ComboBox)comboBox).SelectedIndexChanged += (EventHandler)handler;
        }

        internal static object GetListViewColumns(object listView)
        {
            return ((ListView)listView).Columns;
        }

        /// <summary>
        /// The index must lie in 0..Count-1, otherwise ArgumentOutOfRangeException is thrown.
        /// </summary>
        internal static object GetColumnAt(object columns, int index)
        {
            return ((ListView.ColumnHeaderCollection)columns)[index];
        }

        /// <summary>
        /// Each call returns a new Graphics that holds a native device context; it should be
        /// released through DisposeObject after measuring.
        /// </summary>
        internal static object CreateControlGraphics(object control)
        {
            return ((Control)control).CreateGraphics();
        }

        internal static object GetControlFont(object control)
        {
            return ((Control)control).Font;
        }

        /// <summary>
        /// Returns a float size in pixels for the given font. Converting to an int width for
        /// SetColumnWidth should round up, for example 73.4 to 74, so the full text fits.
        /// </summary>
        internal static SizeF MeasureText(object graphics, object text, object font)
        {
            return ((Graphics)graphics).MeasureString((string)text, (Font)font);
        }

        /// <summary>
        /// For ListView columns, -1 sizes the column to its longest item and -2 sizes it to its
        /// header.
        /// </summary>
        internal static void SetColumnWidth(object column, int width)
        {
            ((ColumnHeader)column).Width = width;
        }

        internal static int GetControlWidth(object control)
        {
            return ((Control)control).Width;
        }

        internal static int GetColumnWidth(object column)
        {
            return ((ColumnHeader)column).Width;
        }

        /// <summary>
        /// Splits on any of the given characters and keeps empty entries: "a;;b" with ';' gives
        /// three elements, the middle one empty.
        /// </summary>
        internal static object SplitString(object text, object separators)
        {
            return ((string)text).Split((char[])separators);
        }

        internal static object GetToolStripItems(object toolStrip)
        {
            return ((ToolStrip)toolStrip).Items;
        }

        /// <summary>
        /// Returns a fresh enumerator. EnumeratorMoveNext must return true before
        /// GetEnumeratorCurrent is read, because Current is undefined before the first move and
        /// after the end.
        /// </summary>
        internal static object GetArrangedElementsEnumerator(object collection)
        {
            return ((ArrangedElementCollection)collection).GetEnumerator();
        }

        internal static object GetEnumeratorCurrent(object enumerator)
        {
            return ((IEnumerator)enumerator).Current;
        }

        /// <summary>
        /// Returns the item's Name property, which is separate from its displayed Text.
        /// </summary>
        internal static object GetToolStripItemName(object item)
        {
            return ((ToolStripItem)item).Name;
        }

        /// <summary>
        /// Uses ordinal, case-sensitive string equality; two nulls compare equal, but null and ""
        /// do not.
        /// </summary>
        internal static bool StringEquals(object first, object second)
        {
            return (string)first == (string)second;
        }

        internal static void SetToolStripItemVisible(object item, bool visible)
        {
            ((ToolStripItem)item).Visible = visible;
        }

        /// <summary>
        /// Returns false once the items are exhausted, and from then on Current must not be read.
        /// </summary>
        internal static bool EnumeratorMoveNext(object enumerator)
        {
            return ((IEnumerator)enumerator).MoveNext();
        }

        /// <summary>
        /// Releases any IDisposable, such as the Graphics from CreateControlGraphics or an
        /// enumerator; a value without IDisposable throws InvalidCastException.
        /// </summary>
        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        internal static int GetStringListCount(object list)
        {
            return ((List<string>)list).Count;
        }

        /// <summary>
        /// Returns false instead of throwing for null, empty or invalid paths, missing permission,
        /// and paths that name a directory.
        /// </summary>
        internal static bool FileExists(object path)
        {
            return File.Exists((string)path);
        }

        /// <summary>
        /// Returns the raw command line, including the program path, as one unsplit string.
        /// </summary>
        internal static object GetCommandLine()
        {
            return Environment.CommandLine;
        }

        /// <summary>
        /// Because arg is typed object, it only ever fills {0}; an object[] passed here is
        /// formatted as the array itself, not spread over {0}, {1} and so on.
        /// </summary>
        internal static object FormatString(object format, object arg)
        {
            return string.Format((string)format, arg);
        }

        internal static object GetListViewItems(object listView)
        {
            return ((ListView)listView).Items;
        }

        internal static int GetListViewItemCount(object items)
        {
            return ((ListView.ListViewItemCollection)items).Count;
        }

        internal static object GetListViewItemAt(object items, int index)
        {
            return ((ListView.ListViewItemCollection)items)[index];
        }

        internal static void SetListViewItemSelected(object item, bool selected)
        {
            ((ListViewItem)item).Selected = selected;
        }

        /// <summary>
        /// Returns -1 when nothing is selected.
        /// </summary>
        internal static int GetSelectedIndex(object listControl)
        {
            return ((ListControl)listControl).SelectedIndex;
        }

        /// <summary>
        /// Returns an empty string when the folder does not exist on this system.
        /// </summary>
        internal static object GetFolderPath(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }

        /// <summary>
        /// Shown is raised only the first time the form is displayed.
        /// </summary>
        internal static void AddFormShown(object form, object handler)
        {
            ((Form)form).Shown += (EventHandler)handler;
        }

        internal static object GetFormIcon(object form)
        {
            return ((Form)form).Icon;
        }

        internal static void AssignFormIcon(object form, object icon)
        {
            ((Form)form).Icon = (Icon)icon;
        }

        /// <summary>
        /// Passes the icon through the preset editor's interface method instead of a Form property.
        /// </summary>
        internal static void SetPresetEditorIcon(object editor, object icon)
        {
            ((IPresetEditor)editor).SetIcon((Icon)icon);
        }

        internal static object GetSelectedListViewItems(object listView)
        {
            return ((ListView)listView).SelectedItems;
        }

        internal static object GetSelectedItemsEnumerator(object selectedItems)
        {
            // Uses the same MoveNext-before-Current sequence as the other enumerator helpers.
            return ((ListView.SelectedListViewItemCollection)selectedItems).GetEnumerator();
        }

        internal static object GetListViewItemTag(object item)
        {
            return ((ListViewItem)item).Tag;
        }

        /// <summary>
        /// Returns the second argument given to ReportProgress, or null when only a percentage was
        /// reported.
        /// </summary>
        internal static object GetProgressUserState(object args)
        {
            return ((ProgressChangedEventArgs)args).UserState;
        }

        /// <summary>
        /// True when the caller runs on a thread other than the one that created the control's
        /// handle; in that case InvokeOnControl must marshal the work.
        /// </summary>
        internal static bool IsInvokeRequired(object control)
        {
            return ((Control)control).InvokeRequired;
        }

        /// <summary>
        /// Runs the delegate synchronously on the control's UI thread, blocks until it returns and
        /// passes back its result. args must match the delegate's parameters in count and type, and
        /// exceptions thrown by the delegate surface here.
        /// </summary>
        internal static object InvokeOnControl(object control, object method, object args)
        {
            return ((Control)control).Invoke((Delegate)method, (object[])args);
        }

        /// <summary>
        /// Returns the same builder so calls can chain; as with FormatString, arg fills only {0}.
        /// </summary>
        internal static object AppendFormatOne(object builder, object format, object arg)
        {
            return ((StringBuilder)builder).AppendFormat((string)format, arg);
        }

        /// <summary>
        /// RunWorkerCompletedEventArgs inherits this flag, and reading its Result while the flag is
        /// true throws.
        /// </summary>
        internal static bool IsCancelled(object args)
        {
            return ((AsyncCompletedEventArgs)args).Cancelled;
        }

        internal static object GetFileIsFailedText()
        {
            return CommonData.FileIsFailed;
        }

        internal static object AppendFormatTwo(object builder, object format, object arg0, object arg1)
        {
            // For example, "{0} of {1}" with 3 and 10 appends "3 of 10".
            return ((StringBuilder)builder).AppendFormat((string)format, arg0, arg1);
        }

        internal static object GetConversionCompleteText()
        {
            return CommonData.ConversionCompleteSuccessful;
        }

        internal static object AppendText(object builder, object text)
        {
            return ((StringBuilder)builder).Append((string)text);
        }

        internal static object GetSomeFilesNotProcessedText()
        {
            return CommonData.SomeFilesWereNotProcessed;
        }

        internal static object GetConversionFailedText()
        {
            return CommonData.ConversionFailed;
        }

        /// <summary>
        /// Setting Enabled to true starts the Forms timer and false stops it; ticks are raised on
        /// the UI thread.
        /// </summary>
        internal static void SetTimerEnabled(object timer, bool enabled)
        {
            ((System.Windows.Forms.Timer)timer).Enabled = enabled;
        }

        internal static object GetComboItems(object comboBox)
        {
            return ((ComboBox)comboBox).Items;
        }

        internal static void ClearComboItems(object items)
        {
            ((ComboBox.ObjectCollection)items).Clear();
        }

        internal static object GetResourceString(object resourceManager, object name)
        {
            // Returns null when no entry with that name exists for the current UI culture or its
            // fallbacks.
            return ((ResourceManager)resourceManager).GetString((string)name);
        }

        internal static int AddComboItem(object items, object item)
        {
            // Returns the zero-based index of the new item; when Sorted is set, that is its sorted
            // position.
            return ((ComboBox.ObjectCollection)items).Add(item);
        }

        internal static int GetComboItemCount(object items)
        {
            return ((ComboBox.ObjectCollection)items).Count;
        }

        /// <summary>
        /// -1 clears the selection; any value below -1 or at or above the item count throws
        /// ArgumentOutOfRangeException. A change raises SelectedIndexChanged.
        /// </summary>
        internal static void SetSelectedIndex(object listControl, int index)
        {
            ((ListControl)listControl).SelectedIndex = index;
        }

        internal static int GetStringCollectionCount(object collection)
        {
            return ((ICollection<string>)collection).Count;
        }

        internal static void RefreshControl(object control)
        {
            ((Control)control).Refresh();
        }

        internal static int IndexOfComboItem(object items, object item)
        {
            // Returns -1 when the item is absent.
            return ((ComboBox.ObjectCollection)items).IndexOf(item);
        }

        internal static object GetManifestResourceStream(object assembly, object name)
        {
            // The name is case-sensitive and includes the namespace prefix; null is returned when
            // nothing matches, and the caller owns the returned stream.
            return ((Assembly)assembly).GetManifestResourceStream((string)name);
        }

        internal static void SetButtonImage(object button, object image)
        {
            ((ButtonBase)button).Image = (Image)image;
        }

        internal static void SetControlVisible(object control, bool visible)
        {
            ((Control)control).Visible = visible;
        }

        internal static void SetDialogFilter(object dialog, object filter)
        {
            ((FileDialog)dialog).Filter = (string)filter;
        }

        internal static object GetDialogFilter(object dialog)
        {
            return ((FileDialog)dialog).Filter;
        }

        internal static void RemoveComboSelectedIndexChanged(object comboBox, object handler)
        {
            ((ComboBox)comboBox).SelectedIndexChanged -= (EventHandler)handler;
        }

        internal static bool IsControlVisible(object control)
        {
            return ((Control)control).Visible;
        }

        internal static void CopyFile(object source, object destination)
        {
            // Overwriting is not allowed, so an existing destination throws IOException.
            File.Copy((string)source, (string)destination);
        }

        internal static object ConcatArray(object parts)
        {
            // Joins the elements with no separator and treats null elements as empty.
            return string.Concat((string[])parts);
        }

        internal static object GetDirectoryName(object path)
        {
            // For "c:\\v\\clip.mp4" this returns "c:\\v", GetFileNameWithoutExtension returns
            // "clip" and GetExtension returns ".mp4".
            return Path.GetDirectoryName((string)path);
        }

        internal static object GetFileNameWithoutExtension(object path)
        {
            return Path.GetFileNameWithoutExtension((string)path);
        }

        internal static object GetExtension(object path)
        {
            return Path.GetExtension((string)path);
        }

        internal static void MoveFile(object source, object destination)
        {
            // Throws IOException when the destination already exists.
            File.Move((string)source, (string)destination);
        }

        internal static object GetSelectedIndices(object listView)
        {
            // These indices point into the full Items collection, not into the selected items.
            return ((ListView)listView).SelectedIndices;
        }

        internal static int GetSelectedIndicesCount(object indices)
        {
            return ((ListView.SelectedIndexCollection)indices).Count;
        }

        internal static void SetControlEnabled(object control, bool enabled)
        {
            ((Control)control).Enabled = enabled;
        }

        internal static bool IsControlEnabled(object control)
        {
            return ((Control)control).Enabled;
        }

        internal static int GetSelectedItemsCount(object selectedItems)
        {
            return ((ListView.SelectedListViewItemCollection)selectedItems).Count;
        }

        internal static object GetSelectedIndicesEnumerator(object indices)
        {
            return ((ListView.SelectedIndexCollection)indices).GetEnumerator();
        }

        internal static object GetControlText(object control)
        {
            return ((Control)control).Text;
        }

        /// <summary>
        /// Must be paired with ResumeControlLayout; nested suspends are counted, and layout resumes
        /// only at the last matching resume.
        /// </summary>
        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        internal static void ResumeControlLayout(object control)
        {
            ((Control)control).ResumeLayout();
        }

        internal static object GetConversionProgressText()
        {
            return CommonData.ConversionProgress;
        }

        internal static void SetListViewBorderStyle(object listView, BorderStyle style)
        {
            ((ListView)listView).BorderStyle = style;
        }

        internal static void SetTextBoxBorderStyle(object textBox, BorderStyle style)
        {
            ((TextBoxBase)textBox).BorderStyle = style;
        }

        internal static object GetComboSelectedItem(object comboBox)
        {
            return ((ComboBox)comboBox).SelectedItem;
        }

        internal static object CombinePath(object first, object second)
        {
            // Combine("c:\\out", "clip.mp3") gives "c:\\out\\clip.mp3"; when the second path is
            // rooted, it is returned unchanged.
            return Path.Combine((string)first, (string)second);
        }

        internal static object GetListViewItemsEnumerator(object items)
        {
            return ((ListView.ListViewItemCollection)items).GetEnumerator();
        }

        internal static object GetListViewItemText(object item)
        {
            return ((ListViewItem)item).Text;
        }

        internal static int CompareStrings(object first, object second, bool ignoreCase)
        {
            // Returns a negative, zero or positive value from a culture-sensitive comparison;
            // ("A", "a", true) gives 0.
            return string.Compare((string)first, (string)second, ignoreCase);
        }

        internal static object GetExceptionMessage(object exception)
        {
            return ((Exception)exception).Message;
        }

        internal static double Power(double value, double exponent)
        {
            // Power(2, 10) is 1024 and Power(0, 0) is 1; a negative base with a fractional
            // exponent gives NaN.
            return Math.Pow(value, exponent);
        }

        internal static object Substring(object text, int start, int length)
        {
            // Substring("video.mp4", 0, 5) gives "video"; a range past the end throws
            // ArgumentOutOfRangeException.
            return ((string)text).Substring(start, length);
        }

        internal static long GetFileLength(object fileInfo)
        {
            // Returns the length in bytes; a missing file or a directory throws
            // FileNotFoundException.
            return ((FileInfo)fileInfo).Length;
        }

        internal static object AppendFormatThree(object builder, object format, object arg0, object arg1, object arg2)
        {
            return ((StringBuilder)builder).AppendFormat((string)format, arg0, arg1, arg2);
        }

        internal static object AddListViewItem(object items, object text)
        {
            // Adds a row whose text fills the first column and returns the new item, so AddSubItem
            // can fill the columns that follow.
            return ((ListView.ListViewItemCollection)items).Add((string)text);
        }

        internal static object GetSubItems(object item)
        {
            return ((ListViewItem)item).SubItems;
        }

        internal static object AddSubItem(object subItems, object text)
        {
            // Each call fills the next column to the right and returns the new subitem.
            return ((ListViewItem.ListViewSubItemCollection)subItems).Add((string)text);
        }

        internal static int GetTrackCount(object tracks)
        {
            return ((ICollection<TrackSet.BasicTrackInfo>)tracks).Count;
        }

        internal static void ClearIntList(object list)
        {
            ((List<int>)list).Clear();
        }

        internal static void SetListViewItemTag(object item, object tag)
        {
            ((ListViewItem)item).Tag = tag;
        }

        internal static int GetListViewItemIndex(object item)
        {
            // Returns -1 when the item does not belong to a ListView.
            return ((ListViewItem)item).Index;
        }

        internal static object GetSelectedItemAt(object selectedItems, int index)
        {
            // The index counts only selected items, so it generally differs from the value of
            // GetListViewItemIndex for the same item.
            return ((ListView.SelectedListViewItemCollection)selectedItems)[index];
        }
    }
}
