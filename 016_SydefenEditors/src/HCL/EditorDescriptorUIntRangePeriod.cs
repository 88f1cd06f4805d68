/*
 * Integer range editor descriptor that fixes the allowed range at 1 to 1440 before the base range
 * editor initializes.
 */
using System;
using DevExpress.XtraEditors;
using Sydefen.Definitions;

namespace Sydefen.Editors.HCL
{
    #region EditorDescriptorPeriod

     public class EditorDescriptorUIntRangePeriod : EditorDescriptorIntRange
     {
        protected override void Initialize(System.Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 1440;
            base.Initialize(AType, value, data);
        }
     }
     #endregion
}
