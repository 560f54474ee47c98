/*
 * Starts the application. Visual styles are set up before any form exists, and the login dialog
 * has to return OK before the main form is built. If building the main form throws, the error is
 * logged and reported, and the program ends. Once the form is built, errors on the UI thread are
 * logged and shown instead of ending the run.
 */
using System;
using System.Windows.Forms;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    internal static class Program
    {
        /// <summary>
        /// Asks for the application login, then runs the main form.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            AppLoginForm appLoginForm = new AppLoginForm();
            appLoginForm.AutoLogin = true;
            // Cancelling or closing the login, or any result other than OK, ends the program
            // before the main form is created.
            if (appLoginForm.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            MainForm mainForm;
            try
            {
                mainForm = new MainForm();
            }
            catch (Exception ex)
            {
                // StartUp has told the user why; without actuator definitions there is nothing to show.
                LogWriter.Write(ex);
                MessageBox.Show(AppResources.START_UP_FAILED, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The handler is attached only after the main form is built, so it covers only errors
            // raised while the message loop runs.
            Application.ThreadException += (sender, e) =>
            {
                LogWriter.Write(e.Exception);
                MessageBox.Show(e.Exception.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            };
            Application.Run(mainForm);
        }
    }
}
