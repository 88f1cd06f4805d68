using Sydefen.Definitions.DenonHeos;

namespace Sydefen.Editors.DenonHeos
{
    /// <summary>
    /// The dialog of DenonHeosPlayerListEditorDescriptor: the players the component controls, each
    /// with its name and player id on the device; see DenonHeosListEditorForm.
    /// </summary>
    public class DenonHeosPlayersListEditorForm : DenonHeosListEditorForm<DenonHeosPlayerList, DenonHeosPlayer>
    {
        protected override string HeosNameOf(DenonHeosPlayer entry) { return entry.HeosName; }

        protected override int HeosIdOf(DenonHeosPlayer entry) { return entry.HeosPlayerId; }

        protected override void SetHeos(DenonHeosPlayer entry, string heosName, int heosId)
        {
            entry.HeosName = heosName;
            entry.HeosPlayerId = heosId;
        }
    }
}
