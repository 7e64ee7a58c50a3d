// Stand-in for the maker's BaseLib library (not served by any package registry): opening files,
// choosing a folder and packing files into a zip archive.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace BaseLib
{
    public static class FileManager
    {
        /// <summary>
        /// Opens a file or folder through the shell, as a double click would.
        /// </summary>
        public static void OpenFile(string path, string arguments = null)
        {
            Process.Start(new ProcessStartInfo(path, arguments) { UseShellExecute = true });
        }
    }

    public static class FileDialogManager
    {
        /// <summary>
        /// Shows the folder dialog; null when the user cancels it.
        /// </summary>
        public static string ChooseDirectory(string initialPath, bool showNewFolderButton)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = initialPath, ShowNewFolderButton = showNewFolderButton })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
            }
        }
    }

    public static class ZipManager
    {
        /// <summary>
        /// Packs the files into archivePath + ".zip", replacing an older archive there.
        /// </summary>
        public static void CreateArchiveFromFiles(string archivePath, List<string> files)
        {
            string zipPath = archivePath + ".zip";
            if (File.Exists(zipPath))
                File.Delete(zipPath);
            using (ZipArchive archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
            {
                foreach (string file in files)
                    archive.CreateEntryFromFile(file, Path.GetFileName(file));
            }
        }
    }
}
