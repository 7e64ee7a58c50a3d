// Stand-in for the maker's BaseLib library (not served by any package registry): languages, the
// saved setup parameters and the update service settings, kept as XML files.
using System;
using System.IO;
using System.Xml.Serialization;

namespace BaseLib.Project_features
{
    public enum LanguageTypes
    {
        EN,
        RU
    }

    public class SetupParameters
    {
        public int SetupLanguageID { get; set; }
    }

    public static class SetupParametersManager
    {
        public const string FileName = "SetupParameters.xml";

        /// <summary>
        /// Writes the parameters to folder\module\version\SetupParameters.xml; false, and a log
        /// line, when that fails.
        /// </summary>
        public static bool SaveSetupParameters(SetupParameters parameters, string folder, CommonProgrammInfo.TypeModule module, string version)
        {
            try
            {
                XmlFile.Save(parameters, Path.Combine(folder, module.ToString(), version), FileName);
                return true;
            }
            catch (Exception ex)
            {
                AppManager.WriteLog(ex, "Saving setup parameters failed!");
                return false;
            }
        }
    }

    internal static class XmlFile
    {
        public static void Save<T>(T value, string folder, string fileName)
        {
            Directory.CreateDirectory(folder);
            using (var writer = new StreamWriter(Path.Combine(folder, fileName), false))
                new XmlSerializer(typeof(T)).Serialize(writer, value);
        }
    }
}

namespace BaseLib.Project_features.ProgramUpdates
{
    /// <summary>
    /// Settings of the update service: where updates are taken from and the port it listens on.
    /// </summary>
    public class SUS_Settings
    {
        public const string FileName = "SUS_Settings.xml";

        public string UpdateFolder { get; set; }

        public int Port { get; set; }

        public static string GetDefaultPathToUpdatesFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SOLBENIA", "Updates");
        }

        /// <summary>
        /// Writes the settings to folder\SUS_Settings.xml.
        /// </summary>
        public void Save(string folder)
        {
            XmlFile.Save(this, folder, FileName);
        }
    }
}
