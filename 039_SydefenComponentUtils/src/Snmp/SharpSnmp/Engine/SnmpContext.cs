using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;
using System;
using System.Collections.Generic;
using System.Net;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// The context of a v1 or v2c request: the response carries the request id, version and
    /// community of the request. SNMPv3 responses cannot be built with the SharpSnmpLib stand-in
    /// (it has no public constructor for a v3 response), so a v3 request gets a NotSupportedException.
    /// </summary>
    public sealed class SnmpContext : ISnmpContext
    {
        public SnmpContext(ISnmpMessage request, IPEndPoint sender, UserRegistry users, EngineGroup group, IListenerBinding binding)
        {
            Request = request;
            Sender = sender;
            Users = users;
            Group = group;
            Binding = binding;
        }

        public ISnmpMessage Request { get; }

        public ISnmpMessage Response { get; private set; }

        public IPEndPoint Sender { get; }

        public IListenerBinding Binding { get; }

        public UserRegistry Users { get; }

        public EngineGroup Group { get; }

        public void CopyRequest(ErrorCode status, int index)
        {
            Response = CreateResponse(status, index, Request.Pdu().Variables);
        }

        public void GenerateResponse(IList<Variable> variables)
        {
            Response = CreateResponse(ErrorCode.NoError, 0, variables);
        }

        public void SendResponse()
        {
            if (Response != null)
                Binding.SendResponse(Response, Sender);
        }

        private ISnmpMessage CreateResponse(ErrorCode status, int index, IList<Variable> variables)
        {
            if (Request.Version == VersionCode.V3)
                throw new NotSupportedException("SNMPv3 responses are not supported.");
            return new ResponseMessage(Request.RequestId(), Request.Version, Request.Parameters.UserName, status, index, variables);
        }
    }
}
