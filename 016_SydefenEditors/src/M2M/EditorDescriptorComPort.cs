/*
 * Builds a string-array editor whose choices are the machine's COM ports, sorted
 * case-insensitively.
 */
using System;

using Sydefen.Definitions;
using Sydefen.Utils.ComPortTools;

namespace Sydefen.Editors.M2M
{
	public class EditorDescriptorComPort : EditorDecriptorStringArray
    {

        #region "public variables"

        /// <summary>
        /// Shared by all instances and filled on the first Initialize. While the port query returns
        /// null, it is retried on the next call and any caller data passes through unchanged.
        /// </summary>
        public static String[] SystemComPorts;

        #endregion


        /// <summary>
        /// Erzeugt den Editor für COM Ports
        /// </summary>
        /// <param name="value">Standard Wert</param>
        protected override void Initialize(Type AType, object value, object data)
        {
            // vorhandene Ports holen
            if (SystemComPorts == null)
            {
                SystemComPorts = ComPortTools.GetExsistingCOMPorts();
            }

            if (SystemComPorts != null)
            {
                Array.Sort(SystemComPorts, StringComparer.CurrentCultureIgnoreCase );
                data = SystemComPorts;
            }

            base.Initialize(AType, value, data);
        }
    }
}
