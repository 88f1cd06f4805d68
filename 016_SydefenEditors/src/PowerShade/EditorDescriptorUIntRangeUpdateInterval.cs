using System;

namespace Sydefen.Editors.PowerShade
{
  // #doc: Bearbeitung des Intervalls der zyklischen Statusabfrage (Sekunden, 0 = aus)
  public class EditorDescriptorUIntRangeUpdateInterval : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      // The wrapper checks the shades every n seconds and not at all for 0.
      this.m_MinValue = 0;
      this.m_MaxValue = 600;
      base.Initialize(AType, value, data);
    }

    public EditorDescriptorUIntRangeUpdateInterval()
    {
    }
  }
}
