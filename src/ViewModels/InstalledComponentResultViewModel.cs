/*
 * Wraps one InstallationComponent for the list of component results. It exposes a command that
 * passes that component to SetupManager.OpenManualComponentInstallation.
 * StepInstallationComponentResultViewModel creates one instance per required component.
 */
using Microsoft.Practices.Prism.Commands;

using MarinerSetup.Models;
using MarinerSetup.Models.Installations;

namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Результат установки доп. компонента.
    /// </summary>
    internal class InstalledComponentResultViewModel
    {
        #region Properties and Fields

        public InstallationComponent Component { get; private set; }

        public DelegateCommand OpenManualCommand { get; private set; }

        #endregion

        #region Constructor

        public InstalledComponentResultViewModel(InstallationComponent component)
        {
            OpenManualCommand = new DelegateCommand(OnManual);
            Component = component;
        }

        #endregion

        #region Private Methods

        private void OnManual()
        {
            // Component is read when the command runs, not when it is created, so assigning it
            // after the command in the constructor is harmless.
            SetupManager.OpenManualComponentInstallation(Component);
        }

        #endregion
    }
}
