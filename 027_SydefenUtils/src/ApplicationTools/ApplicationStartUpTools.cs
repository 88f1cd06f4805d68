using System.Diagnostics;
using System.Linq;

namespace Sydefen.Utils.ApplicationTools
{
	public class ApplicationStartUpTools
	{
		// Contants used to identify state of window 
		private const int SW_SHOWNORMAL = 1;
		private const int SW_SHOWMINIMIZED = 2;
		private const int SW_SHOWMAXIMIZED = 3;
		private const int SW_RESTORE = 10;


		// API declarations to bring window to front
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(System.IntPtr hWnd);
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern bool ShowWindow(System.IntPtr hWnd, int nCmdShow);
		[System.Runtime.InteropServices.DllImport("User32.dll")]
		private static extern System.IntPtr FindWindow(string lpClassName,  string lpWindowName);

		// Check to see if another instance of app is running, return false if there is
		public static bool EnsureSingleInstance()
		{
			// Retrieve the current process running on the machine
			Process currentProcess = Process.GetCurrentProcess();

			// Matches only by process name, so any same-named process, even from another path or
			// user session, counts as a running instance.
			Process otherProcess = Process.GetProcesses().Where(process =>
					process.Id != currentProcess.Id &&
					process.ProcessName.Equals(currentProcess.ProcessName, System.StringComparison.Ordinal)).FirstOrDefault();

			if (otherProcess != null)
			{
				return false;
			}
			return true;
		}

		// Finds and activates window (if found)
		public static void BringApplicationWindowToForground(string ClassName, string WindowName, int CmdShow)
		{
			// Either name may be null to match any value; activation happens only when a window is
			// found.
			System.IntPtr hWnd = FindWindow(ClassName, WindowName);

			if (hWnd != System.IntPtr.Zero)
			{
				SetForegroundWindow(hWnd);
				ShowWindow(hWnd, CmdShow);
			}
		}
	}
}
