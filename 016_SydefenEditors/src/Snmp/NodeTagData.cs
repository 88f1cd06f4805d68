/*
 * Groups a MIB definition with an in-use flag, id and shared property ID.
 */
using Dart.Snmp;
using Sydefen.Definitions.IDs;

namespace Sydefen.Editors.Snmp
{
    internal class NodeTagData
    {
        public MibDefinition MibDef;
        public bool InUse;
        public int Id;
        public SharedPropertyID Spid;
    }
}
