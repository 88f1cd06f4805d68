/*
 * Signals an attempt to open a new undo marker while the previous marker is still unapproved; the
 * second constructor appends extra text to the fixed message.
 */
namespace LorviTor.SELDATROUndoInterfaces
{
	using System;

	/// <summary>
	/// Summary description for OpenMarkerException.
	/// </summary>
	public class OpenMarkerException : Exception
	{
		public OpenMarkerException() : base("it is not possible to open a new marker while the latest marker has not been approved")
		{
		}

		public OpenMarkerException(string description) : base("it is not possible to open a new marker while the latest marker has not been approved " + description)
		{
		}
	}
}
