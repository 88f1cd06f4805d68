/*
 * Sets the allowed range to 1 through 20 before handing the value to the base initializer.
 */
using System;
namespace Sydefen.Editors.Rapix
{
  public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      this.m_MinValue = 1;
      this.m_MaxValue = 20;
      base.Initialize(AType, value, data);
    }
  }
}
