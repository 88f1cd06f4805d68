using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Sydefen.Definitions;
using Sydefen.Resources;

using Hardcodet.Wpf.TaskbarNotification;

namespace Sydefen.Client.UI;

/// <summary>
/// Builds and holds a WPF system-tray icon for a GadgetMainWindow. A left click toggles the window,
/// and a three-item context menu shows it, hides it or shuts down the application. The constructor
/// creates the icon and attaches the left-click command, then calls SetProperties, which stores the
/// window and sets the icon, menu and tooltip. Exceptions in these steps, the menu handlers and
/// Dispose are written to SimpleTrace instead of being thrown.
/// </summary>
public class TaskbarIconCreator 
{
	private TaskbarIcon _TrayIcon;
	private GadgetMainWindow _MainWindow;

	public TaskbarIcon TrayIcon => _TrayIcon;

	public TaskbarIconCreator(GadgetMainWindow MainWindow)
	{
		try
		{
			_TrayIcon = new TaskbarIcon();

			// The lambda reads _MainWindow at click time, so storing the window later in
			// SetProperties is enough. The null-conditional call turns a click into a no-op while
			// no window is stored.
			_TrayIcon.LeftClickCommand = new DelegateCommand
				{
					CanExecuteFunc = () => true,
					CommandAction = () => _MainWindow?.ToggleWindow()
				};

			SetProperties(MainWindow);
		}
		catch(Exception e)
		{
			SimpleTrace.DebugError(e.ToString());
		}
	}

	private void _TrayIcon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
	{
		_MainWindow?.ToggleWindow();
	}

	private void _TrayIcon_TrayMouseDoubleClick(object sender, RoutedEventArgs e)
	{
		_MainWindow?.ToggleWindow();
	}

	private void SetProperties(Window wnd)
	{
		// The as cast leaves _MainWindow null if the window is not a GadgetMainWindow.
		_MainWindow = wnd as GadgetMainWindow;
		string sIconPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DefaultTrayIcon.ico");

		// An icon file next to the executable takes precedence over the embedded resource icon.
		if (File.Exists(sIconPath))
		{
			_TrayIcon.Icon = new System.Drawing.Icon(sIconPath);
		}
		else
		{
			_TrayIcon.IconSource = new BitmapImage(new Uri(@"pack://application:,,,/Sydefen.Client.UI;component/Images/Clientv3.ico"));
		}

		_TrayIcon.ContextMenu = CreateContextMenu();
		_TrayIcon.ToolTip = VisualRes.CLIENT_TRAY_TOOLTIP;
		_TrayIcon.Name = "TrayIcon";
		_TrayIcon.ToolTipText = VisualRes.CLIENT_TRAY_TOOLTIP;
	}

	private ContextMenu CreateContextMenu()
	{
		ContextMenu CM = new ContextMenu();

		MenuItem MItem1 = new MenuItem();
		MItem1.Header = VisualRes.CLIENT_TRAY_MENU_SHOWWINDOW;
		// Removing before adding leaves each item with exactly one handler.
		MItem1.Click -= ShowWindowItem_Click;
		MItem1.Click += ShowWindowItem_Click;
		CM.Items.Add(MItem1);
		MenuItem MItem2 = new MenuItem();
		MItem2.Header = VisualRes.CLIENT_TRAY_MENU_HIDEWINDOW;
		MItem2.Click -= HideWindowItem_Click;
		MItem2.Click += HideWindowItem_Click;
		CM.Items.Add(MItem2);
		MenuItem MItem3 = new MenuItem();
		MItem3.Header = VisualRes.CLIENT_TRAY_MENU_EXIT;
		MItem3.Click -= ExitWindowItem_Click;
		MItem3.Click += ExitWindowItem_Click;
		CM.Items.Add(MItem3);

		return CM;
	}

	private void ExitWindowItem_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			Application.Current.Shutdown();
		}
		catch (Exception exc)
		{
			SimpleTrace.DebugError(exc.ToString());
		}
	}

	private void HideWindowItem_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			// There is no null check here; a null _MainWindow throws, and the exception is traced.
			_MainWindow.HideWindow();
		}
		catch (Exception exc)
		{
			SimpleTrace.DebugError(exc.ToString());
		}
	}

	private void ShowWindowItem_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			_MainWindow.ShowWindow();
		}
		catch (Exception exc)
		{
			SimpleTrace.DebugError(exc.ToString());
		}
	}

	/// <summary>
	/// This must be called explicitly. It clears the menu before releasing the icon, and a call
	/// after _TrayIcon is null throws and is traced.
	/// </summary>
	public void Dispose()
	{
		try
		{
			_TrayIcon.ContextMenu.Items.Clear();
			_TrayIcon.ContextMenu = null;

			_TrayIcon.Dispose();
			_TrayIcon = null;
		}
		catch (Exception exc)
		{
			SimpleTrace.DebugError(exc.ToString());
		}
	}
}
