/*
 * Base for wizard steps whose work runs on a BackgroundWorker. ExecuteStart turns on waiting mode,
 * disables Next and runs the subclass's executeStepDoing on a worker thread. On completion the
 * result either enables Next or, when ActionAfterFinish is GoNext, calls GoNextStep.
 * AbortStepExecute calls the subclass's abort. If work is still running, it stores a callback that
 * replaces the normal finish once the worker completes.
 */
using System;
using System.ComponentModel;
using BaseLib;

using MarinerSetup.Models;


namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// шаг с установкой в фоновом потоке.
    /// </summary>
    abstract class StepBackgroundWorkerViewModel : StepViewModel
    {
        #region Properties and Fields

        /// <summary>
        /// The owner of the step assigns this field. When it is null, a GoNext step finishes
        /// without advancing.
        /// </summary>
        public Action GoNextStep;

        private bool _IsEnableNext;
        public bool IsEnableNext
        {
            get
            {
                return _IsEnableNext;
            }
            set
            {
                _IsEnableNext = value;
                RaisePropertyChanged(() => IsEnableNext);
            }
        }

        protected BackgroundWorker backgroundWorker;

        /// <summary>
        /// Only AbortStepExecute sets this, and only while the worker is busy. RunWorkerCompleted
        /// consumes it.
        /// </summary>
        protected Action onCompleteExecuteStep;


        /// <summary>
        /// By default the user must press Next after the work succeeds. Subclasses that advance on
        /// their own override this.
        /// </summary>
        protected virtual ActionAfterStepFinish ActionAfterFinish
        {
            get { return ActionAfterStepFinish.BtnEnable; }
        }

        protected enum ActionAfterStepFinish
        {
            BtnEnable = 0,
            GoNext = 1
        }

        #endregion


        public StepBackgroundWorkerViewModel(StepType stepType, Setup setup)
            : base(stepType, setup)
        {
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += backgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
        }

        #region Public Methods

        public virtual void ExecuteStart()
        {
            SetWaitingMode(true);
            IsEnableNext = false;
            // RunWorkerAsync throws InvalidOperationException while the worker is busy, so
            // ExecuteStart must not run again before the completion handler has run.
            backgroundWorker.RunWorkerAsync();
            
        }

        protected void ExecuteFinish(bool result)
        {
            SetWaitingMode(false);
            // A false result leaves Next disabled, as ExecuteStart set it; Next is never turned
            // back on here.
            if (result) IsEnableNext = true;
        }

        /// <summary>
        /// The result is not read, so the wizard advances after success and failure alike. Errors
        /// appear only through CurrentSetup.Result when the work threw.
        /// </summary>
        protected void ExecuteFinishAndGoNextStep(bool result)
        {
            SetWaitingMode(false);
            if(GoNextStep!=null)
                GoNextStep();
        }

        public void SetWaitingMode(bool isWaiting)
        {
            IsWaiting = isWaiting;
        }

      

        public bool AbortStepExecute(Action onCompletedStep = null)
        {
            // abort runs on the caller's thread before the busy check, so subclasses must handle
            // it while work is still running.
            abort();
            if (backgroundWorker.IsBusy)
            {
                onCompleteExecuteStep = onCompletedStep;
                // Cancel is disabled because the abort is already pending until the worker
                // finishes.
                IsEnableCancelDuringInstallation = false;
            }
            else if (onCompletedStep != null)
                onCompletedStep();
            // The method returns true whether or not work was running.
            return true;
        }
        #endregion

        #region internal
        protected abstract bool executeStepDoing();

        protected abstract void abort();
        #endregion

        #region Private Methods

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The current language is applied on this pool thread before the step runs, because
            // culture settings are per thread.
            LanguageHelper.SetCurrentLanguage();
            e.Result = executeStepDoing();
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After an abort, the normal finish is skipped, so Next is not enabled and the wizard
            // does not move on. The callback is used once, so a later run finishes normally.
            if (onCompleteExecuteStep != null)
            {
                Action onComplete = onCompleteExecuteStep;
                onCompleteExecuteStep = null;
                onComplete();
                return;
            }
            // Work that threw counts as a failed step and an error of the setup.
            bool result = e.Error == null && (bool)e.Result;
            if (e.Error != null)
            {
                AppManager.WriteLog(e.Error, string.Format("Step {0} failed!", Type));
                CurrentSetup.Result = SetupResult.Error;
            }
            switch (ActionAfterFinish)
            {
                case ActionAfterStepFinish.BtnEnable:
                    ExecuteFinish(result);
                    break;
                case ActionAfterStepFinish.GoNext:
                    ExecuteFinishAndGoNextStep(result);
                    break;
            }
        }
        #endregion
    }
}
