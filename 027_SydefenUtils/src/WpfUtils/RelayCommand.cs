using System;
using System.Windows.Input;

namespace Sydefen.Utils.WpfUtils
{
    /// <summary>
    /// ICommand that runs a delegate and may ask a predicate whether it can run.
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// Stored the action that should run by the command
        /// </summary>
        private Action<object> _action;

        /// <summary>
        /// Stored the function that the command invokes to check whether it can work or not
        /// </summary>
        private Func<object, bool> _canExecute;


        /// <summary>
        /// Initializes the command with the action property only
        /// </summary>
        /// <param name="action"></param>
        public RelayCommand(Action<object> action)
        {
            _action = action;
        }
        public RelayCommand(Action<object> action, Func<object, bool> canExecute)
        {
            _action = action;
            _canExecute = canExecute;

        }

        /// <summary>
        /// Callers must raise this themselves; nothing here hooks CommandManager.RequerySuggested.
        /// </summary>
        public void RaiseExecuteChanged(object sender)
        {
            if (this.CanExecuteChanged != null)
                this.CanExecuteChanged(sender, new EventArgs());
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Command uses this method to know if he can work or not
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>returns true if _canExecute not assigned</returns>
        public bool CanExecute(object parameter)
        {
            
            if (_canExecute == null) //Otherwise we have to write a _canExecute method for all button
                return true;

            return _canExecute(parameter);

        }

        /// <summary>
        /// Invokes the action method and store the parameter in it
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            // A null parameter is replaced by an empty string, so actions never receive null.
            _action((parameter != null) ? parameter : "");
        }
    }
}
