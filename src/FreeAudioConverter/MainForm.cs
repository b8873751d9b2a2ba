/*
 * Drives the main window of an audio converter: it keeps a list of input files, lets the user pick
 * an output format and a preset, and hands the list to an AudioConverter while a progress form
 * reports on the run. Input paths arrive by file dialog, list file or drag and drop. Each path is
 * added once, both to fileData and as a row in listViewFiles, and code that indexes one by the
 * other relies on both keeping the same order. The combo box of format names (comboBoxProfiles)
 * chooses a pair of profile XML files built by GetPath, and the presets in those files fill
 * comboBoxFormat. Settings such as the output folder and the name options pass through the
 * registry: handlers write them and the Convert handler reads them back. Converter events update
 * the caption, and when a run ends the result is reported and, unless the shutdown option ends the
 * program, the list is cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Un4seen.Bass;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;
using AlnoZa.Resources;
using AlnoZa.DialogForms;
using AlnoZa.VideoFileToIPOD;
using AlnoZa.SimpleLogger;
using AlnoZa.AudioTagsEditor;
using Path = System.IO.Path;
using TagKeys = AlnoZa.AudioUtils.AudioTags;

namespace FreeAudioConverter
{
    /// <summary>
    /// Builds on DvsMain; the members log, registry, locMgr and Init are not declared in this class
    /// and come from its base types.
    /// </summary>
    public class MainForm : DvsMain
    {
        private const int WindowOffset = 310;
        /// <summary>
        /// Bit flags for the shell folder browser. Each is a distinct power of two, so several can
        /// be combined with |: BIF_RETURNONLYFSDIRS | BIF_NEWDIALOGSTYLE gives 1 | 64 = 65.
        /// </summary>
        private const uint BIF_RETURNONLYFSDIRS = 1u;
        private const uint BIF_DONTGOBELOWDOMAIN = 2u;
        private const uint BIF_STATUSTEXT = 4u;
        private const uint BIF_EDITBOX = 16u;
        private const uint BIF_VALIDATE = 32u;
        private const uint BIF_NEWDIALOGSTYLE = 64u;
        private const uint BIF_BROWSEINCLUDEURLS = 128u;
        private const uint BIF_UAHINT = 256u;
        private const uint BIF_NONEWFOLDERBUTTON = 512u;
        private const uint BIF_NOTRANSLATETARGETS = 1024u;
        private const uint BIF_EXTRA_800 = 2048u;
        private const uint BIF_BROWSEFORCOMPUTER = 4096u;
        private const uint BIF_BROWSEFORPRINTER = 8192u;
        private const uint BIF_BROWSEINCLUDEFILES = 16384u;

        /// <summary>
        /// Container for designer components such as the image list, the tooltip and the context
        /// menu; Dispose releases it together with the form.
        /// </summary>
        private IContainer components;
        private Panel panelMain;
        private Label labelSeparatorTop;
        private Label labelSeparatorMiddle;
        private Button buttonEditPresets;
        private Label labelFormat;
        private Label labelProfile;
        private ComboBox comboBoxFormat;
        private ComboBox comboBoxProfiles;
        private Button buttonNameFormat;
        private Button buttonBrowse;
        private TextBox textBoxOutput;
        private Label labelOutput;
        private Label labelFiles;
        private Button buttonTags;
        private Button buttonRemove;
        private Button buttonAddFiles;
        private Panel panelBottom;
        private Label labelSeparatorBottom;
        private Button buttonOptions;
        private Button buttonConvert;
        private FolderBrowserDialog folderBrowserDialog;
        private ToolTip toolTip;
        private SaveFileDialog saveFileDialogList;
        private OpenFileDialog openFileDialog;
        private System.Drawing.Printing.PrintDocument printDocument;
        /// <summary>
        /// Tree grid with name and duration columns. AddTreeNodes fills it with folder and file
        /// rows, but files dropped onto it are added to listViewFiles and fileData instead.
        /// </summary>
        private TreeGridView treeGridViewFiles;
        private ImageList imageListFiles;
        private ContextMenuStrip contextMenuFiles;
        private ToolStripMenuItem menuItemAddFiles;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem menuItemClear;
        private ToolStripMenuItem menuItemEditTags;
        private ToolStripMenuItem menuItemSaveList;
        private ToolStripMenuItem menuItemLoadList;
        private ToolStripMenuItem menuItemRemove;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private OpenFileDialog openFileDialogList;
        private TreeGridColumn columnName;
        private DataGridViewTextBoxColumn columnDuration;
        /// <summary>
        /// Flat list of input paths with their durations. Each row's text is the full path, and
        /// that text is how RemoveSelectedFiles, MarkSelectedFiles and the tag editors find the
        /// matching fileData entry.
        /// </summary>
        private ListView listViewFiles;
        private ColumnHeader columnHeaderFile;
        private ColumnHeader columnHeaderDuration;
        private ToolStripMenuItem menuItemSelectAll;

        /// <summary>
        /// Holds one ConvertInfo per input path, added in the same order as the rows of
        /// listViewFiles. MenuItemSaveList_Click and the SaveTags step of MenuItemEditTags_Click
        /// index it by row position, so the list and fileData must change together.
        /// </summary>
        private List<ConvertInfo> fileData;
        /// <summary>
        /// Gains one ResultInfo on most add paths and is passed to ConversionTask along with
        /// fileData. The clear and remove paths do not shrink it, so its length can differ from
        /// that of fileData.
        /// </summary>
        private List<ResultInfo> results;
        /// <summary>
        /// Folder the conversion writes to. The text box handlers, ButtonBrowse_Click and
        /// ButtonConvert_Click keep it in step with textBoxOutput and with the OutputFolder
        /// registry value.
        /// </summary>
        private string outputFolder;
        private FormProgress formProgress;
        private FormOptions formOptions;
        private NameFormatForm formNameFormat;
        private PresetEditor formPresets;
        /// <summary>
        /// Used here only to read durations: each add path opens a file, reads Duration as seconds
        /// and closes the file again.
        /// </summary>
        private CVideoConverterClass vcObj;
        /// <summary>
        /// Set by StoreSelectedIndex and by UpdateSelection; a value of -1 after UpdateSelection
        /// means that not exactly one row is selected.
        /// </summary>
        private int selectedIndex;
        private int processedCount;
        private string lastFileName;
        /// <summary>
        /// Tag of the single selected row. UpdateSelection captures it and ButtonConvert_Click
        /// passes it to ConversionTask.
        /// </summary>
        private object selectedTag;
        private bool isStopped;
        private bool isConverting;
        private TagsForm formTags;
        private string inputFolder;
        /// <summary>
        /// Reset to 0 by SelectProfile and passed to TagsForm and PresetEditor.
        /// </summary>
        private int profileIndex;
        /// <summary>
        /// Preset and pattern XML paths of the current format. SelectProfile sets both, and
        /// ButtonEditPresets_Click passes them to PresetEditor.
        /// </summary>
        private string presetFile;
        private string patternFile;
        /// <summary>
        /// Cleared in the constructor and set once a conversion starts; both closing handlers call
        /// Functions.LaunchToolbarOffer when it is true.
        /// </summary>
        private bool optionsChanged;
        /// <summary>
        /// Handle returned by SetClipboardViewer when this window joins the clipboard viewer chain;
        /// it is the next window in that chain.
        /// </summary>
        private IntPtr nextClipboardViewer;
        private static readonly string programName = "Free Audio Converter";
        private AudioConverter conv;
        private bool isPaused;
        /// <summary>
        /// Paths of the profile XML files under FileUtils.ProfilesFolder, filled in by GetPath.
        /// ApplySelectedProfile passes them in pairs to SelectProfile.
        /// </summary>
        private string fileNamePattern;
        private string fileNamePattern_Mono;
        private string fileNamePattern_WMA;
        private string fileNamePattern_WPL;
        private string fileNamePattern_M3U;
        private string fileNamePattern_M4r;
        private string fileNamePattern_FLAC;
        private string fileNamePattern_Stream;
        private string fileNamePattern_iPhoneRing;
        private string fileNamePattern_AAC_pro;
        private string fileNamePattern_M4a;
        private string fileNamePattern_Image;
        private string fileNamePattern_Video;
        private string fileNamePattern_iPodAAC;
        private string fileNamePattern_iPhone;
        private string fileNamePattern_iPodVideoVideo;
        /// <summary>
        /// Name options, read from the registry on each Convert click and passed to ConversionTask;
        /// separator is derived from SeparatorIndex.
        /// </summary>
        private string nameSuffix = "";
        private string namePrefix = "";
        private string separator = "";
        private bool addNumbers;
        private bool replaceSpaces;
        /// <summary>
        /// Extension of the output files, set for each format by SelectProfile, for example .flac
        /// for FLAC.
        /// </summary>
        private string outputExtension = "";
        /// <summary>
        /// Genre names, with an empty entry first. The constructor sorts the array in place, and
        /// the same array is passed to TagsForm and to AudioTags instances.
        /// </summary>
        private string[] genres = new string[] { "",
            "Genre 1", "Genre 2", "Genre 3", "Genre 4", "Genre 5", "Genre 6", "Genre 7", "Genre 8", "Genre 9", "Genre 10",
            "Genre 11", "Genre 12", "Genre 13", "Genre 14", "Genre 15", "Genre 16", "Genre 17", "Genre 18", "Genre 19", "Genre 20",
            "Genre 21", "Genre 22", "Genre 23", "Genre 24", "Genre 25", "Genre 26", "Genre 27", "Genre 28", "Genre 29", "Genre 30",
            "Genre 31", "Genre 32", "Genre 33", "Genre 34", "Genre 35", "Genre 36", "Genre 37", "Genre 38", "Genre 39", "Genre 40",
            "Genre 41", "Genre 42", "Genre 43", "Genre 44", "Genre 45", "Genre 46", "Genre 47", "Genre 48", "Genre 49", "Genre 50",
            "Genre 51", "Genre 52", "Genre 53", "Genre 54", "Genre 55", "Genre 56", "Genre 57", "Genre 58", "Genre 59", "Genre 60",
            "Genre 61", "Genre 62", "Genre 63", "Genre 64", "Genre 65", "Genre 66", "Genre 67", "Genre 68", "Genre 69", "Genre 70",
            "Genre 71", "Genre 72", "Genre 73", "Genre 74", "Genre 75", "Genre 76", "Genre 77", "Genre 78", "Genre 79", "Genre 80",
            "Genre 81", "Genre 82", "Genre 83", "Genre 84", "Genre 85", "Genre 86", "Genre 87", "Genre 88", "Genre 89", "Genre 90",
            "Genre 91", "Genre 92", "Genre 93", "Genre 94", "Genre 95", "Genre 96", "Genre 97", "Genre 98", "Genre 99", "Genre 100",
            "Genre 101", "Genre 102", "Genre 103", "Genre 104", "Genre 105", "Genre 106", "Genre 107", "Genre 108", "Genre 109", "Genre 110",
            "Genre 111", "Genre 112", "Genre 113", "Genre 114", "Genre 115", "Genre 116", "Genre 117", "Genre 118", "Genre 119", "Genre 120",
            "Genre 121", "Genre 122", "Genre 123", "Genre 124", "Genre 125", "Genre 126", "Genre 127", "Genre 128", "Genre 129", "Genre 130",
            "Genre 131", "Genre 132", "Genre 133", "Genre 134", "Genre 135", "Genre 136", "Genre 137", "Genre 138", "Genre 139", "Genre 140",
            "Genre 141", "Genre 142", "Genre 143", "Genre 144", "Genre 145", "Genre 146", "Genre 147", "Genre 148" };

        /// <summary>
        /// Delegate for a method taking a text and an error log file path.
        /// </summary>
        private delegate void SetStrings(string text, string errorLogFile);

        /// <summary>
        /// String keys passed with each line added to the progress form, choosing that line's icon;
        /// OnConvertingDone and ButtonConvert_Click use the success and error keys.
        /// </summary>
        private struct IconKeys
        {
            public const string ErrorIcon = "errorIcon";
            public const string SuccessIcon = "successIcon";
            public const string MovieCurrentIcon = "movieCurrentIcon";
            public const string MovieErrorIcon = "movieErrorIcon";
            public const string MovieSuccessIcon = "movieSuccessIcon";
            public const string VideoFolderIcon = "videoFolderIcon";
        }

        /// <summary>
        /// Win32 MulDiv multiplies number by numerator and divides by denominator using a 64-bit
        /// intermediate, then rounds the result, so large products do not overflow. For example,
        /// MulDiv(9, 96, 72) returns 12.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "MulDiv")]
        private static extern int MulDiv(int number, int numerator, int denominator);

        /// <summary>
        /// Releases the designer container only when called through Dispose rather than a
        /// finalizer, then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: creates every control, applies localized text and layout from the form's
        /// resources, and wires the events handled below. Both the Edit Tags menu item and the Tags
        /// button route to ButtonTags_Click. Layout is suspended around the changes and the tree
        /// grid's BeginInit and EndInit bracket its setup, so these calls must stay paired.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panelMain = new System.Windows.Forms.Panel();
            this.treeGridViewFiles = new AlnoZa.DialogForms.TreeGridView();
            this.columnName = new AlnoZa.DialogForms.TreeGridColumn();
            this.columnDuration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imageListFiles = new System.Windows.Forms.ImageList(this.components);
            this.labelSeparatorTop = new System.Windows.Forms.Label();
            this.labelSeparatorMiddle = new System.Windows.Forms.Label();
            this.listViewFiles = new System.Windows.Forms.ListView();
            this.columnHeaderFile = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDuration = new System.Windows.Forms.ColumnHeader();
            this.contextMenuFiles = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemAddFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemClear = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemEditTags = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemSaveList = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemLoadList = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonEditPresets = new System.Windows.Forms.Button();
            this.labelFormat = new System.Windows.Forms.Label();
            this.labelProfile = new System.Windows.Forms.Label();
            this.comboBoxFormat = new System.Windows.Forms.ComboBox();
            this.comboBoxProfiles = new System.Windows.Forms.ComboBox();
            this.buttonNameFormat = new System.Windows.Forms.Button();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textBoxOutput = new System.Windows.Forms.TextBox();
            this.labelOutput = new System.Windows.Forms.Label();
            this.labelFiles = new System.Windows.Forms.Label();
            this.buttonTags = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonAddFiles = new System.Windows.Forms.Button();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelSeparatorBottom = new System.Windows.Forms.Label();
            this.buttonOptions = new System.Windows.Forms.Button();
            this.buttonConvert = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.saveFileDialogList = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            this.openFileDialogList = new System.Windows.Forms.OpenFileDialog();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeGridViewFiles)).BeginInit();
            this.contextMenuFiles.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.SystemColors.Control;
            this.panelMain.Controls.Add(this.treeGridViewFiles);
            this.panelMain.Controls.Add(this.labelSeparatorTop);
            this.panelMain.Controls.Add(this.labelSeparatorMiddle);
            this.panelMain.Controls.Add(this.listViewFiles);
            this.panelMain.Controls.Add(this.buttonEditPresets);
            this.panelMain.Controls.Add(this.labelFormat);
            this.panelMain.Controls.Add(this.labelProfile);
            this.panelMain.Controls.Add(this.comboBoxFormat);
            this.panelMain.Controls.Add(this.comboBoxProfiles);
            this.panelMain.Controls.Add(this.buttonNameFormat);
            this.panelMain.Controls.Add(this.buttonBrowse);
            this.panelMain.Controls.Add(this.textBoxOutput);
            this.panelMain.Controls.Add(this.labelOutput);
            this.panelMain.Controls.Add(this.labelFiles);
            this.panelMain.Controls.Add(this.buttonTags);
            this.panelMain.Controls.Add(this.buttonRemove);
            this.panelMain.Controls.Add(this.buttonAddFiles);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // treeGridViewFiles
            // 
            this.treeGridViewFiles.AllowDrop = true;
            this.treeGridViewFiles.AllowUserToAddRows = false;
            this.treeGridViewFiles.AllowUserToDeleteRows = false;
            this.treeGridViewFiles.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.treeGridViewFiles.BackgroundColor = System.Drawing.SystemColors.Window;
            this.treeGridViewFiles.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            resources.ApplyResources(this.treeGridViewFiles, "treeGridViewFiles");
            this.treeGridViewFiles.ColumnHeadersVisible = false;
            this.treeGridViewFiles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnName,
            this.columnDuration});
            this.treeGridViewFiles.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeGridViewFiles.GridColor = System.Drawing.SystemColors.Window;
            this.treeGridViewFiles.ImageList = this.imageListFiles;
            this.treeGridViewFiles.Name = "treeGridViewFiles";
            this.treeGridViewFiles.RowHeadersVisible = false;
            this.treeGridViewFiles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeGridViewFiles.DragDrop += new System.Windows.Forms.DragEventHandler(this.TreeGridViewFiles_DragDrop);
            this.treeGridViewFiles.DragEnter += new System.Windows.Forms.DragEventHandler(this.TreeGridViewFiles_DragEnter);
            // 
            // columnName
            // 
            this.columnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnName.DefaultNodeImage = null;
            resources.ApplyResources(this.columnName, "columnName");
            this.columnName.Name = "columnName";
            this.columnName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.columnName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // columnDuration
            // 
            resources.ApplyResources(this.columnDuration, "columnDuration");
            this.columnDuration.Name = "columnDuration";
            this.columnDuration.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.columnDuration.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // imageListFiles
            // 
            this.imageListFiles.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageListFiles, "imageListFiles");
            this.imageListFiles.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // labelSeparatorTop
            // 
            this.labelSeparatorTop.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelSeparatorTop, "labelSeparatorTop");
            this.labelSeparatorTop.Name = "labelSeparatorTop";
            // 
            // labelSeparatorMiddle
            // 
            this.labelSeparatorMiddle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelSeparatorMiddle, "labelSeparatorMiddle");
            this.labelSeparatorMiddle.Name = "labelSeparatorMiddle";
            // 
            // listViewFiles
            // 
            this.listViewFiles.AllowDrop = true;
            this.listViewFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderFile,
            this.columnHeaderDuration});
            this.listViewFiles.ContextMenuStrip = this.contextMenuFiles;
            this.listViewFiles.FullRowSelect = true;
            this.listViewFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewFiles.HideSelection = false;
            resources.ApplyResources(this.listViewFiles, "listViewFiles");
            this.listViewFiles.Name = "listViewFiles";
            this.listViewFiles.UseCompatibleStateImageBehavior = false;
            this.listViewFiles.View = System.Windows.Forms.View.Details;
            this.listViewFiles.SelectedIndexChanged += new System.EventHandler(this.ListViewFiles_SelectedIndexChanged);
            this.listViewFiles.DragDrop += new System.Windows.Forms.DragEventHandler(this.ListViewFiles_DragDrop);
            this.listViewFiles.DragEnter += new System.Windows.Forms.DragEventHandler(this.ListViewFiles_DragEnter);
            this.listViewFiles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ListViewFiles_MouseDoubleClick);
            // 
            // columnHeaderFile
            // 
            resources.ApplyResources(this.columnHeaderFile, "columnHeaderFile");
            // 
            // columnHeaderDuration
            // 
            resources.ApplyResources(this.columnHeaderDuration, "columnHeaderDuration");
            // 
            // contextMenuFiles
            // 
            this.contextMenuFiles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAddFiles,
            this.toolStripSeparator1,
            this.menuItemRemove,
            this.menuItemClear,
            this.toolStripSeparator2,
            this.menuItemEditTags,
            this.toolStripSeparator3,
            this.menuItemSaveList,
            this.menuItemLoadList,
            this.toolStripSeparator4,
            this.menuItemSelectAll});
            this.contextMenuFiles.Name = "contextMenuFiles";
            resources.ApplyResources(this.contextMenuFiles, "contextMenuFiles");
            // 
            // menuItemAddFiles
            // 
            this.menuItemAddFiles.Name = "menuItemAddFiles";
            resources.ApplyResources(this.menuItemAddFiles, "menuItemAddFiles");
            this.menuItemAddFiles.Click += new System.EventHandler(this.MenuItemAddFiles_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // menuItemRemove
            // 
            this.menuItemRemove.Name = "menuItemRemove";
            resources.ApplyResources(this.menuItemRemove, "menuItemRemove");
            this.menuItemRemove.Click += new System.EventHandler(this.MenuItemRemove_Click);
            // 
            // menuItemClear
            // 
            this.menuItemClear.Name = "menuItemClear";
            resources.ApplyResources(this.menuItemClear, "menuItemClear");
            this.menuItemClear.Click += new System.EventHandler(this.MenuItemClear_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // menuItemEditTags
            // 
            this.menuItemEditTags.Name = "menuItemEditTags";
            resources.ApplyResources(this.menuItemEditTags, "menuItemEditTags");
            this.menuItemEditTags.Click += new System.EventHandler(this.ButtonTags_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // menuItemSaveList
            // 
            this.menuItemSaveList.Name = "menuItemSaveList";
            resources.ApplyResources(this.menuItemSaveList, "menuItemSaveList");
            this.menuItemSaveList.Click += new System.EventHandler(this.MenuItemSaveList_Click);
            // 
            // menuItemLoadList
            // 
            this.menuItemLoadList.Name = "menuItemLoadList";
            resources.ApplyResources(this.menuItemLoadList, "menuItemLoadList");
            this.menuItemLoadList.Click += new System.EventHandler(this.MenuItemLoadList_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // menuItemSelectAll
            // 
            this.menuItemSelectAll.Name = "menuItemSelectAll";
            resources.ApplyResources(this.menuItemSelectAll, "menuItemSelectAll");
            this.menuItemSelectAll.Click += new System.EventHandler(this.MenuItemSelectAll_Click);
            // 
            // buttonEditPresets
            // 
            this.buttonEditPresets.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonEditPresets, "buttonEditPresets");
            this.buttonEditPresets.Name = "buttonEditPresets";
            this.buttonEditPresets.UseVisualStyleBackColor = true;
            this.buttonEditPresets.Click += new System.EventHandler(this.ButtonEditPresets_Click);
            // 
            // labelFormat
            // 
            resources.ApplyResources(this.labelFormat, "labelFormat");
            this.labelFormat.Name = "labelFormat";
            // 
            // labelProfile
            // 
            resources.ApplyResources(this.labelProfile, "labelProfile");
            this.labelProfile.Name = "labelProfile";
            // 
            // comboBoxFormat
            // 
            this.comboBoxFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFormat.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxFormat, "comboBoxFormat");
            this.comboBoxFormat.Name = "comboBoxFormat";
            this.comboBoxFormat.DropDown += new System.EventHandler(this.ComboBoxFormat_DropDown);
            // 
            // comboBoxProfiles
            // 
            this.comboBoxProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProfiles.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxProfiles, "comboBoxProfiles");
            this.comboBoxProfiles.Name = "comboBoxProfiles";
            this.comboBoxProfiles.SelectedIndexChanged += new System.EventHandler(this.ComboBoxProfiles_SelectedIndexChanged);
            // 
            // buttonNameFormat
            // 
            this.buttonNameFormat.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonNameFormat, "buttonNameFormat");
            this.buttonNameFormat.Name = "buttonNameFormat";
            this.buttonNameFormat.UseVisualStyleBackColor = true;
            this.buttonNameFormat.Click += new System.EventHandler(this.ButtonNameFormat_Click);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.AllowDrop = true;
            this.buttonBrowse.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // textBoxOutput
            // 
            resources.ApplyResources(this.textBoxOutput, "textBoxOutput");
            this.textBoxOutput.Name = "textBoxOutput";
            this.textBoxOutput.TextChanged += new System.EventHandler(this.TextBoxOutput_TextChanged);
            this.textBoxOutput.Validated += new System.EventHandler(this.TextBoxOutput_Validated);
            // 
            // labelOutput
            // 
            resources.ApplyResources(this.labelOutput, "labelOutput");
            this.labelOutput.Name = "labelOutput";
            // 
            // labelFiles
            // 
            resources.ApplyResources(this.labelFiles, "labelFiles");
            this.labelFiles.Name = "labelFiles";
            // 
            // buttonTags
            // 
            this.buttonTags.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonTags, "buttonTags");
            this.buttonTags.Name = "buttonTags";
            this.buttonTags.UseVisualStyleBackColor = true;
            this.buttonTags.Click += new System.EventHandler(this.ButtonTags_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.ButtonRemove_Click);
            // 
            // buttonAddFiles
            // 
            this.buttonAddFiles.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonAddFiles, "buttonAddFiles");
            this.buttonAddFiles.Name = "buttonAddFiles";
            this.buttonAddFiles.UseVisualStyleBackColor = true;
            this.buttonAddFiles.Click += new System.EventHandler(this.ButtonAddFiles_Click);
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.SystemColors.Control;
            this.panelBottom.Controls.Add(this.labelSeparatorBottom);
            this.panelBottom.Controls.Add(this.buttonOptions);
            this.panelBottom.Controls.Add(this.buttonConvert);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // labelSeparatorBottom
            // 
            this.labelSeparatorBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelSeparatorBottom, "labelSeparatorBottom");
            this.labelSeparatorBottom.Name = "labelSeparatorBottom";
            // 
            // buttonOptions
            // 
            this.buttonOptions.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonOptions, "buttonOptions");
            this.buttonOptions.Name = "buttonOptions";
            this.buttonOptions.UseVisualStyleBackColor = true;
            this.buttonOptions.Click += new System.EventHandler(this.ButtonOptions_Click);
            // 
            // buttonConvert
            // 
            this.buttonConvert.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonConvert, "buttonConvert");
            this.buttonConvert.Name = "buttonConvert";
            this.buttonConvert.UseVisualStyleBackColor = true;
            this.buttonConvert.Click += new System.EventHandler(this.ButtonConvert_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog";
            // 
            // openFileDialogList
            // 
            this.openFileDialogList.FileName = "openFileDialogList";
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeGridViewFiles)).EndInit();
            this.contextMenuFiles.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Builds the sixteen profile XML paths under FileUtils.ProfilesFolder. It must run before
        /// the first format selection, because SelectProfile reads these fields and an unset field
        /// would pass null on to Preset.LoadPresets.
        /// </summary>
        private void GetPath()
        {
            fileNamePattern = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern.xml");
            fileNamePattern_Mono = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_Mono.xml");
            fileNamePattern_WMA = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_WMA.xml");
            fileNamePattern_WPL = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_WPL.xml");
            fileNamePattern_M3U = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_M3U.xml");
            fileNamePattern_M4r = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_M4r.xml");
            fileNamePattern_FLAC = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_FLAC.xml");
            fileNamePattern_Stream = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_Stream.xml");
            fileNamePattern_iPhoneRing = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_iPhoneRing.xml");
            fileNamePattern_AAC_pro = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_AAC_pro.xml");
            fileNamePattern_M4a = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_M4a.xml");
            fileNamePattern_Image = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_Image.xml");
            fileNamePattern_Video = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_Video.xml");
            fileNamePattern_iPodAAC = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_iPodAAC.xml");
            fileNamePattern_iPhone = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_iPhone.xml");
            fileNamePattern_iPodVideoVideo = Path.Combine(FileUtils.ProfilesFolder, @"fileNamePattern_iPodVideo.xml");
        }

        /// <summary>
        /// The order of steps matters here. InitializeComponent must create the controls before
        /// GetLastParams writes textBoxOutput. The registry must exist before it is read. GetPath
        /// must run before the preset list is filled. Both combo boxes must be filled before the
        /// first format is selected.
        /// </summary>
        public MainForm()
        {
            const string methodName = "MainForm()";
            Init(Programs.WORK_AUDIO_CONVERTER_REGISTRY_KEY);
            log.trc(methodName + IncomingMessages.Started);

            InitializeComponent();

            // Bass initialization
            BassNet.Registration(@"<BASS_REGISTRATION_EMAIL>", @"<BASS_REGISTRATION_KEY>");

            // The registry object is set to the converter's key before any setting is read.
            registry = new Regedit(Programs.WORK_AUDIO_CONVERTER_REGISTRY_KEY);
            // GetLastParams sets textBoxOutput.Text, which raises TextChanged; that handler writes
            // the folder back to the registry when the folder exists.
            GetLastParams();
            // Rewrites the option defaults on every start. The format combo box is still empty at
            // this point, so the stored PresetIndex is -1.
            InitializaeRegistrySave();
            formOptions = new FormOptions(Programs.ProgramID.ID_AUDIO_CONVERTER, Programs.WORK_AUDIO_CONVERTER_REGISTRY_KEY, this);
            formOptions.CultureChanged += new FormOptions.CurrentCultureChangedHandler(OnCultureChanged);
            // The progress form calls StopProgress when the user stops a run, and StopProgress
            // forwards the request to conv.Stop.
            formProgress = new FormProgress(new FormProgress.StopProgressHandler(StopProgress), this);
            formProgress.ShowProgressInCaption = false;

            // The duration reader is required: if creating it fails, a message is shown and the
            // process exits with code 1.
            try
            {
                vcObj = new CVideoConverterClass();
            }
            catch
            {
                MessageBox.Show("You must have Quicktime installed on your machine if you would like to convert to and from mp4 audio files.", "Free Audio Converter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Environment.Exit(1);
            }

            formNameFormat = new NameFormatForm(Programs.WORK_AUDIO_CONVERTER_REGISTRY_KEY, false);
            formTags = new TagsForm(genres, log);
            // If this fails, only a message is shown, and formPresets stays null until
            // ButtonEditPresets_Click creates a new editor.
            try
            {
                formPresets = new PresetEditor(log);
            }
            catch
            {
                MessageBox.Show("Loading Preset XML has failed.");
            }

            // Overwrites the value that GetLastParams set with the raw registry value, falling
            // back to a personal folder named after the executable. Unlike GetLastParams, this
            // step neither checks that the folder exists nor trims a trailing separator.
            textBoxOutput.Text = registry.GetValue("OutputFolder", FileUtils.GetOutputFolderPersonal(Path.GetFileNameWithoutExtension(Application.ExecutablePath)));
            optionsChanged = false;

            GetPath();
            // Adds this window to the clipboard viewer chain and keeps the handle of the next
            // viewer. Reading Handle creates the window handle if it does not exist yet.
            nextClipboardViewer = (IntPtr)Win32.SetClipboardViewer((int)this.Handle);
            
            InitializeFromatTagsCombobox(comboBoxProfiles);

            // Loads the MP3 presets once; the SelectedIndex assignment below loads them again
            // through ApplySelectedProfile.
            fillPresetCombobox(comboBoxFormat, fileNamePattern, 0);
            int index = comboBoxFormat.FindString("32-bit WAV");
            if (index == -1)
            {
                index = comboBoxFormat.FindString("MP3 320 kbps");
                if (index == -1)
                    index = 0;
            }

            outputExtension = ".mp3";
            // Raises SelectedIndexChanged, so ApplySelectedProfile runs for MP3: it reloads the
            // presets from fileNamePattern, sets outputExtension to .mp3 again and selects the
            // default preset. It depends on the names added by InitializeFromatTagsCombobox,
            // because setting index 0 on an empty combo box throws.
            comboBoxProfiles.SelectedIndex = 0;

            // The converter reports through three events: ProgressChanged updates the percentage
            // in the caption, RunWorkerCompleted sets it to 100%, and OnFinish passes Succeeded
            // and ResultText on to OnConvertingDone.
            conv = new AudioConverter(log);
            conv.ProgressChanged += new System.EventHandler<ProgressChangedEventArgs>(OnProgressChanged);
            conv.RunWorkerCompleted += new EventHandler<RunWorkerCompletedEventArgs>(OnRunWorkerCompleted);
            conv.OnFinish += new AudioConverter.OnFinishedHandler(ConvertingFinished);

            fileData = new List<ConvertInfo>();
            results = new List<ResultInfo>();

            formOptions.CultureChanged += new FormOptions.CurrentCultureChangedHandler(OnCultureChanged);
            // Registers each dialog with locMgr, so a culture change coming from FormOptions
            // reaches all of them through OnCultureChanged.
            locMgr.Add(formProgress);
            locMgr.Add(formOptions);
            locMgr.Add(formNameFormat);
            locMgr.Add(formPresets);
            locMgr.Add(formTags);
            locMgr.ApplyCultureForAll(null);

            // Sorts a copy and writes it back element by element, so the genres array reference
            // stays the same and only its order changes. With the default string comparison the
            // empty entry stays first, and Genre 10 sorts before Genre 2 because characters are
            // compared one at a time.
            List<string> sortedGenres = new List<string>();
            for (int i = 0; i < genres.Length; i++)
                sortedGenres.Add(genres[i]);
            sortedGenres.Sort();
            for (int i = 0; i < genres.Length; i++)
                genres[i] = sortedGenres[i];

            log.trc(methodName + IncomingMessages.Finished);
        }

        /// <summary>
        /// Runs on each progress report. UserState must be a boxed double, since the unboxing cast
        /// throws for any other type. A value of 42.6 gives the caption 43% - Free Audio Converter,
        /// because {0:0} rounds to a whole number.
        /// </summary>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            StringBuilder caption = new StringBuilder();
            caption.AppendFormat("{0:0}% - {1}", (double)e.UserState, "Free Audio Converter");
            this.Text = caption.ToString();
        }

        /// <summary>
        /// Returns the program name followed by the FileVersion from the executable's version
        /// resource; this is the caption shown when idle.
        /// </summary>
        private string GetCaption()
        {
            return programName + " " + FileVersionInfo.GetVersionInfo(Application.ExecutablePath).FileVersion;
        }

        /// <summary>
        /// Puts 100% in front of the full caption once the converter's worker completes, whatever
        /// the outcome.
        /// </summary>
        private void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            StringBuilder caption = new StringBuilder();
            caption.AppendFormat("{0:0}% - {1}", 100d, GetCaption());
            this.Text = caption.ToString();
        }

        /// <summary>
        /// OnFinish handler; reads the converter's Succeeded and ResultText and passes them on.
        /// </summary>
        private void ConvertingFinished(EventArgs e)
        {
            OnConvertingDone(conv.Succeeded, conv.ResultText);
        }

        /// <summary>
        /// Applies the culture chosen in FormOptions to every form registered with locMgr.
        /// </summary>
        private void OnCultureChanged(string culture)
        {
            const string methodName = "OnCultureChanged()";
            log.trc(methodName + IncomingMessages.Started);
            locMgr.ApplyCultureForAll(culture);
            log.trc(methodName + IncomingMessages.Finished);
        }

        /// <summary>
        /// Only resets the caption to the name and version; the culture argument is not read.
        /// </summary>
        public override void SetCulture(string culture)
        {
            this.Text = programName + " " + FileVersionInfo.GetVersionInfo(Application.ExecutablePath).FileVersion;
        }

        private void RefreshState()
        {
        }

        /// <summary>
        /// Stop callback handed to FormProgress; the converter itself carries out the stop.
        /// </summary>
        private void StopProgress()
        {
            conv.Stop();
        }

        /// <summary>
        /// Keeps the index of the first selected row; with nothing selected, the previous value
        /// stays.
        /// </summary>
        private void StoreSelectedIndex(object sender, EventArgs e)
        {
            if (listViewFiles.SelectedIndices.Count != 0)
                selectedIndex = listViewFiles.SelectedIndices[0];
        }

        /// <summary>
        /// Reads the last output folder and falls back to a personal folder named after the
        /// executable when the stored folder does not exist. An empty value also takes the
        /// fallback, because Directory.Exists returns false for it.
        /// </summary>
        private void GetLastParams()
        {
            const string methodName = "GetLastParams()";
            log.trc(methodName + IncomingMessages.Started);
            outputFolder = registry.GetValue("OutputFolder", "");
            if (!Directory.Exists(outputFolder))
                outputFolder = FileUtils.GetOutputFolderPersonal(Path.GetFileNameWithoutExtension(Application.ExecutablePath));
            // Drops one trailing separator: C:\Music\ becomes C:\Music. Only a single separator is
            // removed.
            if (outputFolder.LastIndexOf(Path.DirectorySeparatorChar) == outputFolder.Length - 1)
                outputFolder = outputFolder.Remove(outputFolder.Length - 1, 1);
            textBoxOutput.Text = outputFolder;
            // The input folder defaults to a personal folder named Input.
            inputFolder = registry.GetValue("InputFolder", FileUtils.GetOutputFolderPersonal("Input"));
            log.trc(methodName + IncomingMessages.Finished);
        }

        /// <summary>
        /// Adds the eight format names. ApplySelectedProfile switches on these exact strings, so a
        /// name added here without a matching case selects nothing.
        /// </summary>
        private void InitializeFromatTagsCombobox(ComboBox comboBox)
        {
            const string methodName = "InitializeFromatTagsCombobox()";
            log.trc(methodName + IncomingMessages.Started);
            string[] profiles = new string[] { "MP3", "WAV", "FLAC", "AAC", "M4A", "WMA", "OGG", "M4R" };
            comboBox.Items.AddRange(profiles);
            log.trc(methodName + IncomingMessages.Finished);
        }

        /// <summary>
        /// Loads the presets from an XML file into a combo box and selects one. A missing or empty
        /// preset list ends the program: an empty list first shows an extra message, and then both
        /// cases show the no-presets error and exit with code 0.
        /// </summary>
        private void fillPresetCombobox(ComboBox comboBox, string presetFileName, int index)
        {
            const string methodName = "fillPresetCombobox()";
            log.trc(methodName + IncomingMessages.Started);
            List<Preset> presets = Preset.LoadPresets(presetFileName);
            if (presets == null || presets.Count == 0)
            {
                if (presets != null && presets.Count == 0)
                    MessageBox.Show("The preset list is empty.");
                MessageBox.Show(CommonData.NoPresets, CommonData.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(0);
            }
            // Presets go into the combo box passed in, while the selection below is made on
            // comboBoxFormat; comboBoxFormat is the only combo box that any caller passes.
            MediaFunctions.LoadPresetsToComboBox(comboBox, presets);
            comboBoxFormat.SelectedIndex = (index >= 0 && index < comboBoxProfiles.Items.Count) ? index : 0;
            // Requires the selected item to be a ComboBoxItem<Preset>, as described at
            // CheckSelectedPreset.
            CheckSelectedPreset();
            log.trc(methodName + IncomingMessages.Finished);
        }

        /// <summary>
        /// Final step of a conversion. On success with the shutdown option set, it rewrites the
        /// registry defaults, calls Functions.Shoot and exits, skipping the sound, the cleanup and
        /// the log line. Otherwise it runs DeleteTempFiles, which clears the list, plays the
        /// success or stopped sound, and adds a success or error line carrying the converter's
        /// result text.
        /// </summary>
        private void OnConvertingDone(bool success, string text)
        {
            formProgress.DisplayMode = ProgressDisplayMode.Completed;
            if (success && formOptions.ShutDown)
            {
                InitializaeRegistrySave();
                Functions.Shoot(false, true);
                Application.Exit();
                return;
            }

            DeleteTempFiles();
            if (success)
            {
                Functions.PlayFinishSound(Functions.FinishSound.Success);
                formProgress.AddProcessString(text, Properties.Resources.Success, IconKeys.SuccessIcon, formProgress.GetColor(ProgressColorKind.Success));
                return;
            }

            Functions.PlayFinishSound(Functions.FinishSound.Stopped);
            if (text.Equals(processedCount))
                return;
            formProgress.AddProcessString(text, Properties.Resources.Error, IconKeys.ErrorIcon, formProgress.GetColor(ProgressColorKind.Error));
        }

        /// <summary>
        /// The as cast gives null when nothing is selected or the selected item is not a
        /// ComboBoxItem&lt;Preset&gt;, and reading Value then throws NullReferenceException.
        /// </summary>
        private void CheckSelectedPreset()
        {
            ComboBoxItem<Preset> selectedItem = comboBoxFormat.SelectedItem as ComboBoxItem<Preset>;
            Preset selectedPreset = selectedItem.Value;
        }

        /// <summary>
        /// Writes fixed defaults for the options and name settings, plus the current preset index
        /// and the start-up path. It runs at start-up and before shutdown, so each run begins with
        /// ShutDown false, no prefix or suffix, ReplaceSpaces true and SeparatorIndex 5, which
        /// ButtonConvert_Click maps to an empty separator.
        /// </summary>
        private void InitializaeRegistrySave()
        {
            const string methodName = "InitializaeRegistrySave()";
            log.trc(methodName + IncomingMessages.Started);
            registry.SetValue("ShutDown", false);
            registry.SetValue("ProcessMode", 0);
            registry.SetValue("PresetIndex", comboBoxFormat.SelectedIndex);
            registry.SetValue("AppPath", Application.StartupPath);
            registry.SetValue("KeepTags", false);
            registry.SetValue("NamePrefix", "");
            registry.SetValue("NameSuffix", "");
            registry.SetValue("AddNumbers", false);
            registry.SetValue("ReplaceSpaces", true);
            registry.SetValue("SeparatorIndex", 5);
            log.trc(methodName + IncomingMessages.Finished);
        }

        /// <summary>
        /// selectedIndex becomes -1 unless exactly one row is selected; in that case selectedTag
        /// keeps its old value.
        /// </summary>
        private void UpdateSelection()
        {
            selectedIndex = -1;
            int count = listViewFiles.Items.Count;
            if (count != 0 && listViewFiles.SelectedItems.Count == 1)
            {
                selectedIndex = listViewFiles.SelectedItems[0].Index;
                selectedTag = listViewFiles.SelectedItems[0].Tag;
            }
        }

        /// <summary>
        /// Stores the text only when it names an existing folder. Path.Combine with an empty second
        /// part returns the first part unchanged, so the text is stored as typed.
        /// </summary>
        private void TextBoxOutput_Validated(object sender, EventArgs e)
        {
            if (Directory.Exists(textBoxOutput.Text))
            {
                outputFolder = Path.Combine(textBoxOutput.Text, "");
                registry.SetValue("OutputFolder", outputFolder);
            }
        }

        /// <summary>
        /// Deletes every path held in fileData unless SaveTempFiles is set. The first failed delete
        /// stops the loop. The list is cleared on both paths.
        /// </summary>
        private void DeleteTempFiles()
        {
            if (!formOptions.SaveTempFiles)
            {
                try
                {
                    foreach (ConvertInfo info in fileData)
                        File.Delete(info.fileName);
                }
                catch (Exception)
                {
                    MenuItemClear_Click(null, EventArgs.Empty);
                    return;
                }
            }
            MenuItemClear_Click(null, EventArgs.Empty);
        }

        /// <summary>
        /// Opens the progress form for the output folder with its Close button enabled, then
        /// processes pending messages so the form paints at once.
        /// </summary>
        private void ShowProgress()
        {
            isConverting = false;
            formProgress.buttonClose.Enabled = true;
            formProgress.ShowProgressForm(outputFolder);
            Application.DoEvents();
        }

        /// <summary>
        /// Closes the progress form and runs DeleteTempFiles, which also clears the file list,
        /// before processing pending messages.
        /// </summary>
        private void CloseProgress()
        {
            formProgress.Close();
            isConverting = false;
            DeleteTempFiles();
            Application.DoEvents();
        }

        /// <summary>
        /// Reapplies the culture stored by locMgr to every registered form.
        /// </summary>
        private void ReapplyCulture(object sender, EventArgs e)
        {
            locMgr.ApplyCultureForAll(locMgr.ReadCurrentCulture());
        }

        /// <summary>
        /// Saves the current culture and the application settings before the form closes.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Functions.LaunchToolbarOffer();
            locMgr.WriteCurrentCulture();
            Properties.Settings.Default.Save();
            if (optionsChanged)
                Functions.LaunchToolbarOffer();
        }

        /// <summary>
        /// Modal options dialog; values such as ShutDown and SaveTempFiles are read from
        /// formOptions when a conversion ends.
        /// </summary>
        private void ButtonOptions_Click(object sender, EventArgs e)
        {
            formOptions.ShowDialog();
        }

        /// <summary>
        /// Counts the leaves below node by recursion, adding to count through ref; a node without
        /// children counts itself. For a node with one leaf child and one child holding two leaves,
        /// count rises by 3. The return value is the updated count, which includes whatever value
        /// the caller passed in.
        /// </summary>
        private int CountLeafNodes(TreeNode node, ref int count)
        {
            if (node.Nodes.Count != 0)
            {
                foreach (TreeNode child in node.Nodes)
                    CountLeafNodes(child, ref count);
            }
            else
            {
                count = count + 1;
            }
            return count;
        }

        /// <summary>
        /// Checks whether any row in nodes has path as its Tag. The cast to object makes == a
        /// reference comparison, so a row matches only when its Tag is the same string instance,
        /// not merely an equal string.
        /// </summary>
        private bool NodeExists(string path, TreeGridNodeCollection nodes)
        {
            bool exists = false;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].Tag == (object)path)
                    exists = true;
            }
            return exists;
        }

        /// <summary>
        /// Mirrors a shell tree into the grid. Each node gets a row with its display name and, for
        /// files, a duration from vcObj; image 0 marks folders and image 1 marks files, and
        /// children are added under the new row. When the path already exists, no row is added, so
        /// the tag, the image and the children go to the incoming parent row.
        /// </summary>
        private void AddTreeNodes(TreeGridNode parentNode, TreeNode treeNode, TreeGridNodeCollection existingNodes)
        {
            if (treeNode.Nodes != null)
            {
                bool exists = NodeExists((treeNode.Tag as ShellItem).Path, existingNodes);
                vcObj.Open((treeNode.Tag as ShellItem).Path);
                // Duration is read as whole seconds rounded by Convert.ToInt32, so 185 is shown as
                // 00:03:05.
                TimeSpan duration = new TimeSpan(0, 0, Convert.ToInt32(vcObj.Duration));
                if (!(treeNode.Tag as ShellItem).IsFolder)
                {
                    if (!exists)
                        parentNode = parentNode.Nodes.Add(new object[] { (treeNode.Tag as ShellItem).DisplayName, duration.ToString() });
                    parentNode.Tag = (treeNode.Tag as ShellItem).Path;
                }
                else
                {
                    if (!exists)
                        parentNode = parentNode.Nodes.Add(new object[] { (treeNode.Tag as ShellItem).DisplayName, "" });
                    parentNode.Tag = (treeNode.Tag as ShellItem).Path;
                }

                if ((treeNode.Tag as ShellItem).IsFolder)
                    parentNode.ImageIndex = 0;
                else
                    parentNode.ImageIndex = 1;

                foreach (TreeNode child in treeNode.Nodes)
                    AddTreeNodes(parentNode, child, existingNodes);
            }
        }

        /// <summary>
        /// Adds one path unless it is already listed. Its AudioTags is created but not opened, so
        /// no tags are read from the file. results grows on every call, whether the path is new or
        /// not.
        /// </summary>
        private void insertFiles(string fileName)
        {
            AudioTags tags = new AudioTags(genres);
            bool exists = false;
            for (int i = 0; i < fileData.Count; i++)
            {
                if (fileData[i].fileName == fileName)
                    exists = true;
            }
            if (!exists)
            {
                fileData.Add(new ConvertInfo(fileName, fileName, tags, fileName, false));
                ListViewItem item = listViewFiles.Items.Add(fileName);
                vcObj.Open(fileName);
                TimeSpan duration = new TimeSpan(0, 0, Convert.ToInt32(vcObj.Duration));
                item.SubItems.Add(duration.ToString());
                vcObj.Close();
            }
            results.Add(new ResultInfo());
        }

        /// <summary>
        /// Builds the filter for a browser of files and folders: a combined Audio Files entry with
        /// six extensions, then one entry per extension labelled in upper case, such as MP3 for
        /// mp3, for seven entries in all. Unlike the file dialogs, it does not include ogg or m4r.
        /// </summary>
        private void SetBrowseFilter(BrowseForFilesAndFolders browser)
        {
            List<string> extensions = new List<string>();
            extensions.Add("mp3");
            extensions.Add("wav");
            extensions.Add("flac");
            extensions.Add("aac");
            extensions.Add("m4a");
            extensions.Add("wma");
            List<ExplorerTreeViewWnd.FilterItem> filter = new List<ExplorerTreeViewWnd.FilterItem>();
            filter.Add(new ExplorerTreeViewWnd.FilterItem("Audio Files", extensions.ToArray()));
            for (int i = 0; i < extensions.Count; i++)
                filter.Add(new ExplorerTreeViewWnd.FilterItem(extensions[i].ToUpper(), new string[] { extensions[i] }));
            browser.Filter = filter;
        }

        /// <summary>
        /// Adds the chosen files. The dialog starts in the folder of the last added file, stored as
        /// InputFile, or in the temp folder. Each new path gets its tags read, a fileData entry, a
        /// list row with its duration and a ResultInfo; paths already listed are skipped entirely.
        /// </summary>
        private void ButtonAddFiles_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                string lastFolder = registry.GetValue("InputFile", Path.GetTempPath());
                dialog.InitialDirectory = Path.GetDirectoryName(lastFolder);
                dialog.Multiselect = true;
                dialog.RestoreDirectory = true;
                dialog.Filter = "Audio Files|*.mp3;*.wav;*.flac;*.aac;*.m4a;*.wma;*.ogg;*.m4r|All Files (*.*)|*.*";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.Cursor = Cursors.WaitCursor;
                    foreach (string fileName in dialog.FileNames)
                    {
                        AudioTags tags = new AudioTags(genres);
                        tags.Open(fileName);
                        bool exists = false;
                        for (int i = 0; i < fileData.Count; i++)
                        {
                            if (fileData[i].fileName == fileName)
                                exists = true;
                        }
                        if (!exists)
                        {
                            fileData.Add(new ConvertInfo(fileName, fileName, tags, fileName, false));
                            ListViewItem item = listViewFiles.Items.Add(fileName);
                            vcObj.Open(fileName);
                            TimeSpan duration = new TimeSpan(0, 0, Convert.ToInt32(vcObj.Duration));
                            item.SubItems.Add(duration.ToString());
                            vcObj.Close();
                            results.Add(new ResultInfo());
                        }
                    }
                    // dialog.FileName is the first chosen file; the folder of its full path
                    // becomes the start folder next time.
                    registry.SetValue("InputFile", Path.GetFullPath(dialog.FileName));
                }

                // Closes the duration reader again, also when the dialog was cancelled.
                vcObj.Close();
                // Selects and focuses the last row so it is highlighted and ready for keyboard
                // use. These selection changes raise SelectedIndexChanged, which updates the
                // button states.
                if (listViewFiles.Items.Count > 0)
                {
                    listViewFiles.SelectedItems.Clear();
                    listViewFiles.Items[listViewFiles.Items.Count - 1].Selected = true;
                    listViewFiles.Select();
                    listViewFiles.Items[listViewFiles.Items.Count - 1].Focused = true;
                }
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show("Error adding files: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes each selected row and the first fileData entry with the same path, then selects
        /// the row that took the place of the last removed row, or else the new last row. With five
        /// rows and only index 1 selected, the row formerly at index 2 is selected. With indexes 1
        /// and 3 selected, three rows remain and index 2, the last one, is selected.
        /// </summary>
        private void RemoveSelectedFiles()
        {
            try
            {
                if (listViewFiles.SelectedItems.Count != 0)
                {
                    // Taken before removal, because the indices shift as rows are removed.
                    int lastSelected = listViewFiles.SelectedIndices[listViewFiles.SelectedIndices.Count - 1];
                    if (listViewFiles.SelectedItems != null)
                    {
                        foreach (ListViewItem item in listViewFiles.SelectedItems)
                        {
                            for (int i = 0; i < fileData.Count; i++)
                            {
                                if (fileData[i].fileName == item.Text)
                                {
                                    fileData.Remove(fileData[i]);
                                    break;
                                }
                            }
                            listViewFiles.Items.Remove(item);
                        }
                    }

                    if (lastSelected + 1 <= listViewFiles.Items.Count)
                        listViewFiles.Items[lastSelected].Selected = true;
                    else if (listViewFiles.Items.Count != 0)
                        listViewFiles.Items[listViewFiles.Items.Count - 1].Selected = true;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void ButtonRemove_Click(object sender, EventArgs e)
        {
            RemoveSelectedFiles();
        }

        /// <summary>
        /// Sets isSelected on every fileData entry: true when a selected row has the same path,
        /// false otherwise, so flags from an earlier call never remain.
        /// </summary>
        private void MarkSelectedFiles()
        {
            for (int i = 0; i < fileData.Count; i++)
            {
                bool selected = false;
                foreach (ListViewItem item in listViewFiles.SelectedItems)
                {
                    if (fileData[i].fileName == item.Text)
                    {
                        selected = true;
                        fileData[i].isSelected = true;
                    }
                }
                if (!selected)
                    fileData[i].isSelected = false;
            }
        }

        /// <summary>
        /// Opens TagsForm for the selection. With two or more rows selected, it fills multiTags
        /// with each tag value shared by all selected files, or with an empty string where any two
        /// differ; with one row, multiTags stays empty. The form starts at the first fileData entry
        /// matching the first selected row.
        /// </summary>
        private void EditTags()
        {
            try
            {
                Dictionary<string, string> multiTags = new Dictionary<string, string>();
                bool albumDiffers = false;
                bool artistDiffers = false;
                bool titleDiffers = false;
                bool commentDiffers = false;
                bool genreDiffers = false;
                bool yearDiffers = false;
                bool trackDiffers = false;
                new AudioTags(log);
                MarkSelectedFiles();
                if (listViewFiles.SelectedItems.Count >= 2)
                {
                    albumDiffers = false;
                    artistDiffers = false;
                    titleDiffers = false;
                    commentDiffers = false;
                    genreDiffers = false;
                    yearDiffers = false;
                    trackDiffers = false;
                    // Compares every selected entry with every other one, so any mismatch sets the
                    // flag. first ends up as the tags of the last selected entry and supplies the
                    // shared values. Example: albums X, X, Y give an empty album, while artists A,
                    // A, A give A.
                    AudioTags first = fileData[0].tags;
                    foreach (ConvertInfo info in fileData)
                    {
                        if (info.isSelected)
                        {
                            first = info.tags;
                            foreach (ConvertInfo other in fileData)
                            {
                                if (other.isSelected)
                                {
                                    AudioTags otherTags = other.tags;
                                    if (first.Album != otherTags.Album)
                                        albumDiffers = true;
                                    if (first.Artist != otherTags.Artist)
                                        artistDiffers = true;
                                    if (first.Comment != otherTags.Comment)
                                        commentDiffers = true;
                                    if (first.Genre != otherTags.Genre)
                                        genreDiffers = true;
                                    if (first.Title != otherTags.Title)
                                        titleDiffers = true;
                                    if (first.Track != otherTags.Track)
                                        trackDiffers = true;
                                    if (first.Year != otherTags.Year)
                                        yearDiffers = true;
                                    if (first.Genre != otherTags.Genre)
                                        genreDiffers = true;
                                }
                            }
                        }
                    }

                    multiTags[TagKeys.album_PN] = !albumDiffers ? first.Album : "";
                    multiTags[TagKeys.artist_PN] = !artistDiffers ? first.Artist : "";
                    multiTags[TagKeys.genre_PN] = !genreDiffers ? first.Genre : "";
                    multiTags[TagKeys.title_PN] = !titleDiffers ? first.Title : "";
                    multiTags[TagKeys.comment_PN] = !commentDiffers ? first.Comment : "";
                    multiTags[TagKeys.year_PN] = !yearDiffers ? first.Year : "";
                    multiTags[TagKeys.track_PN] = !trackDiffers ? first.Track : "";
                }

                // With no row selected and a non-empty list, SelectedItems[0] throws, and the
                // catch shows the message instead of the form.
                int fileNumber = 0;
                for (int i = 0; i < fileData.Count; i++)
                {
                    if (fileData[i].fileName == listViewFiles.SelectedItems[0].Text)
                    {
                        fileNumber = i;
                        break;
                    }
                }
                TagsForm tagsForm = new TagsForm(fileData, fileNumber, listViewFiles.SelectedItems.Count, multiTags, profileIndex, genres);
                tagsForm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error editing tags: " + ex.Message);
            }
        }

        private void ButtonTags_Click(object sender, EventArgs e)
        {
            EditTags();
        }

        /// <summary>
        /// Picks the output folder. On OK the folder goes to the text box and the registry; on
        /// cancel, outputFolder is reloaded from the registry. Either result is then passed to
        /// MediaFunctions.CheckOutputFolder.
        /// </summary>
        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                openFileDialog.InitialDirectory = @"C:\";
                openFileDialog.RestoreDirectory = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    textBoxOutput.Text = dialog.SelectedPath;
                    outputFolder = textBoxOutput.Text;
                    registry.SetValue("OutputFolder", outputFolder);
                }
                else
                {
                    outputFolder = registry.GetValue("OutputFolder", FileUtils.GetOutputFolderPersonal(Path.GetFileNameWithoutExtension(Application.ExecutablePath)));
                }
                MediaFunctions.CheckOutputFolder(outputFolder);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error selecting output folder: " + ex.Message);
            }
        }

        private void ButtonNameFormat_Click(object sender, EventArgs e)
        {
            formNameFormat.ShowDialog();
        }

        /// <summary>
        /// Creates a new editor on each click from the current profile index, preset and pattern
        /// files, profile count and preset index, replacing the instance created in the
        /// constructor.
        /// </summary>
        private void ButtonEditPresets_Click(object sender, EventArgs e)
        {
            formPresets = new PresetEditor(profileIndex, presetFile, patternFile, comboBoxProfiles.Items.Count, log, comboBoxFormat.SelectedIndex);
            formPresets.ShowDialog();
        }

        /// <summary>
        /// Starts a conversion. It settles the output folder, creating it if needed, reads the name
        /// options from the registry, wraps the file list, the results and the options in a
        /// ConversionTask, and hands the task to conv.Start together with the progress form. Any
        /// exception removes the last two progress lines, adds an error line and shows a message.
        /// </summary>
        private void ButtonConvert_Click(object sender, EventArgs e)
        {
            try
            {
                // An existing folder is stored as it is.
                if (Directory.Exists(textBoxOutput.Text))
                {
                    outputFolder = textBoxOutput.Text;
                    registry.SetValue("OutputFolder", outputFolder);
                }
                else
                {
                    // A missing output folder is stored and then created. A failure to create it
                    // (an empty or mistyped name, no rights) propagates to the handler below.
                    try
                    {
                        outputFolder = textBoxOutput.Text;
                        registry.SetValue("OutputFolder", outputFolder);
                        Directory.CreateDirectory(outputFolder);
                    }
                    catch
                    {
                        throw;
                    }
                }

                if (listViewFiles.SelectedItems == null && outputFolder == "")
                    return;

                // The progress form is centred on its parent and given the Processing caption
                // before the task starts.
                formProgress.SetPosition(false, FormStartPosition.CenterParent, 0, 0);
                formProgress.SetCaptionBase(CommonData.Processing, true);
                // A direct cast: a selected item of any other type throws InvalidCastException,
                // which the catch below reports.
                ComboBoxItem<Preset> preset = (ComboBoxItem<Preset>)comboBoxFormat.SelectedItem;
                new List<string>(fileData.Count);
                // The name options are read from the registry on each click rather than cached, so
                // the latest stored values apply.
                namePrefix = registry.GetValue("NamePrefix", "");
                nameSuffix = registry.GetValue("NameSuffix", "");
                addNumbers = registry.GetValue("AddNumbers", false);
                replaceSpaces = registry.GetValue("ReplaceSpaces", false);
                // Maps SeparatorIndex to a character: 0 is a space, 1 an underscore, 2 a hyphen, 3
                // a dot, 4 a comma and 5 nothing. A missing value gives 1, an underscore; any
                // other number leaves separator as it was, which is initially empty.
                switch (registry.GetValue("SeparatorIndex", 1))
                {
                    case 0:
                        separator = " ";
                        break;
                    case 1:
                        separator = "_";
                        break;
                    case 2:
                        separator = "-";
                        break;
                    case 3:
                        separator = ".";
                        break;
                    case 4:
                        separator = ",";
                        break;
                    case 5:
                        separator = "";
                        break;
                }

                // The task receives the fileData and results lists along with the current UI
                // culture name, such as en-US.
                ConversionTask task = new ConversionTask(fileData, results, outputFolder, preset, selectedTag, outputExtension, namePrefix, nameSuffix, separator, addNumbers, replaceSpaces, Thread.CurrentThread.CurrentUICulture.ToString());
                DirectoryInfo outputDir = new DirectoryInfo(textBoxOutput.Text);
                if (outputDir.Exists)
                    outputFolder = textBoxOutput.Text;

                // Progress and completion come back through the converter events wired in the
                // constructor.
                conv.Start(formProgress, task);
                formProgress.ShowProgressForm(outputFolder);
                // Resets the caption to the name and version; progress reports then replace it
                // with a percentage.
                this.Text = GetCaption();
                // Records that a conversion was started; the closing handlers check this flag.
                optionsChanged = true;
            }
            catch (Exception ex)
            {
                formProgress.RemoveLastProcessString();
                formProgress.RemoveLastProcessString();
                formProgress.AddProcessString(CommonData.ConversionError + ". " + CommonData.ProcessStopped, Properties.Resources.Error, IconKeys.ErrorIcon, formProgress.GetColor(ProgressColorKind.Error));
                MessageBox.Show("Conversion error: " + ex.Message);
            }
        }

        /// <summary>
        /// Remove and Tags need a selection, and Convert needs at least one row. These states are
        /// updated only on selection events.
        /// </summary>
        private void ListViewFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonRemove.Enabled = !(listViewFiles.SelectedIndices.Count == 0);
            buttonTags.Enabled = !(listViewFiles.SelectedIndices.Count == 0);
            buttonConvert.Enabled = !(listViewFiles.Items.Count == 0);
        }

        /// <summary>
        /// Switches the format: loads presetFileName into comboBoxFormat, records the extension and
        /// both files for PresetEditor, and resets profileIndex to 0. The index argument only sets
        /// the first selection, which is then replaced by a search for a default preset.
        /// </summary>
        private void SelectProfile(string presetFileName, string patternFileName, int index, string extension)
        {
            fillPresetCombobox(comboBoxFormat, presetFileName, index);
            outputExtension = extension;
            profileIndex = 0;
            presetFile = presetFileName;
            patternFile = patternFileName;
            // FindString returns the first item whose text starts with the given text, ignoring
            // case. Given the presets MP3 128 kbps and MP3 320 kbps and no 32-bit WAV entry, the
            // second search picks index 1; with neither entry present, index 0 is used.
            int formatIndex = comboBoxFormat.FindString("32-bit WAV");
            if (formatIndex == -1)
            {
                formatIndex = comboBoxFormat.FindString("MP3 320 kbps");
                if (formatIndex == -1)
                    formatIndex = 0;
            }
            comboBoxFormat.SelectedIndex = formatIndex;
        }

        /// <summary>
        /// Looks up the chosen format name and calls SelectProfile with its pair of profile files
        /// and its extension; for example, FLAC uses fileNamePattern_WMA and fileNamePattern_M4a
        /// with .flac. index is always 0. With nothing selected or an unknown name, nothing
        /// changes.
        /// </summary>
        private void ApplySelectedProfile()
        {
            try
            {
                int index = 0;
                if (comboBoxProfiles.SelectedItem != null)
                {
                    string profile = comboBoxProfiles.SelectedItem.ToString();
                    switch (profile)
                    {
                        case "MP3":
                            SelectProfile(fileNamePattern, fileNamePattern_iPhoneRing, index, ".mp3");
                            break;
                        case "WAV":
                            SelectProfile(fileNamePattern_Mono, fileNamePattern_AAC_pro, index, ".wav");
                            break;
                        case "FLAC":
                            SelectProfile(fileNamePattern_WMA, fileNamePattern_M4a, index, ".flac");
                            break;
                        case "AAC":
                            SelectProfile(fileNamePattern_WPL, fileNamePattern_Image, index, ".aac");
                            break;
                        case "M4A":
                            SelectProfile(fileNamePattern_M3U, fileNamePattern_Video, index, ".m4a");
                            break;
                        case "WMA":
                            SelectProfile(fileNamePattern_M4r, fileNamePattern_iPodAAC, index, ".wma");
                            break;
                        case "OGG":
                            SelectProfile(fileNamePattern_FLAC, fileNamePattern_iPhone, index, ".ogg");
                            break;
                        case "M4R":
                            SelectProfile(fileNamePattern_Stream, fileNamePattern_iPodVideoVideo, index, ".m4r");
                            break;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        private void ComboBoxProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs on every format change, including the one the constructor makes.
            ApplySelectedProfile();
        }

        /// <summary>
        /// Saves the text as the output folder whenever it names an existing folder; partial paths
        /// that do not exist are ignored until they do.
        /// </summary>
        private void TextBoxOutput_TextChanged(object sender, EventArgs e)
        {
            if (Directory.Exists(textBoxOutput.Text))
            {
                outputFolder = textBoxOutput.Text;
                registry.SetValue("OutputFolder", outputFolder);
            }
        }

        /// <summary>
        /// Works like ButtonAddFiles_Click, except that a ResultInfo is added for every chosen
        /// path, whether already listed or not, so results can grow past fileData.
        /// </summary>
        private void MenuItemAddFiles_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                string lastFolder = registry.GetValue("InputFile", Path.GetTempPath());
                dialog.InitialDirectory = Path.GetDirectoryName(lastFolder);
                dialog.Multiselect = true;
                dialog.RestoreDirectory = true;
                dialog.Filter = "Audio Files|*.mp3;*.wav;*.flac;*.aac;*.m4a;*.wma;*.ogg;*.m4r|All Files (*.*)|*.*";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.Cursor = Cursors.WaitCursor;
                    foreach (string fileName in dialog.FileNames)
                    {
                        AudioTags tags = new AudioTags(genres);
                        tags.Open(fileName);
                        bool exists = false;
                        for (int i = 0; i < fileData.Count; i++)
                        {
                            // A path already in fileData is not added again.
                            if (fileData[i].fileName == fileName)
                                exists = true;
                        }
                        if (!exists)
                        {
                            fileData.Add(new ConvertInfo(fileName, fileName, tags, fileName, false));
                            ListViewItem item = listViewFiles.Items.Add(fileName);
                            vcObj.Open(fileName);
                            TimeSpan duration = new TimeSpan(0, 0, Convert.ToInt32(vcObj.Duration));
                            item.SubItems.Add(duration.ToString());
                            vcObj.Close();
                        }
                        results.Add(new ResultInfo());
                    }
                    registry.SetValue("InputFile", Path.GetFullPath(dialog.FileName));
                }

                vcObj.Close();
                if (listViewFiles.Items.Count > 0)
                {
                    listViewFiles.SelectedItems.Clear();
                    listViewFiles.Items[listViewFiles.Items.Count - 1].Selected = true;
                    listViewFiles.Select();
                    listViewFiles.Items[listViewFiles.Items.Count - 1].Focused = true;
                }
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show("Error adding files: " + ex.Message);
            }
        }

        private void MenuItemRemove_Click(object sender, EventArgs e)
        {
            RemoveSelectedFiles();
        }

        /// <summary>
        /// Clears the rows and fileData but not results. The for loop removes by index while i
        /// keeps rising, so each pass removes only every other entry, and the while loop repeats
        /// until none remain. For a, b, c, d, e, the first pass removes a, c and e, the second
        /// removes b and the third removes d.
        /// </summary>
        private void MenuItemClear_Click(object sender, EventArgs e)
        {
            listViewFiles.Items.Clear();
            while (fileData.Count != 0)
            {
                for (int i = 0; i < fileData.Count; i++)
                    fileData.Remove(fileData[i]);
            }
        }

        /// <summary>
        /// Edits tags from the menu. With two or more rows selected, it reads each selected file's
        /// tags from disk instead of using those cached in fileData, then opens TagsForm and
        /// afterwards rereads those files into fileData. tags ends up as the last selected file's
        /// tags, or as the unopened instance when fewer than two rows are selected.
        /// </summary>
        private void MenuItemEditTags_Click(object sender, EventArgs e)
        {
            try
            {
                Dictionary<string, string> multiTags = new Dictionary<string, string>();
                bool albumDiffers = false;
                bool artistDiffers = false;
                bool titleDiffers = false;
                bool commentDiffers = false;
                bool genreDiffers = false;
                bool yearDiffers = false;
                bool trackDiffers = false;
                AudioTags tags = new AudioTags(log);
                if (listViewFiles.SelectedItems.Count >= 2)
                {
                    foreach (ListViewItem item in listViewFiles.SelectedItems)
                    {
                        tags.Open(item.Text);
                        foreach (ListViewItem other in listViewFiles.SelectedItems)
                        {
                            AudioTags otherTags = new AudioTags(genres);
                            otherTags.Open(other.Text);
                            if (tags.Album != otherTags.Album)
                                albumDiffers = true;
                            if (tags.Artist != otherTags.Artist)
                                artistDiffers = true;
                            if (tags.Comment != otherTags.Comment)
                                commentDiffers = true;
                            if (tags.Genre != otherTags.Genre)
                                genreDiffers = true;
                            if (tags.Title != otherTags.Title)
                                titleDiffers = true;
                            if (tags.Track != otherTags.Track)
                                trackDiffers = true;
                            if (tags.Year != otherTags.Year)
                                yearDiffers = true;
                            if (tags.Genre != otherTags.Genre)
                                genreDiffers = true;
                        }
                    }

                    multiTags.Add(TagKeys.album_PN, !albumDiffers ? tags.Album : "");
                    multiTags.Add(TagKeys.artist_PN, !artistDiffers ? tags.Artist : "");
                    multiTags.Add(TagKeys.genre_PN, !genreDiffers ? tags.Genre : "");
                    multiTags.Add(TagKeys.title_PN, !titleDiffers ? tags.Title : "");
                    multiTags.Add(TagKeys.comment_PN, !commentDiffers ? tags.Comment : "");
                    multiTags.Add(TagKeys.year_PN, !yearDiffers ? tags.Year : "");
                    multiTags.Add(TagKeys.track_PN, !trackDiffers ? tags.Track : "");
                }

                // Without a break, the last matching fileData entry wins, whereas EditTags takes
                // the first.
                int fileNumber = 0;
                for (int i = 0; i < fileData.Count; i++)
                {
                    if (fileData[i].fileName == listViewFiles.SelectedItems[0].Text)
                        fileNumber = i;
                }

                TagsForm tagsForm = new TagsForm(fileData, fileNumber, listViewFiles.SelectedItems.Count, multiTags, profileIndex, genres);
                tagsForm.ShowDialog();
                // After the dialog, the tags of each selected file are reread from disk, each into
                // its own AudioTags instance.
                if (listViewFiles.SelectedItems.Count >= 2)
                {
                    foreach (ListViewItem item in listViewFiles.SelectedItems)
                    {
                        tags = new AudioTags(log);
                        tags.Open(item.Text);
                        foreach (ConvertInfo info in fileData)
                        {
                            if (info.fileName == item.Text)
                            {
                                info.tags = tags;
                                break;
                            }
                        }
                    }
                }

                // With SaveTags set, stored values replace the fields of tags, which is then
                // placed in fileData at the first selected row's list index; this relies on
                // fileData and the rows sharing the same order.
                if (registry.GetValue("SaveTags", false))
                {
                    tags.Album = registry.GetValue(TagKeys.album_PN, "");
                    tags.Artist = registry.GetValue(TagKeys.artist_PN, "");
                    tags.Comment = registry.GetValue(TagKeys.comment_PN, "");
                    tags.Genre = registry.GetValue(TagKeys.genre_PN, "");
                    tags.Title = registry.GetValue(TagKeys.title_PN, "");
                    tags.Year = registry.GetValue(TagKeys.year_PN, "");
                    tags.Track = registry.GetValue(TagKeys.track_PN, "");
                    fileData[listViewFiles.SelectedIndices[0]].tags = tags;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error editing tags: " + ex.Message);
            }
        }

        /// <summary>
        /// Saves the paths one per line, in list order. FilterIndex is 1-based, so 2 preselects the
        /// .m3u filter. The chosen folder is stored as ListFolder for the next save or load.
        /// </summary>
        private void MenuItemSaveList_Click(object sender, EventArgs e)
        {
            saveFileDialogList.Filter = "Text Files (*.txt)|*.txt|Playlist Files (*.m3u)|*.m3u";
            saveFileDialogList.FilterIndex = 2;
            saveFileDialogList.RestoreDirectory = true;
            saveFileDialogList.InitialDirectory = registry.GetValue("ListFolder", Path.GetTempPath());
            string listFile = "";
            if (saveFileDialogList.ShowDialog() == DialogResult.OK)
            {
                registry.SetValue("ListFolder", Path.GetDirectoryName(saveFileDialogList.FileName));
                listFile = saveFileDialogList.FileName;
                string[] lines = new string[listViewFiles.Items.Count];
                // Indexes fileData by row position, so fileData must be in the same order and have
                // at least as many entries as there are rows.
                for (int i = 0; i < listViewFiles.Items.Count; i++)
                    lines[i] = fileData[i].fileName;
                File.WriteAllLines(listFile, lines);
            }
        }

        /// <summary>
        /// Loads paths one per line and adds each new one with its tags read from the file and a
        /// duration row. When more than two rows are selected, enabled Use registry flags replace
        /// album, artist, comment, genre, title and year with stored values and set the artwork
        /// flag; the track is not overridden. results grows for every line.
        /// </summary>
        private void MenuItemLoadList_Click(object sender, EventArgs e)
        {
            openFileDialogList.Filter = "Text Files (*.txt)|*.txt|Playlist Files (*.m3u)|*.m3u";
            openFileDialogList.InitialDirectory = registry.GetValue("ListFolder", Path.GetTempPath());
            if (openFileDialogList.ShowDialog() == DialogResult.OK)
            {
                string[] lines = File.ReadAllLines(openFileDialogList.FileName);
                foreach (string fileName in lines)
                {
                    AudioTags tags = new AudioTags(genres);
                    tags.Open(fileName);
                    if (listViewFiles.SelectedItems.Count > 2)
                    {
                        if (registry.GetValue("UseAlbum", false))
                            tags.Album = registry.GetValue(TagKeys.album_PN, "");
                        if (registry.GetValue("UseArtist", false))
                            tags.Artist = registry.GetValue(TagKeys.artist_PN, "");
                        if (registry.GetValue("UseComment", false))
                            tags.Comment = registry.GetValue(TagKeys.comment_PN, "");
                        if (registry.GetValue("UseGenre", false))
                            tags.Genre = registry.GetValue(TagKeys.genre_PN, "");
                        if (registry.GetValue("UseTitle", false))
                            tags.Title = registry.GetValue(TagKeys.title_PN, "");
                        if (registry.GetValue("UseYear", false))
                            tags.Year = registry.GetValue(TagKeys.year_PN, "");
                        if (registry.GetValue("UseArtwork", false))
                            tags.Artwork = true;
                    }

                    bool exists = false;
                    for (int i = 0; i < fileData.Count; i++)
                    {
                        if (fileData[i].fileName == fileName)
                            exists = true;
                    }
                    if (!exists)
                    {
                        fileData.Add(new ConvertInfo(fileName, fileName, tags, fileName, false));
                        ListViewItem item = listViewFiles.Items.Add(fileName);
                        vcObj.Open(fileName);
                        TimeSpan duration = new TimeSpan(0, 0, Convert.ToInt32(vcObj.Duration));
                        item.SubItems.Add(duration.ToString());
                        vcObj.Close();
                    }
                    results.Add(new ResultInfo());
                }
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Checks the same flag as MainForm_FormClosing, after the form has closed.
            if (optionsChanged)
                Functions.LaunchToolbarOffer();
        }

        private void ListViewFiles_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only the left button opens the editor.
            if (e.Button == MouseButtons.Left)
            {
                foreach (ListViewItem item in listViewFiles.SelectedItems)
                {
                    // EditTags edits all selected rows, so it runs once.
                    if (item.Selected)
                    {
                        EditTags();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Each time the list opens, the presets of the current format are reloaded and the default
        /// preset is selected again, replacing any earlier choice.
        /// </summary>
        private void ComboBoxFormat_DropDown(object sender, EventArgs e)
        {
            ApplySelectedProfile();
        }

        private void TreeGridViewFiles_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts any drag as a copy; DragDrop then ignores data that is not a list of files.
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Files dropped on the tree grid go to listViewFiles and fileData, not to the grid itself.
        /// Each new path gets its tags read and a duration row; unlike a drop on the list, no
        /// ResultInfo is added.
        /// </summary>
        private void TreeGridViewFiles_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = null;
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
                files = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (files == null)
                return;

            foreach (string fileName in files)
            {
                AudioTags tags = new AudioTags(genres);
                tags.Open(fileName);
                bool exists = false;
                for (int i = 0; i < fileData.Count; i++)
                {
                    if (fileData[i].fileName == fileName)
                        exists = true;
                }
                if (!exists)
                {
                    fileData.Add(new ConvertInfo(fileName, fileName, tags, fileName, false));
                    ListViewItem item = listViewFiles.Items.Add(fileName);
                    vcObj.Open(fileName);
                    TimeSpan duration = new TimeSpan(0, 0, Convert.ToInt32(vcObj.Duration));
                    item.SubItems.Add(duration.ToString());
                    vcObj.Close();
                }
            }
        }

        /// <summary>
        /// Adds each dropped path that is not yet listed, with its tags, a duration row and a
        /// ResultInfo. Dropped folders are passed on as paths as well.
        /// </summary>
        private void ListViewFiles_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = null;
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
                files = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (files == null)
                return;

            foreach (string fileName in files)
            {
                AudioTags tags = new AudioTags(genres);
                tags.Open(fileName);
                bool exists = false;
                for (int i = 0; i < fileData.Count; i++)
                {
                    if (fileData[i].fileName == fileName)
                        exists = true;
                }
                if (!exists)
                {
                    fileData.Add(new ConvertInfo(fileName, fileName, tags, fileName, false));
                    ListViewItem item = listViewFiles.Items.Add(fileName);
                    vcObj.Open(fileName);
                    TimeSpan duration = new TimeSpan(0, 0, Convert.ToInt32(vcObj.Duration));
                    item.SubItems.Add(duration.ToString());
                    vcObj.Close();
                    results.Add(new ResultInfo());
                }
            }
        }

        private void ListViewFiles_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Selecting each row raises SelectedIndexChanged once per row, which keeps the button
        /// states current.
        /// </summary>
        private void MenuItemSelectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listViewFiles.Items)
                item.Selected = true;
        }
    }
}
