/*
 * Holds the state of one setup run and drives its steps for a bound UI, raising a change
 * notification from each settable property through the Prism base class. A caller first runs
 * InitializeMarinerSystem, which loads the system description, detects the operating system and
 * creates the update-service and system installations. CompileInstallationComponets then builds
 * the required and optional component lists from the chosen Type. The check methods inspect those
 * lists, and the install methods pass them to SetupManager and record failures in Result or in the
 * optional-failure flag. The report, log-package and parameter-saving methods read this same state
 * at the end.
 */
using BaseLib;
using BaseLib.OS;
using BaseLib.Project_features;
using Microsoft.Practices.Prism.ViewModel;
using MarinerSetup.Installations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MarinerSetup.Models.Installations;
using MarinerSetup.Models.OptionalServices;

namespace MarinerSetup.Models
{
    class Setup : NotificationObject
    {
        #region Properties

        private  RegimeType _Regime;
        public RegimeType Regime
        {
            get
            {
                return _Regime;
            }

            set
            {
                _Regime = value;
                RaisePropertyChanged(() => this.Regime);

                // Choosing single-user mode forces the Server type. Example: setting Regime to
                // ForSingleUser sets Type to Server, and the Type setter then stops because the
                // type is not Client, so the two setters do not recurse.
                if (Regime == RegimeType.ForSingleUser)
                    Type = SetupType.Server;
            }
        }

        private SetupType _Type;
        public SetupType Type
        {
            get
            {
                return _Type;
            }

            set
            {
                _Type = value;
                RaisePropertyChanged(() => this.Type);

                // This is the reverse rule: choosing Client while in single-user mode switches
                // Regime to ForMultiUsers. That setter leaves Type alone because the new regime is
                // not ForSingleUser.
                if (_Type == SetupType.Client && Regime == RegimeType.ForSingleUser)
                    Regime = RegimeType.ForMultiUsers;
                
            }
        }

        public BaseLib.OS.OperatingSystem CurrentOS
        {
            get;
            private set;
        }

        private MarinerSystemInstallation _MarinerSystem;
        public MarinerSystemInstallation MarinerSystem
        {
            get
            {
                return _MarinerSystem;
            }

            private set
            {
                _MarinerSystem = value;
                RaisePropertyChanged(() => this.MarinerSystem);
            }
        }

        /// <summary>
        /// Null until CompileInstallationComponets runs; each compile replaces the list instead of
        /// clearing it.
        /// </summary>
        public List<InstallationComponent> RequiredComponentList
        {
            get;
            private set;
        }

        public List<InstallationComponent> RequiredInstallComponentList // list of components which instlalling is required
        {
            get
            {
                // Rebuilt from each component's current State on every read, so every call returns
                // a new list. Bindings only see changed states after a change notification for
                // this property. Returns null before components are compiled.
                return RequiredComponentList != null ? RequiredComponentList.Where(i => i.State == ComponetState.NotYetInstalled).ToList() : null;
            }
        }

        /// <summary>
        /// Null until CheckRequiredComponentsForInstalled runs; afterwards it holds the raw result
        /// of that check.
        /// </summary>
        private bool? _IsRequiredAdditionalComponentsInstalling;
        public bool? IsRequiredAdditionalComponentsInstalling
        {
            get
            {
                return _IsRequiredAdditionalComponentsInstalling;
            }
            private set
            {
                _IsRequiredAdditionalComponentsInstalling = value;
                RaisePropertyChanged(() => this.IsRequiredAdditionalComponentsInstalling);
            }
        }

        public List<InstallationComponent> OptionalComponentList
        {
            get;
            private set;
        }

        public List<InstallationComponent> OptionalInstallComponentList // list of optional components which are not yet installed
        {
            get
            {
                return OptionalComponentList != null ? OptionalComponentList.Where(i => i.State == ComponetState.NotYetInstalled).ToList() : null;
            }
        }

        public List<InstallationComponent> OptionalFailedInstalledComponentList // list of components which failed instlalling 
        {
            get
            {
                // Narrows the not-yet-installed optional components to those whose last install
                // failed; returns null when no optional list exists.
                return OptionalInstallComponentList != null ? OptionalInstallComponentList.Where(i => i.InstallResult == InstallationResult.FailedInstalled).ToList() : null;
            }
        }

        private bool _HasOptionalComponentsFailedInstalling;
        public bool HasOptionalComponentsFailedInstalling
        {
            get
            {
                return _HasOptionalComponentsFailedInstalling;
            }
            private set
            {
                _HasOptionalComponentsFailedInstalling = value;
                RaisePropertyChanged(() => this.HasOptionalComponentsFailedInstalling);
            }
        }

