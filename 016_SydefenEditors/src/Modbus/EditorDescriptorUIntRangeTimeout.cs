/*
 * Bounds an integer range editor to 50 through 10000, setting the limits so they are in place when
 * base Initialize runs.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;


namespace Sydefen.Editors.Modbus
{
  public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
  {
    #region Initialize
    protected override void Initialize(System.Type AType, object value, object data)
    {
      m_MinValue = 50;
      m_MaxValue = 10000;
      base.Initialize(AType, value, data);
    }
    #endregion
  }
}
