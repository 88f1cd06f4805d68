// Stand-in for DevExpress.Xpf.Core.Commands and the commands of DevExpress.Mvvm, written from the project's calls.
using System;
using System.Windows.Input;

namespace DevExpress.Xpf.Core.Commands
{
    /// <summary>A command that runs a delegate with its parameter; CanExecute asks the optional predicate.</summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _Execute;
        private readonly Func<T, bool> _CanExecute;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _Execute = execute;
            _CanExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(T parameter) => _CanExecute == null || _CanExecute(parameter);
        public void Execute(T parameter) { if (CanExecute(parameter)) _Execute?.Invoke(parameter); }
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        bool ICommand.CanExecute(object parameter) => CanExecute(Convert(parameter));
        void ICommand.Execute(object parameter) => Execute(Convert(parameter));

        private static T Convert(object parameter) => parameter is T value ? value : default(T);
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute, Func<bool> canExecute = null)
            : base(p => execute(), canExecute == null ? (Func<object, bool>)null : p => canExecute()) { }
    }
}

namespace DevExpress.Mvvm
{
    public class DelegateCommand<T> : DevExpress.Xpf.Core.Commands.DelegateCommand<T>
    {
        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null) : base(execute, canExecute) { }
    }
}

namespace DevExpress.Mvvm.Native { internal static class NamespaceMarker { } }
