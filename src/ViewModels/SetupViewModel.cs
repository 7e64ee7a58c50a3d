using MarinerSetup.Models;
using MarinerSetup.Models.Installations;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Windows;

namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Модель для описания страницы "Мастера" установки
    /// </summary>
    class SetupViewModel : NotificationObject
    {
        /// <summary>
        /// Действие вызываемое для закрытия "Мастера" установки
        /// </summary>
        public Action OnCloseSetup;

        /// <summary>
        /// Модель сценария установки
        /// </summary>
        public SetupScenario Scenario { get; set; }

        /// <summary>
        /// Команда перехода на следующий шаг
        /// </summary>
        public DelegateCommand GoNextCommand { get; private set; }
        /// <summary>
        /// Команда перехода к предыдущему шагу
        /// </summary>
        public DelegateCommand RepeatCommand { get; private set; }
        /// <summary>
        /// Команда перехода на предыдущий шаг
        /// </summary>
        public DelegateCommand GoBackCommand { get; private set; }
        /// <summary>
        /// Команда перехода на шаг отмены
        /// </summary>
        public DelegateCommand CancelCommand { get; private set; }
        /// <summary>
        /// Команда перехода на шаг закрытия
        /// </summary>
        public DelegateCommand CloseCommand { get; private set; }

        /// <summary>
        /// Класса с данными установки
        /// </summary>
        public Setup CurrentSetup { get; set; }

        /// <summary>
        /// Модель для стартового шага
        /// </summary>
        public StepHellowViewModel HelloViewModel { get; set; }

        /// <summary>
        /// Модель выбора режима
        /// </summary>
        public StepRegimeViewModel RegimeViewModel { get; set; }

        /// <summary>
        /// Модель выбора клиента или сервера
        /// </summary>
        public StepServerClientViewModel ServerClientViewModel { get; set; }

        /// <summary>
        /// Модель выбора дополнительных компонентов для установки
        /// </summary>
        public StepInstallationComponentViewModel InstallationComponentViewModel { get; set; }

        /// <summary>
        /// Модель отчета о доустановки дополнительных компонентов
        /// </summary>
        public StepInstallationComponentResultViewModel InstallationComponentResultViewModel { get; set; }

        /// <summary>
        /// Модель установки параметров автообновления
        /// </summary>
        public StepInstallationUpdaterSettingsViewModel InstallationUpdaterSettingsViewModel { get; set; }

        /// <summary>
        /// Модель установки и настройки автообновления
        /// </summary>
        public StepInstallationUpdaterViewModel InstallationUpdaterViewModel { get; set; }

        /// <summary>
        /// Модель установки параметров для установки системы Mariner
        /// </summary>
        public StepInstallationMarinerSettingsViewModel InstallationMarinerSettingsViewModel { get; set; }

        /// <summary>
        /// Модель установки и настройки системы Mariner
        /// </summary>
        public StepInstallationMarinerViewModel InstallationMarinerViewModel { get; set; }

        /// <summary>
        /// Модель за завершающий шаг
        /// </summary>
        public StepFinishViewModel FinishViewModel { get; set; }

        /// <summary>
        /// Ссылка на класс управления интерфейса установки, который используется в момент запуска данного шага 
        /// </summary>
        SetupSession _session { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="session">Ссылка на класс управления интерфейса установки, который используется в момент запуска данного шага</param>
        public SetupViewModel(SetupSession session = null)
        {
            // May be null; then no preset regime or type is applied when the wizard starts.
            _session = session;

            this.GoNextCommand = new DelegateCommand(OnGoNext);
            this.RepeatCommand = new DelegateCommand(OnRepeat);
            this.GoBackCommand = new DelegateCommand(OnGoBack);
            this.CancelCommand = new DelegateCommand(OnCancel);
            this.CloseCommand = new DelegateCommand(OnClose);

            // Order matters: steps and scenario must exist before StartSetupMaster, which
            // navigates the scenario and marks steps as skipped.
            Initialize();
            StartSetupMaster();
        }

        private void Initialize()
        {
            // Created first because every step view model receives this same instance.
            this.CurrentSetup = new Setup();

            // CreateScenario reads these properties, so they must be set before it runs.
            LoadStepsViewModel();

            CreateScenario();
        }

        /// <summary>
        /// Создание сценария установки
        /// </summary>
        private void CreateScenario()
        {
            // Steps are passed in wizard order, from Hello through Finish.
            this.Scenario = new SetupScenario(
                this.HelloViewModel,
                this.RegimeViewModel,
                this.ServerClientViewModel,
                this.InstallationComponentViewModel,
                this.InstallationComponentResultViewModel,
                this.InstallationUpdaterSettingsViewModel,
                this.InstallationUpdaterViewModel,
                this.InstallationMarinerSettingsViewModel,
                this.InstallationMarinerViewModel,
                this.FinishViewModel);
        }

        /// <summary>
        /// Создание описаний для шагов установки
        /// </summary>
        private void LoadStepsViewModel()
        {
            this.HelloViewModel = new StepHellowViewModel(this.CurrentSetup);
            this.RegimeViewModel = new StepRegimeViewModel(this.CurrentSetup);
            this.ServerClientViewModel = new StepServerClientViewModel(this.CurrentSetup);
            this.InstallationComponentViewModel = new StepInstallationComponentViewModel(this.CurrentSetup);
            this.InstallationComponentResultViewModel = new StepInstallationComponentResultViewModel(this.CurrentSetup);
            this.InstallationUpdaterSettingsViewModel = new StepInstallationUpdaterSettingsViewModel(this.CurrentSetup);
            this.InstallationUpdaterViewModel = new StepInstallationUpdaterViewModel(this.CurrentSetup);
            this.InstallationMarinerSettingsViewModel = new StepInstallationMarinerSettingsViewModel(this.CurrentSetup);
            this.InstallationMarinerViewModel = new StepInstallationMarinerViewModel(this.CurrentSetup);
            this.FinishViewModel = new StepFinishViewModel(this.CurrentSetup);
        }

        /// <summary>
        /// Запуск "Мастера" установки
        /// </summary>
        private void StartSetupMaster()
        {
            // Проверка того, что мы можем установить Mariner
            if (this.CurrentSetup.InitializeMarinerSystem(_session))
            {
                // мы устанавливаем только клиента
                if (this.CurrentSetup.MarinerSystem.SystemInfo.SetupMode == SetupModeType.ClientOnly)
                {
                    // A client-only package implies the multi-user regime and the client type, so
                    // both selection steps are skipped.
                    this.CurrentSetup.Regime = RegimeType.ForMultiUsers;
                    this.CurrentSetup.Type = SetupType.Client;

                    this.RegimeViewModel.SetMissing(true);
                    this.ServerClientViewModel.SetMissing(true);
                }
                // мы устанавливаем только сервер
                else if (this.CurrentSetup.MarinerSystem.SystemInfo.SetupMode == SetupModeType.ServerOnly)
                {
                    // Only the regime is preset here; both selection steps are still skipped.
                    this.CurrentSetup.Regime = RegimeType.ForSingleUser;

                    this.RegimeViewModel.SetMissing(true);
                    this.ServerClientViewModel.SetMissing(true);
                }
                else if (_session != null)
                {
                    // A preset type wins over a preset regime: regime alone starts at
                    // server/client selection, a type (with or without regime) starts at
                    // additional components.
                    StepType? startStep = null;
                    if (_session.Regime.HasValue)
                    {
                        this.CurrentSetup.Regime = _session.Regime.Value;
                        startStep = StepType.ServerClientSelection;
                    }
                    if (_session.Type.HasValue)
                    {
                        this.CurrentSetup.Type = _session.Type.Value;
                        startStep = StepType.AdditionalComponents;
                    }

                    if (startStep.HasValue)
                    {
                        // Jumps straight to the start step and bypasses GoFirstStep below.
                        this.Scenario.GoToStep(startStep.Value);
                        return;
                    }
                }

                // Reached for client-only, server-only, no session, or a session with neither
                // regime nor type set.
                this.Scenario.GoFirstStep();
            }
            else // выводим сообщение, что Mariner в системе уже установлен 
                this.Scenario.GoFinishStep();
        }

        private void OnGoNext()
        {
            // Recomputed on every Next, so going back and choosing multi-user re-enables
            // server/client selection.
            if (Scenario.CurrentStep.Type == StepType.RegimeSelection)
                this.ServerClientViewModel.SetMissing(this.CurrentSetup.Regime == RegimeType.ForSingleUser);
            // The flag is nullable; Value throws InvalidOperationException if it is still null
            // when leaving the component step.
            if (this.Scenario.CurrentStep.Type == StepType.AdditionalComponents && !this.CurrentSetup.IsRequiredAdditionalComponentsInstalling.Value)
                this.InstallationComponentResultViewModel.SetMissing(true);
            // Updater settings are prepared only when the update service is to be installed and
            // the user checked it.
            if (this.Scenario.CurrentStep.Type == StepType.AdditionalComponents && this.CurrentSetup.UpdateService.State == ComponetState.ForInstall && this.CurrentSetup.UpdateService.IsChecked)
                this.InstallationUpdaterSettingsViewModel.Prepare();
            // Already installed or unchecked: both updater steps are skipped; otherwise they are
            // shown again, so checking the service after a repeat brings them back.
            if (this.Scenario.CurrentStep.Type == StepType.AdditionalComponents)
            {
                bool skipUpdater = this.CurrentSetup.UpdateService.State == ComponetState.AlreadyInstalled || !this.CurrentSetup.UpdateService.IsChecked;
                this.InstallationUpdaterSettingsViewModel.SetMissing(skipUpdater);
                this.InstallationUpdaterViewModel.SetMissing(skipUpdater);
            }

            // On the settings step Next is blocked until CanGoNext accepts the settings; the
            // wizard stays on that step.
            if (Scenario.CurrentStep.Type == StepType.UpdaterSettings && !this.InstallationUpdaterSettingsViewModel.CanGoNext())
                return;

            this.Scenario.GoNextStep();
        }

        private void OnRepeat()
        {
            // Reset to Success before stepping back, so an earlier error or cancel does not carry
            // into the retry.
            CurrentSetup.Result = SetupResult.Success;
            this.Scenario.GoBackStep();
        }

        private void OnGoBack()
        {
            this.Scenario.GoBackStep();
        }

        private void OnCancel()
        {
            cancelSetup();
        }

        private void OnClose()
        {
            // Launches only after a successful setup and only if the launch option is on (it is on
            // by default).
            if (CurrentSetup.Result == SetupResult.Success && this.FinishViewModel.NeedLaunchMariner)
                SetupManager.LaunchMarinerSystem(this.CurrentSetup.MarinerSystem);

            if (OnCloseSetup != null)
                OnCloseSetup();
        }

        private void cancelSetup()
        {
            // Answering No leaves the wizard where it is, with nothing changed.
            if (MessageBox.Show(Properties.Resources.mConfirmCancel, Properties.Resources.txtCancel, MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;

            // An earlier Error is kept, so cancelling afterwards does not turn it into a cancel.
            if (CurrentSetup.Result != SetupResult.Error)
                CurrentSetup.Result = SetupResult.Canceled;
            // A running background step is aborted first and reaches Finish through the callback;
            // otherwise Finish is entered at once.
            if (Scenario.CurrentStep is StepBackgroundWorkerViewModel && Scenario.CurrentStep.IsWaiting)
                ((StepBackgroundWorkerViewModel)Scenario.CurrentStep).AbortStepExecute(Scenario.GoFinishStep);
            else
                Scenario.GoFinishStep();
        }

        /// <summary>
        /// Осуществляет завершение установки из-за возникновения ошибки
        /// </summary>
        public void FinishBecauseOfError()
        {
            // Error overrides any earlier result; Finish is not re-entered if the wizard is
            // already there.
            CurrentSetup.Result = SetupResult.Error;
            if(this.Scenario.CurrentStep.Type != StepType.Finish)
                this.Scenario.GoFinishStep();
        }

        /// <summary>
        /// Попытка закрыть установку
        /// </summary>
        /// <returns></returns>
        public bool TryClose()
        {
            // Only the Finish step lets the window close; otherwise this returns false, so the
            // caller keeps the window open.
            if (this.Scenario.CurrentStep.Type == StepType.Finish)
                return true;
            else
            {
                // While a task runs with cancel disabled, the close request is ignored without a
                // prompt.
                if (!Scenario.CurrentStep.IsWaiting || Scenario.CurrentStep.IsEnableCancelDuringInstallation)
                    cancelSetup();
                return false;
            }
        }
    }
}
