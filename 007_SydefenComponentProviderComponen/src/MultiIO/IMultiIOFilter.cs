/*
 * Text filter contract holding a FilterPattern and a Document string, with GetValue returning a
 * string.
 */
using Sydefen.Utils;
using Sydefen.Definitions.MultiIO;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public interface IMultiIOFilter
	{
		string FilterPattern
		{
			get;
			set;
		}
		string Document
		{
			get;
			set;
		}

		string GetValue();
	}
}
