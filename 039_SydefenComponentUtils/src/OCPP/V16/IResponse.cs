/*
 * Adds a Result and a read-only response timestamp to the action fields.
 */
using System;

namespace Sydefen.ComponentUtils.OCPP.V16
{
    public interface IResponse : IAction
    {
        Result Result { get;  }
        DateTime ResponseTimestamp { get; }
    }
}
