using System;

namespace LorviTor
{
	/// <summary>
	/// Summary description for ZombieException.
	/// </summary>
	public class ZombieException : Exception
	{
		/// <summary>
		/// Thrown when an object is used after it has been marked as deleted; see MarkedAsDeleted.
		/// </summary>
		public ZombieException() : base("this object has already been deleted")
		{
			
		}
	}
}
