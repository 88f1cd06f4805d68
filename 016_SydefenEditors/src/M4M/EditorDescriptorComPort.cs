/*
 * Fills the choice list with the serial ports found on the system, looked up once and cached in a
 * static array shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using Sydefen.Utils.ComPortTools;

namespace Sydefen.Editors.M4M
{
	public class EditorDescriptorComPort : EditorDecriptorStringArray
	{
		public static string[] SystemComPorts;
		
		protected override void Initialize(Type AType, object value, object data)
		{
			if(SystemComPorts == null)
				SystemComPorts = ComPortTools.GetExsistingCOMPorts();
			// When ports were found, the cached array is sorted in place, ignoring case, and
			// replaces any data passed in; otherwise data passes through unchanged.
			if (SystemComPorts != null)
			{
				Array.Sort(SystemComPorts, (IComparer<string>)System.StringComparer.CurrentCultureIgnoreCase);
				data = SystemComPorts;
			}
			base.Initialize(AType, value, data);
		}
	}
}
