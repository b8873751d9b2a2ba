using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.SimpleLogger;

namespace AlnoZa.AppFx
{
    public enum UIProgressState
    {
        NoProgress,
        Normal
    }

    public delegate void SystemThemeChangedHandler(bool visualStylesEnabled);

    public partial class DvsMain
    {
        public const string PresetEditor_PN = "PresetEditor";
        private static Log staticLog;
        private PropsProvider provider;

        protected string appRegKey;
        protected string versionStr = Application.ProductVersion;
        /// <summary>
        /// The names of the themes that can be chosen, separated by commas; none ship with the programs.
        /// </summary>
        protected string availableThemes = "";
        protected PropertyManager propman = new PropertyManager();
        protected ThemeLoader themeLoader = new ThemeLoader();
        protected bool visualStylesEnabled = Application.RenderWithVisualStyles;
        protected Programs.ID legacyDvsProgId;
        protected bool isActivated;
        protected bool hasShown;
        protected bool showOfferScreen;

        public event SystemThemeChangedHandler SystemThemeChangedEvent;

        /// <summary>
        /// The program's log; Init makes it the window's log too.
        /// </summary>
        public static Log Log
        {
            get
            {
                if (staticLog == null)
                    staticLog = new Log(Path.GetFileNameWithoutExtension(Application.ExecutablePath));
                return staticLog;
            }
        }

        protected float dpiX
        {
            get
            {
                using (Graphics graphics = CreateGraphics())
                    return graphics.DpiX;
            }
        }

        /// <summary>
        /// The program's settings under appRegKey, read when first asked for and written back when
        /// the window closes.
        /// </summary>
        protected PropsProvider GetProvider()
        {
            if (provider == null)
                provider = new PropsProvider(new RegistryPropsReader(appRegKey));
            return provider;
        }

        protected string GetAppTitleWithVersion()
        {
            return Application.ProductName + " " + versionStr;
        }

        /// <summary>
        /// The progress is shown in the caption; NoProgress puts the plain title back.
        /// </summary>
        protected void ChangeProgressState(UIProgressState state)
        {
            if (state == UIProgressState.NoProgress)
                Text = GetAppTitleWithVersion();
        }

        protected void DisplayProgress(float percent)
        {
            ChangeProgressState(UIProgressState.Normal);
            Text = string.Format("{0}% - {1}", (int)percent, GetAppTitleWithVersion());
        }

        /// <summary>
        /// Starts the program anew, e.g. after a change of language; with saveCulture the current
        /// language is kept for the new start.
        /// </summary>
        protected void Restart(bool saveCulture)
        {
            if (saveCulture)
                locMgr.WriteCurrentCulture();
            Application.Restart();
        }

        /// <summary>
        /// There is no subscription service here to confirm a subscription, so the program stays
        /// unactivated.
        /// </summary>
        protected void ReadSubscriptionInfo(bool refresh)
        {
            isActivated = false;
        }

        /// <summary>
        /// Redraws the window in the loaded theme; with createBackgrounds its controls are redrawn
        /// too.
        /// </summary>
        public virtual void SetTheme(bool createBackgrounds)
        {
            Invalidate(createBackgrounds);
        }

        public override void OnSystemThemeChanged(bool visualStylesEnabled)
        {
            this.visualStylesEnabled = visualStylesEnabled;
            if (SystemThemeChangedEvent != null)
                SystemThemeChangedEvent(visualStylesEnabled);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            hasShown = true;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            OnFormClosing(this, e);
        }

        /// <summary>
        /// Writes back the settings of a window that used GetProvider.
        /// </summary>
        protected virtual void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (provider != null)
                provider.SaveTo(new RegistryPropsWriter(appRegKey));
        }
    }
}
