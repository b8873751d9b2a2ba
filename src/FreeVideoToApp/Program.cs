/*
 * Builds the main form and runs its message loop only if construction succeeded; any other
 * construction failure is shown in an error report dialog and the process then ends.
 */
namespace FreeVideoToApp {
    using AlnoZa.AppFx;
    using AlnoZa.AVConverterApi;
    using AlnoZa.DialogForms;
    using AlnoZa.Resources;
    using AlnoZa.SimpleLogger;
    using AlnoZa.Utils;
    using System;
    using System.Windows.Forms;

    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            // Must run before any window is created, so it comes before the main form is
            // constructed.
            Application.SetCompatibleTextRenderingDefault(false);
            Main l_formMain = null;
            try {
                l_formMain = new Main();
            }
            catch (AlnoZa.AppFxApi.CaughtAndHandledException) {
                // No dialog is shown for this exception, and the null form skips Application.Run.
                l_formMain = null;
            }
            catch (System.Exception l_eException) {
                ErrorReportForm l_formError = new ErrorReportForm(null, l_eException.Message);
                l_formError.Icon = Properties.Resources.FormIcon;
                // Shown modally with no owner because no main form exists.
                l_formError.ShowModal(null);
            }
            if (l_formMain != null) {
                Application.Run(l_formMain);
            }
        }
    }
}
