/*
 * Carries one light scene: its ID, its name and its channel list, which the Channels getter hands
 * out ordered by SortOrder.
 */
using System.Linq;
using System.Collections.Generic;
using Sydefen.Definitions.Light;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
	public class LightSceneScenarioPacket
	{
        private List<LightSceneScenarioChannelPacket> _Channels = new List<LightSceneScenarioChannelPacket>();

		public LightSceneScenarioPacket()
		{
		}

        public LightSceneScenarioPacket(int id, string name, List<LightSceneScenarioChannelPacket> channels)
		{
			this.ID			   = id;
			this.Name		   = name;
			this.Channels	   = channels;
		}

        [DataMember]	
		public int										ID			 { get; set; }

        [DataMember]	
		public string									Name		 { get; set; }

        /// <summary>
        /// Each read replaces a null list with an empty one and reorders the stored list in place
        /// with a stable sort. A list passed to the setter or the constructor is therefore
        /// reordered itself. Example: SortOrder values 3, 1, 1 read back as 1, 1, 3, with the two
        /// 1s kept in their earlier order.
        /// </summary>
        [DataMember]	
		public List<LightSceneScenarioChannelPacket>	Channels	 { get { if (_Channels == null) _Channels = new List<LightSceneScenarioChannelPacket>();
																	 var sorted = _Channels.OrderBy(x => x.SortOrder).ToList();
																	 _Channels.Clear(); _Channels.AddRange(sorted);
																	 return _Channels; }
																       set { _Channels = value; } }
	}
}
