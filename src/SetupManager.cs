/*
 * Static helpers that run setup operations on installation components and report problems through
 * the log instead of throwing. Component checks and installs go through the component objects.
 * Each method catches exceptions, writes them to the log, and returns false or null, so callers
 * only see a result. InstallComponents can stop the run for a reboot: it stores the session
 * arguments in an autorun shortcut before asking the OS to restart. The log packaging, manual and
 * launch helpers open files or show message boxes.
 */
#region Using directives
using MarinerSetup.Models;
using MarinerSetup.Models.Installations;
using MarinerSetup.Models.OptionalServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using BaseLib.OS;
using BaseLib;
using MarinerSetup.Properties;
#endregion

namespace MarinerSetup
{
    /// <summary>
    /// Некоторые функции, которые связаны с обработкой компонентов, полученных с сервера
    /// </summary>
    static class SetupManager
    {

        #region public

       /// <summary>
        /// Возвращает информацию о текущей операционной системе
        /// </summary>
        /// <returns>Информация об операционной системе</returns>
        public static BaseLib.OS.OperatingSystem GetCurrentOS()
        {
            try
            {
                // Any failure while reading the OS is logged and turned into a null result, so
                // callers must handle null.
                return CurrentOS.GetCurrentOS();
            }
            catch (Exception e)
            {
                AppManager.WriteLog(e, "Initializing current operation system failed!");
            }
            return null;
        }

        /// <summary>
        /// Проверка установки переданных компонентов
        /// </summary>
        /// <param name="components">Компоненты для проверки</param>
        /// <returns>Если есть не установленные компоненты возвращает true</returns>
        public static bool CheckComponentForInstalled(List<InstallationComponent> components)
        {
            foreach (var component in components)
            {
                try
                {
                    // A failing check is logged and the loop moves on. That component keeps
                    // whatever State it had before.
                    component.CheckIsAlreadyInstalled();
                }
                catch (Exception e)
                {
                    AppManager.WriteLog(e, string.Format("Component {0} checking failed!", component.Caption));
                }
            }

            // True when at least one component is NotYetInstalled after checking; an empty list
            // gives false.
            return components.Where(i => i.State == ComponetState.NotYetInstalled).Any();
        }

        /// <summary>
        /// Установка компонентов
        /// </summary>
        /// <param name="components">Компоненты для установки</param>
        /// <param name="currentSetup">Переданные параметры программы установки</param>
        /// <returns>Если true необходимо завершить процесс установки, так как ОС требуется перезагрузка</returns>
        public static bool InstallComponents(List<InstallationComponent> components, Setup currentSetup)
        {
            foreach (var component in components)
            {
                // Components already attempted are skipped, so a repeated call resumes at the
                // first component whose InstallResult is still NotStarted.
                if (component.InstallResult != InstallationResult.NotStarted)
                    continue;
                try
                {
                    // Install returning false stops the whole loop; components after it are not
                    // attempted.
                    if (!component.Install())
                    {
                        // Only a RebootRequired result offers a reboot; any other failure goes
                        // straight to returning false.
                        if (component.InstallResult == InstallationResult.RebootRequired)
                            if(MessageBox.Show(Resources.mConfirmReboot, Resources.txtReboot, MessageBoxButton.YesNo)
                                == MessageBoxResult.Yes)
                            {
                                // The shortcut is created before the reboot request, so it already
                                // exists when the OS restarts. App_Startup removes it when it
                                // starts with a session that has a language.
                                var args = SetupSessionManager.CreateArgs(currentSetup);
                                new AutoRunHelper().CreateShortcutInAutoRun(args);
                                var res = Reboot();
                                if (res)
                                {
                                    AppManager.WriteLog(string.Format("Rebooting after installation {0} is started.", component.Caption));
                                    // Returns true so the caller finishes setup while the reboot
                                    // is under way.
                                    return res;
                                }
                                 // If the reboot request failed, the shortcut is removed again and
                                 // the method falls through to return false.
                                 new AutoRunHelper().DeleteShortcutFromAutoRun();
                            }
                            else
                                AppManager.WriteLog(string.Format("User cancel reboot after installation {0}.", component.Caption));
                        
                        return false;
                    }
                }
                catch (Exception e)
                {
                    AppManager.WriteLog(e, string.Format("Component installing {0} failed!", component.Caption));
                    // An exception from Install is logged and ends the run with false, the same as
                    // a plain failure.
                    return false;
                }
            }

            // Reached only when every component was skipped or installed successfully. True is
            // returned both here and when a reboot starts; for example, three NotStarted
            // components that all install give true.
            return true;
        }

