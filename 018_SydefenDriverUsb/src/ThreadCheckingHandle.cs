/*
 * Holds an integer handle together with a thread name, and names the current thread when it is
 * constructed there if that thread has no name yet.
 */
using System;
using System.Threading;

namespace Sydefen.Driver.Usb
{
	public class ThreadCheckingHandle
	{
		private int _Handle = -1;
		private String _ThreadName = null; 

		public ThreadCheckingHandle( int handle, String threadName)
		{
			_Handle = handle;
			
			_ThreadName = threadName;

			// The check matters because a thread's Name can be assigned only once, so an already
			// named thread keeps its name.
			if (Thread.CurrentThread.Name==null)
			{
				Thread.CurrentThread.Name = threadName;
			}
		}

		public int Handle
		{
			
			get
			{
				if (Thread.CurrentThread.Name==_ThreadName)
				{
					return _Handle;
				}
				return _Handle;
			}

		}

	}
}
