/*
 * Sampling triggers; ToString gives underscore names like Sample_Periodic, and Interruption_Begin
 * is 0.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ReadingContext
    {
        Interruption_Begin,
        Interruption_End,
        Sample_Clock,
        Sample_Periodic,
        Transaction_Begin,
        Transaction_End,
        Trigger,
        Other 
    }
}
