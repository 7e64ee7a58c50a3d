/*
 * Drives the setup program's lifecycle. At startup the command-line arguments become a session.
 * Without a session or a language value, the language selection window opens. Otherwise the
 * autorun shortcut is removed, the session language is applied and the setup main window is shown.
 * Unhandled dispatcher exceptions are logged and end setup through the view model when one is
 * active. On exit a cleanup executable is copied to the temp folder and started hidden, with the
 * user's setup temp folder as its argument.
 */
#region Using directives

using System;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;

using BaseLib;

using MarinerSetup.Models;
using MarinerSetup.ViewModels;
using MarinerSetup.Views;
using MarinerSetup.Views.StandardViews;

#endregion

namespace MarinerSetup
{
    public partial class App : AppBase
    {
        #region Constructors

        public App() : base("SOLBENIA\\Installations\\")
        {
            // The startup, unhandled-exception and exit handlers are attached in the constructor
            // so they are in place before the Startup event fires.
            this.Startup += new StartupEventHandler(App_Startup);
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(Application_DispatcherUnhandledException);
            this.Exit += new ExitEventHandler(App_Exit);
        }
        #endregion
        #region Overrided
        protected override CommonProgrammInfo CreateCommonProgrammInfo()
        {
            var comPrInfo = new CommonProgrammInfo();
            comPrInfo.ProgramName = "SetupMARINOS";
            comPrInfo.Module = CommonProgrammInfo.TypeModule.Setup;
            comPrInfo.Version = new ProgramVersion(new int[] { 2, 0, 0 });
            return comPrInfo;
        }
        #endregion
        #region
        private void App_Startup(object sender, StartupEventArgs e)
        {
            // основная логика старта установки
            var session = SetupSessionManager.ProcessArgs(e.Args);
            // A missing session, or one without a language value, stops here. Only the language
            // selection window opens, and the autorun shortcut is left in place.
            if (session == null || !session.LaguageValue.HasValue)
            {
                ViewCreator.LanguageSelectionView_Show();
                return;
            }
            //Удаление ярлыка для перезагрузки сессии из программы установки
            new AutoRunHelper().DeleteShortcutFromAutoRun();

            // The language is applied before the main window is created and shown.
            LanguageHelper.SetLanguage(session.LaguageValue.Value);
            ViewCreator.MainWindowView_ShowAndSetMain(session);
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                AppManager.WriteLog(e.Exception, "UNHANDLED EXCEPTION");
            }
            catch { }
            // Marking the exception handled keeps the dispatcher from ending the process, so the
            // code below decides how setup stops.
            e.Handled = true;
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.DataContext != null && Application.Current.MainWindow.DataContext is SetupViewModel)
            {
                (Application.Current.MainWindow.DataContext as SetupViewModel).FinishBecauseOfError();
            }
            else
                Shutdown();
        }

        private void App_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                string cleanerPath = Path.Combine(Settings.SetupActionsFolder, Settings.CleanNameExe);
                string tempCleanerPath = Path.Combine(Path.GetTempPath(), Settings.CleanNameExe);

                // The cleaner is copied into the temp folder, overwriting any earlier copy, and is
                // started from there rather than from the setup actions folder.
                File.Copy(cleanerPath, tempCleanerPath, true);

                Process process = new Process();
                process.StartInfo = new ProcessStartInfo(tempCleanerPath);

                // The quotes keep a folder path that contains spaces as one argument.
                process.StartInfo.Arguments = "\"" + Settings.MainSetupFolderPath + "\"";

                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                process.Start();

            }
            catch
            {
                /// <summary>
                /// MessageBox не вызываем, так как может возникнуть исключение, если закрылись все окна
                /// </summary>
            }

        }
        #endregion
    }
}
