using System.Windows;

namespace MarinerSetup.Views.StandardViews
{
    /// <summary>
    /// Реализация элемента интерфейса, с анимацией ожидании выполнения задачи
    /// </summary>
    public partial class ProgressView : Window
    {
        public ProgressView()
        {
            InitializeComponent();
        }

        public ProgressView(string Text)
        {
            InitializeComponent();
            // Replaces the text defined in the XAML with the caller's message.
            txtInfo.Text = Text;
        }
    }
}
