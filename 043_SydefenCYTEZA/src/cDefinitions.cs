namespace Sydefen.CYTEZA
{
	/// <summary>
	/// Message codes of the EMI2 frames the stack builds.
	/// </summary>
	public class cDefinitions
	{
		/// <summary>
		/// L_Data.req: a telegram the host hands to the bus interface to send.
		/// </summary>
		public const byte EMI2_CODE_L_DATA_REQ = 0x11;
	}
}
