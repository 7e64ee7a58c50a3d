using System.Windows.Controls;

namespace MarinerSetup.Views
{
    /// <summary>
    /// Логика взаимодействия для StepInstallPanel.xaml
    /// </summary>
    public partial class StepInstallPanel : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout; this panel has no logic of its own.
        /// </summary>
        public StepInstallPanel()
        {
            InitializeComponent();
        }
    }
}
