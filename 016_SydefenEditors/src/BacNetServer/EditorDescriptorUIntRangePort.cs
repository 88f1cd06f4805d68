/*
 * Limits the inherited integer range editor to port numbers 47808 through 47823, setting the
 * bounds before base Initialize runs.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;

namespace Sydefen.Editors.BacNetServer
{
  public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      // These are the sixteen values 0xBAC0 through 0xBACF, starting at the well-known BACnet/IP
      // UDP port.
      m_MinValue = 47808;
      m_MaxValue = 47823;
      base.Initialize(AType, value, data);
    }

    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (EditorContainer != null)
        {
          EditorContainer.PostEditor();
        }
      }
      catch (Exception err)
      {
        SimpleTrace.Warning(err.ToString()
          );
      }
    }
  }
}
