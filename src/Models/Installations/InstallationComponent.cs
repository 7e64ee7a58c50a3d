using System;
using System.IO;
using System.Linq;
using BaseLib;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Win32;

namespace MarinerSetup.Models.Installations
{
    /// <summary>
    /// Компонент, который проверяется на станции и устанавливается из своего пакета.
    /// </summary>
    abstract class InstallationComponent : NotificationObject
    {
        #region Properties and fields

        private const int ERROR_SUCCESS_REBOOT_REQUIRED = 3010;
        private const int ERROR_SUCCESS_REBOOT_INITIATED = 1641;

        private Installer _installer;
        private bool _isCanceled;

        private string _Caption;
        public string Caption
        {
            get { return _Caption; }
            protected set
            {
                _Caption = value;
                RaisePropertyChanged(() => this.Caption);
            }
        }

        private ComponetState _State;
        public ComponetState State
        {
            get { return _State; }
            protected set
            {
                _State = value;
                RaisePropertyChanged(() => this.State);
            }
        }

        private InstallationResult _InstallResult;
        public InstallationResult InstallResult
        {
            get { return _InstallResult; }
            protected set
            {
                _InstallResult = value;
                RaisePropertyChanged(() => this.InstallResult);
            }
        }

        /// <summary>
        /// Папка с пакетом установки компонента.
        /// </summary>
        protected abstract string SetupFileFolder { get; }

        /// <summary>
        /// State of a component that is not found on the machine.
        /// </summary>
        protected virtual ComponetState NotFoundState
        {
            get { return ComponetState.NotYetInstalled; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Found on the machine: AlreadyInstalled with no result; else not installed, NotStarted.
        /// </summary>
        public void CheckIsAlreadyInstalled()
        {
            bool isInstalled = IsInstalled();
            State = isInstalled ? ComponetState.AlreadyInstalled : NotFoundState;
            InstallResult = isInstalled ? InstallationResult.Empty : InstallationResult.NotStarted;
        }

        /// <summary>
        /// Runs the package and waits for it; true only when it succeeded. An exception leaves
        /// FailedInstalled and reaches the caller.
        /// </summary>
        public virtual bool Install()
        {
            _isCanceled = false;
            InstallResult = InstallationResult.None;
            try
            {
                _installer = new Installer();
                _installer.Install(GetSetupArguments(), GetSetupFile());
                int exitCode = _installer.ExitCode;

                if (_isCanceled)
                    InstallResult = InstallationResult.CanceledByUser;
                else if (exitCode == 0)
                {
                    InstallResult = InstallationResult.SuccessfullyInstalled;
                    State = ComponetState.AlreadyInstalled;
                    return true;
                }
                else if (exitCode == ERROR_SUCCESS_REBOOT_REQUIRED || exitCode == ERROR_SUCCESS_REBOOT_INITIATED)
                    InstallResult = InstallationResult.RebootRequired;
                else
                {
                    InstallResult = InstallationResult.FailedInstalled;
                    State = ComponetState.NotYetInstalled;
                }
                return false;
            }
            catch
            {
                InstallResult = InstallationResult.FailedInstalled;
                State = ComponetState.NotYetInstalled;
                throw;
            }
            finally
            {
                _installer = null;
            }
        }

        /// <summary>
        /// Ends the running package, if any.
        /// </summary>
        public void CancelInstallation()
        {
            _isCanceled = true;
            Installer installer = _installer;
            try
            {
                if (installer != null && !installer.HasExited)
                    installer.Kill();
            }
            catch (InvalidOperationException)
            {
                // the package has just ended or was not started
            }
            InstallResult = InstallationResult.CanceledByUser;
        }

        /// <summary>
        /// The first Manual.* file in the component's setup folder, or null.
        /// </summary>
        public string GetManualFilePath()
        {
            return FindSetupFile("Manual.*");
        }

        protected abstract bool IsInstalled();

        /// <summary>
        /// Путь до пакета установки; null, если его нет.
        /// </summary>
        protected abstract string GetSetupFile();

        protected abstract string GetSetupArguments();

        /// <summary>
        /// The first file of the setup folder that fits the pattern, or null.
        /// </summary>
        protected string FindSetupFile(string searchPattern)
        {
            return Directory.Exists(SetupFileFolder) ? Directory.EnumerateFiles(SetupFileFolder, searchPattern).FirstOrDefault() : null;
        }

        /// <summary>
        /// Whether a key exists under HKEY_LOCAL_MACHINE, read through the 64-bit view.
        /// </summary>
        protected static bool LocalMachineKeyExists(string keyPath)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (RegistryKey key = baseKey.OpenSubKey(keyPath))
                return key != null;
        }

        /// <summary>
        /// Adds a firewall rule for a program; a rule that cannot be added is logged and does not
        /// fail the installation.
        /// </summary>
        protected static void AddFireWallRule(BaseLib.OS.OperatingSystem os, string ruleName, Func<string> getProgramPath)
        {
            try
            {
                int exitCode = SystemManager.AddExceptionRuleToFireWall(os, ruleName, getProgramPath());
                if (exitCode != 0)
                    AppManager.WriteLog(string.Format("Adding firewall rule {0} failed with code {1}.", ruleName, exitCode));
            }
            catch (Exception e)
            {
                AppManager.WriteLog(e, string.Format("Adding firewall rule {0} failed!", ruleName));
            }
        }

        #endregion
    }
}
