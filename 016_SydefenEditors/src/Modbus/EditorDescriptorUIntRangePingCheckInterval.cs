/*
 * Bounds an integer range editor to 1 through 30, setting the limits so they are in place when
 * base Initialize runs.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;


namespace Sydefen.Editors.Modbus
{
  public class EditorDescriptorUIntRangePingCheckInterval : EditorDescriptorIntRange
  {
    #region Initialize
    protected override void Initialize(System.Type AType, object value, object data)
    {
      m_MinValue = 1;
      m_MaxValue = 30;
      base.Initialize(AType, value, data);
    }
    #endregion
  }
}
