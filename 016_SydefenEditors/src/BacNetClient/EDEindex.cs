/*
 * Holds one int index for each field of an EDE record. Every index starts at -1 until it is
 * assigned.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.BacNetClient;

namespace Sydefen.Editors.BacNetClient
{
	public class EDEindex
	{
		public int keyName = -1;
		public int deviceID = -1;
		public int objectName = -1;
		public int objectType = -1;
		public int objectInstance = -1;
		public int textRefID = -1;
        public int unitCode = -1;
        public int presentValueMin = -1;
        public int presentValueMax = -1;
        public int lowLimit = -1;
        public int highLimit = -1;
        public int commandable = -1;
        public int description = -1;
    }
}
