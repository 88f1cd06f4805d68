using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum DisplayMessageStatus
    {
        /// <summary>
        /// Accepted is the only success value; all others give the reason a display message was
        /// refused.
        /// </summary>
        Accepted,

        //the CS rejected to display the message as not a single format was accepted
        NotSupportedMessageFormat,

        //the CSMS chose a priority which it cannot accept
        Rejected,

        //the CSMS chose a priority which the CS cannot accept.
        NotSupportedPriority,

        //the CSO chose a state_chargingstation which the CS cannot accept
        NotSupportedState,

        //the CSMS sent a transactionID for a transaction which hasn’t started yet
        UnknownTransaction
    }
}
