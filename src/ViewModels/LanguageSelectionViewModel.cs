/*
 * Drives the language-choice page. Two language entries sit in a ListCollectionView, and when the
 * user moves its current item the handler applies that language through LanguageHelper. It then
 * raises change notifications for the three text properties. Those properties have no backing
 * fields and read Resources on every get, so the notifications alone make bound labels show the
 * new language's strings. The next command only asks ViewCreator to show the main window.
 */
using BaseLib;
using BaseLib.Project_features;
using MarinerSetup.Models;
using MarinerSetup.Properties;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;

namespace MarinerSetup.ViewModels
{
    /// <summary>
    /// Описывает модель для страницы выбора языка
    /// </summary>
    class LanguageSelectionViewModel : NotificationObject
    {
        /// <summary>
        /// Pairs the label shown in the list with the language value applied when it is chosen;
        /// both are fixed at construction.
        /// </summary>
        public class DisplayedLanguage
        {
            public string Text { get; private set; }
            public LanguageTypes LaguageValue { get; private set; }

            public DisplayedLanguage(string text, LanguageTypes laguageValue)
            {
                Text = text;
                LaguageValue = laguageValue;
            }
        }

        /// <summary>
        /// Команда перехода на следующий шаг (стандартный - MainWindow)
        /// </summary>
        public DelegateCommand GoNextCommand { get; private set; }
        /// <summary>
        /// Коллекция доступных языков
        /// </summary>
        public ICollectionView Languages { get; private set; }

        /// <summary>
        /// Заголовок страницы
        /// </summary>
        public string TextHeader
        {
            get
            {
                return Resources.txtLanguageSelection;
            }
        }
        /// <summary>
        /// Название кнопки перехода на следующий шаг
        /// </summary>
        public string TextNext
        {
            get
            {
                return Resources.txtNext;
            }
        }
        /// <summary>
        /// Комментарии к выбору языка
        /// </summary>
        public string TextSelectLanguage
        {
            get
            {
                return Resources.txtSelectLanguage;
            }
        }

        /// <summary>
        /// Выбранный язык
        /// </summary>
        LanguageTypes _CurrentLaguage
        {
            get
            {
                // Reads the view's current item, so one must be set; a null current item would
                // make the member access throw.
                return ((DisplayedLanguage)Languages.CurrentItem).LaguageValue;
            }
        }

        public LanguageSelectionViewModel()
        {
            this.GoNextCommand = new DelegateCommand(OnGoNext);

            this.Languages = new ListCollectionView(new List<DisplayedLanguage>()
            {
                new DisplayedLanguage("English", LanguageTypes.EN),
                new DisplayedLanguage("Русский", LanguageTypes.RU),
            });
            // Subscribed only after the view is built, so the view's initial move to the first
            // entry (English) does not call SetLanguage.
            this.Languages.CurrentChanged += Languages_CurrentChanged;
        }

        private void Languages_CurrentChanged(object sender, System.EventArgs e)
        {
            // The language is set before the notifications so that the getters already return
            // strings for the new language.
            LanguageHelper.SetLanguage(_CurrentLaguage);
            RaisePropertyChanged(() => TextHeader);
            RaisePropertyChanged(() => TextNext);
            RaisePropertyChanged(() => TextSelectLanguage);
        }

        private void OnGoNext()
        {
            ViewCreator.MainWindowView_ShowAndSetMain(null);
        }
    }
}
