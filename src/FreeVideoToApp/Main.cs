using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;

using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.AVConverter;
using DVDVideoSoft.Controls;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.PresetEditor;
using DVDVideoSoft.Resources;
using DVDVideoSoft.Utils;


namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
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
            oOkYk4QeW();

            // The provider may be missing; each write checks it again rather than failing on
            // close.
            if (null != GetProvider())
            {
                GetProvider().Set(Defs.PN.LastCategoryIndex, (object)y8YSaelemIP9X7KInU(XX4VpZQK28));
            }

            if (null != GetProvider())
            {
                GetProvider().Set(Defs.PN.LastPresetIndex, (object)y8YSaelemIP9X7KInU(s9qVeStBPj));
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
                    qAZBUQlZT1.Add(this.OwdBnsCKq1);
                    qAZBUQlZT1.Add(this.IHgVrfH27d);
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
                EUJBkQwck5 = new DVDVideoSoft.AVConverter.AVConverter(DvsMain.Log);
                // The value passed to Init is withheld unless the application is activated.
                EUJBkQwck5.Init(isActivated ? qcxBflUyca : null, false);
                EUJBkQwck5.SetTempPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal));

                EUJBkQwck5.ProgressChanged += this.OnProgressChanged;
                EUJBkQwck5.Complete += this.Uhsp2CK0d;
                EUJBkQwck5.ItemProcessed += this.M3rEnpsuH;
                EUJBkQwck5.ProceedToNextItem += this.ORINOgaoX;

                // The progress form is created here if needed, so the converter is told the client
                // is ready only after a progress display exists.
                IVuib7W29nUHnFGHgQ(GetProgressForm(), new EventHandler(EUJBkQwck5.ClientIsReadyToReceiveNotifications));
            }

            return EUJBkQwck5;
        }

        private FormProgress GetProgressForm()
        {
            if (null == CRVBwauxNq)
            {
                CRVBwauxNq = new FormProgress(this.cGubFhtDt, this);
                CRVBwauxNq.ShowProgressInCaption = false;
                PGwOWt41JQTlJGu9Ah(CRVBwauxNq, lUMS9i1FSgbmjQRYJX(this));
                locMgr.Add(CRVBwauxNq);
            }

            return CRVBwauxNq;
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

        private DVDVideoSoft.PresetEditor.IPresetEditor GetPresetEditor()
        {
            // Looked up again on every call, and each call subscribes the theme handler and
            // registers the editor again.
            WIdBvHfN5E = propman.GetCodeObject(DvsMain.PresetEditor_PN) as IPresetEditor;

            if (null != WIdBvHfN5E)
            {
                SystemThemeChangedEvent += (WIdBvHfN5E as ILocalizable).OnSystemThemeChanged;
                locMgr.Add(WIdBvHfN5E as ILocalizable);
                CgirHQj4hb4mgvFEGr(WIdBvHfN5E, lUMS9i1FSgbmjQRYJX(this));
            }

            xgpB2I5uqr = new PropsProvider(new RegistryPropsReader(appRegKey));
            DsFBlY223w = new ToolTip(this.t);

            return WIdBvHfN5E;
        }

        private OptionsForm GetOptionsForm()
        {
            if (null == q)
            {
                q = new OptionsForm(this);
                PGwOWt41JQTlJGu9Ah(q, lUMS9i1FSgbmjQRYJX(this));

                q.CultureChanged += this.quo6Kqc7v;
                q.AppThemeChanged += this.F6HPKKGey;
                q.CheckUpdatesClicked += this.HvQw5jJwq;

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
                foreach (ListViewItem item in NhKBXOYvr9.Items)
                {
                    acceptsFiles |= VideoDefs.IsTaggableFormat((item.Tag as ConversionItem).OutFileName);
                }

                return !acceptsFiles;
            }
        }

        private DVDVideoSoft.DialogForms.TagsForm GetTagsForm()
        {
            if (null == QX2Bdch9nv)
            {
                QX2Bdch9nv = new TagsForm();

                PGwOWt41JQTlJGu9Ah(QX2Bdch9nv, lUMS9i1FSgbmjQRYJX(this));
                locMgr.Add(QX2Bdch9nv);

                E62BCsymy8 = new PropsProvider(new RegistryPropsReader(appRegKey));
            }

            return QX2Bdch9nv;
        }

        private DVDVideoSoft.DialogForms.NameFormatForm GetNameFormatForm()
        {
            if (null == v66B17K73v)
            {
                v66B17K73v = new NameFormatForm("MainFormSectionName", this.appRegKey, false);

                PGwOWt41JQTlJGu9Ah(v66B17K73v, lUMS9i1FSgbmjQRYJX(this));
                locMgr.Add(v66B17K73v);
            }

            return v66B17K73v;
        }

        public override void OnSystemThemeChanged(bool visualStylesEnabled)
        {
            base.OnSystemThemeChanged(visualStylesEnabled);

            s9qVeStBPj.AdjustTheme();
            DF1oZxQ68(true);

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
            DF1oZxQ68(true);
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
            else if (ao(uGYpDp8k2iP30DRlqA(NhKBXOYvr9)) == 1)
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
