/*
 * Holds the outcome of checking one device: its physical address, whether any answer arrived, and
 * whether the device was judged OK. All three values are set once in the constructor and are only
 * read afterwards.
 */
namespace Sydefen.CYTEZA.EIBDeviceCheck
{
	[System.Serializable]
	public class DeviceCheckResultImpl : DeviceCheckResult, DeviceCheckMessage
	{
		protected bool _AnswerReceived;
		protected bool _IsDeviceOk;
		protected byte[] _PhysAddr;
	
		public DeviceCheckResultImpl( byte[] physAddr, bool answerReceived, bool isDeviceOk )
		{
			_AnswerReceived = answerReceived;
			_IsDeviceOk = isDeviceOk;
			_PhysAddr = physAddr;
		}
		
		public bool AnswerReceived
		{
			get
			{
				return _AnswerReceived;
			}
		}
	
		public bool IsDeviceOk
		{
			get
			{
				return _IsDeviceOk;
			}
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
