/*
 * Settings step for the update service that edits its install path, update folder and port
 * directly on CurrentSetup.UpdateService. Each setter raises its change and recomputes
 * IsEnableNext through IsValid. Field checks go through the IDataErrorInfo indexer, and IsValid
 * asks that indexer for every public property name. Prepare sets the initial Next state, and
 * CanGoNext adds a check that the port is free.
 */
using System;
using MarinerSetup.Models;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using MarinerSetup.Models.Installations;
using System.IO;
using System.ComponentModel;
using MVVMHelper.Validators;
using MarinerSetup.Models.Commands;
using System.Windows.Controls;
using BaseLib;
using MarinerSetup.Properties;
using BaseLib.Project_features;

namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Установка сервиса обновлений (пятая форма)
    /// </summary>
    internal class StepInstallationUpdaterSettingsViewModel : StepViewModel, IDataErrorInfo
    {
        #region Properties and Fields
        public DelegateCommand InstallBrowseCommand { get; private set; }

        public DelegateCommand UpdatesPathBrowseCommand { get; private set; }

        private bool _IsEnableNext;
        public bool IsEnableNext
        {
          get
          {
            return _IsEnableNext;
          }
          set
          {
            _IsEnableNext = value;
            RaisePropertyChanged(() => IsEnableNext);
          }
        }


        public string InstallingPath
        {
            get { return CurrentSetup.UpdateService.InstallingPath; }
            set
            {
                CurrentSetup.UpdateService.InstallingPath = value;
                RaisePropertyChanged(() => InstallingPath);
                // Validation runs after every edit, so Next follows the current field values.
                IsEnableNext = IsValid();
            }
        }

        public string UpdatesPath
        {
            get { return CurrentSetup.UpdateService.Settings.UpdateFolder; }
            set
            {
                CurrentSetup.UpdateService.Settings.UpdateFolder = value;
                RaisePropertyChanged(() => UpdatesPath);
                IsEnableNext = IsValid();
            }
        }

        private string _UpdatesPathError;

        public string UpdatesPathError
        {
            // The indexer writes this as a side effect of checking UpdatesPath. The private getter
            // keeps reads inside this class.
            private get { return _UpdatesPathError; }
            set {
                _UpdatesPathError = value;
                RaisePropertyChanged(() => UpdatesPathError);
            }
        }
        

        public int Port
        {
            get { return CurrentSetup.UpdateService.Settings.Port; }
            set
            {
                CurrentSetup.UpdateService.Settings.Port = value;
                RaisePropertyChanged(() => Port);
                IsEnableNext = IsValid();
            }
        }
		private bool _BadPort;
		public bool BadPort
		{
			get { return _BadPort; }
			set {
				_BadPort = value;
				RaisePropertyChanged(() => BadPort);
			}
		}
		#endregion

		#region Constructor

		public StepInstallationUpdaterSettingsViewModel(Setup installation)
            : base(StepType.UpdaterSettings, installation)
        {
          InstallBrowseCommand = new DelegateCommand(OnInstallBrowse);
          UpdatesPathBrowseCommand = new DelegateCommand(OnUpdatesPathBrowse);
        }
        #endregion

        #region PrivateMethods

        private void OnInstallBrowse()
        {
			string path = FileDialogManager.ChooseDirectory(InstallingPath, true);
			if (string.IsNullOrWhiteSpace(path))
				return;
			if (Directory.Exists(path))
				InstallingPath = path;
			else
				MessageBox.Show(string.Format(Resources.mErDirFound, path));
		}

        private void OnUpdatesPathBrowse()
        {
			string path = FileDialogManager.ChooseDirectory(UpdatesPath, true);
			if (string.IsNullOrWhiteSpace(path))
				return;
			if (Directory.Exists(path))
				UpdatesPath = path;
			else
				MessageBox.Show(string.Format(Resources.mErDirFound, path));
		}
		#endregion

		#region IDataErrorInfo Members
		/// <summary>
		/// No object-level error is reported; every message comes from the per-field indexer.
		/// </summary>
		public string Error { get { return null; } }

		public string this[string columnName] {
			get {
				switch(columnName) {
					case nameof(InstallingPath):
						// This allows 1 to 1500 characters; the folder is not required to exist.
						return ValidatorVM.String_CheckOnEmpty(InstallingPath, 1, 1500);
					case nameof(UpdatesPath):
						UpdatesPathError = ValidatorVM.String_CheckOnEmpty(UpdatesPath, 1, 1500);
						// The existence check is skipped when the path equals the default updates
						// folder. String.Compare is case-sensitive, so the same path with
						// different letter case is still checked.
						if(String.IsNullOrEmpty(UpdatesPathError) && (String.Compare(UpdatesPath, BaseLib.Project_features.ProgramUpdates.SUS_Settings.GetDefaultPathToUpdatesFolder()) != 0))
							UpdatesPathError = ValidatorVM.CheckOnIsDirectoryExist(UpdatesPath, true);
						return UpdatesPathError;
					case nameof(Port):
						// The port must lie between AvailablePortManager.MinPortRange and
						// MaxPortRange.
						return ValidatorVM.Int_CheckOnInRange(Port, AvailablePortManager.MinPortRange, AvailablePortManager.MaxPortRange);
					default :
						// Any other name, including the indexer's own property, counts as valid.
						return null;
				}
			}
		}

		public bool IsValid()
		{
			// GetProperties returns all public properties, but only the three names handled above
			// can fail. The loop stops at the first message, so the checks after it are not run
			// and UpdatesPathError is not refreshed in that case.
			foreach(var pi in this.GetType().GetProperties())
				if(this[pi.Name] != null)
					return false;
			return true;
		}

		public bool CanGoNext()
		{
			// Checking whether the port is free is kept until Next is pressed, not done on every
			// keystroke; it sets BadPort for the view, and with the field checks gives the final
			// Next state.
			BadPort = !AvailablePortManager.IsPortAvailable(Port);
			// The assignment both stores and returns the Next state, e.g. a port in range but in
			// use sets BadPort and gives false.
			return IsEnableNext = IsValid() && !BadPort;
		}
		#endregion

		#region IPreparedStep Members
		internal void Prepare()
		{
			// The setters have not run when the step is shown, so Next is computed here from the
			// current setup values.
			IsEnableNext = IsValid();
		}
		#endregion
	}
}
