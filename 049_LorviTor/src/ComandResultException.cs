/*
 * Wraps a ComandResult in an exception whose message is the result's description, with the result
 * kept readable through Result.
 */
using System;

namespace LorviTor
{
	/// <summary>
	/// Summary description for ComandResultException.
	/// </summary>
	public class ComandResultException : Exception
	{
		private ComandResult _result;

		public ComandResultException(ComandResult result) : base(result.Description)
		{
			_result = result;
		}

		public ComandResult Result 
		{
			get
			{
				return this._result;
			}
		}
	}
}
