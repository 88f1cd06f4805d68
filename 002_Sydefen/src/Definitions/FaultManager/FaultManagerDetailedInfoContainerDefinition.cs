using System;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// What the detailed info cell of the fault message editor holds: the message's detailed
    /// information as RTF text.
    /// </summary>
    public class FaultManagerDetailedInfoContainerDefinition : ICloneable
    {
        public string RTFText { get; set; } = string.Empty;

        public FaultManagerDetailedInfoContainerDefinition()
        {
        }

        public FaultManagerDetailedInfoContainerDefinition(string rtfText)
        {
            RTFText = rtfText ?? string.Empty;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
