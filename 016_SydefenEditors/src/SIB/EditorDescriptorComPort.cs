/*
 * Offers the machine's COM port names, sorted case-insensitively, as the choices of a string-array
 * editor; they replace whatever data the caller passed in.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Utils.ComPortTools;

namespace Sydefen.Editors.SIB
{
    public class EditorDescriptorComPort : EditorDecriptorStringArray
    {
        /// <summary>
        /// Shared by every instance and filled on the first Initialize; while the lookup returns
        /// null, it is retried on each call.
        /// </summary>
        public static string[] SystemComPorts = null;
        protected override void Initialize(System.Type AType, object value, object data)
        {
            if (SystemComPorts == null)
            {
                SystemComPorts = ComPortTools.GetExsistingCOMPorts();
            }
            if (SystemComPorts != null)
            {
                Array.Sort(SystemComPorts, StringComparer.CurrentCultureIgnoreCase);
                data = SystemComPorts;
            }
            base.Initialize(AType, value, data);
        }
    }
}
