using MarinerSetup.Models;

namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Описывает шаг "Мастера" установки, выполняющий проверку состояния и установку компонентов дополнительного окружения
    /// </summary>
    class StepInstallationComponentViewModel : StepBackgroundWorkerViewModel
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

        public StepInstallationComponentViewModel(Setup installation)
            : base(StepType.AdditionalComponents, installation)
        {
        }

        /// <summary>
        /// Order matters: components are collected from the installer folder before their installed
        /// state is checked. Always reports success.
        /// </summary>
        protected override bool executeStepDoing()
        {
            // Формируем перечень необходимых компонентов размещенных в папке с установщиком
            CurrentSetup.CompileInstallationComponets();
            // Проверяем состояние необходимых компонетов установлены или нет 
            CurrentSetup.CheckRequiredComponentsForInstalled();
            // Проверяем состощние опциональных компонентов и устанавливаем право на их повторную установку в случае необходимости
            CurrentSetup.CheckOptionalComponentsForInstalled();

            return true;
        }

        /// <summary>
        /// Empty: aborting this step adds no clean-up of its own.
        /// </summary>
        protected override void abort()
        { }
    }
}
