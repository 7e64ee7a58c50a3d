// Stand-in for the maker's BaseLib library (not served by any package registry): the program's log
// file, with time-stamped lines appended to it.
using System;
using System.IO;

namespace BaseLib
{
    public static class AppManager
    {
        private static readonly object _lock = new object();
        private static string _logDir = Path.Combine(Path.GetTempPath(), "BaseLibLogs");
        private static string _logFileName = "Application.log";

        /// <summary>
        /// Folder of the log: under the temp folder until the application sets its own.
        /// </summary>
        public static string CurrentLogDir
        {
            get { return _logDir; }
        }

        public static string CurrentLogFilePath
        {
            get { return Path.Combine(_logDir, _logFileName); }
        }

        internal static void SetLogFile(string logDir, string logFileName)
        {
            _logDir = logDir;
            _logFileName = logFileName;
        }

        public static void WriteLog(string message)
        {
            lock (_lock)
            {
                Directory.CreateDirectory(_logDir);
                File.AppendAllText(CurrentLogFilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, message, Environment.NewLine));
            }
        }

        public static void WriteLog(Exception exception, string message)
        {
            WriteLog(string.Format("{0}{1}{2}", message, Environment.NewLine, exception));
        }
    }
}
