/*
 * Background step that runs CurrentSetup.InstallMariner() on the worker thread and then advances
 * through GoNextStep, because ActionAfterFinish is GoNext and IsPossibleGoNext is false. abort
 * does nothing, so an abort request only waits for the installation to end and then runs its
 * callback.
 */
using MarinerSetup.Models;

namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Установка Мадарины (четвертая форма)
    /// </summary>
    internal class StepInstallationMarinerViewModel : StepBackgroundWorkerViewModel
    {
        #region Properties and Fields

        public override bool IsPossibleGoNext
        {
            get { return false; } //переход к следующему шагу осуществляется автоматически по завершению работы билдера
        }

        protected override ActionAfterStepFinish ActionAfterFinish
        {
            get { return ActionAfterStepFinish.GoNext; }
        }

        #endregion

        #region Constructor

        public StepInstallationMarinerViewModel(Setup installation)
            : base(StepType.MarinerInstall, installation)
        {
            
        }
        #endregion

        #region Private Methods

        #region StepBackgroundWorkerViewModel overrides
        protected override bool executeStepDoing()
        {
            // A false result does not stop the wizard; with GoNext the step advances either way.
            return CurrentSetup.InstallMariner();
        }

        protected override void abort()
        {
            
        }
        #endregion

        #endregion
    }
}
