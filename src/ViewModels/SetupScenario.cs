using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.ViewModel;

namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Сценарий установки: шаги "Мастера" и переходы между ними.
    /// </summary>
    class SetupScenario : NotificationObject
    {
        private readonly List<StepViewModel> _steps;

        private StepViewModel _CurrentStep;
        public StepViewModel CurrentStep
        {
            get
            {
                return _CurrentStep;
            }
            private set
            {
                _CurrentStep = value;
                RaisePropertyChanged(() => this.CurrentStep);
            }
        }

        /// <param name="steps">шаги в порядке "Мастера"</param>
        public SetupScenario(params StepViewModel[] steps)
        {
            _steps = steps.ToList();
        }

        public void GoFirstStep()
        {
            enterStep(_steps.FirstOrDefault(s => !s.IsMissing));
        }

        /// <summary>
        /// Goes to the next step that is not skipped; nothing happens after the last one.
        /// </summary>
        public void GoNextStep()
        {
            enterStep(_steps.Skip(_steps.IndexOf(CurrentStep) + 1).FirstOrDefault(s => !s.IsMissing));
        }

        /// <summary>
        /// Goes to the nearest earlier step that is not skipped.
        /// </summary>
        public void GoBackStep()
        {
            enterStep(_steps.Take(_steps.IndexOf(CurrentStep)).LastOrDefault(s => !s.IsMissing));
        }

        public void GoToStep(StepType stepType)
        {
            enterStep(_steps.FirstOrDefault(s => s.Type == stepType));
        }

        public void GoFinishStep()
        {
            GoToStep(StepType.Finish);
        }

        /// <summary>
        /// A background step gets the way to the next step and starts its work on entering.
        /// </summary>
        private void enterStep(StepViewModel step)
        {
            if (step == null)
                return;
            CurrentStep = step;
            var backgroundStep = step as StepBackgroundWorkerViewModel;
            if (backgroundStep != null)
            {
                backgroundStep.GoNextStep = GoNextStep;
                backgroundStep.ExecuteStart();
            }
        }
    }
}
