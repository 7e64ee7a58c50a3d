/*
 * UserControl code-behind that only loads its markup through InitializeComponent and holds no
 * logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MarinerSetup.Views.StandardViews
{
    /// <summary>
    /// Реализация блока для анимации
    /// </summary>
    public partial class Block : UserControl
    {
        public Block()
        {
            InitializeComponent();
        }
    }
}
