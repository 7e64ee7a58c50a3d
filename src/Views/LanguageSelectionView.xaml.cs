/*
 * Code-behind for the language selection window; it only loads its XAML.
 */
using System.Windows;

namespace MarinerSetup.Views
{
    public partial class LanguageSelectionView : Window
    {
        #region Constructors

        public LanguageSelectionView()
        {
            InitializeComponent();
        }

        #endregion

    }
}
