namespace Sydefen.CYTEZA
{
	/// <summary>
	/// Hands one value from the thread that receives it to a thread that waits for it.
	/// </summary>
	public class valueWaiter
	{
		public valueWaiter() 
		{
			grpAddr = null;
		}

		/// <summary>
		/// can be used to reinitialize an object for reusage, 
		/// because creating and freeing a lot of gropupwriters
		/// causes memory leaks
		/// </summary>
		/// <param name="grpAddr"></param>
		public void ReInitializeWithGrpAddr(byte [] grpAddr) 
		{
			this.grpAddr = grpAddr;
			lock (dataLocker) 
			{
				data = null;
			}
			// Consumes a signal left over from the previous use.
			waiter.Wait(0);
		}

		private ResetEventInterface waiter = PlatformAbstractionFactory.CreateNewAutoResetEvent(false);
		private EISData data = null;
		private string dataLocker = "datalocker";
		public byte[] grpAddr;
			
		/// <summary>
		/// Returns after the timeout even without a signal, then giving the last data set, or null
		/// if none yet.
		/// </summary>
		public EISData WaitForData(int timeoutInMs)
		{
			waiter.Wait(timeoutInMs);
			lock (dataLocker) 
			{
				return data;	
			}
		}
		public void SetData(EISData data)
		{
			lock (dataLocker) 
			{
				// nicht: this = data
				// dann würde this -> EISData, 
				//und this.grpAddr wäre weg!
				this.data = data;
			}
			// Signaled after the lock is released, so the woken waiter can take the lock at once.
			waiter.Set();
		}
	}
}
