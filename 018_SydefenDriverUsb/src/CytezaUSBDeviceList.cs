using System.Collections.Generic;

namespace Sydefen.Driver.Usb
{
	/// <summary>
	/// Named list of CytezaUSBDevice; adds nothing to List&lt;T&gt;.
	/// </summary>
	public class CytezaUSBDeviceList : List<CytezaUSBDevice>
	{
		public CytezaUSBDeviceList() : base()
		{
		}
	}
}
