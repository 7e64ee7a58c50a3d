/*
 * Installs .NET Framework 4.7.2 as a prerequisite component. It counts as installed when the
 * Release value under the v4 Full registry key is at least 461808. Otherwise an .exe found by
 * FindSetupFile in its setup folder is run with quiet, no-restart arguments.
 */
using Microsoft.Win32;

namespace MarinerSetup.Models.Installations
{
    /// <summary>
    /// Установка .NET Framework 4.7.2.
    /// </summary>
    class FW4Installation : InstallationComponent
    {
        /// <summary>
        /// The Release value of .NET Framework 4.7.2.
        /// </summary>
        private const int FW472Release = 461808;

        public FW4Installation()
        {
            Caption = Settings.FW4SetupCaption;
        }

        protected override string SetupFileFolder
        {
            get { return Settings.FW4SetupFileFolder; }
        }

        protected override bool IsInstalled()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
            {
                object release = key != null ? key.GetValue("Release") : null;
                // A missing key or a Release that is not an int counts as not installed. For
                // example, Release 461808 passes and 461000 does not.
                return release is int && (int)release >= FW472Release;
            }
        }

        protected override string GetSetupFile()
        {
            return FindSetupFile("*.exe");
        }

        protected override string GetSetupArguments()
        {
            return "/q /norestart";
        }
    }
}
