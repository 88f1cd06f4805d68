using System;
using Sydefen.Definitions.Light;
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
	[DataContract]
    public class LightSceneUpdateCommandPacket : SydefenCommandPacket
    {
		/// <summary>
		/// ActionNewCreated is distinct from ActionSave.
		/// </summary>
		public enum ActionType
		{
			ActionSave,
			ActionUpdate,
			ActionNewCreated,

			// The light scene display's names: it saves the current state as the scene it
			// recalls, edits a scene and adds one.
			Recall = ActionSave,
			Edit = ActionUpdate,
			Add = ActionNewCreated,

			// The display view's names: a scene edited, a new scene, the current state saved
			// into an existing scene.
			Update = ActionUpdate,
			SaveNew = ActionNewCreated,
			SaveExisting = ActionSave
		}
        public LightSceneUpdateCommandPacket(PPCID eisid)
        {
            ID = eisid;
        }

        [DataMember]	
		public LightSceneScenarioPacket		LightScene		{ get; set; }

        [DataMember]	
		public ActionType		            Action		    { get; set; }
    }
}
