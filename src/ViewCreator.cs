/*
 * Creates and shows the setup windows, each with its view model as DataContext.
 */
#region using directives

using MarinerSetup.Models;
using MarinerSetup.ViewModels;
using MarinerSetup.Views;
using System.Windows;

#endregion

namespace MarinerSetup
{
    class ViewCreator
    {
        /// <summary>
        /// Открытие окна LanguageSelectionView
        /// </summary>
        public static void LanguageSelectionView_Show()
        {
            LanguageSelectionView langSelectView = new LanguageSelectionView()
            {
                DataContext = new LanguageSelectionViewModel()
            };

            langSelectView.Show();
        }

        /// <summary>
        /// Создает окно MainWindow и устанавливает его основным окном в Application.Current
        /// Old main window is closed
        /// </summary>
        public static void MainWindowView_ShowAndSetMain(SetupSession session=null)
        {
            var oldMainWindow = Application.Current.MainWindow;
            var mainWindow = new MainWindow();
            // Without a previous main window, WPF makes the first window created the main one.
            // Otherwise the new window is made main before the old one is closed.
            if (oldMainWindow != null)
            {
                Application.Current.MainWindow = mainWindow;
                oldMainWindow.Close();
            }

            // The view model closes the window through OnCloseSetup, and that close still passes
            // through TryClose via OnCanClose, so the view model can veto it.
            var vm = new SetupViewModel(session)
            {
                OnCloseSetup = mainWindow.Close
            };
            mainWindow.OnCanClose += vm.TryClose;
            mainWindow.DataContext = vm;
            mainWindow.Show();
        }
    }
}
