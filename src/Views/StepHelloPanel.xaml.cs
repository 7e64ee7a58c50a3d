/*
 * Code-behind of a setup step panel whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace MarinerSetup.Views
{
    //Начало установки
    public partial class StepHelloPanel : UserControl
    {
        #region Constructors

        public StepHelloPanel()
        {
            InitializeComponent();
        }

        #endregion

    }
}
