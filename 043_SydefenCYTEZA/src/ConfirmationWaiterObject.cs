/*
 * Lets one thread block until another reports a yes-or-no outcome for a group address. Confirmed
 * or NotConfirmed stores the outcome in IsConfirmed and signals an auto-reset event, and
 * WaitForConfirmation waits on that event.
 */
using System;

namespace Sydefen.CYTEZA 
{
	public class ConfirmationWaiterObject
	{
		public byte[] GrpAddr;
		public DateTime Timestamp = DateTime.Now;
		public bool IsConfirmed = false;
		ResetEventInterface resetEvent = PlatformAbstractionFactory.CreateNewAutoResetEvent(false);
		bool _PropagateValue = true;
		public bool PropagateValue
		{
			get {return _PropagateValue;}
			set {_PropagateValue = value;}
		}

		public ConfirmationWaiterObject(byte[] grpAddr)
		{
			GrpAddr = grpAddr;
		}

		public void Confirmed()
		{
			if (!_Closed) 
			{
				IsConfirmed = true;
				resetEvent.Set();
			}
			
		}

		public void NotConfirmed()
		{
			if (!_Closed) 
			{
				IsConfirmed = false;
				resetEvent.Set();
			}
			
		}

		/// <summary>
		/// Returns true only if a signal came within the timeout, so the caller must then read
		/// IsConfirmed. A signal given before the wait stays set and releases it at once.
		/// </summary>
		public bool WaitForConfirmation(int timeoutInMs)
		{
			if (_Closed) return false;

			return resetEvent.Wait(timeoutInMs);
		}

		private bool _Closed = false;
		public void Close()
		{
			_Closed = true;
			resetEvent.Close();
		}

	}
}
