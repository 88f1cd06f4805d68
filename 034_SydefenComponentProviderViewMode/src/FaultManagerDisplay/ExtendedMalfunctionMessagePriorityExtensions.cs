using Sydefen.Definitions.FaultManager;

namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay
{
    /// <summary>
    /// The display's priority of a message's priority (the same names; the display counts from high to neutral).
    /// </summary>
    public static class ExtendedMalfunctionMessagePriorityExtensions
    {
        public static ExtendedMalfunctionMessagePriority ToExtended(this MalfunctionMessagePriority priority)
        {
            switch (priority)
            {
                case MalfunctionMessagePriority.PRIORITY_HIGH:
                    return ExtendedMalfunctionMessagePriority.PRIORITY_HIGH;
                case MalfunctionMessagePriority.PRIORITY_MID:
                    return ExtendedMalfunctionMessagePriority.PRIORITY_MID;
                case MalfunctionMessagePriority.PRIORITY_LOW:
                    return ExtendedMalfunctionMessagePriority.PRIORITY_LOW;
                default:
                    return ExtendedMalfunctionMessagePriority.PRIORITY_NEUTRAL;
            }
        }
    }
}
