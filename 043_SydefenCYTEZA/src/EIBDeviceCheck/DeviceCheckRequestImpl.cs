/*
 * Carries the physical address of one device to be checked, as a serializable request object.
 */
namespace Sydefen.CYTEZA.EIBDeviceCheck
{
	[System.Serializable]
	public class DeviceCheckRequestImpl : DeviceCheckRequest
	{
		protected byte[] _PhysAddr;

		public DeviceCheckRequestImpl( byte[] physAddr )
		{
			_PhysAddr = physAddr;
		}
		
		public byte[] PhysAddr
		{
			get
			{
				return _PhysAddr;
			}
		}
	}
}
