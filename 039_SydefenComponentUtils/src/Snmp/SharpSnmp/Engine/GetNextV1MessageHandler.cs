using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Answers a v1 get-next: for each OID the next one in the store; past the last one the request fails with noSuchName and its index.
    /// </summary>
    public sealed class GetNextV1MessageHandler : IMessageHandler
    {
        public void Handle(ISnmpContext context, ObjectStore store)
        {
            List<Variable> result = new List<Variable>();
            IList<Variable> variables = context.Request.Pdu().Variables;
            for (int i = 0; i < variables.Count; i++)
            {
                ScalarObject obj = store.GetNextObject(variables[i].Id);
                if (obj == null)
                {
                    context.CopyRequest(ErrorCode.NoSuchName, i + 1);
                    return;
                }

                result.Add(obj.Variable);
            }
            context.GenerateResponse(result);
        }
    }
}
