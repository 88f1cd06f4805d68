/*
 * Adapts two delegates to WPF's ICommand, as used by the tray icon's left-click command.
 */
using System;
using System.Windows.Input;

namespace Sydefen.Client.UI;

public class DelegateCommand : ICommand
{
	public Action CommandAction { get; set; }
	public Func<bool> CanExecuteFunc { get; set; }

	public void Execute(object parameter)
	{
		CommandAction();
	}

	public bool CanExecute(object parameter)
	{
		// A null CanExecuteFunc makes the command executable.
		return CanExecuteFunc == null || CanExecuteFunc();
	}

	public event EventHandler CanExecuteChanged
	{
		add { CommandManager.RequerySuggested += value; }
		remove { CommandManager.RequerySuggested -= value; }
	}
}