        private UpdateServiceInstallation _UpdateService;
        public UpdateServiceInstallation UpdateService
        {
            get
            {
                return _UpdateService;
            }
            private set
            {
                _UpdateService = value;
                RaisePropertyChanged(() => this.UpdateService);
            }
        }

        private SetupResult _Result;
        public SetupResult Result
        {
            get
            {
                return _Result;
            }
            set
            {
                _Result = value;
                RaisePropertyChanged(() => this.Result);
            }
        }

        #endregion

        #region MainMethods

        /// <summary>
        /// Returns false and sets Result to Error when the system description cannot be loaded,
        /// leaving CurrentOS, UpdateService and MarinerSystem unset. A session, when given, only
        /// adds its language, regime and type to the log banner.
        /// </summary>
        public bool InitializeMarinerSystem(SetupSession session=null)
        {
            MarinerSystem marinerSystem = MarinerLoader.GetMarinerSystemInfo();
            if (marinerSystem == null)
            {
                Result = SetupResult.Error;
                return false;
            }

            // The OS is detected first because both installations created below take CurrentOS.
            // The boolean result of detection is not checked here.
            InitializeCurrentOS();

            UpdateService = new UpdateServiceInstallation(CurrentOS);

            MarinerSystem = new MarinerSystemInstallation(marinerSystem, CurrentOS);

            string sep = "=========================================================================================";
            AppManager.WriteLog(string.Format("\n{0}\n========= Master installation of {1} is starting{2}\n{0}", sep,
                                MarinerSystem.Caption, session != null ? string.Format(" with arguments: {0}, {1}, {2}", session.LaguageValue, session.Regime, session.Type) : null));

            return true;
        }

        public bool InitializeCurrentOS()
        {
            CurrentOS = SetupManager.GetCurrentOS();

            return CurrentOS!=null;
        }

        /// <summary>
        /// Each run replaces both lists, so call it after InitializeMarinerSystem, when
        /// UpdateService and CurrentOS are set. For Server the required list is FW4 then the SQL
        /// instance, and for any other type it is FW4 alone; in both cases the optional list holds
        /// only the update service.
        /// </summary>
        public void CompileInstallationComponets()
        {
            switch (Type)
            {
                case SetupType.Server:
                    CompileServerInstallationComponets();
                    break;
                default:
                    CompileDefaultInstallationComponets();
                    break;
            }

            // The list properties are auto-properties with private setters, so bindings are told
            // here that they changed.
            RaisePropertyChanged(() => this.RequiredComponentList);
            RaisePropertyChanged(() => this.OptionalComponentList);
        }

        private void CompileDefaultInstallationComponets()
        {
            RequiredComponentList = new List<InstallationComponent>();

            RequiredComponentList.Add(new FW4Installation());

            OptionalComponentList = new List<InstallationComponent>();
            OptionalComponentList.Add(UpdateService);
        }

        private void CompileServerInstallationComponets()
        {
            // Reuses the default lists and appends the SQL instance, so the server's required list
            // extends the default one.
            CompileDefaultInstallationComponets();

            RequiredComponentList.Add(new SqlInstanceInstallation(CurrentOS));
        }

        #endregion

        #region Methods

        public bool CheckRequiredComponentsForInstalled()
        {
            // Stores the check result for binding, then returns its inverse; the cast cannot fail
            // because the property was just assigned a non-null value. The filtered list is
            // re-announced so bindings re-read it against current component states.
            IsRequiredAdditionalComponentsInstalling = SetupManager.CheckComponentForInstalled(RequiredComponentList);
            RaisePropertyChanged(() => this.RequiredInstallComponentList);

            return !(bool)IsRequiredAdditionalComponentsInstalling;
        }

        public bool CheckOptionalComponentsForInstalled()
        {
            // Unlike the required check, this stores nothing; it only re-announces the optional
            // not-yet-installed list and returns the inverted result.
            bool isOptionalAdditionalComponentsInstalling = SetupManager.CheckComponentForInstalled(OptionalComponentList);
            RaisePropertyChanged(() => this.OptionalInstallComponentList);

            return !isOptionalAdditionalComponentsInstalling;
        }

        public bool InstallAdditionalComponents()
        {
            // Installs only the required components that are still NotYetInstalled; a false result
            // marks the whole setup as Error.
            bool result = SetupManager.InstallComponents(RequiredInstallComponentList, this);
            if (!result)
                Result = SetupResult.Error;

            return result;
        }

        public bool InstallMariner()
        {
            bool result = SetupManager.InstallMariner(MarinerSystem);
            if (!result)
                Result = SetupResult.Error;

            return result;
        }

        public bool InstallUpdateService()
        {
            // A failed update-service install leaves Result unchanged. It only refreshes the
            // failed-components list and sets the flag the UI reads.
            bool result = SetupManager.InstallService(UpdateService);

            if (!result)
            {
                RaisePropertyChanged(() => this.OptionalFailedInstalledComponentList);
                HasOptionalComponentsFailedInstalling = true;
            }

            return result;
        }

