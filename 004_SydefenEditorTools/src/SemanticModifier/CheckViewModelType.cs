/*
 * Names two kinds of view model, with default values zero and one.
 */
namespace Sydefen.Editor.Tools.SemanticModifier
{
	public enum CheckViewModelType
	{
		SydefenPageViewModel,
		SydefenViewModels,
	}
}
