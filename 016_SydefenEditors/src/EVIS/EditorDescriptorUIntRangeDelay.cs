/*
 * Limits the integer range editor to 0 through 5000. The bounds are assigned before base
 * Initialize runs so that the base sees them.
 */
using System;

using Sydefen.Definitions;

namespace Sydefen.Editors.EVIS
{
  /// <summary>
  /// Summary description for EditorDescriptorUIntRangeDelay.
  /// </summary>
  public class EditorDescriptorUIntRangeDelay : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      this.m_MinValue = 0;
      this.m_MaxValue = 5000;
      base.Initialize(AType, value, data);
    }

  }
}
