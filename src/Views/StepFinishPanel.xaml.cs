/*
 * UserControl code-behind that only loads its markup through InitializeComponent and holds no
 * logic of its own.
 */
using MarinerSetup.Models;
using System.Windows;
using System.Windows.Controls;

namespace MarinerSetup.Views
{
    /// <summary>
    /// Логика взаимодействия для StepFinishPanel.xaml
    /// </summary>
    public partial class StepFinishPanel : UserControl
    {
        public StepFinishPanel()
        {
            InitializeComponent();
        }
    }
}
