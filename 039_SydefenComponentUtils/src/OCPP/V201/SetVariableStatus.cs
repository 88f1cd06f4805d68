/*
 * Answers a variable write with GetVariableStatus's five members in the same order, plus
 * RebootRequired at value 5.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum SetVariableStatus
    {
        Accepted,

        Rejected,

        UnknownComponent,

        UnknownVariable,

        NotSupportedAttributeType,

        RebootRequired
    }
}
