using System.Windows.Controls;

namespace MarinerSetup.Views.StandardViews
{
    /// <summary>
    /// Реализация элемента интерфейса, для стандартной анимации ожидании выполнения задачи
    /// </summary>
    public partial class LoadingAnimation : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout; this control has no logic of its own.
        /// </summary>
        public LoadingAnimation()
        {
            InitializeComponent();
        }
    }
}
