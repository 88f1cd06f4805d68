/*
 * Declares a check on a solution info file that reports into a StringBuilder and can optionally
 * correct.
 */
using System.Text;

namespace Sydefen.Editor.Tools.SemanticModifier.Interfaces
{
	public interface ISemanticModifier
	{
		bool Validate(StringBuilder result, string solutionInfoFile, bool autoCorrection);
	}
}
