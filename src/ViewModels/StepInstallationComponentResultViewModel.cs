/*
 * Background step that installs the setup's additional components and lists them for display. On
 * the worker thread it enables Cancel, builds one InstalledComponentResultViewModel per entry of
 * CurrentSetup.RequiredInstallComponentList, then returns
 * CurrentSetup.InstallAdditionalComponents(). With the default BtnEnable finish, Next is enabled
 * only on success. Aborting cancels the components that have not finished yet.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.Commands;

using MarinerSetup.Models;
using MarinerSetup.Models.Installations;

namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Установка доп. пакетов для Moriner OS (вторая форма)
    /// </summary>
    internal class StepInstallationComponentResultViewModel : StepBackgroundWorkerViewModel
    {
        #region Properties and Fields

        private List<InstalledComponentResultViewModel> _InstalledComponentList;
        public override bool IsPossibleRepeat
        {
            get { return true; }
        }

        public List<InstalledComponentResultViewModel> InstalledComponentList
        {
            get { return _InstalledComponentList; }
            private set
            {
                _InstalledComponentList = value;
                RaisePropertyChanged(() => InstalledComponentList);
            }
        }
        
        #endregion

        #region Constructor

        public StepInstallationComponentResultViewModel(Setup installation)
            : base(StepType.AdditionalComponentsInstallResult, installation)
        {
            
        }

        #endregion

        #region Private Methods

        private void generateInstalledComponentList()
        {
            var viewModelList = new List<InstalledComponentResultViewModel>();

            if (CurrentSetup.RequiredInstallComponentList != null)
            {
                foreach (var component in CurrentSetup.RequiredInstallComponentList)
                    viewModelList.Add(new InstalledComponentResultViewModel(component));
            }

            // A null component list yields an empty list instead of null, so the view always gets
            // a list.
            InstalledComponentList = viewModelList;
        }

        #region StepBackgroundWorkerViewModel overrides
        protected override bool executeStepDoing()
        {
            // This is set on each run because AbortStepExecute clears it while an abort is
            // pending.
            IsEnableCancelDuringInstallation = true;
            generateInstalledComponentList();

            return CurrentSetup.InstallAdditionalComponents();
        }

        protected override void abort()
        {
            // Only components whose InstallResult is still None are cancelled; components that
            // have finished keep their result. The Where is evaluated lazily as the loop runs.
            var components = CurrentSetup.RequiredInstallComponentList.Where(i => i.InstallResult == InstallationResult.None);
            foreach (var component in components)
            {
                component.CancelInstallation();
            }
        }
        #endregion

        #endregion

    }
}
