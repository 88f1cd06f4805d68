using System;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// What the confirmation cell of the fault message editor holds: the message states that must
    /// be confirmed and which user the confirmation is logged for.
    /// </summary>
    public class FaultManagerMessageConfirmationEditorContainerDefinition : ICloneable
    {
        public MalfunctionMessageState MessageConfirmation { get; set; }

        public MalfunctionMessageLogUser MalfunctionMessageLogUser { get; set; }

        public FaultManagerMessageConfirmationEditorContainerDefinition()
        {
        }

        public FaultManagerMessageConfirmationEditorContainerDefinition(MalfunctionMessageState messageConfirmation, MalfunctionMessageLogUser malfunctionMessageLogUser)
        {
            MessageConfirmation = messageConfirmation;
            MalfunctionMessageLogUser = malfunctionMessageLogUser;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return MessageConfirmation + ", " + MalfunctionMessageLogUser;
        }
    }
}
