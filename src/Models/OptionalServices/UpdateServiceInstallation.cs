/*
 * Optional update service component. It installs its package into Program Files\SOLBENIA\Update
 * Service by default. It keeps an SUS_Settings object, preset to the default updates folder and
 * port 8090, that SaveSettings writes to the common application data folder.
 */
using System;
using System.IO;
using BaseLib;
using BaseLib.Project_features.ProgramUpdates;
using MarinerSetup.Properties;

namespace MarinerSetup.Models.OptionalServices
{
    /// <summary>
    /// Служба обновлений.
    /// </summary>
    class UpdateServiceInstallation : ServiceInstallation
    {
        private const int DefaultPort = 8090;

        public SUS_Settings Settings { get; private set; }

        public override string MsiLogFile
        {
            get { return Path.Combine(AppManager.CurrentLogDir, "UpdateServiceInstallation.log"); }
        }

        protected override string ServiceName
        {
            get { return Resources.txtUpdateServiceName; }
        }

        protected override string SetupFileFolder
        {
            // Fully qualified because the Settings property of this class hides the static
            // Settings class.
            get { return MarinerSetup.Settings.UpdateServiceSetupFileFolder; }
        }

        public UpdateServiceInstallation(BaseLib.OS.OperatingSystem os) : base(os)
        {
            Caption = Resources.txtUpdateService;
            InstallingPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "SOLBENIA", "Update Service");
            Settings = new SUS_Settings { UpdateFolder = SUS_Settings.GetDefaultPathToUpdatesFolder(), Port = DefaultPort };
        }

        /// <summary>
        /// Writes the settings under the common application data folder.
        /// </summary>
        public override bool SaveSettings()
        {
            // Always returns true; any exception thrown by Save propagates to the caller.
            Settings.Save(MarinerSetup.Settings.CommonAppDataFolderPath);
            return true;
        }
    }
}
