/*
 * Limits the inherited integer range editor to values from -12 through 12.
 */
using System;
using System.Resources;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.TimeZone
{
  public class EditorDescriptorIntRangeTimeZoneOffset : EditorDescriptorIntRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      // The limits are set before base.Initialize so that the base sees them.
      this.m_MinValue = -12;
      this.m_MaxValue = 12;
      base.Initialize(AType, value, data);
    }
  }
}
