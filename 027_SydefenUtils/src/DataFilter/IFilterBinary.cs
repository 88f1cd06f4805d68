using System;

namespace Sydefen.Utils.DataFilter
{
	/// <summary>
	/// Common Interface for binary filters
	/// </summary>
	public interface IFilterBinary
	{
		/// <summary>
		/// Buffer to parse
		/// </summary>
		byte[] Buffer { get; set; }
		/// <summary>
		/// Filter expression
		/// </summary>
		string FilterPattern { get; set; }
		/// <summary>
		/// Parse the buffer to find the exptected result
		/// </summary>
		/// <returns></returns>
		byte[] GetValue();
	}
}
