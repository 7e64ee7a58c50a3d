/*
 * UserControl code-behind whose constructor only loads its markup through InitializeComponent and
 * holds no logic of its own.
 */
using MarinerSetup.Models;
using System.Windows.Controls;

namespace MarinerSetup.Views
{
    /// <summary>
    /// Логика взаимодействия для StepServerClientSelectionPanel.xaml
    /// </summary>
    public partial class StepServerClientSelectionPanel : UserControl
    {
        public StepServerClientSelectionPanel()
        {
            InitializeComponent();
        }
    }
}
