/*
 * Callback signatures for running an action and for triggering one by name.
 */
namespace Sydefen.Editor.Definitions.Actions
{
    public delegate void ExecuteActionDelegate(IEditorActionParameter aparam);

    public delegate void TriggerActionDelegate(string sActionName, IEditorActionParameter aparam);
}
