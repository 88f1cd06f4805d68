/*
 * Supplies the existing COM ports, sorted case-insensitively, as string-array choices. They are
 * fetched into a static cache shared by all instances and fetched again while that cache stays
 * null.
 */
using System;
using Sydefen.Utils.ComPortTools;
using Sydefen.Definitions;

namespace Sydefen.Editors.Espa444
{
	public class EditorDescriptorComPort : EditorDecriptorStringArray
	{
		public static string[] SystemComPorts = null;

		protected override void Initialize(Type AType, object value, object data)
		{
			if (SystemComPorts == null)
				SystemComPorts = ComPortTools.GetExsistingCOMPorts();
			if (SystemComPorts != null)
			{
				Array.Sort(SystemComPorts, StringComparer.CurrentCultureIgnoreCase);
				// A non-null port list replaces any data the caller passed.
				data = SystemComPorts;
			}
			base.Initialize(AType, value, data);
		}
	}
}