        public void WriteSetupInfoToReport()
        {
            AppManager.WriteLog(generateReport());
        }

        private string generateReport()
        {
            string report = string.Format("\nSETUP COMPLETED WITH RESULT: {0}", Result);

            // "NA" appears when no system installation exists, and every system-specific detail
            // after this line is skipped.
            report += string.Format("\n\tInstallation mariner system: {0}", MarinerSystem != null ? MarinerSystem.Caption : "NA");
            if (MarinerSystem != null)
            {
                report += string.Format("\n\tSetup Mode: {0}", MarinerSystem.SystemInfo.SetupMode.ToString());

                // Regime and type are reported only in Full setup mode; any other mode leaves
                // those two lines out.
                if (MarinerSystem.SystemInfo.SetupMode == SetupModeType.Full)
                {
                    report += string.Format("\n\tSetup regime: {0}", Regime.ToString());
                    report += string.Format("\n\tSetup type: {0}", Type.ToString());
                }

                if (RequiredComponentList != null)
                {
                    report += "\nAdditional components";
                    foreach (InstallationComponent comp in RequiredComponentList)
                    {
                        report += string.Format("\n\t{0}: {1}\t{2}", comp.Caption, comp.State.ToString(), comp.InstallResult != InstallationResult.Empty ? string.Format("--> {0}", comp.InstallResult.ToString()) : string.Empty);
                    }
                }

                report += "\n\nMariner system installation";
                // The installing path is appended only when the system installation succeeded.
                report += string.Format("\n\t{0}:\t{1}\t{2}{3}", MarinerSystem.Caption, MarinerSystem.State.ToString(),
                     MarinerSystem.InstallResult != InstallationResult.Empty ? string.Format("--> {0}", MarinerSystem.InstallResult.ToString()) : string.Empty,
                     MarinerSystem.InstallResult == InstallationResult.SuccessfullyInstalled ? string.Format(" to {0}", MarinerSystem.InstallingPath) : string.Empty);

            }

            report += "\n\nCurrent System Info";
            // Without a detected OS, all three system lines read NA and the x64/x86 tag is
            // omitted.
            report += string.Format("\n\tCurrent operation system: {0}", CurrentOS != null ? CurrentOS.ToString() : "NA");
            if (CurrentOS != null)
                report += string.Format(" [{0}]", CurrentOS.Is64BitOperatingSystem ? "x64" : "x86");

            report += string.Format("\n\tMachine name: {0}", CurrentOS != null ? CurrentOS.GetPropertyValueString("CSName") : "NA");
            report += string.Format("\n\tUser name: {0}", CurrentOS != null ? CurrentOS.GetPropertyValueString("RegisteredUser") : "NA");

            return report;
        }

        public string CreateResultLogPackage()
        {
            List<string> logFilesList = new List<string>();
            // The current log and the SQL installation log are listed whether or not SQL was
            // installed in this run.
            logFilesList.Add(AppManager.CurrentLogFilePath);
            logFilesList.Add(Settings.SqlInstallationLogFile);

            if (OptionalComponentList != null)
            {
                // Picks optional components whose install was attempted and not canceled by the
                // user; each is cast to ServiceInstallation to get its MSI log.
                IEnumerable<InstallationComponent> installedComponents = OptionalComponentList.Where(i => i.InstallResult != InstallationResult.Empty && i.InstallResult != InstallationResult.CanceledByUser);
                foreach (InstallationComponent comp in installedComponents)
                    logFilesList.Add((comp as ServiceInstallation).MsiLogFile);
            }

            // MarinerSystem is dereferenced here, so this method needs a successful
            // InitializeMarinerSystem first.
            if (MarinerSystem.InstallResult != InstallationResult.Empty && MarinerSystem.InstallResult != InstallationResult.CanceledByUser)
                logFilesList.Add(MarinerSystem.MsiLogFile);

            return SetupManager.CreateLogPackage(logFilesList.ToArray());
        }

        public bool SaveSetupParameters()
        {
            SetupParameters setupParameters = new SetupParameters();
            setupParameters.SetupLanguageID = (int)LanguageHelper.GetCurrentLanguage();

            // Parameters go to a subfolder of the common application-data folder named after the
            // project, keyed by module and version. The stored language is the current UI language
            // as an integer.
            MarinerSystem systemInfo = MarinerSystem.SystemInfo as MarinerSystem;
            return SetupParametersManager.SaveSetupParameters(setupParameters, Path.Combine(Settings.CommonAppDataFolderPath, systemInfo.ProjectFullName), systemInfo.Module, systemInfo.Version);
        }
        #endregion
    }
}
