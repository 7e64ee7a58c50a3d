using System;
using System.IO;
using MarinerSetup.Models.Installations;
using Microsoft.Win32;

namespace MarinerSetup.Models.OptionalServices
{
    /// <summary>
    /// Необязательная служба Windows, устанавливаемая из пакета MSI.
    /// </summary>
    abstract class ServiceInstallation : InstallationComponent
    {
        private const string ServicesKeyPath = @"SYSTEM\CurrentControlSet\Services";

        private readonly BaseLib.OS.OperatingSystem _os;

        private bool _IsChecked = true;
        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                _IsChecked = value;
                RaisePropertyChanged(() => this.IsChecked);
            }
        }

        public string InstallingPath { get; set; }

        public abstract string MsiLogFile { get; }

        /// <summary>
        /// Имя службы в реестре.
        /// </summary>
        protected abstract string ServiceName { get; }

        /// <summary>
        /// A service that is not registered is offered for install.
        /// </summary>
        protected override ComponetState NotFoundState
        {
            get { return ComponetState.ForInstall; }
        }

        protected ServiceInstallation(BaseLib.OS.OperatingSystem os)
        {
            _os = os;
        }

        public abstract bool SaveSettings();

        protected override bool IsInstalled()
        {
            return LocalMachineKeyExists(Path.Combine(ServicesKeyPath, ServiceName));
        }

        protected override string GetSetupFile()
        {
            return FindSetupFile("*.msi");
        }

        protected override string GetSetupArguments()
        {
            return string.Format("INSTALLFOLDER=\"{0}\" /qn /l*v \"{1}\"", InstallingPath, MsiLogFile);
        }

        /// <summary>
        /// After a successful install the service program gets a firewall rule; a rule that cannot
        /// be added is logged and does not fail the install.
        /// </summary>
        public override bool Install()
        {
            if (!base.Install())
                return false;
            AddFireWallRule(_os, Caption, getServiceFilePath);
            return true;
        }

        /// <summary>
        /// The service program from the service's ImagePath, without quotes and arguments.
        /// </summary>
        private string getServiceFilePath()
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (RegistryKey key = baseKey.OpenSubKey(Path.Combine(ServicesKeyPath, ServiceName)))
            {
                string imagePath = key != null ? key.GetValue("ImagePath") as string : null;
                if (imagePath == null)
                    throw new Exception(string.Format("Service {0} is not registered!", ServiceName));
                return imagePath.StartsWith("\"") ? imagePath.Substring(1, imagePath.IndexOf('"', 1) - 1) : imagePath.Split(' ')[0];
            }
        }
    }
}
