/*
 * Picks the concrete implementations for platform-dependent pieces: the desktop FT12 serial layer
 * and reset events built on System.Threading events.
 */
using Sydefen.CYTEZA.FT12;

namespace Sydefen.CYTEZA
{
	public class PlatformAbstractionFactory 
	{
		public static LayerSerialInterface CreateNewLayerSerial() 
		{
			return new FT12.LayerSerialDesktop();	
		}
		
		public static ResetEventInterface CreateNewAutoResetEvent(bool signaled) 
		{
			return new ResetEventAuto(signaled);
		}
		public static ResetEventInterface CreateNewManualResetEvent(bool signaled) 
		{
			return new ResetEventManual(signaled);
		}
	
		/// <summary>
		/// Builds a new array on each call, so a caller can change it without affecting other
		/// callers.
		/// </summary>
		public static byte[] NormalBCUMode() 
		{
			return new byte[] {0xa9, 0x90, 0x18, 0x34, 0x56, 0x78, 0x0a};
		}
	}
}
