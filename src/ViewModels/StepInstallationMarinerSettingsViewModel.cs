/*
 * Settings step that binds the single/multi-user choice and the install folder directly to
 * CurrentSetup.MarinerSystem, so edits change the setup object itself. The browse command opens a
 * folder chooser at the current path and accepts only folders that exist; otherwise it shows the
 * mErDirFound message with the chosen path.
 */
using MarinerSetup.Models;
using Microsoft.Practices.Prism.Commands;
using MarinerSetup.Models.Installations;
using MarinerSetup.Properties;

namespace MarinerSetup.ViewModels
{
	using System.IO;
	using System.Windows;
	using BaseLib;

	/// <summary>
    /// Установка Мадарины (третья форма)
    /// </summary>
    internal class StepInstallationMarinerSettingsViewModel : StepViewModel
    {
        #region Properties and Fields
        public DelegateCommand BrowserCommand { get; private set; }


        public SingleMultiUserInstallation SingleMultiUser
        {
            // Both properties read through CurrentSetup.MarinerSystem, which must be set before
            // the view binds to this step.
            get { return CurrentSetup.MarinerSystem.SingleMultiUser; }
            set
            {
                CurrentSetup.MarinerSystem.SingleMultiUser = value;
                RaisePropertyChanged(() => SingleMultiUser);
            }
        }

        public string InstallingPath
        {
            get { return CurrentSetup.MarinerSystem.InstallingPath; }
            set
            {
                CurrentSetup.MarinerSystem.InstallingPath = value;
                RaisePropertyChanged(() => InstallingPath);
            }
        }

        #endregion

        #region Constructor

        public StepInstallationMarinerSettingsViewModel(Setup installation)
            : base(StepType.MarinerSettings, installation)
        {
            BrowserCommand = new DelegateCommand(OnBrowser);
        }
        #endregion

        #region Private Methods

        private void OnBrowser()
        {
			string path = FileDialogManager.ChooseDirectory(InstallingPath, true);
			// An empty or cancelled choice keeps the current path unchanged.
			if (string.IsNullOrWhiteSpace(path))
				return;
			if (Directory.Exists(path))
				InstallingPath = path;
			else
				MessageBox.Show(string.Format(Resources.mErDirFound, path));
		}
        #endregion
    }
}
