// Stand-in for the maker's BaseLib library (not served by any package registry): the WPF
// application base class, which points the program's log at its folder.
using System;
using System.IO;
using System.Windows;

namespace BaseLib
{
    public abstract class AppBase : Application
    {
        /// <param name="logFolder">folder of the log under the user's local application data</param>
        protected AppBase(string logFolder)
        {
            CommonProgrammInfo info = CreateCommonProgrammInfo();
            AppManager.SetLogFile(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), logFolder), info.ProgramName + ".log");
        }

        protected abstract CommonProgrammInfo CreateCommonProgrammInfo();
    }
}
