/*
 * Holds an ordered collection of semantic checks and adds no members to List.
 */
using Sydefen.Editor.Tools.SemanticModifier.Interfaces;
using System.Collections.Generic;

namespace Sydefen.Editor.Tools.SemanticModifier
{
	public class SemanticModifierList : List<ISemanticModifier>
	{
	}
}
