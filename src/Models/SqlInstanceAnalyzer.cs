/*
 * Finds installed SQL Server instances and their service executable paths on the local machine.
 * One method reads instance names from the registry, merging the 64-bit key with the Wow6432Node
 * key, and logs the result. Another asks WMI: it first probes which ComputerManagement namespace
 * exists, then maps each returned service name to an instance name. The two path methods query
 * Win32_Service by service name and strip quotes from the reported command line. All members are
 * static and keep no state between calls.
 */
using BaseLib;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;

namespace MarinerSetup.Models
{
    static class SqlInstanceAnalyzer
    {
        /// <summary>
        /// Gets the installed SQL server instances from the registry
        /// </summary>
        public static Dictionary<string,string> GetInstalledSqlInstancesUseRegistry()
        {
            Dictionary<string, string> instances = new Dictionary<string, string>();
            // Starts from the 64-bit key; concatenating into the empty dictionary just copies it,
            // and a missing key leaves the result empty.
            Dictionary<string, string> registryInstances = getInstancesFromRegistry(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL");

            if (registryInstances != null)
                instances = instances.Concat(registryInstances).ToDictionary(i => i.Key, i => i.Value);

            Dictionary<string, string> registry32NodeInstances = getInstancesFromRegistry(@"SOFTWARE\Wow6432Node\Microsoft\Microsoft SQL Server\Instance Names\SQL");
            if (registry32NodeInstances != null)
            {
                foreach (var item in registry32NodeInstances)
                {
                    // A Wow6432Node entry is added only when no instance of the same name is
                    // already present, so on duplicates the value from the first key wins.
                    if (instances.Where(i => i.Key.CompareTo(item.Key) == 0).Any())
                        continue;

                    instances.Add(item.Key, item.Value);
                }
            }

            string logText = string.Empty;
            foreach (var instance in instances)
            {
                // Builds one line per instance; e.g. {A: X, B: Y} gives the lines "A [X]" and "B
                // [Y]", each after a newline, and an empty result logs NA.
                logText = string.Format("{0}\n{1} [{2}]", logText, instance.Key, instance.Value);
            }

            AppManager.WriteLog(string.Format("\nInstalled Sql Server instances: {0}", !string.IsNullOrWhiteSpace(logText) ? logText : "NA"));

            return instances;
        }

        private static Dictionary<string, string> getInstancesFromRegistry(string RegistryKeyPath)
        {
            // The 64-bit view makes the given path be read as written rather than redirected for a
            // 32-bit process. When the subkey is absent the method returns null after closing the
            // base key.
            RegistryKey rbaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (rbaseKey == null)
                return null;

            RegistryKey rKey = rbaseKey.OpenSubKey(RegistryKeyPath);
            if (rKey == null)
            {
                rbaseKey.Close();
                return null;
            }

            Dictionary<string, string> instances = new Dictionary<string, string>();
            string[] instanceNames = rKey.GetValueNames();

            foreach (string instanceName in instanceNames)
            {
                // Maps each value name to its value as a string; value names are unique within one
                // registry key, so Add meets no duplicate.
                instances.Add(instanceName, rKey.GetValue(instanceName).ToString());
            }

            rKey.Close();
            rbaseKey.Close();

            return instances;
        }

        /// <summary>
        /// Gets the installed SQL server instances from the WMI Provider Configuration utility
        /// </summary>
        public static List<string> GetInstalledSqlInstancesUseWMI()
        {
            List<string> instances=new List<string>();

            // An empty namespace means no supported SQL WMI provider was found, and that is
            // reported as null rather than an empty list.
            string correctWmiNameSpace =GetCorrectWmiNameSpace();
            if (string.Equals(correctWmiNameSpace, string.Empty))
                return null;

            // An exception is logged, and any instances gathered before it are still returned; an
            // empty result becomes null.
            try
            {
                string queryString = "select * from SqlServiceAdvancedProperty where SQLServiceType = 1 and PropertyName = 'instanceID'";
                ManagementObjectSearcher search = new ManagementObjectSearcher(correctWmiNameSpace, queryString);

                foreach (ManagementObject result in search.Get())
                {
                    string serviceName = result["ServiceName"].ToString();
                    instances.Add(GetInstanceNameFromServiceName(serviceName));
                 }
            }
            catch (Exception ex)
            {
                AppManager.WriteLog(ex, "Enumerating Sql Server instance failed (using WMI)!");
            }

            return instances.Count > 0 ? instances : null;
        }

        private static string GetCorrectWmiNameSpace()
        {
            string correctWmiNameSpace = "root\\Microsoft\\SqlServer";
            List<string> wmiNameSpaceList = new List<string>();
            try
            {
                ManagementClass NSClass = new ManagementClass(new ManagementScope(correctWmiNameSpace), new ManagementPath("__namespace"), null);

                foreach (ManagementObject NS in NSClass.GetInstances())
                {
                    wmiNameSpaceList.Add(NS["Name"].ToString());
                }
            }
            catch (ManagementException manEx)
            {
                // Only ManagementException is caught here; it leaves the namespace list empty, so
                // the method returns the empty string.
                AppManager.WriteLog(manEx, "Enumerating Sql Server instanse failed (using WMI)!");
            }
          
            // Prefers ComputerManagement10, then ComputerManagement11, then the unnumbered
            // namespace; e.g. a machine offering 11 and the unnumbered one gets
            // root\Microsoft\SqlServer\ComputerManagement11. If none of the three exists, the
            // result is empty.
            if (wmiNameSpaceList.Count > 0)
            {
                if (wmiNameSpaceList.Contains("ComputerManagement10"))
                {
                    correctWmiNameSpace += "\\ComputerManagement10";
                }
                else if (wmiNameSpaceList.Contains("ComputerManagement11"))
                {
                    correctWmiNameSpace += "\\ComputerManagement11";
                }
                else if (wmiNameSpaceList.Contains("ComputerManagement"))
                {
                    correctWmiNameSpace += "\\ComputerManagement";
                }
                else
                {
                    correctWmiNameSpace = string.Empty;
                }
            }
            else
            {
                correctWmiNameSpace = string.Empty;
            }
            return correctWmiNameSpace;

        }

        private static string GetInstanceNameFromServiceName(string serviceName)
        {
            if (!string.IsNullOrEmpty(serviceName))
            {
                if (string.Equals(serviceName, "MSSQLSERVER",  StringComparison.OrdinalIgnoreCase))
                {
                    return serviceName;
                }
                else
                {
                    // Takes the text after the first '$': "MSSQL$SQLEXPRESS" gives "SQLEXPRESS".
                    // With no '$', IndexOf returns -1, so the whole name comes back.
                    return serviceName.Substring(serviceName.IndexOf('$') + 1, serviceName.Length - serviceName.IndexOf('$') - 1);
                }
            }
            else
            {
                return string.Empty;
            }
           
        }

        public static string GetSqlBrowserServiceFilePath()
        {
            string file = null;

            ManagementObjectSearcher ms = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_Service WHERE Name ='SQLBrowser'");

            foreach (ManagementObject mo in ms.Get())
            {
                // If several services match, the path of the last one is kept.
                file = mo["PathName"].ToString();
            }

            if (file == null)
                return null;

            string filename = file;
            // The pattern always matches at the start. It skips an optional opening quote and
            // takes text up to the next quote, so a quoted C:\p\s.exe followed by -x yields
            // C:\p\s.exe.
            var regx = new Regex("(\"?)(?<path>[^\"]*)(\"?)");
            var matches = regx.Match(file);

            if(matches.Success)
                 filename = matches.Result("${path}");

            return filename;
        }

        public static string GetSqlServerInstanceServiceFilePath(string sqlInstanse)
        {
            string file = null;

            // Backslashes and single quotes are escaped for the WQL string literal, and null
            // counts as empty; e.g. instance SQLEXPRESS queries the service named
            // MSSQL$SQLEXPRESS.
            string escapedInstance = (sqlInstanse ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            ManagementObjectSearcher ms = new ManagementObjectSearcher(@"root\CIMV2", string.Format("SELECT * FROM Win32_Service WHERE Name ='MSSQL${0}'", escapedInstance));

            foreach (ManagementObject mo in ms.Get())
            {
                file = mo["PathName"].ToString();
            }

            if (file == null)
                return null;

            string filename = file;
            // Uses the same quote stripping as the browser-service lookup; the last matching
            // service's path wins.
            var regx = new Regex("(\"?)(?<path>[^\"]*)(\"?)");
            var matches = regx.Match(file);

            if (matches.Success)
                filename = matches.Result("${path}");

            return filename;
        }
    }
}
