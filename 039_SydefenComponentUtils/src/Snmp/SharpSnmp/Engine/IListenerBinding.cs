using Lextm.SharpSnmpLib.Messaging;
using System.Net;
using System.Threading.Tasks;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// SendResponse returns once the response is sent. SendResponseAsync does the same send but
    /// returns a Task.
    /// </summary>
    public interface IListenerBinding
    {
        /// <summary>Synchronously sends a response.</summary>
        /// <param name="response">The <see cref="T:Lextm.SharpSnmpLib.Messaging.ISnmpMessage" /> to be sent.</param>
        /// <param name="receiver">The receiver.</param>
        void SendResponse(ISnmpMessage response, EndPoint receiver);

        /// <summary>Asynchronously sends a response.</summary>
        Task SendResponseAsync(ISnmpMessage response, EndPoint receiver);

        /// <summary>The end point.</summary>
        IPEndPoint Endpoint { get; }
    }
}
