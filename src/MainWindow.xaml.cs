/*
 * Main setup window that lets subscribers veto closing and ends the progress message once a close
 * goes ahead.
 */
#region Using directives

using System.Windows;

using MarinerSetup.Views.StandardViews;
using System.ComponentModel;
using System.Linq;

#endregion

namespace MarinerSetup
{
    // Главное окно
    public partial class MainWindow : Window
    {
        #region Constructors

        public MainWindow()
        {
            InitializeComponent();
            this.Closing += Window_Closing;
        }


        #endregion
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Each subscriber is called separately through the invocation list, because invoking a
            // multicast delegate returns only the last result. Any stops at the first false, which
            // cancels the close.
            if (OnCanClose!=null && OnCanClose.GetInvocationList().Cast<CanClose>().Any(canClose => !canClose()))
            {
                e.Cancel = true;
                return;
            }
            else
            {
                e.Cancel = false;
                ProgressMessage.End();
            }
        }
        #region Events 
        public delegate bool CanClose();
        public event CanClose OnCanClose;
       
        #endregion

      
    }
}
