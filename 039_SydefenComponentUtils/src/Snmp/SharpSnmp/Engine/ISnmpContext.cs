using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;
using System.Collections.Generic;
using System.Net;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// One received message on its way through the engine: the request, its sender and the
    /// binding it came in on, and the response the handler builds.
    /// </summary>
    public interface ISnmpContext
    {
        ISnmpMessage Request { get; }

        ISnmpMessage Response { get; }

        IPEndPoint Sender { get; }

        IListenerBinding Binding { get; }

        UserRegistry Users { get; }

        EngineGroup Group { get; }

        /// <summary>
        /// Answers with the request's variables, the error status and the index of the failed
        /// variable (1-based).
        /// </summary>
        void CopyRequest(ErrorCode status, int index);

        /// <summary>
        /// Answers with the given variables and no error.
        /// </summary>
        void GenerateResponse(IList<Variable> variables);

        /// <summary>
        /// Sends the response, if one was built, back to the sender.
        /// </summary>
        void SendResponse();
    }
}
