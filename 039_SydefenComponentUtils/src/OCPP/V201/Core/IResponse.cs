/*
 * Requires each implementing response to expose a Result and a response timestamp.
 */
using System;

namespace Sydefen.ComponentUtils.OCPP.V201.Core
{
    public interface IResponse
    {
        Result Result { get; }

        DateTime ResponseTimestamp { get; }
    }
}
