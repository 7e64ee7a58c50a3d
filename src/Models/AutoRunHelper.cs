/*
 * Creates or removes a Windows shell shortcut at Settings.AutorunLnkPath that starts
 * Settings.MainSetupFile from Settings.MainSetupFolder with the given arguments. This lets the
 * setup be started again with the same options. CreateShortcut writes the shortcut through the WSH
 * COM library. DeleteShortcutFromAutoRun removes it.
 */
using System.Collections.Generic;
using System.IO;
using IWshRuntimeLibrary;

namespace MarinerSetup.Models
{
    /// <summary>
    /// Ярлык автозапуска установки с параметрами.
    /// </summary>
    internal class AutoRunHelper
    {
        #region Methods

        /// <summary>
        /// Создание ярлыка в автозапуске.
        /// </summary>
        /// <param name="args">аргументы запуска установки</param>
        public void CreateShortcutInAutoRun(List<string> args)
        {
            WshShell shell = new WshShell();
            string shortcutPath = Settings.AutorunLnkPath;
            IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(shortcutPath);
            shortcut.WorkingDirectory = Settings.MainSetupFolder;
            shortcut.TargetPath = Settings.MainSetupFile;
            // The arguments are joined with single spaces and not quoted, so each entry should be
            // one token, such as those built by SetupSessionManager.CreateArgs; for example
            // ["ru","multi"] gives "ru multi".
            string arguments = string.Join(" ", args.ToArray());
            shortcut.Arguments = arguments;
            shortcut.Save();
        }

        /// <summary>
        /// Удаление ярлыка из автозапуска.
        /// </summary>
        public void DeleteShortcutFromAutoRun()
        {
            string shortcutPath = Settings.AutorunLnkPath;
            // The existence check makes deletion a no-op when no shortcut was ever created.
            if (System.IO.File.Exists(shortcutPath))
                System.IO.File.Delete(shortcutPath);
        }

        #endregion
    }
}
