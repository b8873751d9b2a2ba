/*
 * Ties the main window to a set of helpers that are each built on first request and then reused:
 * the converter, the progress form, the tags writer, the preset editor and the options, tags and
 * name-format dialogs. The constructor loads presets from VideoPresets.xml next to the executable,
 * restores the saved output folder and calls Init last. Converter events report progress, which is
 * moved onto the UI thread and shown both in the main window and in conversionProgressForm. On
 * closing, the extender saves its state and the selected category and preset indices are stored
 * before the base closing logic runs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.AVConverterApi;
using AlnoZa.AVConverter;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Resources;
using AlnoZa.Utils;


namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        private static string iTunesPlaylistEnabled_PN;
        private LayoutAdjuster layoutAdjuster;
        private IList<Control> relocatedControls;
        /// <summary>
        /// Gates GetConverter, which throws InitException while this is false; the constructor sets
        /// it to true.
        /// </summary>
        private bool canCreateConverter;
        private AlnoZa.AVConverter.AVConverter avConverter;
        private string qcxBflUyca;
        private FormProgress progressForm;
        private FormProgress conversionProgressForm;
        private MediaTagsWriter tagsWriter;
        private IPresetEditor presetEditorForm;
        private PropsProvider presetEditorProps;
        private ToolTip presetEditorToolTip;
        private TagsForm tagsEditorForm;
        private PropsProvider tagsFormProps;
        private NameFormatForm nameFormatForm;
        private OptionsForm optionsForm;
        private bool visualStylesDisabled;
        private IList<ConversionItem> conversionItems;
        private bool closeWhenCompleted;
        private PropsProvider appProps;
        private int finishTimerElapsed;
        private int finishTimerLimit;
        private System.Resources.ResourceManager mainResources;
        private int playedFileIndex;
        private bool? itunesAllowed;
        private IExtender extender;
        private AlnoZa.VideoFileToIPOD.PresetCollection presetCollection;
        private AudioPlayer audioPlayer;

        public Main()
        {
            InitializeComponent();
            appRegKey = Programs.VIDEO_TO_APP_REGISTRY_KEY;
            // Combining with the base directory locates the presets file beside the executable
            // regardless of the process working directory.
            presetCollection = new AlnoZa.VideoFileToIPOD.PresetCollection(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VideoPresets.xml"));
            // Every extender call in this class goes to this default instance, and each result it
            // returns is handled for the case where it is null.
            extender = new DummyExtender();
            audioPlayer = new AudioPlayer();
            // Stores the editor's assembly-qualified type name so GetPresetEditor can later build
            // it through propman.GetCodeObject.
            propman[PresetEditor_PN] = typeof(PresetEditorForm).AssemblyQualifiedName;
            appProps = GetProvider();
            mainResources = new System.Resources.ResourceManager(typeof(Main));
            layoutAdjuster = new LayoutAdjuster();
            layoutAdjuster.Init(this);
            // This is set before UpdateLists and Init run, so any converter request they make
            // succeeds instead of throwing.
            canCreateConverter = true;
            SetDialogFilter(openFileDialog, mainResources.GetString("openFileDialog.Filter"));
            // When no output folder is stored, this falls back to a personal folder derived from
            // the product name.
            textBox.Text = GetProvider().Get(Defs.PN.OutputFolder.ToString(), FileUtils.GetOutputFolderPersonal(Application.ProductName));
            UpdateLists();
            // Init runs last, after the lists and the output folder text box are filled.
            Init(appRegKey);
        }

        protected override void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (DvsMain.Log.IsTraceEnabled)
            {
                DvsMain.Log.Trace("r2gvtdldoa != null: {0}");
            }

            // The extender saves its state before the output folder is checked and before the
            // indices are written, and all of this happens before the base closing logic.
            extender.DoAction(Defs.ACT.SaveState, null, null, null);
            OnCheckOutputFolder();

            // GetProvider is checked for null before each write, so closing still proceeds without
            // a provider.
            if (null != GetProvider())
            {
                GetProvider().Set(Defs.PN.LastCategoryIndex, GetSelectedIndex(comboBox));
            }

            if (null != GetProvider())
            {
                GetProvider().Set(Defs.PN.LastPresetIndex, GetSelectedIndex(doubleCombo));
            }

            showOfferScreen = false;

            base.OnFormClosing(sender, e);
        }


        /// <summary>
        /// Relocation is on by default and is turned off only when the extender returns a bool
        /// false. The list is built once and cached, so controls the extender reports later are not
        /// added. When relocation is off, a new empty list is returned and any cached list is left
        /// untouched.
        /// </summary>
        private IList<Control> GetControlsToRelocate()
        {
            bool isRelocateControls = true;
            {
                object val = extender.Get(Defs.PN.IsRelocatingControlsEnabled);
                if (val != null)
                {
                    isRelocateControls = (bool)val;
                }
            }

            if (isRelocateControls)
            {
                if (relocatedControls == null)
                {
                    relocatedControls = new List<Control>();
                    relocatedControls.Add(this.textBox);
                    relocatedControls.Add(this.button7);
                    if (extender != null)
                    {
                        // The as cast turns any value that is not an IList<Control> into null, so
                        // such values add nothing.
                        IList<Control> controlsToRelocate = extender.Get(Defs.PN.RelocatedControls.ToString()) as IList<Control>;
                        if (controlsToRelocate != null)
                        {
                            foreach (Control control in controlsToRelocate)
                            {
                                relocatedControls.Add(control);
                            }
                        }
                    }
                }

                return relocatedControls;
            }

            return new List<Control>();
        }

        /// <summary>
        /// Builds the converter once and returns the same instance afterwards. Init receives
        /// qcxBflUyca only when isActivated is true, and null otherwise. ProgressChanged and
        /// ProceedToNextItem both feed OnProgressChanged, so both kinds of update reach the same
        /// display code.
        /// </summary>
        private IAVConverter GetConverter()
        {
            if (!canCreateConverter)
            {
                throw new InitException("AVConverter was initilized prior to its initialization");
            }

            if (avConverter == null)
            {
                avConverter = new AlnoZa.AVConverter.AVConverter(DvsMain.Log);
                avConverter.Init(isActivated ? qcxBflUyca : null, false);
                avConverter.SetTempPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal));

                avConverter.ProgressChanged += this.OnProgressChanged;
                avConverter.Complete += this.OnAppFinished;
                avConverter.ItemProcessed += this.OnConvertItemFinished;
                avConverter.ProceedToNextItem += this.OnProgressChanged;

                // Links the converter's ClientIsReadyToReceiveNotifications to the progress form
                // through AddFormShown, which also creates that form if it does not exist yet.
                AddFormShown(GetProgressForm(), new EventHandler(avConverter.ClientIsReadyToReceiveNotifications));
            }

            return avConverter;
        }

        private FormProgress GetProgressForm()
        {
            if (null == progressForm)
            {
                // StopConversion is passed as the stop callback, so stopping from this form stops
                // the converter.
                progressForm = new FormProgress(this.StopConversion, this);
                progressForm.ShowProgressInCaption = false;
                AssignFormIcon(progressForm, GetFormIcon(this));
                locMgr.Add(progressForm);
            }

            return progressForm;
        }

        /// <summary>
        /// Relies on GetConverter having already created avConverter.
        /// </summary>
        private void StopConversion()
        {
            avConverter.Stop();
        }

        /// <summary>
        /// Init runs only on the first call. If the writer does not report Initialized, this call
        /// and every later one return null, so callers must check for null.
        /// </summary>
        private IMediaTagsWriter GetTagsWriter()
        {
            if (null == tagsWriter)
            {
                tagsWriter = new MediaTagsWriter();
                tagsWriter.Init(qcxBflUyca);
            }

            if (null != tagsWriter && tagsWriter.Initialized)
            {
                return tagsWriter;
            }

            return null;
        }

        private AlnoZa.PresetEditor.IPresetEditor GetPresetEditor()
        {
            // Made once: the theme handler is subscribed and the editor registered only then.
            if (null == presetEditorForm)
            {
                presetEditorForm = propman.GetCodeObject(DvsMain.PresetEditor_PN) as IPresetEditor;

                if (null != presetEditorForm)
                {
                    SystemThemeChangedEvent += (presetEditorForm as ILocalizable).OnSystemThemeChanged;
                    locMgr.Add(presetEditorForm as ILocalizable);
                    SetPresetEditorIcon(presetEditorForm, GetFormIcon(this));
                }

                // The props provider and tooltip are created even when GetCodeObject returns null.
                // Because presetEditorForm then stays null, the next call tries again and replaces
                // them. The tooltip belongs to components and is disposed with them.
                presetEditorProps = new PropsProvider(new RegistryPropsReader(appRegKey));
                presetEditorToolTip = new ToolTip(this.components);
            }

            return presetEditorForm;
        }

        private OptionsForm GetOptionsForm()
        {
            if (null == optionsForm)
            {
                optionsForm = new OptionsForm(this);
                AssignFormIcon(optionsForm, GetFormIcon(this));

                optionsForm.CultureChanged += this.OnOptionsCultureChanged;
                optionsForm.AppThemeChanged += this.OnOptionsThemeChanged;
                optionsForm.CheckUpdatesClicked += this.OnCheckUpdatesClicked;

                DvsMain.Log.Trace("Creating options form");

                // The extender can change the options form before locMgr.Add, so the form is
                // registered in its final state.
                extender.DoAction(Defs.ACT.ModifyOptionsForm, optionsForm, null, null);

                locMgr.Add(optionsForm);
            }

            return optionsForm;
        }

        /// <summary>
        /// Returns true when no list item's OutFileName passes IsTaggableFormat, and also when the
        /// list is empty. For example, with two items, a single taggable name is enough to make it
        /// false.
        /// </summary>
        private bool HasNoTaggableItems
        {
            get
            {
                bool acceptsFiles = false;
                foreach (ListViewItem item in fileListView.Items)
                {
                    acceptsFiles |= VideoDefs.IsTaggableFormat((item.Tag as ConversionItem).OutFileName);
                }

                return !acceptsFiles;
            }
        }

        private AlnoZa.DialogForms.TagsForm GetTagsForm()
        {
            if (null == tagsEditorForm)
            {
                tagsEditorForm = new TagsForm();

                AssignFormIcon(tagsEditorForm, GetFormIcon(this));
                locMgr.Add(tagsEditorForm);

                // The props provider reads from the same registry key as the rest of the
                // application.
                tagsFormProps = new PropsProvider(new RegistryPropsReader(appRegKey));
            }

            return tagsEditorForm;
        }

        private AlnoZa.DialogForms.NameFormatForm GetNameFormatForm()
        {
            if (null == nameFormatForm)
            {
                nameFormatForm = new NameFormatForm("MainFormSectionName", this.appRegKey, false);

                AssignFormIcon(nameFormatForm, GetFormIcon(this));
                locMgr.Add(nameFormatForm);
            }

            return nameFormatForm;
        }

        /// <summary>
        /// The base handler runs first. The list background is then redrawn both before and after
        /// SetTheme, and the layout is adjusted only once layoutAdjuster reports Initialized.
        /// </summary>
        public override void OnSystemThemeChanged(bool visualStylesEnabled)
        {
            base.OnSystemThemeChanged(visualStylesEnabled);

            doubleCombo.AdjustTheme();
            RefreshListBackground(true);

            this.visualStylesDisabled = !this.visualStylesEnabled;

            if (layoutAdjuster.Initialized)
            {
                layoutAdjuster.Adjust(themeLoader.IsBorderless, true);
            }

            SetTheme(false);
            RefreshListBackground(true);
        }

        private void RefreshListBackground(bool redrawBackground)
        {
            fileListView.Refresh(redrawBackground);
        }

        // WHEN PROGRESS CHANGED
        private void OnProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // The state is read before the thread check. Calls from other threads are
            // re-dispatched with Invoke, which blocks until the UI thread has handled them, and
            // then return.
            ProgressState state = e.UserState as ProgressState;

            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<System.ComponentModel.ProgressChangedEventArgs>(this.OnProgressChanged), new object[] { sender, e });
                return;
            }

            // Total progress always updates the main display. Per-item progress updates it only
            // when the list holds exactly one item, because in that case item progress and overall
            // progress are the same.
            if (state.IsTotal)
            {
                this.DisplayProgress((float)state.Value);
            }
            else if (GetListViewItemCount(GetListViewItems(fileListView)) == 1)
            {
                this.DisplayProgress((float)state.Value);
            }

            // The int cast truncates the value, so 42.7 appears as 42. conversionProgressForm must
            // already be assigned before events arrive.
            if (!state.IsTotal)
            {
                conversionProgressForm.SetProgress((int)state.Value);
            }
            else
            {
                conversionProgressForm.SetTotalProgress((int)state.Value);
            }
        }

    }
}
