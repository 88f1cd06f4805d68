/*
 * Supplies the COM ports found on the machine, sorted without regard to case, as the choices of a
 * string-array editor. The list is fetched once and kept in a shared static array.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.WagoPfc;
using Sydefen.Utils.ComPortTools;
using Sydefen.Editors.WagoPfc;

namespace Sydefen.Editors.WagoPfc
{
	public class EditorDescriptorComPort:EditorDecriptorStringArray
	{
        public static string[] SystemComPorts;


        protected override void Initialize(Type AType, object value, object data)
        {
            // The lookup runs only while the array is null, so a null result is tried again on the
            // next Initialize.
            if (SystemComPorts == null)
                SystemComPorts = ComPortTools.GetExsistingCOMPorts();
            if (SystemComPorts != null)
            {
                Array.Sort(SystemComPorts, StringComparer.CurrentCultureIgnoreCase);
                data = SystemComPorts;
            }
            base.Initialize(AType, value, data);
        }
    }
}
