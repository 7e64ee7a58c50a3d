using MarinerSetup.Models;

namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Описывает шаг "Мастера" установки, с помощью которого пользователь выбирает какой продукт устанавливать: клиент или сервер системы Mariner
    /// </summary>
    class StepServerClientViewModel : StepViewModel
    {
        public StepServerClientViewModel(Setup installation)
            : base(StepType.ServerClientSelection, installation)
        {
        }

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
    }
}
