using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Answers a v2c/v3 get: the values of the requested OIDs; an unknown OID gets the value noSuchObject.
    /// </summary>
    public sealed class GetMessageHandler : IMessageHandler
    {
        public void Handle(ISnmpContext context, ObjectStore store)
        {
            List<Variable> result = new List<Variable>();
            IList<Variable> variables = context.Request.Pdu().Variables;
            for (int i = 0; i < variables.Count; i++)
            {
                ScalarObject obj = store.GetObject(variables[i].Id);
                if (obj == null)
                {
                    result.Add(new Variable(variables[i].Id, new NoSuchObject()));
                    continue;
                }

                result.Add(obj.Variable);
            }
            context.GenerateResponse(result);
        }
    }
}
