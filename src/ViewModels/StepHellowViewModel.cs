using MarinerSetup.Models;

namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Описывает шаг "Мастера" установки, с помощью которого устанавливается корневая папка установки и осуществляетя признание условия лицензионного соглашения
    /// </summary>
    class StepHellowViewModel : StepViewModel
    {
        /// <summary>
        /// Keeps all base defaults: Next and Cancel allowed, Back and Close not.
        /// </summary>
        public StepHellowViewModel(Setup installation)
            : base(StepType.Hello, installation)
        {
        }
    }
}
