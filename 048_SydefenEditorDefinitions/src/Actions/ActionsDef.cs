/*
 * Name constant and parameter struct for the select-page-or-component trigger.
 */
using Sydefen.Definitions.DragAndDrop;
using Sydefen.Definitions.IDs;

namespace Sydefen.Editor.Definitions.Actions
{
    public class ActionsDef
    {
        #region constants

        public const string TRIGGER_SELECT_PAGE_OR_COMPONENT_ACTION = "TriggerSelectPageOrComponent";
        #endregion

    }

    /// <summary>
    /// Passed as IEditorActionParameter it is boxed, so changes made through that reference don't
    /// reach the caller's copy.
    /// </summary>
    public struct TriggerSelectPageOrComponentParameter : IEditorActionParameter
    {
        public PPCID PageOrComponentID { get; set; }

        public bool SelectSingleComponent { get; set; }
    }
}
