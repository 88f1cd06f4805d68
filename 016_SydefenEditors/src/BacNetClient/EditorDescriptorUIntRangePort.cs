/*
 * Limits an integer range editor to the BACnet/IP port range 0xBAC0 to 0xBACF (47808 to 47823) by
 * setting both bounds before the base initialization runs, and has a handler that posts the edited
 * value to the editor container.
 */
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.BacNetClient
{
    /// <summary>
    /// EditorDescriptorUIntRangePort.
    /// Editor für einen BACnet/IP-Port.
    /// </summary>
	public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
	{
        #region implementation

        #region helper

        /// <summary>
        /// Both bounds are assigned before calling the base, so they are already in place whenever
        /// the base initialization reads them.
        /// </summary>
        protected override void Initialize(Type AType, object value, object data)
        {
            //BACnet/IP-Port-Range
            m_MinValue = 0xBAC0;
            m_MaxValue = 0xBACF;

            base.Initialize(AType, value, data);
        }

        /// <summary>
        /// EditValueChanged.
        /// Übernimmt den Editorwert
        /// </summary>
        private void EditValueChanged(object sender, EventArgs e)
		{
			// A failure while posting is only traced as a warning, so an error in the container
			// does not escape the event handler.
			try
			{
				if (EditorContainer != null)
				{
					EditorContainer.PostEditor();
				}
			}
            catch (Exception except)
            {
                Definitions.SimpleTrace.Warning(except.ToString());
            }
		}        
		#endregion

        #endregion
    }
}
