/*
 * Static, read-only setup settings: fixed names and paths that are recomputed on every access.
 * MainSetupFolder and the folders under SetupFiles and SetupActions are built from the process's
 * current directory at the moment of the call, so changing that directory changes every one of
 * them.
 */
using System;
using System.IO;
using System.Linq;

namespace MarinerSetup
{
    static class Settings
    {
        #region Structure returned from server
        public static string SqlServerSetupCaption { get { return "Microsoft SQL Server"; } }
        public static string SqlServerSetupCaptionForInstall { get { return "Microsoft SQL Server 2012 SP4"; } }
        public static string FW4SetupCaption { get { return "Microsoft .NET Framework 4.7.2"; } }
        #endregion
        #region
        public static string SqlInstanceName { get { return "SOLBENIA"; } }
        public static string SqlInstanceSaPsw { get { return "<SQL_SA_PASSWORD>"; } }
        /// <summary>
        /// ProgramFiles resolves to the folder matching the process bitness, so a 32-bit process
        /// gets the x86 Program Files folder.
        /// </summary>
        public static string SqlInstallationPath { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Microsoft SQL Server"); } }
        /// <summary>
        /// Built from SqlInstallationPath and four fixed segments ending in Summary.txt.
        /// </summary>
        public static string SqlInstallationLogFile { get { return Path.Combine(new string[] { SqlInstallationPath, "110", "Setup Bootstrap", "Log", "Summary.txt" }); } }
        public static string SetupFileFolder { get { return Path.Combine(Directory.GetCurrentDirectory(), "SetupFiles"); } }
        /// <summary>
        /// Example: with current directory D:\Setup this yields D:\Setup\SetupFiles\FW4. The
        /// sibling folders follow the same pattern.
        /// </summary>
        public static string FW4SetupFileFolder { get { return Path.Combine(SetupFileFolder, "FW4"); } }
        public static string SqlServerSetupFileFolder { get { return Path.Combine(SetupFileFolder, "SqlServer"); } }
        public static string MarinerSystemSetupFileFolder { get { return Path.Combine(SetupFileFolder, "MarinerSystem"); } }
        public static string UpdateServiceSetupFileFolder { get { return Path.Combine(SetupFileFolder, "UpdateService"); } }
        /// <summary>
        /// SetupActions sits beside SetupFiles under the current directory. App_Exit copies the
        /// executable named by CleanNameExe from here.
        /// </summary>
        public static string SetupActionsFolder { get { return Path.Combine(Directory.GetCurrentDirectory(), "SetupActions"); } }
        public static string CleanNameExe { get { return "CleanSetupFolder.exe"; } }
        public static string LogPackageDirName { get { return "SetupLogPackage"; } }
        public static string LogPackageZipName { get { return "Log"; } }
        #endregion
        #region
        public static string MainSetupFolder { get { return Directory.GetCurrentDirectory(); } }
        public static string MainSetupFile { get { return Path.Combine(MainSetupFolder, "LauncherShell.exe"); } }
        /// <summary>
        /// Shortcut file in the current user's Startup folder.
        /// </summary>
        public static string AutorunLnkPath { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "SolbeNia.lnk"); } }
        public static string MainSetupFolderPath
        {
            get
            {
                // This is the folder handed to the cleanup tool on exit, for example
                // C:\Users\<user>\SOLBENIA\TEMP.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "SOLBENIA", "TEMP");
            }
        }
        public static string CommonAppDataFolderPath
        {
            get
            {
                // All-users application data folder plus the fixed subfolder, for example under
                // C:\ProgramData.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SOLBENIA"); 
            }
        }
        #endregion

    }
}
