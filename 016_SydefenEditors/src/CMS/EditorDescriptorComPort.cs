/*
 * Offers COM port names as a string list. The ports are queried once into a static array shared by
 * all instances, sorted case-insensitively with the current culture, and passed as data.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Microsoft.Win32;
using Sydefen.Utils.ComPortTools;

namespace Sydefen.Editors.CMS
{
	public class EditorDescriptorComPort : EditorDecriptorStringArray
	{
		public static string[] SystemComPorts = null;

		protected override void Initialize(Type AType, object value, object data)
		{
			if (SystemComPorts == null)
			{
				SystemComPorts = ComPortTools.GetExsistingCOMPorts();
			}
			// If the query returned null, the caller's data is passed on unchanged and the next
			// Initialize queries again.
			if(SystemComPorts != null)
			{
				//Ist erst ab .Net FX 2.0
				Array.Sort(SystemComPorts, StringComparer.CurrentCultureIgnoreCase);
				data = SystemComPorts;
			}
			base.Initialize(AType, value, data);
		}
	}
}
