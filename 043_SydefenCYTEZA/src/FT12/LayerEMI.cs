using System.Collections;

namespace Sydefen.CYTEZA.FT12
{
	/// <summary>
	/// Layer that handles the incoming and outgoing data caused by the server is in EMI mode
	/// </summary>
	public class LayerEMI
	{
		/// <summary>
		/// Never read or written within this class.
		/// </summary>
		protected Queue inputQueue = new Queue();

        public delegate void BusmonPacketHandler(BusmonitorMessage msg);
        
        public delegate void RawIncomingDataHandler(byte[] bytes);
	}
}
