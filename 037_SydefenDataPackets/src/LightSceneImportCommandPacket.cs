/*
 * Command packet that asks for light scenes to be imported from Path or exported to it; its only
 * constructor takes a PPCID and sets ID directly.
 */
using System;
using Sydefen.Definitions.Light;
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
	[DataContract]
    public class LightSceneImportCommandPacket : SydefenCommandPacket
    {
        public enum ActionType
        {
            ActionImport,
            ActionExport,

            // The light scene display's names of the same actions.
            Import = ActionImport,
            /// <summary>
            /// Import and Export equal 0 and 1 like ActionImport and ActionExport, so converting a
            /// value to text may give either name.
            /// </summary>
            Export = ActionExport
        }
        public LightSceneImportCommandPacket(PPCID eisid)
        {
            ID = eisid;
        }

        [DataMember]	
		public string		Path		{ get; set; }

        [DataMember]	
		public ActionType	Action		{ get; set; }
    }
}
