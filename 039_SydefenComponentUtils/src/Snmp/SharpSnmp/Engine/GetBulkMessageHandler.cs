using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Answers a get-bulk: the first non-repeaters OIDs get one next value each, the others up to
    /// max-repetitions next values, stopping at endOfMibView.
    /// </summary>
    public sealed class GetBulkMessageHandler : IMessageHandler
    {
        public void Handle(ISnmpContext context, ObjectStore store)
        {
            ISnmpPdu pdu = context.Request.Pdu();
            int nonRepeaters = pdu.ErrorStatus.ToInt32();
            int maxRepetitions = pdu.ErrorIndex.ToInt32();
            IList<Variable> variables = pdu.Variables;
            List<Variable> result = new List<Variable>();
            for (int i = 0; i < variables.Count; i++)
            {
                ObjectIdentifier id = variables[i].Id;
                int repetitions = i < nonRepeaters ? 1 : maxRepetitions;
                for (int r = 0; r < repetitions; r++)
                {
                    ScalarObject obj = store.GetNextObject(id);
                    if (obj == null)
                    {
                        result.Add(new Variable(id, new EndOfMibView()));
                        break;
                    }
                    result.Add(obj.Variable);
                    id = obj.Variable.Id;
                }
            }
            context.GenerateResponse(result);
        }
    }
}
