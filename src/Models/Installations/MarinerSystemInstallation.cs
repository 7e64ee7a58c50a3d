/*
 * Installs a Mariner system from an .msi package in its setup folder. Name, version, folder and
 * product codes come from the wrapped IInstallSystem. Installed state is read from the Windows
 * Uninstall registry keys by product code. PrepareBeforeInstall refreshes state, refuses when a
 * dependent product or the package is missing, and creates the target folder. GetSetupArguments
 * then passes that folder, the all-users or per-user choice and the verbose log path to the
 * package.
 */
using System;
using System.IO;
using BaseLib;
using MarinerSetup.Installations;

namespace MarinerSetup.Models.Installations
{
    /// <summary>
    /// Установка системы Mariner из ее пакета MSI.
    /// </summary>
    class MarinerSystemInstallation : InstallationComponent
    {
        /// <summary>
        /// Both registry views are searched, so products registered by 64-bit and by 32-bit
        /// packages are both found.
        /// </summary>
        private const string UninstallKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string UninstallWow6432KeyPath = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

        public IInstallSystem SystemInfo { get; private set; }

        public string InstallingPath { get; set; }

        public SingleMultiUserInstallation SingleMultiUser { get; set; }

        public string MsiLogFile
        {
            get { return Path.Combine(AppManager.CurrentLogDir, "MarinerSystemInstallation.log"); }
        }

        public string LaunchFilePath
        {
            // This is computed on every read, so it follows later changes to InstallingPath.
            get { return Path.Combine(InstallingPath, SystemInfo.ExeFileName + ".exe"); }
        }

        public MarinerSystemInstallation(MarinerSystem system, BaseLib.OS.OperatingSystem os)
        {
            SystemInfo = system;
            Caption = string.Format("{0} {1}", system.Name, system.VersionForShow);
            // The default target is Program Files\SOLBENIA\RequiredInstallFolder. Callers may
            // replace InstallingPath before preparing or installing.
            InstallingPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "SOLBENIA", system.RequiredInstallFolder);
            SingleMultiUser = SingleMultiUserInstallation.ForAllUsers;
        }

        protected override string SetupFileFolder
        {
            get { return Settings.MarinerSystemSetupFileFolder; }
        }

        protected override bool IsInstalled()
        {
            return isProductInstalled(SystemInfo.ProductCode);
        }

        /// <summary>
        /// Refreshes the state; false, with a log line, when a required product is not installed or
        /// no package is found. Creates the installing folder.
        /// </summary>
        public bool PrepareBeforeInstall()
        {
            // Refreshes this component's own state before the dependency and package checks.
            CheckIsAlreadyInstalled();
            if (SystemInfo.OtherProductCodes != null)
            {
                foreach (string productCode in SystemInfo.OtherProductCodes)
                {
                    // Stops at the first missing product, so only that one is logged.
                    if (!isProductInstalled(productCode))
                    {
                        AppManager.WriteLog(string.Format("Required product {0} is not installed!", productCode));
                        return false;
                    }
                }
            }
            // Null means FindSetupFile found no .msi in SetupFileFolder.
            if (GetSetupFile() == null)
            {
                AppManager.WriteLog(string.Format("Setup file of {0} is not found in {1}!", Caption, SetupFileFolder));
                return false;
            }
            Directory.CreateDirectory(InstallingPath);
            return true;
        }

        protected override string GetSetupFile()
        {
            return FindSetupFile("*.msi");
        }

        protected override string GetSetupArguments()
        {
            // With InstallingPath C:\P\M and ForAllUsers, this gives INSTALLFOLDER="C:\P\M"
            // ALLUSERS=1 /qn /l*v "log". Any other SingleMultiUser value gives ALLUSERS=2
            // MSIINSTALLPERUSER=1. /qn runs without UI and /l*v writes a verbose log to
            // MsiLogFile.
            return string.Format("INSTALLFOLDER=\"{0}\" {1} /qn /l*v \"{2}\"", InstallingPath,
                SingleMultiUser == SingleMultiUserInstallation.ForAllUsers ? "ALLUSERS=1" : "ALLUSERS=2 MSIINSTALLPERUSER=1", MsiLogFile);
        }

        private static bool isProductInstalled(string productCode)
        {
            // The product code becomes a subkey name of either Uninstall key, and a match in
            // either view counts as installed.
            return LocalMachineKeyExists(Path.Combine(UninstallKeyPath, productCode)) || LocalMachineKeyExists(Path.Combine(UninstallWow6432KeyPath, productCode));
        }
    }
}
