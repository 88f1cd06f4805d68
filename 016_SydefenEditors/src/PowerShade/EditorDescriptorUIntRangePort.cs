/*
 * Limits an integer range editor to port numbers from 1 to 65535.
 */
using System;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Sydefen.Definitions;

namespace Sydefen.Editors.PowerShade
{
  // #doc: Bearbeitung eines Portnummer-Wertes
  public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      // The bounds are set before the base call, so they are already in place while it runs; 0 is
      // excluded.
      this.m_MinValue = 1;
      this.m_MaxValue = 65535;
      base.Initialize(AType, value, data);
    }

    public EditorDescriptorUIntRangePort()
    {
    }
  }
}
