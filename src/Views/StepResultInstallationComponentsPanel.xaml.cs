/*
 * UserControl code-behind whose constructor only loads its markup through InitializeComponent; it
 * holds no other logic of its own.
 */
using MarinerSetup.Models;
using System.Windows.Controls;

namespace MarinerSetup.Views
{
    /// <summary>
    /// Логика взаимодействия для StepResultInstallationComponentsPanel.xaml
    /// </summary>
    public partial class StepResultInstallationComponentsPanel : UserControl
    {
        public StepResultInstallationComponentsPanel()
        {
            InitializeComponent();
        }
    }
}
