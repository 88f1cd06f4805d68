/*
 * Carries one port event from the serial thread to the control's thread: a flag picks the handler,
 * Data, State or ErrorCode holds its argument, and ChangeToMainThread hands it to Port.DoEvent.
 */
using System;
using System.Windows.Forms;

namespace SerialNET
{
	internal class CallbackWrapper
	{
		internal bool DoOnRead = false;
		internal bool DoOnCTS = false;
		internal bool DoOnDSR = false;
		internal bool DoOnRI = false;
		internal bool DoOnDCD = false;
		internal bool DoOnForceClose = false;

		internal string Data = null;
		internal bool State = false;
		internal int ErrorCode = 0;

		private Port m_parent = null;

		internal CallbackWrapper(Port parent)
		{
			this.m_parent = parent;
		}

		internal void ChangeToMainThread(object o, EventArgs ea)
		{
			m_parent.DoEvent(this);
		}

	}
}
