/*
 * UserControl code-behind whose constructor only loads its markup through InitializeComponent and
 * holds no logic of its own.
 */
using System.Windows.Controls;
using MarinerSetup.Models;

namespace MarinerSetup.Views
{
    /// <summary>
    /// Логика взаимодействия для StepInstallUpdaterSettingsPanel.xaml
    /// </summary>
    public partial class StepInstallUpdaterSettingsPanel : UserControl
    {
        public StepInstallUpdaterSettingsPanel()
        {
            InitializeComponent();
        }
    }
}
