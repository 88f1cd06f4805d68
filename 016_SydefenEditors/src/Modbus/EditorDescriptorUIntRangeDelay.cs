/*
 * Bounds an integer range editor to 0 through 3600, setting the limits so they are in place when
 * base Initialize runs.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;


namespace Sydefen.Editors.Modbus
{
  public class EditorDescriptorUIntRangeDelay : EditorDescriptorIntRange
  {
    #region Initialize
    protected override void Initialize(System.Type AType, object value, object data)
    {
      m_MinValue = 0;
      m_MaxValue = 3600;
      base.Initialize(AType, value, data);
    }
    #endregion
  }
}
