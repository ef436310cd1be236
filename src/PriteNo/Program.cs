/*
 * Starts the desktop app. Main first refuses to run a second instance, then offers an update if
 * one is available. It then loops between the device selection form and the main form until no
 * product is chosen or an installer download succeeds. A named mutex enforces the single instance
 * and is disposed on every exit path.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace PriteNo
{
    internal static class Program
    {
        private static Mutex mainMutex;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // The "Global\\" prefix makes the named mutex visible across all sessions on the
            // machine. Passing false means it is created unowned, so ownership is taken only by
            // the WaitOne check below.
            mainMutex = new Mutex(false, "Global\\" + INI.AppGuid);
            try
            {
                // A zero timeout makes WaitOne return at once; false means another process already
                // owns the mutex.
                if (!mainMutex.WaitOne(0, false))
                {
                    _ = MessageBox.Show("Only 1 Instance of this progam is allowed and another Instance is already running.",
                        Globals.MessageBoxTitleStartBlock + "Multiple Instances of PriteNo", MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                UTIL.ProgramFormExitShowMainMenu = true;

                // 02/10/2020 - Check for new version of app FIRST
                if (UTIL.AppUpdate_IsUpdateAvailable("PriteNo"))
                {
                    Application.Run(new FormUpdateApp());
                    switch (UTIL.AppUpdate_SelectedUpdateAction)
                    {
                        case ApplicationUpdateActions.ACTION_IGNORE_UPDATE:
                            {
                                UTIL.ProgramFormExitShowMainMenu = true;
                                break;
                            }

                        case ApplicationUpdateActions.ACTION_INSTALL_UPDATE:
                            {
                                // A successful installer download sets the flag to false, so the
                                // menu loop below never runs and Main ends. A failed download sets
                                // it to true, which returns the user to the device menu.
                                UTIL.ProgramFormExitShowMainMenu = UTIL.AppUpdate_DownloadInstallerFile("PriteNo") ? false : true;
                                break;
                            }
                    }
                }

                // Each pass shows the device selection form again after the main form closes. The
                // loop stops once the flag becomes false.
                while (UTIL.ProgramFormExitShowMainMenu)
                {
                    Application.Run(new FormSelectDevice());
                    // NONE means the selection form closed without a product chosen, which ends
                    // the loop at the else branch.
                    if (UTIL.SelectedStartupProduct != ProductSelected.NONE)
                    {
                        var ProgramForm = new Form1
                        {
                            SelectedProduct = UTIL.SelectedStartupProduct,
                            SelectedCOMPort = UTIL.SelectedStartupCOMPort
                        };
                        Application.Run(ProgramForm);
                    }
                    else
                    {
                        UTIL.ProgramFormExitShowMainMenu = false;
                    }
                }
            }
            finally
            {
                // The finally block also runs after the early return for a second instance, so the
                // mutex handle is disposed on every path.
                mainMutex?.Dispose();
            }
        }
    }
}
