using System;

namespace LorviTor
{
	/// <summary>
	/// Summary description for ComandNotValidatedExeption.
	/// </summary>
	public class ComandNotValidatedExeption : Exception
	{
		/// <summary>
		/// Thrown when Do runs without an earlier Validate call on the same command.
		/// </summary>
		public ComandNotValidatedExeption() : base("IComand.Validate must be called prior to IComand.Do")
		{
			
		}
	}
}
