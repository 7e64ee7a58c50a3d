namespace MarinerSetup.Models.Installations
{
    /// <summary>
    /// Состояние компонента на станции.
    /// </summary>
    public enum ComponetState
    {
        NotYetInstalled,
        ForInstall,
        AlreadyInstalled
    }

    /// <summary>
    /// Результат установки компонента.
    /// </summary>
    public enum InstallationResult
    {
        Empty,
        NotStarted,
        None,
        SuccessfullyInstalled,
        FailedInstalled,
        CanceledByUser,
        RebootRequired
    }

    /// <summary>
    /// Для кого устанавливается система.
    /// </summary>
    public enum SingleMultiUserInstallation
    {
        ForAllUsers,
        ForCurrentUser
    }
}
