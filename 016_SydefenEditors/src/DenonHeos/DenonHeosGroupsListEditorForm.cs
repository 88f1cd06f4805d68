using Sydefen.Definitions.DenonHeos;

namespace Sydefen.Editors.DenonHeos
{
    /// <summary>
    /// The dialog of DenonHeosGroupListEditorDescriptor: the groups the component controls, each with
    /// its group name and group id on the device; see DenonHeosListEditorForm.
    /// </summary>
    public class DenonHeosGroupsListEditorForm : DenonHeosListEditorForm<DenonHeosGroupList, DenonHeosGroup>
    {
        protected override string HeosNameOf(DenonHeosGroup entry) { return entry.HeosGroupName; }

        protected override int HeosIdOf(DenonHeosGroup entry) { return entry.HeosGroupId; }

        protected override void SetHeos(DenonHeosGroup entry, string heosName, int heosId)
        {
            entry.HeosGroupName = heosName;
            entry.HeosGroupId = heosId;
        }
    }
}
