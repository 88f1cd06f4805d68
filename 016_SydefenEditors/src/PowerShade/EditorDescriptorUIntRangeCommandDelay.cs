using System;

namespace Sydefen.Editors.PowerShade
{
  // #doc: Bearbeitung der Pause zwischen zwei Befehlen an das Gateway (Millisekunden)
  public class EditorDescriptorUIntRangeCommandDelay : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      this.m_MinValue = 0;
      this.m_MaxValue = 5000;
      base.Initialize(AType, value, data);
    }

    public EditorDescriptorUIntRangeCommandDelay()
    {
    }
  }
}
