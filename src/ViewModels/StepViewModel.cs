using BaseLib;
using MarinerSetup.Models;
using Microsoft.Practices.Prism.ViewModel;
using System;

namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Модель для описания шагов "Мастера" установки
    /// </summary>
    abstract class StepViewModel : NotificationObject
    {
        /// <summary>
        /// Флаг возможности отмена установки во время выполнения задачи
        /// </summary>
        bool _IsEnableCancelDuringInstallation;
        /// <summary>
        /// Флаг того, что в данной момент осуществляется ожидание выполнения задачи
        /// </summary>
        bool _IsWaiting;

        /// <summary>
        /// Ссылка на модель установки
        /// </summary>
        public Setup CurrentSetup { get; set; }
        /// <summary>
        /// Ссылка на тип описываемого шага
        /// </summary>
        public StepType Type { get; private set; }
        /// <summary>
        /// Был ли пропущен шаг в мастере установки или нет 
        /// </summary>
        public bool IsMissing { get; private set; }

        /// <summary>
        /// Возможно ли со страницы переходить на следующий шаг (по умолчанию - да)
        /// </summary>
        public virtual bool IsPossibleGoNext { get { return true; } }

        /// <summary>
        ///  Возможно ли со страницы переходить на предыдущий шаг (по умолчанию - нет)
        /// </summary>
        public virtual bool IsPossibleGoBack { get { return false; } }

        /// <summary>
        /// Возможна ли повторная установка (по умолчанию - нет)
        /// </summary>
        public virtual bool IsPossibleRepeat { get { return false; } }

        /// <summary>
        /// Возможна ли отмена установки (на страце выполнения задачи) (по умолчанию - да)
        /// </summary>
        public virtual bool IsPossibleCancel { get { return true; } }

        /// <summary>
        /// Возможно ли закрытие мастера установки (по умолчанию - нет)
        /// </summary>
        public virtual bool IsPossibleClose { get { return false; } }

        /// <summary>
        /// Возможность отмены установки (на страце выполнения задачи)
        /// </summary>
        public bool IsEnableCancelDuringInstallation
        {
            get
            {
                return _IsEnableCancelDuringInstallation;
            }
            set
            {
                _IsEnableCancelDuringInstallation = value;
                // Raised on every set, even when the value is unchanged.
                RaisePropertyChanged(() => IsEnableCancelDuringInstallation);
            }
        }
        /// <summary>
        /// Флаг ожидания (выполнения задачи)
        /// </summary>
        public bool IsWaiting
        {
            get
            {
                return _IsWaiting;
            }
            set
            {
                _IsWaiting = value;
                // Raised on every set, even when the value is unchanged.
                RaisePropertyChanged(() => IsWaiting);
            }
        }

        /// <summary>
        /// Type is fixed at construction and identifies the step in the scenario; CurrentSetup is
        /// the same instance shared by every step of one wizard.
        /// </summary>
        public StepViewModel(StepType stepType, Setup setup)
        {
            Type = stepType;
            CurrentSetup = setup;
        }

        /// <summary>
        /// Установить флаг того, что данный шаг был пропущен
        /// </summary>
        /// <param name="isMiss"></param>
        public void SetMissing(bool isMiss)
        {
            // Only changes the flag; no PropertyChanged is raised for IsMissing.
            if (IsMissing != isMiss)
                IsMissing = isMiss;
        }

        public override string ToString()
        {
            // Returns the step type name, e.g. "Finish" for the last step.
            return this.Type.ToString();
        }
    }
}
