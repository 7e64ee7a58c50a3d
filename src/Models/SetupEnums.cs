namespace MarinerSetup.Models
{
    /// <summary>
    /// Режим работы системы: для одного или для многих пользователей.
    /// </summary>
    public enum RegimeType
    {
        ForSingleUser,
        ForMultiUsers
    }

    /// <summary>
    /// Что устанавливается: сервер или клиент.
    /// </summary>
    public enum SetupType
    {
        Server,
        Client
    }

    /// <summary>
    /// Режим установки, заданный числом в файле .info.
    /// </summary>
    public enum SetupModeType
    {
        Full,
        ClientOnly,
        ServerOnly
    }

    /// <summary>
    /// Итог работы мастера установки.
    /// </summary>
    public enum SetupResult
    {
        Success,
        Error,
        Canceled
    }

    /// <summary>
    /// Слова командной строки, с которыми установка продолжается после перезагрузки.
    /// </summary>
    public enum SessionArgs
    {
        en,
        ru,
        single,
        multi,
        server,
        client
    }
}
