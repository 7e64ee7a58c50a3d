/*
 * Background step that runs CurrentSetup.InstallUpdateService() on the worker thread and then
 * advances through GoNextStep, since ActionAfterFinish is GoNext and IsPossibleGoNext is false.
 * abort is empty, so an abort request waits for the installation to finish before its callback
 * runs.
 */
using System.Windows;

using MarinerSetup.Models;

namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Установка сервиса обновлений (шестая форма)
    /// </summary>
    internal class StepInstallationUpdaterViewModel : StepBackgroundWorkerViewModel
    {
        #region Properties and Fields

        public override bool IsPossibleGoNext
        {
            get { return false; }  //переход к следующему шагу осуществляется автоматически по завершению работы билдера
        }

        protected override ActionAfterStepFinish ActionAfterFinish
        {
            get { return ActionAfterStepFinish.GoNext; }
        }
        #endregion

        #region Constructor

        public StepInstallationUpdaterViewModel(Setup installation)
            : base(StepType.UpdaterInstall, installation)
        {
            
        }
        #endregion

        #region Private Methods

        #region StepBackgroundWorkerViewModel overrides
        protected override bool executeStepDoing()
        {
            // A false result is not shown as a failure here; the step advances either way.
            return CurrentSetup.InstallUpdateService();
        }

        protected override void abort()
        {
        }
        #endregion

        #endregion

    }
}
