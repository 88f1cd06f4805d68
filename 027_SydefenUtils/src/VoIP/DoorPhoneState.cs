/*
 * Pairs a PPCID with whether its settings dialog is open.
 */
using Sydefen.Definitions.IDs;

namespace Sydefen.Utils.VoIP
{
    public class DoorPhoneState
    {
        public PPCID ID { get; set; }
        public bool IsSettingsDialogOpen { get; set; }
    }
}
