/*
 * Command packet that asks for the light scene identified by LightSceneID to be deleted or
 * recalled; its only constructor takes a PPCID and sets ID directly.
 */
using System;
using Sydefen.Definitions.Light;
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
	[DataContract]
    public class LightSceneActionCommandPacket : SydefenCommandPacket
    {
		public enum ActionType
		{
			ActionDelete,
			ActionRecall,

			// The light scene display's names of the same actions.
			Delete = ActionDelete,
			/// <summary>
			/// Delete and Recall share the values 0 and 1 with the Action names, so Enum.ToString
			/// may return either name; compare the values, not the names.
			/// </summary>
			Recall = ActionRecall
		}
        public LightSceneActionCommandPacket(PPCID eisid)
        {
            ID = eisid;
        }

        [DataMember]	
		public int				LightSceneID { get; set; }

        [DataMember]	
		public ActionType	Action		 { get; set; }
    }
}
