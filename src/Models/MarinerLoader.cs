/*
 * Reads and writes the installed system's description as an XML-serialized ProgramInitialization.
 * GetMarinerSystemInfo takes an .info file from Settings.MarinerSystemSetupFileFolder,
 * deserializes it through LoadMarinerSystemInfo and wraps it in a MarinerSystem. Any failure is
 * logged and turned into a null result instead of an exception. SaveMarinerInfo writes the same
 * type to MARINER_SYSTEM_FILE_NAME in a given folder, so a saved file matches the "*.info" pattern
 * the loader searches for.
 */
namespace MarinerSetup.Models
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// Установщик Мадарины.
    /// </summary>
    public static class MarinerLoader
    {
        #region Constants

        /// <summary>
        /// Имя файла с параметрами системы.
        /// </summary>
        public static readonly string MARINER_SYSTEM_FILE_NAME = "MarinerSystem.info";

        #endregion

        #region Loading logic

        /// <summary>
        /// Метод для получения информации о системе.
        /// </summary>
      /// <returns>информацию о системе</returns>
      public static MarinerSystem GetMarinerSystemInfo()
      {
        try
        {
          // EnumerateFiles gives no guaranteed order, so with several .info files in the folder,
          // which one is loaded is not fixed. A missing folder throws and is caught below.
          var fileName = Directory.EnumerateFiles(Settings.MarinerSystemSetupFileFolder, "*.info").FirstOrDefault();
          if(fileName == null)
            throw new Exception("Mariner system info file not found.");
          return LoadMarinerSystemInfo(fileName);
        }
        catch(Exception ex)
        {
          BaseLib.AppManager.WriteLog(ex, "Loading Mariner system info failed!");
        }
        // This is reached only after an exception has been logged, so callers must handle a null
        // system.
        return null;
      }

      private static MarinerSystem LoadMarinerSystemInfo(String path)
      {
        FileStream fs = null;
        try
        {
          fs = File.OpenRead(path);

          XmlSerializer xSer = new XmlSerializer(typeof(ProgramInitialization));
          var systemInfo = (ProgramInitialization)xSer.Deserialize(fs);

          // Turning a null deserialization result into an exception sends it to the caller's catch
          // and log, like any other load failure.
          if(systemInfo == null)
            throw new Exception("InnerExeption: Deserialize program initialization info failed!");

          return new MarinerSystem(systemInfo);
        }
        finally
        {
          // The stream is closed whether deserialization succeeds or throws. The exception itself
          // still propagates to GetMarinerSystemInfo.
          if(fs != null)
            fs.Close();
        }
      }
    #endregion

    /// <summary>
    /// Сохраниить информацию о системе в файл.
    /// </summary>
    /// <param name="initializeInfo">информация о системе</param>
    /// <param name="path">путь</param>
    public static void SaveMarinerInfo(ProgramInitialization initializeInfo, string path)
    {
      StreamWriter sw = null;
      try
      {
        XmlSerializer xSer = new XmlSerializer(typeof(ProgramInitialization));
        // The false argument overwrites an existing file instead of appending a second XML
        // document to it.
        sw = new StreamWriter(Path.Combine(path, MARINER_SYSTEM_FILE_NAME), false);
        xSer.Serialize(sw, initializeInfo);
      }
      finally
      {
        // Serialization errors are not caught here; they reach the caller after the writer is
        // closed.
        if(sw != null)
          sw.Close();
      }
    }
  }
}
