/*
 * Answers a variable read, naming an unknown component, an unknown variable or an unsupported
 * attribute type.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum GetVariableStatus
    {
        Accepted,

        Rejected,

        UnknownComponent,

        UnknownVariable,

        NotSupportedAttributeType
    }
}
