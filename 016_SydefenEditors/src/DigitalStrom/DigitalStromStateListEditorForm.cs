using Sydefen.Definitions.DigitalStrom;

namespace Sydefen.Editors.DigitalStrom
{
    /// <summary>
    /// Dialog of the digitalSTROM component's system states: the name of each state of the dSS the
    /// component sets.
    /// </summary>
    public class DigitalStromStateListEditorForm : ChannelGridEditorForm<DigitalStromStateList, DigitalStromState>
    {
        public DigitalStromStateListEditorForm()
            : base("digitalSTROM states")
        {
        }
    }
}
