namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Шаги "Мастера" установки в порядке их следования.
    /// </summary>
    public enum StepType
    {
        Hello,
        RegimeSelection,
        ServerClientSelection,
        AdditionalComponents,
        AdditionalComponentsInstallResult,
        UpdaterSettings,
        UpdaterInstall,
        MarinerSettings,
        MarinerInstall,
        Finish
    }
}
