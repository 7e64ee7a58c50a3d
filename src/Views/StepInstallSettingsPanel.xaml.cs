/*
 * UserControl code-behind that only loads its markup via InitializeComponent and holds no logic of
 * its own.
 */
using System.Windows.Controls;

namespace MarinerSetup.Views
{
    /// <summary>
    /// Логика взаимодействия для StepInstallSettingsPanel.xaml
    /// </summary>
    public partial class StepInstallSettingsPanel : UserControl
    {
        public StepInstallSettingsPanel()
        {
            InitializeComponent();
        }
    }
}
