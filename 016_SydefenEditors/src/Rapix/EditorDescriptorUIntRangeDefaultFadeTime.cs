/*
 * Sets the allowed range to 0 through 60 before handing the value to the base initializer.
 */
using System;
namespace Sydefen.Editors.Rapix
{
  public class EditorDescriptorUIntRangeDefaultFadeTime : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      this.m_MinValue = 0;
      this.m_MaxValue = 60;
      base.Initialize(AType, value, data);
    }
  }
}
