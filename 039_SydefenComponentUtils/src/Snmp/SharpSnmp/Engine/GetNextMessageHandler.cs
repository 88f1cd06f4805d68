using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Answers a v2c/v3 get-next: for each OID the next one in the store; past the last one the value is endOfMibView.
    /// </summary>
    public sealed class GetNextMessageHandler : IMessageHandler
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
                    result.Add(new Variable(variables[i].Id, new EndOfMibView()));
                    continue;
                }

                result.Add(obj.Variable);
            }
            context.GenerateResponse(result);
        }
    }
}
