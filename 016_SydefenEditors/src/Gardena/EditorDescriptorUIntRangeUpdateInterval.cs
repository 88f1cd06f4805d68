/*
 * Restricts the inherited integer range editor to 1 through 24 and sets both bounds before base
 * Initialize runs.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.Gardena
{
  public class EditorDescriptorUIntRangeUpdateInterval : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      m_MinValue = (int)1;
      m_MaxValue = (int)24;

      base.Initialize(AType, value, data);

    }
  }
}
