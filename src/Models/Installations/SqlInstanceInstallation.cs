using System.IO;

namespace MarinerSetup.Models.Installations
{
    /// <summary>
    /// Установка экземпляра SQL Server.
    /// </summary>
    class SqlInstanceInstallation : InstallationComponent
    {
        private readonly BaseLib.OS.OperatingSystem _os;

        public SqlInstanceInstallation(BaseLib.OS.OperatingSystem os)
        {
            _os = os;
            Caption = Settings.SqlServerSetupCaptionForInstall;
        }

        protected override string SetupFileFolder
        {
            get { return Settings.SqlServerSetupFileFolder; }
        }

        protected override bool IsInstalled()
        {
            return SqlInstanceAnalyzer.GetInstalledSqlInstancesUseRegistry().ContainsKey(Settings.SqlInstanceName);
        }

        protected override string GetSetupFile()
        {
            string setupFile = Path.Combine(SetupFileFolder, "setup.exe");
            return File.Exists(setupFile) ? setupFile : null;
        }

        /// <summary>
        /// A quiet install of the instance with SQL authentication, TCP on and the browser started
        /// automatically.
        /// </summary>
        protected override string GetSetupArguments()
        {
            return string.Format("/Q /ACTION=Install /IACCEPTSQLSERVERLICENSETERMS /FEATURES=SQLENGINE /INSTANCENAME={0} /SECURITYMODE=SQL /SAPWD=\"{1}\" " +
                                 "/SQLSYSADMINACCOUNTS=\"BUILTIN\\Administrators\" /TCPENABLED=1 /BROWSERSVCSTARTUPTYPE=Automatic", Settings.SqlInstanceName, Settings.SqlInstanceSaPsw);
        }

        /// <summary>
        /// After a successful install the instance and the SQL Browser get firewall rules; a rule
        /// that cannot be added is logged and does not fail the install.
        /// </summary>
        public override bool Install()
        {
            if (!base.Install())
                return false;
            AddFireWallRule(_os, string.Format("SQL Server ({0})", Settings.SqlInstanceName), () => SqlInstanceAnalyzer.GetSqlServerInstanceServiceFilePath(Settings.SqlInstanceName));
            AddFireWallRule(_os, "SQL Server Browser", SqlInstanceAnalyzer.GetSqlBrowserServiceFilePath);
            return true;
        }
    }
}
