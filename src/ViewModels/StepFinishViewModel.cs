/*
 * Last wizard step, run as a background-worker step: it writes setup info into the report, builds
 * the result log package and saves setup parameters, then reports success. Close is the only move
 * it offers. NeedLaunchMariner starts true and is read by SetupViewModel's close handler, which
 * launches the system only when the setup result is a success.
 */
using MarinerSetup.Models;
using Microsoft.Practices.Prism.Commands;
using BaseLib;
using System.IO;

namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Описывает шаг "Мастера" установки, на котором формируется отчет об установке 
    /// </summary>
    class StepFinishViewModel : StepBackgroundWorkerViewModel
    {
        private bool _NeedLaunchMariner;

        /// <summary>
        /// Команда открытия папки с отчетом об установке системы Mariner
        /// </summary>
        public DelegateCommand OpenLogDirCommand { get; private set; }

        public override bool IsPossibleGoNext
        {
            get
            {
                return false;
            }
        }

        public override bool IsPossibleCancel
        {
            get
            {
                return false;
            }
        }

        public override bool IsPossibleClose
        {
            get
            {
                return true;
            }
        }

        public bool NeedLaunchMariner
        {
            get
            {
                return _NeedLaunchMariner;
            }
            set
            {
                _NeedLaunchMariner = value;
                RaisePropertyChanged(() => NeedLaunchMariner);
            }
        }

        string logFile { get; set; }

        public StepFinishViewModel(Setup installation)
            : base(StepType.Finish, installation)
        {
            // Stays disabled while logFile is null, that is until executeStepDoing has stored the
            // package path and raised CanExecuteChanged so the button re-queries.
            this.OpenLogDirCommand = new DelegateCommand(OnOpenLogDir, () => { return logFile != null; });
            _NeedLaunchMariner = true;
        }

        protected override bool executeStepDoing()
        {
            CurrentSetup.WriteSetupInfoToReport();
            logFile = CurrentSetup.CreateResultLogPackage();
            this.OpenLogDirCommand.RaiseCanExecuteChanged();

            CurrentSetup.SaveSetupParameters();
            return true;
        }

        private void OnOpenLogDir()
        {
            // Opens the folder that holds the log package, not the package itself.
            FileManager.OpenFile(Directory.GetParent(logFile).FullName, null);
        }

        /// <summary>
        /// Nothing runs here that could be stopped, so abort has no work to do.
        /// </summary>
        protected override void abort()
        { }
    }
}
