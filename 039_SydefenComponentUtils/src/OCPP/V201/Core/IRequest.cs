/*
 * Lets callers read any request's timestamp without knowing its concrete type.
 */
using System;

namespace Sydefen.ComponentUtils.OCPP.V201.Core
{
    public interface IRequest
    {
        DateTime RequestTimestamp { get; }
    }
}
