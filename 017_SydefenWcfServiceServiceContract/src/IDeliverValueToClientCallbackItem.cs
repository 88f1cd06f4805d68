/*
 * Holds one connected client's callback channel and machine name, plus an integer that ClientIp
 * renders as IP address text.
 */
using Sydefen.Utils.NetworkTools;

namespace Sydefen.WcfService.ServiceContracts
{
	public class IDeliverValueToClientCallbackItem
	{
		private int?_ClientWindowsIdentity = 0;
		public int? ClientWindowsIdentity { get { return _ClientWindowsIdentity; } set { _ClientWindowsIdentity = value; } }

		public string ClientIp { get 
		{ 
			// The field starts at 0, so this is empty only after an explicit null.
			if(_ClientWindowsIdentity.HasValue)
				return NetworkTools.GetIPAddressAsStringFromInt(_ClientWindowsIdentity.Value); 
			return string.Empty;
		} }

		public string MachineName { get; set; }
	
		public IDeliverValueToClientCallback dvc { get; set; }
	}
}
