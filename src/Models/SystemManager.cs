/*
 * Runs Windows command-line tools and waits for each to exit: shutdown.exe to restart, netsh to
 * add or enable firewall rules. On Win7, Win8 and Win81 a rule is added through the older "netsh
 * firewall" context, and enabling a rule is not attempted. Quotes are removed from names and paths
 * before they are placed inside quotes in the netsh arguments. The first two methods report
 * success as exit code 0; AddExceptionRuleToFireWall returns the raw code.
 */
using BaseLib.OS;
using System.Diagnostics;

namespace MarinerSetup.Models
{
    /// <summary>
    /// Управление системой: перезагрузка и установка исключений в файерволе.
    /// </summary>
    internal class SystemManager
    {
        /// <summary>
        /// Перезагрузка ОС.
        /// </summary>
        /// <returns>код завершения</returns>
        public static bool RebootOS()
        {
            Process proc = new Process();
            // -r restarts, -t 00 gives no delay, and -f forces running applications to close. A
            // true result only means shutdown.exe accepted the command.
            proc.StartInfo = new ProcessStartInfo("shutdown.exe", @"-r -t 00 -f");
            proc.Start();
            proc.WaitForExit();
            return proc.ExitCode == 0;
        }

        /// <summary>
        /// Установка разрешений в файерволе.
        /// </summary>
        /// <param name="ruleName">название правила (исключения)</param>
        public static bool SetEnableExceptionRuleInFireWall(OperatingSystem os, string ruleName)
        {
            Process proc = new Process();
            string commandargs = null;
            switch (os.OS)
            {
                case OSVersion.Win7:
                case OSVersion.Win8:
                case OSVersion.Win81:
                    // This returns false without starting netsh, so a false result does not show
                    // whether netsh ran and failed.
                    return false;
                // For example, the rule name My "Svc" becomes name="My Svc" in the command.
                default: commandargs = string.Format("advfirewall firewall set rule name=\"{0}\" new enable=yes", removeQuotes(ruleName));
                    break;
            }
            proc.StartInfo = new ProcessStartInfo("netsh", commandargs);
            proc.Start();
            proc.WaitForExit();
            return proc.ExitCode == 0;
        }

        /// <summary>
        /// Добавление разрешения в файерволл.
        /// </summary>
        /// <param name="ruleName">название правила (исключения)</param>
        /// <param name="serviceFilePath">путь до исполняемого файла</param>
        public static int AddExceptionRuleToFireWall(OperatingSystem os, string ruleName, string serviceFilePath)
        {
            Process proc = new Process();
            string commandargs = null;
            switch (os.OS)
            {
                case OSVersion.Win7:
                case OSVersion.Win8:
                case OSVersion.Win81: 
                    // The legacy context adds a program exception with only a name, a program path
                    // and "enable".
                    commandargs = string.Format("firewall add allowedprogram name=\"{0}\" program=\"{1}\" enable", removeQuotes(ruleName), removeQuotes(serviceFilePath));
                    break;
                default: 
                    // The advfirewall context needs an explicit direction and action; this adds an
                    // inbound allow rule for the program.
                    commandargs = string.Format("advfirewall firewall add rule name=\"{0}\" dir=in action=allow program=\"{1}\" enable=yes",
                                        removeQuotes(ruleName), removeQuotes(serviceFilePath));
                    break;

            }
            proc.StartInfo = new ProcessStartInfo("netsh", commandargs);
            proc.Start();
            proc.WaitForExit();
            // The raw exit code is returned, unlike the bool of the other methods; 0 means netsh
            // succeeded.
            return proc.ExitCode;
        }

        private static string removeQuotes(string value)
        {
            // Null passes through, and string.Format renders it as empty, giving name="".
            return value == null ? null : value.Replace("\"", string.Empty);
        }
    }
}
