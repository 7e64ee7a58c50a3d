/*
 * UserControl code-behind that only loads its markup via InitializeComponent and holds no logic of
 * its own.
 */
using System.Windows.Controls;

namespace MarinerSetup.Views
{
    /// <summary>
    /// Логика взаимодействия для StepInstallUpdaterPanel.xaml
    /// </summary>
    public partial class StepInstallUpdaterPanel : UserControl
    {
        public StepInstallUpdaterPanel()
        {
            InitializeComponent();
        }
    }
}
