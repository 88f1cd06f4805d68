// Stand-in for the BACnet library (System.IO.BACnet.Storage): one object of a device storage, its type, instance and
// properties.
using System.Linq;
using Sydefen.Definitions.BacNet;

namespace System.IO.BACnet.Storage
{
    public class Object
    {
        public BacnetObjectTypes Type { get; set; }

        public uint Instance { get; set; }

        public Property[] Properties { get; set; } = new Property[0];

        public Property FindProperty(BacnetPropertyIds id) => Properties.FirstOrDefault(p => p.Id == id);
    }
}
