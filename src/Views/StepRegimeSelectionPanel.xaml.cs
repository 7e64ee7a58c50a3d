/*
 * Code-behind of another setup step panel control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace MarinerSetup.Views
{
    //Выбор оперативного режима
    public partial class StepRegimeSelectionPanel : UserControl
    {
        #region Constructors

        public StepRegimeSelectionPanel()
        {
            InitializeComponent();
        }

        #endregion
    }
}
