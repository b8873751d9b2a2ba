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
        private LayoutAdjuster U7eBh1OXgs;
        private IList<Control> qAZBUQlZT1;
        private bool CsNBuCiPkf;
        private AlnoZa.AVConverter.AVConverter EUJBkQwck5;
        private string qcxBflUyca;
        private FormProgress CRVBwauxNq;
        private FormProgress sEbB8w9JXt;
        private MediaTagsWriter J88BslJoUP;
        private IPresetEditor WIdBvHfN5E;
        private PropsProvider xgpB2I5uqr;
        private ToolTip DsFBlY223w;
        private TagsForm QX2Bdch9nv;
        private PropsProvider E62BCsymy8;
        private NameFormatForm v66B17K73v;
        private OptionsForm q;
        private bool BCkBy8RJKu;
        private IList<ConversionItem> UPdBQIDSCv;
        private bool CQsBAhNkIg;
        private PropsProvider qteBHjcJxq;
        private int EYFBW5UR1U;
        private int s;
        private System.Resources.ResourceManager S9fBPVoV8I;
        private int GSlBZdBWoA;
        private bool? pnUB0Ja87e;
        private IExtender n;
        private AlnoZa.VideoFileToIPOD.PresetCollection m;
        private AudioPlayer r;

        public Main()
        {
            InitializeComponent();
            appRegKey = Programs.VIDEO_TO_APP_REGISTRY_KEY;
            m = new AlnoZa.VideoFileToIPOD.PresetCollection(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VideoPresets.xml"));
            n = new DummyExtender();
            r = new AudioPlayer();
            propman[PresetEditor_PN] = typeof(PresetEditorForm).AssemblyQualifiedName;
            qteBHjcJxq = GetProvider();
            S9fBPVoV8I = new System.Resources.ResourceManager(typeof(Main));
            U7eBh1OXgs = new LayoutAdjuster();
            U7eBh1OXgs.Init(this);
            CsNBuCiPkf = true;
            SetDialogFilter(openFileDialog, S9fBPVoV8I.GetString("openFileDialog.Filter"));
            textBox.Text = GetProvider().Get(Defs.PN.OutputFolder.ToString(), FileUtils.GetOutputFolderPersonal(Application.ProductName));
            UpdateLists();
            Init(appRegKey);
        }

        protected override void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Guarded so the trace call is skipped when tracing is off.
            if (DvsMain.Log.IsTraceEnabled)
            {
                DvsMain.Log.Trace("r2gvtdldoa != null: {0}");
            }

            // State is saved before the category and preset indexes are written, and all of it
            // before the base class handles closing.
            n.DoAction(Defs.ACT.SaveState, (Form)null, null, null);
            OnCheckOutputFolder();

            // The provider may be missing; each write checks it again rather than failing on
            // close.
            if (null != GetProvider())
            {
                GetProvider().Set(Defs.PN.LastCategoryIndex, (object)GetSelectedIndex(comboBox));
            }

            if (null != GetProvider())
            {
                GetProvider().Set(Defs.PN.LastPresetIndex, (object)GetSelectedIndex(doubleCombo));
            }

            showOfferScreen = false;

            base.OnFormClosing(sender, e);
        }


        private IList<Control> GetControlsToRelocate()
        {
            // Relocation defaults to on when the property is absent.
            bool isRelocateControls = true;
            {
                object val = n.Get(Defs.PN.IsRelocatingControlsEnabled);
                if (val != null)
                {
                    isRelocateControls = (bool)val;
                }
            }

            if (isRelocateControls)
            {
                // The list is built once; controls supplied later by the property are not picked
                // up on later calls.
                if (qAZBUQlZT1 == null)
                {
                    qAZBUQlZT1 = new List<Control>();
                    qAZBUQlZT1.Add(this.textBox);
                    qAZBUQlZT1.Add(this.button7);
                    if (n != null)
                    {
                        IList<Control> controlsToRelocate = n.Get(Defs.PN.RelocatedControls.ToString()) as IList<Control>;
                        if (controlsToRelocate != null)
                        {
                            foreach (Control control in controlsToRelocate)
                            {
                                qAZBUQlZT1.Add(control);
                            }
                        }
                    }
                }

                return qAZBUQlZT1;
            }

            // When relocation is off a fresh empty list is returned, leaving the cached list
            // untouched.
            return new List<Control>();
        }

        private IAVConverter GetConverter()
        {
            // Requesting the converter before the init flag is set is treated as a programming
            // error, not as a lazy creation.
            if (!CsNBuCiPkf)
            {
                throw new InitException("AVConverter was initilized prior to its initialization");
            }

            // Created once and reused, so the four event handlers are attached only once per
            // converter.
            if (EUJBkQwck5 == null)
            {
                EUJBkQwck5 = new AlnoZa.AVConverter.AVConverter(DvsMain.Log);
                // The value passed to Init is withheld unless the application is activated.
                EUJBkQwck5.Init(isActivated ? qcxBflUyca : null, false);
                EUJBkQwck5.SetTempPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal));

                EUJBkQwck5.ProgressChanged += this.OnProgressChanged;
                EUJBkQwck5.Complete += this.OnAppFinished;
                EUJBkQwck5.ItemProcessed += this.OnConvertItemFinished;
                EUJBkQwck5.ProceedToNextItem += this.OnProgressChanged;

                // The progress form is created here if needed, so the converter is told the client
                // is ready only after a progress display exists.
                AddFormShown(GetProgressForm(), new EventHandler(EUJBkQwck5.ClientIsReadyToReceiveNotifications));
            }

            return EUJBkQwck5;
        }

        private FormProgress GetProgressForm()
        {
            if (null == CRVBwauxNq)
            {
                CRVBwauxNq = new FormProgress(this.StopConversion, this);
                CRVBwauxNq.ShowProgressInCaption = false;
                AssignFormIcon(CRVBwauxNq, GetFormIcon(this));
                locMgr.Add(CRVBwauxNq);
            }

            return CRVBwauxNq;
        }

        private void StopConversion()
        {
            EUJBkQwck5.Stop();
        }

        private IMediaTagsWriter GetTagsWriter()
        {
            if (null == J88BslJoUP)
            {
                J88BslJoUP = new MediaTagsWriter();
                J88BslJoUP.Init(qcxBflUyca);
            }

            // Returns null rather than an uninitialized writer, so callers must check for null.
            if (null != J88BslJoUP && J88BslJoUP.Initialized)
            {
                return J88BslJoUP;
            }

            return null;
        }

        private AlnoZa.PresetEditor.IPresetEditor GetPresetEditor()
        {
            // Made once: the theme handler is subscribed and the editor registered only then.
            if (null == WIdBvHfN5E)
            {
                WIdBvHfN5E = propman.GetCodeObject(DvsMain.PresetEditor_PN) as IPresetEditor;

                if (null != WIdBvHfN5E)
                {
                    SystemThemeChangedEvent += (WIdBvHfN5E as ILocalizable).OnSystemThemeChanged;
                    locMgr.Add(WIdBvHfN5E as ILocalizable);
                    SetPresetEditorIcon(WIdBvHfN5E, GetFormIcon(this));
                }

                xgpB2I5uqr = new PropsProvider(new RegistryPropsReader(appRegKey));
                DsFBlY223w = new ToolTip(this.components);
            }

            return WIdBvHfN5E;
        }

        private OptionsForm GetOptionsForm()
        {
            if (null == q)
            {
                q = new OptionsForm(this);
                AssignFormIcon(q, GetFormIcon(this));

                q.CultureChanged += this.OnOptionsCultureChanged;
                q.AppThemeChanged += this.OnOptionsThemeChanged;
                q.CheckUpdatesClicked += this.OnCheckUpdatesClicked;

                DvsMain.Log.Trace("Creating options form");

                n.DoAction(Defs.ACT.ModifyOptionsForm, q, null, null);

                locMgr.Add(q);
            }

            return q;
        }

        private bool HasNoTaggableItems
        {
            get
            {
                bool acceptsFiles = false;
                // Assumes every list item's Tag is a ConversionItem. An empty list counts as
                // having no taggable items.
                foreach (ListViewItem item in fileListView.Items)
                {
                    acceptsFiles |= VideoDefs.IsTaggableFormat((item.Tag as ConversionItem).OutFileName);
                }

                return !acceptsFiles;
            }
        }

        private AlnoZa.DialogForms.TagsForm GetTagsForm()
        {
            if (null == QX2Bdch9nv)
            {
                QX2Bdch9nv = new TagsForm();

                AssignFormIcon(QX2Bdch9nv, GetFormIcon(this));
                locMgr.Add(QX2Bdch9nv);

                E62BCsymy8 = new PropsProvider(new RegistryPropsReader(appRegKey));
            }

            return QX2Bdch9nv;
        }

        private AlnoZa.DialogForms.NameFormatForm GetNameFormatForm()
        {
            if (null == v66B17K73v)
            {
                v66B17K73v = new NameFormatForm("MainFormSectionName", this.appRegKey, false);

                AssignFormIcon(v66B17K73v, GetFormIcon(this));
                locMgr.Add(v66B17K73v);
            }

            return v66B17K73v;
        }

        public override void OnSystemThemeChanged(bool visualStylesEnabled)
        {
            base.OnSystemThemeChanged(visualStylesEnabled);

            doubleCombo.AdjustTheme();
            RefreshListBackground(true);

            // Follows the base class's visual styles flag, which the base call just above may have
            // updated.
            this.BCkBy8RJKu = !this.visualStylesEnabled;

            // Adjusted only once initialized, since a theme change can arrive before setup
            // finishes.
            if (U7eBh1OXgs.Initialized)
            {
                U7eBh1OXgs.Adjust(themeLoader.IsBorderless, true);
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
            // Read before the thread check so the marshalled call re-reads it from the same event
            // args; the cast yields null if UserState is not a ProgressState, and the later
            // dereference then throws.
            ProgressState state = e.UserState as ProgressState;

            // Converter events can arrive on a worker thread, so the handler re-enters itself on
            // the UI thread through a blocking Invoke before touching any control.
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<System.ComponentModel.ProgressChangedEventArgs>(this.OnProgressChanged), new object[] { sender, e });
                return;
            }

            // The overall bar follows total progress, or item progress when the list returns
            // exactly one, since for a single file the two are the same.
            if (state.IsTotal)
            {
                this.DisplayProgress((float)state.Value);
            }
            else if (GetListViewItemCount(GetListViewItems(fileListView)) == 1)
            {
                this.DisplayProgress((float)state.Value);
            }

            // Item progress and total progress go to separate setters on the progress display;
            // Value is truncated to int.
            if (!state.IsTotal)
            {
                sEbB8w9JXt.SetProgress((int)state.Value);
            }
            else
            {
                sEbB8w9JXt.SetTotalProgress((int)state.Value);
            }
        }

    }
}
