/*
 * Integer range editor descriptor that fixes the allowed range at 1 to 60 before the base range
 * editor initializes.
 */
using System;
using DevExpress.XtraEditors;
using Sydefen.Definitions;

namespace Sydefen.Editors.HCL
{
    #region EditorDescriptorUpdateInterval

     public class EditorDescriptorUIntRangeUpdateInterval : EditorDescriptorIntRange
     {
        protected override void Initialize(System.Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 60;
            base.Initialize(AType, value, data);
        }
     }
     #endregion
}
