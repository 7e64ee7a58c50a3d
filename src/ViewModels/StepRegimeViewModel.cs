using MarinerSetup.Models;

namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Описывает шаг "Мастера" установки, на котором происходит выбор Режима запуска системы Mariner
    /// </summary>
    class StepRegimeViewModel : StepViewModel
    {
        /// <summary>
        /// Back is allowed here, unlike the base default.
        /// </summary>
        public override bool IsPossibleGoBack
        {
            get
            {
                return true;
            }
        }

        public StepRegimeViewModel(Setup installation)
            : base(StepType.RegimeSelection, installation)
        {
        }
    }
}
