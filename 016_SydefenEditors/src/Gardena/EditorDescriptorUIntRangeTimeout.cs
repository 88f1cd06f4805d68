/*
 * Restricts the inherited integer range editor to 1 through 60 and sets both bounds before base
 * Initialize runs.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.Gardena
{
  public class EditorDescriptorUIntRangeTimeout: EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      m_MinValue = (int)1;
      m_MaxValue = (int)60;

      base.Initialize(AType, value, data);

    }
  }
}
