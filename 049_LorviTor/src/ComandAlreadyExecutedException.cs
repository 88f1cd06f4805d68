namespace LorviTor
{
	using System;

	/// <summary>
	/// Summary description for ComandAlreadyExecutedException.
	/// </summary>
	public class ComandAlreadyExecutedException : Exception
	{

		/// <summary>
		/// Thrown when a command object is run a second time; a command is meant to be executed
		/// only once.
		/// </summary>
		public ComandAlreadyExecutedException() 
			: base("this command has already been executed")
		{
		}
	}
}
