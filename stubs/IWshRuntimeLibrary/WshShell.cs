// Stand-in for the Windows Script Host object library (a COM library, and there is no COM here):
// a shortcut is saved as a small text file at its path, holding its target, folder and arguments.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string WorkingDirectory { get; set; }
        string TargetPath { get; set; }
        string Arguments { get; set; }
        void Save();
    }

    public class WshShell
    {
        /// <summary>
        /// Prepares a shortcut in memory; nothing is written until Save.
        /// </summary>
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }

        private class WshShortcut : IWshShortcut
        {
            private readonly string _path;

            public WshShortcut(string path)
            {
                _path = path;
            }

            public string WorkingDirectory { get; set; }
            public string TargetPath { get; set; }
            public string Arguments { get; set; }

            public void Save()
            {
                File.WriteAllLines(_path, new[] { "TargetPath=" + TargetPath, "WorkingDirectory=" + WorkingDirectory, "Arguments=" + Arguments });
            }
        }
    }
}
