namespace LorviTor.SELDATROUndoInterfaces
{
	using System;

	/// <summary>
	/// Summary description for MarkerExpiredException.
	/// </summary>
	public class MarkerExpiredException : Exception
	{
		/// <summary>
		/// Thrown when a marker is used after it has left the undo/redo stack, for example through
		/// trimming or disposal.
		/// </summary>
		public MarkerExpiredException() : base("this marker is not on the undo/redo stack anymore")
		{
			
		}
	}
}
