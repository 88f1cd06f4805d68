using Lextm.SharpSnmpLib;
using Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine;
using System;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.ObjectDefinitions
{
    /// <summary>
    /// A scalar of one SNMP data type; a manager may set it with a value of that type.
    /// </summary>
    public sealed class GenericScalarObject<T> : ScalarObject where T : class, ISnmpData
    {
        private T _value;

        public GenericScalarObject(string oid, T value)
            : base(oid)
        {
            _value = value;
        }

        public override ISnmpData Data
        {
            get { return _value; }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                _value = value as T ?? throw new ArgumentException("Invalid data type.", "value");
            }
        }
    }
}