        /// <summary>
        /// Установка Мерлина
        /// </summary>
        /// <param name="mariner">Мерлин для усановки</param>
        public static bool InstallMariner(MarinerSystemInstallation mariner)
        {
            try
            {
                // Install runs only after PrepareBeforeInstall succeeds; a false from preparation
                // returns false without installing.
                if (!mariner.PrepareBeforeInstall())
                    return false;
                return mariner.Install();
            }
            catch (Exception e)
            {
                AppManager.WriteLog(e, string.Format("Mariner {0} installing failed!", mariner.Caption));
            }
            return false;
        }

        /// <summary>
        /// Установка Службы ваимодействия
        /// </summary>
        /// <param name="service">Служба ваимодействия для установки</param>
        public static bool InstallService(ServiceInstallation service)
        {
            try
            {
                // Settings are saved first, and the && skips Install when saving returns false.
                return service.SaveSettings() && service.Install();
            }
            catch (Exception e)
            {
                AppManager.WriteLog(e, string.Format("Service {0} installing failed!", service.Caption));
            }
            return false;
        }

        /// <summary>
        /// Создание архива с логами
        /// </summary>
        /// <param name="Logs">Пути до логов</param>
        /// <returns>Путь в котором сформирован архив</returns>
        public static string CreateLogPackage(params string[] Logs)
        {
            try
            {
                /// <summary>
                /// /Устанавливаем локальную директорию
                /// </summary>
                string logPackageDir = Path.Combine(AppManager.CurrentLogDir, Settings.LogPackageDirName);

                // The package folder is created under the current log directory when it is
                // missing; CreateDirectory also builds any absent parent folders.
                if (!Directory.Exists(logPackageDir))
                    Directory.CreateDirectory(logPackageDir);

                /// <summary>
                /// Формируем список логов
                /// </summary>
                List<string> logs = new List<string>();

                foreach (string log in Logs)
                {
                    // Missing log paths are logged and left out, so the archive holds only
                    // existing files. With no existing files, the list passed to the archiver is
                    // empty.
                    if (File.Exists(log))
                        logs.Add(log);
                    else
                        AppManager.WriteLog(string.Format("Log file {0} not found!", log));
                }

                // Example: log directory L gives the archive path L\SetupLogPackage\Log, which is
                // returned unchanged after archiving.
                string archPath = Path.Combine(logPackageDir, Settings.LogPackageZipName);

                /// <summary>
                /// Создаем архив
                /// </summary>
                ZipManager.CreateArchiveFromFiles(archPath, logs);

                /// <summary>
                /// Возвращаем путь в котором сформирован архив
                /// </summary>
                return archPath;
            }
            catch (Exception e)
            {
                AppManager.WriteLog(e, "Create log package failed!");
                // Any failure, including one in the archiver, yields null instead of a path.
                return null;
            }
        }

        /// <summary>
        /// Открытие Мануал для ручной установки компонента
        /// </summary>
        /// <param name="component">Комонент для которого требуется ручная установка</param>
        public static void OpenManualComponentInstallation(InstallationComponent component)
        {
            try
            {
                string path = component.GetManualFilePath();
                // A null manual path is turned into an exception so it takes the same
                // log-and-message route as a failure to open the file.
                if (path == null)
                    throw new Exception(string.Format("File {0} is not found!", path));
                FileManager.OpenFile(path);
            }
            catch (Exception e)
            {
                AppManager.WriteLog(e, string.Format("Installation manual {0} opening failed!", component.Caption));
                MessageBox.Show(Resources.mErFileOpen);
            }
        }
        #endregion

        #region internal
         /// <summary>
        /// перезагрузить ОС
        /// </summary>
        /// <returns>Был ли произведен запрос на пере загуразку</returns>
        static bool Reboot()
        {
            try
            {
                // Returns whether the restart request was made. An exception counts as not
                // requested and is logged.
                return SystemManager.RebootOS();
            }
            catch (Exception e)
            {
                AppManager.WriteLog(e, "Rebooting operation system failed!");
            }
            return false;
        }

        /// <summary>
        /// Запуск Мерлина
        /// </summary>
        /// <param name="mariner">Мерлин для запуска</param>
        public static void LaunchMarinerSystem(MarinerSystemInstallation mariner)
        {
            try
            {
                var path = mariner.LaunchFilePath;
                // The launch file is checked first, so a missing file is reported through the log
                // and a message box rather than by FileManager.
                if (!File.Exists(path))
                    throw new Exception(string.Format("File {0} is not found!", path));
                FileManager.OpenFile(path);
            }
            catch (Exception e)
            {
                AppManager.WriteLog(e, string.Format("{0} launching failed!", mariner.SystemInfo.Name));
                MessageBox.Show(Resources.mErLaunch);
            }  
        }
        #endregion


    }
}
