using Lextm.SharpSnmpLib;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// A single value under one OID. Data may refuse a value set by a manager: an
    /// AccessFailureException means not writable, an ArgumentException the wrong type.
    /// </summary>
    public abstract class ScalarObject : ISnmpObject
    {
        private readonly ObjectIdentifier _id;

        protected ScalarObject(ObjectIdentifier id)
        {
            _id = id;
        }

        protected ScalarObject(string dots)
            : this(new ObjectIdentifier(dots))
        {
        }

        public abstract ISnmpData Data { get; set; }

        public Variable Variable => new Variable(_id, Data);

        public ScalarObject MatchGet(ObjectIdentifier id)
        {
            return _id.Equals(id) ? this : null;
        }

        public ScalarObject MatchGetNext(ObjectIdentifier id)
        {
            return _id.CompareTo(id) > 0 ? this : null;
        }
    }
}
