// Stand-in for Prism's Microsoft.Practices.Prism.Commands.DelegateCommand (Prism is not served by
// any package registry here): an ICommand over two delegates.
using System;
using System.Threading;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>
    /// Command that runs an action and asks an optional function whether it can run.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;
        // The context of the thread that made the command (the UI thread in the program), so that
        // a change raised from a background worker reaches the bound controls on their own thread.
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public DelegateCommand(Action execute) : this(execute, null)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            _execute();
        }

        public void RaiseCanExecuteChanged()
        {
            if (_context != null && _context != SynchronizationContext.Current)
                _context.Post(state => OnCanExecuteChanged(), null);
            else
                OnCanExecuteChanged();
        }

        private void OnCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
