/*
 * Adds a read-only request timestamp to the shared action fields.
 */
using Sydefen.Definitions.Logger;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Sydefen.ComponentUtils.OCPP.V16
{
    public interface IRequest : IAction
    {
        DateTime RequestTimestamp { get;  }
    }
}
