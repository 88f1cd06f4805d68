using Lextm.SharpSnmpLib;
using System.Collections.Generic;
using System.Linq;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// The objects an agent serves, looked up by OID (get) or as the next OID in order
    /// (get-next, get-bulk).
    /// </summary>
    public class ObjectStore
    {
        private readonly List<ISnmpObject> _list = new List<ISnmpObject>();

        public void Add(ISnmpObject newObject)
        {
            lock (_list)
                _list.Add(newObject);
        }

        public ScalarObject GetObject(ObjectIdentifier id)
        {
            lock (_list)
                return _list.Select(o => o.MatchGet(id)).FirstOrDefault(o => o != null);
        }

        public ScalarObject GetNextObject(ObjectIdentifier id)
        {
            lock (_list)
                return _list.Select(o => o.MatchGetNext(id)).Where(o => o != null).OrderBy(o => o.Variable.Id).FirstOrDefault();
        }

        /// <summary>
        /// Replaces the scalar with the same OID, or adds it when there is none.
        /// </summary>
        public void Update(ScalarObject newObject)
        {
            ObjectIdentifier id = newObject.Variable.Id;
            lock (_list)
            {
                int index = _list.FindIndex(o => o is ScalarObject scalar && scalar.Variable.Id.Equals(id));
                if (index >= 0)
                    _list[index] = newObject;
                else
                    _list.Add(newObject);
            }
        }
    }
}
