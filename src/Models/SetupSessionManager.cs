/*
 * Converts between setup options and short argument tokens named after SessionArgs members.
 * CreateArgs builds the tokens from the current language and the Setup's regime and type.
 * ProcessArgs turns such tokens back into a SetupSession, so the two methods round-trip these
 * options, for example through the shortcut arguments written by AutoRunHelper.
 */
using BaseLib.Project_features;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MarinerSetup.Models
{
    /// <summary>
    /// Сессия с параметрами записанными в файл, которые были задны при установки.
    /// </summary>
    internal static class SetupSessionManager
    {
        #region CustomSetupSession

        /// <summary>
        /// Сессия с сохраненными параметрами из файла.
        /// </summary>
        public static SetupSession CustomSetupSession { get; private set; }

        #endregion


        #region Methods

        /// <summary>
        /// Преобразование строки в обьект SetupSession.
        /// </summary>
        /// <param name="args">аргументы запуска установки</param>
        /// <returns>обьект с параметрами запуска</returns>
        public static SetupSession ProcessArgs(string[] args)
        {
            // Null or empty input yields null. Input with no recognised tokens yields a session
            // whose three options are all null, so callers can tell the two cases apart.
            if (args == null || args.Count() == 0)
                return null;
            SetupSession session = new SetupSession();
            foreach (string arg in args)
            {
                SessionArgs sessionArgs;
                // Enum.TryParse here is case-sensitive, so "EN" is skipped while "en" matches.
                // When a token appears twice, the later one wins: "ru en" ends with EN.
                if (!Enum.TryParse<SessionArgs>(arg, out sessionArgs))
                    continue;
                switch (sessionArgs)
                {
                    case SessionArgs.en:
                        session.LaguageValue = LanguageTypes.EN;
                        break;
                    case SessionArgs.ru:
                        session.LaguageValue = LanguageTypes.RU;
                        break;
                    case SessionArgs.single:
                        session.Regime = RegimeType.ForSingleUser;
                        break;
                    case SessionArgs.multi:
                        session.Regime = RegimeType.ForMultiUsers;
                        break;
                    case SessionArgs.server:
                        session.Type = SetupType.Server;
                        break;
                    case SessionArgs.client:
                        session.Type = SetupType.Client;
                        break;
                    // This catches parsed values that have no case here, such as a numeric string
                    // that Enum.TryParse accepts without a matching member.
                    default:
                        continue;
                }
            }
            return session;
        }

        /// <summary>
        /// Создание Ключа для автозапуска с параметрами установки.
        /// </summary>
        /// <param name="setup">текущая установка</param>
        public static List<string> CreateArgs(Setup setup)
        {
            var result = new List<string>();
            // A language other than RU or EN adds no token. The list holds at most three tokens,
            // in the order language, regime, type, e.g. ["ru","multi","server"].
            switch (LanguageHelper.GetCurrentLanguage())
            {
                case LanguageTypes.RU:
                    result.Add(SessionArgs.ru.ToString());
                    break;
                case LanguageTypes.EN:
                    result.Add(SessionArgs.en.ToString());
                    break;
            }
            // A regime or type without a matching case is left out, so ProcessArgs leaves that
            // option null.
            switch (setup.Regime)
            {
                case RegimeType.ForSingleUser:
                    result.Add(SessionArgs.single.ToString());
                    break;
                case RegimeType.ForMultiUsers:
                    result.Add(SessionArgs.multi.ToString());
                    break;
            }
            switch (setup.Type)
            {
                case SetupType.Server:
                    result.Add(SessionArgs.server.ToString());
                    break;
                case SetupType.Client:
                    result.Add(SessionArgs.client.ToString());
                    break;
            }
            return result;
        }
        #endregion


    }

}
