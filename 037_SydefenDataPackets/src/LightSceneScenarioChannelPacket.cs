/*
 * Carries one channel of a light scene: its ID, its name, whether it is selected, its value both
 * as a DataPointValue and as a DtpDotNet, and a SortOrder that LightSceneScenarioPacket uses to
 * order its channels.
 */
using Sydefen.Definitions.DataPoint;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
	[DataContract]
	public class LightSceneScenarioChannelPacket
	{
        public LightSceneScenarioChannelPacket()
		{
		}

        /// <summary>
        /// Copies each argument into the property of the same name and checks none of them.
        /// </summary>
        public LightSceneScenarioChannelPacket(int id, string name, bool selected, DataPointValue value, DtpDotNet DotNetValue, int SortOrder)
		{
			this.ID			  = id;
			this.Name		  = name;
			this.Selected	  = selected;
			this.Value		  = value;
            this.DotNetValue  = DotNetValue;
			this.SortOrder    = SortOrder;
		}

        [DataMember]	
		public int				ID				{ get; set; }

        [DataMember]	
		public string			Name			{ get; set; }

        [DataMember]	
		public bool				Selected		{ get; set; }

        [DataMember]	
		public DataPointValue	Value			{ get; set; }

        [DataMember]
        public DtpDotNet        DotNetValue     { get; set; }

        [DataMember]
		public int				SortOrder		{ get; set; }
	}
}
