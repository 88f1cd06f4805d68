/*
 * A hidden window that supplies a window handle and passes every message it receives to
 * WndProcEvent subscribers after default handling.
 */
using System.Windows.Forms;

namespace Sydefen.Driver.Usb
{
	public class FormForHandle : Form
	{
		public delegate void WndProcEventHandle(ref Message m);

		public FormForHandle() : base()
		{
			this.Width = 0;
			this.Height = 0;
			this.StartPosition = FormStartPosition.Manual;
			this.Top = -1000;
			this.ShowInTaskbar = false;
			// Show creates the window handle; zero size, a top of -1000 and no taskbar entry keep
			// it out of sight.
			this.Show();
		}

		public event WndProcEventHandle WndProcEvent;

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			if (WndProcEvent!=null)
			{
				WndProcEvent(ref m);
			}
		}
	}

}
