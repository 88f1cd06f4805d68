using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Answers a v1 set: each value is written to its object; an unknown OID fails with noSuchName, a read-only object with readOnly, a value of the wrong type with badValue.
    /// </summary>
    public sealed class SetV1MessageHandler : IMessageHandler
    {
        public void Handle(ISnmpContext context, ObjectStore store)
        {
            IList<Variable> variables = context.Request.Pdu().Variables;
            for (int i = 0; i < variables.Count; i++)
            {
                ScalarObject obj = store.GetObject(variables[i].Id);
                if (obj == null)
                {
                    context.CopyRequest(ErrorCode.NoSuchName, i + 1);
                    return;
                }
                try
                {
                    obj.Data = variables[i].Data;
                }
                catch (AccessFailureException)
                {
                    context.CopyRequest(ErrorCode.ReadOnly, i + 1);
                    return;
                }
                catch (ArgumentException)
                {
                    context.CopyRequest(ErrorCode.BadValue, i + 1);
                    return;
                }
            }
            context.CopyRequest(ErrorCode.NoError, 0);
        }
    }
}
