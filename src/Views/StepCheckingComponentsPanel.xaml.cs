/*
 * UserControl code-behind that only loads its markup through InitializeComponent and holds no
 * logic of its own.
 */
using System.Windows.Controls;

namespace MarinerSetup.Views
{
    /// <summary>
    /// Логика взаимодействия для StepCheckingComponentsPanel.xaml
    /// </summary>
    public partial class StepCheckingComponentsPanel : UserControl
    {
        public StepCheckingComponentsPanel()
        {
            InitializeComponent();
        }
    }
}
