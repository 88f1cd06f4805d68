/*
 * Holds the plain accepted-or-rejected answer, where Accepted is 0 and Rejected is 1.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{    
    public enum GenericStatus
    {
        Accepted,

        Rejected
    }
}
