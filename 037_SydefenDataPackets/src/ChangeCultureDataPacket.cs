/*
 * Carries a CultureInfo in member ci; its only constructor forwards the given PPCID unchanged to
 * the base SydefenDataPacket.
 */
using System.Runtime.Serialization;
using System.Globalization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class ChangeCultureDataPacket : SydefenDataPacket
    {


        [DataMember]
        public CultureInfo ci {get; set;}

		#region ---- public constructor -----

		public ChangeCultureDataPacket(Definitions.IDs.PPCID ID)
			: base (ID)
		{
			
		}
		#endregion ----- public constructor -----

	}
}
