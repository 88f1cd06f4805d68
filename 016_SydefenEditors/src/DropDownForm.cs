/*
 * Hosts a caller's control in a small topmost window at a given screen point and keeps the caller
 * waiting until that window hides. ShowDropDown pumps messages until the form is no longer
 * visible. Return, or a direct call to FinishDropDown, hides it with Canceled false. Escape or
 * losing activation hides it with Canceled still true, so callers read Canceled after ShowDropDown
 * returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors;

public class DropDownForm: Form
{
	/// <summary>
	/// Starts true, and only FinishDropDown clears it.
	/// </summary>
	private bool _Canceled = true;

	public DropDownForm(Control AControl, System.Drawing.Point ALocation)
	{
		ShowInTaskbar = false;

		StartPosition = FormStartPosition.Manual;
		Location = ALocation;
		// Sized from the control before it is docked to Fill, so the control keeps its own size
		// inside the form.
		ClientSize = AControl.Size;
		WindowState = FormWindowState.Normal;

		this.Controls.Add(AControl);
		AControl.Dock = DockStyle.Fill;

		FormBorderStyle = FormBorderStyle.FixedSingle;
		TopMost = true;
		KeyPreview = true;
		ControlBox = false;
		SizeGripStyle = SizeGripStyle.Show;
	}

	[System.Runtime.InteropServices.DllImport("User32", SetLastError = true)]
	public static extern int MsgWaitForMultipleObjects(int nCount, int pHandles, short bWaitAll, int dwMilliseconds, int dwWakeMask);

	public bool Canceled
	{
		get
		{
			return _Canceled;
		}
	}

	public void FinishDropDown()
	{
		_Canceled = false;
		this.Hide();
	}

	public void ShowDropDown()
	{
		this.Show();
		this.Focus();
		// Blocks here while the window stays responsive; each pass handles pending messages, then
		// waits up to 250 ms for new input.
		while (this.Visible)
		{
			Application.DoEvents();
			MsgWaitForMultipleObjects(1, 0, 1, 250, 255);
		}
	}

	protected override void OnDeactivate(EventArgs e)
	{
		base.OnDeactivate(e);
		this.Hide();
	}

	protected override void OnKeyDown(KeyEventArgs e)
	{
		base.OnKeyDown(e);

		if (e.Modifiers == Keys.None)
		{
			if (Keys.Escape.Equals(e.KeyCode))
			{
				this.Hide();
			}

			if (Keys.Return.Equals(e.KeyCode))
			{
				FinishDropDown();
			}
		}
	}
}
