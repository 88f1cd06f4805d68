using Sydefen.Definitions.EisTouchLightBar;

namespace Sydefen.Editors.EisTouchLightBar
{
    /// <summary>
    /// Property-grid editor of the client machine names (MachineNames of the light bar controller and of the
    /// client controller), one name a line.
    /// </summary>
    public class MachineNamesPropertyEditorDescriptor : StringListEditorDescriptor<EisTouchMachineList>
    {
        public MachineNamesPropertyEditorDescriptor()
            : base("Client machines")
        {
        }
    }
}
